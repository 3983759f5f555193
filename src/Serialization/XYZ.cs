using PelreLia.Revit.BID.LorroZo.Common.Openings.Serialization;

namespace PelreLia.Revit.BID.LorroZo.Serialization
{
    /// <summary>
    /// Serializable point of the virtual grid (origin and axes). It is the plain point record
    /// PelreLiaCutPoint under the name the grid's XML uses.
    /// </summary>
    public class XYZ : PelreLiaCutPoint
    {
        public XYZ()
        {
        }

        public XYZ(Autodesk.Revit.DB.XYZ xyz)
            : base(xyz)
        {
        }
    }
}
