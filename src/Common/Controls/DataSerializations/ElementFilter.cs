using System.Collections.Generic;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.DataSerializations
{
    /// <summary>
    /// The grouping fields that the element browser offers, each with the name of the field
    /// group that reads it ("Common", "Architectural", "Host", "Mechanical", "Costs",
    /// "Assembly").
    /// </summary>
    public class ElementFilter
    {
        public class Field
        {
            public string Name;
            public string Group;
        }

        public List<Field> Fields = new List<Field>();
    }
}
