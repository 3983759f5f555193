namespace PelreLia.Revit.BID.LorroZo.Forms
{
    partial class NamingConfigurationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.labelFormatName = new System.Windows.Forms.Label();
            this.textBoxFormatName = new System.Windows.Forms.TextBox();
            this.labelSeparator = new System.Windows.Forms.Label();
            this.textBoxSeparator = new System.Windows.Forms.TextBox();
            this.labelSymbol = new System.Windows.Forms.Label();
            this.textBoxSymbol = new System.Windows.Forms.TextBox();
            this.labelNewNameCaption = new System.Windows.Forms.Label();
            this.labelNewName = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelFormatName
            // 
            this.labelFormatName.AutoSize = true;
            this.labelFormatName.Location = new System.Drawing.Point(12, 15);
            this.labelFormatName.Name = "labelFormatName";
            this.labelFormatName.Size = new System.Drawing.Size(35, 13);
            this.labelFormatName.TabIndex = 0;
            this.labelFormatName.Text = "Name";
            // 
            // textBoxFormatName
            // 
            this.textBoxFormatName.Location = new System.Drawing.Point(100, 12);
            this.textBoxFormatName.Name = "textBoxFormatName";
            this.textBoxFormatName.Size = new System.Drawing.Size(180, 20);
            this.textBoxFormatName.TabIndex = 1;
            this.textBoxFormatName.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // labelSeparator
            // 
            this.labelSeparator.AutoSize = true;
            this.labelSeparator.Location = new System.Drawing.Point(12, 41);
            this.labelSeparator.Name = "labelSeparator";
            this.labelSeparator.Size = new System.Drawing.Size(53, 13);
            this.labelSeparator.TabIndex = 2;
            this.labelSeparator.Text = "Separator";
            // 
            // textBoxSeparator
            // 
            this.textBoxSeparator.Location = new System.Drawing.Point(100, 38);
            this.textBoxSeparator.Name = "textBoxSeparator";
            this.textBoxSeparator.Size = new System.Drawing.Size(40, 20);
            this.textBoxSeparator.TabIndex = 3;
            this.textBoxSeparator.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // labelSymbol
            // 
            this.labelSymbol.AutoSize = true;
            this.labelSymbol.Location = new System.Drawing.Point(12, 67);
            this.labelSymbol.Name = "labelSymbol";
            this.labelSymbol.Size = new System.Drawing.Size(41, 13);
            this.labelSymbol.TabIndex = 4;
            this.labelSymbol.Text = "Symbol";
            // 
            // textBoxSymbol
            // 
            this.textBoxSymbol.Location = new System.Drawing.Point(100, 64);
            this.textBoxSymbol.Name = "textBoxSymbol";
            this.textBoxSymbol.Size = new System.Drawing.Size(80, 20);
            this.textBoxSymbol.TabIndex = 5;
            this.textBoxSymbol.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // labelNewNameCaption
            // 
            this.labelNewNameCaption.AutoSize = true;
            this.labelNewNameCaption.Location = new System.Drawing.Point(12, 95);
            this.labelNewNameCaption.Name = "labelNewNameCaption";
            this.labelNewNameCaption.Size = new System.Drawing.Size(58, 13);
            this.labelNewNameCaption.TabIndex = 6;
            this.labelNewNameCaption.Text = "New name";
            // 
            // labelNewName
            // 
            this.labelNewName.AutoSize = true;
            this.labelNewName.Location = new System.Drawing.Point(100, 95);
            this.labelNewName.Name = "labelNewName";
            this.labelNewName.Size = new System.Drawing.Size(0, 13);
            this.labelNewName.TabIndex = 7;
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(124, 122);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 8;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(205, 122);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "Cancel";
            // 
            // NamingConfigurationForm
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(292, 157);
            this.Controls.Add(this.labelFormatName);
            this.Controls.Add(this.textBoxFormatName);
            this.Controls.Add(this.labelSeparator);
            this.Controls.Add(this.textBoxSeparator);
            this.Controls.Add(this.labelSymbol);
            this.Controls.Add(this.textBoxSymbol);
            this.Controls.Add(this.labelNewNameCaption);
            this.Controls.Add(this.labelNewName);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NamingConfigurationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Type name";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelFormatName;
        private System.Windows.Forms.TextBox textBoxFormatName;
        private System.Windows.Forms.Label labelSeparator;
        private System.Windows.Forms.TextBox textBoxSeparator;
        private System.Windows.Forms.Label labelSymbol;
        private System.Windows.Forms.TextBox textBoxSymbol;
        private System.Windows.Forms.Label labelNewNameCaption;
        private System.Windows.Forms.Label labelNewName;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
    }
}
