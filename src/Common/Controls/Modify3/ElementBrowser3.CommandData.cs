using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3.Classes;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3
{
    /// <summary>
    /// The Modify3 browser is the element browser (ElementBrowserModify2) with the parts of
    /// ElementBrowser3.cs; the command data is the one the browser was initialised with.
    /// </summary>
    public partial class ElementBrowser3
    {
        private WrapedCommandData wrapedCommandData { get { return new WrapedCommandData { commandData = commandData }; } }
    }
}
