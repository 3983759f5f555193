namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    partial class BidBrowserModify2
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelGrouping = new System.Windows.Forms.TableLayoutPanel();
            this.labelGrouping = new System.Windows.Forms.Label();
            this.buttonConfigureGrouping = new System.Windows.Forms.Button();
            this.treeView = new System.Windows.Forms.TreeView();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.cmGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemChangeValue = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDeleteRows = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btGeneric = new System.Windows.Forms.Button();
            this.btGeneric1 = new System.Windows.Forms.Button();
            this.buttonExport2Excel = new System.Windows.Forms.Button();
            this.buttonDrawTable = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanelGrouping.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.cmGrid.SuspendLayout();
            this.tableLayoutPanelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dataGridView);
            this.splitContainer1.Size = new System.Drawing.Size(730, 250);
            this.splitContainer1.SplitterDistance = 200;
            this.splitContainer1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanelGrouping, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.treeView, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(200, 250);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanelGrouping
            // 
            this.tableLayoutPanelGrouping.AutoSize = true;
            this.tableLayoutPanelGrouping.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelGrouping.ColumnCount = 2;
            this.tableLayoutPanelGrouping.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelGrouping.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelGrouping.Controls.Add(this.labelGrouping, 0, 0);
            this.tableLayoutPanelGrouping.Controls.Add(this.buttonConfigureGrouping, 1, 0);
            this.tableLayoutPanelGrouping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelGrouping.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelGrouping.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelGrouping.Name = "tableLayoutPanelGrouping";
            this.tableLayoutPanelGrouping.RowCount = 1;
            this.tableLayoutPanelGrouping.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGrouping.Size = new System.Drawing.Size(200, 29);
            this.tableLayoutPanelGrouping.TabIndex = 0;
            // 
            // labelGrouping
            // 
            this.labelGrouping.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelGrouping.AutoSize = true;
            this.labelGrouping.Location = new System.Drawing.Point(3, 8);
            this.labelGrouping.Name = "labelGrouping";
            this.labelGrouping.Size = new System.Drawing.Size(50, 13);
            this.labelGrouping.TabIndex = 0;
            this.labelGrouping.Text = "Grouping";
            // 
            // buttonConfigureGrouping
            // 
            this.buttonConfigureGrouping.AutoSize = true;
            this.buttonConfigureGrouping.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonConfigureGrouping.Location = new System.Drawing.Point(122, 3);
            this.buttonConfigureGrouping.MinimumSize = new System.Drawing.Size(75, 23);
            this.buttonConfigureGrouping.Name = "buttonConfigureGrouping";
            this.buttonConfigureGrouping.Size = new System.Drawing.Size(75, 23);
            this.buttonConfigureGrouping.TabIndex = 1;
            this.buttonConfigureGrouping.Text = "Configure...";
            this.buttonConfigureGrouping.UseVisualStyleBackColor = true;
            this.buttonConfigureGrouping.Click += new System.EventHandler(this.buttonConfigureGrouping_Click);
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.Location = new System.Drawing.Point(3, 32);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(194, 215);
            this.treeView.TabIndex = 1;
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToOrderColumns = true;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.ContextMenuStrip = this.cmGrid;
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.Location = new System.Drawing.Point(0, 0);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersWidth = 25;
            this.dataGridView.Size = new System.Drawing.Size(526, 250);
            this.dataGridView.TabIndex = 0;
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellValueChanged);
            this.dataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellEndEdit);
            this.dataGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_ColumnHeaderMouseClick);
            this.dataGridView.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGridView_DataBindingComplete);
            // 
            // cmGrid
            // 
            this.cmGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemChangeValue,
            this.menuItemDeleteRows,
            this.toolStripSeparator1});
            this.cmGrid.Name = "cmGrid";
            this.cmGrid.Size = new System.Drawing.Size(204, 54);
            this.cmGrid.Opening += new System.ComponentModel.CancelEventHandler(this.cmGrid_Opening);
            // 
            // menuItemChangeValue
            // 
            this.menuItemChangeValue.Name = "menuItemChangeValue";
            this.menuItemChangeValue.Size = new System.Drawing.Size(203, 22);
            this.menuItemChangeValue.Text = "Change Value";
            this.menuItemChangeValue.Click += new System.EventHandler(this.miChangeValue_Click);
            // 
            // menuItemDeleteRows
            // 
            this.menuItemDeleteRows.Name = "menuItemDeleteRows";
            this.menuItemDeleteRows.Size = new System.Drawing.Size(203, 22);
            this.menuItemDeleteRows.Text = "Delete Rows";
            this.menuItemDeleteRows.Click += new System.EventHandler(this.miDeleteRows_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(200, 6);
            // 
            // tableLayoutPanelButtons
            // 
            this.tableLayoutPanelButtons.AutoSize = true;
            this.tableLayoutPanelButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelButtons.ColumnCount = 5;
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelButtons.Controls.Add(this.btGeneric, 0, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.btGeneric1, 1, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonExport2Excel, 2, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonDrawTable, 3, 0);
            this.tableLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanelButtons.Location = new System.Drawing.Point(0, 250);
            this.tableLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
            this.tableLayoutPanelButtons.RowCount = 1;
            this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelButtons.Size = new System.Drawing.Size(730, 29);
            this.tableLayoutPanelButtons.TabIndex = 1;
            // 
            // btGeneric
            // 
            this.btGeneric.AutoSize = true;
            this.btGeneric.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btGeneric.Location = new System.Drawing.Point(3, 3);
            this.btGeneric.MinimumSize = new System.Drawing.Size(75, 23);
            this.btGeneric.Name = "btGeneric";
            this.btGeneric.Size = new System.Drawing.Size(75, 23);
            this.btGeneric.TabIndex = 0;
            this.btGeneric.UseVisualStyleBackColor = true;
            this.btGeneric.Visible = false;
            // 
            // btGeneric1
            // 
            this.btGeneric1.AutoSize = true;
            this.btGeneric1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btGeneric1.Location = new System.Drawing.Point(84, 3);
            this.btGeneric1.MinimumSize = new System.Drawing.Size(75, 23);
            this.btGeneric1.Name = "btGeneric1";
            this.btGeneric1.Size = new System.Drawing.Size(75, 23);
            this.btGeneric1.TabIndex = 1;
            this.btGeneric1.UseVisualStyleBackColor = true;
            this.btGeneric1.Visible = false;
            // 
            // buttonExport2Excel
            // 
            this.buttonExport2Excel.AutoSize = true;
            this.buttonExport2Excel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonExport2Excel.Location = new System.Drawing.Point(165, 3);
            this.buttonExport2Excel.MinimumSize = new System.Drawing.Size(75, 23);
            this.buttonExport2Excel.Name = "buttonExport2Excel";
            this.buttonExport2Excel.Size = new System.Drawing.Size(75, 23);
            this.buttonExport2Excel.TabIndex = 2;
            this.buttonExport2Excel.Text = "Export to Excel/CSV";
            this.buttonExport2Excel.UseVisualStyleBackColor = true;
            this.buttonExport2Excel.Click += new System.EventHandler(this.buttonExport2Excel_Click);
            // 
            // buttonDrawTable
            // 
            this.buttonDrawTable.AutoSize = true;
            this.buttonDrawTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonDrawTable.Location = new System.Drawing.Point(246, 3);
            this.buttonDrawTable.MinimumSize = new System.Drawing.Size(75, 23);
            this.buttonDrawTable.Name = "buttonDrawTable";
            this.buttonDrawTable.Size = new System.Drawing.Size(75, 23);
            this.buttonDrawTable.TabIndex = 3;
            this.buttonDrawTable.Text = "Draw Table";
            this.buttonDrawTable.UseVisualStyleBackColor = true;
            this.buttonDrawTable.Click += new System.EventHandler(this.buttonDrawTable_Click);
            // 
            // BidBrowserModify2
            // 
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.tableLayoutPanelButtons);
            this.Name = "BidBrowserModify2";
            this.Size = new System.Drawing.Size(730, 279);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanelGrouping.ResumeLayout(false);
            this.tableLayoutPanelGrouping.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.cmGrid.ResumeLayout(false);
            this.tableLayoutPanelButtons.ResumeLayout(false);
            this.tableLayoutPanelButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.SplitContainer splitContainer1;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanelGrouping;
        private System.Windows.Forms.Label labelGrouping;
        public System.Windows.Forms.Button buttonConfigureGrouping;
        public System.Windows.Forms.TreeView treeView;
        public System.Windows.Forms.DataGridView dataGridView;
        public System.Windows.Forms.ContextMenuStrip cmGrid;
        private System.Windows.Forms.ToolStripMenuItem menuItemChangeValue;
        private System.Windows.Forms.ToolStripMenuItem menuItemDeleteRows;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanelButtons;
        public System.Windows.Forms.Button btGeneric;
        public System.Windows.Forms.Button btGeneric1;
        public System.Windows.Forms.Button buttonExport2Excel;
        public System.Windows.Forms.Button buttonDrawTable;
    }
}
