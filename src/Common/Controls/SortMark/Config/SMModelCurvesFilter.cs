using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config
{
    /// <summary>
    /// Lets only model curves be picked as the curves to sort along. A curve picked twice is
    /// skipped by the configuration itself (SMConfig.PickSortCurves).
    /// </summary>
    public class SMModelCurvesFilter : ISelectionFilter
    {
        public SMModelCurvesFilter(SMConfig config)
        {
        }

        public bool AllowElement(Element elem)
        {
            return elem is ModelCurve;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
