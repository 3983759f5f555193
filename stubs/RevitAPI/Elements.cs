// Stand-in of the CAD host's API (Autodesk.Revit.DB): the element classes the add-in uses, with
// the properties it reads. Directions of instances follow their location when it is turned.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public partial class ElementType : Element
    {
        public string FamilyName { get { return Get<string>("familyName") ?? ""; } }
    }

    public partial class Family : Element
    {
        /// <summary>The types of the family, in id order.</summary>
        public FamilySymbolSet Symbols
        {
            get
            {
                FamilySymbolSet set = new FamilySymbolSet();
                foreach (FamilySymbol s in doc.Elements.OfType<FamilySymbol>().Where(s => s.Family == this)) set.Insert(s);
                return set;
            }
        }

        public ISet<ElementId> GetFamilySymbolIds() { return new HashSet<ElementId>(Symbols.Select(s => s.Id)); }
        public Category FamilyCategory { get { return Category; } }
        /// <summary>
        /// Fixed false here; Revit reports true for in-place families.
        /// </summary>
        public bool IsInPlace { get { return false; } }
    }

    public class FamilySymbolSet : APIObject, IEnumerable<FamilySymbol>
    {
        private readonly List<FamilySymbol> items = new List<FamilySymbol>();
        public int Size { get { return items.Count; } }
        public bool IsEmpty { get { return items.Count == 0; } }
        /// <summary>
        /// Adds duplicates and always gives true here; Revit's set rejects a symbol it already
        /// holds and returns false.
        /// </summary>
        public bool Insert(FamilySymbol s) { items.Add(s); return true; }
        public IEnumerator<FamilySymbol> GetEnumerator() { return items.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    public class FamilySymbol : ElementType
    {
        public Family Family { get { return doc == null ? null : doc.GetElement(Get<ElementId>("family") ?? ElementId.InvalidElementId) as Family; } }
        /// <summary>
        /// Always active, and Activate does nothing here; in Revit a symbol not yet placed is
        /// inactive until Activate, called in a transaction, makes it active.
        /// </summary>
        public bool IsActive { get { return true; } }
        public void Activate() { }
    }

    public partial class FamilyInstance : Element
    {
        public FamilySymbol Symbol
        {
            get { return doc == null ? null : doc.GetElement(GetTypeId()) as FamilySymbol; }
            set { ChangeTypeId(value.Id); }
        }

        public Element Host { get { return doc == null ? null : doc.GetElement(Get<ElementId>("host") ?? ElementId.InvalidElementId); } }
        public Element SuperComponent { get { return doc == null ? null : doc.GetElement(Get<ElementId>("superComponent") ?? ElementId.InvalidElementId); } }
        public StructuralType StructuralType { get { return Get<StructuralType>("structuralType"); } }

        /// <summary>The facing direction; without one in the model it follows the location's rotation.</summary>
        public XYZ FacingOrientation
        {
            get
            {
                XYZ f = Get<XYZ>("facing");
                if (f != null) return f;
                LocationPoint lp = location as LocationPoint;
                double r = lp != null ? lp.Rotation : 0;
                LocationCurve lc = location as LocationCurve;
                if (lc != null) { XYZ d = (lc.Curve.get_EndPoint(1) - lc.Curve.get_EndPoint(0)).Normalize(); return new XYZ(-d.Y, d.X, 0); }
                return new XYZ(-Math.Sin(r), Math.Cos(r), 0);
            }
        }

        public XYZ HandOrientation
        {
            get
            {
                XYZ h = Get<XYZ>("hand");
                if (h != null) return h;
                XYZ f = FacingOrientation;
                return new XYZ(f.Y, -f.X, 0);
            }
        }

        public bool FacingFlipped { get { return Get<bool>("facingFlipped"); } }
        public bool HandFlipped { get { return Get<bool>("handFlipped"); } }
        public bool Mirrored { get { return Get<bool>("mirrored"); } }
        /// <summary>
        /// Fixed true here, while in Revit it depends on whether the family allows flipping.
        /// </summary>
        public bool CanFlipFacing { get { return true; } }
        public bool CanFlipHand { get { return true; } }
        /// <summary>
        /// These flips and Wall.Flip change state without a transaction check, unlike Revit, which
        /// throws when the document is not modifiable.
        /// </summary>
        public bool flipFacing() { Put("facingFlipped", !FacingFlipped); Put("facing", -FacingOrientation); return true; }
        public bool flipHand() { Put("handFlipped", !HandFlipped); Put("hand", -HandOrientation); return true; }

        public Transform GetTransform()
        {
            Transform t = Transform.Identity;
            XYZ f = FacingOrientation, h = HandOrientation;
            t.BasisX = h; t.BasisY = f; t.BasisZ = h.CrossProduct(f);
            LocationPoint lp = location as LocationPoint;
            LocationCurve lc = location as LocationCurve;
            t.Origin = lp != null ? lp.Point : lc != null ? lc.Curve.get_EndPoint(0) : XYZ.Zero;
            return t;
        }

        internal override void OnTransformed(Transform t)
        {
            if (State.ContainsKey("facing")) Put("facing", t.OfVector(Get<XYZ>("facing")));
            if (State.ContainsKey("hand")) Put("hand", t.OfVector(Get<XYZ>("hand")));
        }
    }

    public class HostObject : Element { }

    public partial class WallType : ElementType
    {
        public double Width { get { return Get<double>("width"); } }
        public WallKind Kind { get { return Get<WallKind>("kind"); } }
    }

    public enum WallKind { Unknown = -1, Basic = 0, Curtain = 1, Stacked = 2 }

    public class Wall : HostObject
    {
        public WallType WallType
        {
            get { return doc == null ? null : doc.GetElement(GetTypeId()) as WallType; }
            set { ChangeTypeId(value.Id); }
        }

        public double Width { get { WallType t = WallType; return t != null ? t.Width : Get<double>("width"); } }
        public bool Flipped { get { return Get<bool>("flipped"); } }
        public bool Flip() { Put("flipped", !Flipped); return true; }

        /// <summary>The exterior direction: the location line's direction turned a quarter left, reversed when flipped.</summary>
        public XYZ Orientation
        {
            get
            {
                LocationCurve lc = location as LocationCurve;
                if (lc == null) return XYZ.BasisY;
                XYZ d = (lc.Curve.get_EndPoint(1) - lc.Curve.get_EndPoint(0)).Normalize();
                Arc arc = lc.Curve as Arc;
                if (arc != null) d = (arc.Evaluate(0.5, true) - arc.Center).Normalize();
                XYZ o = arc != null ? d : new XYZ(-d.Y, d.X, 0);
                return Flipped ? -o : o;
            }
        }

        public CurtainGrid CurtainGrid { get { return WallType != null && WallType.Kind == WallKind.Curtain ? new CurtainGrid() : null; } }
    }

    public class CurtainGrid : APIObject { }

    public partial class Level : Element
    {
        public double Elevation { get { return Get<double>("elevation"); } }
        /// <summary>
        /// Same as Elevation here; in Revit Elevation is measured from the base set by the level
        /// type, while ProjectElevation is measured from the project base point.
        /// </summary>
        public double ProjectElevation { get { return Elevation; } }
    }

    public class ProjectInfo : Element
    {
        public string Number { get { return StringParam("Project Number"); } }
        public string ClientName { get { return StringParam("Client Name"); } }
        public string Address { get { return StringParam("Project Address"); } }
        private string StringParam(string name) { Parameter p = get_Parameter(name); return p == null ? "" : p.AsString(); }
    }

    public class Material : Element { }
}

namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { NonStructural = 0, Beam = 1, Brace = 2, Column = 3, Footing = 4, UnknownFraming = 5 }
}

namespace Autodesk.Revit.DB
{
    public class SketchPlane : Element
    {
        public Plane Plane { get { return Get<Plane>("plane"); } }
        public Plane GetPlane() { return Plane; }
    }

    public class CurveElement : Element
    {
        public Curve GeometryCurve { get { LocationCurve lc = location as LocationCurve; return lc == null ? null : lc.Curve; } }
        public SketchPlane SketchPlane { get { return doc.GetElement(Get<ElementId>("sketchPlane") ?? ElementId.InvalidElementId) as SketchPlane; } }
    }

    public class ModelCurve : CurveElement { }
    public class ModelLine : ModelCurve { }
    public class ModelArc : ModelCurve { }
    public class DetailCurve : CurveElement { }
    public class DetailLine : DetailCurve { }
    public class ViewPlan : View { }

    public class AssemblyInstance : Element { }

    public partial class Grid : Element
    {
        public Curve Curve { get { LocationCurve lc = location as LocationCurve; return lc == null ? null : lc.Curve; } }
    }
    public class ViewSection : View { }
    public partial class View3D : View { }
}
