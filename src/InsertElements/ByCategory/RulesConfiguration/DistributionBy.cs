/*
 * Enumerates distribution modes: undefined, along a line, around a perimeter, or at a point.
 */
namespace PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory.RulesConfiguration
{
    public enum DistributionBy
    {
        Undefined,
        Line,
        Perimeter,
        Point
    }
}
