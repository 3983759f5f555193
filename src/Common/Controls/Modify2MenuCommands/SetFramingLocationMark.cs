/*
 * Decides whether a list of elements qualifies. The list must be non-empty, and each element must
 * be in the structural framing category and belong to the active document.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2MenuCommands
{
    public static class SetFramingLocationMark
    {
        /// <summary>
        /// True when every element is a structural framing of the active document, the elements
        /// StructuralFramingGrids marks.
        /// </summary>
        public static bool SetSetFramingLocationMarkMenu(List<Element> elements, ExternalCommandData commandData)
        {
            if (elements == null || elements.Count == 0)
                return false;
            foreach (Element element in elements)
            {
                // A null element, or one without a category, is rejected before it is
                // dereferenced. The category is matched by comparing its integer id with the
                // built-in category value.
                if (element == null || element.Category == null || element.Category.Id.IntegerValue != (int)BuiltInCategory.OST_StructuralFraming)
                    return false;
                if (!DocumentManager.IsActiveUIDocument(commandData.Application, element.Document))
                    return false;
            }
            return true;
        }
    }
}
