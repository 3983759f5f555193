using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid
{
    public static class VGSelectionUtilities
    {
        /// <summary>
        /// The wall whose location line passes nearest the point the user picks, taken at the
        /// height z; null when the point is farther than half a wall's width from every wall.
        /// The host's OperationCanceledException passes on when the pick ends with Esc.
        /// </summary>
        public static Wall PickWallByPoint(UIDocument uidoc, double z, string prompt)
        {
            XYZ picked = uidoc.Selection.PickPoint(prompt);
            XYZ point = new XYZ(picked.X, picked.Y, z);

            Wall nearestWall = null;
            double nearest = double.MaxValue;

            foreach (Wall wall in new FilteredElementCollector(uidoc.Document).OfClass(typeof(Wall)).Cast<Wall>())
            {
                LocationCurve locationCurve = wall.Location as LocationCurve;
                if (locationCurve == null)
                {
                    continue;
                }

                Curve curve = locationCurve.Curve;
                XYZ start = curve.get_EndPoint(0);
                // Measured in plan: the wall's line is taken at the height of the point.
                Line line = Line.CreateBound(new XYZ(start.X, start.Y, z), new XYZ(curve.get_EndPoint(1).X, curve.get_EndPoint(1).Y, z));
                double distance = line.Distance(point);

                if (distance <= wall.Width / 2 + 1e-6 && distance < nearest)
                {
                    nearest = distance;
                    nearestWall = wall;
                }
            }

            return nearestWall;
        }
    }
}
