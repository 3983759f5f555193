namespace PelreLia.Revit.BID.LorroZo.Forms
{
    /// <summary>
    /// Where a window family's opening is centred, the integer value of its type's
    /// CASEWORK_TOP_TREAD_WIDTH parameter; skylights are the horizontal ones.
    /// </summary>
    public enum SkylightCenterLocation
    {
        Vertical = 0,
        Horizontal = 1
    }
}
