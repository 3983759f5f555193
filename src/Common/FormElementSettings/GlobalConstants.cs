namespace PelreLia.Revit.BID.LorroZo.Common.FormElementSettings
{
    /// <summary>
    /// Names of the files the element filtering keeps in the application data folder.
    /// </summary>
    public static class GlobalConstants
    {
        /// <summary>
        /// The saved settings of the element filtering dialog (filters, grouping fields, expanded tree).
        /// </summary>
        public const string File_FilterFile = "ElementFilter.xml";
    }
}
