/*
 * Enumerates justification options: undefined, start, center, end, or start and end.
 */
namespace PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory.RulesConfiguration
{
    public enum Justification
    {
        Undefined = 0,
        Start = 1,
        Center = 2,
        End = 3,
        StartEnd = 4
    }
}
