using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.CalculateDimensions
{
    public static class CalculateElevations
    {
        /// <summary>
        /// True when every element of the active document has a bounding box.
        /// </summary>
        public static bool SetCalculateElevationsMenu(List<Element> elements, ExternalCommandData commandData)
        {
            if (elements == null || elements.Count == 0)
                return false;
            foreach (Element element in elements)
            {
                if (element == null || element.get_BoundingBox(null) == null)
                    return false;
                if (!DocumentManager.IsActiveUIDocument(commandData.Application, element.Document))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the top ("T", "PT") or bottom ("B", "PB") elevation of each element's bounding box
        /// into its length parameter: "P" codes in project coordinates, the others in shared
        /// coordinates (with the elevation of the project's shared location).
        /// </summary>
        public static void CalculateElevationss(string code, List<Element> elements, string parameterName, ExternalCommandData commandData)
        {
            foreach (Element element in elements)
            {
                BoundingBoxXYZ box = element.get_BoundingBox(null);
                Parameter parameter = element.get_Parameter(parameterName);
                if (box == null || parameter == null || parameter.IsReadOnly)
                    continue;

                double elevation = (code == "T" || code == "PT") ? box.Max.Z : box.Min.Z;
                if (!code.StartsWith("P"))
                    elevation += element.Document.ActiveProjectLocation.get_ProjectPosition(XYZ.Zero).Elevation;
                parameter.Set(elevation);
            }
        }
    }
}
