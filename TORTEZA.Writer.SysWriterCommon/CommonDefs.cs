/*
 * Declares the shared option enums and serializable parameter classes that writer,
 * mailbox-migration and PDF-export code fill in and pass around. Most classes are plain public
 * fields with constructor defaults. Some string properties in User, Credentials and
 * ExchangeUserCredentials reject null or empty values by throwing, while their internal backing
 * fields can be set directly without that check. Parameter objects nest: CreateMailboxWriterParams
 * holds a GenericUserInfo subtype and a Credentials, and PDFSettings and
 * NamingConventionForAttachments each hold a PdfBatesNum. NSFWriterParams and PDFSettings2 extend
 * CreateWriterParams and PDFSettings, so the base constructor defaults are applied before the
 * derived ones.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System;

namespace TORTEZA.Writer.SysWriterCommon
{
    //====================================Enums
    public enum Version
    {
        /// <summary>
        /// The only member starts at 1, so an unset field of this type holds 0, which matches no
        /// named value. CreateWriterParams.objVersion is one example, since its constructor never
        /// assigns it.
        /// </summary>
        LN8_5 = 1
    }

    public enum Mode
    {
        /// <summary>
        /// CREATE is 0, the default for an unset field, so CreateWriterParams.objMode is CREATE
        /// unless a caller assigns APPEND.
        /// </summary>
        CREATE,
        APPEND
    }

    public enum WriterSubTypes
    {
        /// <summary>
        /// Members take 0 to 6 in order, and PST_ASPOSE_WRITER, as 0, is what
        /// CreateWriterParams.objWriterSubTypes holds until it is assigned.
        /// </summary>
        PST_ASPOSE_WRITER,
        PST_REDEMPTION_WRITER,
        MSG_ASPOSE_WRITER,
        MSG_MAILB_WRITER,
        DOCUMNET_DOCX_Type,
        DOCUMNET_DOC_Type,
        DOCUMNET_RTF_Type
    }

    public enum NamingConventionType
    {
        /// <summary>
        /// Values are explicit, 0, 1 and 2, and NONE is 0, so an unset field and the
        /// NamingConventionForAttachments constructor agree on NONE.
        /// </summary>
        NONE = 0x0000,
        PROPERTY_BASED = 0x0001,
        BATESNUMBER = 0x0002
    }

    public enum PropType
    {
        /// <summary>
        /// Property is 0, so NamingConvention.PType starts as Property, because that constructor
        /// never assigns it.
        /// </summary>
        Property = 0x0000,
        String = 0x0001
    }

    public enum Position
    {
        /// <summary>
        /// Numbering starts at 1 and runs row by row through a three by three grid, so for a value
        /// v, (v - 1) / 3 is the row and (v - 1) % 3 the column. For example, MIDDLE_RIGHT is 6,
        /// giving row 1, column 2. Since 0 is not a member, an unset Position holds no named value,
        /// and PdfBatesNum sets both of its positions explicitly.
        /// </summary>
        TOP_LEFT = 1,
        TOP_MIDDLE,
        TOP_RIGHT,
        MIDDLE_LEFT,
        CENTER,
        MIDDLE_RIGHT,
        BOTTOM_LEFT,
        BOTTOM_MIDDLE,
        BOTTOM_RIGHT
    }

    public enum FileStorageMode
    {
        /// <summary>
        /// CREATE is 0, and it is also the value CreateMailboxWriterParams assigns in its
        /// constructor.
        /// </summary>
        CREATE,
        REPLACE,
    }

    public enum MigrationOption //if you modify then please reflect in sysconsts.cs file too
    {
        /// <summary>
        /// Overwrite is 0, but CreateMailboxWriterParams assigns CreateNew, which is 1. The type's
        /// default value therefore differs from what a new parameters object holds.
        /// </summary>
        Overwrite,
        CreateNew,
        CreateVersion,
    }

    public enum ExchangeVersion
    {
        /// <summary>
        /// Values rise as the release gets older, so numeric comparison runs opposite to release
        /// order. Exchange_Server_2016 is 0, and ExchangeUserCredentials.ExchangeVersion holds it
        /// until set, since that constructor leaves the field alone.
        /// </summary>
        Exchange_Server_2016 = 0,
        Exchange_Server_2013 = 1,
        Exchange_Server_2010 = 2,
        Exchange_Server_2007 = 3,
        Exchange_Server_2003 = 4
    }

    //====================================Classes

    [Serializable]
    public class CSVParams
    {
        public string csv_file_name;
        public Dictionary<string, string> properties;

        /// <summary>
        /// Both fields start non-null, an empty name and an empty map, so entries can be added
        /// without a null check. The dictionary uses the default string comparer, so keys that
        /// differ only in case are separate entries.
        /// </summary>
        public CSVParams()
        {
            
            csv_file_name = string.Empty;
            properties = new Dictionary<string, string>();
        }
    }

    [Serializable]
    public class NamingConventionForAttachments
    {
        public NamingConventionType NamingConvntnType;

        /// <summary>
        /// This field and AttachmentBatesNum stay null after construction, so readers must test for
        /// null before use. The ArrayList is untyped, so nothing here limits the element type it
        /// holds.
        /// </summary>
        public ArrayList AttachmentNamingConventionProperties;

        public PdfBatesNum AttachmentBatesNum;

        public NamingConventionForAttachments()
        {
           
            NamingConvntnType = NamingConventionType.NONE;
            AttachmentNamingConventionProperties = null;
            AttachmentBatesNum = null;
        }
    }

    [Serializable]
    public class CreateWriterParams
    {
        /// <summary>
        /// The constructor leaves this, Lic_FilePath and csv_headers null, and the SizeLimit
        /// backing value at 0.
        /// </summary>
        public string      p_strPath;

        public string Lic_FilePath;

        public Mode objMode;

        public int FileFormat;

        public string FilePassword;

        /// <summary>
        /// SizeLimit reads and writes this field with no range check, so 0 or a negative value
        /// passes through unchanged.
        /// </summary>
        private long m_SizeLimit;

        public long SizeLimit
        {
            get
            {
                return m_SizeLimit;
            }
            set
            {
                m_SizeLimit = value;
            }
        }

        public bool IsHtml;

        /// <summary>
        /// PSTFilePassword reads and writes this public field directly, so both names share one
        /// value. It is separate from FilePassword, which the constructor sets to null.
        /// </summary>
        public string filPassword;
        public string PSTFilePassword
        {
            get
            {
                return filPassword;
            }
            set
            {
                filPassword = value;
            }
        }

        public Version objVersion;

        public WriterSubTypes objWriterSubTypes;

        /// <summary>
        /// The constructor does not create this map, so it stays null until assigned, unlike the
        /// properties map inside each CSVParams entry.
        /// </summary>
        public Dictionary<string, CSVParams> csv_headers;

        public bool bool_acrossPDFBatesNumbering;

        public bool UseMboxWriterForThunderbird;

        public bool IsExportResume;

        public string StoragePath;

        public bool IsExportMultiPart;

        public string ExportJobTitle;

        public string CaseTitle;

        public string OutlooProfileName;
        
        /// <summary>
        /// Only some fields are assigned here. The rest keep their type defaults: objMode is
        /// CREATE, objWriterSubTypes is PST_ASPOSE_WRITER and objVersion is 0.
        /// </summary>
        public CreateWriterParams()
        {
          
            FileFormat = 0;

            FilePassword = null;

            IsHtml = false;

            bool_acrossPDFBatesNumbering = false;

            UseMboxWriterForThunderbird = false;
            
            IsExportResume = false;
            StoragePath = null;
            IsExportMultiPart = false;
            ExportJobTitle = string.Empty;
            CaseTitle = string.Empty;
            OutlooProfileName = string.Empty;

        }
    }

    [Serializable]
    public class User
    {
        //Required properties for New User Account
        public string FirstName;

        public string LastName;

        /// <summary>
        /// The backing fields are internal, so code in this assembly can set them directly and skip
        /// the null or empty checks that the public setters apply.
        /// </summary>
        internal string m_SamAccountName;

        public string SamAccountName
        {
            get
            {
                return m_SamAccountName;
            }
            set
            {
                // String.IsNullOrEmpty rejects both null and "", so the message says null even for
                // an empty string, while a lone space still passes. Every validated setter in this
                // file uses this same check and throws a plain Exception.
                if (String.IsNullOrEmpty(value))
                    throw new Exception("SamAccountName is null");
                else
                    m_SamAccountName = value;
            }
        }

        internal string m_OUPath;

        public string OUPath
        {
            get
            {
                return m_OUPath;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                    throw new Exception("OUPath is null");
                else
                    m_OUPath = value;
            }
        }

        internal string m_DomainName;

        public string domainName
        {
            get
            {
                return m_DomainName;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                    throw new Exception("domainName is null");
                else
                    m_DomainName = value;
            }
        }

        internal string m_PassWord;

        //Required properties for New Mailbox
        public string passWord
        {
            get
            {
                return m_PassWord;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                    throw new Exception("passWord is null");
                else
                    m_PassWord = value;
            }
        }

        /// <summary>
        /// Unlike the validated members around it, this field, FirstName and LastName accept any
        /// value, null included.
        /// </summary>
        public string exchServerName;

        internal string m_PathOfMailStore;

        public string pathOfMailStore
        {
            get
            {
                return m_PathOfMailStore;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                    throw new Exception("pathOfMailStore is null");
                else
                    m_PathOfMailStore = value;
            }
        }

        internal string m_MSExchangeServerPath;

        public string MSExchangeServerPath
        {
            get
            {
                return m_MSExchangeServerPath;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                    throw new Exception("MSExchangeServerPath is null");
                else
                    m_MSExchangeServerPath = value;
            }
        }

        /// <summary>
        /// Nothing is set here, so every getter returns null until its setter runs. No single point
        /// checks that all required values are present.
        /// </summary>
        public User()
        {
        }
    }

    [Serializable]
    public class Credentials
    {
        internal string m_UserName;

        public string UserName
        {
            get
            {
                return m_UserName;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                    throw new Exception("UserName is null");
                else
                    m_UserName = value;
            }
        }

        internal string m_Password;

        public string Password
        {
            get
            {
                return m_Password;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                    throw new Exception("Password is null");
                else
                    m_Password = value;
            }
        }

        /// <summary>
        /// Assignment goes through the properties rather than the backing fields, so the setter
        /// checks apply. For example, new Credentials("", "x") throws from the UserName setter
        /// before Password is ever set.
        /// </summary>
        public Credentials(string p_UserName, string p_Password)
        {
            
            UserName = p_UserName;
            Password = p_Password;
        }
    }

    [Serializable]
    public class CreateMailboxWriterParams
    {
        /// <summary>
        /// The constructor does not touch PortNumber, ISOffice365UserImpersonation, AddDrive,
        /// IsImapCommands or any of the strings below, so they start at 0, false and null.
        /// </summary>
        public int PortNumber;
        public bool ISOffice365UserImpersonation;
        public bool AddDrive;
        public bool IsImapCommands;
        public bool IsAdminCredentials;
        public bool IsPermission;
        public bool IsVerions;
        public bool IsResume;

        public string IMAPServerName;
        public string tempPath;
        public string AdminId;
        public string ClientID;
        public string ClientSecretKey;
        public string tokenPath;
        public string UserId;
        public string Password;
        public string SiteUrl;

        public string SerializePath;

        public string SourceUserID;
        public string ServiceAccID;
        public string P12Password;
        public string GoogleDevAppName;
        public byte[] P12keyBytes;
        /// <summary>
        /// Typed as the base GenericUserInfo, so it can hold a CreateExchUserAndMailbox or an
        /// ExchangeUserCredentials. Code reading it must cast to the expected subtype.
        /// </summary>
        public GenericUserInfo userInfo;
        public Credentials UserAdmin;

        public Dictionary<string, string> permissionMapping;
        public Dictionary<string, string> UserMappingList;
        public FileStorageMode FileStorageModeType; 
        public bool MaintainDate;
        /// <summary>
        /// Typed as object, so any value fits and nothing here checks what kind it is.
        /// </summary>
        public object DestinationFolder;
        public string SourceSiteTitle;
        public MigrationOption MigrateOption;

        public bool IsIncremental;

        public Dictionary<string, string> DBTableEntries;

        /// <summary>
        /// Most assignments here repeat the type defaults. MigrateOption, however, is moved off its
        /// 0 value to CreateNew.
        /// </summary>
        public CreateMailboxWriterParams()
        {
            

            IsAdminCredentials = false;
            IsPermission = false;
            IsVerions = false;
            IsResume = false;

            SourceUserID = null;
            ServiceAccID = null;
            P12Password = null;
            GoogleDevAppName = null;
            P12keyBytes = null;
            permissionMapping = null;
            UserMappingList = null;
            FileStorageModeType = FileStorageMode.CREATE;
            MaintainDate = false;
            DestinationFolder = null;
            SourceSiteTitle = null;
            MigrateOption = MigrationOption.CreateNew;
            IsIncremental = false;
            DBTableEntries=null;
        }
    }

    [Serializable]
    public class GenericUserInfo
    {
        /// <summary>
        /// The class holds no data and serves as the common type stored in
        /// CreateMailboxWriterParams.userInfo.
        /// </summary>
        public GenericUserInfo()
        {
        }
    }

    [Serializable]
    public class CreateExchUserAndMailbox : GenericUserInfo
    {
        /// <summary>
        /// Both references start null, since the constructor sets nothing.
        /// </summary>
        public User UserObj;
        public Credentials UserAdmin;
        public CreateExchUserAndMailbox()
        {
           
        }
    }

    [Serializable]
    public class ExchangeUserCredentials : GenericUserInfo
    {
        internal string m_SamAccountName;

        public string SamAccountName
        {
            get
            {
                return m_SamAccountName;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                    throw new Exception("SamAccountName is null");
                else
                    m_SamAccountName = value;
            }
        }

        public Credentials UserAdmin;

        internal string m_ExchServerName;

        public string exchServerName
        {
            get
            {
                return m_ExchServerName;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                    throw new Exception("exchServerName is null");
                else
                    m_ExchServerName = value;
            }
        }

        internal string m_UserSMTPAdd;

        public string UserSMTPAdd
        {
            get
            {
                return m_UserSMTPAdd;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                    throw new Exception("User SMTP Address is null");
                else
                    m_UserSMTPAdd = value;
            }
        }

        public ExchangeVersion ExchangeVersion;

        internal string m_ExchangeServerIP;
        public string ExchangeServerIP
        {
            get
            {
                return m_ExchangeServerIP;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                    throw new Exception("ExchangeServerIP is null");
                else
                    m_ExchangeServerIP = value;
            }
        }

        internal string m_ExchangeActDirIP;
        public string ExchangeActDirIP
        {
            get
            {
                return m_ExchangeActDirIP;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                    throw new Exception("ExchangeActDirIP is null");
                else
                    m_ExchangeActDirIP = value;
            }
        }

        /// <summary>
        /// These two flags have no validation and start false, unlike the string properties above
        /// them.
        /// </summary>
        internal bool m_UseImpersonation;

        public bool UseImpersonation
        {
            get
            {
                return m_UseImpersonation;
            }
            set
            {
                m_UseImpersonation = value;
            }
        }

        internal bool m_SearchInSubDomain;

        //Flag to enable/disable search in other OUs of mail contacts in active directory
        public bool SearchInSubDomain
        {
            get
            {
                return m_SearchInSubDomain;
            }
            set
            {
                m_SearchInSubDomain = value;
            }
        }

        public ExchangeUserCredentials()
        {
        }
    }

    [Serializable]
    public class PdfExportService
    {
        public PDFSettings m_PdfSettings;

        public string m_DestinationFolderPath;

        public string m_TempStorageFolderPath;

        public byte[] m_MailItemArray;
        public byte[] m_FolderObjArray;

        public string m_DestinationFileName;
        public PdfExportService()
        {

            // Every construction allocates a fixed 2,000,000-byte buffer, while m_MailItemArray
            // stays null. Because the class is Serializable, that whole buffer is part of its
            // serialized form, and assigning a new array simply replaces it.
            m_FolderObjArray = new byte[2000000];
        }
    }

    [Serializable]
    public class NSFWriterParams : CreateWriterParams
    {
        public bool IsDominoServer;

        public string DominoServerName;

        public string DominoClientPassword;

        /// <summary>
        /// The base CreateWriterParams constructor runs first, so the writer defaults are already
        /// in place when these three Domino fields are set.
        /// </summary>
        public NSFWriterParams()
        {
            

            IsDominoServer = false;

            DominoServerName = string.Empty;

            DominoClientPassword = string.Empty;
        }
    }

    //====================================Structures

    [Serializable]
    public class NamingConvention
    {
        public string PropName;

        public PropType PType;

        public string Format;

        /// <summary>
        /// PType is not assigned, so it starts as Property, and PropName and Format are null until
        /// set.
        /// </summary>
        public NamingConvention()
        {
           
            PropName = null;
            Format = null;
        }
    }

    [Serializable]
    public class PdfBatesNum
    {
        /// <summary>
        /// Every count and start number here is a string, so nothing in this class checks that
        /// BatesStartNo, BatesNoOfDigit or IncrementedBy hold digits. The ForFile group repeats the
        /// same five settings as a separate set, and all ten start null.
        /// </summary>
        public string PrefixText;
        public string SufixText;
        public string BatesStartNo;
        public string BatesNoOfDigit;
        public string IncrementedBy;

        public string PrefixTextForFile;
        public string SufixTextForFile;
        public string BatesStartNoForFile;
        public string BatesNoOfDigitForFile;
        public string IncrementedByForFile;

        public string TextSeperator;
        public string ConfidentialText;
        public string ConfidentialTextPos;

        public string DestPath;

        public bool SameBatesNo;

        public Position _BatesNumberPosition;
        public bool _bool_exportedFileNameAsPrefix;
        public bool _BatesNumberOfDigitIsOn;
        public bool ChkDateTime;
        public string _DateTimeFormat;
        public Position _DateStampPosition;

        public string FontSize;

        public string _FontType;

        /// <summary>
        /// The type is nullable, so null stands for no colour chosen, and the constructor sets it
        /// to null explicitly.
        /// </summary>
        public Color? ColorSelected;

        /// <summary>
        /// Positions default to BOTTOM_RIGHT (9) for the number and TOP_RIGHT (3) for the date
        /// stamp. _BatesNumberOfDigitIsOn is the only flag that starts true.
        /// </summary>
        public PdfBatesNum()
        {

            PrefixText = null;
            SufixText = null;
            BatesStartNo = null;
            BatesNoOfDigit = null;
            IncrementedBy = null;

            PrefixTextForFile = null;
            SufixTextForFile = null;
            BatesStartNoForFile = null;
            BatesNoOfDigitForFile = null;
            IncrementedByForFile = null;

            TextSeperator = null;
            ConfidentialText = null;
            ConfidentialTextPos = null;

            DestPath = null;

            SameBatesNo = false;

            _BatesNumberPosition = Position.BOTTOM_RIGHT;
            _bool_exportedFileNameAsPrefix = false;
            _BatesNumberOfDigitIsOn = true;
            ChkDateTime = false;
            _DateTimeFormat = null;
            _DateStampPosition = Position.TOP_RIGHT;
            FontSize = null;
            _FontType = null;
            ColorSelected = null;

        }
    }

    [Serializable]
    public class PDFSettings
    {
        //BEGIN OF PARAMETERS FROM PDF SETTINGS
        public string Paper_Orientation;

        public string Paper_Size;

        /// <summary>
        /// Margins, size and orientation are strings that start empty, so nothing here parses or
        /// range-checks them. Page_Width is this class's only numeric page dimension and starts at
        /// 0.
        /// </summary>
        public string Top_Margin;

        public string Bottom_Margin;
        public string Left_Margin;
        public string Right_Margin;
        public bool AppendAttachtoPdf;
        public bool SaveAttachNativeFormat;
        public bool MIMEView;

        public int Page_Width;


        public string PageRotateAngle;
        
        //END OF PARAMETERS FROM PDF SETTINGS

        //BEGIN OF PARAMETERS FROM BATTES NUM DIALOG
        public PdfBatesNum PdfBatesNum;
        //END OF PARAMETERS FROM BATTES NUM DIALOG
        public bool BatesNumbering;

        public PDFSettings()
        {
            
            Paper_Orientation = String.Empty;
            Paper_Size = String.Empty;
            Top_Margin = String.Empty;
            Bottom_Margin = String.Empty;
            Left_Margin = String.Empty;
            Right_Margin = String.Empty;
            AppendAttachtoPdf = false;
            SaveAttachNativeFormat = false;
            MIMEView = false;
            Page_Width = 0;

            PageRotateAngle = String.Empty;
            

            // PdfBatesNum starts null while BatesNumbering starts false. Nothing in this class
            // keeps the two in step, so setting BatesNumbering to true does not create the
            // settings object.
            this.PdfBatesNum = null;
            BatesNumbering = false;

            
        }
    }


    [Serializable]
    public class PDFSettings2 : PDFSettings
    {
        /// <summary>
        /// Height and zoom are floats, unlike the string margins and integer Page_Width in the base
        /// class, and both start at 0.
        /// </summary>
        public float Page_Height;
        public float Page_Zoom;

        public string PdfToolPath;

        public string PageHeaderText;

        public string PageFooterText;

        public bool GenerateTOC;

        public string TOCHeaderText;

        public bool GrayScale;

        public bool PageLowQuality;

        public bool SaveAttachOnPin;

        public bool CustodianInfo;

        public bool ExportHTMLScript;
        public bool ExportRtfScript;

        public bool AddWaterMarks;

        /// <summary>
        /// The base PDFSettings constructor runs first, so PdfBatesNum is already null and the page
        /// strings empty when these additions are set.
        /// </summary>
        public PDFSettings2()
        {
            
            Page_Height = 0;
            Page_Zoom = 0;
            PdfToolPath = String.Empty;
            PageHeaderText = String.Empty;
            PageFooterText = String.Empty;
            GenerateTOC = false;
            TOCHeaderText = string.Empty;
            GrayScale = false;
            PageLowQuality = false;
            SaveAttachOnPin = false;

            CustodianInfo = false;

            ExportHTMLScript = false;
            ExportRtfScript = false;

            AddWaterMarks = false;
        }
    }
}
