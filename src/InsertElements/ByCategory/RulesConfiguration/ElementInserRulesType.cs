/*
 * Enumerates insertion rule types by explicit value. Declaration order is not numeric order:
 * NYNYY_ElementsInWall is 18 but is listed last, after LocationLineVertical at 20. Members are
 * therefore identified by their values, not their positions.
 */
namespace PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory.RulesConfiguration
{
    public enum ElementInserRulesType
    {
        UnderWindows = 1,
        RoomLocationPoint = 2,
        Plintus = 3,
        Ceiling = 4,
        NearDoors = 5,
        UnderWindowsFace = 6,
        AreaPlan = 7,
        LocationPointWithRelatedParameters = 8,
        FaceLocationCurveIntersection = 9,
        LocationPointBottom = 10,
        LocationPointTop = 11,
        ColumnConnection = 12,
        Lintel = 13,
        LocationLineBottom = 14,
        LocationLineTop = 15,
        UnderWindowsPower = 16,
        NearDoorsFace = 17,
        LocationLine = 19,
        LocationLineVertical = 20,
        NYNYY_ElementsInWall = 18
    }
}
