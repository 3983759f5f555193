/*
 * Shows a RuleParameterSet as an editable grid and writes the edits back. The parameterized
 * constructor binds the set's DataTable to the grid, hides the Name and RuleParameter columns and
 * leaves only Value editable. The Load handler then swaps each row's Value cell for a checkbox or
 * a list-backed cell depending on its parameter, and locks and colours read-only rows. OK copies
 * the table back into the set and serializes it when a serialization name is set; Cancel closes
 * without touching the set. F1 opens the shared help link.
 */
using System;
using System.Windows.Forms;
using PelreLia.Revit.BID.LorroZo.Common.Serializations.RuleParameters;
using Ac.Mui;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Forms
{
    public partial class FormRuleParameters : Form , F1Help
    {

        #region Attributes

        /// <summary>
        /// The set being edited; OK writes the grid's values into this same object, so the caller
        /// sees the changes after the dialog returns.
        /// </summary>
        public RuleParameterSet ParameterSet;

        protected bool _isLoaded;
        /// <summary>
        /// Table from ParameterSet.ToDataTable, bound to the grid; edits land here first and reach
        /// the set only on OK.
        /// </summary>
        private DataTable _data;

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public FormRuleParameters()
        {
            InitializeComponent();
            // Skipped at design time, so the designer only builds the controls.
            if (!this.DesignMode)
            {
                Localization.SetControlsText(this);
                this.HelpRequested += new HelpEventHandler(this.OpenHelp);
            }
        }

        /// <summary>
        /// Constructor with parameters
        /// </summary>
        /// <param name="oParameterSet"></param>
        /// <param name="formText"></param>
        /// <param name="columnHeadersVisible"></param>      
        public FormRuleParameters(RuleParameterSet oParameterSet, string formText, bool columnHeadersVisible) : this()
        {
            this.ParameterSet = oParameterSet;
            // The table must have Name, RuleParameter, Caption and Value columns; looking up a
            // missing one below throws out of the constructor.
            this._data = ParameterSet.ToDataTable();
            this.dgData.DataSource = this._data;
            
            this.dgData.Columns["Name"].Visible = false;
            this.dgData.Columns["Name"].ReadOnly = true;

            this.dgData.Columns["RuleParameter"].Visible = false;
            this.dgData.Columns["RuleParameter"].ReadOnly = true;

            this.dgData.Columns["Caption"].ReadOnly = true;
            this.dgData.Columns["Value"].ReadOnly = false;
            
            this.dgData.ColumnHeadersVisible = columnHeadersVisible;

            // Widths of 10 or less, including an unset 0, keep the designer width; e.g.
            // CaptionWidth 150 sets the Caption column to 150.
            if (oParameterSet.CaptionWidth > 10)
            {
                this.dgData.Columns["Caption"].Width = oParameterSet.CaptionWidth;   
            }

            if (oParameterSet.ValueWidth > 10)
            {
                this.dgData.Columns["Value"].Width = oParameterSet.ValueWidth;
            }

            // A null formText keeps the designer title.
            if (formText != null)
            {
                this.Text = formText;
            }

        }

        #region Control events

        /// <summary>
        /// Cancel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Transfer parameters to xml and close
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btOK_Click(object sender, EventArgs e)
        {

            // Refresh runs first so that a serialized file holds the edited values; with no
            // serialization name the set is still updated in memory.
            ParameterSet.Refresh(_data);
            if (this.ParameterSet.SerializationName != null && !String.IsNullOrEmpty(this.ParameterSet.SerializationName))
            {
                this.ParameterSet.Serialize(this.ParameterSet.SerializationName);
            }

            DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion

        #region Private methods


        private void FormRuleParameters_Load(object sender, EventArgs e)
        {

            // Puts the current cell on the first row's Value; any failure is ignored so it cannot
            // stop the form from loading.
            if (this.dgData.Rows.Count > 0)
            {
                try
                {
                    this.dgData.CurrentCell = this.dgData.Rows[0].Cells["Value"];
                }
                catch
                {
                }
            }

            // Grid row i is paired with RuleParameters[i], which relies on ToDataTable producing
            // one row per parameter in the same order.
            for (int i = 0; i <= ParameterSet.RuleParameters.Count - 1; i++)
            {

                // Branches run in priority order: a bool parameter always gets a checkbox, and a
                // non-null KeyValues list blocks the DataSource branch even when empty, leaving a
                // plain cell.
                if (ParameterSet.RuleParameters[i].DataType.Equals(typeof(bool)))
                {                    
                    this.dgData.Rows[i].Cells["Value"] = new DataGridViewCheckBoxCell();
                }
                else if (ParameterSet.RuleParameters[i].KeyValues != null)
                {
                    if (ParameterSet.RuleParameters[i].KeyValues.Count > 0)
                    {
                        DataGridViewCell dataGridViewCell = this.dgData.Rows[i].Cells["Value"];
                        // The cell is passed by ref and may come back as a different instance, so
                        // it is written back into the row.
                        this.ParameterSet.RuleParameters[i].SetDataSource(ref dataGridViewCell);
                        this.dgData.Rows[i].Cells["Value"] = dataGridViewCell;
                    }
                }
                else if (ParameterSet.RuleParameters[i].DataSource != null)
                {                    
                    DataGridViewCell dataGridViewCell = this.dgData.Rows[i].Cells["Value"];
                    this.ParameterSet.RuleParameters[i].SetDataSource1(ref dataGridViewCell);
                    this.dgData.Rows[i].Cells["Value"] = dataGridViewCell;
                    try
                    {
                        // An empty value takes the first row of the data source's default view,
                        // read from its ValueName column; an empty view throws and the cell stays
                        // blank.
                        if (dgData.Rows[i].Cells["Value"].Value is System.DBNull)
                        {
                            dgData.Rows[i].Cells["Value"].Value = this.ParameterSet.RuleParameters[i].DataSource.DataTable.DefaultView[0][this.ParameterSet.RuleParameters[i].DataSource.ValueName];
                        }
                    }
                    catch
                    {
                    }
                }

                // Read-only is set on the row and again on each cell.
                if (ParameterSet.RuleParameters[i].ReadOnly)
                {
                    this.dgData.Rows[i].ReadOnly = true;


                    // Separator rows get bold text on light gray that stays the same when
                    // selected; other read-only rows only get gray text.
                    if (ParameterSet.RuleParameters[i].Separtator )
                    {
                        DataGridViewCellStyle style = new DataGridViewCellStyle();
                        style.BackColor = Color.LightGray;
                        style.SelectionBackColor = Color.LightGray;
                        style.SelectionForeColor = Color.Black;
                        style.Font = new Font(dgData.Font, FontStyle.Bold);
                        this.dgData.Rows[i].DefaultCellStyle = style;
                    }
                    else
                    {
                        DataGridViewCellStyle style = new DataGridViewCellStyle();
                        style.ForeColor = Color.Gray;
                        this.dgData.Rows[i].DefaultCellStyle = style;
                    }

                    foreach (DataGridViewCell cell in this.dgData.Rows[i].Cells)
                    {
                        cell.ReadOnly = true;
                    }
                }

            }


            MyGUI.SetFormLocationByMouse(this);
          

            this._isLoaded = true;
        }


        #endregion

        public void OpenHelp(object sender, HelpEventArgs hlpevent )
        {

            ConfigAppDomain.ShowHelp();
        }
    }
}
