/*
 * Fills the main form's file grid with PST files and passes export, stop and Outlook checks to a
 * BatchOSTManager. AddFile, AddFolder and AddCSVFile each add rows of icon, full path and size in
 * kilobytes to dataGridView_Display, and skip any path already in column 1. AddFile and AddFolder
 * first ask the manager whether a path is new. If it is, they open the file with
 * PersonalStorage.FromFile and dispose it at once, so locked or non-PST files are turned away with
 * an alert. Only the constructor that takes a MainForm sets the view and builds the manager, so
 * the add, export and stop methods rely on that constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using RalvoVik.Model;
using RalvoVik.View;
using RalvoVik.Properties;
using Aspose.Email.Storage.Pst;
using SysFramework.Tools;
using log4net;

namespace RalvoVik.Presenter
{
    public class MainFormPresenter
    {
        /// <summary>
        /// Static logger shared by every instance, named "MainForm". Each method writes its errors
        /// here with the class and method name as a prefix.
        /// </summary>
        public static ILog m_objLogFile = LogManager.GetLogger("MainForm");
        private string CLASS_NAME = "MainFormPresenter";
        /// <summary>
        /// Built in the first constructor with the same view and demo flag. AddFile and AddFolder
        /// ask it whether a path is new, and export, stop and Outlook checks go through it.
        /// </summary>
        internal BatchOSTManager m_objBatchOSTManager = null;
        private MainForm m_objMainFormView = null;
        internal ExportedPSTDetails m_objExportedPSTDetails = null;
        /// <summary>
        /// These fields hold the last arguments given to StartExport, and only that method writes
        /// them.
        /// </summary>
        private string m_ExportType;
        private string m_NamingConvntn;
        private string m_DestPath;
        int m_ConventionIndex = 0;
        bool m_IsDemoVersion = false;
        /// <summary>
        /// Set to true when an add finds a path that is already in the grid. Nothing in this class
        /// sets it back to false.
        /// </summary>
        public bool fileAlredyAdded = false;
        /// <summary>
        /// Holds the storage opened by the last PST probe. It is disposed right after opening, so
        /// it is not usable afterwards.
        /// </summary>
        public PersonalStorage m_ObjPersonalStorage = null;
        /// <summary>
        /// Constructor
        /// </summary>
        public MainFormPresenter(MainForm p_objMainForm , bool p_IsDemoVersion)
        {
            // The view is stored before the manager is built because the manager receives the same
            // view.
            m_objMainFormView = p_objMainForm;
            m_IsDemoVersion = p_IsDemoVersion;
            m_objBatchOSTManager = new BatchOSTManager(m_objMainFormView , m_IsDemoVersion);
        }

        /// <summary>
        /// Constructor Overloading
        /// </summary>
        public MainFormPresenter(AddFileForm p_objAddFile)
        {

        }

        /// <summary>
        /// Constructor Overloading
        /// </summary>
        public MainFormPresenter()
        {
        }

        /// <summary>
        /// To Add single file to the Grid
        /// </summary>
        public void AddFile(string p_strFilePath)
        {
            string M_METHOD_NAME = "AddFile";
            // Counts grid rows whose path matches this one. Zero means the file is new.
            int count = 0;
            // The open test only runs when IsFileNotAdded returns true. A failure whose
            // message matches neither text falls through, and the row is still added.
            if (m_objBatchOSTManager.IsFileNotAdded(p_strFilePath))
            {
                try {

                    // Opening the file is only a probe: success means the file reads as PST. The
                    // storage is disposed straight away so it is not held open.
                    m_ObjPersonalStorage = PersonalStorage.FromFile(p_strFilePath);
                    m_ObjPersonalStorage.Dispose();
                } catch(Exception ex) {
                    // Failures are told apart by the text of the exception message, so these
                    // checks depend on that wording.
                    if(ex.Message.Contains("The process cannot access the file")) {
                        SysUtil.ShowAlert("Prinovex PST Merge", "The selected " + Path.GetFileNameWithoutExtension(p_strFilePath) + " file is in use by another process. Please close the file and try again.", Choice.OK, IconType.CriticalError);
                        return;
                    }
                    if (ex.Message.Contains("The file is not in PST format"))
                    {
                        SysUtil.ShowAlert("Prinovex PST Merge", "PST file are corrupted.Please select valid PST file.", Choice.OK, IconType.CriticalError);
                        return;
                    }
                }
            }
            try
            {
                // An empty path adds nothing. A missing file makes FileInfo.Length throw, and the
                // outer catch logs it without adding a row.
                if (!String.IsNullOrEmpty(p_strFilePath))
                {
                    FileInfo fInfo = new FileInfo(p_strFilePath);
                    long size = fInfo.Length;
                    if (m_objMainFormView.dataGridView_Display.RowCount > 0)
                    {
                        foreach (DataGridViewRow dr in m_objMainFormView.dataGridView_Display.Rows)
                        {
                            try
                            {
                                // This is an exact, case-sensitive string match, so the same file
                                // typed with other casing counts as new. A row with an empty cell
                                // throws here and is skipped by the empty catch.
                                if (dr.Cells[1].Value.ToString() == p_strFilePath)
                                    count++;
                            }
                            catch(Exception ex) { }
                        }
                        // Size is whole kilobytes from integer division. For example, a 5000-byte
                        // file shows 4, and any file under 1024 bytes shows 0.
                        if (count == 0) { m_objMainFormView.dataGridView_Display.Rows.Add(new object[] { Resources.Outlook_16 , p_strFilePath , size / 1024 }); }
                        else { fileAlredyAdded = true; }
                    }
                    else
                    {
                        m_objMainFormView.dataGridView_Display.Rows.Add(new object[] { Resources.Outlook_16 , p_strFilePath , size / 1024 });
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + M_METHOD_NAME , ex);
            }
        }

        /// <summary>
        /// To Add multipe files to the Grid
        /// </summary>
        public void AddFolder(string p_strFolderPath)
        {
            string M_METHOD_NAME = "AddFolder";
            // Shared across every file in the folder. It is only reset after a duplicate, because
            // a new file leaves it at zero anyway.
            int count = 0;
            
            try
            {

                // Collects the .pst files from the folder and all its subfolders before any row is
                // added.
                List<System.IO.FileInfo> lstFiles = IterateFolder(p_strFolderPath);
                foreach (System.IO.FileInfo fInfo in lstFiles)
                {
                    if (m_objBatchOSTManager.IsFileNotAdded(fInfo.FullName))
                    {
                        try {
                           
                            m_ObjPersonalStorage = PersonalStorage.FromFile(fInfo.FullName);
                            m_ObjPersonalStorage.Dispose();
                        } catch(Exception ex) {
                            if (ex.Message.Contains("The process cannot access the file")) {
                                SysUtil.ShowAlert("Prinovex PST Merge", "The selected " + Path.GetFileNameWithoutExtension(fInfo.Name) + " file is in use by another process. Please close the file and try again.", Choice.OK, IconType.CriticalError);
                                continue;
                            }
                            if (ex.Message.Contains("The file is not in PST format")) {
                                SysUtil.ShowAlert("Prinovex PST Merge", "PST file are corrupted.Please select valid PST file", Choice.OK, IconType.CriticalError);
                                // Like a locked file, a file that is not in PST format only skips itself.
                                continue;
                            }
                        }
                        }
                    // Also reached when the probe failed with some other message, so such files
                    // are still added.
                    long size = fInfo.Length;
                    if (m_objMainFormView.dataGridView_Display.RowCount > 0)
                    {
                        foreach (DataGridViewRow dr in m_objMainFormView.dataGridView_Display.Rows)
                        {
                            try
                            {
                                if (dr.Cells[1].Value.ToString() == fInfo.FullName)
                                    count++;
                            }
                            catch (Exception ex)
                            {
                                // Unlike AddFile, a failure reading a row's cell is logged here
                                // rather than ignored.
                                m_objLogFile.Error(CLASS_NAME + " ->" + M_METHOD_NAME, ex);
                            }
                        }
                        if (count == 0)
                        {
                            m_objMainFormView.dataGridView_Display.Rows.Add(new object[] { Resources.Outlook_16, fInfo.FullName, size / 1024 });
                        }
                        else
                        {
                            fileAlredyAdded = true;
                            // Reset so the next file in the folder starts its duplicate check from
                            // zero.
                            count = 0;
                        }
                    }
                    else
                    {
                        
                        m_objMainFormView.dataGridView_Display.Rows.Add(new object[] { Resources.Outlook_16, fInfo.FullName, size / 1024 });
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + M_METHOD_NAME , ex);
            }
        }


        /// <summary>
        /// To IterateFolder to read all files
        /// </summary>
        private List<FileInfo> IterateFolder(string p_FolderPath)
        {
            List<FileInfo> ltsFiles = new List<FileInfo>();
            DirectoryInfo directory = null;
            try
            {
                    try
                    {
                        directory = new DirectoryInfo(p_FolderPath);
                        // The "*.pst" pattern matches by extension. This folder's files are added
                        // before recursion, so a parent's files come before its subfolders' files.
                        FileInfo[] arrFiles = directory.GetFiles("*.pst");
                        ltsFiles.AddRange(arrFiles);
                    }
                    catch (Exception ex) { }
                    // proceed by reading the content of the sub-directories
                    foreach (DirectoryInfo childDirectory in directory.GetDirectories())
                    {
                        // Each child's list is appended in turn, giving depth-first order: a
                        // folder's own files, then each subfolder's files.
                        ltsFiles.AddRange(IterateFolder(childDirectory.FullName));
                    }

            }
            catch (Exception ex)
            {
                // A failure while listing subfolders lands here, and the list gathered so far is
                // still returned. An unreadable folder therefore gives a partial or empty list.
                m_objLogFile.Error(" RecieverClass - IterateFolder() : " + ex.Message);
            }
            finally
            {
                if (directory != null) directory = null;
            }

            return ltsFiles;
        }

        /// <summary>
        /// Reads one path per line and uses the whole line as the path, with no splitting on
        /// commas. A line that names no existing file is skipped. Unlike the other add methods, it
        /// does not probe the file as PST and does not set fileAlredyAdded.
        /// </summary>
        public void AddCSVFile(string p_strFilePath)
        {
            string M_METHOD_NAME = "AddCSVFile";
            StreamReader file = new StreamReader(p_strFilePath);
            string line = file.ReadLine();
            try
            {
                while (line != null)
                {
                    if (File.Exists(line))
                    {
                        // Declared inside the loop, so each line's duplicate check starts at zero.
                        int count = 0;
                        FileInfo fInfo = new FileInfo(line);
                        long size = fInfo.Length;

                        if (m_objMainFormView.dataGridView_Display.RowCount > 0)
                        {
                            foreach (DataGridViewRow dr in m_objMainFormView.dataGridView_Display.Rows)
                            {
                                try
                                {
                                    // Cell 1 holds the full path, as AddFile and AddFolder write it.
                                    if (dr.Cells[1].Value.ToString() == line)
                                        count++;
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.Error(CLASS_NAME + " ->" + M_METHOD_NAME, ex);
                                }
                            }
                            if (count == 0)
                                m_objMainFormView.dataGridView_Display.Rows.Add(new object[] { Resources.Outlook_16, line, size / 1024 });
                        }
                        else
                        {
                            m_objMainFormView.dataGridView_Display.Rows.Add(new object[] { Resources.Outlook_16, line, size / 1024 });
                        }
                    }
                    // The next line is read before the loop test. On an exception, the rest of the
                    // file is skipped and the reader is still closed in finally.
                    line = file.ReadLine();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ReadCSVFile :" + ex.Message);
            }
            finally
            {
                file.Close();
            }
        }

        /// <summary>
        /// To start Export
        /// </summary>
        /// <param name="p_ExportType"></param>
        /// <param name="p_NamingConvntn"></param>
        /// <param name="p_DestPath"></param>
        public void StartExport(string p_ExportType , string p_NamingConvntn , string p_DestPath , int p_ConventionIndex)
        {
            // The arguments are stored before the export runs, so they hold the latest values even
            // if the export throws.
            m_ExportType = p_ExportType;
            m_NamingConvntn = p_NamingConvntn;
            m_DestPath = p_DestPath;
            m_ConventionIndex = p_ConventionIndex;
            try
            {
                m_objBatchOSTManager.Export(p_ExportType , p_NamingConvntn , p_DestPath , m_ConventionIndex);
            }
            catch (Exception ex)
            {
                // The caller's worker reports the failure.
                m_objLogFile.Error(CLASS_NAME + " ->StartExport", ex);
                // throw; rethrows the same exception with its original stack trace after it has
                // been logged.
                throw;
            }
        }

        /// <summary>
        /// To stop the export Process
        /// </summary>
        public void StopProcess()
        {
            // Passes the call straight to the manager, with no null check.
            m_objBatchOSTManager.StopProcess();
        }

        public void CheckOutlookDetails()
        {
            try
            {
                // Any exception from the Outlook check is discarded and nothing is logged.
                m_objBatchOSTManager.CheckOutlook();
            }
            catch (Exception ex)
            {

            }
        }
    }
}
