namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    partial class FormGetValueComboBoxEPP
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
            this.labelValueSelectComboBox = new System.Windows.Forms.Label();
            this.comboBoxValues = new System.Windows.Forms.ComboBox();
            this.labelValue = new System.Windows.Forms.Label();
            this.tbValue = new System.Windows.Forms.TextBox();
            this.tlpCommands = new System.Windows.Forms.TableLayoutPanel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tlpCommands.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelValueSelectComboBox
            // 
            this.labelValueSelectComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelValueSelectComboBox.Location = new System.Drawing.Point(12, 9);
            this.labelValueSelectComboBox.Name = "labelValueSelectComboBox";
            this.labelValueSelectComboBox.Size = new System.Drawing.Size(260, 20);
            this.labelValueSelectComboBox.TabIndex = 0;
            this.labelValueSelectComboBox.Text = "Label1";
            this.labelValueSelectComboBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxValues
            // 
            this.comboBoxValues.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxValues.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxValues.FormattingEnabled = true;
            this.comboBoxValues.Location = new System.Drawing.Point(14, 32);
            this.comboBoxValues.Name = "comboBoxValues";
            this.comboBoxValues.Size = new System.Drawing.Size(258, 21);
            this.comboBoxValues.TabIndex = 1;
            // 
            // labelValue
            // 
            this.labelValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelValue.Location = new System.Drawing.Point(12, 59);
            this.labelValue.Name = "labelValue";
            this.labelValue.Size = new System.Drawing.Size(260, 20);
            this.labelValue.TabIndex = 2;
            this.labelValue.Text = "Label2";
            this.labelValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbValue
            // 
            this.tbValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbValue.Location = new System.Drawing.Point(14, 82);
            this.tbValue.Name = "tbValue";
            this.tbValue.Size = new System.Drawing.Size(258, 20);
            this.tbValue.TabIndex = 3;
            // 
            // tlpCommands
            // 
            this.tlpCommands.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpCommands.AutoSize = true;
            this.tlpCommands.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpCommands.ColumnCount = 2;
            this.tlpCommands.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpCommands.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpCommands.Controls.Add(this.buttonOK, 0, 0);
            this.tlpCommands.Controls.Add(this.buttonCancel, 1, 0);
            this.tlpCommands.Location = new System.Drawing.Point(120, 112);
            this.tlpCommands.Name = "tlpCommands";
            this.tlpCommands.RowCount = 1;
            this.tlpCommands.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpCommands.Size = new System.Drawing.Size(152, 29);
            this.tlpCommands.TabIndex = 4;
            // 
            // buttonOK
            // 
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(3, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(70, 23);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(70, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new System.Drawing.Point(79, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(70, 23);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(70, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // FormGetValueComboBoxEPP
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(284, 153);
            this.Controls.Add(this.tlpCommands);
            this.Controls.Add(this.tbValue);
            this.Controls.Add(this.labelValue);
            this.Controls.Add(this.comboBoxValues);
            this.Controls.Add(this.labelValueSelectComboBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGetValueComboBoxEPP";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "FormGetValueComboBoxEPP";
            this.Load += new System.EventHandler(this.FormGetValueComboBoxEPP_Load);
            this.tlpCommands.ResumeLayout(false);
            this.tlpCommands.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.Label labelValueSelectComboBox;
        internal System.Windows.Forms.ComboBox comboBoxValues;
        internal System.Windows.Forms.Label labelValue;
        internal System.Windows.Forms.TextBox tbValue;
        internal System.Windows.Forms.TableLayoutPanel tlpCommands;
        internal System.Windows.Forms.Button buttonOK;
        internal System.Windows.Forms.Button buttonCancel;
    }
}
