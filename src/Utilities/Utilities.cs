using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Utilities
{
    /// <summary>
    /// General helpers shared by the commands.
    /// </summary>
    public static class Utilities
    {
        public static void RegenerateDocument(Document document)
        {
            document.Regenerate();
        }

        public static void ShowText(string text)
        {
            MessageBoxUtilities.ShowText(text);
        }
    }
}
