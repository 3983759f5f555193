// Stand-in of the CAD host's API (Autodesk.Revit.DB): what the element browser adds to the element
// classes. The section box of a 3D view is kept as set; nothing is cut by it.
namespace Autodesk.Revit.DB
{
    public partial class View3D
    {
        public BoundingBoxXYZ SectionBox { get; set; }
    }
}
