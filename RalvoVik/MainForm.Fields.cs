using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using log4net;
using SysFramework.Tools;
using RalvoVik.Classes;
using RalvoVik.Presenter;
using RalvoVik.View;

namespace RalvoVik
{
    public partial class MainForm
    {
        #region ---------Fields---------
        /// <summary>
        /// Each MainForm part logs through this one logger, and CLASS_NAME prefixes every entry
        /// with the method it came from.
        /// </summary>
        private static readonly ILog m_objLogFile = LogManager.GetLogger("MainForm");
        private string CLASS_NAME = "MainForm";
        private MainFormPresenter m_objMainFormPresenter;
        private bool m_IsDemoVersion;
        private string mergejoinoption = "Merge";
        internal string m_DestinationPath;
        private string m_destinationDirPath;
        internal string m_ReportDestPath;
        internal static string m_strfoldrPath;
        internal static StreamWriter m_strmwrFile;
        private string m_strNwFolderpath;
        private string m_filepath;
        internal string m_strnwPSTUsername;
        private bool m_bProcessFlag, m_bProcessFlagStart, m_bInitialProcessFlag;
        internal bool processCompleted;
        internal bool IsStopCliked;
        private bool m_folderprocess;
        private bool f_allowTabChange, f_tabSelectFilter, f_tabSelectMergeJoin, f_tabSelectMerge;
        private bool f_tabSelectAdd = true;
        private bool m_itemTypesChosen;
        private bool m_flagSelectedFolder;
        private ArrayList m_FolderList = new ArrayList();
        internal bool m_newpstcreate;
        internal string m_OutlookProfName;
        internal bool m_MergeInOutlookProfile;
        internal bool m_removeDuplicateFlag;
        internal bool m_ExcludeDeletedItems, m_ExcludeJunksFolder;
        /// <summary>True creates every folder up front: "Exclude Empty Folders" is unticked.</summary>
        internal bool m_CreateEmptyFolders = true;
        internal bool withoutlook;
        internal bool checkSingleFolder;
        internal ExportedPSTDetails m_objExportedPSTDetails;
        private RemoveDuplicateOptionForm removeDuplicateform;
        private DateRange dateRange;
        private List<DateTime> startDatelist = new List<DateTime>();
        private List<DateTime> endDateList = new List<DateTime>();
        private DataTable dateRangeTable = new DataTable();
        private TORTEZA.MailExaminerCommon.CheckItemType checkItemType;
        private string skipEmail;
        internal List<string> m_SkipEmailList = new List<string>();
        private string pstFilePassword;
        private bool m_chkBoxAddPst;
        private bool m_chkBoxSetpassword;
        private string existingPstDestinationFilePath;
        private Aspose.Email.Storage.Pst.PersonalStorage m_ObjPersonalStorage;
        private int ItemCounter;
        private string dest;
        private MD5_Properties m_MD5_PropertiesObj;
        private ContactFields objContFiled;
        #endregion ---------Fields---------

        /// <summary>
        /// Builds the window, the presenter (and through it the batch, reader and writer managers)
        /// and reads the PST size limit once.
        /// </summary>
        public MainForm(bool p_IsDemoVersion)
        {
            InitializeComponent();
            // Set before the presenter below is built, so MessageClass already points at this form
            // while the presenter and its managers are created.
            MessageClass.m_TempObjMainForm = this;
            m_IsDemoVersion = p_IsDemoVersion;
            // The merge reads this table on every run. Its two columns are added only here,
            // because a second Add with the same column name would throw.
            dateRangeTable.Columns.Add("startdate", typeof(DateTime));
            dateRangeTable.Columns.Add("enddate", typeof(DateTime));
            m_objMainFormPresenter = new MainFormPresenter(this, m_IsDemoVersion);
            // Reads MaxPstSize (GB) and adds the duplicate-key column; it must run exactly once.
            m_objMainFormPresenter.CheckOutlookDetails();
            cmbSelectMbGb.Items.AddRange(new object[] { "MB", "GB" });
            comboBox_SplitSize.Items.AddRange(new object[] { "MB", "GB" });
            // Index 0 is "MB", the first item added above, so both size boxes start in megabytes.
            cmbSelectMbGb.SelectedIndex = 0;
            comboBox_SplitSize.SelectedIndex = 0;
            m_MD5_PropertiesObj = new MD5_Properties();
            objContFiled = new ContactFields();
            RemoveDuplicateOptionForm.SetDefaultCriteria();
            tabMergeOST.SelectedTab = tpAdd;
            // The "(Demo Version)" suffix matters because a demo run handles only the first 15
            // items of each folder, and that limit is announced before the merge.
            Text = MessageClass.strAppTitle + " " + MessageClass.strAppVersion + (m_IsDemoVersion ? " (Demo Version)" : "");
        }

        /// <summary>Runs once the window is on screen, so a prerequisite notice appears over it.</summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            // The workers ask InvokeRequired of controls on pages not shown yet; Mono answers it only
            // for a control that has its handle, so every control gets its handle now.
            CreateHandles(this);
            checkRequisition(false);
        }

        /// <summary>
        /// Walks the whole control tree depth first, so nested pages and group boxes get their
        /// handles too.
        /// </summary>
        private static void CreateHandles(Control p_Control)
        {
            // Reading Handle forces the window to be created. The local is kept only for that side
            // effect.
            IntPtr handle = p_Control.Handle;
            foreach (Control child in p_Control.Controls)
                CreateHandles(child);
        }

        /// <summary>
        /// Checks Microsoft Outlook and its bitness. With p_ShowResult false the check is skipped
        /// once Prerequisite.txt exists, and a message appears only when something is missing.
        /// </summary>
        internal void checkRequisition(bool p_ShowResult)
        {
            // This marker file records a check that passed. Once it exists, later silent checks
            // are skipped.
            string strPerqPath = Application.StartupPath + "\\Prerequisite.txt";
            try
            {
                // With p_ShowResult true the check always runs. The menu item also deletes the
                // marker first.
                if (!p_ShowResult && File.Exists(strPerqPath))
                    return;
                string version = null;
                // Versions are tried newest first, and the first key found decides which version
                // the message shows.
                foreach (string ver in new string[] { "16.0", "15.0", "14.0" })
                {
                    // OpenSubKey returns null when the key is missing. A 32-bit process on 64-bit
                    // Windows sees the redirected 32-bit view of SOFTWARE here.
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\" + ver + @"\Outlook", false))
                    {
                        if (key != null) { version = ver; break; }
                    }
                }
                // IntPtr.Size is 8 only in a 64-bit process, so this is the bitness the
                // application runs with, not the bitness of Windows.
                string appBit = IntPtr.Size == 8 ? "x64" : "x86";
                string outlookBit = GetOutlookBitFormat();
                bool ok = false;
                string msg;
                // Outlook counts as missing only when no registry key was found and
                // IsOutlookInstalled also says no.
                if (version == null && !m_objMainFormPresenter.m_objBatchOSTManager.IsOutlookInstalled())
                    msg = "Microsoft Outlook was not found. Merging into an Outlook profile and adding the PST to Outlook need Microsoft Outlook; the other options work without it.";
                else if (outlookBit != "" && outlookBit != appBit)
                    msg = "Microsoft Outlook (" + outlookBit + ") and " + MessageClass.strAppName + " (" + appBit + ") differ in bitness. Please use the matching edition.";
                else
                {
                    ok = true;
                    // version is null when only IsOutlookInstalled found Outlook. The number is
                    // then left blank, and the application's own bitness is shown.
                    msg = "All prerequisites are installed: Microsoft Outlook " + (version ?? "") + " (" + (outlookBit == "" ? appBit : outlookBit) + ").";
                }
                // A passing check stays silent unless the result was asked for. A failing one is
                // always shown.
                if (!ok || p_ShowResult)
                    SysUtil.ShowAlert(MessageClass.strAppTitle, msg, Choice.OK, ok ? IconType.Information : IconType.Warning);
                // The marker is written only on success, so a missing or mismatched Outlook is
                // reported again at the next start.
                if (ok)
                    File.WriteAllText(strPerqPath, msg);
            }
            catch (Exception ex)
            {
                // A failure is only logged. If it happens before the write, no marker exists and
                // the check repeats next time.
                m_objLogFile.Error(CLASS_NAME + " ->checkRequisition", ex);
            }
        }

        #region ---------Add / Remove files---------
        private void button_AddFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "PST Files (*.pst)|*.pst|List of PST files (*.csv)|*.csv";
                dlg.Multiselect = true;
                if (dlg.ShowDialog() == DialogResult.OK)
                    AddFiles(dlg.FileNames);
            }
        }

        /// <summary>Adds the chosen files (a folder: every PST below it); a .csv is a list of paths, any other file must be a PST.</summary>
        internal void AddFiles(string[] p_Files)
        {
            try
            {
                foreach (string file in p_Files)
                {
                    // ToLower lets ".PST" and ".CSV" match. The folder test comes first, so a
                    // folder whose name ends in ".csv" is still scanned as a folder.
                    string ext = Path.GetExtension(file).ToLower();
                    if (Directory.Exists(file))
                        m_objMainFormPresenter.AddFolder(file);
                    else if (ext == ".csv")
                        m_objMainFormPresenter.AddCSVFile(file);
                    else if (ext == ".pst")
                        m_objMainFormPresenter.AddFile(file);
                    else
                        SysUtil.ShowAlert(MessageClass.strAppTitle, Path.GetFileName(file) + " is not a PST file.", Choice.OK, IconType.Warning);
                }
                // The presenter raises this flag for any repeated path in the batch. One notice
                // covers the whole batch, and the flag is reset for the next add.
                if (m_objMainFormPresenter.fileAlredyAdded)
                {
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "Files are already exist in the list. Duplicate files will be skipped.", Choice.OK, IconType.Warning);
                    m_objMainFormPresenter.fileAlredyAdded = false;
                }
                SetFileButtons();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->AddFiles", ex);
            }
        }

        private void button_Remove_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView_Display.SelectedRows)
                dataGridView_Display.Rows.Remove(row);
            SetFileButtons();
        }

        private void button_RemoveAll_Click(object sender, EventArgs e)
        {
            dataGridView_Display.Rows.Clear();
            SetFileButtons();
        }

        /// <summary>The file buttons are usable only while the list holds a file.</summary>
        private void SetFileButtons()
        {
            // The browse button, both remove buttons and the merge button all follow the list. An
            // empty list leaves every one of them disabled.
            bool any = dataGridView_Display.RowCount > 0;
            btn_Browse.Enabled = button_Remove.Enabled = button_RemoveAll.Enabled = btn_MergePST.Enabled = any;
        }

        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Export needs at least one listed PST. The form gets the presenter, which holds the
            // scanned files.
            if (dataGridView_Display.RowCount < 1)
            {
                SysUtil.ShowAlert(MessageClass.strAppTitle, "Please add at least 1 PST file to export.", Choice.OK, IconType.Information);
                return;
            }
            using (ExportForm frm = new ExportForm(this, m_objMainFormPresenter, m_IsDemoVersion))
                frm.ShowDialog(this);
        }
        #endregion ---------Add / Remove files---------
    }
}
