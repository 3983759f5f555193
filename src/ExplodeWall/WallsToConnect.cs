using System.Collections.Generic;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.BID.WallJoins.Enums;
using PelreLia.Revit.BID.LorroZo.Common;

namespace PelreLia.Revit.BID.LorroZo.ExplodeWall
{
    /// <summary>
    /// A join between two walls to be split, read before they are deleted: where they meet, how,
    /// which way each faces and runs away from the joint, and whether their layers differ.
    /// </summary>
    public class WallsToConnect
    {
        public int Wall0Id { get; private set; }
        public int Wall1Id { get; private set; }
        public WallConnectionType WallConenctionType { get; private set; }
        public XYZ OriginalPoint { get; private set; }
        public bool IsLine0 { get; private set; }
        public bool IsLine1 { get; private set; }

        /// <summary>
        /// True when the two wall types do not have the same layers (count, widths, functions
        /// and materials in the same order).
        /// </summary>
        public bool Different { get; private set; }

        public XYZ Orientation0 { get; private set; }
        public XYZ Orientation1 { get; private set; }

        /// <summary>
        /// Direction of each wall from its end at the joint toward its other end.
        /// </summary>
        public XYZ WallVector0 { get; private set; }
        public XYZ WallVector1 { get; private set; }

        /// <summary>
        /// For a T-join: the wall whose end meets the other's side, and that other wall; -1 until
        /// set.
        /// </summary>
        public int connectorId = -1;
        public int connectsToId = -1;

        public WallsToConnect(Wall wall0, Wall wall1, XYZ jointPoint, WallConnectionType connectionType)
        {
            Wall0Id = wall0.Id.IntegerValue;
            Wall1Id = wall1.Id.IntegerValue;
            WallConenctionType = connectionType;
            OriginalPoint = jointPoint;

            Curve curve0 = MyGeometry.GetLocationCurveCurve(wall0);
            Curve curve1 = MyGeometry.GetLocationCurveCurve(wall1);
            IsLine0 = curve0 is Line;
            IsLine1 = curve1 is Line;
            Orientation0 = wall0.Orientation;
            Orientation1 = wall1.Orientation;
            WallVector0 = GetWallVector(curve0, jointPoint);
            WallVector1 = GetWallVector(curve1, jointPoint);
            Different = !SameLayers(wall0.WallType, wall1.WallType);
        }

        private static XYZ GetWallVector(Curve curve, XYZ jointPoint)
        {
            XYZ start = curve.get_EndPoint(0);
            XYZ end = curve.get_EndPoint(1);
            if (start.DistanceTo(jointPoint) <= end.DistanceTo(jointPoint))
            {
                return (end - start).Normalize();
            }
            return (start - end).Normalize();
        }

        private static bool SameLayers(WallType wallType0, WallType wallType1)
        {
            CompoundStructure structure0 = wallType0.GetCompoundStructure();
            CompoundStructure structure1 = wallType1.GetCompoundStructure();
            if (structure0 == null || structure1 == null)
            {
                return false;
            }
            IList<CompoundStructureLayer> layers0 = structure0.GetLayers();
            IList<CompoundStructureLayer> layers1 = structure1.GetLayers();
            if (layers0.Count != layers1.Count)
            {
                return false;
            }
            for (int i = 0; i < layers0.Count; i++)
            {
                if (System.Math.Abs(layers0[i].Width - layers1[i].Width) > 1e-9
                    || layers0[i].Function != layers1[i].Function
                    || layers0[i].MaterialId != layers1[i].MaterialId)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
