/*
 * Enumerates virtual grid kinds: supply zero, return one, sprinkler two.
 */
namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid
{
    public enum VirtualGridType
    {
        Supply = 0,
        Return = 1,
        Sprinkler=2
    }
}
