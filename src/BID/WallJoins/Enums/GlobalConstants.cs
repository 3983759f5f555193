/*
 * Enumerations for wall join work: which end of a wall was clicked, how two walls connect, and
 * where a wall is shortened or lengthened.
 */
using Autodesk.Revit.DB;


namespace PelreLia.Revit.BID.LorroZo.BID.WallJoins.Enums
{
    public enum WallEndType
    {
        Invalid = -1,
        Start = 0,
        End = 1,
        Midlle = 2
    }

    public enum WallConnectionType
    {
        EndToEnd = 0,
        TType = 1
    }

    public enum WallShorteningType
    {
        AtStartPoint = 0,
        AtEndPoint = 1,
        AtBothEnds = 2,
        ShorthenOneEnd = 3,
        LenthenOneEnd = 4
    }
}
