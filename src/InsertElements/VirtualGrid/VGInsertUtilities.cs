using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid
{
    public static class VGInsertUtilities
    {
        /// <summary>
        /// Of the wall's two side faces, the one nearest the point: sets the face and the point
        /// projected on it. Both stay as they are when no side face takes the projection.
        /// </summary>
        public static void GetWallFaceNearestToPoint(XYZ point, Wall wall, ref XYZ pointOnWall, ref Face faceOnWall)
        {
            double nearest = double.MaxValue;

            List<Reference> sideFaces = new List<Reference>();
            sideFaces.AddRange(HostObjectUtils.GetSideFaces(wall, ShellLayerType.Exterior));
            sideFaces.AddRange(HostObjectUtils.GetSideFaces(wall, ShellLayerType.Interior));

            foreach (Reference reference in sideFaces)
            {
                Face face = wall.GetGeometryObjectFromReference(reference) as Face;
                if (face == null)
                {
                    continue;
                }

                IntersectionResult projection = face.Project(point);
                if (projection != null && projection.Distance < nearest)
                {
                    nearest = projection.Distance;
                    pointOnWall = projection.XYZPoint;
                    faceOnWall = face;
                }
            }
        }
    }
}
