namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    partial class CreateBuePrintForm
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
            this.labelTitleBlock = new System.Windows.Forms.Label();
            this.comboBoxTitleBlock = new System.Windows.Forms.ComboBox();
            this.labelScale = new System.Windows.Forms.Label();
            this.numericUpDownScale = new System.Windows.Forms.NumericUpDown();
            this.labelSheetName = new System.Windows.Forms.Label();
            this.textBoxSheetName = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScale)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTitleBlock
            // 
            this.labelTitleBlock.AutoSize = true;
            this.labelTitleBlock.Location = new System.Drawing.Point(12, 15);
            this.labelTitleBlock.Name = "labelTitleBlock";
            this.labelTitleBlock.Size = new System.Drawing.Size(57, 13);
            this.labelTitleBlock.TabIndex = 0;
            this.labelTitleBlock.Text = "Title block";
            // 
            // comboBoxTitleBlock
            // 
            this.comboBoxTitleBlock.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTitleBlock.Location = new System.Drawing.Point(100, 12);
            this.comboBoxTitleBlock.Name = "comboBoxTitleBlock";
            this.comboBoxTitleBlock.Size = new System.Drawing.Size(180, 21);
            this.comboBoxTitleBlock.TabIndex = 1;
            // 
            // labelScale
            // 
            this.labelScale.AutoSize = true;
            this.labelScale.Location = new System.Drawing.Point(12, 43);
            this.labelScale.Name = "labelScale";
            this.labelScale.Size = new System.Drawing.Size(34, 13);
            this.labelScale.TabIndex = 2;
            this.labelScale.Text = "Scale";
            // 
            // numericUpDownScale
            // 
            this.numericUpDownScale.Location = new System.Drawing.Point(100, 40);
            this.numericUpDownScale.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
            this.numericUpDownScale.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownScale.Name = "numericUpDownScale";
            this.numericUpDownScale.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownScale.TabIndex = 3;
            this.numericUpDownScale.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // labelSheetName
            // 
            this.labelSheetName.AutoSize = true;
            this.labelSheetName.Location = new System.Drawing.Point(12, 69);
            this.labelSheetName.Name = "labelSheetName";
            this.labelSheetName.Size = new System.Drawing.Size(64, 13);
            this.labelSheetName.TabIndex = 4;
            this.labelSheetName.Text = "Sheet name";
            // 
            // textBoxSheetName
            // 
            this.textBoxSheetName.Location = new System.Drawing.Point(100, 66);
            this.textBoxSheetName.Name = "textBoxSheetName";
            this.textBoxSheetName.Size = new System.Drawing.Size(180, 20);
            this.textBoxSheetName.TabIndex = 5;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(124, 100);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 6;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(205, 100);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // CreateBuePrintForm
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(292, 135);
            this.Controls.Add(this.labelTitleBlock);
            this.Controls.Add(this.comboBoxTitleBlock);
            this.Controls.Add(this.labelScale);
            this.Controls.Add(this.numericUpDownScale);
            this.Controls.Add(this.labelSheetName);
            this.Controls.Add(this.textBoxSheetName);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateBuePrintForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Blueprint sheets";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScale)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelTitleBlock;
        private System.Windows.Forms.ComboBox comboBoxTitleBlock;
        private System.Windows.Forms.Label labelScale;
        private System.Windows.Forms.NumericUpDown numericUpDownScale;
        private System.Windows.Forms.Label labelSheetName;
        private System.Windows.Forms.TextBox textBoxSheetName;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
