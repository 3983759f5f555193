using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using PelreLia.Revit.BID.LorroZo.Common;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid
{
    /// <summary>
    /// The rectangular grid of element points laid out in a space. The distribution area starts at
    /// origin and runs Length along xVec and Width along yVec; the elements keep the wall
    /// clearance, are spread by count or by distance, and stand centred in the area, shifted by
    /// the offsets and mirrored when asked. Lengths in feet; heights from the space's level.
    /// </summary>
    public class VirtualGrid
    {
        public SpatialElement _spatialElement;

        public XYZ origin = XYZ.Zero;

        public XYZ xVec = XYZ.BasisX;

        public XYZ yVec = XYZ.BasisY;

        private Wall _wall;

        private VirtualGridInfo _gridInfo = new VirtualGridInfo();

        private XYZ[,] _coords = new XYZ[0, 0];

        public VirtualGrid(SpatialElement spatialElement)
        {
            this._spatialElement = spatialElement;
        }

        /// <summary>
        /// The wall the grid's X axis runs along.
        /// </summary>
        public Wall Wall
        {
            set { this._wall = value; }
        }

        public VirtualGridInfo GridInfo
        {
            get { return this._gridInfo; }
            set { this._gridInfo = value; }
        }

        public double Throw { get { return this._gridInfo.Throw; } }

        public double Spacing { get { return this._gridInfo.Spacing; } }

        public double Diffuser_Elevation { get { return this._gridInfo.Diffuser_Elevation; } }

        public double Calculation_Elevation { get { return this._gridInfo.Calculation_Elevation; } }

        public double Distances_Round_To { get { return this._gridInfo.Distances_Round_To; } }

        public double Width { get { return this._gridInfo.Width; } }

        public double Length { get { return this._gridInfo.Length; } }

        public double Min_Distance_From_Wall { get { return this._gridInfo.Min_Distance_From_Wall; } }

        public double Default_X { get { return this._gridInfo.Default_X; } }

        public double Default_Y { get { return this._gridInfo.Default_Y; } }

        public bool Reverse_X { get { return this._gridInfo.Reverse_X; } }

        public bool Reverse_Y { get { return this._gridInfo.Reverse_Y; } }

        public int Number_X { get { return this._gridInfo.Number_X; } }

        public int Number_Y { get { return this._gridInfo.Number_Y; } }

        public bool Use_Predefined_Number { get { return this._gridInfo.Use_Predefined_Number; } }

        public bool Calculate_Array_Distance { get { return this._gridInfo.Calculate_Array_Distance; } }

        public double Air_Speed_in_Space { get { return this._gridInfo.Air_Speed_in_Space; } }

        public int X_Number_True { get { return this._gridInfo.X_Number_True; } }

        public int Y_Number_True { get { return this._gridInfo.Y_Number_True; } }

        public double Distance_X { get { return this._gridInfo.Distance_X; } }

        public double Distance_Y { get { return this._gridInfo.Distance_Y; } }

        /// <summary>
        /// The level of the grid's space; null without a space.
        /// </summary>
        public Level GetLevelFromSpace(XYZ p)
        {
            if (this._spatialElement != null)
            {
                return ElementInfoCS.GetLevel(this._spatialElement);
            }

            return null;
        }

        /// <summary>
        /// Takes the info's values and lays the grid out: the counts, the real distances, the
        /// start and end distances and, when the distances are calculated, the distances are
        /// written back into the info.
        /// </summary>
        public void SetInfo(VirtualGridInfo gridInfo)
        {
            this._gridInfo = gridInfo;
            this.origin = gridInfo.Origin;
            this.xVec = gridInfo.XVec;
            this.yVec = gridInfo.YVec;

            double usableX = Math.Max(0, gridInfo.Length - 2 * gridInfo.Min_Distance_From_Wall);
            double usableY = Math.Max(0, gridInfo.Width - 2 * gridInfo.Min_Distance_From_Wall);

            int countX;
            int countY;
            if (gridInfo.Use_Predefined_Number)
            {
                countX = Math.Max(1, gridInfo.Number_X);
                countY = Math.Max(1, gridInfo.Number_Y);
            }
            else
            {
                // By spacing: as many cells as it takes for none to be longer than the distance.
                countX = gridInfo.Distance_X > 0 ? Math.Max(1, (int)Math.Ceiling(usableX / gridInfo.Distance_X - 1e-9)) : 1;
                countY = gridInfo.Distance_Y > 0 ? Math.Max(1, (int)Math.Ceiling(usableY / gridInfo.Distance_Y - 1e-9)) : 1;
            }

            // Calculated distances split the usable area into equal cells, an element in the
            // middle of each; otherwise the distances are those entered.
            double dx = gridInfo.Calculate_Array_Distance ? this.Round(usableX / countX) : gridInfo.Distance_X;
            double dy = gridInfo.Calculate_Array_Distance ? this.Round(usableY / countY) : gridInfo.Distance_Y;
            if (gridInfo.Calculate_Array_Distance)
            {
                gridInfo.Distance_X = dx;
                gridInfo.Distance_Y = dy;
            }

            gridInfo.X_Number_True = countX;
            gridInfo.Y_Number_True = countY;
            gridInfo.Dx_True = countX > 1 ? dx : 0;
            gridInfo.Sy_True = countY > 1 ? dy : 0;

            gridInfo.X_Start = gridInfo.Min_Distance_From_Wall + (usableX - (countX - 1) * dx) / 2 + gridInfo.Default_X;
            gridInfo.Y_Start = gridInfo.Min_Distance_From_Wall + (usableY - (countY - 1) * dy) / 2 + gridInfo.Default_Y;
            gridInfo.X_End = gridInfo.Length - gridInfo.X_Start - (countX - 1) * dx;
            gridInfo.Y_End = gridInfo.Width - gridInfo.Y_Start - (countY - 1) * dy;

            // The air leaves a diffuser and has to reach half way to the next one and down to the
            // calculation elevation.
            gridInfo.Calculated_Throw = Math.Max(dx, dy) / 2 + Math.Abs(gridInfo.Diffuser_Elevation - gridInfo.Calculation_Elevation);

            this._coords = new XYZ[countX, countY];
            for (int x = 0; x < countX; x++)
            {
                double u = gridInfo.X_Start + x * dx;
                if (gridInfo.Reverse_X)
                {
                    u = gridInfo.Length - u;
                }

                for (int y = 0; y < countY; y++)
                {
                    double v = gridInfo.Y_Start + y * dy;
                    if (gridInfo.Reverse_Y)
                    {
                        v = gridInfo.Width - v;
                    }

                    this._coords[x, y] = this.origin + this.xVec * u + this.yVec * v;
                }
            }
        }

        /// <summary>
        /// The grid points, indexed [x, y].
        /// </summary>
        public XYZ[,] GetCoords()
        {
            return this._coords;
        }

        /// <summary>
        /// Fits the distribution area to the space: the X axis along the picked wall (along the
        /// project's X without one), the Y axis across it, the origin at the corner where both
        /// are smallest, at the element placement elevation. Then lays the grid out.
        /// </summary>
        public void CalculateBoundingRectangle(Document doc, VirtualGridInfo gridInfo)
        {
            XYZ x = XYZ.BasisX;
            if (this._wall != null)
            {
                LocationCurve locationCurve = this._wall.Location as LocationCurve;
                if (locationCurve != null)
                {
                    XYZ direction = locationCurve.Curve.get_EndPoint(1) - locationCurve.Curve.get_EndPoint(0);
                    direction = new XYZ(direction.X, direction.Y, 0);
                    if (!direction.IsZeroLength())
                    {
                        x = direction.Normalize();
                    }
                }
            }
            XYZ y = XYZ.BasisZ.CrossProduct(x);

            List<XYZ> points = new List<XYZ>();
            if (this._spatialElement != null)
            {
                foreach (IList<BoundarySegment> loop in this._spatialElement.GetBoundarySegments(new SpatialElementBoundaryOptions()))
                {
                    foreach (BoundarySegment segment in loop)
                    {
                        points.Add(segment.GetCurve().get_EndPoint(0));
                        points.Add(segment.GetCurve().get_EndPoint(1));
                    }
                }
            }

            if (points.Count > 0)
            {
                double minU = points.Min(p => p.DotProduct(x));
                double maxU = points.Max(p => p.DotProduct(x));
                double minV = points.Min(p => p.DotProduct(y));
                double maxV = points.Max(p => p.DotProduct(y));

                XYZ corner = x * minU + y * minV;

                gridInfo.Origin = new XYZ(corner.X, corner.Y, gridInfo.Diffuser_Elevation);
                gridInfo.Length = maxU - minU;
                gridInfo.Width = maxV - minV;
            }
            else if (gridInfo.origin == null)
            {
                gridInfo.Origin = XYZ.Zero;
            }

            gridInfo.XVec = x;
            gridInfo.YVec = y;

            this.SetInfo(gridInfo);
        }

        private double Round(double value)
        {
            double step = this._gridInfo.Distances_Round_To;
            return step > 0 ? Math.Round(value / step) * step : value;
        }
    }
}
