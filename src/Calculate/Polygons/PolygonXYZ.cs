namespace PelreLia.Revit.BID.LorroZo.Calculate.Polygons
{
    using Autodesk.Revit.DB;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A polygon of points taken in plan (X and Y; Z is kept from the points): its orientation,
    /// its convex hull and its smallest bounding rectangle.
    /// </summary>
    public class PolygonXYZ
    {
        public XYZ[] Points;
        public Document _document;

        public PolygonXYZ(XYZ[] points)
        {
            Points = points;
        }

        private static double Cross(XYZ o, XYZ a, XYZ b)
        {
            return (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);
        }

        /// <summary>
        /// The convex hull in plan, counterclockwise (monotone chain); collinear points are left out.
        /// </summary>
        public static List<XYZ> MakeConvexHull(List<XYZ> points)
        {
            List<XYZ> sorted = points.OrderBy(p => p.X).ThenBy(p => p.Y).ToList();
            if (sorted.Count < 3)
            {
                return sorted;
            }
            List<XYZ> hull = new List<XYZ>();
            for (int pass = 0; pass < 2; pass++)
            {
                int start = hull.Count;
                foreach (XYZ p in sorted)
                {
                    while (hull.Count >= start + 2 && Cross(hull[hull.Count - 2], hull[hull.Count - 1], p) <= 1e-12)
                    {
                        hull.RemoveAt(hull.Count - 1);
                    }
                    hull.Add(p);
                }
                hull.RemoveAt(hull.Count - 1);
                sorted.Reverse();
            }
            return hull;
        }

        /// <summary>
        /// True when the points run clockwise in plan (negative signed area).
        /// </summary>
        public bool PolygonIsOrientedClockwise()
        {
            double area = 0;
            for (int i = 0; i < Points.Length; i++)
            {
                XYZ a = Points[i], b = Points[(i + 1) % Points.Length];
                area += a.X * b.Y - b.X * a.Y;
            }
            return area < 0;
        }

        /// <summary>
        /// The four corners of the smallest-area rectangle holding the (convex, counterclockwise)
        /// polygon; one side of that rectangle lies along a side of the polygon.
        /// </summary>
        public XYZ[] FindSmallestBoundingRectangle()
        {
            double z = Points.Length > 0 ? Points[0].Z : 0;
            double bestArea = double.MaxValue;
            XYZ[] best = null;
            for (int i = 0; i < Points.Length; i++)
            {
                XYZ a = Points[i], b = Points[(i + 1) % Points.Length];
                XYZ u = new XYZ(b.X - a.X, b.Y - a.Y, 0).Normalize();
                if (u.IsZeroLength())
                {
                    continue;
                }
                XYZ v = new XYZ(-u.Y, u.X, 0);
                double minU = double.MaxValue, maxU = double.MinValue, minV = double.MaxValue, maxV = double.MinValue;
                foreach (XYZ p in Points)
                {
                    XYZ d = new XYZ(p.X - a.X, p.Y - a.Y, 0);
                    minU = Math.Min(minU, d.DotProduct(u)); maxU = Math.Max(maxU, d.DotProduct(u));
                    minV = Math.Min(minV, d.DotProduct(v)); maxV = Math.Max(maxV, d.DotProduct(v));
                }
                double area = (maxU - minU) * (maxV - minV);
                if (area < bestArea - 1e-9)
                {
                    bestArea = area;
                    XYZ origin = new XYZ(a.X, a.Y, z);
                    best = new XYZ[]
                    {
                        origin + u * minU + v * minV,
                        origin + u * maxU + v * minV,
                        origin + u * maxU + v * maxV,
                        origin + u * minU + v * maxV,
                    };
                }
            }
            return best ?? new XYZ[0];
        }
    }
}
