using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace PelreLia.Revit.BID.LorroZo.Common.SelectionFilter
{
    /// <summary>
    /// Lets the user pick only elements of the given categories. References (points on faces or
    /// edges) are allowed only when asked for.
    /// </summary>
    public class ElementCategoryFilter : ISelectionFilter
    {
        private readonly List<int> _categoryIds;
        private readonly bool _allowReference;

        public ElementCategoryFilter(BuiltInCategory[] categories, bool allowReference)
        {
            _categoryIds = categories.Select(c => (int)c).ToList();
            _allowReference = allowReference;
        }

        public bool AllowElement(Element elem)
        {
            return elem != null && elem.Category != null && _categoryIds.Contains(elem.Category.Id.IntegerValue);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _allowReference;
        }
    }
}
