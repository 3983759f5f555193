using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers;

namespace PelreLia.Revit.BID.LorroZo.Utilities
{
    /// <summary>
    /// The browser's controller in the interference browser: the element browser's column and
    /// grouping files per category, with the grid menu of the command controller.
    /// </summary>
    public class Modify2CommonCommandsForInterference : Modify2CommonCommandsCntroller
    {
    }
}
