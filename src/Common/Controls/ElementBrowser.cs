/*
 * Shows Revit elements as rows of a DataTable in a hosted BidBrowser grid and writes the user's
 * cell edits back to the elements' parameters. The constructor that takes a file name calls
 * Init(string), which wires buttons, grid events and context menu items and loads the column
 * choice into selectedParameters from an XML file through ApplicationData. The data-loading Init
 * overloads then build the table with ElementsToDataTable or ElementsToDataTableSpecific, bind it
 * with bidBrowser.Init and create a single BidBrowserElementManager. Every row holds its
 * ElementInfoCS in ZALTEZAElementHid and its parameter names in ZALTEZAElementHIDParameters.
 * Editing, formatting, copy, paste, copy-value and calculate-value all read these two columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;

using Ac.Mui;

using PelreLia.Revit.BID.LorroZo.Common.Forms;
using PelreLia.Revit.BID.LorroZo.CalculateValue;
using PelreLia.Revit.BID.LorroZo.Common.Interfaces;
using PelreLia.Revit.BID.LorroZo.Forms;
using PelreLia.Revit.BID.LorroZo.Utilities;

using Application = Autodesk.Revit.ApplicationServices.Application;
using DataGridView = System.Windows.Forms.DataGridView;
using IWin32Window = System.Windows.Forms.IWin32Window;
using UIDocument = Autodesk.Revit.UI.UIDocument;
using System.Xml.Serialization;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls {
    /// <summary>
    /// Class <c>ElementBrowser</c> extends the User Control by
    /// allowing presentation and edition of Element Attributes.
    /// </summary>  
    public class ElementBrowser : System.Windows.Forms.UserControl {
        /// <summary>
        /// Rows that bidBrowser_TreeAfterSelect filters the grid down to. Each Init overload stores
        /// the caller's set by reference. When a category dialog supplies the elements, they are
        /// added to it. The tree handler clears it after its single use, and SetSelectedElements
        /// replaces it with a new set.
        /// </summary>
        public HashSet<ElementInfoCS> selectedElements;
        /// <summary>
        /// Each Init overload replaces this with a new dictionary before building the table. The
        /// ElementsToDataTable overloads pass it by ref, so BuildTable may swap in another
        /// instance. It is later offered to SelectElementsForm as the full list of choosable
        /// columns.
        /// </summary>
        public Dictionary<String, ParameterInfo> allParameters;

        /// <summary>
        /// List of columns that are hidden from User.
        /// For example, column (parameter) which contain references to Reavit Element.
        /// </summary>        
        public HashSet<string> hiddenColumns;

        /// <summary>
        /// List of parameters that should not be hidden from the user.
        /// </summary>
        public HashSet<string> HiddenParameters;

        /// <summary>
        /// List Of parameters that exist in all disciplines that are in the list of BID Elements.
        /// </summary>
        public Dictionary<String, ParameterInfo> commonParameters;

        /// <summary>
        /// Table that contains all data that will xplorer will show to the user.
        /// </summary>
        public DataTable _dataTable;

        /// <summary>
        /// List of parameters that are selected in xplorer to be shown.
        /// </summary>
        public List<string> selectedParameters;

        /// <summary>
        /// Created on the first successful table build and reused by every later Init. It is keyed
        /// on the ZALTEZAElementHid column and places its controls in pnDynamicSection. The delete
        /// handlers set its _deleteCompleted flag, so they need a data Init to have run first.
        /// </summary>
        public BidBrowserElementManager _bem = null;

        /// <summary>
        /// Stored by each Init. InitFromEmptySelection and miCreateBluePrint_Click read the active
        /// document from it, so it must be set before either runs.
        /// </summary>
        public ExternalCommandData commandData = null;

        /// <summary>
        /// Init(string) creates this when null. The Init overload that takes newControler can
        /// replace it. Each bidBrowser.Init receives the current value, and Init(Form, ...) also
        /// calls PrepareBidBrowserData on it when it implements IBidBrowserDataProceeder.
        /// </summary>
        public ElementInfoControler controler;

        /// <summary>
        /// This list of all documents in Revit project.
        /// </summary>
        protected List<Document> _allDocuments;

        /// <summary>
        /// This list of all elements from all document if InitFromEmptySelection is called.
        /// </summary>
        protected List<ElementInfoCS> _allElements;

        /// <summary>
        /// This is list of selected categories if InitFromEmptySelection is called.
        /// </summary>
        protected List<Category> _selectedCategories;

        /// <summary>
        /// This is list of selected parameters.
        /// </summary>
        protected List<ParameterInfo> _selectedParametersInfoList;

        /// <summary>
        /// This is file name that contains list of selected parameters that will be shown in control DataGridView.
        /// </summary>
        private string _specifiedParametersFileName;

        protected bool ConfigureGroupingOK;
        protected ToolStripMenuItem miCalculateValue;
        protected ToolStripMenuItem miCopy;
        /// <summary>
        /// Checked for null before every use in this class. When set, GridContextMenu_Opening
        /// passes the selection through ManageDefineConnectionActivation, which may hide it.
        /// </summary>
        protected ToolStripMenuItem miDefineConnections;
        protected ToolStripMenuItem miPaste;
        protected ToolStripMenuItem menuItemCopyValue;
        private ToolStripMenuItem miCreateBluePrint;
        /// <summary>
        /// Together with minColumnIndex, this is the top-left corner of the last copied block.
        /// miPaste_Click uses it to turn each copied cell into an offset from the paste anchor.
        /// </summary>
        private int minRowIndex;
        private int minColumnIndex;
        /// <summary>
        /// Copy buffer filled by miCopy_Click. It holds the grid cells themselves, not their
        /// values, so a paste reads each source cell's value as it is at paste time. It is null
        /// when there is nothing to paste, and DataGridView_DataSourceChanged resets it to null
        /// because the old cells no longer belong to the rebound grid.
        /// </summary>
        private List<DataGridViewCell> cells;
        /// <summary>
        /// The rows that were visible before bidBrowser reconfigures. bidBrowser_BeforeConfigure
        /// takes this snapshot and bidBrowser_AfterConfigure reapplies it as a row filter.
        /// </summary>
        private HashSet<ElementInfoCS> selectedElementsFromCurrentGridView;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// GridContextMenu_Opening sets this only when every selected element passes
        /// ManageDefineConnectionActivation. Otherwise it keeps the value from an earlier opening.
        /// </summary>
        private HashSet<ElementInfoCS> selectedElementsForDefineConnection { get; set; }

        /// <summary>
        /// Category names gathered by the Init overloads that can open the category dialog. Being a
        /// set, it holds each category once.
        /// </summary>
        public HashSet<string> CategoryNames = new HashSet<string>();
        /// <summary>
        /// Becomes " - " plus the name when CategoryNames holds exactly one category, and empty
        /// when it holds more. With no elements it keeps its previous value.
        /// </summary>
        public string CategoryName = string.Empty;

        /// <summary>
        /// Read-only access to the hosted grid control. The field bidBrowser is also public and
        /// refers to the same instance.
        /// </summary>
        public BidBrowser BidBrowser {
            get {
                return bidBrowser;
            }
        }
        /// <summary>
        /// Passed through to every ElementsToDataTable.BuildTable call. ElementsToDataTableSpecific
        /// does not receive it.
        /// </summary>
        public bool AddBidGoupingParameters = true;


        /// <summary>
        /// InitializeComponent builds the layout and creates bidBrowser. Localization is skipped in
        /// the designer, where the resource lookup should not run.
        /// </summary>
        public ElementBrowser() {
            InitializeComponent();
            if (!DesignMode) {
                Localization.SetControlsText(this);
            }
        }

        /// <summary>
        /// Construct a user control from ElementBrowser class.
        /// </summary>
        /// <param name="specifiedParametersFileName">Specified parameter file name from wich the selected parameters will be read.</param>
        public ElementBrowser(string specifiedParametersFileName)
            : this() {
            // Loads the column choice and hooks up every grid event. It is skipped in the
            // designer, where no settings file or Revit session is involved.
            if (!DesignMode)
                this.Init(specifiedParametersFileName);
        }

        /// <summary>
        /// A null fifth argument selects the overload that takes a SelectCategoryModify2. With an
        /// empty element list, that overload creates and shows a new category dialog.
        /// </summary>
        public virtual bool Init(ExternalCommandData commandData, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements) {
            return Init(commandData, allDocuments, elements, selectedElements, null);
        }
        /// <summary>
        /// Init - initialize Data Grid for Control ElementBrowser(Xplorer)
        /// </summary>
        /// <param name="commandData">To se past to BidBrowser, to show guide box</param>
        /// <param name="elements">Elements to be inspected (Columns)</param>
        /// <param name="selectedElements">Rows to bee checked in Data Grid(pre-checked before - when computing)</param>
        /// <returns>Success(true) or failure(false)</returns>
        public bool Init(ExternalCommandData commandData, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, System.Data.DataTable dataTable, HashSet<string> notReadOnlySpecificParameters) {

            // Unlike the category-dialog overloads, this one never prompts: an empty element list
            // goes straight to BuildTable. commonParameters starts as a copy of the dictionary
            // created just before it, so it starts empty.
            this.commandData = commandData;

            this.selectedElements = selectedElements;
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);
          
            

            // BuildTable receives the fresh column and parameter collections together with the
            // caller's DataTable and the names in notReadOnlySpecificParameters. A null result
            // ends Init with false, leaving bidBrowser and _bem untouched.
            if ((_dataTable = new ElementsToDataTableSpecific(false).BuildTable(elements, hiddenColumns, allParameters, commonParameters, allDocuments, dataTable, notReadOnlySpecificParameters)) == null) {
                return false;
            }


            // Binds the table with the current selectedParameters. If Init(string) has not run,
            // that list is still null at this point.
            bidBrowser.Init(commandData, _dataTable, selectedParameters, controler);

            // The element manager is built only once per control. Later Init calls rebind the grid
            // but keep the first manager and its selection function.
            if (_bem == null) {
                _bem = new BidBrowserElementManager(bidBrowser, "ZALTEZAElementHid", commandData, pnDynamicSection);
                _bem.GenerateElementSelectionFunction();
            }

            return true;
        }

        /// <summary>
        /// Same as the previous overload, plus a set of default columns used when no saved column
        /// choice holds real parameters.
        /// </summary>
        public bool Init(ExternalCommandData commandData, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, System.Data.DataTable dataTable, HashSet<string> notReadOnlySpecificParameters, List<ParameterInfo> defaultParameters) {

            this.commandData = commandData;

            this.selectedElements = selectedElements;
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);



            if ((_dataTable = new ElementsToDataTableSpecific(false).BuildTable(elements, hiddenColumns, allParameters, commonParameters, allDocuments, dataTable, notReadOnlySpecificParameters)) == null) {
                return false;
            }


            // A count of two means the list holds only the ZALTEZAElementHid and
            // ZALTEZAElementHIDParameters columns that AddSpecialColumns adds. The defaults are then
            // written to the column-choice file, read back, and their names appended.
            if (selectedParameters != null && selectedParameters.Count == 2) {
                // Save and load both use _specifiedParametersFileName, or SelectedParameters.xml
                // when that is empty. The defaults therefore pass through the settings file before
                // they reach the grid.
                this.SaveSelectedParameters(defaultParameters);
                var lst = this.LoadSelectedParameters();
                var selParams = new List<string>();
                if(lst != null)
                {
                    selParams = new List<string>(lst.Select(x => x.Name));
                    // The loaded names are appended after the two special columns. If loading
                    // returns null, the grid shows only those special columns.
                    selectedParameters.AddRange(selParams);
                }
              
                
            }

            // Binds the table with the possibly extended column list.
            bidBrowser.Init(commandData, _dataTable, selectedParameters, controler);

            if (_bem == null) {
                _bem = new BidBrowserElementManager(bidBrowser, "ZALTEZAElementHid", commandData, pnDynamicSection);
                _bem.GenerateElementSelectionFunction();
            }

            return true;
        }

        /// <summary>
        /// The Boolean argument is not read. Apart from the signature, the body matches the
        /// overload that takes only the form.
        /// </summary>
        public virtual bool Init(ExternalCommandData commandData, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements,
            SelectCategoryModify2 form, Boolean temp) {
            this.commandData = commandData;

            this.selectedElements = selectedElements;
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            ElementsToDataTable elementsToDataTable = new ElementsToDataTable(false);

            // An empty element list asks the user for categories. On OK, every element the dialog
            // returns is also added to selectedElements, so the first tree selection filters to
            // them. On cancel, Init returns false before any table is built. The caller's
            // selectedElements must not be null, because it is added to directly.
            if (elements.Count == 0) {
                if(form == null) {
                    form = new SelectCategoryModify2(commandData);
                }

                form.ShowDialog();

                if (form.DialogResult == DialogResult.OK) {
                    elements = form.CategoryElements;

                    foreach (var element in elements) {
                        selectedElements.Add(element);
                    }
                } else
                    return false;
            }

            // Example: elements in Walls and Doors give two names, so CategoryName becomes empty.
            // Only Walls gives " - Walls".
            for (int i = 0; i < elements.Count; i++) {
                CategoryNames.Add(elements[i].Category);
            }

            if (CategoryNames.Count == 1)
                CategoryName = " - " + CategoryNames.ElementAt(0);
            else if (CategoryNames.Count > 1)
                CategoryName = "";


            // allParameters and commonParameters go by ref, so BuildTable may replace both
            // dictionaries. AddBidGoupingParameters controls whether grouping parameters are
            // included.
            if ((_dataTable = elementsToDataTable.BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments, AddBidGoupingParameters)) == null) {
                return false;
            }

            bidBrowser.Init(commandData, _dataTable, selectedParameters, controler);

            if (_bem == null) {
                _bem = new BidBrowserElementManager(bidBrowser, "ZALTEZAElementHid", commandData, pnDynamicSection);
                _bem.GenerateElementSelectionFunction();
            }

            return true;
        }

        /// <summary>
        /// InitBid - initialize Data Grid for Control ElementBrowser(Xplorer)
        /// </summary>
        /// <param name="commandData">To se past to BidBrowser, to show guide box</param>
        /// <param name="elements">Elements to be inspected (Columns)</param>
        /// <param name="selectedElements">Rows to bee checked in Data Grid(pre-checked before - when computing)</param>
        /// <returns>Success(true) or failure(false)</returns>
        public virtual bool Init(ExternalCommandData commandData, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements,
            SelectCategoryModify2 form) {
            // Same flow as the overload with the unused flag: prompt for categories when the list
            // is empty, record category names, build, bind, and create the manager once.
            this.commandData = commandData;

            this.selectedElements = selectedElements;
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            ElementsToDataTable elementsToDataTable = new ElementsToDataTable(false);

            // When no form is supplied, a new SelectCategoryModify2 is created. A caller-supplied
            // form can arrive already prepared, and its DialogResult decides the outcome.
            if (elements.Count == 0) {
                if(form == null) {
                    form = new SelectCategoryModify2(commandData);
                }

                form.ShowDialog();

                if (form.DialogResult == DialogResult.OK) {
                    elements = form.CategoryElements;

                    foreach (var element in elements) {
                        selectedElements.Add(element);
                    }
                } else
                    return false;
            }

            // The category title is worked out the same way as in the other category-dialog
            // overloads.
            for (int i = 0; i < elements.Count; i++) {
                CategoryNames.Add(elements[i].Category);
            }

            if (CategoryNames.Count == 1)
                CategoryName = " - " + CategoryNames.ElementAt(0);
            else if (CategoryNames.Count > 1)
                CategoryName = "";


            // A null table returns false, and the grid keeps whatever it showed before.
            if ((_dataTable = elementsToDataTable.BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments, AddBidGoupingParameters)) == null) {
                return false;
            }

            bidBrowser.Init(commandData, _dataTable, selectedParameters, controler);

            if (_bem == null) {
                _bem = new BidBrowserElementManager(bidBrowser, "ZALTEZAElementHid", commandData, pnDynamicSection);
                _bem.GenerateElementSelectionFunction();
            }

            return true;
        }

        public virtual bool Init(ExternalCommandData commandData, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements,
            SelectCategoryModify2 form, ElementInfoControler newControler) {
                // The new controller is swapped in before bidBrowser.Init, so the grid binds with
                // it. A null argument keeps the current controller.
                if (newControler != null)
                    controler = newControler;
                this.commandData = commandData;

                this.selectedElements = selectedElements;
                allParameters = new Dictionary<string, ParameterInfo>();
                hiddenColumns = new HashSet<string>();
                commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

                ElementsToDataTable elementsToDataTable = new ElementsToDataTable(false);

                // Empty input takes the same category-dialog path as the other overloads, and
                // cancelling returns false.
                if (elements.Count == 0) {
                    if(form == null) {
                        form = new SelectCategoryModify2(commandData);
                    }

                    form.ShowDialog();

                    if (form.DialogResult == DialogResult.OK) {
                        elements = form.CategoryElements;

                        foreach (var element in elements) {
                            selectedElements.Add(element);
                        }
                    } else
                        return false;
                }

                // Names from earlier Init calls stay in CategoryNames, so the one-category check
                // covers every call made on this control.
                for (int i = 0; i < elements.Count; i++) {
                    CategoryNames.Add(elements[i].Category);
                }

                if (CategoryNames.Count == 1)
                    CategoryName = " - " + CategoryNames.ElementAt(0);
                else if (CategoryNames.Count > 1)
                    CategoryName = "";

                // Builds with the same ref dictionaries and grouping flag as the overloads above.
                if ((_dataTable = elementsToDataTable.BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments, AddBidGoupingParameters)) == null) {
                    return false;
                }

            // Binds with the controller chosen above.
            bidBrowser.Init(commandData, _dataTable, selectedParameters, controler);

            if (_bem == null) {
                _bem = new BidBrowserElementManager(bidBrowser, "ZALTEZAElementHid", commandData, pnDynamicSection);
                _bem.GenerateElementSelectionFunction();
            }

            return true;
        }

        /// <summary>
        /// Init - Initialize presentation of columns
        /// </summary>
        /// <param name="specifiedParametersFileName">File from which the parameters(Columns) are loaded</param>
        public virtual void Init(string specifiedParametersFileName) {
            // Later reads and writes of the column choice go to this file. An empty name means the
            // shared SelectedParameters.xml.
            _specifiedParametersFileName = specifiedParametersFileName;
            if (controler == null) {
                controler = new ElementInfoControler();
            }

            // Each call adds another Click subscription, so calling this method twice would run
            // each button handler twice.
            bidBrowser.GenericButton.Visible = true;
            bidBrowser.GenericButton.Text = Localization.GetString("globalCaptionSelectParameters");
            bidBrowser.GenericButton.Click += new EventHandler(GenericButton_Click);
            bidBrowser.GenericButton1.Visible = true;
            bidBrowser.GenericButton1.Text = Localization.GetString("globalCaptionSelectCategories");
            bidBrowser.GenericButton1.Click += new EventHandler(GenericButton1_Click);

            // BeforeConfigure snapshots the visible rows and AfterConfigure restores them, so
            // reconfiguring the grid keeps the user's row subset.
            bidBrowser.BeforeConfigure += new EventHandler(bidBrowser_BeforeConfigure);
            bidBrowser.AfterConfigure += new EventHandler(bidBrowser_AfterConfigure);

            // Read before the grid is bound. A null result is treated below as having no saved
            // choice.
            _selectedParametersInfoList = LoadSelectedParameters();

            if (_selectedParametersInfoList != null && !string.IsNullOrEmpty(specifiedParametersFileName)) {
                    

                // For the two materials files, the saved header of the U-value column shows which
                // language the file was written in. Example: the language is "de" and the saved
                // Name is "U-Value", so the file is reset to defaults and saved again. If no entry
                // has mlCode globalCaptionUValue, First throws and the catch keeps the loaded list
                // as it is. Languages other than de and en never trigger a reset.
                if (specifiedParametersFileName.Equals("MaterialsExportSelectedParameters.xml") ||
                    specifiedParametersFileName.Equals("MaterialsSelectedParameters.xml")) {
                    try {
                        var pInfo = _selectedParametersInfoList.Where(p => p.mlCode.Equals("globalCaptionUValue")).First();
                        bool wrongLanguage = false;
                        
                        if(Localization.Language.ToLower().Equals("de") && !pInfo.Name.Equals("U-Wert"))
                        {
                            wrongLanguage = true;
                        }
                        else if(Localization.Language.ToLower().Equals("en") && !pInfo.Name.Equals("U-Value"))
                        {
                            wrongLanguage = true;
                        }
                        

                        if (wrongLanguage) {
                            //Wrong Language!
                            _selectedParametersInfoList = DefaultColumnsInitialization(_selectedParametersInfoList);
                            this.SaveSelectedParameters(_selectedParametersInfoList);
                            this.selectedParameters = new List<string>(_selectedParametersInfoList.Select(x => x.Name));

                        }

                    } catch (Exception ex) {
                    }
                }
            }

            // Builds selectedParameters again from the list, which may have been reset above.
            // Without a saved list, the defaults are created, written to the file at once, and
            // used.
            if (_selectedParametersInfoList != null) {
                this.selectedParameters = new List<string>(_selectedParametersInfoList.Select(x => x.Name));
            } else {
                _selectedParametersInfoList = DefaultColumnsInitialization(_selectedParametersInfoList);
                this.SaveSelectedParameters(_selectedParametersInfoList);
                this.selectedParameters = new List<string>(_selectedParametersInfoList.Select(x => x.Name));
            }

            // The existing change-value item now opens the parameter selection, and row deletion
            // is hidden in this browser.
            bidBrowser.GridContextMenu.Items["menuItemChangeValue"].Text = Localization.GetString("menuItemChangeSelectedParameters");
            bidBrowser.GridContextMenu.Items["menuItemDeleteRows"].Visible = false;

            // These handlers set _bem._deleteCompleted, so a delete before any data Init would
            // find _bem null.
            this.bidBrowser.BeforeDelete += new EventHandler(bidBrowser_BeforeDelete);
            this.bidBrowser.AfterDelete += new EventHandler(bidBrowser_AfterDelete);
            // Must come after selectedParameters is assigned, because it adds to that list. The
            // two key columns must be in the selection for the cell handlers' casts to work.
            AddSpecialColumns();
            bidBrowser.DataSourceChanged += new EventHandler(DataGridView_DataSourceChanged);
            bidBrowser.TreeAfterSelect += new EventHandler(bidBrowser_TreeAfterSelect);
            bidBrowser.RowDeleted += new DataRowChangeEventHandler(bidBrowser_RowDeleted);
            // Every edit is written back to the element's parameter in
            // DataGridView_CellValueChanged.
            bidBrowser.DataGridView.CellValueChanged += new DataGridViewCellEventHandler(this.DataGridView_CellValueChanged);
            // Formatting greys out and locks the cells the element cannot take. CellBeginEdit
            // below cancels edits of those cells.
            bidBrowser.DataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(this.DataGridView_CellFormatting);
            bidBrowser.DataGridView.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.DataGridView_CellBeginEdit);

            // Shortcut keys are set on the menu items. The Opening handler decides when paste is
            // enabled.
            miCopy = new ToolStripMenuItem();
            miCopy.Name = "miCopy";
            miCopy.Size = new System.Drawing.Size(203, 22);
            miCopy.Text = Localization.GetString("menuItemCopy");
            miCopy.Click += new EventHandler(this.miCopy_Click);
            miCopy.ShortcutKeys = Keys.C | Keys.Control;
            bidBrowser.GridContextMenu.Items.Add(miCopy);

            miPaste = new ToolStripMenuItem();
            miPaste.Name = "miPaste";
            miPaste.Size = new System.Drawing.Size(203, 22);
            miPaste.Text = Localization.GetString("menuItemPaste");
            miPaste.Click += new EventHandler(this.miPaste_Click);
            miPaste.ShortcutKeys = Keys.V | Keys.Control;
            bidBrowser.GridContextMenu.Items.Add(miPaste);
            // Runs before the menu is shown. It enables paste, copy-value and calculate-value only
            // for selections they can handle.
            bidBrowser.GridContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.GridContextMenu_Opening);

            // Copies another parameter's value into the selected column for each editable selected
            // row.
            menuItemCopyValue = new ToolStripMenuItem();
            menuItemCopyValue.Name = "menuItemCopyValue";
            menuItemCopyValue.Size = new System.Drawing.Size(203, 22);
            menuItemCopyValue.Text = Localization.GetString("menuItemCopyValue");
            menuItemCopyValue.Click += new EventHandler(this.menuItemCopyValue_Click);
            bidBrowser.GridContextMenu.Items.Add(menuItemCopyValue);

            // The Tag repeats the name so other code can find the item by Tag.
            miCalculateValue = new ToolStripMenuItem();
            miCalculateValue.Name = "miCalculateValue";
            miCalculateValue.Tag = "miCalculateValue";
            miCalculateValue.Size = new System.Drawing.Size(203, 22);
            miCalculateValue.Text = Localization.GetString("menuItemCalculateValue");
            bidBrowser.GridContextMenu.Items.Add(miCalculateValue);

            miCalculateValue.Click += new EventHandler(this.miCalculateValue_Click);
        }
        
        /// <summary>
        /// The manager uses this flag to tell whether a delete in the grid has finished.
        /// </summary>
        void bidBrowser_AfterDelete(object sender, EventArgs e) {
            _bem._deleteCompleted = true;
        }

        /// <summary>
        /// Handler for delete from GridView
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void bidBrowser_BeforeDelete(object sender, EventArgs e) {
            // Cleared before rows are removed, so the manager sees the delete as running until
            // AfterDelete sets it again.
            _bem._deleteCompleted = false;
        }

        /// <summary>
        /// The null argument makes the overload below create its own category dialog when there are
        /// no elements.
        /// </summary>
        public virtual bool Init(Form form, ExternalCommandData commandData, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements) {
            return Init(form, commandData, allDocuments, elements, selectedElements, null);
        }

        /// <summary>
        /// Init - initialize Data Grid for Control ElementBrowser(Xplorer) in crated in new Form//dialog
        /// </summary>
        /// <param name="form">Form or Dialog in which ElementBrowser(Xplorer) is created</param>
        /// <param name="commandData">To se past to BidBrowser, to show guide box</param>
        /// <param name="elements">Elements to be inspected (Columns)</param>
        /// <param name="selectedElements">Rows to bee checked in Data Grid(pre-checked before - when computing)</param>
        /// <returns>Success(true) or failure(false)</returns>
        public virtual bool Init(Form form, ExternalCommandData commandData, List<Document> allDocuments, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements, SelectCategoryModify2 formSelectCategory) {
                this.commandData = commandData;
                // Kept for the category button, which collects the chosen categories from these documents.
                _allDocuments = allDocuments;

                // As in the other overloads, the caller's set is shared, and elements picked in
                // the dialog are added to it.
                this.selectedElements = selectedElements;
                allParameters = new Dictionary<string, ParameterInfo>();
                hiddenColumns = new HashSet<string>();
                commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

                ElementsToDataTable elementsToDataTable = new ElementsToDataTable(false);
                


                // With no elements, the category dialog decides the rows. Cancelling returns false
                // before any table is built.
                if (elements.Count == 0) {
                    if(formSelectCategory == null) {
                        formSelectCategory = new SelectCategoryModify2(commandData);
                    }

                    formSelectCategory.ShowDialog();

                    if (formSelectCategory.DialogResult == DialogResult.OK) {
                        elements = formSelectCategory.CategoryElements;

                        foreach (var element in elements) {
                            selectedElements.Add(element);
                        }
                    } else
                        return false;
                }

                // Created only when no caller has set it, so names added before Init are kept and
                // passed to BuildTable.
                if (HiddenParameters == null) {
                    HiddenParameters = new HashSet<string>();
                }
                // This BuildTable overload also receives HiddenParameters.
                if ((_dataTable = elementsToDataTable.BuildTable(elements, hiddenColumns, HiddenParameters, ref allParameters, ref commonParameters, allDocuments, AddBidGoupingParameters)) == null) {
                    return false;
                }
                // A controller implementing IBidBrowserDataProceeder can adjust the table and the
                // parameter dictionary before binding. Its exceptions are logged, and binding goes
                // ahead with the table as it stands.
                try {
                    IBidBrowserDataProceeder iBBD = controler as IBidBrowserDataProceeder;
                    if (iBBD != null) {
                        iBBD.PrepareBidBrowserData(_dataTable, ref allParameters);
                    }
                } catch (Exception ex) {
                    DebugUtilities.WriteLine(" public virtual bool Init(System.Windows.Forms.Form form ", ex);
                }

                bidBrowser.Init(commandData, _dataTable, selectedParameters, controler);

                if (_bem == null) {
                    // This is the only place the manager is given the hosting form. It is still
                    // created only once, so a control already set up through another Init keeps
                    // its first manager.
                    _bem = new BidBrowserElementManager(form, bidBrowser, "ZALTEZAElementHid", commandData, pnDynamicSection);
                    _bem.GenerateElementSelectionFunction();
                }

                return true;
        }

        /// <summary>
        /// Rebuilds from _allElements and _allDocuments into the existing parameter dictionaries,
        /// which are not reset here. It serves InitNew and the category button.
        /// </summary>
        protected bool InitData() {
            ElementsToDataTable elementsToDataTable = new ElementsToDataTable(false);

            if ((_dataTable = elementsToDataTable.BuildTable(_allElements, hiddenColumns, ref allParameters, ref commonParameters, _allDocuments, AddBidGoupingParameters)) == null) {
                return false;
            }

            bidBrowser.Init(commandData, _dataTable, selectedParameters, controler);

            if (_bem == null) {
                _bem = new BidBrowserElementManager(bidBrowser, "ZALTEZAElementHid", commandData, pnDynamicSection);
                _bem.GenerateElementSelectionFunction();
            }

            return true;
        }

        /// <summary>
        ///  Init View with document that is empty at first
        /// </summary>
        /// <returns></returns>
        protected virtual bool InitFromEmptySelection(List<Document> allDocuments, ref List<ElementInfoCS> elements) {
            // Offers every category of the active document in a one-time dialog. On OK, it
            // collects the elements of the chosen categories from all of allDocuments into the
            // caller's list.
            System.GC.Collect();

            Dictionary<string, Category> _elementClasses = new Dictionary<string, Category>();

            _elementClasses = DocumentManager.GetAllCategories(commandData.Application.ActiveUIDocument.Document, false);

            System.Data.DataTable tableAllCategory = new System.Data.DataTable();
            // The hidden CategoryElement column carries the Category object itself, and Category
            // carries its display name. The selection is read back through the object.
            tableAllCategory.Columns.Add("CategoryElement", typeof(Category));
            tableAllCategory.Columns.Add("Category");


            foreach (var category in _elementClasses) {
                tableAllCategory.Rows.Add(category.Value, category.Key);
            }

            System.GC.Collect();

            String dataGridTitle = Localization.GetString("globalCaptionSelectCategories");
            String mlCategoryName = Localization.GetString("globalCaptionCategory");

            DataView supportedCatetoryView = tableAllCategory.DefaultView;
            FormShowData form = new FormShowData(supportedCatetoryView, dataGridTitle, DataGridViewSelectionMode.FullRowSelect, new bool[] { false, true },
                new int[] { 10, 300 }, new string[] { "CategoryElement", mlCategoryName });
            // Runs after the dialog appears and preselects the categories chosen last time, so
            // reopening shows the current choice.
            form.ShowDataAfterShown += new EventHandler(FormShowData_FormAfterShown);
                                                                                    

            form.ShowDialog();

            // Both the category list and the caller's element list are replaced, not appended to.
            // OK with no rows selected still returns true, with an empty element list.
            if (form.DialogResult == DialogResult.OK) {
                _selectedCategories = new List<Category>();
                elements = new List<ElementInfoCS>();

                DataGridViewSelectedRowCollection rows = form.dataGrid.SelectedRows;
                if (rows != null) {
                    foreach (DataGridViewRow row in rows) {
                        try {
                            // A row whose cell is not a Category, or whose lookup fails, is
                            // skipped without a message.
                            Category category = row.Cells["CategoryElement"].Value as Category;
                            _selectedCategories.Add(category);
                            DocumentManager.GetCategoryElementInfoCS(allDocuments, category, ref elements);
                        } catch { }
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Resets the element state and stores the documents so the category button can ask again
        /// later. With no elements, the user picks categories first. A cancelled pick returns
        /// false.
        /// </summary>
        public virtual bool InitNew(ExternalCommandData commandData, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements) {
            this.commandData = commandData;
            this.selectedElements = selectedElements;
            _allDocuments = allDocuments;
            _selectedCategories = new List<Category>();
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            if (elements.Count == 0 && !InitFromEmptySelection(allDocuments, ref elements)) {
                return false;
            }

            // Stored before the build so the category button and GetSelectedCategoriesNames work
            // on the same element list.
            _allElements = elements;

            return InitData();
        }

        /// <summary>
        /// Rows are matched to earlier choices by Category.Name, not by id. Example: Doors was
        /// chosen last time, so the Doors row is selected and every other Category row is
        /// deselected. When there is no earlier choice, nothing changes, including the width.
        /// </summary>
        protected virtual void FormShowData_FormAfterShown(object sender, EventArgs e) {
            if (_selectedCategories != null && _selectedCategories.Count > 0) {
                FormShowData dataForm = sender as FormShowData;
                if (dataForm != null) {

                    foreach (DataGridViewRow row in dataForm.dataGrid.Rows) {
                        Category rowCategory = row.Cells["CategoryElement"].Value as Category;
                        if (rowCategory != null) {
                            bool found = false;
                            foreach (Category category in _selectedCategories) {
                                if (category.Name == rowCategory.Name) {
                                    found = true;
                                    break;
                                }
                            }
                            if (found) {
                                row.Selected = true;
                            } else {
                                row.Selected = false;
                            }
                        }
                    }
                    dataForm.Width = 300;
                }
            }
        }

        private void menuItemCopyValue_Click(object sender, System.EventArgs e) {

            // Read-only rows are dropped, and the first editable row's element decides which
            // parameters are offered.
            List<DataGridViewRow> dataRows = GetSelectedRows();

            List<DataGridViewRow> EditDataRows = dataRows.Where(r => !r.ReadOnly).ToList<DataGridViewRow>();

            DataGridViewRow firstRow = EditDataRows.FirstOrDefault();
            if (firstRow != null) {
                
                Element element = (this.GetBoundRow(firstRow)["ZALTEZAElementHid"] as ElementInfoCS).Element;
                // Single throws unless all selected cells share one column.
                // GridContextMenu_Opening disables this item in that case.
                Parameter selectedParameter = ElementInfoCS.GetParameter(element, GetSelectedColumns().Single().Name);

                // A string target accepts any visible column, even one with no parameter on the
                // element. Any other target accepts only columns whose parameter has the same
                // storage type on the first element.
                var lstParameters = bidBrowser.dataGridView.Columns.Cast<DataGridViewColumn>()
                                                            .Where(col => col.Visible)
                                                            .Select(col => new { Name = col.Name, Param = ElementInfoCS.GetParameter(element, col.Name) })
                                                            .Where(p => (selectedParameter.StorageType == StorageType.String || ((p.Param != null) && p.Param.StorageType == selectedParameter.StorageType)))
                                                            .Select(p => new KeyValuePair<string, object>(p.Name, p.Param)).ToList();

                FormListSelector selForm = new FormListSelector(lstParameters);
                selForm.Text = Localization.GetString("SelectParameterForm");

                if (selForm.ShowDialog() == DialogResult.OK) {

                    // The selected id is the source Parameter object and the text is its column
                    // name. Both come from the pairs built above.
                    Parameter selectedParam = selForm.SelectedId as Parameter;
                    String selParam = selForm.SelectedText;
                    foreach (DataGridViewRow eDataRow in EditDataRows) {
                        Element eElement = (this.GetBoundRow(eDataRow)["ZALTEZAElementHid"] as ElementInfoCS).Element;
                        // The target parameter is looked up again per row, so each element's own
                        // parameter is set.
                        selectedParameter = ElementInfoCS.GetParameter(eElement, selectedParameter.Definition.Name);

                        
                        // For a string target, the source cell's grid text is copied, and DBNull
                        // becomes an empty string. Other targets take the typed value from the row
                        // element's own source parameter.
                        if (selectedParameter.StorageType == StorageType.String) {
                            selectedParameter.Set(((eDataRow.Cells[selParam].Value is System.DBNull)) ? string.Empty : Convert.ToString(eDataRow.Cells[selParam].Value));
                        } else {

                            Parameter locSelectedParam = ElementInfoCS.GetParameter(eElement, selectedParam.Definition.Name);
                            switch (locSelectedParam.StorageType) {
                                case StorageType.Integer:
                                    selectedParameter.Set(locSelectedParam.AsInteger());
                                    break;
                                case StorageType.Double:
                                    selectedParameter.Set(locSelectedParam.AsDouble());
                                    break;
                                case StorageType.String:
                                    selectedParameter.Set(locSelectedParam.AsString());
                                    break;
                                case StorageType.ElementId:
                                    selectedParameter.Set(locSelectedParam.AsElementId());
                                    break;
                            }
                        }
                        // Setting the grid cell also raises DataGridView_CellValueChanged, which
                        // writes the same value to the element again.
                        eDataRow.Cells[selectedParameter.Definition.Name].Value = eDataRow.Cells[selParam].Value;

                    }
                }
            }
        }


        /// <summary>
        /// This is help method, to avoid hughe code with element cast.
        /// </summary>
        /// <param name="row">Row to cast.</param>
        /// <returns>DataRow value.</returns>
        public DataRow GetBoundRow(DataGridViewRow row) {
            // A grid bound to a DataTable through its view yields DataRowView items, so both
            // shapes are handled. Other rows, such as the new-record row, return null, and callers
            // index the result directly.
            if (row.DataBoundItem is DataRow) {
                return row.DataBoundItem as DataRow;
            } else if (row.DataBoundItem is DataRowView) {
                DataRowView drw = row.DataBoundItem as DataRowView;
                if (drw != null) {
                    return drw.Row;
                }
            }
            return null;
        }

        private void miCreateBluePrint_Click(object sender, EventArgs e) {
            // The sub-transaction commits only when the blueprint dialog returns OK, followed by
            // regeneration and a view refresh. Any other result rolls back. If Start does not
            // report Started, nothing runs.
            SubTransaction subTrans = new SubTransaction(commandData.Application.ActiveUIDocument.Document);
            UIDocument uidoc = new UIDocument(commandData.Application.ActiveUIDocument.Document);
            if (subTrans.Start() == TransactionStatus.Started) {
                HashSet<ElementInfoCS> selectedElementInfoCS = this.GetSelectedElementInfoCSs();

                CreateBuePrintForm form = new CreateBuePrintForm(selectedElementInfoCS, commandData);
                form.ShowDialog();

                if (form.DialogResult == DialogResult.OK) {
                    subTrans.Commit();
                    commandData.Application.ActiveUIDocument.Document.Regenerate();
                    uidoc.RefreshActiveView();
                } else {
                    subTrans.RollBack();
                }
            }
        }

        /// <summary>
        /// Specifies wich row's are shown.
        /// </summary>
        protected virtual void bidBrowser_AfterConfigure(object sender, EventArgs e) {
            // An empty snapshot leaves every row visible. Otherwise only rows whose element was
            // visible before the reconfigure stay.
            if (selectedElementsFromCurrentGridView != null && selectedElementsFromCurrentGridView.Count > 0) {
                bidBrowser.FilterRows(a => selectedElementsFromCurrentGridView.Contains((ElementInfoCS)((DataRow)a)["ZALTEZAElementHid"]));
            }
        }

        private void bidBrowser_BeforeConfigure(object sender, EventArgs e) {
            // Taken before bidBrowser rebuilds its view, while the grid still shows the user's
            // current rows.
            selectedElementsFromCurrentGridView = GetCurrentGridViewRows();
        }

        /// <summary>
        /// Event-Handler For context Menu Opening
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void GridContextMenu_Opening(object sender, CancelEventArgs e) {
            // Runs only when a subclass has provided the connection item.
            if (miDefineConnections != null) {
                var elements = GetSelectedElementInfoCSs();

                if (ManageDefineConnectionActivation(elements))
                    this.selectedElementsForDefineConnection = elements;
            }

            // Paste needs exactly one selected cell as the anchor and a non-null copy buffer.
            if (bidBrowser.DataGridView.SelectedCells.Count != 1 || cells == null   ) {
                miPaste.Enabled = false;
            }
            else {
                miPaste.Enabled = true;
            }

            // Colum must be equal for all selected cells
            bool sameColumn = true;  
            // Example: cells in columns 4, 4, 4 that are all editable enable both items. Cells in
            // 4 and 5, any read-only cell, or no selection disable them.
            int firstColumn = bidBrowser.DataGridView.SelectedCells.Count > 0 ? bidBrowser.DataGridView.SelectedCells[0].ColumnIndex : -1;
            if (firstColumn < 0) sameColumn = false;

            foreach (DataGridViewCell cell in bidBrowser.DataGridView.SelectedCells) {
                if (cell.ReadOnly || firstColumn != cell.ColumnIndex) {
                    sameColumn = false;
                    break;
                }
            }

            if (!sameColumn) {
                miCalculateValue.Enabled = false;
                menuItemCopyValue.Enabled = false;

            } else {
                miCalculateValue.Enabled = true;
                menuItemCopyValue.Enabled = true;
            }
        }

        /// <summary>
        /// Paste Data in selected cells
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void miPaste_Click(object sender, EventArgs e) {
            // Repeats the Opening check, because the Ctrl+V shortcut can call this while the menu
            // is closed.
            if (bidBrowser.DataGridView.SelectedCells.Count == 1 && cells != null) {

                DataGridViewCell selectedCell = bidBrowser.DataGridView.SelectedCells[0];
                foreach(DataGridViewCell item in cells) {
                    // Column
                    int column = selectedCell.ColumnIndex + item.ColumnIndex - minColumnIndex; 
                    int row = selectedCell.RowIndex + item.RowIndex - minRowIndex;

                    if (column >= 0 && column < bidBrowser.DataGridView.ColumnCount &&  // Column in bounds
                       row < bidBrowser.DataGridView.RowCount &&                        // Row in bounds 
                       row >= 0                                                         // Row is not 'NewRecord' -row
                    ) {

                        DataGridViewCell cell = bidBrowser.DataGridView.Rows[row].Cells[column];
                        // Read-only target cells are skipped. Writable ones raise
                        // CellValueChanged, which writes to the element.
                        if (!cell.ReadOnly) {
                            cell.Value = item.Value;
                        }
                    }                   
                }
            }
        }

        /// <summary>
        /// Copy Selecter Cells to Buffer 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void miCopy_Click(object sender, EventArgs e) {
            // Replaces the buffer even when nothing is selected. An empty buffer leaves both
            // minimums at int.MaxValue, and a paste then has no items to place.
            cells = new List<DataGridViewCell>();

            // Find out minimal Column and Row Indexes
            minRowIndex = int.MaxValue;
            minColumnIndex = int.MaxValue;
            foreach (DataGridViewCell cell in bidBrowser.DataGridView.SelectedCells) {
                if (cell.ColumnIndex < minColumnIndex) {
                    minColumnIndex = cell.ColumnIndex;
                }

                if (cell.RowIndex < minRowIndex) {
                    minRowIndex = cell.RowIndex;
                }
                cells.Add(cell);
            }
        }

        /// <summary>
        /// Swtich data source to elements selected from UI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void GenericButton1_Click(object sender, EventArgs e) {
            // Needs _allDocuments, which InitNew and Init(Form, ...) set. The table is rebuilt
            // only when the user confirms a category choice.
            if (InitFromEmptySelection(_allDocuments, ref this._allElements)) {
                InitData();
            }
        }

        /// <summary>
        /// Specific parameters between doc
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void GenericButton_Click(object sender, EventArgs e) {

            // Cleared so SetGridMultiLanguage reloads from the file if the dialog is cancelled.
            _selectedParametersInfoList = null;
            

            // Visible rows are captured before rebinding so the filter can be restored afterwards.
            HashSet<ElementInfoCS> currentGridViewRows = GetCurrentGridViewRows();

            SelectElementsForm f = new SelectElementsForm(allParameters, commonParameters, LoadSelectedParameters());
            f.ShowDialog();

            if (f.DialogResult == DialogResult.OK) {
                // The new choice is saved first, then applied. The key columns are added back
                // because SelectedParameters does not include them.
                this.SaveSelectedParameters(f.SelectedParameters);
                _selectedParametersInfoList = f.SelectedParameters;
                this.selectedParameters = new List<string>(f.SelectedParameters.Select(x => x.Name));

                AddSpecialColumns();

                // Rebinding with the same table raises DataSourceChanged, which restores hidden
                // columns and localized headers.
                bidBrowser.Init(commandData, _dataTable, selectedParameters, controler);

                if (currentGridViewRows != null && currentGridViewRows.Count > 0) {
                    bidBrowser.FilterRows(a => currentGridViewRows.Contains((ElementInfoCS)((DataRow)a)["ZALTEZAElementHid"]));
                }
            }
        }

        /// <summary>
        /// Specifies wich row's are shown.
        /// </summary>
        protected virtual void bidBrowser_TreeAfterSelect(object sender, EventArgs args) {
            // One-shot filter: the handler unsubscribes itself. The removal matches the earlier
            // subscription because delegates compare by target and method. It then clears the
            // caller's selectedElements set.
            bidBrowser.FilterRows(a => selectedElements.Contains((ElementInfoCS)((DataRow)a)["ZALTEZAElementHid"]));

            bidBrowser.TreeAfterSelect -= new EventHandler(bidBrowser_TreeAfterSelect);
            selectedElements.Clear();
        }

        private void DataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e) {
            DataGridView dataGridView = (DataGridView)sender;
            // The key cells of the row decide what can be edited. A row without these columns
            // makes the casts throw.
            HashSet<string> elementParameters = (HashSet<string>)dataGridView.Rows[e.RowIndex].Cells["ZALTEZAElementHIDParameters"].Value;
            ElementInfoCS info = (ElementInfoCS)dataGridView.Rows[e.RowIndex].Cells["ZALTEZAElementHid"].Value;
            // An edit is cancelled when the element does not have the column's parameter or its
            // ElementInfoCS is marked read-only.
            if (!elementParameters.Contains(dataGridView.Columns[e.ColumnIndex].Name) || 
                info.ReadOnly 
                ) {
                e.Cancel = true;
            }
        }

        public virtual void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
            DataGridView dataGridView = (DataGridView)sender;
            // Every row must carry a HashSet<string> in ZALTEZAElementHIDParameters and an
            // ElementInfoCS in ZALTEZAElementHid; these casts throw otherwise. AddSpecialColumns keeps
            // both columns in the selection.
            HashSet<string> elementParameters = (HashSet<string>)dataGridView.Rows[e.RowIndex].Cells["ZALTEZAElementHIDParameters"].Value;
            ElementInfoCS info = (ElementInfoCS)dataGridView.Rows[e.RowIndex].Cells["ZALTEZAElementHid"].Value;
            if (!elementParameters.Contains(dataGridView.Columns[e.ColumnIndex].Name) ||  
                info.ReadOnly
                ) {
                // Only cells in editable columns are greyed and locked. The cell-level ReadOnly
                // set here stays on after the next formatting pass.
                if (!dataGridView.Columns[e.ColumnIndex].ReadOnly) {
                    e.CellStyle.BackColor = System.Drawing.Color.LightGray;
                    dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
                }
            }

            try {
                // Runs for every formatted cell; the empty catch covers a grid without that
                // column. Set only while shown: Mono repaints the grid on every set, even of the
                // same value, which would format the cells again without end.
                if (dataGridView.Columns[GlobalConstantsBid.ZALTEZAElementHid_ParameterName].Visible)
                dataGridView.Columns[GlobalConstantsBid.ZALTEZAElementHid_ParameterName].Visible = false; // Hide the Hiddenparameters
            } catch {

            }
        }

        void bidBrowser_RowDeleted(object sender, DataRowChangeEventArgs e) {
        }

        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            DataGridViewRow gridRow = null;
            try {
                // An index outside the grid throws, and the catch turns that into a null row so
                // the handler returns.
                gridRow = bidBrowser.DataGridView.Rows[e.RowIndex];
            } catch {

            }

            if (gridRow == null) {
                return;
            }

            ElementInfoCS ei = (ElementInfoCS)gridRow.Cells["ZALTEZAElementHid"].Value;
            // Read-only elements are never written, even if a value reaches the grid.
            if (ei.ReadOnly) {
                return;
            }

            Element el = ei.Element;

            string paramName = bidBrowser.DataGridView.Columns[e.ColumnIndex].Name;
            // Looks the parameter up by the column name. Columns with no matching parameter, such
            // as the key columns, write nothing.
            Parameter param = el.get_Parameter(paramName);

            if (param != null) {
                try {

                    // A cleared cell (DBNull) writes a neutral value: 0 for integers, except YesNo
                    // parameters which are left alone; 0 converted to internal units for doubles;
                    // and an empty string for strings. ElementId parameters are not written.
                    if ((gridRow.Cells[e.ColumnIndex].Value is System.DBNull)) {
                        switch (param.StorageType) {
                            case StorageType.Integer:
                                if (param.Definition.ParameterType != ParameterType.YesNo)
                                    param.Set(0);
                                break;

                            case StorageType.Double:
                                double d = MyUnit.CovertToAPI(0.0, param.DisplayUnitType);
                                param.Set(d);
                                break;
                            case StorageType.String:
                                param.Set("");
                                break;
                        }
                    } else {
                        switch (param.StorageType) {
                            case StorageType.Integer:
                                // YesNo columns hold bool in the grid and are stored as 1 or 0.
                                // Other integers must hold int, or the cast throws.
                                if (param.Definition.ParameterType == ParameterType.YesNo) {
                                    param.Set((bool)gridRow.Cells[e.ColumnIndex].Value ? 1 : 0);
                                } else
                                    param.Set((int)gridRow.Cells[e.ColumnIndex].Value);
                                break;

                            case StorageType.Double:
                                // The grid shows doubles in display units, so the value is
                                // converted with the parameter's DisplayUnitType before Set.
                                double d = MyUnit.CovertToAPI((double)gridRow.Cells[e.ColumnIndex].Value, param.DisplayUnitType);
                                param.Set(d);
                                break;
                            case StorageType.String:
                                param.Set(((string)gridRow.Cells[e.ColumnIndex].Value));
                                break;
                        }
                    }



                } catch (Exception exc) {

                }
            }
        }

        /// <summary>
        /// Default management of DataSourceChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void DataGridView_DataSourceChanged(object sender, EventArgs e) {
            // Cell references from the previous binding must not be pasted into the new grid.
            // Column visibility then follows hiddenColumns: example, a column named there is
            // hidden and every other column is shown.
            cells = null;
            DataGridView dataGridView = (DataGridView)sender;
            foreach (DataGridViewColumn column in dataGridView.Columns) {
                column.Visible = !hiddenColumns.Contains(column.Name);
            }

            SetGridMultiLanguage();
        }

        private void miCalculateValue_Click(object sender, EventArgs e) {
            List<DataGridViewRow> dataRows = GetSelectedRows();

            // Read-only rows are excluded both from the values shown to the dialog and from the
            // cells that receive results.
            List<DataGridViewRow> EditDataRows = dataRows.Where(r => !r.ReadOnly).ToList<DataGridViewRow>();

            DataGridViewRow firstRow = EditDataRows.FirstOrDefault();


            if (firstRow != null) {
                try {
                // Find first Column
                List<DataGridViewCell> selectdCells = new List<DataGridViewCell>();
                int firstSelectedcolumn = -1;

                foreach (DataGridViewColumn column in bidBrowser.DataGridView.Columns) {
                    foreach(DataGridViewRow row in EditDataRows) {
                        // The leftmost column in which firstRow's cell is selected becomes the
                        // target. That column's cell from each editable selected row is collected,
                        // in EditDataRows order.
                        if (firstSelectedcolumn == -1 && firstRow.Cells[column.Index].Selected) {
                            firstSelectedcolumn = column.Index;
                        }

                        if (firstSelectedcolumn == column.Index && firstRow.Cells[column.Index].Selected) {
                            selectdCells.Add(row.Cells[column.Index]);
                        }
                    }
                }

                Element element = (this.GetBoundRow(firstRow)["ZALTEZAElementHid"] as ElementInfoCS).Element;
                // Single throws when more than one column is selected. The outer catch shows the
                // message in a message box. The two lookups give separate references, and later
                // code reassigns selectedParameter while selectedParameterOriginal keeps the
                // target.
                Parameter selectedParameter = ElementInfoCS.GetParameter(element, GetSelectedColumns().Single().Name);
                Parameter selectedParameterOriginal = ElementInfoCS.GetParameter(element, GetSelectedColumns().Single().Name);


                Element typeElement = ElementInfoCS.GetObjectTypeAsElement(element, null);
                if (typeElement != null) {
                    try {
                        Parameter locSelectedParam = ElementInfoCS.GetParameter(typeElement, GetSelectedColumns().Single().Name);
                        if (locSelectedParam != null) {
                            switch (ElementInfoCS.GetParameter(typeElement, GetSelectedColumns().Single().Name).StorageType) {
                                case StorageType.Integer:
                                    switch (ElementInfoCS.GetParameter(typeElement, GetSelectedColumns().Single().Name).StorageType) {
                                        case StorageType.Integer:

                                            break;
                                        case StorageType.Double:

                                            break;
                                        case StorageType.String:

                                            break;
                                        case StorageType.ElementId:

                                            break;
                                    }
                                    break;
                                case StorageType.Double:
                                    switch (ElementInfoCS.GetParameter(typeElement, GetSelectedColumns().Single().Name).StorageType) {
                                        case StorageType.Integer:

                                            break;
                                        case StorageType.Double:

                                            break;
                                        case StorageType.String:


                                            break;
                                        case StorageType.ElementId:

                                            break;
                                    }
                                    break;
                                case StorageType.String:

                                    break;
                                case StorageType.ElementId:
                                    break;
                            }
                        }

                    } catch { }
                }




                if (selectedParameter != null) {

                    List<List<object>> allEditValues = new List<List<object>>();

                    List<KeyValuePair<string, object>> parametersThatCorelate = new List<KeyValuePair<string, object>>();
                    try {
                        // Offered columns are visible columns whose parameter on the first element
                        // has the target's storage type, or mixes Integer and Double. YesNo
                        // integers are excluded from the mix. Example: a Double target offers
                        // other Doubles and plain Integers, but not a YesNo.
                        parametersThatCorelate = bidBrowser.dataGridView.Columns.Cast<DataGridViewColumn>()
                                                             .Where(col => col.Visible)
                                                             .Select(col => new { Name = col.Name, Param = ElementInfoCS.GetParameter(element, col.Name) })
                                                             .Where(p => p.Param != null &&
                                                                         ((selectedParameterOriginal.StorageType == p.Param.StorageType) ||
                                                                         (selectedParameterOriginal.StorageType == StorageType.Integer &&
                                                                         p.Param.StorageType == StorageType.Double &&
                                                                         selectedParameterOriginal.Definition.ParameterType != ParameterType.YesNo) ||
                                                                        (selectedParameterOriginal.StorageType == StorageType.Double && p.Param.StorageType == StorageType.Integer &&
                                                                             p.Param.Definition.ParameterType != ParameterType.YesNo))
                                                                         )
                                                             .Select(p => new KeyValuePair<string, object>(p.Name, p.Param)).ToList();
                    } catch {
                        // If the query throws, the target column alone is offered.
                        parametersThatCorelate = new List<KeyValuePair<string, object>>();
                        parametersThatCorelate.Add(new KeyValuePair<string, object>(selectedParameterOriginal.Definition.Name, selectedParameterOriginal));
                    }

   
                    

                    // allEditValues holds one list per offered column, with one value per editable
                    // row in EditDataRows order. The parameter lookup falls back to the element's
                    // type when the instance lacks it.
                    for (int i = 0; i <= parametersThatCorelate.Count - 1; i++ ) {
                        List<object> ColumnCells = new List<object>();

                        foreach (DataGridViewRow eDataRow in EditDataRows) {
                            Element eElement = (this.GetBoundRow(firstRow)["ZALTEZAElementHid"] as ElementInfoCS).Element;

                            selectedParameter = ElementInfoCS.GetParameter(eElement, parametersThatCorelate[i].Key) ?? ElementInfoCS.GetParameter(MyElement.GetObjectTypeAsElement(eElement), parametersThatCorelate[i].Key);
                            ColumnCells.Add(eDataRow.Cells[selectedParameter.Definition.Name].Value);                       
                        }
                        allEditValues.Add(ColumnCells);


                    }

                    // The dialog gets the column names, their values and the target storage type.
                    // Its results are indexed in the same order as selectdCells.
                    CalculateValue.CalculateValue calcValue = new CalculateValue.CalculateValue(parametersThatCorelate, allEditValues, selectedParameterOriginal.StorageType);
                    if (calcValue.ShowDialog() == DialogResult.OK) {
                        List<object> calculatedResults = calcValue.SelectedCalculatedValues;

                        for (int i = 0; i < selectdCells.Count; i++) {
                            if (selectedParameter != null) {

                                // Integer targets: the result text has "," group separators
                                // removed when the culture uses them, then it is parsed and
                                // rounded. Example: "1,234.6" becomes 1234.6 and then 1235.
                                // Math.Round rounds halves to even, so 2.5 becomes 2. Text that
                                // does not parse is written as it is.
                                if (StorageType.Integer == selectedParameterOriginal.StorageType) {

                                    try {
                                        double d = 0;
                                        string s = calculatedResults[i].ToString();
                                        if(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator == ",")
                                        {
                                            s  = s.Replace(",", "");
                                        }
                                        if (double.TryParse(s, out d)) {
                                            d = Math.Round(d, 0);
                                            int ds = (int)d;
                                            selectdCells[i].Value = ds;
                                        } else {
                                            selectdCells[i].Value = calculatedResults[i]; // if we cannot convert it try to set a string value
                                        }
                                    } catch {
                                        selectdCells[i].Value = calculatedResults[i];
                                    }
                                } else if (StorageType.Double == selectedParameterOriginal.StorageType) {
                                    // Double targets are parsed the same way but not rounded. Each
                                    // write raises CellValueChanged, which converts the value and
                                    // sets the element parameter.
                                    try {
                                        double d = 0;
                                        string s = calculatedResults[i].ToString();
                                        if (CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator == ",") {
                                            s = s.Replace(",", "");
                                        }
                                        
                                        if (double.TryParse(s, out d)) {
                                            selectdCells[i].Value = d;
                                        } else {
                                            selectdCells[i].Value = calculatedResults[i]; // if we cannot convert it try to set a string value
                                        }
                                    } catch {
                                        selectdCells[i].Value = calculatedResults[i];
                                    }
                                }  else
                                    selectdCells[i].Value = calculatedResults[i];
                            } else {
                                selectdCells[i].Value = calculatedResults[i];
                            }
                        }
                    }
                }
                } catch (Exception ex) {
                    // Any exception in the calculation, including Single failing on a multi-column
                    // selection, is shown as a message instead of being rethrown.
                    MessageBox.Show(ex.Message, Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        private bool ManageDefineConnectionActivation(HashSet<ElementInfoCS> selectedElements)
        {
            // Every selected element's category id must equal -2001320. The first mismatch hides
            // the connection item and returns false. This method never shows the item, and an
            // empty selection returns true.
            for (int i = 0; i < selectedElements.Count; i++) {
                if (selectedElements.ElementAt(i).Element.Category.Id.IntegerValue != -2001320 && miDefineConnections != null) {
                    miDefineConnections.Visible = false;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Select De Default parameters
        /// </summary>
        /// <param name="list">empty list</param>
        /// <returns>List with default Parameters</returns>
        public virtual List<ParameterInfo> DefaultColumnsInitialization(List<ParameterInfo> list) {
            // The list passed in is not read: a new list holding only Mark is returned. The method
            // is virtual, so a subclass can supply other defaults. Callers save the result as the
            // column choice.
            list = new List<ParameterInfo>();

            list.Add(new ParameterInfo("Mark", StorageType.String, "globalCaptionMark"));

            return list;
        }

        /// <summary>
        /// Returns Selected elements in a List
        /// </summary>
        /// <returns></returns>
        public List<ElementInfoCS> GetSelectedElementInfoCSList() {
            // The order follows the set's enumeration, not the grid's row order.
            HashSet<ElementInfoCS> sItems = GetSelectedElementInfoCSs();
            List<ElementInfoCS> list = new List<ElementInfoCS>();

            foreach (var item in sItems) {
                list.Add(item);
            }

            return list;
        }

        /// <summary>
        /// Get Selected Columns
        /// </summary>
        /// <returns></returns>
        public List<DataGridViewColumn> GetSelectedColumns() {
            // Distinct owning columns, in SelectedCells order, not column index order. Callers
            // that need exactly one column call Single on the result.
            var a = bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningColumn).Distinct();

            List<DataGridViewColumn> list = new List<DataGridViewColumn>();

            foreach (var item in a) {
                list.Add(item);
            }

            return list;
        }

        /// <summary>
        /// Get Selected Rows
        /// </summary>
        /// <returns></returns>
        protected List<DataGridViewRow> GetSelectedRows() {
            // Each row appears once however many of its cells are selected. Read-only rows are
            // included, and callers filter them.
            var gridViewItems = bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>()
                                .Select(cell => cell.OwningRow)
                                .Distinct()
                                .ToList<DataGridViewRow>();

            return gridViewItems;
        }

        /// <summary>
        /// Get Selected elements in HashSet
        /// </summary>
        /// <returns></returns>
        protected HashSet<ElementInfoCS> GetSelectedElementInfoCSs() {
            // Rows whose key cell is DBNull are skipped. A grid without the key column returns an
            // empty set.
            IEnumerable<DataGridViewRow> gridViewItems = bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>()
                                .Select(cell => cell.OwningRow)
                                .Distinct();

            HashSet<ElementInfoCS> eItems = new HashSet<ElementInfoCS>();

            foreach (var row in gridViewItems) {
                if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") && !(row.Cells["ZALTEZAElementHid"].Value is System.DBNull)) {
                    ElementInfoCS eItem = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
                    eItems.Add(eItem);
                }
            }

            return eItems;
        }

        /// <summary>
        /// Returns rows visible in current control
        /// </summary>
        public HashSet<ElementInfoCS> GetCurrentGridViewRows() {
            // Covers every row the grid currently shows, which is the filtered subset. Reconfigure
            // and parameter changes use it to restore that subset.
            HashSet<ElementInfoCS> eItems = new HashSet<ElementInfoCS>();

            foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows) {
                if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") && !(row.Cells["ZALTEZAElementHid"].Value is System.DBNull)) {
                    ElementInfoCS eItem = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
                    eItems.Add(eItem);
                }
            }

            return eItems;
        }

        /// <summary>
        /// Adds special columns if it is requeired
        /// </summary>
        protected void AddSpecialColumns() {
            // The key columns are appended only when missing, so repeated calls keep one copy of
            // each. selectedParameters must not be null.
            if (!selectedParameters.Contains("ZALTEZAElementHid"))
                selectedParameters.Add("ZALTEZAElementHid");

            if (!selectedParameters.Contains("ZALTEZAElementHIDParameters"))
                selectedParameters.Add("ZALTEZAElementHIDParameters");
        }

        /// <summary>
        /// Saves selected parameters in file
        /// </summary>
        /// <param name="selectedParameters">Pharameters collection to be saved</param>
        protected void SaveSelectedParameters(List<ParameterInfo> selectedParameters) {
            // The column choice file defaults to SelectedParameters.xml, shared by every browser
            // created without a file name.
            if (String.IsNullOrEmpty(_specifiedParametersFileName)) {
                ApplicationData.SerializeXml(selectedParameters, "SelectedParameters.xml");
            } else {
                ApplicationData.SerializeXml(selectedParameters, _specifiedParametersFileName);
            }
        }

        /// <summary>
        /// Load Selected Parameters
        /// </summary>
        /// <returns></returns>
        public List<ParameterInfo> LoadSelectedParameters() {
            // Reads the same file SaveSelectedParameters writes. Callers treat a null result as
            // having no saved choice.
            if (String.IsNullOrEmpty(_specifiedParametersFileName)) {
                return (List<ParameterInfo>)ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), "SelectedParameters.xml");
            } else {
                return (List<ParameterInfo>)ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), _specifiedParametersFileName);
            }
        }

        /// <summary>
        /// Save Selected Parameters
        /// </summary>
        /// <param name="selectedParameters"></param>
        /// <param name="fileName"></param>
        public static void SaveSelectedParameters(List<ParameterInfo> selectedParameters, string fileName) {
            // Writes to an explicit file, separate from the control's own
            // _specifiedParametersFileName.
            ApplicationData.SerializeXml(selectedParameters, fileName);
        }

        public void SetGridMultiLanguage() {
            DataGridView dataGridView = bidBrowser.dataGridView;

            // The cached column list is loaded from the file only when missing.
            // GenericButton_Click clears it so a cancelled dialog forces a reload here.
            if (_selectedParametersInfoList == null) {
                _selectedParametersInfoList = LoadSelectedParameters();
            }

            if (_selectedParametersInfoList != null) {
                foreach (ParameterInfo pInfo in _selectedParametersInfoList) {
                    // Only columns with an mlCode that are present in the grid get a localized
                    // header. Others keep the header set during binding.
                    if (!String.IsNullOrEmpty(pInfo.mlCode) && dataGridView.Columns.Contains(pInfo.Name)) {
                        dataGridView.Columns[pInfo.Name].HeaderText = Localization.GetString(pInfo.mlCode);
                    }
                }
            }
        }

        /// <summary>
        /// Get Data Table
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable GetDataTable() {
            // Returns the table from the last successful build. It can be null before any Init
            // succeeds.
            return _dataTable;
        }

        /// <summary>
        /// Get Row
        /// </summary>
        /// <param name="elementInfo"></param>
        /// <returns></returns>
        public DataGridViewRow GetRow(ElementInfoCS elementInfo) {
            // Linear scan that matches on FullId and returns the first hit, or null.
            foreach (DataGridViewRow row in this.bidBrowser.dataGridView.Rows) {
                ElementInfoCS rowElementInfo = row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                if (rowElementInfo != null && rowElementInfo.FullId == elementInfo.FullId) {
                    return row;
                }
            }

            return null;
        }

        /// <summary>
        /// Get Row
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public DataGridViewRow GetRow(Element element) {
            // Matches the Revit element's UniqueId against each row's element. Rows with no
            // ElementInfoCS are skipped.
            foreach (DataGridViewRow row in this.bidBrowser.dataGridView.Rows) {
                ElementInfoCS rowElementInfo = row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                if (rowElementInfo != null && element.UniqueId == rowElementInfo.Element.UniqueId) {
                    return row;
                }
            }

            return null;
        }

        /// <summary>
        /// Set Selected Elements
        /// </summary>
        public void SetSelectedElements() {
            // Replaces the set with a new one holding every grid row's element, so the set the
            // caller passed to Init is no longer shared. A row whose key cell is not an
            // ElementInfoCS adds null, and a HashSet keeps one null.
            selectedElements = new HashSet<ElementInfoCS>();

            foreach (DataGridViewRow row in this.bidBrowser.dataGridView.Rows) {
                try {
                    ElementInfoCS rowElementInfo = row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                    selectedElements.Add(rowElementInfo);
                } catch (Exception exc) {
                    DebugUtilities.WriteLine(" aaaaa ", exc);
                }
            }
        }

        public Dictionary<String, ParameterInfo> GetAllParameters() {
            return allParameters;
        }

        /// <summary>
        /// Set only by InitNew and the category button path.
        /// </summary>
        public List<ElementInfoCS> GetAllElements() {
            return _allElements;
        }

        public List<string> GetSelectedCategoriesNames() {
            // Reads _allElements, which is set only on the InitNew path. Each category name
            // appears once, in first-seen order.
            var selectedCategoriesNames = _allElements.Select(item => item.Category).Distinct();
            List<string> selectedCategories = new List<string>();

            foreach (var item in selectedCategoriesNames) {
                selectedCategories.Add(item);
            }

            return selectedCategories;
        }

        /// <summary>
        /// Clean resourses that are alocated.
        /// </summary>
        /// <param name="disposing">True - dispose, False - don't dispose.</param>
        protected override void Dispose(bool disposing) {
            // Frees the designer component container before the base class disposes child
            // controls.
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Two stacked rows: pnDynamicSection on top, sized to the element manager's content, and
        /// bidBrowser below, filling the rest.
        /// </summary>
        private void InitializeComponent() {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnDynamicSection = new System.Windows.Forms.Panel();
            this.bidBrowser = new PelreLia.Revit.BID.LorroZo.Common.Controls.BidBrowser();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.bidBrowser, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.pnDynamicSection, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(730, 308);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // pnDynamicSection
            //
            this.pnDynamicSection.AutoSize = true;
            this.pnDynamicSection.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnDynamicSection.Location = new System.Drawing.Point(3, 3);
            this.pnDynamicSection.MinimumSize = new System.Drawing.Size(10, 10);
            this.pnDynamicSection.Name = "pnDynamicSection";
            this.pnDynamicSection.Size = new System.Drawing.Size(10, 10);
            this.pnDynamicSection.TabIndex = 1;
            // 
            // bidBrowser
            // 
            this.bidBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bidBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.bidBrowser.AutoSize = true;
            this.bidBrowser.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bidBrowser.DataTable = null;
            this.bidBrowser.Location = new System.Drawing.Point(0, 16);
            this.bidBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.bidBrowser.Name = "bidBrowser";
            this.bidBrowser.Size = new System.Drawing.Size(730, 292);
            this.bidBrowser.TabIndex = 0;
            // 
            // ElementBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ElementBrowser";
            this.Size = new System.Drawing.Size(730, 308);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Public so owners and BidBrowserElementManager callers can reach the grid directly. It is
        /// the same instance the BidBrowser property returns.
        /// </summary>
        public BidBrowser bidBrowser;
        protected TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Host panel passed to BidBrowserElementManager for its controls. It starts at 10 by 10
        /// and grows with its content.
        /// </summary>
        public System.Windows.Forms.Panel pnDynamicSection;
    }
}
