using System;
using System.Windows.Forms;
using Ac.Mui;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortGrids
{
    /// <summary>
    /// Edits the grid renumbering settings: the configuration to apply (all, horizontal, vertical,
    /// diagonal or arc grids), its start mark and options, and the automatic sorting. OK writes
    /// the edits into the settings object it was given.
    /// </summary>
    public partial class FormSortGrids : Form
    {
        /// <summary>
        /// The settings file under the add-in's application data.
        /// </summary>
        public static string XmlFileName = "SortGrids.xml";

        private static readonly string[] ConfigurationCodes = { "A", "H", "V", "D", "C" };

        private SortGridsXmlObject _xmlSettings;

        /// <summary>
        /// The configuration shown in the fields, which the next switch or OK stores.
        /// </summary>
        private string _shownCode;

        public FormSortGrids(SortGridsXmlObject xmlSettings)
        {
            InitializeComponent();
            if (!this.DesignMode)
            {
                Localization.SetControlsText(this);
            }

            _xmlSettings = xmlSettings;

            // A configuration missing from the file starts as the defaults of AutoSortGrids:
            // horizontal grids lettered from A, the others numbered from 1.
            foreach (string code in ConfigurationCodes)
            {
                if (!_xmlSettings.settings.ContainsKey(code))
                {
                    _xmlSettings.Add(code, new SortGridsSettings(code, code == "H" ? "A" : "1", false, false, true));
                }
            }

            this.checkBoxAutomatic.Checked = _xmlSettings.automaticallySortGrids;
            int index = Array.IndexOf(ConfigurationCodes, _xmlSettings.previouslySelectedSettings);
            this.comboBoxConfiguration.SelectedIndex = index < 0 ? 0 : index;
        }

        private void comboBoxConfiguration_SelectedIndexChanged(object sender, EventArgs e)
        {
            StoreShownSettings();

            _shownCode = ConfigurationCodes[this.comboBoxConfiguration.SelectedIndex];
            SortGridsSettings settings = _xmlSettings.settings[_shownCode];
            this.textBoxStartMark.Text = settings.startMarkValue;
            this.checkBoxDiagonal.Checked = settings.showDiagonal;
            this.checkBoxArc.Checked = settings.showArc;
            this.checkBoxChangeLastSymbol.Checked = settings.changeLastSymbol;
        }

        private void StoreShownSettings()
        {
            if (_shownCode == null)
            {
                return;
            }

            SortGridsSettings settings = _xmlSettings.settings[_shownCode];
            settings.startMarkValue = this.textBoxStartMark.Text;
            settings.showDiagonal = this.checkBoxDiagonal.Checked;
            settings.showArc = this.checkBoxArc.Checked;
            settings.changeLastSymbol = this.checkBoxChangeLastSymbol.Checked;
        }

        /// <summary>
        /// Keeps the edits and the chosen configuration; an empty start mark keeps the dialog open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.textBoxStartMark.Text))
            {
                return;
            }

            StoreShownSettings();
            _xmlSettings.previouslySelectedSettings = _shownCode;
            _xmlSettings.automaticallySortGrids = this.checkBoxAutomatic.Checked;

            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
