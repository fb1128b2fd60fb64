/*
 * Holds plain data classes that carry items from readers to writers. GenericMessageItem holds what
 * every kind shares: subject, bodies, categories, sender and attachments. Each subclass adds its
 * own kind's fields. None of the classes has logic. Only Attachments and Members start as empty
 * lists; every other field starts as null, zero or DateTime.MinValue until a reader fills it.
 */
using System;
using System.Collections.Generic;

namespace TORTEZA.SysMessagingItems
{
    public class Attachment
    {
        public string FileName;
        public string DisplayName;
        /// <summary>The attachment's content.</summary>
        public byte[] Data;
    }

    /// <summary>
    /// Base of every item a reader raises and a writer takes.
    /// </summary>
    public class GenericMessageItem
    {
        public string Subject;
        public string Body;
        public string HTMLBody;
        public string Categories;
        public string SenderName;
        public string SenderEmailAddress;
        /// <summary>
        /// The list starts empty rather than null, so a mail with no attachments can be iterated
        /// directly.
        /// </summary>
        public List<Attachment> Attachments = new List<Attachment>();
    }

    public class GenericItemID
    {
        public FolderID m_objFolderID;
    }

    public class Mail : GenericMessageItem
    {
        /// <summary>
        /// OutlookReader sets only the folder id of this item id.
        /// </summary>
        public GenericItemID m_objMail_ID;
        public string FolderPath;
        /// <summary>The folder path the PDF export uses.</summary>
        public string m_strFolderPath;
        /// <summary>The temporary EML the reader wrote for this mail.</summary>
        public string m_strEMLFilePath;
        public string To;
        public string CC;
        public string BCC;
        public string RTFBody;
        /// <summary>1 plain text, 2 HTML, 3 RTF.</summary>
        public int BodyFormat;
        public string InternetMessageID;
        public string TransportMessageHeader;
        /// <summary>
        /// DateTime.MinValue means unset; MailManipulator and MSGWriter skip a SentOn or
        /// ReceivedDateTime equal to it.
        /// </summary>
        public DateTime SentOn;
        public DateTime ReceivedDateTime;
    }

    public class AppointmentItem : GenericMessageItem
    {
        public string FolderPath;
        public string To;
        public string CC;
        public string BCC;
        public string Location;
        public DateTime Start;
        public DateTime End;
        public DateTime ReceivedTime;
    }

    public class ContactItem : GenericMessageItem
    {
        public string FoldePath;
        public string FullName;
        public string FirstName;
        public string LastName;
        public string FileAs;
        public string Email1Address;
        public string Email2Address;
        public string Email3Address;
        public string IMAddress;
        public string MobileTelephoneNumber;
        public string JobTitle;
        public string CompanyName;
        public DateTime Birthday;
        public DateTime ReceivedTime;
    }

    public class NoteItem : GenericMessageItem
    {
        public string FolderPath;
        public DateTime CreationTime;
        public int Size;
    }

    public class JournalItem : GenericMessageItem
    {
        public string FolderPath;
        public string EntryID;
        public string Companies;
        public DateTime Start;
        public DateTime ReceivedTime;
    }

    /// <summary>
    /// Task status, numbered as Outlook numbers it.
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// Values follow declaration order, so NotStarted is 0 and Deferred is 4. Inserting or
        /// reordering members would shift these numbers.
        /// </summary>
        NotStarted,
        InProgress,
        Complete,
        Waiting,
        Deferred
    }

    public class TaskItem : GenericMessageItem
    {
        public string FolderPath;
        public string Companies;
        public DateTime StartDate;
        public DateTime DueDate;
        public Status Status;
        public DateTime ReceivedTime;
    }

    public class DistListEntry
    {
        public string Name;
        public string EmailID;
    }

    public class DistListItem : GenericMessageItem
    {
        public string FolderPath;
        public string DLName;
        /// <summary>
        /// Starts as an empty list; each entry pairs a display name with an address.
        /// </summary>
        public List<DistListEntry> Members = new List<DistListEntry>();
    }
}
