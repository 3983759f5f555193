using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;

namespace PelreLia.Revit.BID.LorroZo.Commands
{
    /// <summary>
    /// The add-in's application: sets up the process-wide settings when the host starts.
    /// </summary>
    public class BidApplication : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application)
        {
            ConfigAppDomain.InitAppDomain(Ac.Mui.Localization.Language, Properties.Resources.ApplicationData_Product, Properties.Resources.ApplicationData_SubProduct, null);
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }
    }
}
