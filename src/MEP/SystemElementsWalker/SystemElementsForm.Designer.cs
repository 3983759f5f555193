namespace PelreLia.Revit.BID.LorroZo.MEP.SystemElementsWalker
{
    partial class SystemElementsForm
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
            this.labelDirection = new System.Windows.Forms.Label();
            this.labelDirectionValue = new System.Windows.Forms.Label();
            this.treeViewSystem = new System.Windows.Forms.TreeView();
            this.labelCount = new System.Windows.Forms.Label();
            this.labelCountValue = new System.Windows.Forms.Label();
            this.buttonSelect = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelDirection
            // 
            this.labelDirection.AutoSize = true;
            this.labelDirection.Location = new System.Drawing.Point(12, 12);
            this.labelDirection.Name = "labelDirection";
            this.labelDirection.Size = new System.Drawing.Size(75, 13);
            this.labelDirection.TabIndex = 0;
            this.labelDirection.Text = "Flow direction:";
            // 
            // labelDirectionValue
            // 
            this.labelDirectionValue.AutoSize = true;
            this.labelDirectionValue.Location = new System.Drawing.Point(110, 12);
            this.labelDirectionValue.Name = "labelDirectionValue";
            this.labelDirectionValue.Size = new System.Drawing.Size(0, 13);
            this.labelDirectionValue.TabIndex = 1;
            // 
            // treeViewSystem
            // 
            this.treeViewSystem.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewSystem.Location = new System.Drawing.Point(12, 34);
            this.treeViewSystem.Name = "treeViewSystem";
            this.treeViewSystem.Size = new System.Drawing.Size(420, 300);
            this.treeViewSystem.TabIndex = 2;
            // 
            // labelCount
            // 
            this.labelCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelCount.AutoSize = true;
            this.labelCount.Location = new System.Drawing.Point(12, 347);
            this.labelCount.Name = "labelCount";
            this.labelCount.Size = new System.Drawing.Size(53, 13);
            this.labelCount.TabIndex = 3;
            this.labelCount.Text = "Elements:";
            // 
            // labelCountValue
            // 
            this.labelCountValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelCountValue.AutoSize = true;
            this.labelCountValue.Location = new System.Drawing.Point(80, 347);
            this.labelCountValue.Name = "labelCountValue";
            this.labelCountValue.Size = new System.Drawing.Size(0, 13);
            this.labelCountValue.TabIndex = 4;
            // 
            // buttonSelect
            // 
            this.buttonSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelect.Location = new System.Drawing.Point(246, 342);
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.Size = new System.Drawing.Size(105, 23);
            this.buttonSelect.TabIndex = 5;
            this.buttonSelect.Text = "Select in model";
            this.buttonSelect.UseVisualStyleBackColor = true;
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(357, 342);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 6;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // SystemElementsForm
            // 
            this.AcceptButton = this.buttonSelect;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(444, 377);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonSelect);
            this.Controls.Add(this.labelCountValue);
            this.Controls.Add(this.labelCount);
            this.Controls.Add(this.treeViewSystem);
            this.Controls.Add(this.labelDirectionValue);
            this.Controls.Add(this.labelDirection);
            this.MinimizeBox = false;
            this.Name = "SystemElementsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "System elements";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelDirection;
        private System.Windows.Forms.Label labelDirectionValue;
        private System.Windows.Forms.TreeView treeViewSystem;
        private System.Windows.Forms.Label labelCount;
        private System.Windows.Forms.Label labelCountValue;
        private System.Windows.Forms.Button buttonSelect;
        private System.Windows.Forms.Button buttonClose;
    }
}
