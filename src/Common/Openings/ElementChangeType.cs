/*
 * Enumerates kinds of change found on an element: INVALID is zero, None is one, and values run to
 * insulation thickness at ten.
 */
namespace PelreLia.Revit.BID.LorroZo.Common.Openings
{
    public enum ElementChangeType
    {
        INVALID = 0,
        None = 1,
        Delete = 2,
        Add = 3,
        ChangePosition = 4,
        ChangeDimension = 5,
        NotFound = 6,
        ChangeForm = 7,
        ChangeHost = 8,
        ChangeCutOffset = 9,
        ChangeInsulationThickness = 10
    }
}
