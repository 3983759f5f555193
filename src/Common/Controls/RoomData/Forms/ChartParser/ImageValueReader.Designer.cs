namespace PelreLia.Revit.BID.LorroZo.Common.Controls.RoomData.Forms.ChartParser
{
    partial class ImageValueReader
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
            this.pictureBoxChart = new System.Windows.Forms.PictureBox();
            this.labelImagePath = new System.Windows.Forms.Label();
            this.textBoxImagePath = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.labelFamilyType = new System.Windows.Forms.Label();
            this.comboBoxFamilyType = new System.Windows.Forms.ComboBox();
            this.labelPoint0 = new System.Windows.Forms.Label();
            this.labelDistance0 = new System.Windows.Forms.Label();
            this.textBoxDistance0 = new System.Windows.Forms.TextBox();
            this.labelLevel0 = new System.Windows.Forms.Label();
            this.textBoxLevel0 = new System.Windows.Forms.TextBox();
            this.labelPoint1 = new System.Windows.Forms.Label();
            this.labelDistance1 = new System.Windows.Forms.Label();
            this.textBoxDistance1 = new System.Windows.Forms.TextBox();
            this.labelLevel1 = new System.Windows.Forms.Label();
            this.textBoxLevel1 = new System.Windows.Forms.TextBox();
            this.labelAirFlow = new System.Windows.Forms.Label();
            this.textBoxAirFlow = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxChart)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxChart
            // 
            this.pictureBoxChart.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxChart.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxChart.Location = new System.Drawing.Point(12, 12);
            this.pictureBoxChart.Name = "pictureBoxChart";
            this.pictureBoxChart.Size = new System.Drawing.Size(400, 300);
            this.pictureBoxChart.TabIndex = 0;
            this.pictureBoxChart.TabStop = false;
            // 
            // labelImagePath
            // 
            this.labelImagePath.AutoSize = true;
            this.labelImagePath.Location = new System.Drawing.Point(12, 323);
            this.labelImagePath.Name = "labelImagePath";
            this.labelImagePath.Size = new System.Drawing.Size(72, 13);
            this.labelImagePath.TabIndex = 1;
            this.labelImagePath.Text = "Chart picture";
            // 
            // textBoxImagePath
            // 
            this.textBoxImagePath.Location = new System.Drawing.Point(90, 320);
            this.textBoxImagePath.Name = "textBoxImagePath";
            this.textBoxImagePath.Size = new System.Drawing.Size(241, 20);
            this.textBoxImagePath.TabIndex = 2;
            this.textBoxImagePath.TextChanged += new System.EventHandler(this.textBoxImagePath_TextChanged);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(337, 318);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowse.TabIndex = 3;
            this.buttonBrowse.Text = "Browse...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // labelFamilyType
            // 
            this.labelFamilyType.AutoSize = true;
            this.labelFamilyType.Location = new System.Drawing.Point(425, 15);
            this.labelFamilyType.Name = "labelFamilyType";
            this.labelFamilyType.Size = new System.Drawing.Size(63, 13);
            this.labelFamilyType.TabIndex = 4;
            this.labelFamilyType.Text = "Family type";
            // 
            // comboBoxFamilyType
            // 
            this.comboBoxFamilyType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFamilyType.FormattingEnabled = true;
            this.comboBoxFamilyType.Location = new System.Drawing.Point(425, 32);
            this.comboBoxFamilyType.Name = "comboBoxFamilyType";
            this.comboBoxFamilyType.Size = new System.Drawing.Size(200, 21);
            this.comboBoxFamilyType.TabIndex = 5;
            // 
            // labelPoint0
            // 
            this.labelPoint0.AutoSize = true;
            this.labelPoint0.Location = new System.Drawing.Point(425, 68);
            this.labelPoint0.Name = "labelPoint0";
            this.labelPoint0.Size = new System.Drawing.Size(40, 13);
            this.labelPoint0.TabIndex = 6;
            this.labelPoint0.Text = "Point 1";
            // 
            // labelDistance0
            // 
            this.labelDistance0.AutoSize = true;
            this.labelDistance0.Location = new System.Drawing.Point(437, 90);
            this.labelDistance0.Name = "labelDistance0";
            this.labelDistance0.Size = new System.Drawing.Size(72, 13);
            this.labelDistance0.TabIndex = 7;
            this.labelDistance0.Text = "Distance (m)";
            // 
            // textBoxDistance0
            // 
            this.textBoxDistance0.Location = new System.Drawing.Point(545, 87);
            this.textBoxDistance0.Name = "textBoxDistance0";
            this.textBoxDistance0.Size = new System.Drawing.Size(80, 20);
            this.textBoxDistance0.TabIndex = 8;
            // 
            // labelLevel0
            // 
            this.labelLevel0.AutoSize = true;
            this.labelLevel0.Location = new System.Drawing.Point(437, 116);
            this.labelLevel0.Name = "labelLevel0";
            this.labelLevel0.Size = new System.Drawing.Size(100, 13);
            this.labelLevel0.TabIndex = 9;
            this.labelLevel0.Text = "Sound level (dB)";
            // 
            // textBoxLevel0
            // 
            this.textBoxLevel0.Location = new System.Drawing.Point(545, 113);
            this.textBoxLevel0.Name = "textBoxLevel0";
            this.textBoxLevel0.Size = new System.Drawing.Size(80, 20);
            this.textBoxLevel0.TabIndex = 10;
            // 
            // labelPoint1
            // 
            this.labelPoint1.AutoSize = true;
            this.labelPoint1.Location = new System.Drawing.Point(425, 146);
            this.labelPoint1.Name = "labelPoint1";
            this.labelPoint1.Size = new System.Drawing.Size(40, 13);
            this.labelPoint1.TabIndex = 11;
            this.labelPoint1.Text = "Point 2";
            // 
            // labelDistance1
            // 
            this.labelDistance1.AutoSize = true;
            this.labelDistance1.Location = new System.Drawing.Point(437, 168);
            this.labelDistance1.Name = "labelDistance1";
            this.labelDistance1.Size = new System.Drawing.Size(72, 13);
            this.labelDistance1.TabIndex = 12;
            this.labelDistance1.Text = "Distance (m)";
            // 
            // textBoxDistance1
            // 
            this.textBoxDistance1.Location = new System.Drawing.Point(545, 165);
            this.textBoxDistance1.Name = "textBoxDistance1";
            this.textBoxDistance1.Size = new System.Drawing.Size(80, 20);
            this.textBoxDistance1.TabIndex = 13;
            // 
            // labelLevel1
            // 
            this.labelLevel1.AutoSize = true;
            this.labelLevel1.Location = new System.Drawing.Point(437, 194);
            this.labelLevel1.Name = "labelLevel1";
            this.labelLevel1.Size = new System.Drawing.Size(100, 13);
            this.labelLevel1.TabIndex = 14;
            this.labelLevel1.Text = "Sound level (dB)";
            // 
            // textBoxLevel1
            // 
            this.textBoxLevel1.Location = new System.Drawing.Point(545, 191);
            this.textBoxLevel1.Name = "textBoxLevel1";
            this.textBoxLevel1.Size = new System.Drawing.Size(80, 20);
            this.textBoxLevel1.TabIndex = 15;
            // 
            // labelAirFlow
            // 
            this.labelAirFlow.AutoSize = true;
            this.labelAirFlow.Location = new System.Drawing.Point(425, 228);
            this.labelAirFlow.Name = "labelAirFlow";
            this.labelAirFlow.Size = new System.Drawing.Size(90, 13);
            this.labelAirFlow.TabIndex = 16;
            this.labelAirFlow.Text = "Airflow (L/s)";
            // 
            // textBoxAirFlow
            // 
            this.textBoxAirFlow.Location = new System.Drawing.Point(545, 225);
            this.textBoxAirFlow.Name = "textBoxAirFlow";
            this.textBoxAirFlow.Size = new System.Drawing.Size(80, 20);
            this.textBoxAirFlow.TabIndex = 17;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(476, 318);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(72, 23);
            this.buttonOK.TabIndex = 18;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(553, 318);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(72, 23);
            this.buttonCancel.TabIndex = 19;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // ImageValueReader
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(637, 353);
            this.Controls.Add(this.pictureBoxChart);
            this.Controls.Add(this.labelImagePath);
            this.Controls.Add(this.textBoxImagePath);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.labelFamilyType);
            this.Controls.Add(this.comboBoxFamilyType);
            this.Controls.Add(this.labelPoint0);
            this.Controls.Add(this.labelDistance0);
            this.Controls.Add(this.textBoxDistance0);
            this.Controls.Add(this.labelLevel0);
            this.Controls.Add(this.textBoxLevel0);
            this.Controls.Add(this.labelPoint1);
            this.Controls.Add(this.labelDistance1);
            this.Controls.Add(this.textBoxDistance1);
            this.Controls.Add(this.labelLevel1);
            this.Controls.Add(this.textBoxLevel1);
            this.Controls.Add(this.labelAirFlow);
            this.Controls.Add(this.textBoxAirFlow);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImageValueReader";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Chart to family type";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxChart)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.PictureBox pictureBoxChart;
        internal System.Windows.Forms.Label labelImagePath;
        internal System.Windows.Forms.TextBox textBoxImagePath;
        internal System.Windows.Forms.Button buttonBrowse;
        internal System.Windows.Forms.Label labelFamilyType;
        internal System.Windows.Forms.ComboBox comboBoxFamilyType;
        internal System.Windows.Forms.Label labelPoint0;
        internal System.Windows.Forms.Label labelDistance0;
        internal System.Windows.Forms.TextBox textBoxDistance0;
        internal System.Windows.Forms.Label labelLevel0;
        internal System.Windows.Forms.TextBox textBoxLevel0;
        internal System.Windows.Forms.Label labelPoint1;
        internal System.Windows.Forms.Label labelDistance1;
        internal System.Windows.Forms.TextBox textBoxDistance1;
        internal System.Windows.Forms.Label labelLevel1;
        internal System.Windows.Forms.TextBox textBoxLevel1;
        internal System.Windows.Forms.Label labelAirFlow;
        internal System.Windows.Forms.TextBox textBoxAirFlow;
        internal System.Windows.Forms.Button buttonOK;
        internal System.Windows.Forms.Button buttonCancel;
    }
}
