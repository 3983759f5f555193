/*
 * Builds a grouped quantity table of Revit elements and shows it in the shared browser control.
 * Elements come either from the caller or from a category-choice dialog. InitData flattens them
 * into one row per element in _allElementsTable and adds type-id and nest-level columns. Agregate
 * then groups those rows by the controller's selected fields and writes one row per group: its
 * count, the summed or common value of each selected parameter, and the element type when the
 * group has a single type. The usual call order is Init, then InitNew, then InitFromEmptySelection
 * when no elements were given, then InitData and Agregate. The grouping configuration event and
 * the generic buttons later re-run Agregate on the same stored table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Controls.DataSerializations;
using PelreLia.Revit.BID.LorroZo.Common.EventHandlers;
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using PelreLia.Revit.BID.LorroZo.Common.Serializations;
using PelreLia.Revit.BID.LorroZo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using Autodesk.Revit.UI.Selection;

namespace PelreLia.Revit.BID.LorroZo.BID.AnalyzeQuantities
{
    /// <summary>
    /// Quantity browser that shows aggregated groups instead of single elements, so its grid is
    /// made read-only.
    /// </summary>
    public class ElementBrowserAQ1 : ElementBrowserModify2
    {
        /// <summary>
        /// Per-element source table for every aggregation. InitData creates it and
        /// bidBrowser_AfterConfigureParameter replaces it when new field groups are refilled.
        /// </summary>
        private DataTable _allElementsTable;

        /// <summary>
        /// Agregate runs many times per instance, but this flag lets GenerateMenuDl run only on the
        /// first pass.
        /// </summary>
        private bool _isMenuGenerated = false;

        /// <summary>
        /// Raised from InitFromEmptySelection. The sender is the category name when exactly one
        /// category was chosen, or an empty string when several were chosen.
        /// </summary>
        public event EventHandler SelectedCategoriesChanged;


        /// <summary>
        /// Copied to bidBrowser.buttonConfigureGrouping.Enabled at the end of every Agregate run.
        /// </summary>
        public bool ButtonConfigureGroupingEnabled = true;

        /// <summary>
        /// Prefix of the selected-parameters file name. For one category named "Walls" the name is
        /// "spap_Walls.xml"; for several categories it is "spap__Default.xml", with two underscores
        /// because the suffix starts with one.
        /// </summary>
        public string selectedParametersFilePreffix = "spap_";

        /// <summary>
        /// Put in front of the selected-parameters file name to form the grouping file name, e.g.
        /// "groupingap_spap_Walls.xml".
        /// </summary>
        public string groupingFilePreffix = "groupingap_";

        /// <summary>
        /// 
        /// </summary>
        public ElementBrowserAQ1()
        {
        }

        /// <summary>
        /// Attaches the handler that re-aggregates after the quantity configuration changes, then
        /// does the real setup in InitNew. Each call adds the handler again.
        /// </summary>
        public override bool Init(ExternalCommandData commandData,
            List<Document> allDocuments, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements)
        {
            bidBrowser.AfterConfigureQuantity +=
                bidBrowser_AfterConfigureParameter;

            return InitNew(commandData, allDocuments, elements, selectedElements);
        }

        /// <summary>
        /// Resets parameter state, fixes the category list either by dialog or from the given
        /// elements, stores the elements and builds the table through InitData. Returns false only
        /// when the category dialog is cancelled.
        /// </summary>
        public override bool InitNew(ExternalCommandData commandData,
            List<Document> allDocuments, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements)
        {
            this.commandData = commandData;
            this.selectedElements = selectedElements;
            _allDocuments = allDocuments;
            _selectedCategories = new List<Autodesk.Revit.DB.Category>();
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            // Copies allParameters, which was just created, so commonParameters also starts empty.
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            if (elements.Count == 0)
            {
                // The progress window is hidden before the modal category dialog and shown again
                // only after a successful choice. On cancel the method returns with it still
                // hidden.
                if (Ac.Gui.Forms.Progress.IsShown) Ac.Gui.Forms.Progress.Hide();

                if (!InitFromEmptySelection(allDocuments, ref elements))
                    return false; //quit program

                Ac.Gui.Forms.Progress.Show(false);
            }
            else
            {
                // Collects the distinct category ids of the given elements and skips elements with
                // no category or id 0. Each id is then cast to BuiltInCategory and looked up in
                // the active document's category list, whichever document the element came from.
                IEnumerable<int> res =
                    elements.Select(eli => new { eli, elem = eli.Element })
                        .Select(bsr => new
                        {
                            bsr,
                            cat =
                                bsr.elem.Category != null ? bsr.elem.Category : null
                        }).Select(bsr => new
                            {
                                bsr,
                                code =
                                    bsr.cat == null
                                        ? 0
                                        : bsr.bsr.elem.Category.Id.IntegerValue
                            })
                        .Where(bsr => bsr.bsr.cat != null && bsr.code != 0)
                        .Select(bsr => bsr.code).Distinct();
                _selectedCategories = new List<Autodesk.Revit.DB.Category>();

                foreach (var catFromRes in res)
                {
                    Autodesk.Revit.DB.BuiltInCategory cat2 =
                        (Autodesk.Revit.DB.BuiltInCategory) catFromRes;
                    Autodesk.Revit.DB.Category cat1 =
                        (commandData.Application.ActiveUIDocument.Document.Settings
                            .Categories)[cat2];
                    this._selectedCategories.Add(cat1);
                }
            }

            // Kept for RefillDataTable in the configuration handler and for GenericButton1_Click.
            _allElements = elements;


            // Hooks numeric sorting into the browser. This line runs on every InitNew call.
            bidBrowser.SortDataEvent += SortData;
            // The element manager is created only on the first InitNew. Later calls reuse it.
            if (_bem == null)
            {
                _bem = new BidBrowserElementManagerModify2(bidBrowser,
                    "ZALTEZAElementHid", commandData, pnDynamicSection);
                _bem.GenerateElementSelectionFunction();
            }

            return InitData(elements, allDocuments);
        }

        /// <summary>
        /// Инициализация не на основе выбора значения категории.
        /// </summary>
        /// <param name="allDocuments">Ссылки на load modified documents</param>
        /// <param name="elements">Ссылка на этименты</param>
        protected override bool InitFromEmptySelection(List<Document> allDocuments, ref List<ElementInfoCS> elements)
        {
            GC.Collect();
            // Offers every category returned by ChooseCategory as a row holding the Category
            // object and its name. Rows are sorted by name.
            Dictionary<string, Autodesk.Revit.DB.Category> categories =
                ModifyElementsCategories.ChooseCategory(commandData);
            DataTable Dt = new DataTable();
            Dt.Columns.Add("CategoryElement", typeof (Autodesk.Revit.DB.Category));
            Dt.Columns.Add("Category");
            foreach (KeyValuePair<string, Autodesk.Revit.DB.Category> pair in categories)
                Dt.Rows.Add(pair.Value, pair.Key); //ALL
            GC.Collect();
            string categoryText = Ac.Mui.Localization.GetString("globalCaptionSelectCategories"); 
                //Select categories for analysis
            string categoryCaption = Ac.Mui.Localization.GetString("globalCaptionCategory"); //Категории
            Dt.DefaultView.Sort = "Category";
            FormShowData showDataDialog = new FormShowData(Dt.DefaultView,
                categoryText, DataGridViewSelectionMode.FullRowSelect, new[] {false, true}, new[] {10, 300},
                new[] {"CategoryElement", categoryCaption});
            showDataDialog.Width = 300;
            showDataDialog.EnableDoubleClick();

            // Whether several categories can be picked comes from the inherited MultiSelect
            // setting.
            showDataDialog.dataGrid.MultiSelect = MultiSelect;

            //Selecting form shown event
            showDataDialog.ShowDataAfterShown += FormShowData_FormAfterShown;

            showDataDialog.ShowDialog();

            // On OK, elements is replaced through ref so the caller receives the new list.
            // Cancelling returns false and leaves elements and _selectedCategories untouched.
            if (showDataDialog.DialogResult == DialogResult.OK)
            {
                _selectedCategories = new List<Autodesk.Revit.DB.Category>();
                elements = new List<ElementInfoCS>();
                DataGridViewSelectedRowCollection dgvsrc =
                    showDataDialog.dataGrid.SelectedRows;
                if (dgvsrc != null)
                {
                    foreach (DataGridViewRow r in dgvsrc)
                    {
                        try
                        {
                            // A cell value that is not a Category becomes null through 'as' and is
                            // still added. Such entries are skipped later by the null check before
                            // elements are loaded.
                            Autodesk.Revit.DB.Category cat =
                                r.Cells["CategoryElement"].Value as Autodesk.Revit.DB.Category;
                            _selectedCategories.Add(cat);
                        }
                        catch
                        {
                        }
                    }

                    // With exactly one category, the parameter and grouping files are named after
                    // it. Any other count uses the default file names. An existing
                    // ElementInfoControlerModify2 is re-initialised in place; otherwise the
                    // controller is replaced.
                    if (_selectedCategories.Count == 1)
                    {
                        string specifiedParametersFileName = selectedParametersFilePreffix +
                                                             _selectedCategories[0].Name + ".xml";
                        ElementInfoControlerModify2 ic = controler as ElementInfoControlerModify2;
                        if (ic != null)
                            ic.Init(groupingFilePreffix + specifiedParametersFileName,
                                specifiedParametersFileName);
                        else
                            controler = new ElementInfoControlerModify2(
                                groupingFilePreffix + specifiedParametersFileName,
                                specifiedParametersFileName);
                        // The browser and this class must hold the same controller, because
                        // Agregate and the browser read the grouping filter from it.
                        bidBrowser._controler = controler;
                        _specifiedParametersFileName = specifiedParametersFileName;
                        RefreshSelectedParameters(specifiedParametersFileName);
                        SelectedCategoriesChanged(_selectedCategories[0].Name, null);
                            //вызов события
                    }
                    else
                    {
                        string specifiedParametersFileName = selectedParametersFilePreffix + "_Default.xml";
                        ElementInfoControlerModify2 ic = controler as ElementInfoControlerModify2;
                        if (ic != null)
                            ic.Init(groupingFilePreffix + specifiedParametersFileName,
                                specifiedParametersFileName);
                        else
                            controler = new ElementInfoControlerModify2(
                                groupingFilePreffix + specifiedParametersFileName,
                                specifiedParametersFileName);
                        bidBrowser._controler = controler;
                        _specifiedParametersFileName = specifiedParametersFileName;
                        RefreshSelectedParameters(specifiedParametersFileName);
                        SelectedCategoriesChanged("", null);
                            //вызов события
                    }

                    // Only the field groups currently selected in the browser are read. Elements
                    // of every chosen category across all loaded documents are appended into the
                    // same list.
                    ElementInfoCS.ElementFieldGroups selectedGroups =
                        bidBrowser.GetSelectedGroups();

                    foreach (Category cat in _selectedCategories)
                    {
                        if (cat != null)
                            DocumentManager.GetCategoryPartialElementInfoCS(
                                allDocuments, cat,
                                ref elements, selectedGroups);
                    }
                }
                // Returns true on OK even when no row was selected, which leaves elements empty.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Alternative entry point. On an empty list it shows a SelectCategoryModify2 form
        /// (creating one when none is passed) and adds its elements to selectedElements. It does
        /// not go through InitNew, so _selectedCategories, _allElements and the configuration
        /// handler are not set here.
        /// </summary>
        public override bool Init(ExternalCommandData commandData,
            List<Document> allDocuments, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements, SelectCategoryModify2 form)
        {
            this.commandData = commandData;
            this.selectedElements = selectedElements;
            if (elements.Count == 0)
            {
                if (form == null) form = new SelectCategoryModify2(commandData);
                form.ShowDialog();

                if (form.DialogResult == DialogResult.OK)
                {
                    elements = form.CategoryElements;
                    foreach (ElementInfoCS eli in elements)
                        selectedElements.Add(eli);
                }
                else
                {
                    return false;
                }
            }


            return InitData(elements, allDocuments);
        }


        /// <summary>
        /// Rebuilds the per-element table from scratch and then aggregates it. This method always
        /// returns true.
        /// </summary>
        public bool InitData(List<ElementInfoCS> elements,
            List<Document> allDocuments)
        {
            //Если есть ссылка на список загруженных до этого документов - используем её,
            //так как текущий актиный документ может быть другим, а может и не быть загруженному,
            //так как было принято решение присоединить некоторые документы
            if (allDocuments != null)
                _allDocuments = allDocuments;

            // These are reset before BuildTable fills them through ref, so parameters from an
            // earlier load do not carry over.
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);
            groupingParameters = new Dictionary<string, ParameterInfo>();

            ElementsToDataTable elToDt = new ElementsToDataTable(false);
            GC.Collect();
            _allElementsTable = elToDt.BuildTable(elements,
                hiddenColumns, ref allParameters,
                ref commonParameters,
                _allDocuments, false, true, ref groupingParameters
            );
            _allElementsTable.TableName = "Main";
            GC.Collect();

            // Extra columns used by the grouping. res_Quantity stays empty in this table and is
            // filled only in the group table built by Agregate.
            _allElementsTable.Columns.Add("res_ElementTypeFullId");
            _allElementsTable.Columns.Add("res_NestLevel", typeof (int));
            _allElementsTable.Columns.Add("res_Quantity", typeof (int));

            // For each row, stores the FullId of the element's type and the element's nest level.
            // If the hidden element cell is missing or the type lookup fails, the row keeps DBNull
            // in these columns and the loop continues.
            foreach (DataRow row in _allElementsTable.Rows)
            {
                try
                {
                    ElementInfoCS eli = row["ZALTEZAElementHid"] as ElementInfoCS;

                    Element t = ElementInfoCS.GetObjectTypeAsElement(eli.Element, null);
                    ElementInfoCS eli1 = new ElementInfoCS(t, false);
                    eli1.SetFullId();
                    row["res_ElementTypeFullId"] = eli1.FullId;
                    row["res_NestLevel"] = ElementInfoCS.GetNestLevel(eli.Element);
                }
                catch
                {
                }
            }

            Agregate(_allElementsTable);

            return true;
        }


        /// <summary>
        /// Groups the element rows by the controller's selected fields and publishes the result to
        /// the browser. The loop retries at most once. If sorting by the filter throws
        /// IndexOutOfRangeException, an ElementInfoControlerAQ1 controller deletes its file and the
        /// loop asks again. A second failure, or any other controller type, returns without
        /// changing the browser.
        /// </summary>
        private void Agregate(DataTable dtAllElements)
        {
            GC.Collect();
            bool recursive = false;
            string[] columnNames;
            while (true)
            {
                string filter = "";
                // With exactly one category, the default configuration is told which category it
                // serves before the fields are read.
                if (_selectedCategories != null && _selectedCategories.Count == 1)
                {
                    ElementInfoControlerModify2 eic =
                        controler as ElementInfoControlerModify2;
                    if (eic != null && eic.DefaultConfiguration != null)
                        eic.DefaultConfiguration.SetCategoryData(
                            _selectedCategories[0].Id.IntegerValue);
                }
                columnNames = controler.GetFilterSelectedFields(out filter);
                // An empty sort string leaves the view unsorted but still uses the returned column
                // names for grouping.
                if (filter == "")
                    break;
                try
                {
                    dtAllElements.DefaultView.Sort = filter;
                    break;
                }
                catch (System.IndexOutOfRangeException)
                {
                    if (!recursive)
                    {
                        ElementInfoControlerAQ1 eicAQ =
                            controler as ElementInfoControlerAQ1;
                        if (eicAQ != null)
                            eicAQ.DeleteFile();
                        else
                            return;
                        recursive = true;
                        continue;
                    }
                    else
                        return;
                }
            }
            // Gives one row per distinct value combination. For example, 5 walls of type A on
            // level 1 and 3 on level 2, grouped by type and level, give two rows.
            DataTable dtDistinctValues = dtAllElements.DefaultView.ToTable(true,
                columnNames); //Filtered data
            //Добавляем две колонки: res_Quantity и BidBrowserElementInfo
            dtDistinctValues.TableName = "Groups";
            // If nothing was loaded, the list is refreshed from the current parameter file and
            // loaded again.
            List<ParameterInfo> selectedParametersInfo = LoadSelectedParameters();

            if (selectedParametersInfo == null)
            {
                RefreshSelectedParameters(_specifiedParametersFileName);
                selectedParametersInfo = LoadSelectedParameters();
            }
            dtDistinctValues.Columns.Add("res_Quantity", typeof (int));
            // Registers the two computed columns so the parameter selection dialog can offer them.
            if (!allParameters.ContainsKey("res_Quantity"))
                allParameters.Add("res_Quantity",
                    new ParameterInfo("res_Quantity", StorageType.Integer,
                        "globalCaptionQuantity"));
            if (!allParameters.ContainsKey("res_NestLevel"))
                allParameters.Add("res_NestLevel",
                    new ParameterInfo("res_NestLevel", StorageType.Integer,
                        "globalCaptionNestLevel"));
            if (!dtDistinctValues.Columns.Contains("ZALTEZAElementHid"))
                dtDistinctValues.Columns.Add("ZALTEZAElementHid",
                    typeof (ElementInfoCS));

            // Parameter columns not already used for grouping are added with the default string
            // type, so totals written later are stored as text.
            foreach (ParameterInfo parameterInfo in selectedParametersInfo)
            {
                if (parameterInfo != null &&
                    !dtDistinctValues.Columns.Contains(parameterInfo.Name))
                    dtDistinctValues.Columns.Add(parameterInfo.Name);
            }


            DataView df = null;
            DataTable newDataTable = null;
            string variesValue = Localization.GetString("globalCaptionVaries");
            foreach (DataRow row in dtDistinctValues.Rows)
            {
                // Each column's condition is prefixed with " AND ", and Substring(5) removes the
                // first five characters, which are the leading " AND ". This leaves a filter such
                // as "A AND B" that matches only this group's element rows.
                string selectCriteria = "";
                foreach (string columnToDistinct in columnNames)
                {
                    selectCriteria += " AND " +
                                      DataSetUtilities.GetString4RowFilter(columnToDistinct, row[columnToDistinct]);
                }

                selectCriteria = selectCriteria.Substring(5);
                df = new DataView(dtAllElements, selectCriteria, "", DataViewRowState.CurrentRows); //display data
                // The group quantity is the number of element rows that match the filter.
                row["res_Quantity"] = df.Count;
                foreach (ParameterInfo parameterInfo in selectedParametersInfo)
                {
                    // The quantity entry is skipped here by its mlCode, so its forced Total flag
                    // never replaces the count with a sum.
                    if (parameterInfo != null && parameterInfo.mlCode != "globalCaptionQuantity" &&
                        df.Table.Columns.Contains(parameterInfo.Name))
                    {
                        // For Total parameters, values are summed as doubles and values that
                        // cannot be converted, including DBNull, are skipped. For example, 2.5,
                        // "abc" and 1.5 give 4.
                        if (KeyValue.GetItemValueAsBoolean(parameterInfo.KeyValueList, "Total"))
                        {
                            double totalValue = 0;
                            foreach (DataRowView dr in df)
                            {
                                try
                                {
                                    totalValue += Convert.ToDouble(dr[parameterInfo.Name]);
                                }
                                catch
                                {
                                }
                            }
                            row[parameterInfo.Name] = totalValue;
                        }
                        else
                        {
                            // Without Total, a single distinct value is copied into the group row.
                            // Two or more distinct values show the localized "varies" caption
                            // instead.
                            newDataTable = df.ToTable(true, parameterInfo.Name);
                            if (newDataTable.Rows.Count == 1)
                                row[parameterInfo.Name] = newDataTable.Rows[0][parameterInfo.Name];
                            else
                                row[parameterInfo.Name] = variesValue;
                        }
                    }
                }

                // When every element of the group has the same type id, the hidden column gets an
                // ElementInfoCS for that type, but only if the type belongs to the active UI
                // document. Otherwise the cell stays DBNull.
                newDataTable = df.ToTable(true, "res_ElementTypeFullId");

                if (newDataTable.Rows.Count == 1)
                {
                    ElementInfoCS eli = df[0]["ZALTEZAElementHid"] as ElementInfoCS;
                    Autodesk.Revit.DB.ElementType type =
                        ElementInfoCS.GetObjectTypeAsElementType(eli.Element);
                    if (type != null)
                    {
                        if (DocumentManager.IsActiveUIDocument(
                            commandData.Application, type.Document))
                            row["ZALTEZAElementHid"] = new ElementInfoCS(type, true);
                    }
                }
            }

            _dataTable = dtDistinctValues;
            if (_dataTable == null) return;

            // Only the names are passed to the browser, in the order of the saved parameter list.
            selectedParameters = new List<string>();
            foreach (ParameterInfo parameterInfo in selectedParametersInfo)
            {
                selectedParameters.Add(parameterInfo.Name);
            }

            bidBrowser.Init(commandData, _dataTable, selectedParameters,
                controler
            );

            bidBrowser.buttonConfigureGrouping.Enabled = ButtonConfigureGroupingEnabled;
            bidBrowser.dataGridView.ReadOnly = true;
            // A new element manager is built on every run, but its menu is generated only on the
            // first pass.
            BidBrowserElementManagerModify2 elementManager = new BidBrowserElementManagerModify2(bidBrowser,
                "ZALTEZAElementHid", commandData, pnDynamicSection);
            if (!_isMenuGenerated)
            {
                elementManager.GenerateMenuDl();
                _isMenuGenerated = true; //to avoid doubling 
            }
            GC.Collect();
        }

        /// <summary>
        /// Empty override, so this grid applies none of the inherited cell formatting.
        /// </summary>
        public override void DataGridView_CellFormatting(object sender,
            DataGridViewCellFormattingEventArgs e)
        {
        }

        /// <summary>
        /// Reads the current grouping filter and asks the browser which field groups were newly
        /// added. Only those groups are read into the existing element table, using temporary
        /// parameter dictionaries that are not merged into allParameters. The table is
        /// re-aggregated on success, and again with the old table after any exception.
        /// </summary>
        public void bidBrowser_AfterConfigureParameter(object sender,
            EventArgs e)
        {
            try
            {
                ElementFilterSelected selectedGroupingFilter;
                PelreLia.Revit.BID.LorroZo.Common.Controls.DataSerializations.ElementFilter excludedGroupingFilter;
                bidBrowser._controler.GetFilter(out excludedGroupingFilter,
                    out selectedGroupingFilter);
                ElementInfoCS.ElementFieldGroups NewlyGroups =
                    bidBrowser.GetNewlyAddedGroups(
                        selectedGroupingFilter.Groups);
                if ((int) NewlyGroups != 0)
                {
                    ElementsToDataTable elToDt =
                        new ElementsToDataTable(false);
                    var allParametersTmp =
                        new Dictionary<string, ParameterInfo>();
                    var hiddenColumnsTmp = new HashSet<string>();
                    var commonParametersTmp =
                        new Dictionary<string, ParameterInfo>(
                            allParametersTmp);
                    _allElementsTable = elToDt.RefillDataTable(_allElements,
                        hiddenColumnsTmp,
                        ref allParametersTmp,
                        ref commonParametersTmp, _allDocuments, true,
                        _allElementsTable, NewlyGroups,
                        _allDocuments);
                }

                Agregate(_allElementsTable);
            }
            catch (Exception)
            {
                Agregate(_allElementsTable);
            }
        }

        /// <summary>
        /// Ignores the incoming list and always returns Quantity followed by Mark.
        /// </summary>
        public override List<ParameterInfo> DefaultColumnsInitialization(List<ParameterInfo> list)
        {
            list = new List<ParameterInfo>();
            list.Add(new ParameterInfo("res_Quantity", StorageType.Integer, "globalCaptionQuantity")); //Quantity
            list.Add(new ParameterInfo("Mark", StorageType.String, "globalCaptionMark")); //Mark

            return list;
        }

        /// <summary>
        /// Инициализация контроллера и настраиваемых параметров, поиск спецификации
        /// </summary>
        /// <param name="specifiedParametersFileName"></param>
        public override void Init(string specifiedParametersFileName)
        {
            // The controller must exist before base.Init loads the specification into it. The
            // change-value menu item is hidden because the grid shows aggregated read-only rows.
            controler = new ElementInfoControlerModify2();
            base.Init(specifiedParametersFileName);
            bidBrowser.GridContextMenu.Items["menuItemChangeValue"].Visible = false;
            bidBrowser.DataUpdate += bidBrowser_DataUpdate;
        }

        private void bidBrowser_DataUpdate(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Saves the UI state, runs the parameter dialog, and re-aggregates and restores the UI
        /// only when the dialog ended with OK.
        /// </summary>
        public override void GenericButton_Click(object sender, EventArgs e)
        {
            bool upd = false;
            bidBrowser.CollectUiData();
            RunGeneric(ref upd);
            if (upd)
            {
                Agregate(_allElementsTable);
                bidBrowser.SetUiData();
            }
        }


        /// <summary>
        /// Запуск вызова формы агрегации
        /// </summary>
        /// <param name="needRefreshData">в случае, если данные невалидны и требуется перечитать данные из БД</param>
        private void RunGeneric(ref bool needRefreshData)
        {
            // Clears the cached parameter list and remembers the elements shown in the grid before
            // the dialog. The dialog receives the element table by ref.
            SelectedParametersInfoList = null;
            HashSet<ElementInfoCS> selectedElementsFromCurrentGridView = GetCurrentGridViewRows();

            SelectElementsForm4Agregation formSelected =
                new SelectElementsForm4Agregation(allParameters, commonParameters,
                    LoadSelectedParameters(), ref _allElementsTable);
            formSelected.ShowDialog();

            if (formSelected.DialogResult == DialogResult.OK)
            {
                needRefreshData = true;
                List<ParameterInfo> selectedParameterInfo = new List<ParameterInfo>();
                foreach (DataGridViewRow rw in formSelected.dgSelected.Rows)
                {
                    ParameterInfo pi = (rw.Cells["ParameterInfo"].Value as ParameterInfo);
                    // The quantity entry is always saved with Total set to true. Every other entry
                    // takes its Total flag from the grid cell, and DBNull means false.
                    if (pi.Name == "res_Quantity")
                    {
                        List<KeyValue> keyValueList = new List<KeyValue>();
                        KeyValue.AddItem(ref keyValueList, "Total",
                            true.ToString());
                        pi.KeyValueList = keyValueList;
                    }
                    else
                    {
                        List<KeyValue> keyValueList = new List<KeyValue>();
                        bool isTotal = false;
                        if (!(rw.Cells["Total"].Value is DBNull))
                            isTotal = (bool) rw.Cells["Total"].Value;
                        KeyValue.AddItem(ref keyValueList, "Total",
                            isTotal.ToString());
                        pi.KeyValueList = keyValueList;
                    }                    
                    selectedParameterInfo.Add(pi);
                }

                // The list is saved to file first, then the in-memory lists used for display and
                // for counting groupings are updated.
                SaveSelectedParameters(selectedParameterInfo);
                //selectedParameters используется для отображения в браузере 
                //и вычисления количества отображаемых группировок
                SelectedParametersInfoList = selectedParameterInfo;
                selectedParameters = new List<string>(selectedParameterInfo.
                    Select(x => x.Name));

                AddSpecialColumns();
                // Re-initialises the browser on the existing group table. GenericButton_Click
                // rebuilds the groups with Agregate afterwards.
                bidBrowser.Init(commandData, _dataTable, selectedParameters,
                    controler);

                // Keeps only rows whose hidden element was visible before the dialog. Rows whose
                // cell cannot be cast make the filter fail, and that failure is ignored.
                if (selectedElementsFromCurrentGridView != null
                    && selectedElementsFromCurrentGridView.Count > 0)
                {
                    try
                    {
                        bidBrowser.FilterRows(
                            row => selectedElementsFromCurrentGridView.Contains((ElementInfoCS)((DataRow)row)["ZALTEZAElementHid"]));
                    }
                    catch
                    {
                    }
                }
                // With an ElementInfoControlerAQ1, grouping fields that the controller reports for
                // deletion after this selection are removed, and the remaining fields are
                // serialized.
                ElementInfoControlerAQ1 eicAq =
                    controler as ElementInfoControlerAQ1;
                if (eicAq != null)
                {
                    var toDelete =
                        eicAq.CheckFilterSelected4Delete(
                            selectedParameterInfo);
                    if (toDelete.Count > 0)
                    {
                        string filter;
                        string[] oldList =
                            eicAq.GetFilterSelectedFields(out filter);
                        List<string> newList = new List<string>();
                        foreach (var old in oldList)
                            if (!toDelete.Contains(old))
                                newList.Add(old);
                        ElementInfoControlerAQ1.SerializeSelected(newList);
                    }
                }
            }
        }

        public override void bidBrowser_TreeAfterSelect(object sender,
            EventArgs args)
        {
            // The handler removes itself, so only the first tree selection clears
            // selectedElements.
            bidBrowser.TreeAfterSelect -= bidBrowser_TreeAfterSelect;
            selectedElements.Clear();
        }

        /// <summary>
        /// Runs the category dialog again and reloads everything on OK. _allElements is passed by
        /// ref, so the field receives the new element list.
        /// </summary>
        public override void GenericButton1_Click(object sender, EventArgs e)
        {
            bidBrowser.CollectUiData();
            if (InitFromEmptySelection(_allDocuments, ref _allElements))
            {
                InitData(_allElements, _allDocuments);
                bidBrowser.SetUiData();
            }
        }
        

        private void SortData(object sender, BidBrowserSortDataEventArgs e)
        {
            // Sorting is delegated to a shared numeric sort helper, with this browser as context.
            Utilities.Utilities.SortDataNumeric(this, e);
        }

        /// <summary>
        /// Replaces the Revit selection with every element from GetAllElements. Elements that
        /// cannot be added are skipped one by one, and any other failure is only logged.
        /// </summary>
        public override void SelectAllElementsInRevit()
        {
            try
            {   
               List<ElementInfoCS> elements = GetAllElements();
                    
                commandData.Application.ActiveUIDocument.Selection.Elements.Clear();
                foreach (ElementInfoCS eli in elements)
                {
                    try
                    {
                        commandData.Application.ActiveUIDocument.Selection.Elements.Add(eli.Element);
                    }
                    catch
                    {
                    }
                }
                
            }
            catch (Exception e)
            {
                DebugUtilities.WriteLine(" aaaa  ", e);
            }
        }

        /// <summary>
        /// Uses the same GetAllElements list and the same clear-then-add sequence as
        /// SelectAllElementsInRevit, with the same per-element skipping and logging.
        /// </summary>
        public override void SelectGridViewElementsInRevit()
        {
            try
            {
                  List<ElementInfoCS> elements = GetAllElements();
                    
                commandData.Application.ActiveUIDocument.Selection.Elements.Clear();
                foreach (ElementInfoCS eli in elements)
                {
                    try
                    {
                        commandData.Application.ActiveUIDocument.Selection.Elements.Add(eli.Element);
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception e)
            {
                DebugUtilities.WriteLine(" aaaa  ", e);
            }
        }
    }
}
