/*
 * Refreshes the element browser grid from Revit data and moves MEP spaces between zones. The two
 * refresh paths work the same way: they copy the sort, row filters, grid view state and the set of
 * currently shown elements, reload the data, then put those back so the user's view survives.
 * RefreshDataLIGHT refills columns of the existing DataTable, while RefreshDataHEAVY rebuilds
 * everything through RefreshAllData. StoreFormState and RestoreFormState take and apply the same
 * kind of snapshot across two separate calls, so the store must come first. For zones, the menu
 * handler lets the user pick an existing zone or type a new name; both paths end in
 * ChangeSpaceZone(Zone), which moves the selected rows' spaces, deletes zones left empty, and
 * writes the zone name into the grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using Ac.Gui.Forms;
using Ac.Mui;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Serializations;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using PelreLia.Revit.BID.LorroZo.Forms;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{

    public partial class ElementBrowserModify2 : UserControl
    {
        #region Public methods

        /// <summary>
        /// Rebuilds _allElements by category: it gathers every category present in the current
        /// list, then re-queries each document in _allDocuments for all instances of those
        /// categories. Elements from a document whose PathName differs from the active document
        /// come back marked ReadOnly. Any exception at this level is caught and ignored, so a
        /// failure during the re-query leaves _allElements holding only what was added before it.
        /// </summary>
        protected void ExtractNewElementsForUpdate()
        {
            try
            {
                // Entries already in selectedCategories are kept and merged with the categories
                // found below.
                if (selectedCategories == null)
                {
                    selectedCategories = new Dictionary<string, Category>();
                }

                foreach (ElementInfoCS eicCurrentLocalElement in _allElements)
                {
                    try
                    {
                        // Categories are keyed by name, so a second element of the same category
                        // is skipped by ContainsKey. A failure on one element is swallowed so the
                        // loop goes on with the rest.
                        if (eicCurrentLocalElement != null
                            && eicCurrentLocalElement.Element != null
                            && eicCurrentLocalElement.Element.Category != null
                            && eicCurrentLocalElement.Element.Category.Id != null
                            && !(selectedCategories.ContainsKey(eicCurrentLocalElement.Element.Category.Name)))
                        {
                            selectedCategories.Add(eicCurrentLocalElement.Element.Category.Name, eicCurrentLocalElement.Element.Category);
                        }
                    }
                    catch
                    { }
                }

                // Site elementi se gi brisat. Update (insert i delete) im sledat potoa preku novi elementi. 
                if (selectedCategories != null && selectedCategories.Count > 0)
                {
                    // The list is cleared only when at least one category was found, so an empty
                    // list, or one whose elements all lack a category, is left untouched.
                    _allElements.Clear();

                    foreach (KeyValuePair<string, Category> kvpNameCategory in selectedCategories)
                    {
                        if (kvpNameCategory.Value != null && kvpNameCategory.Value.Id != null)
                        {
                            foreach (Document docCurrentDocument in _allDocuments)
                            {
                                FilteredElementCollector fecSameCategoryElements = new FilteredElementCollector(docCurrentDocument);
                                // WhereElementIsNotElementType keeps instances only, so family and
                                // element types never enter the grid.
                                foreach (Element ele in fecSameCategoryElements.OfCategoryId(kvpNameCategory.Value.Id).WhereElementIsNotElementType())
                                {
                                    ElementInfoCS newElement = new ElementInfoCS(ele, true);
                                    // Only elements of the active document stay editable; matches
                                    // from every other document in _allDocuments are locked.
                                    if (commandData.Application.ActiveUIDocument.Document.PathName != docCurrentDocument.PathName)
                                    {
                                        newElement.ReadOnly = true;
                                    }
                                    _allElements.Add(newElement);
                                }
                            }
                        }

                    }
                    // Cleared so the next call derives its categories afresh from the rebuilt
                    // element list.
                    selectedCategories.Clear();
                }
            }
            catch
            { }


        }

        /// <summary>
        /// Moves the Space of each selected row into the given zone and returns false only when
        /// AddSpaces throws Revit's InvalidOperationException. By then the spaces have already been
        /// removed from their old zones. For example, two rows with three selected cells each give
        /// six cells, which Distinct reduces to two rows. AddSpaces, RemoveSpaces and Delete change
        /// the model, and Revit requires an open transaction for them; none is started here, so the
        /// caller must supply one.
        /// </summary>
        private bool ChangeSpaceZone(Zone zone)
        { 
            // Rows come from selected cells and are made distinct, so a row with several selected
            // cells is handled once. Rows without a Space in ZALTEZAElementHid are skipped.
            IEnumerable<DataGridViewCell> cells = bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>();
            var rows = cells.Select(cell => cell.OwningRow).Distinct().ToList();
            
            // Each old zone is listed once, compared through ElementComparer, so it is checked
            // only once for emptiness after the move.
            List<Zone> zonesOfRemovedSpaces = new List<Zone>();

            SpaceSet zoneSpaces = new SpaceSet();

            foreach (DataGridViewRow row in rows)
            {
                Autodesk.Revit.DB.Mechanical.Space spaceOfRow = null;
                ElementId spaceID = null;

                // The ZALTEZAElementHid column carries the row's ElementInfoCS; a DBNull cell
                // means the row has no element and is skipped.
                if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") && !(row.Cells["ZALTEZAElementHid"].Value is System.DBNull))
                {
                    ElementInfoCS eic = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
                    if (eic.Element != null)
                    {
                        // The 'as' cast yields null for elements that are not spaces, so rows of
                        // other categories are ignored below.
                        spaceOfRow = eic.Element as Autodesk.Revit.DB.Mechanical.Space;
                        spaceID = eic.Element.Id;
                    }
                }

                if (spaceOfRow != null)
                {
                    zoneSpaces.Insert(spaceOfRow);
                    // A one-space set is used so that each space is removed only from its own
                    // current zone.
                    SpaceSet spaceSetForRemove = new SpaceSet();
                    spaceSetForRemove.Insert(spaceOfRow);

                    try
                    {
                        // The old zone is recorded before the removal so it can be tested for
                        // emptiness afterwards.
                        if (!(zonesOfRemovedSpaces.Contains(spaceOfRow.Zone, ElementComparer<Autodesk.Revit.DB.Mechanical.Zone>.Instance)))
                        {
                            zonesOfRemovedSpaces.Add(spaceOfRow.Zone);
                        }

                        // A null Zone or a refused removal is caught here; the space stays in
                        // zoneSpaces and is still offered to the target zone.
                        spaceOfRow.Zone.RemoveSpaces(spaceSetForRemove);
                    }
                    catch
                    {}

                }
            }

            try
            {
                // All collected spaces are added in one call. If it throws, the method returns
                // before old zones are cleaned up or the grid is updated.
                zone.AddSpaces(zoneSpaces);
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException ex)
            {
                DebugUtilities.WriteLine(ex);
                return false;
            }
            // A previous zone that now has zero spaces is removed from the cached Zones list and
            // deleted from the active document. Default zones are kept even when empty.
            foreach (Autodesk.Revit.DB.Mechanical.Zone currentZone in zonesOfRemovedSpaces.Select(Z => Z))
            {
                if (currentZone != null
                    && currentZone.Spaces.Size == 0
                    && (currentZone.IsDefaultZone == false))
                {
                    //*** REMOVE OLD ZONE W/O SPACES ***
                    Zone zoneOfChosenSpaces = Zones.Where(Z => Z.Id != null && Z.Id == currentZone.Id).Single();
                    // Single expects exactly one cached zone with that Id; zero or several matches
                    // throw out of this method.
                    Zones.Remove(zoneOfChosenSpaces);
                    commandData.Application.ActiveUIDocument.Document.Delete(currentZone);
                }
            }

            //*** CHANGE "ZONE NAME" GRID VIEW AFTER SPACE CHANGE ***
            if (bidBrowser.dataGridView.DataSource is DataTable)
            {
                // Grid edits go straight into the bound DataTable, so the zone column is updated
                // only when the DataSource is a DataTable.
                DataTable localdt = bidBrowser.dataGridView.DataSource as DataTable;

                // The zone name may sit in a column named "Zone Name" or "Zone", or in both.
                if (localdt.Columns.Contains("Zone Name") || localdt.Columns.Contains("Zone"))
                {
                    List<DataRow> selectedRowsInGridView = new List<DataRow>();

                    foreach (DataGridViewRow rowsZone in rows)
                    {
                        DataRow local = null;
                        // The bound item can be a DataRow or a DataRowView depending on how the
                        // grid is bound; both are reduced to the underlying DataRow.
                        if (rowsZone.DataBoundItem is DataRow)
                        {
                            local = (rowsZone.DataBoundItem as DataRow);
                        }
                        else
                        {
                            local = ((DataRowView)rowsZone.DataBoundItem).Row;
                        }

                        selectedRowsInGridView.Add(local);
                    }

                    // These flags record which columns were unlocked here, so only those are
                    // touched again after the edit.
                    bool checkZoneName = false;
                    bool checkZone = false;
                    if (localdt.Columns.Contains("Zone Name"))
                    {
                        // Columns must be writable for SetField; otherwise the write throws.
                        localdt.Columns["Zone Name"].ReadOnly = false;
                        checkZoneName = true;
                    }
                    if (localdt.Columns.Contains("Zone"))
                    {
                        localdt.Columns["Zone"].ReadOnly = false;
                        checkZone = true;
                    }
                    try
                    {
                        foreach (DataRow rZone in selectedRowsInGridView)
                        {
                            if (localdt.Columns.Contains("Zone Name"))
                            {
                                // Every selected row gets the target zone's name, including rows
                                // whose space was skipped above.
                                rZone.SetField<string>("Zone Name", zone.Name);
                            }
                            if (localdt.Columns.Contains("Zone"))
                            {
                                rZone.SetField<string>("Zone", zone.Name);
                            }
                        }
                    }
                    catch
                    { }
                    // "Zone Name" is locked again after the edit.
                    if (localdt.Columns.Contains("Zone Name") && checkZoneName)
                    {
                        localdt.Columns["Zone Name"].ReadOnly = true;
                    }
                    if (localdt.Columns.Contains("Zone") && checkZone)
                    {
                        localdt.Columns["Zone"].ReadOnly = false;
                    }
                }
            }

            // AcceptChanges commits the new zone names so the rows are not left in a modified
            // state. Reassigning DataSource rebinds the grid to the table.
            DataTable dt;
            dt = bidBrowser.dataGridView.DataSource as DataTable;
            dt.AcceptChanges();
            bidBrowser.dataGridView.DataSource = dt;

            return true;
        }

        /// <summary>
        /// Creates a new zone named newZoneName and moves the selected spaces into it. The level
        /// and phase of the new zone come only from the first selected row, so if that row holds no
        /// Space nothing happens, even when other rows do. The new zone is kept in the model even
        /// if the move then fails.
        /// </summary>
        void ChangeSpaceZone(string newZoneName)
        {
            List<DataGridViewRow> rows = bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct().ToList();
            if (rows.Count > 0)
            {
                DataGridViewRow row = rows.First();
                ElementId spaceID = null;
                Autodesk.Revit.DB.Mechanical.Space spaceOfRow = null;

                if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") && !(row.Cells["ZALTEZAElementHid"].Value is System.DBNull))
                {
                    ElementInfoCS eic = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
                    if (eic.Element != null)
                    {
                        spaceOfRow = eic.Element as Autodesk.Revit.DB.Mechanical.Space;
                        spaceID = eic.Element.Id;

                    }
                }

                if (spaceOfRow != null)
                {
                    // spaceID is reused here to hold the phase id read from the space's ROOM_PHASE
                    // parameter.
                    spaceID = spaceOfRow.get_Parameter(BuiltInParameter.ROOM_PHASE).AsElementId();
                    Phase spaceBelongsToPhase = commandData.Application.ActiveUIDocument.Document.get_Element(spaceID) as Phase;

                    Autodesk.Revit.DB.Mechanical.Zone newDummyZone = commandData.Application.ActiveUIDocument.Document.Create.NewZone(spaceOfRow.Level, spaceBelongsToPhase);
                    newDummyZone.Name = newZoneName;

                    // The Zones getter may have just loaded from the document and already included
                    // the new zone, so it is added only if its Id is absent.
                    if (!Zones.Any<Autodesk.Revit.DB.Mechanical.Zone>(Z => Z.Id != null && Z.Id == newDummyZone.Id))
                    {
                        Zones.Add(newDummyZone);
                    }
                    // On false the user is only shown a message; no rollback happens here.
                    bool changeSpacesZone = ChangeSpaceZone(newDummyZone);
                    if (!changeSpacesZone)
                    {
                        MessageBox.Show("Unexpected Error Ocuured. Pleas try again.");
                    }
                }
            }
        }

        /// <summary>
        /// Lazily caches the non-default zones of the active document. The cache is rebuilt only
        /// while it is empty, so zones created or deleted elsewhere appear only through the Add and
        /// Remove calls in this class. A document without non-default zones is re-queried on every
        /// access.
        /// </summary>
        public List<Autodesk.Revit.DB.Mechanical.Zone> Zones     // Casesite se edinstveni na nivo na proekt (a ne na nivo na model) bidejki se unikatni za site phases.
        {
            get
            {
                if (_zones.Count == 0)
                {
                    FilteredElementCollector fec = new FilteredElementCollector(commandData.Application.ActiveUIDocument.Document);
                    ElementClassFilter ecf = new ElementClassFilter(typeof(Autodesk.Revit.DB.Mechanical.Zone));

                    _zones.Clear();

                    IList<Element> allZoneElements = fec.WherePasses(ecf).ToElements();
                    foreach (Element ele in allZoneElements)
                    {
                        // The class filter already limits the result to zones; the type check
                        // guards the cast below.
                        if (ele is Autodesk.Revit.DB.Mechanical.Zone)
                        {
                            Autodesk.Revit.DB.Mechanical.Zone item = ele as Autodesk.Revit.DB.Mechanical.Zone;
                            if (!item.IsDefaultZone)
                            {
                                _zones.Add(item);
                            }

                        }
                    }
                }

                return _zones;
            }
        }

        public bool IsAfterSelectParametersDefined()
        {
            if (AfterSelectParameters == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the Revit elements in _allElements whose category's integer id equals catId, in
        /// list order, including read-only elements from other documents.
        /// </summary>
        public List<Element> GetAllElementsAsElementsForCategory(int catId)
        {
            List<Element> result = new List<Element>();
            foreach (ElementInfoCS eic in this._allElements)
            {
                if (   eic != null 
                    && eic.Element != null 
                    && eic.Element.Category != null 
                    && eic.Element.Category.Id.IntegerValue == catId)
                {
                    result.Add(eic.Element);
                }
            }
            return result;
        }

        /// <summary>
        /// Narrows GetSelectedElements to one category by integer id; elements without a category
        /// are dropped.
        /// </summary>
        public List<Element> GetSelectedElementsCategory(int catId)     //edna Kategorija
        {
            List<Element> allSelectedElem = this.GetSelectedElements();
            List<Element> elemDefCategory = new List<Element>();
            foreach (Element single in allSelectedElem)
            {
                if (single.Category != null && single.Category.Id.IntegerValue == catId)
                {
                    elemDefCategory.Add(single);
                }
            }
            return elemDefCategory;
        }

        /// <summary>
        /// Unwraps _allElements into plain Revit elements, skipping null entries and entries
        /// without an element, and keeps the original order.
        /// </summary>
        public List<Element> GetAllElementsAsElements()
        {
            var storeList = new List<Element>();

            foreach (var singleItem in this._allElements)
            {
                if (singleItem != null && singleItem.Element != null)
                {
                    storeList.Add(singleItem.Element);
                }
            }
            return storeList;
        }


        /// <summary>
        /// Registers parameterName in allParameters only when it is missing and elements is not
        /// empty. The ParameterInfo is built from the first element's parameter, so if that element
        /// lacks it nothing is added, even when later elements have it.
        /// </summary>
        public void AddToAllParametersIfNeeded(string parameterName, List<Element> elements)
        {
            // Add Updated parameter in list if need
            if (!allParameters.Any(parameter => parameter.Key == parameterName) 
                && elements.Count != 0)
            {
                Parameter addP = elements[0].get_Parameter(parameterName);

                if (addP != null)
                {
                    var pi = new ParameterInfo(addP, true);
                    allParameters.Add(parameterName, pi);
                }
            }
        }


        /// <summary>
        /// Adds the parameter to selectedParameters only when allParameters knows it.
        /// FirstOrDefault on the dictionary returns a pair with a null Value when the key is
        /// absent, which the next check catches. The name is then appended to the saved list,
        /// persisted, and recorded in _addedSelectedParametersByCommans. If LoadSelectedParameters
        /// returns null, the name stays in selectedParameters but is neither saved nor recorded.
        /// </summary>
        public void AddToSelectedParameters(string parameterName)
        {
            if (selectedParameters != null && !selectedParameters.Any(param => param == parameterName))
            {
                var pInfo = allParameters.FirstOrDefault(parameter => parameter.Key == parameterName);

                if (pInfo.Value != null)
                {
                    selectedParameters.Add(parameterName);
                    var savedParameters = LoadSelectedParameters();
                    
                    if (savedParameters != null)
                    {
                        savedParameters.Add(pInfo.Value);
                        this.SaveSelectedParameters(savedParameters);

                        // Store parameter added comman
                        if (_addedSelectedParametersByCommans == null)
                        {
                            _addedSelectedParametersByCommans = new List<string>();
                        }
                        if (!_addedSelectedParametersByCommans.Any(param => param == parameterName))
                        {
                            _addedSelectedParametersByCommans.Add(parameterName);
                        } 
                    }
                }
            }
        }



        /// <summary>
        /// Refills columns of the existing bidBrowser._dataTable and re-initialises the browser
        /// around it. parameterName is used only when parameterNames is null or empty. In the list
        /// path each column refill is wrapped in its own try, so one bad name does not stop the
        /// others. The single-name path has no such guard. Regeneration runs first so that
        /// parameter values read afterwards reflect recent model changes.
        /// </summary>
        public void RefreshDataLIGHT(string parameterName, List<string> parameterNames = null, bool regenerate = true)
        {
            //1. Reload DataTable
            //2. Distibute data again in grid view

            if (regenerate)
            {
                DocumentManager.RegenerateDocument(commandData.Application.ActiveUIDocument.Document);
            }

            // Store DataGridView State
            DataGridViewState state = new DataGridViewState(bidBrowser.dataGridView);

            DataTable dt = bidBrowser._dataTable;
            
            if (parameterNames == null || (parameterNames != null && parameterNames.Count == 0))
            {
                ElementsToDataTable.RefillColumn(ref dt, parameterName);
            }
            else
            {
                foreach (string param in parameterNames)
                {
                    try
                    {
                        ElementsToDataTable.RefillColumn(ref dt, param);
                    }
                    catch (Exception ex)
                    {
                        DebugUtilities.WriteLine("DataTable refil from list of parameter names", ex);
                    }
                }
            }

            // Sort and filters are copied into new lists, so later changes to the browser's own
            // lists during Init do not alter this snapshot.
            List<KeyValue> rf = new List<KeyValue>();
            if (bidBrowser.RowFilter != null)
            {
                rf.AddRange(bidBrowser.RowFilter);
            }
            List<string> sr = new List<string>();
            if (bidBrowser.Sort != null)
            {
                sr.AddRange(bidBrowser.Sort);
            }
            List<KeyValue> rfg = new List<KeyValue>();
            if (bidBrowser.RowFilterGrid != null)
            {
                rfg.AddRange(bidBrowser.RowFilterGrid);
            }

            // The shown elements are captured before Init so the grid can be narrowed back to the
            // same rows afterwards.
            HashSet<ElementInfoCS> selectedElementsFromCurrentGridView = GetCurrentGridViewRows();

            // Feed dataGrid with data from Revit End processed in function
            bidBrowser.Init(commandData, dt, selectedParameters, (BidBrowserControler)controler, _allElements, _allDocuments); 

            // Subscribe BidBrowser events
            bidBrowser.RowCountChanged -= new EventHandler(SetRowsCountCallBack);
            // Removing each handler before adding it keeps repeated refreshes from stacking
            // duplicate subscriptions.
            bidBrowser.RowCountChanged += new EventHandler(SetRowsCountCallBack);
            bidBrowser.AfterConfigure -= new EventHandler(bidBrowser.FillMoreElementInfoIfNeeded);
            bidBrowser.AfterConfigure += new EventHandler(bidBrowser.FillMoreElementInfoIfNeeded);

            // The element manager is created and wired only on the first refresh; later refreshes
            // reuse it.
            if (this._bem == null)
            {
                this._bem = new BidBrowserElementManagerModify2(bidBrowser, "ZALTEZAElementHid", commandData, pnDynamicSection);
                this._bem.GenerateElementSelectionFunction();
            }

            // An empty snapshot means nothing was narrowed, so all rows stay visible.
            if (selectedElementsFromCurrentGridView != null && selectedElementsFromCurrentGridView.Count > 0)
            {
                bidBrowser.FilterRows(r => selectedElementsFromCurrentGridView.Contains(r.GetCellValue<ElementInfoCS>("ZALTEZAElementHid")));
            }

            // Set current row count
            SetRowsCountCallBack(bidBrowser.dataGridView.Rows.Count, null);
           
            // The saved sort and filters are assigned back before CollectUiData and SetUiData run.
            bidBrowser.Sort = sr;
            bidBrowser.RowFilter = rf;
            bidBrowser.RowFilterGrid = rfg;
            
            bidBrowser.CollectUiData();
            bidBrowser.SetUiData();

            // Restore DataGridView State
            try
            {
                // _deleteCompleted is false only for the duration of RestoreState. If RestoreState
                // throws, the flag stays false and the AfterSelectColumns call is skipped; the
                // exception is ignored.
                this._bem._deleteCompleted = false;
                state.RestoreState(bidBrowser.dataGridView);
                this._bem._deleteCompleted = true;
                this._bem._bidBrowser_AfterSelectColumns(null, null);
            }
            catch
            {
            }

            bidBrowser.dataGridView.Refresh();

        }

        /// <summary>
        /// Rebuilds the whole data set through RefreshAllData and then restores the same snapshot
        /// as RefreshDataHEAVY's lighter counterpart does. A progress window is shown for the
        /// duration. Any exception inside is swallowed, and the window is hidden afterwards in
        /// either case.
        /// </summary>
        public void RefreshDataHEAVY(bool newElementsCreated = false)
        {
            // Take All Elements (instances) from model & generate whole new DataTable.
            //  Distibute data again in grid view.

            Progress.Show(Localization.GetString("globalCaptionProceedingData"), true);

            try
            {
                HashSet<ElementInfoCS> selectedElementsFromCurrentGridView = GetCurrentGridViewRows();           // Evidentira se selektobanto preku izborot na manager

                // Store DataGridView State
                DataGridViewState state = new DataGridViewState(bidBrowser.dataGridView);

                List<KeyValue> rf = new List<KeyValue>();
                if (bidBrowser.RowFilter != null)
                {
                    rf.AddRange(bidBrowser.RowFilter);
                }
                List<string> sr = new List<string>();
                if (bidBrowser.Sort != null)
                {
                    sr.AddRange(bidBrowser.Sort);
                }
                List<KeyValue> rfg = new List<KeyValue>();
                if (bidBrowser.RowFilterGrid != null)
                {
                    rfg.AddRange(bidBrowser.RowFilterGrid);
                }

                RefreshAllData(false);

                // When new elements were created they are not in the snapshot, so narrowing to the
                // snapshot would hide them; the filter is skipped in that case.
                if (!newElementsCreated && selectedElementsFromCurrentGridView != null && selectedElementsFromCurrentGridView.Count > 0) 
                {
                    bidBrowser.FilterRows(r => selectedElementsFromCurrentGridView.Contains(r.GetCellValue<ElementInfoCS>("ZALTEZAElementHid")));
                }

                // Set current row count
                SetRowsCountCallBack(bidBrowser.dataGridView.Rows.Count, null);

                bidBrowser.Sort = sr;
                bidBrowser.RowFilter = rf;
                bidBrowser.RowFilterGrid = rfg;

                bidBrowser.CollectUiData();
                bidBrowser.SetUiData();

                // Restore DataGridView State
                try
                {
                    this._bem._deleteCompleted = false;
                    state.RestoreState(bidBrowser.dataGridView);
                    this._bem._deleteCompleted = true;
                    this._bem._bidBrowser_AfterSelectColumns(null, null);
                }
                catch
                {
                }

                bidBrowser.dataGridView.Refresh();
            }
            catch
            {}

            // Hiding happens outside the try, so the progress window also closes after a swallowed
            // exception.
            if (Progress.IsShown)
            {
                Progress.Hide();
            }
        }

        /// <summary>
        /// Captures the shown elements, grid view state, sort and filters into a new Modify2State,
        /// replacing any earlier snapshot, without changing the grid.
        /// </summary>
        public void StoreFormState()
        {
            _formState = new Modify2State();

            HashSet<ElementInfoCS> selectedElementsFromCurrentGridView = GetCurrentGridViewRows();
            DataGridViewState dgState = new DataGridViewState(bidBrowser.dataGridView);
            List<KeyValue> rf = new List<KeyValue>();
            if (bidBrowser.RowFilter != null)
            {
                rf.AddRange(bidBrowser.RowFilter);
            }
            List<string> sr = new List<string>();
            if (bidBrowser.Sort != null)
            {
                sr.AddRange(bidBrowser.Sort);
            }
            List<KeyValue> rfg = new List<KeyValue>();
            if (bidBrowser.RowFilterGrid != null)
            {
                rfg.AddRange(bidBrowser.RowFilterGrid);
            }
            _formState.dgState = dgState;
            _formState.RowFilter = rf;
            _formState.RowFilterGrid = rfg;
            _formState.selectedElementsFromCurrentGridView = selectedElementsFromCurrentGridView;
            _formState.Sort = sr;
        }

        /// <summary>
        /// Applies the snapshot from StoreFormState in the same order the refresh methods use,
        /// without reloading data, so it relies on StoreFormState having filled _formState. Any
        /// exception, including a missing snapshot, is caught and ignored.
        /// </summary>
        public void RestoreFormState()
        {
            try
            {
                if (_formState.selectedElementsFromCurrentGridView != null && _formState.selectedElementsFromCurrentGridView.Count > 0)
                {
                    bidBrowser.FilterRows(r => _formState.selectedElementsFromCurrentGridView.Contains(r.GetCellValue<ElementInfoCS>("ZALTEZAElementHid")));
                }

                // Set current row count
                SetRowsCountCallBack(bidBrowser.dataGridView.Rows.Count, null);

                // The stored lists are assigned directly rather than copied, so the browser and
                // _formState share them from here on.
                bidBrowser.Sort = _formState.Sort;
                bidBrowser.RowFilter = _formState.RowFilter;
                bidBrowser.RowFilterGrid = _formState.RowFilterGrid;

                bidBrowser.CollectUiData();
                bidBrowser.SetUiData();

                // Restore DataGridView State 
                _formState.dgState.RestoreState(bidBrowser.dataGridView);

                bidBrowser.dataGridView.Refresh();
            }
            catch
            { }

        }


        #endregion

        #region Click/Select on elements

        /// <summary>
        /// Offers every cached zone by name, plus a final entry for a new zone whose value is null.
        /// Picking an existing zone moves the selected spaces into it. Picking the null entry asks
        /// for a name and creates the zone.
        /// </summary>
        public void menuItemSetZone_Click(object sender, EventArgs e)
        {
            IEnumerable<KeyValuePair<string, object>> zones = Zones.Select(Z => new KeyValuePair<string, object>(Z.Name, Z));
            List<KeyValuePair<string, object>> listZones = zones.ToList();
            listZones.Add(new KeyValuePair<string, object>("<" + Localization.GetString("globalCaptionNewZone") + ">", null));

            var packageSelector = new Forms.FormListSelector(listZones);

            if (packageSelector.ShowDialog() == DialogResult.OK)
            {
                bool b = true;
                // A null SelectedId identifies the new-zone entry added above.
                if (packageSelector.SelectedId != null)
                {
                    Autodesk.Revit.DB.Mechanical.Zone zone = packageSelector.SelectedId as Autodesk.Revit.DB.Mechanical.Zone;

                    // A selection that is not a Zone is ignored.
                    if (zone != null)
                    {
                        b = ChangeSpaceZone(zone);

                        if (!b)
                        {
                            MessageBox.Show("Unexpected Error Ocuured. Pleas try again.");
                        }
                    }
                }
                else
                {
                    FormGetValue inputBox = new FormGetValue(Localization.GetString("messageEnterNewZoneName"), typeof(string));

                    if (inputBox.ShowDialog() == DialogResult.OK)
                    {
                        string newZoneName = inputBox.ReturnValue as string;
                        // An empty or cancelled name leaves the model unchanged.
                        if (!String.IsNullOrEmpty(newZoneName))
                        {
                            ChangeSpaceZone(newZoneName);
                        }
                    }
                }
            } // Obvious outcome zatoa ne proveruvam da dali DialogResult.Cancel
        }



        #endregion


    }

}
