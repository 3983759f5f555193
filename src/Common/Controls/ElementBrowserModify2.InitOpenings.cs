/*
 * Sets up and drives a Revit element-browser control in four modes: openings from a prepared
 * table, openings from element/row pairs, cut openings, and a general browser that asks the user
 * for categories when no elements are given. Each Init method fills the shared fields (command
 * data, documents, elements, parameter dictionaries, hidden columns). It then loads the saved
 * column selection, or creates and saves a default one. Finally it hands a DataTable and the
 * visible parameter names to the inner bidBrowser. Later events reuse that state: the parameter
 * dialog and configure events rebuild the grid and filter it back to the rows shown before, copy
 * and paste move cell values inside the grid, and a menu command runs a blueprint form inside a
 * SubTransaction.
 */
using System;

using System.Collections.Generic;

using System.Data;


using System.Linq;


using System.Text;

using System.Windows.Forms;

using PelreLia.Revit.BID.LorroZo;

using PelreLia.Revit.BID.LorroZo.BID;

using PelreLia.Revit.BID.LorroZo.Common.Forms;

using Autodesk.Revit.DB;

using Autodesk.Revit.UI;

using PelreLia.Revit.BID.LorroZo.Utilities;
using PelreLia.Revit.BID.LorroZo.Common.Openings;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    public partial class ElementBrowserModify2 : UserControl
    {
        #region Public methods

        /// <summary>
        /// Prepares the control for the openings browser from a table the caller already built
        /// (dtEPP), rather than building one from elements. Fields are reset first so an earlier
        /// Init call leaves nothing behind. Then the column selection is loaded or defaulted,
        /// category info is derived from the elements, two internal columns are hidden, and the
        /// browser is initialised against the active document. Always returns true.
        /// </summary>
        public virtual bool InitOpenings(
            ExternalCommandData commandData,
            List<Document> allDocuments,
            List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements,
            HashSet<int> categoryIds,
            DataTable dtEPP,
            ref string selectedCategory,
            List<LinkedDocumentInformation> SelectedLinkedDocumentInformationData,
            bool useModlessBem = false)
        {
            this.commandData = commandData;
            this._selectedCategories = new List<Autodesk.Revit.DB.Category>();
            this._allElements = elements;
            this._allDocuments = allDocuments;
            this.selectedElements = selectedElements;
            // allParameters is replaced by a new empty dictionary, so commonParameters, copied
            // from it on the next-but-one line, also starts empty.
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);
            groupingParameters = new Dictionary<string, ParameterInfo>();
            ElementsToDataTable elementsToDataTable = new ElementsToDataTable(false);
            // A null result from LoadSelectedParameters takes the else branch: defaults from
            // DefaultColumnsInitialization are saved through SaveSelectedParameters before their
            // names become selectedParameters.
            _selectedParametersInfoList = this.LoadSelectedParameters();
            if (_selectedParametersInfoList != null)
            {
                this.selectedParameters = new List<string>(_selectedParametersInfoList.Select(p => p.Name));
            }
            else
            {
                _selectedParametersInfoList = DefaultColumnsInitialization(_selectedParametersInfoList);
                this.SaveSelectedParameters(_selectedParametersInfoList);
                this.selectedParameters = new List<string>(_selectedParametersInfoList.Select(p => p.Name));
            }
            AddSpecialColumns();
            // Collects the category of each element into CategoryNames. With exactly one entry,
            // CategoryName becomes " - " plus that entry (for "Walls", " - Walls"); with more than
            // one it is empty and the multiple-category flag is set. With no elements neither
            // branch runs, so both fields keep whatever values they had before.
            int i = 0;
            while (i < elements.Count)
            {
                CategoryNames.Add(elements[i].Category);
                i += 1;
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
            // These two names mark internal columns the grid must not show; hiddenColumns is a
            // HashSet, so repeated adds leave one entry each.
            this.hiddenColumns.Add("ZALTEZAElementHid");
            this.hiddenColumns.Add("ZALTEZAElementHIDParameters");
            // The browser is given dtEPP directly; no table is built in this method.
            this.bidBrowser.InitOpenings(commandData, dtEPP, selectedParameters, controler, commandData.Application.ActiveUIDocument.Document, SelectedLinkedDocumentInformationData);
            return true;
        }

        /// <summary>
        /// Prepares the openings browser from element/row pairs. Unlike InitOpenings it builds
        /// _dataTable itself with BuildTableOpenings2, creates the element manager on first use and
        /// hides a longer list of internal columns. It also passes the openings list and the
        /// optional relation and extra-info tables to the browser. Always returns true.
        /// </summary>
        public virtual bool InitOpenings2(
            ExternalCommandData commandData,
            List<Document> allDocuments,
            List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements,
            HashSet<int> categoryIds,
            List<Tuple<ElementInfoCS, DataRow>> dTuples,
            ref string selectedCategory,
            List<LinkedDocumentInformation> SelectedLinkedDocumentInformationData,
            List<OpeningInfo> allOpenings,
            DataTable ElementRelations = null,
            DataTable AditionalInfo = null,
            bool useModlessBem = false)
        {
            this.commandData = commandData;
            this._selectedCategories = new List<Autodesk.Revit.DB.Category>();
            this._allElements = elements;
            this._allDocuments = allDocuments;
            this.selectedElements = selectedElements;
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);
            groupingParameters = new Dictionary<string, ParameterInfo>();
            ElementsToDataTable elementsToDataTable = new ElementsToDataTable(false);
            _selectedParametersInfoList = this.LoadSelectedParameters();
            if (_selectedParametersInfoList != null)
            {
                this.selectedParameters = new List<string>(_selectedParametersInfoList.Select(p => p.Name));
            }
            else
            {
                _selectedParametersInfoList = DefaultColumnsInitialization(_selectedParametersInfoList);
                this.SaveSelectedParameters(_selectedParametersInfoList);
                this.selectedParameters = new List<string>(_selectedParametersInfoList.Select(p => p.Name));
            }
            AddSpecialColumns();
            int i = 0;
            while (i < elements.Count)
            {
                CategoryNames.Add(elements[i].Category);
                i += 1;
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

            // BuildTableOpenings2 receives allParameters, commonParameters and groupingParameters
            // by ref, so the dictionaries reset above may be replaced or filled here;
            // GenericButton_Click later offers them in the parameter dialog.
            this._dataTable = elementsToDataTable.BuildTableOpenings2(dTuples, hiddenColumns, new HashSet<string>(), ref allParameters, ref commonParameters, allDocuments, false, true, ref groupingParameters);
            // The element manager is created once per control and kept in _bem; later Init calls
            // reuse it, so the selection function is generated only on the first call. It is keyed
            // on the same "ZALTEZAElementHid" column that is hidden below.
            if (_bem == null)
            {
                _bem = new InterFerenceCheck_BidBrowserElementManager(bidBrowser, "ZALTEZAElementHid", commandData, pnDynamicSection);

                _bem.GenerateElementSelectionFunction();
            }

            // Each Contains check guards an Add on a HashSet, so a name is stored once whether or
            // not the table builder already added it.
            if (!hiddenColumns.Contains("ZALTEZAElementHid")) { hiddenColumns.Add("ZALTEZAElementHid"); }
            if (!hiddenColumns.Contains("ZALTEZAElementHIDParameters")) { hiddenColumns.Add("ZALTEZAElementHIDParameters"); }

            if (!hiddenColumns.Contains(this.bidBrowser.UNIQUEID)) { hiddenColumns.Add(this.bidBrowser.UNIQUEID); }
            if (!hiddenColumns.Contains("OpeningInfo")) { hiddenColumns.Add("OpeningInfo"); }

            if (!hiddenColumns.Contains(GlobalConstantsBid.ZALTEZARowVisible_ParameterName)) { hiddenColumns.Add(GlobalConstantsBid.ZALTEZARowVisible_ParameterName); }
            if (!hiddenColumns.Contains("PelreLiaHasWHParam")) { hiddenColumns.Add("PelreLiaHasWHParam"); }
            if (!hiddenColumns.Contains(GlobalParametersOpenings.ChangeTypeOpeningFiledName)) { hiddenColumns.Add(GlobalParametersOpenings.ChangeTypeOpeningFiledName); }


            // The openings data and the two optional tables are set on the browser before its
            // InitOpenings runs, so they are in place during that initialisation. A null
            // ElementRelations or AditionalInfo is passed through as is. GenericButton1 is hidden
            // in this mode.
            this.bidBrowser.allOpenings = allOpenings;
            this.bidBrowser.ElementRelations = ElementRelations;
            this.bidBrowser.AdditionalInfo = AditionalInfo;
            this.bidBrowser.GenericButton1.Visible = false;
            this.bidBrowser.InitOpenings(commandData, _dataTable, selectedParameters, controler, commandData.Application.ActiveUIDocument.Document, SelectedLinkedDocumentInformationData);
            return true;
        }

        /// <summary>
        /// Prepares the browser for cut openings. When no column selection is stored, it defaults
        /// to two built-in parameters whose labels come from Revit's LabelUtils and saves them. The
        /// chosen names are then merged into the caller's default visible list. The browser is
        /// initialised with the current _dataTable, which this method does not rebuild. Always
        /// returns true.
        /// </summary>
        public virtual bool InitCutOpening(
            ExternalCommandData commandData,
            List<Document> allDocuments,
            List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements,
            List<string> defaultVisibleParametersCutOpening)
        {
            this.commandData = commandData;
            this._selectedCategories = new List<Autodesk.Revit.DB.Category>();
            this._allElements = elements;
            this._allDocuments = allDocuments;
            this.selectedElements = selectedElements;
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);
            groupingParameters = new Dictionary<string, ParameterInfo>();
            ElementsToDataTable elementsToDataTable = new ElementsToDataTable(false);

            _selectedParametersInfoList = this.LoadSelectedParameters();

            if (_selectedParametersInfoList != null)
            {
                this.selectedParameters = new List<string>(_selectedParametersInfoList.Select(p => p.Name));
            }
            else
            {
                // The two ids are cast to BuiltInParameter for the label lookup; each
                // ParameterInfo keeps the id in ParameterId alongside its localised label and a
                // String storage type.
                const int firstDefaultParameterId = -1150431;
                const int secondDefaultParameterId = -1150430;
                _selectedParametersInfoList = new List<ParameterInfo>();
                ParameterInfo commentInfo = new ParameterInfo(LabelUtils.GetLabelFor((BuiltInParameter)firstDefaultParameterId), StorageType.String);
                commentInfo.ParameterId = firstDefaultParameterId;
                ParameterInfo markInfo = new ParameterInfo(LabelUtils.GetLabelFor((BuiltInParameter)secondDefaultParameterId), StorageType.String);
                markInfo.ParameterId = secondDefaultParameterId;
                _selectedParametersInfoList.Add(commentInfo);
                _selectedParametersInfoList.Add(markInfo);
                this.SaveSelectedParameters(_selectedParametersInfoList);
                this.selectedParameters = new List<string>(_selectedParametersInfoList.Select(p => p.Name));
            }
            AddSpecialColumns();
            int i = 0;
            while (i < elements.Count)
            {
                CategoryNames.Add(elements[i].Category);
                i += 1;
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

            // Same one-time creation of the element manager as in InitOpenings2.
            if (_bem == null)
            {
                _bem = new InterFerenceCheck_BidBrowserElementManager(bidBrowser, "ZALTEZAElementHid", commandData, pnDynamicSection);

                _bem.GenerateElementSelectionFunction();
            }

            // Cut-opening mode hides more internal columns than the openings modes, including the
            // virtual-row marker, the unique id, and the selection and pairing columns.
            if (!hiddenColumns.Contains("ZALTEZAElementHid")) { hiddenColumns.Add("ZALTEZAElementHid"); }
            if (!hiddenColumns.Contains("ZALTEZAElementHIDParameters")) { hiddenColumns.Add("ZALTEZAElementHIDParameters"); }
            if (!hiddenColumns.Contains(GlobalConstantsBid.ZALTEZAElementHID_All_Parameters_ParameterName)) { hiddenColumns.Add(GlobalConstantsBid.ZALTEZAElementHID_All_Parameters_ParameterName); }
            if (!hiddenColumns.Contains(this.bidBrowser.VIRTUAL_ROW)) { hiddenColumns.Add(this.bidBrowser.VIRTUAL_ROW); }
            if (!hiddenColumns.Contains(GlobalConstantsBid.ZALTEZARowVisible_ParameterName)) { hiddenColumns.Add(GlobalConstantsBid.ZALTEZARowVisible_ParameterName); }
            if (!hiddenColumns.Contains("globalCaptionOriginalShape")) { hiddenColumns.Add("globalCaptionOriginalShape"); }
            if (!hiddenColumns.Contains("globalCaptionShapeLock")) { hiddenColumns.Add("globalCaptionShapeLock"); }
            if (!hiddenColumns.Contains(this.bidBrowser.UNIQUEID)) { hiddenColumns.Add(this.bidBrowser.UNIQUEID); }
            if (!hiddenColumns.Contains("COPseudoUID")) { hiddenColumns.Add("COPseudoUID"); }
            if (!hiddenColumns.Contains("Selected")) { hiddenColumns.Add("Selected"); }
            if (!hiddenColumns.Contains("PelreLiaElementPair")) { hiddenColumns.Add("PelreLiaElementPair"); }
            if (!hiddenColumns.Contains("PelreLiaCutOut")) { hiddenColumns.Add("PelreLiaCutOut"); }

            // AddRange appends to the list the caller passed in, so the caller sees the added
            // names; names already in that list are not skipped, e.g. ["A"] plus selected
            // ["A","B"] gives ["A","A","B"].
            defaultVisibleParametersCutOpening.AddRange(selectedParameters);

            this.bidBrowser.InitCutOpening(commandData, _dataTable, defaultVisibleParametersCutOpening, controler, commandData.Application.ActiveUIDocument.Document);
            return true;
        }

        /// <summary>
        /// Builds _dataTable from _allElements and _allDocuments and initialises the browser with
        /// it. Returns false without touching the browser when BuildTable returns null. The
        /// parameter dictionaries are passed by ref and may be refilled by the builder.
        /// </summary>
        protected bool InitData()
        {
            ElementsToDataTable elementsToDataTable = new ElementsToDataTable(false);
            this._dataTable = elementsToDataTable.BuildTable(_allElements, hiddenColumns, ref allParameters, ref commonParameters, _allDocuments, false, true, ref groupingParameters);
            if (_dataTable == null)
            {
                return false;
            }
            bidBrowser.Init(commandData, _dataTable, this.selectedParameters, controler);

            return true;
        }

        /// <summary>
        /// Asks the user to pick categories and gathers the elements of those categories from all
        /// documents into elements. Returns false only when the dialog is not closed with OK. On OK
        /// it returns true even if no row was selected, leaving elements as a new empty list. It
        /// also switches the controller and the selected-parameter file to the chosen category set.
        /// </summary>
        protected virtual bool InitFromEmptySelection(List<Document> allDocuments, ref List<ElementInfoCS> elements)
        {
            System.GC.Collect();
            Dictionary<String, Autodesk.Revit.DB.Category> categoriesList = ModifyElementsCategories.ChooseCategory(commandData);
            DataTable dataTable = new DataTable();
            // The first column holds the Category object used to read back the choice; the second
            // holds the name used for display and sorting. Rows come from the dictionary returned
            // by ChooseCategory, with the key as the name.
            dataTable.Columns.Add("CategoryElement", typeof(Autodesk.Revit.DB.Category));
            dataTable.Columns.Add("Category");
            foreach (var pair in categoriesList)
            {
                dataTable.Rows.Add(pair.Value, pair.Key);
            }
            dataTable.DefaultView.Sort = "Category";
            System.GC.Collect();
            string title = Ac.Mui.Localization.GetString("globalCaptionSelectCategories");
            string headerTextCategories = Ac.Mui.Localization.GetString("globalCaptionCategory");
            FormShowData form = new FormShowData(dataTable.DefaultView, title, DataGridViewSelectionMode.FullRowSelect, new bool[] { false, true }, new int[] { 10, 300 }, new string[] { "CategoryElement", headerTextCategories });
            form.Width = 300;
            form.EnableDoubleClick();
            // FormShowData_FormAfterShown runs after the dialog appears and reselects the
            // categories chosen last time.
            form.ShowDataAfterShown += new EventHandler(FormShowData_FormAfterShown);
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                _selectedCategories = new List<Autodesk.Revit.DB.Category>();
                elements = new List<ElementInfoCS>();
                var selectedRows = form.dataGrid.SelectedRows;
                if (selectedRows != null)
                {
                    selectedCategories.Clear();
                    // If adding to selectedCategories throws, the exception is logged and the
                    // category still stays in _selectedCategories. Any other failure while reading
                    // a row is swallowed and that row is skipped.
                    foreach (DataGridViewRow dataRow in selectedRows)
                    {
                        try
                        {
                            Autodesk.Revit.DB.Category category = dataRow.Cells["CategoryElement"].Value as Autodesk.Revit.DB.Category;
                            _selectedCategories.Add(category);

                            try
                            {
                                selectedCategories.Add(category.Name, category);
                            }
                            catch (Exception ex)
                            {
                                DebugUtilities.WriteLine(ex);
                            }
                        }
                        catch { }
                    }
                    // Exactly one category uses a per-category settings file made of prefix, name
                    // and ".xml". With prefix "P_" and category "Doors" that gives "P_Doors.xml",
                    // and the grouping file is groupingFilePreffix plus "P_Doors.xml". Zero or
                    // several selected rows fall to the else branch, which uses "_Default.xml" and
                    // marks the view as multi-category.
                    if (_selectedCategories.Count == 1)
                    {
                        _isMultipleCategories = false;
                        string categoryFileName = String.Concat(this.selectedParametersFilePreffix, _selectedCategories[0].Name, ".xml");
                        controler = new ElementInfoControlerModify2(String.Concat(this.groupingFilePreffix, categoryFileName), categoryFileName);
                        this.bidBrowser._controler = controler;

                        this._specifiedParametersFileName = categoryFileName;
                        // The file name and controller are set before RefreshSelectedParameters
                        // and SelectedCategoriesChanged, so both work against the new category's settings.
                        this.RefreshSelectedParameters(categoryFileName);
                        this.SelectedCategoriesChanged(_selectedCategories[0].Name, null);
                    }
                    else
                    {
                        _isMultipleCategories = true;
                        string categoryFileName = String.Concat(this.selectedParametersFilePreffix, "_Default.xml");
                        controler = new ElementInfoControlerModify2(String.Concat(this.groupingFilePreffix, categoryFileName), categoryFileName);
                        this.bidBrowser._controler = controler;

                        this._specifiedParametersFileName = categoryFileName;
                        this.RefreshSelectedParameters(categoryFileName);
                        this.SelectedCategoriesChanged("", null);
                    }
                    // Element loading runs after the controller switch. Each category's elements
                    // are appended to the same elements list, filtered by the browser's currently
                    // selected groups.
                    var groups = this.bidBrowser.GetSelectedGroups();
                    foreach (var cat in this._selectedCategories)
                    {
                        DocumentManager.GetCategoryPartialElementInfoCS(allDocuments, cat, ref elements, groups);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Entry point for the general browser. A non-empty elements list goes straight to building
        /// the table. An empty one first asks for categories and returns false if the user cancels.
        /// Otherwise the result is InitData's.
        /// </summary>
        public virtual bool InitNew(ExternalCommandData commandData, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements)
        {
            this.commandData = commandData;
            this.selectedElements = selectedElements;
            this._allDocuments = allDocuments;
            this._selectedCategories = new List<Autodesk.Revit.DB.Category>();

            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            // As in the other Init methods, commonParameters starts as an empty copy of the fresh
            // allParameters.
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            if (elements.Count == 0)
                if (!InitFromEmptySelection(allDocuments, ref elements))
                    return false;

            this._allElements = elements;
            return InitData();
        }



        #endregion

        /// <summary>
        /// Handler for the category dialog's after-shown event. When categories were chosen before,
        /// it selects the grid rows whose category name equals one of them and deselects all
        /// others. Matching is by name, not object identity. Rows without a Category value are left
        /// as they are, and on the first prompt, with nothing chosen yet, it does nothing.
        /// </summary>
        protected virtual void FormShowData_FormAfterShown(object sender, EventArgs e)
        {
            if (_selectedCategories != null && _selectedCategories.Count > 0)
            {
                FormShowData form = sender as FormShowData;
                if (form != null)
                {
                    foreach (DataGridViewRow row in form.dataGrid.Rows)
                    {
                        Autodesk.Revit.DB.Category category = row.Cells["CategoryElement"].Value as Autodesk.Revit.DB.Category;
                        if (category != null)
                        {
                            bool isContain = false;

                            foreach (var selectedCategory in _selectedCategories)
                            {
                                if (selectedCategory.Name == category.Name)
                                {
                                    isContain = true;
                                    break;
                                }
                            }
                            if (isContain)
                            {
                                row.Selected = true;
                            }
                            else
                            {
                                row.Selected = false;
                            }
                        }
                    }
                    // Width is set to 300 again after the rows are selected, the same value used
                    // before the dialog was shown.
                    form.Width = 300;
                }
            }
        }

        /// <summary>
        /// Runs the blueprint form for the selected elements inside a SubTransaction on the active
        /// document. If Start does not report Started, nothing happens. OK commits, regenerates the
        /// document and refreshes the view; any other result rolls back whatever the form changed.
        /// </summary>
        private void miCreateBluePrint_Click(object sender, EventArgs e)
        {
            SubTransaction subTransaction = new SubTransaction(commandData.Application.ActiveUIDocument.Document);
            UIDocument uidoc = new UIDocument(commandData.Application.ActiveUIDocument.Document);
            if (subTransaction.Start() == TransactionStatus.Started)
            {
                HashSet<ElementInfoCS> ElementInfoCSs = GetSelectedElementInfoCSs();
                CreateBuePrintForm createBluePrintForm = new CreateBuePrintForm(ElementInfoCSs, commandData);
                createBluePrintForm.ShowDialog();
                if (createBluePrintForm.DialogResult == DialogResult.OK)
                {
                    subTransaction.Commit();
                    commandData.Application.ActiveUIDocument.Document.Regenerate();
                    uidoc.RefreshActiveView();
                }
                else
                {
                    subTransaction.RollBack();
                }
            }
        }

        /// <summary>
        /// Paired with bidBrowser_BeforeConfigure, which records the rows shown before
        /// configuration. Afterwards the grid is filtered back to those rows: a row passes when its
        /// element is in the recorded set, otherwise its ZALTEZARowVisible_PARA value is set to
        /// false and it is hidden. The showRow argument is ignored. Exceptions from filtering are
        /// swallowed, and nothing is filtered when no rows were recorded.
        /// </summary>
        protected virtual void bidBrowser_AfterConfigure(object sender, EventArgs e)
        {
            if (selectedElementsFromCurrentGridView != null && selectedElementsFromCurrentGridView.Count > 0)
            {
                try
                {
                    bidBrowser.FilterRows(delegate (System.Data.DataRow dataRow, bool showRow) {
                        if (MatchWithPreviouslySelectededElements(selectedElementsFromCurrentGridView, dataRow))
                        {
                            return true;
                        }
                        else
                        {
                            dataRow["ZALTEZARowVisible_PARA"] = false;
                            return false;
                        }
                    });
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// True when the row's element is one of the elements shown before.
        /// </summary>
        private bool MatchWithPreviouslySelectededElements(HashSet<ElementInfoCS> previouslySelected, System.Data.DataRow dataRow)
        {
            // The cell is read with as, so a value that is not an ElementInfoCS becomes null and
            // matches only if the set holds null.
            return previouslySelected.Contains(dataRow["ZALTEZAElementHid"] as ElementInfoCS);
        }

        private void bidBrowser_BeforeConfigure(object sender, EventArgs e)
        {
            // Must run before configuration so bidBrowser_AfterConfigure can restore the same
            // visible rows.
            selectedElementsFromCurrentGridView = GetCurrentGridViewRows();
        }

        /// <summary>
        /// True when every selected cell lies in one row, and also for an empty collection. The
        /// first cell's row index becomes the reference, and the first differing index returns
        /// false; cells at rows 4, 4, 5 give false at the third cell.
        /// </summary>
        private bool IsSelectedCellsOnSameRow(DataGridViewSelectedCellCollection dataGridViewSelectedCellCollection)
        {
            int lastRow = -1;
            foreach (DataGridViewCell cell in dataGridViewSelectedCellCollection)
            {
                if (lastRow != -1)
                {
                    if (cell.RowIndex != lastRow)
                        return false;
                }
                else
                {
                    lastRow = cell.RowIndex;
                }
            }
            return true;
        }

        /// <summary>
        /// Pastes what miCopy_Click recorded, anchored at the single selected cell; with any other
        /// number of selected cells, or nothing copied, it does nothing. Each copied cell keeps its
        /// offset from the top-left of the copied block. With minRowIndex 3, minColumnIndex 2 and
        /// the anchor at row 10, column 1, a cell copied from row 4, column 5 goes to row 11,
        /// column 4. Targets outside the grid or read-only are skipped.
        /// </summary>
        private void miPaste_Click(object sender, EventArgs e)
        {
            if (this.bidBrowser.DataGridView.SelectedCells.Count == 1 && cells != null)
            {
                var currentCell = this.bidBrowser.DataGridView.SelectedCells[0];
                foreach (var cell in cells)
                {
                    int col = currentCell.ColumnIndex + (cell.ColumnIndex - minColumnIndex);
                    int row = currentCell.RowIndex + (cell.RowIndex - minRowIndex);
                    if (col >= 0 && col < bidBrowser.DataGridView.ColumnCount && row < bidBrowser.DataGridView.RowCount && row >= 0)
                    {
                        var tmpCell = bidBrowser.DataGridView.Rows[row].Cells[col];
                        if (!tmpCell.ReadOnly)
                            tmpCell.Value = cell.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Records the selected cells and the smallest row and column index among them, which
        /// together mark the top-left corner used by miPaste_Click. With no cells selected the list
        /// is empty and both minimums stay at int.MaxValue.
        /// </summary>
        private void miCopy_Click(object sender, EventArgs e)
        {
            cells = new List<DataGridViewCell>();
            minRowIndex = int.MaxValue;
            minColumnIndex = int.MaxValue;
            foreach (DataGridViewCell cell in this.bidBrowser.DataGridView.SelectedCells)
            {
                if (cell.ColumnIndex < minColumnIndex)
                    minColumnIndex = cell.ColumnIndex;
                if (cell.RowIndex < minRowIndex)
                    minRowIndex = cell.RowIndex;
                cells.Add(cell);
            }
        }

        /// <summary>
        /// Lets the user choose categories again, replacing _allElements through the ref argument,
        /// then rebuilds the table and grid. If the multi-configuration controller and its
        /// sort/filter controller exist, its data-refresh view is closed; any exception there is
        /// ignored. Cancelling the category dialog leaves everything unchanged.
        /// </summary>
        public virtual void GenericButton1_Click(object sender, EventArgs e)
        {
            if (InitFromEmptySelection(_allDocuments, ref _allElements))
            {
                this.InitData();
                try
                {
                    if (this.FormMultiConfigurationController != null && this.FormMultiConfigurationController.SortFilterController != null)
                    {
                        FormMultiConfigurationController.CloseDataRefresh();
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Opens the parameter selection dialog and, on OK, saves the choice and rebuilds the grid
        /// with the new columns. Two things are captured before the dialog because they are needed
        /// after the grid is reinitialised: the rows visible beforehand, and whether the browser
        /// had any elements.
        /// </summary>
        public virtual void GenericButton_Click(object sender, EventArgs e)
        {
            _selectedParametersInfoList = null; //reset forzado...
            var selectedElementsFromCurrentGridView = GetCurrentGridViewRows();
            bool hasRows = false;
            if (bidBrowser.ElementsDictionary != null && bidBrowser.ElementsDictionary.Count > 0)
            {
                hasRows = true;
            }
            // The dialog is offered allParameters and commonParameters as filled by the last table
            // build, plus the saved selection.
            SelectElementsForm form = new SelectElementsForm(allParameters, commonParameters, LoadSelectedParameters());
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                this.SaveSelectedParameters(form.SelectedParameters);
                _selectedParametersInfoList = form.SelectedParameters;
                this.selectedParameters = new List<string>(form.SelectedParameters.Select(p => p.Name));
                AddSpecialColumns();

                bool regenerateTree = true;

                // When an AfterSelectParameters handler is attached, it takes over the refresh
                // completely and the grid is not reinitialised here.
                if (this.AfterSelectParameters == null)
                {
                    // With a tree controller and elements present, reinitialising is enough and
                    // the previous-row filter is skipped. Otherwise the grid is reinitialised and
                    // the tree is regenerated if there were rows before. The grid is then filtered
                    // back to the rows captured before the dialog, hiding the rest as
                    // bidBrowser_AfterConfigure does.
                    if (this.bidBrowser.treeViewController != null && this.bidBrowser.ElementsDictionary != null && this.bidBrowser.ElementsDictionary.Count > 0)
                    {
                        bidBrowser.Init(commandData, _dataTable, selectedParameters, controler);

                        regenerateTree = false;
                    }
                    else
                    {
                        bidBrowser.Init(commandData, _dataTable, selectedParameters, controler);

                        if (hasRows)
                            RegenerateTree(hasRows);
                    }
                    if (regenerateTree && selectedElementsFromCurrentGridView != null && selectedElementsFromCurrentGridView.Count > 0)
                    {
                        bidBrowser.FilterRows(delegate (System.Data.DataRow dataRow, bool showRow) {
                            if (MatchWithPreviouslySelectededElements(selectedElementsFromCurrentGridView, dataRow))
                            {
                                return true;
                            }
                            else
                            {
                                dataRow["ZALTEZARowVisible_PARA"] = false;
                                return false;
                            }
                        });
                    }
                }
                else
                {
                    this.AfterSelectParameters(null, null);
                }
            }
        }

        /// <summary>
        /// Runs the same parameter-selection sequence as GenericButton_Click: capture the visible
        /// rows, show the dialog and save the choice on OK. It then reinitialises the grid and
        /// restores the earlier rows, or hands over to AfterSelectParameters when a handler is
        /// attached.
        /// </summary>
        protected virtual void GenericButtonReadElements_Clickxx(object sender, EventArgs e)
        {
            _selectedParametersInfoList = null; //reset forzado...
            var selectedElementsFromCurrentGridView = GetCurrentGridViewRows();
            bool hasRows = false;
            if (bidBrowser.ElementsDictionary != null && bidBrowser.ElementsDictionary.Count > 0)
            {
                hasRows = true;
            }
            SelectElementsForm form = new SelectElementsForm(allParameters, commonParameters, LoadSelectedParameters());
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                this.SaveSelectedParameters(form.SelectedParameters);
                _selectedParametersInfoList = form.SelectedParameters;
                this.selectedParameters = new List<string>(form.SelectedParameters.Select(p => p.Name));
                AddSpecialColumns();

                bool regenerateTree = true;

                if (this.AfterSelectParameters == null)
                {
                    if (this.bidBrowser.treeViewController != null && this.bidBrowser.ElementsDictionary != null && this.bidBrowser.ElementsDictionary.Count > 0)
                    {
                        bidBrowser.Init(commandData, _dataTable, selectedParameters, controler);

                        regenerateTree = false;
                    }
                    else
                    {
                        bidBrowser.Init(commandData, _dataTable, selectedParameters, controler);

                        if (hasRows)
                            RegenerateTree(hasRows);
                    }
                    if (regenerateTree && selectedElementsFromCurrentGridView != null && selectedElementsFromCurrentGridView.Count > 0)
                    {
                        bidBrowser.FilterRows(delegate (System.Data.DataRow dataRow, bool showRow) {
                            if (MatchWithPreviouslySelectededElements(selectedElementsFromCurrentGridView, dataRow))
                            {
                                return true;
                            }
                            else
                            {
                                dataRow["ZALTEZARowVisible_PARA"] = false;
                                return false;
                            }
                        });
                    }
                }
                else
                {
                    this.AfterSelectParameters(null, null);
                }
            }
        }
    }
}
