using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using Ac.Mui;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.RoomData.Forms.ChartParser
{
    /// <summary>
    /// Shows a noise chart picture chosen by the user beside the values read off it: two points
    /// (distance, sound pressure level) of one family type of the family document, and the type's
    /// airflow.
    /// </summary>
    public partial class ImageValueReader : System.Windows.Forms.Form
    {
        private List<FamilyType> _familyTypes = new List<FamilyType>();

        /// <summary>
        /// The values below are set by OK.
        /// </summary>
        public FamilyType SelectedFamilyType { get; private set; }
        public MyPoint Point0 { get; private set; }
        public MyPoint Point1 { get; private set; }

        /// <summary>
        /// Airflow in litres per second.
        /// </summary>
        public double AirFlow { get; private set; }

        public ImageValueReader(Document doc)
        {
            InitializeComponent();
            if (!this.DesignMode)
            {
                Localization.SetControlsText(this);
            }

            foreach (FamilyType familyType in doc.FamilyManager.Types)
            {
                _familyTypes.Add(familyType);
                this.comboBoxFamilyType.Items.Add(familyType.Name);
            }

            if (this.comboBoxFamilyType.Items.Count > 0)
            {
                this.comboBoxFamilyType.SelectedIndex = 0;
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif|All files|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.textBoxImagePath.Text = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// Shows the picture of the path typed or chosen; a path that is not a picture shows none.
        /// </summary>
        private void textBoxImagePath_TextChanged(object sender, EventArgs e)
        {
            Image old = this.pictureBoxChart.Image;
            this.pictureBoxChart.Image = null;
            if (old != null)
            {
                old.Dispose();
            }

            if (File.Exists(this.textBoxImagePath.Text))
            {
                try
                {
                    using (Image image = Image.FromFile(this.textBoxImagePath.Text))
                    {
                        this.pictureBoxChart.Image = new Bitmap(image);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Keeps the values when all of them are numbers above zero (their logarithms are taken);
        /// otherwise the dialog stays open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            double distance0, level0, distance1, level1, airFlow;
            if (this.comboBoxFamilyType.SelectedIndex < 0
                || !ReadPositive(this.textBoxDistance0, out distance0) || !ReadPositive(this.textBoxLevel0, out level0)
                || !ReadPositive(this.textBoxDistance1, out distance1) || !ReadPositive(this.textBoxLevel1, out level1)
                || !ReadPositive(this.textBoxAirFlow, out airFlow))
            {
                MessageBox.Show(Localization.GetString("messageValueIsNotNumber"), this.Text);
                return;
            }

            SelectedFamilyType = _familyTypes[this.comboBoxFamilyType.SelectedIndex];
            Point0 = new MyPoint(distance0, level0);
            Point1 = new MyPoint(distance1, level1);
            AirFlow = airFlow;

            DialogResult = DialogResult.OK;
            this.Close();
        }

        private static bool ReadPositive(TextBox textBox, out double value)
        {
            return double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value > 0;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
