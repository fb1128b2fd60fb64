using System;
using System.IO;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// Base of the download options (SPDownloadParam derives from it).
    /// </summary>
    [Serializable]
    public class DownloadParams
    {
    }

    /// <summary>
    /// How a reader processes a folder: Preview raises the mailbox and folder events only,
    /// Complete raises the items too.
    /// </summary>
    public enum Mode
    {
        Complete,
        Preview
    }

    public enum ScanType
    {
        SCAN_TYPE_INCREMENTAL
    }

    /// <summary>
    /// The item types a reader raises.
    /// </summary>
    public class CheckItemType
    {
        public bool bCkhMail;
        public bool bCkhCalendar;
        public bool bCkhContact;
        public bool bCkhDistList;
        public bool bCkhJournal;
        public bool bCkhNote;
        public bool bCkhTask;
    }

    public class FilterOption
    {
        public bool bIsEmailFilter;
        public bool bIsCalFilter;
        public bool bIsHTML;
        public bool bIsTaskFilter;
        public CheckItemType ObjChkItemType;
    }

    public class GetParams
    {
        public Mode EnumMode;
        public bool IsCalculateMD5;
        public bool PreviewAll;
        public FilterOption ObjectFilter;
    }

    public class ScanParams
    {
        public ScanType m_objScanType;
        public GetParams m_objGetParams;
        public bool m_bMaintainFolderHiearchy;
        public bool m_bSkipSystemFolders;
        public CheckItemType m_ObjScanObjectList;
    }

    /// <summary>
    /// What a reader is created with: the source file and its working folder.
    /// </summary>
    public class CreateParam
    {
        public string m_strSourcePath;
        public string m_strDestinationPath;
    }

    /// <summary>
    /// Raised by a reader when all items of a folder were raised.
    /// </summary>
    public class ClsFolderCompletion
    {
        public string m_strFolderID;
        public uint m_uiFolderItemsCnt;
    }

    public class FileProtection
    {
        /// <summary>
        /// The XML files ship as plain XML, so the text is returned as it is.
        /// </summary>
        public string DecryptXMLFile(string p_strFilePath)
        {
            return File.ReadAllText(p_strFilePath);
        }
    }
}
