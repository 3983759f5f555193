namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls
{
    partial class SMParameterCollector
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
            this.myListBoxCollector = new PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.HellperClasses.MyListBoxCollector();
            this.tlpTolerance = new System.Windows.Forms.TableLayoutPanel();
            this.labelTolerance = new System.Windows.Forms.Label();
            this.tbTolerance = new System.Windows.Forms.TextBox();
            this.tlpTolerance.SuspendLayout();
            this.SuspendLayout();
            // 
            // myListBoxCollector
            // 
            this.myListBoxCollector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.myListBoxCollector.Location = new System.Drawing.Point(0, 0);
            this.myListBoxCollector.Name = "myListBoxCollector";
            this.myListBoxCollector.Size = new System.Drawing.Size(420, 154);
            this.myListBoxCollector.TabIndex = 0;
            this.myListBoxCollector.ItemsChanged += new System.EventHandler(this.myListBoxCollector_ItemsChanged);
            // 
            // tlpTolerance
            // 
            this.tlpTolerance.AutoSize = true;
            this.tlpTolerance.ColumnCount = 2;
            this.tlpTolerance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpTolerance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpTolerance.Controls.Add(this.labelTolerance, 0, 0);
            this.tlpTolerance.Controls.Add(this.tbTolerance, 1, 0);
            this.tlpTolerance.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tlpTolerance.Location = new System.Drawing.Point(0, 154);
            this.tlpTolerance.Name = "tlpTolerance";
            this.tlpTolerance.RowCount = 1;
            this.tlpTolerance.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTolerance.Size = new System.Drawing.Size(420, 26);
            this.tlpTolerance.TabIndex = 1;
            this.tlpTolerance.Visible = false;
            // 
            // labelTolerance
            // 
            this.labelTolerance.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelTolerance.AutoSize = true;
            this.labelTolerance.Location = new System.Drawing.Point(3, 6);
            this.labelTolerance.Name = "labelTolerance";
            this.labelTolerance.Size = new System.Drawing.Size(58, 13);
            this.labelTolerance.TabIndex = 0;
            this.labelTolerance.Text = "Tolerance:";
            // 
            // tbTolerance
            // 
            this.tbTolerance.Location = new System.Drawing.Point(67, 3);
            this.tbTolerance.Name = "tbTolerance";
            this.tbTolerance.Size = new System.Drawing.Size(80, 20);
            this.tbTolerance.TabIndex = 1;
            // 
            // SMParameterCollector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.myListBoxCollector);
            this.Controls.Add(this.tlpTolerance);
            this.Name = "SMParameterCollector";
            this.Size = new System.Drawing.Size(420, 180);
            this.tlpTolerance.ResumeLayout(false);
            this.tlpTolerance.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.HellperClasses.MyListBoxCollector myListBoxCollector;
        internal System.Windows.Forms.TableLayoutPanel tlpTolerance;
        internal System.Windows.Forms.Label labelTolerance;
        internal System.Windows.Forms.TextBox tbTolerance;
    }
}
