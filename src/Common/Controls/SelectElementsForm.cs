using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// Lets the user choose the columns of the element browser and their order: the parameters
    /// of all elements (or only those every element has) on the left, the chosen ones on the
    /// right, starting from the saved choice.
    /// </summary>
    public partial class SelectElementsForm : System.Windows.Forms.Form
    {
        private Dictionary<string, ParameterInfo> _allParameters;
        private Dictionary<string, ParameterInfo> _commonParameters;
        private List<ParameterInfo> _selected;

        /// <summary>
        /// The chosen columns in their order (set by OK).
        /// </summary>
        public List<ParameterInfo> SelectedParameters { get; private set; }

        public SelectElementsForm(Dictionary<string, ParameterInfo> allParameters, Dictionary<string, ParameterInfo> commonParameters, List<ParameterInfo> savedParameters)
        {
            InitializeComponent();
            if (!this.DesignMode)
            {
                Localization.SetControlsText(this);
            }
            _allParameters = allParameters;
            _commonParameters = commonParameters;
            _selected = savedParameters == null ? new List<ParameterInfo>() : new List<ParameterInfo>(savedParameters);
            FillLists();
        }

        /// <summary>
        /// The parameters not chosen yet, in name order, and the chosen ones.
        /// </summary>
        private void FillLists()
        {
            Dictionary<string, ParameterInfo> available = this.checkBoxCommonOnly.Checked ? _commonParameters : _allParameters;
            this.listBoxAvailable.Items.Clear();
            foreach (string name in available.Keys.OrderBy(n => n))
            {
                if (!_selected.Any(p => p.Name == name))
                {
                    this.listBoxAvailable.Items.Add(name);
                }
            }
            this.listBoxSelected.Items.Clear();
            foreach (ParameterInfo parameter in _selected)
            {
                this.listBoxSelected.Items.Add(parameter.Name);
            }
        }

        private void checkBoxCommonOnly_CheckedChanged(object sender, EventArgs e)
        {
            FillLists();
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            foreach (string name in this.listBoxAvailable.SelectedItems)
            {
                _selected.Add(_allParameters[name]);
            }
            FillLists();
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            foreach (int index in this.listBoxSelected.SelectedIndices.Cast<int>().OrderByDescending(i => i))
            {
                _selected.RemoveAt(index);
            }
            FillLists();
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            Move(-1);
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            Move(1);
        }

        /// <summary>
        /// Moves the selected chosen column one place up (-1) or down (1).
        /// </summary>
        private void Move(int step)
        {
            int index = this.listBoxSelected.SelectedIndex;
            int target = index + step;
            if (index < 0 || target < 0 || target >= _selected.Count)
            {
                return;
            }
            ParameterInfo parameter = _selected[index];
            _selected.RemoveAt(index);
            _selected.Insert(target, parameter);
            FillLists();
            this.listBoxSelected.SelectedIndex = target;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            SelectedParameters = _selected;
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
