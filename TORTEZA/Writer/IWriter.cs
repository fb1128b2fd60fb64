using TORTEZA.SysMessagingItems;
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer
{
    public delegate void ExportDriveFull();
    public delegate void ExportFailure(ItemInfo p_objItemInfo);
    public delegate void ExportSuccess(ItemInfo p_objItemInfo);
    public delegate void ExportFileNameChanged(ExportFileInfo p_objFileInfo);

    public enum ItemType
    {
        Calendar,
        Contact,
        Journal,
        MailMessage,
        Task,
        ContactGroup,
        Note
    }

    public enum Export_Mode
    {
        ONLY_MSGCONTENT
    }

    /// <summary>What a writer reports about an item it wrote or failed to write.</summary>
    public class ItemInfo
    {
        public ItemType Type;
        public string EmlPath;
        public string FolderPath;
        public string Subject;
    }

    /// <summary>Raised when a writer goes on in a new file (size split or rename).</summary>
    public class ExportFileInfo
    {
        public string ChangedFileName;
    }

    /// <summary>The per-item writer parameters.</summary>
    public class CreateParams
    {
        public GenericMessageItem objGenericMsgItem;
        public string TempStorageFolderPath;
        public string DestinationFolderPath;
        public string DestinationFileNameWithoutExtension;
        public string ShortFolderPath;
        public string HtmlContent;
        public PDFSettings pdfPageDetails;
        public bool ShowSubject;
        public bool ShowCC;
        public bool ShowDate;
        public bool ShowImages;
        public bool ShowReceiver;
        public bool ShowAttachment;
        public bool ShowRfcHeaders;
        public Export_Mode ExportMode;
    }

    /// <summary>
    /// A writer plug-in. It is created with (CreateWriterParams).
    /// </summary>
    public interface IWriter
    {
        /// <summary>False after the user chose to stop on a full drive.</summary>
        bool DiskFullContinue { get; set; }

        event ExportDriveFull OnExportDriveFull;
        event ExportFailure OnExportFailure;
        event ExportSuccess OnExportSuccess;
        event ExportFileNameChanged onExportFileNameChanged;

        void AddFolder(Folder p_objFolder);

        /// <summary>Writes p_objParams.objGenericMsgItem; p_objFolder may be null.</summary>
        void AddItem(Folder p_objFolder, CreateParams p_objParams);

        void Release();
    }
}
