// Stand-in for Redemption (Outlook's MAPI through COM, a host this machine lacks). Only the members
// the project calls, written from scratch on top of the Aspose.Email stand-in: every RDO store is a
// stand-in PST (PersonalStorage). An Outlook profile is a subkey of
// HKEY_CURRENT_USER\Software\Microsoft\Office\16.0\Outlook\Profiles (Mono keeps the registry under
// ~/.mono/registry); its default store is the PST named by the key's string value "001f6700".
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Microsoft.Win32;

namespace Redemption
{
    public class RDOSession
    {
        internal const string ProfilesKey = @"Software\Microsoft\Office\16.0\Outlook\Profiles";
        private RDOStore m_DefaultStore;

        public RDOProfiles Profiles { get { return new RDOProfiles(); } }

        /// <summary>Logs on to the named profile; throws when it does not exist.</summary>
        public void Logon(object ProfileName = null, object Password = null, object ShowDialog = null, object NewSession = null, object ParentWindowHandle = null, object NoMailIntegration = null)
        {
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(ProfilesKey + "\\" + ProfileName))
            {
                if (k == null)
                {
                    throw new COMException("The Outlook profile \"" + ProfileName + "\" does not exist.");
                }
                m_DefaultStore = new RDOPstStore(k.GetValue("001f6700") as string, null);
            }
        }

        public RDOStores Stores
        {
            get
            {
                if (m_DefaultStore == null) throw new COMException("Not logged on.");
                return new RDOStores(m_DefaultStore);
            }
        }

        /// <summary>Opens or creates the PST at Path; it also becomes the session's default store.</summary>
        public RDOPstStore LogonPstStore(string Path, int Format = 1, string DisplayName = "", string Password = "", object Encryption = null)
        {
            RDOPstStore store = new RDOPstStore(Path, Password);
            m_DefaultStore = store;
            return store;
        }

        public void Logoff()
        {
            m_DefaultStore?.m_Pst.Dispose();
            m_DefaultStore = null;
        }
    }

    public class RDOProfiles : IEnumerable
    {
        private readonly string[] m_Names;

        internal RDOProfiles()
        {
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(RDOSession.ProfilesKey))
                m_Names = k == null ? new string[0] : k.GetSubKeyNames();
        }

        public int Count { get { return m_Names.Length; } }
        public IEnumerator GetEnumerator() { return m_Names.GetEnumerator(); }
    }

    public class RDOStores
    {
        internal RDOStores(RDOStore defaultStore) { DefaultStore = defaultStore; }
        public RDOStore DefaultStore { get; }
    }

    public class RDOStore
    {
        internal readonly PersonalStorage m_Pst;

        internal RDOStore(PersonalStorage pst)
        {
            m_Pst = pst;
        }

        public RDOFolder IPMRootFolder { get { return new RDOFolder(m_Pst.RootFolder); } }
    }

    public class RDOPstStore : RDOStore
    {
        internal RDOPstStore(string path, string password) : base(Open(path, password))
        {
        }

        private static PersonalStorage Open(string path, string password)
        {
            if (File.Exists(path)) return PersonalStorage.FromFile(path, true);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
            PersonalStorage pst = PersonalStorage.Create(path, FileFormatVersion.Unicode);
            if (!string.IsNullOrEmpty(password)) pst.ChangePassword(password);
            return pst;
        }
    }

    public class RDOFolder
    {
        internal readonly FolderInfo m_Folder;

        internal RDOFolder(FolderInfo folder) { m_Folder = folder; }

        public RDOFolders Folders { get { return new RDOFolders(m_Folder); } }
        public RDOItems Items { get { return new RDOItems(m_Folder); } }
    }

    public class RDOFolders
    {
        private readonly FolderInfo m_Parent;

        internal RDOFolders(FolderInfo parent) { m_Parent = parent; }

        public RDOFolder Item(string name)
        {
            FolderInfo f = m_Parent.GetSubFolder(name);
            return f == null ? null : new RDOFolder(f);
        }

        /// <summary>Adds a subfolder (or returns the existing one); Type may give a new folder's container class, e.g. "IPF.Appointment".</summary>
        public RDOFolder Add(string name, object Type = null)
        {
            bool isNew = m_Parent.GetSubFolder(name) == null;
            FolderInfo f = m_Parent.AddSubFolder(name);
            string cls = Type as string;
            if (isNew && cls != null)
            {
                f.ContainerClass = cls;
            }
            return new RDOFolder(f);
        }
    }

    public class RDOItems
    {
        private readonly FolderInfo m_Folder;

        internal RDOItems(FolderInfo folder) { m_Folder = folder; }

        /// <summary>A new, unsaved item of the class.</summary>
        public RDOMail Add(string messageClass)
        {
            return new RDOMail(m_Folder, messageClass);
        }
    }

    public class RDOMail
    {
        private readonly FolderInfo m_Folder;
        private readonly MapiMessage m_Msg = new MapiMessage();

        internal RDOMail(FolderInfo folder, string messageClass)
        {
            m_Folder = folder;
            m_Msg.MessageClass = messageClass;
            Fields = new RDOFields(m_Msg);
            Attachments = new RDOAttachments(m_Msg);
        }

        /// <summary>
        /// These item properties can only be set in this stub, while Redemption's RDOMail
        /// properties can also be read.
        /// </summary>
        public string Subject { set { m_Msg.Subject = value; } }
        public string Body { set { m_Msg.Body = value; } }
        public string HTMLBody { set { m_Msg.BodyHtml = value; } }
        public string To { set { m_Msg.DisplayTo = value; } }
        public string CC { set { m_Msg.DisplayCc = value; } }
        public string BCC { set { m_Msg.DisplayBcc = value; } }
        public string SenderName { set { m_Msg.SenderName = value; } }
        public string SenderEmailAddress { set { m_Msg.SenderEmailAddress = value; } }
        public DateTime SentOn { set { m_Msg.ClientSubmitTime = value; } }
        public DateTime ReceivedTime { set { m_Msg.DeliveryTime = value; } }

        /// <summary>Named fields, kept as strings in the underlying MapiMessage.Properties.</summary>
        public RDOFields Fields { get; }
        public RDOAttachments Attachments { get; }

        /// <summary>Writes the item to its folder.</summary>
        public void Save()
        {
            m_Folder.AddMessage(m_Msg);
        }
    }

    public class RDOFields
    {
        private readonly MapiMessage m_Msg;

        internal RDOFields(MapiMessage msg) { m_Msg = msg; }

        /// <summary>Setting null removes the field; other values are stored as invariant strings.</summary>
        public object this[string name]
        {
            // Values are kept as invariant-culture strings here, unlike Redemption, which keeps
            // the field's typed value.
            set
            {
                if (value == null) m_Msg.Properties.Remove(name);
                else m_Msg.Properties[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }

    public class RDOAttachments
    {
        private readonly MapiMessage m_Msg;

        internal RDOAttachments(MapiMessage msg) { m_Msg = msg; }

        /// <summary>
        /// This stub takes a file name and its bytes, whereas Redemption's Add takes a source such
        /// as a file path or an item, plus optional type, position and display name.
        /// </summary>
        public void Add(string fileName, byte[] data)
        {
            m_Msg.Attachments.Add(new MapiAttachment { LongFileName = fileName, DisplayName = fileName, BinaryData = data });
        }
    }
}
