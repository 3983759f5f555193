using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// The categories that the element browser can show.
    /// </summary>
    public static class ModifyElementsCategories
    {
        /// <summary>
        /// The categories of the active document's elements (not of its types and views), by
        /// name and in name order.
        /// </summary>
        public static Dictionary<string, Category> ChooseCategory(ExternalCommandData commandData)
        {
            Document document = commandData.Application.ActiveUIDocument.Document;
            Dictionary<string, Category> categories = new Dictionary<string, Category>();
            foreach (Element element in new FilteredElementCollector(document).WhereElementIsNotElementType())
            {
                if (element.Category != null && !(element is View) && !categories.ContainsKey(element.Category.Name))
                {
                    categories.Add(element.Category.Name, element.Category);
                }
            }
            return categories.OrderBy(c => c.Key).ToDictionary(c => c.Key, c => c.Value);
        }
    }
}
