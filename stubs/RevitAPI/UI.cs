// Stand-in of the CAD host's API (Autodesk.Revit.UI, .UI.Selection, .Attributes): the application
// and document of the user interface, the selection with its picks, and the command interfaces.
// Picks take the next queued entries (set by the host stand-in) that the filter allows; when none
// is left they throw OperationCanceledException, as Esc does in the host.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Automatic = 0, Manual = 1, ReadOnly = 2 }
    public enum RegenerationOption { Automatic = 0, Manual = 1 }
    public enum JournalingMode { UsingCommandData = 0, NoCommandData = 1 }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        public TransactionMode Mode { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option) { Option = option; }
        public RegenerationOption Option { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class JournalingAttribute : Attribute
    {
        public JournalingAttribute(JournalingMode mode) { Mode = mode; }
        public JournalingMode Mode { get; private set; }
    }
}

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public class UIControlledApplication : APIObject
    {
        public UIControlledApplication(Autodesk.Revit.ApplicationServices.Application application) { ControlledApplication = application; }
        public Autodesk.Revit.ApplicationServices.Application ControlledApplication { get; private set; }
        /// <summary>
        /// A fixed empty GUID here, unlike Revit, which gives the id of the running add-in;
        /// UIApplication.ActiveAddInId does the same.
        /// </summary>
        public AddInId ActiveAddInId { get { return new AddInId(Guid.Empty); } }
    }

    public class AddInId : APIObject
    {
        public AddInId(Guid guid) { Guid = guid; }
        public Guid Guid { get; private set; }
        public Guid GetGUID() { return Guid; }
    }

    public class ExternalCommandData : APIObject
    {
        public ExternalCommandData(UIApplication application) { Application = application; JournalData = new Dictionary<string, string>(); }
        public UIApplication Application { get; private set; }
        public IDictionary<string, string> JournalData { get; private set; }
        public View View { get { return Application.ActiveUIDocument.Document.ActiveView; } }
    }

    public class UIApplication : APIObject
    {
        public UIApplication(Autodesk.Revit.ApplicationServices.Application application) { Application = application; }
        public Autodesk.Revit.ApplicationServices.Application Application { get; private set; }
        public UIDocument ActiveUIDocument { get; set; }
        public AddInId ActiveAddInId { get { return new AddInId(Guid.Empty); } }
    }

    public partial class UIDocument : APIObject
    {
        public UIDocument(Document document) { Document = document; Selection = Autodesk.Revit.UI.Selection.Selection.Of(document); }
        public Document Document { get; private set; }
        public Selection.Selection Selection { get; private set; }
        public View ActiveView { get { return Document.ActiveView; } }
        /// <summary>
        /// These do nothing here, unlike Revit, which redraws the view or zooms it to show the
        /// elements.
        /// </summary>
        public void RefreshActiveView() { }
        public void ShowElements(Element element) { }
        public void ShowElements(ElementSet elements) { }
        public void ShowElements(ICollection<ElementId> ids) { }
    }

    public enum TaskDialogResult { None = 0, Ok = 1, Cancel = 2, Retry = 4, Yes = 6, No = 7, Close = 8 }
    [Flags] public enum TaskDialogCommonButtons { None = 0, Ok = 1, Yes = 2, No = 4, Cancel = 8, Retry = 16, Close = 32 }

    /// <summary>A host message shown as a Windows Forms message box.</summary>
    public class TaskDialog : APIObject
    {
        public TaskDialog(string title) { Title = title; }
        public string Title { get; set; }
        public string MainInstruction { get; set; }
        public string MainContent { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; }

        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            System.Windows.Forms.MessageBox.Show(mainInstruction, title);
            return TaskDialogResult.Close;
        }

        public static TaskDialogResult Show(string title, string mainInstruction, TaskDialogCommonButtons buttons)
        {
            // Retry and Close are never offered, and No shows only beside Yes, unlike Revit, which
            // shows each requested button; an OK or any other answer maps to Ok.
            System.Windows.Forms.MessageBoxButtons b = (buttons & TaskDialogCommonButtons.Yes) != 0
                ? ((buttons & TaskDialogCommonButtons.Cancel) != 0 ? System.Windows.Forms.MessageBoxButtons.YesNoCancel : System.Windows.Forms.MessageBoxButtons.YesNo)
                : (buttons & TaskDialogCommonButtons.Cancel) != 0 ? System.Windows.Forms.MessageBoxButtons.OKCancel : System.Windows.Forms.MessageBoxButtons.OK;
            switch (System.Windows.Forms.MessageBox.Show(mainInstruction, title, b))
            {
                case System.Windows.Forms.DialogResult.Yes: return TaskDialogResult.Yes;
                case System.Windows.Forms.DialogResult.No: return TaskDialogResult.No;
                case System.Windows.Forms.DialogResult.Cancel: return TaskDialogResult.Cancel;
                default: return TaskDialogResult.Ok;
            }
        }

        /// <summary>
        /// Instruction and content share one message text here, while Revit shows them in separate
        /// areas of the dialog.
        /// </summary>
        public TaskDialogResult Show() { return Show(Title, (MainInstruction + "\n" + MainContent).Trim(), CommonButtons); }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType { Nothing = 0, Element = 1, PointOnElement = 2, Edge = 3, Face = 4, LinkedElement = 5, Subelement = 6 }

    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);
        bool AllowReference(Reference reference, XYZ position);
    }

    public class SelElementSet : ElementSet
    {
        public static SelElementSet Create() { return new SelElementSet(); }
        public void Add(Element e) { Insert(e); }
        public void Remove(Element e) { Erase(e); }
    }

    public partial class Selection : APIObject
    {
        private readonly Document document;
        private SelElementSet elements = new SelElementSet();
        /// <summary>Pick answers in order: an element id (picked at "id@x,y,z"), or a point "x,y,z" in feet.</summary>
        public readonly List<string> PendingPicks = new List<string>();
        private XYZ pickedPoint;

        internal Selection(Document document) { this.document = document; }

        /// <summary>The selected elements; elements deleted since they were selected are left out.</summary>
        public SelElementSet Elements
        {
            get
            {
                foreach (Element e in elements.ToList()) if (!e.IsValidObject) elements.Erase(e);
                return elements;
            }
            set { elements = value ?? new SelElementSet(); }
        }

        public ICollection<ElementId> GetElementIds() { return Elements.Select(e => e.Id).ToList(); }

        public void SetElementIds(ICollection<ElementId> ids)
        {
            SelElementSet set = new SelElementSet();
            foreach (ElementId id in ids) { Element e = document.GetElement(id); if (e != null) set.Insert(e); }
            elements = set;
        }

        private Element TakeElement(ISelectionFilter filter)
        {
            for (int i = 0; i < PendingPicks.Count; i++)
            {
                int id;
                string[] at = PendingPicks[i].Split('@');
                if (!int.TryParse(at[0], out id)) continue;
                Element e = document.GetElement(new ElementId(id));
                if (e == null || (filter != null && !filter.AllowElement(e))) continue;
                PendingPicks.RemoveAt(i);
                pickedPoint = at.Length > 1 ? Autodesk.Revit.StandIn.ModelFile.ParseXYZ(at[1]) : CentreOf(e);
                return e;
            }
            return null;
        }

        public Reference PickObject(ObjectType type) { return PickObject(type, null, null); }
        public Reference PickObject(ObjectType type, string prompt) { return PickObject(type, null, prompt); }
        public Reference PickObject(ObjectType type, ISelectionFilter filter) { return PickObject(type, filter, null); }

        public Reference PickObject(ObjectType type, ISelectionFilter filter, string prompt)
        {
            // The object type and prompt are ignored and the reference always names a whole
            // element, unlike Revit, where the type decides whether an element, face, edge or
            // point on an element is picked.
            Element e = TakeElement(filter);
            if (e == null) throw new Autodesk.Revit.Exceptions.OperationCanceledException("The pick was cancelled.");
            return new Reference(e) { GlobalPoint = pickedPoint };
        }

        public IList<Reference> PickObjects(ObjectType type) { return PickObjects(type, null, null); }
        public IList<Reference> PickObjects(ObjectType type, string prompt) { return PickObjects(type, null, prompt); }
        public IList<Reference> PickObjects(ObjectType type, ISelectionFilter filter) { return PickObjects(type, filter, null); }

        /// <summary>Takes every queued element the filter allows; none allowed counts as cancelling.</summary>
        public IList<Reference> PickObjects(ObjectType type, ISelectionFilter filter, string prompt)
        {
            List<Reference> refs = new List<Reference>();
            Element e;
            while ((e = TakeElement(filter)) != null) refs.Add(new Reference(e) { GlobalPoint = pickedPoint });
            if (refs.Count == 0) throw new Autodesk.Revit.Exceptions.OperationCanceledException("The pick was cancelled.");
            return refs;
        }

        public IList<Element> PickElementsByRectangle() { return PickElementsByRectangle(null, null); }
        public IList<Element> PickElementsByRectangle(string prompt) { return PickElementsByRectangle(null, prompt); }
        public IList<Element> PickElementsByRectangle(ISelectionFilter filter) { return PickElementsByRectangle(filter, null); }
        /// <summary>
        /// No rectangle is drawn here; the queued picks the filter allows are taken, as PickObjects
        /// does.
        /// </summary>
        public IList<Element> PickElementsByRectangle(ISelectionFilter filter, string prompt) { return PickObjects(ObjectType.Element, filter, prompt).Select(r => document.GetElement(r.ElementId)).ToList(); }

        public XYZ PickPoint() { return PickPoint(null); }

        public XYZ PickPoint(string prompt)
        {
            for (int i = 0; i < PendingPicks.Count; i++)
            {
                string[] parts = PendingPicks[i].Split(',');
                if (parts.Length != 3) continue;
                PendingPicks.RemoveAt(i);
                double[] v = parts.Select(p => double.Parse(p, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                return new XYZ(v[0], v[1], v[2]);
            }
            throw new Autodesk.Revit.Exceptions.OperationCanceledException("The pick was cancelled.");
        }

        private static XYZ CentreOf(Element e)
        {
            LocationPoint lp = e.Location as LocationPoint;
            if (lp != null) return lp.Point;
            LocationCurve lc = e.Location as LocationCurve;
            return lc != null ? lc.Curve.Evaluate(0.5, true) : XYZ.Zero;
        }
    }
}
