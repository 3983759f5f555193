using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// Carries the selection of the older browser's grid to the model, as its successor
    /// BidBrowserElementManagerModify2 does.
    /// </summary>
    public class BidBrowserElementManager : BidBrowserElementManagerModify2
    {
        public BidBrowserElementManager(BidBrowser bidBrowser, string hiddenColumn, ExternalCommandData commandData, System.Windows.Forms.Panel panel)
            : base(bidBrowser, hiddenColumn, commandData, panel)
        {
        }

        /// <summary>
        /// For a browser shown in a form of its own; the form takes no part in the selection.
        /// </summary>
        public BidBrowserElementManager(System.Windows.Forms.Form form, BidBrowser bidBrowser, string hiddenColumn, ExternalCommandData commandData, System.Windows.Forms.Panel panel)
            : this(bidBrowser, hiddenColumn, commandData, panel)
        {
        }
    }
}
