using System.Collections.Generic;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid.Binding
{
    /// <summary>
    /// Holds no state; construction has no effect. Checks the grid's elements, of any category,
    /// against the grid.
    /// </summary>
    public class AnyCategoryBindingController : IVirtualGridBindingController
    {
        public AnyCategoryBindingController()
        { }

        /// <summary>
        /// The grid's elements that were deleted or no longer stand on their grid point; none
        /// while the grid is bound to no group.
        /// </summary>
        public List<InsertedElement> CheckBinding(IVirtualGridManager vgManger)
        {
            List<InsertedElement> changed = new List<InsertedElement>();
            if (vgManger.Binding == null || vgManger.VgElements == null)
            {
                return changed;
            }

            XYZ[,] coords = vgManger.GetCoords();
            foreach (InsertedElement insertedElement in vgManger.VgElements)
            {
                if (insertedElement.Element == null || !insertedElement.Element.IsValidObject)
                {
                    changed.Add(insertedElement);
                    continue;
                }

                LocationPoint location = insertedElement.Element.Location as LocationPoint;
                if (location == null || insertedElement.X >= coords.GetLength(0) || insertedElement.Y >= coords.GetLength(1)
                    || !IsOnPoint(location.Point, coords[insertedElement.X, insertedElement.Y]))
                {
                    changed.Add(insertedElement);
                }
            }
            return changed;
        }

        /// <summary>
        /// Compared in plan: the height of a placed element follows its host.
        /// </summary>
        private static bool IsOnPoint(XYZ location, XYZ gridPoint)
        {
            return new XYZ(location.X - gridPoint.X, location.Y - gridPoint.Y, 0).GetLength() < 1e-6;
        }
    }
}
