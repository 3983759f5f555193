using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3.Classes
{
    /// <summary>
    /// Holds the command data of the Modify3 browser, so the form and its browser can share one
    /// reference that is filled when the dialog is shown.
    /// </summary>
    public class WrapedCommandData
    {
        public ExternalCommandData commandData;
    }
}
