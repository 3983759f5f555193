/*
 * Builds a table of the chosen parameters (Name, ParameterInfo, Total) from the saved list and
 * binds it to the grid. The available list is always refilled as the names of the common or the
 * full parameter set that have no row in that table. Adding puts new rows in with Total unset;
 * removing deletes the rows of the selected cells. Each change then refills the available list. OK
 * commits the grid's pending edit before closing, so the caller reads the table as last shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Serializations;

namespace PelreLia.Revit.BID.LorroZo.BID.AnalyzeQuantities
{
    /// <summary>
    /// Lets the user choose the columns of the quantities browser, starting from the saved
    /// choice, and mark the ones whose values are totalled in a group (Total).
    /// </summary>
    public partial class SelectElementsForm4Agregation : System.Windows.Forms.Form
    {
        private Dictionary<string, ParameterInfo> _allParameters;
        private Dictionary<string, ParameterInfo> _commonParameters;
        /// <summary>
        /// Backs the grid; each row's ParameterInfo column holds the parameter object itself,
        /// hidden from view once binding completes.
        /// </summary>
        private DataTable _selected;

        public SelectElementsForm4Agregation(Dictionary<string, ParameterInfo> allParameters, Dictionary<string, ParameterInfo> commonParameters, List<ParameterInfo> savedParameters, ref DataTable elementsTable)
        {
            InitializeComponent();
            if (!this.DesignMode)
            {
                Localization.SetControlsText(this);
            }
            _allParameters = allParameters;
            _commonParameters = commonParameters;
            _selected = new DataTable("Selected");
            _selected.Columns.Add("Name", typeof(string));
            _selected.Columns.Add("ParameterInfo", typeof(ParameterInfo));
            _selected.Columns.Add("Total", typeof(bool));
            if (savedParameters != null)
            {
                // Null entries of the saved list are skipped; each row's Total starts from the
                // parameter's stored "Total" key value.
                foreach (ParameterInfo parameter in savedParameters.Where(p => p != null))
                {
                    _selected.Rows.Add(parameter.Name, parameter, KeyValue.GetItemValueAsBoolean(parameter.KeyValueList, "Total"));
                }
            }
            this.dgSelected.DataSource = _selected;
            FillAvailable();
        }

        /// <summary>
        /// The bound grid shows the names and the Total check boxes only.
        /// </summary>
        private void dgSelected_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            this.dgSelected.Columns["ParameterInfo"].Visible = false;
            this.dgSelected.Columns["Name"].ReadOnly = true;
        }

        /// <summary>
        /// The parameters not chosen yet, in name order.
        /// </summary>
        private void FillAvailable()
        {
            // Names are listed from the common set only while the check box is ticked.
            Dictionary<string, ParameterInfo> available = this.checkBoxCommonOnly.Checked ? _commonParameters : _allParameters;
            this.listBoxAvailable.Items.Clear();
            foreach (string name in available.Keys.OrderBy(n => n))
            {
                // A name already in the table is left out, so a name never appears on both sides.
                if (!_selected.Rows.Cast<DataRow>().Any(r => (string)r["Name"] == name))
                {
                    this.listBoxAvailable.Items.Add(name);
                }
            }
        }

        private void checkBoxCommonOnly_CheckedChanged(object sender, EventArgs e)
        {
            FillAvailable();
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            foreach (string name in this.listBoxAvailable.SelectedItems)
            {
                // Names come from either set but are looked up in _allParameters, so every common
                // name must also be a key there or the indexer throws.
                _selected.Rows.Add(name, _allParameters[name], false);
            }
            FillAvailable();
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            // Several selected cells of one row give that row once; ToList fixes the rows before
            // any is removed from the bound table.
            foreach (DataGridViewRow row in this.dgSelected.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow).Distinct().ToList())
            {
                _selected.Rows.Remove(((DataRowView)row.DataBoundItem).Row);
            }
            FillAvailable();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Commits a Total check box still being edited, which would otherwise not reach the
            // table.
            this.dgSelected.EndEdit();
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
