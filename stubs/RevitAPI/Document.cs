// Stand-in of the CAD host's API (Autodesk.Revit.DB): the document holding the in-memory model,
// transactions that restore the model on roll back, and the element transform utilities.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Document : APIObject
    {
        private readonly SortedDictionary<int, Element> elements = new SortedDictionary<int, Element>();
        private int nextId = 1;
        internal int OpenTransactions;

        public Document(Autodesk.Revit.ApplicationServices.Application application)
        {
            Application = application;
            Settings = new Settings();
            Create = new Autodesk.Revit.Creation.Document(this);
            Title = "Model";
            PathName = "";
            Open.Add(this);
        }

        public Autodesk.Revit.ApplicationServices.Application Application { get; private set; }
        public Autodesk.Revit.Creation.Document Create { get; private set; }
        public Settings Settings { get; private set; }
        public string Title { get; set; }
        public string PathName { get; set; }
        public bool IsFamilyDocument { get { return FamilyManager != null; } }
        /// <summary>
        /// Fixed false here; in Revit it is true for a document loaded as a link in another.
        /// </summary>
        public bool IsLinked { get { return false; } }
        public bool IsModifiable { get { return OpenTransactions > 0; } }
        public bool IsReadOnly { get { return false; } }
        public ProjectInfo ProjectInformation { get { return elements.Values.OfType<ProjectInfo>().FirstOrDefault(); } }
        /// <summary>
        /// With no view set as active this falls back to the first view of the model; in Revit
        /// ActiveView is null when no view is active, as for a document opened without the user
        /// interface.
        /// </summary>
        public View ActiveView { get { return GetElement(new ElementId(ActiveViewId)) as View ?? elements.Values.OfType<View>().FirstOrDefault(); } }
        internal int ActiveViewId = -1;

        internal IEnumerable<Element> Elements { get { return elements.Values; } }
        internal bool Contains(ElementId id) { return id != null && elements.ContainsKey(id.IntegerValue); }

        public Element get_Element(ElementId id) { return GetElement(id); }
        public Element get_Element(string uniqueId) { return GetElement(uniqueId); }
        public Element GetElement(ElementId id) { Element e; return id != null && elements.TryGetValue(id.IntegerValue, out e) ? e : null; }
        public Element GetElement(string uniqueId) { return elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId); }
        public Element GetElement(Reference reference) { return reference == null ? null : GetElement(reference.ElementId); }

        internal void CheckModifiable()
        {
            if (OpenTransactions == 0) throw new Autodesk.Revit.Exceptions.InvalidOperationException("Modification of the document is forbidden: no transaction is open.");
        }

        /// <summary>Adds an element made by the model file or a creation call; id 0 takes the next free id.</summary>
        internal T Add<T>(T e, int id = 0) where T : Element
        {
            if (id <= 0) id = nextId;
            nextId = Math.Max(nextId, id + 1);
            e.doc = this;
            e.Id = new ElementId(id);
            if (string.IsNullOrEmpty(e.UniqueId)) e.UniqueId = Guid.NewGuid().ToString() + "-" + id.ToString("x8");
            elements[id] = e;
            return e;
        }

        internal T New<T>(T e) where T : Element { CheckModifiable(); return Add(e); }

        /// <summary>Deletes the element and the elements hosted by it; returns every id deleted.</summary>
        public ICollection<ElementId> Delete(ElementId id)
        {
            CheckModifiable();
            List<ElementId> deleted = new List<ElementId>();
            DeleteRecursive(id, deleted);
            return deleted;
        }

        public ICollection<ElementId> Delete(Element element) { return Delete(element.Id); }

        public ICollection<ElementId> Delete(ICollection<ElementId> ids)
        {
            List<ElementId> deleted = new List<ElementId>();
            foreach (ElementId id in ids.ToList()) deleted.AddRange(Delete(id));
            return deleted;
        }

        private void DeleteRecursive(ElementId id, List<ElementId> deleted)
        {
            if (!elements.ContainsKey(id.IntegerValue)) return;
            elements.Remove(id.IntegerValue);
            deleted.Add(id);
            foreach (Element child in elements.Values.Where(e => id.Equals(e.Get<ElementId>("host"))).ToList()) DeleteRecursive(child.Id, deleted);
        }

        /// <summary>
        /// Empty here, while Revit updates the geometry and dependent values of changed elements.
        /// </summary>
        public void Regenerate() { }
        /// <summary>
        /// A document with no path is not written and still gives true here; Revit throws when
        /// saving a document that has never been saved to a file.
        /// </summary>
        public bool Save() { if (!string.IsNullOrEmpty(PathName)) Autodesk.Revit.StandIn.ModelFile.Save(this, PathName); return true; }

        /// <summary>A copy of the whole mutable state of the model, for a transaction's roll back.</summary>
        internal object TakeSnapshot()
        {
            Dictionary<int, object[]> snap = new Dictionary<int, object[]>();
            foreach (Element e in elements.Values)
                snap[e.Id.IntegerValue] = new object[] {
                    e, new Dictionary<string, object>(e.State), e.location == null ? null : e.location.Copy(),
                    e.OwnParameters.ToList(), e.OwnParameters.Select(p => p.value).ToList() };
            List<Tuple<Definition, ElementBinding, BuiltInParameterGroup>> bound = ParameterBindings.Items
                .Select(t => Tuple.Create(t.Item1, CopyBinding(t.Item2), t.Item3)).ToList();
            return new object[] { snap, nextId, bound };
        }

        internal void Restore(object snapshot)
        {
            object[] s = (object[])snapshot;
            Dictionary<int, object[]> snap = (Dictionary<int, object[]>)s[0];
            elements.Clear();
            foreach (KeyValuePair<int, object[]> kv in snap)
            {
                Element e = (Element)kv.Value[0];
                e.State = new Dictionary<string, object>((Dictionary<string, object>)kv.Value[1]);
                e.SetLocation(kv.Value[2] == null ? null : ((Location)kv.Value[2]).Copy());
                e.OwnParameters = ((List<Parameter>)kv.Value[3]).ToList();
                List<object> values = (List<object>)kv.Value[4];
                for (int i = 0; i < e.OwnParameters.Count; i++) e.OwnParameters[i].value = values[i];
                elements[kv.Key] = e;
            }
            nextId = (int)s[1];
            ParameterBindings.Items = ((List<Tuple<Definition, ElementBinding, BuiltInParameterGroup>>)s[2])
                .Select(t => Tuple.Create(t.Item1, CopyBinding(t.Item2), t.Item3)).ToList();
        }

        private static ElementBinding CopyBinding(ElementBinding b)
        {
            CategorySet categories = new CategorySet();
            foreach (Category c in b.Categories) categories.Insert(c);
            return b is TypeBinding ? (ElementBinding)new TypeBinding(categories) : new InstanceBinding(categories);
        }
    }

    public enum TransactionStatus { Uninitialized = 0, Started = 1, RolledBack = 2, Committed = 3, Pending = 4, Error = 5, Proceed = 6 }

    /// <summary>Shared start/commit/roll back of the three transaction kinds.</summary>
    public abstract class TransactionBase : APIObject
    {
        private readonly Document document;
        private object snapshot;
        private TransactionStatus status = TransactionStatus.Uninitialized;

        protected TransactionBase(Document document) { this.document = document; }

        /// <summary>
        /// Only a second start of the same object is refused here, and open ones are merely
        /// counted; Revit also refuses a Transaction while another is open in the document, and a
        /// SubTransaction when none is open.
        /// </summary>
        public TransactionStatus Start()
        {
            if (status == TransactionStatus.Started) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction has already been started.");
            snapshot = document.TakeSnapshot();
            document.OpenTransactions++;
            return status = TransactionStatus.Started;
        }

        public TransactionStatus Commit()
        {
            if (status != TransactionStatus.Started) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction has not been started.");
            if (this is Transaction) UpdaterRegistry.Run(document, snapshot);
            document.OpenTransactions--;
            return status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            if (status != TransactionStatus.Started) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction has not been started.");
            document.Restore(snapshot);
            document.OpenTransactions--;
            return status = TransactionStatus.RolledBack;
        }

        public TransactionStatus GetStatus() { return status; }
        public bool HasStarted() { return status != TransactionStatus.Uninitialized; }
        public bool HasEnded() { return status == TransactionStatus.Committed || status == TransactionStatus.RolledBack; }
        public bool IsValidObject { get { return true; } }

        public new void Dispose()
        {
            if (status == TransactionStatus.Started) RollBack();
        }
    }

    public class Transaction : TransactionBase
    {
        public Transaction(Document document) : base(document) { }
        public Transaction(Document document, string name) : base(document) { Name = name; }
        public string Name { get; set; }
        public TransactionStatus Start(string name) { Name = name; return Start(); }
    }

    public class SubTransaction : TransactionBase
    {
        public SubTransaction(Document document) : base(document) { }
    }

    public class TransactionGroup : TransactionBase
    {
        public TransactionGroup(Document document) : base(document) { }
        /// <summary>
        /// The name is dropped here, unlike Revit, which gives the group this name.
        /// </summary>
        public TransactionGroup(Document document, string name) : base(document) { }
        public TransactionStatus Assimilate() { return Commit(); }
    }

    public static partial class ElementTransformUtils
    {
        public static void RotateElement(Document document, ElementId id, Line axis, double angle)
        {
            document.CheckModifiable();
            Element e = document.GetElement(id);
            if (e == null || e.Location == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The element cannot be rotated.");
            e.Location.Rotate(axis, angle);
        }

        public static void MoveElement(Document document, ElementId id, XYZ translation)
        {
            document.CheckModifiable();
            Element e = document.GetElement(id);
            if (e == null || e.Location == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The element cannot be moved.");
            e.Location.Move(translation);
        }

        /// <summary>Copies the element, its parameters and the elements it hosts, moved by the translation.</summary>
        public static ICollection<ElementId> CopyElement(Document document, ElementId id, XYZ translation)
        {
            document.CheckModifiable();
            List<ElementId> ids = new List<ElementId>();
            Element e = document.GetElement(id);
            if (e == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The element does not exist.");
            Element copy = Copy(document, e, translation, null);
            ids.Add(copy.Id);
            foreach (Element hosted in document.Elements.Where(h => id.Equals(h.Get<ElementId>("host"))).ToList())
                ids.Add(Copy(document, hosted, translation, copy.Id).Id);
            return ids;
        }

        private static Element Copy(Document document, Element e, XYZ translation, ElementId newHost)
        {
            Element copy = (Element)Activator.CreateInstance(e.GetType());
            copy.State = new Dictionary<string, object>(e.State);
            if (newHost != null) copy.Put("host", newHost);
            document.Add(copy);
            foreach (Parameter p in e.OwnParameters)
            {
                Parameter q = new Parameter(copy, p.Definition, p.StorageType, p.BuiltIn) { value = p.value, readOnly = p.readOnly };
                q.DisplayUnitType = p.DisplayUnitType;
                copy.OwnParameters.Add(q);
            }
            if (e.Location != null)
            {
                copy.SetLocation(e.Location.Copy());
                copy.Location.Move(translation);
            }
            return copy;
        }
    }
}
