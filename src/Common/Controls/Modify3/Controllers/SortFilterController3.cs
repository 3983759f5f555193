namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3.Controllers
{
    /// <summary>
    /// The sort and filter controller that IBidBrowserSortFilter3 shares between the Modify3
    /// browser form and its parts.
    /// </summary>
    public class SortFilterController3
    {
    }
}
