// Stand-in of the CAD host's API (Autodesk.Revit.DB, .Plumbing, .Mechanical): MEP curves and the
// connectors of MEP curves and family instances. A curve has a connector at each end facing
// outward; a family instance has the connectors its model entry lists ("connectors":
// "x,y,z>dx,dy,dz;..." in the instance's own coordinates).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum Domain { DomainUndefined = 0, DomainHvac = 1, DomainElectrical = 2, DomainPiping = 3, DomainCableTrayConduit = 4 }

    public partial class Connector : APIObject
    {
        internal Connector(Element owner, int id, XYZ origin, XYZ direction)
        {
            Owner = owner; Id = id; Origin = origin;
            Transform t = Transform.Identity;
            XYZ z = direction.Normalize();
            XYZ x = Math.Abs(z.Z) < 0.9 ? XYZ.BasisZ.CrossProduct(z).Normalize() : XYZ.BasisX;
            t.Origin = origin; t.BasisZ = z; t.BasisX = x; t.BasisY = z.CrossProduct(x);
            CoordinateSystem = t;
        }

        public Element Owner { get; private set; }
        public int Id { get; private set; }
        public XYZ Origin { get; private set; }
        public Transform CoordinateSystem { get; private set; }
        /// <summary>
        /// Only piping or HVAC here: any owner that is not a pipe reports HVAC, while Revit reports
        /// the connector's own domain, such as electrical or cable tray.
        /// </summary>
        public Domain Domain { get { return Owner is Autodesk.Revit.DB.Plumbing.Pipe ? Domain.DomainPiping : Domain.DomainHvac; } }
        public ConnectorManager ConnectorManager { get { return new ConnectorManager(Owner); } }

        /// <summary>The connectors of other elements at the same point.</summary>
        public ConnectorSet AllRefs
        {
            get
            {
                // Connectors count as joined when their origins lie within 1e-6 of each other,
                // unlike Revit, where only connectors actually connected are referenced, however
                // close.
                ConnectorSet set = new ConnectorSet();
                foreach (Element e in Owner.Document.Elements.Where(e => e != Owner))
                    foreach (Connector c in ConnectorManager.Of(e)) if (c.Origin.IsAlmostEqualTo(Origin, 1e-6)) set.Insert(c);
                return set;
            }
        }

        public bool IsConnected { get { return !AllRefs.IsEmpty; } }
        public bool IsConnectedTo(Connector other) { return other.Owner != Owner && other.Origin.IsAlmostEqualTo(Origin, 1e-6); }
    }

    public class ConnectorSet : APIObject, IEnumerable<Connector>
    {
        internal readonly List<Connector> Items = new List<Connector>();
        public int Size { get { return Items.Count; } }
        public bool IsEmpty { get { return Items.Count == 0; } }
        public bool Insert(Connector c) { Items.Add(c); return true; }
        public ConnectorSetIterator ForwardIterator() { return new ConnectorSetIterator(Items); }
        public IEnumerator<Connector> GetEnumerator() { return Items.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return Items.GetEnumerator(); }
    }

    public class ConnectorSetIterator : APIObject, System.Collections.IEnumerator
    {
        private readonly List<Connector> items;
        private int index = -1;
        internal ConnectorSetIterator(List<Connector> items) { this.items = items; }
        public bool MoveNext() { index++; return index < items.Count; }
        public object Current { get { return items[index]; } }
        public void Reset() { index = -1; }
    }

    public class ConnectorManager : APIObject
    {
        private readonly Element owner;
        internal ConnectorManager(Element owner) { this.owner = owner; }
        public Element Owner { get { return owner; } }

        public ConnectorSet Connectors
        {
            get { ConnectorSet set = new ConnectorSet(); foreach (Connector c in Of(owner)) set.Insert(c); return set; }
        }

        internal static IEnumerable<Connector> Of(Element e)
        {
            LocationCurve lc = e.Location as LocationCurve;
            if (e is MEPCurve && lc != null)
            {
                XYZ a = lc.Curve.get_EndPoint(0), b = lc.Curve.get_EndPoint(1);
                yield return new Connector(e, 0, a, a - b);
                yield return new Connector(e, 1, b, b - a);
                yield break;
            }
            FamilyInstance fi = e as FamilyInstance;
            string list = e.Get<string>("connectors");
            if (fi == null || string.IsNullOrEmpty(list)) yield break;
            Transform t = fi.GetTransform();
            int id = 0;
            foreach (string item in list.Split(';'))
            {
                string[] parts = item.Split('>');
                yield return new Connector(e, id++, t.OfPoint(Autodesk.Revit.StandIn.ModelFile.ParseXYZ(parts[0])), t.OfVector(Autodesk.Revit.StandIn.ModelFile.ParseXYZ(parts[1])));
            }
        }
    }

    public class MEPModel : APIObject
    {
        internal MEPModel(Element owner) { ConnectorManager = new ConnectorManager(owner); }
        public ConnectorManager ConnectorManager { get; private set; }
    }

    public class MEPCurve : HostObject
    {
        public ConnectorManager ConnectorManager { get { return new ConnectorManager(this); } }
        public double Diameter { get { return Get<double>("diameter"); } }
        public double Width { get { return Get<double>("width"); } }
        public double Height { get { return Get<double>("height"); } }
    }

    public class MEPCurveType : ElementType { }

    public partial class FamilyInstance
    {
        public MEPModel MEPModel { get { return new MEPModel(this); } }
    }

    public class RevitLinkInstance : Instance
    {
        /// <summary>
        /// Always the identity here, unlike Revit, where a link instance returns its placement
        /// transform in the host model.
        /// </summary>
        public Transform GetTransform() { return Transform.Identity; }
        /// <summary>
        /// Always null here; in Revit this gives the linked model's document while the link is
        /// loaded.
        /// </summary>
        public Document GetLinkDocument() { return null; }
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public partial class Pipe : MEPCurve
    {
        public PipeType PipeType { get { return doc.GetElement(GetTypeId()) as PipeType; } }
    }

    public partial class PipeType : MEPCurveType { }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public class Duct : MEPCurve { }
    public class DuctType : MEPCurveType { }
}
