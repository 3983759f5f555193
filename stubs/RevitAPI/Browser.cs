// Stand-in of the CAD host's API (Autodesk.Revit.DB): the members the element browser's data
// side calls. The label of a parameter group.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static partial class LabelUtils
    {
        private static readonly Dictionary<BuiltInParameterGroup, string> GroupLabels = new Dictionary<BuiltInParameterGroup, string>
        {
            { BuiltInParameterGroup.INVALID, "Other" },
            { BuiltInParameterGroup.PG_GENERAL, "General" },
            { BuiltInParameterGroup.PG_MECHANICAL_AIRFLOW, "Mechanical - Flow" },
        };

        public static string GetLabelFor(BuiltInParameterGroup group)
        {
            string label;
            return GroupLabels.TryGetValue(group, out label) ? label : group.ToString();
        }
    }
}
