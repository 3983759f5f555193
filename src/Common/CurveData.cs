/*
 * Pairs a curve with a point and an integer index, and adds an equality comparer that matches
 * entries by index alone.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    public class CurveData
    {
        public int Index;
        public XYZ Point;
        public Curve Curve;

        public CurveData()
        {
        }

        public CurveData( int Index,  XYZ Point,  Curve Curve)
        {
            this.Index = Index;
            this.Point = Point;
            this.Curve = Curve;
        }
    }

    public class CurveDataIndexComparer : IEqualityComparer<CurveData>
    {
        /// <summary>
        /// Point and Curve are ignored here, so Distinct with this comparer keeps the first entry
        /// for each Index. A null argument throws.
        /// </summary>
        public bool Equals(CurveData x, CurveData y)
        {
            return x.Index.Equals(y.Index);
        }

        public int GetHashCode(CurveData obj)
        {
            return obj.Index.GetHashCode();
        }
    }
}
