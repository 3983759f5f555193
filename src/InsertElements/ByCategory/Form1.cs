/*
 * Designer form that holds only a FamilySymbolManagementControl at (12, 12), sized 104 by 187, the
 * same size InitControls uses.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory
{
    public partial class Form1 : Form
    {
        
        public Form1()
        {
            InitializeComponent();
        }
        private System.ComponentModel.IContainer components;
        private FamilySymbolManagementControl familySymbolManagementControl1;

        /// <summary>
        /// Disposes the component container only when disposing is true and the container exists;
        /// the base call runs in every case.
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.familySymbolManagementControl1 = new PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory.FamilySymbolManagementControl();
            this.SuspendLayout();
            // 
            // familySymbolManagementControl1
            // 
            this.familySymbolManagementControl1.Location = new System.Drawing.Point(12, 12);
            this.familySymbolManagementControl1.Name = "familySymbolManagementControl1";
            this.familySymbolManagementControl1.Size = new System.Drawing.Size(104,187);
            this.familySymbolManagementControl1.TabIndex = 0;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Controls.Add(this.familySymbolManagementControl1);
            this.Name = "Form1";
            this.Text = "Form1";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
