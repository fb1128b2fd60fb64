namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// The kind of items a folder holds.
    /// </summary>
    public enum FolderType
    {
        Any,
        Appointment,
        Contact,
        Journal,
        Mail,
        Notes,
        Posts,
        Search,
        Tasks
    }

    public class FolderID
    {
        public string m_strFolderID;
    }

    /// <summary>
    /// A folder as a reader reports it. m_folderPath starts with the mailbox name
    /// (a.pst\Top of Personal Folders\Inbox); m_parentFolderID is the parent's
    /// m_strFolderID, or the mailbox id for a top folder.
    /// </summary>
    public class Folder
    {
        public FolderID m_objFolderID;
        public string m_parentFolderID;
        public string m_strFolderName;
        public string m_folderPath;
        public string m_strMailboxName;
        public FolderType m_FolderType;
        public int FolderItemCount;
    }

    public class MailboxID
    {
        public string m_strMailboxID;
    }

    public class Mailbox
    {
        public MailboxID m_objMailboxID;
        public string m_strMailboxName;
    }
}
