/*
 * Draws Revit model lines to visualise geometry. DrawLine places each segment on its own sketch
 * plane, and the offset, vector and profile helpers route through it. Vectors become a shaft plus
 * a four-stroke arrowhead, and profile curves become straight segments between their end points.
 * Element creation needs an open Revit transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;

namespace PelreLia.Revit.BID.LorroZo.ExplodeWall
{
    class MyGeometry
    {
        /// <summary>
        /// Raises both end points by offset along Z, so an offset of 1 draws the curve's chord one
        /// unit above it.
        /// </summary>
        public static ModelLine DrawLine(Document oDocument, Curve line, double offset)
        {
            return DrawLine(oDocument, line.get_EndPoint(0) + new XYZ(0, 0, offset), line.get_EndPoint(1) + new XYZ(0, 0, offset));
        }

        public static ModelLine DrawLine(Document oDocument, XYZ XYZ1, XYZ XYZ2)
        {
            Autodesk.Revit.Creation.Document oDocumentCreator = oDocument.Create;
            Autodesk.Revit.Creation.Application oApplicationCreator = oDocument.Application.Create;

            XYZ norm = (XYZ2 - XYZ1).Normalize();
            XYZ planeAxis = null;
            // The plane normal is the direction crossed with a helper axis. Vertical Z is used
            // unless the line is nearly vertical (absolute Z component 0.9 or more), where X is used
            // so the cross product does not approach zero. A line pointing steeply downward also
            // uses X.
            if (Math.Abs(norm.Z) < .9)
                planeAxis = new XYZ(0, 0, 1);
            else
                planeAxis = new XYZ(1, 0, 0);
            // Crossing the direction with the helper axis gives a normal perpendicular to the
            // line, so the plane through XYZ1 contains the whole segment it is drawn on.
            XYZ PlaneNormal = norm.CrossProduct(planeAxis).Normalize();

            Autodesk.Revit.DB.Plane plane = oApplicationCreator.NewPlane(PlaneNormal, XYZ1);
            SketchPlane sketch = oDocumentCreator.NewSketchPlane(plane);

            Autodesk.Revit.DB.Line line = oApplicationCreator.NewLine(XYZ1, XYZ2, true);

            return oDocumentCreator.NewModelCurve(line, sketch) as ModelLine;
        }

        public static ModelLine DrawLineDEBUG_EPP(Document oDocument, XYZ XYZ1, XYZ XYZ2)
        {
            // Orders the points so that Z never decreases from XYZ1 to XYZ2. norm.Z is then never
            // negative, so the plain norm.Z < .9 test picks the same axis as an absolute-value
            // test would.
            if (XYZ1.Z > XYZ2.Z)
            {
                XYZ temp = XYZ2;
                XYZ2 = XYZ1;
                XYZ1 = temp;
            }


            Autodesk.Revit.Creation.Document oDocumentCreator = oDocument.Create;
            Autodesk.Revit.Creation.Application oApplicationCreator = oDocument.Application.Create;

            XYZ norm = (XYZ2 - XYZ1).Normalize();
            XYZ planeAxis = null;
            if (norm.Z < .9)
                planeAxis = new XYZ(0, 0, 1);
            else
                planeAxis = new XYZ(1, 0, 0);
            XYZ PlaneNormal = norm.CrossProduct(planeAxis).Normalize();

            Autodesk.Revit.DB.Plane plane = oApplicationCreator.NewPlane(PlaneNormal, XYZ1);
            SketchPlane sketch = oDocumentCreator.NewSketchPlane(plane);

            Autodesk.Revit.DB.Line line = oApplicationCreator.NewLine(XYZ1, XYZ2, true);

            return oDocumentCreator.NewModelCurve(line, sketch) as ModelLine;
        }


        public static void DrawVector(Document oDocument, XYZ start, XYZ vector, double offset)
        {
            XYZ XYZ1 = start + new XYZ(0, 0, offset);
            XYZ XYZ2 = XYZ1 + vector;
            XYZ norm = XYZ.Zero;
            // A vector of length 0.001 or less draws no shaft and keeps norm at zero, leaving only
            // the arrowhead at the tip.
            if (vector.GetLength() > 0.001)
            {
                norm = vector.Normalize();
                DrawLine(oDocument, XYZ1, XYZ2);
            }

            // Each stroke runs from the tip to a point offset 0.1 in X and Y and pulled back 0.2
            // along the direction: for a tip at (1,0,0) with direction (1,0,0), this one ends at
            // (0.9,0.1,0).
            DrawLine(oDocument, XYZ2, XYZ2 + new XYZ(0.1, 0.1, 0) - norm * 0.2);
            DrawLine(oDocument, XYZ2, XYZ2 + new XYZ(-0.1, -0.1, 0) - norm * 0.2);
            DrawLine(oDocument, XYZ2, XYZ2 + new XYZ(0.1, -0.1, 0) - norm * 0.2);
            DrawLine(oDocument, XYZ2, XYZ2 + new XYZ(-0.1, 0.1, 0) - norm * 0.2);
        }

        public static void DrawCurveArray(Document oDocument, CurveArray profile)
        {
            foreach (Curve line in profile)
                DrawLine(oDocument, line, 0);
        }

        public static void DrawCurveArrayDEBUG_EPP(Document oDocument, CurveArray profile)
        {
            foreach (Curve line in profile)
                DrawLineDEBUG_EPP(oDocument, line.get_EndPoint(0), line.get_EndPoint(1));
        }


        public static void DrawLineAsVector(Document oDocument, Curve line, double offset)
        {
            DrawLineAsVector(oDocument, line.get_EndPoint(0), line.get_EndPoint(1), offset);
        }

        public static void DrawLineAsVector(Document oDocument, XYZ XYZ1, XYZ XYZ2, double offset)
        {
            XYZ vector = XYZ2 - XYZ1;

            // The offset is applied here and 0 is passed on, so the start is raised once rather
            // than twice.
            DrawVector(oDocument, XYZ1 + new XYZ(0, 0, offset), vector, 0);
        }

        public static XYZ _GetLineMiddle(Line line)
        {
            // Null input yields the origin rather than an exception; otherwise the ends are
            // averaged, so (0,0,0) and (2,4,6) give (1,2,3).
            XYZ point = new XYZ(0, 0, 0);
            if (line != null)
                point = (line.get_EndPoint(0) + line.get_EndPoint(1)) / 2;
            return point;
        }

        public static XYZ _GetLineMiddle(XYZ startPoint, XYZ endPoint)
        {
            XYZ point = new XYZ(0, 0, 0);
            if (startPoint != null && endPoint != null)
                point = (startPoint + endPoint) / 2;
            return point;
        }
    }
}
