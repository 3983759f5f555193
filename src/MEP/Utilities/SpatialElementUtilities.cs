using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.MEP.Utilities
{
    /// <summary>
    /// Finds the model elements that stand in a room or space.
    /// </summary>
    public static class SpatialElementUtilities
    {
        /// <summary>
        /// The elements of the given categories (all categories when the list is null or empty)
        /// in the spatial element. With intersecting, an element counts when its bounding box
        /// meets the spatial element's, so elements crossing its bounds count too; without, only
        /// when its location point (a curve's middle) lies inside. Types, views and other spatial
        /// elements are left out.
        /// </summary>
        public static List<Element> GetAllElementsInSpatialElements(SpatialElement spatialElement, List<int> categoryIds, bool intersecting)
        {
            List<Element> elements = new List<Element>();
            BoundingBoxXYZ spatialBox = spatialElement.get_BoundingBox(null);
            if (spatialBox == null)
            {
                return elements;
            }

            FilteredElementCollector collector = new FilteredElementCollector(spatialElement.Document).WhereElementIsNotElementType();
            foreach (Element element in collector.WherePasses(new BoundingBoxIntersectsFilter(new Outline(spatialBox.Min, spatialBox.Max))))
            {
                if (element is SpatialElement || element.Category == null)
                {
                    continue;
                }
                if (categoryIds != null && categoryIds.Count > 0 && !categoryIds.Contains(element.Category.Id.IntegerValue))
                {
                    continue;
                }
                if (!intersecting && !IsLocationInSpatialElement(spatialElement, element))
                {
                    continue;
                }
                elements.Add(element);
            }
            return elements;
        }

        private static bool IsLocationInSpatialElement(SpatialElement spatialElement, Element element)
        {
            XYZ point = null;
            if (element.Location is LocationPoint)
            {
                point = ((LocationPoint)element.Location).Point;
            }
            else if (element.Location is LocationCurve)
            {
                point = ((LocationCurve)element.Location).Curve.Evaluate(0.5, true);
            }
            if (point == null)
            {
                return false;
            }
            if (spatialElement is Autodesk.Revit.DB.Mechanical.Space)
            {
                return ((Autodesk.Revit.DB.Mechanical.Space)spatialElement).IsPointInSpace(point);
            }
            if (spatialElement is Autodesk.Revit.DB.Architecture.Room)
            {
                return ((Autodesk.Revit.DB.Architecture.Room)spatialElement).IsPointInRoom(point);
            }
            return false;
        }
    }
}
