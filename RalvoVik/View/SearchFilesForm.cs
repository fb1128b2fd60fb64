/*
 * Lets the user choose a drive root or "All Drive", run or stop a file search through the
 * presenter, tick the files found, and pass them on to whoever subscribes to
 * EventAddDataTableLstOfFiles. Each path the presenter reports through eFileFound becomes a row in
 * the grid's m_dtCacheSource table, which backs the virtual-mode grid, so every change is followed
 * by UpdateGrid. Tick state is kept in the table's "Select All" column and is changed in three
 * ways: by the overlaid header checkbox, by cell clicks, and by multi-row selection on key events.
 * The constructor's order matters: the presenter exists before its event is hooked, and grid
 * columns come from XML before table columns are ensured and the checkbox width is set.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Drawing;
using TORTEZA.MailExaminerCommon;


namespace RalvoVik.View
{
    public partial class SearchFilesForm : Form
    {
        //Member variables
        private bool m_searchInSubFolders = true;
        /// <summary>
        /// Read from the combo box text each time a search starts, so it holds either a drive name
        /// such as "C:\" or the literal "All Drive".
        /// </summary>
        string m_strDriveToSearch;
        /// <summary>
        /// Only CheckForDGVZeroItem writes this, and only ever to true, when the refreshed grid has
        /// no rows.
        /// </summary>
        bool IsGridEmpty = false;

        /// <summary>
        /// Created in the constructor with this form and used for both the search and adding rows
        /// to the cache table.
        /// </summary>
        private RalvoVik.Presenter.AddFileWithSearchOptionPresenter m_objFileWthSrchPrsnter = null;

        public bool m_CheckStop = false;
        /// <summary>
        /// Overlay drawn on the grid header; it stays null unless the XML layout contains a "Select
        /// All" column, because only AddCheckBoxColumn creates it.
        /// </summary>
        CheckBox m_CheckboxHeader = null;
        /// <summary>
        /// One-shot flag from CellClick telling the header's CheckedChanged handler not to rewrite
        /// every row; the handler resets it at once.
        /// </summary>
        private bool m_bIIsAllUNcheck = false;

        //To add data file to the data grid.
        public delegate void AddDataTableLstOfFiles(DataTable dataTable);
        /// <summary>
        /// Raised by Addfilebtn_Click with the whole cache table, unticked rows included, so
        /// subscribers must filter on the bool in column 0.
        /// </summary>
        public event AddDataTableLstOfFiles EventAddDataTableLstOfFiles;
        /// <summary>
        /// Static, so one flag is shared by every instance of this form: set by a confirmed Stop
        /// and cleared when a new search starts.
        /// </summary>
        public static bool IsStop = false;

        //Constructor
        public SearchFilesForm()
        {
            // The presenter receives the form reference before InitializeComponent has created any
            // control.
            m_objFileWthSrchPrsnter = new Presenter.AddFileWithSearchOptionPresenter(this);
            InitializeComponent();
            // Hooked only after InitializeComponent, because the handler writes to the grid.
            m_objFileWthSrchPrsnter.eFileFound += M_objFileWthSrchPrsnter_eFileFound;
            // Fills the drive list and selects the first entry, so cbbfordrive.Text already holds
            // a drive when the form opens.
            AddAllDrivesToComboBox(ref cbbfordrive);
            // Grid columns must exist before SetSelectAllColumnWidth looks for the "Select All"
            // column by name.
            InitializeGridView();
            //update data table
            InitializeDataTable();

            //update gridview
            SetSelectAllColumnWidth(ref dataGridviewForSearchFiles);
        }

        /// <summary>
        /// Same signature as the eFileFound handler, so Invoke can call the handler again on the UI
        /// thread.
        /// </summary>
        private delegate void Del_AddDataRowToGrid(string p_strFilePath);
        #region Public event
        private void M_objFileWthSrchPrsnter_eFileFound(string p_strFilePath)
        {
            try
            {
                // eFileFound may be raised off the UI thread; Invoke blocks the raising thread
                // until the row has been added on the UI thread.
                if (InvokeRequired)
                {
                    Invoke(new Del_AddDataRowToGrid(M_objFileWthSrchPrsnter_eFileFound), new object[] { p_strFilePath });
                }
                else
                {
                    DataTable dt = null;
                    // Rows are added to the grid's cache table rather than its Rows collection; in
                    // virtual mode they show only after UpdateGrid.
                    dt = dataGridviewForSearchFiles.m_dtCacheSource;
                    m_objFileWthSrchPrsnter.AddRow(ref dt, p_strFilePath);
                    UpdateGrid();
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region InitializeDatatable()
        private void InitializeDataTable()
        {
            try
            {
                // Creates the table only when absent and adds each column only if missing, so
                // calling this again keeps existing rows. On a new table "Select All" becomes
                // column 0, which Addfilebtn_Click relies on when it reads dr[0].
                if (dataGridviewForSearchFiles.m_dtCacheSource == null)
                    dataGridviewForSearchFiles.m_dtCacheSource = new DataTable();
                if (dataGridviewForSearchFiles.m_dtCacheSource.Columns.Contains("Select All") == false)
                {
                    dataGridviewForSearchFiles.m_dtCacheSource.Columns.Add("Select All", typeof(bool));
                }

                if (dataGridviewForSearchFiles.m_dtCacheSource.Columns.Contains("File Name") == false)
                {
                    dataGridviewForSearchFiles.m_dtCacheSource.Columns.Add("File Name", typeof(string));
                }
                if (dataGridviewForSearchFiles.m_dtCacheSource.Columns.Contains("File Path") == false)
                {
                    dataGridviewForSearchFiles.m_dtCacheSource.Columns.Add("File Path", typeof(string));
                }

                if (dataGridviewForSearchFiles.m_dtCacheSource.Columns.Contains("File Size(MB)") == false)
                {
                    dataGridviewForSearchFiles.m_dtCacheSource.Columns.Add("File Size(MB)", typeof(string));
                }
                UpdateGrid();
            }
            catch (Exception ex)
            {
            }


        }
        #endregion

        #region SetSelectAllColumnWidth(ref DataGridView p_dataGrid)
        private void SetSelectAllColumnWidth(ref SysFramework.Tools.SysDataGridView.SysDataGridView p_dataGrid)
        {
            try
            {
                // Matches the column by its name. Trace: ReadXML first sets the width to 40, then
                // this runs later in the constructor and sets 25, so 25 is the final width.
                foreach (DataGridViewColumn col in p_dataGrid.Columns)
                {
                    if ("Select All" == col.Name)
                        col.Width = 25;
                }
                p_dataGrid.Refresh();
            }
            catch
            {

            }
        }
        #endregion

        #region UpdateGrid()
        // To Refresh the scrollers when data update
        internal void UpdateGrid()
        {
            try
            {
                // Asks the grid to rebuild its view from the cache table, then repaints it so rows
                // and scroll bars match the table.
                dataGridviewForSearchFiles.UpdateSysGridView();
                dataGridviewForSearchFiles.Refresh();
            }
            catch (Exception ex)
            {
            }
        }
        #endregion


        #region InitializeGridView()
        private void InitializeGridView()
        {
            FileProtection objfileProtecter = null;
            XmlDocument xmlDocument = null;
            XmlNodeList elemList = null;
            string strColumnName = null;

            try
            {
                // The column layout is read from an encrypted XML file; if the path is empty or
                // the file does not exist, no grid columns are added here.
                if (!string.IsNullOrEmpty(Classes.UserInput.SearchGridXmlFilePath))
                {
                    if (File.Exists(Classes.UserInput.SearchGridXmlFilePath))
                    {
                        objfileProtecter = new FileProtection();
                        string strDecreyptedXml = objfileProtecter.DecryptXMLFile(Classes.UserInput.SearchGridXmlFilePath);
                        // The three ref locals are filled only inside ReadXML and are not read
                        // again in this method.
                        ReadXML(ref xmlDocument, ref elemList, ref strColumnName, strDecreyptedXml);
                    }
                }
            }
            catch (Exception ex)
            {
            }


        }
        #endregion

        #region ReadXML(ref XmlDocument p_Document, ref XmlNodeList p_objNodeList, ref String p_strColName, String p_strDecryptedXmlStr)
        private void ReadXML(ref XmlDocument p_Document, ref XmlNodeList p_objNodeList, ref String p_strColName, String p_strDecryptedXmlStr)
        {
            try
            {
                if (!string.IsNullOrEmpty(p_strDecryptedXmlStr))
                {
                    p_Document = new XmlDocument();
                    p_Document.LoadXml(p_strDecryptedXmlStr);
                    // Each element with the configured tag name describes one column; its Name
                    // attribute becomes the column name, and columns are added in document order.
                    p_objNodeList = p_Document.GetElementsByTagName(Classes.UserInput.SearchXMLTagName);

                    if (p_objNodeList != null && p_objNodeList.Count > 0)
                    {
                        foreach (XmlNode xml in p_objNodeList)
                        {
                            if (xml != null)
                            {
                                //Get Column name

                                p_strColName = xml.Attributes[Classes.UserInput.SearchGridAttributes.Name].Value;
                                // Only an exact, case-sensitive "Select All" gets a checkbox
                                // column; every other name becomes a text column bound by
                                // DataPropertyName.
                                if (p_strColName.Equals("Select All"))
                                    AddCheckBoxColumn(p_strColName, true);
                                else
                                    AddTextBoxColumn(p_strColName, true);
                            }

                        }

                        // This width is overridden by SetSelectAllColumnWidth, which runs later in
                        // the constructor.
                        dataGridviewForSearchFiles.Columns["Select All"].Width = 40;
                    }
                }
            }
            catch (Exception ex)
            {
            }



        }
        #endregion



        #region AddCheckBoxColumn()
        /// <summary>
        /// Unlike text columns, this column gets no DataPropertyName, and its header text is
        /// emptied so the overlaid checkbox is the only thing shown in its header.
        /// </summary>
        private void AddCheckBoxColumn(string p_strColumnName, bool p_bVisible)
        {
            try
            {
                DataGridViewCheckBoxColumn col = new DataGridViewCheckBoxColumn();
                col.ValueType = typeof(bool);
                col.Name = p_strColumnName;
                col.Visible = p_bVisible;
                col.Width = 20;
                col.HeaderText = string.Empty;
                col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dataGridviewForSearchFiles.Columns.Add(col);
                // A header checkbox is added once for each checkbox column created.
                AddCheckBoxInHeader();
            }
            catch (Exception ex)
            {
            }
        }
        #endregion


        #region AddCheckBoxInHeader()
        private void AddCheckBoxInHeader()
        {
            try
            {
                // X and Y are then overwritten, so the checkbox always sits at (8, 3) inside the
                // grid, which lines up with the header only while "Select All" is the first
                // visible column.
                System.Drawing.Rectangle rect = this.dataGridviewForSearchFiles.GetCellDisplayRectangle(0, -1, true);
                rect.Y = 3;
                rect.X = 8;
                m_CheckboxHeader = new CheckBox();
                m_CheckboxHeader.Name = "checkboxHeader";
                m_CheckboxHeader.Size = new Size(14, 14);
                m_CheckboxHeader.Location = rect.Location;
                m_CheckboxHeader.CheckedChanged += M_CheckboxHeader_CheckedChanged;
                // Adding it to the grid's own Controls makes it paint over the header cell.
                this.dataGridviewForSearchFiles.Controls.Add(m_CheckboxHeader);
            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        #region  M_CheckboxHeader_CheckedChanged(object sender, EventArgs e)
        private void M_CheckboxHeader_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Normal path: the user toggled the header, so its state is copied into every
                // row's "Select All", taking grid row i to be cache row i.
                if (!m_bIIsAllUNcheck)
                {
                    foreach (DataGridViewRow row in dataGridviewForSearchFiles.Rows)
                    {
                        if (m_CheckboxHeader.Checked)
                            dataGridviewForSearchFiles.m_dtCacheSource.Rows[row.Index]["Select All"] = true;
                        else
                            dataGridviewForSearchFiles.m_dtCacheSource.Rows[row.Index]["Select All"] = false;
                    }
                }
                else
                {
                    // Path started by CellClick: the header has just gone from checked to
                    // unchecked, and this line causes no further change, so the per-row ticks are
                    // kept and the flag is reset.
                    m_CheckboxHeader.Checked = false;
                    m_bIIsAllUNcheck = false;
                }
                //if Grid is empty Make unselect.
                if (dataGridviewForSearchFiles.Rows.Count == 0)
                    m_CheckboxHeader.Checked = false;

                this.dataGridviewForSearchFiles.Refresh();
            }
            catch (Exception ex)
            {

            }
        }
        #endregion


        #region AddTextBoxColumn()

        /// <summary>
        /// Add textbox column and add the datagridview.
        /// </summary>
        /// <param name="p_strColumnName"></param>
        /// <param name="p_blVisible"></param>
        private void AddTextBoxColumn(string p_strColumnName, bool p_blVisible)
        {
            try
            {
                DataGridViewTextBoxColumn txtCol = new DataGridViewTextBoxColumn();
                txtCol.Name = p_strColumnName;
                txtCol.Visible = p_blVisible;
                txtCol.DataPropertyName = p_strColumnName;
                txtCol.HeaderText = p_strColumnName;
                txtCol.Name = p_strColumnName;
                dataGridviewForSearchFiles.Columns.Add(txtCol);
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        /// <summary>
        /// Add all logical drives to combo box.
        /// </summary>
        /// <param name="comboBoxAllDriveLst">COntrol.</param>
        public void AddAllDrivesToComboBox(ref ComboBox comboBoxAllDriveLst)
        {
            DriveInfo[] allDrives = null;
            try
            {
                // Each drive name is its root, for example "C:\"; "All Drive" is added last, and
                // index 0 selects the first drive.
                allDrives = DriveInfo.GetDrives();

                foreach (DriveInfo drive in allDrives)
                {
                    comboBoxAllDriveLst.Items.Add(drive.Name);
                }
                comboBoxAllDriveLst.Items.Add("All Drive");
                comboBoxAllDriveLst.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
            }
        }

        #region chkboxSearchInsubfdr_CheckedChanged(object sender, EventArgs e)
        private void chkboxSearchInsubfdr_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the checkbox state into the field passed to ProcessSearch; the checkbox
            // starts checked, matching the field's initial true.
            if (chkboxSearchInsubfdr.Checked == true)
            {
                m_searchInSubFolders = true;
            }
            else
            {
                m_searchInSubFolders = false;
            }
        }
        #endregion


        #region btnSearchFiles_Click(object sender, EventArgs e)
        private void btnSearchFiles_Click(object sender, EventArgs e)
        {
            // One button starts and stops the search; its caption "Stop" is the only record that a
            // search is running.
            if (btnSearchFiles.Text == "Stop")
            {
                if (SysFramework.Tools.SysUtil.ShowAlert(RalvoVik.Classes.MessageClass.strAppName,
                    "Do you want to stop searching?", SysFramework.Tools.Choice.YesNo, SysFramework.Tools.IconType.Question) == DialogResult.Yes)
                {
                    // On a confirmed stop, Add is enabled only when results exist, and the caption
                    // is reset so the next click starts a new search.
                    if (dataGridviewForSearchFiles.RowCount > 0)
                        Addfilebtn.Enabled = true;
                    IsStop = true;

                    btnSearchFiles.Text = "Search File(s)";
                }

            }
            else
            {
                // Clears the shared stop flag before any new search begins.
                IsStop = false;

                m_strDriveToSearch = cbbfordrive.Text;
                // Existing results are cleared only after the user confirms; answering No returns
                // with the grid and the button unchanged.
                if (dataGridviewForSearchFiles.RowCount > 0)
                {
                    if (System.Windows.Forms.DialogResult.Yes == SysFramework.Tools.SysUtil.ShowAlert("PrinoVex Outlook Duplicate Remover",
                                    "This action will remove the previous search result. Would you like to continue?", SysFramework.Tools.Choice.YesNo, SysFramework.Tools.IconType.Question))
                    {
                        Addfilebtn.Enabled = false;
                        btnSearchFiles.Text = "Stop";
                        dataGridviewForSearchFiles.ClearSysGridView();
                        m_objFileWthSrchPrsnter.ProcessSearch(m_strDriveToSearch, m_searchInSubFolders);
                    }

                    else
                        return;
                }
                else
                {
                    // An empty combo text starts nothing, and the caption stays as it is.
                    if (!string.IsNullOrEmpty(m_strDriveToSearch))
                    {
                        Addfilebtn.Enabled = false;
                        btnSearchFiles.Text = "Stop";
                        m_objFileWthSrchPrsnter.ProcessSearch(m_strDriveToSearch, m_searchInSubFolders);
                    }
                }


            }



        }
        #endregion



        #region cancelbtn_Click(object sender, EventArgs e)
        private void cancelbtn_Click(object sender, EventArgs e)
        {
            // The form closes only when the user answers Yes.
            if (System.Windows.Forms.DialogResult.Yes == SysFramework.Tools.SysUtil.ShowAlert("PrinoVex PST Merge", "Do you want to cancel?",
               SysFramework.Tools.Choice.YesNo, SysFramework.Tools.IconType.Question))

                this.Close();
        }
        #endregion

        #region CheckForDGVZeroItem()
        /// <summary>
        /// check for no.or rows present in search grid view.
        /// </summary>
        internal void CheckForDGVZeroItem()
        {

            // Refreshes first so RowCount reflects the cache table; zero rows sets IsGridEmpty and
            // leaves Add as it was, while any row enables Add.
            try
            {
                UpdateGrid();
                if (dataGridviewForSearchFiles.RowCount == 0)
                    IsGridEmpty = true;
                else
                    Addfilebtn.Enabled = true;
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region dataGridviewForSearchFiles_CellClick(object sender, DataGridViewCellEventArgs e)
        private void dataGridviewForSearchFiles_CellClick(object sender, DataGridViewCellEventArgs e)
        {


            try
            {

                // Header clicks have RowIndex -1 and skip this step; otherwise the clicked cell's
                // value is cast to bool and stored as the row's "Select All".
                if (e.RowIndex >= 0)
                {
                    if ((bool)dataGridviewForSearchFiles.Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
                        dataGridviewForSearchFiles.m_dtCacheSource.Rows[e.RowIndex]["Select All"] = true;
                    else
                        dataGridviewForSearchFiles.m_dtCacheSource.Rows[e.RowIndex]["Select All"] = false;
                }


                // Counts unticked rows up to the first ticked one, so Icount equals the row count
                // only when nothing is ticked. Example: ticks F, F, T give Icount 2 of 3, and the
                // header is left alone; an empty grid gives 0 of 0, and the header is cleared.
                int Icount = 0;
                foreach (DataGridViewRow row in dataGridviewForSearchFiles.Rows)
                {
                    if (!(bool)dataGridviewForSearchFiles.m_dtCacheSource.Rows[row.Index]["Select All"])
                    {
                        Icount++;
                    }
                    else
                        break;
                }
                if (Icount == dataGridviewForSearchFiles.Rows.Count)
                {
                    // Set only when clearing the header raises its change event, which resets it.
                    m_bIIsAllUNcheck = m_CheckboxHeader.Checked;
                    m_CheckboxHeader.Checked = false;
                }

            }
            catch (Exception ex)
            {

            }
            // Placed outside the try, so the grid is refreshed even when the body throws.
            UpdateGrid();
        }
        #endregion

        #region Addfilebtn_Click(object sender, EventArgs e)
        private void Addfilebtn_Click(object sender, EventArgs e)
        {
            try
            {


                // A row counts only when column 0 holds a boxed true; DBNull or false does not
                // count.
                int iSelectedRowCount = 0;
                if (dataGridviewForSearchFiles.m_dtCacheSource.Rows.Count > 0)
                {
                    foreach (DataRow dr in dataGridviewForSearchFiles.m_dtCacheSource.Rows)
                    {
                        if (dr[0].Equals(true))
                        {
                            iSelectedRowCount++;
                        }
                    }
                }

                // With nothing ticked the form shows an alert and stays open.
                if (iSelectedRowCount < 1)
                {
                    SysFramework.Tools.SysUtil.ShowAlert("PrinoVex PST Merge", "Please Select at least one file for proceed..");
                    return;
                }
                else if (EventAddDataTableLstOfFiles != null)
                {

                    // Passes the whole table, not just the ticked rows.
                    EventAddDataTableLstOfFiles(dataGridviewForSearchFiles.m_dtCacheSource);
                }

                //close the form only if atleast one file is selected for addition.
                if (iSelectedRowCount >= 1)
                {
                    // Closes after the event whether or not anyone subscribed.
                    Close();
                }
            }
            catch (Exception ex)
            {
            }
        }

        #endregion
        /// <summary>
        /// When more than one row is selected, for example with Shift and the arrow keys, every
        /// selected row is ticked; this only sets ticks and never clears them, and a single
        /// selected row changes nothing.
        /// </summary>
        public void SelectBySftPlusKey()
        {
            try
            {
                if (dataGridviewForSearchFiles.SelectedRows.Count > 1)
                {
                    foreach (DataGridViewRow row in dataGridviewForSearchFiles.SelectedRows)
                    {
                        // row.Cells[0].RowIndex is the row's own index, used to find the matching
                        // cache row.
                        dataGridviewForSearchFiles.m_dtCacheSource.Rows[row.Cells[0].RowIndex]["Select All"] = true;
                    }
                }
                UpdateGrid();
            }
            catch (Exception ex)
            {
            }
        }

        #region dataGridviewForSearchFiles_KeyDown(object sender, KeyEventArgs e)
        private void dataGridviewForSearchFiles_KeyDown(object sender, KeyEventArgs e)
        {
            // Runs on both KeyDown and KeyUp, so the ticks follow the selection as it grows and
            // again once the key is released.
            SelectBySftPlusKey();
        }
        private void dataGridviewForSearchFiles_KeyUp(object sender, KeyEventArgs e)
        {
            SelectBySftPlusKey();
        }


        private void dataGridviewForSearchFiles_MouseEnter(object sender, EventArgs e)
        {
        }
        #endregion

        private void dataGridviewForSearchFiles_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void dataGridviewForSearchFiles_MouseClick(object sender, MouseEventArgs e)
        {
            SelectBySftPlusKey();
        }

        private void dataGridviewForSearchFiles_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }
    }
}
