using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader.Reader2
{
    /// <summary>
    /// A reader plug-in. It is created with (CreateParam, string) and raises its events
    /// synchronously on the calling thread.
    /// </summary>
    public interface IReader2
    {
        event MailboxFound eGetMailbox;
        event FolderFound eGetFolder;
        event MailFound eGetMail;
        event CalendarFound eventCalendarFound;
        event ContactFound eventContactFound;
        event DistributionListFound eventDistListFound;
        event JournalFound eventJournalFound;
        event NoteFound eventNoteFound;
        event TaskFound eventTaskFound;
        event UpdatePercentage eGetPercentage;
        event FolderItemsCompletion eFolderItemsCompletion;

        /// <summary>Raises the mailbox and folder events (Preview mode) of the source.</summary>
        bool Scan(ScanParams p_objScanParams);

        /// <summary>Raises the item events of one folder, then eFolderItemsCompletion.</summary>
        bool GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderID);

        bool StopProcess();
    }
}
