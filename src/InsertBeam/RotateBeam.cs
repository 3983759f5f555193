/*
 * Turns a beam family instance about a vertical axis so it lines up with a point-based family
 * instance or with a curtain wall. Both methods find an angle between the beam's facing direction
 * and the other element's direction. They then rotate the beam in the active document about a
 * downward line through a pivot. The pivot is the element's location point, or the middle of the
 * wall's location line.
 */
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using Autodesk.Revit.DB;
using Microsoft.Win32;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.InsertBeam
{
    class RotateBeam
    {
        public static void _RotateBeam(Autodesk.Revit.UI.ExternalCommandData commandData, Autodesk.Revit.DB.FamilyInstance element, Autodesk.Revit.DB.FamilyInstance beam)
        {
            // The element must be point-based, since its location point is read below without a
            // check.
            LocationPoint lcElement = element.Location as LocationPoint;
            Location lcBeam = beam.Location;

            double angle = 0;
            XYZ vectorFamilyElement;

            // AngleTo gives an unsigned angle from 0 to π. When the element faces toward positive
            // X, the angle to its facing is taken and a half turn added. Otherwise the facing is
            // used with its Y sign flipped and Z dropped. Example: element and beam both facing
            // (1, 0, 0) give 0 + π, a half turn.
            if (element.FacingOrientation.X > 0)
            {
                angle = beam.FacingOrientation.AngleTo(element.FacingOrientation);
                angle = angle + Math.PI;
            }
            else
            {
                vectorFamilyElement = new XYZ(-element.FacingOrientation.X, element.FacingOrientation.Y, 0);
                angle = beam.FacingOrientation.AngleTo(-vectorFamilyElement);
            }

            // The axis runs from the pivot one unit straight down, which fixes the sense in which
            // a positive angle turns the beam.
            Autodesk.Revit.DB.Line axis = commandData.Application.Application.Create.NewLineBound(lcElement.Point, lcElement.Point - new XYZ(0, 0, 1));

            ElementTransformUtilities.RotateElement(
                commandData.Application.ActiveUIDocument.Document,
                beam.Id,
                axis,
                angle,
                true);


        }



        public static void RotateCurtainBeam(Autodesk.Revit.UI.ExternalCommandData commandData, Autodesk.Revit.DB.Wall curtainWall, Autodesk.Revit.DB.FamilyInstance beam)
        {
            Location lcBeam = beam.Location;
            // The wall must have a straight location line. The pivot is the point
            // MyGeometry._GetLineMiddle returns for it.
            LocationCurve locCurve = curtainWall.Location as LocationCurve;
            Line curveElement = locCurve.Curve as Line;
            XYZ pointMiddle = Common.MyGeometry._GetLineMiddle(curveElement);



            double angle = 0;
            XYZ vectorFamilyElement;

            // Same angle rule as for a family instance, using the wall's Orientation in place of
            // the facing direction.
            if (curtainWall.Orientation.X > 0)
            {
                angle = beam.FacingOrientation.AngleTo(curtainWall.Orientation);
                angle = angle + Math.PI;
            }
            else
            {
                vectorFamilyElement = new XYZ(-curtainWall.Orientation.X, curtainWall.Orientation.Y, 0);
                angle = beam.FacingOrientation.AngleTo(-vectorFamilyElement);
            }

            Autodesk.Revit.DB.Line axis = commandData.Application.Application.Create.NewLineBound(pointMiddle, pointMiddle - new XYZ(0, 0, 1));

            ElementTransformUtilities.RotateElement(
                commandData.Application.ActiveUIDocument.Document,
                beam.Id,
                axis,
                angle,
                true);
        }
    }
}
