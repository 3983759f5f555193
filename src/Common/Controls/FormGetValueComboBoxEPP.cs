using System;
using System.Windows.Forms;
using Ac.Mui;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// Asks for a value together with a choice from a list: the caller fills comboBoxValues
    /// (DataSource, DisplayMember, ValueMember) and reads SelectedValue and ReturnValue after OK.
    /// </summary>
    public partial class FormGetValueComboBoxEPP : Form, F1Help
    {
        /// <summary>
        /// Range allowed for a number typed in the value box.
        /// </summary>
        private const double DOUBLE_MIN_VALUE = -1e18;
        private const double DOUBLE_MAX_VALUE = 1e18;

        /// <summary>
        /// Text of the value box, set by OK.
        /// </summary>
        public string ReturnValue;

        private Type _type;

        public FormGetValueComboBoxEPP(string formCaption, Type valueType)
        {
            ReturnValue = "";
            InitializeComponent();
            if (!this.DesignMode)
            {
                Localization.SetControlsText(this);
                this.HelpRequested += new HelpEventHandler(this.OpenHelp);
            }
            _type = valueType;
            Text = formCaption;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // A number type keeps the dialog open until the value box holds a number.
            if (_type == typeof(double) || _type == typeof(int))
            {
                TextBox ctrl = tbValue;
                if (!MyGUI.CheckNumber(ref ctrl, DOUBLE_MIN_VALUE, DOUBLE_MAX_VALUE, Microsoft.VisualBasic.TriState.True, _type == typeof(int) ? 0 : 3))
                {
                    return;
                }
            }
            ReturnValue = tbValue.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void FormGetValueComboBoxEPP_Load(object sender, EventArgs e)
        {
            MyGUI.SetFormLocationByMouse(this);
        }

        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }
    }
}
