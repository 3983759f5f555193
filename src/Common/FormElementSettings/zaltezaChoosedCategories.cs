using System.Collections.Generic;
using PelreLia.Revit.BID.LorroZo.ElementsFilter;

namespace PelreLia.Revit.BID.LorroZo.Common.FormElementSettings
{
    /// <summary>
    /// The chosen elements as filters (an element is chosen when it passes one of them) and the
    /// fields the tree groups by, in order.
    /// </summary>
    public class zaltezaChoosedCategories
    {
        public List<ElementFilterInfo> dataFilters = new List<ElementFilterInfo>();
        public List<zaltezaChoosedCategoryGroupingField> FilteringFields = new List<zaltezaChoosedCategoryGroupingField>();

        /// <summary>
        /// No filters, grouped by category, family and type.
        /// </summary>
        public static zaltezaChoosedCategories DefaultValue
        {
            get
            {
                zaltezaChoosedCategories value = new zaltezaChoosedCategories();
                value.FilteringFields.Add(new zaltezaChoosedCategoryGroupingField(FilterFieldNames.Category));
                value.FilteringFields.Add(new zaltezaChoosedCategoryGroupingField(FilterFieldNames.Family));
                value.FilteringFields.Add(new zaltezaChoosedCategoryGroupingField(FilterFieldNames.Type));
                return value;
            }
        }
    }
}
