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

        /// <summary>
        /// The elements whose bounding box meets the box of the two points grown by delta on
        /// every side.
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByOutlinePoints(Document document, XYZ point1, XYZ point2, double delta)
        {
            XYZ grow = new XYZ(delta, delta, delta);
            XYZ min = new XYZ(Math.Min(point1.X, point2.X), Math.Min(point1.Y, point2.Y), Math.Min(point1.Z, point2.Z)) - grow;
            XYZ max = new XYZ(Math.Max(point1.X, point2.X), Math.Max(point1.Y, point2.Y), Math.Max(point1.Z, point2.Z)) + grow;
            return new FilteredElementCollector(document).WherePasses(new BoundingBoxIntersectsFilter(new Outline(min, max)));
        }
    }
}
