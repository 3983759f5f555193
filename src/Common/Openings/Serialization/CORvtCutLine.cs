/*
 * Stores a line segment as six public doubles, the coordinates of its two endpoints. It is built
 * from a Revit Line or from two XYZ points, and can be turned back into XYZ points or a bound
 * Line.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace PelreLia.Revit.BID.LorroZo.Common.Openings.Serialization
{
    public class CORvtCutLine
    {
        public Double X0 = 0;
        public Double Y0 = 0;
        public Double Z0 = 0;
        public Double X1 = 0;
        public Double Y1 = 0;
        public Double Z1 = 0;

        public CORvtCutLine()
        { }
        /// <summary>
        /// Endpoint 0 fills X0/Y0/Z0 and endpoint 1 fills X1/Y1/Z1.
        /// </summary>
        public CORvtCutLine(Line line) : this(line.get_EndPoint(0), line.get_EndPoint(1)) { }
        public CORvtCutLine(XYZ p0, XYZ p1) {
            X0 = p0.X;
            Y0 = p0.Y;
            Z0 = p0.Z;
            X1 = p1.X;
            Y1 = p1.Y;
            Z1 = p1.Z;
        }
        /// <summary>
        /// The true argument asks for a bound line; any exception is swallowed and null is
        /// returned, so callers must check for null.
        /// </summary>
        public Line GetGeometryLine(ExternalCommandData commandData) {
            try {
                return commandData.Application.Application.Create.NewLine(new XYZ(X0, Y0, Z0), new XYZ(X1, Y1, Z1), true);
            } catch { }
            return null;
        }

        /// <summary>
        /// A default-constructed instance gives the origin (0,0,0) here and from GetP1.
        /// </summary>
        public XYZ GetP0() {
            try {
                return new XYZ(X0, Y0, Z0);
            } catch { }
            return null;
        }

        public XYZ GetP1() {
            try {
                return new XYZ(X1, Y1, Z1);
            } catch { }
            return null;
        }
    }
}
