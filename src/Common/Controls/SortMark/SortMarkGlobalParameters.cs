/*
 * Holds the shared parameter group name "SortMark" as a static field.
 */
namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark
{
    public static class SortMarkGlobalParameters
    {
        public static string SortMarkSharedParameterGroup = "SortMark";
    }
}
