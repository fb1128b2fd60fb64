/*
 * Event handlers on MainForm that walk a tabbed wizard: tpAdd (source files), then tpMerge
 * (folders and destination), then tbFilter (item types, size split, skipped senders), then
 * tbMergeJoin (progress). Each Next button checks the current tab's inputs and sets the form
 * fields that later steps read, such as m_FolderList, m_DestinationPath, m_OutlookProfName and the
 * static MessageClass settings. Folder scanning and the merge itself run on BackgroundWorker
 * threads, and their completion handlers update the controls on the UI thread. The merge
 * completion handler also deletes temporary data and can add the result to an Outlook profile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Redemption;
using SysFramework.Tools;
using RalvoVik.Classes;

namespace RalvoVik
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Closes the application, or stops a running merge: the prompt depends on
        /// processCompleted, and answering No leaves everything as it is. Before exiting, it forces
        /// the progress bar to full and saves whichever export and failure reports the batch
        /// manager holds. It then kills every process whose name starts with this assembly's name,
        /// including this one. Any error, including a failed kill, is ignored.
        /// </summary>
        private void btn_stopMerge_Click(object sender, EventArgs e)
        {
            try
            {

                if (processCompleted)
                {
                    DialogResult dialog = SysUtil.ShowAlert("PrinoVex OST Merge", "Are you sure you want to close the application ?", Choice.YesNo, IconType.Question);
                    if (dialog == DialogResult.No)
                    {
                        return;
                    }
                }
                else
                {
                    DialogResult dialog = SysUtil.ShowAlert("PrinoVex OST Merge", "Are you sure that you want to stop the process ?", Choice.YesNo, IconType.Question);
                    if (dialog == DialogResult.No)
                    {
                        return;
                    }
                }
                try
                {
                    // Set to 100 and pumped with DoEvents so the bar shows as full before the
                    // process is killed.
                    if (progressBar_ExportReport.Value != 100)
                    {
                        progressBar_ExportReport.Value = 100;
                        Application.DoEvents();
                    }
                    if (m_objMainFormPresenter.m_objBatchOSTManager != null)
                    {
                        // Each report is saved only when it exists, so a stop before any report
                        // was built saves nothing.
                        if (m_objMainFormPresenter.m_objBatchOSTManager.ExportReport != null)
                            m_objMainFormPresenter.m_objBatchOSTManager.m_obj_report.SaveReport(m_objMainFormPresenter.m_objBatchOSTManager.ExportReport);

                        if (m_objMainFormPresenter.m_objBatchOSTManager.FailedReport != null)
                            m_objMainFormPresenter.m_objBatchOSTManager.m_obj_report.SaveReport(m_objMainFormPresenter.m_objBatchOSTManager.FailedReport);
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.Error(CLASS_NAME + " ->btn_stopMerge_Click", ex);
                }
                // The match is a prefix match on the process name, so other processes whose names
                // begin with the same text are ended as well.
                string nameOfProcess = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                foreach (System.Diagnostics.Process proc in System.Diagnostics.Process.GetProcesses())
                {
                    if (proc.ProcessName.StartsWith(nameOfProcess))
                    {
                        proc.Kill();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reruns the prerequisite check on demand. Prerequisite.txt in the startup folder is
        /// deleted first, so checkRequisition(true) starts without that file; failures are logged
        /// with their stack trace.
        /// </summary>
        private void prerequisiteToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            try
            {
                string strPerqPath = Application.StartupPath + "\\Prerequisite.txt";

                if (File.Exists(strPerqPath))
                    File.Delete(strPerqPath);

                checkRequisition(true);
            }
            catch (Exception _Ex)
            {
                m_objLogFile.Error("MainForm Class -> checkPrerequisiteToolStripMenuItem_Click() :: " + _Ex.Message);
                m_objLogFile.Error("Stack Strace :: " + _Ex.StackTrace);
            }


        }

        /// <summary>
        /// Resets the size box's range whenever the unit changes, and also resets its value to the
        /// new minimum. For example, if MessageClass.Max_sizeSupportedByOutlook were 20, choosing
        /// MB allows 50 to 20480, and any other unit allows 1 to 20.
        /// </summary>
        private void comboBox_SplitSize_SelectedValueChanged(object sender, EventArgs e)
        {
            if (comboBox_SplitSize.SelectedItem.ToString() == "MB")
            {
                DomainUpDown_Size.Minimum = 50;
                DomainUpDown_Size.Maximum = MessageClass.Max_sizeSupportedByOutlook * 1024;
                DomainUpDown_Size.Value = 50;
            }
            else
            {
                DomainUpDown_Size.Minimum = 1;
                DomainUpDown_Size.Maximum = MessageClass.Max_sizeSupportedByOutlook;
                DomainUpDown_Size.Value = 1;
            }
        }



        /// <summary>
        /// Adds a whole folder as a source by passing its path to AddFiles as a one-element array.
        /// The dialog result is not checked; only a non-empty SelectedPath counts.
        /// </summary>
        private void ToolStripMenuItem_AddFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderDialog = null;
            try
            {
                folderDialog = new FolderBrowserDialog();
                folderDialog.ShowNewFolderButton = false;
                folderDialog.ShowDialog();

                if (!string.IsNullOrEmpty(folderDialog.SelectedPath))
                {
                    AddFiles(new string[] { folderDialog.SelectedPath });
                }

                // The action buttons are only ever enabled here, never disabled, so a grid that is
                // already filled keeps them enabled even when the dialog is cancelled.
                if (dataGridView_Display.RowCount > 0)
                {
                    btn_Browse.Enabled = true;
                    button_Remove.Enabled = true;
                    button_RemoveAll.Enabled = true;
                    btn_MergePST.Enabled = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keyboard shortcuts: Alt+M presses Remove and Alt+L presses Remove All. The check
        /// compares the text of the Keys flags, which has the form "M, Alt". The base method is
        /// still called, so the key is not marked as handled here.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData.ToString())
            {
                case "M, Alt":
                    button_Remove.PerformClick();
                    break;

                case "L, Alt":
                    button_RemoveAll.PerformClick();
                    break;

            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Opens the report path shown in the link label with the shell's default handler. A
        /// missing path or any other failure is silently ignored.
        /// </summary>
        private void lnklbl_ReportPathvalue_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start(lnklbl_ReportPathvalue.Text);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same behavior as the handler above, for a second link event wiring.
        /// </summary>
        private void lnklbl_ReportPathvalue_LinkClicked_1(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start(lnklbl_ReportPathvalue.Text);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Asks for a display name with the modal View.Name dialog. A null m_strUsername leaves
        /// m_strnwPSTUsername as it was.
        /// </summary>
        private void toolstrip_displayname_Click(object sender, EventArgs e)
        {
            View.Name form = new View.Name();
            form.ShowDialog();
            if (form.m_strUsername != null)
            {
                m_strnwPSTUsername = form.m_strUsername;
            }
        }

        private void groupBoxAdvanceOption_Enter(object sender, EventArgs e)
        {

        }

        private void lbl_Join_Click(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Checks the folder and destination tab and, if everything passes, moves to the filter
        /// tab. The f_* tab flags are set before the checks, so they stay set even when a check
        /// returns early.
        /// </summary>
        private void btnselectNext_Click(object sender, EventArgs e)
        {
            f_tabSelectMerge = false;
            f_tabSelectFilter = true;
            f_allowTabChange = true;
            // m_folderprocess is cleared when the folder scan worker completes or when stopScan
            // runs.
            if (m_folderprocess == true)
            {
                SysUtil.ShowAlert("PrinoVex PST Merge", " Folder still loading please do not proceed.");
                return;
            }
            // Merge and join apply the same rule and differ only in wording: in selected-folders
            // mode (m_flagSelectedFolder), at least one folder must be in m_FolderList.
            if (radioButtonMerge.Checked)
            {
                if ((m_flagSelectedFolder) && (m_FolderList.Count == 0))
                {
                    SysUtil.ShowAlert("PrinoVex PST Merge", "There is no Folder(s) selected. Please select Folder(s) for Merge.");
                    return;
                }
            }
            else
            {
                if ((m_flagSelectedFolder) && (m_FolderList.Count == 0))
                {
                    SysUtil.ShowAlert("PrinoVex PST Merge", "There is no Folder(s) selected. Please select Folder(s) for Join.");
                    return;
                }
            }

            // New PST mode: a destination folder is required. PST splitting is allowed, and the
            // profile name is cleared so later steps do not treat this run as an Outlook profile
            // target.
            if (rdobtnMergePst.Checked)
            {
                m_newpstcreate = true;
                if (txtdestMergeNew.Text == "")
                {
                    SysUtil.ShowAlert(MessageClass.strAppName, "Destination path should not be empty.");
                    return;
                }

                sysSplitPSTChkb.Enabled = true;
                m_OutlookProfName = "";
            }

            // Existing PST mode: an existing file must be chosen. The message follows the batch
            // manager's m_bJoin flag rather than the radio buttons.
            if (rdobtnMergeExistingPst.Checked)
            {
                m_newpstcreate = false;
                if (txbDestExistingpst.Text == "" || String.IsNullOrEmpty(txbDestExistingpst.Text))
                {
                    if (m_objMainFormPresenter.m_objBatchOSTManager.m_bJoin)
                    {
                        SysUtil.ShowAlert(MessageClass.strAppName, "Please select Existing PST file for join into it.");
                    }
                    else
                    {
                        SysUtil.ShowAlert(MessageClass.strAppName, "Please select Existing PST file for merge into it.");
                    }
                    return;
                }

                sysSplitPSTChkb.Enabled = true;
                m_OutlookProfName = "";
            }

            // Outlook profile mode needs profiles, which btnNext_Click loads through Redemption,
            // and one selected. Splitting is turned off and unticked because the output goes into
            // the profile rather than a PST file.
            if (rdobtnMergeOF.Checked)
            {
                m_newpstcreate = false;
                if (combOutlookProfile.Items.Count == 0)
                {
                    SysUtil.ShowAlert(MessageClass.strAppName, "Please configure outlook profile.");
                    return;
                }
                if (combOutlookProfile.Text == "")
                {
                    SysUtil.ShowAlert(MessageClass.strAppName, "Please select outlook profile.");
                    return;
                }
                else
                {
                    sysSplitPSTChkb.Enabled = false;
                    sysSplitPSTChkb.Checked = false;
                    m_OutlookProfName = combOutlookProfile.Text;
                }

            }
            tabMergeOST.SelectedTab = tbFilter;
        }

        /// <summary>
        /// Returns to the add tab after a confirmation, stopping any scan. The profile list is
        /// emptied because btnNext_Click adds the profiles again each time it runs, which would
        /// otherwise duplicate them.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            try
            {
                if (SysUtil.ShowAlert("PrinoVex PST Merge", "This will clear all scanned data. Do you want to go back to Home?", Choice.YesNo, IconType.Question) == DialogResult.Yes)
                {
                    ToolStripMenuItem_AddFile.Enabled = true;
                    ToolStripMenuItem_AddFolder.Enabled = true;
                    if (combOutlookProfile.Items.Count > 0)
                    {
                        combOutlookProfile.Items.Clear();
                    }
                    stopScan();
                    // Every tab change made in code in this file sets f_allowTabChange just before
                    // it.
                    f_allowTabChange = true;
                    tabMergeOST.SelectedTab = tpAdd;
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Passes false to the batch manager's stopScanSet; btnNext_Click calls it after the
        /// running scan has been stopped.
        /// </summary>
        private void stopScanSet()
        {
            m_objMainFormPresenter.m_objBatchOSTManager.stopScanSet(false);
        }

        /// <summary>
        /// Stops the current file scan in the batch manager, clears m_folderprocess so
        /// btnselectNext_Click no longer blocks, and hides the busy image. Errors, including a
        /// missing batch manager, are ignored.
        /// </summary>
        private void stopScan()
        {
            try
            {
                m_objMainFormPresenter.m_objBatchOSTManager.stopScanFile(true);
                m_folderprocess = false;
                pictureBox1.Visible = false;
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Back from the filter tab to the folder tab. m_itemTypesChosen is cleared so the item
        /// types are taken again when btnNextafterFilter_Click runs next.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            f_allowTabChange = true;
            tabMergeOST.SelectedTab = tpMerge;
            m_itemTypesChosen = false;
        }

        /// <summary>
        /// Opens the duplicate options dialog with the current item-type ticks. A new form and a
        /// new subscription are made on every click, and the dialog reports its skip-duplicates
        /// choice through EventcheckChangeSkipCheckbox.
        /// </summary>
        private void sysButton1_Click(object sender, EventArgs e)
        {
            removeDuplicateform = new View.RemoveDuplicateOptionForm(chbMailFilter.Checked, ckbCalFilter.Checked, chbContactsFilter.Checked, chbTaskFilter.Checked, chbJournalFilter.Checked, chbNotesFilter.Checked);
            removeDuplicateform.EventcheckChangeSkipCheckbox += RemoveDuplicateform_EventcheckChangeSkipCheckbox;
            removeDuplicateform.ShowDialog();
        }

        /// <summary>
        /// Mirrors the dialog's choice into sysChbSkipDuplicateItems. This raises that box's
        /// CheckedChanged handler, which updates the MessageClass flags.
        /// </summary>
        private void RemoveDuplicateform_EventcheckChangeSkipCheckbox(bool val)
        {
            Application.DoEvents();
            try
            {
                sysChbSkipDuplicateItems.Checked = val;

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Picks the folder for a new PST. Clearing m_destinationDirPath makes
        /// btnNextafterFilter_Click use m_DestinationPath for the report link.
        /// </summary>
        private void btnDestNewPSTPath_Click(object sender, EventArgs e)
        {
            try
            {
                openFolderBrowser.ShowNewFolderButton = true;
                DialogResult result = openFolderBrowser.ShowDialog();
                if (result == DialogResult.OK)
                {
                    txtdestMergeNew.Text = openFolderBrowser.SelectedPath;
                    m_DestinationPath = txtdestMergeNew.Text;
                    m_destinationDirPath = "";
                    try
                    {
                        // Write-access probe: creates a file with a random name, a 1-byte buffer
                        // and DeleteOnClose, so disposing it removes the file at once. Any failure
                        // clears the chosen path.
                        using (File.Create(m_DestinationPath + @"\" + Path.GetRandomFileName(),
                            1, FileOptions.DeleteOnClose))
                        { }
                    }
                    catch
                    {
                        SysUtil.ShowAlert(MessageClass.strAppTitle, "Access denied on selected destination.", Choice.OK, IconType.Error);
                        txtdestMergeNew.Text = "";
                        m_DestinationPath = "";
                    }
                }
                // Enabled whether the dialog was accepted, cancelled or the probe failed.
                btn_MergePST.Enabled = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Ticking skip-duplicates turns on all six MessageClass item-type flags and enables the
        /// criteria button; unticking turns them all off. The two ifs together cover both states.
        /// </summary>
        private void sysChbSkipDuplicateItems_CheckedChanged(object sender, EventArgs e)
        {
            if (sysChbSkipDuplicateItems.Checked)
            {
                sysbtnSpecifyCriteria.Enabled = true;
                m_removeDuplicateFlag = true;
                MessageClass.Mail = true;
                MessageClass.Contact = true;
                MessageClass.Calendar = true;
                MessageClass.Notes = true;
                MessageClass.Task = true;
                MessageClass.Journal = true;
            }

            if (!sysChbSkipDuplicateItems.Checked)
            {
                sysbtnSpecifyCriteria.Enabled = false;
                m_removeDuplicateFlag = false;
                MessageClass.Mail = false;
                MessageClass.Contact = false;
                MessageClass.Calendar = false;
                MessageClass.Notes = false;
                MessageClass.Task = false;
                MessageClass.Journal = false;
            }

        }

        /// <summary>
        /// Leaves the add tab: sets the default destination, resets folder state, loads Outlook
        /// profiles and starts the background folder scan, then relabels the options for merge or
        /// join.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            f_tabSelectAdd = false;
            f_tabSelectMerge = true;
            tveFolderList.Enabled = true;
            label_TreeView.Visible = true;
            f_allowTabChange = true;
            try
            {
                try
                {
                    // Default target: two or more source rows suggest a new PST, and a single row
                    // suggests merging into an existing one.
                    if (dataGridView_Display.RowCount >= 2)
                    {
                        rdobtnMergePst.Checked = true;
                    }
                    else
                    {
                        rdobtnMergeExistingPst.Checked = true;
                    }
                    // Any running scan is stopped and the first tree node is removed before a new
                    // scan starts; errors in this block do not stop the rest of the step.
                    stopScan();
                    if (tveFolderList.Nodes.Count > 0)
                        tveFolderList.Nodes.RemoveAt(0);
                }
                catch (Exception)
                {
                }
                stopScanSet();
                pictureBox1.Visible = true;
                ToolStripMenuItem_AddFile.Enabled = false;
                ToolStripMenuItem_AddFolder.Enabled = false;

                chkboxMergeSingleFolder.Checked = false;
                // The desktop is the default for both the PST output and the report location.
                string desktopPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                txtdestMergeNew.Text = desktopPath;
                m_DestinationPath = desktopPath;
                m_ReportDestPath = desktopPath;

                m_FolderList.Clear();

                Application.DoEvents();

                // With no source rows, the add menu is enabled again and the step is cancelled.
                // The radio choice, scan stop and folder list reset above have already happened by
                // then.
                if (dataGridView_Display.RowCount < 1)
                {
                    pictureBox1.Visible = false;
                    ToolStripMenuItem_AddFile.Enabled = true;
                    ToolStripMenuItem_AddFolder.Enabled = true;
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "Please select at least 1 PST file to proceed.", Choice.OK, IconType.Information);
                    return;
                }

                Application.DoEvents();
                RDOSession session = null;

                try
                {
                    // Every profile name that Redemption's RDOSession reports is added to the
                    // profile list. A failure is logged and the step continues with an empty list.
                    session = new RDOSession();

                    if (session != null)
                    {

                        if (session.Profiles.Count > 0)
                        {
                            foreach (string prfName in session.Profiles)
                            {

                                combOutlookProfile.Items.Add(prfName);
                                Application.DoEvents();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.Error(CLASS_NAME + " outlookProfileAdd->", ex);
                }



                // The folder scan runs on a thread-pool thread. Its completion handler runs on the
                // UI thread, where it clears m_folderprocess and hides the busy image.
                BackgroundWorker objBagW = new BackgroundWorker();
                objBagW.DoWork += new DoWorkEventHandler(FolderScanWorker_DoWork);
                objBagW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(FolderScanWorker_RunWorkerCompleted);
                objBagW.RunWorkerAsync();

                if (radioButtonMerge.Checked)
                {
                    tabMergeOST.SelectedTab = tpMerge;
                    // The labels are swapped only if they still carry the other mode's word, so
                    // opening the step again in the same mode changes nothing. Merge mode
                    // re-enables skip-duplicates; join mode disables it. Both untick it, which
                    // also clears the MessageClass flags.
                    if (rdoMergeAllFolders.Text.Contains("Join"))
                    {
                        rdoMergeAllFolders.Text = rdoMergeAllFolders.Text.Replace("Join", "Merge");
                        rdoMergeSelectedFolders.Text = rdoMergeSelectedFolders.Text.Replace("Join", "Merge");
                        rdobtnMergePst.Text = rdobtnMergePst.Text.Replace("Join", "Merge");
                        rdobtnMergeExistingPst.Text = rdobtnMergeExistingPst.Text.Replace("Join", "Merge");
                        rdobtnMergeOF.Text = rdobtnMergeOF.Text.Replace("Join", "Merge");

                        sysChbSkipDuplicateItems.Enabled = true;
                        sysChbSkipDuplicateItems.Checked = false;
                    }
                }
                else if (radioButtonJoin.Checked)
                {
                    f_tabSelectAdd = false;
                    f_tabSelectMerge = true;
                    tabMergeOST.SelectedTab = tpMerge;
                    if (rdoMergeAllFolders.Text.Contains("Merge"))
                    {
                        rdoMergeAllFolders.Text = rdoMergeAllFolders.Text.Replace("Merge", "Join");
                        rdoMergeSelectedFolders.Text = rdoMergeSelectedFolders.Text.Replace("Merge", "Join");
                        rdobtnMergePst.Text = rdobtnMergePst.Text.Replace("Merge", "Join");
                        rdobtnMergeExistingPst.Text = rdobtnMergeExistingPst.Text.Replace("Merge", "Join");
                        rdobtnMergeOF.Text = rdobtnMergeOF.Text.Replace("Merge", "Join");

                        sysChbSkipDuplicateItems.Enabled = false;
                        sysChbSkipDuplicateItems.Checked = false;
                    }
                }
                if (radioButtonJoin.Checked)
                {
                    // Only set for join mode; nothing in this file sets it back for merge.
                    chkboxMergeSingleFolder.Text = "Join In Single Folder";
                }
            }
            catch (Exception)
            {
            }
        }

        private void FolderScanWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            m_folderprocess = false;
            pictureBox1.Visible = false;
        }

        /// <summary>
        /// m_flagSelectedFolder follows this radio button, and btnselectNext_Click uses it to
        /// require a non-empty m_FolderList.
        /// </summary>
        private void rdoMergeSelectedFolders_CheckedChanged(object sender, EventArgs e)
        {
            tveFolderList.Enabled = true;
            m_flagSelectedFolder = rdoMergeSelectedFolders.Checked;
        }


        private void rdoMergeAllFolders_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // This also runs when the option is unticked for Selected Folders; the tree is then left as it is.
                if (!rdoMergeAllFolders.Checked)
                {
                    return;
                }
                // The tree is locked while all folders are chosen. An empty tree makes Nodes[0]
                // throw, and the catch ignores that.
                tveFolderList.Enabled = false;
                TreeNode rootNode = tveFolderList.Nodes[0];

                // Setting Checked to the value it already has raises no check event, so a root
                // that is already checked is unchecked and checked again to raise the event once
                // more.
                if (rootNode.Checked)
                {
                    rootNode.Checked = false;
                    rootNode.Checked = true;
                }
                else
                {
                    rootNode.Checked = true;
                }
            }
            catch (Exception)
            {
            }
        }

        private void tveFolderList_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }

        /// <summary>
        /// Climbs Parent links to the top of the tree. For a node C under B under A it returns A;
        /// for a top-level node it returns that node itself.
        /// </summary>
        private TreeNode getRootFolder(TreeNode p_node)
        {
            TreeNode oCurrentNode = p_node;
            TreeNode oParentNode = p_node;

            while (oCurrentNode.Parent != null)
            {
                oCurrentNode = oParentNode.Parent;
                oParentNode = oCurrentNode;
            }

            return oParentNode;
        }

        /// <summary>
        /// Checks the filter tab, turns its settings into item types, a size limit and a
        /// skip-sender list, and then starts the merge on a background thread. Home is disabled and
        /// the tab flags are set before any check, so an early return leaves them that way.
        /// </summary>
        private void btnNextafterFilter_Click(object sender, EventArgs e)
        {
            f_tabSelectFilter = false;
            f_tabSelectMergeJoin = true;
            btn_Home.Enabled = false;
            // A new CheckItemType on each attempt, so types unticked since the last attempt do not
            // carry over.
            checkItemType = new TORTEZA.MailExaminerCommon.CheckItemType();
            f_allowTabChange = true;
            // When duplicates are skipped, the chosen comparison fields are written to the log so
            // the run records them.
            if (m_removeDuplicateFlag)
            {
                m_objLogFile.Error("================Filter Applied=============== ");
                m_objLogFile.Error("================Mail============== ");
                m_objLogFile.Error("To :" + MessageClass.Mail_To);
                m_objLogFile.Error("Subject :" + MessageClass.Mail_Subject);
                m_objLogFile.Error("Body :" + MessageClass.Mail_body);
                m_objLogFile.Error("From :" + MessageClass.Mail_Form);
                m_objLogFile.Error("Cc :" + MessageClass.Mail_CC);
                m_objLogFile.Error("Bcc :" + MessageClass.Mail_BCC);
                m_objLogFile.Error("Attachment :" + MessageClass.Mail_Attachment);
                m_objLogFile.Error("Internet Message Id :" + MessageClass.Mail_InternetMsgId);
                m_objLogFile.Error("Sent Date :" + MessageClass.Mail_SendDateTime);

                m_objLogFile.Error("================Contact============== ");
                m_objLogFile.Error("Full Name :" + MessageClass.Contact_FullName);
                m_objLogFile.Error("Mail Address :" + MessageClass.Contact_MailAddress);
                m_objLogFile.Error("Mobile No :" + MessageClass.Contact_MobileNo);
                m_objLogFile.Error("Job Title :" + MessageClass.Contact_JobTitles);
                m_objLogFile.Error("Category :" + MessageClass.Contact_Category);
                m_objLogFile.Error("Company :" + MessageClass.Contact_Company);
                m_objLogFile.Error("Birthday :" + MessageClass.Contact_BirthDay);

                m_objLogFile.Error("================Calendar============== ");
            }
            if (m_IsDemoVersion)
            {
                if (radioButtonJoin.Checked)
                {
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "Demo version joins only first 15 items of each folder of PST Files.", Choice.OK, IconType.Information);
                }
                else
                {
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "Demo version merges only first 15 items of each folder of PST Files.", Choice.OK, IconType.Information);
                }
            }
            if (!chbMailFilter.Checked && !ckbCalFilter.Checked && !chbTaskFilter.Checked && !chbContactsFilter.Checked && !chbNotesFilter.Checked && !chbJournalFilter.Checked)
            {
                SysUtil.ShowAlert("PrinoVex PST Merge", "Please select at least one Item type.");
                return;
            }
            else
            {
                if (chbMailFilter.Checked)
                {
                    checkItemType.bCkhMail = true;
                }
                if (ckbCalFilter.Checked)
                {
                    checkItemType.bCkhCalendar = true;
                }
                if (chbTaskFilter.Checked)
                {
                    checkItemType.bCkhTask = true;
                }
                if (chbContactsFilter.Checked)
                {
                    // Choosing contacts also includes distribution lists.
                    checkItemType.bCkhContact = true;
                    checkItemType.bCkhDistList = true;
                }
                if (chbNotesFilter.Checked)
                {
                    checkItemType.bCkhNote = true;
                }
                if (chbJournalFilter.Checked)
                {
                    checkItemType.bCkhJournal = true;
                }

                if (chbMailFilter.Checked || ckbCalFilter.Checked || chbTaskFilter.Checked || chbContactsFilter.Checked || chbNotesFilter.Checked || chbJournalFilter.Checked)
                {
                    m_itemTypesChosen = true;
                }

            }
            m_bProcessFlag = true;

            // Each run starts from the size set at start (GB); a ticked split size can only lower it.
            MessageClass.MaxPSTSize = MessageClass.Max_sizeSupportedByOutlook * 1024 * 1024 * 1024;
            if (sysSplitPSTChkb.Checked)
            {
                if (String.IsNullOrEmpty(numericUpDown1.Text))
                {
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "Please select split pst size to continue.", Choice.OK, IconType.Information);
                    return;
                }
                if (cmbSelectMbGb.SelectedItem.ToString() == "MB")
                {
                    // Cast to long before multiplying: 3 GB as an int product (3 × 1024³ =
                    // 3,221,225,472) would overflow. A split of 500 MB gives 524,288,000 bytes,
                    // used only if it is below the current limit.
                    if (MessageClass.MaxPSTSize > (long)numericUpDown1.Value * 1024 * 1024)
                    {
                        MessageClass.MaxPSTSize = ((long)numericUpDown1.Value * 1024 * 1024);
                    }
                }
                else
                {
                    if (MessageClass.MaxPSTSize > (long)numericUpDown1.Value * 1024 * 1024 * 1024)
                    {
                        MessageClass.MaxPSTSize = ((long)numericUpDown1.Value * 1024 * 1024 * 1024);
                    }
                }


            }

            if (sysSplitPSTChkb.Checked)
            {
                if (String.IsNullOrEmpty(numericUpDown1.Text))
                {
                    SysUtil.ShowAlert(MessageClass.strAppName, "Please select split pst size to continue.", Choice.OK, IconType.Information);
                    return;
                }
            }
            // Sender addresses are split by the batch manager, blank entries are skipped, and each
            // remaining entry is parsed with Aspose.Email's MailAddress; the parsed Address goes
            // into m_SkipEmailList.
            if (sysSkipSenderEmails.Checked)
            {
                if (String.IsNullOrEmpty(systxtbSkipSenderEmails.Text))
                {
                    SysUtil.ShowAlert(MessageClass.strAppName, " Please enter the sender's email address.", Choice.OK, IconType.Information);
                    return;
                }
                skipEmail = systxtbSkipSenderEmails.Text.Trim();
                List<string> emaillist = m_objMainFormPresenter.m_objBatchOSTManager.SplitSenderEmails(skipEmail);
                foreach (string emailAdd in emaillist)
                {
                    if (String.IsNullOrWhiteSpace(emailAdd))
                    {
                        continue;
                    }
                    else
                    {
                        try
                        {
                            Aspose.Email.MailAddress ms = new Aspose.Email.MailAddress(emailAdd.Trim());
                            m_SkipEmailList.Add(ms.Address);
                        }
                        catch (System.FormatException)
                        {
                            // One bad address cancels the whole list: the list and the text box
                            // are cleared and the step stops.
                            m_SkipEmailList.Clear();
                            systxtbSkipSenderEmails.Text = "";
                            SysUtil.ShowAlert(MessageClass.strAppName, "Invalid email format. Please enter a valid email address.", Choice.OK, IconType.Error);
                            return;
                        }
                    }
                }
            }

            // The report goes to the folder from m_destinationDirPath when one is set; otherwise
            // it goes to the folder in m_DestinationPath.
            if (string.IsNullOrEmpty(m_destinationDirPath))
            {
                exportDestLinklbl.Text = m_DestinationPath;
                m_ReportDestPath = m_DestinationPath;
            }
            else
            {
                exportDestLinklbl.Text = m_destinationDirPath;
                m_ReportDestPath = m_destinationDirPath;
            }
            // When the merge goes into an Outlook profile, reports go to
            // Desktop\OutlookProfile\<profile name>, which is created if it is missing.
            if (m_MergeInOutlookProfile && !string.IsNullOrEmpty(m_OutlookProfName))
            {
                string desktopPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                desktopPath = desktopPath + "\\OutlookProfile\\" + m_OutlookProfName;
                if (!Directory.Exists(desktopPath))
                {
                    Directory.CreateDirectory(desktopPath);
                }
                exportDestLinklbl.Text = desktopPath;
                m_ReportDestPath = desktopPath;
            }
            tabMergeOST.SelectedTab = tbMergeJoin;
            btnstop.Text = "Stop";
            // The merge runs on a worker thread. Its completion handler runs on the UI thread and
            // finishes the progress display, the messages and the cleanup.
            BackgroundWorker objBGWork = new BackgroundWorker();
            objBGWork.DoWork += new DoWorkEventHandler(MergeWorker_DoWork);
            objBGWork.RunWorkerCompleted += new RunWorkerCompletedEventHandler(MergeWorker_RunWorkerCompleted);
            objBGWork.RunWorkerAsync();
        }

        /// <summary>
        /// Finishes a merge run on the UI thread. It completes the progress display, reports an
        /// error or a success, removes temporary folders, releases the writer and can add the
        /// output PST to Outlook.
        /// </summary>
        private void MergeWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {

                if (IsStopCliked == false)
                {
                    lblProgressbar.Text = "Completed";
                }

                btn_Home.Enabled = true;
                try
                {
                    // The bar is forced to full, and the stop button becomes Close, whether the
                    // run finished, failed or was stopped.
                    if (progressBarMeregJoin.Value != 100)
                    {
                        progressBarMeregJoin.Value = 100;
                        Application.DoEvents();
                    }

                    btnstop.Text = "Close";
                }
                catch (Exception)
                {
                }
                // An exception thrown inside MergeWorker_DoWork arrives here as e.Error and is
                // both logged and shown.
                if (e.Error != null)
                {
                    m_objLogFile.Error(CLASS_NAME + " ->F_objBGWork_RunWorkerCompleted", e.Error);
                    SysUtil.ShowAlert(MessageClass.strAppName, e.Error.Message, Choice.OK, IconType.Error);
                }
                else if (IsStopCliked == false)
                {
                    processCompleted = true;
                    if (processCompleted == true)
                    {
                        if (radioButtonMerge.Checked)
                        {
                            SysUtil.ShowAlert(MessageClass.strAppName, "The PST files have been merged successfully.", Choice.OK, IconType.Information);
                        }
                        else
                        {
                            SysUtil.ShowAlert(MessageClass.strAppName, "The PST files have been joined successfully.", Choice.OK, IconType.Information);
                        }
                    }
                }
                try
                {
                    ProcessTempPath(MessageClass.TempPath);

                    // Directory.Delete without recursion throws if ProcessTempPath left anything
                    // behind. The shared catch would then skip the writer release and the profile
                    // steps below.
                    if (Directory.Exists(Application.StartupPath + "\\Report"))
                    {
                        ProcessTempPath(Application.StartupPath + "\\Report");
                        Directory.Delete(Application.StartupPath + "\\Report");
                    }
                    if (Directory.Exists(Application.StartupPath + "\\Temp"))
                    {
                        ProcessTempPath(Application.StartupPath + "\\Temp");
                        Directory.Delete(Application.StartupPath + "\\Temp");
                    }
                    if (m_objMainFormPresenter.m_objBatchOSTManager.m_objWriterManager != null)
                    {
                        m_objMainFormPresenter.m_objBatchOSTManager.m_objWriterManager.m_IWriterObj.Release();
                    }
                    #region Add Destination pst in outlook profile
                    // In existing-PST mode, m_DestinationPath is replaced with
                    // existingPstDestinationFilePath before the file is added to the profile;
                    // otherwise the destination path is added as is.
                    if (m_chkBoxAddPst)
                    {
                        if (rdobtnMergeExistingPst.Checked)
                        {
                            m_DestinationPath = existingPstDestinationFilePath;
                            m_objMainFormPresenter.m_objBatchOSTManager.AddExistingPSTToMSOutlookProfile(m_DestinationPath);
                        }
                        else
                        {
                            m_objMainFormPresenter.m_objBatchOSTManager.AddPSTToMSOutlookProfile(m_DestinationPath);
                        }
                    }
                    #endregion

                }
                catch (Exception)
                {
                }
                // Set even after an error or a stop, so the stop button then asks to close the
                // application instead of stopping the process.
                processCompleted = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Worker-thread body: marks the run as started and hands the folder list, the merge/join
        /// option, all folder paths, the item types, the date range table and the PST password to
        /// the batch manager.
        /// </summary>
        private void MergeWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            m_bProcessFlagStart = true;
            m_objMainFormPresenter.m_objBatchOSTManager.MergePSTStart(m_FolderList, mergejoinoption, m_objMainFormPresenter.m_objBatchOSTManager.m_AllFolderPaths, checkItemType, dateRangeTable, pstFilePassword);
        }

        private void checkBox5_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the date range filter; any error it raises is ignored.
        /// </summary>
        private void btnAddDateRange_Click(object sender, EventArgs e)
        {

            try
            {
                showDateRangeFilter();
            }
            catch (Exception)
            {
            }



        }


    }


}
