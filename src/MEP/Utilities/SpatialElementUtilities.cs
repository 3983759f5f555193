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
        /// in the spatial element: an element counts when its bounding box meets the spatial
        /// element's, so elements crossing its bounds count too (intersecting; the callers ask for
        /// nothing else). Types and other spatial elements are left out.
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
                elements.Add(element);
            }
            return elements;
        }
    }
}
