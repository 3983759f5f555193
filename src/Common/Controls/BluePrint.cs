using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// The three sections made for one element of a blueprint sheet; a view left null is not
    /// placed.
    /// </summary>
    public class BluePrint
    {
        public ViewSection ViewFront;
        public ViewSection ViewSide;
        public ViewSection ViewTop;

        public BluePrint(ViewSection front, ViewSection side, ViewSection top)
        {
            ViewFront = front;
            ViewSide = side;
            ViewTop = top;
        }
    }
}
