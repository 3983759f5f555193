// Stand-in of the CAD host's API (Autodesk.Revit.DB): the base class of placed instances (a link
// instance is one), as far as the radiator code uses it.
namespace Autodesk.Revit.DB
{
    public class Instance : Element { }
}
