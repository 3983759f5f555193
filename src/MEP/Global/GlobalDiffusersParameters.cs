/*
 * Holds one shared configuration name; the field is public and can be reassigned at runtime.
 */
using PelreLia.Revit.BID.LorroZo.Common.Serializations.RuleParameters;

namespace PelreLia.Revit.BID.LorroZo.MEP.Global
{
    public static class GlobalDiffusersParameters
    {

        public static string  chartReaderConfiguration = "T4R_ChartReaderConfiguration";


    }
}
