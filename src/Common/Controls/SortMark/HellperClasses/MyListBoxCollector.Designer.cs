namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.HellperClasses
{
    partial class MyListBoxCollector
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
            this.tlpLists = new System.Windows.Forms.TableLayoutPanel();
            this.labelAll = new System.Windows.Forms.Label();
            this.labelSelected = new System.Windows.Forms.Label();
            this.listBoxAll = new System.Windows.Forms.ListBox();
            this.flpButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonUp = new System.Windows.Forms.Button();
            this.buttonDown = new System.Windows.Forms.Button();
            this.listBoxSelected = new System.Windows.Forms.ListBox();
            this.tlpLists.SuspendLayout();
            this.flpButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpLists
            // 
            this.tlpLists.ColumnCount = 3;
            this.tlpLists.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpLists.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpLists.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpLists.Controls.Add(this.labelAll, 0, 0);
            this.tlpLists.Controls.Add(this.labelSelected, 2, 0);
            this.tlpLists.Controls.Add(this.listBoxAll, 0, 1);
            this.tlpLists.Controls.Add(this.flpButtons, 1, 1);
            this.tlpLists.Controls.Add(this.listBoxSelected, 2, 1);
            this.tlpLists.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpLists.Location = new System.Drawing.Point(0, 0);
            this.tlpLists.Margin = new System.Windows.Forms.Padding(0);
            this.tlpLists.Name = "tlpLists";
            this.tlpLists.RowCount = 2;
            this.tlpLists.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLists.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpLists.Size = new System.Drawing.Size(420, 180);
            this.tlpLists.TabIndex = 0;
            // 
            // labelAll
            // 
            this.labelAll.AutoSize = true;
            this.labelAll.Location = new System.Drawing.Point(3, 0);
            this.labelAll.Name = "labelAll";
            this.labelAll.Size = new System.Drawing.Size(50, 13);
            this.labelAll.TabIndex = 0;
            this.labelAll.Text = "Available";
            // 
            // labelSelected
            // 
            this.labelSelected.AutoSize = true;
            this.labelSelected.Location = new System.Drawing.Point(243, 0);
            this.labelSelected.Name = "labelSelected";
            this.labelSelected.Size = new System.Drawing.Size(49, 13);
            this.labelSelected.TabIndex = 1;
            this.labelSelected.Text = "Selected";
            // 
            // listBoxAll
            // 
            this.listBoxAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxAll.FormattingEnabled = true;
            this.listBoxAll.IntegralHeight = false;
            this.listBoxAll.Location = new System.Drawing.Point(3, 16);
            this.listBoxAll.Name = "listBoxAll";
            this.listBoxAll.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxAll.Size = new System.Drawing.Size(174, 161);
            this.listBoxAll.TabIndex = 2;
            this.listBoxAll.DoubleClick += new System.EventHandler(this.buttonAdd_Click);
            // 
            // flpButtons
            // 
            this.flpButtons.AutoSize = true;
            this.flpButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpButtons.Controls.Add(this.buttonAdd);
            this.flpButtons.Controls.Add(this.buttonRemove);
            this.flpButtons.Controls.Add(this.buttonUp);
            this.flpButtons.Controls.Add(this.buttonDown);
            this.flpButtons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpButtons.Location = new System.Drawing.Point(183, 16);
            this.flpButtons.Name = "flpButtons";
            this.flpButtons.Size = new System.Drawing.Size(54, 116);
            this.flpButtons.TabIndex = 3;
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(3, 3);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(48, 23);
            this.buttonAdd.TabIndex = 0;
            this.buttonAdd.Text = ">";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Location = new System.Drawing.Point(3, 32);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(48, 23);
            this.buttonRemove.TabIndex = 1;
            this.buttonRemove.Text = "<";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonUp
            // 
            this.buttonUp.Location = new System.Drawing.Point(3, 61);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new System.Drawing.Size(48, 23);
            this.buttonUp.TabIndex = 2;
            this.buttonUp.Text = "Up";
            this.buttonUp.UseVisualStyleBackColor = true;
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // buttonDown
            // 
            this.buttonDown.Location = new System.Drawing.Point(3, 90);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new System.Drawing.Size(48, 23);
            this.buttonDown.TabIndex = 3;
            this.buttonDown.Text = "Down";
            this.buttonDown.UseVisualStyleBackColor = true;
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // listBoxSelected
            // 
            this.listBoxSelected.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxSelected.FormattingEnabled = true;
            this.listBoxSelected.IntegralHeight = false;
            this.listBoxSelected.Location = new System.Drawing.Point(243, 16);
            this.listBoxSelected.Name = "listBoxSelected";
            this.listBoxSelected.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxSelected.Size = new System.Drawing.Size(174, 161);
            this.listBoxSelected.TabIndex = 4;
            this.listBoxSelected.DoubleClick += new System.EventHandler(this.buttonRemove_Click);
            // 
            // MyListBoxCollector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpLists);
            this.Name = "MyListBoxCollector";
            this.Size = new System.Drawing.Size(420, 180);
            this.tlpLists.ResumeLayout(false);
            this.tlpLists.PerformLayout();
            this.flpButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        internal System.Windows.Forms.TableLayoutPanel tlpLists;
        internal System.Windows.Forms.Label labelAll;
        internal System.Windows.Forms.Label labelSelected;
        internal System.Windows.Forms.ListBox listBoxAll;
        internal System.Windows.Forms.FlowLayoutPanel flpButtons;
        internal System.Windows.Forms.Button buttonAdd;
        internal System.Windows.Forms.Button buttonRemove;
        internal System.Windows.Forms.Button buttonUp;
        internal System.Windows.Forms.Button buttonDown;
        internal System.Windows.Forms.ListBox listBoxSelected;
    }
}
