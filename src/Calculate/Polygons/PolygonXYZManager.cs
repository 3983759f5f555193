/*
 * Finds the smallest rectangle enclosing a room or space boundary, and can place a planning-origin
 * marker at one of its corners. The end points of the boundary segments, plus two extra points on
 * each arc, are gathered and near-duplicates are removed. The convex hull is then taken, put in
 * counterclockwise order and passed to PolygonXYZ to find the smallest bounding rectangle.
 * GetSpecialGridElement runs that chain and places a family instance on a given face at the
 * rectangle corner with the smallest X.
 */
namespace PelreLia.Revit.BID.LorroZo.Calculate.Polygons
{
    using Autodesk.Revit.DB;
    using PelreLia.Revit.BID.LorroZo.Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class PolygonXYZManager
    {
        /// <summary>
        /// Points count as equal when every coordinate differs by less than 0.0001; e.g. X values 0
        /// and 0.00005 match, while 0 and 0.0002 do not.
        /// </summary>
        public static class XYZComparer
        {
            public static bool EqualsXYZ(XYZ a, XYZ b)
            {
                if (IsDoublesEqual(a.X, b.X) &&
                    IsDoublesEqual(a.Y, b.Y) &&
                    IsDoublesEqual(a.Z, b.Z))
                    return true;

                return false;
            }

            private static bool IsDoublesEqual(double a, double b)
            {
                if (Math.Abs(a - b) < 0.0001)
                    return true;

                return false;
            }
        }

        public List<XYZ> GetSpaceRectangle(SpatialElement spatialElement)
        {
            List<XYZ> points = GetBoundryPoints(spatialElement);
            // Each point is compared with every point already kept, so the cost grows with the
            // square of the point count; the first point of each near-equal group is kept.
            List<XYZ> points2 = new List<XYZ>();
            foreach (XYZ point in points)
                if (!points2.Any(x => XYZComparer.EqualsXYZ(x, point)))
                    points2.Add(point);
            return GetRectange(points2, spatialElement.Document);
        }
        
        public static List<XYZ> GetBoundryPoints(SpatialElement spatialElement)
        {
            List<XYZ> points = new List<XYZ>();
            // Default boundary options; every loop returned, outer and any inner, contributes
            // points.
            SpatialElementBoundaryOptions options = new SpatialElementBoundaryOptions();
            IList<IList<BoundarySegment>> boundarySegmentsList = spatialElement.GetBoundarySegments(options);
            foreach (IList<BoundarySegment> boundarySegments in boundarySegmentsList)
            {
                foreach (BoundarySegment bs in boundarySegments)
                {
                    // Null segments or segments without curves are skipped, not treated as errors.
                    if (bs != null && bs.Curve != null)
                    {
                        points.Add(bs.Curve.get_EndPoint(0));
                        points.Add(bs.Curve.get_EndPoint(1));

                        // An arc's endpoints alone would miss its bulge. Adding the points at its
                        // parameter midpoint and quarter point lets the rectangle reach outward.
                        if (bs.Curve.IsCyclic && bs.Curve is Arc)
                        {
                            Arc arc = bs.Curve as Arc;
                            if (arc != null)
                            {
                                XYZ arcCenter = arc.Evaluate(0.5, true);
                                points.Add(arcCenter);
                                arcCenter = arc.Evaluate(0.25, true);
                                points.Add(arcCenter);
                            }
                        }
                    }
                }
            }

            // Adjacent segments share end points, so each corner is gathered twice before this
            // step keeps one copy.
            List<XYZ> points2 = new List<XYZ>();
            foreach (XYZ point in points)
                if (!points2.Any(x => XYZComparer.EqualsXYZ(x, point)))
                    points2.Add(point);

            return points2;
        }

        public List<XYZ> GetRectange(List<XYZ> points, Document doc = null)
        {
            // The hull drops interior points, such as the inner corner of an L-shaped room, which
            // cannot change the enclosing rectangle.
            points = PolygonXYZ.MakeConvexHull(points);
            PolygonXYZ poly = new PolygonXYZ(points.ToArray());
            poly._document = doc;
            // The points go to the rectangle search in counterclockwise order; a clockwise hull is
            // reversed in place in the polygon's own array.
            if (poly.PolygonIsOrientedClockwise())
            {
                Array.Reverse(poly.Points);
            }
           XYZ[]  rect =    poly.FindSmallestBoundingRectangle( );

           return rect.ToList();
        }

        public FamilyInstance GetSpecialGridElement(Autodesk.Revit.UI.ExternalCommandData commandData, SpatialElement spatialElement, Reference hostFace)
        {
            List<XYZ> points = GetSpaceRectangle(spatialElement);
            // Sorting by X then Y makes points[0] the corner with the smallest X, with ties going
            // to the smaller Y: for corners (2,0), (0,3), (0,1), (2,4) it is (0,1).
            points = points.OrderBy(x => x.X).ThenBy(x => x.Y).ToList();
            // An empty rectangle and a missing marker type both end in a null result.
            if (points.Count > 0)
            {
                // The marker type is the special grid's planning origin, found by its family name
                // as the virtual grid finds it; with none loaded, nothing is placed.
                Element element = PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid.SpecialGrid.GetSpecialGridFamilySymbol(commandData.Application.ActiveUIDocument.Document, new List<string>() { "M_Planning_Origin", "I_Planning_Origin" });
                if (element != null && element is FamilySymbol)
                {
                    FamilySymbol fs = element as FamilySymbol;
                    // The instance is placed on hostFace at that corner, with a zero vector passed
                    // as the reference direction.
                    FamilyInstance fi = (commandData.Application.ActiveUIDocument.Document.Create).NewFamilyInstance(hostFace, points[0], new XYZ(0,0,0),fs);
                    return fi;
                }
            }
            return null;
        }
    }
}
