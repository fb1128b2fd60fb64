/*
 * Writes messages into an Outlook store through Redemption's RDO objects: either a PST file or the
 * default store of a named profile. Root and SubFolder resolve the target folders, Write adds one
 * message to a folder, and OpenNew and Release switch or end the store. All of them share the one
 * session and the current store in m_objStore.
 */
using Aspose.Email.Mapi;
using Redemption;
using TORTEZA.MessagingHelper;
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer
{
    /// <summary>
    /// The Outlook writer (TORTEZA.dll), used in place of PAW.dll's writer of the same name when the
    /// destination is Outlook: writes into the default store of the profile
    /// CreateWriterParams.OutlooProfileName, or else into the PST p_strPath, through Outlook's MAPI.
    /// </summary>
    public class PSTWriter : PSTWriterBase<RDOFolder>
    {
        private RDOSession m_objSession = new RDOSession();
        private RDOStore m_objStore;

        public PSTWriter(CreateWriterParams p_objParams) : base(p_objParams)
        {
            // With no profile name the PST at m_strPath is opened; otherwise the profile's default
            // store is used and m_strPath is cleared.
            if (string.IsNullOrEmpty(p_objParams.OutlooProfileName))
                OpenNew(m_strPath);
            else
            {
                m_objSession.Logon(p_objParams.OutlooProfileName);
                m_objStore = m_objSession.Stores.DefaultStore;
                m_strPath = null;
            }
        }

        protected override RDOFolder Root { get { return m_objStore.IPMRootFolder; } }

        protected override RDOFolder SubFolder(RDOFolder p_objParent, string p_strName, string p_strContainerClass)
        {
            // An existing child folder of that name is reused; a new one with the given container
            // class is added only when the lookup gives null.
            return p_objParent.Folders.Item(p_strName) ?? p_objParent.Folders.Add(p_strName, p_strContainerClass);
        }

        /// <summary>What the item has no property for is kept in its named fields (ItemMapping reads them back).</summary>
        protected override void Write(RDOFolder p_objFolder, MapiMessage p_objMsg)
        {
            RDOMail objMail = p_objFolder.Items.Add(p_objMsg.MessageClass);
            objMail.Subject = p_objMsg.Subject;
            objMail.Body = p_objMsg.Body;
            objMail.HTMLBody = p_objMsg.BodyHtml;
            objMail.To = p_objMsg.DisplayTo;
            objMail.CC = p_objMsg.DisplayCc;
            objMail.BCC = p_objMsg.DisplayBcc;
            objMail.SenderName = p_objMsg.SenderName;
            objMail.SenderEmailAddress = p_objMsg.SenderEmailAddress;
            objMail.SentOn = p_objMsg.ClientSubmitTime;
            objMail.ReceivedTime = p_objMsg.DeliveryTime;
            // These are copied before the three fixed fields below, so those fields win if a
            // property shares their key.
            foreach (var objProp in p_objMsg.Properties)
                objMail.Fields[objProp.Key] = objProp.Value;
            objMail.Fields["InternetMessageID"] = p_objMsg.InternetMessageId;
            objMail.Fields["TransportMessageHeader"] = p_objMsg.TransportMessageHeaders;
            objMail.Fields[ItemMapping.MembersField] = ItemMapping.JoinMembers(p_objMsg.Recipients);
            foreach (MapiAttachment objAtt in p_objMsg.Attachments)
                objMail.Attachments.Add(objAtt.LongFileName ?? objAtt.DisplayName, objAtt.BinaryData ?? new byte[0]);
            objMail.Save();
        }

        protected override void OpenNew(string p_strPath)
        {
            // The session is logged off first, so m_objStore then refers only to the file just
            // opened; a null password becomes an empty string.
            m_objSession.Logoff();
            m_objStore = m_objSession.LogonPstStore(p_strPath, 1, "", m_objParams.filPassword ?? "");
        }

        public override void Release()
        {
            m_objSession.Logoff();
            m_objStore = null;
        }
    }
}
