using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config
{
    /// <summary>
    /// A model curve picked to sort along, and the elements near it in their order along it.
    /// </summary>
    public class SortCurvesData
    {
        public ModelCurve Curve;
        public List<ElementData> Elements;

        public SortCurvesData()
        {
        }
    }
}
