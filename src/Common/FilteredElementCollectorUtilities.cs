using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    /// <summary>
    /// Ready-made element collectors.
    /// </summary>
    public static class FilteredElementCollectorUtilities
    {
        /// <summary>
        /// The elements whose bounding box meets the vertical segment from the point up by
        /// distanceUp.
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByPoint(Document document, XYZ point, double distanceUp)
        {
            Outline outline = new Outline(point, point + new XYZ(0, 0, distanceUp));
            return new FilteredElementCollector(document).WherePasses(new BoundingBoxIntersectsFilter(outline));
        }

        public static List<Element> GetElementsOfClass(Document document, Type type)
        {
            return new FilteredElementCollector(document).OfClass(type).ToElements().ToList();
        }
    }
}
