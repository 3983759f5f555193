// Stand-in of the CAD host's API (Autodesk.Revit.DB): the project's shared-coordinate location that
// the element browser's grid menu reads: the active location's position (east/west, north/south,
// elevation and angle of the project origin in shared coordinates), all zero in a new model; and
// whether a type fits an element (a type of the element's category, for an element that has a type);
// a family's placement type, the model's "placement" value of the family (one-level based if none).
namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        private ProjectLocation activeProjectLocation;
        public ProjectLocation ActiveProjectLocation { get { return activeProjectLocation ?? (activeProjectLocation = new ProjectLocation()); } }
    }

    public partial class Element
    {
        public bool IsValidType(ElementId typeId)
        {
            Element type = doc == null ? null : doc.GetElement(typeId);
            return CanHaveTypeAssigned() && type is ElementType && Category != null && type.Category != null && type.Category.Id.Equals(Category.Id);
        }
    }

    public enum FamilyPlacementType { OneLevelBased, OneLevelBasedHosted, TwoLevelsBased, ViewBased, WorkPlaneBased, CurveBased, CurveBasedDetail, CurveDrivenStructural, Adaptive, Invalid }

    public partial class Family
    {
        public FamilyPlacementType FamilyPlacementType
        {
            get
            {
                FamilyPlacementType type;
                return System.Enum.TryParse(Get<string>("placement") ?? "", out type) ? type : FamilyPlacementType.OneLevelBased;
            }
        }
    }

    public class ProjectLocation : APIObject
    {
        private ProjectPosition position = new ProjectPosition(0, 0, 0, 0);
        public ProjectPosition get_ProjectPosition(XYZ point) { return position; }
        public void set_ProjectPosition(XYZ point, ProjectPosition value) { position = value; }
    }

    public class ProjectPosition : APIObject
    {
        public ProjectPosition(double eastWest, double northSouth, double elevation, double angle) { EastWest = eastWest; NorthSouth = northSouth; Elevation = elevation; Angle = angle; }
        public double EastWest { get; set; }
        public double NorthSouth { get; set; }
        public double Elevation { get; set; }
        public double Angle { get; set; }
    }
}
