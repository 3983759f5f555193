namespace PelreLia.Revit.BID.LorroZo.Common.Openings
{
    /// <summary>
    /// Names the openings browsers share.
    /// </summary>
    public static class GlobalParametersOpenings
    {
        /// <summary>
        /// The hidden column that marks an opening whose type is to be changed.
        /// </summary>
        public static string ChangeTypeOpeningFiledName = "PelreLiaChangeTypeOpening";
    }
}
