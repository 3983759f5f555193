// Stand-in of the CAD host's API (Autodesk.Revit.DB): a plain in-memory model. Elements keep their
// mutable state (name, type, level, host, location, parameters) so that a transaction's roll back
// can restore it; the model is read from and written to a plain XML file (ModelFile).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementId : IComparable<ElementId>
    {
        public ElementId(int id) { IntegerValue = id; }
        public ElementId(BuiltInCategory category) { IntegerValue = (int)category; }
        public ElementId(BuiltInParameter parameter) { IntegerValue = (int)parameter; }
        public int IntegerValue { get; private set; }
        public static ElementId InvalidElementId { get { return new ElementId(-1); } }
        public override bool Equals(object obj) { ElementId o = obj as ElementId; return o != null && o.IntegerValue == IntegerValue; }
        public override int GetHashCode() { return IntegerValue; }
        public int Compare(ElementId other) { return IntegerValue.CompareTo(other.IntegerValue); }
        public int CompareTo(ElementId other) { return IntegerValue.CompareTo(other.IntegerValue); }
        public override string ToString() { return IntegerValue.ToString(CultureInfo.InvariantCulture); }
        public static bool operator ==(ElementId a, ElementId b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(ElementId a, ElementId b) { return !(a == b); }
    }

    public class Category : APIObject
    {
        internal Category(BuiltInCategory builtIn, string name) : this((int)builtIn, name) { }

        internal Category(int id, string name)
        {
            Id = new ElementId(id);
            Name = name;
            SubCategories = new CategoryNameMap();
        }

        public bool get_Visible(View view) { return view.getVisibility(this); }
        public void set_Visible(View view, bool visible) { view.setVisibility(this, visible); }
        public ElementId Id { get; private set; }
        public string Name { get; private set; }
        /// <summary>
        /// This and HasMaterialQuantities are fixed at true in this stub, whereas Revit answers per
        /// category and gives false for some categories.
        /// </summary>
        public bool AllowsBoundParameters { get { return true; } }
        public bool HasMaterialQuantities { get { return true; } }
        public CategoryNameMap SubCategories { get; private set; }
        /// <summary>
        /// Always null in this stub, even for the room and space subcategories, whereas Revit gives
        /// a subcategory its parent category.
        /// </summary>
        public Category Parent { get { return null; } }
        /// <summary>
        /// Fixed at Model in this stub; Revit reports each category's own type, such as Annotation
        /// for annotation categories.
        /// </summary>
        public CategoryType CategoryType { get { return CategoryType.Model; } }
        public override bool Equals(object obj) { Category c = obj as Category; return c != null && c.Id == Id; }
        public override int GetHashCode() { return Id.IntegerValue; }
    }

    public enum CategoryType { Invalid = 0, Model = 1, Annotation = 2, Internal = 3, AnalyticalModel = 4 }

    public class CategoryNameMap : APIObject, IEnumerable<Category>
    {
        internal readonly List<Category> Items = new List<Category>();
        public int Size { get { return Items.Count; } }
        public bool IsEmpty { get { return Items.Count == 0; } }
        public bool Contains(string name) { return Items.Any(c => c.Name == name); }
        public Category get_Item(string name) { return Items.FirstOrDefault(c => c.Name == name); }
        public IEnumerator<Category> GetEnumerator() { return Items.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return Items.GetEnumerator(); }
    }

    public class Categories : CategoryNameMap
    {
        internal Categories()
        {
            foreach (BuiltInCategory b in Enum.GetValues(typeof(BuiltInCategory)))
                if (b != BuiltInCategory.INVALID) Items.Add(new Category(b, NameOf(b)));
            // Rooms and spaces have the subcategories of their fill and reference lines.
            int subId = -2009000;
            // Every category other than these two keeps an empty SubCategories here, unlike Revit,
            // where many model categories carry subcategories; the ids given here count down from
            // -2009000.
            foreach (BuiltInCategory b in new[] { BuiltInCategory.OST_Rooms, BuiltInCategory.OST_MEPSpaces })
                foreach (string sub in new[] { "Interior Fill", "Reference" })
                    get_Item(b).SubCategories.Items.Add(new Category(subId--, sub));
        }

        public Category get_Item(BuiltInCategory category) { return Items.FirstOrDefault(c => c.Id.IntegerValue == (int)category); }
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public Category this[BuiltInCategory category] { get { return get_Item(category); } }
        public Category get_Item(ElementId id) { return id == null ? null : Items.FirstOrDefault(c => c.Id == id); }

        private static readonly Dictionary<BuiltInCategory, string> Names = new Dictionary<BuiltInCategory, string>
        {
            { BuiltInCategory.OST_GenericModel, "Generic Models" },
            { BuiltInCategory.OST_MEPSpaces, "Spaces" },
            { BuiltInCategory.OST_DuctCurves, "Ducts" },
            { BuiltInCategory.OST_PipeCurves, "Pipes" },
            { BuiltInCategory.OST_FlexDuctCurves, "Flex Ducts" },
            { BuiltInCategory.OST_FlexPipeCurves, "Flex Pipes" },
            { BuiltInCategory.OST_DuctTerminal, "Air Terminals" },
            { BuiltInCategory.OST_DuctAccessory, "Duct Accessories" },
            { BuiltInCategory.OST_PipeAccessory, "Pipe Accessories" },
            { BuiltInCategory.OST_CableTray, "Cable Trays" },
            { BuiltInCategory.OST_PlaceHolderDucts, "Duct Placeholders" },
            { BuiltInCategory.OST_PlaceHolderPipes, "Pipe Placeholders" },
            { BuiltInCategory.OST_RvtLinks, "RVT Links" },
            { BuiltInCategory.OST_ProjectInformation, "Project Information" },
            { BuiltInCategory.OST_StructuralFoundation, "Structural Foundations" },
        };

        /// <summary>The display name: from the table, else the enumeration name split into words.</summary>
        internal static string NameOf(BuiltInCategory b)
        {
            string name;
            if (Names.TryGetValue(b, out name)) return name;
            string s = b.ToString().Substring(4);
            return System.Text.RegularExpressions.Regex.Replace(s, "(?<=[a-z])(?=[A-Z])", " ");
        }
    }

    public class Settings : APIObject
    {
        internal Settings() { Categories = new Categories(); }
        public Categories Categories { get; private set; }
    }

    /// <summary>Base of every element; its mutable state lives in State so a roll back can restore it.</summary>
    public partial class Element : APIObject
    {
        internal Document doc;
        internal Dictionary<string, object> State = new Dictionary<string, object>();
        internal List<Parameter> OwnParameters = new List<Parameter>();
        internal Location location;

        public Element() { }

        public Document Document { get { return doc; } }
        public ElementId Id { get; internal set; }
        public string UniqueId { get; internal set; }
        public bool IsValidObject { get { return doc != null && doc.Contains(Id); } }

        internal T Get<T>(string key) { object v; return State.TryGetValue(key, out v) && v is T ? (T)v : default(T); }
        internal void Put(string key, object value) { State[key] = value; }

        public virtual string Name { get { return Get<string>("name") ?? ""; } set { Put("name", value); } }

        public Category Category
        {
            get
            {
                ElementId c = Get<ElementId>("category");
                return c == null || doc == null ? null : doc.Settings.Categories.get_Item(c);
            }
        }

        public ElementId OwnerViewId { get { return Get<ElementId>("ownerView") ?? ElementId.InvalidElementId; } }
        public ElementId LevelId { get { return Get<ElementId>("level") ?? ElementId.InvalidElementId; } }
        public Level Level { get { return doc == null ? null : doc.GetElement(LevelId) as Level; } }
        public Location Location { get { return location; } }

        public ElementId GetTypeId() { return Get<ElementId>("type") ?? ElementId.InvalidElementId; }
        public virtual bool CanHaveTypeAssigned() { return GetTypeId() != ElementId.InvalidElementId; }

        /// <summary>
        /// Stores any id without checking that it names a type valid for this element or that a
        /// transaction is open, whereas Revit throws in both cases.
        /// </summary>
        public Element ChangeTypeId(ElementId typeId)
        {
            Put("type", typeId);
            return this;
        }

        public ParameterSet Parameters
        {
            get
            {
                ParameterSet set = new ParameterSet();
                foreach (Parameter p in AllParameters()) set.Insert(p);
                return set;
            }
        }

        public IList<Parameter> GetOrderedParameters() { return AllParameters().ToList(); }

        internal IEnumerable<Parameter> AllParameters()
        {
            foreach (Parameter p in OwnParameters) yield return p;
            foreach (Parameter p in DerivedParameters()) if (!OwnParameters.Any(o => o.Definition.Name == p.Definition.Name)) yield return p;
        }

        /// <summary>The parameters that the host computes from the element itself.</summary>
        internal virtual IEnumerable<Parameter> DerivedParameters()
        {
            Element type = doc == null ? null : doc.GetElement(GetTypeId());
            if (type != null)
            {
                yield return Parameter.Derived(this, "Type Name", BuiltInParameter.ALL_MODEL_TYPE_NAME, () => type.Name);
                FamilySymbol symbol = type as FamilySymbol;
                string familyName = symbol != null && symbol.Family != null ? symbol.Family.Name : type.Get<string>("familyName") ?? "";
                yield return Parameter.Derived(this, "Family Name", BuiltInParameter.ALL_MODEL_FAMILY_NAME, () => familyName);
                yield return Parameter.Derived(this, "Family", BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM, () => familyName);
            }
            if (LevelId != ElementId.InvalidElementId)
                yield return Parameter.Derived(this, "Level", BuiltInParameter.SPECTYPE_LEVEL, () => LevelId);
            LocationCurve lc = location as LocationCurve;
            // The length parameter carries BuiltInParameter.INVALID, and get_Parameter gives null
            // for INVALID, so it can be found only by name, whereas Revit exposes a curve
            // element's length as CURVE_ELEM_LENGTH.
            if (lc != null)
                yield return Parameter.Derived(this, "Length", BuiltInParameter.INVALID, () => lc.Curve.Length, ParameterType.Length);
        }

        public Parameter get_Parameter(string name) { return AllParameters().FirstOrDefault(p => p.Definition.Name == name); }
        public Parameter LookupParameter(string name) { return get_Parameter(name); }
        public Parameter get_Parameter(BuiltInParameter builtIn) { return builtIn == BuiltInParameter.INVALID ? null : AllParameters().FirstOrDefault(p => p.BuiltIn == builtIn); }
        public Parameter get_Parameter(Guid guid) { return AllParameters().FirstOrDefault(p => p.IsShared && p.GUID == guid); }
        public Parameter get_Parameter(Definition definition) { return definition == null ? null : get_Parameter(definition.Name); }

        /// <summary>Called after the location was moved or turned, so dependent directions follow.</summary>
        internal virtual void OnTransformed(Transform t) { }

        internal void SetLocation(Location l) { location = l; if (l != null) l.Owner = this; }

        internal virtual void AfterLoad() { }

        public override string ToString() { return GetType().Name + " " + Id; }
    }

    public class ParameterSet : APIObject, IEnumerable<Parameter>
    {
        private readonly List<Parameter> items = new List<Parameter>();
        public int Size { get { return items.Count; } }
        public bool IsEmpty { get { return items.Count == 0; } }
        /// <summary>
        /// Appends every parameter and returns true, duplicates included, whereas Revit's set
        /// returns false for a parameter it already holds.
        /// </summary>
        public bool Insert(Parameter p) { items.Add(p); return true; }
        public bool Contains(Parameter p) { return items.Contains(p); }
        public ParameterSetIterator ForwardIterator() { return new ParameterSetIterator(items); }
        public IEnumerator<Parameter> GetEnumerator() { return items.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    public class ParameterSetIterator : APIObject
    {
        private readonly List<Parameter> items;
        private int index = -1;
        internal ParameterSetIterator(List<Parameter> items) { this.items = items; }
        public bool MoveNext() { index++; return index < items.Count; }
        public object Current { get { return items[index]; } }
        public void Reset() { index = -1; }
    }
}
