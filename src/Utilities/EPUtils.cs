using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Utilities
{
    public static class EPUtils
    {
        /// <summary>
        /// The integer ids of the elements, in order.
        /// </summary>
        public static List<int> GetElementIds(List<Element> elements)
        {
            List<int> ids = new List<int>();
            foreach (Element element in elements)
            {
                ids.Add(element.Id.IntegerValue);
            }
            return ids;
        }
    }
}
