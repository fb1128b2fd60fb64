/*
 * Handles the options and destination pages of a PST merge form and the stop and home buttons that
 * end or reset a run. Date ranges from the DateRange dialog go into three stores kept in step: the
 * grid sysDataGridView1, dateRangeTable, and the parallel startDatelist and endDateList. Checking
 * tree nodes builds m_FolderList of folder paths, and option checkboxes are copied into fields
 * such as m_ExcludeDeletedItems and m_CreateEmptyFolders. The three destination radio buttons
 * switch between a new PST folder, an existing PST file and a profile target, and set the matching
 * fields. The stop and home handlers work through the presenter's m_objBatchOSTManager to stop
 * work, save reports, release the writer and clear state for another run.
 */
using Microsoft.Win32;
using SysFramework;
using SysFramework.Tools;
using SysStartUpHelper;
using RalvoVik.Classes;
using RalvoVik.Presenter;
using RalvoVik.View;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace RalvoVik
{
    public partial class MainForm : Form
    {
        #region  methods
        /// <summary>
        /// Shows a new DateRange dialog modally. The chosen range does not come back as a return
        /// value but through EventAddDateRange, so the handler is attached before ShowDialog. The
        /// DoEvents calls let pending UI messages run before and after the dialog.
        /// </summary>
        public void showDateRangeFilter()
        {
            Application.DoEvents();

            dateRange = new DateRange();
            dateRange.EventAddDateRange += DateRange_EventAddDateRange;
            dateRange.ShowDialog();
            Application.DoEvents();
        }

        /// <summary>
        /// Runs once for each range the dialog raises. It adds the pair to the grid, to
        /// dateRangeTable (columns startdate and enddate) and to the two lists.
        /// btnRemoveDateRange_Click removes a pair from the same three places.
        /// </summary>
        private void DateRange_EventAddDateRange(DateTime startDate, DateTime endDate)
        {
            // A range is refused when the same start and end were added together before.
            if (startDatelist.Count != 0 && endDateList.Count != 0)
            {
                // Select() with no filter returns every current row. Equals compares the boxed
                // DateTime values tick for tick, so both ends must match exactly, including time
                // of day. For example, with 1 Jan–31 Jan stored, 1 Jan–28 Feb is accepted because
                // the end differs.
                foreach (DataRow row in dateRangeTable.Select())
                {
                    if (row["startdate"].Equals(startDate) && row["enddate"].Equals(endDate))
                    {
                        SysUtil.ShowAlert("PrinoVex PST Merge", "Selected Date Range Already Added...Please Select Another Date Range.", Choice.OK, IconType.Information);
                        return;
                    }
                }
            }
            sysDataGridView1.Rows.Add(startDate, endDate);
            DataRow dr = dateRangeTable.NewRow();
            dr["startdate"] = startDate;
            dr["enddate"] = endDate;
            dateRangeTable.Rows.Add(dr);
            startDatelist.Add(startDate);
            endDateList.Add(endDate);

            // Drops the dialog reference once a range is stored; showDateRangeFilter always builds
            // a fresh dialog.
            if (dateRange != null)
            {
                dateRange = null;
            }

        }

        /// <summary>
        /// This event is called when the user checks or unchecks a node in a tree.
        /// </summary>
        private void tveFolderList_AfterCheck(Object sender, TreeViewEventArgs e)
        {
            // Checking adds the node's path to m_FolderList and unchecking removes it. In both
            // cases the new state is then pushed down to the children.
            try
            {
                if (e.Node.Checked)
                {
                    try
                    {
                        string nodePath = e.Node.FullPath;
                        // FullPath joins the node texts from the top of the tree, and cutting
                        // everything up to the first backslash drops the top node's name, so
                        // "Root\Inbox\Projects" becomes "Inbox\Projects". A top node has no
                        // backslash, IndexOf gives -1 and the start index becomes 0, so its text
                        // stays whole; for "Root" the next line then excludes it.
                        nodePath = nodePath.Substring(nodePath.IndexOf('\\') + 1);
                        // The Contains test keeps each path in the list at most once.
                        if (!m_FolderList.Contains(nodePath) && !nodePath.Equals("Root"))
                            m_FolderList.Add(nodePath);
                    }
                    catch (Exception exception) { }
                    // Setting a child's Checked raises AfterCheck for that child, so this call
                    // spreads through the whole subtree and adds each descendant path in turn.
                    checkTreeViewNode(e.Node, e.Node.Checked);
                }
                else
                {
                    try
                    {
                        string nodePath = e.Node.FullPath;
                        // The path is cut the same way as in the checked branch, so the string
                        // handed to Remove matches the one stored when the node was checked.
                        nodePath = nodePath.Substring(nodePath.IndexOf('\\') + 1);
                        m_FolderList.Remove(nodePath);
                    }
                    catch (Exception exception) { }
                    // Unchecking spreads down the same way, so each descendant's path is removed
                    // in turn.
                    checkTreeViewNode(e.Node, e.Node.Checked);
                }
            }

            catch (Exception ex)
            {
                m_objLogFile.Error("tveFolderList_AfterCheck :" + ex.Message);
                m_objLogFile.Error("tveFolderList_AfterCheck : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// This function updates the check mark next to the child folders in the tree
        /// </summary>
        private void checkTreeViewNode(TreeNode node, bool isChecked)
        {
            try
            {
                // Only direct children are touched here; deeper levels are reached through the
                // AfterCheck events those assignments raise.
                foreach (TreeNode tn in node.Nodes)
                {
                    // A child is assigned only when its state differs from the target.
                    if (tn.Checked != isChecked)
                        tn.Checked = isChecked;
                }
            }
            catch (Exception ex)
            {

                m_objLogFile.Error("checkTreeViewNode :" + ex.Message);
                m_objLogFile.Error("checkTreeViewNode : " + ex.StackTrace);
            }
        }

        private void tveFolderList_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {

        }

        /// <summary>
        /// Refills an empty box with the lowest allowed value for the current unit: 50 for "MB", 1
        /// for the other unit. These match the Minimum values set in
        /// CmbSelectMbGb_SelectedValueChanged. If no unit is selected, SelectedItem is null, and
        /// the exception is caught and logged.
        /// </summary>
        private void NumericUpDown1_Validated(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(numericUpDown1.Text))
                {
                    if (cmbSelectMbGb.SelectedItem.ToString() == "MB")
                        numericUpDown1.Text = "50";
                    else
                        numericUpDown1.Text = "1";
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("MainForm Class -> numericUpDown1_Validated() : " + ex.Message);
                m_objLogFile.Error(" MainForm Class ->  : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Each unit change resets the range and sets the value to the new minimum, so the earlier
        /// number is not converted. The "MB" ceiling is Max_sizeSupportedByOutlook times 1024; for
        /// example, a constant of 50 gives an MB range of 50 to 51200 and an other-unit range of 1
        /// to 50.
        /// </summary>
        private void CmbSelectMbGb_SelectedValueChanged(object sender, EventArgs e)
        {
            if (cmbSelectMbGb.SelectedItem.ToString() == "MB")
            {
                numericUpDown1.Minimum = 50;
                numericUpDown1.Maximum = (MessageClass.Max_sizeSupportedByOutlook * 1024);
                numericUpDown1.Value = 50;
            }
            else
            {
                numericUpDown1.Minimum = 1;
                numericUpDown1.Maximum = MessageClass.Max_sizeSupportedByOutlook;
                numericUpDown1.Value = 1;
            }
        }

        /// <summary>
        /// Copies the checkbox into m_ExcludeDeletedItems for the merge to read later.
        /// </summary>
        private void sysChbExcludeDeleted_CheckedChanged(object sender, EventArgs e)
        {
            if (sysChbExcludeDeleted.Checked)
            {
                m_ExcludeDeletedItems = true;
            }
            else
            {
                m_ExcludeDeletedItems = false;
            }
        }

        /// <summary>
        /// Copies the checkbox into m_ExcludeJunksFolder.
        /// </summary>
        private void sysChbExcludeChunksFolder_CheckedChanged(object sender, EventArgs e)
        {
            if (sysChbExcludeChunksFolder.Checked)
            {
                m_ExcludeJunksFolder = true;
            }
            else
            {
                m_ExcludeJunksFolder = false;
            }
        }

        /// <summary>
        /// The meaning is inverted: checking "exclude empty folder" sets m_CreateEmptyFolders to
        /// false, and unchecking sets it to true.
        /// </summary>
        private void sysChbExcludeEmptyFolder_CheckedChanged(object sender, EventArgs e)
        {
            if (sysChbExcludeEmptyFolder.Checked)
            {
                m_CreateEmptyFolders = false;
            }
            else
            {
                m_CreateEmptyFolders = true;
            }
        }

        /// <summary>
        /// Each selected row is removed from the grid, and its start and end values are then read
        /// from the row object, which keeps its cells after removal. Any exception is swallowed, so
        /// a failure part-way leaves the three stores with different contents.
        /// </summary>
        private void btnRemoveDateRange_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (DataGridViewRow item in this.sysDataGridView1.SelectedRows)
                {
                    sysDataGridView1.Rows.RemoveAt(item.Index);
                    DateTime startDate = (DateTime)item.Cells[0].Value;
                    DateTime endDate = (DateTime)item.Cells[1].Value;
                    // A row added with Rows.Add and never accepted is removed outright by Delete.
                    // Any other row is only marked Deleted, and later Select() calls skip it.
                    foreach (DataRow dr in dateRangeTable.Select())
                    {
                        if (dr["startdate"].Equals(startDate) && dr["enddate"].Equals(endDate))
                        {
                            dr.Delete();
                        }
                    }
                    // The lists hold separate values rather than pairs, and Remove takes out the
                    // first equal DateTime in each.
                    startDatelist.Remove(startDate);
                    endDateList.Remove(endDate);
                }
            }
            catch (Exception er)
            {
            }
        }

        /// <summary>
        /// Lets the user pick an existing PST as the destination. It stores the full path in
        /// m_DestinationPath and existingPstDestinationFilePath, and the folder in
        /// m_destinationDirPath. The Next button is enabled before the dialog opens.
        /// </summary>
        private void btnchnageExistingFile_Click(object sender, EventArgs e)
        {
            btnselectNext.Enabled = true;
            OpenFileDialog openfile = new OpenFileDialog();
            openfile.Filter = "PST Files (*.pst)|*.PST";
            if (openfile.ShowDialog() == DialogResult.OK)
            {
                txbDestExistingpst.Text = openfile.FileNames[0];
                m_DestinationPath = txbDestExistingpst.Text;
                existingPstDestinationFilePath = m_DestinationPath;
                FileInfo fi = new FileInfo(txbDestExistingpst.Text);
                m_destinationDirPath = fi.DirectoryName;


            }
            try
            {
                // Opens the file as personal storage and disposes it straight away, only to test
                // that it can be opened as a PST.
                m_ObjPersonalStorage = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(m_DestinationPath);
                m_ObjPersonalStorage.Dispose();
            }

            catch (Exception ex)
            {
                // The alert is chosen by substring matches on the exception message. Every branch
                // clears the path box, but the destination fields set above stay as they were.
                if (ex.Message.Contains("The process cannot access the file"))
                {
                    txbDestExistingpst.Text = "";
                    SysUtil.ShowAlert("Prinovex PST Merge", "The selected file is in use by another process. Please close the file and try again.", Choice.OK, IconType.Error);
                }
                else if (ex.Message.Contains("The file is not in PST format"))
                {
                    txbDestExistingpst.Text = "";
                    SysUtil.ShowAlert("Prinovex PST Merge", "The selected PST file is corrupted. Please select valid PST file.", Choice.OK, IconType.Error);
                }
                else if (ex.Message.Contains("Header CRC is not valid !"))
                {
                    txbDestExistingpst.Text = "";
                    SysUtil.ShowAlert("Prinovex PST Merge", "Header CRC is not valid . Please select valid PST file.", Choice.OK, IconType.Error);
                }
                else
                {
                    txbDestExistingpst.Text = "";
                    SysUtil.ShowAlert("Prinovex PST Merge", "Please select PST file.", Choice.OK, IconType.Error);

                }

            }
        }


        private void rdobtnMergePst_CheckedChanged(object sender, EventArgs e)
        {

            if (rdobtnMergePst.Checked)
            {
                // New-PST merge needs more than one file listed; with only one row the option is
                // refused and rdobtnMergeExistingPst is checked instead.
                if (dataGridView_Display.RowCount < 2)
                {
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "Please Go back and add more than 1 file(s) to use the option.", Choice.OK, IconType.Warning);
                    rdobtnMergeExistingPst.Checked = true;

                    return;
                }
                btnselectNext.Enabled = true;
                txtdestMergeNew.Visible = true;
                // Defaults the destination to the desktop folder. In this mode m_DestinationPath,
                // dest and m_ReportDestPath hold a directory, while the existing-PST mode puts a
                // file path in m_DestinationPath. m_destinationDirPath is nulled and m_FolderList
                // is emptied.
                String desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                txtdestMergeNew.Text = desktopPath;
                dest = desktopPath;
                m_destinationDirPath = null;
                m_DestinationPath = null;
                txtdestMergeNew.Text = desktopPath;
                m_DestinationPath = desktopPath;
                m_ReportDestPath = desktopPath;
                m_FolderList.Clear();
                btnDestNewPSTPath.Visible = true;
                txbDestExistingpst.Visible = false;
                chkboxSetPasswordPST.Enabled = true;
                txbDestExistingpst.Text = "";
                btnchnageExistingFile.Visible = false;
                combOutlookProfile.Visible = false;
                lblWithDefltOutlookProf.Visible = false;
                chkboxMergeSingleFolder.Enabled = true;
                chkboxMergeSingleFolder.Enabled = true;
                chkboxAddPSTMsOutlook.Enabled = true;
                linkLblMSOutlook.Enabled = true;
                m_MergeInOutlookProfile = false;

                // Gives the path box its wide width for this mode.
                txtdestMergeNew.Size = new Size(534, 21);

            }

        }

        /// <summary>
        /// Has no Checked test, so it runs when this button is checked and also when it is
        /// unchecked. It hides the new-PST controls, shows the existing-file picker, and turns off
        /// and clears the password option.
        /// </summary>
        private void rdobtnMergeExistingPst_CheckedChanged(object sender, EventArgs e)
        {
            combOutlookProfile.Visible = false;
            chkboxSetPasswordPST.Enabled = false;
            chkboxSetPasswordPST.Checked = false;
            txtdestMergeNew.Visible = false;
            txtdestMergeNew.Text = "";
            btnDestNewPSTPath.Visible = false;
            txbDestExistingpst.Visible = true;
            btnchnageExistingFile.Visible = true;
            chkboxMergeSingleFolder.Enabled = true;
            lblWithDefltOutlookProf.Visible = false;
            chkboxMergeSingleFolder.Enabled = true;
            lblMsOutlookProf.Enabled = true;
            chkboxAddPSTMsOutlook.Enabled = true;
            chkboxAddPSTMsOutlook.Checked = false;
            combOutlookProfile.Size = new Size(534, 21);
        }

        /// <summary>
        /// Also runs on both transitions. It sets withoutlook and m_MergeInOutlookProfile, hides
        /// both path pickers, shows the profile combo at a narrower width, and turns off both the
        /// password and add-to-profile options.
        /// </summary>
        private void rdobtnMergeOF_CheckedChanged(object sender, EventArgs e)
        {
            btnselectNext.Enabled = true;

            withoutlook = true;
            txtdestMergeNew.Visible = false;
            txtdestMergeNew.Text = "";
            btnDestNewPSTPath.Visible = false;
            txbDestExistingpst.Visible = false;
            txbDestExistingpst.Text = "";
            btnchnageExistingFile.Visible = false;
            chkboxSetPasswordPST.Enabled = false;
            chkboxSetPasswordPST.Checked = false;
            chkboxAddPSTMsOutlook.Checked = false;
            chkboxAddPSTMsOutlook.Enabled = false;
            combOutlookProfile.Visible = true;
            lblWithDefltOutlookProf.Visible = true;
            chkboxMergeSingleFolder.Enabled = true;
            linkLblMSOutlook.Enabled = true;
            m_MergeInOutlookProfile = true;
            combOutlookProfile.Size = new Size(216, 21);

        }

        private void btnstop_Click(object sender, EventArgs e)
        {
            
            try
            {
                // processCompleted decides what the button does. After a finished run it closes
                // the application; during a run it stops the work.
                if (processCompleted)
                {
                    var res = SysUtil.ShowAlert(MessageClass.strAppName, "Are you sure you want to close the application ?", Choice.YesNo, IconType.Question);
                    if (res == DialogResult.No)
                    {
                        return;
                    }
                    // Kills every running process whose name starts with this assembly's name, the
                    // current one included, so nothing after this loop is reached once this
                    // process ends.
                    string nameOfProcess = Assembly.GetExecutingAssembly().GetName().Name;
                    foreach (Process Proc in Process.GetProcesses())
                    {
                        if (Proc.ProcessName.StartsWith(nameOfProcess))
                        {
                            Proc.Kill();
                        }
                    }
                }
                else
                {
                    var res = SysUtil.ShowAlert(MessageClass.strAppName, "Are you sure that you want to stop the process ?", Choice.YesNo, IconType.Question);
                    
                    if (res == DialogResult.No)
                    {
                        return;
                    }
                    // StopProcess is called only after the user confirms. IsStopCliked records
                    // that the run was stopped by the user.
                    m_objMainFormPresenter.m_objBatchOSTManager.StopProcess();
                    IsStopCliked = true;
                    foreach (DataGridViewRow rows in dataGridView_ExportDisplyReport.Rows)
                    {

                        // ItemCounter is a field that is not reset here, and a row is marked only
                        // when the last index equals the counter. For example, with 3 rows and a
                        // counter of 0, the checks are 2==0, 2==1 and 2==2, so only the third row
                        // is marked and the counter ends at 3.
                        if ((dataGridView_ExportDisplyReport.Rows.Count - 1) == ItemCounter)
                        {

                            rows.Cells["Column_Statuss"].Value = "Stopped";
                            Application.DoEvents();
                        }
                        ItemCounter++;
                    }
                }
                // Saves each report that exists, releases the writer and disposes both storage
                // objects. Exceptions are swallowed so that the status update below still runs.
                try
                {
                    // Forces the bar to its end value so the screen shows the run as finished.
                    if (progressBar_ExportReport.Value != 100)
                    {
                        progressBar_ExportReport.Value = 100;
                        Application.DoEvents();
                    }
                    if (m_objMainFormPresenter.m_objBatchOSTManager != null)
                    {
                        if (m_objMainFormPresenter.m_objBatchOSTManager.ExportReport != null)
                            m_objMainFormPresenter.m_objBatchOSTManager.m_obj_report.SaveReport(m_objMainFormPresenter.m_objBatchOSTManager.ExportReport);
                        if (m_objMainFormPresenter.m_objBatchOSTManager.FailedReport != null)
                            m_objMainFormPresenter.m_objBatchOSTManager.m_obj_report.SaveReport(m_objMainFormPresenter.m_objBatchOSTManager.FailedReport);
                        if (m_objMainFormPresenter.m_objBatchOSTManager.LongPathReport != null)
                            m_objMainFormPresenter.m_objBatchOSTManager.m_obj_report.SaveReport(m_objMainFormPresenter.m_objBatchOSTManager.LongPathReport);

                        if (m_objMainFormPresenter.m_objBatchOSTManager.m_objWriterManager != null)
                        {
                            m_objMainFormPresenter.m_objBatchOSTManager.m_objWriterManager.m_IWriterObj.Release();
                        }
                        m_DestinationPath = "";
                        txbDestExistingpst.Text = "";

                        txbDestExistingpst.Text = "";

                        m_ObjPersonalStorage.Dispose();
                        m_objMainFormPresenter.m_ObjPersonalStorage.Dispose();

                    }
                }
                catch (Exception ex) { }

                // Every row ends up marked "Stopped", whatever the loop above did.
                foreach (DataGridViewRow rows in dataGridView_ExportDisplyReport.Rows)
                {
                    rows.Cells["Column_Statuss"].Value = "Stopped";
                    Application.DoEvents();
                }
                lblProgressbar.Text = "Stopped";

            }
            catch (Exception ex)
            {
                m_objLogFile.Error("btnstop_Click()-> :" + ex.Message);
            }

        }

        private void comboBox_SplitSize_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void sysSplitPSTChkb_CheckedChanged(object sender, EventArgs e)
        {
            // The size box and unit combo can be changed only while splitting is checked.
            if (sysSplitPSTChkb.Checked)
            {
                numericUpDown1.Enabled = true;
                cmbSelectMbGb.Enabled = true;
            }
            else
            {
                numericUpDown1.Enabled = false;
                cmbSelectMbGb.Enabled = false;
            }
        }

        private void cmbSelectMbGb_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void exportDestLinklbl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Passes the label's text to Process.Start. Failures are ignored.
                System.Diagnostics.Process.Start(exportDestLinklbl.Text);
            }
            catch (Exception ex)
            {

            }
        }

        private void btnSearchFileInDrive_Click(object sender, EventArgs e)
        {
            try
            {
                // Files come back through EventAddDataTableLstOfFiles while the dialog is open.
                SearchFilesForm searchfile = new SearchFilesForm();
                searchfile.EventAddDataTableLstOfFiles += SearchFilesForm_EventAddDataTableLstOfFiles;
                searchfile.ShowDialog();
            }
            catch (Exception exp)
            {

            }
            // Runs after the dialog closes, even if it threw.
            SetFileButtons();
        }
        private void SearchFilesForm_EventAddDataTableLstOfFiles(DataTable p_dtLstFiles)
        {
            try
            {
                // A row is used only when column 0 holds a boxed true and column 2, the path
                // handed to AddFile, is not empty.
                foreach (DataRow dr in p_dtLstFiles.Rows)
                {
                    if (dr[0].Equals(true)&& !String.IsNullOrEmpty(dr[2].ToString()))
                    {
                        m_objMainFormPresenter.AddFile(dr[2].ToString());
                    }
                }
                // The presenter sets fileAlredyAdded, so one alert covers the whole batch however
                // many duplicates there were. The flag is cleared so the next batch starts fresh.
                if (m_objMainFormPresenter.fileAlredyAdded)
                {
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "Files are already exist in the list. Duplicate files will be skipped.", Choice.OK, IconType.Warning);
                    m_objMainFormPresenter.fileAlredyAdded = false;
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void chkboxUseOutlookMode_CheckedChanged(object sender, EventArgs e)
        {
            // The unchecked branch also hides the Outlook help links and clears the withoutlook
            // flag.
            checkSingleFolder = chkboxMergeSingleFolder.Checked;
            // Checking the box only updates checkSingleFolder; nothing here makes the hidden
            // labels and links visible again.
            if (!chkboxMergeSingleFolder.Checked)
            {
                withoutlook = false;
                linkLblMSOutlook.Visible = false;
                label3.Visible = false;
                linkLabel1.Visible = false;
                label5.Visible = false;
            }

        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens a help page through Process.Start. Failures are ignored.
            try
            {
                System.Diagnostics.Process.Start("http://www.support.example/outlook/how-to-increase-data-file-size-limit.html");
            }
            catch (Exception ex)
            {

            }
        }

        private void linkLblMSOutlook_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens a help page through Process.Start. Failures are ignored.
            try
            {
                System.Diagnostics.Process.Start("http://www.support.example/outlook/outlook-not-installed-configured-properly.html");
            }
            catch (Exception ex)
            {

            }

        }

        private void btn_Home_Click(object sender, EventArgs e)
        {
            try
            {
                // Answering No returns without changing anything.
                if (SysUtil.ShowAlert(MessageClass.strAppName, "Are you sure that you want to go home?", Choice.YesNo, IconType.Question) == DialogResult.Yes)
                {


                    // Runs before the caption test, so the empty-folder box is cleared and
                    // m_CreateEmptyFolders set back to true even when the reset below is refused.
                    sysChbExcludeEmptyFolder.Checked = false;
                    // The stop button's caption acts as the signal that a run has finished; any
                    // other caption gets the "please wait" alert instead of a reset.
                    if (btnstop.Text == "Close")
                    {
                        try
                        {
                            // Resets the finished run's counters for the next run.
                            m_objMainFormPresenter.m_objBatchOSTManager.m_iPercentage = 0f;
                            // The writer manager is used here without a null check. If it is null,
                            // the exception is caught below and all the later reset steps are
                            // skipped.
                            m_objMainFormPresenter.m_objBatchOSTManager.m_objWriterManager.m_AllItemcnt = 0;
                            m_objMainFormPresenter.m_objBatchOSTManager.m_objWriterManager.m_FolderDuplicateCntGridV = 0;
                            f_allowTabChange = true;
                            txtdestMergeNew.Clear();
                            txbDestExistingpst.Clear();
                            txbDestExistingpst.Text = "";
                            combOutlookProfile.Items.Clear();
                            rdoMergeAllFolders.Checked = true;
                            m_flagSelectedFolder = false;
                            f_tabSelectAdd = true;
                            f_tabSelectFilter = false;
                            f_tabSelectMergeJoin = false;
                            dataGridView_ExportDisplyReport.Rows.Clear();
                            dataGridView_Display.Rows.Clear();

                            m_objMainFormPresenter.fileAlredyAdded = false;
                            button_Remove.Enabled = false;
                            button_RemoveAll.Enabled = false;
                            btn_MergePST.Enabled = false;

                            m_filepath = "";
                            // Sends the user back to the Add tab. The f_tabSelect flags are set to
                            // match the first step.
                            tabMergeOST.SelectedTab = tpAdd;
                            progressBarMeregJoin.Value = 0;
                            lblProgressbar.Text = "In Progress";
                            m_objMainFormPresenter.m_objBatchOSTManager.m_FolderCompleted = 0;

                            m_bProcessFlagStart = false;
                            m_bProcessFlag = false;

                            processCompleted = false;

                            dataGridView_Display.Rows.Clear();
                            dataGridView_Display.Refresh();

                            dataGridView_ExportDisplyReport.Rows.Clear();
                            dataGridView_ExportDisplyReport.Refresh();

                            m_bProcessFlagStart = false;
                            m_bProcessFlag = false;
                            
                            dataGridView_Display.Rows.Clear();
                            

                            m_objMainFormPresenter.fileAlredyAdded = false;
                            button_Remove.Enabled = false;
                            button_RemoveAll.Enabled = false;
                            btn_MergePST.Enabled = false;

                            m_DestinationPath = " ";
                            txbDestExistingpst.Text = "";
                            chkboxSetPasswordPST.Checked = false;
                            chkboxAddPSTMsOutlook.Checked = false;
                            sysSkipSenderEmails.Checked = false;
                            sysChbExcludeEmptyFolder.Checked = false;
                            systxtbSkipSenderEmails.Text = "";
                            skipEmail = "";
                            pstFilePassword = "";
                            m_SkipEmailList.Clear();

                            // The duplicate-filter resets have their own try, so a failure there
                            // does not stop the rest of the reset.
                            try
                            {
                                removeDuplicateform.ResetMessageClassProperty();
                                removeDuplicateform.ResetMessageClassTaskProperty();
                                removeDuplicateform.ResetMessageClassNotesProperty();
                                removeDuplicateform.ResetMessageClassJournalProperty();
                                removeDuplicateform.ResetMessageClassContactProperty();
                                removeDuplicateform.ResetMessageClassCalendarProperty();
                            }
                            catch (Exception ex)
                            {

                            }

                            sysChbSkipDuplicateItems.Checked = false;
                            IsStopCliked = false;
                            // Returns the presenter's report row index and status to their start
                            // values for the next run.
                            m_objMainFormPresenter.m_objBatchOSTManager.m_ReportRowIndex = 0;
                            m_objMainFormPresenter.m_objBatchOSTManager.m_Status = "In Progress";
                            if (m_objMainFormPresenter.m_objBatchOSTManager.m_objWriterManager != null)
                            {
                                m_objMainFormPresenter.m_objBatchOSTManager.m_objWriterManager.m_IWriterObj.Release();
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.Error("btnHome_Click()-> :" + ex.Message);
                        }
                    }
                    else
                        SysFramework.Tools.SysUtil.ShowAlert(MessageClass.strAppName, "Please wait Prinovex PST Merge in process.", SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Warning);
                }
                else
                    return;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("btnHome_Click()-> :" + ex.Message);
            }
        }
        private void reActivationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (SysUtil.ShowAlert(MessageClass.strAppName, "Do you want to activate the product using new activation key?", Choice.YesNo, IconType.Question) == DialogResult.Yes)
                {
                    // Deleting the stored customer details file in the executable's folder makes the
                    // product ask for activation again.
                    string appFolderPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    
                    // Builds the file path from the folder that holds the executing assembly.
                    // Errors are logged with the whole exception.
                    ValidateParameters.DeletePCFFile(appFolderPath + "\\CustomerDetails.pcf");
                    
                }
                else
                    return;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("Class Name: Main FormFunction Name: reactivateLicenceToolStripMenuItem()" + ex);
            }
        }
        private void sysSkipSenderEmails_CheckedChanged(object sender, EventArgs e)
        {
            if (sysSkipSenderEmails.Checked)
            {
                // The sender list can be edited only while the box is checked.
                systxtbSkipSenderEmails.Enabled = true;
            }
            else
            {
                // Unchecking clears the text, so no leftover addresses are kept.
                systxtbSkipSenderEmails.Text = "";
                systxtbSkipSenderEmails.Enabled = false;
            }
        }

        private void chkboxAddPSTMsOutlook_CheckedChanged(object sender, EventArgs e)
        {
            if (chkboxAddPSTMsOutlook.Checked)
            {
                // Adding the PST to a profile and setting a password are never active together.
                // Turning this on disables the password box and clears pstFilePassword.
                if (m_objMainFormPresenter.m_objBatchOSTManager.IsOutlookInstalled())
                {
                    m_chkBoxAddPst = true;
                    chkboxSetPasswordPST.Checked = false;
                    chkboxSetPasswordPST.Enabled = false;
                    pstFilePassword = null;

                }
                else
                {
                    m_chkBoxAddPst = false;
                    SysUtil.ShowAlert(MessageClass.strAppName, "Outlook is not install Please install Outlook.", Choice.OK, IconType.Warning);
                    // Unchecking here re-enters this handler through its else branch, which sets
                    // m_chkBoxAddPst to false and restores the password box's state.
                    chkboxAddPSTMsOutlook.Checked = false;
                }
            }
            else
            {
                // The password option is offered again only in new-PST mode.
                if (rdobtnMergePst.Checked)
                {
                    chkboxSetPasswordPST.Enabled = true;
                }
                else
                {
                    chkboxSetPasswordPST.Enabled = false;

                }
                m_chkBoxAddPst = false;
                chkboxAddPSTMsOutlook.Checked = false;
            }
        }
        /// <summary>
        /// Checking opens AddPasswordForm modally and also unchecks and disables the add-to-profile
        /// box. If either value is null after the form closes, the box is unchecked; that re-enters
        /// this handler, clears the password and enables add-to-profile again.
        /// </summary>
        private void chkboxSetPasswordPST_CheckedChanged(object sender, EventArgs e)
        {
            if (chkboxSetPasswordPST.Checked)
            {
                chkboxAddPSTMsOutlook.Enabled = false;
                chkboxAddPSTMsOutlook.Checked = false;
                AddPasswordForm frm = new AddPasswordForm();
                frm.ShowDialog();
                if (frm.Password == null || frm.confirmPassword == null)
                {
                    chkboxSetPasswordPST.Checked = false;
                }
                else
                {
                    pstFilePassword = frm.Password;
                    m_chkBoxSetpassword = true;
                }
            }
            else
            {
                pstFilePassword = null;
                m_chkBoxSetpassword = false;
                chkboxAddPSTMsOutlook.Enabled = true;
            }
        }

        /// <summary>
        /// Disposes the designer's component container only when disposing is true, then always
        /// calls the base Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
