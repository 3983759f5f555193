using System.Windows.Forms;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Controls;

namespace PelreLia.Revit.BID.LorroZo.Utilities
{
    /// <summary>
    /// The element manager of the interference browser: selection in the model, deletion and the
    /// dynamic section box, as in the element browser.
    /// </summary>
    public class InterFerenceCheck_BidBrowserElementManager : BidBrowserElementManagerModify2
    {
        public InterFerenceCheck_BidBrowserElementManager(BidBrowserModify2 bidBrowser, string hiddenColumn, ExternalCommandData commandData, Panel panel)
            : base(bidBrowser, hiddenColumn, commandData, panel)
        {
        }
    }
}
