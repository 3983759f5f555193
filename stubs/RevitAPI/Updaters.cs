// Stand-in of the CAD host's API (Autodesk.Revit.DB): dynamic model updaters. UpdaterRegistry keeps
// the registered updaters and their triggers (an element filter and a change type); when a
// transaction commits, every updater with a trigger that matches an element the transaction added,
// deleted or moved runs inside it, before it closes. Changes made by updaters trigger none again.
// Grids keep unique names, as in the host.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// ChangePriority has only this member in this stub, while the host's enum has several more.
    /// </summary>
    public enum ChangePriority { GridsLevelsReferencePlanes = 1 }

    public interface IUpdater
    {
        void Execute(UpdaterData data);
        string GetAdditionalInformation();
        ChangePriority GetChangePriority();
        UpdaterId GetUpdaterId();
        string GetUpdaterName();
    }

    public class UpdaterId : APIObject
    {
        public UpdaterId(AddInId addInId, Guid updaterGuid) { AddInId = addInId; Guid = updaterGuid; }
        internal AddInId AddInId;
        internal Guid Guid;
        public Guid GetGUID() { return Guid; }
        public override bool Equals(object obj) { UpdaterId o = obj as UpdaterId; return o != null && o.Guid == Guid && o.AddInId.Guid == AddInId.Guid; }
        public override int GetHashCode() { return Guid.GetHashCode(); }
    }

    /// <summary>
    /// Updaters get only the document from this stub's UpdaterData, unlike the host's, which also
    /// gives the added, deleted and modified element ids.
    /// </summary>
    public class UpdaterData : APIObject
    {
        private readonly Document document;
        internal UpdaterData(Document document) { this.document = document; }
        public Document GetDocument() { return document; }
    }

    public class ChangeType : APIObject
    {
        internal enum Kind { Addition, Deletion, Geometry }
        internal readonly Kind What;
        internal ChangeType(Kind what) { What = what; }
    }

    public partial class Element
    {
        public static ChangeType GetChangeTypeElementAddition() { return new ChangeType(ChangeType.Kind.Addition); }
        public static ChangeType GetChangeTypeElementDeletion() { return new ChangeType(ChangeType.Kind.Deletion); }
        public static ChangeType GetChangeTypeGeometry() { return new ChangeType(ChangeType.Kind.Geometry); }
    }

    public static class UpdaterRegistry
    {
        private static readonly List<IUpdater> updaters = new List<IUpdater>();
        private static readonly List<Tuple<UpdaterId, ElementFilter, ChangeType>> triggers = new List<Tuple<UpdaterId, ElementFilter, ChangeType>>();
        private static bool running;

        public static bool IsUpdaterRegistered(UpdaterId id) { return updaters.Any(u => u.GetUpdaterId().Equals(id)); }

        public static void RegisterUpdater(IUpdater updater)
        {
            if (IsUpdaterRegistered(updater.GetUpdaterId())) throw new Autodesk.Revit.Exceptions.ArgumentException("The updater is already registered.");
            updaters.Add(updater);
        }

        public static void UnregisterUpdater(UpdaterId id)
        {
            if (!IsUpdaterRegistered(id)) throw new Autodesk.Revit.Exceptions.ArgumentException("The updater is not registered.");
            updaters.RemoveAll(u => u.GetUpdaterId().Equals(id));
            triggers.RemoveAll(t => t.Item1.Equals(id));
        }

        public static void AddTrigger(UpdaterId id, ElementFilter filter, ChangeType change)
        {
            if (!IsUpdaterRegistered(id)) throw new Autodesk.Revit.Exceptions.ArgumentException("The updater is not registered.");
            triggers.Add(Tuple.Create(id, filter, change));
        }

        /// <summary>Called as a transaction commits: runs the updaters that the changes since the snapshot trigger.</summary>
        internal static void Run(Document document, object snapshot)
        {
            if (running || updaters.Count == 0) return;
            Dictionary<int, object[]> before = (Dictionary<int, object[]>)((object[])snapshot)[0];
            List<Tuple<ChangeType.Kind, Element>> changes = new List<Tuple<ChangeType.Kind, Element>>();
            foreach (Element e in document.Elements)
            {
                object[] old;
                // A geometry change is seen here only when an element's location point, rotation
                // or curve moves, so a change of shape that leaves the location as it was triggers
                // nothing, unlike in the host.
                if (!before.TryGetValue(e.Id.IntegerValue, out old)) changes.Add(Tuple.Create(ChangeType.Kind.Addition, e));
                else if (Describe((Location)old[2]) != Describe(e.Location)) changes.Add(Tuple.Create(ChangeType.Kind.Geometry, e));
            }
            foreach (KeyValuePair<int, object[]> kv in before)
                if (!document.Contains(new ElementId(kv.Key))) changes.Add(Tuple.Create(ChangeType.Kind.Deletion, (Element)kv.Value[0]));

            running = true;
            try
            {
                // Updaters run in the order they were registered, not ordered by their change
                // priority as in the host.
                foreach (IUpdater updater in updaters.ToList())
                    if (triggers.Any(t => t.Item1.Equals(updater.GetUpdaterId()) && changes.Any(c => c.Item1 == t.Item3.What && t.Item2.PassesElement(c.Item2))))
                    {
                        // The host reports an updater's failure and goes on, as it does here.
                        try { updater.Execute(new UpdaterData(document)); }
                        catch (Exception ex) { Console.Error.WriteLine("Updater " + updater.GetUpdaterName() + " failed: " + ex.Message); }
                    }
            }
            finally
            {
                running = false;
            }
        }

        private static string Describe(Location location)
        {
            LocationPoint lp = location as LocationPoint;
            if (lp != null) return lp.Point + " " + lp.Rotation.ToString("R");
            LocationCurve lc = location as LocationCurve;
            if (lc != null) return lc.Curve.get_EndPoint(0) + " " + lc.Curve.get_EndPoint(1) + " " + lc.Curve.Evaluate(0.5, true);
            return "";
        }
    }

    public partial class Grid
    {
        /// <summary>A grid's name is unique among the grids of the document.</summary>
        public override string Name
        {
            get { return base.Name; }
            set
            {
                if (doc != null && doc.Elements.Any(e => e is Grid && e != this && e.Name == value)) throw new Autodesk.Revit.Exceptions.ArgumentException("The name " + value + " is already in use.");
                base.Name = value;
            }
        }
    }
}
