/*
 * Two contracts for browser sorting and filtering. One exposes a settable SortFilterController3.
 * The other exposes row filters for the data and the grid as key-value lists, plus a list of sort
 * fields.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using PelreLia.Revit.BID.LorroZo.Common.Serializations;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3.Interfaces
{
    public interface IBidBrowserSortFilter3
    {
        PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3.Controllers.SortFilterController3 SortFilterController
        {
            get;
            set;
        }
    }

    public interface IBidBrowserSort
    {
        List<KeyValue> RowFilter
        {
            get;
            set;
        }
        List<KeyValue> RowFilterGrid
        {
            get;
            set;
        }
        List<string> Sort { get; set; }
    }
}
