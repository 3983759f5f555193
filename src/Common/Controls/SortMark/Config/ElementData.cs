using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config
{
    /// <summary>
    /// An element near a sort curve and its sort value along the curves ("curve-position").
    /// </summary>
    public class ElementData
    {
        public Element Element;
        public string ElementUID;
        public string SMmark;

        public ElementData()
        {
        }
    }
}
