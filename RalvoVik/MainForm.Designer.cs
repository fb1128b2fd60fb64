using System.Drawing;
using System.Windows.Forms;
using RalvoVik.Properties;

namespace RalvoVik
{
    public partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();

            // ---------------- menu ----------------
            this.menuStrip1 = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem("&File");
            this.ToolStripMenuItem_AddFile = new ToolStripMenuItem("Add &File", Resources.Open);
            this.ToolStripMenuItem_AddFolder = new ToolStripMenuItem("Add F&older", Resources.export_folder);
            this.exportToolStripMenuItem = new ToolStripMenuItem("&Export", Resources.file_convert);
            this.ToolStripMenuItem_Exit = new ToolStripMenuItem("E&xit", Resources.m_exit);
            this.toolsToolStripMenuItem = new ToolStripMenuItem("&Tools");
            this.toolstrip_displayname = new ToolStripMenuItem("&Display Name", Resources.display_name);
            this.prerequisiteToolStripMenuItem = new ToolStripMenuItem("Check &Prerequisite");
            this.reActivationToolStripMenuItem = new ToolStripMenuItem("&Re-Activation");
            this.helpToolStripMenuItem = new ToolStripMenuItem("&Help");
            this.supportToolStripMenuItem = new ToolStripMenuItem("&Support", Resources.helpp);
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.ToolStripMenuItem_AddFile, this.ToolStripMenuItem_AddFolder, this.exportToolStripMenuItem, new ToolStripSeparator(), this.ToolStripMenuItem_Exit });
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.toolstrip_displayname, this.prerequisiteToolStripMenuItem, this.reActivationToolStripMenuItem });
            this.helpToolStripMenuItem.DropDownItems.Add(this.supportToolStripMenuItem);
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.fileToolStripMenuItem, this.toolsToolStripMenuItem, this.helpToolStripMenuItem });

            // ---------------- header ----------------
            this.pnlHeader = new MailMigrationWizard.MovablePanel { Dock = DockStyle.Top, Height = 48, Movable = true, BackColor = Color.FromArgb(31, 78, 121), BackgroundImage = Resources.header_ost_merge, BackgroundImageLayout = ImageLayout.Stretch };
            this.lblHeader = Place(new Label { ForeColor = Color.White, BackColor = Color.Transparent, Font = new Font("Tahoma", 14F, FontStyle.Bold) }, "PrinoVex PST Merge", 12, 10, 500, 28);
            this.pnlHeader.Controls.Add(this.lblHeader);

            // ---------------- tabs ----------------
            this.tabMergeOST = new TabControl { Dock = DockStyle.Fill };
            this.tpAdd = new TabPage("Add PST Files");
            this.tpMerge = new TabPage("Select Folders");
            this.tbFilter = new TabPage("Filters");
            this.tbMergeJoin = new TabPage("Merge / Join");
            this.tabMergeOST.TabPages.AddRange(new TabPage[] { this.tpAdd, this.tpMerge, this.tbFilter, this.tbMergeJoin });
            this.openFolderBrowser = new FolderBrowserDialog();

            this.imlTreeIconss = new ImageList(this.components) { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
            this.imlTreeIconss.Images.Add("Outlook", Resources.Outlook_16);
            this.imlTreeIconss.Images.Add("Open", Resources.Open);
            this.imlTreeIconss.Images.Add("Calendars", Resources.Calendars);
            this.imlTreeIconss.Images.Add("contact", Resources.contact);
            this.imlTreeIconss.Images.Add("Junk", Resources.alert32);
            this.imlTreeIconss.Images.Add("SentItems", Resources.SentItems);
            this.imlTreeIconss.Images.Add("Journal", Resources.sectionheader);
            this.imlTreeIconss.Images.Add("Inbox", Resources.Inbox);
            this.imlTreeIconss.Images.Add("Notes", Resources.panelBack);
            this.imlTreeIconss.Images.Add("Drafts", Resources.Drafts);
            this.imlTreeIconss.Images.Add("Tasks", Resources.Tasks);
            this.imlTreeIconss.Images.Add("DeletedItems", Resources.DeletedItems);
            this.imlTreeIconss.Images.Add("Outbox", Resources.Outbox);
            this.imlTreeIconss.Images.Add("PST", Resources.MAINICON);
            this.imlTreeIconss.Images.Add("Folder", Resources.Open);

            // ---------------- tpAdd: source files ----------------
            this.button_AddFile = Place(new Button(), "Add File", 8, 8, 100, 28);
            this.button_AddFolder = Place(new Button(), "Add Folder", 114, 8, 100, 28);
            this.btnSearchFileInDrive = Place(new Button(), "Search Drive", 220, 8, 100, 28);
            this.button_Remove = Place(new Button { Enabled = false }, "Remove", 326, 8, 100, 28);
            this.button_RemoveAll = Place(new Button { Enabled = false }, "Remove All", 432, 8, 100, 28);
            this.dataGridView_Display = Grid(8, 42, 876, 150);
            this.dataGridView_Display.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewImageColumn { Name = "Column_Icon", HeaderText = "", Width = 24, ImageLayout = DataGridViewImageCellLayout.Normal },
                new DataGridViewTextBoxColumn { Name = "Column_FilePath", HeaderText = "PST File", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
                new DataGridViewTextBoxColumn { Name = "Column_Size", HeaderText = "Size (KB)", Width = 110 } });
            this.grpOperation = Place(new GroupBox(), "Operation", 8, 198, 600, 48);
            this.lbl_Join = Place(new Label(), "Select operation:", 10, 22, 100, 18);
            this.radioButtonMerge = Place(new RadioButton { Checked = true }, "Merge", 115, 19, 80, 22);
            this.radioButtonJoin = Place(new RadioButton(), "Join", 200, 19, 80, 22);
            this.radioButtonMergecontact = Place(new RadioButton(), "Merge Contacts", 285, 19, 130, 22);
            this.grpOperation.Controls.AddRange(new Control[] { this.lbl_Join, this.radioButtonMerge, this.radioButtonJoin, this.radioButtonMergecontact });
            this.btnNext = Place(new Button(), "Next >", 694, 210, 90, 28);
            this.btn_Cancel = Place(new Button(), "Cancel", 794, 210, 90, 28);

            // ---------------- tpAdd: one-page merge ----------------
            this.grpQuickMerge = Place(new GroupBox(), "Quick Merge", 8, 252, 876, 282);
            this.lblSavePst = Place(new Label(), "Save merged PST in:", 10, 23, 120, 18);
            this.txtSavePst = Place(new TextBox { ReadOnly = true }, "", 135, 20, 610, 22);
            this.btn_Browse = Place(new Button { Enabled = false }, "Browse", 755, 19, 105, 25);
            this.chkBox_Splitsize = Place(new CheckBox(), "Split PST:", 10, 51, 80, 22);
            this.DomainUpDown_Size = Place(new NumericUpDown { Enabled = false, Minimum = 1, Maximum = 51200, Value = 50 }, "", 92, 51, 70, 22);
            this.comboBox_SplitSize = Place(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Enabled = false }, "", 166, 51, 55, 22);
            this.chkBox_RemoveDuplicates = Place(new CheckBox(), "Remove Duplicates", 240, 51, 140, 22);
            this.btn_MergePST = Place(new Button { Enabled = false }, "Merge PST", 640, 49, 105, 27);
            this.btn_stopMerge = Place(new Button(), "Stop", 755, 49, 105, 27);
            this.progressBar_ExportReport = Place(new ProgressBar { Minimum = 0, Maximum = 100 }, "", 10, 84, 850, 14);
            this.dataGridView_DisplayExport = Grid(10, 102, 850, 110);
            this.dataGridView_DisplayExport.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewTextBoxColumn { Name = "Column_OSTName", HeaderText = "PST File", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
                new DataGridViewTextBoxColumn { Name = "Column_Mail", HeaderText = "Mails", Width = 90 },
                new DataGridViewTextBoxColumn { Name = "Column_Duplicate", HeaderText = "Duplicates", Width = 90 },
                new DataGridViewTextBoxColumn { Name = "Column_Status", HeaderText = "Status", Width = 120 } });
            this.grpBox_ExportReport = Place(new GroupBox { Visible = false }, "Merged PST Details", 10, 216, 850, 60);
            this.lbl_MergedPSTPath = Place(new Label(), "Merged PST:", 10, 18, 90, 18);
            this.lnklbl_MergedPSTPathvalue = Place(new LinkLabel(), "", 105, 18, 730, 18);
            this.lbl_ReportPath = Place(new Label(), "Report:", 10, 38, 90, 18);
            this.lnklbl_ReportPathvalue = Place(new LinkLabel(), "", 105, 38, 730, 18);
            this.grpBox_ExportReport.Controls.AddRange(new Control[] { this.lbl_MergedPSTPath, this.lnklbl_MergedPSTPathvalue, this.lbl_ReportPath, this.lnklbl_ReportPathvalue });
            this.grpQuickMerge.Controls.AddRange(new Control[] { this.lblSavePst, this.txtSavePst, this.btn_Browse, this.chkBox_Splitsize, this.DomainUpDown_Size, this.comboBox_SplitSize,
                this.chkBox_RemoveDuplicates, this.btn_MergePST, this.btn_stopMerge, this.progressBar_ExportReport, this.dataGridView_DisplayExport, this.grpBox_ExportReport });
            this.tpAdd.Controls.AddRange(new Control[] { this.button_AddFile, this.button_AddFolder, this.btnSearchFileInDrive, this.button_Remove, this.button_RemoveAll,
                this.dataGridView_Display, this.grpOperation, this.btnNext, this.btn_Cancel, this.grpQuickMerge });

            // ---------------- tpMerge: folders and destination ----------------
            this.label_TreeView = Place(new Label { Visible = false }, "Folders of the added PST files:", 8, 8, 200, 18);
            this.pictureBox1 = Place(new PictureBox { Visible = false, Image = Resources.alert32, SizeMode = PictureBoxSizeMode.Zoom }, "", 250, 4, 24, 24);
            this.rdoMergeAllFolders = Place(new RadioButton { Checked = true }, "Merge All Folders", 8, 30, 125, 22);
            this.rdoMergeSelectedFolders = Place(new RadioButton(), "Merge Selected Folders", 135, 30, 160, 22);
            this.tveFolderList = Place(new TreeView { CheckBoxes = true, ImageList = this.imlTreeIconss, PathSeparator = "\\", Enabled = false }, "", 8, 56, 280, 440);
            this.grpDestination = Place(new GroupBox(), "Destination", 296, 30, 588, 300);
            this.rdobtnMergePst = Place(new RadioButton(), "Merge in New PST", 10, 20, 250, 22);
            this.txtdestMergeNew = Place(new TextBox { ReadOnly = true }, "", 10, 44, 534, 21);
            this.btnDestNewPSTPath = Place(new Button(), "...", 548, 43, 32, 23);
            this.rdobtnMergeExistingPst = Place(new RadioButton(), "Merge in Existing PST", 10, 72, 250, 22);
            this.txbDestExistingpst = Place(new TextBox { ReadOnly = true, Visible = false }, "", 10, 96, 534, 21);
            this.btnchnageExistingFile = Place(new Button { Visible = false }, "...", 548, 95, 32, 23);
            this.rdobtnMergeOF = Place(new RadioButton(), "Merge in Outlook Profile", 10, 124, 250, 22);
            this.lblWithDefltOutlookProf = Place(new Label { Visible = false }, "Outlook profile:", 10, 151, 95, 18);
            this.combOutlookProfile = Place(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Visible = false }, "", 110, 148, 216, 21);
            this.lblMsOutlookProf = Place(new Label(), "(needs a configured Microsoft Outlook)", 335, 151, 245, 18);
            this.chkboxMergeSingleFolder = Place(new CheckBox(), "Merge In Single Folder", 10, 178, 250, 22);
            this.chkboxSetPasswordPST = Place(new CheckBox(), "Set Password to PST", 10, 202, 250, 22);
            this.chkboxAddPSTMsOutlook = Place(new CheckBox(), "Add PST to Microsoft Outlook", 10, 226, 250, 22);
            this.label3 = Place(new Label(), "Outlook not installed or configured?", 10, 256, 210, 18);
            this.linkLblMSOutlook = Place(new LinkLabel(), "Click here", 225, 256, 100, 18);
            this.label5 = Place(new Label(), "Increase the PST size limit of Outlook:", 10, 276, 210, 18);
            this.linkLabel1 = Place(new LinkLabel(), "Click here", 225, 276, 100, 18);
            this.grpDestination.Controls.AddRange(new Control[] { this.rdobtnMergePst, this.txtdestMergeNew, this.btnDestNewPSTPath, this.rdobtnMergeExistingPst, this.txbDestExistingpst,
                this.btnchnageExistingFile, this.rdobtnMergeOF, this.lblWithDefltOutlookProf, this.combOutlookProfile, this.lblMsOutlookProf, this.chkboxMergeSingleFolder,
                this.chkboxSetPasswordPST, this.chkboxAddPSTMsOutlook, this.label3, this.linkLblMSOutlook, this.label5, this.linkLabel1 });
            this.btnBack = Place(new Button(), "< Back", 594, 505, 90, 28);
            this.btnselectNext = Place(new Button(), "Next >", 694, 505, 90, 28);
            this.btnCancel = Place(new Button(), "Cancel", 794, 505, 90, 28);
            this.tpMerge.Controls.AddRange(new Control[] { this.label_TreeView, this.pictureBox1, this.rdoMergeAllFolders, this.rdoMergeSelectedFolders, this.tveFolderList,
                this.grpDestination, this.btnBack, this.btnselectNext, this.btnCancel });

            // ---------------- tbFilter ----------------
            this.grpItemTypes = Place(new GroupBox(), "Item Types", 8, 8, 420, 84);
            this.tableLayoutPanel1 = new TableLayoutPanel { Location = new Point(10, 20), Size = new Size(400, 56), ColumnCount = 3, RowCount = 2 };
            this.chbMailFilter = Place(new CheckBox { Checked = true }, "Mails", 0, 0, 125, 22);
            this.ckbCalFilter = Place(new CheckBox { Checked = true }, "Calendars", 0, 0, 125, 22);
            this.chbContactsFilter = Place(new CheckBox { Checked = true }, "Contacts", 0, 0, 125, 22);
            this.chbTaskFilter = Place(new CheckBox { Checked = true }, "Tasks", 0, 0, 125, 22);
            this.chbJournalFilter = Place(new CheckBox { Checked = true }, "Journals", 0, 0, 125, 22);
            this.chbNotesFilter = Place(new CheckBox { Checked = true }, "Notes", 0, 0, 125, 22);
            this.tableLayoutPanel1.Controls.AddRange(new Control[] { this.chbMailFilter, this.ckbCalFilter, this.chbContactsFilter, this.chbTaskFilter, this.chbJournalFilter, this.chbNotesFilter });
            this.grpItemTypes.Controls.Add(this.tableLayoutPanel1);
            this.grpDateRange = Place(new GroupBox(), "Date Range (mails, by sent date)", 440, 8, 444, 200);
            this.sysDataGridView1 = Grid(10, 20, 330, 170);
            this.sysDataGridView1.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewTextBoxColumn { Name = "Column_StartDate", HeaderText = "Start Date", ValueType = typeof(System.DateTime), AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
                new DataGridViewTextBoxColumn { Name = "Column_EndDate", HeaderText = "End Date", ValueType = typeof(System.DateTime), AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill } });
            this.btnAddDateRange = Place(new Button(), "Add", 350, 20, 85, 27);
            this.btnRemoveDateRange = Place(new Button(), "Remove", 350, 53, 85, 27);
            this.grpDateRange.Controls.AddRange(new Control[] { this.sysDataGridView1, this.btnAddDateRange, this.btnRemoveDateRange });
            this.groupBoxAdvanceOption = Place(new GroupBox(), "Advanced Options", 8, 98, 420, 260);
            this.sysChbSkipDuplicateItems = Place(new CheckBox(), "Skip Duplicate Items", 10, 22, 180, 22);
            this.sysbtnSpecifyCriteria = Place(new Button { Enabled = false }, "Specify Criteria", 200, 19, 120, 26);
            this.sysSkipSenderEmails = Place(new CheckBox(), "Skip Items from Sender Emails (comma-separated):", 10, 52, 400, 22);
            this.systxtbSkipSenderEmails = Place(new TextBox { Enabled = false }, "", 10, 76, 400, 22);
            this.sysChbExcludeDeleted = Place(new CheckBox(), "Exclude Deleted Items Folder", 10, 106, 300, 22);
            this.sysChbExcludeChunksFolder = Place(new CheckBox(), "Exclude Junk E-mail Folder", 10, 130, 300, 22);
            this.sysChbExcludeEmptyFolder = Place(new CheckBox(), "Exclude Empty Folders", 10, 154, 300, 22);
            this.sysSplitPSTChkb = Place(new CheckBox(), "Split PST by size:", 10, 182, 125, 22);
            this.numericUpDown1 = Place(new NumericUpDown { Enabled = false, Minimum = 1, Maximum = 51200, Value = 50 }, "", 140, 182, 75, 22);
            this.cmbSelectMbGb = Place(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Enabled = false }, "", 220, 182, 55, 22);
            this.chkBox_ReportFormat = Place(new CheckBox(), "Save reports as PDF (default CSV)", 10, 212, 300, 22);
            this.groupBoxAdvanceOption.Controls.AddRange(new Control[] { this.sysChbSkipDuplicateItems, this.sysbtnSpecifyCriteria, this.sysSkipSenderEmails, this.systxtbSkipSenderEmails,
                this.sysChbExcludeDeleted, this.sysChbExcludeChunksFolder, this.sysChbExcludeEmptyFolder, this.sysSplitPSTChkb, this.numericUpDown1, this.cmbSelectMbGb, this.chkBox_ReportFormat });
            this.button4 = Place(new Button(), "< Back", 694, 505, 90, 28);
            this.btnNextafterFilter = Place(new Button(), "Start", 794, 505, 90, 28);
            this.tbFilter.Controls.AddRange(new Control[] { this.grpItemTypes, this.grpDateRange, this.groupBoxAdvanceOption, this.button4, this.btnNextafterFilter });

            // ---------------- tbMergeJoin: progress ----------------
            this.lblProgressbar = Place(new Label(), "In Progress", 8, 8, 300, 18);
            this.progressBarMeregJoin = Place(new ProgressBar { Minimum = 0, Maximum = 100 }, "", 8, 30, 876, 20);
            this.dataGridView_ExportDisplyReport = Grid(8, 58, 876, 340);
            this.dataGridView_ExportDisplyReport.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewTextBoxColumn { Name = "Column_PST_file_name", HeaderText = "PST File Name", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
                new DataGridViewTextBoxColumn { Name = "Column_Item_count", HeaderText = "Item Count", Width = 120 },
                new DataGridViewTextBoxColumn { Name = "Column_duplicate_items", HeaderText = "Duplicate Items", Width = 120 },
                new DataGridViewTextBoxColumn { Name = "Column_Statuss", HeaderText = "Status", Width = 140 } });
            this.groupboxMergedPSTInfo = Place(new GroupBox(), "Merged PST Information", 8, 406, 876, 56);
            this.lblDestination = Place(new Label(), "Destination:", 10, 24, 80, 18);
            this.exportDestLinklbl = Place(new LinkLabel(), "", 95, 24, 770, 18);
            this.groupboxMergedPSTInfo.Controls.AddRange(new Control[] { this.lblDestination, this.exportDestLinklbl });
            this.btn_Home = Place(new Button(), "Home", 694, 505, 90, 28);
            this.btnstop = Place(new Button(), "Stop", 794, 505, 90, 28);
            this.tbMergeJoin.Controls.AddRange(new Control[] { this.lblProgressbar, this.progressBarMeregJoin, this.dataGridView_ExportDisplyReport, this.groupboxMergedPSTInfo, this.btn_Home, this.btnstop });

            // ---------------- events ----------------
            this.ToolStripMenuItem_AddFile.Click += new System.EventHandler(this.button_AddFile_Click);
            this.ToolStripMenuItem_AddFolder.Click += new System.EventHandler(this.ToolStripMenuItem_AddFolder_Click);
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
            this.ToolStripMenuItem_Exit.Click += new System.EventHandler(this.ToolStripMenuItem_Exit_Click);
            this.toolstrip_displayname.Click += new System.EventHandler(this.toolstrip_displayname_Click);
            this.prerequisiteToolStripMenuItem.Click += new System.EventHandler(this.prerequisiteToolStripMenuItem_Click_1);
            this.reActivationToolStripMenuItem.Click += new System.EventHandler(this.reActivationToolStripMenuItem_Click);
            this.supportToolStripMenuItem.Click += new System.EventHandler(this.supportToolStripMenuItem_Click);
            this.tabMergeOST.Selecting += new TabControlCancelEventHandler(this.tabControl1_Selecting);
            this.button_AddFile.Click += new System.EventHandler(this.button_AddFile_Click);
            this.button_AddFolder.Click += new System.EventHandler(this.ToolStripMenuItem_AddFolder_Click);
            this.btnSearchFileInDrive.Click += new System.EventHandler(this.btnSearchFileInDrive_Click);
            this.button_Remove.Click += new System.EventHandler(this.button_Remove_Click);
            this.button_RemoveAll.Click += new System.EventHandler(this.button_RemoveAll_Click);
            this.dataGridView_Display.CellContentClick += new DataGridViewCellEventHandler(this.dataGridView_Display_CellContentClick);
            this.lbl_Join.Click += new System.EventHandler(this.lbl_Join_Click);
            this.radioButtonMerge.CheckedChanged += new System.EventHandler(this.radioButtonMerge_CheckedChanged);
            this.radioButtonJoin.CheckedChanged += new System.EventHandler(this.radioButtonJoin_CheckedChanged);
            this.radioButtonMergecontact.CheckedChanged += new System.EventHandler(this.radioButtonMergecontact_CheckedChanged);
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            this.btn_Browse.Click += new System.EventHandler(this.btn_Browse_Click);
            this.chkBox_Splitsize.CheckedChanged += new System.EventHandler(this.chkBox_Splitsize_CheckedChanged);
            this.DomainUpDown_Size.Validated += new System.EventHandler(this.domainUpDown_Size_Validated);
            this.comboBox_SplitSize.SelectedValueChanged += new System.EventHandler(this.comboBox_SplitSize_SelectedValueChanged);
            this.comboBox_SplitSize.SelectedIndexChanged += new System.EventHandler(this.comboBox_SplitSize_SelectedIndexChanged);
            this.chkBox_RemoveDuplicates.CheckedChanged += new System.EventHandler(this.chkBox_RemoveDuplicates_CheckedChanged);
            this.btn_MergePST.Click += new System.EventHandler(this.btn_MergePST_Click);
            this.btn_stopMerge.Click += new System.EventHandler(this.btn_stopMerge_Click);
            this.lnklbl_MergedPSTPathvalue.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnklbl_MergedPSTPathvalue_LinkClicked);
            this.lnklbl_ReportPathvalue.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnklbl_ReportPathvalue_LinkClicked);
            this.rdoMergeAllFolders.CheckedChanged += new System.EventHandler(this.rdoMergeAllFolders_CheckedChanged);
            this.rdoMergeSelectedFolders.CheckedChanged += new System.EventHandler(this.rdoMergeSelectedFolders_CheckedChanged);
            this.tveFolderList.AfterCheck += new TreeViewEventHandler(this.tveFolderList_AfterCheck);
            this.tveFolderList.BeforeCheck += new TreeViewCancelEventHandler(this.tveFolderList_BeforeCheck);
            this.tveFolderList.AfterSelect += new TreeViewEventHandler(this.tveFolderList_AfterSelect);
            this.rdobtnMergePst.CheckedChanged += new System.EventHandler(this.rdobtnMergePst_CheckedChanged);
            this.btnDestNewPSTPath.Click += new System.EventHandler(this.btnDestNewPSTPath_Click);
            this.rdobtnMergeExistingPst.CheckedChanged += new System.EventHandler(this.rdobtnMergeExistingPst_CheckedChanged);
            this.btnchnageExistingFile.Click += new System.EventHandler(this.btnchnageExistingFile_Click);
            this.rdobtnMergeOF.CheckedChanged += new System.EventHandler(this.rdobtnMergeOF_CheckedChanged);
            this.chkboxMergeSingleFolder.CheckedChanged += new System.EventHandler(this.chkboxUseOutlookMode_CheckedChanged);
            this.chkboxSetPasswordPST.CheckedChanged += new System.EventHandler(this.chkboxSetPasswordPST_CheckedChanged);
            this.chkboxAddPSTMsOutlook.CheckedChanged += new System.EventHandler(this.chkboxAddPSTMsOutlook_CheckedChanged);
            this.linkLblMSOutlook.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLblMSOutlook_LinkClicked);
            this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            this.btnselectNext.Click += new System.EventHandler(this.btnselectNext_Click);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.tableLayoutPanel1.Paint += new PaintEventHandler(this.tableLayoutPanel1_Paint);
            this.btnAddDateRange.Click += new System.EventHandler(this.btnAddDateRange_Click);
            this.btnRemoveDateRange.Click += new System.EventHandler(this.btnRemoveDateRange_Click);
            this.groupBoxAdvanceOption.Enter += new System.EventHandler(this.groupBoxAdvanceOption_Enter);
            this.sysChbSkipDuplicateItems.CheckedChanged += new System.EventHandler(this.sysChbSkipDuplicateItems_CheckedChanged);
            this.sysbtnSpecifyCriteria.Click += new System.EventHandler(this.sysButton1_Click);
            this.sysSkipSenderEmails.CheckedChanged += new System.EventHandler(this.sysSkipSenderEmails_CheckedChanged);
            this.sysChbExcludeDeleted.CheckedChanged += new System.EventHandler(this.sysChbExcludeDeleted_CheckedChanged);
            this.sysChbExcludeChunksFolder.CheckedChanged += new System.EventHandler(this.sysChbExcludeChunksFolder_CheckedChanged);
            this.sysChbExcludeEmptyFolder.CheckedChanged += new System.EventHandler(this.sysChbExcludeEmptyFolder_CheckedChanged);
            this.sysSplitPSTChkb.CheckedChanged += new System.EventHandler(this.sysSplitPSTChkb_CheckedChanged);
            this.numericUpDown1.Validated += new System.EventHandler(this.NumericUpDown1_Validated);
            this.cmbSelectMbGb.SelectedValueChanged += new System.EventHandler(this.CmbSelectMbGb_SelectedValueChanged);
            this.cmbSelectMbGb.SelectedIndexChanged += new System.EventHandler(this.cmbSelectMbGb_SelectedIndexChanged);
            this.button4.Click += new System.EventHandler(this.button4_Click);
            this.btnNextafterFilter.Click += new System.EventHandler(this.btnNextafterFilter_Click);
            this.exportDestLinklbl.LinkClicked += new LinkLabelLinkClickedEventHandler(this.exportDestLinklbl_LinkClicked);
            this.btn_Home.Click += new System.EventHandler(this.btn_Home_Click);
            this.btnstop.Click += new System.EventHandler(this.btnstop_Click);
            this.Shown += new System.EventHandler(this.MainForm_Shown);

            // ---------------- form ----------------
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(900, 650);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Font = new Font("Tahoma", 8.25F);
            this.Controls.Add(this.tabMergeOST);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>Sets text and bounds of a control and returns it.</summary>
        private static T Place<T>(T p_control, string p_text, int x, int y, int w, int h) where T : Control
        {
            if (!string.IsNullOrEmpty(p_text))
                p_control.Text = p_text;
            p_control.Bounds = new Rectangle(x, y, w, h);
            return p_control;
        }

        /// <summary>Creates an unbound, read-only grid without the new-row placeholder.</summary>
        private static DataGridView Grid(int x, int y, int w, int h)
        {
            return Place(new DataGridView { AllowUserToAddRows = false, AllowUserToDeleteRows = false, AllowUserToResizeRows = false, ReadOnly = true, RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, BackgroundColor = SystemColors.Window }, "", x, y, w, h);
        }

        #endregion

        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem, ToolStripMenuItem_AddFile, ToolStripMenuItem_AddFolder, exportToolStripMenuItem, ToolStripMenuItem_Exit;
        private ToolStripMenuItem toolsToolStripMenuItem, toolstrip_displayname, prerequisiteToolStripMenuItem, reActivationToolStripMenuItem, helpToolStripMenuItem, supportToolStripMenuItem;
        private MailMigrationWizard.MovablePanel pnlHeader;
        private Label lblHeader;
        private TabControl tabMergeOST;
        private TabPage tpAdd, tpMerge, tbFilter, tbMergeJoin;
        private FolderBrowserDialog openFolderBrowser;
        internal ImageList imlTreeIconss;
        internal CheckBox chkBox_ReportFormat;

        // tpAdd
        private Button button_AddFile, button_AddFolder, btnSearchFileInDrive, button_Remove, button_RemoveAll, btnNext, btn_Cancel;
        internal DataGridView dataGridView_Display;
        private GroupBox grpOperation;
        private Label lbl_Join;
        internal RadioButton radioButtonMerge, radioButtonJoin, radioButtonMergecontact;
        private GroupBox grpQuickMerge;
        private Label lblSavePst;
        private TextBox txtSavePst;
        private Button btn_Browse, btn_MergePST, btn_stopMerge;
        private CheckBox chkBox_Splitsize;
        internal CheckBox chkBox_RemoveDuplicates;
        private NumericUpDown DomainUpDown_Size;
        private ComboBox comboBox_SplitSize;
        internal ProgressBar progressBar_ExportReport;
        internal DataGridView dataGridView_DisplayExport;
        internal GroupBox grpBox_ExportReport;
        internal Label lbl_MergedPSTPath, lbl_ReportPath;
        internal LinkLabel lnklbl_MergedPSTPathvalue, lnklbl_ReportPathvalue;

        // tpMerge
        private Label label_TreeView, lblWithDefltOutlookProf, lblMsOutlookProf, label3, label5;
        private PictureBox pictureBox1;
        private RadioButton rdoMergeAllFolders, rdoMergeSelectedFolders, rdobtnMergePst, rdobtnMergeOF;
        internal RadioButton rdobtnMergeExistingPst;
        internal TreeView tveFolderList;
        private GroupBox grpDestination;
        private TextBox txtdestMergeNew, txbDestExistingpst;
        private Button btnDestNewPSTPath, btnchnageExistingFile, btnBack, btnselectNext, btnCancel;
        private ComboBox combOutlookProfile;
        private CheckBox chkboxMergeSingleFolder, chkboxSetPasswordPST, chkboxAddPSTMsOutlook;
        private LinkLabel linkLblMSOutlook, linkLabel1;

        // tbFilter
        private GroupBox grpItemTypes, grpDateRange, groupBoxAdvanceOption;
        private TableLayoutPanel tableLayoutPanel1;
        private CheckBox chbMailFilter, ckbCalFilter, chbContactsFilter, chbTaskFilter, chbJournalFilter, chbNotesFilter;
        private DataGridView sysDataGridView1;
        private Button btnAddDateRange, btnRemoveDateRange, sysbtnSpecifyCriteria, button4, btnNextafterFilter;
        private CheckBox sysChbSkipDuplicateItems, sysSkipSenderEmails, sysChbExcludeDeleted, sysChbExcludeChunksFolder, sysChbExcludeEmptyFolder, sysSplitPSTChkb;
        private TextBox systxtbSkipSenderEmails;
        private NumericUpDown numericUpDown1;
        private ComboBox cmbSelectMbGb;

        // tbMergeJoin
        private Label lblProgressbar, lblDestination;
        internal ProgressBar progressBarMeregJoin;
        internal DataGridView dataGridView_ExportDisplyReport;
        internal GroupBox groupboxMergedPSTInfo;
        private LinkLabel exportDestLinklbl;
        private Button btn_Home, btnstop;
    }
}
