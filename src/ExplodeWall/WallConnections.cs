using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.BID.WallJoins.Enums;

namespace PelreLia.Revit.BID.LorroZo.ExplodeWall
{
    /// <summary>
    /// How two walls are joined, from the walls joined at each of their ends.
    /// </summary>
    public static class WallConnections
    {
        /// <summary>
        /// True when the walls are joined. When each wall is joined to the other at one of its
        /// ends (end0, end1) the join is EndToEnd. When only one wall's end is joined to the
        /// other (which it meets at the side) the join is TType: that wall is the connector, the
        /// other the one it connects to, and the other's end is -1.
        /// </summary>
        public static bool ConnectingByEnds(Wall wall0, Wall wall1, out int end0, out int end1,
            out WallConnectionType connectionType, out Wall connector, out Wall connectsTo)
        {
            end0 = GetEndJoinedTo(wall0, wall1);
            end1 = GetEndJoinedTo(wall1, wall0);
            connectionType = WallConnectionType.EndToEnd;
            connector = null;
            connectsTo = null;

            if (end0 >= 0 && end1 >= 0)
            {
                return true;
            }
            if (end0 >= 0)
            {
                connectionType = WallConnectionType.TType;
                connector = wall0;
                connectsTo = wall1;
                return true;
            }
            if (end1 >= 0)
            {
                connectionType = WallConnectionType.TType;
                connector = wall1;
                connectsTo = wall0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The end (0 start, 1 end) of the wall at which the other wall is joined, or -1.
        /// </summary>
        private static int GetEndJoinedTo(Wall wall, Wall other)
        {
            LocationCurve locationCurve = wall.Location as LocationCurve;
            if (locationCurve == null)
            {
                return -1;
            }
            for (int end = 0; end < 2; end++)
            {
                foreach (Element element in locationCurve.get_ElementsAtJoin(end))
                {
                    if (element.Id == other.Id)
                    {
                        return end;
                    }
                }
            }
            return -1;
        }
    }
}
