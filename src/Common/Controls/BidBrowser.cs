namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// Grid and tree of the older element browser (ElementBrowser, the Xplorer). It is the grid of
    /// its successor BidBrowserModify2, whose members it takes as they are.
    /// </summary>
    public class BidBrowser : BidBrowserModify2
    {
    }
}
