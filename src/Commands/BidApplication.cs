using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortGrids;

namespace PelreLia.Revit.BID.LorroZo.Commands
{
    /// <summary>
    /// The add-in's application: sets up the process-wide settings when the host starts, and
    /// registers the grid updater when the grid sorting settings ask for it.
    /// </summary>
    public class BidApplication : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application)
        {
            ConfigAppDomain.InitAppDomain(Ac.Mui.Localization.Language, Properties.Resources.ApplicationData_Product, Properties.Resources.ApplicationData_SubProduct, null);
            AutoSortGrids.EnableDisableAutoSortGridsTrigger(application.ActiveAddInId);
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }
    }
}
