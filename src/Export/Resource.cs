namespace PelreLia.Revit.BID.LorroZo.Export
{
    /// <summary>
    /// One resource of a job: its type, norm and price, name, code and unit.
    /// </summary>
    public class Resource
    {
        public int Type;
        public double Norm;
        public double Price;
        public string Name;
        public string Code;
        public string Unit;
    }
}
