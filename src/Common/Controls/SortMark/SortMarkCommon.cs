using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark
{
    public static class SortMarkCommon
    {
        /// <summary>
        /// The elements (not the types) of the category in the document.
        /// </summary>
        public static List<Element> GetElementsByCategory(Document document, Category category)
        {
            return new FilteredElementCollector(document).OfCategoryId(category.Id).WhereElementIsNotElementType().ToElements().ToList();
        }

        /// <summary>
        /// Creates the shared parameters that sorting needs and the project lacks, in the
        /// sort-mark group of the tools' shared parameter file: the mark parameter of the
        /// configuration on its category's elements, and the text parameter of the project
        /// information that keeps the configurations (SMConfig.ElementDataParameterName).
        /// </summary>
        public static void CreateSharedParameters(SMConfig config, UIApplication application)
        {
            Document document = application.ActiveUIDocument.Document;
            Dictionary<string, SharedParameters.Definition> definitions = new Dictionary<string, SharedParameters.Definition>();

            string markName = config.PredefinedParameters.ParameterSortMark.InternalName;
            Category category = document.Settings.Categories.get_Item(config.CategoryName);
            if (category != null && !GetElementsByCategory(document, category).Any(e => e.get_Parameter(markName) != null))
            {
                CategorySet categories = document.Application.Create.NewCategorySet();
                categories.Insert(category);
                definitions[markName] = new SharedParameters.Definition(markName, ParameterType.Text, categories);
            }

            if (document.ProjectInformation.get_Parameter(SMConfig.ElementDataParameterName) == null)
            {
                CategorySet categories = document.Application.Create.NewCategorySet();
                categories.Insert(document.Settings.Categories.get_Item(BuiltInCategory.OST_ProjectInformation));
                definitions[SMConfig.ElementDataParameterName] = new SharedParameters.Definition(SMConfig.ElementDataParameterName, ParameterType.Text, categories, false);
            }

            if (definitions.Count > 0)
            {
                SharedParameters.CreateSharedParametersNew(document, SharedParameters.tools4RevitSharedFile, SortMarkGlobalParameters.SortMarkSharedParameterGroup, definitions, false, true);
            }
        }
    }
}
