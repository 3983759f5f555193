// Stand-in of the CAD host's API (Autodesk.Revit.DB): walls with compound structures. A wall type
// keeps its layers in the model file as "layers" = "Function:width:materialId;..." (exterior layer
// first, widths in feet). New walls, hosted instances placed in a wall, the joins at wall ends (a
// wall end joins the walls whose end meets it, or whose thickness it touches, unless joins are
// disallowed there), side faces, mirroring and parts; extensible-storage values read and written by
// field name with a unit (the wall join data).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum MaterialFunctionAssignment { None = 0, Structure = 1, Substrate = 2, Insulation = 3, Finish1 = 4, Finish2 = 5, Membrane = 6, StructuralDeck = 7 }

    public enum ShellLayerType { Interior = 0, Exterior = 1 }

    public class CompoundStructureLayer : APIObject
    {
        public CompoundStructureLayer() { MaterialId = ElementId.InvalidElementId; }

        public CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId)
        {
            Width = width; Function = function; MaterialId = materialId;
        }

        public double Width { get; set; }
        public MaterialFunctionAssignment Function { get; set; }
        public ElementId MaterialId { get; set; }
    }

    /// <summary>The layers of a wall type, from the exterior side inward; a copy that the type takes back with SetCompoundStructure.</summary>
    public class CompoundStructure : APIObject
    {
        private readonly List<CompoundStructureLayer> layers;

        private CompoundStructure(IEnumerable<CompoundStructureLayer> layers)
        {
            this.layers = layers.Select(l => new CompoundStructureLayer(l.Width, l.Function, l.MaterialId)).ToList();
        }

        public static CompoundStructure CreateSimpleCompoundStructure(IList<CompoundStructureLayer> layers) { return new CompoundStructure(layers); }

        public IList<CompoundStructureLayer> GetLayers() { return new CompoundStructure(layers).layers; }
        public int LayerCount { get { return layers.Count; } }
        public double GetWidth() { return layers.Sum(l => l.Width); }
        public void SetLayerWidth(int layerIdx, double width) { layers[layerIdx].Width = width; }
        public void SetMaterialId(int layerIdx, ElementId materialId) { layers[layerIdx].MaterialId = materialId; }
        public void SetLayerFunction(int layerIdx, MaterialFunctionAssignment function) { layers[layerIdx].Function = function; }

        internal string Format()
        {
            return string.Join(";", layers.Select(l => string.Format(CultureInfo.InvariantCulture, "{0}:{1:R}:{2}", l.Function, l.Width, l.MaterialId.IntegerValue)));
        }

        internal static CompoundStructure Parse(string text)
        {
            return new CompoundStructure(text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Split(':')).Select(p => new CompoundStructureLayer(
                double.Parse(p[1], CultureInfo.InvariantCulture), (MaterialFunctionAssignment)Enum.Parse(typeof(MaterialFunctionAssignment), p[0]), new ElementId(int.Parse(p[2], CultureInfo.InvariantCulture)))));
        }
    }

    public partial class ElementType
    {
        /// <summary>A copy of the type under the new name, with its parameters.</summary>
        public ElementType Duplicate(string name)
        {
            if (doc.Elements.OfType<ElementType>().Any(t => t.GetType() == GetType() && t.Name == name))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The name is already in use.");
            ElementType copy = (ElementType)Activator.CreateInstance(GetType());
            copy.State = new Dictionary<string, object>(State);
            copy.Put("name", name);
            doc.New(copy);
            foreach (Parameter p in OwnParameters)
                copy.OwnParameters.Add(new Parameter(copy, p.Definition, p.StorageType, p.BuiltIn) { value = p.value, readOnly = p.readOnly });
            return copy;
        }
    }

    public partial class WallType
    {
        /// <summary>The layers of a basic wall type; null for a type without layers (curtain wall).</summary>
        public CompoundStructure GetCompoundStructure()
        {
            string layers = Get<string>("layers");
            return string.IsNullOrEmpty(layers) ? null : CompoundStructure.Parse(layers);
        }

        /// <summary>Takes the layers; the type's width becomes their sum.</summary>
        public void SetCompoundStructure(CompoundStructure structure)
        {
            doc.CheckModifiable();
            Put("layers", structure.Format());
            Put("width", structure.GetWidth());
        }
    }

    public class WallTypeSet : APIObject, IEnumerable<WallType>
    {
        private readonly List<WallType> items;
        internal WallTypeSet(IEnumerable<WallType> items) { this.items = items.ToList(); }
        public int Size { get { return items.Count; } }
        public bool IsEmpty { get { return items.Count == 0; } }
        public IEnumerator<WallType> GetEnumerator() { return items.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    public partial class Document
    {
        public WallTypeSet WallTypes { get { return new WallTypeSet(Elements.OfType<WallType>()); } }

        /// <summary>Joins are worked out from the walls' places when they are read (LocationCurve.get_ElementsAtJoin), so there is nothing to do.</summary>
        public void AutoJoinElements() { CheckModifiable(); }

        /// <summary>A new wall or instance has the parameters bound to its category, and the built-in Mark.</summary>
        internal void AddInstanceParameters(Element e)
        {
            foreach (Tuple<Definition, ElementBinding, BuiltInParameterGroup> b in ParameterBindings.Items) ApplyBinding(b.Item1, b.Item2, b.Item3);
            e.OwnParameters.Add(new Parameter(e, new InternalDefinition { Name = "Mark", ParameterType = ParameterType.Text, BuiltInParameter = BuiltInParameter.ALL_MODEL_MARK }, StorageType.String, BuiltInParameter.ALL_MODEL_MARK));
        }
    }

    public static class WallUtils
    {
        private static string Key(int end) { return "joinDisallowed" + end; }

        public static void DisallowWallJoinAtEnd(Wall wall, int end) { wall.Document.CheckModifiable(); wall.Put(Key(end), true); }
        public static void AllowWallJoinAtEnd(Wall wall, int end) { wall.Document.CheckModifiable(); wall.State.Remove(Key(end)); }
        public static bool IsWallJoinAllowedAtEnd(Wall wall, int end) { return !wall.Get<bool>(Key(end)); }
    }

    public partial class LocationCurve
    {
        /// <summary>
        /// The walls joined at the end (0 start, 1 end) of this wall: those whose end meets it where
        /// joins are allowed at both ends, and those whose thickness it touches (a T-join). In plan.
        /// </summary>
        public ElementArray get_ElementsAtJoin(int end)
        {
            ElementArray joined = new ElementArray();
            Wall wall = Owner as Wall;
            if (wall == null || wall.Document == null || !WallUtils.IsWallJoinAllowedAtEnd(wall, end)) return joined;
            XYZ p = Curve.get_EndPoint(end);
            foreach (Wall other in wall.Document.Elements.OfType<Wall>().Where(w => w != wall))
            {
                LocationCurve lc = other.Location as LocationCurve;
                if (lc == null) continue;
                XYZ q = new XYZ(p.X, p.Y, lc.Curve.get_EndPoint(0).Z);
                int meets = q.IsAlmostEqualTo(lc.Curve.get_EndPoint(0), 1e-6) ? 0 : q.IsAlmostEqualTo(lc.Curve.get_EndPoint(1), 1e-6) ? 1 : -1;
                if (meets >= 0 ? WallUtils.IsWallJoinAllowedAtEnd(other, meets) : lc.Curve.Distance(q) <= other.Width / 2 + 1e-6) joined.Append(other);
            }
            return joined;
        }
    }

    public partial class Arc
    {
        /// <summary>An arc is a periodic curve.</summary>
        public override bool IsCyclic { get { return true; } }

        /// <summary>As for any curve; meeting a whole circle counts as Superset (the meeting points lie on it).</summary>
        public override SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            SetComparisonResult r = base.Intersect(curve, out results);
            Arc other = curve as Arc;
            bool circle = end - start >= 2 * Math.PI - 1e-9 || (other != null && other.end - other.start >= 2 * Math.PI - 1e-9);
            return r == SetComparisonResult.Overlap && (circle || !curve.IsBound) ? SetComparisonResult.Superset : r;
        }
    }

    public partial class Line
    {
        /// <summary>As for any curve; when one of the two is unbound a meeting counts as Superset (the point lies on the unbound line),
        /// and so does a line lying along the other within its ends (the other holds it).</summary>
        public override SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            SetComparisonResult r = base.Intersect(curve, out results);
            if (r == SetComparisonResult.Disjoint && curve is Line && curve.Distance(p0) < 1e-9 && curve.Distance(p1) < 1e-9) return SetComparisonResult.Superset;
            Arc arc = curve as Arc;
            bool circle = arc != null && arc.Length >= 2 * Math.PI * arc.Radius - 1e-9;
            return r == SetComparisonResult.Overlap && (!IsBound || !curve.IsBound || circle) ? SetComparisonResult.Superset : r;
        }
    }

    public partial class Reference
    {
        internal GeometryObject GeometryObject;
    }

    public partial class Element
    {
        public GeometryObject GetGeometryObjectFromReference(Reference reference) { return reference == null ? null : reference.GeometryObject; }
    }

    public static class HostObjectUtils
    {
        /// <summary>The face of the wall's prism on its exterior (Orientation) or interior side.</summary>
        public static IList<Reference> GetSideFaces(HostObject hostObject, ShellLayerType side)
        {
            Wall wall = hostObject as Wall;
            Solid solid = hostObject.BuildSolid();
            List<Reference> refs = new List<Reference>();
            if (wall == null || solid == null) return refs;
            XYZ normal = side == ShellLayerType.Exterior ? wall.Orientation : -wall.Orientation;
            foreach (PlanarFace f in solid.Faces.Cast<PlanarFace>().Where(f => f.Normal.IsAlmostEqualTo(normal, 1e-6)))
                refs.Add(new Reference(wall) { GeometryObject = f });
            return refs;
        }
    }

    public class BoundingBoxUV : APIObject
    {
        public UV Min { get; set; }
        public UV Max { get; set; }
    }

    public partial class Face
    {
        public BoundingBoxUV GetBoundingBox()
        {
            PlanarFace f = (PlanarFace)this;
            List<UV> uv = f.Vertices.Select(p => new UV((p - f.Origin).DotProduct(f.XVector), (p - f.Origin).DotProduct(f.YVector))).ToList();
            return new BoundingBoxUV { Min = new UV(uv.Min(p => p.U), uv.Min(p => p.V)), Max = new UV(uv.Max(p => p.U), uv.Max(p => p.V)) };
        }
    }

    public static partial class ElementTransformUtils
    {
        /// <summary>Mirrors the element's location about the plane.</summary>
        public static void MirrorElement(Document document, ElementId id, Plane plane)
        {
            document.CheckModifiable();
            Element e = document.GetElement(id);
            if (e == null || e.Location == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The element cannot be mirrored.");
            XYZ n = plane.Normal;
            Transform t = Transform.Identity;
            t.BasisX = XYZ.BasisX - n * (2 * n.X);
            t.BasisY = XYZ.BasisY - n * (2 * n.Y);
            t.BasisZ = XYZ.BasisZ - n * (2 * n.Z);
            t.Origin = n * (2 * plane.Origin.DotProduct(n));
            e.Location.Transform(t);
        }
    }

    public partial class View
    {
        public XYZ Origin { get { return Get<XYZ>("origin") ?? XYZ.Zero; } }
    }

    /// <summary>A part made from an element; here one part per element, divisions only recorded.</summary>
    public class Part : Element { }

    public class PartMaker : Element
    {
        public ICollection<ElementId> GetDividedElementIds() { return (Get<string>("divided") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => new ElementId(int.Parse(s))).ToList(); }
    }

    public static class PartUtils
    {
        public static void CreateParts(Document document, ICollection<ElementId> elementIds)
        {
            foreach (ElementId id in elementIds.Where(i => GetAssociatedPartMaker(document, i) == null))
            {
                PartMaker maker = document.New(new PartMaker());
                maker.Put("source", id);
                maker.Put("divided", id.ToString());
                Part part = document.New(new Part());
                part.Put("source", id);
            }
        }

        public static PartMaker GetAssociatedPartMaker(Document document, ElementId elementId)
        {
            return document.Elements.OfType<PartMaker>().FirstOrDefault(m => elementId.Equals(m.Get<ElementId>("source")));
        }

        public static ICollection<ElementId> GetAssociatedParts(Document document, ElementId elementId, bool includePartsWithAssociatedParts, bool includeAllChildren)
        {
            return document.Elements.OfType<Part>().Where(p => elementId.Equals(p.Get<ElementId>("source"))).Select(p => p.Id).ToList();
        }

        /// <summary>Records the dividing elements and curves on the part makers of the elements; the parts keep their shape.</summary>
        public static PartMaker DivideParts(Document document, ICollection<ElementId> elementIdsToDivide, ICollection<ElementId> intersectingReferenceIds, IList<Curve> curveArray, ElementId sketchPlaneId)
        {
            document.CheckModifiable();
            PartMaker last = null;
            foreach (ElementId id in elementIdsToDivide)
            {
                last = GetAssociatedPartMaker(document, id);
                if (last != null) last.Put("dividedBy", string.Join(",", intersectingReferenceIds.Select(i => i.ToString())));
            }
            return last;
        }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Application
    {
        public Arc NewArc(Plane plane, double radius, double startAngle, double endAngle)
        {
            return Arc.Create(plane.Origin, radius, startAngle, endAngle, plane.XVec, plane.YVec);
        }
    }

    public partial class Document
    {
        private Wall PlaceWall(Curve location, WallType wallType, Level level, double height, bool flipped)
        {
            Wall wall = document.New(new Wall());
            wall.Put("category", new ElementId(BuiltInCategory.OST_Walls));
            wall.Put("name", wallType.Name);
            wall.Put("type", wallType.Id);
            if (level != null) wall.Put("level", level.Id);
            wall.Put("height", height);
            wall.SetLocation(new LocationCurve(location));
            if (flipped) wall.Flip();
            document.AddInstanceParameters(wall);
            return wall;
        }

        /// <summary>A wall standing on the lowest horizontal curve of its elevation profile, its exterior toward the normal.</summary>
        public Wall NewWall(IList<Curve> profile, WallType wallType, Level level, bool structural, XYZ normal)
        {
            List<Curve> horizontal = profile.Where(c => Math.Abs(c.get_EndPoint(0).Z - c.get_EndPoint(1).Z) < 1e-9).ToList();
            if (horizontal.Count == 0) throw new Autodesk.Revit.Exceptions.ArgumentException("The profile has no base curve.");
            Curve bottom = horizontal.OrderBy(c => c.get_EndPoint(0).Z).First();
            double height = profile.Max(c => Math.Max(c.get_EndPoint(0).Z, c.get_EndPoint(1).Z)) - bottom.get_EndPoint(0).Z;
            Wall wall = PlaceWall(bottom, wallType, level, height, false);
            if (normal != null && wall.Orientation.DotProduct(normal) < 0) wall.Flip();
            return wall;
        }

        public Wall NewWall(Curve curve, WallType wallType, Level level, double height, double offset, bool flip, bool structural)
        {
            return PlaceWall(curve, wallType, level, height, flip);
        }

        /// <summary>An instance hosted by the element: in a wall it sits on the wall's location line and faces the wall's exterior.</summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Level level, Autodesk.Revit.DB.Structure.StructuralType structuralType)
        {
            Wall wall = host as Wall;
            LocationCurve lc = wall == null ? null : wall.Location as LocationCurve;
            if (lc != null)
            {
                XYZ onLine = lc.Curve.Project(new XYZ(location.X, location.Y, lc.Curve.get_EndPoint(0).Z)).XYZPoint;
                location = new XYZ(onLine.X, onLine.Y, location.Z);
            }
            FamilyInstance fi = Place(symbol, location, null, host, level, structuralType);
            if (wall != null) fi.Put("facing", wall.Orientation);
            document.AddInstanceParameters(fi);
            if (wall != null) document.AddHostedInstanceParameters(fi);
            return fi;
        }
    }
}

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public partial class Entity
    {
        public T Get<T>(string fieldName, DisplayUnitType unit) { return Get<T>(Schema.GetField(fieldName), unit); }
        public void Set<T>(string fieldName, T value, DisplayUnitType unit) { Set(Schema.GetField(fieldName), value, unit); }
    }
}
