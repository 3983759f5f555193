using System.Collections.Generic;

namespace PelreLia.Revit.BID.LorroZo.Export
{
    /// <summary>
    /// One job read by JobReader: its code, unit and name, and the resources it takes.
    /// </summary>
    public class Job
    {
        public string Code;
        public string Unit;
        public string Name;
        public List<Resource> Resources = new List<Resource>();
    }
}
