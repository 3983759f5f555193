/*
 * Enumerates where openings go when a wall is decomposed: structural or external layer.
 */
namespace PelreLia.Revit.BID.LorroZo.ExplodeWall
{
    public enum DecomposeWallConfigurationType
    {
        PutOpeningsToStructuralLayer,
        PutOpeningsToExternalLayer
    }
}
