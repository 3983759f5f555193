using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SwingDirection
{
    public static class SwingDirection
    {
        /// <summary>
        /// True when every element is a door of the active document.
        /// </summary>
        public static bool SetSetSwingDirectionMenu(List<Element> elements, ExternalCommandData commandData)
        {
            if (elements == null || elements.Count == 0)
                return false;
            foreach (Element element in elements)
            {
                if (!(element is FamilyInstance) || element.Category == null || element.Category.Id.IntegerValue != (int)BuiltInCategory.OST_Doors)
                    return false;
                if (!DocumentManager.IsActiveUIDocument(commandData.Application, element.Document))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the swing direction of each door ("Left" or "Right": a door flipped by hand or by
        /// facing, not both, swings the other way) into its text parameter. A null list means all
        /// the doors of the category, and the list then holds them. False when nothing was written.
        /// </summary>
        public static bool Write(Document document, Category category, string parameterName, ref List<Element> elements, object progress, object log, bool silent, object filter, bool linked)
        {
            if (elements == null)
            {
                elements = new FilteredElementCollector(document).OfCategoryId(category.Id).WhereElementIsNotElementType().ToElements().ToList();
            }
            bool written = false;
            foreach (Element element in elements)
            {
                FamilyInstance door = element as FamilyInstance;
                Parameter parameter = element.get_Parameter(parameterName);
                if (door == null || parameter == null || parameter.IsReadOnly)
                    continue;
                parameter.Set(door.HandFlipped ^ door.FacingFlipped ? "Left" : "Right");
                written = true;
            }
            return written;
        }
    }
}
