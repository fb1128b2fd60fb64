/*
 * Reads a PST file with Aspose.Email and reports its contents through the IReader2 events. Scan
 * and GetFolderItems each open the store and walk every folder depth-first, collecting matching
 * Folder records and FolderInfo objects. Events are raised only after the store is disposed.
 * GetFolderItems finds the requested folder by entry id and maps its MAPI messages through
 * ItemMapping. Raise then sends each item out by type and filter, writing a temporary EML first
 * for each mail. StopProcess sets a flag that the event loops check between items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using TORTEZA.MailExaminerCommon;
using TORTEZA.MessagingHelper;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader.PSTReader
{
    /// <summary>
    /// The reader plug-in of PST files ("Microsoft Outlook" in Reader.xml). The mailbox is named
    /// after the source file; folder paths start with it ("a.pst\Top of Personal Folders\Inbox").
    /// The store is opened read-only for each call and not held in between.
    /// </summary>
    public class OutlookReader : IReader2
    {
        private readonly CreateParam m_objCreateParam;
        /// <summary>
        /// A 32-character uppercase hex id is made once per instance, so Scan and GetFolderItems on
        /// the same instance agree on the top folders' parent id. A new instance gets a different
        /// id.
        /// </summary>
        private readonly string m_strMailboxID = Guid.NewGuid().ToString("N").ToUpperInvariant();
        /// <summary>
        /// The flag is volatile so a stop set on another thread is seen by the loops. Nothing
        /// clears it, so once stopped this instance returns false from every later Scan or
        /// GetFolderItems.
        /// </summary>
        private volatile bool m_bStop;

        public event MailboxFound eGetMailbox;
        public event FolderFound eGetFolder;
        public event MailFound eGetMail;
        public event CalendarFound eventCalendarFound;
        public event ContactFound eventContactFound;
        public event DistributionListFound eventDistListFound;
        public event JournalFound eventJournalFound;
        public event NoteFound eventNoteFound;
        public event TaskFound eventTaskFound;
        public event UpdatePercentage eGetPercentage;
        public event FolderItemsCompletion eFolderItemsCompletion;

        public OutlookReader(CreateParam p_objCreateParam, string p_strKey)
        {
            m_objCreateParam = p_objCreateParam;
        }

        /// <summary>
        /// The mailbox name is the file-name part of the source path, such as "a.pst" for a path
        /// ending in "data/a.pst". It also prefixes every folder path.
        /// </summary>
        private string MailboxName { get { return Path.GetFileName(m_objCreateParam.m_strSourcePath); } }

        /// <summary>Raises the mailbox, then every folder depth-first.</summary>
        public bool Scan(ScanParams p_objScanParams)
        {
            List<Folder> objFolders = new List<Folder>();
            using (PersonalStorage objStore = PersonalStorage.FromFile(m_objCreateParam.m_strSourcePath, false))
                Walk(objStore.RootFolder, MailboxName, m_strMailboxID, objFolders, new List<FolderInfo>());
            // A stop that arrives during the walk suppresses even the mailbox event.
            if (m_bStop)
                return false;
            eGetMailbox?.Invoke(new Mailbox { m_objMailboxID = new MailboxID { m_strMailboxID = m_strMailboxID }, m_strMailboxName = MailboxName });
            // TakeWhile re-checks the flag before each folder, so a stop from a handler ends the
            // loop after the current folder and makes Scan return false.
            foreach (Folder objFolder in objFolders.TakeWhile(f => !m_bStop))
                eGetFolder?.Invoke(objFolder);
            return !m_bStop;
        }

        /// <summary>Raises the items of the folder that the filter allows, then eFolderItemsCompletion.</summary>
        public bool GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderID)
        {
            Folder objFolder;
            List<Folder> objFolders = new List<Folder>();
            List<FolderInfo> objInfos = new List<FolderInfo>();
            List<MapiMessage> objMessages;
            using (PersonalStorage objStore = PersonalStorage.FromFile(m_objCreateParam.m_strSourcePath, false))
            {
                Walk(objStore.RootFolder, MailboxName, m_strMailboxID, objFolders, objInfos);
                // Walk fills both lists in the same order, so an index in objFolders addresses the
                // matching FolderInfo in objInfos. An unknown id returns false without a
                // completion event.
                int i = objFolders.FindIndex(f => f.m_objFolderID.m_strFolderID == p_objFolderID.m_strFolderID);
                if (i < 0)
                    return false;
                objFolder = objFolders[i];
                // The messages are read into a list while the store is still open, because the
                // store is disposed at the end of the using block.
                objMessages = objInfos[i].EnumerateMapiMessages().ToList();
            }
            // With no params or no filter, objCheck stays null, which Raise treats as allowing
            // every item type.
            CheckItemType objCheck = null;
            if (p_objGetParams != null && p_objGetParams.ObjectFilter != null)
                objCheck = p_objGetParams.ObjectFilter.ObjChkItemType;
            foreach (MapiMessage objMsg in objMessages.TakeWhile(m => !m_bStop))
                Raise(ItemMapping.FromMapi(objMsg), objFolder, objCheck);
            if (m_bStop)
                return false;
            // The reported count is the folder's ContentCount from the walk, not the number of
            // items raised. A filter that skips contacts still reports the full count.
            eFolderItemsCompletion?.Invoke(new ClsFolderCompletion { m_strFolderID = p_objFolderID.m_strFolderID, m_uiFolderItemsCnt = (uint)objFolder.FolderItemCount });
            return true;
        }

        public bool StopProcess()
        {
            // Only the flag is set; running loops stop at their next check.
            m_bStop = true;
            return true;
        }

        private void Raise(GenericMessageItem p_objItem, Folder p_objFolder, CheckItemType c)
        {
            // The folder path is set on every item before the type test, including items the
            // filter then drops.
            ItemMapping.SetFolderPath(p_objItem, p_objFolder.m_folderPath);
            Mail objMail = p_objItem as Mail;
            // When mail is filtered out, the rest of the else-if chain is tried, but none of its
            // types match a Mail, so nothing is raised.
            if (objMail != null && (c == null || c.bCkhMail))
            {
                objMail.m_strFolderPath = p_objFolder.m_folderPath;
                objMail.m_objMail_ID = new GenericItemID { m_objFolderID = p_objFolder.m_objFolderID };
                // A fresh GUID names each EML, so mails written into the same destination folder
                // never share a file.
                string strEml = Path.Combine(m_objCreateParam.m_strDestinationPath.Replace('\\', Path.DirectorySeparatorChar), Guid.NewGuid().ToString("N") + ".eml");
                new MailManipulator().convertEmailItemToEml(ref objMail, strEml, strEml);
                objMail.m_strEMLFilePath = strEml;
                eGetMail?.Invoke(objMail);
                // The events are synchronous: whatever the handlers left of the temporary EML goes now.
                File.Delete(strEml);
            }
            else if (p_objItem is AppointmentItem && (c == null || c.bCkhCalendar))
                eventCalendarFound?.Invoke((AppointmentItem)p_objItem);
            else if (p_objItem is ContactItem && (c == null || c.bCkhContact))
                eventContactFound?.Invoke((ContactItem)p_objItem);
            else if (p_objItem is DistListItem && (c == null || c.bCkhDistList))
                eventDistListFound?.Invoke((DistListItem)p_objItem);
            else if (p_objItem is JournalItem && (c == null || c.bCkhJournal))
                eventJournalFound?.Invoke((JournalItem)p_objItem);
            else if (p_objItem is NoteItem && (c == null || c.bCkhNote))
                eventNoteFound?.Invoke((NoteItem)p_objItem);
            else if (p_objItem is TaskItem && (c == null || c.bCkhTask))
                eventTaskFound?.Invoke((TaskItem)p_objItem);
        }

        /// <summary>Adds the folder and every folder below it, depth-first, to p_objInfos and their Folder records to p_objFolders.</summary>
        private void Walk(FolderInfo p_objInfo, string p_strParentPath, string p_strParentID, List<Folder> p_objFolders, List<FolderInfo> p_objInfos)
        {
            // Paths join with a backslash: the root folder gets the mailbox name and mailbox id as
            // its parent, giving "a.pst\Top of Personal Folders", and each child extends its
            // parent's path and uses the parent's entry id.
            Folder objFolder = new Folder
            {
                m_objFolderID = new FolderID { m_strFolderID = p_objInfo.EntryIdString },
                m_parentFolderID = p_strParentID,
                m_strFolderName = p_objInfo.DisplayName,
                m_folderPath = p_strParentPath + "\\" + p_objInfo.DisplayName,
                m_strMailboxName = MailboxName,
                m_FolderType = ItemMapping.FolderTypeOf(p_objInfo.ContainerClass),
                FolderItemCount = p_objInfo.ContentCount
            };
            p_objFolders.Add(objFolder);
            p_objInfos.Add(p_objInfo);
            // Recursion goes one level per folder nesting level, so a parent is always listed
            // before its subfolders.
            foreach (FolderInfo objSub in p_objInfo.GetSubFolders())
                Walk(objSub, objFolder.m_folderPath, objFolder.m_objFolderID.m_strFolderID, p_objFolders, p_objInfos);
        }
    }
}
