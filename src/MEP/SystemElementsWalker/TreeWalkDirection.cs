namespace PelreLia.Revit.BID.LorroZo.MEP.SystemElementsWalker
{
    /// <summary>
    /// The direction of a system walk: Supply follows the flow out of each element, Return follows
    /// it back against the flow.
    /// </summary>
    public class TreeWalkDirection
    {
        public enum Direction
        {
            Supply,
            Return
        }
    }
}
