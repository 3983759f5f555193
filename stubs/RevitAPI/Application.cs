// Stand-in of the CAD host's API (Autodesk.Revit.ApplicationServices, Autodesk.Revit.Creation):
// the application object and the creation calls the add-in makes.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application : APIObject
    {
        public Application() { Create = new Autodesk.Revit.Creation.Application(); Language = LanguageType.English_USA; }
        public Autodesk.Revit.Creation.Application Create { get; private set; }
        /// <summary>
        /// This is a fixed value here, while Revit reports the version that is running.
        /// </summary>
        public string VersionNumber { get { return "2013"; } }
        public string VersionName { get { return "Host stand-in 2013"; } }
        /// <summary>
        /// The constructor fixes this at English_USA, while Revit reports the language its
        /// interface runs in.
        /// </summary>
        public LanguageType Language { get; private set; }
        public string SharedParametersFilename { get; set; }
        public string Username { get { return Environment.UserName; } }

        /// <summary>The folder of the user's host settings (keyboard shortcuts): here the host stand-in's own folder.</summary>
        public string CurrentUsersDataFolderPath { get { return System.IO.Path.GetDirectoryName(new Uri(typeof(Application).Assembly.CodeBase).LocalPath); } }

        /// <summary>The shared-parameter file named by SharedParametersFilename; null when there is no such file.</summary>
        public DefinitionFile OpenSharedParameterFile() { return DefinitionFile.Open(SharedParametersFilename); }
    }

    /// <summary>
    /// Revit defines more languages than the three listed here.
    /// </summary>
    public enum LanguageType { Unknown = -1, English_USA = 0, German = 1, Russian = 10 }
}

namespace Autodesk.Revit.Creation
{
    public partial class Application : APIObject
    {
        public Line NewLineBound(XYZ start, XYZ end)
        {
            if (start.IsAlmostEqualTo(end)) throw new Autodesk.Revit.Exceptions.ArgumentException("The points are too close to each other.");
            return Line.CreateBound(start, end);
        }

        /// <summary>
        /// The bound flag is ignored and the line is always bound, while Revit makes an unbound
        /// line when the flag is false.
        /// </summary>
        public Line NewLine(XYZ start, XYZ end, bool bound) { return NewLineBound(start, end); }
        public Arc NewArc(XYZ end0, XYZ end1, XYZ pointOnArc) { return Arc.Create(end0, end1, pointOnArc); }
        public Arc NewArc(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis) { return Arc.Create(center, radius, startAngle, endAngle, xAxis, yAxis); }
        public Line NewLineUnbound(XYZ origin, XYZ direction) { return Line.CreateUnbound(origin, direction); }
        public Options NewGeometryOptions() { return new Options(); }
        public XYZ NewXYZ(double x, double y, double z) { return new XYZ(x, y, z); }
        public Plane NewPlane(XYZ normal, XYZ origin) { return new Plane(normal, origin); }
        /// <summary>
        /// Only the cross product of the two vectors is passed on, as the normal, while Revit keeps
        /// the given vectors as the plane's X and Y axes.
        /// </summary>
        public Plane NewPlane(XYZ xVec, XYZ yVec, XYZ origin) { return new Plane(xVec.CrossProduct(yVec), origin); }
        public CategorySet NewCategorySet() { return new CategorySet(); }
        public InstanceBinding NewInstanceBinding(CategorySet categories) { return new InstanceBinding(categories); }
        public InstanceBinding NewInstanceBinding() { return new InstanceBinding(); }
        public TypeBinding NewTypeBinding(CategorySet categories) { return new TypeBinding(categories); }
        public TypeBinding NewTypeBinding() { return new TypeBinding(); }
        public ElementSet NewElementSet() { return new ElementSet(); }
        public CurveArray NewCurveArray() { return new CurveArray(); }
    }

    public partial class Document : APIObject
    {
        private readonly Autodesk.Revit.DB.Document document;
        internal Document(Autodesk.Revit.DB.Document document) { this.document = document; }

        public SketchPlane NewSketchPlane(Plane plane)
        {
            SketchPlane sp = document.New(new SketchPlane());
            sp.Put("plane", plane);
            return sp;
        }

        /// <summary>A model line for a straight curve, else a model arc, drawn on the sketch plane.</summary>
        public ModelCurve NewModelCurve(Curve curve, SketchPlane sketchPlane)
        {
            // Any curve that is not a Line becomes a model arc here, while Revit picks the model
            // curve class by the kind of curve, such as an ellipse or a spline.
            ModelCurve mc = curve is Line ? (ModelCurve)new ModelLine() : new ModelArc();
            document.New(mc);
            mc.Put("category", new ElementId(BuiltInCategory.OST_Lines));
            mc.Put("sketchPlane", sketchPlane.Id);
            mc.SetLocation(new LocationCurve(curve));
            return mc;
        }

        private FamilyInstance Place(FamilySymbol symbol, XYZ location, XYZ referenceDirection, Element host, Level level, Autodesk.Revit.DB.Structure.StructuralType structuralType)
        {
            FamilyInstance fi = document.New(new FamilyInstance());
            fi.Put("name", symbol.Name);
            fi.Put("type", symbol.Id);
            ElementId category = symbol.Get<ElementId>("category");
            if (category != null) fi.Put("category", category);
            if (host != null) fi.Put("host", host.Id);
            if (level != null) fi.Put("level", level.Id);
            else if (host != null && host.LevelId != ElementId.InvalidElementId) fi.Put("level", host.LevelId);
            if (structuralType != Autodesk.Revit.DB.Structure.StructuralType.NonStructural) fi.Put("structuralType", structuralType);
            double rotation = referenceDirection == null || referenceDirection.IsZeroLength() ? 0 : Math.Atan2(referenceDirection.Y, referenceDirection.X);
            fi.SetLocation(new LocationPoint(location, rotation));
            return fi;
        }

        /// <summary>An instance of the symbol at the point on the face or plane of the reference, its hand along the direction.</summary>
        public FamilyInstance NewFamilyInstance(Reference reference, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            // Here the face itself is not used and the referenced element becomes the host, with
            // the rotation taken from the direction's plan angle (0,1,0 gives π/2), while Revit
            // places the instance on the referenced face.
            return Place(symbol, location, referenceDirection, reference == null ? null : reference.Element, null, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
        }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Autodesk.Revit.DB.Structure.StructuralType structuralType)
        {
            return Place(symbol, location, null, null, null, structuralType);
        }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, Autodesk.Revit.DB.Structure.StructuralType structuralType)
        {
            return Place(symbol, location, null, null, level, structuralType);
        }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Autodesk.Revit.DB.Structure.StructuralType structuralType)
        {
            return Place(symbol, location, null, host, null, structuralType);
        }

        /// <summary>
        /// The area view is ignored and a plain model curve in the Lines category is made, while
        /// Revit makes an area boundary line for that view.
        /// </summary>
        public ModelCurve NewAreaBoundaryLine(SketchPlane sketchPlane, Curve curve, ViewPlan areaView) { return NewModelCurve(curve, sketchPlane); }
    }
}

namespace Autodesk.Revit.DB
{
    public class CategorySet : APIObject, IEnumerable<Category>
    {
        private readonly List<Category> items = new List<Category>();
        public int Size { get { return items.Count; } }
        public bool IsEmpty { get { return items.Count == 0; } }
        public bool Insert(Category c) { if (items.Contains(c)) return false; items.Add(c); return true; }
        public bool Contains(Category c) { return items.Contains(c); }
        public bool Erase(Category c) { return items.Remove(c); }
        public IEnumerator<Category> GetEnumerator() { return items.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    public class ElementSet : APIObject, IEnumerable<Element>
    {
        internal readonly List<Element> Items = new List<Element>();
        public int Size { get { return Items.Count; } }
        public bool IsEmpty { get { return Items.Count == 0; } }
        public bool Insert(Element e) { if (Items.Contains(e)) return false; Items.Add(e); return true; }
        public bool Contains(Element e) { return Items.Contains(e); }
        public bool Erase(Element e) { return Items.Remove(e); }
        public void Clear() { Items.Clear(); }
        public ElementSetIterator ForwardIterator() { return new ElementSetIterator(Items); }
        public IEnumerator<Element> GetEnumerator() { return Items.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return Items.GetEnumerator(); }
    }

    public class ElementSetIterator : APIObject, System.Collections.IEnumerator
    {
        private readonly List<Element> items;
        private int index = -1;
        internal ElementSetIterator(List<Element> items) { this.items = items; }
        public bool MoveNext() { index++; return index < items.Count; }
        public object Current { get { return items[index]; } }
        public void Reset() { index = -1; }
    }

    public class CurveArray : APIObject, IEnumerable<Curve>
    {
        private readonly List<Curve> items = new List<Curve>();
        public int Size { get { return items.Count; } }
        public bool IsEmpty { get { return items.Count == 0; } }
        public void Append(Curve c) { items.Add(c); }
        public Curve get_Item(int index) { return items[index]; }
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public Curve this[int index] { get { return items[index]; } }
        public IEnumerator<Curve> GetEnumerator() { return items.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>
    /// Revit defines more view types than listed here, such as legends, area plans and
    /// walkthroughs.
    /// </summary>
    public enum ViewType { Undefined = 0, FloorPlan = 1, CeilingPlan = 2, Elevation = 3, ThreeD = 4, Schedule = 5, DrawingSheet = 6, Section = 117, DraftingView = 10, Detail = 118 }

    public enum ViewDuplicateOption { Duplicate = 0, AsDependent = 1, WithDetailing = 2 }

    public partial class View : Element
    {
        private List<int> Hidden()
        {
            string h = Get<string>("hiddenCategories");
            return string.IsNullOrEmpty(h) ? new List<int>() : h.Split(',').Select(int.Parse).ToList();
        }

        /// <summary>Whether the category is shown in the view; the model lists the hidden ones ("hiddenCategories": "id,id").</summary>
        public bool getVisibility(Category category) { return !Hidden().Contains(category.Id.IntegerValue); }

        public void setVisibility(Category category, bool visible)
        {
            doc.CheckModifiable();
            List<int> hidden = Hidden().Where(id => id != category.Id.IntegerValue).ToList();
            if (!visible) hidden.Add(category.Id.IntegerValue);
            Put("hiddenCategories", string.Join(",", hidden));
        }

        public ElementId AssociatedAssemblyInstanceId { get { return Get<ElementId>("assembly") ?? ElementId.InvalidElementId; } }

        /// <summary>A copy of the view named "NAME Copy N"; with detailing, the elements drawn in the view are copied into the new view.</summary>
        public ElementId Duplicate(ViewDuplicateOption option)
        {
            doc.CheckModifiable();
            View copy = (View)Activator.CreateInstance(GetType());
            copy.State = new Dictionary<string, object>(State);
            int n = 1;
            while (doc.Elements.Any(e => e is View && e.Name == Name + " Copy " + n)) n++;
            copy.Put("name", Name + " Copy " + n);
            doc.Add(copy);
            // Here AsDependent gives an independent copy, like Duplicate, while Revit makes a view
            // that depends on the original.
            if (option == ViewDuplicateOption.WithDetailing)
                foreach (Element detail in doc.Elements.Where(e => Id.Equals(e.Get<ElementId>("ownerView"))).ToList())
                    doc.GetElement(ElementTransformUtils.CopyElement(doc, detail.Id, XYZ.Zero).First()).Put("ownerView", copy.Id);
            return copy.Id;
        }

        public ViewType ViewType { get { return Get<ViewType>("viewType"); } }
        public int Scale { get { int s = Get<int>("scale"); return s == 0 ? 100 : s; } set { Put("scale", value); } }
        public Level GenLevel { get { return Level; } }
        /// <summary>
        /// This is always false here, while Revit returns true for view templates.
        /// </summary>
        public bool IsTemplate { get { return false; } }
        /// <summary>
        /// These are fixed by view type here, with Z for plans and Y for every other view, while
        /// Revit gives each view its own orientation.
        /// </summary>
        public XYZ ViewDirection { get { return ViewType == ViewType.FloorPlan || ViewType == ViewType.CeilingPlan ? XYZ.BasisZ : XYZ.BasisY; } }
        public XYZ UpDirection { get { return ViewType == ViewType.FloorPlan || ViewType == ViewType.CeilingPlan ? XYZ.BasisY : XYZ.BasisZ; } }
        public XYZ RightDirection { get { return XYZ.BasisX; } }
        public string ViewName { get { return Name; } set { Name = value; } }
    }

    public partial class Reference : APIObject
    {
        public Reference(Element element) { ElementId = element.Id; Element = element; }
        public ElementId ElementId { get; internal set; }
        public Element Element { get; internal set; }
        public XYZ GlobalPoint { get; internal set; }
    }
}

namespace Autodesk.Revit.DB
{
    public class ElementArray : APIObject, IEnumerable<Element>
    {
        private readonly List<Element> items = new List<Element>();
        public int Size { get { return items.Count; } }
        public bool IsEmpty { get { return items.Count == 0; } }
        public void Append(Element e) { items.Add(e); }
        public Element get_Item(int index) { return items[index]; }
        public IEnumerator<Element> GetEnumerator() { return items.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }
}
