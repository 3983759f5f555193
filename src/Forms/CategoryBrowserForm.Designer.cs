namespace PelreLia.Revit.BID.LorroZo.Forms
{
    partial class CategoryBrowserForm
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
            this.treeViewTypes = new System.Windows.Forms.TreeView();
            this.cbKeepOldDimensions = new System.Windows.Forms.CheckBox();
            this.buttonEditFamily = new System.Windows.Forms.Button();
            this.buttonTypeNameConfiguration = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // treeViewTypes
            // 
            this.treeViewTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewTypes.HideSelection = false;
            this.treeViewTypes.Location = new System.Drawing.Point(12, 12);
            this.treeViewTypes.Name = "treeViewTypes";
            this.treeViewTypes.Size = new System.Drawing.Size(360, 300);
            this.treeViewTypes.TabIndex = 0;
            this.treeViewTypes.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewTypes_AfterSelect);
            this.treeViewTypes.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeViewTypes_ItemDrag);
            // 
            // cbKeepOldDimensions
            // 
            this.cbKeepOldDimensions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbKeepOldDimensions.AutoSize = true;
            this.cbKeepOldDimensions.Location = new System.Drawing.Point(12, 320);
            this.cbKeepOldDimensions.Name = "cbKeepOldDimensions";
            this.cbKeepOldDimensions.Size = new System.Drawing.Size(130, 17);
            this.cbKeepOldDimensions.TabIndex = 1;
            this.cbKeepOldDimensions.Text = "Keep old dimensions";
            // 
            // buttonEditFamily
            // 
            this.buttonEditFamily.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonEditFamily.Location = new System.Drawing.Point(12, 345);
            this.buttonEditFamily.Name = "buttonEditFamily";
            this.buttonEditFamily.Size = new System.Drawing.Size(90, 23);
            this.buttonEditFamily.TabIndex = 2;
            this.buttonEditFamily.Text = "Edit family";
            // 
            // buttonTypeNameConfiguration
            // 
            this.buttonTypeNameConfiguration.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonTypeNameConfiguration.Location = new System.Drawing.Point(108, 345);
            this.buttonTypeNameConfiguration.Name = "buttonTypeNameConfiguration";
            this.buttonTypeNameConfiguration.Size = new System.Drawing.Size(90, 23);
            this.buttonTypeNameConfiguration.TabIndex = 3;
            this.buttonTypeNameConfiguration.Text = "Type names";
            this.buttonTypeNameConfiguration.Click += new System.EventHandler(this.buttonTypeNameConfiguration_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Enabled = false;
            this.buttonOk.Location = new System.Drawing.Point(216, 345);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 4;
            this.buttonOk.Text = "OK";
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(297, 345);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 5;
            this.buttonClose.Text = "Close";
            // 
            // CategoryBrowserForm
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(384, 380);
            this.Controls.Add(this.treeViewTypes);
            this.Controls.Add(this.cbKeepOldDimensions);
            this.Controls.Add(this.buttonEditFamily);
            this.Controls.Add(this.buttonTypeNameConfiguration);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonClose);
            this.Name = "CategoryBrowserForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Category browser";
            this.VisibleChanged += new System.EventHandler(this.CategoryBrowserForm_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TreeView treeViewTypes;
        private System.Windows.Forms.CheckBox cbKeepOldDimensions;
        private System.Windows.Forms.Button buttonEditFamily;
        private System.Windows.Forms.Button buttonTypeNameConfiguration;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonClose;
    }
}
