namespace PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory
{
    partial class FamilySymbolManagementControl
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
            this.pictureBoxPicture = new System.Windows.Forms.PictureBox();
            this.buttonRuleParameters = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxPicture
            // 
            this.pictureBoxPicture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxPicture.Location = new System.Drawing.Point(8, 8);
            this.pictureBoxPicture.Name = "pictureBoxPicture";
            this.pictureBoxPicture.Size = new System.Drawing.Size(88, 88);
            this.pictureBoxPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxPicture.TabIndex = 0;
            this.pictureBoxPicture.TabStop = false;
            // 
            // buttonRuleParameters
            // 
            this.buttonRuleParameters.Location = new System.Drawing.Point(8, 104);
            this.buttonRuleParameters.Name = "buttonRuleParameters";
            this.buttonRuleParameters.Size = new System.Drawing.Size(88, 23);
            this.buttonRuleParameters.TabIndex = 1;
            this.buttonRuleParameters.Text = "Rule parameters";
            this.buttonRuleParameters.UseVisualStyleBackColor = true;
            this.buttonRuleParameters.Click += new System.EventHandler(this.buttonRuleParameters_Click);
            // 
            // FamilySymbolManagementControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBoxPicture);
            this.Controls.Add(this.buttonRuleParameters);
            this.Name = "FamilySymbolManagementControl";
            this.Size = new System.Drawing.Size(104, 187);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPicture)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.PictureBox pictureBoxPicture;
        private System.Windows.Forms.Button buttonRuleParameters;
    }
}
