// Stand-in of the CAD host's API (Autodesk.Revit.DB, Autodesk.Revit.Creation): the additions the
// element browser's blueprint sheets and the slab-load tool use: new plans, sections and sheets,
// a view's crop box, hidden elements and unique name, views placed on a sheet, the basis of a transform by
// index, and the category filter.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum ViewPlanType { FloorPlan = 1, CeilingPlan = 2 }

    public partial class Transform
    {
        public void set_Basis(int index, XYZ basis)
        {
            if (index == 0) BasisX = basis;
            else if (index == 1) BasisY = basis;
            else BasisZ = basis;
        }
    }

    public partial class View
    {
        /// <summary>A view's name is unique among the views of its class; sheets may share names.</summary>
        public override string Name
        {
            get { return base.Name; }
            set
            {
                if (doc != null && !(this is ViewSheet) && doc.Elements.Any(e => e.GetType() == GetType() && e != this && e.Name == value))
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The name " + value + " is already in use.");
                base.Name = value;
            }
        }

        /// <summary>The crop box of the view (for a section: its box, in the section's coordinates).</summary>
        public BoundingBoxXYZ CropBox { get { return Get<BoundingBoxXYZ>("cropBox"); } set { Put("cropBox", value); } }
        public bool CropBoxActive { get { return Get<bool>("cropBoxActive"); } set { Put("cropBoxActive", value); } }

        /// <summary>The ids of the elements hidden in the view.</summary>
        public ICollection<ElementId> HiddenElementIds { get { return Get<List<ElementId>>("hiddenElements") ?? new List<ElementId>(); } }

        public void Hide(ElementSet elements)
        {
            doc.CheckModifiable();
            List<ElementId> hidden = HiddenElementIds.ToList();
            hidden.AddRange(elements.Select(e => e.Id).Where(id => !hidden.Contains(id)));
            Put("hiddenElements", hidden);
        }
    }

    /// <summary>A sheet with its title block's outline (in feet) and the views placed on it at their centre points.</summary>
    public class ViewSheet : View
    {
        public BoundingBoxUV Outline { get { return new BoundingBoxUV { Min = new UV(0, 0), Max = new UV(Get<double>("width"), Get<double>("height")) }; } }

        public Dictionary<ElementId, UV> PlacedViews { get { return Get<Dictionary<ElementId, UV>>("views") ?? new Dictionary<ElementId, UV>(); } }

        public void AddView(View view, UV location)
        {
            doc.CheckModifiable();
            Dictionary<ElementId, UV> views = new Dictionary<ElementId, UV>(PlacedViews);
            views[view.Id] = location;
            Put("views", views);
        }
    }

    public class ElementCategoryFilter : ElementFilter
    {
        private readonly ElementId categoryId;
        public ElementCategoryFilter(BuiltInCategory category) { categoryId = new ElementId(category); }
        public override bool PassesElement(Element e) { return e.Category != null && e.Category.Id.Equals(categoryId); }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Document
    {
        /// <summary>A new view has the detail level parameter, coarse.</summary>
        private static T WithDetailLevel<T>(T view) where T : View
        {
            Parameter p = new Parameter(view, new InternalDefinition { Name = "Detail Level", ParameterType = ParameterType.Integer, BuiltInParameter = BuiltInParameter.VIEW_DETAIL_LEVEL }, StorageType.Integer, BuiltInParameter.VIEW_DETAIL_LEVEL);
            view.OwnParameters.Add(p);
            p.Set((int)ViewDetailLevel.Coarse);
            return view;
        }

        public ViewPlan NewViewPlan(string pViewName, Level pLevel, ViewPlanType viewPlanType)
        {
            ViewPlan plan = WithDetailLevel(document.New(new ViewPlan()));
            plan.Put("name", pViewName);
            plan.Put("viewType", viewPlanType == ViewPlanType.CeilingPlan ? ViewType.CeilingPlan : ViewType.FloorPlan);
            if (pLevel != null) plan.Put("level", pLevel.Id);
            return plan;
        }

        /// <summary>A section of the box: the box's transform places it, its Min and Max bound it.</summary>
        public ViewSection NewViewSection(BoundingBoxXYZ box)
        {
            ViewSection section = WithDetailLevel(document.New(new ViewSection()));
            int n = 1;
            while (document.Elements.Any(e => e is View && e.Name == "Section " + n)) n++;
            section.Put("name", "Section " + n);
            section.Put("viewType", ViewType.Section);
            section.CropBox = box;
            section.CropBoxActive = true;
            return section;
        }

        /// <summary>A sheet of the title block, 3 x 2 ft (A1-ish) unless the title block gives "width" and "height".</summary>
        public ViewSheet NewViewSheet(FamilySymbol titleBlock)
        {
            ViewSheet sheet = document.New(new ViewSheet());
            int n = document.Elements.OfType<ViewSheet>().Count();
            sheet.Put("name", "Sheet " + n);
            sheet.Put("viewType", ViewType.DrawingSheet);
            double width = titleBlock != null ? titleBlock.Get<double>("width") : 0;
            double height = titleBlock != null ? titleBlock.Get<double>("height") : 0;
            sheet.Put("width", width > 0 ? width : 3.0);
            sheet.Put("height", height > 0 ? height : 2.0);
            if (titleBlock != null) sheet.Put("titleBlock", titleBlock.Id);
            return sheet;
        }
    }
}
