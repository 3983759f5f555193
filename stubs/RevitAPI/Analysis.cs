// Stand-in of the CAD host's API (Autodesk.Revit.DB.Analysis, .IFC): the energy-analysis model's
// openings (one per door and window, sized from the model's "width" and "height") and the area of
// curve loops.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Analysis
{
    public class EnergyAnalysisDetailModelOptions : APIObject
    {
        public bool SimplifyCurtainSystems { get; set; }
        public bool IncludeShadingSurfaces { get; set; }
    }

    public class EnergyAnalysisDetailModel : Element
    {
        private Document source;

        /// <summary>
        /// The options are ignored here, while Revit uses them to build the energy model.
        /// </summary>
        public static EnergyAnalysisDetailModel Create(Document document, EnergyAnalysisDetailModelOptions options)
        {
            return new EnergyAnalysisDetailModel { source = document };
        }

        /// <summary>
        /// Here only door and window family instances become openings, while Revit takes its
        /// openings from the analytical surfaces, which covers other opening kinds too.
        /// </summary>
        public IList<EnergyAnalysisOpening> GetAnalyticalOpenings()
        {
            return source.Elements.OfType<FamilyInstance>()
                .Where(e => e.Category != null && (e.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Doors || e.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Windows))
                .Select(e => new EnergyAnalysisOpening(e)).ToList();
        }
    }

    public class EnergyAnalysisOpening : APIObject
    {
        private readonly FamilyInstance element;
        internal EnergyAnalysisOpening(FamilyInstance element) { this.element = element; }
        public LinkElementId OriginatingElementId { get { return new LinkElementId(element.Id); } }
        public double Width { get { return element.Get<double>("width"); } }
        public double Height { get { return element.Get<double>("height"); } }

        public Polyloop GetPolyloop()
        {
            XYZ p = ((LocationPoint)element.Location).Point, h = element.HandOrientation * (Width / 2), up = XYZ.BasisZ * Height;
            return new Polyloop(new List<XYZ> { p - h, p + h, p + h + up, p - h + up });
        }
    }

    public class Polyloop : APIObject
    {
        private readonly List<XYZ> points;
        internal Polyloop(List<XYZ> points) { this.points = points; }
        public IList<XYZ> GetPoints() { return points; }
        public double ComputeArea() { return new PlanarFace(points).Area; }
    }
}

namespace Autodesk.Revit.DB
{
    public class LinkElementId : APIObject
    {
        internal LinkElementId(ElementId hostElementId) { HostElementId = hostElementId; }
        public ElementId HostElementId { get; private set; }
        public ElementId LinkInstanceId { get { return ElementId.InvalidElementId; } }
        public ElementId LinkedElementId { get { return ElementId.InvalidElementId; } }
    }
}

namespace Autodesk.Revit.DB.IFC
{
    public static class ExporterIFCUtils
    {
        /// <summary>The area of the first (outer) loop less the areas of the others.</summary>
        public static double ComputeAreaOfCurveLoops(IList<CurveLoop> loops)
        {
            double area = 0;
            for (int i = 0; i < loops.Count; i++)
            {
                double a = new PlanarFace(loops[i].Points()).Area;
                area += i == 0 ? a : -a;
            }
            return area;
        }
    }
}
