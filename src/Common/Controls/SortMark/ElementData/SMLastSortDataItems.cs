using System;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.ElementData
{
    /// <summary>
    /// The items of the last sort (SMLastSortData.DataItems). Nothing adds items yet, so it
    /// serializes as an empty element.
    /// </summary>
    [Serializable]
    public class SMLastSortDataItems
    {
        public SMLastSortDataItems()
        {
        }
    }
}
