namespace PelreLia.Revit.BID.LorroZo.Properties
{
    /// <summary>
    /// The add-in's resources: the names of its folder under the user's application data.
    /// </summary>
    internal class Resources
    {
        internal const string ApplicationData_Product = "PelreLia";
        internal const string ApplicationData_SubProduct = "BID";
    }
}
