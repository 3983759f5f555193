using System;
using System.Data;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// Reading of the rows that BidBrowserModify2.FilterRows hands to its delegate.
    /// </summary>
    public static class DataRowExtensions
    {
        /// <summary>
        /// The value of the row's column as T; DBNull gives default(T).
        /// </summary>
        public static T GetCellValue<T>(this DataRow row, string columnName)
        {
            object value = row[columnName];
            if (value == null || value is DBNull)
            {
                return default(T);
            }
            return (T)value;
        }
    }
}
