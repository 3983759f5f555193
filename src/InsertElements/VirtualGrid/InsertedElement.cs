using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid
{
    /// <summary>
    /// An element placed by the virtual grid and the grid cell [X, Y] it stands in.
    /// </summary>
    public class InsertedElement
    {
        public FamilyInstance Element;

        public int X;

        public int Y;

        public InsertedElement(FamilyInstance element, int x, int y)
        {
            this.Element = element;
            this.X = x;
            this.Y = y;
        }
    }
}
