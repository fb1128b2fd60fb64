/*
 * Declares the callback types that readers raise. Mailbox, folder and mail arrive as object, and
 * OutlookReader passes Mailbox, Folder and Mail, so handlers cast them back. Other item kinds,
 * progress and folder completion are strongly typed.
 */
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader
{
    /// <summary>Raised with a Mailbox.</summary>
    public delegate void MailboxFound(object p_objMailbox);
    /// <summary>Raised with a Folder.</summary>
    public delegate void FolderFound(object p_objFolder);
    /// <summary>Raised with a Mail.</summary>
    public delegate void MailFound(object p_objMail);
    public delegate void UpdatePercentage(int p_iPercentage);
    public delegate void FolderItemsCompletion(ClsFolderCompletion p_objFolderCompletion);
    public delegate void CalendarFound(AppointmentItem p_objAppointment);
    public delegate void ContactFound(ContactItem p_objContact);
    public delegate void DistributionListFound(DistListItem p_objDistList);
    public delegate void JournalFound(JournalItem p_objJournal);
    public delegate void NoteFound(NoteItem p_objNote);
    public delegate void TaskFound(TaskItem p_objTask);
}
