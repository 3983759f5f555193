using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers;

namespace PelreLia.Revit.BID.LorroZo.BID.Controllers
{
    /// <summary>
    /// The sort and filter of the openings browsers, kept under their own folder.
    /// </summary>
    public class SortFilterControllerOpenings : SortFilterController2
    {
        public SortFilterControllerOpenings(string folder)
            : base(folder)
        {
        }
    }
}
