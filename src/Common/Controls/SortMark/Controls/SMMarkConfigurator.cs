using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.HellperClasses;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls
{
    /// <summary>
    /// Composes the mark written into Parameter from texts and parameter values, in a row of
    /// text boxes and combo boxes (text, value, text, ...). The combo boxes offer the used
    /// parameters (number, sub-number and the parameters the elements are grouped, numbered and
    /// sorted by) and then all the others. A change is written into the mark's parts at once; a
    /// new mark starts as the number.
    /// </summary>
    public partial class SMMarkConfigurator : UserControl
    {
        private SMMark _mark = new SMMark();
        private SMParameter _parameter;
        private SMParameters _allParameters = new SMParameters();
        private SMParameters _usedParameters = new SMParameters();
        private bool _filling;

        public SMMarkConfigurator()
        {
            InitializeComponent();
        }

        public SMMark Mark
        {
            get { return _mark; }
            set
            {
                _mark = value ?? new SMMark();
                FillControls();
            }
        }

        public SMParameter Parameter
        {
            get { return _parameter; }
            set
            {
                _parameter = value;
                FillControls();
            }
        }

        public SMParameters AllParameters
        {
            get { return _allParameters; }
            set
            {
                _allParameters = value ?? new SMParameters();
                FillControls();
            }
        }

        public SMParameters UsedParameters
        {
            get { return _usedParameters; }
            set
            {
                _usedParameters = value ?? new SMParameters();
                FillControls();
            }
        }

        /// <summary>
        /// The text boxes and combo boxes in their order in the mark.
        /// </summary>
        private List<Control> PartControls
        {
            get { return new List<Control> { textBox1, comboBox1, textBox2, comboBox2, textBox3, comboBox3, textBox4 }; }
        }

        private void FillControls()
        {
            if (_parameter == null)
            {
                return;
            }
            _filling = true;
            SMParameters offered = new SMParameters();
            offered.AddRangeIfNotContains(_usedParameters);
            offered.AddRangeIfNotContains(_allParameters);
            MyListBoxItems items = new MyListBoxItems();
            items.Add(null, "");
            foreach (SMParameter param in offered)
            {
                items.Add(param.ToListBoxItem());
            }
            foreach (Control control in PartControls)
            {
                ComboBox comboBox = control as ComboBox;
                if (comboBox != null)
                {
                    ComboBox.ObjectCollection comboBoxItems = comboBox.Items;
                    items.ToComboBoxItems(ref comboBoxItems);
                }
                else
                {
                    control.Text = "";
                }
            }
            SMConfigMark configMark = _mark.GetMark(_parameter);
            configMark.ToControls(PartControls);
            _filling = false;

            int number = offered.IndexOf(new SMPredefinedParameters().ParameterSortMarkNumber);
            if (configMark.Count == 0 && number >= 0)
            {
                comboBox1.SelectedIndex = number + 1;
            }
        }

        /// <summary>
        /// Writes the controls into the mark's parts, one part per control.
        /// </summary>
        private void PartChanged(object sender, EventArgs e)
        {
            if (_filling || _parameter == null)
            {
                return;
            }
            SMConfigMark configMark = _mark.GetMark(_parameter);
            configMark.Clear();
            foreach (Control control in PartControls)
            {
                ComboBox comboBox = control as ComboBox;
                if (comboBox != null)
                {
                    MyListBoxItem item = comboBox.SelectedItem as MyListBoxItem;
                    configMark.Add(new SMConfigMarkPart(item == null ? null : item.Key as SMParameter));
                }
                else
                {
                    configMark.Add(new SMConfigMarkPart(control.Text));
                }
            }
        }
    }
}
