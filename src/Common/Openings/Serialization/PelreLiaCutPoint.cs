/*
 * A plain X/Y/Z point that converts to and from Revit XYZ; its public fields and parameterless
 * constructor let XmlSerializer write it and read it back.
 */
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common.Openings.Serialization
{
    public class PelreLiaCutPoint
    {
        public double X;
        public double Y;
        public double Z;

        public PelreLiaCutPoint()
        {
        }

        public PelreLiaCutPoint(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public PelreLiaCutPoint(XYZ xyz)
        {
            X = xyz.X;
            Y = xyz.Y;
            Z = xyz.Z;
        }

        /// <summary>
        /// Builds a new XYZ on each call.
        /// </summary>
        public XYZ GetXYZ()
        {
            return new XYZ(X, Y, Z);
        }
    }
}
