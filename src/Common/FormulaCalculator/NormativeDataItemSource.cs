/*
 * Enumerates where a normative data item's value comes from, with Undefined as zero.
 */
namespace PelreLia.Revit.BID.LorroZo.Common.FormulaCalculator
{
    public enum NormativeDataItemSource
    {
        Project = 1,
        Element = 2,
        Calculated = 3,
        Normative = 4,
        Constant = 5,
        Undefined = 0
    }
}
