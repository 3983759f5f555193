/*
 * Hosts a `bidBrowser` grid of Revit elements in a WinForms control and fills it through several
 * `Init` overloads. Each overload resets the parameter dictionaries and gathers elements from the
 * caller, from a category dialog, or by collecting every non-type element of the chosen categories
 * from each document. It then turns them into a `DataTable` with an `ElementsToDataTable` builder
 * and passes that table, `selectedParameters` and `controler` to `bidBrowser.Init`. `controler` is
 * cast to `BidBrowserControler` at that point, so it must be null or of that type before `Init`
 * runs. The category-driven overload also picks the XML settings files from the chosen category
 * and creates the element manager once per control.
 */
namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Mechanical;
    using Autodesk.Revit.UI;
    using Modify2.Controllers;
    using System;
    using System.Data;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using Autodesk.Revit.Attributes;
    using PelreLia.Revit.BID.LorroZo.Common.Forms;
    using Ac.Gui.Forms;
    using Autodesk.Revit.DB.Structure;
    using PelreLia.Revit.BID.LorroZo.Utilities;
    using Ac.Mui;

    public partial class ElementBrowserModify2 : UserControl
    {
        #region Form state
        /// <summary>
        /// State object for the hosting form; nothing in these `Init` overloads reads or writes it.
        /// </summary>
        public Modify2State _formState;
        #endregion

        #region Fields

        /// <summary>
        /// Distinct category names of the displayed elements, added to by the `Init` overloads and
        /// never cleared here, so repeated calls accumulate names. `CategoryName` becomes " - Name"
        /// when exactly one name is present, and empty when there are several.
        /// </summary>
        private List<ElementInfoCS> allElements;
        public string CategoryName = string.Empty;
        public HashSet<string> CategoryNames = new HashSet<string>();

        public Dictionary<string, Autodesk.Revit.DB.Category> selectedCategories
            = new Dictionary<string, Autodesk.Revit.DB.Category>();

        public HashSet<ElementInfoCS> selectedElements;
        public Dictionary<string, ParameterInfo> allParameters;
        public Dictionary<string, ParameterInfo> groupingParameters;
        public HashSet<string> hiddenColumns;
        public HashSet<string> HiddenParameters;
        public Dictionary<string, ParameterInfo> commonParameters;
        public DataTable _dataTable;
        public List<string> selectedParameters;
        public BidBrowserElementManagerModify2 _bem;
        /// <summary>
        /// Prefix of the per-category selected-parameters file, e.g. "sp_Ducts.xml"; the grouping
        /// file puts `groupingFilePreffix` in front of that, giving "grouping_sp_Ducts.xml".
        /// </summary>
        public string selectedParametersFilePreffix = "sp_";
        public string groupingFilePreffix = "grouping_";
        public List<Category> assCategories;
        public List<string> _addedSelectedParametersByCommans;
        public event EventHandler AfterSelectParameters;
        public event DataGridViewCellFormattingEventHandler CellFormatting;
        /// <summary>
        /// Static, so the dynamic-section checkbox state is shared by every instance in the process
        /// and is restored into each newly created element manager.
        /// </summary>
        public static bool dynamicCheckboxCheckedSessionVar = false;
        #endregion
        public string BidLibraryLocation;
        public bool MultiSelect;
        public MultiConfigurationController2 FormMultiConfigurationController;
        private List<Zone> _zones = new List<Zone>();
        private ToolStripMenuItem menuItemShowGeneralParameterCreationForm;
        public bool _isMultipleCategories = false;
        #region Constructors
        public Autodesk.Revit.UI.ExternalCommandData commandData;

        public ElementInfoControler controler;
        public bool AddBidGoupingParameters = true;
        public event EventHandler SelectedCategoriesChanged;

        /// <summary>
        /// In the designer the constructor stops after `InitializeComponent`, so localization and
        /// the row-count handler are only wired at run time.
        /// </summary>
        public ElementBrowserModify2()
        {
            InitializeComponent();
            if (DesignMode)
            {
                return;
            }
            Localization.SetControlsText(this);
            bidBrowser.RowCountChanged += SetRowsCountCallBack;
        }
        /// <summary>
        /// Runs the parameterless constructor first, then initializes from the given parameters
        /// file outside the designer.
        /// </summary>
        public ElementBrowserModify2(string specifiedParametersFileName)
            : this()
        {
            if (DesignMode)
                return;
            Init(specifiedParametersFileName);
        }
        #endregion

        #region Properties

        public List<Document> _allDocuments;
        public List<ElementInfoCS> _allElements;
        protected List<Category> _selectedCategories;
        protected List<ParameterInfo> _selectedParametersInfoList;
        public List<ParameterInfo> SelectedParametersInfoList
        {
            get { return _selectedParametersInfoList; }
            set { _selectedParametersInfoList = value; }
        }
        public string _specifiedParametersFileName;
        protected bool ConfigureGroupingOK = false;
        private ToolStripMenuItem miCreateBluePrint;
        private int minRowIndex, minColumnIndex;
        private List<DataGridViewCell> cells;
        protected HashSet<ElementInfoCS> selectedElementsFromCurrentGridView;

        private HashSet<ElementInfoCS> selectedElementsForDefineConnection
        {
            get;
            set;
        }

        public BidBrowserModify2 BidBrowser
        {
            get { return bidBrowser; }
        }
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components;
        public BidBrowserModify2 bidBrowser;
        public System.Windows.Forms.Panel pnDynamicSection123;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        public System.Windows.Forms.Label labelNumberOfRows;
        public System.Windows.Forms.Label labelNumberOfRowsValue;
        public System.Windows.Forms.TableLayoutPanel tlpTop;
        public System.Windows.Forms.Label labelElementGrouping;
        public System.Windows.Forms.Panel pnDynamicSection;
        protected System.Windows.Forms.ToolStripMenuItem miCopy;
        protected System.Windows.Forms.ToolStripMenuItem miPaste;
        protected System.Windows.Forms.ToolStripMenuItem miDefineConnections;
        public System.Windows.Forms.ToolStripMenuItem miCalculateValue;
        public System.Windows.Forms.ToolStripMenuItem menuItemCopyValue;
        #endregion

        #region Init
        /// <summary>
        /// Passes a null form, so when `elements` is empty the category overload creates its own
        /// `SelectCategoryModify2` dialog.
        /// </summary>
        public virtual bool Init(ExternalCommandData commandData, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements)
        {
            return Init(commandData, allDocuments, elements, selectedElements, (SelectCategoryModify2)null);
        }

        /// <summary>
        /// Builds the table with `ElementsToDataTableSpecific` from the elements exactly as given,
        /// with no category dialog and no change to `CategoryNames`. It returns false when the
        /// builder yields no table.
        /// </summary>
        public bool Init(ExternalCommandData commandData, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, DataTable dataTable, HashSet<string> notReadOnlySpecificParameters)
        {
            this.commandData = commandData;
            this.selectedElements = selectedElements;
            this.allParameters = new Dictionary<string, ParameterInfo>();
            this.hiddenColumns = new HashSet<string>();
            // `allParameters` was just created, so `commonParameters` starts as a separate, empty
            // dictionary; the builder then fills both.
            this.commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            var btc = new ElementsToDataTableSpecific(false);
            _dataTable = btc.BuildTable(elements, hiddenColumns, allParameters, commonParameters, allDocuments, dataTable, notReadOnlySpecificParameters);
            if (_dataTable == null)
                return false;            
            
            // The explicit cast throws if `controler` is set to something other than a
            // `BidBrowserControler`; a null `controler` passes through.
            bidBrowser.Init(commandData, _dataTable, selectedParameters, (BidBrowserControler)controler);

            return true;
        }        
        /// <summary>
        /// Same as the previous overload, but it can also seed `selectedParameters` with
        /// `defaultParameters` through the saved parameters file.
        /// </summary>
        public bool Init(ExternalCommandData commandData, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, DataTable dataTable, HashSet<string> notReadOnlySpecificParameters, List<ParameterInfo> defaultParameters)
        {
            this.commandData = commandData;
            this.selectedElements = selectedElements;
            this.allParameters = new Dictionary<string, ParameterInfo>();
            this.hiddenColumns = new HashSet<string>();
            this.commonParameters = new Dictionary<string, ParameterInfo>(allParameters);            
            var btc = new ElementsToDataTableSpecific(false);            
            _dataTable = btc.BuildTable(elements, hiddenColumns, allParameters, commonParameters, allDocuments, dataTable, notReadOnlySpecificParameters);            

            if (_dataTable == null)
                return false;
            // Only when `selectedParameters` already holds exactly two names are the defaults
            // saved, read back and appended. With null or any other count the list is passed on
            // unchanged.
            if ((selectedParameters != null) && selectedParameters.Count == 2)
            {
                SaveSelectedParameters(defaultParameters);
                // Reading back what was just saved returns the names as the store keeps them; a
                // null result appends nothing.
                List<ParameterInfo> parameterInfos = LoadSelectedParameters();

                List<string> paramaterInfosName = new List<string>();
                if (parameterInfos!= null)
                    paramaterInfosName = new List<string>(parameterInfos.Select((p) => p.Name));
                selectedParameters.AddRange(paramaterInfosName);

            }
            bidBrowser.Init(commandData, _dataTable, selectedParameters, (BidBrowserControler)controler);
            return true;
        }
        
        /// <summary>
        /// With no elements it shows a category dialog and uses the elements it returns, adding
        /// them all to `selectedElements`. A cancelled dialog makes the method return false before
        /// any table is built.
        /// </summary>
        public virtual bool Init(ExternalCommandData commandData, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, SelectCategoryModify2 form)
        {

            this.commandData = commandData;
            this.selectedElements = selectedElements;

            this.allParameters = new Dictionary<string, ParameterInfo>();
            this.hiddenColumns = new HashSet<string>();
            this.commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            ElementsToDataTable btc = new ElementsToDataTable(false);

            if (elements.Count == 0)
            {
                if (form == null)
                    form = new SelectCategoryModify2(commandData);
                form.ShowDialog();

                if (form.DialogResult == DialogResult.OK)
                {
                    elements = form.CategoryElements;

                    foreach (var element in elements)
                        selectedElements.Add(element);
                }
                else
                {
                    return false;
                }
            }
            // E.g. two elements both in "Ducts" give one name and `CategoryName` " - Ducts".
            // "Ducts" plus "Pipes" give an empty name and `_isMultipleCategories` true. With no
            // elements neither field changes.
            for (int i = 0; i < elements.Count; i++)
            {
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

            // The dictionaries go by `ref`, so the builder may replace them and the fields then
            // point to its instances.
            _dataTable = btc.BuildTable(elements, hiddenColumns,ref allParameters, ref commonParameters, allDocuments, AddBidGoupingParameters);
            if (_dataTable == null)
                return false;

            bidBrowser.Init(commandData, _dataTable, selectedParameters, (BidBrowserControler)controler);


            return true;
        }

        /// <summary>
        /// Main entry for category-driven browsing. `selectedCategory` returns the single chosen
        /// category's name, or empty when several are chosen. An empty `elements` list is filled in
        /// place, and because `_allElements` refers to the same list it sees the added elements
        /// too.
        /// </summary>
        public virtual bool Init(ExternalCommandData commandData, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, HashSet<int> categoryIds, bool temp, ref string selectedCategory, bool useModlessBem = false)
        {
            _selectedCategories = new List<Category>();
            _allElements = elements;
            _allDocuments = allDocuments;
            this.commandData = commandData;
            this.selectedElements = selectedElements;

            this.allParameters = new Dictionary<string, ParameterInfo>();
            this.hiddenColumns = new HashSet<string>();
            this.commonParameters = new Dictionary<string, ParameterInfo>(allParameters);
            this.groupingParameters = new Dictionary<string, ParameterInfo>();
            ElementsToDataTable btc = new ElementsToDataTable(false);
            if (elements.Count == 0)
            {
                // The controller is handed to the grid before the category prompt, which may use
                // the grid's settings.
                bidBrowser._controler = controler;
                // The progress window is hidden so the modal category dialog is not covered; it is
                // shown again after the branch succeeds.
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }

                List<Category> selectedCategories = null;
                bool selectedCategoryOK = false;
                // A single known category id skips the prompt. The id is cast to `BuiltInCategory`
                // and looked up in the active document's categories.
                if (categoryIds != null && categoryIds.Count == 1)
                {
                    var categoryId = categoryIds.FirstOrDefault();
                    List<Category> selectedCaegorysList = new List<Category>();
                    selectedCaegorysList.Add(commandData.Application.ActiveUIDocument.Document.Settings.Categories.get_Item((BuiltInCategory)(categoryIds.FirstOrDefault())));
                    selectedCategories = selectedCaegorysList;
                    selectedCategoryOK = true;

                }
                else
                {
                    selectedCategoryOK = PromptSelectCategory(out selectedCategories, MultiSelect, categoryIds);
                }
                if (selectedCategoryOK)
                {

                    // With one category the settings files are named after it. With several, or
                    // none, `selectedCategory` is empty, so the files become "grouping_sp_.xml"
                    // and "sp_.xml".
                    if(selectedCategories.Count==1)
                    {
                        var selectedIofo = selectedCategories.First();
                        selectedCategory=selectedIofo.Name;
                        this._selectedCategories.Add(selectedIofo);
                    }
                    else
                    {
                        _selectedCategories = selectedCategories;
                        selectedCategory = "";
                    }

                    if (selectedCategories.Count > 0)
                    {

                        // An existing `ElementInfoControlerModify2` is re-pointed at the new
                        // files; any other controller, or null, is replaced with a new one.
                        var control = controler as ElementInfoControlerModify2;
                        if (control == null)
                        {
                            controler = new ElementInfoControlerModify2(groupingFilePreffix + selectedParametersFilePreffix + selectedCategory + ".xml", selectedParametersFilePreffix + selectedCategory + ".xml");
                        }
                        else
                        {
                            control.Init(groupingFilePreffix + selectedParametersFilePreffix + selectedCategory + ".xml", selectedParametersFilePreffix + selectedCategory + ".xml");
                        }

                        bidBrowser._controler = controler;
                        // Groups are read once, before collection, so every `ElementInfoCS` is
                        // initialized with the same group set.
                        var gs = bidBrowser.GetSelectedGroups();
                        foreach (var selectedCategory1 in selectedCategories)
                        {
                            
                            foreach (Document document in allDocuments)
                            {
                                FilteredElementCollector elementCollector = new FilteredElementCollector(document);

                                // Only instances are collected (`WhereElementIsNotElementType`)
                                // from every document for each chosen category.
                                foreach (Element element in elementCollector.OfCategoryId(selectedCategory1.Id).WhereElementIsNotElementType())
                                {
                                    ElementInfoCS info = new ElementInfoCS(element, false);
                                    info.InitalizeFieldsByGroups(element, allDocuments, false, gs);
                                    // Elements from a document whose `PathName` differs from the
                                    // active document's, such as a linked file, are marked
                                    // read-only.
                                    if (commandData.Application.ActiveUIDocument.Document.PathName != document.PathName)
                                    {
                                        info.ReadOnly = true;
                                    }
                                    elements.Add(info);
                                }
                            }

                        }
                        // Reloads the column choice from the category's parameters file before the
                        // elements are added to the selection.
                        RefreshSelectedParameters(selectedParametersFilePreffix + selectedCategory + ".xml");

                        

                        foreach (var element in elements)
                            selectedElements.Add(element);
                    }
                }
                else
                {
                    if (Progress.IsShown)
                    {
                        Progress.Hide();
                    }
                    return false;
                }
                // Reached only after a successful selection; the failure path returns false
                // earlier with the progress window hidden.
                Progress.Show();
            }

            // A stored column set is used as is. Without one, default columns are created, saved
            // so the next call finds them, and their names become `selectedParameters`.
            this._selectedParametersInfoList = LoadSelectedParameters();
            if (this._selectedParametersInfoList != null)
            {
                this.selectedParameters = new List<string>(this._selectedParametersInfoList.Select((p) => p.Name));
            }
            else
            {
                this._selectedParametersInfoList = DefaultColumnsInitialization(this._selectedParametersInfoList);
                SaveSelectedParameters(this._selectedParametersInfoList);
                this.selectedParameters = new List<string>(this._selectedParametersInfoList.Select((p) => p.Name));
            }
            // Runs after `selectedParameters` is settled and before the table is built.
            AddSpecialColumns();

            for (int i = 0; i < elements.Count; i++)
            {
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

            // This overload also fills `groupingParameters` through `ref`; a null table aborts the
            // call with false.
            _dataTable = btc.BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments, false, true, ref groupingParameters);

            if (_dataTable == null)
                return false;

            // Unlike the other overloads, the grid also receives the element list and the
            // documents.
            bidBrowser.Init(commandData, _dataTable, selectedParameters, (BidBrowserControler)controler, elements, allDocuments);

            // Lets the grid load extra element information after it raises `AfterConfigure`.
            bidBrowser.AfterConfigure += bidBrowser.FillMoreElementInfoIfNeeded;
            // The element manager is created only on the first successful call; later calls keep
            // the existing one along with its panel.
            if (_bem == null)
            {
                // `useModlessBem` selects the `InterFerenceCheck_BidBrowserElementManager` variant
                // instead of the standard manager, built with the same grid, key, command data and
                // panel.
                if (!useModlessBem)
                {
                    _bem = new BidBrowserElementManagerModify2(bidBrowser, "ZALTEZAElementHid", commandData, this.pnDynamicSection);
                }
                else
                {
                    _bem = new PelreLia.Revit.BID.LorroZo.Utilities.InterFerenceCheck_BidBrowserElementManager(bidBrowser, "ZALTEZAElementHid", commandData, this.pnDynamicSection);
                }
                _bem.GenerateElementSelectionFunction();
                // Restoring the checkbox state is best effort: any exception is swallowed so
                // `Init` still returns true.
                try
                {
                    _bem.CheckBoxDynamicSectionBox.Checked = ElementBrowserModify2.dynamicCheckboxCheckedSessionVar;
                }
                catch
                { }
            }
            return true;
        }
        #endregion
    }
}
