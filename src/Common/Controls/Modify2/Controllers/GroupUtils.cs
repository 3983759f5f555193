using PelreLia.Revit.BID.LorroZo.Common.Controls.DataSerializations;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers
{
    /// <summary>
    /// The field groups of the element browser's grouping.
    /// </summary>
    public static class GroupUtils
    {
        /// <summary>
        /// The name a group has in the grouping files ("Costs" for Cost).
        /// </summary>
        public static string GetGroupName(ElementInfoCS.ElementFieldGroups group)
        {
            return group == ElementInfoCS.ElementFieldGroups.Cost ? "Costs" : group.ToString();
        }

        /// <summary>
        /// The groups that read the chosen grouping fields; Common alone when none of them is
        /// known.
        /// </summary>
        public static ElementInfoCS.ElementFieldGroups GetAgregattedGroupsFromFields(ElementFilterSelected filterSelected, ElementFilter filter)
        {
            ElementInfoCS.ElementFieldGroups groups = ElementInfoCS.ElementFieldGroups.Common;
            foreach (string field in filterSelected.Fields)
            {
                ElementInfoCS.ElementFieldGroups group;
                if (ElementInfoCS.GroupingFields.TryGetValue(field, out group))
                {
                    groups |= group;
                }
            }
            return groups;
        }
    }
}
