/*
 * Enumerates layout directions: undefined, clockwise, counterclockwise.
 */
namespace PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory.RulesConfiguration
{
    public enum LayoutDirection
    {
        Undefined,
        Clockwise,
        Counterclockwise
    }
}
