using Ac.Gui.Forms;
using Ac.Mui;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    /// <summary>
    /// Shows the progress window with a status text.
    /// </summary>
    public static class ProgressUtilities
    {
        public static void Show(string text)
        {
            Progress.Show(ConfigAppDomain.GetComponentDisplayName(), true);
            Progress.SetStatus(text);
        }

        public static void ShowByCode(string mlCode)
        {
            Show(Localization.GetString(mlCode));
        }
    }
}
