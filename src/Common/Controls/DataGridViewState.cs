/*
 * Taking a snapshot and putting it back are separate steps: the constructor reads the grid before
 * its data is replaced, and RestoreState is called on the refilled grid. RestoreState applies
 * column widths first, then the current cell, then the selection, then the scroll position.
 * GetCell decides for both the current cell and the selection whether a kept position still
 * exists.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// What the user sees of a grid: column widths, scroll position, current and selected cells.
    /// Cells are kept by row index and column name, so RestoreState can apply them to the grid
    /// refilled with new data; positions the new grid does not have are skipped.
    /// </summary>
    public class DataGridViewState
    {
        private Dictionary<string, int> _columnWidths = new Dictionary<string, int>();
        /// <summary>
        /// -1 means no row was scrolled to; RestoreState then leaves the vertical scroll alone.
        /// </summary>
        private int _firstDisplayedRowIndex = -1;
        private int _horizontalOffset;
        /// <summary>
        /// -1 together with a null column name stands for no current cell; GetCell returns null for
        /// it.
        /// </summary>
        private int _currentRowIndex = -1;
        private string _currentColumnName;
        /// <summary>
        /// One pair per selected cell, row index first.
        /// </summary>
        private List<KeyValuePair<int, string>> _selectedCells = new List<KeyValuePair<int, string>>();

        public DataGridViewState(DataGridView dataGridView)
        {
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                _columnWidths[column.Name] = column.Width;
            }
            _firstDisplayedRowIndex = dataGridView.FirstDisplayedScrollingRowIndex;
            _horizontalOffset = dataGridView.HorizontalScrollingOffset;
            if (dataGridView.CurrentCell != null)
            {
                _currentRowIndex = dataGridView.CurrentCell.RowIndex;
                _currentColumnName = dataGridView.CurrentCell.OwningColumn.Name;
            }
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                _selectedCells.Add(new KeyValuePair<int, string>(cell.RowIndex, cell.OwningColumn.Name));
            }
        }

        public void RestoreState(DataGridView dataGridView)
        {
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                int width;
                // Columns the snapshot did not have keep their present width.
                if (_columnWidths.TryGetValue(column.Name, out width))
                {
                    column.Width = width;
                }
            }

            // Setting the current cell selects it, so the kept selection is applied afterwards.
            DataGridViewCell current = GetCell(dataGridView, _currentRowIndex, _currentColumnName);
            if (current != null)
            {
                dataGridView.CurrentCell = current;
            }
            // This also clears the current cell's selection, so it ends up selected only if it was
            // in the kept list.
            dataGridView.ClearSelection();
            foreach (KeyValuePair<int, string> selected in _selectedCells)
            {
                DataGridViewCell cell = GetCell(dataGridView, selected.Key, selected.Value);
                if (cell != null)
                {
                    cell.Selected = true;
                }
            }

            // A kept index of 40 with only 30 rows now fails the check and leaves scrolling
            // unchanged.
            if (_firstDisplayedRowIndex >= 0 && _firstDisplayedRowIndex < dataGridView.Rows.Count)
            {
                dataGridView.FirstDisplayedScrollingRowIndex = _firstDisplayedRowIndex;
            }
            // The offset is applied as kept, with no range check.
            dataGridView.HorizontalScrollingOffset = _horizontalOffset;
        }

        private static DataGridViewCell GetCell(DataGridView dataGridView, int rowIndex, string columnName)
        {
            // Cells of hidden columns count as missing, so neither the current cell nor the
            // selection is placed in a column the user cannot see.
            if (rowIndex < 0 || rowIndex >= dataGridView.Rows.Count || columnName == null
                || !dataGridView.Columns.Contains(columnName) || !dataGridView.Columns[columnName].Visible)
            {
                return null;
            }
            return dataGridView.Rows[rowIndex].Cells[columnName];
        }
    }
}
