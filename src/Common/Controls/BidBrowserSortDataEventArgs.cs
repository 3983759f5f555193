using System;
using System.ComponentModel;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// Argument of BidBrowserModify2.SortDataEvent: the column whose header was clicked and the
    /// direction asked for. A handler that sorts the grid itself sets Handled, so the browser
    /// does not sort it again by the column's values.
    /// </summary>
    public class BidBrowserSortDataEventArgs : EventArgs
    {
        public string ColumnName;
        public ListSortDirection Direction;
        public bool Handled;

        public BidBrowserSortDataEventArgs(string columnName, ListSortDirection direction)
        {
            ColumnName = columnName;
            Direction = direction;
        }
    }
}
