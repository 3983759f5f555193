/*
 * Adds a saved-configuration bar to an element browser and manages named configurations. The bar
 * is a drop-down list plus Save As, Save, Rename and Delete buttons. Each configuration is a pair
 * of XML files, "sp_<name>.xml" and "sg_<name>.xml", kept in a folder named after the browser's
 * single category, or "_MultiCategoryConfig" when it holds several. Opening a configuration copies
 * its pair over the working selected-parameters and grouping files, while saving copies them the
 * other way and stores the SortFilterController state under the same name. InitController must run
 * before anything else, since it supplies the browser, file names and category that every other
 * method reads. Most paths end in CloseDataRefresh, which selects elements in Revit and asks the
 * host form to close and refresh.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Text;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Ac.Mui;

using PelreLia.Revit.BID.LorroZo.Utilities;
using PelreLia.Revit.BID.LorroZo.Common.Interfaces;

using forms = System.Windows.Forms;
using utils = PelreLia.Revit.BID.LorroZo.Utilities.Utilities;
using winforms = PelreLia.Revit.BID.LorroZo.Utilities.FormsUtilities;
using inOut = PelreLia.Revit.BID.LorroZo.Utilities.InputOutputUtilities;
using appData = PelreLia.Revit.BID.LorroZo.Utilities.ApplicationData;
using dataSetUtils = PelreLia.Revit.BID.LorroZo.Utilities.DataSetUtilities;
using debug = PelreLia.Revit.BID.LorroZo.Utilities.DebugUtilities;
using PelreLia.Revit.BID.LorroZo.Common.Controls.DataSerializations;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
#endregion

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers
{
    public class MultiConfigurationController2
    {
        #region Fields

        /// <summary>
        /// Set only at the end of a successful RefreshControls; the list's change handler does
        /// nothing until then, so filling the list the first time does not open a configuration.
        /// </summary>
        public bool IsLoaded;
        /// <summary>
        /// Optional; it must be assigned before InitController for the row-filter event to be
        /// hooked. Every use of it is guarded against null.
        /// </summary>
        public SortFilterController2 SortFilterController;

        #region Declared

        /// <summary>
        /// Root of the per-category configuration folders; the constructor always replaces this
        /// default.
        /// </summary>
        protected string _multiConfigurationFolder = "MC";
        /// <summary>
        /// Folder name used instead of a category name when the browser holds more than one
        /// category. CloseDataRefresh also compares against it to choose how elements are selected
        /// in Revit.
        /// </summary>
        protected string _multiCategoryName = "_MultiCategoryConfig";
        /// <summary>
        /// Working file names taken from the browser's controller in InitController. Configurations
        /// are copied to and from the paths appData.GetFileName gives for them.
        /// </summary>
        protected string _selectedParametersFileName;
        protected string _groupingFileName;
        /// <summary>
        /// Grouping settings deserialized from the working grouping file; its ConfigurationName
        /// decides which list entry is preselected.
        /// </summary>
        public ElementFilterSelected _elementFilterSelected;
        protected ElementBrowserModify2 _elementBrowser;
        /// <summary>
        /// Name given to the panel that holds the list and the four buttons.
        /// </summary>
        protected string panelTableLayoutControlName = "tlpPanel";


        #endregion
        #region Private

        private ExternalCommandData _commandData;
        private Document _document;
        private Common.Forms.FormShowData formShowData;

        #region Top Controls
        private TableLayoutPanel _tableLayoutPanelTopControls;
        private TableLayoutPanel _tableLayoutPanelConfigurationControls;
        /// <summary>
        /// Bound to the table built by GetSavedConfigurations. Row 0 is always a placeholder whose
        /// Value is DBNull, and the Delete, Rename and Save paths use that to tell "nothing chosen"
        /// apart.
        /// </summary>
        protected ComboBox _comboBoxSavedConfiguration;
        #region Buttons

        protected Button _buttonSaveAs;
        private Button _buttonSave;
        public Button _buttonRename;
        private Button _buttonDelete;
        /// <summary>
        /// Category folder set by GetSavedConfigurations; OpenConfiguration1 reads it, so the list
        /// must have been filled before an entry is opened.
        /// </summary>
        protected string _folder;
        /// <summary>
        /// The single category name, the multi-category folder name, or null when the browser lists
        /// no categories. Null makes Delete, Rename and SetSortFilter skip the
        /// SortFilterController.
        /// </summary>
        protected string singleCategory;
        #endregion

        #endregion
        #endregion

        #endregion
        /// <summary>
        /// Must be filled before InitSelectedElements is called.
        /// </summary>
        public List<ElementInfoCS> AllElements;


        /// <summary>
        /// The given folder becomes the root under which category folders are looked up, for
        /// example "MC" gives "MC\Walls" for a Walls-only browser.
        /// </summary>
        public MultiConfigurationController2(string ConfigurationFolder)
        {
         
            _multiConfigurationFolder = ConfigurationFolder;
        }

        #region Init

        /// <summary>
        /// Links this controller to the browser in both directions, reads the working file names,
        /// builds the bar and, if a SortFilterController exists, hooks its row filter. Only the
        /// back-reference is set when the browser's controller is not an
        /// ElementInfoControlerModify2.
        /// </summary>
        public void InitController(ref ElementBrowserModify2 elementBrowser)
        {
            _elementBrowser = elementBrowser;
            _elementBrowser.FormMultiConfigurationController = this;
            
            ElementInfoControlerModify2 Eic2 = _elementBrowser.controler as ElementInfoControlerModify2;
            if (Eic2 != null)
            {
                _groupingFileName = Eic2.groupingFileName;
                _selectedParametersFileName = Eic2.selectedParametersFileName;

                _commandData = _elementBrowser.commandData;
                _document = _elementBrowser.commandData.Application.ActiveUIDocument.Document;
                // Must happen before RefreshControls, because SetSavedConfiguration compares list
                // entries with this object's ConfigurationName.
                _elementFilterSelected = appData.DeserializeXml(typeof(ElementFilterSelected), _groupingFileName) as ElementFilterSelected;

                // Example: categories {"Walls"} gives "Walls"; {"Walls","Doors"} gives
                // "_MultiCategoryConfig"; an empty list leaves singleCategory null.
                List<string> categories = _elementBrowser.GetAllElementsCategoriesNames();
                if (categories.Count == 1)
                    singleCategory = categories[0];
                else if (categories.Count > 1)
                    singleCategory = _multiCategoryName;

            // Builds the bar and fills the list; it sets IsLoaded on success, so the SelectedIndex
            // change below reaches the change handler.
            RefreshControls();
                if (SortFilterController != null)
                {
                    // The browser raises this event and the sort/filter controller applies its row
                    // filter.
                    _elementBrowser.bidBrowser.SetRowFilterEvent += SortFilterController.SetRowFilter;

                    if (SortFilterController.FromSelection)
                    {
                        try
                        {
                            // Index 0 is the placeholder entry, so the list shows no configuration
                            // and the change handler opens nothing and disables Delete, Rename and
                            // Save. The empty catch covers a list that was never built.
                            _comboBoxSavedConfiguration.SelectedIndex = 0;
                        }
                        catch { }
                    }
                }
            }
        }
        /// <summary>
        /// Изкючителен случай, при възможност обекта да бъде наследен от друг клас, за который се съдържът тези контроли
        /// </summary>
        public virtual void RefreshControls()
        {
            try
            {
                // The bar is placed only when the browser has a control with this name; otherwise
                // nothing is built and IsLoaded stays false.
                TableLayoutPanel tlpControls = winforms.GetControlByName(_elementBrowser, "tableLayoutPanel1") as TableLayoutPanel;

                if (tlpControls != null)
                {
                    tlpControls.Margin = new Padding(0, 0, 0, 0);
                    tlpControls.Padding = new Padding(0, 0, 0, 0);

                    // The browser's own dynamic section panel is hidden; its check box is moved
                    // into the new bar further down.
                    _elementBrowser.pnDynamicSection123.Visible = false;

                    _tableLayoutPanelConfigurationControls = new TableLayoutPanel();
                    _tableLayoutPanelConfigurationControls.Name = panelTableLayoutControlName;
                    _tableLayoutPanelTopControls = new TableLayoutPanel();
                    _comboBoxSavedConfiguration = new ComboBox();
                    // Layout is suspended while children are added and resumed, then forced, once
                    // both panels are filled.
                    _tableLayoutPanelTopControls.SuspendLayout();
                    _tableLayoutPanelConfigurationControls.SuspendLayout();

                    #region initialize Controls

                    _comboBoxSavedConfiguration.Dock = DockStyle.Fill;
                    _comboBoxSavedConfiguration.FormattingEnabled = true;
                    _comboBoxSavedConfiguration.Location = new System.Drawing.Point(0, 0);
                    _comboBoxSavedConfiguration.Name = "comboBoxSavedConfiguration";
                    _comboBoxSavedConfiguration.Size = new System.Drawing.Size(300, 23);
                    _comboBoxSavedConfiguration.TabIndex = 0;
                    _comboBoxSavedConfiguration.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
                    // DropDownList stops typing, so the list's Text is always one of the bound
                    // Files captions; DeleteClick relies on that for the configuration name.
                    _comboBoxSavedConfiguration.DropDownStyle = ComboBoxStyle.DropDownList;
                    // Hooked before the DataSource is set. The handler therefore also fires while
                    // SetSavedConfiguration binds the list, and IsLoaded is what keeps those early
                    // calls from opening anything.
                    _comboBoxSavedConfiguration.SelectedIndexChanged += comboBoxSavedConfiguration_SelectedIndexChanged;
                    #region Buttons

                    _buttonSaveAs = new Button();
                    _buttonSaveAs.Dock = DockStyle.Fill;
                    _buttonSaveAs.Location = new System.Drawing.Point(0, 0);
                    _buttonSaveAs.Name = "_buttonSaveAs";
                    _buttonSaveAs.Size = new System.Drawing.Size(64, 23);
                    _buttonSaveAs.MinimumSize = new System.Drawing.Size(64, 23);
                    _buttonSaveAs.TabIndex = 0;
                    _buttonSaveAs.Text = Localization.GetString("globalCaptionSaveAs");
                    _buttonSaveAs.UseVisualStyleBackColor = true;
                    _buttonSaveAs.AutoSize = true;
                    _buttonSaveAs.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    _buttonSaveAs.Click += buttonSaveAs_Click;

                    _buttonSave = new Button();
                    _buttonSave.Dock = DockStyle.Fill;
                    _buttonSave.Location = new System.Drawing.Point(0, 0);
                    _buttonSave.Name = "_buttonSave";
                    _buttonSave.Size = new System.Drawing.Size(64, 23);
                    _buttonSave.MinimumSize = new System.Drawing.Size(64, 23);
                    _buttonSave.TabIndex = 0;
                    _buttonSave.Text = Localization.GetString("globalCaptionSave");
                    _buttonSave.UseVisualStyleBackColor = true;
                    _buttonSave.AutoSize = true;
                    _buttonSave.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    _buttonSave.Click += buttonSave_Click;

                    _buttonRename = new Button();
                    _buttonRename.Dock = DockStyle.Fill;
                    _buttonRename.Location = new System.Drawing.Point(0, 0);
                    _buttonRename.Name = "_buttonRename";
                    _buttonRename.Size = new System.Drawing.Size(64, 23);
                    _buttonRename.MinimumSize = new System.Drawing.Size(64, 23);
                    _buttonRename.TabIndex = 0;
                    _buttonRename.Text = Localization.GetString("globalCaptionRename");
                    _buttonRename.UseVisualStyleBackColor = true;
                    _buttonRename.AutoSize = true;
                    _buttonRename.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    _buttonRename.Click += buttonRename_Click;

                    _buttonDelete = new Button();
                    _buttonDelete.Dock = DockStyle.Fill;
                    _buttonDelete.Location = new System.Drawing.Point(0, 0);
                    _buttonDelete.Name = "_buttonDelete";
                    _buttonDelete.Size = new System.Drawing.Size(64, 23);
                    _buttonDelete.MinimumSize = new System.Drawing.Size(64, 23);
                    _buttonDelete.TabIndex = 0;
                    _buttonDelete.Text = Localization.GetString("globalCaptionDelete");
                    _buttonDelete.UseVisualStyleBackColor = true;
                    _buttonDelete.AutoSize = true;
                    _buttonDelete.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    _buttonDelete.Click += buttonDelete_Click;


                    #endregion
                    #endregion
                    #region _tableLayoutPanelConfigurationControls

                    _tableLayoutPanelConfigurationControls.AutoSize = true;
                    _tableLayoutPanelConfigurationControls.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    // One row of five auto-sized cells: list in column 0, then Save As, Save,
                    // Rename and Delete in columns 1 to 4.
                    _tableLayoutPanelConfigurationControls.ColumnCount = 5;
                    _tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());
                    _tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());
                    _tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());
                    _tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());
                    _tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());
                    _tableLayoutPanelConfigurationControls.Margin = new Padding(0, 0, 0, 0);
                    _tableLayoutPanelConfigurationControls.Padding = new Padding(0, 0, 0, 0);
                    _tableLayoutPanelConfigurationControls.Controls.Add(_comboBoxSavedConfiguration, 0, 0);
                    _tableLayoutPanelConfigurationControls.Controls.Add(_buttonSaveAs, 1, 0);
                    _tableLayoutPanelConfigurationControls.Controls.Add(_buttonSave, 2, 0);
                    _tableLayoutPanelConfigurationControls.Controls.Add(_buttonRename, 3, 0);
                    _tableLayoutPanelConfigurationControls.Controls.Add(_buttonDelete, 4, 0);


                    #endregion

                    #region _tableLayoutPanelTopControls

                    _tableLayoutPanelTopControls.AutoSize = true;
                    _tableLayoutPanelTopControls.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    // Six columns: the configuration panel in column 0, the check box in column 2,
                    // and the row-count label and value in columns 3 and 4. Columns 1 and 5 stay
                    // empty.
                    _tableLayoutPanelTopControls.ColumnCount = 6;
                    _tableLayoutPanelTopControls.ColumnStyles.Add(new ColumnStyle());
                    _tableLayoutPanelTopControls.ColumnStyles.Add(new ColumnStyle());
                    _tableLayoutPanelTopControls.ColumnStyles.Add(new ColumnStyle());
                    _tableLayoutPanelTopControls.ColumnStyles.Add(new ColumnStyle());
                    _tableLayoutPanelTopControls.ColumnStyles.Add(new ColumnStyle());
                    _tableLayoutPanelTopControls.ColumnStyles.Add(new ColumnStyle());

                    _tableLayoutPanelTopControls.Controls.Add(_tableLayoutPanelConfigurationControls, 0, 0);
                    // Adding this existing browser control to the new panel moves it out of its
                    // old parent, since a WinForms control has only one parent. If the control is
                    // not found the cell stays empty.
                    Control cb = winforms.GetControlByName(_elementBrowser, "checkBoxDynamicSectionBox");
                    if (cb != null)
                    {
                        cb.Dock = DockStyle.Fill;
                        _tableLayoutPanelTopControls.Controls.Add(cb, 2, 0);
                    }
                    // The row-count label and value are moved into the bar the same way as the
                    // check box.
                    _elementBrowser.labelNumberOfRows.Dock = DockStyle.Fill;
                    _elementBrowser.labelNumberOfRowsValue.Dock = DockStyle.Fill;
                    _tableLayoutPanelTopControls.Controls.Add(_elementBrowser.labelNumberOfRows, 3, 0);
                    _tableLayoutPanelTopControls.Controls.Add(_elementBrowser.labelNumberOfRowsValue, 4, 0);
                    _tableLayoutPanelTopControls.Location = new System.Drawing.Point(0, 0);
                    _tableLayoutPanelTopControls.Name = "tableLayoutPanelTopControls";
                    _tableLayoutPanelTopControls.RowCount = 1;
                    _tableLayoutPanelTopControls.RowStyles.Add(new RowStyle());
                    _tableLayoutPanelTopControls.Size = new System.Drawing.Size(608, 29);
                    _tableLayoutPanelTopControls.TabIndex = 0;

                    #endregion

                    // The whole bar goes into cell (0,0) of the browser's layout panel.
                    tlpControls.Controls.Add(_tableLayoutPanelTopControls, 0, 0);

                    _tableLayoutPanelConfigurationControls.ResumeLayout(false);
                    _tableLayoutPanelConfigurationControls.PerformLayout();
                    _tableLayoutPanelTopControls.ResumeLayout(false);
                    _tableLayoutPanelTopControls.PerformLayout();

                    // The list is filled and the button states set before IsLoaded becomes true,
                    // so the preselection made while filling does not open a configuration.
                    SetSavedConfiguration();
                    SetConfigurationControls();
                    IsLoaded = true;
                }
            }
            catch (Exception ex)
            {
                debug.WriteLine(" RefreshControls()  ", ex);
            }
        }
        /// <summary>
        /// Rebinds the list to a fresh configuration table and selects the entry whose Files
        /// caption equals the stored ConfigurationName. If several captions match, the last one
        /// stays selected. When GetSavedConfigurations returns null the list is left empty.
        /// </summary>
        public void SetSavedConfiguration()
        {
            try
            {
                // The DataSource is cleared first because Items.Clear is not allowed on a
                // data-bound ComboBox.
                _comboBoxSavedConfiguration.DataSource = null;
                _comboBoxSavedConfiguration.Items.Clear();
                DataTable dt = GetSavedConfigurations("sp_");
                if (dt != null)
                {
                    // DataSource is set before ValueMember; until ValueMember is set,
                    // SelectedValue is the row view itself, which the change handler uses to
                    // return early.
                    _comboBoxSavedConfiguration.DataSource = dt.DefaultView;
                    _comboBoxSavedConfiguration.DisplayMember = "Files";
                    _comboBoxSavedConfiguration.ValueMember = "Value";
                }
                // Example: ConfigurationName "Doors" and entries [placeholder, "Doors"] gives
                // SelectedIndex 1.
                for (int i = 0; i < _comboBoxSavedConfiguration.Items.Count; i++)
                {
                    DataRowView dr = _comboBoxSavedConfiguration.Items[i] as DataRowView;
                    if (dr[_comboBoxSavedConfiguration.DisplayMember].ToString() == _elementFilterSelected.ConfigurationName)
                    {
                        _comboBoxSavedConfiguration.SelectedIndex = i;
                    }
                }
            }
            catch (Exception ex)
            {
                debug.WriteLine(" SetSavedConfiguration()  ", ex);
            }

        }

        /// <summary>
        /// Builds the list table with columns FullPath, Files (display text), Value (configuration
        /// name) and IsDefault. Row 0 is the placeholder, then any default configurations, then one
        /// row per file in the category folder whose name starts with filePrefix. Returns null when
        /// the browser has no categories or when anything throws.
        /// </summary>
        private DataTable GetSavedConfigurations(string filePrefix)
        {
            try
            {
                // Same category rule as InitController, repeated here so the folder follows the
                // browser's current categories.
                List<string> categories = _elementBrowser.GetAllElementsCategoriesNames();

                string categoryName = null;
                if (categories.Count == 1)
                {
                    categoryName = categories[0];
                }
                else if (categories.Count > 1)
                {
                    categoryName = _multiCategoryName;
                }

                if (categoryName != null)
                {
                    // Saved for OpenConfiguration1, which builds its file paths from this folder.
                    _folder = Path.Combine(_multiConfigurationFolder, categoryName);
                    string categoryDir = appData.GetFileName(_folder);
                    string[] files = null;

                    // A folder that does not exist or cannot be read leaves files null; the list
                    // then holds only the placeholder and any default rows.
                    try
                    {
                        files = Directory.GetFiles(categoryDir);
                    }
                    catch
                    {

                    }
                    DataTable dtSavedConfiguration = new DataTable();
                    dtSavedConfiguration.Columns.Add("FullPath");
                    dtSavedConfiguration.Columns.Add("Files");
                    dtSavedConfiguration.Columns.Add("Value");
                    dtSavedConfiguration.Columns.Add("IsDefault", typeof(bool));
                    string pleaseSelectConfigurationCaption = Localization.GetString("globalCaptionPleaseSelectConfiguration");
                    // Only FullPath and Files are given, so Value stays DBNull; this is the marker
                    // that later disables Delete, Rename and Save.
                    dtSavedConfiguration.Rows.Add(null, pleaseSelectConfigurationCaption);
                    ElementInfoControlerModify2 Eic2 = _elementBrowser.controler as ElementInfoControlerModify2;
                    if (Eic2 != null && Eic2.DefaultConfiguration != null)
                    {
                        // Rows are added by the default configuration object; the change handler
                        // opens a row with an empty Value only when its IsDefault is true.
                        Eic2.DefaultConfiguration.AddDefaultConfigurations(ref dtSavedConfiguration);
                    }

                    // The placeholder makes Rows.Count at least 1, so the table is returned
                    // whenever a category name was found.
                    if (files != null && files.Length > 0 || dtSavedConfiguration.Rows.Count >= 1)
                    {

                        if (files != null)
                        {
                            foreach (string file in files)
                            {
                                try
                                {
                                    string f = Path.GetFileName(file);
                                    // A file name shorter than the prefix throws in Substring and
                                    // is skipped by the empty catch. Names such as "sg_Doors.xml"
                                    // fail the comparison, so each configuration appears once.
                                    if (f.Substring(0, filePrefix.Length) == filePrefix)
                                    {
                                        // Example: "sp_Doors.xml" with prefix "sp_" gives "Doors",
                                        // used as both the display caption and the value.
                                        string fileName = Path.GetFileNameWithoutExtension(f).Substring(filePrefix.Length);
                                        dtSavedConfiguration.Rows.Add(file, fileName, fileName);
                                    }
                                }
                                catch
                                {

                                }

                            }
                        }
                        GC.Collect();
                        return dtSavedConfiguration;
                    }
                }
            }
            catch (Exception ex)
            {
                debug.WriteLine(" GetSavedConfigurations(string filePrefix)  ", ex);
            }

            return null;
        }
        /// <summary>
        /// Enables the configuration panel when there is exactly one category; for other counts its
        /// Enabled state is left as it is. Delete, Rename and Save are disabled while the
        /// placeholder is selected and enabled for any other entry.
        /// </summary>
        public void SetConfigurationControls()
        {
            try
            {
                List<string> categories = _elementBrowser.GetAllElementsCategoriesNames();
                if (categories.Count == 1)
                {
                    _tableLayoutPanelConfigurationControls.Enabled = true;
                }

                    DataRowView dr = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (dr != null)
                {
                    // Only the placeholder has a DBNull Value; if nothing is selected the buttons
                    // are left unchanged.
                    if (dr["Value"] == DBNull.Value)
                    {
                        _buttonDelete.Enabled = false;
                        _buttonRename.Enabled = false;
                        _buttonSave.Enabled = false;
                    }
                    else
                    {
                        _buttonDelete.Enabled = true;
                        _buttonRename.Enabled = true;
                        _buttonSave.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                debug.WriteLine(" SetConfigurationControls()  ", ex);
            }
        }

        #endregion
        #region ToolStripMenu/Buttons Implementation

        /// <summary>
        /// Not hooked up within this class; it opens the dialog list of saved "sp_" configurations.
        /// </summary>
        private void miOpen_Click(object sender, EventArgs e)
        {
            OpenConfiguration("sp_", Localization.GetString("globalCaptionSavedConfigurations"));
        }
        /// <summary>
        /// Not hooked up within this class; it runs the same Save As flow as the button.
        /// </summary>
        private void miSave_Click(object sender, EventArgs e)
        {
            SaveFileAs();
        }

        /// <summary>
        /// Asks for a name, refuses it if its "sp_" file already exists, then copies the working
        /// files to the new pair, stores the sort/filter state and refreshes. A cancelled dialog or
        /// an empty name does nothing.
        /// </summary>
        public virtual void SaveFileAs()
        {
            string configurationName = null;
            FormGetValue fgt = new FormGetValue(_buttonSaveAs.Text, typeof(string), Localization.GetString("messageEnterConfigurationName"));
            if (fgt.ShowDialog() == DialogResult.OK)
            {
                configurationName = fgt.ReturnValue as string;
            }
            if (!string.IsNullOrEmpty(configurationName))
            {
                string dspFFN = null;
                string dsgFFN = null;
                GetFiles(configurationName, out dspFFN, out dsgFFN);
                // Only the "sp_" file is checked, so an existing configuration is never
                // overwritten here.
                if (File.Exists(dspFFN))
                {
                    Utilities.Utilities.ShowText(Localization.GetString("messageConfiguration001", configurationName));
                    return;
                }

                // These are the working files; the saved pair is copied from them.
                string spFFN = appData.GetFileName(_selectedParametersFileName);
                string sgFFN = appData.GetFileName(_groupingFileName);
                // Called on the working grouping file before it is copied, so the saved grouping
                // file carries the new name. SetSavedConfiguration later matches list entries
                // against that name.
                ElementFilterSelected.SetConfigurationName(sgFFN, configurationName);
                inOut.CopyFile(spFFN, dspFFN);
                inOut.CopyFile(sgFFN, dsgFFN);
                // The sort/filter state is stored as "<name>.xml" under singleCategory by the
                // SortFilterController.
                SerializeSortFilterController(configurationName);

                if (SortFilterController != null)
                {
                    SortFilterController.FromSelection = false;
                }

                CloseDataRefresh();
            }
        }
        /// <summary>
        /// Builds the full paths of a configuration's pair for the current category. Example:
        /// "Doors" with folder "MC" and one category "Walls" gives "MC\Walls\sp_Doors.xml" and
        /// "MC\Walls\sg_Doors.xml", each passed through appData.GetFileName. Both outputs stay null
        /// when there are no categories or when an exception is caught.
        /// </summary>
        protected void GetFiles(string configurationName, out string dspFFN, out string dsgFFN)
        {
            dspFFN = null;
            dsgFFN = null;
            try
            {
                List<string> categories = _elementBrowser.GetAllElementsCategoriesNames();
                string categoryName = null;
                if (categories.Count == 1)
                {
                    categoryName = categories[0];
                }
                else if (categories.Count > 1)
                {
                    categoryName = _multiCategoryName;
                }
                // Callers then pass these nulls to File.Exists, DeleteFile or CopyFile.
                if (categoryName != null)
                {
                    string categoryDir = Path.Combine(_multiConfigurationFolder, categoryName);
                    string dspFN = Path.Combine(categoryDir, "sp_" + configurationName + ".xml");
                    string dsgFN = Path.Combine(categoryDir, "sg_" + configurationName + ".xml");
                    dspFFN = appData.GetFileName(dspFN);
                    dsgFFN = appData.GetFileName(dsgFN);
                }

            }
            catch (Exception ex)
            {
                debug.WriteLine(" GetFiles(string configurationName, out string dspFFN, out string dsgFFN)  ", ex);
            }
        }

        /// <summary>
        /// Works only with exactly one category. It lists that folder's files starting with
        /// filePrefix, sorted by caption, in a dialog whose context menu can delete entries. On OK
        /// with exactly one row selected, the chosen pair is copied over the working files and the
        /// form is refreshed.
        /// </summary>
        private void OpenConfiguration(string filePrefix, string formCaption)
        {
            try
            {
                List<string> categories = _elementBrowser.GetAllElementsCategoriesNames();
                if (categories.Count == 1)
                {
                    string categoryDir = Path.Combine(_multiConfigurationFolder, categories[0]);
                    string categoryDirNorm = appData.GetFileName(categoryDir);
                    string[] files = Directory.GetFiles(categoryDirNorm);
                    DataTable dt = new DataTable();
                    dt.Columns.Add("FullPath");
                    dt.Columns.Add("Files");
                    foreach (string file in files)
                    {
                        try
                        {
                            string f = Path.GetFileName(file);
                            if (f.Substring(0, filePrefix.Length) == filePrefix)
                            {
                                dt.Rows.Add(file, Path.GetFileNameWithoutExtension(f).Substring(filePrefix.Length));
                            }
                        }
                        catch
                        {

                        }

                    }
                    // Sorting the default view orders the dialog rows by caption, for example
                    // "Beams" before "Doors".
                    dt.DefaultView.Sort = "Files";
                    GC.Collect();

                    string columnCaption = Localization.GetString("globalCaptionFiles");
                    formShowData = new Common.Forms.FormShowData(dt.DefaultView, formCaption,
                        forms.DataGridViewSelectionMode.FullRowSelect,
                        new bool[] { false, true }, new int[] { 10, 250 }, new string[] { "FullPath", columnCaption },
                        1, new System.Drawing.Size(550, 300));

                    formShowData.dataGrid.ColumnHeadersVisible = false;

                    ToolStripMenuItem miDeleteSelectedConfigurations = new ToolStripMenuItem();
                    miDeleteSelectedConfigurations.Name = "miDeleteSelectedConfigurations";
                    miDeleteSelectedConfigurations.Size = new System.Drawing.Size(118, 22);
                    miDeleteSelectedConfigurations.Text = Localization.GetString("menuItemDeleteSelectedConfigurations");
                    miDeleteSelectedConfigurations.Click += miDeleteSelectedConfigurations_Click;
                    // The delete item is added to the grid's context menu, so deletion happens
                    // while the dialog is still open.
                    ContextMenuStrip cms = formShowData.InitGridContextMenuStrip();
                    cms.Items.Add(miDeleteSelectedConfigurations);

                    formShowData.ShowDialog();
                    // With no row or with several rows selected, OK changes nothing.
                    if (formShowData.DialogResult == DialogResult.OK && formShowData.dataGrid.SelectedRows.Count == 1)
                    {
                        DataGridViewRow dr = formShowData.dataGrid.SelectedRows[0];
                        string configurationName = dr.Cells["Files"].Value.ToString();

                        string dspFN = Path.Combine(categoryDir, "sp_" + configurationName + ".xml");
                        string dsgFN = Path.Combine(categoryDir, "sg_" + configurationName + ".xml");
                        string dspFFN = appData.GetFileName(dspFN);
                        string dsgFFN = appData.GetFileName(dsgFN);
                        // The Delete action is passed so that an existing working file is handled
                        // before the copy overwrites it.
                        string spFFN = appData.GetFileName(_selectedParametersFileName, appData.FileExistsAction.Delete);
                        string sgFFN = appData.GetFileName(_groupingFileName, appData.FileExistsAction.Delete);
                        inOut.CopyFile(dspFFN, spFFN);
                        inOut.CopyFile(dsgFFN, sgFFN);
                        CloseDataRefresh();
                    }
                }
            }
            catch (Exception ex)
            {
                debug.WriteLine(" ProceedFiles(string dirNorm)  ", ex);
            }
        }

        /// <summary>
        /// Deletes the FullPath file of each row that has a selected cell, then removes those rows
        /// from the dialog grid. A row whose delete throws is skipped and stays in the grid.
        /// </summary>
        private void miDeleteSelectedConfigurations_Click(object sender, EventArgs e)
        {
            try
            {
                if (formShowData != null)
                {
                    // A set, because several selected cells in one row would otherwise queue that
                    // row more than once.
                    HashSet<int> indexes = new HashSet<int>();
                    DataGridView grid = formShowData.dataGrid;
                    foreach (DataGridViewCell cell in grid.SelectedCells)
                    {
                        try
                        {
                            string file = cell.OwningRow.Cells["FullPath"].Value.ToString();
                            File.Delete(file);
                            indexes.Add(cell.OwningRow.Index);
                        }
                        catch
                        {

                        }
                    }
                    try
                    {
                        // Removing the highest index first keeps the lower indexes valid. Example:
                        // rows 2 and 5 are removed as 5 and then 2.
                        foreach (var index in indexes.OrderByDescending(i => i))
                        {
                            grid.Rows.RemoveAt(index);
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                debug.WriteLine(" miDeleteSelectedConfigurations_Click(object sender, EventArgs e)  ", ex);
            }
        }
        /// <summary>
        /// Reacts only after IsLoaded. A row view as SelectedValue means the binding is half set
        /// up, so nothing happens. A non-empty value opens that saved pair, and an empty value
        /// opens the row's FullPath only if IsDefault is true. The button states are refreshed
        /// afterwards.
        /// </summary>
        public virtual void comboBoxSavedConfiguration_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (IsLoaded)
                {
                    if (_comboBoxSavedConfiguration.SelectedValue is DataRowView)
                    {
                        return;
                    }
                    else if (!string.IsNullOrEmpty(_comboBoxSavedConfiguration.SelectedValue.ToString()))
                    {
                        // The value is the configuration name without prefix or extension, for
                        // example "Doors".
                        OpenConfiguration1(_comboBoxSavedConfiguration.SelectedValue.ToString());
                    }
                    else
                    {
                        // Reached for the placeholder and for default rows; the placeholder's
                        // DBNull value converts to an empty string.
                        DataRowView drv = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                        if (drv != null && dataSetUtils.GetValueBool(drv.Row, "IsDefault"))
                        {
                            // For a default row, FullPath names its selected-parameters file.
                            OpenConfigurationDefault(drv["FullPath"].ToString());
                        }
                    }
                    SetConfigurationControls();
                }
            }
            catch (Exception ex)
            {
                debug.WriteLine(" comboBoxSavedConfiguration_SelectedIndexChanged(object sender, EventArgs e)  ", ex);
            }
        }
        /// <summary>
        /// Copies "sp_&lt;name&gt;.xml" and "sg_&lt;name&gt;.xml" from the folder last set by
        /// GetSavedConfigurations over the working files, clears FromSelection and refreshes.
        /// </summary>
        protected void OpenConfiguration1(string configurationName)
        {
            string dspFN = Path.Combine(_folder, "sp_" + configurationName + ".xml");
            string dsgFN = Path.Combine(_folder, "sg_" + configurationName + ".xml");

            string dspFFN = appData.GetFileName(dspFN);
            string dsgFFN = appData.GetFileName(dsgFN);

            // The Delete action is passed so that an existing working file is handled before the
            // copy.
            string spFFN = appData.GetFileName(_selectedParametersFileName, appData.FileExistsAction.Delete);
            string sgFFN = appData.GetFileName(_groupingFileName, appData.FileExistsAction.Delete);
            inOut.CopyFile(dspFFN, spFFN);
            inOut.CopyFile(dsgFFN, sgFFN);
            if (SortFilterController != null)
            {
                SortFilterController.FromSelection = false;
            }
            CloseDataRefresh();
        }
        /// <summary>
        /// Opens a default configuration from its selected-parameters file, whose grouping file
        /// must sit beside it with a "grouping_" prefix.
        /// </summary>
        protected void OpenConfigurationDefault(string fileName)
        {
            string spFFN = fileName;
            string directoryName = Path.GetDirectoryName(fileName);
            // Example: "D:\cfg\Walls.xml" gives "D:\cfg\grouping_Walls.xml".
            string sgFN = "grouping_" + Path.GetFileName(fileName);
            string sgFFN = Path.Combine(directoryName, sgFN);
            string outSpFFN = appData.GetFileName(_selectedParametersFileName, appData.FileExistsAction.Delete);
            string outSgFFN = appData.GetFileName(_groupingFileName, appData.FileExistsAction.Delete);
            inOut.CopyFile(spFFN, outSpFFN);
            inOut.CopyFile(sgFFN, outSgFFN);
            CloseDataRefresh();
        }
        /// <summary>
        /// Exceptions from the Save As flow are only logged.
        /// </summary>
        private void buttonSaveAs_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileAs();
            }
            catch (Exception ex)
            {
                debug.WriteLine(" buttonSaveAs_Click(object sender, EventArgs e)  ", ex);
            }
        }
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            DeleteClick();
        }
        /// <summary>
        /// Deletes the selected saved configuration's pair and its sort/filter state, resets the
        /// list to the placeholder and refreshes. Nothing happens while the placeholder is
        /// selected.
        /// </summary>
        public virtual void DeleteClick()
        {
            try
            {
                DataRowView dr = _comboBoxSavedConfiguration.SelectedItem as DataRowView;

                // The empty branch is the "placeholder selected" case; the else branch runs for
                // real entries and when nothing is selected.
                if (dr != null && dr["Value"] == DBNull.Value)
                {

                }
                else
                {
                    // Text equals the Files caption, which for saved files is the same as the
                    // configuration name.
                    string configurationName = _comboBoxSavedConfiguration.Text;
                    string dspFFN = null;
                    string dsgFFN = null;
                    GetFiles(configurationName, out dspFFN, out dsgFFN);
                    // Selecting the placeholder first runs the change handler, which opens nothing
                    // and disables the buttons before the files go.
                    _comboBoxSavedConfiguration.SelectedIndex = 0;
                    inOut.DeleteFile(dspFFN);
                    inOut.DeleteFile(dsgFFN);
                    // The sort/filter state is keyed by category and name, so it is skipped when
                    // no category is known.
                    if (SortFilterController != null && !string.IsNullOrEmpty(singleCategory))
                    {
                        SortFilterController.Delete(singleCategory, configurationName);                        
                    }
                    CloseDataRefresh();
                }
            }
            catch (Exception ex)
            {
                debug.WriteLine(" buttonDelete_Click(object sender, EventArgs e)  ", ex);
            }
        }

        private void buttonRename_Click(object sender, EventArgs e)
        {
            RenameClick();
        }
        /// <summary>
        /// Renames the selected saved configuration. The new pair is written from the current
        /// working files rather than moved from the old pair, so it holds the current state.
        /// Requires the placeholder plus at least one entry, and does nothing for the placeholder
        /// or for a cancelled or empty name.
        /// </summary>
        public virtual void RenameClick()
        {
            try
            {

                // Two items means the placeholder plus at least one configuration.
                if (_comboBoxSavedConfiguration.Items.Count >= 2)
                {
                    string oldConfigurationName = null;
                    DataRowView dr = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                    if (dr["Value"] == DBNull.Value)
                    {

                    }
                    else
                    {
                        // Value holds the bare name, for example "Doors".
                        oldConfigurationName = dr["Value"].ToString();
                        string newConfigurationName = null;
                        FormGetValue fgt = new FormGetValue(_buttonRename.Text, typeof(string), Localization.GetString("messageEnterConfigurationName"));
                        if (fgt.ShowDialog() == DialogResult.OK)
                        {
                            newConfigurationName = fgt.ReturnValue as string;
                        }
                        if (!string.IsNullOrEmpty(newConfigurationName))
                        {
                            string dspFFN = null;
                            string dsgFFN = null;
                            // The case-insensitive comparison lets a change of case alone, such as
                            // "doors" to "Doors", pass the existence check.
                            GetFiles(newConfigurationName, out dspFFN, out dsgFFN);
                            // A name used by another saved setup is refused, as in Save As.
                            if (!string.Equals(newConfigurationName, oldConfigurationName, StringComparison.OrdinalIgnoreCase) && File.Exists(dspFFN))
                            {
                                Utilities.Utilities.ShowText(Localization.GetString("messageConfiguration001", newConfigurationName));
                                return;
                            }
                            GetFiles(oldConfigurationName, out dspFFN, out dsgFFN);
                            // The old files are deleted before the new ones are written.
                            inOut.DeleteFile(dspFFN);
                            inOut.DeleteFile(dsgFFN);

                            string spFFN = appData.GetFileName(_selectedParametersFileName);
                            string sgFFN = appData.GetFileName(_groupingFileName);
                            // As in SaveFileAs, the new name goes into the working grouping file
                            // before it is copied.
                            ElementFilterSelected.SetConfigurationName(sgFFN, newConfigurationName);
                            GetFiles(newConfigurationName, out dspFFN, out dsgFFN);
                            inOut.CopyFile(spFFN, dspFFN);
                            inOut.CopyFile(sgFFN, dsgFFN);
                            // The stored sort/filter state is renamed to follow the files when a
                            // category is known.
                            if (SortFilterController != null && !string.IsNullOrEmpty(singleCategory))
                            {
                                SortFilterController.Rename(singleCategory, oldConfigurationName, newConfigurationName);
                            }
                            CloseDataRefresh();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                debug.WriteLine(" buttonRename_Click(object sender, EventArgs e)  ", ex);
            }
        }
        private void buttonSave_Click(object sender, EventArgs e)
        {
            SaveClick();
        }
        /// <summary>
        /// Overwrites the selected saved configuration with the working files and the current
        /// sort/filter state. It falls back to Save As when only the placeholder is listed or
        /// selected, and unlike Save As it does not refresh the form.
        /// </summary>
        public virtual void SaveClick()
        {
            try
            {
                // Fewer than two items means the list holds only the placeholder, or nothing.
                if (_comboBoxSavedConfiguration.Items.Count < 2)
                {
                    SaveFileAs();
                }
                else
                {
                    DataRowView dr = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                    if (dr != null)
                    {
                        if (dr["Value"] == DBNull.Value)
                        {
                            SaveFileAs();
                        }
                        else
                        {
                            string configurationName = dr["Value"].ToString();
                            string dspFFN = null;
                            string dsgFFN = null;
                            // Paths come from the current category, so the pair is rewritten in
                            // the folder the list was built from, as long as the categories have
                            // not changed.
                            GetFiles(configurationName, out dspFFN, out dsgFFN);
                            inOut.DeleteFile(dspFFN);
                            inOut.DeleteFile(dsgFFN);
                            string spFFN = appData.GetFileName(_selectedParametersFileName);
                            string sgFFN = appData.GetFileName(_groupingFileName);
                            ElementFilterSelected.SetConfigurationName(sgFFN, configurationName);
                            inOut.CopyFile(spFFN, dspFFN);
                            inOut.CopyFile(sgFFN, dsgFFN);
                            // SelectedValue is the same name as configurationName, so the
                            // sort/filter state is stored as "<name>.xml".
                            SerializeSortFilterController(_comboBoxSavedConfiguration.SelectedValue.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                debug.WriteLine(" buttonSave_Click(object sender, EventArgs e)  ", ex);
            }
        }

        #endregion

        /// <summary>
        /// Applies the stored sort and filter for the selected configuration to the browser grid
        /// and updates the row count. It is skipped when there is no SortFilterController, when
        /// FromSelection is set, or when no category is known.
        /// </summary>
        public void SetSortFilter()
        {
            if (SortFilterController != null)
            {
                if (SortFilterController.FromSelection)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(singleCategory))
                {
                    try
                    {
                        // Example: category "Walls" with "Doors" selected loads "Doors.xml" for
                        // "Walls". Any exception, such as one from a missing state, is ignored.
                        SortFilterController.SetSortAndFilter(ref _elementBrowser.bidBrowser, singleCategory, _comboBoxSavedConfiguration.SelectedValue.ToString() + ".xml");
                        // The row count is read after the filter is applied, so the label shows
                        // the filtered count.
                        _elementBrowser.SetRowsCountCallBack(_elementBrowser.bidBrowser.dataGridView.RowCount, null);
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Stores the grid's sort/filter state as "&lt;name&gt;.xml" under singleCategory, which
        /// may be the multi-category folder name.
        /// </summary>
        protected void SerializeSortFilterController(string serializationName)
        {
            if (SortFilterController != null)
            {
                SortFilterController.Serialize(singleCategory, serializationName + ".xml", _elementBrowser.bidBrowser);
            }
        }
        /// <summary>
        /// Clears FromSelection, then, if the host form implements IExitCodes, selects elements in
        /// Revit and asks that form to close and refresh. Without such a form only FromSelection
        /// changes.
        /// </summary>
        public virtual void CloseDataRefresh()
        {
            if (SortFilterController != null)
            {
                SortFilterController.FromSelection = false;
            }
            IExitCodes par = _elementBrowser.FindForm() as IExitCodes;
            if (par != null)
            {
                // With several categories every element is selected; otherwise only the elements
                // in the grid are.
                if (singleCategory == _multiCategoryName)
                {
                    _elementBrowser.SelectAllElementsInRevit();
                }
                else
                {
                    _elementBrowser.SelectGridViewElementsInRevit();
                }
                par.CloseDataRefresh();
            }
        }

        /// <summary>
        /// Filled only by InitSelectedElements.
        /// </summary>
        public HashSet<ElementInfoCS> SelectedElements;
        /// <summary>
        /// Replaces SelectedElements with a new set holding every entry of AllElements, so all
        /// elements count as selected. Entries the HashSet treats as equal are kept once.
        /// </summary>
        public void InitSelectedElements()
        {
            SelectedElements = new HashSet<ElementInfoCS>();

            foreach (ElementInfoCS eis in AllElements)
            {
                SelectedElements.Add(eis);
            }
        }
    }

}
