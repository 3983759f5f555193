using System.Collections.Generic;
using PelreLia.Revit.BID.LorroZo.Common.FormElementSettings;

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

        /// <summary>
        /// A filter that passes the element's values of the given fields (FilterFieldNames, Document).
        /// </summary>
        public static ElementFilterInfo GetElementFilterFromElementInfo(ElementInfoCS elementInfo, IEnumerable<string> fieldNames)
        {
            ElementFilterInfo filter = new ElementFilterInfo();
            foreach (string fieldName in fieldNames)
            {
                filter[fieldName] = ElementFilterInfo.GetFieldValue(elementInfo, fieldName);
            }
            return filter;
        }
    }
}
