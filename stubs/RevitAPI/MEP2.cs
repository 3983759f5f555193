// Stand-in of the CAD host's API (Autodesk.Revit.DB, .Plumbing): the flow direction of connectors.
// A MEP curve's model entry may carry flow="0>1" (the flow enters at its start, connector 0, and
// leaves at its end) or flow="1>0"; a family instance may carry directions="In;Out;Out", one per
// connector in the order of its "connectors". Without these a connector is bidirectional.
using System;

namespace Autodesk.Revit.DB
{
    public enum FlowDirectionType { Bidirectional = 0, In = 1, Out = 2 }

    public partial class Connector
    {
        public FlowDirectionType Direction
        {
            get
            {
                if (Owner is MEPCurve)
                {
                    string flow = Owner.Get<string>("flow");
                    if (string.IsNullOrEmpty(flow)) return FlowDirectionType.Bidirectional;
                    return flow.StartsWith(Id.ToString()) ? FlowDirectionType.In : FlowDirectionType.Out;
                }
                string directions = Owner.Get<string>("directions");
                if (string.IsNullOrEmpty(directions)) return FlowDirectionType.Bidirectional;
                string[] items = directions.Split(';');
                return Id < items.Length ? (FlowDirectionType)Enum.Parse(typeof(FlowDirectionType), items[Id]) : FlowDirectionType.Bidirectional;
            }
        }
    }
}

namespace Autodesk.Revit.DB
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Globalization;

    /// <summary>A size of a pipe segment, in feet.</summary>
    public class MEPSize : APIObject
    {
        public MEPSize(double nominalDiameter, double innerDiameter, double outerDiameter, bool usedInSizeLists, bool usedInSizing)
        {
            NominalDiameter = nominalDiameter; InnerDiameter = innerDiameter; OuterDiameter = outerDiameter;
        }
        public double NominalDiameter { get; private set; }
        public double InnerDiameter { get; private set; }
        public double OuterDiameter { get; private set; }
    }

    public enum RoutingPreferenceErrorLevel { None = 0, OnlyErrors = 1, ErrorsAndWarnings = 2 }
    public enum RoutingPreferenceRuleGroupType { Undefined = -1, Segments = 0, Elbows = 1, Junctions = 2, Crosses = 3, Transitions = 4, Unions = 5, MechanicalJoints = 6, TransitionsRectangularToRound = 7, TransitionsRectangularToOval = 8, TransitionsOvalToRound = 9, Caps = 10 }

    public class RoutingConditions : APIObject
    {
        public RoutingConditions(RoutingPreferenceErrorLevel errorLevel) { }
    }

    /// <summary>The routing preferences of a pipe type: its model entry's "segment" id.</summary>
    public class RoutingPreferenceManager : APIObject
    {
        private readonly Element owner;
        internal RoutingPreferenceManager(Element owner) { this.owner = owner; }
        public ElementId GetMEPPartId(RoutingPreferenceRuleGroupType groupType, RoutingConditions conditions)
        {
            string id = groupType == RoutingPreferenceRuleGroupType.Segments ? owner.Get<string>("segment") : null;
            return id == null ? ElementId.InvalidElementId : new ElementId(int.Parse(id, CultureInfo.InvariantCulture));
        }
    }

    public partial class Connector
    {
        /// <summary>The element's line when it is a MEP curve.</summary>
        internal Line OwnerLine { get { LocationCurve lc = Owner.Location as LocationCurve; return lc == null ? null : lc.Curve as Line; } }
    }
}

namespace Autodesk.Revit.Creation
{
    using System.Linq;
    using Autodesk.Revit.DB;

    /// <summary>Fittings: a family instance at the connectors' point with a connector facing each of them.</summary>
    public partial class Document
    {
        private FamilyInstance NewFitting(string name, params Connector[] connectors)
        {
            XYZ origin = connectors[0].Origin;
            if (connectors.Any(c => !c.Origin.IsAlmostEqualTo(origin, 1e-6))) throw new Autodesk.Revit.Exceptions.ArgumentException("The connectors do not meet at one point.");
            FamilyInstance fi = document.New(new FamilyInstance());
            fi.Put("name", name);
            fi.Put("category", new ElementId(connectors[0].Domain == Domain.DomainPiping ? BuiltInCategory.OST_PipeFitting : BuiltInCategory.OST_DuctFitting));
            if (connectors[0].Owner.LevelId != ElementId.InvalidElementId) fi.Put("level", connectors[0].Owner.LevelId);
            fi.Put("connectors", string.Join(";", connectors.Select(c => "0,0,0>" + Format(-c.CoordinateSystem.BasisZ)).ToArray()));
            fi.SetLocation(new LocationPoint(origin, 0));
            return fi;
        }

        private static string Format(XYZ v)
        {
            return string.Join(",", new[] { v.X, v.Y, v.Z }.Select(d => d.ToString("R", System.Globalization.CultureInfo.InvariantCulture)).ToArray());
        }

        public FamilyInstance NewTeeFitting(Connector connector1, Connector connector2, Connector connector3) { return NewFitting("Tee", connector1, connector2, connector3); }
        public FamilyInstance NewCrossFitting(Connector connector1, Connector connector2, Connector connector3, Connector connector4) { return NewFitting("Cross", connector1, connector2, connector3, connector4); }
        public FamilyInstance NewElbowFitting(Connector connector1, Connector connector2) { return NewFitting("Elbow", connector1, connector2); }
        public FamilyInstance NewTransitionFitting(Connector connector1, Connector connector2) { return NewFitting("Transition", connector1, connector2); }
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    public partial class Pipe
    {
        /// <summary>A pipe placeholder of the type on the level from the start to the end point.</summary>
        public static Pipe CreatePlaceholder(Autodesk.Revit.DB.Document document, ElementId pipeTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint)
        {
            Pipe pipe = document.New(new Pipe());
            Element type = document.GetElement(pipeTypeId);
            pipe.Put("name", type == null ? "" : type.Name);
            pipe.Put("type", pipeTypeId);
            pipe.Put("level", levelId);
            pipe.Put("category", new ElementId(BuiltInCategory.OST_PlaceHolderPipes));
            pipe.SetLocation(new LocationCurve(Line.CreateBound(startPoint, endPoint)));
            return pipe;
        }
    }

    /// <summary>A pipe type's material ("material") and schedule type ("schedule"), and its routing preferences.</summary>
    public partial class PipeType
    {
        public Material Material { get { return Document.GetElement(IdOf("material")) as Material; } }
        public PipeScheduleType Class { get { return Document.GetElement(IdOf("schedule")) as PipeScheduleType; } }
        public RoutingPreferenceManager RoutingPreferenceManager { get { return new RoutingPreferenceManager(this); } }
        private ElementId IdOf(string key) { string v = Get<string>(key); return v == null ? ElementId.InvalidElementId : new ElementId(int.Parse(v, CultureInfo.InvariantCulture)); }
    }

    public class PipeScheduleType : ElementType { }

    /// <summary>A pipe segment: its schedule type ("schedule") and its nominal sizes in feet ("sizes": "d;d;...").</summary>
    public class PipeSegment : ElementType
    {
        public ElementId ScheduleTypeId { get { string v = Get<string>("schedule"); return v == null ? ElementId.InvalidElementId : new ElementId(int.Parse(v, CultureInfo.InvariantCulture)); } }
        public ICollection<MEPSize> GetSizes()
        {
            string sizes = Get<string>("sizes") ?? "";
            return sizes.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(s => double.Parse(s, CultureInfo.InvariantCulture)).Select(d => new MEPSize(d, d, d, true, true)).ToList();
        }
    }

    /// <summary>
    /// Connecting placeholders: the connectors must meet at one point; for a tee the first two
    /// must be the collinear run and the third the branch, for a cross the first two and the last
    /// two collinear. Otherwise the call throws, as the host does.
    /// </summary>
    public static class PlumbingUtils
    {
        private static bool Collinear(Connector a, Connector b)
        {
            return a.CoordinateSystem.BasisZ.CrossProduct(b.CoordinateSystem.BasisZ).IsZeroLength();
        }

        private static void Check(bool ok)
        {
            if (!ok) throw new Autodesk.Revit.Exceptions.ArgumentException("The placeholders cannot be connected in this way.");
        }

        public static bool ConnectPipePlaceholdersAtTee(Autodesk.Revit.DB.Document document, Connector connector1, Connector connector2, Connector connector3)
        {
            Check(connector1.IsConnectedTo(connector2) && connector1.IsConnectedTo(connector3) && Collinear(connector1, connector2) && !Collinear(connector1, connector3));
            return true;
        }

        public static bool ConnectPipePlaceholdersAtCross(Autodesk.Revit.DB.Document document, Connector connector1, Connector connector2, Connector connector3, Connector connector4)
        {
            Check(connector1.IsConnectedTo(connector2) && connector1.IsConnectedTo(connector3) && connector1.IsConnectedTo(connector4)
                && Collinear(connector1, connector2) && Collinear(connector3, connector4) && !Collinear(connector1, connector3));
            return true;
        }

        /// <summary>The first placeholder crosses the point where the other two, collinear, end.</summary>
        public static bool ConnectPipePlaceholdersAtCross(Autodesk.Revit.DB.Document document, ElementId placeholder1Id, ElementId placeholder2Id, ElementId placeholder3Id)
        {
            Line l1 = (Line)((LocationCurve)document.GetElement(placeholder1Id).Location).Curve;
            Line l2 = (Line)((LocationCurve)document.GetElement(placeholder2Id).Location).Curve;
            Line l3 = (Line)((LocationCurve)document.GetElement(placeholder3Id).Location).Curve;
            XYZ p = new[] { l2.get_EndPoint(0), l2.get_EndPoint(1) }.FirstOrDefault(a => a.IsAlmostEqualTo(l3.get_EndPoint(0), 1e-6) || a.IsAlmostEqualTo(l3.get_EndPoint(1), 1e-6));
            Check(p != null && l2.Direction.CrossProduct(l3.Direction).IsZeroLength() && l1.Distance(p) < 1e-6);
            return true;
        }

        /// <summary>Two placeholders that cross each other.</summary>
        public static bool ConnectPipePlaceholdersAtCross(Autodesk.Revit.DB.Document document, ElementId placeholder1Id, ElementId placeholder2Id)
        {
            Curve c1 = ((LocationCurve)document.GetElement(placeholder1Id).Location).Curve;
            Curve c2 = ((LocationCurve)document.GetElement(placeholder2Id).Location).Curve;
            IntersectionResultArray results;
            Check(c1.Intersect(c2, out results) == SetComparisonResult.Overlap);
            return true;
        }
    }
}
