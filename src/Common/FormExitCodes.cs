/*
 * Enumerates the codes a form returns on exit, with explicit values in ranges, such as 20 to 22
 * for join and gap actions and 40 to 47 for picking, selection and result states.
 */
namespace PelreLia.Revit.BID.LorroZo.Common
{
    public enum FormExitCodes
    {
        Undefined = 0,
        Action1 = 1,
        RefreshData = 10,
        AdjustView = 99,
        MaleConnection = 11,
        FemaleConnection = 12,
        AllowJoinCustom = 20,
        DisallowJoinCustom = 21,
        ChangeGapDistance = 22,
        DecomposeWall = 30,
        PickElement = 40,
        InsertSpatialElement = 41,
        SelectElement = 42,
        GoToView = 43,
        Ok = 44,
        Fail = 45,
        None = 46,
        NoRoomSelected = 47,
        ReselectXmlFile = 60,
    }
}
