/*
 * Holds process-wide settings and state as static fields, shared by every part of the program that
 * reads or writes them. The static constructor sets the application strings, the reader and writer
 * XML file names and tag names, the temp folder, and zero or false for the size and version
 * values. The large block of boolean flags picks item kinds and their fields, grouped by kind.
 * None of them is set to true here, so every flag starts false until other code assigns it.
 */
using TORTEZA.Reader.Reader2;
using System;
using System.Data;
using System.Runtime.CompilerServices;

namespace RalvoVik.Classes
{
    /// <summary>
    /// Static, so one copy exists per process, and the static constructor runs once before any
    /// member is first used.
    /// </summary>
    public static class MessageClass
    {
        public static string strAppTitle;
        public static string strAppVersion;
        public static string strAppName;
        public static string ReaderXMLFileName;
        public static string ReaderName;
        /// <summary>
        /// Holds a bare file name with no folder, so a directory has to be joined to it before the
        /// file can be opened.
        /// </summary>
        public static string WriterXmlFilePath;
        public static string WriterXMLTagName;
        public static string ReaderXMLTagName;
        public static string ReaderXmlFilePath;
        /// <summary>
        /// Starts null and only holds a reader once other code assigns one, so code that reads this
        /// field has to allow for null.
        /// </summary>
        public static IReader2 TempReaderobject;
        /// <summary>
        /// Likewise null from the static constructor until a form instance is stored here.
        /// </summary>
        public static MainForm m_TempObjMainForm;
        /// <summary>
        /// Ends with a backslash, so a file name can be appended to it directly without adding a
        /// separator.
        /// </summary>
        public static string TempPath;
        public static DataTable dataTable;
        /// <summary>
        /// Both size values start at zero, and SetMaxPSTFileSize starts false, until other code
        /// fills them in.
        /// </summary>
        internal static long MaxPSTSize;
        internal static long Max_sizeSupportedByOutlook;
        internal static int OutlookVersion;
        internal static bool SetMaxPSTFileSize;
        /// <summary>
        /// The runtime zeroes static bool fields, so this flag and every flag below reads false
        /// even where the constructor does not assign it.
        /// </summary>
        internal static bool To_Property;
        internal static bool From_Property;
        internal static bool CC_Property;
        internal static bool BCC_Property;
        internal static bool Body_Property;
        internal static bool Transport_Message_Property;
        internal static bool Message_ID;
        internal static bool Subject;
        internal static bool Attachment;
        /// <summary>
        /// These contact-related flags are the only ones the static constructor assigns, and it
        /// sets each to false, the value they would already have.
        /// </summary>
        internal static bool OnlyContacts;
        internal static bool OnlyGroups;
        internal static bool FirstName;
        internal static bool LastName;
        internal static bool FileAs;
        internal static bool CompanyName;
        internal static bool EmailID2;
        internal static bool EmailID3;
        internal static bool EmailID;
        internal static bool IMAddress;
        internal static bool GroupName;
        internal static bool GroupMembers;
        internal static bool MergeContacts;
        /// <summary>
        /// Mail is the flag for the item kind, and the Mail_ fields below it name single fields of
        /// that kind.
        /// </summary>
        internal static bool Mail;
        internal static bool Mail_SenderName;
        internal static bool Mail_Subject;
        internal static bool Mail_body;
        internal static bool Mail_To;
        internal static bool Mail_Form;
        internal static bool Mail_CC;
        internal static bool Mail_Attachment;
        internal static bool Mail_InternetMsgId;
        internal static bool Mail_SendDateTime;
        internal static bool Mail_BCC;
        /// <summary>
        /// Same layout as the mail group: a Contact flag first, then Contact_ field flags.
        /// </summary>
        internal static bool Contact;
        internal static bool Contact_FullName;
        internal static bool Contact_MailAddress;
        internal static bool Contact_MobileNo;
        internal static bool Contact_JobTitles;
        internal static bool Contact_Category;
        internal static bool Contact_Company;
        internal static bool Contact_BirthDay;
        /// <summary>
        /// The calendar fields use the Calender_ prefix under the Calendar flag.
        /// </summary>
        internal static bool Calendar;
        internal static bool Calender_Subject;
        internal static bool Calender_StartDate;
        internal static bool Calender_EndDate;
        internal static bool Calender_Attachment;
        internal static bool Calender_Categories;
        internal static bool Calender_To;
        internal static bool Calender_CC;
        internal static bool Calender_Bcc;
        internal static bool Calender_SenderName;
        internal static bool Calender_Location;
        internal static bool Task;
        internal static bool Task_Subject;
        internal static bool Task_StartDate;
        internal static bool Task_Body;
        internal static bool Task_DueDate;
        internal static bool Task_Categories;
        internal static bool Task_Companies;
        internal static bool Task_status;
        internal static bool Task_Attachment;
        internal static bool Notes;
        internal static bool Notes_Body;
        internal static bool Notes_Categories;
        internal static bool Notes_CreationTime;
        internal static bool Notes_Size;
        internal static bool Journal;
        internal static bool Journal_Subject;
        internal static bool Journal_Start;
        internal static bool Journal_Attachment;
        internal static bool Journal_Body;
        internal static bool Journal_Categories;
        internal static bool Journal_Companies;
        internal static bool Journal_EntryType;

        static MessageClass()
        {
            MessageClass.strAppTitle = "PrinoVex PST Merge";
            MessageClass.strAppVersion = "v7.0.0.0";
            MessageClass.strAppName = "PrinoVex PST Merge";
            // ReaderXMLFileName and ReaderXmlFilePath both hold the same bare file name. Only
            // ReaderXmlFilePath is read: ReaderManager joins it to <exe folder>\XML\.
            // ReaderXMLFileName is never read.
            MessageClass.ReaderXMLFileName = "Reader.xml";
            // Never read. The reader entry is looked up by ReaderNames.OSTReader, not by this
            // value.
            MessageClass.ReaderName = "OSTReader";
            MessageClass.WriterXmlFilePath = "Writer.xml";
            MessageClass.WriterXMLTagName = "Writer";
            MessageClass.ReaderXMLTagName = "Reader";
            MessageClass.ReaderXmlFilePath = "Reader.xml";
            MessageClass.TempReaderobject = null;
            MessageClass.m_TempObjMainForm = null;
        
            // GetFolderPath returns the current user's roaming application data folder with no
            // trailing separator, which is why the fixed subfolder string begins with a backslash.
            MessageClass.TempPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\CDTPL\PSTMerge\";
            MessageClass.dataTable = null;
            MessageClass.MaxPSTSize = (long)0;
            MessageClass.Max_sizeSupportedByOutlook = (long)0;
            MessageClass.OutlookVersion = 0;
            MessageClass.SetMaxPSTFileSize = false;
            MessageClass.OnlyContacts = false;
            MessageClass.OnlyGroups = false;
            MessageClass.FirstName = false;
            MessageClass.LastName = false;
            MessageClass.FileAs = false;
            MessageClass.CompanyName = false;
            MessageClass.EmailID2 = false;
            MessageClass.EmailID3 = false;
            MessageClass.EmailID = false;
            MessageClass.IMAddress = false;
            MessageClass.GroupName = false;
            MessageClass.GroupMembers = false;
            MessageClass.MergeContacts = false;
        }
    }
}
