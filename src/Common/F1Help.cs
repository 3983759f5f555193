using System.Windows.Forms;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    /// <summary>
    /// A dialog that opens the add-in's help on F1 (its HelpRequested event calls OpenHelp).
    /// </summary>
    public interface F1Help
    {
        void OpenHelp(object sender, HelpEventArgs hlpevent);
    }
}
