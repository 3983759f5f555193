namespace PelreLia.Revit.BID.LorroZo.Common.Controls.RoomData.Forms.ChartParser
{
    /// <summary>
    /// A point read off a chart: X is the distance and Y the sound pressure level.
    /// </summary>
    public class MyPoint
    {
        public double X { get; set; }
        public double Y { get; set; }

        public MyPoint(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
