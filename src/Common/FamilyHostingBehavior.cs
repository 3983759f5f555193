namespace PelreLia.Revit.BID.LorroZo.Common
{
    /// <summary>
    /// How the instances of a family are placed: at a point, on a host, along a line, or otherwise.
    /// </summary>
    public enum FamilyHostingBehavior
    {
        PointBased,
        Hosted,
        LineBased,
        Other
    }
}
