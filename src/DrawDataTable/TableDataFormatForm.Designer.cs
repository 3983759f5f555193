namespace PelreLia.Revit.BID.LorroZo.DrawDataTable
{
    partial class TableDataFormatForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridViewFormat = new System.Windows.Forms.DataGridView();
            this.columnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnHidden = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.columnHeader = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnAlignment = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.columnAlignmentText = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.columnWrapText = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.columnWrapHeader = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.labelHeaderType = new System.Windows.Forms.Label();
            this.comboBoxHeaderType = new System.Windows.Forms.ComboBox();
            this.labelTextType = new System.Windows.Forms.Label();
            this.comboBoxTextType = new System.Windows.Forms.ComboBox();
            this.labelFooterType = new System.Windows.Forms.Label();
            this.comboBoxFooterType = new System.Windows.Forms.ComboBox();
            this.labelRowHeight = new System.Windows.Forms.Label();
            this.textBoxRowHeight = new System.Windows.Forms.TextBox();
            this.checkBoxDivide = new System.Windows.Forms.CheckBox();
            this.numericUpDownRows = new System.Windows.Forms.NumericUpDown();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFormat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRows)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewFormat
            // 
            this.dataGridViewFormat.AllowUserToAddRows = false;
            this.dataGridViewFormat.AllowUserToDeleteRows = false;
            this.dataGridViewFormat.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewFormat.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewFormat.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnName,
            this.columnHidden,
            this.columnHeader,
            this.columnAlignment,
            this.columnAlignmentText,
            this.columnWrapText,
            this.columnWrapHeader});
            this.dataGridViewFormat.Location = new System.Drawing.Point(12, 12);
            this.dataGridViewFormat.Name = "dataGridViewFormat";
            this.dataGridViewFormat.RowHeadersVisible = false;
            this.dataGridViewFormat.Size = new System.Drawing.Size(600, 200);
            this.dataGridViewFormat.TabIndex = 0;
            // 
            // columnName
            // 
            this.columnName.HeaderText = "Column";
            this.columnName.Name = "columnName";
            this.columnName.ReadOnly = true;
            // 
            // columnHidden
            // 
            this.columnHidden.HeaderText = "Hidden";
            this.columnHidden.Name = "columnHidden";
            this.columnHidden.Width = 50;
            // 
            // columnHeader
            // 
            this.columnHeader.HeaderText = "Header";
            this.columnHeader.Name = "columnHeader";
            // 
            // columnAlignment
            // 
            this.columnAlignment.HeaderText = "Header alignment";
            this.columnAlignment.Items.AddRange(new object[] {
            "Left",
            "Center",
            "Right"});
            this.columnAlignment.Name = "columnAlignment";
            this.columnAlignment.Width = 80;
            // 
            // columnAlignmentText
            // 
            this.columnAlignmentText.HeaderText = "Text alignment";
            this.columnAlignmentText.Items.AddRange(new object[] {
            "Left",
            "Center",
            "Right"});
            this.columnAlignmentText.Name = "columnAlignmentText";
            this.columnAlignmentText.Width = 80;
            // 
            // columnWrapText
            // 
            this.columnWrapText.HeaderText = "Wrap text";
            this.columnWrapText.Name = "columnWrapText";
            this.columnWrapText.Width = 60;
            // 
            // columnWrapHeader
            // 
            this.columnWrapHeader.HeaderText = "Wrap header";
            this.columnWrapHeader.Name = "columnWrapHeader";
            this.columnWrapHeader.Width = 60;
            // 
            // labelHeaderType
            // 
            this.labelHeaderType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelHeaderType.AutoSize = true;
            this.labelHeaderType.Location = new System.Drawing.Point(12, 225);
            this.labelHeaderType.Name = "labelHeaderType";
            this.labelHeaderType.Size = new System.Drawing.Size(68, 13);
            this.labelHeaderType.TabIndex = 1;
            this.labelHeaderType.Text = "Header text:";
            // 
            // comboBoxHeaderType
            // 
            this.comboBoxHeaderType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comboBoxHeaderType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHeaderType.Location = new System.Drawing.Point(100, 222);
            this.comboBoxHeaderType.Name = "comboBoxHeaderType";
            this.comboBoxHeaderType.Size = new System.Drawing.Size(180, 21);
            this.comboBoxHeaderType.TabIndex = 2;
            // 
            // labelTextType
            // 
            this.labelTextType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelTextType.AutoSize = true;
            this.labelTextType.Location = new System.Drawing.Point(12, 252);
            this.labelTextType.Name = "labelTextType";
            this.labelTextType.Size = new System.Drawing.Size(31, 13);
            this.labelTextType.TabIndex = 3;
            this.labelTextType.Text = "Text:";
            // 
            // comboBoxTextType
            // 
            this.comboBoxTextType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comboBoxTextType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTextType.Location = new System.Drawing.Point(100, 249);
            this.comboBoxTextType.Name = "comboBoxTextType";
            this.comboBoxTextType.Size = new System.Drawing.Size(180, 21);
            this.comboBoxTextType.TabIndex = 4;
            // 
            // labelFooterType
            // 
            this.labelFooterType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelFooterType.AutoSize = true;
            this.labelFooterType.Location = new System.Drawing.Point(12, 279);
            this.labelFooterType.Name = "labelFooterType";
            this.labelFooterType.Size = new System.Drawing.Size(64, 13);
            this.labelFooterType.TabIndex = 5;
            this.labelFooterType.Text = "Footer text:";
            // 
            // comboBoxFooterType
            // 
            this.comboBoxFooterType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comboBoxFooterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFooterType.Location = new System.Drawing.Point(100, 276);
            this.comboBoxFooterType.Name = "comboBoxFooterType";
            this.comboBoxFooterType.Size = new System.Drawing.Size(180, 21);
            this.comboBoxFooterType.TabIndex = 6;
            // 
            // labelRowHeight
            // 
            this.labelRowHeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelRowHeight.AutoSize = true;
            this.labelRowHeight.Location = new System.Drawing.Point(310, 225);
            this.labelRowHeight.Name = "labelRowHeight";
            this.labelRowHeight.Size = new System.Drawing.Size(95, 13);
            this.labelRowHeight.TabIndex = 7;
            this.labelRowHeight.Text = "Row height factor:";
            // 
            // textBoxRowHeight
            // 
            this.textBoxRowHeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.textBoxRowHeight.Location = new System.Drawing.Point(420, 222);
            this.textBoxRowHeight.Name = "textBoxRowHeight";
            this.textBoxRowHeight.Size = new System.Drawing.Size(60, 20);
            this.textBoxRowHeight.TabIndex = 8;
            this.textBoxRowHeight.Text = "2";
            // 
            // checkBoxDivide
            // 
            this.checkBoxDivide.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxDivide.AutoSize = true;
            this.checkBoxDivide.Location = new System.Drawing.Point(310, 251);
            this.checkBoxDivide.Name = "checkBoxDivide";
            this.checkBoxDivide.Size = new System.Drawing.Size(104, 17);
            this.checkBoxDivide.TabIndex = 9;
            this.checkBoxDivide.Text = "Split, rows in part:";
            this.checkBoxDivide.UseVisualStyleBackColor = true;
            // 
            // numericUpDownRows
            // 
            this.numericUpDownRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numericUpDownRows.Location = new System.Drawing.Point(420, 250);
            this.numericUpDownRows.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownRows.Name = "numericUpDownRows";
            this.numericUpDownRows.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownRows.TabIndex = 10;
            this.numericUpDownRows.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(456, 310);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 11;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(537, 310);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 12;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // TableDataFormatForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(624, 345);
            this.Controls.Add(this.dataGridViewFormat);
            this.Controls.Add(this.labelHeaderType);
            this.Controls.Add(this.comboBoxHeaderType);
            this.Controls.Add(this.labelTextType);
            this.Controls.Add(this.comboBoxTextType);
            this.Controls.Add(this.labelFooterType);
            this.Controls.Add(this.comboBoxFooterType);
            this.Controls.Add(this.labelRowHeight);
            this.Controls.Add(this.textBoxRowHeight);
            this.Controls.Add(this.checkBoxDivide);
            this.Controls.Add(this.numericUpDownRows);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Name = "TableDataFormatForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Draw Table";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFormat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRows)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridViewFormat;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn columnHidden;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnHeader;
        private System.Windows.Forms.DataGridViewComboBoxColumn columnAlignment;
        private System.Windows.Forms.DataGridViewComboBoxColumn columnAlignmentText;
        private System.Windows.Forms.DataGridViewCheckBoxColumn columnWrapText;
        private System.Windows.Forms.DataGridViewCheckBoxColumn columnWrapHeader;
        private System.Windows.Forms.Label labelHeaderType;
        private System.Windows.Forms.ComboBox comboBoxHeaderType;
        private System.Windows.Forms.Label labelTextType;
        private System.Windows.Forms.ComboBox comboBoxTextType;
        private System.Windows.Forms.Label labelFooterType;
        private System.Windows.Forms.ComboBox comboBoxFooterType;
        private System.Windows.Forms.Label labelRowHeight;
        private System.Windows.Forms.TextBox textBoxRowHeight;
        private System.Windows.Forms.CheckBox checkBoxDivide;
        private System.Windows.Forms.NumericUpDown numericUpDownRows;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
