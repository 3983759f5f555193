using System.Data;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.RoomData.HellperClasses
{
    public static class RoomWalls
    {
        /// <summary>
        /// Fills the table "RoomCurves" of the data set with the boundary data of the selected
        /// rooms (the "Selection" table of ids and elements): per room its number, name, area,
        /// perimeter, the boundary length along walls and the length less walls (the open
        /// boundary), and the height (the unbounded height, or the ceiling height of the room's
        /// parameter for CeilingHeight). False when no selected element is a room.
        /// </summary>
        public static bool GetRoomsWalls(ExternalCommandData commandData, ref DataSet roomData, ref DataTable selection, WallCalculationMetod metod, bool linked, bool boundaryFinish, object filter, bool compact)
        {
            DataTable table = new DataTable("RoomCurves");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Number", typeof(string));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Area", typeof(double));
            table.Columns.Add("Perimeter", typeof(double));
            table.Columns.Add("WallLength", typeof(double));
            table.Columns.Add("LessWallLength", typeof(double));
            table.Columns.Add("Height", typeof(double));

            SpatialElementBoundaryOptions options = new SpatialElementBoundaryOptions();
            options.SpatialElementBoundaryLocation = boundaryFinish ? SpatialElementBoundaryLocation.Finish : SpatialElementBoundaryLocation.Center;
            foreach (DataRow row in selection.Rows)
            {
                Room room = row["ElementObject"] as Room;
                if (room == null)
                    continue;

                double wallLength = 0, lessWallLength = 0;
                foreach (var loop in room.GetBoundarySegments(options))
                {
                    foreach (BoundarySegment segment in loop)
                    {
                        if (segment.Element is Wall)
                            wallLength += segment.GetCurve().Length;
                        else
                            lessWallLength += segment.GetCurve().Length;
                    }
                }

                double height = room.UnboundedHeight;
                if (metod == WallCalculationMetod.CeilingHeight)
                {
                    Parameter ceiling = room.get_Parameter(BuiltInParameter.ROOM_HEIGHT);
                    if (ceiling != null && ceiling.AsDouble() > 0)
                        height = ceiling.AsDouble();
                }
                table.Rows.Add(room.Id.IntegerValue, room.Number, room.Name, room.Area, room.Perimeter, wallLength, lessWallLength, height);
            }
            if (table.Rows.Count == 0)
                return false;

            if (roomData.Tables.Contains("RoomCurves"))
                roomData.Tables.Remove("RoomCurves");
            roomData.Tables.Add(table);
            return true;
        }
    }
}
