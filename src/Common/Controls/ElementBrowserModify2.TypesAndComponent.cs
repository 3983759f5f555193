/*
 * Loads Revit elements into a data table shown by the embedded bidBrowser grid, and keeps that
 * table in step with added, removed and selected elements. InitTypes is the entry point. It resets
 * the per-session collections and, when handed an empty list, collects elements itself. It then
 * picks XML file names for the controller, loads or defaults the selected column names, builds the
 * table, fills a per-wall gap column and hands everything to bidBrowser. Elements from documents
 * other than the active one are marked read-only. Later calls read the ElementInfoCS held in each
 * row's "ZALTEZAElementHid" cell to add, remove or gather elements.
 */
namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    using Ac.Mui;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using PelreLia.Revit.BID.LorroZo.BID.WallJoins.Configuration;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;

    public partial class ElementBrowserModify2 : UserControl
    {
        /// <summary>
        /// Returns each distinct Category string of _allElements in first-seen order, using
        /// case-sensitive string equality. If enumeration throws, the exception is logged and the
        /// names gathered so far are returned.
        /// </summary>
        public List<string> GetAllElementsCategoriesNames()
        {
            var result = new List<string>();
            try
            {
                foreach (var category in _allElements.Select(_ => _.Category).Distinct())
                {
                    result.Add(category);

                }

            }
            catch (Exception e)
            {

                Utilities.DebugUtilities.WriteLine(" GetSelectedCategoriesNames()  ", e);
            }
            return result;
        }
        /// <summary>
        /// Hands out the list instance that InitTypes creates, not a copy, so callers' changes show
        /// up in this control.
        /// </summary>
        public List<Category> GetSelectedCategories()
        {


            return _selectedCategories;
        }

        /// <summary>
        /// Keeps the caller's list itself, so RefreshData's Clear later empties the caller's list
        /// too.
        /// </summary>
        internal void SetAllElememts(List<ElementInfoCS> newWallElements)
        {
            _allElements = newWallElements;
        }

        /// <summary>
        /// Rolls back parameter names recorded as added by commands. A name is handled only if it
        /// is still in selectedParameters and some allParameters value has that Name. It is then
        /// removed from selectedParameters and from the saved list. The saved list is written back
        /// once, after the loop.
        /// </summary>
        internal void ButtonCancelClicked()
        {
            if (_addedSelectedParametersByCommans != null && _addedSelectedParametersByCommans.Count > 0)
            {

                var all = this.LoadSelectedParameters();
                foreach (var parameterName in _addedSelectedParametersByCommans)
                {
                    if (selectedParameters != null)
                        if (selectedParameters.Any(_ => _ == parameterName))
                        {
                            // When nothing matches, FirstOrDefault on the dictionary yields a
                            // default pair whose Value is null, which the next check skips.
                            var KeyValuePair = allParameters.FirstOrDefault(
                                kvp => kvp.Value.Name == parameterName);
                            if (KeyValuePair.Value != null)
                            {
                                selectedParameters.Remove(parameterName);
                                if (all != null)
                                {
                                    // i ends on the index of the first saved entry with the same
                                    // Name, and only a found entry is removed. Example: saved
                                    // names [A, B, C] and parameterName B give i = 1, leaving [A,
                                    // C].
                                    var i = -1;
                                    bool iFounded = false;
                                    foreach (var param in all)
                                    {
                                        i = i + 1;
                                        if (param.Name == parameterName)
                                        {
                                            iFounded = true;
                                            break;
                                        }
                                    }
                                    if (iFounded)
                                    {
                                        all.RemoveAt(i);
                                    }
                                }
                            }
                        }
                }
                this.SaveSelectedParameters(all);
            }

        }

        /// <summary>
        /// A column with several selected cells is listed once; order follows the SelectedCells
        /// enumeration.
        /// </summary>
        internal List<string> GetSelectedColumnsNames()
        {
            var result = new List<string>();
            var SelectedColumns = bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningColumn).Distinct();

            foreach (var c in SelectedColumns)
            {
                result.Add(c.Name);
            }
            return result;
        }

        /// <summary>
        /// Rebuilds _allElements for one category from every open document and then redraws.
        /// GetCurrentGridViewRows runs before the list is cleared.
        /// </summary>
        public void RefreshData(Category category)
        {
            GetCurrentGridViewRows();
            _allElements.Clear();

            foreach (var doc in _allDocuments)
            {
                var elemenetsCollector = new FilteredElementCollector(doc);
                foreach (var wallElement in elemenetsCollector.OfCategoryId(category.Id).WhereElementIsNotElementType())
                {
                    var allNewElements = new ElementInfoCS(wallElement, true);
                    // Documents are told apart by PathName, so elements outside the active
                    // document's path are flagged read-only.
                    if (commandData.Application.ActiveUIDocument.Document.PathName != doc.PathName)
                    {
                        allNewElements.ReadOnly = true;
                    }
                    _allElements.Add(allNewElements);
                }
            }
            this.RefreshDataHEAVY(true);
        }

        /// <summary>
        /// Returns false when the table cannot be built, true otherwise. commonParameters is copied
        /// from allParameters while that dictionary is still empty, so both start empty.
        /// </summary>
        internal bool InitTypes(ExternalCommandData commandData, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<int> categoryIds)
        {
            _selectedCategories = new List<Category>();
            _allElements = elements;
            _allDocuments = allDocuments;
            this.commandData = commandData;
            selectedElements = new HashSet<ElementInfoCS>();
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);
            groupingParameters = new Dictionary<string, ParameterInfo>();
            var eTDT = new ElementsToDataTableSpecific(false);

            // Only with an empty list does the control collect elements itself. Because
            // _allElements and elements are the same list here, the collected elements land in
            // _allElements as well.
            if (elements.Count == 0)
            {

                this.bidBrowser._controler = controler;

                if (Ac.Gui.Forms.Progress.IsShown)
                {
                    Ac.Gui.Forms.Progress.Hide();
                }

                var commonCategoryNames = "";

                var selectedCategories = new List<Category>();


                // Only the first id in the set's enumeration order is used, cast to
                // BuiltInCategory; any other ids are ignored.
                selectedCategories.Add(commandData.Application.ActiveUIDocument.Document.Settings.Categories.get_Item((Autodesk.Revit.DB.BuiltInCategory)categoryIds.FirstOrDefault()));
                if (true)
                {

                    // The single category's name builds the XML file names. Example: category
                    // "Walls" gives selectedParametersFilePreffix + "Walls.xml", and the grouping
                    // file adds groupingFilePreffix in front of that.
                    if (selectedCategories.Count == 1)
                    {
                        commonCategoryNames = selectedCategories.First().Name;
                        _selectedCategories.Add(selectedCategories.First());
                    }

                    if (selectedCategories.Count > 0)
                    {
                        {
                            // An existing ElementInfoControlerModify2 is re-initialised with the
                            // new file names. Otherwise, including when controler holds some other
                            // type, a new one is created.
                            if (controler as ElementInfoControlerModify2 == null)
                            {
                                controler = new ElementInfoControlerModify2(
                                    groupingFilePreffix + selectedParametersFilePreffix + commonCategoryNames + ".xml",
                                    selectedParametersFilePreffix + commonCategoryNames + ".xml");
                            }
                            else
                            {
                                ((ElementInfoControlerModify2)controler).Init(
                                    groupingFilePreffix + selectedParametersFilePreffix + commonCategoryNames + ".xml",
                                    selectedParametersFilePreffix + commonCategoryNames + ".xml");
                            }

                        }
                        // The controller is handed to bidBrowser before its selected groups are
                        // read. Those groups are then passed to every new element's
                        // InitalizeFieldsByGroups.
                        this.bidBrowser._controler = controler;
                        var groupsMy = bidBrowser.GetSelectedGroups();
                        foreach (var category in selectedCategories)
                        {
                            foreach (var doc in allDocuments)
                            {
                                var elemenetsCollector = new FilteredElementCollector(doc);
                                foreach (
                                    var wallElement in
                                        elemenetsCollector.OfCategoryId(category.Id).WhereElementIsNotElementType())
                                {
                                    var element = new ElementInfoCS(wallElement, false);
                                    element.InitalizeFieldsByGroups(wallElement, allDocuments, false, groupsMy);
                                    if (commandData.Application.ActiveUIDocument.Document.PathName != doc.PathName)
                                    {
                                        element.ReadOnly = true;
                                    }
                                    elements.Add(element);
                                }
                            }
                        }
                        // Uses the same file name as the controller's second argument.
                        RefreshSelectedParameters(selectedParametersFilePreffix + commonCategoryNames + ".xml");
                        // Every collected element starts out selected.
                        foreach (var element in elements)
                        {
                            selectedElements.Add(element);
                        }

                    }
                    else
                        return false;
                }
                else
                {
                    if (Ac.Gui.Forms.Progress.IsShown)
                    {
                        Ac.Gui.Forms.Progress.Hide();
                    }

                    return false;
                }


                // The progress window hidden before collection is shown again once collection
                // ends.
                Ac.Gui.Forms.Progress.Show(false);


            }

            // A null result means nothing is saved yet, so default columns are generated and saved
            // at once. selectedParameters keeps only their names.
            _selectedParametersInfoList = LoadSelectedParameters();
            if (_selectedParametersInfoList != null)
                this.selectedParameters = new List<string>(_selectedParametersInfoList.Select(_ => _.Name));
            else
            {
                _selectedParametersInfoList = DefaultColumnsInitialization(_selectedParametersInfoList);
                this.SaveSelectedParameters(_selectedParametersInfoList);

                this.selectedParameters = new List<string>(_selectedParametersInfoList.Select(_ => _.Name));
            }

            AddSpecialColumns();
            // With exactly one category entry, CategoryName becomes " - " plus that name, for
            // example " - Walls". With more entries it is empty and _isMultipleCategories is true;
            // with none, both keep their earlier values.
            for (int i = 0; i < _allElements.Count; i++)
            {
                CategoryNames.Add(_allElements[i].Category);
            }
            if (CategoryNames.Count == 1)
            {
                CategoryName = " - " + CategoryNames.ElementAt(0); _isMultipleCategories = false;
            }
            else if (CategoryNames.Count > 1)
            {
                CategoryName = ""; _isMultipleCategories = true;
            }
            // The localized "selected" caption is passed to BuildTable as the one mandatory
            // column.
            var mandatoryParameter = new HashSet<string> { Ac.Mui.Localization.GetString("globalCaptionSelected") };


            // GAPDISTANCE is added before BuildTable, which receives this table and returns the
            // one used from here on. A null return stops initialisation with false.
            _dataTable = new DataTable();

            
            
            _dataTable.Columns.Add("GAPDISTANCE",typeof(string));
            _dataTable = eTDT.BuildTable(_allElements, hiddenColumns, allParameters, commonParameters, allDocuments, _dataTable, mandatoryParameter);

            if (_dataTable == null) return false;
            // Each wall's gap by its type, the configured gap when its type has none, in the project's length unit.
            var wallTypes = new WallTypesXmlInformation();
            // Revit's API stores lengths in feet, so the default and each type's gap are converted
            // to the document's length unit, rounded to three decimals and stored as text.
            // Example: a converted 10.00049 rounds to 10 and is stored as "10".
            double defaultGap = WallJoinsConfiguration.GetConfiguration().GapDistanceInFeet;
            // Every row's "ZALTEZAElementHid" cell must hold an ElementInfoCS, or the cast throws.
            // The number text follows the current culture's format.
            foreach (DataRow row in _dataTable.Rows)
                row["GAPDISTANCE"] = Math.Round(MyUnit.CovertFromAPI(commandData.Application.ActiveUIDocument.Document, UnitType.UT_Length, wallTypes.GetGapDistanceForType(((ElementInfoCS)row["ZALTEZAElementHid"]).Element as Wall, defaultGap)), 3).ToString();

            // The gap column is shown even when the saved selection lacks it; this addition is not
            // written back to the file.
            if (!this.selectedParameters.Contains("GAPDISTANCE")) this.selectedParameters.Add("GAPDISTANCE");
            bidBrowser.Init(commandData, _dataTable, this.selectedParameters, (BidBrowserControler)controler,
                _allElements, _allDocuments);
            // Each InitTypes call adds another subscription of this handler.
            bidBrowser.AfterConfigure += bidBrowser.FillMoreElementInfoIfNeeded;

            // The element manager is created once and stays bound to the bidBrowser, commandData
            // and pnDynamicSection of the first call.
            if (_bem == null)
            {
                _bem = new BidBrowserElementManagerModify2(bidBrowser, "ZALTEZAElementHid", commandData, pnDynamicSection);
                _bem.GenerateElementSelectionFunction();
            }
            return true;



        }

        /// <summary>
        /// Copies each new row that passes bidBrowser's row filter into the grid's bound table,
        /// column by column. Columns absent from the source row stay at their defaults. Nothing
        /// happens when the grid is not bound to a DataTable.
        /// </summary>
        public void AddNewDataRowsToGrid(DataTable newDataTable)
        {
            try
            {
                var dataTable = bidBrowser.dataGridView.DataSource as DataTable;
                if (dataTable != null && dataTable.Columns != null)
                    foreach (DataRow dataRow in newDataTable.Rows)
                    {
                        if (bidBrowser.CheckRowFilter(dataRow))
                        {
                            var newDataRow = dataTable.NewRow();
                            foreach (DataColumn column in dataTable.Columns)
                            {
                                try { newDataRow[column.ColumnName] = dataRow[column.ColumnName]; }
                                catch { }//Colum not found

                            }
                            dataTable.Rows.Add(newDataRow);
                        }
                    }

            }
            catch (Exception e)
            {
                Utilities.DebugUtilities.WriteLine(" AddNewDataRowsToGrid(DataTable newDataTable)  ", e);
            }



        }
        /// <summary>
        /// For each id, removes at most one row: the first whose ElementInfoCS has that Id. The
        /// break after Remove also ends the enumeration of the collection just changed. If the grid
        /// is not bound to a DataTable, the outer catch logs the failure.
        /// </summary>
        public void RemoveDataRowsFromGrid(HashSet<int> elementIdsForRemove)
        {
            try
            {
                var dataTable = bidBrowser.dataGridView.DataSource as DataTable;
                foreach (var elementId in elementIdsForRemove)
                {

                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        try
                        {
                            var ElementInfoCS = dataRow[GlobalConstantsBid.BidBrowserField_ZALTEZAElementHid] as ElementInfoCS;
                            if (ElementInfoCS != null)
                            {
                                if (elementId == ElementInfoCS.Id)
                                {
                                    dataTable.Rows.Remove(dataRow);
                                    break;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Utilities.DebugUtilities.WriteLine(" aaaa  ", e);
                        }

                    }
                }
            }
            catch (Exception e)
            {
                Utilities.DebugUtilities.WriteLine(" aaaa  ", e);
            }



        }

        /// <summary>
        /// True only when the element's category id is a key of GetAllElementsCategories. A null
        /// element, a null category or any exception gives false.
        /// </summary>
        public bool Check(Element element)
        {
            try
            {
                if (element == null) return false;
                if (element.Category == null) return false;
                var intCategoryId = element.Category.Id.IntegerValue;

                var allCategories = this.GetAllElementsCategories();
                var containsCategory = false;
                foreach (var kvp in allCategories)
                {
                    if (intCategoryId == kvp.Key)
                    {
                        containsCategory = true;
                        break;
                    }
                }
                if (!containsCategory) return false;
                return true;


            }
            catch (Exception e)
            {
                Utilities.DebugUtilities.WriteLine(" aaaa  ", e);
            }
            return false;
        }


        /// <summary>
        /// Returns the category only when exactly one is present; zero, several or an exception
        /// give null.
        /// </summary>
        public Category GetSingleCategory()
        {
            try
            {
                var allCategories = this.GetAllElementsCategories();
                if (allCategories.Count == 1)
                {
                    var category = allCategories.FirstOrDefault();
                    return category.Value;
                }
            }
            catch (Exception e)
            {
                Utilities.DebugUtilities.WriteLine(" aaaa  ", e);
            }
            return null;
        }


        /// <summary>
        /// Adds a row to _dataTable for the element unless a row with its UniqueId already exists.
        /// HiddenParameters is created on first use. The row is filled by the ElementsToDataTable
        /// helpers, then tagged with the UniqueId.
        /// </summary>
        internal void MAIN_DATATABLE_Add(Element e)
        {
            var dataRow = bidBrowser.GetDataRowUniqueID(_dataTable, e.UniqueId);
            if (dataRow != null)
            {

            }
            else
            {

                var filteredValues = new Dictionary<string, Parameter>();
                var elementInfo = new ElementInfoCS(e, true);
                {
                    if (HiddenParameters == null)
                        HiddenParameters = new HashSet<string>();
                }
                var mandatoryParameter = ElementsToDataTable.GetParameterNamesAndValuesTEMP(HiddenParameters, filteredValues, elementInfo);
                var row = _dataTable.NewRow();
                ElementsToDataTable.NewMethodOpeningsRow(true, filteredValues, elementInfo, mandatoryParameter, row);
                row[bidBrowser.UNIQUEID] = e.UniqueId;
                try
                {
                    // Only tables that have an IS_VIRTUAL_ROW column get the flag; otherwise the
                    // exception is swallowed and the row is still added.
                    row["IS_VIRTUAL_ROW"] = false;
                }
                catch { }
                _dataTable.Rows.Add(row);

            }

        }

        /// <summary>
        /// With the flag false, returns the selection. With the flag true, returns every grid
        /// element when no row is selected, and the selection when rows are selected. Returns null
        /// after an exception.
        /// </summary>
        public List<ElementInfoCS> GetSelectedElementInfoCSList(Boolean allGridDataIf1CellSetected)
        {
            try
            {
                if (!allGridDataIf1CellSetected)
                {
                    return GetSelectedElementInfoCSList();
                }
                else if (bidBrowser.dataGridView.SelectedRows == null ||
                         bidBrowser.dataGridView.SelectedRows.Count == 0)
                {
                    return GetGridViewElementInfos();
                }
                else if (bidBrowser.dataGridView.SelectedRows.Count > 0)
                {
                    return GetSelectedElementInfoCSList();
                }
            }
            catch (Exception e)
            {
                Utilities.DebugUtilities.WriteLine(" aaaa  ", e);
            }
            return null;
        }

        /// <summary>
        /// Takes the element from each grid row whose "ZALTEZAElementHid" cell is not DBNull and
        /// whose Element is set. A row whose cell is null or fails the cast is skipped by the empty
        /// catch.
        /// </summary>
        public List<ElementInfoCS> GetGridViewElementInfos()
        {


            var result = new List<ElementInfoCS>();
            foreach (DataGridViewRow dataRow in bidBrowser.dataGridView.Rows)
            {
                try
                {
                    if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid"))
                    {
                        if (!(dataRow.Cells["ZALTEZAElementHid"].Value is System.DBNull))
                        {
                            var elem = (ElementInfoCS)dataRow.Cells["ZALTEZAElementHid"].Value;
                            if (elem.Element != null)
                            {
                                result.Add(elem);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Lays out tableLayoutPanel1 to fill the control, with pnDynamicSection123 in row 0 and
        /// bidBrowser in row 1. The top strip holds the grouping label and tlpTop:
        /// pnDynamicSection, which the element manager later fills, and the row-count labels.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.bidBrowser = new PelreLia.Revit.BID.LorroZo.Common.Controls.BidBrowserModify2();
            this.bidBrowser.SortTreeView = true;
            this.pnDynamicSection123 = new System.Windows.Forms.Panel();
            this.labelElementGrouping = new System.Windows.Forms.Label();
            this.tlpTop = new System.Windows.Forms.TableLayoutPanel();
            this.labelNumberOfRows = new System.Windows.Forms.Label();
            this.labelNumberOfRowsValue = new System.Windows.Forms.Label();
            this.pnDynamicSection = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnDynamicSection123.SuspendLayout();
            this.tlpTop.SuspendLayout();
            this.SuspendLayout();

            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.bidBrowser, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.pnDynamicSection123, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(730, 308);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // bidBrowser
            // 
            this.bidBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bidBrowser.AutoSize = true;
            this.bidBrowser.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bidBrowser.DataTable = null;
            this.bidBrowser.Location = new System.Drawing.Point(0, 25);
            this.bidBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.bidBrowser.Name = "bidBrowser";
            this.bidBrowser.Size = new System.Drawing.Size(730, 283);
            this.bidBrowser.TabIndex = 0;
            // 
            // pnDynamicSection123
            // 
            this.pnDynamicSection123.Controls.Add(this.labelElementGrouping);
            this.pnDynamicSection123.Controls.Add(this.tlpTop);
            this.pnDynamicSection123.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnDynamicSection123.Location = new System.Drawing.Point(0, 0);
            this.pnDynamicSection123.Margin = new System.Windows.Forms.Padding(0);
            this.pnDynamicSection123.MinimumSize = new System.Drawing.Size(10, 10);
            this.pnDynamicSection123.Name = "pnDynamicSection123";
            this.pnDynamicSection123.Size = new System.Drawing.Size(730, 25);
            this.pnDynamicSection123.TabIndex = 1;
            // 
            // labelElementGrouping
            // 
            this.labelElementGrouping.AutoSize = true;
            this.labelElementGrouping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelElementGrouping.Location = new System.Drawing.Point(0, 0);
            this.labelElementGrouping.Name = "labelElementGrouping";
            this.labelElementGrouping.Size = new System.Drawing.Size(79, 13);
            this.labelElementGrouping.TabIndex = 8;
            this.labelElementGrouping.Text = "aaaaaaaaaaaa";
            this.labelElementGrouping.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tlpTop
            // 
            this.tlpTop.AutoSize = true;
            this.tlpTop.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpTop.ColumnCount = 3;
            this.tlpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpTop.Controls.Add(this.labelNumberOfRows, 1, 0);
            this.tlpTop.Controls.Add(this.labelNumberOfRowsValue, 2, 0);
            this.tlpTop.Controls.Add(this.pnDynamicSection, 0, 0);
            this.tlpTop.Location = new System.Drawing.Point(183, 0);
            this.tlpTop.Name = "tlpTop";
            this.tlpTop.RowCount = 1;
            this.tlpTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTop.Size = new System.Drawing.Size(135, 13);
            this.tlpTop.TabIndex = 7;
            // 
            // labelNumberOfRows
            // 
            this.labelNumberOfRows.AutoSize = true;
            this.labelNumberOfRows.Location = new System.Drawing.Point(3, 0);
            this.labelNumberOfRows.Name = "labelNumberOfRows";
            this.labelNumberOfRows.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.labelNumberOfRows.Size = new System.Drawing.Size(96, 13);
            this.labelNumberOfRows.TabIndex = 6;
            this.labelNumberOfRows.Text = "Number of Rows";
            this.labelNumberOfRows.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelNumberOfRowsValue
            // 
            this.labelNumberOfRowsValue.AutoSize = true;
            this.labelNumberOfRowsValue.Location = new System.Drawing.Point(105, 0);
            this.labelNumberOfRowsValue.Name = "labelNumberOfRowsValue";
            this.labelNumberOfRowsValue.Size = new System.Drawing.Size(27, 13);
            this.labelNumberOfRowsValue.TabIndex = 6;
            this.labelNumberOfRowsValue.Text = "N/A";
            this.labelNumberOfRowsValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnDynamicSection
            // 
            this.pnDynamicSection.AutoSize = true;
            this.pnDynamicSection.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnDynamicSection.Location = new System.Drawing.Point(0, 0);
            this.pnDynamicSection.Margin = new System.Windows.Forms.Padding(0);
            this.pnDynamicSection.Name = "pnDynamicSection";
            this.pnDynamicSection.Size = new System.Drawing.Size(0, 0);
            this.pnDynamicSection.TabIndex = 7;
            // 
            // ElementBrowserModify2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ElementBrowserModify2";
            this.Size = new System.Drawing.Size(10, 10);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.pnDynamicSection123.ResumeLayout(false);
            this.pnDynamicSection123.PerformLayout();
            this.tlpTop.ResumeLayout(false);
            this.tlpTop.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Disposes the designer components container, if any, before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Refreshes menu states each time the grid menu opens. Define-connection data is prepared
        /// only when that item exists. One SetMenuItemCalculateValue result enables both the
        /// calculate and the copy items.
        /// </summary>
        protected virtual void GridContextMenu_Opening(object sender, CancelEventArgs e)
        {
            if (miDefineConnections != null)
            {

                PrepareElementsForDefineConnection();
            }

            miPaste.Enabled = this.SetMenuItemPaste();

            var allValid = SetMenuItemCalculateValue();
            miCalculateValue.Enabled = allValid;
            menuItemCopyValue.Enabled = allValid;
        }

    }
}
