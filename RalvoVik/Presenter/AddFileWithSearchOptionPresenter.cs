/*
 * Finds .pst files on one drive or on every drive on a background thread and reports each hit
 * through the eFileFound event. ProcessSearch stores the drive and the subfolder flag in fields,
 * shows the busy image and starts a BackgroundWorker. DoWork reads those fields and either scans
 * all drives or one. SearchDrive walks the folder tree and checks the static
 * SearchFilesForm.IsStop between entries. When the worker ends, the completion handler hides the
 * image, resets the button text, and then either shows a "nothing found" alert or enables the add
 * button, depending on the grid's row count.
 */
namespace RalvoVik.Presenter {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using SysFramework.Tools;
    using RalvoVik.View;
    
    internal class AddFileWithSearchOptionPresenter {
        
        private SearchFilesForm searchFilesForm;
        
        private bool m_SearchInSubFolders;
        
        /// <summary>
        /// Drive root to scan, or the literal "All Drive" to scan every drive; DoWork reads it on
        /// the worker thread.
        /// </summary>
        public string m_strDriveToSearch;
        
        internal AddFileWithSearchOptionPresenter(SearchFilesForm searchFilesForm) {
            this.searchFilesForm = null;
            this.searchFilesForm = searchFilesForm;
        }
        
        /// <summary>
        /// Raised from the worker thread once per matching file, so subscribers run off the UI
        /// thread.
        /// </summary>
        internal event FileFound eFileFound;
        
        internal delegate void FileFound(string p_strFilePath);
        
        /// <summary>
        /// Both fields must be set before RunWorkerAsync, because DoWork reads them instead of
        /// receiving an argument.
        /// </summary>
        internal void ProcessSearch(string p_DriveToSearch, bool p_SearchInSubFolders) {
            this.m_SearchInSubFolders = p_SearchInSubFolders;
            BackgroundWorker l_objSearchWorker;
            this.m_strDriveToSearch = p_DriveToSearch;
            this.searchFilesForm.searchfilepicimg.Visible = true;
            l_objSearchWorker = new BackgroundWorker();
            l_objSearchWorker.WorkerReportsProgress = false;
            l_objSearchWorker.DoWork += new DoWorkEventHandler(this.F_objSearchWorker_DoWork);
            l_objSearchWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.F_objSearchWorker_RunWorkerCompleted);
            l_objSearchWorker.RunWorkerAsync();
        }
        
        /// <summary>
        /// Runs after DoWork returns, on the thread that started the worker; the grid's RowCount
        /// decides between the alert and enabling the add button.
        /// </summary>
        private void F_objSearchWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            this.searchFilesForm.CheckForDGVZeroItem();
            this.searchFilesForm.searchfilepicimg.Visible = false;
            this.searchFilesForm.btnSearchFiles.Text = "Search File(s)";
            if ((this.searchFilesForm.dataGridviewForSearchFiles.RowCount == 0)) {
                SysUtil.ShowAlert("PrinoVex PST Merge", "No Files present on Drive.Please search in another Drive.");
            }
            else {
                this.searchFilesForm.Addfilebtn.Enabled = true;
            }
        }
        
        private void F_objSearchWorker_DoWork(object sender, DoWorkEventArgs e) {
            // The comparison is exact and case-sensitive; an empty drive string matches neither
            // branch, so the worker finishes without searching.
            if (this.m_strDriveToSearch.Equals("All Drive")) {
                this.SearchAllDrive();
            }
            else if ((string.IsNullOrEmpty(this.m_strDriveToSearch) == false)) {
                this.SearchDrive(this.m_strDriveToSearch);
            }
        }
        
        /// <summary>
        /// Builds one grid row with its checkbox unchecked. Size is whole megabytes by integer
        /// division: 5,000,000 bytes gives 4882, then "4", and files under 1 MB show "0". Any
        /// failure, such as a missing file or a column absent from the table, drops the row
        /// silently.
        /// </summary>
        internal void AddRow(ref DataTable p_objData, string p_strFilePath) {
            DataRow l_drow = null;
            FileInfo l_finfo = null;
            try {
                l_finfo = new FileInfo(p_strFilePath);
                l_drow = p_objData.NewRow();
                l_drow["Select All"] = false;
                l_drow["File Name"] = l_finfo.Name;
                l_drow["File Path"] = p_strFilePath;
                l_drow["File Size(MB)"] = (l_finfo.Length / 1024 / 1024).ToString();
                p_objData.Rows.Add(l_drow);
            }
            catch (Exception ex) {
            }
        }
        
        /// <summary>
        /// Lists every drive root and preselects the first; with no drives the index assignment
        /// throws and the catch leaves the box empty.
        /// </summary>
        public void AddAllDrivesToComboBox(ref ComboBox comboBoxAllDriveLst) {
            DriveInfo[] l_drivearr = null;
            try {
                l_drivearr = System.IO.DriveInfo.GetDrives();
                foreach (DriveInfo l_drive in l_drivearr) {
                    comboBoxAllDriveLst.Items.Add(l_drive.Name);
                }
                comboBoxAllDriveLst.SelectedIndex = 0;
            }
            catch (Exception ex) {
            }
        }
        
        private void SearchAllDrive() {
            DriveInfo[] l_drivearr = null;
            try {
                l_drivearr = System.IO.DriveInfo.GetDrives();
                foreach (DriveInfo l_drive in l_drivearr) {
                    this.SearchDrive(l_drive.Name);
                }
            }
            catch (Exception ex) {
            }
        }
        
        /// <summary>
        /// Raises eFileFound for each .pst file in one folder, with the extension lowered before
        /// comparing. When subfolder search is on, it then recurses into each entry carrying the
        /// Directory attribute flag. Each level has its own catch, so an unreadable folder ends
        /// only that level and the caller moves on to the next sibling.
        /// </summary>
        private void SearchDrive(string p_strDriveToSearch) {
            string[] l_dirarr = null;
            string[] l_filearr = null;
            string l_strPath = p_strDriveToSearch;
            try {
                FileAttributes attr = File.GetAttributes(l_strPath);
                if (attr == FileAttributes.System) {
                }
                else {
                    l_filearr = Directory.GetFiles(l_strPath);
                }
                attr = File.GetAttributes(l_strPath);
                if (attr == FileAttributes.System) {
                }
                else {
                    l_dirarr = Directory.GetDirectories(l_strPath);
                }
                foreach (string l_file in l_filearr) {
                    // Checked before every file and folder, so a stop request unwinds the
                    // recursion level by level.
                    if (SearchFilesForm.IsStop) {
                        break;
                    }
                    attr = File.GetAttributes(l_file);
                    if (attr == FileAttributes.System) {
                    }
                    else {
                        if (Path.GetExtension(l_file).ToLower().Equals(".pst")) {
                            if ((string.IsNullOrEmpty(l_file) == false)) {
                                if ((null != this.eFileFound)) this.eFileFound(l_file);
                            }
                        }
                    }
                }
                if ((this.m_SearchInSubFolders && (l_strPath.Equals("All Drive") == false))) {
                    if (((l_dirarr != null) 
                                && (0 < l_dirarr.Length))) {
                        foreach (string l_dir in l_dirarr) {
                            if (SearchFilesForm.IsStop) {
                                break;
                            }
                            attr = File.GetAttributes(l_dir);
                            //detect whether its a directory or file
                            if ((attr & FileAttributes.Directory) == FileAttributes.Directory) {
                                this.SearchDrive(l_dir);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
            }
        }
        
        private void SearchDrive() {
            DriveInfo[] l_drivearr = null;
            try {
                l_drivearr = System.IO.DriveInfo.GetDrives();
                foreach (DriveInfo l_drive in l_drivearr) {
                    this.SearchDrive(l_drive.Name);
                }
            }
            catch (Exception ex) {
            }
        }
    }
}
