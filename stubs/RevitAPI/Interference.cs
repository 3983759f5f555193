// Stand-in of the CAD host's API (Autodesk.Revit.DB): the solid intersection filter of the
// interference check and the collector's exclusion of ids. Elements are the prisms of Solids.cs,
// all convex here, so two solids meet when no axis separates them (the face normals of both and
// the cross products of their edge directions).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementIntersectsSolidFilter : ElementFilter
    {
        private readonly Solid solid;
        public ElementIntersectsSolidFilter(Solid solid) { this.solid = solid; }

        /// <summary>Whether the element's prism and the solid share some volume (touching is not enough).</summary>
        public override bool PassesElement(Element e)
        {
            Solid other = e.BuildSolid();
            return other != null && Intersect(solid, other);
        }

        internal static bool Intersect(Solid a, Solid b)
        {
            List<XYZ> pa = Vertices(a), pb = Vertices(b);
            List<XYZ> axes = Normals(a).Concat(Normals(b)).ToList();
            foreach (XYZ da in Directions(a))
                foreach (XYZ db in Directions(b))
                {
                    XYZ c = da.CrossProduct(db);
                    if (c.GetLength() > 1e-9) axes.Add(c.Normalize());
                }
            foreach (XYZ axis in axes)
            {
                double minA = pa.Min(p => p.DotProduct(axis)), maxA = pa.Max(p => p.DotProduct(axis));
                double minB = pb.Min(p => p.DotProduct(axis)), maxB = pb.Max(p => p.DotProduct(axis));
                if (maxA <= minB + 1e-9 || maxB <= minA + 1e-9) return false;
            }
            return true;
        }

        private static List<XYZ> Vertices(Solid s) { return s.Faces.Cast<PlanarFace>().SelectMany(f => f.Vertices).ToList(); }

        private static IEnumerable<XYZ> Normals(Solid s) { return Distinct(s.Faces.Cast<PlanarFace>().Select(f => f.Normal)); }

        private static IEnumerable<XYZ> Directions(Solid s)
        {
            return Distinct(s.Faces.Cast<PlanarFace>().SelectMany(f => f.Vertices.Select((v, i) => f.Vertices[(i + 1) % f.Vertices.Count] - v))
                .Where(d => d.GetLength() > 1e-9).Select(d => d.Normalize()));
        }

        /// <summary>The directions once each, a direction and its opposite counted as one.</summary>
        private static List<XYZ> Distinct(IEnumerable<XYZ> directions)
        {
            List<XYZ> result = new List<XYZ>();
            foreach (XYZ d in directions)
                if (!result.Any(r => Math.Abs(Math.Abs(r.DotProduct(d)) - 1) < 1e-9)) result.Add(d);
            return result;
        }
    }

    public partial class FilteredElementCollector
    {
        public FilteredElementCollector Excluding(ICollection<ElementId> idsToExclude)
        {
            HashSet<ElementId> set = new HashSet<ElementId>(idsToExclude);
            return Where(e => !set.Contains(e.Id));
        }
    }
}
