/*
 * Prepares the browser control by loading the saved column selection, or generating, saving and
 * using default columns when none can be loaded. It then adds the special columns, records which
 * element categories are present and builds a DataTable of the elements. That table goes to the
 * embedded bidBrowser, and a single element manager is created over it. One Init overload also
 * stamps every row with the Revit UniqueId and drops repeated rows before calling
 * InitIntersection. Init(String) wires the browser's buttons, grid events and menus, and the
 * category picker and parameter-creation handler reuse the shared commandData and table state.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PelreLia.Revit.BID.LorroZo.BID;
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using PelreLia.Revit.BID.LorroZo.Common.Interfaces;
using PelreLia.Revit.BID.LorroZo.Common.Normatives;
using PelreLia.Revit.BID.LorroZo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
#endregion


namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
	public partial class ElementBrowserModify2 : UserControl
        {
            #region Initialization

            /// <summary>
            /// Builds the table for the given elements and configures bidBrowser with it. Returns
            /// false only when BuildTable yields no table, and in that case bidBrowser is left
            /// untouched. categoryIds, temp and selectedCategory are accepted but not read here.
            /// </summary>
            public virtual Boolean Init(ExternalCommandData commandData, 

                Dictionary<Element, List<Element>> elementsDictionary, 
                List<Document> allDocuments, 
		      List<ElementInfoCS> elements, 
                HashSet<ElementInfoCS> selectedElements, 
                HashSet<Int32> categoryIds, 
                    bool temp, 
                ref string selectedCategory, 
                Dictionary<int, int> elementSpaceDictionary,
                InterferenceCheck.WithTable.I_InterferenceRun InterferenceRunManager)
            {
                // Stored in fields so that other members of the control can reach the current
                // element set, documents and command data after Init returns.
                _selectedCategories = new List<Category>();
                _allElements = elements;
                _allDocuments = allDocuments;
                this.commandData = commandData;
                this.selectedElements = selectedElements;

                allParameters = new Dictionary<String, ParameterInfo>();
                hiddenColumns = new HashSet<String>();
                // allParameters was created empty one line above, so this copy also starts empty.
                // Both dictionaries are passed by ref to BuildTable, which may fill them or
                // replace them.
                commonParameters = new Dictionary<String, ParameterInfo>(allParameters);

                groupingParameters = new Dictionary<String, ParameterInfo>();
                
                var dataGenerator = new ElementsToDataTable(false);
                // A null result means no saved selection. DefaultColumnsInitialization is then
                // called with that null, and its result is saved at once, so a later load finds
                // it.
                _selectedParametersInfoList = LoadSelectedParameters();
                if (_selectedParametersInfoList != null)
                    selectedParameters = new List<string>(_selectedParametersInfoList.Select(pi => pi.Name));
                else
                {
                    _selectedParametersInfoList = DefaultColumnsInitialization(_selectedParametersInfoList);
                    SaveSelectedParameters(_selectedParametersInfoList);
                    selectedParameters = new List<string>(_selectedParametersInfoList.Select(pi => pi.Name));
                }
                
                // Runs after selectedParameters is settled, whichever branch produced it.
                AddSpecialColumns();

                // One entry is added per element. The collection is not cleared here, so
                // categories gathered by an earlier Init call are still counted.
                for (int i = 0; i < elements.Count; i++)
                {
                    CategoryNames.Add(elements[i].Category);
                }
                // With the single category "Walls", CategoryName becomes " - Walls". With an empty
                // element list the count can stay 0, and then neither CategoryName nor
                // _isMultipleCategories is changed.
                if (CategoryNames.Count == 1)
                {
                    CategoryName = " - " + CategoryNames.ElementAt(0);
                    _isMultipleCategories = false;
                }
                else if (CategoryNames.Count > 1)
                {
                    CategoryName = "";
                    _isMultipleCategories = true;
                }

                // hiddenColumns is a new empty set, and BuildTable receives it together with the
                // parameter dictionaries it fills.
                _dataTable = dataGenerator.BuildTable(elements, hiddenColumns, ref allParameters,
                    ref commonParameters, allDocuments, false, true, ref groupingParameters);
                if (_dataTable == null)
                    return false;
                // controler is only created in Init(String), so the field passed here holds
                // whatever that overload or other code left in it.
                bidBrowser.Init(commandData, _dataTable, selectedParameters, controler,elements, elementsDictionary, allDocuments , elementSpaceDictionary, InterferenceRunManager);
                bidBrowser.AfterConfigure += bidBrowser.FillMoreElementInfoIfNeeded;
                // The manager is created once per control and binds to the hidden
                // "ZALTEZAElementHid" column, whose cells hold each row's ElementInfoCS. Later
                // Init calls reuse the same manager.
                if (_bem == null)
                {
                    _bem = new InterFerenceCheck_BidBrowserElementManager(bidBrowser, "ZALTEZAElementHid", commandData,pnDynamicSection);
                    
                    _bem.GenerateElementSelectionFunction();
                }

                return true;
            }
            /// <summary>
            /// Interference-check variant. It prepares the data like the overload above, then gives
            /// bidBrowser the relation and additional-info tables, removes rows that repeat an
            /// element, and configures the browser through InitIntersection against the active
            /// document.
            /// </summary>
            public virtual Boolean Init(ExternalCommandData commandData, 
                                        Dictionary<Element, List<Element>> elementsDictionary, 
                                        List<Document> allDocuments,
                                        List<ElementInfoCS> elements,
                                        HashSet<ElementInfoCS> selectedElements,
                                        HashSet<Int32> categoryIds, 
                                        bool temp,
                                        ref string selectedCategory, 
                                        Dictionary<int, int> elementSpaceDictionary,
                                        Common.InterferenceCheck.WithTable.I_InterferenceRun InterferenceRunManager,
                                        DataTable ElementRelations, System.Data.DataTable AditionalInfo)
            {
                _selectedCategories = new List<Category>();

                _allElements = elements;
                _allDocuments = allDocuments;
                this.commandData = commandData;
                this.selectedElements = selectedElements;

                allParameters = new Dictionary<String, ParameterInfo>();
                hiddenColumns = new HashSet<String>();
                // Copies the empty dictionary created above, so commonParameters also starts empty
                // before BuildTable fills it by ref.
                commonParameters = new Dictionary<String, ParameterInfo>(allParameters);

                groupingParameters = new Dictionary<String, ParameterInfo>();
                
                var dataGenerator = new ElementsToDataTable(false);
                _selectedParametersInfoList = LoadSelectedParameters();
                if (_selectedParametersInfoList != null)
                    selectedParameters = new List<string>(_selectedParametersInfoList.Select(pi => pi.Name));
                else
                {
                    _selectedParametersInfoList = DefaultColumnsInitialization(_selectedParametersInfoList);
                    SaveSelectedParameters(_selectedParametersInfoList);
                    selectedParameters = new List<string>(_selectedParametersInfoList.Select(pi => pi.Name));
                }
                
                AddSpecialColumns();

                for (int i = 0; i < elements.Count; i++)
                {
                    // Adds one entry per element without clearing earlier entries, as in the first
                    // overload.
                    CategoryNames.Add(elements[i].Category);
                }
                if (CategoryNames.Count == 1)
                {
                    CategoryName = " - " + CategoryNames.ElementAt(0);
                    _isMultipleCategories = false;
                }
                else if (CategoryNames.Count > 1)
                {
                    CategoryName = "";
                    _isMultipleCategories = true;
                }

                _dataTable = dataGenerator.BuildTable(elements, hiddenColumns, ref allParameters,
                    ref commonParameters, allDocuments, false, true, ref groupingParameters);
                if (_dataTable == null)
                    return false;

                // Must run after the null check and before InitIntersection, so that the browser
                // only ever sees one row per Revit element.
                AddUniqueIDandRemoveDublicatedRows(ref _dataTable);
                // Both tables are assigned before InitIntersection runs, so they are already in
                // place during configuration.
                bidBrowser.ElementRelations = ElementRelations;
                bidBrowser.AdditionalInfo = AditionalInfo;
                // The document passed is the active UI document, not one chosen from allDocuments.
                bidBrowser.InitIntersection(commandData, _dataTable, selectedParameters, controler, commandData.Application.ActiveUIDocument.Document, null, elementsDictionary, elementSpaceDictionary, InterferenceRunManager, null);
                bidBrowser.AfterConfigure += bidBrowser.FillMoreElementInfoIfNeeded;
                // Reuses an existing manager, so an earlier Init of either overload decides which
                // manager is kept.
                if (_bem == null)
                {
                    _bem = new InterFerenceCheck_BidBrowserElementManager(bidBrowser, "ZALTEZAElementHid", commandData, pnDynamicSection);
                    _bem.GenerateElementSelectionFunction();
                }

                return true;
            }

            /// <summary>
            /// Adds a UNIQUE_ID column and keeps only the first row for each element UniqueId.
            /// Calling it twice on the same table throws, because DataTable rejects a second column
            /// with the same name and this line is outside any try.
            /// </summary>
            public static void AddUniqueIDandRemoveDublicatedRows(ref DataTable  dataTable)
            {
                dataTable.Columns.Add("UNIQUE_ID", typeof(string));
                // First pass: copies each row element's UniqueId into the new column.
                foreach (DataRow dr in dataTable.Rows)
                {
                    try
                    {
                        // A row whose ZALTEZAElementHid cell is not an ElementInfoCS keeps a DBNull
                        // UNIQUE_ID. A missing column throws on every row and is swallowed the
                        // same way.
                        var element = dr["ZALTEZAElementHid"] as ElementInfoCS;
                        if (element != null)
                        {
                            dr["UNIQUE_ID"] = element.Element.UniqueId;
                        }
                    }
                    catch
                    {
                    }
                }



                // Second pass collects every later occurrence of a UniqueId, grouped by that id.
                // For rows A, B, A2, A3 where the A rows share id u, u enters uids at A, and
                // rows_to_delete[u] becomes [A2, A3]. The first occurrence is never listed.
                Dictionary<String, List<DataRow>> rows_to_delete = new Dictionary<string, List<DataRow>>();
                HashSet<String> uids = new HashSet<string>();
                // Rows are only collected here, because removing rows from dataTable.Rows while
                // enumerating it would throw.
                foreach (DataRow dr in dataTable.Rows)
                {
                    try
                    {
                        // A DBNull cell fails this cast and the exception is swallowed. Rows
                        // without an element id are therefore never treated as duplicates and all
                        // of them stay.
                        var uid = (String)dr["UNIQUE_ID"];
                        if (!String.IsNullOrEmpty(uid))
                        {
                            if (!uids.Contains(uid))
                            {
                                uids.Add(uid);
                            }
                            else
                            {
                                if (!rows_to_delete.ContainsKey(uid))
                                {
                                    rows_to_delete.Add(uid, new List<DataRow>());
                                }
                                rows_to_delete[uid].Add(dr);
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // Third pass removes the collected rows. An exception while removing rows ends
                // that id's group early but the other groups are still processed.
                if (rows_to_delete != null)
                {
                    if (rows_to_delete.Count > 0)
                    {
                        foreach (var pair in rows_to_delete)
                        {
                            try
                            {
                                if (pair.Value != null)
                                {
                                    if (pair.Value.Count > 0)
                                    {
                                        foreach (var value in pair.Value)
                                        {
                                            dataTable.Rows.Remove(value);
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Lets the user pick categories from the map returned by
            /// ModifyElementsCategories.ChooseCategory, narrowed to categoryIds when that set is
            /// non-empty. Returns true when at least one category ends up in selectedCats, and
            /// false when the user cancels or nothing is available to pick.
            /// </summary>
            private Boolean PromptSelectCategory(out List<Category> selectedCats, Boolean multiSelect = false, HashSet<int> categoryIds = null)
            {
                selectedCats = new List<Category>();

                Dictionary<String, Category> category_realtions = ModifyElementsCategories.ChooseCategory(commandData);
                
                
                // Filtering applies only when both the map and categoryIds are non-empty. A null
                // or empty categoryIds shows every category returned.
                if (category_realtions != null && category_realtions.Count > 0 && categoryIds != null && categoryIds.Count > 0)
                {
                    var secondary_realtions = new Dictionary<String, Category>();

                    foreach (var item in category_realtions)
                    {
                        if (item.Value != null && item.Value.Id != null)
                        {
                            if (categoryIds.Contains(item.Value.Id.IntegerValue))
                            {
                                secondary_realtions.Add(item.Key, item.Value);
                            }
                        }
                    }
                    // If at least one category matched, only the matches are offered.
                    if (secondary_realtions != null && secondary_realtions.Count > 0)
                    {
                        category_realtions.Clear();
                        category_realtions = secondary_realtions;
                    }
                    else
                    {
                        // If none matched, each requested id is cast to BuiltInCategory and listed
                        // one per line as " - name" in the message. The map is then cleared, so no
                        // picker appears and the method returns false.
                        String categorie_names = string.Empty;
                        foreach (var category_id in categoryIds)
                        {
                            var category = (BuiltInCategory)category_id;
                            categorie_names += " - " + category+"\n";
                        }
                        MessageBox.Show(String.Format(Ac.Mui.Localization.GetString("messageMissingCategories"), categorie_names), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        category_realtions.Clear();
                    }
                }

                
                if (category_realtions != null)
                {
                    if (category_realtions.Count > 0)
                    {
                        // The Category object itself is stored next to its display name, so a
                        // selected grid row yields the Category directly without a lookup by name.
                        var category_source = new DataTable();
                        category_source.Columns.Add("CategoryElement", typeof (Category));
                        category_source.Columns.Add("Category");

                        // Sorting is set on the view, so the dialog lists categories
                        // alphabetically by name rather than in map order.
                        category_source.DefaultView.Sort = "Category";

                        foreach (var category_realtion in category_realtions)
                        {
                            category_source.Rows.Add(new object[]
                                                         {
                                                             category_realtion.Value, category_realtion.Key
                                                         });
                        }

                        category_source.DefaultView.Sort = "Category";
                        GC.Collect();
                        var title = Ac.Mui.Localization.GetString("globalCaptionSelectCategories");

                    

                        var toGUID_name = Ac.Mui.Localization.GetString("globalCaptionCategory");
                        var select_category_form = new FormShowData(category_source.DefaultView, title,
                                                                    DataGridViewSelectionMode.FullRowSelect,
                                                                    new[] {false, true},
                                                                    new[] {10, 300},
                                                                    new[] {"CategoryElement", toGUID_name});
                        // EnableDoubleClick is turned on, and MultiSelect follows the multiSelect
                        // argument.
                        select_category_form.EnableDoubleClick();
                        select_category_form.dataGrid.MultiSelect = multiSelect;
                        select_category_form.Width = 300;
                        var dialog_result = select_category_form.ShowDialog();

                        Category selectedCat = null;
                        if (dialog_result == DialogResult.OK)
                        {
                            var selected_rows = select_category_form.dataGrid.SelectedRows;
                            if (selected_rows != null)
                            {
                                foreach (DataGridViewRow row in selected_rows)
                                {
                                    try
                                    {
                                        // In multi-select mode every selected row is gathered,
                                        // skipping categories whose Id.IntegerValue is already in
                                        // the list. In single-select mode the first selected row
                                        // is returned at once.
                                        if (multiSelect)
                                        {
                                            selectedCat = row.Cells["CategoryElement"].Value as Category;
                                            if (!selectedCats.Any(x => x.Id.IntegerValue == selectedCat.Id.IntegerValue))
                                            {
                                                selectedCats.Add(selectedCat);
                                            }
                                            _isMultipleCategories = true;
                                        }
                                        else
                                        {
                                            selectedCat = row.Cells["CategoryElement"].Value as Category;
                                            selectedCats.Add(selectedCat);
                                            _isMultipleCategories = false;
                                            return true;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                }

                // Reached after a cancel, an empty map or a multi-select pass, and returns true
                // only if something was collected.
                if (selectedCats.Count > 0)
                {
                    return true;
                }
                return false;
            }


            /// <summary>
            /// Stores the parameters file name, creates controler if it is still null, and sets up
            /// the two generic buttons plus browser and grid event handlers. Each call subscribes
            /// these handlers again.
            /// </summary>
            public virtual void Init(String specifiedParametersFileName)
            {
                _specifiedParametersFileName = specifiedParametersFileName;
                if (controler == null)
                {
                    controler = new ElementInfoControler();
                }

                bidBrowser.GenericButton.Visible = true;
                bidBrowser.GenericButton.Text = Ac.Mui.Localization.GetString("globalCaptionSelectParameters");
                bidBrowser.GenericButton.Click += GenericButton_Click;
                
                bidBrowser.GenericButton1.Visible = true;
                bidBrowser.GenericButton1.Text = Ac.Mui.Localization.GetString("globalCaptionSelectCategories");
                bidBrowser.GenericButton1.Click += GenericButton1_Click;

                // The before and after delete handlers set a completion flag on _bem, so _bem must
                // exist before a delete is raised.
                bidBrowser.BeforeConfigure += bidBrowser_BeforeConfigure;
                bidBrowser.AfterConfigure +=bidBrowser_AfterConfigure;
                bidBrowser.BeforeDelete += bidBrowser_BeforeDelete;
                bidBrowser.AfterDelete += bidBrowser_AfterDelete;

                bidBrowser.DataSourceChanged += DataGridView_DataSourceChanged;
                bidBrowser.TreeAfterSelect += bidBrowser_TreeAfterSelect;

                bidBrowser.RowDeleted += bidBrowser_RowDeleted;
                bidBrowser.DataGridView.CellValueChanged += DataGridView_CellValueChanged;
                bidBrowser.DataGridView.CellFormatting += DataGridView_CellFormatting;
                bidBrowser.DataGridView.CellBeginEdit += DataGridView_CellBeginEdit;
                bidBrowser.DataGridView.DataError += DataGridView_DataEror;

                InitalizeMenuItems();
            }

            /// <summary>
            /// Creates parameters for the selected rows. It runs only inside a MODIFY2_TEST form
            /// and requires the rows to span at most one category. With a LibraryLocation it edits
            /// inside a SubTransaction; without one it opens GeneralParameterCreatorForm.
            /// </summary>
            private void menuItemShowGeneralParameterCreationForm_Click(object sender, EventArgs e)
            {
                var mainForm = this.FindForm() as MODIFY2_TEST;
                if (mainForm == null)
                    return;
                var selectedElements = GetSelectedElementInfoCSList();

                if (selectedElements != null && selectedElements.Count > 0)
                {
                    var selected_element_list = new List<Element>();
                    var categories_ids = new HashSet<int>();
                    foreach (var element in selectedElements)
                    {
                        if (element != null && element.Element != null)
                        {
                            selected_element_list.Add(element.Element);
                            // Elements with no category are still passed on in the element list
                            // but do not count toward the category check, so a selection of only
                            // such elements passes with zero categories.
                            if (element.Element.Category != null && element.Element.Category.Id != null && !categories_ids.Contains(element.Element.Category.Id.IntegerValue))
                            {
                                categories_ids.Add(element.Element.Category.Id.IntegerValue);
                            }
                        }
                    }
                    if (categories_ids.Count > 1)
                    {
                        MessageBox.Show(Ac.Mui.Localization.GetString("messagePleaseSelectOnlyOneCartegory"), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    if (mainForm.LibraryLocation != null)
                    {
                        // The early returns below happen before transaction.Start, so there is
                        // nothing to roll back on those paths.
                        var transaction = new SubTransaction(commandData.Application.ActiveUIDocument.Document);
                        try
                        {
                            var categoriesDictionary = GetAllElementsCategories();
                            if (categoriesDictionary == null)
                                return;
                            // The category id comes from GetAllElementsCategories, which must
                            // report exactly one entry; its first key becomes the CategoryId.
                            if (categoriesDictionary.Count != 1)
                                return;

                            transaction.Start();
                            var normativeData = new NormativeData(commandData, mainForm.LibraryLocation) ;
                            normativeData.CategoryId = (categoriesDictionary.ElementAt(0)).Key;
                            normativeData.Elements = selected_element_list;
                            var title = Ac.Mui.Localization.GetString("menuItemShowGeneralParameterCreationForm");
                            var result = normativeData.ManageData("PV_M_", title);
                            // Regeneration both before and after RefreshAllData lets the refresh
                            // read the updated model and leaves it regenerated before commit. Any
                            // result other than Succeeded, and any exception, rolls the
                            // sub-transaction back.
                            if (result == Autodesk.Revit.UI.Result.Succeeded)
                            {
                                Utilities.Utilities.RegenerateDocument(commandData.Application.ActiveUIDocument.Document);
                                RefreshAllData(false);
                                Utilities.Utilities.RegenerateDocument(commandData.Application.ActiveUIDocument.Document);
                                SubTransactionUtilities.Commit(transaction);
                            }
                            else
                            {
                                SubTransactionUtilities.RollBack(transaction);
                            }
                        }
                        catch
                        {
                            SubTransactionUtilities.RollBack(transaction);
                        }
                        
                    }
                    else
                    {
                        var form_generate_parameter = new Controls.DataReader.GeneralParameterCreatorForm(commandData,
                                                                                                          Ac.Mui.Localization.
                                                                                                              GetString(
                                                                                                                  "commandCreateParametes"),
                                                                                                          selected_element_list,
                                                                                                          true
                            );
                        // Data is refreshed only when the form closes with OK.
                        if (form_generate_parameter.ShowDialog() != DialogResult.OK)
                            return;
                        RefreshAllData(false);
                    }
                }
                else
                {
                    MessageBox.Show(Ac.Mui.Localization.GetString("messagePleaseSelectOneDataRow"), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            /// <summary>
            /// Like RefreshSelectedParameters, but it uses the caller's defaultParametersList
            /// instead of generated defaults, and it treats a failing load as if no selection had
            /// been saved. If saving the defaults throws, _selectedParametersInfoList becomes null
            /// while selectedParameters keeps its previous value. Init(String) always runs
            /// afterwards to wire the browser.
            /// </summary>
            public virtual void InitWithDefaultSelectedParameters(String specifiedParametersFileName, List<ParameterInfo> defaultParametersList)
            {
                // Set before loading, so the load below runs with the new file name already
                // stored.
                _specifiedParametersFileName = specifiedParametersFileName;
                try
                {
                    _selectedParametersInfoList = LoadSelectedParameters();
                }
                catch
                {
                    _selectedParametersInfoList = null;
                }
                if (_selectedParametersInfoList != null)
                    selectedParameters = new List<string>(_selectedParametersInfoList.Select(pi => pi.Name));
                else
                {
                    try
                    {
                        SaveSelectedParameters(defaultParametersList);
                        _selectedParametersInfoList = defaultParametersList;
                        selectedParameters = new List<string>(_selectedParametersInfoList.Select(pi => pi.Name));
                    }
                    catch
                    {
                        _selectedParametersInfoList = null;
                    }
                }

                Init(specifiedParametersFileName);
            }

            /// <summary>
            /// Returns the index of the first ToolStripSeparator, or 0 when the collection has
            /// none. A separator at index 0 gives the same result as no separator.
            /// </summary>
            internal int GetFirstMenuSeparatorIndex(ToolStripItemCollection toolStripItemCollection)
            {
                for (int i = 0; i < toolStripItemCollection.Count; i++)
                {
                    if (toolStripItemCollection[i] is ToolStripSeparator)
                        return i;
                }
                return 0;
            }



            /// <summary>
            /// Paired with bidBrowser_BeforeDelete: the flag is cleared when a delete starts and
            /// set when it finishes. _bem is created only by the table-building Init overloads.
            /// </summary>
            protected void bidBrowser_AfterDelete(object sender, EventArgs e)
            {
                _bem._deleteCompleted = true;
            }

            protected virtual void bidBrowser_BeforeDelete(object sender, EventArgs e)
            {
                _bem._deleteCompleted = false;
            }

            /// <summary>
            /// Reloads the column selection for the given file and re-adds the special columns
            /// without rebuilding the table. When nothing is saved, the generated defaults are
            /// saved and used.
            /// </summary>
            public virtual void RefreshSelectedParameters(String specifiedParametersFileName)
            {
                _specifiedParametersFileName = specifiedParametersFileName;
                _selectedParametersInfoList = LoadSelectedParameters();
                if (_selectedParametersInfoList != null)
                    selectedParameters = new List<string>(_selectedParametersInfoList.Select(pi => pi.Name));
                else
                {
                    _selectedParametersInfoList = DefaultColumnsInitialization(_selectedParametersInfoList);
                    SaveSelectedParameters(_selectedParametersInfoList);
                    selectedParameters = new List<string>(_selectedParametersInfoList.Select(pi => pi.Name));
                }
                AddSpecialColumns();
            }
            #endregion
            #region Old Unused
            /// <summary>
            /// Passes a null selector, so the overload below creates its own SelectCategoryModify2
            /// when the element list is empty.
            /// </summary>
            public virtual Boolean Init(System.Windows.Forms.Form form, ExternalCommandData commandData, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements)
            {
                return Init(form, commandData, allDocuments, elements, selectedElements, null);
            }
            /// <summary>
            /// Older path. When no elements are given, it asks for a category and uses the elements
            /// it returns, adding each of them to selectedElements. Canceling returns false.
            /// selectedParameters is not loaded here, so the browser gets whatever the field
            /// already holds.
            /// </summary>
            public virtual Boolean Init(System.Windows.Forms.Form form, ExternalCommandData commandData, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, SelectCategoryModify2 formSelectCategory)
            {
                this.commandData = commandData;
                this.selectedElements = selectedElements;

                allParameters = new Dictionary<String, ParameterInfo>();
                hiddenColumns = new HashSet<String>();
                commonParameters = new Dictionary<String, ParameterInfo>(allParameters);

                var dataGenerator = new ElementsToDataTable(false);

                if (elements.Count == 0)
                {
                    if (formSelectCategory == null) formSelectCategory = new SelectCategoryModify2(commandData);

                    formSelectCategory.ShowDialog();

                    if (formSelectCategory.DialogResult == DialogResult.OK)
                    {
                        elements = formSelectCategory.CategoryElements;

                        foreach (var e in elements)
                        {
                            selectedElements.Add(e);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                // HiddenParameters is created on first use and kept across calls.
                if (HiddenParameters == null) HiddenParameters = new HashSet<String>();

                
                _dataTable = dataGenerator.BuildTable(elements, hiddenColumns, HiddenParameters, ref allParameters,ref commonParameters, allDocuments, AddBidGoupingParameters);
                if (_dataTable == null)
                    return false;

                // A controler implementing IBidBrowserDataProceeder may adjust the table and
                // allParameters before display. Its exceptions are logged and do not stop
                // initialization.
                try
                {
                    var proceeder = controler as IBidBrowserDataProceeder;
                    if (proceeder != null)
                    {
                        proceeder.PrepareBidBrowserData(_dataTable, ref allParameters);
                    }
                }
                catch(Exception ex)
                {
                    DebugUtilities.WriteLine(@" public virtual bool Init(System.Windows.Forms.Form form ", ex);
                }

                bidBrowser.Init(commandData, _dataTable, selectedParameters, controler);

                return true;
            }
            #endregion
        }

    
}
