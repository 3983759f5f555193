namespace PelreLia.Revit.BID.LorroZo.Common.Controls.RoomData.Forms.ChartParser
{
    /// <summary>
    /// Names of the family parameters that the chart values are read from and written to.
    /// </summary>
    public class GlobalParameters
    {
        public static string ductWidthParameterName = "Duct Width";
        public static string AParameterName = "A";
        public static string BParameterName = "B";
        public static string AirFlowParameterName = "Air Flow";
    }
}
