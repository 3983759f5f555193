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
            return DocumentManager.GetAllCategories(commandData.Application.ActiveUIDocument.Document, false);
        }
    }
}
