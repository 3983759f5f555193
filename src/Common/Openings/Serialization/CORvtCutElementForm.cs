/*
 * Enumerates cut element forms with fixed values: undefined zero, rectangle one, cylinder two.
 */
namespace PelreLia.Revit.BID.LorroZo.Common.Openings.Serialization
{
    public enum CORvtCutElementForm
    {
        Undefined = 0,
        Rectangle = 1,
        Cylinder = 2
    }
}
