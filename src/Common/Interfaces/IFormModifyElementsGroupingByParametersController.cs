/*
 * Contract for a controller that initializes an element browser. Because the browser is passed by
 * ref, InitController may assign a different ElementBrowser instance back to the caller's
 * variable.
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
    public interface IFormModifyElementsGroupingByParametersController
    {
        void InitController(
                            ref ElementBrowser elementBrowser);
    }
}
