using System.Linq;
using PelreLia.Revit.BID.LorroZo.Common.Controls.DataSerializations;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// The controller of the browser's grid: the grouping fields it offers and the grouping
    /// chosen of them (none here; the subclasses keep it in a file).
    /// </summary>
    public class BidBrowserControler
    {
        /// <summary>
        /// filter: every grouping field with its group; filterSelected: the chosen grouping.
        /// </summary>
        public virtual void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            filter = new ElementFilter();
            filter.Fields.AddRange(ElementInfoCS.GroupingFields.Select(f => new ElementFilter.Field { Name = f.Key, Group = GroupUtils.GetGroupName(f.Value) }));
            filterSelected = new ElementFilterSelected();
        }
    }
}
