/*
 * Declares the Calculate class in the calculation namespace; it has no members.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace PelreLia.Revit.BID.LorroZo.Calculate
{
    public class Calculate
    {
    }
}
