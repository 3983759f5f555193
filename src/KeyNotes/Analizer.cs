using System.Reflection;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.KeyNotes
{
    public class Analizer
    {
        /// <summary>
        /// Returns the value of the element's parameter of that name (a string, double, int, or the
        /// name of the element an id points to); without such a parameter, the value of the
        /// element's public property of that name; null when neither exists or has a value.
        /// </summary>
        public static object GetPropertyValue(Element e, string propertyName)
        {
            Parameter p = e.get_Parameter(propertyName);
            if (p != null)
            {
                if (!p.HasValue)
                {
                    return null;
                }
                switch (p.StorageType)
                {
                    case StorageType.String: return p.AsString();
                    case StorageType.Double: return p.AsDouble();
                    case StorageType.Integer: return p.AsInteger();
                    case StorageType.ElementId: return p.AsValueString();
                }
                return null;
            }
            PropertyInfo pi = e.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
            if (pi == null || pi.GetIndexParameters().Length > 0)
            {
                return null;
            }
            object value = pi.GetValue(e, null);
            Category category = value as Category;
            return category != null ? category.Name : value;
        }
    }
}
