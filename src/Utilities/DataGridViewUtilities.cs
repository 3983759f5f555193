using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PelreLia.Revit.BID.LorroZo.Utilities
{
    /// <summary>
    /// Helpers over the selection of a grid.
    /// </summary>
    public static class DataGridViewUtilities
    {
        /// <summary>
        /// True when every selected cell is in one row; an empty selection also gives true.
        /// </summary>
        public static bool IsSelectedCellsOnSameRow(DataGridViewSelectedCellCollection selectedCells)
        {
            return selectedCells.Cast<DataGridViewCell>().Select(cell => cell.RowIndex).Distinct().Count() <= 1;
        }

        /// <summary>
        /// True when every selected cell is in one column; an empty selection also gives true.
        /// </summary>
        public static bool IsSelectedCellsOnSameColumn(DataGridViewSelectedCellCollection selectedCells)
        {
            return selectedCells.Cast<DataGridViewCell>().Select(cell => cell.ColumnIndex).Distinct().Count() <= 1;
        }

        /// <summary>
        /// The rows that hold a selected cell or are selected whole, in grid order.
        /// </summary>
        public static List<DataGridViewRow> GetSelectedRows(DataGridView dataGridView)
        {
            HashSet<int> rows = new HashSet<int>(dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.RowIndex));
            rows.UnionWith(dataGridView.SelectedRows.Cast<DataGridViewRow>().Select(row => row.Index));
            return rows.OrderBy(i => i).Select(i => dataGridView.Rows[i]).ToList();
        }
    }
}
