/*
 * Contract for a browser form exposing a settable Modify2 sort and filter controller.
 */
namespace PelreLia.Revit.BID.LorroZo.Common.Interfaces
{
    public interface IBidBrowserSortFilter2
    {
        PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers.SortFilterController2 SortFilterController
        {
            get;
            set;
        }
    }
}
