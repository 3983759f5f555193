/*
 * Compact counterpart of the grouping controller contract. Because the ElementBrowserCompact is
 * passed by ref, InitController may assign a different instance back to the caller's variable.
 */
using System.Windows.Forms;

using Autodesk.Revit.DB;
using BIDAcad = Ac;
using Ac.Mui;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3.Controllers;

namespace PelreLia.Revit.BID.LorroZo.Common.Interfaces
{
    public interface IFormModifyElementsGroupingByParametersControllerCompact
    {
        void InitController(ref ElementBrowserCompact elementBrowser);
    }
}
