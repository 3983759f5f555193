/*
 * Picks one point of an element's location and formats it as "X; Y; Z" in metres. A LocationPoint
 * is used as is, whatever the type asks for. A LocationCurve gives its start, end or midpoint
 * according to the Start, Middle or End part of the type. The Shared types then rotate the point
 * by the active project location's angle and shift it by its east-west, north-south and elevation
 * offsets. Any other location gives an empty string.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// Works out the coordinates of an element's point (the location point, or the start, middle or
    /// end of the location curve) in project or shared coordinates, as text "X; Y; Z" in metres.
    /// </summary>
    public class CalculateCoordinates
    {
        public enum CurveCalculationtype
        {
            SharedStartPoint,
            SharedMiddlePoint,
            SharedEndPoint,
            ProjectStartPoint,
            ProjectMiddlePoint,
            ProjectEndPoint
        }

        /// <summary>
        /// Revit lengths are in feet, so 10 ft becomes 3.048 m.
        /// </summary>
        private const double feetToMeters = 0.3048;
        ExternalCommandData _commandData;
        bool _round;

        public CalculateCoordinates(ExternalCommandData commandData, bool round)
        {
            _commandData = commandData;
            _round = round;
        }

        public string CalculateCoordinatess(Element element, CurveCalculationtype type)
        {
            XYZ point = null;
            if (element.Location is LocationPoint)
            {
                point = ((LocationPoint)element.Location).Point;
            }
            else if (element.Location is LocationCurve)
            {
                Curve curve = ((LocationCurve)element.Location).Curve;
                XYZ start = curve.get_EndPoint(0), end = curve.get_EndPoint(1);
                switch (type)
                {
                    case CurveCalculationtype.SharedStartPoint:
                    case CurveCalculationtype.ProjectStartPoint:
                        point = start; break;
                    case CurveCalculationtype.SharedEndPoint:
                    case CurveCalculationtype.ProjectEndPoint:
                        point = end; break;
                    // Both Middle types land here: a start of (0,0,0) and an end of (10,4,0) give
                    // (5,2,0).
                    default:
                        point = (start + end) / 2; break;
                }
            }
            if (point == null)
                return string.Empty;

            if (type == CurveCalculationtype.SharedStartPoint || type == CurveCalculationtype.SharedMiddlePoint || type == CurveCalculationtype.SharedEndPoint)
            {
                ProjectPosition position = element.Document.ActiveProjectLocation.get_ProjectPosition(XYZ.Zero);
                double cos = Math.Cos(position.Angle), sin = Math.Sin(position.Angle);
                // This rotates about the origin and then offsets. With an angle of 90°, cos is 0
                // and sin is 1, so (1,0,0) becomes (0,1,0) before EastWest, NorthSouth and
                // Elevation are added.
                point = new XYZ(point.X * cos - point.Y * sin + position.EastWest, point.X * sin + point.Y * cos + position.NorthSouth, point.Z + position.Elevation);
            }

            // Rounding keeps up to 3 decimals, so 1.23456 gives "1.235"; otherwise up to 6 are
            // kept. The decimal separator follows the current culture.
            string format = _round ? "0.###" : "0.######";
            return string.Format("{0}; {1}; {2}", (point.X * feetToMeters).ToString(format), (point.Y * feetToMeters).ToString(format), (point.Z * feetToMeters).ToString(format));
        }
    }
}
