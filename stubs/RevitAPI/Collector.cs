// Stand-in of the CAD host's API (Autodesk.Revit.DB): FilteredElementCollector and the element
// filters the add-in uses, over the in-memory model; linear arrays of elements.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter : APIObject
    {
        public abstract bool PassesElement(Element element);
    }

    public class ElementClassFilter : ElementFilter
    {
        private readonly Type type;
        public ElementClassFilter(Type type) { this.type = type; }
        public override bool PassesElement(Element e) { return type.IsInstanceOfType(e); }
    }

    public class ElementOwnerViewFilter : ElementFilter
    {
        private readonly ElementId viewId;
        public ElementOwnerViewFilter(ElementId viewId) { this.viewId = viewId; }
        public override bool PassesElement(Element e) { return viewId.Equals(e.Get<ElementId>("ownerView")); }
    }

    public class ElementIsElementTypeFilter : ElementFilter
    {
        private readonly bool inverted;
        public ElementIsElementTypeFilter() { }
        public ElementIsElementTypeFilter(bool inverted) { this.inverted = inverted; }
        public override bool PassesElement(Element e) { return (e is ElementType) != inverted; }
    }

    public class BoundingBoxIntersectsFilter : ElementFilter
    {
        private readonly Outline outline;
        public BoundingBoxIntersectsFilter(Outline outline) { this.outline = outline; }
        public override bool PassesElement(Element e)
        {
            BoundingBoxXYZ b = e.get_BoundingBox(null);
            return b != null && outline.Intersects(new Outline(b.Min, b.Max), 0);
        }
    }

    public class BoundingBoxContainsPointFilter : ElementFilter
    {
        private readonly XYZ point;
        private readonly double tolerance;
        public BoundingBoxContainsPointFilter(XYZ point) { this.point = point; }
        public BoundingBoxContainsPointFilter(XYZ point, double tolerance) { this.point = point; this.tolerance = tolerance; }
        public override bool PassesElement(Element e)
        {
            BoundingBoxXYZ b = e.get_BoundingBox(null);
            return b != null && new Outline(b.Min, b.Max).Contains(point, tolerance);
        }
    }

    public class LogicalOrFilter : ElementFilter
    {
        private readonly List<ElementFilter> filters;
        public LogicalOrFilter(ElementFilter a, ElementFilter b) { filters = new List<ElementFilter> { a, b }; }
        public LogicalOrFilter(IList<ElementFilter> filters) { this.filters = filters.ToList(); }
        public override bool PassesElement(Element e) { return filters.Any(f => f.PassesElement(e)); }
    }

    public class LogicalAndFilter : ElementFilter
    {
        private readonly List<ElementFilter> filters;
        public LogicalAndFilter(ElementFilter a, ElementFilter b) { filters = new List<ElementFilter> { a, b }; }
        public LogicalAndFilter(IList<ElementFilter> filters) { this.filters = filters.ToList(); }
        public override bool PassesElement(Element e) { return filters.All(f => f.PassesElement(e)); }
    }

    /// <summary>Narrows the elements of a document (or of one view) step by step; it is enumerated lazily.</summary>
    public partial class FilteredElementCollector : APIObject, IEnumerable<Element>
    {
        private readonly Document document;
        private readonly List<Func<Element, bool>> conditions = new List<Func<Element, bool>>();

        /// <summary>
        /// Enumerating a collector with no filter added returns every element of the document in
        /// this stub, unlike Revit, which throws when a collector without a filter is iterated or
        /// converted.
        /// </summary>
        public FilteredElementCollector(Document document) { this.document = document; }

        public FilteredElementCollector(Document document, ElementId viewId) : this(document)
        {
            // Every non-type element without an owner view passes here whether or not it shows in
            // the view, unlike Revit's view collector, which keeps only elements visible in that
            // view.
            conditions.Add(e => !(e is ElementType) && (e.Get<ElementId>("ownerView") == null || viewId.Equals(e.Get<ElementId>("ownerView"))));
        }

        public FilteredElementCollector(Document document, ICollection<ElementId> ids) : this(document)
        {
            HashSet<ElementId> set = new HashSet<ElementId>(ids);
            conditions.Add(e => set.Contains(e.Id));
        }

        private FilteredElementCollector Where(Func<Element, bool> condition) { conditions.Add(condition); return this; }

        public FilteredElementCollector OfClass(Type type) { return Where(type.IsInstanceOfType); }
        public FilteredElementCollector OfCategory(BuiltInCategory category) { return Where(e => e.Get<ElementId>("category") != null && e.Get<ElementId>("category").IntegerValue == (int)category); }
        public FilteredElementCollector OfCategoryId(ElementId categoryId) { return Where(e => categoryId.Equals(e.Get<ElementId>("category"))); }
        public FilteredElementCollector WhereElementIsNotElementType() { return Where(e => !(e is ElementType)); }
        public FilteredElementCollector WhereElementIsElementType() { return Where(e => e is ElementType); }
        public FilteredElementCollector WherePasses(ElementFilter filter) { return Where(filter.PassesElement); }

        private IEnumerable<Element> Run() { return document.Elements.Where(e => conditions.All(c => c(e))).ToList(); }

        public IList<Element> ToElements() { return Run().ToList(); }
        public ICollection<ElementId> ToElementIds() { return Run().Select(e => e.Id).ToList(); }
        public Element FirstElement() { return Run().FirstOrDefault(); }
        public ElementId FirstElementId() { Element e = FirstElement(); return e == null ? ElementId.InvalidElementId : e.Id; }
        public int GetElementCount() { return Run().Count(); }
        public IEnumerator<Element> GetEnumerator() { return Run().GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public enum ArrayAnchorMember { None = 0, Second = 1, Last = 2 }

    public class LinearArray : Element
    {
        /// <summary>Copies of the element along the vector: with Last the vector reaches the last copy, otherwise it is the step between copies.</summary>
        public static ICollection<ElementId> ArrayElementWithoutAssociation(Document document, View view, ElementId id, int count, XYZ translation, ArrayAnchorMember anchor)
        {
            return ArrayElementsWithoutAssociation(document, view, new List<ElementId> { id }, count, translation, anchor);
        }

        public static ICollection<ElementId> ArrayElementsWithoutAssociation(Document document, View view, ICollection<ElementId> ids, int count, XYZ translation, ArrayAnchorMember anchor)
        {
            if (count < 2) throw new Autodesk.Revit.Exceptions.ArgumentException("The count must be at least 2.");
            XYZ step = anchor == ArrayAnchorMember.Last ? translation / (count - 1) : translation;
            List<ElementId> created = new List<ElementId>();
            for (int i = 1; i < count; i++)
                foreach (ElementId id in ids) created.AddRange(ElementTransformUtils.CopyElement(document, id, step * i));
            return created;
        }
    }

    /// <summary>A curtain panel: a family instance hosted in a curtain wall.</summary>
    public class Panel : FamilyInstance { }
}
