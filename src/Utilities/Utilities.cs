using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Common.Controls;

namespace PelreLia.Revit.BID.LorroZo.Utilities
{
    /// <summary>
    /// General helpers shared by the commands.
    /// </summary>
    public static class Utilities
    {
        public static void RegenerateDocument(Document document)
        {
            document.Regenerate();
        }

        public static void ShowText(string text)
        {
            MessageBoxUtilities.ShowText(text);
        }

        /// <summary>
        /// The text of a message key in the current language.
        /// </summary>
        public static string GetMessageText(string key)
        {
            return Ac.Mui.Localization.GetString(key);
        }

        /// <summary>
        /// A header click on a column whose values are all numbers (or empty) sorts the grid by
        /// their numeric value through a hidden column; other columns keep the browser's sort.
        /// </summary>
        public static void SortDataNumeric(ElementBrowserModify2 browser, BidBrowserSortDataEventArgs e)
        {
            DataGridView grid = browser.bidBrowser.dataGridView;
            DataTable table = grid.DataSource as DataTable;
            if (table == null || !table.Columns.Contains(e.ColumnName))
            {
                return;
            }
            double number;
            List<DataRow> rows = table.Rows.Cast<DataRow>().ToList();
            if (rows.Any(r => !string.IsNullOrEmpty(r[e.ColumnName].ToString())
                && !double.TryParse(r[e.ColumnName].ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out number)))
            {
                return;
            }
            string numericColumn = "num_" + e.ColumnName;
            if (!table.Columns.Contains(numericColumn))
            {
                table.Columns.Add(numericColumn, typeof(double));
            }
            foreach (DataRow row in rows)
            {
                string text = row[e.ColumnName].ToString();
                row[numericColumn] = double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out number) ? (object)number : System.DBNull.Value;
            }
            if (grid.Columns.Contains(numericColumn))
            {
                grid.Columns[numericColumn].Visible = false;
            }
            table.DefaultView.Sort = "[" + numericColumn + "] " + (e.Direction == ListSortDirection.Ascending ? "ASC" : "DESC");
            e.Handled = true;
        }

        /// <summary>
        /// Selects the node in the browser's tree, which shows its rows; clearSelect also clears
        /// the grid's selection.
        /// </summary>
        public static void SetRowFilter(ElementBrowserModify2 browser, TreeNode node, bool clearSelect)
        {
            browser.bidBrowser.treeView.SelectedNode = node;
            if (clearSelect)
            {
                browser.bidBrowser.dataGridView.ClearSelection();
            }
        }
    }
}
