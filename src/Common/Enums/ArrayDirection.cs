/*
 * Enumerates array directions: undefined, horizontal to the right, vertical downward.
 */
namespace PelreLia.Revit.BID.LorroZo.Common.Enums
{
    public enum ArrayDirection
    {
        Undefined,
        HorizontalRight,
        VerticalDown
    }
}
