namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid.Schemas
{
    /// <summary>
    /// Extra information kept with a locked grid group.
    /// </summary>
    public class LockedGroupExtendInfo
    {
    }
}
