/*
 * Runs the element filtering dialog for the active document and turns the user's choice into the
 * Revit selection. The dialog starts with a filter for the current document's file name and loads
 * saved settings from the filter file. When loading fails or yields no filter, it falls back to a
 * Doors-category filter. If elements are already selected, the filters are replaced by one filter
 * per selected element, with an Id field added. After OK, the selection is replaced by the
 * elements chosen in the dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Utilities;
using System.Xml.Serialization;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.FormElementSettings;
using PelreLia.Revit.BID.LorroZo.Common.FormSettings;


namespace PelreLia.Revit.BID.LorroZo.ElementsFilter
{
    public class ElementsFilter
    {

        /// <summary>
        /// Выбрать элементы по фильтрамв соотвествии с пользовательскими настройками 
        /// </summary>
        /// <param name="commandData"></param>
        /// <returns></returns>
        public static Result FilterElements( ExternalCommandData commandData)
        {
            List<string> filterFieldsExceptions = new List<string>();

            // Only the file-name part of the document path is used as the Document value.
            ElementFilterInfo docInfo = new ElementFilterInfo() { Document = Path.GetFileName(commandData.Application.ActiveUIDocument.Document.PathName) };
            List<ElementFilterInfo> dataFilters = new List<ElementFilterInfo>(new ElementFilterInfo[] { docInfo });
            filterFieldsExceptions.Add("Document");

            FormElementFiltering form = new FormElementFiltering(commandData.Application, null, dataFilters, filterFieldsExceptions , true , FormElementFiltering.ElementInfoTypeEnum.FromExtentions );

            string sFileName = ApplicationData.GetFileName(GlobalConstants.File_FilterFile, false);

            bool readFinished = false;
            try
            {
                // Any exception while loading is caught and treated like missing settings.
                form.LoadSettings(sFileName);
                
            }
            catch
            {
                readFinished = true;
            }

            // Defaults are also used when the file loads but contains no filter.
            if (readFinished || form.Filter == null || form.Filter.Count() == 0)
            {
                zaltezaChoosedCategories data = zaltezaChoosedCategories.DefaultValue;
                // The default filter uses the name of the Doors category as the active document
                // reports it.
                data.dataFilters.Add(new ElementFilterInfo() { Category = commandData.Application.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OST_Doors].Name } );
                
                var settings = new FormElementFiltering.ElementFilterFormSettings();
                settings.FilterSettings = data;
                form.Settings = settings;
            }

            if (commandData.Application.ActiveUIDocument.Selection.Elements.Size > 0)
            { 
                var set = form.Settings;

                // The Id field is added only when absent, so settings that already have it are not
                // given a duplicate.
                if ( ! set.FilterSettings.FilteringFields.Any(g => g.FieldName == "Id" ))
                {
                    set.FilterSettings.FilteringFields.Add(new zaltezaChoosedCategoryGroupingField("Id"));
                }

                List<ElementFilterInfo> dataFilters2 = new List<ElementFilterInfo>();

                foreach (Autodesk.Revit.DB.Element el in commandData.Application.ActiveUIDocument.Selection.Elements)
                {
                    ElementInfoCS elInfo = new ElementInfoCS(el);


                    // Each filter holds the selected element's values for the configured field
                    // names.
                    ElementFilterInfo filNew = Common.Controls.DataSerializations.ElementFilter.GetElementFilterFromElementInfo(elInfo, set.FilterSettings.FilteringFields.Select(f => f.FieldName ));
                    dataFilters2.Add(filNew);
                }

                set.FilterSettings.dataFilters = dataFilters2;

                // Saved tree expansion is cleared along with the replaced filters.
                set.ExpandedTreePaths = null;
                form.Settings = set;
            }

            form.ShowDialog();

            if ( form.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // The selection is cleared first so that only the dialog's elements stay selected;
                // closing without OK leaves the selection untouched.
                commandData.Application.ActiveUIDocument.Selection.Elements.Clear();
                foreach (ElementInfoCS elInfoCS in form.SelectedElementsInfo )
                {
                    // Each chosen info is resolved back to an element through its integer Id in
                    // the active document.
                    ElementId el = new ElementId(elInfoCS.Id);
                    commandData.Application.ActiveUIDocument.Selection.Elements.Add(commandData.Application.ActiveUIDocument.Document.get_Element(el));
                }
            }


            // Returns Result.Cancelled on every path, including after the selection has been
            // changed.
            return Result.Cancelled;
            
        }

        
    }
}
