/*
 * Connects a mailbox reader's events to a pluggable writer. GetWriter looks up a writer DLL and
 * factory class in an encrypted XML list, loads the writer and hooks its success, failure,
 * drive-full and file-name events. After that, the EveFolderFound, EveMailFound and other
 * Eve…Found handlers pass each folder and item to the writer's AddFolder or AddItem, or export
 * mail as EML, MSG or PDF. Merge cuts folder paths below the store's top folder so every source
 * lands in one tree, while join keeps each source's hierarchy. Optional duplicate checks turn
 * selected item fields into a text key and skip items whose key is already in m_DupItemsDataTable.
 * State lives in shared fields, so order matters: CheckOutlookVersion adds the DuplicateStr column
 * when SetMaxPSTFileSize is false, mergePst sets the mode flags and destination name, GetWriter
 * must succeed before anything is written, and MailBoxFound or a new mailbox name resets the
 * counters that the writer's callbacks raise.
 */
using System;
using System.Diagnostics;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using log4net;
using Microsoft.Win32;

using RalvoVik.Classes;
using TORTEZA.Writer;
using CreateParams = TORTEZA.Writer.CreateParams;
using TORTEZA.Reader;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;
using TORTEZA.MessagingHelper;
using TORTEZA.WriterManager;
using System.Linq;
using System.Configuration;
using SysFramework.Tools;
using Redemption;

namespace RalvoVik.Model
{
    public class WriterManager
    {
        /// <summary>
        /// Parameterless delegate used to pass DisableForm and EnableForm to Control.Invoke. This
        /// lets the drive-full handler change the main form's Enabled flag on the form's own UI
        /// thread, even though the writer raises that event from another thread.
        /// </summary>
        public delegate void EnableOrDisableForm();
        /// <summary>
        /// Static log4net logger named "WriterManager", shared by every instance. Most catch blocks
        /// in this class report through it, passing either the exception object or its message and
        /// stack trace as separate entries.
        /// </summary>
        public static ILog m_objLogFile = LogManager.GetLogger("WriterManager");

        private Logger.ExceptionLogger m_LogFileObj = new Logger.ExceptionLogger("WriterManager");
       
        /// <summary>
        /// Prefix for log entries. It is joined with a method label, as in "WriterManager
        /// -&gt;GetWriter", so each entry names the method it came from.
        /// </summary>
        private string CLASS_NAME = "WriterManager";
        /// <summary>
        /// Destination PST file name chosen by mergePst; after that call it ends in ".pst".
        /// createNewMergePst passes it to LogonPstStore as the store's display name, so mergePst
        /// has to run first for that name to be set.
        /// </summary>
        public string m_strDestPstName = "";
        /// <summary>
        /// Full destination PST path built by mergePst. The writer's file-name-changed event later
        /// overwrites it with the writer's current output file, so once writing has started it can
        /// differ from the path mergePst picked.
        /// </summary>
        public string m_strDestPstPath = "";
        private MainForm m_objMainForm = null;
        private ItemInfo m_objItemInfo = null;
        /// <summary>
        /// Writer creation parameters. Each GetWriter call replaces this object with a fresh one
        /// before filling in path, mode, size limit and any password or profile, so nothing from an
        /// earlier call carries over into a new writer.
        /// </summary>
        private TORTEZA.Writer.SysWriterCommon.CreateWriterParams m_objWriterParams = null;
        /// <summary>
        /// Most recent folder object handed to EveFolderFound or EveFolderFoundSingleFolder.
        /// </summary>
        private TORTEZA.SysMessagingItems.Folder m_Folder = null;
        /// <summary>
        /// Batch coordinator passed to the constructor. It receives progress counts, duplicate
        /// counts, failure-report rows and stop requests, and it owns m_FolderList, m_FolderInfo
        /// and m_SrcPath, which the item handlers use to find target folders and to label report
        /// lines.
        /// </summary>
        private BatchOSTManager m_objBatchOSTManager = null;
        private TORTEZA.SysMessagingItems.Mail m_objMail = null;
        /// <summary>
        /// Root for per-item exports. MailBoxFound sets it to the destination folder, and the EML,
        /// MSG and PDF exports pass it on as the short-folder root under which the CDTPL or
        /// BRASATRO fallback folders are made for destination paths that are too long.
        /// </summary>
        public string m_FinalPath = null; 
        /// <summary>
        /// Writer loaded by GetWriterObj; it stays null after a failed load. Every AddItem and
        /// AddFolder call in this class tests it for null first, so with no writer loaded the item
        /// handlers still run their routing and duplicate logic but write nothing.
        /// </summary>
        public IWriter m_IWriterObj = null;          
        /// <summary>
        /// Set to true by CheckIfFilePathIsLongEML when a destination folder path is longer than
        /// 250 characters. ConvertOstToEml reads it to choose between the normal destination folder
        /// and the short CDTPL folder.
        /// </summary>
        private bool m_PathChanged = false;
        /// <summary>
        /// Result of the most recent GetWriter call. It is true only when a writer was loaded and
        /// its events hooked during that call.
        /// </summary>
        public bool m_IsWrtObj = false;
        public bool m_IsWrtResult = false;
        private static bool m_DiskFullContinue = false;
        public string m_strPstName = null;
        public int m_UpdateCount = 0;
        /// <summary>
        /// Per-type success counters for the current mailbox. The writer's success event raises
        /// them, and MailBoxFound and resetToZero set them back to zero.
        /// </summary>
        public int m_MailCnt = 0;
        public int m_ConCount = 0;
        public int m_CalCount = 0;
        public int m_TaskCnt = 0;
        public int m_NoteCnt = 0;
        public int m_JournalCnt = 0;
        public int m_DistListCnt = 0;
        /// <summary>
        /// Number of items the writer reported as failed for the current mailbox. Each failure also
        /// tries to add a row to the failed-items report.
        /// </summary>
        public int m_FailCnt = 0;
        /// <summary>
        /// Duplicates skipped for the current mailbox. Both counters always rise together at each
        /// skip; the GridV copy is the value handed to updateDuplicateCount.
        /// </summary>
        public int m_FolderDuplicateCnt = 0;
        public int m_FolderDuplicateCntGridV = 0;
        /// <summary>
        /// Next number for naming convention 7 on mail. SelectNamingConvention uses the current
        /// value and then increments it. The EML, MSG and PDF exports set it back to 1 when a mail
        /// comes from a different source folder than the one before, so each folder's files are
        /// numbered from 1.
        /// </summary>
        public int m_MailFileNumber = 1;
        public int MailCount = 1;
        /// <summary>
        /// Set to 0 by both folder handlers and raised by ConvertOstToPDF when it has to add a
        /// "(1)" suffix to a file name that is already taken.
        /// </summary>
        public int m_iCount = 1;
        public int m_MailBoxNameCnt = 0;
        /// <summary>
        /// Naming-convention index used by SelectNamingConvention for appointments, journals and
        /// tasks. Mail and contacts use m_ConventionIndex instead, which the per-item GetWriter
        /// overload sets.
        /// </summary>
        public int m_NewConventionIndex =0;
        public static int m_FolderCount = 0;
        /// <summary>
        /// Running total of items the writer reported as written for the current mailbox, across
        /// all types. This is the number passed to DisplayCount.
        /// </summary>
        public int m_AllItemcnt = 0;
        /// <summary>
        /// Mail counter reported through updateMailsCount. The writer's success event
        /// pre-increments it for each written mail. The per-item exports also increment it for each
        /// mail they handle, and the EML drive-full retry decrements it before calling itself
        /// again.
        /// </summary>
        private int m_iMailCount = 0;
        /// <summary>
        /// Naming-convention index for mail and contacts, set by the per-item GetWriter overload.
        /// Values 0 to 7 pick a pattern in SelectNamingConvention; any other value names files "No
        /// Subject".
        /// </summary>
        private int m_ConventionIndex = 0;
        /// <summary>
        /// Export type from the last GetWriter call. EveMailFound compares it case-sensitively with
        /// "EML", "MSG" and "PDF"; any other value, "pst" included, sends mail to ConvertOstToPst.
        /// </summary>
        public string m_objExportAs;
        /// <summary>
        /// File name built by SelectNamingConvention, before invalid characters are replaced. It
        /// keeps its previous value when an item has a null subject or is of an unexpected type, so
        /// in that case the name of the item before is reused.
        /// </summary>
        private string m_NamingConv = null;
        private string m_SenderName = null;
        /// <summary>
        /// Source folder of the previous mail in the per-item exports. It is compared with
        /// m_CurrentFolderPath to restart m_MailFileNumber, and naming convention 7 for non-mail
        /// items counts the files in this path.
        /// </summary>
        private string m_LastFolderPath =null;
        private string m_CurrentFolderPath = null;
        /// <summary>
        /// Name of the mailbox being processed. The per-item exports drop this many characters from
        /// the front of each folder path, and every progress and duplicate count is reported under
        /// this name.
        /// </summary>
        public string m_MailBoxName = null;
        private string m_NamingConvention = null;
        /// <summary>
        /// Folder name part of m_MailboxDestPath, for example "Box(2)", set by MailBoxFound.
        /// </summary>
        private string m_NewMailBoxName = null;
        /// <summary>
        /// Destination from the previous per-item GetWriter call, kept so that a change of
        /// destination can be noticed.
        /// </summary>
        private string m_strTempDest = null;
        /// <summary>
        /// Output root for the current mailbox, chosen by MailBoxFound as the first folder name
        /// that does not exist yet. The EML, MSG and PDF exports append the item's folder path,
        /// minus the mailbox name, to it.
        /// </summary>
        private string m_MailboxDestPath = null;
        /// <summary>
        /// Static count of EML files copied, shared by all instances. Neither MailBoxFound nor
        /// resetToZero clears it.
        /// </summary>
        public static int m_emlfileCount = 0;
        /// <summary>
        /// Mode flags set by mergePst from the form's radio buttons and checkbox. The item handlers
        /// test m_bIsMerge before m_bJoin, so merge handling applies when both are true.
        /// </summary>
        public bool m_bJoin = false;
        public bool m_bIsMerge = false;
        private bool m_bMergeContacts = false;
        private bool m_bExcludeDeletedItems = false;
        public bool m_bRemoveDuplicates = false;
        /// <summary>
        /// Redemption session and PST store opened by createNewMergePst. Each call to that method
        /// puts new objects in both fields.
        /// </summary>
        public RDOSession m_objDestRDOSession;
        public RDOPstStore m_objDestinationStore;
        /// <summary>
        /// Working folder under the user's roaming application data. MailBoxFound creates it when
        /// it is missing, and EveCalFound gives it to the writer as temporary storage; the other
        /// item types use MessageClass.TempPath instead.
        /// </summary>
        private string TempApplicationPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                                                                    "\\BRASATRO\\PSTMerge\\";
        private Dictionary<string, int> f_objdict = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, int> str_Mail = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Duplicate-key table shared by every item type. Each check reads and writes its first
        /// column, "DuplicateStr", which CheckOutlookVersion adds. Mail, calendar, contact, note,
        /// journal, task and list keys all go into this one table, so a key built for one type can
        /// match a key built for another.
        /// </summary>
        public DataTable m_DupItemsDataTable = new DataTable();
        /// <summary>
        /// Keeps the batch coordinator and main form that nearly every method reads. No writer
        /// exists until GetWriter runs, and no duplicate lookup can work until the DuplicateStr
        /// column has been added.
        /// </summary>
        public WriterManager(BatchOSTManager p_objBatchOSTManager, MainForm p_objMainForm)
        {
            m_objBatchOSTManager = p_objBatchOSTManager;
            m_objMainForm = p_objMainForm;
        }

       
        /// <summary>
        /// PST writer setup. p_WithOutlook false forces "PAW.dll" in place of the XML-configured DLL.
        /// Any failure returns false.
        /// </summary>
        public bool GetWriter(string p_ExportType, string p_SrcPath, string p_DestPath, bool p_WithOutlook, string p_OutlookProfileName, string p_PSTFilePassword)
        {
            string FunctionName = "GetWriter";
            // Stored before anything can fail, so EveMailFound dispatches on this type even when
            // loading the writer fails later.
            m_objExportAs = p_ExportType;
            string strWriterDllName = null;
            string strWriterFactoryName = null;
            string final_path = null;
            // Single-slot argument array; the params object placed in it is what the writer
            // factory receives.
            object[] objParams = new object[1];
            // A new factory helper is made for each call. It is handed to GetWriterObj, which asks
            // it for the writer built from the DLL path and factory class.
            TORTEZA.WriterManager.WriterManager objWriterManager = new TORTEZA.WriterManager.WriterManager();
            // Cleared before the attempt, so this call returns false unless it reaches the success
            // check below with m_IsWrtResult set.
            m_IsWrtObj = false;
            try
            {
                m_objWriterParams = null;
                m_objWriterParams = new TORTEZA.Writer.SysWriterCommon.CreateWriterParams();
                // Only "pst" reaches the writer factory in this overload. For any other type the
                // try block loads nothing, and the result below is decided by m_IsWrtResult as it
                // already stands.
                if (p_ExportType == "pst")
                {
                    // An empty version string makes the XML lookup match by writer name alone. If
                    // no entry matches, both outputs are empty, and the DLL path built below then
                    // ends in a bare backslash.
                    GetClassNameFromWriterXMLFile(p_ExportType, out strWriterFactoryName, out strWriterDllName, "");
                    if (!p_WithOutlook)
                    {
                        // Only the DLL file is swapped; the factory class name still comes from
                        // the XML entry for "pst".
                        strWriterDllName = "PAW.dll";
                    }

                    // The Outlook profile is passed only to a non-PAW writer and only when the
                    // form asks to merge into a profile.
                    if (this.m_objMainForm.m_MergeInOutlookProfile && !strWriterDllName.Equals("PAW.dll") && !string.IsNullOrEmpty(p_OutlookProfileName))
                    {
                        this.m_objWriterParams.OutlooProfileName = p_OutlookProfileName;
                    }
                    
                   // Writer DLLs are looked for beside the running assembly. Only the file name
                   // comes from the XML list or the "PAW.dll" override.
                   string p_WriterDllPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + strWriterDllName;
                    
                    // For a new store the file name is fixed by mode. If both flags are set, join
                    // wins because its line runs second. If neither is set, final_path stays null.
                    if (m_objMainForm.m_newpstcreate)
                    {
                        if (m_bIsMerge)
                            final_path = p_DestPath + "\\MergedPSTFile.pst";

                        if (m_bJoin)
                            final_path = p_DestPath + "\\JoinedPSTFile.pst";
                    }
                    else
                        final_path = p_DestPath;

                    // A null or empty password leaves the params object's password field
                    // untouched, so no password is sent to the writer.
                    if (!string.IsNullOrEmpty(p_PSTFilePassword))
                    {
                        m_objWriterParams.filPassword = p_PSTFilePassword;
                    }
                    
                    // When final_path is null, File.Exists below returns false, so the writer is
                    // asked to CREATE with a null path.
                    m_objWriterParams.p_strPath = final_path;
                    // An existing file is appended to rather than replaced.
                    if (File.Exists(final_path))
                        m_objWriterParams.objMode = TORTEZA.Writer.SysWriterCommon.Mode.APPEND;
                    else
                        m_objWriterParams.objMode = TORTEZA.Writer.SysWriterCommon.Mode.CREATE;
                    // The writer receives MaxPSTSize in bytes, as set for the run by MainForm (the
                    // Outlook maximum, lowered by a ticked split size).
                    m_objWriterParams.SizeLimit = RalvoVik.Classes.MessageClass.MaxPSTSize;
                    objParams[0] = m_objWriterParams;
                    // GetWriterObj also stores the loaded writer in m_IWriterObj, where the item
                    // handlers find it after this method returns.
                    m_IsWrtResult = GetWriterObj(p_ExportType, strWriterFactoryName, p_WriterDllPath, objWriterManager, objParams);
                }
                if (m_IsWrtResult)
                {
                    m_IsWrtObj = true;
                }
               
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + FunctionName, objException);
            }

           
            return m_IsWrtObj;
        }

        /// <summary>
        /// Writer setup for per-item file exports. A change of destination clears f_objdict, which
        /// nothing fills or reads.
        /// </summary>
        public bool GetWriter(string p_ExportType, string p_SrcPath, string p_DestPath, string p_NamingConvention,int p_ConventionIndex)
        {
            string FunctionName = "GetWriter";
            m_objExportAs = p_ExportType;
            string strWriterDllName = null;
            string strWriterFactoryName = null;
            string final_path = p_DestPath;
            // Naming settings are kept in fields, so SelectNamingConvention and the EML, MSG and
            // PDF exports read them for every item after this call.
            m_NamingConvention = p_NamingConvention;
            m_ConventionIndex = p_ConventionIndex;
            object[] objParams = new object[1];

            // The first call only records the destination, so the comparison below finds no
            // change.
            if (m_strTempDest == null)
            {
                m_strTempDest = p_DestPath;
            }
            if (m_strTempDest != p_DestPath)
            {
                f_objdict.Clear();
                m_strTempDest = p_DestPath;
            }
            TORTEZA.WriterManager.WriterManager objWriterManager = new TORTEZA.WriterManager.WriterManager();
            m_IsWrtObj = false;
            try
            {
                m_objWriterParams = null;
                m_objWriterParams = new TORTEZA.Writer.SysWriterCommon.CreateWriterParams();
                // The export type itself is the writer's name in the XML list, matched without
                // regard to case, so for example "EML" finds an entry named "eml".
                GetClassNameFromWriterXMLFile(p_ExportType.ToString(), out strWriterFactoryName, out strWriterDllName, "");
                string p_WriterDllPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + strWriterDllName;

                final_path = p_DestPath;

                m_objWriterParams.p_strPath = final_path;
                // For per-item exports p_DestPath is a folder. File.Exists returns false for a
                // folder path, so such a destination always gets CREATE mode.
                if (File.Exists(final_path))
                    m_objWriterParams.objMode = TORTEZA.Writer.SysWriterCommon.Mode.APPEND;
                else
                    m_objWriterParams.objMode = TORTEZA.Writer.SysWriterCommon.Mode.CREATE;
                m_objWriterParams.SizeLimit = RalvoVik.Classes.MessageClass.MaxPSTSize;
                objParams[0] = m_objWriterParams;
                m_IsWrtResult = GetWriterObj(p_ExportType, strWriterFactoryName, p_WriterDllPath, objWriterManager, objParams);
                if (m_IsWrtResult)
                {
                    m_IsWrtObj = true;
                }
               
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + FunctionName, objException);
            }
           
            return m_IsWrtObj;
        }

        /// <summary>
        /// Loads the writer from the given DLL and factory class and hooks its events.
        /// </summary>
        private bool GetWriterObj(string p_ExportType, string p_WriterFactoryClass, string p_WriterDllPath, TORTEZA.WriterManager.WriterManager p_WriterManagerObj, object[] p_objParams)
        {
            bool ret = false;
            try
            {
                // The factory helper loads the DLL and builds the writer from the factory class
                // and the parameter array. A result that is not an IWriter throws
                // InvalidCastException here; the catch logs it and the method returns false.
                m_IWriterObj = (IWriter)p_WriterManagerObj.GetWriter(p_WriterDllPath, p_WriterFactoryClass, p_objParams);
                // This line runs before the null check, so a null writer throws here and is
                // logged, and the method returns false.
                m_IWriterObj.DiskFullContinue = true;

                if (m_IWriterObj != null)
                {
                    // The three Export handlers are removed before they are added, so a repeated
                    // GetWriter call does not hook them twice; onExportFileNameChanged is only added.
                    m_IWriterObj.OnExportDriveFull -= new ExportDriveFull(m_IWriterObj_OnExportDriveFull);
                    m_IWriterObj.OnExportDriveFull += new ExportDriveFull(m_IWriterObj_OnExportDriveFull);

                    m_IWriterObj.OnExportFailure -= new ExportFailure(m_IWriterObj_OnExportFailure);
                    m_IWriterObj.OnExportFailure += new ExportFailure(m_IWriterObj_OnExportFailure);

                    m_IWriterObj.OnExportSuccess -= new ExportSuccess(m_IWriterObj_OnExportSuccess);
                    m_IWriterObj.OnExportSuccess += new ExportSuccess(m_IWriterObj_OnExportSuccess);

                    m_IWriterObj.onExportFileNameChanged += new ExportFileNameChanged(m_IWriterObj_OnFileNameChanged);
                    ret = true;
                }
                
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + "->GetWriterObj()", objException);
            }
            // True only when the writer was obtained and every event hook above was attached.
            return ret;
        }

        /// <summary>
        /// Keeps m_strDestPstPath pointing at the file the writer is writing now, each time the
        /// writer reports that its output file name changed.
        /// </summary>
        private void m_IWriterObj_OnFileNameChanged(ExportFileInfo p_objEptFileInfo)
        {
            m_strDestPstPath = p_objEptFileInfo.ChangedFileName;
        }

        /// <summary>
        /// Counts one written item by type and reports the running total. Any temporary EML left
        /// for the item is deleted. Types not listed are neither counted nor cleaned up.
        /// </summary>
        private void m_IWriterObj_OnExportSuccess(ItemInfo p_objItemInfo)
        {
            try
            {
                // Each listed type adds one to the overall total and to its own counter, then
                // reports the new total with the item and the mailbox name. If DisplayCount or the
                // file delete throws, the catch logs it, and the counts already raised stay
                // raised.
                switch (p_objItemInfo.Type)
                    {
                        case ItemType.Calendar:
                            {
                                m_AllItemcnt++;
                                m_CalCount++;
                                // Only the calendar branch keeps the latest ItemInfo in
                                // m_objItemInfo.
                                m_objItemInfo = p_objItemInfo;
                                m_objBatchOSTManager.DisplayCount(m_AllItemcnt, p_objItemInfo, m_MailBoxName);
                                // File.Exists returns false for a null or empty path, so items
                                // that never had a temporary EML are passed over without error.
                                if (File.Exists(p_objItemInfo.EmlPath))
                                    File.Delete(p_objItemInfo.EmlPath);
                                break;
                            }
                        case ItemType.Contact:
                            {
                                m_AllItemcnt++;
                                m_ConCount++;
                                m_objBatchOSTManager.DisplayCount(m_AllItemcnt, p_objItemInfo, m_MailBoxName);
                                if (File.Exists(p_objItemInfo.EmlPath))
                                    File.Delete(p_objItemInfo.EmlPath);
                                break;
                            }
                        case ItemType.Journal:
                            {
                                m_AllItemcnt++;
                                m_JournalCnt++;
                                m_objBatchOSTManager.DisplayCount(m_AllItemcnt, p_objItemInfo, m_MailBoxName);
                                if (File.Exists(p_objItemInfo.EmlPath))
                                    File.Delete(p_objItemInfo.EmlPath);
                                break;
                            }
                        case ItemType.MailMessage:
                            {
                                m_AllItemcnt++;
                                m_MailCnt++;
                                m_objBatchOSTManager.DisplayCount(m_AllItemcnt, p_objItemInfo, m_MailBoxName);
                                // Pre-increment after MailBoxFound has set the counter to 0, so
                                // the first written mail of a mailbox reports 1.
                                m_objBatchOSTManager.updateMailsCount(++m_iMailCount, m_MailBoxName);
                                if (File.Exists(p_objItemInfo.EmlPath))
                                    File.Delete(p_objItemInfo.EmlPath);
                                break;
                            }
                        case ItemType.Task:
                            {
                                m_AllItemcnt++;
                                m_TaskCnt++;
                                m_objBatchOSTManager.DisplayCount(m_AllItemcnt, p_objItemInfo, m_MailBoxName);
                                if (File.Exists(p_objItemInfo.EmlPath))
                                    File.Delete(p_objItemInfo.EmlPath);
                                break;
                            }
                        case ItemType.ContactGroup:
                            {
                                m_AllItemcnt++;
                                m_DistListCnt++;
                                m_objBatchOSTManager.DisplayCount(m_AllItemcnt, p_objItemInfo, m_MailBoxName);
                                if (File.Exists(p_objItemInfo.EmlPath))
                                    File.Delete(p_objItemInfo.EmlPath);
                                break;
                            }
                        case ItemType.Note:
                            {
                                m_AllItemcnt++;
                                m_NoteCnt++;
                                m_objBatchOSTManager.DisplayCount(m_AllItemcnt, p_objItemInfo, m_MailBoxName);
                                if (File.Exists(p_objItemInfo.EmlPath))
                                    File.Delete(p_objItemInfo.EmlPath);
                                break;
                            }
                    }
            }
            catch (Exception e)
            {
                m_objLogFile.Error("WritingManger class : m_ObjWriter_OnExportSuccess() : " + e.Message);
                m_objLogFile.Error("Stack Strace :: " + e.StackTrace);
            }
        }


        /// <summary>
        /// Each failure adds a row of (folder path without leading '\', type label, subject) to the
        /// failed-items report. The report is created on the first failure.
        /// </summary>
        private void m_IWriterObj_OnExportFailure(ItemInfo p_objItemInfo)
        {
            List<string> lstArguments = new List<string>();
            string itemtype = string.Empty;
            try
            {
                    // Counted before the type switch, so a type not listed below still counts as a
                    // failure but is reported with an empty type label.
                    m_FailCnt++;
                    switch (p_objItemInfo.Type)
                    {
                        case ItemType.MailMessage:
                            itemtype = "Mail";
                            break;
                        case ItemType.Calendar:
                            itemtype = "Calendar";
                            break;
                        case ItemType.Contact:
                            itemtype = "Contact";
                            break;
                        case ItemType.ContactGroup:
                            itemtype = "Contact Group";
                            break;
                        case ItemType.Journal:
                            itemtype = "Journal";
                            break;
                        case ItemType.Task:
                            itemtype = "Task";
                            break;
                        case ItemType.Note:
                            itemtype = "Sticky Note";
                            break;

                    }
                    // The report is created lazily from the batch's report file name and the
                    // form's report folder, so it comes into being only when the first failure
                    // reaches this handler.
                    if (m_objBatchOSTManager.FailedReport == null)
                        m_objBatchOSTManager.InitailizeFailReportDetails(m_objBatchOSTManager.m_FileNameReport, m_objMainForm.m_ReportDestPath);

                    // A null FolderPath makes TrimStart throw. The catch then logs only the stack
                    // trace, so m_FailCnt has risen but no report row is written for this item.
                    lstArguments.Add(p_objItemInfo.FolderPath.TrimStart('\\'));
                    lstArguments.Add(itemtype);
                    lstArguments.Add(p_objItemInfo.Subject);

                    // Row columns go in the order folder path, type label, subject.
                    m_objBatchOSTManager.updateReport(m_objBatchOSTManager.FailedReport, lstArguments);
                
            }
            catch (Exception e)
            {

                m_objLogFile.Error("Stack Strace :: " + e.StackTrace);
            }
        }

        /// <summary>
        /// The writer calls this from a worker thread. The form is disabled while the prompt is
        /// open so the user cannot start other actions. Answering No stops the writer from
        /// continuing and stops the batch.
        /// </summary>
        private void m_IWriterObj_OnExportDriveFull()
        {
            try
            {
                // If this handler ever ran on the UI thread itself, InvokeRequired would be false
                // and the form would stay enabled while the prompt is open.
                if (m_objMainForm.InvokeRequired)
                {
                    m_objMainForm.Invoke(new EnableOrDisableForm(this.DisableForm));
                }

                // ShowAlert blocks this thread until the user answers. Because .NET events run
                // inside the raiser's call, the writer waits here, which gives the user time to
                // free space before answering Yes.
                if (SysUtil.ShowAlert(RalvoVik.Classes.MessageClass.strAppName, " Please free up drive space and click YES to continue or NO to cancel process. ", Choice.YesNo,IconType.Warning) == System.Windows.Forms.DialogResult.No)
                {
                    if (m_IWriterObj != null)
                    {
                        // Clearing DiskFullContinue, which GetWriterObj set to true, tells the
                        // writer not to carry on, and StopProcess then stops the batch. With no
                        // writer loaded, No only closes the prompt.
                        m_IWriterObj.DiskFullContinue = false;
                        m_objBatchOSTManager.StopProcess();
                    }
                }
                // The form is re-enabled whichever answer was given, using the same thread test as
                // the disable step.
                if (m_objMainForm.InvokeRequired)
                {
                    m_objMainForm.Invoke(new EnableOrDisableForm(this.EnableForm));
                }
         
            }
            catch (Exception e)
            {
                m_objLogFile.Error("WritingManger class : m_ObjWriter_OnExportDriveFull() : " + e.Message);
                m_objLogFile.Error("Stack Strace :: " + e.StackTrace);
            }
           
        }

        /// <summary>
        /// Disabling the form also disables every control on it, so user input is ignored until
        /// EnableForm runs.
        /// </summary>
        public void DisableForm()
        {
            m_objMainForm.Enabled = false;
        }

        //Function to enable the form
        public void EnableForm()
        {
            m_objMainForm.Enabled = true;
        }

        /// <summary>
        /// Prepares per-mailbox output. If a folder named after the source file already exists, a
        /// "(n)" suffix based on the mailbox name is tried until a free name is found. It then
        /// resets all counters.
        /// </summary>
        public void MailBoxFound(Object p_MailBoxInfo, string p_SrcPath, string p_DestPath)
        {
            // Reset here and again after the cast below, so the mail count restarts even if the
            // cast throws.
            m_iMailCount = 0;
            string FunctionName = "MailBoxFound";
            try
            {
                // Creates the calendar temporary folder before any item of this mailbox can need
                // it.
                if (!Directory.Exists(TempApplicationPath))
                    Directory.CreateDirectory(TempApplicationPath);

                // A p_MailBoxInfo that is not a Mailbox throws here. The outer catch logs it, and
                // the counter reset at the end of the method is then skipped.
                Mailbox objMailbox = (Mailbox)p_MailBoxInfo;
                m_MailBoxName = objMailbox.m_strMailboxName;
                string strSourceFileName;
                strSourceFileName = Path.GetFileNameWithoutExtension(p_SrcPath);
                m_iMailCount = 0;

                try
                {
                    m_MailBoxName = objMailbox.m_strMailboxName;
                    m_FinalPath = p_DestPath + "\\" + strSourceFileName;
                }
                catch (Exception objException)
                {
                    m_objLogFile.Error(CLASS_NAME + " ->" + FunctionName, objException);
                }
                // This overwrites the path set in the try block; the destination root is used as
                // is.
                m_FinalPath = p_DestPath;
                // m_MailboxDestPath stays from a previous mailbox when the destination root does
                // not exist.
                if (Directory.Exists(m_FinalPath))
                {
                    // Suffix counter for the "(n)" folder names below. It starts at 1, so the
                    // first alternative tried is "(1)".
                    int c = 1;
                    string fileName = Path.GetFileNameWithoutExtension(p_SrcPath);
                    // The first candidate uses the source file name; for example source
                    // "D:\Data\Box.ost" with destination "E:\Out" gives "E:\Out\Box".
                    string path = m_FinalPath + "\\" + fileName;
                    if (Directory.Exists(path))
                    {
                        while (Directory.Exists(path))
                        {
                            // Alternatives switch to the mailbox name. With mailbox "Box" and
                            // folders "Box" and "Box(1)" already present, the loop tries "Box(1)"
                            // and settles on "Box(2)". GetFileNameWithoutExtension also drops
                            // anything after the last dot of the mailbox name, so "Team.Box" gives
                            // "Team".
                            fileName = Path.GetFileNameWithoutExtension(m_MailBoxName);
                            path = m_FinalPath + "\\" + fileName + "(" + (c++).ToString() + ")";
                        }
                    }
                    // Only the name is chosen here; no folder is created in this method.
                    m_MailboxDestPath = path;
                    // Just the last segment of the chosen folder, for example "Box(2)".
                    m_NewMailBoxName = Path.GetFileName(path);
                }
                m_MailCnt = 0;
                m_ConCount = 0;
                m_CalCount = 0;
                m_TaskCnt = 0;
                m_NoteCnt = 0;
                m_JournalCnt = 0;
                m_DistListCnt = 0;
                m_FolderDuplicateCnt = m_FolderDuplicateCntGridV = 0;
                m_FailCnt = 0;
                m_AllItemcnt = 0;
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + FunctionName, objException);
            }
        }
        /// <summary>
        /// Zeroes the same per-type, duplicate, failure and total counters as MailBoxFound, but
        /// leaves m_iMailCount, m_MailFileNumber and the duplicate table untouched. Both folder
        /// handlers call it when a folder belongs to a different mailbox than the previous one.
        /// </summary>
        private void resetToZero()
        {
            m_MailCnt = 0;
            m_ConCount = 0;
            m_CalCount = 0;
            m_TaskCnt = 0;
            m_NoteCnt = 0;
            m_JournalCnt = 0;
            m_DistListCnt = 0;
            m_FolderDuplicateCnt = 0;
            m_FolderDuplicateCntGridV = 0;
            m_FailCnt = 0;
            m_AllItemcnt = 0;
        }

        /// <summary>
        /// Handles a source folder. A change of mailbox name resets counters. Folders are added
        /// only when m_CreateEmptyFolders is set; otherwise they are created as items arrive.
        /// </summary>
        public void EveFolderFound(Object p_FldrFound)
        {
            string FunctionName = "EveFolderFound";
            try
            {
                // Per-folder state is cleared first: m_iCount restarts and str_Mail is emptied.
                m_iCount = 0;
                str_Mail.Clear();
                // A non-Folder argument throws here and is logged by the outer catch.
                TORTEZA.SysMessagingItems.Folder objFolder = (TORTEZA.SysMessagingItems.Folder)p_FldrFound;
                m_Folder = objFolder;

                string Folderpath = objFolder.m_folderPath;
                // The first folder seen only records its mailbox name. A later folder whose
                // mailbox name differs, compared case-sensitively, resets the counters before its
                // name is recorded.
                if (m_MailBoxName == null)
                    m_MailBoxName = objFolder.m_strMailboxName;
                else if (!m_MailBoxName.Equals(objFolder.m_strMailboxName))
                {
                    resetToZero();
                    m_MailBoxName = objFolder.m_strMailboxName;
                }
                // Join keeps the full source hierarchy. Merge, below, strips the store root so
                // that folders from every source fall under the same path.
                if (m_bJoin && !m_bIsMerge && !m_bMergeContacts)
                {
                    // Join adds the folder with its full source path, and only when empty folders
                    // are wanted. With contact merge set, or with neither mode set, neither branch
                    // runs and the folder is only recorded in m_Folder.
                    if (m_IWriterObj != null)
                    {
                        if (m_objMainForm.m_CreateEmptyFolders)
                        {
                            m_IWriterObj.AddFolder(objFolder);
                        }
                    }
                        
                }
                else if (m_bIsMerge && !m_bMergeContacts)
                {
                    // Errors from cutting the path or adding the folder are caught by the empty
                    // inner catch and not logged.
                    try
                    {
                        string strTopOfPersonalFolders = "Top of Personal Folders";
                        string strTopOfOutlookDataFile = "Top of Outlook data file";

                        // For example "\Box\Top of Personal Folders\Inbox" becomes "\Inbox". When
                        // only "\" remains, the folder is the root itself and is skipped.
                        if (objFolder.m_folderPath.Contains(strTopOfPersonalFolders))
                        {
                            // Traced for "\Box\Top of Personal Folders\Inbox": the marker starts
                            // at index 5 and is 23 characters long, so the cut starts at 28 and
                            // leaves "\Inbox".
                            int topOfPersonalLength = strTopOfPersonalFolders.Length;
                            int index = objFolder.m_folderPath.IndexOf(strTopOfPersonalFolders) + topOfPersonalLength;
                            // This changes the folder object's path in place, and later item
                            // handlers look that object up and rely on the stripped path.
                            objFolder.m_folderPath = objFolder.m_folderPath.Substring(index);
                            if (objFolder.m_folderPath.Equals("\\"))
                                return;
                        }
                        else if (objFolder.m_folderPath.Contains(strTopOfOutlookDataFile))
                        {
                            // This marker is 24 characters long, so "\Box\Top of Outlook data
                            // file\Inbox" is cut at 5 + 24 = 29, which leaves "\Inbox".
                            int topOfOutlookLength = strTopOfOutlookDataFile.Length;
                            int index = objFolder.m_folderPath.IndexOf(strTopOfOutlookDataFile) + topOfOutlookLength;
                            objFolder.m_folderPath = objFolder.m_folderPath.Substring(index);
                            if (objFolder.m_folderPath.Equals("\\"))
                                return;
                        }

                        // The folder is added under its cut path, so under merge the Inbox of
                        // every source is added under the same "\Inbox".
                        if (m_IWriterObj != null)
                        {
                            if (m_objMainForm.m_CreateEmptyFolders)
                            {
                                m_IWriterObj.AddFolder(objFolder);
                            }
                        }
                         
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + FunctionName, objException);
            }
        }

        /// <summary>
        /// Single-folder layout. The path is kept up to and including "Top of Personal Folders",
        /// then one bucket per item type is appended. For example a mail folder "\Box\Top of
        /// Personal Folders\Inbox\X" becomes "\Box\Top of Personal Folders\All Mails".
        /// </summary>
        public void EveFolderFoundSingleFolder(Object p_FldrFound)
        {
            // The log label is the same as in EveFolderFound, so log entries from both handlers
            // look alike.
            string FunctionName = "EveFolderFound";
            string strFolderpath;
            try
            {
                m_iCount = 0;
                bool checkTopOfPersonalFolder = false;
                string singleFolderPath = null;
                str_Mail.Clear();
                TORTEZA.SysMessagingItems.Folder objFolder = (TORTEZA.SysMessagingItems.Folder)p_FldrFound;
                // The bucket chosen below depends on the folder type's enum name as text.
                string strObjectType = objFolder.m_FolderType.ToString();
                m_Folder = objFolder;
                strFolderpath = objFolder.m_folderPath;
                // Trimming the outer backslashes stops Split from making empty first or last
                // segments; "\Box\Top of Personal Folders\Inbox\X" gives Box, Top of Personal
                // Folders, Inbox and X.
                strFolderpath = strFolderpath.Trim('\\');
                string[] arrFolderPath = strFolderpath.Split('\\');
                // Without a "Top of Personal Folders" segment, the whole path is kept before the
                // bucket is appended.
                for (int j = 0; j < arrFolderPath.Length; j++)
                {
                    // Each segment is added with a leading backslash, and the loop stops right
                    // after the marker segment, so in the example "Inbox" and "X" are dropped.
                    if (arrFolderPath[j].Equals("Top of Personal Folders"))
                    {
                        checkTopOfPersonalFolder = true;
                    }
                    singleFolderPath = singleFolderPath + "\\" + arrFolderPath[j];
                    if (checkTopOfPersonalFolder == true)
                    {
                        break;
                    }
                }
                // A folder type not named here gets no bucket, so its path ends at the marker, or
                // is the whole source path when there is no marker.
                if (strObjectType.Equals("Mail"))
                    singleFolderPath += "\\All Mails";
                else if (strObjectType.Equals("Contact"))
                    singleFolderPath += "\\All Contacts";
                else if (strObjectType.Equals("Appointment"))
                    singleFolderPath += "\\All Calenders";
                else if (strObjectType.Equals("Journal"))
                    singleFolderPath += "\\All Journals";
                else if (strObjectType.Equals("Notes"))
                    singleFolderPath += "\\All Notes";
                else if (strObjectType.Equals("Tasks"))
                    singleFolderPath += "\\All Tasks";

                // The path is changed on the folder object itself rather than on a copy, so any
                // other holder of this object sees the bucket path from now on.
                objFolder.m_folderPath = singleFolderPath;
                if (m_MailBoxName == null)
                    m_MailBoxName = objFolder.m_strMailboxName;
                else if (!m_MailBoxName.Equals(objFolder.m_strMailboxName))
                {
                    resetToZero();
                    m_MailBoxName = objFolder.m_strMailboxName;
                }
                // From here the join and merge handling is the same as in EveFolderFound, applied
                // to the bucket path.
                if (m_bJoin && !m_bIsMerge && !m_bMergeContacts)
                {
                    if (m_IWriterObj != null)
                    {
                        if (m_objMainForm.m_CreateEmptyFolders)
                        {
                            m_IWriterObj.AddFolder(objFolder);
                        }
                    }
                }
                else if (m_bIsMerge && !m_bMergeContacts)
                {
                    try
                    {
                        string strTopOfPersonalFolders = "Top of Personal Folders";
                        string strTopOfOutlookDataFile = "Top of Outlook data file";

                        // Under merge the kept prefix is cut off again, so "\Box\Top of Personal
                        // Folders\All Mails" ends as "\All Mails", and mail folders from every
                        // source share one bucket.
                        if (objFolder.m_folderPath.Contains(strTopOfPersonalFolders))
                        {
                            int topOfPersonalLength = strTopOfPersonalFolders.Length;
                            int index = objFolder.m_folderPath.IndexOf(strTopOfPersonalFolders) + topOfPersonalLength;
                            objFolder.m_folderPath = objFolder.m_folderPath.Substring(index);
                            if (objFolder.m_folderPath.Equals("\\"))
                                return;
                        }
                        else if (objFolder.m_folderPath.Contains(strTopOfOutlookDataFile))
                        {
                            // A path with only this second marker was kept whole by the loop
                            // above, so "\Box\Top of Outlook data file\Inbox" became "\Box\Top of
                            // Outlook data file\Inbox\All Mails" and is cut here to "\Inbox\All
                            // Mails".
                            int topOfOutlookLength = strTopOfOutlookDataFile.Length;
                            int index = objFolder.m_folderPath.IndexOf(strTopOfOutlookDataFile) + topOfOutlookLength;
                            objFolder.m_folderPath = objFolder.m_folderPath.Substring(index);
                            if (objFolder.m_folderPath.Equals("\\"))
                                return;
                        }

                        if (m_IWriterObj != null)
                        {
                            if (m_objMainForm.m_CreateEmptyFolders)
                            {
                                m_IWriterObj.AddFolder(objFolder);
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + FunctionName, objException);
            }
        }

        public void EveMailFound(Object p_MailFound)
        {
            // Failures here are logged under the label "WriteMailFound".
            string FunctionName = "WriteMailFound";
            TORTEZA.SysMessagingItems.Mail objEMailItem = null;
            try
            {
                // A non-Mail argument throws here and is logged by the catch.
                objEMailItem = (TORTEZA.SysMessagingItems.Mail)p_MailFound;
                // Dispatch uses exact, case-sensitive matches, so for example "eml" in lower case
                // falls through to the PST path.
                if (m_objExportAs == "EML") ConvertOstToEml(objEMailItem);
                else if (m_objExportAs == "MSG") ConvertOstToMSG(objEMailItem);
                else if (m_objExportAs == "PDF") ConvertOstToPDF(objEMailItem);
                else ConvertOstToPst(objEMailItem);
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + FunctionName, objException);
            }
        }

        /// <summary>
        /// Routes one mail to the writer. The target folder comes from m_FolderList, keyed by the
        /// path without leading or trailing '\' and without "IPMRoot\". An unknown path leaves
        /// ObjFolder null, and under merge the strip below then throws and is logged.
        /// </summary>
        public void ConvertOstToPst(object p_MailFound)
        {
            bool bDuplicate = false;
            TORTEZA.SysMessagingItems.Folder ObjFolder = null;
            
            // The cast runs before the try, so a wrong argument type throws to the caller without
            // the finally clean-up.
            TORTEZA.SysMessagingItems.Mail objEmailItem = (TORTEZA.SysMessagingItems.Mail)p_MailFound;
            try
            {
                try
                {
                    // Normalises the mail's folder path into the m_FolderList key form; for
                    // example "\IPMRoot\Inbox\" becomes "Inbox". Replace removes "IPMRoot\"
                    // wherever it occurs in the path, not only at the start.
                    string folderpath = objEmailItem.FolderPath.Trim('\\');
                    folderpath = folderpath.Replace("IPMRoot\\", "").Trim();
                    if (m_objBatchOSTManager.m_FolderList.ContainsKey(folderpath))
                    {
                        ObjFolder = m_objBatchOSTManager.m_FolderList[folderpath];
                    }

                    CreateParams objCreateParams = new CreateParams();
                    // The writer gets MessageClass.TempPath as temporary storage for this mail.
                    objCreateParams.TempStorageFolderPath = RalvoVik.Classes.MessageClass.TempPath;
                    objCreateParams.objGenericMsgItem = objEmailItem;
                    // Merge is tested before join, so with both flags true the merge rules apply.
                    // With neither flag set the mail is not written, but the finally block still
                    // deletes its temporary EML.
                    if (m_bIsMerge)
                    {
                        string strTopOfPersonalFolders = "Top of Personal Folders";
                        string strTopOfOutlookDataFile = "Top of Outlook data file";


                        // The stripping is repeated here because m_FolderList may hold folder
                        // objects that EveFolderFound never adjusted. On a path that was already
                        // stripped it finds nothing and leaves the path alone.
                        if (ObjFolder.m_folderPath.Contains(strTopOfPersonalFolders))
                        {
                            int topOfPersonalLength = strTopOfPersonalFolders.Length;
                            int index = ObjFolder.m_folderPath.IndexOf(strTopOfPersonalFolders) + topOfPersonalLength;
                            ObjFolder.m_folderPath = ObjFolder.m_folderPath.Substring(index);
                        }
                        else if (ObjFolder.m_folderPath.Contains(strTopOfOutlookDataFile))
                        {
                            int topOfOutlookLength = strTopOfOutlookDataFile.Length;
                            int index = ObjFolder.m_folderPath.IndexOf(strTopOfOutlookDataFile) + topOfOutlookLength;
                            ObjFolder.m_folderPath = ObjFolder.m_folderPath.Substring(index);
                        }
                        // A false result means the sender is on the skip list, and the mail is not
                        // written in any branch.
                        bool bSenderAllowed = m_objBatchOSTManager.IsSenderAllowed(objEmailItem);

                        // Under merge, the duplicate test also requires MessageClass.Mail; under
                        // join only the form flag is checked.
                        if (m_objMainForm.m_removeDuplicateFlag && bSenderAllowed)
                        {
                            // MessageClass.Mail turns the field-based mail key on. When it is off,
                            // allowed mail is written without a key being built or stored.
                            if (MessageClass.Mail)
                            {
                                // True means the key was new and has just been stored, so the mail
                                // is written.
                                bool blCheck = removeDuplicateMailItemsCheck(objEmailItem);
                                if (blCheck)
                                {
                                    if (m_IWriterObj != null)
                                        m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                                }
                                else
                                {
                                    // A duplicate is counted and reported to the batch but never
                                    // reaches the writer.
                                    m_FolderDuplicateCnt++;
                                    m_FolderDuplicateCntGridV++;
                                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                                }
                            }
                            else
                            {
                                if (m_IWriterObj != null)
                                    m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                            }
                        }
                        // The one-page merge's check (mergeMailItems) logs a duplicate to Duplicate.csv and skips it.
                        else if (bSenderAllowed && m_bRemoveDuplicates && mergeMailItems(ObjFolder, objEmailItem))
                        {
                            m_FolderDuplicateCnt++;
                            m_FolderDuplicateCntGridV++;
                            m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                        }
                        else
                        {
                            // Reached when no duplicate test applied or the one-page merge test
                            // found no match; mail from a blocked sender falls through without
                            // being written.
                            if (bSenderAllowed)
                            {
                                if (m_IWriterObj != null)
                                    m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                            }
                        }
                    }
                    else if (m_bJoin)
                    {
                        // Join reads the sender filter the same way merge does, but leaves folder
                        // paths untouched.
                        bool bSenderAllowed = m_objBatchOSTManager.IsSenderAllowed(objEmailItem);
                        if (m_objMainForm.m_removeDuplicateFlag && bSenderAllowed)
                        {
                            bool blCheck = removeDuplicateMailItemsCheck(objEmailItem);
                            if (blCheck)
                            {
                                if (m_IWriterObj != null)
                                    m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                            }
                            else
                            {
                                m_FolderDuplicateCnt++;
                                m_FolderDuplicateCntGridV++;
                                m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                            }
                        }
                        else
                        {
                            if (bSenderAllowed)
                            {
                                if (m_IWriterObj != null)
                                    m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    m_objLogFile.Error(CLASS_NAME + " ->ConvertOstToPst", e);
                }
            }
            finally
            {
                // Runs whether the mail was written, skipped as a duplicate, blocked, or failed
                // with an exception, so the reader's temporary EML is removed at the end of this
                // call in each of those cases.
                if (!string.IsNullOrEmpty(objEmailItem.m_strEMLFilePath))
                {
                    if (File.Exists(objEmailItem.m_strEMLFilePath))
                        File.Delete(objEmailItem.m_strEMLFilePath);
                }
            }
        }

     
        /// <summary>
        /// Builds a key from the mail fields enabled in MessageClass and records it in
        /// m_DupItemsDataTable. Returns true when the key was new, which means the item should be
        /// written, and false when it was seen before.
        /// </summary>
        private bool removeDuplicateMailItemsCheck(Mail p_Mail)
        {
            // Starts false; only the branch that stores a new key turns it true.
            bool bIsNewItem = false;
            string strConvStrSubject = "";
            string strBody = "";
            string strSendTime = "";
            string strConvStrTo = "";
            string strConvStrFrom = "";
            string strConvStrCC = "";
            string strSenderName = "";
            string strInetMessageId = "";
            string strConvStrBCC = "";

            string strDupCheck = "";

            //Subject
            if (MessageClass.Mail_Subject)
            {
                // A null or empty subject adds nothing. A present subject is trimmed, so leading
                // or trailing spaces never tell two mails apart.
                if (!string.IsNullOrEmpty(p_Mail.Subject))
                {
                    strConvStrSubject = p_Mail.Subject.Trim();
                }
                // Fields are joined with no separator, so different field splits can produce the
                // same key. For example subject "ab" plus To "c" matches subject "a" plus To "bc".
                strDupCheck += strConvStrSubject;
            }

            //Body
            if (MessageClass.Mail_body)
            {
                // The body is hashed rather than stored, which keeps the key short. The plain body
                // is used, and the HTML body only when the plain body is null or empty.
                if (string.IsNullOrEmpty(p_Mail.Body))
                {
                    strBody = "";
                    if (!string.IsNullOrEmpty(p_Mail.HTMLBody))
                    {
                        strBody = createMD5Hash(p_Mail.HTMLBody.Trim().Replace(" ", string.Empty));
                    }
                    else
                        strBody = "";
                }
                else
                {
                    // Trimming and removing spaces before hashing, plus the lower-casing inside
                    // createMD5Hash, give bodies that differ only in spaces or letter case the
                    // same hash. Tabs and line breaks inside the text still change it.
                    strBody = createMD5Hash(p_Mail.Body.Trim().Replace(" ", string.Empty));
                }
                strDupCheck += strBody;
            }

            //To
            if (MessageClass.Mail_To)
            {
                // To is trimmed but not sorted here, unlike in mergeMailItems, so the same
                // recipients listed in a different order give a different key.
                if (string.IsNullOrEmpty(p_Mail.To))
                {
                    strConvStrTo = "";
                }
                else
                {
                    strConvStrTo = p_Mail.To.Trim();
                }
                strDupCheck += strConvStrTo;
            }

            //From
            if (MessageClass.Mail_Form)
            {
                // The sender's address, trimmed. The sender's display name is added separately
                // further down when that field is enabled.
                if (!string.IsNullOrEmpty(p_Mail.SenderEmailAddress))
                {
                    strConvStrFrom = p_Mail.SenderEmailAddress.Trim();
                }
                strDupCheck += strConvStrFrom;
            }

            //CC
            if (MessageClass.Mail_CC)
            {
                if (string.IsNullOrEmpty(p_Mail.CC))
                {
                    strConvStrCC = "";
                }
                else
                {
                    strConvStrCC = p_Mail.CC.Trim();
                }
                strDupCheck += strConvStrCC;
            }

            //Attachemnts
            if (MessageClass.Mail_Attachment)
            {
                try
                {
                    // The count comes first, then the non-empty file names joined by "-"; for
                    // example attachments "a.txt" and "b.pdf" add "2a.txt-b.pdf". An exception
                    // while reading attachments is swallowed by the empty catch, and whatever was
                    // already appended stays in the key.
                    if (p_Mail.Attachments != null && p_Mail.Attachments.Count > 0)
                    {
                        strDupCheck += p_Mail.Attachments.Count.ToString();
                        for (int i = 0; i < p_Mail.Attachments.Count; i++)
                        {
                            Attachment objAttachment = p_Mail.Attachments[i];
                            if (!string.IsNullOrEmpty(objAttachment.FileName))
                            {
                                strDupCheck = strDupCheck + objAttachment.FileName + "-";
                            }
                        }
                        // Removes every trailing dash, including any that end the last file name
                        // itself, so last names "x-" and "x" give the same key.
                        strDupCheck = strDupCheck.TrimEnd('-');
                    }
                    else
                    {
                        // "0" is the attachment marker for an item with no attachments.
                        strDupCheck += 0.ToString();
                        strDupCheck = strDupCheck.Trim();
                    }
                }
                catch (Exception)
                {
                }
            }

            //SenderName
            if (MessageClass.Mail_SenderName)
            {
                // Sender display name, trimmed; an empty one adds nothing.
                if (string.IsNullOrEmpty(p_Mail.SenderName))
                {
                    strSenderName = "";
                }
                else
                {
                    strSenderName = p_Mail.SenderName.Trim();
                }
                strDupCheck += strSenderName;
            }

            //Message ID
            if (MessageClass.Mail_InternetMsgId)
            {
                // Internet message ID, trimmed. When it is the only enabled field, two mails with
                // the same ID always produce the same key.
                if (!string.IsNullOrEmpty(p_Mail.InternetMessageID))
                {
                    strInetMessageId = p_Mail.InternetMessageID.Trim();
                }
                strDupCheck += strInetMessageId;
            }

            //SendTime
            if (MessageClass.Mail_SendDateTime)
            {
                // Only the sent date reaches the key, because createDateTime returns "yyyy-MM-dd"
                // alone. Its arguments go in day, month, second, minute, hour, year order, and two
                // mails sent on the same day at different times give the same text here.
                strSendTime = createDateTime(p_Mail.SentOn.Day, p_Mail.SentOn.Month, p_Mail.SentOn.Second, p_Mail.SentOn.Minute, p_Mail.SentOn.Hour, p_Mail.SentOn.Year);
                strDupCheck += strSendTime;
            }

            //BCC
            if (MessageClass.Mail_BCC)
            {
                if (!string.IsNullOrEmpty(p_Mail.BCC))
                {
                    strConvStrBCC = p_Mail.BCC.Trim();
                }
                strDupCheck += strConvStrBCC;
            }
            // A key of just "0" means only the attachment marker was added and there was nothing
            // else to compare; an empty key means no enabled field had text. Such an item is
            // always written and never recorded.
            if (strDupCheck.Equals("0") || strDupCheck.Length == 0)
            {
                return true;
            }

            string sTempDup = strDupCheck;
            // Single quotes are doubled only for the Select filter expression; the row stores the
            // undoubled text in sTempDup.
            strDupCheck = strDupCheck.Replace("'", "''");

            // Needs the "DuplicateStr" column, which CheckOutlookVersion adds. Until that column
            // exists, Select throws.
            DataRow[] rows = m_DupItemsDataTable.Select("DuplicateStr='" + strDupCheck + "'");

            // No stored row matched. With the DataTable's default CaseSensitive of false, the
            // Select comparison ignores letter case.
            if (rows.Length < 1)
            {
                // The key cannot be empty here, because the empty case returned earlier, so a
                // first sighting always stores the key and reports a new item.
                if (!string.IsNullOrEmpty(strDupCheck))
                {
                    DataRow dr = m_DupItemsDataTable.NewRow();
                    dr[0] = sTempDup;
                    m_DupItemsDataTable.Rows.Add(dr);
                    bIsNewItem = true;
                }
            }
            else
            {
                // A match means some earlier item, of any type, already stored this exact key, so
                // the caller counts this one as a duplicate.
                bIsNewItem = false;
            }
            return bIsNewItem;
        }

        /// <summary>
        /// Only year, month and day reach the result, formatted as "yyyy-MM-dd". For example (7, 3,
        /// 0, 0, 9, 2021) gives "2021-03-07". The second, minute and hour handling in the body has
        /// no effect on the returned string.
        /// </summary>
        private string createDateTime(int p_iDay, int p_iMonth, int p_iSec, int p_iMin, int p_iHr, int p_iYear)
        {
            int iDay = 0, iMonth = 0, iSecond = 0, iMin = 0, iPHr = 0, iSec = 0;
            string strDay = "", strMonth = "", strHr = "", strSec = "", strMin = "", strYear = "";
            string strConvStrSendTimeMDY = "";
            try
            {
                iDay = p_iDay;
                iMonth = p_iMonth;
                iSec = p_iSec;
                iMin = p_iMin;
                iPHr = p_iHr;
                // The year is not padded, so a year below 1000 gives fewer than four digits in the
                // result.
                strYear = Convert.ToString(p_iYear);
                // leading zeros in the seconds
                if (iSec > 0)
                {
                    iSecond = iSec;
                    if (iSecond < 10)
                    {
                        strSec = "0" + iSecond.ToString();
                    }

                    else
                    {
                        strSec = iSecond.ToString();
                    }
                }
                else
                {
                    iSecond = iSec;
                    if (iMin > 0)
                        iMin--;
                    strSec = "0" + iSecond.ToString();
                }
                if (iMin < 10)
                {
                    strMin = "0" + iMin.ToString();
                }
                else
                    strMin = iMin.ToString();
                // for leading zeros in hr
                if (iPHr < 10)
                {
                    strHr = "0" + iPHr.ToString();
                }
                else
                {
                    strHr = iPHr.ToString();
                }
                // for leading zeros in date
                if (iDay < 10)
                {
                    strDay = "0" + iDay.ToString();
                }
                else
                {
                    strDay = iDay.ToString();
                }
                // for leading zeros in month
                if (iMonth < 10)
                {
                    strMonth = "0" + iMonth.ToString();
                }
                else
                {
                    strMonth = iMonth.ToString();
                }

                StringBuilder sbMDY = new StringBuilder(100);
                sbMDY.AppendFormat("{0}-{1}-{2}", strYear, strMonth, strDay);

                strConvStrSendTimeMDY = sbMDY.ToString();
            }
            catch (Exception)
            {
            }
            // Returns an empty string only if an exception occurs before the final assignment.
            return strConvStrSendTimeMDY;
        }

        /// <summary>
        /// PDF export through the writer. The name comes from the naming convention, and the
        /// destination mirrors the source folder below the mailbox name.
        /// </summary>
        public void ConvertOstToPDF(object p_MailFound)
        {
            string FunctionName = "ConvertOstToPDF";
            try
            {
                string destinationFolderpath = null;
                string valid_filename = null;
                string destinationFilePath = null;

                TORTEZA.SysMessagingItems.Mail objEMailItem = (TORTEZA.SysMessagingItems.Mail)p_MailFound;
                // This export reads m_strFolderPath for the folder-change test, while the EML and
                // MSG exports read FolderPath.
                m_CurrentFolderPath = objEMailItem.m_strFolderPath;
                TORTEZA.SysMessagingItems.Folder objTempFolder = null;
                int c = 1;

                if (m_LastFolderPath == null)
                {
                    m_LastFolderPath = m_CurrentFolderPath;
                }
                // A mail from another source folder restarts numbered names at 1, so under
                // convention 7 each folder's PDFs are numbered from 1.
                if (m_CurrentFolderPath != m_LastFolderPath)
                {
                    m_MailFileNumber = 1;
                    m_LastFolderPath = m_CurrentFolderPath;
                }

                // SelectNamingConvention fills m_NamingConv. If that is still null, for the first
                // mail with a null subject, RemoveInvalidCharsFromFileName logs the failure and
                // returns null; the path below then ends in "\.pdf" and the name becomes empty.
                SelectNamingConvention(objEMailItem, "Mail");
                valid_filename = RemoveInvalidCharsFromFileName(m_NamingConv);
                destinationFolderpath = objEMailItem.FolderPath;
                destinationFolderpath = destinationFolderpath.TrimStart('\\');
                // Assumes the folder path (without its leading '\') begins with the mailbox name.
                // A shorter path throws and is logged.
                int length = m_MailBoxName.Length;
                // For example folder path "\Box\Inbox" with mailbox name "Box" becomes "Box\Inbox"
                // after the trim, then "\Inbox" after the first three characters are dropped, and
                // is then placed under m_MailboxDestPath.
                destinationFolderpath = destinationFolderpath.Substring(length);
                destinationFolderpath = m_MailboxDestPath + destinationFolderpath;
                m_iMailCount++;

                // The target folder is looked up by the mail's folder ID in m_FolderInfo; when the
                // ID is absent, null is passed to AddItem.
                string message_folder_id = objEMailItem.m_objMail_ID.m_objFolderID.m_strFolderID;
                if (m_objBatchOSTManager.m_FolderInfo.ContainsKey(message_folder_id))
                {
                    objTempFolder = m_objBatchOSTManager.m_FolderInfo[message_folder_id];
                }

                CreateParams objCreateParams = new CreateParams();

                destinationFilePath = destinationFolderpath + "\\" + valid_filename + ".pdf";
                // Only one "(1)" suffix is tried here; the writer receives the name.
                if (File.Exists(destinationFilePath))
                {
                    destinationFilePath = destinationFolderpath + "\\" + valid_filename + "(" + c.ToString() + ")" + ".pdf";
                    c++;
                    m_iCount++;
                }
                // The name is taken back from the chosen path, so a "(1)" suffix picked above
                // becomes part of the name the writer receives.
                valid_filename = Path.GetFileNameWithoutExtension(destinationFilePath);
                // Only the numbered convention goes through the long-path check, which can replace
                // the name with a file counter in the CDTPL folder.
                if (m_ConventionIndex == 7)
                {
                    valid_filename = CheckIfFilePathIsLong(destinationFolderpath, m_FinalPath, valid_filename);
                }
                objCreateParams.DestinationFileNameWithoutExtension = valid_filename;
                objCreateParams.DestinationFolderPath = destinationFolderpath;
                objCreateParams.objGenericMsgItem = objEMailItem;
                objCreateParams.ShortFolderPath = m_FinalPath;
                // Directory of the reader's temporary EML; everything in it is deleted after the
                // item is handed to the writer.
                string strEmlFolderPath = objEMailItem.m_strEMLFilePath;
                strEmlFolderPath = Path.GetDirectoryName(strEmlFolderPath);
                // Every PDF gets the same fixed layout: margins of "2.0" on all four sides, A4
                // paper, landscape orientation and MIME view on. These strings are passed to the
                // writer as given.
                TORTEZA.Writer.SysWriterCommon.PDFSettings objPdfSettings = new TORTEZA.Writer.SysWriterCommon.PDFSettings();
                objPdfSettings.Top_Margin = "2.0";
                objPdfSettings.Left_Margin = "2.0";
                objPdfSettings.Bottom_Margin = "2.0";
                objPdfSettings.Right_Margin = "2.0";
                objPdfSettings.Paper_Size = "A4";
                objPdfSettings.Paper_Orientation = "Landscape";
                objPdfSettings.MIMEView = true;

                objCreateParams.pdfPageDetails = objPdfSettings;

                objCreateParams.TempStorageFolderPath = RalvoVik.Classes.MessageClass.TempPath;
                // Each of these display options is switched on for every PDF: subject, CC, date,
                // images, receivers, attachments and RFC headers.
                objCreateParams.ShowSubject = true;
                objCreateParams.ShowCC = true;
                objCreateParams.ShowDate = true;
                objCreateParams.ShowImages = true;
                objCreateParams.ShowReceiver = true;
                objCreateParams.ShowAttachment = true;
                objCreateParams.ShowRfcHeaders = true;

                objCreateParams.HtmlContent = objEMailItem.Body;

                objCreateParams.DestinationFileNameWithoutExtension = valid_filename;
                objCreateParams.DestinationFolderPath = destinationFolderpath;
                objCreateParams.objGenericMsgItem = objEMailItem;
                objCreateParams.ShortFolderPath = m_FinalPath;
                objCreateParams.ExportMode = Export_Mode.ONLY_MSGCONTENT;

                if (m_IWriterObj != null)
                {
                    m_IWriterObj.AddItem(objTempFolder, objCreateParams);
                }
                // Deletes every file and subfolder below the temporary EML's directory, not only
                // this mail's file, once AddItem has returned.
                ProcessTempPath(strEmlFolderPath);
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + FunctionName, objException);
            }
        }

        /// <summary>
        /// Copies each mail as an EML file under the destination tree.
        /// </summary>
        private void ConvertOstToEml(object p_MailFound)
        {
            string FunctionName = "ConvertOstToEml";
            try
            {
                string destinationFolderpath = null;

                string valid_filename = null;
                string destinationFilePath = null;
                TORTEZA.SysMessagingItems.Mail objEMailItem = (TORTEZA.SysMessagingItems.Mail)p_MailFound;
                // The reader's temporary EML path is both the source of the copy and, when that
                // file is missing, the place where the EML is created.
                string requiredEmlPath = objEMailItem.m_strEMLFilePath;
                m_CurrentFolderPath = objEMailItem.FolderPath;
                int c = 1;

                if (m_LastFolderPath == null)
                {
                    m_LastFolderPath = m_CurrentFolderPath;
                }
                if (m_CurrentFolderPath != m_LastFolderPath)
                {
                    m_MailFileNumber = 1;
                    m_LastFolderPath = m_CurrentFolderPath;
                }
                SelectNamingConvention(objEMailItem, "Mail");
                valid_filename = RemoveInvalidCharsFromFileName(m_NamingConv);
                destinationFolderpath = objEMailItem.FolderPath;
                destinationFolderpath = destinationFolderpath.TrimStart('\\');
                int length = m_MailBoxName.Length;
                destinationFolderpath = destinationFolderpath.Substring(length);
                destinationFolderpath = m_MailboxDestPath + destinationFolderpath;
                m_iMailCount++;

                // Returns the folder path unchanged when it is 250 characters or shorter;
                // GetValidPath later replaces that value with a full file path. A longer folder
                // path gives a full file path in the CDTPL folder and sets m_PathChanged.
                string fileNameFrmNmCn = CheckIfFilePathIsLongEML(destinationFolderpath, m_FinalPath, valid_filename);
                if (!m_PathChanged)
                {
                    try
                    {
                        // If creating the folder fails, the error is checked for a disk-full code;
                        // any other error is ignored here.
                        if (!Directory.Exists(destinationFolderpath))
                            Directory.CreateDirectory(destinationFolderpath);
                    }
                    catch (Exception e)
                    {
                        // The low 16 bits of the HRESULT are the Win32 code; 39 and 112 are the
                        // two disk-full codes. Choosing Yes retries the whole item recursively,
                        // and m_iMailCount is reduced first so the retry does not count it twice.
                        int errorCode = Marshal.GetHRForException(e) & 0xFFFF;
                        if (errorCode == 39 || errorCode == 112)
                        {
                            if (SysUtil.ShowAlert(RalvoVik.Classes.MessageClass.strAppName, "Drive Full. Please free some space ", Choice.YesNo, IconType.Error) == DialogResult.Yes)
                            {
                                m_iMailCount--;
                                // The retry runs this whole method again for the same mail, naming
                                // and folder creation included. When it returns, this call
                                // continues with the steps below.
                                ConvertOstToEml(p_MailFound);
                            }
                            else
                            {
                                // No stops the batch, but this call still goes on to the copy
                                // below.
                                m_objBatchOSTManager.StopProcess();
                            }
                        }
                    }
                    // A trailing backslash on the folder and trailing spaces on the name are
                    // removed before ".EML" is added, so name "Hi " in folder "D:\Out\Inbox\"
                    // gives "D:\Out\Inbox\Hi.EML".
                    destinationFilePath = destinationFolderpath.TrimEnd('\\') + "\\" + valid_filename.TrimEnd(' ') + ".EML";
                    // Adds "(1)", "(2)", … until the file name is unused.
                    while (File.Exists(destinationFilePath))
                    {
                        // Suffixed names are built from the untrimmed name, giving "Hi(1).EML",
                        // then "Hi(2).EML" for name "Hi".
                        destinationFilePath = Path.GetDirectoryName(destinationFilePath) + "\\" + valid_filename + "(" + c.ToString() + ")" + ".EML";
                        c++;
                    }
                    // The EML is created from the item only when the reader has not already
                    // written it.
                    if (!File.Exists(objEMailItem.m_strEMLFilePath))
                    {
                        MailManipulator MM = new MailManipulator();
                        MM.convertEmailItemToEml(ref objEMailItem, requiredEmlPath, requiredEmlPath);
                    }
                    // GetValidPath replaces invalid characters and shortens a path that is too
                    // long. On its normal path it returns the full target file name, which
                    // replaces the folder path held so far.
                    fileNameFrmNmCn = GetValidPath(destinationFolderpath, destinationFilePath, m_FinalPath);
                }
                else
                {
                    // The CDTPL path from the long-path check already ends in ".eml"; if that file
                    // exists, "(n).EML" names are tried in turn.
                    while (File.Exists(fileNameFrmNmCn))
                    {
                        fileNameFrmNmCn = Path.GetDirectoryName(fileNameFrmNmCn) + "\\" + valid_filename + "(" + c.ToString() + ")" + ".EML";
                        c++;
                    }
                    if (!File.Exists(objEMailItem.m_strEMLFilePath))
                    {
                        MailManipulator MM = new MailManipulator();
                        MM.convertEmailItemToEml(ref objEMailItem, requiredEmlPath, requiredEmlPath);
                    }
                }
                try
                {
                    // File.Copy without an overwrite flag throws when the target exists; the name
                    // loops above pick an unused name first.
                    File.Copy(requiredEmlPath, fileNameFrmNmCn);
                    m_emlfileCount++;
                }
                catch (Exception e)
                {
                    // Same disk-full test as for folder creation; copy errors with any other code
                    // are dropped without logging.
                    int errorCode = Marshal.GetHRForException(e) & 0xFFFF;
                    if (errorCode == 39 || errorCode == 112)
                    {
                        if (SysUtil.ShowAlert(RalvoVik.Classes.MessageClass.strAppName, "Drive Full. Please free some space ", Choice.YesNo, IconType.Error) == DialogResult.Yes)
                        {
                            m_iMailCount--;
                            ConvertOstToEml(p_MailFound);
                        }
                        else
                        {
                            m_objBatchOSTManager.StopProcess();
                        }
                    }
                }
                // The mail count is reported whether or not the copy succeeded.
                m_objBatchOSTManager.updateMailsCount(m_iMailCount, m_MailBoxName);
                // The temporary EML is deleted even when the copy failed and No was chosen.
                File.Delete(requiredEmlPath);
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + FunctionName, objException);
            }
        }

        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        public static string CheckIfBRASATRORequired(string f_strRootPath)
        {
            return f_strRootPath;
        }

        /// <summary>
        /// Returns the number of files already in the folder plus one, as text. For example 4 files
        /// give "5". A missing folder throws to the caller.
        /// </summary>
        public static string GetLastCounterFromDestination(string p_FilePath)
        {
            int len = 0;
            try
            {
                // Counts only the files directly in the folder, not subfolders or the files inside
                // them.
                len = Directory.GetFiles(p_FilePath).Length;
                len++;
            }
            catch (Exception)
            {
                // Rethrown with its stack trace intact; the callers' catch blocks log it, for
                // example when the folder does not exist.
                throw;
            }
            return len.ToString();
        }
        /// <summary>
        /// Used only for the numbered naming convention (index 7). When the folder path exceeds 250
        /// characters, output is redirected to a "CDTPL" subfolder of p_ShortFolderPath, unless that
        /// path already ends in "BRASATRO". The returned name is then the count of files already
        /// there plus one.
        /// </summary>
        public string CheckIfFilePathIsLong(string p_FilePath, string p_ShortFolderPath, string f_FileNameFrmNmCn)
        {
            string FunctionName = "CheckIfFilePathIsLong";

            try
            {

                // Only the folder's length is tested here; a short folder with a long file name
                // returns the name unchanged.
                if (p_FilePath.Length > 250)
                {
                    // A root already ending in "BRASATRO" is used as it is instead of getting a
                    // CDTPL subfolder.
                    if (!p_ShortFolderPath.EndsWith("BRASATRO"))
                    {
                        p_ShortFolderPath = p_ShortFolderPath.TrimEnd('\\') + @"\CDTPL";
                        p_FilePath = p_ShortFolderPath;
                    }
                    else
                        p_FilePath = p_ShortFolderPath;
                    // The fallback folder is created the first time it is needed.
                    if (!Directory.Exists(p_FilePath))
                        Directory.CreateDirectory(p_FilePath);
                    // The 4 reserves room for a dot and a three-letter extension. For example a
                    // 200-character folder and a 60-character name give 264 > 250, so 14
                    // characters are over the limit and the name is cut to 60 - 14 - 4 = 42.
                    if (p_FilePath.Length + f_FileNameFrmNmCn.Length + 4 > 250)
                    {
                        int len = p_FilePath.Length + f_FileNameFrmNmCn.Length + 4 - 250;
                        f_FileNameFrmNmCn = f_FileNameFrmNmCn.Substring(0, f_FileNameFrmNmCn.Length - len - 4);
                    }
                    // This overwrites the trimmed name, so within the redirected folder only the
                    // counter is used.
                    f_FileNameFrmNmCn = GetLastCounterFromDestination(p_FilePath);
                }
            }
            catch (Exception objException)
            {
                // If creating the folder or counting its files fails, the name as trimmed so far,
                // or the original name, is returned.
                m_objLogFile.Error(CLASS_NAME + " ->" + FunctionName, objException);
            }
            return f_FileNameFrmNmCn;
        }


        /// <summary>
        /// EML variant. It sets m_PathChanged, which ConvertOstToEml reads to choose the
        /// short-folder branch. It returns a full ".eml" file path when redirected, and otherwise
        /// the unchanged folder path.
        /// </summary>
        public string CheckIfFilePathIsLongEML(string p_FilePath, string p_ShortFolderPath, string f_FileNameFrmNmCn)
        {
            string FunctionName = "CheckIfFilePathIsLongEML";

            try
            {

                // For example a 260-character folder path with root "E:\Out" and name "Hi" gives
                // "E:\Out\CDTPL\Hi.eml".
                if (p_FilePath.Length > 250)
                {
                    m_PathChanged = true;
                    if (!p_ShortFolderPath.EndsWith("BRASATRO"))
                    {
                        p_ShortFolderPath = p_ShortFolderPath.TrimEnd('\\') + @"\CDTPL";
                        p_FilePath = p_ShortFolderPath;
                    }
                    else
                        p_FilePath = p_ShortFolderPath;
                    if (!Directory.Exists(p_FilePath))
                        Directory.CreateDirectory(p_FilePath);
                    // The same length cut as in CheckIfFilePathIsLong, but here the cut name is
                    // kept, because no file counter replaces it.
                    if (p_FilePath.Length + f_FileNameFrmNmCn.Length + 4 > 250)
                    {
                        int len = p_FilePath.Length + f_FileNameFrmNmCn.Length + 4 - 250;
                        f_FileNameFrmNmCn = f_FileNameFrmNmCn.Substring(0, f_FileNameFrmNmCn.Length - len - 4);
                    }
                    p_FilePath = p_FilePath + "\\" + f_FileNameFrmNmCn + ".eml";
                }
            }
            catch (Exception objException)
            {
                // On failure the value returned is whatever p_FilePath held at that moment.
                m_objLogFile.Error(CLASS_NAME + " ->" + FunctionName, objException);
            }
            return p_FilePath;
        }

        /// <summary>
        /// MSG export through the writer; the MSG name gets "(n)" suffixes until it is unused.
        /// </summary>
        public void ConvertOstToMSG(Object p_MailFound)
        {
            // The log label reads "ConvertOstToEml", so failures in this method appear under that
            // name in the log.
            string FunctionName = "ConvertOstToEml";
            try
            {
                string destinationFolderpath = null;
                string valid_filename = null;
                string destinationFilePath = null;
                TORTEZA.SysMessagingItems.Mail objEMailItem = (TORTEZA.SysMessagingItems.Mail)p_MailFound;
                // Used below only for its directory, which is emptied after AddItem.
                string requiredEmlPath = objEMailItem.m_strEMLFilePath;
                m_CurrentFolderPath = objEMailItem.FolderPath;
                TORTEZA.SysMessagingItems.Folder objTempFolder = null;
                int c = 1;

                if (m_LastFolderPath == null)
                {
                    m_LastFolderPath = m_CurrentFolderPath;
                }
                if (m_CurrentFolderPath != m_LastFolderPath)
                {
                    m_MailFileNumber = 1;
                    m_LastFolderPath = m_CurrentFolderPath;
                }
                SelectNamingConvention(objEMailItem, "Mail");
                valid_filename = RemoveInvalidCharsFromFileName(m_NamingConv);
                destinationFolderpath = objEMailItem.FolderPath;
                destinationFolderpath = destinationFolderpath.TrimStart('\\');
                int length = m_MailBoxName.Length;
                destinationFolderpath = destinationFolderpath.Substring(length);
                destinationFolderpath = m_MailboxDestPath + destinationFolderpath;
                m_iMailCount++;

                // Numbered names may be moved into the CDTPL folder by the long-path check, which
                // then supplies a file counter as the name.
                if (m_ConventionIndex == 7)
                {
                    valid_filename = CheckIfFilePathIsLong(destinationFolderpath, m_FinalPath, valid_filename);
                }

                // Target folder looked up by folder ID; it is null when the ID is not in
                // m_FolderInfo.
                string message_folder_id = objEMailItem.m_objMail_ID.m_objFolderID.m_strFolderID;
                if (m_objBatchOSTManager.m_FolderInfo.ContainsKey(message_folder_id))
                {
                    objTempFolder = m_objBatchOSTManager.m_FolderInfo[message_folder_id];
                }
                CreateParams objCreateParams = new CreateParams();

                destinationFilePath = destinationFolderpath + valid_filename + ".msg";
                // Each try adds "(n)" with n rising from 1 until no file of that name exists.
                while (File.Exists(destinationFilePath))
                {
                    destinationFilePath = destinationFolderpath + valid_filename + "(" + c.ToString() + ")" + ".msg";
                    c++;
                }

                objCreateParams.DestinationFileNameWithoutExtension = valid_filename;
                objCreateParams.DestinationFolderPath = destinationFolderpath;
                objCreateParams.objGenericMsgItem = objEMailItem;
                objCreateParams.ShortFolderPath = m_FinalPath;
                string strEmlFolderPath = objEMailItem.m_strEMLFilePath;
                strEmlFolderPath = Path.GetDirectoryName(strEmlFolderPath);
                if (m_IWriterObj != null)
                {
                    m_IWriterObj.AddItem(objTempFolder, objCreateParams);
                }
                // As in the PDF export, everything under the temporary EML's directory is deleted.
                ProcessTempPath(strEmlFolderPath);
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + FunctionName, objException);
            }
        }

        /// <summary>
        /// Calendar items follow the same routing as mail, but with no sender filter. Under join,
        /// duplicates are not checked.
        /// </summary>
        public void EveCalFound(Object p_AppointmentItem)
        {
            string FunctionName = "EveCalFound";
            TORTEZA.SysMessagingItems.Folder ObjFolder = null;
            // The cast runs outside the try, so a wrong argument type throws to the caller.
            TORTEZA.SysMessagingItems.AppointmentItem objEAppItem = (TORTEZA.SysMessagingItems.AppointmentItem)p_AppointmentItem;
            try
            {
                // The folder key is built as for mail, from the appointment's FolderPath.
                string folderpath = objEAppItem.FolderPath.Trim('\\');
                folderpath = folderpath.Replace("IPMRoot\\", "").Trim();
                if (m_objBatchOSTManager.m_FolderList.ContainsKey(folderpath))
                {
                    ObjFolder= m_objBatchOSTManager.m_FolderList[folderpath];
                }

                CreateParams objCreateParams = new CreateParams();
                // Calendar items use TempApplicationPath as temporary storage, unlike the other
                // item types.
                objCreateParams.TempStorageFolderPath = TempApplicationPath;
                objCreateParams.objGenericMsgItem = objEAppItem;
                if (m_bIsMerge)
                {
                    string strTopOfPersonalFolders = "Top of Personal Folders";
                    string strTopOfOutlookDataFile = "Top of Outlook data file";


                    // As for mail, an unknown folder leaves ObjFolder null and this line throws;
                    // the catch logs it and the appointment is not written.
                    if (ObjFolder.m_folderPath.Contains(strTopOfPersonalFolders))
                    {
                        int topOfPersonalLength = strTopOfPersonalFolders.Length;
                        int index = ObjFolder.m_folderPath.IndexOf(strTopOfPersonalFolders) + topOfPersonalLength;
                        ObjFolder.m_folderPath = ObjFolder.m_folderPath.Substring(index);
                    }
                    else if (ObjFolder.m_folderPath.Contains(strTopOfOutlookDataFile))
                    {
                        int topOfOutlookLength = strTopOfOutlookDataFile.Length;
                        int index = ObjFolder.m_folderPath.IndexOf(strTopOfOutlookDataFile) + topOfOutlookLength;
                        ObjFolder.m_folderPath = ObjFolder.m_folderPath.Substring(index);
                    }

                    // Duplicates are tested only under merge and only with the form flag on. If
                    // the flag is on but MessageClass.Calendar is off, every appointment is
                    // written.
                    if (m_objMainForm.m_removeDuplicateFlag)
                    {
                        if (MessageClass.Calendar)
                        {
                            bool blCheck = removeDuplicateAppointmentItemsCheck(objEAppItem);
                            if (blCheck)
                            {
                                if (m_IWriterObj != null)
                                    m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                            }
                            else
                            {
                                m_FolderDuplicateCnt++;
                                m_FolderDuplicateCntGridV++;
                                m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                            }
                        }
                        else
                        {
                            if (m_IWriterObj != null)
                                m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                        }
                    }

                    else
                    {
                        if (m_IWriterObj != null)
                            m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                    }
                }
                else if (m_bJoin)
                {
                    if (m_IWriterObj != null)
                        m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + FunctionName, objException);
            }
        }

        /// <summary>
        /// Appointment version of the duplicate key. Missing fields are replaced by fixed marker
        /// words such as "appoto", so that empty fields still line up in the key.
        /// </summary>
        private bool removeDuplicateAppointmentItemsCheck(AppointmentItem f_objAppointment)
        {
            bool bIsNewItem = false;
            string strConvStrSubject = "";
            string strConvStrStartTimeYMD = "";
            string strConvStrEndTimeYMD = "";
            string strCategories = "";
            string strDupCheck = "";
            string strConvStrTo = "";
            string strConvStrCC = "";
            string strAppointmentLocation = "";
            string strBCC = "";
            string strSenderName = "";

            if (MessageClass.Calender_Subject)
            {
                if (string.IsNullOrEmpty(f_objAppointment.Subject))
                {
                    // An empty subject adds the marker "apposubject" in its place.
                    strConvStrSubject = "apposubject";
                    strDupCheck += strConvStrSubject;
                    // Trim here acts on the whole key so far; since nothing comes before the
                    // subject, it has no effect at this point.
                    strDupCheck = strDupCheck.Trim();
                }
                else
                {
                    strConvStrSubject = f_objAppointment.Subject.Trim();
                    strDupCheck += strConvStrSubject;
                }
            }

            //Start
            if (MessageClass.Calender_StartDate)
            {
                // Start and end add their dates only, in "yyyy-MM-dd" form, so times of day never
                // affect the key.
                strConvStrStartTimeYMD =
                           createDateTime(f_objAppointment.Start.Day,
                                                   f_objAppointment.Start.Month,
                                                   f_objAppointment.Start.Second,
                                                   f_objAppointment.Start.Minute,
                                                   f_objAppointment.Start.Hour,
                                                   f_objAppointment.Start.Year);

                strDupCheck += strConvStrStartTimeYMD;
            }

            //END
            if (MessageClass.Calender_EndDate)
            {
                strConvStrEndTimeYMD =
                           createDateTime(f_objAppointment.End.Day,
                                                   f_objAppointment.End.Month,
                                                   f_objAppointment.End.Second,
                                                   f_objAppointment.End.Minute,
                                                   f_objAppointment.End.Hour,
                                                   f_objAppointment.End.Year);

                strDupCheck += strConvStrEndTimeYMD;
            }

            //Attachemnts
            if (MessageClass.Calender_Attachment)
            {
                try
                {
                    if (f_objAppointment.Attachments != null && f_objAppointment.Attachments.Count > 0)
                    {
                        // Built as in the mail key: count, then the non-empty names joined by
                        // dashes; with no attachments "0" is added.
                        strDupCheck += f_objAppointment.Attachments.Count.ToString();
                        for (int i = 0; i < f_objAppointment.Attachments.Count; i++)
                        {
                            Attachment objAttachment = f_objAppointment.Attachments[i];
                            if (!string.IsNullOrEmpty(objAttachment.FileName))
                            {
                                strDupCheck = strDupCheck + objAttachment.FileName + "-";
                            }
                        }

                        strDupCheck = strDupCheck.TrimEnd('-');
                    }
                    else
                    {
                        strDupCheck += 0.ToString();
                        strDupCheck = strDupCheck.Trim();
                    }
                }
                catch (Exception)
                {
                }
            }


            //Category
            if (MessageClass.Calender_Categories)
            {
                // Categories text, trimmed, or the marker "appocat" when empty.
                if (!string.IsNullOrEmpty(f_objAppointment.Categories))
                {
                    strCategories = f_objAppointment.Categories.Trim();
                    strDupCheck += strCategories;
                }
                else
                {
                    strCategories = "appocat";
                    strDupCheck += strCategories;
                    strDupCheck = strDupCheck.Trim();
                }
            }

            //To
            if (MessageClass.Calender_To)
            {
                if (!string.IsNullOrEmpty(f_objAppointment.To))
                {
                    strConvStrTo = f_objAppointment.To.Trim();
                    strDupCheck += strConvStrTo;
                }
                else
                {
                    strConvStrTo = "appoto";
                    strDupCheck += strConvStrTo;
                    strDupCheck = strDupCheck.Trim();
                }
            }

            //CC
            if (MessageClass.Calender_CC)
            {
                if (!string.IsNullOrEmpty(f_objAppointment.CC))
                {
                    strConvStrCC = f_objAppointment.CC.Trim();
                    strDupCheck += strConvStrCC;
                }
                else
                {
                    strConvStrCC = "appocc";
                    strDupCheck += strConvStrCC;
                    strDupCheck = strDupCheck.Trim();
                }
            }

            //BCC
            if (MessageClass.Calender_Bcc)
            {
                if (!string.IsNullOrEmpty(f_objAppointment.BCC))
                {
                    strBCC = f_objAppointment.BCC.Trim();
                    strDupCheck += strBCC;
                }
                else
                {
                    strBCC = "appobcc";
                    strDupCheck += strBCC;
                    strDupCheck = strDupCheck.Trim();
                }
            }

            //SenderName
            if (MessageClass.Calender_SenderName)
            {
                // The sender name has no marker; an empty one adds nothing.
                if (!string.IsNullOrEmpty(f_objAppointment.SenderName))
                {
                    strSenderName = f_objAppointment.SenderName.Trim();
                }
                strDupCheck += strSenderName;
            }

            //Location
            if (MessageClass.Calender_Location)
            {
                if (!string.IsNullOrEmpty(f_objAppointment.Location))
                {
                    strAppointmentLocation = f_objAppointment.Location.Trim();
                    strDupCheck += strAppointmentLocation;
                }
                else
                {
                    strAppointmentLocation = "apploc";
                    strDupCheck += strAppointmentLocation;
                    strDupCheck = strDupCheck.Trim();
                }
            }


            // A key made of exactly one marker word means only one field was enabled and it was
            // empty, so the appointment is written without being recorded.
            if (strDupCheck.Equals("0") || strDupCheck.Equals("apploc") || strDupCheck.Equals("appobcc") || strDupCheck.Equals("appocc") || strDupCheck.Equals("appoto") || strDupCheck.Equals("appocat") || strDupCheck.Equals("apposubject"))
            {
                // Written without storing the key, so repeats of such an appointment are never
                // counted as duplicates.
                return true;
            }

            String sTempDup = strDupCheck;
            strDupCheck = strDupCheck.Replace("'", "''");

            // Looked up in the table shared with the other item types, so a key stored for another
            // type with the same text also counts as a match.
            DataRow[] rows = m_DupItemsDataTable.Select("DuplicateStr='" + strDupCheck + "'");

            if (rows.Length < 1)
            {
                if (!string.IsNullOrEmpty(strDupCheck))
                {
                    DataRow dr = m_DupItemsDataTable.NewRow();
                    dr[0] = sTempDup;
                    m_DupItemsDataTable.Rows.Add(dr);
                    bIsNewItem = true;
                }
            }
            else
                bIsNewItem = false;
            return bIsNewItem;
        }

        
        /// <summary>
        /// Contact routing. The source property is spelled FoldePath on ContactItem.
        /// </summary>
        public void EveContFound(Object p_ContactItem)
        {
            string FunctionName = "EveContFound";
            TORTEZA.SysMessagingItems.Folder ObjFolder = null;
            // The cast runs outside the try, so a wrong argument type throws to the caller.
            TORTEZA.SysMessagingItems.ContactItem objEContactItem = (TORTEZA.SysMessagingItems.ContactItem)p_ContactItem;

            try
            {
                // Normalised into the m_FolderList key form, as for mail.
                string folderpath = objEContactItem.FoldePath.Trim('\\');
                folderpath = folderpath.Replace("IPMRoot\\", "").Trim();
                if (m_objBatchOSTManager.m_FolderList.ContainsKey(folderpath))
                {
                    ObjFolder = m_objBatchOSTManager.m_FolderList[folderpath];
                }

                CreateParams objCreateParams = new CreateParams();
                objCreateParams.TempStorageFolderPath = RalvoVik.Classes.MessageClass.TempPath;
                objCreateParams.objGenericMsgItem = objEContactItem;
                if (m_bIsMerge)
                {
                    string strTopOfPersonalFolders = "Top of Personal Folders";
                    string strTopOfOutlookDataFile = "Top of Outlook data file";


                    if (ObjFolder.m_folderPath.Contains(strTopOfPersonalFolders))
                    {
                        int topOfPersonalLength = strTopOfPersonalFolders.Length;
                        int index = ObjFolder.m_folderPath.IndexOf(strTopOfPersonalFolders) + topOfPersonalLength;
                        ObjFolder.m_folderPath = ObjFolder.m_folderPath.Substring(index);
                    }
                    else if (ObjFolder.m_folderPath.Contains(strTopOfOutlookDataFile))
                    {
                        int topOfOutlookLength = strTopOfOutlookDataFile.Length;
                        int index = ObjFolder.m_folderPath.IndexOf(strTopOfOutlookDataFile) + topOfOutlookLength;
                        ObjFolder.m_folderPath = ObjFolder.m_folderPath.Substring(index);
                    }
                    // With the form flag on, the shared-table test through
                    // removeDuplicateContactItemsCheck decides. With it off and Remove Duplicates
                    // set, mergeContactItems decides instead.
                    if (m_objMainForm.m_removeDuplicateFlag)
                    {
                        if (MessageClass.Contact)
                        {
                            bool blCheck = removeDuplicateContactItemsCheck(objEContactItem);
                            if (blCheck)
                            {
                                if (m_IWriterObj != null)
                                    m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                            }
                            else
                            {
                                m_FolderDuplicateCnt++;
                                m_FolderDuplicateCntGridV++;
                                m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                            }
                        }
                        else
                        {
                            if (m_IWriterObj != null)
                                m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                        }
                    }

                    else if (m_bRemoveDuplicates && mergeContactItems(objEContactItem, ObjFolder))
                    {
                        // mergeContactItems returned true, so the key was already stored and a
                        // report line was written; the contact is counted but not written.
                        m_FolderDuplicateCnt++;
                        m_FolderDuplicateCntGridV++;
                        m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                    }
                    else
                    {
                        if (m_IWriterObj != null)
                            m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                    }
                }
                else if (m_bJoin)
                {
                    // Join writes every contact without any duplicate test.
                    if (m_IWriterObj != null)
                        m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + FunctionName, objException);
            }
        }

        /// <summary>
        /// Contact version of the duplicate key. It covers full name, first e-mail address, mobile
        /// number, job title, categories, company and birthday.
        /// </summary>
        private bool removeDuplicateContactItemsCheck(ContactItem f_objContactItem)
        {
            bool bIsNewItem = false;
            string strFullName = "";
            string strConvStrEmail = "";
            string strMobileNumber = "";
            string strJobTitle = "";
            string strCategories = "";
            string strCompany = "";
            string strBirthday = "";

            string strDupCheck = "";

            //FullName
            if (MessageClass.Contact_FullName)
            {
                // Each empty field adds a fixed marker word, here "fullname", in its place.
                if (string.IsNullOrEmpty(f_objContactItem.FullName))
                {
                    strFullName = "fullname";
                    strDupCheck += strFullName;
                    strDupCheck = strDupCheck.Trim();
                }
                else
                {
                    strFullName = f_objContactItem.FullName.Trim();
                    strDupCheck += strFullName;
                }
            }

            //MailAddress
            if (MessageClass.Contact_MailAddress)
            {
                if (string.IsNullOrEmpty(f_objContactItem.Email1Address))
                {
                    // Only the first e-mail address is used; the second and third are not part of
                    // this key.
                    strConvStrEmail = "contmailingadd";
                }
                else
                {
                    strConvStrEmail = f_objContactItem.Email1Address.Trim();
                }
                strDupCheck += strConvStrEmail;
            }

            //MobileNo
            if (MessageClass.Contact_MobileNo)
            {
                if (string.IsNullOrEmpty(f_objContactItem.MobileTelephoneNumber))
                {
                    strMobileNumber = "mobile";
                    strDupCheck += strMobileNumber;
                    strDupCheck = strDupCheck.Trim();
                }
                else
                {
                    strMobileNumber = f_objContactItem.MobileTelephoneNumber.Trim();
                    strDupCheck += strMobileNumber;
                }
            }

            //JobTitle
            if (MessageClass.Contact_JobTitles)
            {
                if (string.IsNullOrEmpty(f_objContactItem.JobTitle))
                {
                    strJobTitle = "jobtitle";
                    strDupCheck += strJobTitle;
                    strDupCheck = strDupCheck.Trim();
                }
                else
                {
                    strJobTitle = f_objContactItem.JobTitle.Trim();
                    strDupCheck += strJobTitle;
                }
            }

            //Category
            if (MessageClass.Contact_Category)
            {
                if (string.IsNullOrEmpty(f_objContactItem.Categories))
                {
                    strCategories = "cat";
                    strDupCheck += strCategories;
                    strDupCheck = strDupCheck.Trim();
                }
                else
                {
                    strCategories = f_objContactItem.Categories.Trim();
                    strDupCheck += strCategories;
                }
            }

            //Company
            if (MessageClass.Contact_Company)
            {
                if (string.IsNullOrEmpty(f_objContactItem.CompanyName))
                {
                    strCompany = "company";
                    strDupCheck += strCompany;
                    strDupCheck = strDupCheck.Trim();
                }
                else
                {
                    strCompany = f_objContactItem.CompanyName.Trim();
                    strDupCheck += strCompany;
                }
            }

            //BirthDay
            if (MessageClass.Contact_BirthDay)
            {
                // The birthday adds its date in "yyyy-MM-dd" form.
                strBirthday = createDateTime(f_objContactItem.Birthday.Day, f_objContactItem.Birthday.Month, f_objContactItem.Birthday.Second, f_objContactItem.Birthday.Minute, f_objContactItem.Birthday.Hour, f_objContactItem.Birthday.Year);
                strDupCheck += strBirthday;
            }

            // A key that is exactly one marker word is always accepted. "birthday" is listed,
            // although no branch above produces that word.
            if (
                strDupCheck.Equals("cat") || strDupCheck.Equals("company") || strDupCheck.Equals("fullname") || strDupCheck.Equals("birthday") || strDupCheck.Equals("jobtitle") || strDupCheck.Equals("mobile") || strDupCheck.Equals("contmailingadd")
                )
            {
                return true;
            }

            String sTempDup = strDupCheck;
            strDupCheck = strDupCheck.Replace("'", "''");

            DataRow[] rows = m_DupItemsDataTable.Select("DuplicateStr='" + strDupCheck + "'");

            if (rows.Length < 1)
            {
                if (!string.IsNullOrEmpty(strDupCheck))
                {
                    DataRow dr = m_DupItemsDataTable.NewRow();
                    dr[0] = sTempDup;
                    m_DupItemsDataTable.Rows.Add(dr);
                    bIsNewItem = true;
                }
            }
            else
                bIsNewItem = false;
            return bIsNewItem;
        }

       
        public void EveNoteFound(Object p_NoteItem)
        {
            string FunctionName = "EveNoteFound";
            TORTEZA.SysMessagingItems.Folder ObjFolder = null;
            TORTEZA.SysMessagingItems.NoteItem objENoteItem = (TORTEZA.SysMessagingItems.NoteItem)p_NoteItem;
            try
            {
                string folderpath = objENoteItem.FolderPath.Trim('\\');
                folderpath = folderpath.Replace("IPMRoot\\", "").Trim();
                if (m_objBatchOSTManager.m_FolderList.ContainsKey(folderpath))
                {
                    ObjFolder = m_objBatchOSTManager.m_FolderList[folderpath];
                }
                CreateParams objCreateParams = new CreateParams();
                objCreateParams.TempStorageFolderPath = RalvoVik.Classes.MessageClass.TempPath;
                objCreateParams.objGenericMsgItem = objENoteItem;
                if (m_bIsMerge)
                {
                    string strTopOfPersonalFolders = "Top of Personal Folders";
                    string strTopOfOutlookDataFile = "Top of Outlook data file";


                    if (ObjFolder.m_folderPath.Contains(strTopOfPersonalFolders))
                    {
                        int topOfPersonalLength = strTopOfPersonalFolders.Length;
                        int index = ObjFolder.m_folderPath.IndexOf(strTopOfPersonalFolders) + topOfPersonalLength;
                        ObjFolder.m_folderPath = ObjFolder.m_folderPath.Substring(index);
                    }
                    else if (ObjFolder.m_folderPath.Contains(strTopOfOutlookDataFile))
                    {
                        int topOfOutlookLength = strTopOfOutlookDataFile.Length;
                        int index = ObjFolder.m_folderPath.IndexOf(strTopOfOutlookDataFile) + topOfOutlookLength;
                        ObjFolder.m_folderPath = ObjFolder.m_folderPath.Substring(index);
                    }
                    // The form flag together with MessageClass.Notes turns on the shared-table
                    // test; otherwise every note is written.
                    if (m_objMainForm.m_removeDuplicateFlag)
                    {
                        if (MessageClass.Notes)
                        {
                            bool blCheck = removeDuplicateNotesItemsCheck(objENoteItem);
                            if (blCheck)
                            { 
                                if (m_IWriterObj != null)
                                    m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                            }
                            else
                            {
                                m_FolderDuplicateCnt++;
                                m_FolderDuplicateCntGridV++;
                                m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                            }
                        }
                        else
                        {
                            if (m_IWriterObj != null)
                                m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                        }
                    }
                    else
                    {
                        if (m_IWriterObj != null)
                            m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                    }
                }
                else if (m_bJoin)
                {
                    // Join writes every note without any duplicate test.
                    if (m_IWriterObj != null)
                        m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + FunctionName, objException);
            }
        }

        /// <summary>
        /// Note version of the duplicate key. With neither Body nor HTMLBody the body contributes
        /// nothing, and a size of zero or less contributes nothing.
        /// </summary>
        private bool removeDuplicateNotesItemsCheck(NoteItem f_objNoteItem)
        {
            bool bIsNewItem = false;
            string strBody = "";
            string strCategories = "";
            string strCreationTime = "";
            string strSize = "";
            string strDupCheck = "";

            //Body
            if (MessageClass.Notes_Body)
            {
                if (!string.IsNullOrEmpty(f_objNoteItem.Body))
                {
                    // The plain body is hashed, or the HTML body when the plain body is null or
                    // empty, after spaces are removed.
                    strBody = createMD5Hash(f_objNoteItem.Body.Trim().Replace(" ", string.Empty));
                }
                else if (!string.IsNullOrEmpty(f_objNoteItem.HTMLBody))
                {
                    strBody = createMD5Hash(f_objNoteItem.HTMLBody.Trim().Replace(" ", string.Empty));
                }
                strDupCheck += strBody;
            }

            //Category
            if (MessageClass.Notes_Categories)
            {
                if (!string.IsNullOrEmpty(f_objNoteItem.Categories))
                {
                    strCategories = f_objNoteItem.Categories.Trim();
                    strDupCheck += strCategories;
                }
                else
                {
                    strCategories = "notescat";
                    strDupCheck += strCategories;
                    strDupCheck = strDupCheck.Trim();
                }
            }

            //CreationTime
            if (MessageClass.Notes_CreationTime)
            {
                // Creation time adds its date only.
                strCreationTime = createDateTime(f_objNoteItem.CreationTime.Day, f_objNoteItem.CreationTime.Month, f_objNoteItem.CreationTime.Second, f_objNoteItem.CreationTime.Minute, f_objNoteItem.CreationTime.Hour, f_objNoteItem.CreationTime.Year);
                strDupCheck += strCreationTime;
            }

            //Size
            if (MessageClass.Notes_Size)
            {
                if (f_objNoteItem.Size > 0)
                {
                    strSize = f_objNoteItem.Size.ToString();
                }
                strDupCheck += strSize;
            }

            // Only the bare category marker is let through here. An all-empty key falls through
            // and returns false.
            if (strDupCheck.Equals("notescat"))
            {
                return true;
            }

            String sTempDup = strDupCheck;
            strDupCheck = strDupCheck.Replace("'", "''");

            DataRow[] rows = m_DupItemsDataTable.Select("DuplicateStr='" + strDupCheck + "'");

            if (rows.Length < 1)
            {
                if (!string.IsNullOrEmpty(strDupCheck))
                {
                    DataRow dr = m_DupItemsDataTable.NewRow();
                    dr[0] = sTempDup;
                    m_DupItemsDataTable.Rows.Add(dr);
                    bIsNewItem = true;
                }
            }
            else
                bIsNewItem = false;

            return bIsNewItem;
        }

        
        public void EveJrnlFound(Object p_JrnlItem)
        {
            string FunctionName = "EveJrnlFound";
            TORTEZA.SysMessagingItems.Folder ObjFolder = null;
            TORTEZA.SysMessagingItems.JournalItem objEJournalItem = (TORTEZA.SysMessagingItems.JournalItem)p_JrnlItem;
            try
            {
                string folderpath = objEJournalItem.FolderPath.Trim('\\');
                folderpath = folderpath.Replace("IPMRoot\\", "").Trim();
                if (m_objBatchOSTManager.m_FolderList.ContainsKey(folderpath))
                {
                    ObjFolder = m_objBatchOSTManager.m_FolderList[folderpath];
                }

                CreateParams objCreateParams = new CreateParams();
                objCreateParams.TempStorageFolderPath = RalvoVik.Classes.MessageClass.TempPath;
                objCreateParams.objGenericMsgItem = objEJournalItem;
                if (m_bIsMerge)
                {
                    string strTopOfPersonalFolders = "Top of Personal Folders";
                    string strTopOfOutlookDataFile = "Top of Outlook data file";


                    if (ObjFolder.m_folderPath.Contains(strTopOfPersonalFolders))
                    {
                        int topOfPersonalLength = strTopOfPersonalFolders.Length;
                        int index = ObjFolder.m_folderPath.IndexOf(strTopOfPersonalFolders) + topOfPersonalLength;
                        ObjFolder.m_folderPath = ObjFolder.m_folderPath.Substring(index);
                    }
                    else if (ObjFolder.m_folderPath.Contains(strTopOfOutlookDataFile))
                    {
                        int topOfOutlookLength = strTopOfOutlookDataFile.Length;
                        int index = ObjFolder.m_folderPath.IndexOf(strTopOfOutlookDataFile) + topOfOutlookLength;
                        ObjFolder.m_folderPath = ObjFolder.m_folderPath.Substring(index);
                    }
                    if (m_objMainForm.m_removeDuplicateFlag)
                    {
                        // The form flag together with MessageClass.Journal turns on the journal
                        // key under merge; otherwise every journal is written.
                        if (MessageClass.Journal)
                        {
                            bool blCheck = removeDuplicateJournalsItemsCheck(objEJournalItem);
                            if (blCheck)
                            {
                                if (m_IWriterObj != null)
                                    m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                            }
                            else
                            {
                                m_FolderDuplicateCnt++;
                                m_FolderDuplicateCntGridV++;
                                m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                            }
                        }
                        else
                        {
                            if (m_IWriterObj != null)
                                m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                        }
                    }

                    else
                    {
                        if (m_IWriterObj != null)
                            m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                    }
                }
                else if (m_bJoin)
                {
                    // Join writes every journal without any duplicate test.
                    if (m_IWriterObj != null)
                        m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + FunctionName, objException);
            }
        }

        /// <summary>
        /// Journal version of the duplicate key. The EntryType switch actually reads EntryID.
        /// </summary>
        private bool removeDuplicateJournalsItemsCheck(JournalItem f_objJrnlItem)
        {
            bool bIsNewItem = false;
            string strConvStrSubject = "";
            string strConvStrStartDateTimeYMD = "";
            string strCategories = "";
            string strEntryID = "";
            string strBody = "";
            string strDupCheck = "";
            string Companies = "";


            //Subject
            if (MessageClass.Journal_Subject)
            {
                if (!string.IsNullOrEmpty(f_objJrnlItem.Subject))
                {
                    strConvStrSubject = f_objJrnlItem.Subject.Trim();
                }

                strDupCheck += strConvStrSubject;
            }

            //StartDate
            if (MessageClass.Journal_Start)
            {
                // Start adds its date only, in "yyyy-MM-dd" form.
                strConvStrStartDateTimeYMD =
                    createDateTime(f_objJrnlItem.Start.Day, f_objJrnlItem.Start.Month, f_objJrnlItem.Start.Second, f_objJrnlItem.Start.Minute, f_objJrnlItem.Start.Hour, f_objJrnlItem.Start.Year);

                strDupCheck += strConvStrStartDateTimeYMD;
            }


            //Attachemnts
            if (MessageClass.Journal_Attachment)
            {
                try
                {
                    // Attachments add their count and names; with none, the marker "jouratt" is
                    // added rather than "0".
                    if (f_objJrnlItem.Attachments != null && f_objJrnlItem.Attachments.Count > 0)
                    {
                        strDupCheck += f_objJrnlItem.Attachments.Count.ToString();
                        for (int i = 0; i < f_objJrnlItem.Attachments.Count; i++)
                        {
                            Attachment objAttachment = f_objJrnlItem.Attachments[i];
                            if (!string.IsNullOrEmpty(objAttachment.FileName))
                            {
                                strDupCheck = strDupCheck + objAttachment.FileName + "-";
                            }
                        }

                        strDupCheck = strDupCheck.TrimEnd('-');
                    }
                    else
                    {
                        strDupCheck += "jouratt";
                        strDupCheck = strDupCheck.Trim();
                    }
                }
                catch (Exception)
                {
                }
            }

            //Body
            if (MessageClass.Journal_Body)
            {
                if (!string.IsNullOrEmpty(f_objJrnlItem.Body))
                {
                    // The body is hashed the same way as for notes and tasks.
                    strBody = createMD5Hash(f_objJrnlItem.Body.Trim().Replace(" ", string.Empty));
                }
                else if (!string.IsNullOrEmpty(f_objJrnlItem.HTMLBody))
                {
                    strBody = createMD5Hash(f_objJrnlItem.HTMLBody.Trim().Replace(" ", string.Empty));
                }
                strDupCheck += strBody;
            }

            //Category
            if (MessageClass.Journal_Categories)
            {
                if (!string.IsNullOrEmpty(f_objJrnlItem.Categories))
                {
                    strCategories = f_objJrnlItem.Categories.Trim();
                    strDupCheck += strCategories;
                }
                else
                {
                    strCategories = "journalcat";
                    strDupCheck += strCategories;
                    strDupCheck = strDupCheck.Trim();
                }
            }

            //EntryType
            if (MessageClass.Journal_EntryType)
            {
                if (!string.IsNullOrEmpty(f_objJrnlItem.EntryID))
                {
                    strEntryID = f_objJrnlItem.EntryID.Trim();
                }
                strDupCheck += strEntryID;
            }

            //Companies
            if (MessageClass.Journal_Companies)
            {
                if (!string.IsNullOrEmpty(f_objJrnlItem.Companies))
                {
                    Companies = f_objJrnlItem.Companies.Trim();
                    strDupCheck += Companies;
                }
                else
                {
                    Companies = "journalcompny";
                    strDupCheck += Companies;
                    strDupCheck = strDupCheck.Trim();
                }
            }

            if (
                strDupCheck.Equals("jouratt") || strDupCheck.Equals("journalcompny") || strDupCheck.Equals("journalcat")
                )
            {
                return true;
            }

            String sTempDup = strDupCheck;
            strDupCheck = strDupCheck.Replace("'", "''");

            DataRow[] rows = m_DupItemsDataTable.Select("DuplicateStr='" + strDupCheck + "'");

            if (rows.Length < 1)
            {
                if (!string.IsNullOrEmpty(strDupCheck))
                {
                    DataRow dr = m_DupItemsDataTable.NewRow();
                    dr[0] = sTempDup;
                    m_DupItemsDataTable.Rows.Add(dr);
                    bIsNewItem = true;
                }
            }
            else
                bIsNewItem = false;

            return bIsNewItem;
        }

      
        /// <summary>
        /// Tasks are skipped entirely in contact-merge mode.
        /// </summary>
        public void EveTaskFound(Object p_TaskItem)
        {
            string FunctionName = "EveTaskFound";
            TORTEZA.SysMessagingItems.Folder ObjFolder = null;
            TORTEZA.SysMessagingItems.TaskItem objETaskItem = (TORTEZA.SysMessagingItems.TaskItem)p_TaskItem;
            try
            {
                // In contact-merge mode this whole block is skipped.
                if (!m_bMergeContacts)
                {
                    string folderpath = objETaskItem.FolderPath.Trim('\\');
                    folderpath = folderpath.Replace("IPMRoot\\", "").Trim();
                    if (m_objBatchOSTManager.m_FolderList.ContainsKey(folderpath))
                    {
                        ObjFolder = m_objBatchOSTManager.m_FolderList[folderpath];
                    }

                    CreateParams objCreateParams = new CreateParams();
                    objCreateParams.TempStorageFolderPath = RalvoVik.Classes.MessageClass.TempPath;
                    objCreateParams.objGenericMsgItem = objETaskItem;
                    if (m_bIsMerge)
                    {
                        string strTopOfPersonalFolders = "Top of Personal Folders";
                        string strTopOfOutlookDataFile = "Top of Outlook data file";


                        if (ObjFolder.m_folderPath.Contains(strTopOfPersonalFolders))
                        {
                            int topOfPersonalLength = strTopOfPersonalFolders.Length;
                            int index = ObjFolder.m_folderPath.IndexOf(strTopOfPersonalFolders) + topOfPersonalLength;
                            ObjFolder.m_folderPath = ObjFolder.m_folderPath.Substring(index);
                        }
                        else if (ObjFolder.m_folderPath.Contains(strTopOfOutlookDataFile))
                        {
                            int topOfOutlookLength = strTopOfOutlookDataFile.Length;
                            int index = ObjFolder.m_folderPath.IndexOf(strTopOfOutlookDataFile) + topOfOutlookLength;
                            ObjFolder.m_folderPath = ObjFolder.m_folderPath.Substring(index);
                        }
                        // The form flag together with MessageClass.Task turns on the task key
                        // under merge; otherwise every task is written.
                        if (m_objMainForm.m_removeDuplicateFlag)
                        {
                            if (MessageClass.Task)
                            {
                                bool blCheck = removeDuplicateTaskItemsCheck(objETaskItem);
                                if (blCheck)
                                {
                                    if (m_IWriterObj != null)
                                        m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                                }
                                else
                                {
                                    m_FolderDuplicateCnt++;
                                    m_FolderDuplicateCntGridV++;
                                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                                }
                            }
                            else
                            {
                                if (m_IWriterObj != null)
                                    m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                            }
                        }
                        else
                        {

                            if (m_IWriterObj != null)
                                m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                        }
                    }
                    else if (m_bJoin)
                    {
                        // Join writes every task without any duplicate test.
                        if (m_IWriterObj != null)
                            m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                    }
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + FunctionName, objException);
            }
        }

        /// <summary>
        /// Task version of the duplicate key. The task status enters as its enum name, and a
        /// negative status adds "stat0".
        /// </summary>
        private bool removeDuplicateTaskItemsCheck(TaskItem f_objTaskItem)
        {
            bool bIsNewItem = false;
            string strDupCheck = "";
            string strConvStrSubject = "";
            string strConvStrStartDateYMD = "";
            string strBody = "";
            string strConvStrDeadDateYMD = "";
            string strCompany = "";
            string strCategories = "";

            //Subject
            if (MessageClass.Task_Subject)
            {
                if (!string.IsNullOrEmpty(f_objTaskItem.Subject))
                {
                    strConvStrSubject = f_objTaskItem.Subject.Trim();
                }
                strDupCheck += strConvStrSubject;
            }



            //StartDate
            if (MessageClass.Task_StartDate)
            {
                // Start and due dates add their dates only, in "yyyy-MM-dd" form.
                strConvStrStartDateYMD =
                    createDateTime(f_objTaskItem.StartDate.Day, f_objTaskItem.StartDate.Month, f_objTaskItem.StartDate.Second, f_objTaskItem.StartDate.Minute, f_objTaskItem.StartDate.Hour, f_objTaskItem.StartDate.Year);


                strDupCheck += strConvStrStartDateYMD;
            }


            //Body
            if (MessageClass.Task_Body)
            {
                if (!string.IsNullOrEmpty(f_objTaskItem.Body))
                {
                    strBody = createMD5Hash(f_objTaskItem.Body.Trim().Replace(" ", string.Empty));
                }
                else if (!string.IsNullOrEmpty(f_objTaskItem.HTMLBody))
                {
                    strBody = createMD5Hash(f_objTaskItem.HTMLBody.Trim().Replace(" ", string.Empty));
                }
                strDupCheck += strBody;
            }


            //DueDate
            if (MessageClass.Task_DueDate)
            {
                strConvStrDeadDateYMD =
                    createDateTime(f_objTaskItem.DueDate.Day, f_objTaskItem.DueDate.Month, f_objTaskItem.DueDate.Second, f_objTaskItem.DueDate.Minute, f_objTaskItem.DueDate.Hour, f_objTaskItem.DueDate.Year);

                strDupCheck += strConvStrDeadDateYMD;
            }

            //Categories
            if (MessageClass.Task_Categories)
            {
                if (!string.IsNullOrEmpty(f_objTaskItem.Categories))
                {
                    strCategories = f_objTaskItem.Categories.Trim();
                    strDupCheck += strCategories;
                }
                else
                {
                    strCategories = "taskcat";
                    strDupCheck += strCategories;
                    strDupCheck = strDupCheck.Trim();
                }
            }

            //Companies
            if (MessageClass.Task_Companies)
            {
                if (!string.IsNullOrEmpty(f_objTaskItem.Companies))
                {
                    strCompany = f_objTaskItem.Companies.Trim();
                    strDupCheck += strCompany;
                }
                else
                {
                    strCompany = "taskcompany";
                    strDupCheck += strCompany;
                    strDupCheck = strDupCheck.Trim();
                }
            }
            
            //Status
            if (MessageClass.Task_status)
            {
                try
                {
                    // A non-negative value with no enum name still gets past this test, and
                    // Enum.ToString gives its number as text in that case.
                    if ((int)f_objTaskItem.Status >= 0)
                    {
                        try
                        {
                            Status objStatus = f_objTaskItem.Status;
                            String strStatus = objStatus.ToString().Trim('"');

                            strDupCheck += strStatus;
                            strDupCheck = strDupCheck.Trim();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        strDupCheck += "stat0";
                    }
                }

                catch (Exception)
                {
                }
            }
            //Attachemnts
            if (MessageClass.Task_Attachment)
            {
                try
                {
                    if (f_objTaskItem.Attachments != null && f_objTaskItem.Attachments.Count > 0)
                    {
                        strDupCheck += f_objTaskItem.Attachments.Count.ToString();
                        for (int i = 0; i < f_objTaskItem.Attachments.Count; i++)
                        {
                            Attachment attachment = f_objTaskItem.Attachments[i];
                            if (!string.IsNullOrEmpty(attachment.FileName))
                            {
                                strDupCheck = strDupCheck + attachment.FileName + "-";
                            }
                        }

                        strDupCheck = strDupCheck.TrimEnd('-');
                    }
                    else
                    {
                        // With no attachments the marker "taskatt" is added.
                        strDupCheck += "taskatt";
                        strDupCheck = strDupCheck.Trim();
                    }
                }

                catch (Exception)
                {
                }
            }

            // Keys made of only one marker word skip recording and are always written.
            if (
                strDupCheck.Equals("taskatt") || strDupCheck.Equals("taskcompany") || strDupCheck.Equals("taskcat")
                )
            {
                return true;
            }

            String sTempDup = strDupCheck;
            strDupCheck = strDupCheck.Replace("'", "''");

            DataRow[] rows = m_DupItemsDataTable.Select("DuplicateStr='" + strDupCheck + "'");

            if (rows.Length < 1)
            {
                if (!string.IsNullOrEmpty(strDupCheck))
                {
                    DataRow dr = m_DupItemsDataTable.NewRow();
                    dr[0] = sTempDup;
                    m_DupItemsDataTable.Rows.Add(dr);
                    bIsNewItem = true;
                }
            }

            else
                bIsNewItem = false;

            return bIsNewItem;
        }

     
        /// <summary>
        /// Distribution lists are checked for duplicates only in a one-page merge with Remove Duplicates.
        /// </summary>
        public void EveDistListItemFound(Object p_objDistList)
        {
            string FunctionName = "EveDistListItemFound";
            TORTEZA.SysMessagingItems.Folder ObjFolder = null;
            TORTEZA.SysMessagingItems.DistListItem objEDistList = (TORTEZA.SysMessagingItems.DistListItem)p_objDistList;

            try
            {   
                string folderpath = objEDistList.FolderPath.Trim('\\');
                folderpath = folderpath.Replace("IPMRoot\\", "").Trim();
                if (m_objBatchOSTManager.m_FolderList.ContainsKey(folderpath))
                {
                    ObjFolder = m_objBatchOSTManager.m_FolderList[folderpath];
                }

                CreateParams objCreateParams = new CreateParams();
                objCreateParams.TempStorageFolderPath = RalvoVik.Classes.MessageClass.TempPath;
                objCreateParams.objGenericMsgItem = objEDistList;
                if (m_bIsMerge)
                {
                    string strTopOfPersonalFolders = "Top of Personal Folders";
                    string strTopOfOutlookDataFile = "Top of Outlook data file";


                    if (ObjFolder.m_folderPath.Contains(strTopOfPersonalFolders))
                    {
                        int topOfPersonalLength = strTopOfPersonalFolders.Length;
                        int index = ObjFolder.m_folderPath.IndexOf(strTopOfPersonalFolders) + topOfPersonalLength;
                        ObjFolder.m_folderPath = ObjFolder.m_folderPath.Substring(index);
                    }
                    else if (ObjFolder.m_folderPath.Contains(strTopOfOutlookDataFile))
                    {
                        int topOfOutlookLength = strTopOfOutlookDataFile.Length;
                        int index = ObjFolder.m_folderPath.IndexOf(strTopOfOutlookDataFile) + topOfOutlookLength;
                        ObjFolder.m_folderPath = ObjFolder.m_folderPath.Substring(index);
                    }
                    // Only the one-page merge test applies to lists. True means the key was
                    // already stored and a report line was written, so the list is counted but not
                    // written.
                    if (m_bRemoveDuplicates && mergeDistributionItems(objEDistList, ObjFolder))
                    {
                        m_FolderDuplicateCnt++;
                        m_FolderDuplicateCntGridV++;
                        m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                    }
                    else if (m_IWriterObj != null)
                        m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                }
                else if (m_bJoin)
                {
                    if (m_IWriterObj != null)
                        m_IWriterObj.AddItem(ObjFolder, objCreateParams);
                }
            }

            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + FunctionName, objException);
            }
        }

        /// <summary>
        /// Sets m_NamingConv from the item. Mail and contacts use m_ConventionIndex; appointments,
        /// journals and tasks use m_NewConventionIndex. An item with a null subject leaves the name
        /// from the previous call in place.
        /// </summary>
        public void SelectNamingConvention(object p_objItem, string p_ItemType)
        {
            string strFunctionName = "SelectNamingConvention";
            try
            {
                string strReceivedDay, strReceivedMonth, strReceivedYear;
                // The second argument picks the branch; each call in this class passes "Mail".
                switch (p_ItemType)
                {
                    case "Mail":
                        // An exact type test, so an object of any other type, a subclass included,
                        // leaves m_NamingConv unchanged.
                        if ((p_objItem.GetType() == typeof(TORTEZA.SysMessagingItems.Mail)))
                        {

                            if ((((TORTEZA.SysMessagingItems.Mail)p_objItem).Subject != null))
                            {

                                // Day, month and year are not zero-padded, so day 5 of month 9
                                // gives "5" and "9".
                                strReceivedDay = ((TORTEZA.SysMessagingItems.Mail)p_objItem).ReceivedDateTime.Day.ToString();
                                strReceivedMonth = ((TORTEZA.SysMessagingItems.Mail)p_objItem).ReceivedDateTime.Month.ToString();
                                strReceivedYear = ((TORTEZA.SysMessagingItems.Mail)p_objItem).ReceivedDateTime.Year.ToString();


                                // Preset to the subject, so the tests for "" in the cases below
                                // check for an empty subject.
                                m_NamingConv = ((TORTEZA.SysMessagingItems.Mail)p_objItem).Subject;
                                m_SenderName = ((TORTEZA.SysMessagingItems.Mail)p_objItem).SenderName;

                                switch (m_ConventionIndex)
                                {
                                    case 0:
                                        {
                                            m_NamingConv = ((TORTEZA.SysMessagingItems.Mail)p_objItem).Subject;
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = "NO SUBJECT";
                                            }
                                            break;
                                        }
                                    case 1:
                                        {
                                            // Subject, then day, month, year; subject "Hi", day 5,
                                            // month 9 gives "Hi_5_9_" followed by the year, and an
                                            // empty subject leaves only the date parts.
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear;
                                            }
                                            else
                                            {
                                                m_NamingConv = ((TORTEZA.SysMessagingItems.Mail)p_objItem).Subject + "_" + strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear;
                                            }
                                            break;
                                        }

                                    case 2:
                                        {
                                            // Sender, subject, year, month, day; an empty subject
                                            // drops the subject, and an empty sender drops the
                                            // sender. A null sender is not "", so it reaches the
                                            // last branch and the name starts with "_", as in
                                            // "_Hi_" followed by the date parts.
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = ((TORTEZA.SysMessagingItems.Mail)p_objItem).SenderName + "_" + strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = ((TORTEZA.SysMessagingItems.Mail)p_objItem).Subject + "_" + strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                                }
                                                else
                                                {
                                                    m_NamingConv = ((TORTEZA.SysMessagingItems.Mail)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.Mail)p_objItem).Subject + "_" + strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                                }

                                            break;
                                        }

                                    case 3:
                                        {
                                            // Day, month, year, then sender and subject, with the
                                            // same fall-backs as case 2.
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.Mail)p_objItem).SenderName;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.Mail)p_objItem).Subject;
                                                }
                                                else
                                                {
                                                    m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.Mail)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.Mail)p_objItem).Subject;
                                                }
                                            break;
                                        }

                                    case 4:
                                        {
                                            // Year, month, day, sender, subject. Both inner
                                            // branches build the same text, so with an empty
                                            // sender the name holds two underscores in a row, as
                                            // in year followed by "_9_5__Hi".
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.Mail)p_objItem).SenderName;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.Mail)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.Mail)p_objItem).Subject;
                                                }
                                                else
                                                {
                                                    m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.Mail)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.Mail)p_objItem).Subject;
                                                }
                                            break;
                                        }

                                    case 5:
                                        {
                                            // Month, day, year, then subject and sender, with the
                                            // same fall-backs as case 2.
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedMonth + "_" + strReceivedDay + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.Mail)p_objItem).SenderName;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = strReceivedMonth + "_" + strReceivedDay + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.Mail)p_objItem).Subject;
                                                }
                                                else
                                                {
                                                    m_NamingConv = strReceivedMonth + "_" + strReceivedDay + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.Mail)p_objItem).Subject + "_" + ((TORTEZA.SysMessagingItems.Mail)p_objItem).SenderName;
                                                }
                                            break;
                                        }

                                    case 6:
                                        {
                                            // Year, month, day, then the subject when there is
                                            // one.
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                            }
                                            else
                                            {
                                                m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.Mail)p_objItem).Subject;
                                            }
                                            break;
                                        }
                                    case 7:
                                        {
                                            // The mail counter m_MailFileNumber restarts at 1
                                            // whenever the source folder changes, which the
                                            // export methods enforce.
                                            m_NamingConv = (m_MailFileNumber++).ToString();
                                            break;
                                        }

                                    // Any index outside 0 to 7 names the file "No Subject".
                                    default:
                                        {
                                            m_NamingConv = "No Subject";
                                            break;
                                        }
                                }
                            }
                        }
                        break;
                    case "Appointment":
                        // Appointments use ReceivedTime and m_NewConventionIndex; cases 0 to 6
                        // build the same patterns as for mail.
                        if ((p_objItem.GetType() == typeof(TORTEZA.SysMessagingItems.AppointmentItem)))
                        {

                            if ((((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).Subject != null))
                            {
                                strReceivedDay = ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).ReceivedTime.Day.ToString();
                                strReceivedMonth = ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).ReceivedTime.Month.ToString();
                                strReceivedYear = ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).ReceivedTime.Year.ToString();


                                m_NamingConv = ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).Subject;
                                m_SenderName = ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).SenderName;

                                switch (m_NewConventionIndex)
                                {
                                    case 0:
                                        {
                                            m_NamingConv = ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).Subject;
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = "NO SUBJECT";
                                            }
                                            break;
                                        }
                                    case 1:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear;
                                            }
                                            else
                                            {
                                                m_NamingConv = ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).Subject + "_" + strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear;
                                            }
                                            break;
                                        }

                                    case 2:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).SenderName + "_" + strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).Subject + "_" + strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                                }
                                                else
                                                {
                                                    m_NamingConv = ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).Subject + "_" + strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                                }

                                            break;
                                        }

                                    case 3:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).SenderName;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).Subject;
                                                }
                                                else
                                                {
                                                    m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).Subject;
                                                }
                                            break;
                                        }

                                    case 4:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).SenderName;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).Subject;
                                                }
                                                else
                                                {
                                                    m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).Subject;
                                                }
                                            break;
                                        }

                                    case 5:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedMonth + "_" + strReceivedDay + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).SenderName;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = strReceivedMonth + "_" + strReceivedDay + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).Subject;
                                                }
                                                else
                                                {
                                                    m_NamingConv = strReceivedMonth + "_" + strReceivedDay + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).Subject + "_" + ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).SenderName;
                                                }
                                            break;
                                        }

                                    case 6:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                            }
                                            else
                                            {
                                                m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.AppointmentItem)p_objItem).Subject;
                                            }
                                            break;
                                        }
                                    case 7:
                                        {
                                            // Non-mail types number by file count in
                                            // m_LastFolderPath plus one rather than by
                                            // m_MailFileNumber.
                                            m_NamingConv = GetLastCounterFromDestination(m_LastFolderPath);
                                            break;
                                        }

                                    default:
                                        {
                                            m_NamingConv = "No Subject";
                                            break;
                                        }
                                }
                            }
                        }
                        break;
                    case "Journal":
                        // Journals follow the appointment pattern, with ReceivedTime and
                        // m_NewConventionIndex.
                        if ((p_objItem.GetType() == typeof(TORTEZA.SysMessagingItems.JournalItem)))
                        {

                            if ((((TORTEZA.SysMessagingItems.JournalItem)p_objItem).Subject != null))
                            {
                                strReceivedDay = ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).ReceivedTime.Day.ToString();
                                strReceivedMonth = ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).ReceivedTime.Month.ToString();
                                strReceivedYear = ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).ReceivedTime.Year.ToString();

                                m_NamingConv = ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).Subject;
                                m_SenderName = ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).SenderName;

                                switch (m_NewConventionIndex)
                                {
                                    case 0:
                                        {
                                            m_NamingConv = ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).Subject;
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = "NO SUBJECT";
                                            }
                                            break;
                                        }
                                    case 1:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear;
                                            }
                                            else
                                            {
                                                m_NamingConv = ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).Subject + "_" + strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear;
                                            }
                                            break;
                                        }

                                    case 2:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).SenderName + "_" + strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).Subject + "_" + strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                                }
                                                else
                                                {
                                                    m_NamingConv = ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).Subject + "_" + strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                                }

                                            break;
                                        }

                                    case 3:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).SenderName;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).Subject;
                                                }
                                                else
                                                {
                                                    m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).Subject;
                                                }
                                            break;
                                        }

                                    case 4:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).SenderName;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).Subject;
                                                }
                                                else
                                                {
                                                    m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).Subject;
                                                }
                                            break;
                                        }

                                    case 5:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedMonth + "_" + strReceivedDay + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).SenderName;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = strReceivedMonth + "_" + strReceivedDay + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).Subject;
                                                }
                                                else
                                                {
                                                    m_NamingConv = strReceivedMonth + "_" + strReceivedDay + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).Subject + "_" + ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).SenderName;
                                                }
                                            break;
                                        }

                                    case 6:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                            }
                                            else
                                            {
                                                m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.JournalItem)p_objItem).Subject;
                                            }
                                            break;
                                        }
                                    case 7:
                                        {
                                            // When m_LastFolderPath is not an existing folder this
                                            // throws; the outer catch logs it, and m_NamingConv
                                            // keeps the subject set above.
                                            m_NamingConv = GetLastCounterFromDestination(m_LastFolderPath);
                                            break;
                                        }

                                    default:
                                        {
                                            m_NamingConv = "No Subject";
                                            break;
                                        }
                                }
                            }
                        }
                        break;
                    case "Task":
                        // Tasks follow the same pattern, with ReceivedTime and
                        // m_NewConventionIndex.
                        if ((p_objItem.GetType() == typeof(TORTEZA.SysMessagingItems.TaskItem)))
                        {

                            if ((((TORTEZA.SysMessagingItems.TaskItem)p_objItem).Subject != null))
                            {

                                strReceivedDay = ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).ReceivedTime.Day.ToString();
                                strReceivedMonth = ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).ReceivedTime.Month.ToString();
                                strReceivedYear = ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).ReceivedTime.Year.ToString();

                                m_NamingConv = ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).Subject;
                                m_SenderName = ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).SenderName;

                                switch (m_NewConventionIndex)
                                {
                                    case 0:
                                        {
                                            m_NamingConv = ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).Subject;
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = "NO SUBJECT";
                                            }
                                            break;
                                        }
                                    case 1:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear;
                                            }
                                            else
                                            {
                                                m_NamingConv = ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).Subject + "_" + strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear;
                                            }
                                            break;
                                        }

                                    case 2:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).SenderName + "_" + strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).Subject + "_" + strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                                }
                                                else
                                                {
                                                    m_NamingConv = ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).Subject + "_" + strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                                }

                                            break;
                                        }

                                    case 3:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).SenderName;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).Subject;
                                                }
                                                else
                                                {
                                                    m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).Subject;
                                                }
                                            break;
                                        }

                                    case 4:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).SenderName;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).Subject;
                                                }
                                                else
                                                {
                                                    m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).Subject;
                                                }
                                            break;
                                        }

                                    case 5:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedMonth + "_" + strReceivedDay + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).SenderName;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = strReceivedMonth + "_" + strReceivedDay + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).Subject;
                                                }
                                                else
                                                {
                                                    m_NamingConv = strReceivedMonth + "_" + strReceivedDay + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).Subject + "_" + ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).SenderName;
                                                }
                                            break;
                                        }

                                    case 6:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                            }
                                            else
                                            {
                                                m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.TaskItem)p_objItem).Subject;
                                            }
                                            break;
                                        }
                                    case 7:
                                        {
                                            m_NamingConv = GetLastCounterFromDestination(m_LastFolderPath);
                                            break;
                                        }

                                    default:
                                        {
                                            m_NamingConv = "No Subject";
                                            break;
                                        }
                                }
                            }
                        }
                        break;
                    case "Contact":
                        // Contacts use m_ConventionIndex, as mail does, but case 7 numbers them by
                        // file count rather than by m_MailFileNumber.
                        if ((p_objItem.GetType() == typeof(TORTEZA.SysMessagingItems.ContactItem)))
                        {

                            if ((((TORTEZA.SysMessagingItems.ContactItem)p_objItem).Subject != null))
                            {

                                strReceivedDay = ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).ReceivedTime.Day.ToString();
                                strReceivedMonth = ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).ReceivedTime.Month.ToString();
                                strReceivedYear = ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).ReceivedTime.Year.ToString();

                                m_NamingConv = ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).Subject;
                                m_SenderName = ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).SenderName;

                                switch (m_ConventionIndex)
                                {
                                    case 0:
                                        {
                                            m_NamingConv = ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).Subject;
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = "NO SUBJECT";
                                            }
                                            break;
                                        }
                                    case 1:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear;
                                            }
                                            else
                                            {
                                                m_NamingConv = ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).Subject + "_" + strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear;
                                            }
                                            break;
                                        }

                                    case 2:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).SenderName + "_" + strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).Subject + "_" + strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                                }
                                                else
                                                {
                                                    m_NamingConv = ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).Subject + "_" + strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                                }

                                            break;
                                        }

                                    case 3:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).SenderName;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).Subject;
                                                }
                                                else
                                                {
                                                    m_NamingConv = strReceivedDay + "_" + strReceivedMonth + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).Subject;
                                                }
                                            break;
                                        }

                                    case 4:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).SenderName;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).Subject;
                                                }
                                                else
                                                {
                                                    m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).SenderName + "_" + ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).Subject;
                                                }
                                            break;
                                        }

                                    case 5:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedMonth + "_" + strReceivedDay + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).SenderName;
                                            }
                                            else
                                                if (m_SenderName == "")
                                                {
                                                    m_NamingConv = strReceivedMonth + "_" + strReceivedDay + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).Subject;
                                                }
                                                else
                                                {
                                                    m_NamingConv = strReceivedMonth + "_" + strReceivedDay + "_" + strReceivedYear + "_" + ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).Subject + "_" + ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).SenderName;
                                                }
                                            break;
                                        }

                                    case 6:
                                        {
                                            if (m_NamingConv == "")
                                            {
                                                m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay;
                                            }
                                            else
                                            {
                                                m_NamingConv = strReceivedYear + "_" + strReceivedMonth + "_" + strReceivedDay + "_" + ((TORTEZA.SysMessagingItems.ContactItem)p_objItem).Subject;
                                            }
                                            break;
                                        }
                                    case 7:
                                        {
                                            m_NamingConv = GetLastCounterFromDestination(m_LastFolderPath);
                                            break;
                                        }

                                    default:
                                        {
                                            m_NamingConv = "No Subject";
                                            break;
                                        }
                                }
                            }
                        }
                        break;
                    // Any other item type string leaves m_NamingConv unchanged.
                    default:
                        break;
                }

            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + strFunctionName, objException);
            }
        }
        
        /// <summary>
        /// Replaces each character returned by Path.GetInvalidPathChars with '_'. A null argument
        /// throws inside the loop; the catch logs it and null is returned.
        /// </summary>
        public string RemoveSpecialChars(string str)
        {
            string strFunctionName = "RemoveSpecialChars";
            try
            {
                char[] arrInvalidChar = Path.GetInvalidPathChars();
                foreach (char InvalidChar in arrInvalidChar)
                {
                    str = str.Replace(InvalidChar, '_');
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + strFunctionName, objException);
            }
            return str;
        }

        /// <summary>
        /// Deletes everything below p_strTempPath depth-first: subfolders first, then the files at
        /// this level. A subfolder is removed only once it is empty.
        /// </summary>
        public void ProcessTempPath(string p_strTempPath)
        {
            string strFunctionName = "ProcessTempPath";
            try
            {
                // The folder given is kept; only what is inside it is removed.
                DirectoryInfo dirCurrent = new DirectoryInfo(p_strTempPath);

                foreach (DirectoryInfo subDir in dirCurrent.GetDirectories())
                {
                    string strPath = subDir.FullName;
                    if (Directory.Exists(strPath))
                    {
                        // The recursive call empties the subfolder first. An error inside it is
                        // logged by that call, and this loop then moves on to the next subfolder.
                        ProcessTempPath(strPath);
                    }
                    // File.Exists is false for a folder path, so subfolder files are removed by
                    // the recursive call rather than here.
                    if (File.Exists(strPath))
                    {
                        foreach (FileInfo fileToDelete in subDir.GetFiles())
                        {
                            fileToDelete.Delete();
                        }
                    }
                    // A subfolder is deleted only when nothing is left in it, so a file that could
                    // not be deleted keeps its folder in place.
                    if (Directory.GetFiles(strPath).Length == 0 && Directory.GetDirectories(strPath).Length == 0)
                    {
                        subDir.Delete();
                    }
                }
                // Files at this level are deleted last. A failure ends the loop, the catch logs
                // it, and the remaining files stay.
                foreach (FileInfo fileToDelete in dirCurrent.GetFiles())
                {
                    fileToDelete.Delete();
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + strFunctionName, objException);
            }
            return;
        }

        /// <summary>
        /// Caps the file name at 260 characters. When the folder part alone exceeds 248 characters,
        /// it moves the file into a "CDTPL" subfolder of p_DestPath. Each candidate gets a "(n)"
        /// suffix until no such file exists.
        /// </summary>
        public string ProcessLongPath(string p_Path, string p_DestPath)
        {
            int count = 1;
            string destinationFilePath = null;
            string valid_filename = null;
            string destinationFolderPath = null;

            string finalPath = null;
            string strDestinationFilePath = null;
            try
            {
                destinationFilePath = p_Path;
                strDestinationFilePath = p_DestPath;
                // The name is measured without its extension. A null p_Path makes the Length call
                // throw into the empty catch, and null is returned.
                valid_filename = Path.GetFileNameWithoutExtension(destinationFilePath);
                // Names longer than 260 characters are cut to 260 and kept in the original folder
                // with ".EML", adding "(n)" while such a file already exists.
                if (valid_filename.Length > 260)
                {
                    count = 1;
                    destinationFolderPath = Path.GetDirectoryName(destinationFilePath);
                    valid_filename = valid_filename.Substring(0, 260);
                    finalPath = destinationFolderPath + "\\" + valid_filename + ".EML";
                    while (File.Exists(finalPath))
                    {
                        finalPath = destinationFolderPath + "\\" + valid_filename + "(" + (count++).ToString() + ")" + ".EML";
                    }
                }
                // The path length minus the name length covers the folder, separator and
                // extension. For example a 300-character path with a 40-character name gives 260,
                // which is over 248, so the file moves to the CDTPL subfolder of p_DestPath.
                if (p_Path.Length - valid_filename.Length > 248)
                {
                    count = 1;
                    strDestinationFilePath = strDestinationFilePath + @"\CDTPL";
                    if (!Directory.Exists(strDestinationFilePath))
                        Directory.CreateDirectory(strDestinationFilePath);
                    finalPath = strDestinationFilePath + "\\" + valid_filename + ".EML";
                    while (File.Exists(finalPath))
                    {
                        finalPath = strDestinationFilePath + "\\" + valid_filename + "(" + (count++).ToString() + ")" + ".EML";
                    }
                }
            }
            catch (Exception)
            {
            }
            // finalPath stays null when neither rule applied or an exception was swallowed; p_Path
            // is then returned unchanged.
            if (!string.IsNullOrEmpty(finalPath))
            {
                int firstLength = finalPath.Length;
                // A result still over 248 characters is cut down by ProcessFinalPath.
                if (firstLength > 248)
                {
                    finalPath = ProcessFinalPath(finalPath, strDestinationFilePath);
                    return finalPath;
                }
                else
                    return finalPath;
            }
            else
            {
                finalPath = p_Path;
                return finalPath;
            }
        }

        /// <summary>
        /// Cuts the file name, counted with its ".EML", by the number of characters the path exceeds
        /// 248, then appends ".EML" again under p_DestPath. For example, in the same folder a
        /// 260-character path loses 8 characters of its name and ends at 252. A negative cut length
        /// throws and returns the input unchanged.
        /// </summary>
        public string ProcessFinalPath(string p_FinalPath, string p_DestPath)
        {
            string finalValueToReturn = p_FinalPath;
            try
            {
                string fileName = Path.GetFileName(finalValueToReturn);
                int cutTo = fileName.Length;
                int finalLength = finalValueToReturn.Length;
                finalLength = finalLength - 248;
                cutTo = cutTo - finalLength;
                fileName = fileName.Substring(0, cutTo);
                // The cut name is placed under p_DestPath, not under the folder of p_FinalPath.
                finalValueToReturn = p_DestPath + "\\" + fileName + ".EML";
            }
            catch (Exception)
            {

            }
            return finalValueToReturn;
        }

        /// <summary>
        /// Cleans the target path and falls back to shorter forms when it is too long. For the EML
        /// numbered convention the file goes to "&lt;m_FinalPath&gt;\BRASATRO\&lt;n&gt;.ext", where
        /// n is the current file count plus one.
        /// </summary>
        public string GetValidPath(string DestinationFolderPath, string DestinationFilePath, string ShortFolderPath)
        {
            string ValidFileExtension = string.Empty;
            string FileNameWithIndex = string.Empty;
            string FileNameWithoutExtension = string.Empty;
            string FinalFilePath = string.Empty;
            string DestinationFolderPathTemp = string.Empty;
            string DestinationFolderPathOriginal = string.Empty;
            int countForFileNameFromFileNamingConvention = 0;
            string DestinationFilePathOriginal = null;

            // Invalid characters after the drive part become '_' before the path is split up.
            DestinationFilePath = RemoveInvalidCharsFromFilePath(DestinationFilePath);
            // The extension is taken from the last dot in the whole path, for example ".EML".
            ValidFileExtension = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf("."));
            FileNameWithIndex = DestinationFilePath.Substring((DestinationFilePath.LastIndexOf('\\')) + 1);
            // Assumes the path holds both a backslash and a dot; otherwise Substring throws, and
            // this method has no catch.
            DestinationFolderPathTemp = DestinationFilePath.Substring(0, DestinationFilePath.LastIndexOf("\\"));
            // The name without extension is trimmed of spaces, then of leading and trailing dots,
            // then cleaned of invalid file-name characters such as ':'.
            FileNameWithoutExtension = FileNameWithIndex.Substring(0, FileNameWithIndex.LastIndexOf('.')).Trim();
            FileNameWithoutExtension = FileNameWithoutExtension.Trim('.');
            FileNameWithoutExtension = RemoveInvalidCharsFromFileName(FileNameWithoutExtension);
            FinalFilePath = DestinationFolderPathTemp + "\\" + FileNameWithoutExtension + ValidFileExtension;
            DestinationFilePathOriginal = FinalFilePath;

            // The steps below depend on this folder existing or being created.
            if (CheckIfFolderIsPresent(FinalFilePath))
            {
                // A path over 254 characters first has its name shortened in place by
                // GetShortFilePath.
                if (IsLongFilePath(FinalFilePath))
                {
                    FinalFilePath = GetShortFilePath(DestinationFolderPathTemp, FileNameWithoutExtension, ValidFileExtension);
                    // Still too long, for example because the folder alone passes the limit; the
                    // BRASATRO fallback under m_FinalPath is then used, provided a short-folder
                    // root was given.
                    if (IsLongFilePath(FinalFilePath))
                    {
                        if (!string.IsNullOrEmpty(ShortFolderPath))
                        {
                            if (this.m_objExportAs == "EML" && m_ConventionIndex == 7)
                            {
                                FinalFilePath = m_FinalPath + "\\BRASATRO";
                                if (!Directory.Exists(FinalFilePath))
                                    Directory.CreateDirectory(FinalFilePath);
                                int count = Directory.GetFiles(FinalFilePath).Length;
                                count = count + 1;
                                FinalFilePath = m_FinalPath + "\\BRASATRO\\" + (count).ToString() + ValidFileExtension;
                                
                            }
                            else
                                FinalFilePath = m_FinalPath + "\\BRASATRO" + FileNameWithoutExtension + ValidFileExtension;

                            // The folder parameter is reused to carry the chosen file path back to
                            // the caller.
                            DestinationFolderPath = FinalFilePath;
                        }
                    }
                    else
                    {
                        DestinationFolderPath = FinalFilePath;
                    }
                }
                else
                {
                    DestinationFolderPath = FinalFilePath;
                }
            }

            // When the path stays too long and ShortFolderPath is empty, the folder path passed in
            // is returned unchanged.
            return DestinationFolderPath;
        }

        /// <summary>
        /// Shortens the file name one character at a time until folder + "\" + name is at most 242
        /// characters, leaving room for the extension. It stops at a one-character name even if the
        /// path is still longer.
        /// </summary>
        internal string GetShortFilePath(string ShortFolderPath, string FileNameWithoutExtension, string FileExtension)
        {
            string ShortFilePath = null;
            try
            {
                ShortFilePath = ShortFolderPath.TrimEnd('\\') + "\\" + FileNameWithoutExtension;
                int length = FileNameWithoutExtension.Length;
                if (ShortFilePath.Length > 242)
                {
                    // For example a 230-character folder and a 20-character name give 251; the
                    // name loses one character per pass until it is 11 long and the path is 242.
                    while (ShortFilePath.Length > 242)
                    {
                        if (length == 1)
                        {
                            break;
                        }
                        ShortFilePath = ShortFolderPath.TrimEnd('\\') + "\\" + FileNameWithoutExtension.Substring(0, length - 1);
                        length--;
                    }
                }
                else
                {
                    // Already short enough, so the extension is added to the unchanged path.
                    return ShortFilePath + FileExtension;
                }
            }
            catch (Exception e)
            {
                m_objLogFile.Error(CLASS_NAME + "->GetShortFilePath :: " + e.Message);
                m_objLogFile.Error("Stack Strace :: " + e.StackTrace);
            }
            finally
            {
                ShortFolderPath = null;
                FileNameWithoutExtension = null;
            }
            // The extension is added after the loop, so the result can be 242 plus the extension's
            // length, for example 246 with ".EML".
            return ShortFilePath + FileExtension;
        }

        /// <summary>
        /// A path counts as long above 254 characters; null or empty never counts as long.
        /// </summary>
        private bool IsLongFilePath(string DestinationFilePath)
        {
            bool ReturnCode = false;
            try
            {
                if (!string.IsNullOrEmpty(DestinationFilePath))
                {
                    if (DestinationFilePath.Length > 254)
                    {
                        ReturnCode = true;
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.Error(CLASS_NAME + "->IsLongFilePath :: ", e);
            }
            finally
            {
                DestinationFilePath = null;
            }
            return ReturnCode;
        }

        /// <summary>
        /// Creates the parent folder when it is missing. It returns false only for empty input or a
        /// failure, and the caller then returns DestinationFolderPath unchanged.
        /// </summary>
        private bool CheckIfFolderIsPresent(string DestinationFilePath)
        {
            bool ReturnCode = false;
            try
            {
                if (!string.IsNullOrEmpty(DestinationFilePath))
                {
                    // A path with no backslash makes LastIndexOf return -1 and Substring throw;
                    // the catch logs it and false is returned.
                    string FolderPath = DestinationFilePath.Substring(0, (DestinationFilePath.LastIndexOf("\\")));
                    if (Directory.Exists(FolderPath))
                    {
                        ReturnCode = true;
                    }
                    else
                    {
                        Directory.CreateDirectory(FolderPath);
                        ReturnCode = true;
                    }
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->CheckIfFolderIsPresent", objException);
            }
            return ReturnCode;
        }

        /// <summary>
        /// Replaces each character from Path.GetInvalidFileNameChars, which include '\' and ':',
        /// with '_', so "Re: a/b" becomes "Re_ a_b". A null name is logged and returned as null.
        /// </summary>
        private string RemoveInvalidCharsFromFileName(string filename)
        {
            string valid_filename = filename;
            try
            {
                char[] invalidChars = Path.GetInvalidFileNameChars();
                foreach (char invalidChar in invalidChars)
                {
                    valid_filename = valid_filename.Replace(invalidChar, '_');
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->RemoveInvalidCharsFromFileName", objException);
            }
            return valid_filename;
        }

        /// <summary>
        /// The part before the first backslash, such as "C:", is kept as is, so the drive colon
        /// survives while colons later in the path become '_'. For example "C:\a:b\c.eml" becomes
        /// "C:\a_b\c.eml".
        /// </summary>
        private string RemoveInvalidCharsFromFilePath(string p_strFilePath)
        {
            string ValidFilePath = p_strFilePath;
            string strDriveName = null, strRemainingPath = null;
            try
            {
                // A path with no backslash throws here. The catch logs it, both parts stay null,
                // and the method returns an empty string.
                strDriveName = p_strFilePath.Substring(0, p_strFilePath.IndexOf(@"\", 0));
                strRemainingPath = p_strFilePath.Substring(p_strFilePath.IndexOf(@"\", 0));
                char[] arrInvalidChar = Path.GetInvalidPathChars();
                foreach (char invalidChar in arrInvalidChar)
                {
                    strRemainingPath = strRemainingPath.Replace(invalidChar, '_');
                }
                // These replacements run whatever GetInvalidPathChars returns, so '*', '"', '?',
                // '/', '<', '>' and ':' become '_' everywhere after the drive part.
                strRemainingPath = strRemainingPath.Replace("*", "_");
                strRemainingPath = strRemainingPath.Replace("\"", "_");
                strRemainingPath = strRemainingPath.Replace("?", "_");
                strRemainingPath = strRemainingPath.Replace("/", "_");
                strRemainingPath = strRemainingPath.Replace(">", "_");
                strRemainingPath = strRemainingPath.Replace("<", "_");
                strRemainingPath = strRemainingPath.Replace(":", "_");
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->RemoveInvalidCharsFromFilePath", objException);
            }

            return strDriveName + strRemainingPath;
        }

        /// <summary>
        /// Reads the encrypted writer list in the XML folder and returns the factory class and DLL
        /// for p_WriterName, compared case-insensitively. When nothing matches, both outputs stay
        /// empty.
        /// </summary>
        private void GetClassNameFromWriterXMLFile(string p_WriterName, out string p_FactoryClassName, out string p_DllName, string p_Version)
        {
            p_FactoryClassName = string.Empty;
            p_DllName = string.Empty;
            FileProtection objFileProtection = null;
            XmlDocument objXmlDocument = null;
            XmlNodeList objXmlNodeList = null;

            try
            {
                // The list is read from an "XML" folder beside the running assembly, using the
                // file name in MessageClass.WriterXmlFilePath.
                string strWriterXMLFilePath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\XML\\" + RalvoVik.Classes.MessageClass.WriterXmlFilePath;
                if (File.Exists(strWriterXMLFilePath))
                {
                    objFileProtection = new FileProtection();
                    // The file is stored encrypted and decrypted into a string in memory; an empty
                    // result leaves both outputs empty.
                    string xmlStr = objFileProtection.DecryptXMLFile(strWriterXMLFilePath);
                    if (!string.IsNullOrEmpty(xmlStr))
                    {
                        objXmlDocument = new XmlDocument();
                        // With no resolver, external entities and DTD references in the decrypted
                        // XML are not fetched.
                        objXmlDocument.XmlResolver = null;
                        objXmlDocument.LoadXml(xmlStr);

                        // Elements are found by the tag name in MessageClass.WriterXMLTagName.
                        objXmlNodeList = objXmlDocument.GetElementsByTagName(RalvoVik.Classes.MessageClass.WriterXMLTagName);

                        foreach (XmlNode dllNode in objXmlNodeList)
                        {
                            // Nodes missing the name, DLL or class-name attribute are skipped.
                            if (dllNode != null &&
                                dllNode.Name.ToLower() == RalvoVik.Classes.MessageClass.WriterXMLTagName.ToLower() &&
                                dllNode.Attributes[RalvoVik.Classes.RdrWriXMlAttributes.Name] != null &&
                                dllNode.Attributes[RalvoVik.Classes.RdrWriXMlAttributes.Dll] != null &&
                                dllNode.Attributes[RalvoVik.Classes.RdrWriXMlAttributes.ClassName] != null)
                            {


                                if (string.Empty == p_Version)
                                {
                                    // The first matching entry wins, because the loop breaks on a
                                    // match.
                                    if (dllNode.Attributes[RalvoVik.Classes.RdrWriXMlAttributes.Name].Value.ToLower() == p_WriterName.ToLower())
                                    {
                                        p_FactoryClassName = dllNode.Attributes[RalvoVik.Classes.RdrWriXMlAttributes.ClassName].Value;
                                        p_DllName = dllNode.Attributes[RalvoVik.Classes.RdrWriXMlAttributes.Dll].Value;
                                        break;
                                    }
                                }
                                else
                                {
                                    // The version attribute is read with no null check; a
                                    // name-matching node without it throws, and the catch logs it
                                    // with both outputs still empty.
                                    if (dllNode.Attributes[RalvoVik.Classes.RdrWriXMlAttributes.Name].Value.ToLower() == p_WriterName.ToLower() &&
                                        dllNode.Attributes[RalvoVik.Classes.RdrWriXMlAttributes.Version].Value.ToLower() == p_Version.ToLower())
                                    {
                                        p_FactoryClassName = dllNode.Attributes[RalvoVik.Classes.RdrWriXMlAttributes.ClassName].Value;
                                        p_DllName = dllNode.Attributes[RalvoVik.Classes.RdrWriXMlAttributes.Dll].Value;
                                        // With a version given, the DLL output is replaced by the
                                        // XML file path.
                                        p_DllName = strWriterXMLFilePath;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + "->GetClassNameFromWriterXMLFile: ", objException);
            }

        }

        /// <summary>
        /// Reads mode and options from the form, then picks a free destination PST path under
        /// MainForm.m_strfoldrPath. The base name is the user's name or the "OutputFileName"
        /// setting, with invalid file-name characters replaced by '_'.
        /// </summary>
        public  void mergePst()
        {
            try
            {
                // Join clears the merge flag; a checked merge button below then sets merge again.
                if (m_objMainForm.radioButtonJoin.Checked)
                {
                    m_bIsMerge = false;
                    m_bJoin = true;
                }
                // If both join and merge radio buttons read as checked, both flags end up true.
                if (m_objMainForm.radioButtonMerge.Checked)
                {
                    m_bIsMerge = true;
                }

                // Contact merge sets both the merge and contact-merge flags, which makes the
                // folder handlers and EveTaskFound skip their work.
                if (m_objMainForm.radioButtonMergecontact.Checked)
                {
                    m_bIsMerge = m_bMergeContacts = true;
                }

                // The Remove Duplicates and exclude-deleted flags are only ever switched on here,
                // so a flag set by an earlier call stays set on this instance.
                if (m_objMainForm.chkBox_RemoveDuplicates.Checked)
                {
                    m_bRemoveDuplicates = true;
                }

                if (m_objMainForm.m_ExcludeDeletedItems)
                {
                    m_bExcludeDeletedItems = true;
                }
                try
                {
                    if (m_objMainForm.m_strnwPSTUsername != null)
                    {
                        // A user-supplied name is used in preference to the config setting.
                        m_strDestPstName = m_objMainForm.m_strnwPSTUsername;
                    }
                    else
                    {
                    // With no "OutputFileName" setting this is null. Regex.Replace then throws,
                    // the inner catch logs it, and the path built below ends in "\.pst".
                    m_strDestPstName = ConfigurationSettings.AppSettings["OutputFileName"];
                    }
                    char[] invalidFileNameChars = System.IO.Path.GetInvalidFileNameChars();
                    // Regex.Escape escapes characters that have a meaning in patterns, so each
                    // invalid character matches literally inside the character class.
                    string invalidchars = Regex.Escape(new String(invalidFileNameChars));
                    m_strDestPstName = Regex.Replace(m_strDestPstName, "[" + invalidchars + "]", "_");
                }
                catch (Exception es)
                {
                    m_objLogFile.Error(" WriterManager - mergePst() : " + es.Message);
                    m_objLogFile.Error("Stacktrace : " + es.StackTrace);
                }

                // MainForm.m_strfoldrPath is a static field, so the destination folder comes from
                // the form's shared setting.
                m_strDestPstPath = MainForm.m_strfoldrPath + "\\" + m_strDestPstName + ".pst";

                // path length validation
                if (m_strDestPstPath.Length > 250)
                {
                    // For example a 100-character folder and a 200-character name give 305; the
                    // name is cut to 240 - 100 = 140, so the path becomes 245. A folder longer
                    // than 240 characters gives a negative length, Substring throws, and the outer
                    // catch skips the rest.
                    m_strDestPstName = m_strDestPstName.Substring(0, 240 - MainForm.m_strfoldrPath.Length);
                    m_strDestPstPath = MainForm.m_strfoldrPath + "\\" + m_strDestPstName + ".pst";
                }

                // From here on m_strDestPstName includes the ".pst" extension.
                m_strDestPstName = m_strDestPstName + ".pst";
                m_strDestPstName.Trim();

                try
                {
                    // if the pst name already exists, add a serial no, e.g. test.pst, test(1).pst
                    if (File.Exists(m_strDestPstPath))
                    {
                        string str = m_strDestPstPath;
                        string filename = string.Empty;
                        int i = 1;
                        // Tries "name(1).pst", "name(2).pst", … until the name is unused.
                        while (File.Exists(str))
                        {
                            // Each try starts again from the original path, so with "out.pst" and
                            // "out(1).pst" present the loop settles on "out(2).pst".
                            filename = Path.GetFileNameWithoutExtension(m_strDestPstPath);
                            filename = filename + "(" + (i++).ToString() + ")" + ".pst";
                            str = Path.GetDirectoryName(m_strDestPstPath);
                            str = str + Path.DirectorySeparatorChar + filename;
                        }
                        m_strDestPstPath = str;
                        // The stored name keeps its extension, for example "out(2).pst".
                        m_strDestPstName = filename;
                    }
                }
                catch (Exception)
                {
                }
            }
            catch (Exception e3)
            {
                m_objLogFile.Error(" WriterManager - mergePst() : " + e3.Message);
                m_objLogFile.Error("Stacktrace : " + e3.StackTrace);
            }
        }

        /// <summary>
        /// Opens or creates the PST at the path through a new Redemption session, displayed under
        /// m_strDestPstName.
        /// </summary>
        public  bool createNewMergePst(string p_strDestPstPath)
        {
            bool blcreatePst = false;
            try
            {
                p_strDestPstPath.Trim();
                // A new session is made on every call and replaces the one held in the field.
                m_objDestRDOSession = new RDOSession();
                // Any exception while creating the session or opening the store is logged and
                // leaves the result false.
                m_objDestinationStore = m_objDestRDOSession.LogonPstStore(p_strDestPstPath, 2, m_strDestPstName, null, null);

                blcreatePst = true;
            }
            catch (Exception e)
            {
                m_objLogFile.Error(" RedemptionClass - createNewMergePst() : " + e.Message);
                m_objLogFile.Error("Stacktrace : " + e.StackTrace);
            }
            return blcreatePst;
        }

        /// <summary>
        /// Builds a key from subject, To, CC and sender, but the key is not stored or returned.
        /// </summary>
        public void CheckDuplicateItems(TORTEZA.SysMessagingItems.Mail f_objMail)
        {

            try
            {
                String strDupCheck = "";
                string strSubject = "";
                bool blchecksubj = true;

                //Subject
                if (MessageClass.Subject)
                {
                    // Fields are joined with leading commas. An empty subject or sender still adds
                    // an empty slot, while an empty To or CC adds nothing.
                    if (string.IsNullOrEmpty(f_objMail.Subject))
                    {
                        strSubject = "";
                        blchecksubj = false;
                    }
                    else
                    {
                        strSubject = f_objMail.Subject;
                        strSubject = strSubject.Trim();
                        strSubject = strSubject.Replace("'", "''");
                    }
                    strDupCheck = strDupCheck + "," + strSubject;
                }


                //To_Property
                if (MessageClass.To_Property)
                {
                    if (!string.IsNullOrEmpty(f_objMail.To))
                    {
                        // Spaces are removed before sorting, so "b@x; a@x" and "a@x;b@x" give the
                        // same text.
                        strDupCheck = strDupCheck + "," + GetEmailIDsSorted(f_objMail.To.Replace(" ", string.Empty));
                    }
                    else blchecksubj = false;
                }


                //CC_Property
                if (MessageClass.CC_Property)
                {
                    if (!string.IsNullOrEmpty(f_objMail.CC))
                    {
                        strDupCheck = strDupCheck + "," + GetEmailIDsSorted(f_objMail.CC.Replace(" ", string.Empty));
                    }
                    else blchecksubj = false;
                }


                //From_Property
                if (MessageClass.From_Property)
                {
                    string strSenderEmail = "";
                    if (string.IsNullOrEmpty(f_objMail.SenderEmailAddress))
                    {
                        strSenderEmail = "";
                        blchecksubj = false;
                    }
                    else
                    {
                        strSenderEmail = GetEmailIDsSorted(f_objMail.SenderEmailAddress);
                        strSenderEmail = strSenderEmail.Replace("'", "''");
                    }
                    strDupCheck = strDupCheck + "," + strSenderEmail;
                }

            }

            catch (Exception) { }
        }

        /// <summary>
        /// Sorts semicolon-separated addresses so that recipient order does not affect a duplicate
        /// key. For example "b@x;a@x" becomes "a@x;b@x". Input without a semicolon, including null
        /// or empty input, is returned unchanged.
        /// </summary>
        private string GetEmailIDsSorted(string p_EmailIds)
        {
            String TempEmailIds = "";
            String[] emailIDs = null;
            try
            {
                if (!string.IsNullOrEmpty(p_EmailIds) && p_EmailIds.Contains(";"))
                {
                    // Empty pieces are dropped, so "b@x;;a@x;" gives "a@x;b@x".
                    emailIDs = p_EmailIds.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    // Array.Sort uses the default string comparer, which follows the current
                    // culture's ordering.
                    Array.Sort(emailIDs);
                    foreach (string emailid in emailIDs)
                    {
                        TempEmailIds += emailid + ";";
                    }
                    TempEmailIds = TempEmailIds.TrimEnd(new char[] { ';' });
                }
                else
                {
                    return p_EmailIds;
                }
            }
            catch (Exception) { }
            // If an exception occurs, the partly built list is returned.
            return TempEmailIds;
        }

        internal bool mergeMailItems(TORTEZA.SysMessagingItems.Folder p_ObjFolder, TORTEZA.SysMessagingItems.Mail objEmailItem)
        {
            String strDupCheck = "";
            string strFolderPath = null;
            string strSubject = "";
            bool bStoreKey = true;
            bool bDuplicateFound = false;
            // Returns true only when the item's key is already in the table; the caller treats
            // true as a duplicate.
            try
            {
                // A null folder throws here. The outer catch logs it and returns false, so the
                // caller treats the mail as new and writes it if its sender is allowed.
                strFolderPath = p_ObjFolder.m_folderPath;

                if (string.IsNullOrEmpty(strFolderPath))
                {
                    strFolderPath = p_ObjFolder.m_folderPath;
                }

                //Folder path
                strDupCheck= strDupCheck+ p_ObjFolder.m_folderPath;

                //Body
                string convstr;
                // Every key starts with the folder path, so a mail can only match one stored under
                // the same folder path; under merge, the cut paths let "\Inbox" from two sources
                // match.
                if (MessageClass.Body_Property)
                {
                    // BodyFormat 1 hashes Body, 2 hashes HTMLBody and 3 hashes RTFBody. Any other
                    // value hashes each of the three that is present, separated by commas.
                    switch (objEmailItem.BodyFormat)
                    {
                        case 1:
                            {
                                if (!string.IsNullOrEmpty(objEmailItem.Body))
                                {
                                    convstr = objEmailItem.Body.Trim();
                                    // The first body hash follows the folder path with no comma
                                    // between them.
                                    strDupCheck = strDupCheck + createMD5Hash(convstr.Replace(" ", string.Empty));
                                }
                            break;
                            }

                        case 2:
                            {
                                if (!string.IsNullOrEmpty(objEmailItem.HTMLBody))
                                {
                                    convstr = objEmailItem.HTMLBody.Trim();
                                    strDupCheck = strDupCheck + createMD5Hash(convstr.Replace(" ", string.Empty));
                                }
                                break;
                            }

                        case 3:
                            {
                                if (!string.IsNullOrEmpty(objEmailItem.RTFBody))
                                {
                                    convstr = objEmailItem.RTFBody.Trim();
                                    strDupCheck = strDupCheck + createMD5Hash(convstr.Replace(" ", string.Empty));
                                }
                                break;
                            }

                        default:
                            {
                                if (!string.IsNullOrEmpty(objEmailItem.Body))
                                {
                                    convstr = objEmailItem.Body.Trim();
                                    strDupCheck = strDupCheck + createMD5Hash(convstr.Replace(" ", string.Empty));
                                }
                                if (!string.IsNullOrEmpty(objEmailItem.HTMLBody))
                                {
                                    convstr = objEmailItem.HTMLBody.Trim();
                                    strDupCheck = strDupCheck + "," + createMD5Hash(convstr.Replace(" ", string.Empty));
                                }
                                if (!string.IsNullOrEmpty(objEmailItem.RTFBody))
                                {
                                    convstr = objEmailItem.RTFBody.Trim();
                                    strDupCheck = strDupCheck + "," + createMD5Hash(convstr.Replace(" ", string.Empty));
                                }
                                break;
                            }
                    }
                }

                //TransportMessageHeader
                if (MessageClass.Transport_Message_Property)
                {
                    string convstr1 = string.Empty;
                    try
                    {
                        // Reading the transport header may throw; that is swallowed and the header
                        // is left out of the key.
                        convstr1 = objEmailItem.TransportMessageHeader;
                        if (!string.IsNullOrEmpty(convstr1))
                            strDupCheck = strDupCheck + "," + createMD5Hash(convstr1.Replace(" ", string.Empty));
                    }
                    catch (Exception)
                    {

                    }
                }

                //To
                if (MessageClass.To_Property)
                {
                     if (!string.IsNullOrEmpty(objEmailItem.To))
                    {
                        // Recipients are sorted after spaces are removed, so the order they are
                        // listed in does not change the key.
                        strDupCheck = strDupCheck + "," + GetEmailIDsSorted(objEmailItem.To.Replace(" ", string.Empty));
                    }
                }

                //CC
                if (MessageClass.CC_Property)
                {
                    if (!string.IsNullOrEmpty(objEmailItem.CC))
                    {
                        strDupCheck = strDupCheck + "," + GetEmailIDsSorted(objEmailItem.CC.Replace(" ", string.Empty));
                    }
                }

                //BCC
                if (MessageClass.BCC_Property)
                {
                    if (!string.IsNullOrEmpty(objEmailItem.BCC))
                    {
                        strDupCheck = strDupCheck + "," + GetEmailIDsSorted(objEmailItem.BCC.Replace(" ", string.Empty));
                    }
                }

                //Subject
                if (MessageClass.Subject)
                {
                    if (!string.IsNullOrEmpty(objEmailItem.Subject))
                    {
                        strSubject = objEmailItem.Subject;
                        strSubject = strSubject.Trim();
                        // Quotes are doubled here and again before Select, and the filter parser
                        // undoes one doubling. So "it's" is stored as "it''s" and is later looked
                        // up as that same text.
                        strSubject = strSubject.Replace("'", "''");
                    }
                    strDupCheck = strDupCheck + "," + strSubject;
                }

                //From
                string strSenderEmail = "";
                if (MessageClass.From_Property)
                {
                    if (!string.IsNullOrEmpty(objEmailItem.SenderEmailAddress))
                    {
                        strSenderEmail = GetEmailIDsSorted(objEmailItem.SenderEmailAddress);
                        strSenderEmail = strSenderEmail.Replace("'","''");
                    }
                    strDupCheck = strDupCheck + "," + strSenderEmail;
                }

                //InternetMessageId
                if (MessageClass.Message_ID)
                {
                    string strInetMessageId = string.Empty;
                    if (!string.IsNullOrEmpty(objEmailItem.InternetMessageID))
                    {
                        // The message ID goes through the address sorter; without a semicolon it
                        // comes back unchanged.
                        strInetMessageId = GetEmailIDsSorted(objEmailItem.InternetMessageID);
                        strInetMessageId = strInetMessageId.Replace("'","''");
                    }
                    strDupCheck = strDupCheck + "," + strInetMessageId;
                }

                //Attachments
                string strAttachments = "";
                if (MessageClass.Attachment)
                {
                    if (objEmailItem.Attachments != null)
                    {
                        // Attachment display names are joined by "-", then the count and the names
                        // are added, so attachments "a" and "b" add ",2,a-b".
                        foreach (Attachment objAttachment in objEmailItem.Attachments)
                        {
                            strAttachments = strAttachments + objAttachment.DisplayName + "-";
                        }
                        strAttachments = strAttachments.TrimEnd('-');

                        // No attachments, or only empty display names, add nothing to the key.
                        if (!string.IsNullOrEmpty(strAttachments))
                            strDupCheck = strDupCheck + "," + objEmailItem.Attachments.Count.ToString() + "," + strAttachments.Trim();
                    }
                }

                // If no enabled property added anything, the key is just the folder path. A hash
                // of the Internet message ID is then appended. With no message ID the item is not
                // stored, so every such item counts as new.
                if (strDupCheck == p_ObjFolder.m_folderPath)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(objEmailItem.InternetMessageID))
                            strDupCheck = strDupCheck + "," + createMD5Hash(objEmailItem.InternetMessageID.Replace(" ", string.Empty));
                        else
                            bStoreKey = false;
                    }
                    catch (Exception)
                    {

                    }
                }

                string sTempDup = strDupCheck;

                strDupCheck = strDupCheck.Replace("'", "''");
                // Lower-casing happens after the undoubled copy is saved, so the stored row keeps
                // its case while the lookup uses lower case.
                strDupCheck = strDupCheck.ToLower();

                DataRow[] rows = m_DupItemsDataTable.Select("DuplicateStr='" + strDupCheck + "'");

                if (rows.Length < 1)
                {
                    // The quote-doubled, lower-cased key is compared with the raw folder path
                    // here.
                    if (!string.IsNullOrEmpty(strDupCheck) && strDupCheck != p_ObjFolder.m_folderPath)
                    {
                        // A key made only of the folder path, with no message ID, has bStoreKey
                        // false and is not added, so it can never match a later mail.
                        DataRow dr = m_DupItemsDataTable.NewRow();
                        dr[0] = sTempDup;
                        if (bStoreKey)
                            m_DupItemsDataTable.Rows.Add(dr);
                    }
                }
                else
                {
                    try
                    {
                        bDuplicateFound = true;
                        // Commas are replaced in every field written below, because each line of
                        // the report is split on commas. For example "a,b" becomes "a_b".
                        if (m_objBatchOSTManager.m_SrcPath != null)
                        {
                            if (m_objBatchOSTManager.m_SrcPath.Contains(","))
                            {
                                // This changes m_SrcPath on the batch coordinator itself, so later
                                // readers of that field also see '_' in place of commas.
                                m_objBatchOSTManager.m_SrcPath = m_objBatchOSTManager.m_SrcPath.Replace(',', '_');
                            }
                        }
                        if (strFolderPath != null)
                        {
                            if (strFolderPath.Contains(","))
                            {
                                strFolderPath = strFolderPath.Replace(',', '_');
                            }
                        }
                        if (objEmailItem.Subject != null)
                        {
                            if (objEmailItem.Subject.Contains(","))
                            {
                                // The mail's own Subject and sender address are changed in place
                                // as well.
                                objEmailItem.Subject = objEmailItem.Subject.Replace(',', '_');
                            }
                        }
                        if (objEmailItem.SenderEmailAddress != null)
                        {
                            if (objEmailItem.SenderEmailAddress.Contains(","))
                            {
                                objEmailItem.SenderEmailAddress = objEmailItem.SenderEmailAddress.Replace(',', '_');
                            }
                        }
                        // Line columns: source path, folder path, subject, sender address.
                        MainForm.m_strmwrFile.WriteLine(m_objBatchOSTManager.m_SrcPath + "," + strFolderPath + "," + objEmailItem.Subject + "," + objEmailItem.SenderEmailAddress);
                        // Flushed after each line, so the file holds every duplicate found so far
                        // even if the run stops.
                        MainForm.m_strmwrFile.Flush();
                    }
                    catch (Exception e)
                    {
                        m_objLogFile.Error("CSV Entering" + e.Message);
                        m_objLogFile.Error(" RedemptionLibrary class -> mergeMailItems() : " + e.Message);
                        m_objLogFile.Error("StackTrace:" + e.StackTrace);
                    }
                }
                
            }
            catch (Exception e)
            {
                m_objLogFile.Error(" RedemptionLibrary class -> mergeMailItems() : " + e.Message);
                m_objLogFile.Error("StackTrace:" + e.StackTrace);

                // Disk-full conditions are recognised only from the MAPI or storage error name
                // inside the exception message.
                if (e.Message.Contains("STG_E_MEDIUMFULL") || e.Message.Contains("MAPI_E_NOT_ENOUGH_DISK"))
                {
                    if (SysUtil.ShowAlert(RalvoVik.Classes.MessageClass.strAppName, "Please free up drive space and click YES to continue or NO to cancel.", Choice.YesNo, IconType.Warning) == DialogResult.No)
                    {
                    }
                }
            }
            return bDuplicateFound;
        }

        /// <summary>
        /// Produces 32 upper-case hex characters from the lower-cased ASCII bytes of the input.
        /// Case differences never change the hash, and non-ASCII characters become '?' before
        /// hashing.
        /// </summary>
        private string createMD5Hash(string input)
        {
            // Use input string to calculate MD5 hash
            using (MD5 md5Hash = MD5.Create())
            {
                byte[] bytesconv = Encoding.ASCII.GetBytes(input.ToLower());
                byte[] hash = md5Hash.ComputeHash(bytesconv);

                // Create a new Stringbuilder to collect the bytes
                StringBuilder sBuilder = new StringBuilder();

                // Loop through each byte of the hashed data 
                // and format each one as a hexadecimal string.
                for (int i = 0; i < hash.Length; i++)
                {
                    sBuilder.Append(hash[i].ToString("X2"));
                }

                // Return the hexadecimal string.
                return sBuilder.ToString();
            }
        }

        /// <summary>
        /// Runs only when SetMaxPSTFileSize is false. It converts the "MaxPstSize" setting from GB
        /// to bytes; for example 50 gives 53,687,091,200. It also adds the DuplicateStr column that
        /// every duplicate lookup needs, before the setting is read. A second run throws on the
        /// duplicate column, which is logged.
        /// </summary>
        public void CheckOutlookVersion()
        {
            try
            {
                long iMaxPstSizeGB = 0;
                // Read before the guard, although only the guarded block uses it.
                string strMaxPstSize = System.Configuration.ConfigurationManager.AppSettings["MaxPstSize"];
                if (RalvoVik.Classes.MessageClass.SetMaxPSTFileSize == false)
                {
                    //Enabling Duplicate feature for both Merge and Join case.
                    m_DupItemsDataTable.Columns.Add("DuplicateStr", typeof(string));
                    // Convert.ToInt16 throws for values above 32767 (the catch logs it); a missing
                    // setting gives 0.
                    iMaxPstSizeGB = Convert.ToInt16(strMaxPstSize);
                    RalvoVik.Classes.MessageClass.Max_sizeSupportedByOutlook = iMaxPstSizeGB;
                    // iMaxPstSizeGB is a long, so the byte count is computed in 64 bits and does
                    // not overflow for any Int16 value.
                    RalvoVik.Classes.MessageClass.MaxPSTSize = iMaxPstSizeGB * 1024 * 1024 * 1024;

                    Configuration objConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    // With no "MaxPstSize" entry in the config this throws after MaxPSTSize has
                    // already been set to 0, and the catch logs it. Otherwise the parsed number is
                    // written back, so " 50" is saved as "50".
                    objConfig.AppSettings.Settings["MaxPstSize"].Value = iMaxPstSizeGB.ToString();
                    objConfig.Save();
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->CheckOutlookVersion", objException);
            }
        }

        /// <summary>
        /// Maps the detected Outlook version to a default PST size in GB. For an unknown version
        /// (1000), and on failure, it returns 500.
        /// </summary>
        public int GetMaxPstSize()
        {
            int defaultSize = 500;

            try
            {
                // GetOutlookVersion returns 1000 when it cannot map the installed version.
                int iOutlookVersion = GetOutlookVersion();
                // Years not listed keep the default of 500.
                switch (iOutlookVersion)
                {
                    case 2000:
                        defaultSize = 2;
                        break;
                    case 2002:
                        defaultSize = 2;
                        break;
                    case 2003:
                        defaultSize = 19;
                        break;
                    case 2007:
                        defaultSize = 19;
                        break;
                    case 2010:
                        defaultSize = 45;
                        break;
                    case 2013:
                        defaultSize = 45;
                        break;
                    case 2016:
                        defaultSize = 45;
                        break;
                    case 2019:
                        defaultSize = 50;
                        break;
                    case 1000:
                        defaultSize = 500;
                        break;
                }
                // The detected version is stored in MessageClass even though only the size is
                // returned.
                RalvoVik.Classes.MessageClass.OutlookVersion = iOutlookVersion;
                // The chosen size is written at the logger's Error level.
                m_objLogFile.Error(" Model.WriterManager ->GetMaxPstSize=====Max Size = " + defaultSize);
            }

            catch (Exception e)
            {
                m_objLogFile.Error(" RedemptionClass -GetMaxPstSize", e);
            }
            finally
            {

            }

            return defaultSize;

        }

        /// <summary>
        /// Reads the CurVer value, for example "Outlook.Application.16", and maps its last number
        /// to a release year: 16 gives 2016. A missing key or an unknown number gives 1000.
        /// </summary>
        internal int GetOutlookVersion()
        {
            RegistryKey outlookRegestry = null;

            try
            {
                // Opened read-only under HKEY_CLASSES_ROOT; a missing key gives null, and the
                // method falls through to 1000.
                outlookRegestry = Registry.ClassesRoot.OpenSubKey(@"Outlook.Application\CurVer", false);
                if (outlookRegestry != null)
                {
                    // When the key exists but has no default value, "Outlook.Application.9" is
                    // used, which maps to 2000.
                    string tempVersion = outlookRegestry.GetValue("", "Outlook.Application.9").ToString();
                    outlookRegestry.Close();

                    // A value with no dot skips the mapping and ends at 1000.
                    int iLastPoint = tempVersion.LastIndexOf(".");

                    if (iLastPoint >= 0)
                    {
                        // Keeps only the text after the last dot, for example "16".
                        tempVersion = tempVersion.Remove(0, iLastPoint + 1);

                        if (tempVersion.Equals("9"))
                        {
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + tempVersion);
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: 2000");
                            return 2000;
                        }
                        else if (tempVersion.Equals("10"))
                        {
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + tempVersion);
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: 2002");
                            return 2002;
                        }
                        else if (tempVersion.Equals("11"))
                        {
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + tempVersion);
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: 2003");
                            return 2003;
                        }
                        else if (tempVersion.Equals("12"))
                        {
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + tempVersion);
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: 2007");
                            return 2007;
                        }
                        else if (tempVersion.Equals("14"))
                        {
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + tempVersion);
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: 2010");
                            return 2010;
                        }
                        else if (tempVersion.Equals("15"))
                        {
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + tempVersion);
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: 2013");
                            return 2013;
                        }
                        else if (tempVersion.Equals("16"))
                        {
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + tempVersion);
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: 2016");
                            return 2016;
                        }
                        else if (tempVersion.Equals("19"))
                        {
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + tempVersion);
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: 2019");
                            return 2019;
                        }
                        else
                        {
                            // Numbers with no mapping, such as "13", are logged and end at 1000.
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version :: " + tempVersion);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (outlookRegestry != null)
                    outlookRegestry.Close();
                m_objLogFile.Error(" RedemptionClass -GetOutlookVersion", e);
            }
            finally
            {

            }

            return 1000;

        }

        /// <summary>
        /// Contact duplicate test for merge. The key is folder path plus the enabled name, address,
        /// file-as, company and IM fields. It returns true for a duplicate and writes a report line
        /// for it.
        /// </summary>
        internal bool mergeContactItems(TORTEZA.SysMessagingItems.ContactItem ObjContact, TORTEZA.SysMessagingItems.Folder ObjFolder)
        {
            string strFirstName = null;
            string strLastName = null;
            String strDupCheck = "";
            string istr = null;
            string strFolderPath = null;
            string fstr1 = null;
            string fstr2 = null;
            string fstr3 = null;
            string fstr4 = null;
            string fstr5 = null;

            bool bStoreKey = true;
            bool bDuplicateFound = false;

            try
            {
                // Trailing backslashes are removed, so "\Contacts\" and "\Contacts" start the key
                // the same way.
                strFolderPath = ObjFolder.m_folderPath.TrimEnd('\\');
                strDupCheck = strDupCheck + strFolderPath;

                //First_Name
                if (MessageClass.FirstName)
                {
                    if (!string.IsNullOrEmpty(ObjContact.FirstName))
                    {
                        strFirstName = ObjContact.FirstName;
                        // Quotes are doubled in each field and again before Select; as with mail,
                        // the filter parser undoes one doubling.
                        strDupCheck = strDupCheck + "," + strFirstName.Replace("'", "''");
                    }
                }


                //Last_Name
                if (MessageClass.LastName)
                {
                    if (!string.IsNullOrEmpty(ObjContact.LastName))
                    {
                        strLastName = ObjContact.LastName;
                        strDupCheck = strDupCheck + "," + strLastName.Replace("'", "''");
                    }
                }

                //Email_ID
                if (MessageClass.EmailID)
                {
                    if (!string.IsNullOrEmpty(ObjContact.Email1Address))
                    {

                        // Addresses pass through the sorter, so semicolon-separated lists in any
                        // order give the same text.
                        istr = GetEmailIDsSorted(ObjContact.Email1Address);
                        strDupCheck = strDupCheck + "," + istr.Replace("'", "''");
                    }
                }


                //Email_ID_2
                if (MessageClass.EmailID2)
                {
                    if (!string.IsNullOrEmpty(ObjContact.Email2Address))
                    {
                        fstr1 = GetEmailIDsSorted(ObjContact.Email2Address);
                        strDupCheck = strDupCheck + "," + fstr1.Replace("'", "''");
                    }
                }


                //Email_ID_3
                if (MessageClass.EmailID3)
                {
                    if (!string.IsNullOrEmpty(ObjContact.Email3Address))
                    {
                        fstr2 = GetEmailIDsSorted(ObjContact.Email3Address);
                        strDupCheck = strDupCheck + "," + fstr2.Replace("'", "''");
                    }
                }

                //File_As
                if (MessageClass.FileAs)
                {
                    if (!string.IsNullOrEmpty(ObjContact.FileAs))
                    {
                        fstr3 = ObjContact.FileAs;
                        strDupCheck = strDupCheck + "," + fstr3.Replace("'", "''");
                    }
                }

                //Company_Name
                if (MessageClass.CompanyName)
                {
                    if (!string.IsNullOrEmpty(ObjContact.CompanyName))
                    {
                        fstr4 = ObjContact.CompanyName;
                        strDupCheck = strDupCheck + "," + fstr4.Replace("'", "''");
                    }
                }

                //IM_Address
                if (MessageClass.IMAddress)
                {
                    if (!string.IsNullOrEmpty(ObjContact.IMAddress))
                    {
                        fstr5 = GetEmailIDsSorted(ObjContact.IMAddress);
                        strDupCheck = strDupCheck + "," + fstr5.Replace("'", "''");
                    }
                }

                // A key that is only the folder path is looked up but never stored.
                if (strDupCheck == strFolderPath)
                {
                    bStoreKey = false;
                }

                if (strDupCheck == null)
                    return true;

                String sTempDup = strDupCheck;
                strDupCheck = strDupCheck.Replace("'", "''");
                strDupCheck = strDupCheck.ToLower();

                DataRow[] rows1 = m_DupItemsDataTable.Select("DuplicateStr='" + strDupCheck + "'");

                if (rows1.Length < 1)
                {
                    // The lower-cased key is compared with the contact's FoldePath rather than
                    // with the trimmed folder path.
                    if (!string.IsNullOrEmpty(strDupCheck) && strDupCheck != ObjContact.FoldePath)
                    {
                        DataRow dr = m_DupItemsDataTable.NewRow();
                        dr[0] = sTempDup;

                        if (bStoreKey == true)
                            m_DupItemsDataTable.Rows.Add(dr);
                    }
                }
                else
                {
                    try
                    {
                        bDuplicateFound = true;
                        if (m_objBatchOSTManager.m_SrcPath != null)
                        {
                            if (m_objBatchOSTManager.m_SrcPath.Contains(","))
                            {
                                m_objBatchOSTManager.m_SrcPath = m_objBatchOSTManager.m_SrcPath.Replace(',', '_');
                            }
                        }
                        if (strFolderPath != null)
                        {
                            if (strFolderPath.Contains(","))
                            {
                                strFolderPath = strFolderPath.Replace(',', '_');
                            }
                        }
                        if (ObjContact.Subject != null)
                        {
                            if (ObjContact.Subject.Contains(","))
                            {
                                ObjContact.Subject = ObjContact.Subject.Replace(',', '_');
                            }
                        }
                        if (ObjContact.SenderEmailAddress != null)
                        {
                            if (ObjContact.SenderEmailAddress.Contains(","))
                            {
                                ObjContact.SenderEmailAddress = ObjContact.SenderEmailAddress.Replace(',', '_');
                            }
                        }
                        if (strFirstName != null)
                        {
                            if (strFirstName.Contains(",")) strFirstName = strFirstName.Replace(',', '_');
                        }
                        if (ObjContact.FoldePath != null)
                        {
                            if (ObjContact.FoldePath.Contains(","))
                            {
                                // FoldePath, not the trimmed folder path, goes into the report,
                                // with commas replaced on the contact itself.
                                ObjContact.FoldePath = ObjContact.FoldePath.Replace(',', '_');
                            }
                        }
                        // Report columns: source path, folder path, subject.
                        MainForm.m_strmwrFile.WriteLine(m_objBatchOSTManager.m_SrcPath + "," + ObjContact.FoldePath + "," + ObjContact.Subject);
                        MainForm.m_strmwrFile.Flush();
                    }
                    catch (Exception e)
                    {
                        m_objLogFile.Error(" RedemptionLibrary class -> mergeContactItems() : " + e.Message);
                        m_objLogFile.Error("StackTrace:" + e.StackTrace);
                    }
                }

            }
            catch (Exception e)
            {
                m_objLogFile.Error(" RedemptionLibrary class -> mergecontactItems() : " + e.Message);
                m_objLogFile.Error("StackTrace:" + e.StackTrace);

                if (e.Message.Contains("STG_E_MEDIUMFULL") || e.Message.Contains("MAPI_E_NOT_ENOUGH_DISK"))
                {
                    if (SysUtil.ShowAlert(RalvoVik.Classes.MessageClass.strAppTitle, "Please free up drive space and click YES to continue or NO to cancel.", Choice.YesNo, IconType.Warning) == DialogResult.No)
                    {
                    }
                }
            }

            return bDuplicateFound;
        }

        /// <summary>
        /// Distribution-list duplicate test. Members are sorted by name plus address, so member
        /// order does not matter. A member with an empty name or address reuses the previous
        /// member's value.
        /// </summary>
        internal bool mergeDistributionItems(TORTEZA.SysMessagingItems.DistListItem ObjDistList, TORTEZA.SysMessagingItems.Folder ObjFolder)
        {
            bool bStoreKey;
            bool bDuplicateFound = false;
            string strFolderPath = null;
            string strDupCheck = null;


            try
            {
                bStoreKey = true;
                bDuplicateFound = false;
                strFolderPath = null;
                strDupCheck = null;

                strFolderPath = ObjFolder.m_folderPath.TrimEnd('\\');
                // strDupCheck starts null, and concatenation treats null as empty, so the key
                // begins with the folder path.
                strDupCheck = strDupCheck + strFolderPath;

                // DL_Name
                if (MessageClass.GroupName)
                {
                    // The list name is added without doubling its quotes; the single doubling
                    // before Select is enough for the lookup to match the stored text.
                    if (!string.IsNullOrEmpty(ObjDistList.DLName))
                        strDupCheck = strDupCheck + "," + ObjDistList.DLName;
                }

                //GroupMembers
                if (MessageClass.GroupMembers)
                {
                    string strMemName = string.Empty;
                    string strMemEmail = string.Empty;
                    if (ObjDistList.Members != null)
                    {
                        // The array is sized from Members.Count, so the enumeration must yield no
                        // more entries than that count.
                        String[] DLItems = new String[ObjDistList.Members.Count];
                        int i = 0;

                        foreach (TORTEZA.SysMessagingItems.DistListEntry objMember in ObjDistList.Members)
                        {
                            // For example members ("A", "a@x") then ("", "b@x") give "Aa@x" and
                            // "Ab@x", because the empty name keeps the previous one.
                            if (!string.IsNullOrEmpty(objMember.Name))
                                strMemName = objMember.Name;
                            if (!string.IsNullOrEmpty(objMember.EmailID))
                                strMemEmail = objMember.EmailID;
                            DLItems[i] = strMemName + strMemEmail;
                            i++;
                        }

                        // Sorting makes member order irrelevant; the default culture-based string
                        // order is used.
                        Array.Sort(DLItems);

                        foreach (string strMember in DLItems)
                        {
                            if (!string.IsNullOrEmpty(strMember))
                                strDupCheck = strDupCheck + "," + strMember;
                        }
                    }
                }

                //Check
                if (strDupCheck == strFolderPath)
                {
                    // A key made only of the folder path is looked up but not stored.
                    bStoreKey = false;
                }

                if (strDupCheck == null)
                    return true;

                String sTempDup = strDupCheck;
                strDupCheck = strDupCheck.Replace("'", "''");
                strDupCheck = strDupCheck.ToLower();
                DataRow[] rows = m_DupItemsDataTable.Select("DuplicateStr='" + strDupCheck + "'");

                if (rows.Length < 1)
                {
                    if (!string.IsNullOrEmpty(strDupCheck) && strDupCheck != ObjDistList.FolderPath)
                    {
                        DataRow dr = m_DupItemsDataTable.NewRow();
                        dr[0] = sTempDup;
                        if (bStoreKey == true)
                            m_DupItemsDataTable.Rows.Add(dr);
                    }
                }
                else
                {
                    try
                    {
                        bDuplicateFound = true;
                        if (m_objBatchOSTManager.m_SrcPath != null)
                        {
                            if (m_objBatchOSTManager.m_SrcPath.Contains(","))
                            {
                                m_objBatchOSTManager.m_SrcPath = m_objBatchOSTManager.m_SrcPath.Replace(',', '_');
                            }
                        }
                        if (strFolderPath != null)
                        {
                            if (strFolderPath.Contains(","))
                            {
                                strFolderPath = strFolderPath.Replace(',', '_');
                            }
                        }
                        if (ObjDistList.FolderPath != null)
                        {
                            if (ObjDistList.FolderPath.Contains(","))
                            {
                                ObjDistList.FolderPath = ObjDistList.FolderPath.Replace(',', '_');
                            }
                        }
                        // Report columns: source path, folder path, list name.
                        MainForm.m_strmwrFile.WriteLine(m_objBatchOSTManager.m_SrcPath + "," + ObjDistList.FolderPath + "," + ObjDistList.DLName);
                        MainForm.m_strmwrFile.Flush();
                    }
                    catch (Exception e)
                    {
                        m_objLogFile.Error(" RedemptionLibrary class -> mergeContactItems() : " + e.Message);
                        m_objLogFile.Error("StackTrace:" + e.StackTrace);
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.Error(" RedemptionLibrary class -> mergecontactItems() : " + e.Message);
                m_objLogFile.Error("StackTrace:" + e.StackTrace);

                if (e.Message.Contains("STG_E_MEDIUMFULL") || e.Message.Contains("MAPI_E_NOT_ENOUGH_DISK"))
                {
                    if (SysUtil.ShowAlert(RalvoVik.Classes.MessageClass.strAppTitle, "Please free up drive space and click YES to continue or NO to cancel.", Choice.YesNo, IconType.Warning) == DialogResult.No)
                    {
                    }
                }
            }

            return bDuplicateFound;

        }
    }
}
