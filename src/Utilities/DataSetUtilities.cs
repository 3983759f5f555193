using System;
using System.Data;

namespace PelreLia.Revit.BID.LorroZo.Utilities
{
    /// <summary>
    /// Helpers over data tables and rows.
    /// </summary>
    public static class DataSetUtilities
    {
        /// <summary>
        /// A row filter for the column equal to the value; text is quoted with its quotes doubled.
        /// </summary>
        public static string GetString4RowFilter(string column, object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return "[" + column + "] IS NULL";
            }
            if (value is string)
            {
                return "[" + column + "] = '" + ((string)value).Replace("'", "''") + "'";
            }
            return "[" + column + "] = " + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The rows of the table whose column equals the value.
        /// </summary>
        public static DataView GetDataView(DataTable table, string column, string value)
        {
            return new DataView(table, GetString4RowFilter(column, value), "", DataViewRowState.CurrentRows);
        }

        /// <summary>
        /// The column's value as a boolean: false for an empty cell or text that is not "true".
        /// </summary>
        public static bool GetValueBool(DataRow row, string column)
        {
            object value = row[column];
            if (value is bool)
            {
                return (bool)value;
            }
            bool result;
            return value != null && value != DBNull.Value && bool.TryParse(value.ToString(), out result) && result;
        }
    }
}
