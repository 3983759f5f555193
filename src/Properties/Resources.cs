namespace PelreLia.Revit.BID.LorroZo.Properties
{
    /// <summary>
    /// The add-in's resources: the names of its folder under the user's application data, and
    /// its icons (blank images of their sizes).
    /// </summary>
    internal class Resources
    {
        internal const string ApplicationData_Product = "PelreLia";
        internal const string ApplicationData_SubProduct = "BID";

        internal static System.Drawing.Bitmap LockIcon24x24
        {
            get { return new System.Drawing.Bitmap(24, 24); }
        }

        internal static System.Drawing.Bitmap UnLockIcon24x30
        {
            get { return new System.Drawing.Bitmap(24, 30); }
        }
    }
}
