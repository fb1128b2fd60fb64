namespace RalvoVik.View
{
    partial class SearchFilesForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchFilesForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.searchfilepicimg = new System.Windows.Forms.PictureBox();
            this.btnSearchFiles = new System.Windows.Forms.Button();
            this.chkboxSearchInsubfdr = new System.Windows.Forms.CheckBox();
            this.cbbfordrive = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.Addfilebtn = new System.Windows.Forms.Button();
            this.cancelbtn = new System.Windows.Forms.Button();
            this.dataGridviewForSearchFiles = new SysFramework.Tools.SysDataGridView.SysDataGridView();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.searchfilepicimg)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridviewForSearchFiles)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.dataGridviewForSearchFiles, 0, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 22.28261F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 77.71739F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 75F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(605, 399);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.searchfilepicimg);
            this.panel1.Controls.Add(this.btnSearchFiles);
            this.panel1.Controls.Add(this.chkboxSearchInsubfdr);
            this.panel1.Controls.Add(this.cbbfordrive);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(599, 61);
            this.panel1.TabIndex = 0;
            // 
            // searchfilepicimg
            // 
            this.searchfilepicimg.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.searchfilepicimg.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.searchfilepicimg.Image = ((System.Drawing.Image)(resources.GetObject("searchfilepicimg.Image")));
            this.searchfilepicimg.Location = new System.Drawing.Point(381, 4);
            this.searchfilepicimg.Name = "searchfilepicimg";
            this.searchfilepicimg.Size = new System.Drawing.Size(68, 52);
            this.searchfilepicimg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.searchfilepicimg.TabIndex = 19;
            this.searchfilepicimg.TabStop = false;
            this.searchfilepicimg.Visible = false;
            // 
            // btnSearchFiles
            // 
            this.btnSearchFiles.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSearchFiles.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnSearchFiles.Location = new System.Drawing.Point(474, 17);
            this.btnSearchFiles.Name = "btnSearchFiles";
            this.btnSearchFiles.Size = new System.Drawing.Size(116, 32);
            this.btnSearchFiles.TabIndex = 3;
            this.btnSearchFiles.Text = "Search File(s)";
            this.btnSearchFiles.UseVisualStyleBackColor = true;
            this.btnSearchFiles.Click += new System.EventHandler(this.btnSearchFiles_Click);
            // 
            // chkboxSearchInsubfdr
            // 
            this.chkboxSearchInsubfdr.AutoSize = true;
            this.chkboxSearchInsubfdr.Checked = true;
            this.chkboxSearchInsubfdr.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkboxSearchInsubfdr.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkboxSearchInsubfdr.Location = new System.Drawing.Point(228, 25);
            this.chkboxSearchInsubfdr.Name = "chkboxSearchInsubfdr";
            this.chkboxSearchInsubfdr.Size = new System.Drawing.Size(145, 17);
            this.chkboxSearchInsubfdr.TabIndex = 2;
            this.chkboxSearchInsubfdr.Text = "Search in Subfolders";
            this.chkboxSearchInsubfdr.UseVisualStyleBackColor = true;
            this.chkboxSearchInsubfdr.CheckedChanged += new System.EventHandler(this.chkboxSearchInsubfdr_CheckedChanged);
            // 
            // cbbfordrive
            // 
            this.cbbfordrive.BackColor = System.Drawing.Color.White;
            this.cbbfordrive.FormattingEnabled = true;
            this.cbbfordrive.Location = new System.Drawing.Point(121, 23);
            this.cbbfordrive.Name = "cbbfordrive";
            this.cbbfordrive.Size = new System.Drawing.Size(66, 21);
            this.cbbfordrive.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(10, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(99, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Search Files in :";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.Addfilebtn);
            this.panel2.Controls.Add(this.cancelbtn);
            this.panel2.Location = new System.Drawing.Point(3, 306);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(599, 57);
            this.panel2.TabIndex = 1;
            // 
            // Addfilebtn
            // 
            this.Addfilebtn.Enabled = false;
            this.Addfilebtn.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Addfilebtn.ForeColor = System.Drawing.Color.MidnightBlue;
            this.Addfilebtn.Location = new System.Drawing.Point(413, 13);
            this.Addfilebtn.Name = "Addfilebtn";
            this.Addfilebtn.Size = new System.Drawing.Size(75, 23);
            this.Addfilebtn.TabIndex = 1;
            this.Addfilebtn.Text = "Add";
            this.Addfilebtn.UseVisualStyleBackColor = true;
            this.Addfilebtn.Click += new System.EventHandler(this.Addfilebtn_Click);
            // 
            // cancelbtn
            // 
            this.cancelbtn.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelbtn.ForeColor = System.Drawing.Color.MidnightBlue;
            this.cancelbtn.Location = new System.Drawing.Point(512, 13);
            this.cancelbtn.Name = "cancelbtn";
            this.cancelbtn.Size = new System.Drawing.Size(75, 23);
            this.cancelbtn.TabIndex = 0;
            this.cancelbtn.Text = "Cancel";
            this.cancelbtn.UseVisualStyleBackColor = true;
            this.cancelbtn.Click += new System.EventHandler(this.cancelbtn_Click);
            // 
            // dataGridviewForSearchFiles
            // 
            this.dataGridviewForSearchFiles.AllowSort = true;
            this.dataGridviewForSearchFiles.AllowToolTipText = true;
            this.dataGridviewForSearchFiles.AllowUserToAddRows = false;
            this.dataGridviewForSearchFiles.AllowUserToDeleteRows = false;
            this.dataGridviewForSearchFiles.AllowUserToResizeRows = false;
            this.dataGridviewForSearchFiles.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridviewForSearchFiles.BackgroundColor = System.Drawing.Color.White;
            this.dataGridviewForSearchFiles.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridviewForSearchFiles.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridviewForSearchFiles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridviewForSearchFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridviewForSearchFiles.EnableHeadersVisualStyles = false;
            this.dataGridviewForSearchFiles.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(218)))), ((int)(((byte)(255)))));
            this.dataGridviewForSearchFiles.Location = new System.Drawing.Point(3, 70);
            this.dataGridviewForSearchFiles.Name = "dataGridviewForSearchFiles";
            this.dataGridviewForSearchFiles.PagingSize = 0;
            this.dataGridviewForSearchFiles.ReadOnly = true;
            this.dataGridviewForSearchFiles.RowHeadersVisible = false;
            this.dataGridviewForSearchFiles.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridviewForSearchFiles.Size = new System.Drawing.Size(599, 230);
            this.dataGridviewForSearchFiles.TabIndex = 2;
            this.dataGridviewForSearchFiles.VirtualMode = true;
            this.dataGridviewForSearchFiles.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridviewForSearchFiles_CellClick);
            this.dataGridviewForSearchFiles.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridviewForSearchFiles_CellContentClick);
            this.dataGridviewForSearchFiles.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridviewForSearchFiles_CellMouseClick);
            this.dataGridviewForSearchFiles.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridviewForSearchFiles_KeyDown);
            this.dataGridviewForSearchFiles.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dataGridviewForSearchFiles_KeyUp);
            this.dataGridviewForSearchFiles.MouseEnter += new System.EventHandler(this.dataGridviewForSearchFiles_MouseEnter);
            // 
            // SearchFilesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(605, 362);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchFilesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PrinoVex PST Merge";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.searchfilepicimg)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridviewForSearchFiles)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.ComboBox cbbfordrive;
        private System.Windows.Forms.CheckBox chkboxSearchInsubfdr;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button cancelbtn;
        public SysFramework.Tools.SysDataGridView.SysDataGridView dataGridviewForSearchFiles;
        public System.Windows.Forms.PictureBox searchfilepicimg;
        internal System.Windows.Forms.Button btnSearchFiles;
        public System.Windows.Forms.Button Addfilebtn;
    }
}
