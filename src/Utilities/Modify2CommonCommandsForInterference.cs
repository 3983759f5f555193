using PelreLia.Revit.BID.LorroZo.Common.Controls;

namespace PelreLia.Revit.BID.LorroZo.Utilities
{
    /// <summary>
    /// The browser's controller in the interference browser: the element browser's column and
    /// grouping files per category.
    /// </summary>
    public class Modify2CommonCommandsForInterference : ElementInfoControlerModify2
    {
    }
}
