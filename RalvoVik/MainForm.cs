/*
 * Runs the main window's merge workflow. The user picks a destination folder, which is checked by
 * writing a test file there. The radio buttons set shared MessageClass flags, and the duplicate
 * dialog chooses which fields count as a duplicate. The merge click then validates the path, split
 * size and free space, locks the inputs and runs JoinPST on a BackgroundWorker. The completion
 * handler finishes the progress bar, reports success and empties the temp folders.
 * tabControl1_Selecting gates every page change through f_allowTabChange and the process flags,
 * and GetOutlookBitFormat reads a bitness value from the registry.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

using RalvoVik;
using log4net;
using RalvoVik.Classes;
using SysFramework.Tools;
using SysStartUpHelper;
using System.Configuration;
using System.Data.OleDb;

using Logger;


using System.Text.RegularExpressions;
using System.Diagnostics;

using System.Net.NetworkInformation;

using System.Data.SqlClient;


namespace RalvoVik
{
    /// <summary>
    /// Main window of the program (partial; see MainForm.*.cs).
    /// </summary>
    public partial class MainForm : System.Windows.Forms.Form
    {

        /// <summary>
        /// Method Name            :   GetOutlookBitFormat
        /// Method Parameters      :   none
        /// Method Returns         :   string
        /// Method Purpose         :   returns Outlook's bitness: x86, x64 or empty
        /// </summary>
        /// <returns></returns>
        internal string GetOutlookBitFormat()
        {
            // bitFormat is what the method returns. It stays empty unless a Bitness value of exactly
            // x86 or x64 (in any case) is found.
            string bitnessValue = "";
            string bitFormat = "";
            try
            {
                // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, so a 32-bit process
                // returns "x86" at once and opens no registry key.
                if (IntPtr.Size != 8)
                {
                    return "x86";
                }

                // Keys are opened read-only under HKEY_LOCAL_MACHINE and tried in the order 14.0,
                // 15.0, 16.0. A missing key returns null and simply moves the search on to the
                // next version.
                string keyPath = @"SOFTWARE\Microsoft\Office\14.0\Outlook";// for 2010
                RegistryKey outlookKey = Registry.LocalMachine.OpenSubKey(keyPath, false);
                if (outlookKey != null)
                {
                    string[] arrValues = outlookKey.GetValueNames();
                    // Checking the value names first avoids reading a value that is absent. The
                    // string cast below throws if Bitness has another registry type, which lands
                    // in the catch with bitFormat still empty.
                    if (arrValues != null && arrValues.Contains("Bitness"))
                    {
                        // A Bitness value outside x86 and x64 still fills bitnessValue, so later
                        // versions are skipped and the method returns an empty string.
                        bitnessValue = (string)outlookKey.GetValue("Bitness");
                        // ToLower makes the match case-insensitive, so a stored "X64" yields
                        // "x64".
                        switch (bitnessValue.ToLower())
                        {
                             case "x86":
                                bitFormat = "x86";
                                 break;
                             case "x64":
                                bitFormat = "x64";
                                 break;
                        }
                    }
                    outlookKey.Close();
                }
                // The next version is tried only if no Bitness value has been read yet. A key that
                // exists but has no Bitness value leaves bitnessValue empty, so the search goes
                // on.
                if (string.IsNullOrEmpty(bitnessValue))
                {
                    keyPath = @"SOFTWARE\Microsoft\Office\15.0\Outlook";// for 2013
                    outlookKey = Registry.LocalMachine.OpenSubKey(keyPath, false);
                    if (outlookKey != null)
                    {
                        string[] arrValues = outlookKey.GetValueNames();
                        if (arrValues != null && arrValues.Contains("Bitness"))
                        {
                            bitnessValue = (string)outlookKey.GetValue("Bitness");
                            switch (bitnessValue.ToLower())
                            {
                                case "x86":
                                    bitFormat = "x86";
                                    break;
                                case "x64":
                                    bitFormat = "x64";
                                    break;
                            }
                        }
                        outlookKey.Close();
                    }
                }

                // Last step of the search: if none of the three keys gives a Bitness value,
                // bitFormat stays empty and that is what is returned.
                if (string.IsNullOrEmpty(bitnessValue))
                {
                    keyPath = @"SOFTWARE\Microsoft\Office\16.0\Outlook";// for 2016
                    outlookKey = Registry.LocalMachine.OpenSubKey(keyPath, false);
                    if (outlookKey != null)
                    {
                        string[] arrValues = outlookKey.GetValueNames();
                        if (arrValues != null && arrValues.Contains("Bitness"))
                        {
                            bitnessValue = (string)outlookKey.GetValue("Bitness");
                            switch (bitnessValue.ToLower())
                            {
                                case "x86":
                                    bitFormat = "x86";
                                    break;
                                case "x64":
                                    bitFormat = "x64";
                                    break;
                            }
                        }
                        outlookKey.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any registry failure is logged here. The method then returns whatever bitFormat
                // was set before the failure, possibly an empty string.
                m_objLogFile.Error(" PstMergeFrmClass - GetOutlookBitFormat() : " + ex.Message);
                m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
            return bitFormat;
        }

        #region ---------------Events------------------

        #region ---------Application Start Events---------

        /// <summary>
        /// Exit menu item: closes the form.
        /// </summary>
        private void ToolStripMenuItem_Exit_Click(object sender,EventArgs e)
        {
            Close();
        }

        #endregion ---------Application Start Events---------
        
        #region ---------DataGrid Events---------

      
        /// <summary>
        /// Empty handler.
        /// </summary>
        private void dataGridView_Display_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
 
        }
        #endregion ---------DataGrid Events---------
        
        #region ---------Radio ButtonEvents---------

        /// <summary>
        /// Method Name            :   radioButtonJoin_CheckedChanged
        /// Method Parameters      :   sender - object, e - event arguement
        /// Method Returns         :   void
        /// Method Purpose         :   changes join radiobutton 
        /// </summary>
        private void radioButtonJoin_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // This handler runs both when Join gains its check and when it loses it, so
                // MergeContacts is cleared in both cases.
                MessageClass.MergeContacts = false;

                // Only this handler writes mergejoinoption, so it changes only when Join is
                // checked or unchecked. Unchecking Join in favour of Merge stores "Merge";
                // anything else stores "Join". tabControl1_Selecting reads it to word its prompt.
                if (radioButtonMerge.Checked)
                {
                    mergejoinoption = "Merge";
                    // Clearing the duplicate box raises chkBox_RemoveDuplicates_CheckedChanged,
                    // which does nothing when the box ends up unchecked.
                    this.chkBox_RemoveDuplicates.Checked = false;
                    this.chkBox_RemoveDuplicates.Checked = false;
                }
                else
                {
                    mergejoinoption = "Join";

                }
                // The box is re-enabled on a mode change, because btn_MergePST_Click disables it
                // when a run starts.
                this.chkBox_RemoveDuplicates.Enabled = true;
                this.chkBox_RemoveDuplicates.Enabled = true;

            }
            catch (Exception ex)
            {
                m_objLogFile.Error("MainForm Class ->radioButtonJoin_CheckedChanged() :: " + ex.Message);
                m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Method Name            :   radioButtonMerge_CheckedChanged
        /// Method Parameters      :   sender - object, e - event arguement
        /// Method Returns         :   void
        /// Method Purpose         :   to consider radiobutton selection in merge mail events
        /// </summary>
        private void radioButtonMerge_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // MergeContacts is cleared whenever Merge gains or loses its check.
                MessageClass.MergeContacts = false;

                if (radioButtonMerge.Checked)
                {
                    this.chkBox_RemoveDuplicates.Checked = false;
                    this.chkBox_RemoveDuplicates.Checked = false;
                }



                this.chkBox_RemoveDuplicates.Enabled = true;
                this.chkBox_RemoveDuplicates.Enabled = true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("MainForm Class ->radioButtonJoin_CheckedChanged() :: " + ex.Message);
                m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);

            }
        }

        /// <summary>
        /// Method Name            :   radioButtonMergecontact_CheckedChanged
        /// Method Parameters      :   sender - object, e - event arguement
        /// Method Returns         :   void
        /// Method Purpose         :   to consider radiobutton selection in merge contacts events
        /// </summary>
        private void radioButtonMergecontact_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // This runs on both check and uncheck, so contact mode sets MergeContacts to true
                // either way. The Join and Merge handlers set it back to false when they fire.
                MessageClass.MergeContacts = true;

                if (radioButtonMergecontact.Checked)
                {
                    // Clearing the box makes the user reopen the duplicate dialog, so the fields
                    // chosen there match contact mode.
                    this.chkBox_RemoveDuplicates.Checked = false;
                }
                this.chkBox_RemoveDuplicates.Enabled = true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("MainForm Class ->radioButtonJoin_CheckedChanged() :: " + ex.Message);
                m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
        }

        #endregion ---------Radio ButtonEvents---------
        
        #region ---------Button Events---------

        

       
        #region --------browse button---------

        /// <summary>
        /// Lets the user choose the folder where the new merged PST is saved.
        /// </summary>
        private void btn_Browse_Click(object sender,EventArgs e)
        {
            try
            {
                openFolderBrowser.ShowNewFolderButton = true;    
                DialogResult result = this.openFolderBrowser.ShowDialog();
                if (result == DialogResult.OK)
                {
                    this.txtSavePst.Text = openFolderBrowser.SelectedPath;
                    m_DestinationPath = txtSavePst.Text;

                    try
                    {
                        // A write test: a randomly named file is created and, through
                        // DeleteOnClose, removed when the using block ends. If creating it throws,
                        // the folder is treated as not writable.
                        using (File.Create(m_DestinationPath + "\\" + Path.GetRandomFileName(), 1, FileOptions.DeleteOnClose)) { }
                    }
                    catch
                    {
                        SysUtil.ShowAlert(MessageClass.strAppTitle, "Access denied on selected destination.", Choice.OK, IconType.Warning);
                        // Both the text box and m_DestinationPath are cleared, so a later merge
                        // click stops at the empty-path check.
                        txtSavePst.Text = "";
                        m_DestinationPath = "";
                    }
                }
                // The merge button is enabled whether the dialog was confirmed, cancelled, or the
                // write test failed.
                btn_MergePST.Enabled = true;
            }
            catch (Exception)
            {
            }
        }

        #endregion --------browse button---------
        
        #region --------cancel button---------

        /// <summary>
        /// Closes the form.
        /// </summary>
        private void btn_Cancel_Click(object sender,EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("MainForm Class ->btn_Cancel_Click() :: " + ex.Message);
                m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
        }
        #endregion --------cancel button---------
        
        #region ---------MERGE PST---------

        /// <summary>
        /// Checks the Quick Merge inputs and, if they pass, starts the merge on a background worker.
        /// </summary>
        private void btn_MergePST_Click(object sender, EventArgs e)
        {
            try
            {
                // DoEvents lets pending window messages run before the checks start.
                Application.DoEvents();

                // At least two rows must be in the file grid before anything else is checked.
                if (dataGridView_Display.RowCount < 2)
                {
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "Please select more than 1 OST file to proceed.", Choice.OK, IconType.Stop);
                    return;
                }

                if (txtSavePst.Text == "")
                {
                   
                    Application.DoEvents();
                    SysUtil.ShowAlert(MessageClass.strAppName, "", "Please select folder to save merge PST file.", Choice.OK, IconType.Stop);
                }
                else
                {
                    string destpath;

                    #region --- Local varriable ---
                    Regex valid;
                    #endregion --- Local varriable ---
                    // If building or matching the regex throws, the empty catch lets the path
                    // through unchecked.
                    try
                    {
                        // Accepts a drive-letter root such as C:\ or a UNC prefix (\\), followed
                        // by backslash-separated segments without / : * ? < > " |, or a rooted Unix path (Mono).
                        valid = new Regex("^(([a-zA-Z]\\:)|(\\\\))(\\\\{1}|((\\\\{1})[^\\\\]([^/:*?<>\"|]*))+)$");
                        if (!valid.IsMatch(txtSavePst.Text) && !txtSavePst.Text.StartsWith("/"))
                        {
                            Application.DoEvents();
                            SysUtil.ShowAlert(MessageClass.strAppName, "", "Please select proper destination path to export.", Choice.OK, IconType.Stop);
                            return;
                        }
                    }
                    catch (Exception)
                    {
                        
                    }
                    

                    // The same folder text becomes the output, report and duplicate-log location
                    // for this run.
                    destpath = txtSavePst.Text;
                    m_ReportDestPath = m_strfoldrPath = txtSavePst.Text;

                    // tabControl1_Selecting reads m_bProcessFlag to allow or block moving to the
                    // Merge/Join page (tbMergeJoin). m_bInitialProcessFlag is never read.
                    m_bProcessFlag = true;
                    m_bInitialProcessFlag = true;

                    // CreateDirectory also makes any missing parent folders. A failure goes to the
                    // outer catch before any control is locked or the worker is started.
                    if (!Directory.Exists(destpath))
                        Directory.CreateDirectory(destpath);
                    
                    // Join shows the folder tree; Merge and contact mode show the export grid
                    // instead.
                    if (radioButtonJoin.Checked)
                    {
                        Application.DoEvents();
                        tveFolderList.Visible = true;
                        tveFolderList.Enabled = true;
                        Application.DoEvents();
                    }
                    else
                    {
                        Application.DoEvents();
                        this.dataGridView_DisplayExport.Visible = true;
                        this.dataGridView_DisplayExport.Enabled = true;
                        if (chkBox_RemoveDuplicates.Checked)
                        {
                            Application.DoEvents();


                            m_filepath = m_strfoldrPath + "\\Duplicate.csv";
                            try
                            {
                                // The file is opened for append, so a second run into the same
                                // folder adds another header line after the earlier rows. The
                                // writer is kept in m_strmwrFile and is not closed in this method.
                                m_strmwrFile = new System.IO.StreamWriter(m_filepath, true);
                                // Header columns depend on the mode: mail mode logs subject and
                                // sender, contact mode logs the name.
                                if (!radioButtonMergecontact.Checked)
                                    m_strmwrFile.WriteLine("FileName,FolderName,Subject,Senders Address");
                                else
                                {
                                    m_strmwrFile.WriteLine("FileName,FolderName,Name");
                                }

                                m_strmwrFile.Flush();
                            }
                            catch (Exception ex)
                            {
                                // If the log cannot be opened, the failure is logged and the run
                                // continues.
                                m_objLogFile.Error(CLASS_NAME + " ->btn_MergePST_Click", ex);
                            }
                        }
                        Application.DoEvents();
                        Application.DoEvents();
                    }


                    // This step only shows a notice; nothing in this method applies the limits the
                    // notice describes.
                    if (m_IsDemoVersion)
                    {
                        
                        if (radioButtonJoin.Checked)
                        {
                            SysUtil.ShowAlert(MessageClass.strAppTitle, "Demo version joins only first 2 folders of each OST File.", Choice.OK, IconType.Stop);
                        }
                        else
                        {
                            SysUtil.ShowAlert(MessageClass.strAppTitle, "Demo version merges only first 15 items of each folder of OST Files.", Choice.OK, IconType.Stop);
                        }
                    }
                    // Each run starts from the size set at start (Max_sizeSupportedByOutlook, in GB);
                    // a ticked split size can only lower it. For example, 50 MB gives 50 * 1024 * 1024
                    // = 52,428,800 bytes, and 1 GB gives 1,073,741,824 bytes.
                    MessageClass.MaxPSTSize = MessageClass.Max_sizeSupportedByOutlook * 1024 * 1024 * 1024;
                    if (chkBox_Splitsize.Checked)
                    {
                        if (string.IsNullOrEmpty(DomainUpDown_Size.Text))
                        {
                            SysUtil.ShowAlert(MessageClass.strAppTitle, "Please select split pst size to continue.", Choice.OK, IconType.Stop);
                            return;
                        }
                        // A null SelectedItem throws here and ends in the outer catch with nothing
                        // started. A split size above the start value is ignored: with a start
                        // value of 20 (GB), picking 50 GB keeps 21,474,836,480 bytes.
                        if (comboBox_SplitSize.SelectedItem.ToString() == "MB")
                        {
                            if (MessageClass.MaxPSTSize > (long)DomainUpDown_Size.Value * 1024 * 1024)
                            {
                                MessageClass.MaxPSTSize= (long)DomainUpDown_Size.Value * 1024 * 1024;
                            }
                        }
                        else
                        {
                            if (MessageClass.MaxPSTSize > (long)DomainUpDown_Size.Value * 1024 * 1024 * 1024)
                            {
                                MessageClass.MaxPSTSize = (long)DomainUpDown_Size.Value * 1024 * 1024 * 1024;
                            }
                        }
                    }
                    if (chkBox_Splitsize.Checked)
                    {
                        if (string.IsNullOrEmpty(DomainUpDown_Size.Text))
                        {
                            SysUtil.ShowAlert(MessageClass.strAppName, "Please select split pst size to continue.", Choice.OK, IconType.Stop);
                            return;
                        }
                    }
                    double freesize = 0.0;
                    
                    freesize = GetFreeSpace(txtSavePst.Text);
                    // freesize is in GB rounded to 0.01, so freesize * 1024 < 10 holds only when
                    // it is 0.0, that is, under about 5.12 MB free (0.005 GB). A value of 0.01 GB
                    // gives 10.24 and passes.
                    if (freesize * 1024 < 10)
                    {
                        if (SysUtil.ShowAlert(MessageClass.strAppTitle, "Please free up drive space and click YES to continue or NO to cancel.", Choice.YesNo, IconType.Stop) == DialogResult.No)
                        {
                            return;
                        }

                        // After the first Yes, the loop repeats the prompt until freesize * 1024
                        // reaches 1 or the user answers No. A GetFreeSpace failure returns 0.0, so
                        // an unreadable drive keeps prompting.
                        freesize = GetFreeSpace(txtSavePst.Text);
                        while (freesize * 1024<1) 
                        {
                            if (SysUtil.ShowAlert(MessageClass.strAppTitle, "Please free up drive space and click YES to continue or NO to cancel.", Choice.YesNo, IconType.Stop) == DialogResult.No)
                            {
                                return;
                            }
                            freesize = GetFreeSpace(txtSavePst.Text);
                        }
                    }

                    #region ------ buttons ---------
                    // The file, mode, split and destination controls are locked so these settings
                    // cannot be changed once the run has started.
                    button_AddFile.Enabled = false;
                    button_AddFolder.Enabled = false;
                    button_Remove.Enabled = false;
                    button_RemoveAll.Enabled = false;
                    this.ToolStripMenuItem_AddFile.Enabled = false;
                    this.chkBox_Splitsize.Enabled = false;
                    this.chkBox_RemoveDuplicates.Enabled = false;
                    this.chkBox_RemoveDuplicates.Enabled = false;
                    this.btn_MergePST.Enabled = false;
                    this.radioButtonJoin.Enabled = false;
                    this.radioButtonMerge.Enabled = false;
                    this.radioButtonMergecontact.Enabled = false;
                    this.btn_Browse.Enabled = false;
                    this.ToolStripMenuItem_AddFolder.Enabled=false;
                    #endregion ------ buttons ---------
                    
                    BackgroundWorker objBG;
                    // Each click creates a new worker. DoWork runs on a thread-pool thread,
                    // RunWorkerCompleted comes back on the UI thread, and RunWorkerAsync returns
                    // at once.
                    objBG = new BackgroundWorker();
                    objBG.DoWork += new DoWorkEventHandler(QuickMergeWorker_DoWork);
                    objBG.RunWorkerCompleted += new RunWorkerCompletedEventHandler(QuickMergeWorker_RunWorkerCompleted);
                    objBG.RunWorkerAsync();
                    // Asks for the Select Folders page (tpMerge); tabControl1_Selecting decides
                    // whether the switch happens.
                    tabMergeOST.SelectedTab = tpMerge;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("MainForm Class ->btn_Cancel_Click() :: " + ex.Message);
                m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Removes every character in GetInvalidFileNameChars, then removes colons separately,
        /// because that character set depends on the platform. For example, "Inbox: A?B" becomes
        /// "Inbox AB". A null or empty name is returned unchanged.
        /// </summary>
        private string RemoveInvalidCharsForPST(string p_strName)
        {
            if (!string.IsNullOrEmpty(p_strName))
            {
                foreach (char invalidchar in System.IO.Path.GetInvalidFileNameChars())
                {
                    if (p_strName.Contains(invalidchar.ToString()))
                        p_strName = p_strName.Replace(invalidchar.ToString(), "");
                }
                p_strName = p_strName.Replace(":", "");
            }
            return p_strName;
        }

        /// <summary>
        /// Runs on the UI thread after the worker ends, whether the work succeeded or threw.
        /// </summary>
        private void QuickMergeWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {

                
                try
                {
                    // The bar is forced to 100 even when the work failed or ended early.
                    if (!(progressBar_ExportReport.Value == 100))
                    {
                        progressBar_ExportReport.Value = 100;
                        Application.DoEvents();
                    }
                    // The stop button is relabelled Close once the work has ended.
                    btn_stopMerge.Text = "Close";
                }
                catch (Exception)
                {
                }
                // The success message is shown only when processCompleted is true when the worker
                // finishes without an error.
                if (processCompleted && e.Error == null)
                {

                    if (radioButtonJoin.Checked)
                    {
                        SysUtil.ShowAlert(MessageClass.strAppName, "The OST files have been joined successfully.", Choice.OK, IconType.Stop);
                    }
                    else
                    {
                        SysUtil.ShowAlert(MessageClass.strAppName, "The OST files have been merged successfully.", Choice.OK, IconType.Stop);
                    }
                }
                try
                {
                    // Only the contents of MessageClass.TempPath are removed; the folder itself
                    // stays, because ProcessTempPath never deletes the folder it is given.
                    ProcessTempPath(MessageClass.TempPath);
                 if (Directory.Exists(Application.StartupPath + "\\Report"))
                 {
                     ProcessTempPath(Application.StartupPath + "\\Report");
                     // Directory.Delete without the recursive flag throws if anything is left
                     // inside. The catch then also skips the Temp cleanup that follows.
                     Directory.Delete(Application.StartupPath + "\\Report");
                 }
                 if (Directory.Exists(Application.StartupPath + "\\Temp"))
                 { 
                     ProcessTempPath(Application.StartupPath + "\\Temp");
                     Directory.Delete(Application.StartupPath + "\\Temp");
                 }
                }
                catch (Exception)
                {
                }
                // processCompleted is left true after every run. m_folderprocess is cleared so the
                // tab handler's folder-scan rule stops cancelling changes.
                processCompleted = true;
                m_folderprocess = false;


            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// An exception from JoinPST is captured by the BackgroundWorker and arrives as e.Error in
        /// QuickMergeWorker_RunWorkerCompleted, which then skips the success message.
        /// </summary>
        private void QuickMergeWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            m_objMainFormPresenter.m_objBatchOSTManager.JoinPST();
        }
        private void FolderScanWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The flag is set on the worker thread before MergeJoin starts. While it is true,
            // tabControl1_Selecting cancels changes that reach its last rule.
            m_folderprocess = true;
            m_objMainFormPresenter.m_objBatchOSTManager.MergeJoin();

        }
        private void f_objBagW_RunWorkerCompleted(object sender, RunWorkerCompletedEventHandler e)
        {
        }
        /// <summary>
        /// Do not try to recursively call function by adding item names into param list as the recursion is
        /// for directory as it may contain files and directories and if a directory contains files, then
        /// the files will be deleted in second phase.
        /// </summary>
        /// <param name="p_strTempPath"></param>
        public void ProcessTempPath(string p_strTempPath)
        {
            // Walks depth-first: each subfolder is emptied by the recursive call and then deleted
            // if it holds no files or folders, and the files directly in the given folder are
            // deleted last. Each call catches its own exceptions, so a failure deep down stops
            // only that subfolder's walk, and the caller goes on with its siblings.
            string methodName = "ProcessTempPath";
            try
            {
                var directory = new DirectoryInfo(p_strTempPath);
                foreach (System.IO.DirectoryInfo subDir in directory.GetDirectories())
                {
                    string subDirPath = subDir.FullName;
                    if (Directory.Exists(subDirPath))
                    {
                        ProcessTempPath(subDirPath);
                    }
                    if (File.Exists(subDirPath))
                    {
                        foreach (System.IO.FileInfo fi in subDir.GetFiles())
                        {
                            fi.Delete();
                        }
                        
                    }

                    // A subfolder that still holds something after the recursive call is left in
                    // place without an error.
                    if (Directory.GetFiles(subDirPath).Length == 0 && Directory.GetDirectories(subDirPath).Length == 0)
                    {
                        subDir.Delete();
                    }
                }
                foreach (System.IO.FileInfo fi1 in directory.GetFiles())
                {
                    fi1.Delete();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + methodName, ex);
            }
        }
        /// <summary>
        /// Method Name            :   GetTotalFileSize
        /// Method Parameters      :   p_FileList - ArrayList
        /// Method Returns         :   double
        /// Method Purpose         :   to get total filesize of all added ost files
        /// </summary>
        private double GetTotalFileSize(ArrayList p_FileList)
        {
            #region --- local data varriable ---
            double _sizeOfFileList = 0.0;
            double _totSize = 0.0;
            double _temp = 0.0;
            double _temp1 = 0.0;
            #endregion --- local data varriable ---
            try
            {
                // Each path's Length is added. A missing file throws, which is logged, and the
                // method returns 0.0; an empty list also gives 0.0.
                foreach (string _file in p_FileList)
                {
                    System.IO.FileInfo _objFile = new System.IO.FileInfo(_file);
                    _totSize = _totSize + _objFile.Length;
                }
                _temp = _totSize / 1048576;
                _temp1 = (_totSize % 1048576) / 1024;
                _sizeOfFileList = Math.Round(((_temp + (_temp1 / 1024)) / 1024), 2);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("PstMergeFrmClass-> GetTotalFileSize()", ex);
                _sizeOfFileList = 0.0;
            }
            return _sizeOfFileList;
        }
        /// <summary>
        /// Method Name            :   GetFreeSpace
        /// Method Parameters      :   p_strDestPath - string
        /// Method Returns         :   double
        /// Method Purpose         :   to get freesize of the path
        /// </summary>
        private double GetFreeSpace(string p_strDestPath)
        {
            #region --- Local data varriable ---
            double _finalSizeofDest = 0.0;
            double _totalFreeSpace = 0.0;
            double wholeMB = 0.0;
            double remainderKB = 0.0;
            #endregion --- Local data varriable ---
            try
            {
                // GetPathRoot gives the drive root, for example "D:\" for "D:\Out\Merge". A
                // relative path gives an empty root, which makes DriveInfo throw, so the method
                // returns 0.0.
                DriveInfo di = new DriveInfo(Path.GetPathRoot(p_strDestPath));
                _totalFreeSpace = di.TotalFreeSpace;
                // Worked example: 5,368,709,120 bytes gives wholeMB 5120 and remainderKB 0, so
                // (5120 + 0) / 1024 = 5.0 GB. For 1,572,864 bytes, wholeMB is 1 and remainderKB is
                // 512, so 1.5 / 1024 = 0.00146, which rounds to 0.0.
                wholeMB = Math.Floor(_totalFreeSpace / 1048576);
                remainderKB = (_totalFreeSpace % 1048576) / 1024;
                _finalSizeofDest = Math.Round(((wholeMB + (remainderKB / 1024)) / 1024), 2);
            }
            catch (Exception)
            {
            }
            return _finalSizeofDest;
        }

        /// <summary>
        /// Builds the folder name from m_strnwPSTUsername, or from the built-in default when that
        /// is null. Only when a folder with that name already exists under the path does it pick a
        /// numbered name through getNewPstName and store it in m_strNwFolderpath and
        /// m_strfoldrPath; otherwise neither field changes.
        /// </summary>
        private void createAltfilename(string m_strPathToSave)
        {
            try
            {
                Application.DoEvents();
                string m_strNewPSTName = string.Empty;
                if (m_strnwPSTUsername != null)
                {
                    m_strNewPSTName = m_strnwPSTUsername;
                }
                else
                {
                    m_strNewPSTName = "PrinoVexMerge";
                }

                string m_strNwFolderpath = System.IO.Path.Combine(m_strPathToSave, m_strNewPSTName);

                bool exists = System.IO.Directory.Exists(m_strNwFolderpath);

                if (exists)
                {
                    m_strNewPSTName = getNewPstName(m_strPathToSave, m_strNewPSTName);

                    Application.DoEvents();
                    m_strNwFolderpath = System.IO.Path.Combine(m_strPathToSave, m_strNewPSTName); ;
                    this.m_strNwFolderpath = m_strNwFolderpath;

                    m_strfoldrPath = this.m_strNwFolderpath;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("MainForm Class -> createAltfilename() : " + ex.Message);
                m_objLogFile.Error(" MainForm Class ->  : " + ex.StackTrace);
            }
        }

        private string getNewPstName(string p_strDestPath, string p_strPstName)
        {
            string newPSTName = null;
            try
            {

                // Tries "name(1)" through "name(99)" and stops at the first that is not an
                // existing folder. For example, with "Merge(1)" taken, it returns "Merge(2)". If
                // all exist, the last candidate, "name(99)", is returned.
                for (int i = 1; i < 100; i++)
                {

                    newPSTName = null;
                    newPSTName = p_strPstName + "(" + i.ToString() + ")";
                    Application.DoEvents();
                    bool ext = System.IO.Directory.Exists(System.IO.Path.Combine(p_strDestPath, newPSTName));
                    if (!ext)
                    {
                        break;
                    }

                }
            }
            catch (Exception)
            {

                // On an exception, such as a name that Path.Combine rejects, a message box is
                // shown and the candidate being tried at that point is returned.
                MessageBox.Show("Please provide another foldername");
            }
            return newPSTName;
        }
        #endregion --------MERGE PST---------
        
        #region --- domainupdown size event ---
        /// <summary>
        /// Method Name            :   domainUpDown_Size_Validated [ Validated] : domainUpDown_Size_Validated 
        /// Method Parameters      :    sender-object, e-eventargs
        /// Method Returns         :   void
        /// Method Purpose         :   default size for an empty box: 50 for MB, 1 for GB
        /// </summary>
        private void domainUpDown_Size_Validated(object sender, EventArgs e)
        {
            try
            {
                // Validated fires when focus leaves the box, so an emptied box gets 50 for MB or 1
                // for GB. A null SelectedItem throws, and the error is logged.
                if (string.IsNullOrEmpty(DomainUpDown_Size.Text))
                {
                    if (comboBox_SplitSize.SelectedItem.ToString() == "MB")
                        DomainUpDown_Size.Text = "50";
                    else
                        DomainUpDown_Size.Text = "1";
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("MainForm Class -> domainUpDown_Size_Validated() : " + ex.Message);
                m_objLogFile.Error(" MainForm Class ->  : " + ex.StackTrace);
            }

        }
        #endregion --- Validated ---
        
        #region --- split size check box ---
        /// <summary>
        /// Method Name            :   chkBox_Splitsize_CheckedChanged [Check Change] : chkBox_Splitsize_CheckedChanged 
        /// Method Parameters      :    sender-object, e-eventargs
        /// Method Returns         :   void
        /// Method Purpose         :   based on check uncheck enableand disable controls
        /// </summary>
        private void chkBox_Splitsize_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The size box and the unit list are usable only while splitting is ticked.
                if (chkBox_Splitsize.Checked)
                {
                    DomainUpDown_Size.Enabled = true;
                    comboBox_SplitSize.Enabled = true;
                }
                else
                {
                    DomainUpDown_Size.Enabled = false;
                    comboBox_SplitSize.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("MainForm Class -> chkBox_Splitsize_CheckedChanged() : " + ex.Message);
                m_objLogFile.Error(" MainForm Class ->  : " + ex.StackTrace);
            }
        }
        #endregion --- split size check box ---
        
        #region --- email filter ---

        /// <summary>
        /// Method Name            :   chkBox_RemoveDuplicates_CheckedChanged
        /// Method Parameters      :   sender-object, e-eventargs
        /// Method Returns         :   void
        /// Method Purpose         :   to prepare based on selection Remove duplicates properties
        /// </summary>
        private void chkBox_RemoveDuplicates_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chkBox_RemoveDuplicates.Checked)
                {
                    // The panel is rearranged before ShowDialog, so the dialog opens showing the
                    // field set for the current mode.
                    SetFilterScreen();

                    // ShowDialog is modal: the flag copying below runs only after the dialog
                    // closes.
                    m_MD5_PropertiesObj.ShowDialog();
                    // In Merge mode, the mail flags already in MessageClass are pushed into the
                    // dialog, and all contact flags except CompanyName are cleared. This way only
                    // mail fields decide what counts as a duplicate.
                    if (radioButtonMerge.Checked)
                    {
                        m_MD5_PropertiesObj.BCC_Property = MessageClass.BCC_Property;
                        m_MD5_PropertiesObj.Body_Property = MessageClass.Body_Property;
                        m_MD5_PropertiesObj.CC_Property = MessageClass.CC_Property;
                        m_MD5_PropertiesObj.Attachment = MessageClass.Attachment;
                        m_MD5_PropertiesObj.Transport_Message_Property = MessageClass.Transport_Message_Property;
                        m_MD5_PropertiesObj.From_Property = MessageClass.From_Property;
                        m_MD5_PropertiesObj.To_Property = MessageClass.To_Property;
                        m_MD5_PropertiesObj.Subject = MessageClass.Subject;
                        m_MD5_PropertiesObj.MessegeID_Property = MessageClass.Message_ID;
                        
                        MessageClass.EmailID = false;
                        MessageClass.EmailID2= false;
                        MessageClass.EmailID3 = false;
                        MessageClass.FileAs = false;
                        MessageClass.IMAddress = false;
                        MessageClass.FirstName = false;
                        MessageClass.LastName = false;
                        MessageClass.GroupMembers = false;
                        MessageClass.GroupName = false;
                    }
                    else
                    {


                        // In Join or contact mode, the contact check boxes become the duplicate key,
                        // and all mail flags are cleared.
                        MessageClass.CompanyName = objContFiled.Comapny_checkbox.Checked;
                        MessageClass.EmailID = objContFiled.Emailid_checkbox.Checked;
                        MessageClass.EmailID2 = objContFiled.Emailid2_Ckeckbox.Checked;
                        MessageClass.EmailID3 = objContFiled.Emailid3_checkbox.Checked;
                        MessageClass.FileAs = objContFiled.Fileas_checkbox.Checked;
                        MessageClass.IMAddress = objContFiled.IMAddress_checkbox.Checked;
                        MessageClass.FirstName = objContFiled.FN_checkbox.Checked;
                        MessageClass.LastName = objContFiled.LN_checkbox.Checked; ;
                        MessageClass.GroupMembers = objContFiled.checkBox_GrpMember.Checked;
                        MessageClass.GroupName = objContFiled.checkBox_GrpName.Checked;
                        MessageClass.BCC_Property = false;
                        MessageClass.Body_Property = false;
                        MessageClass.CC_Property = false;
                        MessageClass.From_Property = false;
                        MessageClass.To_Property = false;
                        MessageClass.Transport_Message_Property = false;
                        MessageClass.Subject = false;
                        MessageClass.Attachment = false;
                        MessageClass.Message_ID = false;
                    }
                    // The MessageClass flags above are written whether or not OK was clicked.
                    // Unchecking the box re-raises this handler with Checked false, and that call
                    // does nothing.
                    if (!m_MD5_PropertiesObj.m_IsOKclicked)
                    {
                        ((System.Windows.Forms.CheckBox)sender).Checked = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void SetFilterScreen()
        {
            try
            {
                if (radioButtonMerge.Checked)
                {
                    // Find with true searches nested controls. If no control is named panel2,
                    // ctrl[0] throws and the empty catch hides it.
                    Control[] ctrl = m_MD5_PropertiesObj.Controls.Find("panel2", true);
                    ctrl[0].Controls.Remove(objContFiled);
                    m_MD5_PropertiesObj.groupBox1.Dock = DockStyle.Fill;
                    ctrl[0].Controls.Add(m_MD5_PropertiesObj.groupBox1);
                }
                else if (radioButtonMergecontact.Checked)
                {
                    Control[] ctrl = m_MD5_PropertiesObj.Controls.Find("panel2", true);
                    ctrl[0].Controls.Remove(m_MD5_PropertiesObj.groupBox1);
                    objContFiled.Dock = DockStyle.Fill;
                    ctrl[0].Controls.Add(objContFiled);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion --- email filter ---
        
        #region --------support contact link click---------

        /// <summary>
        /// Support menu item: opens the support link from the config (SupportLink).
        /// </summary>
        private void supportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Process.Start with a URL uses the shell's default handler. If it throws,
                // including when the setting is missing, a browser executable is started by name
                // with the link as its argument. Any second failure is ignored.
                System.Diagnostics.Process.Start(ConfigurationManager.AppSettings["SupportLink"]);
            }
            catch (Exception)
            {

                try
                {
                    System.Diagnostics.Process.Start("IExplore.exe", ConfigurationManager.AppSettings["SupportLink"]);
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion --------support contact link click---------

        #region --------cancel click-----------


        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes the form, like the Exit menu item.
            Close();
        }
        #endregion --------cancel click-----------
        #endregion ---------Button Events---------

        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            
            // Tab changes are allowed only once per setting of f_allowTabChange. Any other
            // attempt, such as a click by the user, is cancelled.
            if (!f_allowTabChange)
            {
                e.Cancel = true;
                f_allowTabChange = false;
            }
            else
            {
                // The flag is cleared before any rule is checked. Any selection that a branch
                // below triggers and that re-enters this handler therefore meets the gate closed.
                if (f_allowTabChange == true)
                {
                    f_allowTabChange = false;
                }

                // Opening the Select Folders page (tpMerge) with no rows is refused unless a job has
                // started.
                if (tabMergeOST.SelectedTab == tpMerge && this.dataGridView_Display.RowCount < 1 && !m_bProcessFlagStart)
                {
                    e.Cancel = true;//"Please add atleast one OST file to perform merge operation.";
                    return;
                }
                else if (tabMergeOST.SelectedTab == tpMerge && this.dataGridView_Display.RowCount >= 2 && !m_bProcessFlagStart)
                {
                    tabMergeOST.SelectedTab = tpMerge;
                    return;
                }
                // The filter page is refused while the new-PST path, existing-PST path and profile
                // fields are all empty and no job has started.
                if (tabMergeOST.SelectedTab == tbFilter && txtdestMergeNew.Text == "" && txbDestExistingpst.Text == "" && combOutlookProfile.Text == "" && !m_bProcessFlagStart)
                {
                    e.Cancel = true;//"Please select ost  file(s) to filter data.";
                    return;
                }
                else if (tabMergeOST.SelectedTab == tbMergeJoin && !m_itemTypesChosen && !m_bProcessFlagStart)
                {
                    e.Cancel = true;//"Please select  ost respective operation.";
                    return;
                }
                else if (tabMergeOST.SelectedTab == tbMergeJoin && !m_bProcessFlag && !m_bProcessFlagStart)
                {
                    e.Cancel = true;//"Please select  filter results to perform merge.";
                    return;
                }
                else if (tabMergeOST.SelectedTab == tbFilter && f_tabSelectFilter)
                {
                    tabMergeOST.SelectedTab = tbFilter;
                    return;
                }
                else if (tabMergeOST.SelectedTab == tbMergeJoin && f_tabSelectMergeJoin)
                {
                    tabMergeOST.SelectedTab = tbMergeJoin;
                    return;
                }
                else if (tabMergeOST.SelectedTab == tpAdd && f_tabSelectAdd)
                {
                    tabMergeOST.SelectedTab = tpAdd;
                    return;
                }
                else if (tabMergeOST.SelectedTab == tpMerge && f_tabSelectMerge)
                {
                    // mergejoinoption only picks the wording. Answering No lets the switch to
                    // tpMerge go ahead, and answering Yes cancels it so the user can add more
                    // files.
                    if (mergejoinoption == "Merge")
                    {


                        if (SysUtil.ShowAlert("PrinoVex PST Merge", "More than 1 PST file is required to use Merge in New PST option. Do you want to add more file(s)?", Choice.YesNo, IconType.Exclemation) == DialogResult.No)
                        {
                            tabMergeOST.SelectedTab = tpMerge;
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                    }
                    else
                    {

                        if (SysUtil.ShowAlert("PrinoVex PST Merge", "More than 1 PST file is required to use Join in New PST option. Do you want to add more file(s)?", Choice.YesNo, IconType.Exclemation) == DialogResult.No)
                        {
                            tabMergeOST.SelectedTab = tpMerge;
                            return;
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                    }
                }
                else if (tabMergeOST.SelectedTab == tbMergeJoin && m_bProcessFlag && m_bProcessFlagStart)
                {
                    e.Cancel = true;//"Merge in progress";
                    return;
                }
                else if (tabMergeOST.SelectedTab == tbMergeJoin && m_bProcessFlag)
                {
                    tabMergeOST.SelectedTab = tbMergeJoin;
                    return;
                }

                else if (f_tabSelectMerge)
                {
                    this.tabMergeOST.SelectedTab = tpAdd;
                    return;
                }
                else if (m_bProcessFlagStart)
                {
                    e.Cancel = true;
                    return;
                }

                else if (m_folderprocess)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void lnklbl_MergedPSTPathvalue_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {

                // Opens the folder that contains the path shown in the label through the shell. An
                // empty or malformed path throws, and the error is ignored.
                System.Diagnostics.Process.Start(System.IO.Path.GetDirectoryName(lnklbl_MergedPSTPathvalue.Text));
            }
            catch (Exception)
            {
            }
        }
        #endregion ---------------Events------------------
    }
}
