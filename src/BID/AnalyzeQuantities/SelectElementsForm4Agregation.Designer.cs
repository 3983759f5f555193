namespace PelreLia.Revit.BID.LorroZo.BID.AnalyzeQuantities
{
    partial class SelectElementsForm4Agregation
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
            this.checkBoxCommonOnly = new System.Windows.Forms.CheckBox();
            this.listBoxAvailable = new System.Windows.Forms.ListBox();
            this.dgSelected = new System.Windows.Forms.DataGridView();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgSelected)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxCommonOnly
            // 
            this.checkBoxCommonOnly.AutoSize = true;
            this.checkBoxCommonOnly.Location = new System.Drawing.Point(12, 12);
            this.checkBoxCommonOnly.Name = "checkBoxCommonOnly";
            this.checkBoxCommonOnly.Size = new System.Drawing.Size(160, 17);
            this.checkBoxCommonOnly.TabIndex = 0;
            this.checkBoxCommonOnly.Text = "Common parameters only";
            this.checkBoxCommonOnly.UseVisualStyleBackColor = true;
            this.checkBoxCommonOnly.CheckedChanged += new System.EventHandler(this.checkBoxCommonOnly_CheckedChanged);
            // 
            // listBoxAvailable
            // 
            this.listBoxAvailable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxAvailable.FormattingEnabled = true;
            this.listBoxAvailable.IntegralHeight = false;
            this.listBoxAvailable.Location = new System.Drawing.Point(12, 35);
            this.listBoxAvailable.Name = "listBoxAvailable";
            this.listBoxAvailable.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxAvailable.Size = new System.Drawing.Size(200, 280);
            this.listBoxAvailable.TabIndex = 1;
            // 
            // dgSelected
            // 
            this.dgSelected.AllowUserToAddRows = false;
            this.dgSelected.AllowUserToDeleteRows = false;
            this.dgSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgSelected.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgSelected.Location = new System.Drawing.Point(260, 35);
            this.dgSelected.Name = "dgSelected";
            this.dgSelected.RowHeadersVisible = false;
            this.dgSelected.Size = new System.Drawing.Size(260, 280);
            this.dgSelected.TabIndex = 4;
            this.dgSelected.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgSelected_DataBindingComplete);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(218, 120);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(36, 23);
            this.buttonAdd.TabIndex = 2;
            this.buttonAdd.Text = ">";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Location = new System.Drawing.Point(218, 149);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(36, 23);
            this.buttonRemove.TabIndex = 3;
            this.buttonRemove.Text = "<";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(364, 326);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(445, 326);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // SelectElementsForm4Agregation
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(532, 361);
            this.Controls.Add(this.checkBoxCommonOnly);
            this.Controls.Add(this.listBoxAvailable);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.dgSelected);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.MinimizeBox = false;
            this.Name = "SelectElementsForm4Agregation";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Parameters";
            ((System.ComponentModel.ISupportInitialize)(this.dgSelected)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.CheckBox checkBoxCommonOnly;
        internal System.Windows.Forms.ListBox listBoxAvailable;
        public System.Windows.Forms.DataGridView dgSelected;
        internal System.Windows.Forms.Button buttonAdd;
        internal System.Windows.Forms.Button buttonRemove;
        internal System.Windows.Forms.Button buttonOK;
        internal System.Windows.Forms.Button buttonCancel;
    }
}
