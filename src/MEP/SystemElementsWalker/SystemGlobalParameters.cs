namespace PelreLia.Revit.BID.LorroZo.MEP.SystemElementsWalker
{
    /// <summary>
    /// The words of the flow-direction parameter text that tell a supply system from a return
    /// system; set to the host interface language at the start of a walk.
    /// </summary>
    public static class SystemGlobalParameters
    {
        public static string supplyDirection = "Supply";
        public static string returnDirection = "Return";
    }
}
