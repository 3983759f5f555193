/*
 * Contract for a controller that initializes an ElementBrowserModify2, passed by ref so the
 * caller's instance may be replaced.
 */
using System.Windows.Forms;

using Autodesk.Revit.DB;
using BIDAcad = Ac;
using Ac.Mui;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3;

using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.Common.Interfaces
{
    public interface IModifyElementsController2
    {
        void InitController(ref ElementBrowserModify2 elementBrowser);
    }
}
