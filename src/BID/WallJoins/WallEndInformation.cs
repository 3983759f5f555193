using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.BID.WallJoins.Enums;

namespace PelreLia.Revit.BID.LorroZo.BID.WallJoins
{
    /// <summary>
    /// What was done at one wall end: shortened or lengthened by the gap distance, from the end
    /// point it had before (in feet), and whether joins were allowed there before.
    /// </summary>
    public class WallEndInformation
    {
        public WallShorteningType ShorteningType { get; set; }
        public double GapDistanceInFeet { get; set; }
        public double OriginalX { get; set; }
        public double OriginalY { get; set; }
        public double OriginalZ { get; set; }
        public bool JoinWasAllowed { get; set; }

        public WallEndInformation()
        {
        }

        public WallEndInformation(XYZ originalPoint, bool joinWasAllowed)
        {
            OriginalX = originalPoint.X;
            OriginalY = originalPoint.Y;
            OriginalZ = originalPoint.Z;
            JoinWasAllowed = joinWasAllowed;
        }

        public XYZ GetOriginalPoint()
        {
            return new XYZ(OriginalX, OriginalY, OriginalZ);
        }
    }
}
