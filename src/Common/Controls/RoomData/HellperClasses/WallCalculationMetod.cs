/*
 * Enumerates three wall calculation modes, numbered from one: room, less wall, ceiling height.
 */
namespace PelreLia.Revit.BID.LorroZo.Common.Controls.RoomData.HellperClasses
{
    public enum WallCalculationMetod
    {
        Room = 1,
        LessWall = 2,
        CeilingHeight = 3
    }
}
