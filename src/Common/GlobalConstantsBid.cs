namespace PelreLia.Revit.BID.LorroZo.Common
{
    /// <summary>
    /// Names shared by the add-in's tables and folders.
    /// </summary>
    public static class GlobalConstantsBid
    {
        /// <summary>
        /// The columns of a pick-list table: the value kept and the text shown.
        /// </summary>
        public const string Value_ColumnName = "Value";
        public const string Display_ColumnName = "Display";
        /// <summary>
        /// The library's folder of the calculation standards (normative data).
        /// </summary>
        public const string Global_Normatives = "Normatives";
    }
}
