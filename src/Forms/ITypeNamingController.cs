/*
 * Contract that shows a form for a family symbol and returns a NewTypeNaming.
 */
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Ac.Mui;

namespace PelreLia.Revit.BID.LorroZo.Forms
{
    public interface ITypeNamingController
    {
        NewTypeNaming ShowForm(FamilySymbol fs);
    }
}
