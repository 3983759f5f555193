namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid
{
    /// <summary>
    /// Names of the type parameters of a grid family. Their text values name the instance
    /// parameters that get the throw and the calculated throw, and the captions shown for them.
    /// </summary>
    public static class GlobalParametersVG
    {
        public const string VirtualGridThrowParameter = "VG_ThrowParameter";

        public const string VirtualGridThrowParameterDisplayName = "VG_ThrowParameterDisplayName";

        public const string VirtualGridCalculatedThrowParameter = "VG_CalculatedThrowParameter";

        public const string VirtualGridCalculatedThrowParameterDisplayName = "VG_CalculatedThrowParameterDisplayName";
    }
}
