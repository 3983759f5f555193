/*
 * Enumerates distribution targets: values 10 to 12 are single axes, and 20 to 22 are planes.
 */
namespace PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory.RulesConfiguration
{
    public enum DistributionOn
    {
        Undefined = 0,
        XAxis = 10,
        YAxis = 11,
        ZAxis = 12,
        XYPlan = 20,
        XZPlan = 21,
        YZPlan = 22
    }
}
