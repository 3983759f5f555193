/*
 * Lists, in a grid, one row per key of each enumeration in Enums whose parameter is in Params,
 * with the parameter's display name, the value's name and its mark. Each row's Tag links the row
 * to its enumeration and key, so the change handler knows where to write an edited mark.
 */
using System.Windows.Forms;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls
{
    /// <summary>
    /// Shows the marks of the values of the configurable parameters (those with an enumeration
    /// in Enums): one row per value, its name and its mark. An edited mark is written into the
    /// enumeration at once; with non-compact numbering the marks are only shown.
    /// </summary>
    public partial class SMEnumsConfigurator : UserControl
    {
        private SMParameters _params = new SMParameters();
        private SMEnums _enums = new SMEnums();
        private bool _nonCompactNumbering;

        public SMEnumsConfigurator()
        {
            InitializeComponent();
        }

        public SMParameters Params
        {
            get { return _params; }
            set
            {
                // A null value becomes an empty collection, so FillGrid never meets null.
                _params = value ?? new SMParameters();
                FillGrid();
            }
        }

        public SMEnums Enums
        {
            get { return _enums; }
            set
            {
                _enums = value ?? new SMEnums();
                FillGrid();
            }
        }

        public bool NonCompactNumbering
        {
            get { return _nonCompactNumbering; }
            set
            {
                _nonCompactNumbering = value;
                ColumnMark.ReadOnly = value;
            }
        }

        private void FillGrid()
        {
            // Clearing first keeps repeated assignments from duplicating rows.
            dataGridViewMarks.Rows.Clear();
            foreach (SMParameter param in _params)
            {
                // Parameters without an enumeration get no rows.
                if (!_enums.ContainsKey(param.ID()))
                {
                    continue;
                }
                SMEnum en = _enums[param.ID()];
                foreach (int key in en.Marks.Keys)
                {
                    string name;
                    if (!en.Names.TryGetValue(key, out name))
                    {
                        // A key without a name shows the key itself, e.g. key 3 shows "3".
                        name = key.ToString();
                    }
                    int index = dataGridViewMarks.Rows.Add(param.DisplayName, name, en.Marks[key]);
                    // The Tag is set only after Rows.Add, so any change event raised while the row
                    // is added finds no Tag and writes nothing.
                    dataGridViewMarks.Rows[index].Tag = new object[] { en, key };
                }
            }
        }

        private void dataGridViewMarks_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header rows (index -1) and edits outside the mark column are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex != ColumnMark.Index)
            {
                return;
            }
            object[] tag = dataGridViewMarks.Rows[e.RowIndex].Tag as object[];
            if (tag != null)
            {
                ((SMEnum)tag[0]).Marks[(int)tag[1]] = System.Convert.ToString(dataGridViewMarks.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
            }
        }
    }
}
