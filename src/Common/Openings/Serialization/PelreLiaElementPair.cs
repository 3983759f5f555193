namespace PelreLia.Revit.BID.LorroZo.Common.Openings.Serialization
{
    /// <summary>
    /// The pair of elements a cut-out belongs to, kept in the cut-out records.
    /// </summary>
    public class PelreLiaElementPair
    {
    }
}
