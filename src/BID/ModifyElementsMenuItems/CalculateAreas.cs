using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.BID.ModifyElementsMenuItems
{
    /// <summary>
    /// Writes the area of the opening of each door or window (its width times its height, from
    /// the instance or else its type) into the element's area parameter.
    /// </summary>
    public class CalculateAreas
    {
        ExternalCommandData _commandData;

        public CalculateAreas(ExternalCommandData commandData)
        {
            _commandData = commandData;
        }

        public void Calculate(List<Element> elements, string parameterName)
        {
            foreach (Element element in elements)
            {
                FamilyInstance instance = element as FamilyInstance;
                Parameter parameter = element.get_Parameter(parameterName);
                if (instance == null || parameter == null || parameter.IsReadOnly)
                    continue;
                double width = Dimension(instance, "Width"), height = Dimension(instance, "Height");
                if (width > 0 && height > 0)
                    parameter.Set(width * height);
            }
        }

        private static double Dimension(FamilyInstance instance, string name)
        {
            Parameter parameter = instance.get_Parameter(name) ?? instance.Symbol.get_Parameter(name);
            return parameter == null || parameter.StorageType != StorageType.Double ? 0 : parameter.AsDouble();
        }
    }
}
