using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common.Openings
{
    /// <summary>
    /// Helpers over openings, doors and windows.
    /// </summary>
    public static class CommonOpening
    {
        /// <summary>
        /// The width and height of the opening in the host's internal units: the instance's Width
        /// and Height, else its type's; a size that is found in neither stays as it was.
        /// </summary>
        public static void GetDimensionsApiUnits(Element opening, ref double W, ref double H, Document document)
        {
            Element type = document.GetElement(opening.GetTypeId());
            W = GetSize(opening, type, "Width", W);
            H = GetSize(opening, type, "Height", H);
        }

        private static double GetSize(Element opening, Element type, string name, double size)
        {
            Parameter parameter = opening.LookupParameter(name);
            if ((parameter == null || !parameter.HasValue) && type != null)
            {
                parameter = type.LookupParameter(name);
            }
            return parameter != null && parameter.HasValue && parameter.StorageType == StorageType.Double ? parameter.AsDouble() : size;
        }
    }
}
