/*
 * Copies parameter values between elements by name. Read stores each writable parameter that has a
 * value, as the double, int, string or element id its storage type gives. Write then sets each
 * stored value on the target's parameter of the same name, choosing the Set overload by the
 * value's type.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.ExplodeWall
{
    /// <summary>
    /// The values of an element's writable parameters by name, read before the element is deleted
    /// and written to the element made in its place.
    /// </summary>
    internal static class ParameterValues
    {
        public static Dictionary<string, object> Read(Element element)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (Parameter parameter in element.Parameters)
            {
                // Only the first parameter with a given name is kept; without the ContainsKey test
                // a second one would make Add throw.
                if (parameter.IsReadOnly || !parameter.HasValue || values.ContainsKey(parameter.Definition.Name))
                {
                    continue;
                }
                // Parameters of any other storage type are not recorded, so Write never touches
                // them.
                switch (parameter.StorageType)
                {
                    case StorageType.Double:
                        values.Add(parameter.Definition.Name, parameter.AsDouble());
                        break;
                    case StorageType.Integer:
                        values.Add(parameter.Definition.Name, parameter.AsInteger());
                        break;
                    case StorageType.String:
                        values.Add(parameter.Definition.Name, parameter.AsString());
                        break;
                    case StorageType.ElementId:
                        values.Add(parameter.Definition.Name, parameter.AsElementId());
                        break;
                }
            }
            return values;
        }

        /// <summary>
        /// Sets each value on the parameter of that name, where the element has it writable.
        /// </summary>
        public static void Write(Element element, Dictionary<string, object> values)
        {
            foreach (KeyValuePair<string, object> value in values)
            {
                Parameter parameter = element.get_Parameter(value.Key);
                // Names the target lacks, or has read-only, are skipped without error.
                if (parameter == null || parameter.IsReadOnly)
                {
                    continue;
                }
                // A null string stored by Read fails every is test below, so that parameter keeps
                // its current value.
                if (value.Value is double)
                {
                    parameter.Set((double)value.Value);
                }
                else if (value.Value is int)
                {
                    parameter.Set((int)value.Value);
                }
                else if (value.Value is string)
                {
                    parameter.Set((string)value.Value);
                }
                else if (value.Value is ElementId)
                {
                    parameter.Set((ElementId)value.Value);
                }
            }
        }
    }
}
