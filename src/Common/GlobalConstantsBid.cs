namespace PelreLia.Revit.BID.LorroZo.Common
{
    /// <summary>
    /// Names shared by the add-in's tables and folders.
    /// </summary>
    public static class GlobalConstantsBid
    {
        /// <summary>
        /// The hidden column of the element browser's table that holds each row's ElementInfoCS.
        /// </summary>
        public const string ZALTEZAElementHid_ParameterName = "ZALTEZAElementHid";
        public const string BidBrowserField_ZALTEZAElementHid = ZALTEZAElementHid_ParameterName;
        /// <summary>
        /// The hidden column that holds the names of the row's parameters that may be edited.
        /// </summary>
        public const string ZALTEZAElementHID_All_Parameters_ParameterName = "ZALTEZAElementHIDParameters";
        /// <summary>
        /// The hidden column that marks a row as shown (false hides it).
        /// </summary>
        public const string ZALTEZARowVisible_ParameterName = "ZALTEZARowVisible_PARA";
        /// <summary>
        /// The additional property of a family type's row that holds its FamilyHostingBehavior.
        /// </summary>
        public const string FamilyHostingBehavior_ParameterName = "FamilyHostingBehavior";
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
