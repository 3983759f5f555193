namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortGrids
{
    partial class FormSortGrids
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

        private void InitializeComponent()
        {
            this.labelConfiguration = new System.Windows.Forms.Label();
            this.comboBoxConfiguration = new System.Windows.Forms.ComboBox();
            this.labelStartMark = new System.Windows.Forms.Label();
            this.textBoxStartMark = new System.Windows.Forms.TextBox();
            this.checkBoxDiagonal = new System.Windows.Forms.CheckBox();
            this.checkBoxArc = new System.Windows.Forms.CheckBox();
            this.checkBoxChangeLastSymbol = new System.Windows.Forms.CheckBox();
            this.checkBoxAutomatic = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelConfiguration
            // 
            this.labelConfiguration.AutoSize = true;
            this.labelConfiguration.Location = new System.Drawing.Point(12, 15);
            this.labelConfiguration.Name = "labelConfiguration";
            this.labelConfiguration.Size = new System.Drawing.Size(72, 13);
            this.labelConfiguration.TabIndex = 0;
            this.labelConfiguration.Text = "Configuration";
            // 
            // comboBoxConfiguration
            // 
            this.comboBoxConfiguration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxConfiguration.FormattingEnabled = true;
            this.comboBoxConfiguration.Items.AddRange(new object[] {
            "All grids",
            "Horizontal grids",
            "Vertical grids",
            "Diagonal grids",
            "Arc grids"});
            this.comboBoxConfiguration.Location = new System.Drawing.Point(110, 12);
            this.comboBoxConfiguration.Name = "comboBoxConfiguration";
            this.comboBoxConfiguration.Size = new System.Drawing.Size(162, 21);
            this.comboBoxConfiguration.TabIndex = 1;
            this.comboBoxConfiguration.SelectedIndexChanged += new System.EventHandler(this.comboBoxConfiguration_SelectedIndexChanged);
            // 
            // labelStartMark
            // 
            this.labelStartMark.AutoSize = true;
            this.labelStartMark.Location = new System.Drawing.Point(12, 42);
            this.labelStartMark.Name = "labelStartMark";
            this.labelStartMark.Size = new System.Drawing.Size(56, 13);
            this.labelStartMark.TabIndex = 2;
            this.labelStartMark.Text = "Start mark";
            // 
            // textBoxStartMark
            // 
            this.textBoxStartMark.Location = new System.Drawing.Point(110, 39);
            this.textBoxStartMark.Name = "textBoxStartMark";
            this.textBoxStartMark.Size = new System.Drawing.Size(162, 20);
            this.textBoxStartMark.TabIndex = 3;
            // 
            // checkBoxDiagonal
            // 
            this.checkBoxDiagonal.AutoSize = true;
            this.checkBoxDiagonal.Location = new System.Drawing.Point(15, 68);
            this.checkBoxDiagonal.Name = "checkBoxDiagonal";
            this.checkBoxDiagonal.Size = new System.Drawing.Size(130, 17);
            this.checkBoxDiagonal.TabIndex = 4;
            this.checkBoxDiagonal.Text = "Include diagonal grids";
            this.checkBoxDiagonal.UseVisualStyleBackColor = true;
            // 
            // checkBoxArc
            // 
            this.checkBoxArc.AutoSize = true;
            this.checkBoxArc.Location = new System.Drawing.Point(15, 91);
            this.checkBoxArc.Name = "checkBoxArc";
            this.checkBoxArc.Size = new System.Drawing.Size(106, 17);
            this.checkBoxArc.TabIndex = 5;
            this.checkBoxArc.Text = "Include arc grids";
            this.checkBoxArc.UseVisualStyleBackColor = true;
            // 
            // checkBoxChangeLastSymbol
            // 
            this.checkBoxChangeLastSymbol.AutoSize = true;
            this.checkBoxChangeLastSymbol.Location = new System.Drawing.Point(15, 114);
            this.checkBoxChangeLastSymbol.Name = "checkBoxChangeLastSymbol";
            this.checkBoxChangeLastSymbol.Size = new System.Drawing.Size(155, 17);
            this.checkBoxChangeLastSymbol.TabIndex = 6;
            this.checkBoxChangeLastSymbol.Text = "Change only the last symbol";
            this.checkBoxChangeLastSymbol.UseVisualStyleBackColor = true;
            // 
            // checkBoxAutomatic
            // 
            this.checkBoxAutomatic.AutoSize = true;
            this.checkBoxAutomatic.Location = new System.Drawing.Point(15, 146);
            this.checkBoxAutomatic.Name = "checkBoxAutomatic";
            this.checkBoxAutomatic.Size = new System.Drawing.Size(226, 17);
            this.checkBoxAutomatic.TabIndex = 7;
            this.checkBoxAutomatic.Text = "Sort grids automatically when they change";
            this.checkBoxAutomatic.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(131, 178);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(68, 23);
            this.buttonOK.TabIndex = 8;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(204, 178);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(68, 23);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // FormSortGrids
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(284, 213);
            this.Controls.Add(this.labelConfiguration);
            this.Controls.Add(this.comboBoxConfiguration);
            this.Controls.Add(this.labelStartMark);
            this.Controls.Add(this.textBoxStartMark);
            this.Controls.Add(this.checkBoxDiagonal);
            this.Controls.Add(this.checkBoxArc);
            this.Controls.Add(this.checkBoxChangeLastSymbol);
            this.Controls.Add(this.checkBoxAutomatic);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSortGrids";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Sort Grids";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.Label labelConfiguration;
        internal System.Windows.Forms.ComboBox comboBoxConfiguration;
        internal System.Windows.Forms.Label labelStartMark;
        internal System.Windows.Forms.TextBox textBoxStartMark;
        internal System.Windows.Forms.CheckBox checkBoxDiagonal;
        internal System.Windows.Forms.CheckBox checkBoxArc;
        internal System.Windows.Forms.CheckBox checkBoxChangeLastSymbol;
        internal System.Windows.Forms.CheckBox checkBoxAutomatic;
        internal System.Windows.Forms.Button buttonOK;
        internal System.Windows.Forms.Button buttonCancel;
    }
}
