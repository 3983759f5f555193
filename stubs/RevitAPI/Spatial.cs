// Stand-in of the CAD host's API (Autodesk.Revit.DB, .Architecture, .Mechanical): rooms, spaces
// and phases. A room's or space's boundary is a polygon given in the model ("boundary":
// "x,y,z;x,y,z;..."), its height the model's "height" (default 10 feet).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Architecture;

namespace Autodesk.Revit.DB
{
    public class Phase : Element { }

    public class SpatialElementBoundaryOptions : APIObject
    {
        public SpatialElementBoundaryLocation SpatialElementBoundaryLocation { get; set; }
    }

    public enum SpatialElementBoundaryLocation { Finish = 0, Center = 1, CoreBoundary = 2, CoreCenter = 3 }

    public class BoundarySegment : APIObject
    {
        internal BoundarySegment(Curve curve, Element element) { Curve = curve; Element = element; }
        public Curve Curve { get; private set; }
        public Element Element { get; private set; }
        public Curve GetCurve() { return Curve; }
    }

    public class SpatialElement : Element
    {
        public string Number { get { Parameter p = get_Parameter(BuiltInParameter.ROOM_NUMBER); return p == null ? "" : p.AsString(); } }
        public double UnboundedHeight { get { double h = Get<double>("height"); return h > 0 ? h : 10; } }

        internal List<XYZ> BoundaryPoints()
        {
            string b = Get<string>("boundary");
            return string.IsNullOrEmpty(b) ? new List<XYZ>() : b.Split(';').Select(Autodesk.Revit.StandIn.ModelFile.ParseXYZ).ToList();
        }

        public double Area
        {
            get
            {
                List<XYZ> p = BoundaryPoints();
                double a = 0;
                for (int i = 0; i < p.Count; i++) a += p[i].X * p[(i + 1) % p.Count].Y - p[(i + 1) % p.Count].X * p[i].Y;
                return Math.Abs(a) / 2;
            }
        }

        public double Perimeter
        {
            get { List<XYZ> p = BoundaryPoints(); double l = 0; for (int i = 0; i < p.Count; i++) l += p[i].DistanceTo(p[(i + 1) % p.Count]); return l; }
        }

        /// <summary>One loop of straight segments along the boundary polygon; a segment lying on a wall's location line names that wall.</summary>
        public IList<IList<BoundarySegment>> GetBoundarySegments(SpatialElementBoundaryOptions options)
        {
            // The options are ignored and only one loop of straight segments is returned, unlike
            // Revit, where the boundary location picks finish, centre or core faces, each closed
            // loop (such as an island around a column) gives its own list, and arcs stay arcs.
            List<XYZ> p = BoundaryPoints();
            List<BoundarySegment> loop = new List<BoundarySegment>();
            for (int i = 0; i < p.Count; i++)
            {
                Line line = Line.CreateBound(p[i], p[(i + 1) % p.Count]);
                Element wall = doc.Elements.OfType<Wall>().FirstOrDefault(w => w.Location is LocationCurve
                    && ((LocationCurve)w.Location).Curve.Distance(line.Evaluate(0.5, true)) < Math.Max(w.Width, 1e-3));
                loop.Add(new BoundarySegment(line, wall));
            }
            return new List<IList<BoundarySegment>> { loop };
        }

        /// <summary>Whether the point lies inside the boundary polygon and between its base and its height.</summary>
        internal bool ContainsPoint(XYZ point)
        {
            List<XYZ> p = BoundaryPoints();
            if (p.Count < 3) return false;
            double baseZ = p.Min(q => q.Z);
            if (point.Z < baseZ - 1e-9 || point.Z > baseZ + UnboundedHeight + 1e-9) return false;
            return new PlanarFace(p.Select(q => new XYZ(q.X, q.Y, 0)).ToList()).Contains(new XYZ(point.X, point.Y, 0));
        }

        internal override Solid BuildSolid()
        {
            List<XYZ> p = BoundaryPoints();
            return p.Count < 3 ? null : Solid.Prism(p, XYZ.BasisZ, UnboundedHeight);
        }
    }

    public partial class FamilyInstance
    {
        private Room RoomAt(XYZ p) { return p == null ? null : doc.Elements.OfType<Room>().FirstOrDefault(r => r.IsPointInRoom(p)); }
        private XYZ Point() { LocationPoint lp = location as LocationPoint; return lp == null ? null : lp.Point + XYZ.BasisZ * 0.01; }
        /// <summary>The room on the facing side (to) and the other side (from) of a door or window.</summary>
        private XYZ Side(double sign) { XYZ p = Point(); return p == null ? null : p + FacingOrientation * (sign * 1.0); }
        public Room Room { get { return RoomAt(Point()); } }
        /// <summary>
        /// The phase is ignored here, unlike Revit, which answers for the room as it stands in the
        /// given phase; the same holds for the other phase overloads below.
        /// </summary>
        public Room get_Room(Phase phase) { return Room; }
        public Room ToRoom { get { return RoomAt(Side(1)); } }
        public Room FromRoom { get { return RoomAt(Side(-1)); } }
        public Room get_ToRoom(Phase phase) { return ToRoom; }
        public Room get_FromRoom(Phase phase) { return FromRoom; }
        public Autodesk.Revit.DB.Mechanical.Space Space { get { XYZ p = Point(); return p == null ? null : doc.Elements.OfType<Autodesk.Revit.DB.Mechanical.Space>().FirstOrDefault(s => s.IsPointInSpace(p)); } }
        public Autodesk.Revit.DB.Mechanical.Space get_Space(Phase phase) { return Space; }
    }
}

namespace Autodesk.Revit.DB.Architecture
{
    public class Room : SpatialElement
    {
        public bool IsPointInRoom(XYZ point) { return ContainsPoint(point); }
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public class Space : SpatialElement
    {
        public bool IsPointInSpace(XYZ point) { return ContainsPoint(point); }
        public Zone Zone { get { return doc.GetElement(Get<ElementId>("zone") ?? ElementId.InvalidElementId) as Zone; } }
        public Autodesk.Revit.DB.Architecture.Room Room { get { return doc.GetElement(Get<ElementId>("room") ?? ElementId.InvalidElementId) as Autodesk.Revit.DB.Architecture.Room; } }
    }

    public partial class Zone : Element { }
}

namespace Autodesk.Revit.DB
{
    public class Area : SpatialElement { }

    public class Group : Element
    {
        /// <summary>The elements whose model entry names this group.</summary>
        public ElementSet Members
        {
            get
            {
                ElementSet set = new ElementSet();
                foreach (Element e in doc.Elements.Where(e => Id.Equals(e.Get<ElementId>("group")))) set.Insert(e);
                return set;
            }
        }
    }

    public partial class Element
    {
        public Phase PhaseCreated { get { return doc.GetElement(Get<ElementId>("phase") ?? ElementId.InvalidElementId) as Phase; } }
        public Group Group { get { return doc.GetElement(Get<ElementId>("group") ?? ElementId.InvalidElementId) as Group; } }
    }

    public partial class Document
    {
        public Room GetRoomAtPoint(XYZ point) { return Elements.OfType<Room>().FirstOrDefault(r => r.IsPointInRoom(point)); }
        /// <summary>
        /// The phase is ignored here, unlike Revit, which looks in the given phase; GetSpaceAtPoint
        /// with a phase does the same.
        /// </summary>
        public Room GetRoomAtPoint(XYZ point, Phase phase) { return GetRoomAtPoint(point); }
        public Autodesk.Revit.DB.Mechanical.Space GetSpaceAtPoint(XYZ point) { return Elements.OfType<Autodesk.Revit.DB.Mechanical.Space>().FirstOrDefault(s => s.IsPointInSpace(point)); }
        public Autodesk.Revit.DB.Mechanical.Space GetSpaceAtPoint(XYZ point, Phase phase) { return GetSpaceAtPoint(point); }
    }

    /// <summary>The user-visible labels of built-in parameters; a parameter without one shows its enumeration name.</summary>
    public static partial class LabelUtils
    {
        private static readonly Dictionary<BuiltInParameter, string> Labels = new Dictionary<BuiltInParameter, string>
        {
            { BuiltInParameter.SPECTYPE_LEVEL, "Level" },
            { BuiltInParameter.SPEC_TYPE_NAME, "Type" },
            { BuiltInParameter.ALL_MODEL_TYPE_NAME, "Type Name" },
            { BuiltInParameter.ALL_MODEL_FAMILY_NAME, "Family Name" },
            { BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM, "Family" },
            { BuiltInParameter.ALL_MODEL_MARK, "Mark" },
            { BuiltInParameter.ROOM_NAME, "Name" },
            { BuiltInParameter.ROOM_NUMBER, "Number" },
        };

        public static string GetLabelFor(BuiltInParameter parameter)
        {
            string label;
            return Labels.TryGetValue(parameter, out label) ? label : parameter.ToString();
        }
    }
}
