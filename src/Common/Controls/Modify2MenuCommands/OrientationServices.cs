using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2MenuCommands
{
    public static class OrientationServices
    {
        private static readonly string[] directions = { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };

        /// <summary>
        /// True when every element is a family instance or a wall of the active document.
        /// </summary>
        public static bool SetWriteOrientationMenu(List<Element> elements, ExternalCommandData commandData)
        {
            if (elements == null || elements.Count == 0)
                return false;
            foreach (Element element in elements)
            {
                if (!(element is FamilyInstance) && !(element is Wall))
                    return false;
                if (!DocumentManager.IsActiveUIDocument(commandData.Application, element.Document))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the compass direction the element faces (N, NE, E, ... with north along +Y)
        /// into its text parameter.
        /// </summary>
        public static void SaveElementOrientation(Element element, string parameterName)
        {
            XYZ facing = null;
            if (element is FamilyInstance)
                facing = ((FamilyInstance)element).FacingOrientation;
            else if (element is Wall)
                facing = ((Wall)element).Orientation;
            Parameter parameter = element.get_Parameter(parameterName);
            if (facing == null || parameter == null || parameter.IsReadOnly)
                return;

            double angle = Math.Atan2(facing.X, facing.Y) * 180 / Math.PI;
            if (angle < 0)
                angle += 360;
            parameter.Set(directions[(int)Math.Round(angle / 45) % 8]);
        }
    }
}
