/*
 * Enumerates layout rules: undefined, fixed distance, or fixed number.
 */
namespace PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory.RulesConfiguration
{
    public enum LayoutRule
    {
        Undefined,
        FixedDistance,
        FixedNumber
    }
}
