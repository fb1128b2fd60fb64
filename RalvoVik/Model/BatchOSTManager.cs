/*
 * Converts the mailbox files listed in the main form's grid into output files and keeps the form's
 * trees, grids, progress bars and reports in step with that work. For each file the writer manager
 * sets up a writer and the reader manager sets up a reader. The reader raises mailbox and folder
 * events that fill m_FolderInfo, m_FolderList and m_AllFolderPaths. The run then asks the reader
 * for each folder's items, which arrive as item events and go to the writer, with mails passing a
 * date filter and all items passing a per-folder trial limit. A folder-completion event writes one
 * report row and advances the progress value, which UpdatePer pushes to the bars on the UI thread.
 * Three runs share this state: Export writes each file on its own, JoinPST writes every file into
 * one destination and builds its tree, and MergeJoin scans all files so that MergePSTStart can
 * write chosen folder paths, while StopProcess raises m_ProcessStopped, which their loops check.
 */
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using log4net;
using Microsoft.Win32;
using SysStartUpHelper;
using RalvoVik.Classes;
using RalvoVik.View;
using PrinoVexReport;
using PrinoVexReportGenerator;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
namespace RalvoVik.Model
{
    /// <summary>
    /// All instance fields are shared between the run loops and the reader event handlers. Handlers
    /// that touch controls either check InvokeRequired or call Invoke, because events may be raised
    /// on a worker thread.
    /// </summary>
    public class BatchOSTManager
    {
        /// <summary>
        /// The logger is static, so every instance writes to the same log. Progress markers such as
        /// the start and end of an export are written at Error level, the same as real failures.
        /// </summary>
        public static ILog m_objLogFile = LogManager.GetLogger("OSTManager");

        /// <summary>
        /// Used only as the Invoke signature for UpdatePer, so that progress bar values are set on
        /// the thread that owns the bars.
        /// </summary>
        public delegate void m_DeleUpdatePer();
        public event m_DeleUpdatePer m_eveUpdatePer;

        public delegate void m_DeleUpdatePer1();
        public event m_DeleUpdatePer1 m_eveUpdatePer1;

        public delegate void ButtonEnablingAfterDrivefull();

        /// <summary>
        /// Used as the Invoke signature for AddReportRow, which adds a row to the report grid for
        /// the file about to be processed.
        /// </summary>
        public delegate void m_DelUpdtRow();
        public event m_DelUpdtRow m_eveUpdateRow;

        /// <summary>
        /// Used as the Invoke signature for MarkReportRowCompleted, which marks the row at
        /// m_ReportRowIndex as Completed.
        /// </summary>
        public delegate void m_DelUpdtRow1();
        public event m_DelUpdtRow1 m_eveUpdateRow1;

        public delegate void DisplayCalCount(int iCalCount);
        public event DisplayCalCount EventCalCount;
        /// <summary>
        /// Signature for marshalling createMainRootNode onto the form's thread from addMainNode.
        /// </summary>
        public delegate void AddMainNode(string p_rootname);
        public delegate void MergePSTTreeView(string p_strNodeText, TreeNode p_objRootNode, ArrayList subFolderList, long l_lngTotalItems);
        /// <summary>
        /// Signature for marshalling addRootNode onto the form's thread. The node is built by the
        /// caller and only filled in and attached on the UI thread.
        /// </summary>
        public delegate void MergePSTAddRootNode(TreeNode p_objRootNode, string f_folderName, string p_parent, int p_folderItemCount);

        public event UpdateMergedPSTInfo EventUpdateMergedPSTInfo;
        /// <summary>
        /// Signature for marshalling UpdateMergedPSTDetails, which shows the destination and report
        /// paths in the form's group box.
        /// </summary>
        public delegate void UpdateMergedPSTInfo();
        /// <summary>
        /// Signature used by Export to run DisableExportGridSorting on the UI thread.
        /// </summary>
        public delegate void ButtonEnabling();
        public delegate void AllowSortingAfterExport();

        /// <summary>
        /// Signature for treeViewUpdate, which puts m_mainRootNode into the form's folder tree.
        /// </summary>
        public delegate void updateTreeView();

        /// <summary>
        /// Signature for updateViewSubnode, which adds a text node under m_mainRootNode.
        /// </summary>
        public delegate void updateTreeSubNoteView(string treenode);
        public TreeNode m_objMergePSTRootNode = null;
        public TreeNode m_objChildNode = null;

        /// <summary>
        /// Root of the destination tree built by createMainRootNode. addNodesToTreeView,
        /// updateViewSubnode, addRootNode and NodeExist all read it, so it must be set before any
        /// of them run.
        /// </summary>
        public TreeNode m_mainRootNode = null;
        public ArrayList m_folderLists = new ArrayList();
        public bool m_bIsNewRootNode = false;

        public delegate void DisplayPercent(long percent);

        /// <summary>
        /// Signature for addtoTreeView, which builds a folder node with its icon and count and
        /// attaches it to a given parent on the UI thread.
        /// </summary>
        public delegate void Mergenode(string p_foldername, int p_foldertype, TreeNode p_TreeNode, string p_parentPath, string p_childPath, int p_itemCount);
        /// <summary>
        /// Batch-wide progress from 0 to 100, last computed by CalculatePercentage, the percent
        /// handler or the stop and scan-complete paths. UpdatePer reads it on the UI thread, and
        /// exactly 100 is what marks the process as completed.
        /// </summary>
        public float m_iPercentage = 0.0f;
        /// <summary>
        /// Progress already earned by finished files. Per-file progress is scaled down and added on
        /// top of it. JoinPST raises it after each file, and each run resets it to 0.
        /// </summary>
        public float m_completedPercentage = 0;
        //used to track folder process status
        public int m_FolderCompleted = 0;
        /// <summary>
        /// Number of folders handed to the writer. In the trial Join walk it counts only non-empty
        /// folders and ends the walk once it passes 2. JoinPST resets it per file, while
        /// MergePSTStart only adds to it.
        /// </summary>
        public int m_JoinedFolderCount = 0;
        /// <summary>
        /// One-based count of files started in the current Export or JoinPST run.
        /// </summary>
        private int m_CountFile = 0;
        /// <summary>
        /// Zero-based position of the file being written. updateDisplayExportCell writes only to
        /// the grid row whose index equals this value.
        /// </summary>
        private int m_CurrentFileIndex = 0;
        private int m_ConventionIndex;

        /// <summary>
        /// Trial item limit. Handlers write an item only while m_DemoCount is at most this value,
        /// so items 1 to 15 of a folder pass and the 16th is dropped.
        /// </summary>
        private int m_DemoVersion = 15;
        /// <summary>
        /// Items seen in the current folder, across all item kinds. Every item handler increments
        /// it, and the folder-completion handler resets it.
        /// </summary>
        private int m_DemoCount = 0;
        private float m_percentage_Completed = 0.0f;
        private int m_RowCount = 0;
        private int m_GridViewFileCnt = 0;
        private int m_NoOfOSTFile = 0;
        /// <summary>
        /// Row of the export grid that belongs to the file JoinPST is writing. JoinPST marks it
        /// Completed, and StopProcess marks it Stopped in Merge mode.
        /// </summary>
        private int m_ExportRowIndex;

        /// <summary>
        /// Incremented once per updateDuplicateCount call, whatever count that call carries.
        /// </summary>
        public int m_TotalDuplicateCnt = 0;

        private string CLASS_NAME = "OSTManager";

        //reader manager object

        private ReaderManager m_objReaderManager = new ReaderManager();

        //writer manager object
        public WriterManager m_objWriterManager = null;

        //MainForm object
        private MainForm m_objMainForm = null;

        // the folder last raised by the reader (eveFolderFound)
        private Folder objFolder = null;

        /// <summary>
        /// Trial mode, fixed at construction. It makes every item handler enforce m_DemoVersion and
        /// lets GetFolderItems stop a Join walk early.
        /// </summary>
        public bool m_IsDemoVersion = false;
        /// <summary>
        /// Holds the reader's answer from StopProcess. While true, the code paths that push exactly
        /// 100 do not report completion.
        /// </summary>
        private bool m_IsReaderStopped = false;
        /// <summary>
        /// Set when the reader reports scan completion. Once true, StopProcess does nothing and
        /// returns false.
        /// </summary>
        private bool m_ScanComplete = false;
        public bool m_IsReadrComplete = false;

        /// <summary>
        /// Stop flag checked between files in Export and JoinPST and between folders in
        /// GetFolderItems and MergePSTStart. Each run start clears it, and StopProcess sets it.
        /// </summary>
        public bool m_ProcessStopped = false;

        /// <summary>
        /// Source path of the file being processed. The mailbox handler passes it to the writer
        /// together with m_DestPath.
        /// </summary>
        public string m_SrcPath = null;
        /// <summary>
        /// Destination of the current file. GetFolderItems takes its last backslash segment as the
        /// name at the top of every tree path it builds.
        /// </summary>
        public string m_DestPath = null;
        private string m_FileName = null;
        private string m_NamingConvention = null;
        private string m_ExportTypeAs = null;
        private string m_ArrayFileNames = null;

        /// <summary>
        /// File name of the current source, set by MergeJoin and JoinPST.
        /// </summary>
        public string m_SourceFilename = null;

        /// <summary>
        /// Status written into each new report row. AddReportRow changes it to Stopped once the
        /// form reports a stop click, and nothing here sets it back.
        /// </summary>
        public string m_Status = "In Progress";
        /// <summary>
        /// Copied from the form each time UpdatePer runs.
        /// </summary>
        internal ExportedPSTDetails m_objExportedPSTDetails = null;
        /// <summary>
        /// Tag attached to the tree nodes built by the mailbox and folder handlers. Mailbox nodes
        /// leave FolderID unset and store the mailbox id in both ParentID and Name.
        /// </summary>
        internal class TagProperties
        {
            internal FolderID FolderID;
            internal string ParentID;
            internal string Path;
            internal string Name;
        }

        //report variables

        public ReportDetails ExportReport = null;
        /// <summary>
        /// Fail report for the current file. The run loops reset it to null per file and save it
        /// only when something created it.
        /// </summary>
        public ReportDetails FailedReport = null;

        public ReportDetails LongPathReport = null;

        /// <summary>
        /// Report generator for the current file. Runs create a new one per file, and the
        /// folder-completion handler needs it to exist before the first folder completes.
        /// </summary>
        public IReport m_obj_report = null;
        /// <summary>
        /// Current source file name. It names the report file and identifies the file's row in the
        /// report grids.
        /// </summary>
        public string m_FileNameReport = "";



        /// <summary>
        /// Path of the folder whose items were last requested. The folder-completion handler writes
        /// it, without its leading backslash, as the first report column.
        /// </summary>
        public string m_currentFolderPath = string.Empty;

        //To store Folder and their respective items
        public Dictionary<string, Folder> m_FolderInfo = new Dictionary<string, Folder>();

        /// <summary>
        /// Folders by path, holding only the first folder seen for each path. MergePSTStart looks
        /// folders up here. Unlike m_FolderInfo, it is not cleared per mailbox, so it spans every
        /// scanned file until MergeJoin or stopScanFile clears it.
        /// </summary>
        public Dictionary<string, Folder> m_FolderList = new Dictionary<string, Folder>();

        /// <summary>
        /// Distinct folder paths in the order they were found. It must stay in step with the keys
        /// of m_FolderList, and its Count is the denominator of folder progress.
        /// </summary>
        public ArrayList m_AllFolderPaths = new ArrayList();

        //To store Folder and its converted items (pst)
        public Dictionary<int, string> m_FileInfo = new Dictionary<int, string>();

        //To store opened FileStreams
        public Dictionary<string, System.IO.FileStream> f_objdictionary = new Dictionary<string, FileStream>();
        /// <summary>
        /// Node that addSubFolders starts from. addRootNode(string) sets it.
        /// </summary>
        public TreeNode m_ParentNode;

        /// <summary>
        /// Name of the last mailbox reported with a non-empty name, or the destination name set by
        /// JoinPST. The tree helpers compare names against it.
        /// </summary>
        public  string mailboxName;
        /// <summary>
        /// This class's own copies of the mode flags, set by MergeJoin. The item handlers and
        /// GetFolderItems read the writer manager's flags instead.
        /// </summary>
        public bool m_bIsMerge = false;
        public bool m_bJoin = false;

        /// <summary>
        /// Distinct source paths in grid order, filled by MergeJoin. MergePSTStart walks them to
        /// pick each file's reader.
        /// </summary>
        public ArrayList m_SourceFilePaths = new ArrayList();

        /// <summary>
        /// Stop request for MergeJoin's scan loop, which checks it before reading each file.
        /// </summary>
        public bool scanStop = false;
        /// <summary>
        /// Date ranges for mails. Each row needs DateTime values in columns 0 and 1. A row holding
        /// DBNull fails the cast, and that mail is dropped after the error is logged. An empty
        /// table disables the filter.
        /// </summary>
        public DataTable dateRangetd = new DataTable();
        /// <summary>
        /// Output folder of a MergePSTStart run, which may be a newly numbered folder.
        /// </summary>
        public string m_destinationPath;

        public ArrayList ExportedFolderList = new ArrayList();

        public ImageList m_ImageList;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="p_objMainForm"></param>
        public BatchOSTManager(MainForm p_objMainForm, bool p_IsDemoVersion)
        {
            // The form is stored first because both managers below receive it.
            m_objMainForm = p_objMainForm;
            m_IsDemoVersion = p_IsDemoVersion;
            // This replaces the manager built by the field initializer with one that knows this
            // instance and the form. Events must be registered after this assignment, or they
            // would attach to the discarded manager.
            m_objReaderManager = new ReaderManager(this, m_objMainForm);
            RegisterReaderMgrEvents();
            m_objWriterManager = new WriterManager(this, m_objMainForm);
        }

        /// <summary>
        /// Counts mailbox events. It starts at -1 and is raised on entry to the mailbox handler.
        /// </summary>
        public int mailboxCnt = -1;

        /// <summary>
        /// Report-grid row that MarkReportRowCompleted writes. MergePSTStart raises it after each
        /// file, so it follows the rows AddReportRow added in the same order.
        /// </summary>
        public int m_ReportRowIndex = 0;

        /// <summary>
        /// This function is used to initialize the writer and the reader for every listed file
        /// and then starts reading it
        /// </summary>
        /// <param name="p_ExportType">string variable that contains file type to which export should happen</param>
        /// <param name="p_NamingConvntn"></param>
        /// <param name="p_DestPath">string variable that contains destination path for storing pst</param>
        public void Export(string p_ExportType, string p_NamingConvntn, string p_DestPath, int p_ConvntnIndex)
        {
            // Per-run counters are reset here. m_RowCount and m_GridViewFileCnt are not reset and
            // keep growing across runs.
            m_CountFile = m_FolderCompleted = 0;
            m_completedPercentage = 0;
            int j = 0;
            m_IsReaderStopped = false;
            m_ScanComplete = false;
            m_ProcessStopped = false;
            m_ExportTypeAs = p_ExportType;
            // PST (ExportAs.PST_WithOutlook / PST_WithoutOutlook): one store per file, its folders as Merge writes them.
            m_objWriterManager.m_bIsMerge = p_ExportType.StartsWith("PST");
            // The chained assignment clears both the writer's join flag and the form's new-PST
            // flag, so Export never takes the Join branch in GetFolderItems.
            m_objWriterManager.m_bJoin = m_objMainForm.m_newpstcreate = false;
            bool bDeleted = false;
            string METHOD_NAME = "Export";

            m_objLogFile.Error("<--- Export Started --->");

            // Sorting is turned off through Invoke only when Export runs off the UI thread. On the
            // UI thread the grid's sort modes stay as they are.
            if (m_objMainForm.dataGridView_DisplayExport.InvokeRequired)
            {
                m_objMainForm.dataGridView_DisplayExport.Invoke(new ButtonEnabling(DisableExportGridSorting));
            }
            j = 0;

            int iCountPST = m_objMainForm.dataGridView_Display.Rows.Count;

            string[] PST_Path = new string[iCountPST];
            List<string> s = new List<string>();

            try
            {
                // The second dictionary gets an entry only from a path's second listing onward. It
                // holds the repeat count as text, so a path listed three times ends at "2".
                Dictionary<string, int> DuplicateCount = new Dictionary<string, int>();
                Dictionary<string, string> duplicatCountVal = new Dictionary<string, string>();
                // Removing before adding keeps exactly one scan-complete subscription, even when
                // Export runs more than once.
                m_objReaderManager.eveScanComplete -= new ReaderManager.ScanComplete(m_objReaderManager_eveScanComplete);
                m_objReaderManager.eveScanComplete += new ReaderManager.ScanComplete(m_objReaderManager_eveScanComplete);

                foreach (DataGridViewRow row in m_objMainForm.dataGridView_Display.Rows)
                {
                    // Rows are grouped by the value in cell 1. The first occurrence starts at 0,
                    // and each repeat adds 1.
                    if (DuplicateCount.ContainsKey(row.Cells[1].Value.ToString()))
                    {
                        DuplicateCount[row.Cells[1].Value.ToString()] = DuplicateCount[row.Cells[1].Value.ToString()] + 1;

                        duplicatCountVal[row.Cells[1].Value.ToString()] = DuplicateCount[row.Cells[1].Value.ToString()].ToString();
                    }
                    else
                    {
                        DuplicateCount.Add(row.Cells[1].Value.ToString(), 0);
                    }
                    bDeleted = false;

                    j = 0;
                    // For the second row m_CountFile becomes 2 and m_CurrentFileIndex becomes 1,
                    // which equals that row's Index in updateDisplayExportCell.
                    m_CountFile++;
                    m_RowCount++;
                    m_CurrentFileIndex = m_CountFile - 1;

                    m_DestPath = p_DestPath;
                    m_SrcPath = (string)row.Cells[1].Value;
                    m_NamingConvention = p_NamingConvntn;
                    m_ConventionIndex = p_ConvntnIndex;
                    // The same name labels both the report file and the report grid row.
                    m_FileNameReport = m_FileName = Path.GetFileName(m_SrcPath);
                    m_GridViewFileCnt++;


                    // A one-second pause before each file. A stop during the pause skips that
                    // file's work, and each later row still waits its second before it is skipped
                    // too.
                    Thread.Sleep(1000);
                    if (!m_ProcessStopped)
                    {

                        if (m_objMainForm.dataGridView_DisplayExport.InvokeRequired)
                        {
                            // The report row is added only when this runs off the UI thread.
                            m_objMainForm.dataGridView_DisplayExport.Invoke(new m_DelUpdtRow(AddReportRow));
                        }
                        // Each file gets a fresh report generator. ExportReport is not reset here,
                        // so the report object created for an earlier file is kept.
                        m_obj_report = new ReportGenerator();
                        // In PST mode the output is the destination folder plus the source name
                        // with a .pst extension, so C:\in\a.ost with D:\out becomes D:\out\a.pst.
                        // The flag is true only for "PST_WithOutlook". Other types pass the naming
                        // convention and its index instead.
                        if (m_objWriterManager.m_bIsMerge)
                            m_objWriterManager.GetWriter("pst", m_SrcPath, p_DestPath + "\\" + Path.GetFileNameWithoutExtension(m_SrcPath) + ".pst", p_ExportType == "PST_WithOutlook", null, null);
                        else
                        m_objWriterManager.GetWriter(p_ExportType, m_SrcPath, p_DestPath, m_NamingConvention, m_ConventionIndex);

                        // Opening the reader raises the mailbox event, which clears m_FolderInfo,
                        // and then the folder events, which refill it for this file.
                        m_objReaderManager.GetReader(m_SrcPath, m_DestPath);
                        // The scan raises the mailbox and its folders only; the items come folder by folder.
                        GetFolderItems();
                        // Each file's store is closed before the next file's writer opens.
                        m_objWriterManager.m_IWriterObj.Release();
                    }

                }
                if (m_objWriterManager.m_IsWrtObj)
                {
                }
            }
            catch (Exception objException)
            {
                // An exception here ends the remaining files. The finally block below still
                // releases the writer.
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, objException);
            }
            finally
            {
                // The writer is released even when the loop throws.
                m_objWriterManager.m_IWriterObj.Release();
            }
        }

        /// <summary>
        /// Rows are later addressed by index, through m_ExportRowIndex and m_CurrentFileIndex.
        /// Blocking user sorting keeps each file's row where those indexes expect it.
        /// SortAfterExport turns sorting back on.
        /// </summary>
        public void DisableExportGridSorting()
        {
            foreach (DataGridViewColumn column in m_objMainForm.dataGridView_DisplayExport.Columns)
            {
                m_objMainForm.dataGridView_DisplayExport.Columns[column.Name].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

        }

        /// <summary>
        /// Completion is recorded only when the bar is below 100 and the event arrives off the UI
        /// thread. Then m_ScanComplete is set and 100 is pushed through UpdatePer, which marks the
        /// process completed. On the UI thread nothing changes.
        /// </summary>
        private void m_objReaderManager_eveScanComplete()
        {
            string METHOD_NAME = "m_objReaderManager_eveScanComplete";
            try
            {
                if (!m_ProcessStopped)
                {
                    if (!(m_objMainForm.progressBar_ExportReport.Value == 100))
                    {
                        if (m_objMainForm.progressBar_ExportReport.InvokeRequired)
                        {
                            m_ScanComplete = true;
                            m_iPercentage = 100;
                            m_objMainForm.progressBar_ExportReport.Invoke(new m_DeleUpdatePer(this.UpdatePer));
                        }
                    }

                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, objException);
            }

        }

        /// <summary>
        /// Walks the folders collected for the current mailbox in dictionary order and asks the
        /// reader for each folder's items. In Join mode each folder first gets a node in the
        /// destination tree. A failure in one Join folder skips only that folder. A failure in the
        /// plain branch ends the walk through the outer catch.
        /// </summary>
        public void GetFolderItems()
        {
            Folder parentFolder = null;
            try
            {
                foreach (Folder Folder in m_FolderInfo.Values)
                {
                    // The folder is counted before the stop check, so the folder at which a stop
                    // is noticed is counted too.
                    m_FolderCompleted++;
                    if (m_ProcessStopped)
                    {
                        break;
                    }
                    
                        // This is the writer manager's flag, which MergePSTStart sets. MergeJoin
                        // changes only this class's copy.
                        if (m_objWriterManager.m_bJoin)
                        {
                            try
                            {
                                // Only folders that hold items count toward the trial folder
                                // limit.
                                if (Folder.FolderItemCount >= 1)
                                    m_JoinedFolderCount += 1;
                                if (m_objWriterManager.m_bJoin && m_IsDemoVersion)
                                {

                                    // In the trial, Join stops after the second non-empty folder.
                                    // The current file's share is set to 100%, so the bar finishes
                                    // only on the last (or only) listed file.
                                    if (m_JoinedFolderCount > 2)
                                    {

                                        // With n listed files this sets the bar to the completed
                                        // share plus 100/n. For example, with 4 files and nothing
                                        // completed it shows 25.
                                        CalculatePercentage(100);
                                        break;
                                    }
                                }

                                // Folder types not listed below keep 0, the same value as Any.
                                int itemType = 0;

                                // These numbers select the tree icon in addtoTreeView. Several
                                // folder types share the same number and therefore the same icon.
                                switch (Folder.m_FolderType)
                                {
                                    case FolderType.Any: itemType = 0; break;
                                    case FolderType.Appointment: itemType = 1; break;
                                    case FolderType.Contact: itemType = 2; break;
                                    case FolderType.Journal: itemType = 3; break;
                                    case FolderType.Mail: itemType = 4; break;
                                    case FolderType.Notes: itemType = 5; break;
                                    case FolderType.Posts: itemType = 2; break;
                                    case FolderType.Search: itemType = 0; break;
                                    case FolderType.Tasks: itemType = 0; break;
                                }


                                // The last segment of the destination path, which is the output
                                // file name, becomes the first part of every tree path.
                                string mergedPSTName = m_DestPath.Substring(m_DestPath.LastIndexOf("\\"));
                                // For a destination of D:\out\all.pst the segment is \all.pst and
                                // the trim leaves all.pst. A destination without a backslash makes
                                // Substring(-1) throw, which skips the folder and its items.
                                mergedPSTName = mergedPSTName.TrimStart('\\');

                                // A folder whose parent was collected from the same mailbox is
                                // placed under that parent's path. For example, the parent Inbox
                                // and the child Inbox\Work give the parent path all.pst\Inbox and
                                // the child path all.pst\Inbox\Work.
                                if (m_FolderInfo.ContainsKey(Folder.m_parentFolderID))
                                {
                                    m_FolderInfo.TryGetValue(Folder.m_parentFolderID, out parentFolder);
                                    if (parentFolder != null)
                                    {
                                        addNodesToTreeView(Folder.m_strFolderName, itemType, mergedPSTName + "\\" + parentFolder.m_folderPath.TrimEnd('\\'), mergedPSTName + "\\" + Folder.m_folderPath.TrimEnd('\\'), Folder.FolderItemCount);
                                    }
                                }
                                else
                                {
                                    // Top-level folders hang under the mailbox name without its
                                    // extension, as JoinPST names the file's node.
                                    string strParentPath = mergedPSTName + "\\" + Path.GetFileNameWithoutExtension(Folder.m_strMailboxName);
                                    addNodesToTreeView(Folder.m_strFolderName, itemType, strParentPath, mergedPSTName + "\\" + Folder.m_folderPath.TrimEnd('\\'), Folder.FolderItemCount);

                                }


                                // Set before the request so that the folder-completion event
                                // labels its report row with this folder.
                                m_currentFolderPath = Folder.m_folderPath;
                                m_objReaderManager.m_objIReader2.GetFolderItems(m_objReaderManager.m_objGetScanParams.m_objGetParams, Folder.m_objFolderID);
                            }
                            catch (Exception ex) { }
                        }
                        else
                        {
                            m_currentFolderPath = Folder.m_folderPath;
                            m_objReaderManager.m_objIReader2.GetFolderItems(m_objReaderManager.m_objGetScanParams.m_objGetParams, Folder.m_objFolderID);
                        }
                    
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Invoke runs createMainRootNode on the form's thread and waits for it. A failure is
        /// logged at Debug level only.
        /// </summary>
        public void addMainNode(string p_mainNode)
        {
            try
            {
                
                m_objMainForm.Invoke(new AddMainNode(createMainRootNode), p_mainNode);
            }
            catch (Exception x)
            {
                m_objLogFile.Debug(" RecieverClass -> addMainNode() : " + x.Message);
                m_objLogFile.Debug(" Stack Strace :: " + x.StackTrace);
            }
        }



        /// <summary>
        /// The new node's Tag equals its name, and addNodesToTreeView matches parent paths against
        /// tags. A null mailboxName makes the comparison throw, which is logged, and no root is
        /// built.
        /// </summary>
        public void createMainRootNode(string p_rootName)
        {
            try
            {
                // A root node is built only for the mailbox name seen last. Other names are
                // ignored here.
                if (mailboxName.Equals(p_rootName))
                {
                TreeNode objRootNode = new TreeNode(p_rootName);
                objRootNode.Tag = p_rootName;
                    m_mainRootNode = objRootNode;
                m_objMainForm.Invoke(new updateTreeView(this.treeViewUpdate));
                }
            }
            catch (Exception ex)
            {

                m_objLogFile.Error("Reciever class addMainRootNode()" + ex.Message);
                m_objLogFile.Error("Stacktrace" + ex.StackTrace);
            }

        }

        /// <summary>
        /// The mailbox's own name is excluded, since it already names the main root. Every other
        /// name is added under the main root, even if a node with that text exists.
        /// </summary>
        public void addSubNodeToMainRoot(string p_rootName)
        {
            try
            {

                if (!p_rootName.Equals(mailboxName))
                {
                    m_objMainForm.Invoke(new updateTreeSubNoteView(this.updateViewSubnode), p_rootName);
                }

            }
            catch (Exception ex)
            {
            }

        }

        /// <summary>
        /// Must run on the UI thread and after m_mainRootNode exists. Otherwise Nodes.Add throws,
        /// and nothing here catches it.
        /// </summary>
        public void updateViewSubnode(string subnode)
        {

            // The main root node is itself in the tree, so the new node shows under it.
            m_mainRootNode.Nodes.Add(subnode);


        }



        /// <summary>
        /// Turns on check boxes for the whole tree and expands every node after the root is added.
        /// </summary>
        public void treeViewUpdate()
        {

            m_objMainForm.tveFolderList.Nodes.Add(m_mainRootNode);
            m_objMainForm.tveFolderList.CheckBoxes = true;

            m_objMainForm.tveFolderList.ExpandAll();
        }

        /// <summary>
        /// Looks for the node whose Tag equals the parent path, first among the main root's
        /// children and then, through nodesearch, inside the last child. The child is attached
        /// through Invoke. If the main root has no children, the search runs on an empty
        /// placeholder node and the folder is not added.
        /// </summary>
        public void addNodesToTreeView(string p_folderName, int p_defaultitemtype, string p_parentPath, string p_childPath, int p_itemCount)
        {
            try
            {
                TreeNode lastTopLevelNode = new TreeNode();
                foreach (TreeNode p_treeNode in this.m_mainRootNode.Nodes)
                {

                    // Paths are compared with trailing backslashes ignored. The top level is
                    // checked first. If nothing matches, only the branch under the last top-level
                    // node is searched.
                    if (p_parentPath.TrimEnd('\\').Equals(p_treeNode.Tag.ToString().TrimEnd('\\')))
                    {
                        m_objMainForm.Invoke(new Mergenode(addtoTreeView), p_folderName, p_defaultitemtype, p_treeNode, p_parentPath, p_childPath, p_itemCount);
                        return;
                    }
                    lastTopLevelNode = p_treeNode;
                }
                nodesearch(lastTopLevelNode, p_folderName, p_defaultitemtype, p_parentPath, p_childPath, p_itemCount);

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" RecieverClass - addNodesToTreeView() : " + ex.Message);
                m_objLogFile.Error("StackTrace() : " + ex.StackTrace);
            }

        }



        /// <summary>
        /// The return exits only the current level. A caller one level up keeps looping over its
        /// remaining siblings after the recursive call comes back.
        /// </summary>
        public void nodesearch(TreeNode p_treenode, string p_folderName, int p_defaultitemtype, string p_parentPath, string p_childPath, int p_itemcnt)
        {

            try
            {
                if (p_treenode.Nodes.Count != 0)
                {
                    foreach (TreeNode p_Node in p_treenode.Nodes)
                    {
                        if (p_parentPath.TrimEnd('\\').Equals(p_Node.Tag.ToString().TrimEnd('\\')))
                        {
                            m_objMainForm.Invoke(new Mergenode(addtoTreeView), p_folderName, p_defaultitemtype, p_Node, p_parentPath, p_childPath, p_itemcnt);
                            return;
                        }
                        // This is a depth-first search. The first matching node receives the child
                        // and ends the recursion at that level.
                        nodesearch(p_Node, p_folderName, p_defaultitemtype, p_parentPath, p_childPath, p_itemcnt);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" RecieverClass - nodesearch() : " + ex.Message);
                m_objLogFile.Error(" StackTrace() : " + ex.StackTrace);
            }

        }

        /// <summary>
        /// Splits a path and adds one node per segment. The first segment goes through
        /// addNodesToTreeView, the second under the main root, the third as a merge root, and later
        /// segments under the path built so far. For \a\b\c\d the c node gets the path \\a\b\c, and
        /// d is searched for under parent \\a\b\c.
        /// </summary>
        public void createNewTree(string p_folderPath, int p_itemType, string p_parentName, int p_count)
        {
            try
            {
                char[] seg = { '\\' };
                string dummy = "\\";
                string dummyparent = "\\";
                string[] newFolderPath = p_folderPath.Split(seg, StringSplitOptions.RemoveEmptyEntries);
                int ArrayCount = newFolderPath.Length - 1;

                // Records that a new root node was requested.
                m_bIsNewRootNode = true;

                for (int indexCount = 0; indexCount < newFolderPath.Length; indexCount++)
                {
                    // p_count is overwritten with 0 at the first segment that is not the last, so
                    // only a one-segment path keeps its count.
                    if (indexCount != ArrayCount)
                    {
                        p_count = 0;
                    }
                    // Each segment adds one more backslash-separated part. The path keeps a
                    // doubled backslash at the front because both the start value and the
                    // separator contribute one.
                    dummy = dummy + "\\" + newFolderPath[indexCount];

                    if (indexCount == 1)
                        this.addSubNodeToMainRoot(newFolderPath[indexCount]);

                    else if (indexCount == 2)
                    {
                        addRootNodeToTreeView(newFolderPath[indexCount], p_itemType, dummy, newFolderPath[indexCount - 1], p_count);

                    }
                    else
                        this.addNodesToTreeView(newFolderPath[indexCount], p_itemType, dummyparent, dummy, p_count);

                    dummyparent = dummyparent + "\\" + newFolderPath[indexCount];
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" RecieverClass - createNewTree() : " + ex.Message);
                m_objLogFile.Error("StackTrace " + ex.StackTrace);
            }

        }

        /// <summary>
        /// The node is created on the calling thread and then filled in and attached on the UI
        /// thread by addRootNode. The folder path passed here becomes the node's Tag, which later
        /// parent-path searches compare against.
        /// </summary>
        public void addRootNodeToTreeView(string p_folderName, int p_derfaultitemType, string p_folderPath, string p_parent, int p_itemCount)
        {
            try
            {
                m_objMergePSTRootNode = new TreeNode(p_folderName);
                m_objMainForm.Invoke(new MergePSTAddRootNode(addRootNode), m_objMergePSTRootNode, p_folderName, p_folderPath, p_itemCount);

                // Lets pending window messages run on the calling thread, so the tree can repaint
                // between nodes.
                Application.DoEvents();
                
                    Application.DoEvents();

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" RecieverClass - addRootNode() : " + ex.Message);
                m_objLogFile.Error("StackTrace : " + ex.StackTrace);
            }
        }


        /// <summary>
        /// Merge roots show their count in square brackets right after the name, with no tab,
        /// unlike addtoTreeView. A count of 0 or less shows the name alone. They always use image
        /// 13 and sit directly under the main root.
        /// </summary>
        public void addRootNode(TreeNode p_objMergePstRootNode, string p_folderName, string p_parent, int p_folderItemCount)
        {
            try
            {
                // This reverses the path escaping. %2F must be decoded before %25. Otherwise
                // "%252F" would become "%2F" and then "/", instead of staying "%2F".
                p_parent = p_parent.Replace("%2F", "/");
                p_parent = p_parent.Replace("%25", "%");
                Application.DoEvents();
                if (p_folderItemCount > 0)
                    p_objMergePstRootNode.Text = p_folderName + "[" + p_folderItemCount.ToString() + "]";
                else
                    p_objMergePstRootNode.Text = p_folderName;
                // The Tag holds the decoded path. For JoinPST this is, for example, all.pst\box1
                // for a file named box1.ost.
                p_objMergePstRootNode.Tag = p_parent;
                p_objMergePstRootNode.ImageIndex = 13;
                p_objMergePstRootNode.SelectedImageIndex = 13;

                this.m_mainRootNode.Nodes.Add(p_objMergePstRootNode);
                Application.DoEvents();

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" RecieverClass - addRootNode() : " + ex.Message);
            }
        }

        /// <summary>
        /// Compares the full node text, so a node shown as Inbox[5] does not match Inbox. Only the
        /// main root's direct children are checked, and any error yields false.
        /// </summary>
        public bool NodeExist(string p_folderName)
        {
            try
            {
                foreach (TreeNode node in m_mainRootNode.Nodes)
                {
                    if (node.Text.Equals(p_folderName))
                    {
                        return true;
                    }
                }
            }
            catch (Exception e) { }
            return false;
         }

        /// <summary>
        /// Builds one folder node. The text is the trimmed name, plus a tab and the count in
        /// brackets when the count is positive. The Tag is the parent path plus the name. The icon
        /// comes from the type number that GetFolderItems chose.
        /// </summary>
        public void addtoTreeView(string p_folderName, int p_folderType, TreeNode p_parentNode, string p_parentPath, string p_childPath, int p_itemcount)
        {
            try
            {

                TreeNode newNode = new TreeNode();
                p_folderName = p_folderName.Trim();
                if (p_itemcount > 0)
                    newNode.Text = p_folderName + "\t[" + p_itemcount.ToString() + "]";
                else
                    newNode.Text = p_folderName;


                // For example, a parent path of all.pst\Inbox and a name of Work give the Tag
                // all.pst\Inbox\Work.
                string p_actualPath = p_parentPath + "\\" + p_folderName;
                // The same decoding order applies: %2F first, then %25.
                p_actualPath = p_actualPath.Replace("%2F", "/");
                p_actualPath = p_actualPath.Replace("%25", "%");
                newNode.Tag = p_actualPath;

                // Well-known folder names get their own icons only when the type is 0. A folder of
                // type Mail is mapped to 4 and gets image 8 whatever its name. Types above 5 keep
                // the node's default image.
                switch (p_folderType)
                {

                    case 0:
                        if (p_folderName == "Inbox")
                        {
                            newNode.ImageIndex = 7;
                            newNode.SelectedImageIndex = 7;
                        }
                        else if (p_folderName == "Junk E-mail")
                        {
                            newNode.ImageIndex = 4;
                            newNode.SelectedImageIndex = 4;
                        }
                        else if (p_folderName == "Drafts")
                        {
                            newNode.ImageIndex = 9;
                            newNode.SelectedImageIndex = 9;
                        }
                        else if (p_folderName == "Deleted Items")
                        {
                            newNode.ImageIndex = 11;
                            newNode.SelectedImageIndex = 11;
                        }
                        else if (p_folderName == "Outbox")
                        {
                            newNode.ImageIndex = 12;
                            newNode.SelectedImageIndex = 12;
                        }
                        else if (p_folderName == "Sent Items")
                        {
                            newNode.ImageIndex = 5;
                            newNode.SelectedImageIndex = 5;
                        }
                        else
                        {
                            newNode.ImageIndex = 14;
                            newNode.SelectedImageIndex = 14;
                        }
                        break;
                    case 1:
                        newNode.ImageIndex = 2;
                        newNode.SelectedImageIndex = 2;
                        break;
                    case 2:
                        newNode.ImageIndex = 3;
                        newNode.SelectedImageIndex = 3;
                        break;
                    case 3:
                        newNode.ImageIndex = 6;
                        newNode.SelectedImageIndex = 6;
                        break;
                    case 4:
                        newNode.ImageIndex = 8;
                        newNode.SelectedImageIndex = 8;
                        break;
                    case 5:
                        newNode.ImageIndex = 10;
                        newNode.SelectedImageIndex = 10;
                        break;
                }


                p_parentNode.Nodes.Add(newNode);
                // The whole tree is expanded after each added node, so every new folder stays
                // visible.
                m_objMainForm.tveFolderList.ExpandAll();

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" RecieverClass - addtoTreeView() : " + ex.Message);
                m_objLogFile.Error(" StackTrace : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Adds the file's row with zero counts and the current status. The status becomes Stopped
        /// once the form's stop flag is seen and then stays so for all later rows.
        /// </summary>
        private void AddReportRow()
        {
            string METHOD_NAME = "UpdateRow";
            if (m_objMainForm.IsStopCliked)
            {
                m_Status = "Stopped";
            }
            try
            {
                m_objMainForm.dataGridView_ExportDisplyReport.Rows.Add(m_FileNameReport, 0, 0, m_Status);

                m_objMainForm.dataGridView_ExportDisplyReport.Refresh();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }

        }

        /// <summary>
        /// Nothing is marked after a stop click, so a stopped file's row keeps the status it was
        /// added with. Column 3 is the status cell that AddReportRow fills with its fourth value.
        /// </summary>
        private void MarkReportRowCompleted()
        {
            string METHOD_NAME = "UpdateRow";
            if (!m_objMainForm.IsStopCliked)
            {
                try
                {

                    m_objMainForm.dataGridView_ExportDisplyReport.Refresh();
                    // The row is chosen by position (m_ReportRowIndex), not by file name. This relies on
                    // one row being added per processed file, in order.
                    m_objMainForm.dataGridView_ExportDisplyReport.Rows[m_ReportRowIndex].Cells[3].Value = "Completed";
                    m_objMainForm.dataGridView_ExportDisplyReport.Refresh();
                }
                catch (Exception ex)
                {
                    m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
                }
            }

        }


        //to update the merged PST details
        private void UpdateMergedPSTDetails()
        {
            string METHOD_NAME = null;
            try
            {
                m_objMainForm.grpBox_ExportReport.Visible = true;
                m_objMainForm.lbl_MergedPSTPath.Visible = true;

                m_objMainForm.lnklbl_MergedPSTPathvalue.Visible = true;
                m_objMainForm.lnklbl_MergedPSTPathvalue.Text = m_DestPath;

                m_objMainForm.lbl_ReportPath.Visible = true;
                m_objMainForm.lnklbl_ReportPathvalue.Visible = true;
                m_objMainForm.lnklbl_ReportPathvalue.Text = Path.GetDirectoryName(m_DestPath) + "\\Report";
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// this function registers the ReaderManager events
        /// </summary>
        private void RegisterReaderMgrEvents()
        {
            string METHOD_NAME = "RegisterReaderMgrEvents";
            try
            {

                
                    if (m_objReaderManager != null)
                    {
                    // Each handler is removed before it is added, so calling this again leaves
                    // exactly one subscription per handler.
                    m_objReaderManager.eveCalFound   -= new ReaderManager.CalFound(this.m_objReaderManager_eveCalFound);
                    m_objReaderManager.eveCalFound += new ReaderManager.CalFound(this.m_objReaderManager_eveCalFound);

                    m_objReaderManager.eveContFound -= new ReaderManager.ContFound(this.m_objReaderManager_eveContFound);
                    m_objReaderManager.eveContFound += new ReaderManager.ContFound(this.m_objReaderManager_eveContFound);

                    m_objReaderManager.eveDistListFound -= new ReaderManager.DistListFound(this.m_objReaderManager_eveDistListFound);
                    m_objReaderManager.eveDistListFound += new ReaderManager.DistListFound(this.m_objReaderManager_eveDistListFound);

                    m_objReaderManager.eveFolderFound -= new ReaderManager.FolderFound(this.m_objReaderManager_eveFolderFound);
                    m_objReaderManager.eveFolderFound += new ReaderManager.FolderFound(this.m_objReaderManager_eveFolderFound);

                    m_objReaderManager.eveFolderItemsCompletion -= new ReaderManager.FolderItemsCompletion(this.m_objReaderManager_eveFolderItemsCompletion);
                    m_objReaderManager.eveFolderItemsCompletion += new ReaderManager.FolderItemsCompletion(this.m_objReaderManager_eveFolderItemsCompletion);

                    m_objReaderManager.eveJrnlFound -= new ReaderManager.JrnlFound(this.m_objReaderManager_eveJrnlFound);
                    m_objReaderManager.eveJrnlFound += new ReaderManager.JrnlFound(this.m_objReaderManager_eveJrnlFound);

                    m_objReaderManager.eveMailBoxFound -= new ReaderManager.MailboxFound(this.m_objReaderManager_eveMailBoxFound);
                    m_objReaderManager.eveMailBoxFound += new ReaderManager.MailboxFound(this.m_objReaderManager_eveMailBoxFound);

                    m_objReaderManager.eveMailFound -= new ReaderManager.MailFound(this.m_objReaderManager_eveMailFound);
                    m_objReaderManager.eveMailFound += new ReaderManager.MailFound(this.m_objReaderManager_eveMailFound);

                    m_objReaderManager.eveNotesFound -= new ReaderManager.NotesFound(this.m_objReaderManager_eveNotesFound);
                    m_objReaderManager.eveNotesFound += new ReaderManager.NotesFound(this.m_objReaderManager_eveNotesFound);

                    m_objReaderManager.eveDistListFound -= new ReaderManager.DistListFound(this.m_objReaderManager_eveDistListFound);
                    m_objReaderManager.eveDistListFound += new ReaderManager.DistListFound(this.m_objReaderManager_eveDistListFound);

                    m_objReaderManager.eveTskFound -= new ReaderManager.TskFound(this.m_objReaderManager_eveTskFound);
                    m_objReaderManager.eveTskFound += new ReaderManager.TskFound(this.m_objReaderManager_eveTskFound);
                    }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
        }

        /// <summary>
        /// Runs once per completed folder. It creates the export report on the first completion of
        /// a file, adds a row whose eleven values follow the header order in
        /// InitailizeExportReportDetails, and then zeroes the writer's counters so the next row
        /// holds only the next folder's counts.
        /// </summary>
        private void m_objReaderManager_eveFolderItemsCompletion(ClsFolderCompletion p_ClsFolderCompletion)
        {
            string METHOD_NAME = "m_objReaderManager_eveFolderItemsCompletion";
            try
            {
                // Runs reset ExportReport to null per file, so the first completed folder creates
                // that file's report under the form's report destination.
                if (ExportReport == null)
                    InitailizeExportReportDetails(m_FileNameReport, m_objMainForm.m_ReportDestPath);

                List<string> value = new List<string>();
                value.Add(m_currentFolderPath.TrimStart('\\'));
                 value.Add(p_ClsFolderCompletion.m_uiFolderItemsCnt.ToString());

                value.Add(m_objWriterManager.m_MailCnt.ToString());
                value.Add(m_objWriterManager.m_CalCount.ToString());
                value.Add(m_objWriterManager.m_ConCount.ToString());
                value.Add(m_objWriterManager.m_DistListCnt.ToString());
                value.Add(m_objWriterManager.m_JournalCnt.ToString());
                value.Add(m_objWriterManager.m_TaskCnt.ToString());
                value.Add(m_objWriterManager.m_NoteCnt.ToString());
                value.Add(m_objWriterManager.m_FailCnt.ToString());
                value.Add(m_objWriterManager.m_FolderDuplicateCnt.ToString());


                m_obj_report.AddDetails(ExportReport, value);

                m_objWriterManager.m_MailCnt = 0;
                m_objWriterManager.m_ConCount = 0;
                m_objWriterManager.m_CalCount = 0;
                m_objWriterManager.m_TaskCnt = 0;
                m_objWriterManager.m_NoteCnt = 0;
                m_objWriterManager.m_JournalCnt = 0;
                m_objWriterManager.m_DistListCnt = 0;
                m_objWriterManager.m_FolderDuplicateCnt = 0;

                m_objWriterManager.m_FailCnt = 0;

                // The trial counter restarts for every folder, so the item limit applies to each
                // folder separately.
                m_DemoCount = 0;
                // Progress is measured in folders. For example, 3 of 12 collected folder paths
                // done gives 25. CalculatePercentage then scales that by the number of listed
                // files. With no collected paths, the float division gives infinity or NaN instead
                // of throwing.
                m_percentage_Completed = ((float)m_FolderCompleted / (float)this.m_AllFolderPaths.Count) * 100;
                CalculatePercentage(m_percentage_Completed);

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }

        }

        /// <summary>
        /// Notes share m_DemoCount with every other item kind in the folder. If a trial folder
        /// delivers 10 mails before 10 notes, only the first 5 notes are written.
        /// </summary>
        private void m_objReaderManager_eveNotesFound(NoteItem p_objNote)
        {
            string METHOD_NAME = "m_objReaderManager_eveNotesFound";
            try
            {

                m_DemoCount++;

            
                    if (m_IsDemoVersion)
                    {

                        // Both branches apply the same limit, so Join mode changes nothing here.
                        if (m_objWriterManager.m_bJoin)
                        {
                            if (m_DemoCount <= m_DemoVersion)
                            {
                                m_objWriterManager.EveNoteFound(p_objNote);
                            }
                        }
                        else
                        {
                            if (m_DemoCount <= m_DemoVersion)
                            {
                                m_objWriterManager.EveNoteFound(p_objNote);
                            }
                        }

                    }
                    else
                    {
                        m_objWriterManager.EveNoteFound(p_objNote);
                    }
                
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
        }

        /// <summary>
        /// When the event arrives off the UI thread, the Invoke below re-enters this method. The
        /// counter increment and the Clear then run once on each thread.
        /// </summary>
        private void m_objReaderManager_eveMailBoxFound(object p_obj)
        {
            // The count starts at -1, so the first mailbox found gets 0.
            mailboxCnt = mailboxCnt + 1;
            string METHOD_NAME = "m_objReaderManager_eveMailBoxFound";
            try
            {
                // The folder map is cleared per mailbox, so GetFolderItems walks only the folders
                // of the current mailbox.
                m_FolderInfo.Clear();
                Mailbox mailbox = (Mailbox)p_obj;
                if (m_objMainForm.tveFolderList.InvokeRequired)
                {
                    // Invoke waits, so the mailbox's tree node exists before the reader goes on to
                    // raise folder events that look for it.
                    m_objMainForm.tveFolderList.Invoke(new ReaderManager.MailboxFound(this. m_objReaderManager_eveMailBoxFound), p_obj);
                }

                else
                {
                    // An export or the one-page merge hands this mailbox to the writer.
                    if (m_ExportTypeAs != null)
                        m_objWriterManager.MailBoxFound(p_obj, m_SrcPath, m_DestPath);
                    try
                    {
                        TagProperties tagprops = new TagProperties();

                        tagprops.ParentID = mailbox.m_objMailboxID.m_strMailboxID;
                        tagprops.Path = mailbox.m_strMailboxName;
                        tagprops.Name = mailbox.m_objMailboxID.m_strMailboxID;
                        TreeNode rootnode = null;
                        // A single "Root" node, named "101", is created the first time. Every
                        // mailbox is added beneath it.
                        if (m_objMainForm.tveFolderList.Nodes.Count == 0)
                        {
                            rootnode = new TreeNode("Root");
                            rootnode.Name = "101";
                            rootnode.Checked = true;
                            m_objMainForm.tveFolderList.Nodes.Add(rootnode);
                        }

                        // Mailboxes always attach under the first top-level node, whether it was
                        // created just now or earlier.
                        TreeNode parentnode = m_objMainForm.tveFolderList.Nodes[0];

                        rootnode = new TreeNode(mailbox.m_strMailboxName);
                        // The node's Name is the mailbox id, so the folder handler's Find by
                        // parent id can locate it as the parent of top-level folders.
                        rootnode.Name = mailbox.m_objMailboxID.m_strMailboxID;
                        rootnode.Tag = tagprops;
                        rootnode.Checked = true;
                        parentnode.Nodes.Add(rootnode);
                        m_objMainForm.tveFolderList.Nodes[0].Expand();

                        m_objMainForm.tveFolderList.Nodes[0].ExpandAll();

                    }
                    catch (Exception e)
                    {


                    }
                    if (!String.IsNullOrEmpty(mailbox.m_strMailboxName))
                    {
                        // An empty mailbox name keeps the previous name, which createMainRootNode
                        // and addSubNodeToMainRoot compare against.
                        mailboxName = mailbox.m_strMailboxName;
                    }

                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
        }

        /// <summary>
        /// Must run on the UI thread before addSubFolders, which starts from the node remembered
        /// here.
        /// </summary>
        public void addRootNode(string p_RootNode)
        {
            this.m_ParentNode = m_objMainForm.tveFolderList.Nodes.Add(p_RootNode);
        }


        /// <summary>
        /// Walks one backslash-separated path from m_ParentNode, reusing a child whose text matches
        /// and creating it otherwise. Only newly created nodes take IsPrevChecked.
        /// </summary>
        public void addSubFolders(string strfolder, bool IsPrevChecked)
        {
            // Empty segments from leading, trailing or doubled backslashes are skipped. Existing
            // nodes are reused by exact, case-sensitive text.
            string[] strarfolder = strfolder.Split('\\');
            TreeNode tmpRootNode = m_ParentNode;

            try
            {
                foreach (string folder in strarfolder)
                {
                    if (String.IsNullOrEmpty(folder))
                    {
                        continue;
                    }

                    TreeNode childNode = new TreeNode(folder);
                    childNode.Text = folder;

                    if (NodeExists(tmpRootNode, folder))
                    {
                        for (int i = 0; i < tmpRootNode.Nodes.Count; i++)
                        {
                            if (tmpRootNode.Nodes[i].Text == folder)
                            {
                                tmpRootNode = tmpRootNode.Nodes[i];
                                break;
                            }
                        }
                    }
                    else
                    {
                        TreeNode TreeNode_ = new TreeNode(folder);
                        TreeNode_.Checked = IsPrevChecked;
                        int Node_addCount = tmpRootNode.Nodes.Add(TreeNode_);
                        TreeNode_ = tmpRootNode.Nodes[Node_addCount];

                        // New nodes take the icon of their parent when the path has more than one
                        // segment.
                        if (String.IsNullOrEmpty(TreeNode_.ImageKey))
                        {
                            // The count includes empty segments, so a path like \Inbox, which
                            // splits into an empty part and Inbox, also takes its parent's icon.
                            if (strarfolder.Length > 1)
                            {
                                TreeNode_.ImageKey = tmpRootNode.ImageKey;
                                TreeNode_.SelectedImageKey = TreeNode_.ImageKey;
                            }
                            else
                            {
                                TreeNode_.SelectedImageKey = TreeNode_.ImageKey;
                            }
                        }

                        tmpRootNode = TreeNode_;
                    }
                }

            }
            catch (Exception e)
            {
                m_objLogFile.Error(e.Message);
                m_objLogFile.Error(e.StackTrace);
            }

        }

        /// <summary>
        /// Checks only the direct children of the given node, using exact, case-sensitive text.
        /// </summary>
        public bool NodeExists(TreeNode parentNode, string key)
        {
            int i = 0;
            foreach (TreeNode node in parentNode.Nodes)
            {
                i++;
                if (node.Text == key)
                {
                    return true;
                }

            }

            // node not found
            return false;
        }

        /// <summary>
        /// Records each folder in the lookup maps and places it in the form's tree under the node
        /// whose Name equals the folder's parent id. Folders whose parent is not in the tree stay
        /// in the maps but get no node.
        /// </summary>
        private void m_objReaderManager_eveFolderFound(object p_obj)
        {
            string METHOD_NAME = "m_objReaderManager_eveFolderFound";
            try
            {
                // Stored in a field so that the replay on the UI thread passes the same folder
                // object back in.
                objFolder = (Folder)p_obj;

                // Trimming removes backslashes at both ends, so \IPMRoot\Inbox\ becomes
                // IPMRoot\Inbox, and the replacement below turns that into Inbox.
                String FolderPath = objFolder.m_folderPath.Trim('\\');
                // The IPMRoot prefix is stripped so that stored paths match what the user sees.
                // View and search folders never enter the lists.
                if (FolderPath.Contains("IPMRoot\\"))
                {
                    FolderPath = FolderPath.Replace("IPMRoot\\", "").Trim();
                }
                if (!FolderPath.Contains("IPM_COMMON_VIEWS") && 
                        !FolderPath.Contains("IPM_VIEWS") && 
                        !FolderPath.Contains("Search Root"))
                {

                    // Folders are deduplicated by id and, separately, by path. A second folder
                    // with an already seen path is kept for reading, but it does not get its own
                    // entry in m_FolderList.
                    if (!m_FolderInfo.ContainsKey(objFolder.m_objFolderID.m_strFolderID))
                    {
                        m_FolderInfo.Add(objFolder.m_objFolderID.m_strFolderID, objFolder);
                        if (!m_AllFolderPaths.Contains(FolderPath))
                        {
                            m_AllFolderPaths.Add(FolderPath);
                            m_FolderList.Add(FolderPath, objFolder);
                        }
                    }

                    // On a worker thread, the data is recorded first and the call is then replayed
                    // on the UI thread. The replay finds the id already stored, so the lists are
                    // not filled twice.
                    if (m_objMainForm.tveFolderList.InvokeRequired)
                {
                    m_objMainForm.tveFolderList.Invoke(new ReaderManager.FolderFound(this.m_objReaderManager_eveFolderFound), objFolder);
                }

                else
                {
                    try
                    {
                        Folder s = (Folder)p_obj;
                        TagProperties tagprops = new TagProperties();

                        tagprops.FolderID = s.m_objFolderID;
                        tagprops.ParentID =s.m_parentFolderID;
                        tagprops.Path = s.m_folderPath;
                        tagprops.Name =s.m_strFolderName;
                        TreeNode rootnode = null;
                        // If the mailbox handler has not already created the tree's top node, the
                        // first folder becomes the top node, labelled with its mailbox name.
                        if (m_objMainForm.tveFolderList.Nodes.Count == 0)
                        {
                            rootnode = new TreeNode(objFolder.m_strMailboxName);
                            rootnode.Name = tagprops.FolderID.m_strFolderID;
                            rootnode.Tag = tagprops;
                            rootnode.Checked = true;
                            m_objMainForm.tveFolderList.Nodes.Add(rootnode);
                        }
                        else
                        {
                            // Find searches all levels by node Name, which holds the folder id.
                            // When the id matches 2 to 10 nodes, the last match becomes the
                            // parent. For one match or more than ten, the first match is used.
                            TreeNode[] matchingNodes = m_objMainForm.tveFolderList.Nodes[0].Nodes.Find(tagprops.ParentID.ToString(), true);
                            if (matchingNodes.Length > 0)
                            {
                                if (matchingNodes.Length == 2)
                                {
                                    TreeNode parentnode = matchingNodes[1];

                                    rootnode = new TreeNode(tagprops.Name);
                                    rootnode.Name = tagprops.FolderID.m_strFolderID;
                                    rootnode.Tag = tagprops;
                                    // Uses the first image key of the form's icon list. If that
                                    // list is empty, the exception is logged by the inner catch
                                    // and the folder gets no node.
                                    rootnode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0].ToString();
                                    rootnode.Checked = true;
                                    parentnode.Nodes.Add(rootnode);

                                }
                                else if (matchingNodes.Length == 3)
                                {
                                    TreeNode parentnode = matchingNodes[2];

                                    rootnode = new TreeNode(tagprops.Name);
                                    rootnode.Name = tagprops.FolderID.m_strFolderID;
                                    rootnode.Tag = tagprops;
                                    rootnode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0].ToString();
                                    rootnode.Checked = true;
                                    parentnode.Nodes.Add(rootnode);
                                }
                                else if (matchingNodes.Length == 4)
                                {
                                    TreeNode parentnode = matchingNodes[3];

                                    rootnode = new TreeNode(tagprops.Name);
                                    rootnode.Name = tagprops.FolderID.m_strFolderID;
                                    rootnode.Tag = tagprops;
                                    rootnode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0].ToString();
                                    rootnode.Checked = true;
                                    parentnode.Nodes.Add(rootnode);
                                }
                                else if (matchingNodes.Length == 5)
                                {
                                    TreeNode parentnode = matchingNodes[4];

                                    rootnode = new TreeNode(tagprops.Name);
                                    rootnode.Name = tagprops.FolderID.m_strFolderID;
                                    rootnode.Tag = tagprops;
                                    rootnode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0].ToString();
                                    rootnode.Checked = true;
                                    parentnode.Nodes.Add(rootnode);
                                }
                                else if (matchingNodes.Length == 6)
                                {
                                    TreeNode parentnode = matchingNodes[5];

                                    rootnode = new TreeNode(tagprops.Name);
                                    rootnode.Name = tagprops.FolderID.m_strFolderID;
                                    rootnode.Tag = tagprops;
                                    rootnode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0].ToString();
                                    rootnode.Checked = true;
                                    parentnode.Nodes.Add(rootnode);
                                }
                                else if (matchingNodes.Length == 7)
                                {
                                    TreeNode parentnode = matchingNodes[6];

                                    rootnode = new TreeNode(tagprops.Name);
                                    rootnode.Name = tagprops.FolderID.m_strFolderID;
                                    rootnode.Tag = tagprops;
                                    rootnode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0].ToString();
                                    rootnode.Checked = true;
                                    parentnode.Nodes.Add(rootnode);
                                }
                                else if (matchingNodes.Length == 8)
                                {
                                    TreeNode parentnode = matchingNodes[7];

                                    rootnode = new TreeNode(tagprops.Name);
                                    rootnode.Name = tagprops.FolderID.m_strFolderID;
                                    rootnode.Tag = tagprops;
                                    rootnode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0].ToString();
                                    rootnode.Checked = true;
                                    parentnode.Nodes.Add(rootnode);
                                }
                                else if (matchingNodes.Length == 9)
                                {
                                    TreeNode parentnode = matchingNodes[8];

                                    rootnode = new TreeNode(tagprops.Name);
                                    rootnode.Name = tagprops.FolderID.m_strFolderID;
                                    rootnode.Tag = tagprops;
                                    rootnode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0].ToString();
                                    rootnode.Checked = true;
                                    parentnode.Nodes.Add(rootnode);
                                }
                                else if (matchingNodes.Length == 10)
                                {
                                    TreeNode parentnode = matchingNodes[9];

                                    rootnode = new TreeNode(tagprops.Name);
                                    rootnode.Name = tagprops.FolderID.m_strFolderID;
                                    rootnode.Tag = tagprops;
                                    rootnode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0].ToString();
                                    rootnode.Checked = true;
                                    parentnode.Nodes.Add(rootnode);
                                }
                                else
                                {
                                    TreeNode parentnode = matchingNodes[0];
                                    rootnode = new TreeNode(tagprops.Name);
                                    rootnode.Name = tagprops.FolderID.m_strFolderID;
                                    rootnode.Tag = tagprops;
                                    rootnode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0].ToString();
                                    rootnode.Checked = true;
                                    parentnode.Nodes.Add(rootnode);
                                }

                            }
                            m_objMainForm.tveFolderList.Nodes[0].ExpandAll();
                        }

                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(CLASS_NAME + "-->" + METHOD_NAME, ex);
                    }

                }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
        }


        public void createSubNode(TreeNode mainRootnode, Folder p_folderobj) { 
           try
            {
                char[] tok = {'\\'};
                string dummy = "\\";
                string dummyparent = "\\" ;

                string[] folderpath = p_folderobj.m_folderPath.Split(tok, StringSplitOptions.RemoveEmptyEntries);

                int i = 0;
                TreeNode p_TreeNode = mainRootnode;

                foreach (string pathname in folderpath)
                {
                    if (pathname.Equals(p_TreeNode.Text))
                    {
                        continue;
                    }
                    TreeNode childnode = new TreeNode(pathname);
                    childnode.Tag = pathname;
                }


            }
            catch (Exception e)
            {
 
            }
        
        }
        /// <summary>
        /// Function that gets fired when an email item is found; the item is passed to the writer
        /// when it lies within one of the selected date ranges (or no range is set)
        /// and the trial limit is not reached.
        /// </summary>
        /// <param name="p_obj">object that contains the email item</param>
        private void m_objReaderManager_eveMailFound(object p_obj)
        {
            string METHOD_NAME = "m_objReaderManager_eveMailFound";

            try
            {
                bool IsWithinRange = false;
                // An event object that is not a Mail fails this cast. The error is logged and the
                // item is skipped.
                Mail eMessage = (Mail)p_obj;
                // An empty date-range table means no filtering. Otherwise a mail passes only if
                // its sent day falls inside at least one row's range, and the first matching row
                // ends the scan.
                if (dateRangetd.Rows.Count > 0)
                {

                    foreach (DataRow row in dateRangetd.Rows)
                    {

                        DateTime firstDate = (DateTime)row.ItemArray[0];

                        DateTime secondDate = (DateTime)row.ItemArray[1];



                        // Both bounds are inclusive and are compared with SentOn.Date, which is
                        // midnight of the sent day. If a bound carries a time of day, that time is
                        // compared against midnight. For example, a second bound of 31 Jan 10:00
                        // still keeps a mail sent on 31 Jan at 23:50, because that mail's day is
                        // 31 Jan 00:00.
                        if (firstDate <= eMessage.SentOn.Date && secondDate >= eMessage.SentOn.Date)
                        {
                            IsWithinRange = true;
                            break;
                        }
                        else
                        {
                            IsWithinRange = false;
                        }
                    }
                }
                // Dropped mails never raise m_DemoCount, so the date filter runs before the trial
                // limit and filtered mails do not use up the trial allowance.
                if (IsWithinRange || dateRangetd.Rows.Count == 0)
                {
                    // The trial counter counts only mails that got past the date filter. Other
                    // item kinds count unconditionally in their own handlers.
                    m_DemoCount++;
                


               
                    // In the trial, items after the m_DemoVersion-th (15) are dropped. The counter
                    // is reset when each folder completes, so the limit is per folder. For
                    // example, a folder with 40 mails writes the first 15.
                    if (m_IsDemoVersion)
                    {

                        // Both branches apply the same limit. The merge flag does not change which
                        // mails are written.
                        if (m_objWriterManager.m_bIsMerge)
                        {
                            if (m_DemoCount <= m_DemoVersion)
                            {
                                m_objWriterManager.EveMailFound(p_obj);
                            }
                        }
                        else
                        {
                            if (m_DemoCount <= m_DemoVersion)
                            {
                                m_objWriterManager.EveMailFound(p_obj);
                            }
                        }

                    }
                    else
                    {
                        m_objWriterManager.EveMailFound(p_obj);
                    }
                
            }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }

        }
        /// <summary>
        /// This function calculates the percentage based on the
        /// number of listed files and updates the progress bar
        /// </summary>
        /// <param name="p_iPercentatge">integer variable that contains percentage</param>
        private void m_objReaderManager_eveUpdatePercent(int p_iPercentatge)
        {
            string METHOD_NAME = "m_objReaderManager_eveUpdatePercent";
            int count = m_objMainForm.dataGridView_Display.Rows.Count;
            // This is integer arithmetic. With 4 rows the step is 25, and a reader percentage of
            // 60 adds 60/25 = 2. With no rows the division throws before the try block.
            count = 100 / count;
            try
            {

                // The division here is integer division and truncates. With 4 rows, 59 adds 2, not
                // 2.36. With more than 100 rows the step is 0, and this division throws inside the
                // try, which is logged.
                m_iPercentage = m_completedPercentage + p_iPercentatge / count;
                // The bar is set through Invoke so that only the UI thread touches the control.
                // The value 100 is handled separately below, so completion is reported only when
                // the process was not stopped.
                if (!(m_iPercentage == 100))
                {
                    if (m_objMainForm.progressBar_ExportReport.InvokeRequired)
                    {

                        m_objMainForm.progressBar_ExportReport.Invoke(new m_DeleUpdatePer(this.UpdatePer));
                    }
                }

                if (m_iPercentage == 100 && !m_IsReaderStopped)
                {

                    // No InvokeRequired check is needed here. Invoke also works from the UI thread
                    // and then runs UpdatePer directly.
                    m_objMainForm.progressBar_ExportReport.Invoke(new m_DeleUpdatePer(this.UpdatePer));
                }

                Application.DoEvents();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }

        }

        /// <summary>
        /// Float version of the percent mapping, driving the merge/join bar. Zero rows give
        /// infinity or NaN instead of an exception.
        /// </summary>
        private void CalculatePercentage (float p_iPercentatge)
            {
                string METHOD_NAME = "m_objReaderManager_eveUpdatePercent";
                float count = m_objMainForm.dataGridView_Display.Rows.Count;
                try
                {

                    // This maps a per-file percentage onto the whole batch. For example, with 2
                    // files, 50 already completed and 40 for the current file, the result is 50 +
                    // 40/2 = 70.
                    m_iPercentage = m_completedPercentage + p_iPercentatge / count;
                    // Values other than exactly 100 reach the bar only through Invoke from a
                    // worker thread. On the UI thread they are computed but not shown until a
                    // later update.
                    if (!(m_iPercentage == 100))
                    {
                        if (m_objMainForm.progressBarMeregJoin.InvokeRequired)
                        {

                            m_objMainForm.progressBarMeregJoin.Invoke(new m_DeleUpdatePer(this.UpdatePer));
                        }
                    }

                    if (m_iPercentage == 100 && !m_IsReaderStopped)
                    {

                        m_objMainForm.progressBarMeregJoin.Invoke(new m_DeleUpdatePer(this.UpdatePer));
                    }

                    Application.DoEvents();
                }
                catch (Exception ex)
                {
                    m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
                }

            }




        /// <summary>
        /// to update the progress bar to indicate the value of the percentage
        /// </summary>
        private void UpdatePer()
        {
            string METHOD_NAME = "UpdatePer";


            try
            {
                m_objExportedPSTDetails = m_objMainForm.m_objExportedPSTDetails;
                if (!(m_iPercentage == 100))
                {
                    m_objMainForm.progressBar_ExportReport.Value = m_objMainForm.progressBarMeregJoin.Value = (int)m_iPercentage;
                  
                }


                if (m_iPercentage == 100)
                {
                    m_objMainForm.progressBar_ExportReport.Value = m_objMainForm.progressBarMeregJoin.Value = (int)m_iPercentage;
                    m_objMainForm.processCompleted = true;
                    m_objLogFile.Error("<--- Export Completed --->");

                    m_objLogFile.Error("************************  END TIME : " + DateTime.Now.TimeOfDay.ToString() + "  ************************");

                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
        }

        /// <summary>
        /// Gives every column automatic sorting again, reversing DisableExportGridSorting.
        /// </summary>
        private void SortAfterExport()
        {
            foreach (DataGridViewColumn column in m_objMainForm.dataGridView_DisplayExport.Columns)
            {
                m_objMainForm.dataGridView_DisplayExport.Columns[column.Name].SortMode = DataGridViewColumnSortMode.Automatic;
            }

        }

        /// <summary>
        /// Calendar items count toward the same per-folder trial limit as every other kind.
        /// </summary>
        private void m_objReaderManager_eveCalFound(AppointmentItem p_objAppointment)
        {
            string METHOD_NAME = "m_objReaderManager_eveCalFound";
            try
            {

                m_DemoCount++;


                if (m_IsDemoVersion)
                {

                    if (m_objWriterManager.m_bJoin)
                    {
                        if (m_DemoCount <= m_DemoVersion)
                        {
                            m_objWriterManager.EveCalFound(p_objAppointment);
                        }
                    }
                    else
                    {
                        if (m_DemoCount <= m_DemoVersion)
                        {
                            m_objWriterManager.EveCalFound(p_objAppointment);
                        }
                    }
                }

                else
                {
                    m_objWriterManager.EveCalFound(p_objAppointment);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }

        }


        /// <summary>
        /// Same pattern for contacts: count first, then write only while within the trial limit, or
        /// always outside the trial.
        /// </summary>
        private void m_objReaderManager_eveContFound(ContactItem p_objContact)
        {
            string METHOD_NAME = "m_objReaderManager_eveContFound";
            try
            {
                m_DemoCount++;
               
                    if (m_IsDemoVersion)
                    {

                        if (m_objWriterManager.m_bJoin)
                        {
                            if (m_DemoCount <= m_DemoVersion)
                            {
                                m_objWriterManager.EveContFound(p_objContact);
                            }
                        }
                        else
                        {
                            if (m_DemoCount <= m_DemoVersion)
                            {
                                m_objWriterManager.EveContFound(p_objContact);
                            }
                        }
                    }

                    else
                    {
                        m_objWriterManager.EveContFound(p_objContact);
                    }
                
            }

            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }

        }

        /// <summary>
        /// Same pattern for journal items. The shared counter means an earlier item kind in the
        /// folder can use up the allowance.
        /// </summary>
        private void m_objReaderManager_eveJrnlFound(JournalItem p_objJournal)
        {
            string METHOD_NAME = "m_objReaderManager_eveJrnlFound";
            try
            {
                m_DemoCount++;
                

                    if (m_IsDemoVersion)
                    {

                        if (m_objWriterManager.m_bJoin)
                        {
                            if (m_DemoCount <= m_DemoVersion)
                            {
                                m_objWriterManager.EveJrnlFound(p_objJournal);
                            }
                        }
                        else
                        {
                            if (m_DemoCount <= m_DemoVersion)
                            {
                                m_objWriterManager.EveJrnlFound(p_objJournal);
                            }
                        }
                    }

                    else
                    {
                        m_objWriterManager.EveJrnlFound(p_objJournal);
                    }
                
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);

            }

        }

        /// <summary>
        /// Same pattern for tasks. The counter rises even outside the trial, which is harmless
        /// because it is reset per folder.
        /// </summary>
        private void m_objReaderManager_eveTskFound(TaskItem p_objTask)
        {
            string METHOD_NAME = "m_objReaderManager_eveTskFound";
            try
            {
                m_DemoCount++;
               

                    if (m_IsDemoVersion)
                    {

                        if (m_objWriterManager.m_bJoin)
                        {
                            if (m_DemoCount <= m_DemoVersion)
                            {
                                m_objWriterManager.EveTaskFound(p_objTask);
                            }
                        }
                        else
                        {
                            if (m_DemoCount <= m_DemoVersion)
                            {
                                m_objWriterManager.EveTaskFound(p_objTask);
                            }
                        }
                    }

                    else
                    {
                        m_objWriterManager.EveTaskFound(p_objTask);
                    }
                
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }


        }

        /// <summary>
        /// Same pattern for distribution lists. This handler is subscribed twice in
        /// RegisterReaderMgrEvents, but removing before adding leaves one subscription.
        /// </summary>
        private void m_objReaderManager_eveDistListFound(DistListItem p_objDistList)
        {
            string METHOD_NAME = "m_objReaderManager_eveDistListFound";
            try
            {
                m_DemoCount++;
               

                    if (m_IsDemoVersion)
                    {

                        if (m_objWriterManager.m_bJoin)
                        {
                            if (m_DemoCount <= m_DemoVersion)
                            {
                                m_objWriterManager.EveDistListItemFound(p_objDistList);
                            }
                        }
                        else
                        {
                            if (m_DemoCount <= m_DemoVersion)
                            {
                                m_objWriterManager.EveDistListItemFound(p_objDistList);
                            }
                        }
                    }

                    else
                    {
                        m_objWriterManager.EveDistListItemFound(p_objDistList);
                    }
                
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
        }
        /// <summary>
        /// This function stops the reader so that it won't read remaining emails in the pst file
        /// </summary>
        /// <returns>returns true if success else returns false</returns>
        public bool StopProcess()
        {
            string METHOD_NAME = "StopProcess";
            bool bResult = false;
            try
            {
                // Stopping acts only while a scan is still running. The bar is then driven to 100
                // so that the UI finishes.
                if (!m_ScanComplete)
                {
                    try
                    {
                        bResult = m_objReaderManager.m_objIReader2.StopProcess();
                        m_IsReaderStopped = bResult;
                        // From a worker thread the value goes 0 and then 100, so UpdatePer sets
                        // processCompleted to true. The last step below sets it back to false,
                        // which leaves a stopped run marked not completed.
                        m_iPercentage = 0;
                        m_objReaderManager.ScanCount = 0;
                        m_objReaderManager.m_recordCount = 0;
                        if (m_objMainForm.progressBar_ExportReport.InvokeRequired)
                        {
                            m_iPercentage = 100;
                            m_objMainForm.progressBar_ExportReport.Invoke(new m_DeleUpdatePer(UpdatePer));

                        }
                        else
                        {
                            m_objMainForm.progressBar_ExportReport.Value = 100;
                            Application.DoEvents();
                        }
                        // In Merge mode the file row at m_ExportRowIndex is marked Stopped. A
                        // missing row is ignored.
                        if (m_objMainForm.radioButtonMerge.Checked)
                        {
                            try
                            {
                                m_objMainForm.dataGridView_DisplayExport.Rows[m_ExportRowIndex].Cells[3].Value = "Stopped";
                            }
                            catch (Exception ex) { }
                        }

                        // The writer is released before the temporary folders are removed.
                        m_objWriterManager.m_IWriterObj.Release();
                        try
                        {
                            // Directory.Delete without the recursive option throws if anything is
                            // left in the folder. Such failures are swallowed, so stopping still
                            // completes.
                            m_objMainForm.ProcessTempPath(MessageClass.TempPath);
                            if (Directory.Exists(Application.StartupPath + "\\Report"))
                            {
                              m_objMainForm.ProcessTempPath(Application.StartupPath + "\\Report");
                                Directory.Delete(Application.StartupPath + "\\Report");
                            }


                            if (Directory.Exists(Application.StartupPath + "\\Temp"))
                            {
                                m_objMainForm.ProcessTempPath(Application.StartupPath + "\\Temp");
                                    Directory.Delete(Application.StartupPath + "\\Temp");
                            }
                        }
                        catch (Exception e) { }
                        // This flag is set last. Export, JoinPST and MergePSTStart check it to end
                        // their loops.
                        m_ProcessStopped = true;
                        m_objMainForm.processCompleted = false;

                    }
                    catch (Exception objException)
                    {
                        m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, objException);
                    }
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, objException);
            }
            finally
            {
            }
            return bResult;
        }

        /// <summary>
        /// Routes a count to the report grid by item type. Notes use the contact updater, and
        /// unknown types use the calendar updater. All updaters write the same Column_Item_count
        /// cell, so the count reported last for a file is what the grid shows.
        /// </summary>
        public void DisplayCount(int p_iCount, ItemInfo p_objItemInfo, string p_MailBoxName)
        {
            string METHOD_NAME = "DisplayCount";

            try
            {
                switch (p_objItemInfo.Type)
                {
                    case ItemType.Calendar:
                        updateCalCount(p_iCount, p_MailBoxName);
                        break;
                    case ItemType.Contact:
                        updateContCount(p_iCount, p_MailBoxName);
                        break;
                    case ItemType.Journal:
                        updateJrnlCount(p_iCount, p_MailBoxName);
                        break;
                    case ItemType.MailMessage:
                        updateMailCount(p_iCount, p_MailBoxName);
                        break;
                    case ItemType.Task:
                        updateTaskCount(p_iCount, p_MailBoxName);
                        break;
                    case ItemType.ContactGroup:
                        updateDistListCount(p_iCount, p_MailBoxName);
                        break;
                    case ItemType.Note:
                        updateContCount(p_iCount, p_MailBoxName);
                        break;
                    default:
                        updateCalCount(p_iCount, p_MailBoxName);
                        break;


                }

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }

        }


        /// <summary>
        /// Adds a row through the current file's report generator, which must already exist.
        /// </summary>
        public void updateReport(ReportDetails p_reportDetails, List<string> p_reportValues)
        {
            m_obj_report.AddDetails(p_reportDetails, p_reportValues);
        }
        /// <summary>
        /// Writes the mail count into the export grid row of the file currently being written.
        /// </summary>
        public void updateMailsCount(int p_MailCount, string p_strMailBoxName)
        {
            updateDisplayExportCell("Column_Mail", p_MailCount.ToString(), p_strMailBoxName);
        }

        /// <summary>
        /// Writes one cell of the one-page merge's grid, in the row of the file being written.
        /// </summary>
        private void updateDisplayExportCell(string p_strColumn, object p_Value, string p_strMailBoxName)
        {
            string METHOD_NAME = "updateDisplayExportCell";
            try
            {

                // Only the first matching row is written. A row whose OSTName cell is null throws,
                // and the error is logged with nothing written.
                foreach (DataGridViewRow row in m_objMainForm.dataGridView_DisplayExport.Rows)
                {
                    // The row must match both the file name and the index of the file currently
                    // being written.
                    if (row.Cells["Column_OSTName"].Value.ToString() == p_strMailBoxName && m_CurrentFileIndex == row.Index)
                    {
                        row.Cells[p_strColumn].Value = p_Value;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
        }
        /// <summary>
        /// Updates the first report-grid row whose file name matches. If the same file name is
        /// listed twice, only its first row changes.
        /// </summary>
        private void updateCalCount(int p_Count, string p_strMailBoxName)
        {
            string METHOD_NAME = "updateCalCount";
            try
            {

                foreach (DataGridViewRow row in m_objMainForm.dataGridView_ExportDisplyReport.Rows)
                {
                    if (row.Cells["Column_PST_file_name"].Value.ToString() == p_strMailBoxName)
                    {
                        row.Cells["Column_Item_count"].Value = p_Count;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
        }
        /// <summary>
        /// Writes the count into both grids: the report grid by file name, and the export grid
        /// through the current-file index.
        /// </summary>
        public void updateDuplicateCount(int p_DuplicateCount, string p_strMailBoxName)
        {
            string METHOD_NAME = "updateCalCount";
            m_TotalDuplicateCnt++;
            try
            {
                foreach (DataGridViewRow row in m_objMainForm.dataGridView_ExportDisplyReport.Rows)
                {
                    if (row.Cells["Column_PST_file_name"].Value.ToString() == p_strMailBoxName )
                    {
                        row.Cells["Column_duplicate_items"].Value = p_DuplicateCount;
                        break;
                    }
                }
                updateDisplayExportCell("Column_Duplicate", p_DuplicateCount, p_strMailBoxName);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
        }
        /// <summary>
        /// Same lookup as the calendar updater: first row with a matching name, and the count goes
        /// to the shared item-count column.
        /// </summary>
        private void updateMailCount(int p_Count, string p_strMailBoxName)
        {
            string METHOD_NAME = "updateMailCount";
            try
            {
                foreach (DataGridViewRow row in m_objMainForm.dataGridView_ExportDisplyReport.Rows)
                {
                    if (row.Cells["Column_PST_file_name"].Value.ToString() ==  p_strMailBoxName)
                    {
                        row.Cells["Column_Item_count"].Value = p_Count;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
        }

        /// <summary>
        /// Also used for notes. It overwrites the shared item-count column, like its siblings.
        /// </summary>
        private void updateContCount(int p_Count, string p_strMailBoxName)
        {
            string METHOD_NAME = "updateContCount";
            try
            {
                foreach (DataGridViewRow row in m_objMainForm.dataGridView_ExportDisplyReport.Rows)
                {
                    if (row.Cells["Column_PST_file_name"].Value.ToString() == p_strMailBoxName)
                    {
                        row.Cells["Column_Item_count"].Value = p_Count;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
        }
        /// <summary>
        /// Journal counts go to the same item-count column, replacing whatever count was written
        /// last.
        /// </summary>
        private void updateJrnlCount(int p_Count, string p_strMailBoxName)
        {
            string METHOD_NAME = "updateJrnlCount";
            try
            {
                foreach (DataGridViewRow row in m_objMainForm.dataGridView_ExportDisplyReport.Rows)
                {
                    if (row.Cells["Column_PST_file_name"].Value.ToString() == p_strMailBoxName)
                    {
                        row.Cells["Column_Item_count"].Value = p_Count;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
        }
        /// <summary>
        /// Task counts go to the same column, so only the most recent kind's count stays visible.
        /// </summary>
        private void updateTaskCount(int p_Count, string p_strMailBoxName)
        {
            string METHOD_NAME = "updateTaskCount";
            try
            {
                foreach (DataGridViewRow row in m_objMainForm.dataGridView_ExportDisplyReport.Rows)
                {
                    if (row.Cells["Column_PST_file_name"].Value.ToString() ==p_strMailBoxName )
                    {
                        row.Cells["Column_Item_count"].Value = p_Count;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
        }
        /// <summary>
        /// Distribution-list counts also go to the shared column of the first matching row.
        /// </summary>
        private void updateDistListCount(int p_Count, string p_strMailBoxName)
        {
            string METHOD_NAME = "updateDistListCount";
            try
            {
                foreach (DataGridViewRow row in m_objMainForm.dataGridView_ExportDisplyReport.Rows)
                {
                    if (row.Cells["Column_PST_file_name"].Value.ToString() == p_strMailBoxName)
                    {
                        row.Cells["Column_Item_count"].Value = p_Count;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
        }

        /// <summary>
        /// Same write as the other count updaters, but for sticky-note counts.
        /// </summary>
        private void updateStickyNoteCount(int p_Count, string p_strMailBoxName)
        {
            string METHOD_NAME = "updateStickyNoteCount";
            try
            {
                foreach (DataGridViewRow row in m_objMainForm.dataGridView_ExportDisplyReport.Rows)
                {
                    if (row.Cells["Column_PST_file_name"].Value.ToString() == p_strMailBoxName)
                    {
                        row.Cells["Column_Item_count"].Value = p_Count;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
        }

        /// <summary>
        /// Scan phase for Merge or Join. It sets the mode from the radio buttons, clears the shared
        /// lists, and opens a reader for each listed file so that folder events fill the path lists
        /// across all files. With neither button checked, the previous flags stay.
        /// </summary>
        public void MergeJoin()
        {
            string METHOD_NAME = "MergeJoin";
            try {
                if (m_objMainForm.radioButtonMerge.Checked)
                {
                    m_bIsMerge = true;
                    m_bJoin = false;
                    // Only the writer's join flag is cleared here. The writer's merge or join flag
                    // is set later by MergePSTStart.
                    m_objWriterManager.m_bJoin = false;
                }

                if (m_objMainForm.radioButtonJoin.Checked)
                {
                    m_bIsMerge = false;
                    m_objWriterManager.m_bIsMerge = false;
                    m_bJoin = true;
                }

                m_SourceFilePaths.Clear();
                m_objReaderManager.ReaderList.Clear();
                m_AllFolderPaths.Clear();
                m_FolderList.Clear();
                foreach (DataGridViewRow row in m_objMainForm.dataGridView_Display.Rows)
                {
                    string tmpPath = (string)row.Cells[1].Value;
                    m_SrcPath = tmpPath;
                    m_SourceFilename = Path.GetFileName(m_SrcPath);
                    // All scanned files get the same Temp destination. The real destination is set
                    // when MergePSTStart asks for the writer.
                    m_DestPath = "\\Temp";
                    if (scanStop)
                    {
                        break;
                    }
                    m_objReaderManager.GetReader(tmpPath, m_DestPath);

                    // Duplicate grid entries are read again but listed only once, so MergePSTStart
                    // visits each file once.
                    if (!m_SourceFilePaths.Contains(tmpPath)) m_SourceFilePaths.Add(tmpPath);
                }
            }
            catch (Exception e)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, e);
            }
        }

        /// <summary>
        /// Only records the request. MergeJoin's loop sees it before the next file, and the current
        /// reader is not stopped.
        /// </summary>
        public void stopScanSet(bool flag)
        {
            scanStop = flag;

        }

        /// <summary>
        /// Passing true stops the reader manager. If that succeeds, the lists are cleared so the
        /// next scan starts empty, and if it fails they are kept. Passing false only clears the
        /// flag.
        /// </summary>
        public void stopScanFile(bool flag) // to stop scanning which has been aborted by the user
        {
            scanStop = flag;
            if (scanStop)
            {
                bool isStopped = m_objReaderManager.StopReaderProcess();
                if (isStopped)
                {
                    try
                    {
                        m_SourceFilePaths.Clear();
                        m_objReaderManager.ReaderList.Clear();
                        m_AllFolderPaths.Clear();
                        m_FolderList.Clear();
                    }
                    catch (Exception ex) { }
                }
                else
                {

                }
            }
        }
        /// <summary>
        /// Write phase after MergeJoin. It picks the output folder, sets the mode and date filter,
        /// creates the writer, chooses the folder list, and then for each source file walks the
        /// list, reading items only for paths that belong to that file. It writes one report per
        /// file and marks that file's grid row.
        /// </summary>
        public void MergePSTStart(ArrayList p_folderList, string mergejoinoption, ArrayList p_foldersPath, CheckItemType checkItemType, DataTable dataTable, string password)
        {
            string METHOD_NAME = "MergePSTStart";

            IReader2 p_objIReader2 = null;
            bool withOutlook = m_objMainForm.withoutlook;
            string  outlookProfileName = m_objMainForm.m_OutlookProfName;

            int filesCount = m_SourceFilePaths.Count;
            m_ProcessStopped = false;
            m_FolderCompleted = 0;
            m_completedPercentage = 0;
            m_destinationPath = m_objMainForm.m_DestinationPath;
            // A numbered output folder is created only when the run is not merging into an
            // existing file and no Outlook profile name is set.
            if (!m_objMainForm.rdobtnMergeExistingPst.Checked && string.IsNullOrEmpty(outlookProfileName))
            {
                string outputFolderPath = m_destinationPath + "\\BrivaVo";
                try
                {
                    if (Directory.Exists(outputFolderPath))
                    {
                        // This picks the first free output folder name: BrivaVo, then BrivaVo(1),
                        // BrivaVo(2), and so on. It replaces the last path segment on every try.
                        int suffixNumber = 1;
                        
                        while (Directory.Exists(outputFolderPath))
                        {
                            outputFolderPath = outputFolderPath.Substring(0, outputFolderPath.LastIndexOf("\\")) + "\\BrivaVo("+ suffixNumber++.ToString() + ")";
                        }

                        Directory.CreateDirectory(outputFolderPath);
                    }
                    else
                    {
                        Directory.CreateDirectory(outputFolderPath);
                    }
                }
                catch (Exception ex)
                {
                    // Without its output folder the run cannot write; the worker's completion reports the error.
                    m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
                    throw;
                }
                // Data, reports and the form all point at the newly created folder. When merging
                // into an existing file or an Outlook profile, the chosen destination is kept as it is.
                m_objMainForm.m_DestinationPath = outputFolderPath;
                m_destinationPath = outputFolderPath;
                m_objMainForm.m_ReportDestPath = outputFolderPath;
            }
            try
            {
                // The table replaces the mail date filter for the whole run. A null table makes
                // each mail event throw on the row count, which is logged, so no mails are
                // written.
                dateRangetd = dataTable;
                // The option is compared exactly and case-sensitively. Any other value sets
                // neither writer flag, and the per-file loop then runs neither walk.
                if (mergejoinoption.Equals("Merge"))
                {

                    m_objWriterManager.m_bIsMerge = true;
                    if (m_objMainForm.groupboxMergedPSTInfo.InvokeRequired)
                    {
                        m_objMainForm.Invoke(new GroupBoxPSTInfoChangeTextMerge(ChangeTextPSTInfoMerge));
                    }
                }
                else if (mergejoinoption.Equals("Join"))
                {

                    m_objWriterManager.m_bJoin = true;
                    if (m_objMainForm.groupboxMergedPSTInfo.InvokeRequired)
                    {
                        m_objMainForm.Invoke(new GroupBoxPSTInfoChangeTextJoin(ChangeTextPSTInfoJoin));
                    }
                }

                // The writer is created before the empty-list check, so it exists even when the
                // method returns early.
                m_objWriterManager.GetWriter("pst", "sourcepath", m_destinationPath,withOutlook,outlookProfileName, password);

                // An empty folder-path list stops the run. A null list falls through to the choice
                // below.
                if (p_foldersPath != null && p_foldersPath.Count == 0)
                {
                    return;
                }
                // This chooses which folder list drives the run. When the selected list is empty,
                // all collected paths are used. Otherwise the selected list is used.
                if (p_folderList.Count == 0 && p_folderList.Count <= p_foldersPath.Count)
                    m_folderLists = p_foldersPath;
                else if ((p_folderList.Count - filesCount) > 0 && (p_folderList.Count - filesCount) <= p_foldersPath.Count)
                    m_folderLists = p_folderList;
                else
                {
                    m_folderLists = p_folderList;

                }
                // The item-type filter goes into the shared scan parameters that every
                // GetFolderItems call below uses.
                m_objReaderManager.m_objGetScanParams.m_objGetParams.ObjectFilter.ObjChkItemType = checkItemType;

                // With no readers from MergeJoin, the writer exists but no file is processed and
                // no rows are added.
                if (m_objReaderManager.ReaderList.Count > 0)
                {
                    foreach (string strOstPath in m_SourceFilePaths)
                    {
                        if (m_ProcessStopped) break;
                        // The reader is looked up by the exact source path. A missing entry leaves
                        // it null, so every folder request for that file throws and is skipped by
                        // the per-folder catch.
                        m_objReaderManager.ReaderList.TryGetValue(strOstPath, out p_objIReader2);
                        // The manager's current reader is switched too, so other code that uses it
                        // works on the same file.
                        m_objReaderManager.m_objIReader2 = p_objIReader2;
                        string SourceFileName = Path.GetFileName(strOstPath);
                        m_FileNameReport = SourceFileName;

                        m_obj_report = new ReportGenerator();
                        ExportReport = null;
                        FailedReport = null;
                        if (m_objMainForm.dataGridView_ExportDisplyReport.InvokeRequired)
                        {
                            m_objMainForm.dataGridView_DisplayExport.Invoke(new m_DelUpdtRow(AddReportRow));
                        }
                        if (mergejoinoption.Equals("Merge"))
                        {
                            foreach (string tmpPath in m_folderLists)
                            {
                                if (m_ProcessStopped) break;
                                Folder ffolder = null;
                                try
                                {
                                    // The counter moves before the exclusion checks, so skipped
                                    // folders still count as processed.
                                    m_FolderCompleted += 1;
                                    if (m_objMainForm.m_ExcludeJunksFolder)
                                    {
                                        if (tmpPath.Contains("Junk E-mail"))
                                        {
                                            continue;
                                        }
                                    }
                                    if (m_objMainForm.m_ExcludeDeletedItems)
                                    {
                                        if (tmpPath.Contains("Deleted Items"))
                                        {
                                            continue;
                                        }
                                    }
                                // Free/busy folders are always skipped, whatever their case.
                                if (tmpPath.ToLower().Contains("freebusy data"))
                                {
                                    continue;
                                }

                                    // Only the first folder stored for a path can be reached here,
                                    // because m_FolderList keeps one folder per path.
                                    m_FolderList.TryGetValue(tmpPath, out ffolder);
                                    if (ffolder != null)
                                    {
                                        // Merge skips the entry that equals the file name itself,
                                        // which is the root. It takes only paths that contain the
                                        // current source file name, so folders from other files in
                                        // the shared list are passed over.
                                        if (!tmpPath.Equals(SourceFileName) && tmpPath.Contains(SourceFileName))
                                        {
                                            m_JoinedFolderCount += 1;
                                            m_currentFolderPath = tmpPath;
                                        // The form's single-folder flag chooses which writer call
                                        // prepares the folder before its items are read.
                                        if (!m_objMainForm.checkSingleFolder)
                                        {
                                            m_objWriterManager.EveFolderFound(ffolder);
                                        }
                                        else
                                        {
                                            m_objWriterManager.EveFolderFoundSingleFolder(ffolder);
                                        }
                                        // Items come through this file's own reader, and the
                                        // resulting folder-completion event adds the report row
                                        // for m_currentFolderPath.
                                        p_objIReader2.GetFolderItems(m_objReaderManager.m_objGetScanParams.m_objGetParams, ffolder.m_objFolderID);


                                        }
                                    }
                                }
                                catch (Exception ex) { }
                            }
                        }
                        else if (mergejoinoption.Equals("Join"))
                        {
                            foreach (string tmpPath in m_folderLists)
                            {
                                if (m_ProcessStopped) break;
                                // Here the counter is raised before the try, with the same effect
                                // as in Merge: skipped folders still count.
                                m_FolderCompleted += 1;
                                Folder ffolder = null;
                                try
                                {
                                    if (m_objMainForm.m_ExcludeJunksFolder && tmpPath.Contains("Junk E-mail"))
                                    {
                                        continue;
                                    }

                                    if (m_objMainForm.m_ExcludeDeletedItems && tmpPath.Contains("Deleted Items"))
                                    {
                                        continue;
                                    }

                                if (tmpPath.ToLower().Contains("freebusy data"))
                                {
                                    continue;
                                }

                                    m_FolderList.TryGetValue(tmpPath, out ffolder);
                                    if (ffolder != null)
                                    {

                                        // Unlike Merge, Join also keeps the entry that equals the
                                        // file name, so each file keeps its own root branch.
                                        if (tmpPath.Contains(SourceFileName))
                                        {
                                            // Every folder sent to the writer is counted, even
                                            // those matched only by the file-name entry.
                                            m_JoinedFolderCount += 1;
                                            m_currentFolderPath = tmpPath;
                                        if (!m_objMainForm.checkSingleFolder)
                                        {
                                            m_objWriterManager.EveFolderFound(ffolder);
                                        }
                                        else
                                        {
                                            m_objWriterManager.EveFolderFoundSingleFolder(ffolder);
                                        }
                                            p_objIReader2.GetFolderItems(m_objReaderManager.m_objGetScanParams.m_objGetParams, ffolder.m_objFolderID);
                                        }
                                    }
                                }
                                catch (Exception ex) { }
                                }
                            }

                        // A report is saved only if a folder completed and created it. A file with
                        // no completed folders leaves no report.
                        if (ExportReport != null) m_obj_report.SaveReport(ExportReport);
                        if (FailedReport != null) m_obj_report.SaveReport(FailedReport);
                        if (m_objMainForm.dataGridView_ExportDisplyReport.InvokeRequired)
                        {
                            // Marks the report row at m_ReportRowIndex, which
                            // MarkReportRowCompleted skips after a stop click.
                            m_objMainForm.dataGridView_DisplayExport.Invoke(new m_DelUpdtRow1(MarkReportRowCompleted));
                        }
                        // m_ReportRowIndex indexes the report grid row for the next file, so it must
                        // match the order in which rows were added by AddReportRow.
                        m_ReportRowIndex++;
                    }
                }
            }
            catch (Exception e)
            {

            }
        }
        public delegate void GroupBoxPSTInfoChangeTextMerge();
        public delegate void GroupBoxPSTInfoChangeTextJoin();

        /// <summary>
        /// Sets the group box title for a Merge run. MergePSTStart calls it through Invoke when
        /// running off the UI thread.
        /// </summary>
        public void ChangeTextPSTInfoMerge()
        {
            m_objMainForm.groupboxMergedPSTInfo.Text = "Merged PST Information";
        }
        /// <summary>
        /// Sets the group box title for a Join run, under the same threading rule as
        /// ChangeTextPSTInfoMerge.
        /// </summary>
        public void ChangeTextPSTInfoJoin()
        {
            m_objMainForm.groupboxMergedPSTInfo.Text = "Joined PST Information";
        }

        public void MergeStart()
        {
        }

        public void JoinStart()
        {
        }




        /// <summary>
        /// Writes every listed file into one destination and builds a tree of it. For each file it
        /// adds a grid row, gets a writer, shows the destination info, adds the file's branch,
        /// scans the file, and requests its items through GetFolderItems. It then saves the
        /// reports, marks the row Completed and releases the writer.
        /// </summary>
        public void JoinPST()
        {
            string METHOD_NAME = "JoinPST";
            m_CountFile = m_FolderCompleted = 0;
            m_completedPercentage = 0;

            try
            {

                m_objWriterManager.mergePst();
                // The one-page merge writes "pst": each mailbox found is handed to the writer (its name
                // and counters), and the destination PST is the root of the tree built below.
                m_ExportTypeAs = "pst";
                // createMainRootNode builds a root only while mailboxName equals the destination
                // name. The mailbox event during the scan replaces mailboxName with the mailbox's
                // own name when that name is non-empty, so later files reuse the existing root
                // unless a mailbox has the same name.
                mailboxName = m_objWriterManager.m_strDestPstName;

                foreach (DataGridViewRow row in m_objMainForm.dataGridView_Display.Rows)
                {
                    m_NoOfOSTFile++;
                    ExportReport = null;
                    FailedReport = null;
                    m_obj_report = new ReportGenerator();

                    // The zero-based index matches the row added just below for this file.
                    m_ExportRowIndex = m_NoOfOSTFile - 1;
                    string tmpPath = (string)row.Cells[1].Value;
                    m_SrcPath = tmpPath;
                    m_DestPath = m_objWriterManager.m_strDestPstPath;
                    m_SourceFilename = m_FileNameReport = Path.GetFileName(m_SrcPath);
                    m_CountFile++;
                    // The demo's join limit counts the folders of each file.
                    m_JoinedFolderCount = 0;

                    if (m_objMainForm.dataGridView_DisplayExport.InvokeRequired)
                    {
                        // The row is added through an anonymous delegate on the UI thread, and it
                        // carries the current status, which may already be Stopped.
                        m_objMainForm.dataGridView_DisplayExport.Invoke((MethodInvoker)delegate { m_objMainForm.dataGridView_DisplayExport.Rows.Add(m_FileNameReport, 0, 0, m_Status); });
                    }
                    m_objWriterManager.GetWriter("pst", m_SrcPath, m_DestPath, m_NamingConvention, m_ConventionIndex);

                    if (m_objMainForm.dataGridView_DisplayExport.InvokeRequired)
                    {
                        m_objMainForm.dataGridView_DisplayExport.Invoke(new UpdateMergedPSTInfo(UpdateMergedPSTDetails));
                    }

                        addMainNode(m_objWriterManager.m_strDestPstName);

                    string ostName = row.Cells[1].Value.ToString();
                    ostName = Path.GetFileNameWithoutExtension(ostName);
                  
                        
                        // For a destination named all.pst and a source box1.ost, the branch shows
                        // box1 with the Tag all.pst\box1. Top-level folders land under it when the
                        // mailbox name without its extension is box1 and the destination path ends
                        // in all.pst.
                        addRootNodeToTreeView(ostName, 0, m_objWriterManager.m_strDestPstName + "\\" + ostName, m_objWriterManager.m_strDestPstName, 0);

                   

                    m_objReaderManager.GetReader(tmpPath, m_DestPath);
                    // The scan raises the mailbox and its folders only; the items come folder by folder.
                    GetFolderItems();

                    // Advanced after the file's items are read, so count updates during the next
                    // file target the next grid row.
                    m_CurrentFileIndex++;

                    // When stopped, the current file's report is not saved and its row is not
                    // marked completed.
                    if (m_ProcessStopped)
                    {
                        break;
                    }

                    // The percentage reached after each file becomes the base that the next file's
                    // progress is added onto.
                    m_completedPercentage = m_iPercentage;
                    if (ExportReport != null) m_obj_report.SaveReport(ExportReport);
                    if (FailedReport != null) m_obj_report.SaveReport(FailedReport);

                    // The row is chosen by index, so the export grid must not be re-sorted during
                    // the run.
                    m_objMainForm.Invoke((MethodInvoker)delegate { m_objMainForm.dataGridView_DisplayExport.Rows[m_ExportRowIndex].Cells[3].Value = "Completed"; });
                    // Each file's store is released before the next file's writer is requested.
                    m_objWriterManager.m_IWriterObj.Release();

                }
                // The form's completion flag reflects only whether a stop ended the loop, not
                // whether any file failed.
                if (m_ProcessStopped)
                    m_objMainForm.processCompleted = false;
                else
                    m_objMainForm.processCompleted = true;
            }
                catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
            // Only the run that asked for it removes duplicates.
            m_objWriterManager.m_bRemoveDuplicates = false;
        }


        /// <summary>
        /// This function initializes the status report details
        /// </summary>
        public void InitailizeExportReportDetails(string p_str_Source, string p_str_Destination)
        {
            string METHOD_NAME = "InitailizeReportDetails";
             
            try
            {
                List<string> values = new List<string>();
                ExportReport = new ReportDetails();
                if (m_objMainForm.chkBox_ReportFormat.Checked)
                {
                    ExportReport.m_format = m_ReportFormat.PDF;
                    ExportReport.m_reportPath = p_str_Destination + "\\Report\\Export Report\\" + p_str_Source + ".pdf";
                }
                else
                {
                    ExportReport.m_format = m_ReportFormat.CSV;
                    ExportReport.m_reportPath = p_str_Destination + "\\Report\\Export Report\\" + p_str_Source + ".csv";
                }
                ExportReport.m_Source = p_str_Source;
                ExportReport.m_Destination = p_str_Destination;
                values.Add("Folder Path");
                values.Add("Total Item Count");
                values.Add("Mails");
                values.Add("Calendar");
                values.Add("Contacts");
                values.Add("Distribution List");
                values.Add("Journals");
                values.Add("Task");
                values.Add("Notes");
                values.Add("Failed Count");
                values.Add("Duplicate Count");
                m_obj_report.GenerateReport(ExportReport, values);


            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
        }

        /// <summary>
        /// Builds the three-column fail report under Report\Fail Report, with the same naming as
        /// the export report, and tags it as a merge report.
        /// </summary>
        public void InitailizeFailReportDetails(string p_str_Source, string p_str_Destination)
        {
            string METHOD_NAME = "InitailizeReportDetails";

            try
            {
                List<string> values = new List<string>();
                FailedReport = new ReportDetails();
                if (m_objMainForm.chkBox_ReportFormat.Checked)
                {
                    FailedReport.m_format = m_ReportFormat.PDF;
                    FailedReport.m_reportPath = p_str_Destination + "\\Report\\Fail Report\\" + p_str_Source + ".pdf";
                }
                else
                {
                    FailedReport.m_format = m_ReportFormat.CSV;
                    FailedReport.m_reportPath = p_str_Destination + "\\Report\\Fail Report\\" + p_str_Source + ".csv";
                }
                FailedReport.m_ReportType = ReportType.MERGEPSTREPORT;
                FailedReport.m_Source = p_str_Source;
                FailedReport.m_Destination = p_str_Destination;
                values.Add("Folder Path");
                values.Add("Type");
                values.Add("Subject");
                m_obj_report.GenerateReport(FailedReport, values);


            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
        }

        /// <summary>
        /// Any failure while checking the Outlook version is swallowed, so callers get no signal
        /// from this method.
        /// </summary>
        public void CheckOutlook()
        {
            try
            {
                m_objWriterManager.CheckOutlookVersion();
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// This returns true when the path is not yet loaded, comparing case-insensitively, and
        /// false when it is a duplicate.
        /// </summary>
        public bool IsFileNotAdded(string pstFilePath)
        {

            // A null path never equals a key, so it counts as not added.
            foreach (string key in m_objReaderManager.ReaderList.Keys)
            {
                if (string.Equals(key, pstFilePath, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Attaches every .pst file directly inside the folder to the default Outlook profile,
        /// skipping stores that look already attached. A blank or missing folder, or one with no
        /// .pst files, returns false before Outlook is started.
        /// </summary>
        public bool AddPSTToMSOutlookProfile(string folderPath)
        {

            if (string.IsNullOrWhiteSpace(folderPath) || !Directory.Exists(folderPath))
            {
                return false;
            }

            string[] pstFiles = Directory.GetFiles(folderPath, "*.pst", SearchOption.TopDirectoryOnly);

            if (pstFiles.Length == 0)
                return false;
            try
            {
                // A new COM instance is created from the class id and cast to the Outlook
                // application. Creation fails, and false is returned, when Outlook cannot be
                // started.
                var outlookApp = (Microsoft.Office.Interop.Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                Microsoft.Office.Interop.Outlook.NameSpace ns = outlookApp.GetNamespace("MAPI");
                m_objLogFile.Error("File Started add to Outlook");
                foreach (var pst in pstFiles)
                {
                    // Avoid duplicate add if PST already attached
                    try
                    {
                        // The first store that fails to attach aborts the remaining files and
                        // returns false.
                        if (!IsPstAlreadyAdded(ns, pst))
                        {
                            // Stores are attached in the Unicode store format.
                            ns.AddStoreEx(pst, Microsoft.Office.Interop.Outlook.OlStoreType.olStoreUnicode);
                            m_objLogFile.Error("PST added to Outlook: " + Path.GetFileName(pst));
                        }
                    }
                    catch (Exception ex) { m_objLogFile.Error(ex.Message); 
                        return false; 
                    }
                }
                m_objLogFile.Error("PST File added Successfully");
            }
            catch (Exception ex) {
                m_objLogFile.Error(ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Attaches one file. It returns true both when the store is added and when a matching
        /// store is already attached, and false for a blank path or any failure. The file is not
        /// checked for existence before the attach call.
        /// </summary>
        public bool AddExistingPSTToMSOutlookProfile(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }
            try
            {
                var outlookApp = (Microsoft.Office.Interop.Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                Microsoft.Office.Interop.Outlook.NameSpace ns = outlookApp.GetNamespace("MAPI");

                    // Avoid duplicate add if PST already attached
                    try
                    {
                        if (!IsPstAlreadyAdded(ns, filePath))
                        {
                            ns.AddStoreEx(filePath, Microsoft.Office.Interop.Outlook.OlStoreType.olStoreUnicode);
                            m_objLogFile.Error("PST added to Outlook: " + Path.GetFileName(filePath));
                            return true;
                        }
                    }
                    catch (Exception ex) {
                    m_objLogFile.Error(ex.Message);
                    return false;
                }

            }
            catch
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Outlook's top-level folders stand for the attached stores, so each one's path is
        /// checked. Stores that throw on access are skipped.
        /// </summary>
        private static bool IsPstAlreadyAdded(Microsoft.Office.Interop.Outlook.NameSpace outlookNamespace, string pstFilePath)
        {
            foreach (Microsoft.Office.Interop.Outlook.MAPIFolder store in outlookNamespace.Folders)
            {
                try
                {
                    string path = store.FolderPath;

                    // A store matches when its folder path contains the file name without its
                    // extension, ignoring case. "Archive" therefore also matches a store named
                    // "Archive2".
                    if (!string.IsNullOrEmpty(path) && path.IndexOf(Path.GetFileNameWithoutExtension(pstFilePath), StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return true;
                    }
                }
                catch
                {
                    // Ignore inaccessible stores
                }
            }

            return false;
        }

        /// <summary>
        /// This returns false only when the sender is in the skip list. A null mail, an empty
        /// sender or an empty list entry all return true.
        /// </summary>
        public bool IsSenderAllowed(Mail p_Mail)
        {
            if (p_Mail == null)
                return true;
            string emailToCheck = p_Mail.SenderEmailAddress?.Trim().ToLower();

            foreach (string inputEmail in m_objMainForm.m_SkipEmailList)
            {
                string trimmedEmail = inputEmail?.Trim().ToLower();

                if (!string.IsNullOrEmpty(emailToCheck) &&
                    !string.IsNullOrEmpty(trimmedEmail))
                {
                     if (emailToCheck == trimmedEmail)
                        return false;
                }
            }
            return true;

        }

        /// <summary>
        /// Both the 64-bit and 32-bit App Paths keys are checked. The key's default value must name
        /// a file that exists.
        /// </summary>
        public bool IsOutlookInstalled()
        {
            string[] registryPaths = new string[]
            {
        @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\OUTLOOK.EXE",
        @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\App Paths\OUTLOOK.EXE"
            };

            foreach (string path in registryPaths)
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path))
                {
                    if (key != null)
                    {
                        string installPath = key.GetValue("") as string;
                        if (!string.IsNullOrEmpty(installPath) && File.Exists(installPath))
                        {
                            return true; // Outlook installed
                        }
                    }
                }
            }

            return false; // Outlook not found
        }

        public List<string> SplitSenderEmails(string emails)
        {
            if (string.IsNullOrWhiteSpace(emails))
                return new List<string>();

            return emails
                   .Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)

                   .Select(e => e.Trim())

                   .Where(e => !string.IsNullOrEmpty(e))

                   .ToList();
        }

    }
}
