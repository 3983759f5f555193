using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid.Binding
{
    /// <summary>
    /// Holds no state or behavior; construction has no effect.
    /// </summary>
    public class AnyCategoryBindingController
    {
        public AnyCategoryBindingController()
        { }
    }
}
