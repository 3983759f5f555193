using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers;

namespace PelreLia.Revit.BID.LorroZo.BID.Controllers
{
    /// <summary>
    /// The browser's controller when the openings dialog is given none: the element browser's
    /// column and grouping files per category, with the grid menu of the command controller.
    /// </summary>
    public class Modify2BidCntroller : Modify2CommonCommandsCntroller
    {
    }
}
