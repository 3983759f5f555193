using System.Linq;
using PelreLia.Revit.BID.LorroZo.Common.Controls.DataSerializations;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// The controller of the element browser.
    /// </summary>
    public class ElementInfoControler : BidBrowserControler
    {
        public ElementInfoControler()
        {
        }

        /// <summary>
        /// The chosen grouping fields in their order, and the same as a sort expression of the
        /// table ("" when none is chosen).
        /// </summary>
        public string[] GetFilterSelectedFields(out string filter)
        {
            ElementFilter elementFilter;
            ElementFilterSelected filterSelected;
            GetFilter(out elementFilter, out filterSelected);
            string[] fields = filterSelected == null ? new string[0] : filterSelected.Fields.ToArray();
            filter = string.Join(", ", fields.Select(f => "[" + f + "]"));
            return fields;
        }
    }
}
