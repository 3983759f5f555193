using PelreLia.Revit.BID.LorroZo.Common.Controls;

namespace PelreLia.Revit.BID.LorroZo.BID.Controllers
{
    /// <summary>
    /// The browser's controller when the openings dialog is given none: the element browser's
    /// column and grouping files per category.
    /// </summary>
    public class Modify2BidCntroller : ElementInfoControlerModify2
    {
    }
}
