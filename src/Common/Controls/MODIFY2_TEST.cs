/*
 * A Windows Forms dialog that hosts an ElementBrowserModify2 grid of Revit elements, with Cancel,
 * OK and Adjust View buttons placed in the browser's own button row. Each ShowDialog-style entry
 * point follows the same path. It collects elements and their categories (from the current
 * selection, a caller's element dictionary or prepared lists), rejects categories outside
 * CategoryIds, and picks a parameter XML file and caption suffix. It then works out field groups
 * and initialises the browser, its controller and an optional multi-configuration controller, and
 * finally shows the form modally or returns so the caller can show it. A FormController set before
 * these calls replaces the default controllers and decides the XML file. Window position, size and
 * splitter distance sit in static fields, so a later instance in the same process reopens where
 * the last one closed, and callers read DialogResult and ExitCode to tell the closing paths apart.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Gui.Forms;
using PelreLia.Revit.BID.LorroZo.Utilities;
using PelreLia.Revit.BID.LorroZo.Common.Controls.DataSerializations;
using PelreLia.Revit.BID.LorroZo.BID.Controllers;
using System.Xml.Serialization;
using PelreLia.Revit.BID.LorroZo.BID;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers;
using PelreLia.Revit.BID.LorroZo.Common.Interfaces;
namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    public class MODIFY2_TEST : Form, F1Help, IExitCodes
    {
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.Button buttonAdjustView;
        public System.Windows.Forms.Button buttonCancel;
        public System.Windows.Forms.Button buttonOK;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanelSuper;
        public ElementBrowserModify2 elementBrowser;
        /// <summary>
        /// Marks where the base caption ends and the category suffix begins;
        /// SelectedCategoriesChanged searches for its first occurrence, and every ShowDialog
        /// variant appends it before the category name.
        /// </summary>
        string formCaptionSeparator;
        private System.Windows.Forms.ToolStripMenuItem menuItemUpdateRoomSpace;
        private System.Windows.Forms.ToolStripMenuItem menuItemInsertSpaceBySelectedRooms;
        /// <summary>
        /// Set only by the four-argument constructor and otherwise left as the empty string from
        /// the default constructor.
        /// </summary>
        public string _initialDirectory;
        public string _initialFile;
        private bool collectAssemblyCategories;
        /// <summary>
        /// Together with locationY, height and width, written by MODIFY2_TEST_FormClosing and read
        /// by SetPosition. Because the fields are static, every instance shares them for the life
        /// of the process, and a locationX of 0 is read as nothing saved yet.
        /// </summary>
        private static int locationX;
        private static int locationY;
        private static int height;
        private static int width;
        /// <summary>
        /// Splitter position of the browser's split container, saved on closing and restored on
        /// load; both accesses are wrapped in try blocks, so a failure leaves the previous value or
        /// the designer default.
        /// </summary>
        private static int splitterDistance;
        /// <summary>
        /// Kept from the last ShowDialog call or SetCommandData; CloseDataRefresh uses it to reach
        /// the active UI document.
        /// </summary>
        private ExternalCommandData commandData;
        /// <summary>
        /// Category caption suffix. It is filled directly by the ShowDialog variants or by
        /// reference through the controller and browser Init calls, forced to "" when null, and
        /// appended to Text when not blank.
        /// </summary>
        private string selectedCategoriesName;
        public bool _createAdditionalMenuForDataReader;
        private bool _createUpdateRoomSpaceMenuItem;
        /// <summary>
        /// Integer category ids the selection may contain; null accepts any category. It is also
        /// handed to the controller and browser Init calls, so the same set limits what they list.
        /// </summary>
        public HashSet<int> CategoryIds;
        public bool insertion;
        /// <summary>
        /// When true, Adjust View only minimizes the form; when false, it closes it.
        /// </summary>
        public bool MinimizeFormOnAdjustView;
        /// <summary>
        /// When true, every activation of the form, such as returning focus from Revit, re-selects
        /// the browser's elements in the project.
        /// </summary>
        public bool RefreshActiveViewAfterFormIsActivated;
        public string LibraryLocation;
        /// <summary>
        /// When set before a ShowDialog call, it chooses the parameter XML file, is re-initialised
        /// with the grouping and parameter file names and becomes the browser's controller. When
        /// null, each call builds its own default controller.
        /// </summary>
        public ElementInfoControlerModify2 FormController;
        /// <summary>
        /// Optional controller initialised against the browser after the main controller. When its
        /// AllElements is set, ShowDialog(commandData, ...) shows its element lists instead of the
        /// freshly collected ones, and CloseDataRefresh refills it for that purpose.
        /// </summary>
        public MultiConfigurationController2 FormMultiConfigurationController;
        /// <summary>
        /// Stays null unless the list constructor receives a non-empty list; GetAgregattedGroups
        /// copies it onto the controller only in that case.
        /// </summary>
        private List<ParameterInfo> FormDefaultParameters;
        public string BidLibraryLocation;
        /// <summary>
        /// Set by Adjust View and CloseDataRefresh so callers can tell those closes from OK and
        /// Cancel, which leave it untouched.
        /// </summary>
        public FormExitCodes ExitCode;
        /// <summary>
        /// When true, the Shown handler asks the browser to restore its saved state.
        /// </summary>
        public bool RestoreState;
        /// <summary>
        /// Callback stored by ShowDialogOPENINGS2MODLESS and invoked with true by
        /// RefreshCutOpeningStructuralData before the tree is rebuilt.
        /// </summary>
        private Action<bool> RefreshChangesCutOpening;

        /// <summary>
        /// Disposes the designer container only on an explicit Dispose call, then lets the base
        /// form release its own controls.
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
        /// Builds the designer layout while layout is suspended, so positions are computed once on
        /// resume. The button panel is added to the browser's bidBrowser.tableLayoutPanelButtons at
        /// column 4, row 0, so the browser must exist before that line. Its RightToLeft setting
        /// mirrors the columns, which places Cancel (column 0) rightmost, OK to its left and Adjust
        /// View further left. The form-level Load, Shown, FormClosing and HelpRequested handlers
        /// are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelSuper = new System.Windows.Forms.TableLayoutPanel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.elementBrowser = new ElementBrowserModify2();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonAdjustView = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelSuper.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(3, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(75, 23);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // elementBrowser
            // 
            this.elementBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementBrowser.Location = new System.Drawing.Point(9, 9);
            this.elementBrowser.bidBrowser.tableLayoutPanelButtons.Controls.Add(this.tableLayoutPanel1, 4, 0);
            this.elementBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.elementBrowser.Name = "elementBrowser";
            this.elementBrowser.Size = new System.Drawing.Size(10, 10);
            this.elementBrowser.TabIndex = 0;
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new System.Drawing.Point(84, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(75, 23);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonAdjustView
            // 
            this.buttonAdjustView.AutoSize = true;
            this.buttonAdjustView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonAdjustView.Location = new System.Drawing.Point(84, 3);
            this.buttonAdjustView.MinimumSize = new System.Drawing.Size(75, 23);
            this.buttonAdjustView.Name = "buttonAdjustView";
            this.buttonAdjustView.Size = new System.Drawing.Size(75, 23);
            this.buttonAdjustView.TabIndex = 0;
            this.buttonAdjustView.Text = "Adjust View";
            this.buttonAdjustView.UseVisualStyleBackColor = true;
            this.buttonAdjustView.Click += new System.EventHandler(this.buttonAdjustView_Click);
            // 
            // tableLayoutPanelSuper
            // 
            this.tableLayoutPanelSuper.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelSuper.Padding = new System.Windows.Forms.Padding(8, 8, 8, 4);
            this.tableLayoutPanelSuper.AutoSize = true;
            this.tableLayoutPanelSuper.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelSuper.ColumnCount = 1;
            this.tableLayoutPanelSuper.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelSuper.Controls.Add(this.elementBrowser, 0, 0);
            this.tableLayoutPanelSuper.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanelSuper.Name = "tableLayoutPanelSuper";
            this.tableLayoutPanelSuper.RowCount = 1;
            this.tableLayoutPanelSuper.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelSuper.Size = new System.Drawing.Size(10, 10);
            this.tableLayoutPanelSuper.TabIndex = 10;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonOK, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonAdjustView, 2, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(745, 326);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(162, 29);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // MODIFY2_TEST
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(914, 377);
            this.Controls.Add(this.tableLayoutPanelSuper);
            this.Name = "MODIFY2_TEST";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "MODIFY2_TEST";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MODIFY2_TEST_FormClosing);
            this.Load += new System.EventHandler(this.MODIFY2_TEST_Load);
            this.Shown += new System.EventHandler(this.MODIFY2_TEST_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OpenHelp);
            this.tableLayoutPanelSuper.ResumeLayout(false);
            this.tableLayoutPanelSuper.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Sets the caption separator and empty initial paths before InitializeComponent, so the
        /// other constructors, which chain to this one, can overwrite them afterwards.
        /// </summary>
        public MODIFY2_TEST()
        {

            formCaptionSeparator = " - ";
            _initialDirectory = string.Empty;
            _initialFile = string.Empty;
            insertion=true;
            InitializeComponent();

            // Localization and event hookups run only outside the designer, so the form can still
            // be opened in the Visual Studio designer without the localization resources or a live
            // browser.
            if (!this.DesignMode)
            {
                Ac.Mui.Localization.SetControlsText(this);
                Ac.Mui.Localization.SetControlText(elementBrowser.bidBrowser);
                // The browser raises this event with the new category name as sender, and the
                // handler rewrites the caption suffix.
                elementBrowser.SelectedCategoriesChanged += new EventHandler(this.SelectedCategoriesChanged);
                elementBrowser.bidBrowser.cmGrid.Opening += cmGrid_Opening;
            }
        }
        /// <summary>
        /// Calls the base first so the normal Activated event still fires, then optionally
        /// re-selects elements.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            if (RefreshActiveViewAfterFormIsActivated)
            {
                // Runs on every activation, not just the first, so a large element list is
                // re-selected in Revit each time the user switches back to the form.
                elementBrowser._bem.SelectElementsInProject(true);                              
            }
        }
        /// <summary>
        /// Chains to the default constructor, so the controls and event wiring exist before the
        /// parameters are stored.
        /// </summary>
        public MODIFY2_TEST(List<ParameterInfo> defaultParameters):this()
        {
            // A null or empty list leaves FormDefaultParameters null, and the controller's own
            // defaults then stay in force in GetAgregattedGroups.
            if (defaultParameters != null && defaultParameters.Count > 0)
            {
                FormDefaultParameters = defaultParameters;
            }
        }
        void cmGrid_Opening(object sender, CancelEventArgs e)
        {
        }
        /// <summary>
        /// The flag is only stored here and is not read elsewhere in this class.
        /// </summary>
        public MODIFY2_TEST(bool createAdditionMenu):this()
        {
            _createAdditionalMenuForDataReader=createAdditionMenu;
        }

        /// <summary>
        /// Runs after the chained constructors, so these values replace the empty strings set by
        /// the default constructor; null arguments are stored as null.
        /// </summary>
        public MODIFY2_TEST(bool createAdditionMenu, bool createUpdateRoomSpaceMenuItem, string initialDirectory, string initialFile):this(createAdditionMenu)
        {
            _createUpdateRoomSpaceMenuItem = createUpdateRoomSpaceMenuItem;
            _initialDirectory = initialDirectory;
            _initialFile = initialFile;
        }

        /// <summary>
        /// Replaces or removes the caption suffix after the first separator. For example, Text
        /// "Modify - Walls" with sender "Doors" becomes "Modify - Doors", and a blank sender gives
        /// "Modify". If the base caption itself contains " - ", everything after that first
        /// occurrence is treated as suffix. A sender that is not a string makes the cast throw, and
        /// the empty catch leaves the caption unchanged.
        /// </summary>
        public void SelectedCategoriesChanged(object sender, EventArgs e)
        {
            try
            {
                string s = (string)sender;
                // When no separator is found, the else branch appends separator plus name even for
                // a blank name, so "Modify" with an empty sender becomes "Modify - ".
                int i = this.Text.IndexOf(formCaptionSeparator);
                if (i != -1)
                {
                    if (!string.IsNullOrWhiteSpace(s))
                    {
                        this.Text = this.Text.Substring(0, i) + this.formCaptionSeparator + s;
                    }
                    else
                        this.Text = this.Text.Substring(0, i);
                }
                else this.Text = this.Text + formCaptionSeparator + s;
            }
            catch
            { }
        }

        /// <summary>
        /// Sets the command data used by the form
        /// </summary>
        public void SetCommandData(ExternalCommandData commandData)
        {
            this.commandData = commandData;
        }

        /// <summary>
        /// Shows the browser in type mode. It always passes the walls category and an empty element
        /// list, whatever the current selection, and does not consult CategoryIds or
        /// FormController.
        /// </summary>
        public DialogResult ShowDialog(ExternalCommandData commandData, bool showOnlyCategoryTypes, string CategorySelectedParameterXmlFile="")
        {
            List<ElementInfoCS> elements = new List<ElementInfoCS>();
            List<Document> allDocuments = DocumentManager.GetAllDocuments(commandData.Application.ActiveUIDocument.Document);
            HashSet<int> ids;

            ids = new HashSet<int>() { (int)BuiltInCategory.OST_Walls };

            elementBrowser.InitTypes(commandData, allDocuments, elements, ids);
            // Hides any progress window still open after InitTypes before the modal loop starts,
            // so it does not sit over the dialog.
            if (Progress.IsShown)
            {
                Progress.Hide();
            }

            return base.ShowDialog();
        }

        /// <summary>
        /// Main selection-driven entry point. It reads the current Revit selection, picks the
        /// parameter file, collects every non-type element of the selected categories from all open
        /// documents and then delegates to ShowDialog2. It returns Cancel without showing anything
        /// when a category is unsupported or no parameter file can be chosen.
        /// </summary>
        public DialogResult ShowDialog(ExternalCommandData commandData, string CategorySelectedParameterXmlFile="" )
        {
            List<ElementInfoCS> elements = new List<ElementInfoCS>();
            HashSet<ElementId> categories = new HashSet<ElementId>();
            HashSet<ElementInfoCS> selectedElements = new HashSet<ElementInfoCS>();
            // Elements without a category are skipped, so they add neither a category nor a
            // pre-selected row.
            foreach (Element e in commandData.Application.ActiveUIDocument.Selection.Elements)
            {
                if (e != null && e.Category != null)
                {
                    categories.Add(e.Category.Id);
                    ElementInfoCS elementInfo = new ElementInfoCS(e, true);
                    selectedElements.Add(elementInfo);
                }
            }

            List<Document> allDocuments = DocumentManager.GetAllDocuments(commandData.Application.ActiveUIDocument.Document);
            // A caller-supplied file name is kept as the starting value, but the
            // FormController-null branch below overwrites it.
            string categorySelectedParameterXmlFile = string.Empty; 
            if (!string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
            {
                categorySelectedParameterXmlFile = CategorySelectedParameterXmlFile;
                
            }

            // Rejects the whole call if any selected category is outside CategoryIds, reporting it
            // through a localized message.
            if (!CheckCategories(categories))
            {
                Utilities.Utilities.ShowText(Localization.GetString("messageCategoriesNotSupported"));
                return System.Windows.Forms.DialogResult.Cancel;
            }

            // Without a controller, the file name comes from the category name alone: exactly one
            // category gives "sp_" plus its name plus ".xml", while zero or several categories
            // give "sp_Default.xml" and a blank caption suffix.
            if (FormController == null)
            {
            
                if (categories.Count == 1)
                {
                    foreach (Element e in commandData.Application.ActiveUIDocument.Selection.Elements)
                    {
                        if (e == null || e.Category == null) continue;
                        // For example, a selection containing only walls whose category name is
                        // "Walls" gives "sp_Walls.xml" and the caption suffix "Walls".
                        categorySelectedParameterXmlFile = "sp_" + e.Category.Name + ".xml";
                        selectedCategoriesName = e.Category.Name;
                        break;
                    }
                }
                else
                {
                    categorySelectedParameterXmlFile = "sp_Default.xml";
                    selectedCategoriesName = "";
                }
            }
            else
            {
                string error = null;
                // With a controller, a caller-supplied file name is used as is, and the controller
                // is asked only when none was given. It may also fill selectedCategoriesName and
                // an error text through its ref arguments.
                if (string.IsNullOrEmpty(categorySelectedParameterXmlFile))
                {
                    categorySelectedParameterXmlFile = FormController.GetCategorySelectedParameterXmlFile(categories, commandData.Application.ActiveUIDocument.Selection.Elements, ref selectedCategoriesName, ref error, commandData, CategoryIds);
                }
                // A null file name from the controller means it refused the selection; its error,
                // if any, is shown and the dialog is not opened.
                if (categorySelectedParameterXmlFile == null)
                {
                    if (error != null)
                    {
                        Utilities.Utilities.ShowText(error);
                    }
                    return DialogResult.Cancel;
                }

                // Gives the controller's default configuration the selected categories when that
                // configuration exists.
                if (FormController.DefaultConfiguration != null)
                {
                    FormController.DefaultConfiguration.SetCategoryData(categories);
                }
            }

            // The controller may return a null name through the ref argument; later code appends
            // this value to the caption and passes it on by reference, so it is normalised to "".
            if (selectedCategoriesName == null)
            {
                selectedCategoriesName = "";
            }

            // Field groups decide which element fields InitalizeFieldsByGroups fills for each
            // collected element below.
            ElementInfoCS.ElementFieldGroups groups = GetAgregattedGroups(categorySelectedParameterXmlFile);

            // Mirrors the controller choice in GetAgregattedGroups: a fresh controller when
            // FormController is null, otherwise FormController re-initialised with the "grouping_"
            // file name and the parameter file.
            ElementInfoControlerModify2 elementInfoController = null;
            if (FormController == null)
            {
                elementInfoController = new ElementInfoControlerModify2("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile, null);
            }
            else
            {
                elementInfoController = FormController;
                elementInfoController.Init("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile);
            }

            DataSerializations.ElementFilter filter;
            ElementFilterSelected filterSelected;
            elementInfoController.GetFilter(out filter, out filterSelected);
            // For each category and each open document, collects instances only (element types are
            // excluded), so n categories over m documents run n times m collector queries.
            foreach (var id in categories)
            {
                foreach (var doc in allDocuments)
                {
                    FilteredElementCollector collector = new FilteredElementCollector(doc);
                    foreach (Element ee in collector.OfCategoryId(id).WhereElementIsNotElementType())
                    {
                        ElementInfoCS eic = new ElementInfoCS(ee, false);
                        eic.InitalizeFieldsByGroups(ee, allDocuments, false, groups);
                        // Elements from any document whose PathName differs from the active
                        // document's, such as linked documents, are marked read-only in the grid.
                        if (commandData.Application.ActiveUIDocument.Document.PathName != doc.PathName)
                        {
                            eic.ReadOnly = true;
                        }
                        elements.Add(eic);
                    }

                }
            }

            // A multi-configuration controller that already holds elements, for example after
            // CloseDataRefresh, replaces both the collected list and the selection gathered above.
            if (FormMultiConfigurationController != null && FormMultiConfigurationController.AllElements != null)
            {
                elements = FormMultiConfigurationController.AllElements;
                selectedElements = FormMultiConfigurationController.SelectedElements;
            }
            return ShowDialog2(commandData, allDocuments, elements, selectedElements, categorySelectedParameterXmlFile);
        }

        /// <summary>
        /// Returns true when CategoryIds is null or when every selected category id appears in
        /// CategoryIds; an empty selection also returns true. For example, CategoryIds {A} with
        /// selected categories {A, B} returns false at B, and an empty CategoryIds rejects any
        /// non-empty selection.
        /// </summary>
        private bool CheckCategories(HashSet<ElementId> categories)
        {
            if (CategoryIds == null)
                return true;
            foreach (var elemId in categories)
            {
                bool okValue = false;
                foreach (var o in CategoryIds)
                {
                    if (o == elemId.IntegerValue)
                    {
                        okValue = true;
                        break;
                    }
                }
                if (!okValue)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Shared tail of the selection path. It shows a progress window, initialises the browser
        /// and its controller, adds the caption suffix, wires the optional controllers and then
        /// runs the modal loop. If the browser's Init returns false, the progress window is hidden
        /// and Cancel is returned without showing the form.
        /// </summary>
        public DialogResult ShowDialog2(ExternalCommandData commandData, List<Document> allDocuments,
             List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, string categorySelectedParametersXmlFile)
        {
            // The progress window stays up through both browser Init calls and is hidden before
            // the modal loop, including on the failure return.
            Progress.Show("Processing Data",true);
            Progress.ProgressMargue();
            this.commandData = commandData;
            // The single-argument Init runs before the controller is assigned, and the full Init
            // below runs after, so the browser sees the parameter file first and the controller
            // second.
            elementBrowser.Init(categorySelectedParametersXmlFile);
            elementBrowser.BidLibraryLocation = BidLibraryLocation;
			// Without FormController, a new ElementInfoControlerModify2 is built for the browser;
			// with it, FormController is re-initialised only if it really is an
			// ElementInfoControlerModify2.
			if (FormController == null)
            {
                elementBrowser.controler = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile, null);
			}
            else
            {
                elementBrowser.controler = FormController;
                var elementInfoController = FormController as ElementInfoControlerModify2;
                if (elementInfoController != null)
                    elementInfoController.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
			}
			// The browser's full Init loads the elements and the pre-selection and may rewrite
			// selectedCategoriesName through its ref argument.
			if (!elementBrowser.Init(commandData, allDocuments, elements, selectedElements,CategoryIds,true, ref selectedCategoriesName, false))
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
                return System.Windows.Forms.DialogResult.Cancel;
            }

            // Appends to the caption without removing an earlier suffix.
            if (!string.IsNullOrWhiteSpace(selectedCategoriesName))
            {
                this.Text = this.Text + this.formCaptionSeparator + selectedCategoriesName;
            }
            if (Progress.IsShown)
            {
                Progress.Hide();
            }
            // The browser's controller gets a second initialisation pass only when it implements
            // IModifyElementsController2; other controllers skip it.
            var controller= elementBrowser.controler as IModifyElementsController2;
            if (controller != null)
            {
                controller.InitController(ref elementBrowser);
            }

            // The multi-configuration controller is initialised last, after the browser and main
            // controller are ready.
            if (FormMultiConfigurationController != null)
            {
                FormMultiConfigurationController.InitController(ref elementBrowser);
            }
            return base.ShowDialog();
        }


        /// <summary>
        /// Prepares the browser from a dictionary that maps key elements to related elements
        /// instead of the Revit selection. Every valid key and related element becomes both a
        /// listed and a selected row, and the method returns after wiring the controllers without
        /// showing the form, so the caller has to display it.
        /// </summary>
        public void ShowDialog(ExternalCommandData commandData, Dictionary<Element, List<Element>> elementsDictionary,
            Dictionary<int, int> elementSpaceDictionary
            ,InterferenceCheck.WithTable.I_InterferenceRun InterferenceRunManager, string CategorySelectedParameterXmlFile = "")
        {
            List<ElementInfoCS> elements = new List<ElementInfoCS>();
            
            HashSet<ElementId> categories = new HashSet<ElementId>();

            HashSet<ElementInfoCS> selectedElements = new HashSet<ElementInfoCS>();

            // Each key and each related element is wrapped in its own try block, so an element
            // that throws while being read is skipped without stopping the rest.
            foreach (KeyValuePair<Element,List<Element>> kv in elementsDictionary)
            {
                try
                {
                    if (kv.Key != null && kv.Key.Category != null && kv.Key.Category.Id != null)
                    {
                        categories.Add(kv.Key.Category.Id);
                        ElementInfoCS elementInfo = new ElementInfoCS(kv.Key, true);
                        selectedElements.Add(elementInfo);
                        // The list keeps every occurrence, so an element that appears both as a
                        // key and in a value list, or under two keys, is added twice.
                        elements.Add(elementInfo);

                        // A null or empty value list adds only the key.
                        if (kv.Value != null && kv.Value.Count > 0)
                        {
                            foreach (Element el in kv.Value)
                            {
                                try
                                {
                                    if (el != null && el.Category != null && el.Category.Id != null)
                                    {
                                        categories.Add(el.Category.Id);
                                        ElementInfoCS elementInfo1 = new ElementInfoCS(el, true);
                                        selectedElements.Add(elementInfo1);
                                        elements.Add(elementInfo1);
                                    }
                                }
                                catch
                                { }
                            }
                        }
                    }
                }
                catch
                {}
            }
           

            // From here the file selection repeats ShowDialog(commandData, ...), with the
            // differences noted below.
            List<Document> allDocuments = DocumentManager.GetAllDocuments(commandData.Application.ActiveUIDocument.Document);
            string categorySelectedParameterXmlFile = string.Empty;
            if (!string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
            {
                categorySelectedParameterXmlFile = CategorySelectedParameterXmlFile;
            }
            // Unsupported categories end the call after the message, leaving the form unshown and
            // uninitialised.
            if (!CheckCategories(categories))
            {
                Utilities.Utilities.ShowText(Localization.GetString("messageCategoriesNotSupported"));
                return;
            }
            if (FormController == null)
            {
                if (categories.Count == 1)
                {
                    // The single-category name comes from the first elementsDictionary key that
                    // has a category.
                    foreach (Element e in elementsDictionary.Keys)
                    {
                        if (e == null || e.Category == null) continue;
                        categorySelectedParameterXmlFile = "sp_" + e.Category.Name + ".xml";
                        selectedCategoriesName = e.Category.Name;
                        break;
                    }
                }
                else
                {

                    // Unlike the selection overload, a caller-supplied file survives when there
                    // are zero or several categories, and only an empty name falls back to
                    // "sp_Default.xml".
                    if (string.IsNullOrEmpty(categorySelectedParameterXmlFile))
                    {
                        categorySelectedParameterXmlFile = "sp_Default.xml";
                        selectedCategoriesName = "";
                    }
                }
            }
            else
            {
                string error = null;
                if (string.IsNullOrEmpty(categorySelectedParameterXmlFile))
                {
                    // The controller is still given the current Revit selection rather than the
                    // dictionary's elements.
                    categorySelectedParameterXmlFile = FormController.GetCategorySelectedParameterXmlFile(categories, commandData.Application.ActiveUIDocument.Selection.Elements, ref selectedCategoriesName, ref error, commandData, CategoryIds);
                }
                if (categorySelectedParameterXmlFile == null)
                {
                    if (error != null)
                    {
                        Utilities.Utilities.ShowText(error);
                    }
                    return;
                }

                if (FormController.DefaultConfiguration != null)
                {
                    FormController.DefaultConfiguration.SetCategoryData(categories);
                }
            }

            if (selectedCategoriesName == null)
            {
                selectedCategoriesName = "";
            }

            // Passing true requests every field group from the controller's filter; the call also
            // re-initialises FormController and copies FormDefaultParameters onto it.
            GetAgregattedGroups(categorySelectedParameterXmlFile, true);

            ElementInfoControlerModify2 elementInfoController = null;
            if (FormController == null)
            {
                elementInfoController = new ElementInfoControlerModify2("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile, null);
            }
            else
            {
                elementInfoController = FormController;
                elementInfoController.Init("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile);
            }

            DataSerializations.ElementFilter filter;
            ElementFilterSelected filterSelected;
            elementInfoController.GetFilter(out filter, out filterSelected);

            // The browser setup matches ShowDialog2, but this overload calls the dictionary-aware
            // Init.
            Progress.Show("Processing Data", true);
            Progress.ProgressMargue();
            this.commandData = commandData;
            elementBrowser.Init(categorySelectedParameterXmlFile);
			if (FormController == null)
            {
                elementBrowser.controler = new ElementInfoControlerModify2("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile, null);
			}
            else
            {
                elementBrowser.controler = FormController;
                var elementInfoController1 = FormController as ElementInfoControlerModify2;
                if (elementInfoController1 != null)
                    elementInfoController1.Init("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile);
			}
            // This Init also takes the original dictionary, the element-to-space map and the
            // interference run manager; on failure the method hides the progress window and
            // returns with nothing shown.
            if (!elementBrowser.Init(commandData, elementsDictionary, allDocuments, elements, selectedElements, CategoryIds, true, ref selectedCategoriesName, elementSpaceDictionary, InterferenceRunManager))
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
                return;
            }
            if (!string.IsNullOrWhiteSpace(selectedCategoriesName))
            {
                this.Text = this.Text + this.formCaptionSeparator + selectedCategoriesName;
            }
            if (Progress.IsShown)
            {
                Progress.Hide();
            }
            var controller = elementBrowser.controler as IModifyElementsController2;
            if (controller != null)
            {
                controller.InitController(ref elementBrowser);
            }

            if (FormMultiConfigurationController != null)
            {
                FormMultiConfigurationController.InitController(ref elementBrowser);
            }
            
        }


        /// <summary>
        /// Same preparation as the previous dictionary overload, but the element relations and
        /// additional information tables are also passed to the browser. The file name argument has
        /// no default here, and the method again returns without showing the form.
        /// </summary>
        public void ShowDialog(ExternalCommandData commandData, Dictionary<Element, List<Element>> elementsDictionary,
            Dictionary<int, int> elementSpaceDictionary,
            InterferenceCheck.WithTable.I_InterferenceRun InterferenceRunManager, string CategorySelectedParameterXmlFile,
            System.Data.DataTable ElementRelations, System.Data.DataTable AditionalInfo)
        {
            List<ElementInfoCS> elements = new List<ElementInfoCS>();

            HashSet<ElementId> categories = new HashSet<ElementId>();

            HashSet<ElementInfoCS> selectedElements = new HashSet<ElementInfoCS>();

            // Each key and related element gets the same per-element try block and duplicate
            // behaviour as in the previous overload.
            foreach (KeyValuePair<Element, List<Element>> kv in elementsDictionary)
            {
                try
                {
                    if (kv.Key != null && kv.Key.Category != null && kv.Key.Category.Id != null)
                    {
                        categories.Add(kv.Key.Category.Id);
                        ElementInfoCS elementInfo = new ElementInfoCS(kv.Key, true);
                        selectedElements.Add(elementInfo);
                        elements.Add(elementInfo);

                        if (kv.Value != null && kv.Value.Count > 0)
                        {
                            foreach (Element el in kv.Value)
                            {
                                try
                                {
                                    if (el != null && el.Category != null && el.Category.Id != null)
                                    {
                                        categories.Add(el.Category.Id);
                                        ElementInfoCS elementInfo1 = new ElementInfoCS(el, true);
                                        selectedElements.Add(elementInfo1);
                                        elements.Add(elementInfo1);
                                    }
                                }
                                catch
                                { }
                            }
                        }
                    }
                }
                catch
                { }
            }


            List<Document> allDocuments = DocumentManager.GetAllDocuments(commandData.Application.ActiveUIDocument.Document);
            string categorySelectedParameterXmlFile = string.Empty;
            if (!string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
            {
                categorySelectedParameterXmlFile = CategorySelectedParameterXmlFile;
            }
            if (!CheckCategories(categories))
            {
                Utilities.Utilities.ShowText(Localization.GetString("messageCategoriesNotSupported"));
                return;
            }
            if (FormController == null)
            {
                if (categories.Count == 1)
                {
                    // Takes the category name from the first dictionary key that has a category,
                    // as in the previous overload.
                    foreach (Element e in elementsDictionary.Keys)
                    {
                        if (e == null || e.Category == null) continue;
                        categorySelectedParameterXmlFile = "sp_" + e.Category.Name + ".xml";
                        selectedCategoriesName = e.Category.Name;
                        break;
                    }
                }
                else
                {

                    // A caller-supplied file is kept for zero or several categories; only an empty
                    // name becomes "sp_Default.xml".
                    if (string.IsNullOrEmpty(categorySelectedParameterXmlFile))
                    {
                        categorySelectedParameterXmlFile = "sp_Default.xml";
                        selectedCategoriesName = "";
                    }
                }
            }
            else
            {
                string error = null;
                if (string.IsNullOrEmpty(categorySelectedParameterXmlFile))
                {
                    categorySelectedParameterXmlFile = FormController.GetCategorySelectedParameterXmlFile(categories, commandData.Application.ActiveUIDocument.Selection.Elements, ref selectedCategoriesName, ref error, commandData, CategoryIds);
                }
                if (categorySelectedParameterXmlFile == null)
                {
                    if (error != null)
                    {
                        Utilities.Utilities.ShowText(error);
                    }
                    return;
                }

                if (FormController.DefaultConfiguration != null)
                {
                    FormController.DefaultConfiguration.SetCategoryData(categories);
                }
            }

            if (selectedCategoriesName == null)
            {
                selectedCategoriesName = "";
            }

            // Requests all field groups and refreshes FormController, as in the previous overload.
            GetAgregattedGroups(categorySelectedParameterXmlFile, true);

            ElementInfoControlerModify2 elementInfoController = null;
            if (FormController == null)
            {
                elementInfoController = new ElementInfoControlerModify2("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile, null);
            }
            else
            {
                elementInfoController = FormController;
                elementInfoController.Init("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile);
            }

            DataSerializations.ElementFilter filter;
            ElementFilterSelected filterSelected;
            elementInfoController.GetFilter(out filter, out filterSelected);

            Progress.Show("Processing Data", true);
            Progress.ProgressMargue();
            this.commandData = commandData;
            elementBrowser.Init(categorySelectedParameterXmlFile);
            if (FormController == null)
            {
                elementBrowser.controler = new ElementInfoControlerModify2("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile, null);
            }
            else
            {
                elementBrowser.controler = FormController;
                var elementInfoController1 = FormController as ElementInfoControlerModify2;
                if (elementInfoController1 != null)
                    elementInfoController1.Init("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile);
            }
            // Differs from the previous overload only in the two DataTables passed through to the
            // browser's Init.
            if (!elementBrowser.Init(commandData, elementsDictionary, allDocuments, elements, selectedElements, CategoryIds, true, ref selectedCategoriesName, 
                elementSpaceDictionary, InterferenceRunManager,
                ElementRelations, AditionalInfo))
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
                return;
            }
            if (!string.IsNullOrWhiteSpace(selectedCategoriesName))
            {
                this.Text = this.Text + this.formCaptionSeparator + selectedCategoriesName;
            }
            if (Progress.IsShown)
            {
                Progress.Hide();
            }
            var controller = elementBrowser.controler as IModifyElementsController2;
            if (controller != null)
            {
                controller.InitController(ref elementBrowser);
            }

            if (FormMultiConfigurationController != null)
            {
                FormMultiConfigurationController.InitController(ref elementBrowser);
            }
        }

        /// <summary>
        /// Modal openings view built from prepared lists and an openings DataTable. When no
        /// FormController is set, the browser gets a Modify2BidCntroller. When no
        /// multi-configuration controller is set, one is created under the name "BEMC01" together
        /// with an openings sort/filter controller.
        /// </summary>
        public DialogResult ShowDialogOPENINGS(ExternalCommandData commandData, System.Data.DataTable dtEPP, List<Document> allDocuments,
            List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements,
            string categorySelectedParametersXmlFile, List<LinkedDocumentInformation> SelectedLinkedDocumentInformationData)
        {
            Progress.Show("Processing Data", true);
            Progress.ProgressMargue();
            this.commandData = commandData;
            elementBrowser.Init(categorySelectedParametersXmlFile);
            if (FormController == null)
            {
                elementBrowser.controler = new Modify2BidCntroller();
            }
            else
            {
                elementBrowser.controler = FormController;
                var elementInfoController = FormController as ElementInfoControlerModify2;
                if (elementInfoController != null)
                    elementInfoController.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }
            // A false result hides the progress window and returns Cancel before the form is
            // shown.
            if (!elementBrowser.InitOpenings(commandData, allDocuments, elements, selectedElements, CategoryIds, dtEPP,
                ref selectedCategoriesName, SelectedLinkedDocumentInformationData,false))
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
                return System.Windows.Forms.DialogResult.Cancel;
            }

            if (!string.IsNullOrWhiteSpace(selectedCategoriesName))
            {
                this.Text = this.Text + this.formCaptionSeparator + selectedCategoriesName;
            }
            if (Progress.IsShown)
            {
                Progress.Hide();
            }

            var controller = elementBrowser.controler as IModifyElementsController2;
            if (controller != null)
            {
                controller.InitController(ref elementBrowser);
            }

            // An existing multi-configuration controller is only initialised; the openings
            // sort/filter hookup happens only in the branch that creates a new one.
            if (FormMultiConfigurationController != null)
            {
                FormMultiConfigurationController.InitController(ref elementBrowser);
            }
            else
            {
                FormMultiConfigurationController = new MultiConfigurationController2("BEMC01");
                FormMultiConfigurationController.InitController(ref elementBrowser);

                SortFilterControllerOpenings _sortFilterController;
                _sortFilterController = new SortFilterControllerOpenings(@"BEMC01\_SFS");
                // The sort/filter controller is kept alive only by this event subscription, which
                // ties its lifetime to the browser.
                elementBrowser.bidBrowser.SetRowFilterEvent += _sortFilterController.SetRowFilter;
            }
            return base.ShowDialog();
        }

        /// <summary>
        /// Same flow as ShowDialogOPENINGS, but rows come as element/DataRow pairs together with
        /// the full openings list, and InitOpenings2 receives null for the relation and
        /// additional-information tables.
        /// </summary>
        public DialogResult ShowDialogOPENINGS2(ExternalCommandData commandData, List<System.Tuple<ElementInfoCS, System.Data.DataRow>> dTuples, List<Document> allDocuments,
            List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements,
            string categorySelectedParametersXmlFile, List<LinkedDocumentInformation> SelectedLinkedDocumentInformationData, 
            List<Common.Openings.OpeningInfo> allOpenings)
        {
            Progress.Show("Processing Data", true);
            Progress.ProgressMargue();
            this.commandData = commandData;
            elementBrowser.Init(categorySelectedParametersXmlFile);
            if (FormController == null)
            {
                elementBrowser.controler = new Modify2BidCntroller();
            }
            else
            {
                elementBrowser.controler = FormController;
                var elementInfoController = FormController as ElementInfoControlerModify2;
                if (elementInfoController != null)
                    elementInfoController.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }
            // On failure it returns Cancel with the progress window hidden and the form not shown.
            if (!elementBrowser.InitOpenings2(commandData, allDocuments, elements, selectedElements, CategoryIds, dTuples, ref selectedCategoriesName,
                SelectedLinkedDocumentInformationData, allOpenings, null, null, false))
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
                return System.Windows.Forms.DialogResult.Cancel;
            }

            if (!string.IsNullOrWhiteSpace(selectedCategoriesName))
            {
                this.Text = this.Text + this.formCaptionSeparator + selectedCategoriesName;
            }
            if (Progress.IsShown)
            {
                Progress.Hide();
            }

            var controller = elementBrowser.controler as IModifyElementsController2;
            if (controller != null)
            {
                controller.InitController(ref elementBrowser);
            }

            // As in ShowDialogOPENINGS, the sort/filter controller is wired only when this method
            // creates the multi-configuration controller.
            if (FormMultiConfigurationController != null)
            {
                FormMultiConfigurationController.InitController(ref elementBrowser);

            }
            else
            {
                FormMultiConfigurationController = new MultiConfigurationController2("BEMC01");
                FormMultiConfigurationController.InitController(ref elementBrowser);

                SortFilterControllerOpenings _sortFilterController;
                _sortFilterController = new SortFilterControllerOpenings(@"BEMC01\_SFS");
                elementBrowser.bidBrowser.SetRowFilterEvent += _sortFilterController.SetRowFilter;
            }

            return base.ShowDialog();
        }


        /// <summary>
        /// Modeless variant of ShowDialogOPENINGS2. It stores a refresh callback, defaults to a
        /// Modify2CommonCommandsForInterference controller, and always wires an openings
        /// sort/filter controller. It returns true once the form is ready, leaving the caller to
        /// show it, and false if the browser's Init fails.
        /// </summary>
        public bool ShowDialogOPENINGS2MODLESS(ExternalCommandData commandData, List<System.Tuple<ElementInfoCS, System.Data.DataRow>> dTuples, List<Document> allDocuments,
            List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements,
            string categorySelectedParametersXmlFile, List<LinkedDocumentInformation> SelectedLinkedDocumentInformationData,
            List<Common.Openings.OpeningInfo> allOpenings,
            System.Data.DataTable ElementRelations, System.Data.DataTable AditionalInfo,
            Action<bool> RefreshChanges)
        {
            // Stored before any initialisation, so a refresh raised during setup can already reach
            // the caller.
            RefreshChangesCutOpening = RefreshChanges;
            Progress.Show("Processing Data", true);
            Progress.ProgressMargue();
            this.commandData = commandData;
            elementBrowser.Init(categorySelectedParametersXmlFile);
            if (FormController == null)
            {
                elementBrowser.controler = new Utilities.Modify2CommonCommandsForInterference();
            }
            else
            {
                elementBrowser.controler = FormController;
                var elementInfoController = FormController as ElementInfoControlerModify2;
                if (elementInfoController != null)
                    elementInfoController.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }
            if (!elementBrowser.InitOpenings2(commandData, allDocuments, elements, selectedElements, CategoryIds, dTuples, ref selectedCategoriesName,
                SelectedLinkedDocumentInformationData, allOpenings, ElementRelations, AditionalInfo, false))
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
                return false;
            }

            if (!string.IsNullOrWhiteSpace(selectedCategoriesName))
            {
                this.Text = this.Text + this.formCaptionSeparator + selectedCategoriesName;
            }
            if (Progress.IsShown)
            {
                Progress.Hide();
            }

            var controller = elementBrowser.controler as IModifyElementsController2;
            if (controller != null)
            {
                controller.InitController(ref elementBrowser);
            }
            // Set before the multi-configuration controller is initialised, so the browser knows
            // it is running modeless while that controller hooks into it.
            elementBrowser.bidBrowser.initTransaction4Modless = true;
            if (FormMultiConfigurationController != null)
            {
                // A caller-supplied ShowOpeningHostControl gets its refresh callback pointed at
                // this form, so its refreshes go through RefreshCutOpeningStructuralData like
                // those of the default controller below.
                if (FormMultiConfigurationController is Common.Openings.ShowOpeningHostControl)
                {
                    ((Common.Openings.ShowOpeningHostControl)FormMultiConfigurationController).refreshCallback = this.RefreshCutOpeningStructuralData;
                }
                FormMultiConfigurationController.InitController(ref elementBrowser);
                
                SortFilterControllerOpenings _sortFilterController;
                _sortFilterController = new SortFilterControllerOpenings(@"BEMC01\_SFS");
                elementBrowser.bidBrowser.SetRowFilterEvent += _sortFilterController.SetRowFilter;
            }
            else
            {
                // Without a caller-supplied controller, a CutOpeningStructMultiConfController
                // named "BEMC01" is created, given the same refresh callback and stored in
                // FormMultiConfigurationController for later calls such as CloseDataRefresh.
                MultiConfigurationController2 mulCOnfController;
                Common.Openings.Controllers.CutOpeningStructMultiConfController cutOpeins
                    = new Common.Openings.Controllers.CutOpeningStructMultiConfController("BEMC01");
                cutOpeins.refreshCallback = this.RefreshCutOpeningStructuralData;
                mulCOnfController=cutOpeins;
                FormMultiConfigurationController = mulCOnfController;
                FormMultiConfigurationController.InitController(ref elementBrowser);

                SortFilterControllerOpenings _sortFilterController;
                _sortFilterController = new SortFilterControllerOpenings(@"BEMC01\_SFS");
                elementBrowser.bidBrowser.SetRowFilterEvent += _sortFilterController.SetRowFilter;
            }

            return true;
        }

        /// <summary>
        /// Callback for the opening controllers. It runs the caller's refresh with true and then
        /// rebuilds the browser tree. Any exception is swallowed, and the method returns true
        /// whatever happened.
        /// </summary>
        public bool RefreshCutOpeningStructuralData(string fileName)
        {
            try
            {
                if (RefreshChangesCutOpening != null)
                {
                    RefreshChangesCutOpening(true);
                }
                elementBrowser.bidBrowser.UpdateTree();
            }
            catch
            {
            }
            
            return true;
        }

        /// <summary>
        /// With false, a present GenericButton1 stays visible but is disabled; with true, it is
        /// disposed and disappears from the browser. When the button is null, nothing happens in
        /// either case.
        /// </summary>
        public void DissablePickCategoriesButton(bool destrouButton=false)
        {
            if (elementBrowser.bidBrowser.GenericButton1 != null && !destrouButton)
            {
                elementBrowser.bidBrowser.GenericButton1.Visible = true;
                elementBrowser.bidBrowser.GenericButton1.Enabled=false;
            }
            else
                if (elementBrowser.bidBrowser.GenericButton1 != null && destrouButton)
                {
                    try
                    {
                        elementBrowser.bidBrowser.GenericButton1.Dispose();
                    }
                    catch
                    { }
                }
        }

        /// <summary>
        /// Builds the field-group flags from the controller's selected filter, starting from
        /// Common. For example, Groups ["Host", "Costs"] give Common|Host|Cost, and getAllGroups
        /// adds Architectural, Host, Mechanical, Cost and Assembly on any pass through the loop. A
        /// list with no groups but some fields is turned into flags by GroupUtils instead.
        /// </summary>
        public ElementInfoCS.ElementFieldGroups GetAgregattedGroups(string categorySelectedParametersXmlFile, bool getAllGroups=false)
        {
            ElementInfoControlerModify2 elementInfoController = null;
            // Also prepares the controller for later use: FormController, when present, is
            // re-initialised here with the grouping and parameter file names.
            if (FormController == null)
            {
                elementInfoController = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile, null);
            }
            else
            {
                elementInfoController = FormController;
                elementInfoController.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }
            if (FormDefaultParameters != null && FormDefaultParameters.Count > 0)
            {
                elementInfoController.FormDefaultParameters = FormDefaultParameters;
            }

            DataSerializations.ElementFilter filter;
            ElementFilterSelected filterSelected;
            // The filter and selected filter are read after the default parameters are applied, so
            // those parameters can shape the selection.
            elementInfoController.GetFilter(out filter, out filterSelected);

            // Common is always included, even when no filter is selected.
            ElementInfoCS.ElementFieldGroups groups = ElementInfoCS.ElementFieldGroups.Common;
            try
            {
                if (filterSelected != null)
                {
                    // getAllGroups takes effect only inside this loop, so a selected filter with
                    // no group names, or a null one, does not add all groups.
                    foreach (var g in filterSelected.Groups)
                    {
                        if (g == "Architectural" || getAllGroups)
                            groups |= ElementInfoCS.ElementFieldGroups.Architectural;
                        if (g == "Common")
                            groups |= ElementInfoCS.ElementFieldGroups.Common;
                        if (g == "Host" || getAllGroups)
                            groups |= ElementInfoCS.ElementFieldGroups.Host;
                        if (g == "Mechanical" || getAllGroups)
                            groups |= ElementInfoCS.ElementFieldGroups.Mechanical;
                        if (g == "Costs" || getAllGroups)
                            groups |= ElementInfoCS.ElementFieldGroups.Cost;
                        if (g == "Assembly" || getAllGroups)
                            groups |= ElementInfoCS.ElementFieldGroups.Assembly;
                    }
                    // When the group list is empty but fields exist, the flags come entirely from
                    // the field list, replacing the Common default set above.
                    if (filterSelected.Groups.Count == 0 && filterSelected.Fields.Count != 0)
                    {
                        groups = GroupUtils.GetAgregattedGroupsFromFields(
                           filterSelected, filter);
                    }
                }

            }
            catch
            { }
            return groups;
        }

        /// <summary>
        /// Restoration waits for Shown, so the browser's controls are created and visible before
        /// their saved state is applied.
        /// </summary>
        private void MODIFY2_TEST_Shown(object sender, EventArgs e)
        {
            if (RestoreState)
                elementBrowser.RestoreFormState();
        }

        /// <summary>
        /// Restores the saved position before the window appears and forces the normal state, so a
        /// form closed while minimized does not reopen minimized.
        /// </summary>
        private void MODIFY2_TEST_Load(object sender, EventArgs e)
        {            
            SetPosition();
            this.WindowState = FormWindowState.Normal;
            // The sort/filter settings are applied only when the multi-configuration controller
            // has a sort/filter controller.
            if (FormMultiConfigurationController != null && FormMultiConfigurationController.SortFilterController != null)
            {
                FormMultiConfigurationController.SetSortFilter();
            }
        }
        
        /// <summary>
        /// Reuses the static geometry from the last closed instance, or places the form at (100,
        /// 100) with its designer size on the first opening.
        /// </summary>
        void SetPosition()
        {
            if (locationX != 0)
            {
                this.Location = new System.Drawing.Point(locationX, locationY);
                this.Size = new System.Drawing.Size(width, height);
                try
                {
                    // The splitter distance may be out of range for the restored size, and the
                    // setter can then throw, so failures are ignored and the default stays.
                    this.elementBrowser.bidBrowser.splitContainer1.SplitterDistance = splitterDistance;
                }
                catch
                { }
                return;
            }
            else
            {
                this.Location =new Point( 100, 100);            
            }
        }

        /// <summary>
        /// Saves geometry for the next instance on every close, including Cancel, Adjust View and
        /// Refresh Data.
        /// </summary>
        void MODIFY2_TEST_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A minimized window reports its iconic bounds, so RestoreBounds is used to save the
            // normal-state rectangle instead.
            System.Drawing.Rectangle bounds = WindowState == FormWindowState.Minimized ? RestoreBounds : Bounds;
            Point p = bounds.Location;
            locationX = p.X;
            p = bounds.Location;
            locationY = p.Y;
            height = bounds.Height;
            width = bounds.Width;

            try
            { 
                splitterDistance= elementBrowser.bidBrowser.splitContainer1.SplitterDistance;
            }
            catch
            {}
            // The dynamic section box choice is kept for the session only after OK; every other
            // close leaves the shared value unchanged.
            if (this.elementBrowser != null && this.elementBrowser._bem != null && this.elementBrowser._bem.CheckBoxDynamicSectionBox != null && DialogResult == DialogResult.OK)
            {
                ElementBrowserModify2.dynamicCheckboxCheckedSessionVar = this.elementBrowser._bem.CheckBoxDynamicSectionBox.Checked;                 
            }
        }

        /// <summary>
        /// The browser is notified before DialogResult is set and the form closes.
        /// </summary>
        void buttonCancel_Click(object sender, EventArgs e)
        {
            elementBrowser.ButtonCancelClicked();
            DialogResult = System.Windows.Forms.DialogResult.Cancel;            
            Close();
        }

        /// <summary>
        /// Public so other code can trigger the same path. ExitCode is not reset by OK or Cancel,
        /// so after a minimize-only Adjust View it still reads AdjustView when the form later
        /// closes.
        /// </summary>
        public void buttonAdjustView_Click(object sender, EventArgs e)
        {
            ExitCode = FormExitCodes.AdjustView;
            if (this.MinimizeFormOnAdjustView)
            {
                WindowState = FormWindowState.Minimized;
            }
            else
            {
                Close();
            }            
        }

        /// <summary>
        /// Setting DialogResult before Close lets MODIFY2_TEST_FormClosing see OK and store the
        /// section box choice.
        /// </summary>
        void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Closes the form so the caller can rebuild its data. When the grid is empty, it first
        /// selects the first child of the tree's first root node and pushes the grid's elements to
        /// the Revit selection. It then refills the multi-configuration controller with the
        /// browser's current elements and sets ExitCode to RefreshData.
        /// </summary>
        public void CloseDataRefresh()
        {
            try
            {
                if (elementBrowser.bidBrowser.dataGridView.Rows.Count == 0)
                {
                    // Throws when the tree has no root node or the root has no child; the catch
                    // then logs the error, and ExitCode and the open form stay as they were.
                    elementBrowser.bidBrowser.treeView.SelectedNode = elementBrowser.bidBrowser.treeView.Nodes[0].Nodes[0];
                    var selElements = elementBrowser.GetGridViewElements();
                    Utilities.SelectionUtils.SelectElementsInDocument(commandData.Application.ActiveUIDocument, selElements);
                }

                if (FormMultiConfigurationController != null)
                {
                    // Clearing IsLoaded and storing AllElements means the next
                    // ShowDialog(commandData, ...) on this controller takes these elements instead
                    // of recollecting them.
                    FormMultiConfigurationController.IsLoaded = false;
                    FormMultiConfigurationController.AllElements = elementBrowser.GetAllElements();
                    FormMultiConfigurationController.InitSelectedElements();
                }
                // A modal form closed this way gets Cancel as DialogResult from WinForms, so
                // callers must check ExitCode to recognise a refresh.
                ExitCode = FormExitCodes.RefreshData;
                Close();
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" CloseDataRefresh()  ",ex);
            }
        }

        /// <summary>
        /// F1 on the form opens the application's help regardless of the focused control.
        /// </summary>
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }

        #region Archived

        /// <summary>
        /// Modeless counterpart of ShowDialog(commandData, ...). It follows the same selection,
        /// category check, file choice and element collection, but it does not take elements from
        /// FormMultiConfigurationController.AllElements. It returns false instead of Cancel, and
        /// true once ShowDialog2Modless has prepared the form.
        /// </summary>
        public bool ShowDialogModless(ExternalCommandData commandData, string CategorySelectedParameterXmlFile = "")
        {
            List<ElementInfoCS> elements = new List<ElementInfoCS>();
            HashSet<ElementId> categories = new HashSet<ElementId>();
            HashSet<ElementInfoCS> selectedElements = new HashSet<ElementInfoCS>();
            foreach (Element e in commandData.Application.ActiveUIDocument.Selection.Elements)
            {
                if (e != null && e.Category != null)
                {
                    categories.Add(e.Category.Id);
                    ElementInfoCS elementInfo = new ElementInfoCS(e, true);
                    selectedElements.Add(elementInfo);
                }
            }

            List<Document> allDocuments = DocumentManager.GetAllDocuments(commandData.Application.ActiveUIDocument.Document);
            string categorySelectedParameterXmlFile = string.Empty; 
            if (!string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
            {
                categorySelectedParameterXmlFile = CategorySelectedParameterXmlFile;
                
            }

            if (!CheckCategories(categories))
            {
                Utilities.Utilities.ShowText(Localization.GetString("messageCategoriesNotSupported"));
                return false;
            }

            if (FormController == null)
            {

                if (categories.Count == 1)
                {
                    foreach (Element e in commandData.Application.ActiveUIDocument.Selection.Elements)
                    {
                        if (e == null || e.Category == null) continue;
                        categorySelectedParameterXmlFile = "sp_" + e.Category.Name + ".xml";
                        selectedCategoriesName = e.Category.Name;
                        break;
                    }
                }
                else
                {
                    categorySelectedParameterXmlFile = "sp_Default.xml";
                    selectedCategoriesName = "";
                }
            }
            else
            {
                string error = null;
                if (string.IsNullOrEmpty(categorySelectedParameterXmlFile))
                {
                    categorySelectedParameterXmlFile = FormController.GetCategorySelectedParameterXmlFile(categories, commandData.Application.ActiveUIDocument.Selection.Elements, ref selectedCategoriesName, ref error, commandData, CategoryIds);
                }
                if (categorySelectedParameterXmlFile == null)
                {
                    if (error != null)
                    {
                        Utilities.Utilities.ShowText(error);
                    }
                    return false;
                }

                if (FormController.DefaultConfiguration != null)
                {
                    FormController.DefaultConfiguration.SetCategoryData(categories);
                }
            }

            if (selectedCategoriesName == null)
            {
                selectedCategoriesName = "";
            }

            ElementInfoCS.ElementFieldGroups groups = GetAgregattedGroups(categorySelectedParameterXmlFile);

            ElementInfoControlerModify2 elementInfoController = null;
            if (FormController == null)
            {
                elementInfoController = new ElementInfoControlerModify2("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile, null);
            }
            else
            {
                elementInfoController = FormController;
                elementInfoController.Init("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile);
            }

            DataSerializations.ElementFilter filter;
            ElementFilterSelected filterSelected;
            elementInfoController.GetFilter(out filter, out filterSelected);
            // Collects instances of every selected category in every open document and marks rows
            // from other documents read-only, as in the modal overload.
            foreach (var id in categories)
            {
                foreach (var doc in allDocuments)
                {
                    FilteredElementCollector collector = new FilteredElementCollector(doc);
                    foreach (Element ee in collector.OfCategoryId(id).WhereElementIsNotElementType())
                    {
                        ElementInfoCS eic = new ElementInfoCS(ee, false);
                        eic.InitalizeFieldsByGroups(ee, allDocuments, false, groups);
                        if (commandData.Application.ActiveUIDocument.Document.PathName != doc.PathName)
                        {
                            eic.ReadOnly = true;
                        }
                        elements.Add(eic);
                    }

                }
            }
            // The returned value says only whether preparation succeeded; the form is not shown
            // here.
            return ShowDialog2Modless(commandData, allDocuments, elements, selectedElements, categorySelectedParameterXmlFile);
        }

        /// <summary>
        /// Same setup as ShowDialog2, except that true is passed as the browser Init's last
        /// argument and the method returns true instead of entering a modal loop.
        /// </summary>
        public bool ShowDialog2Modless(ExternalCommandData commandData, List<Document> allDocuments,
             List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, string categorySelectedParametersXmlFile)
        {
            Progress.Show("Processing Data", true);
            Progress.ProgressMargue();
            this.commandData = commandData;
            elementBrowser.Init(categorySelectedParametersXmlFile);
            if (FormController == null)
            {
                elementBrowser.controler = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile, null);
            }
            else
            {
                elementBrowser.controler = FormController;
                var elementInfoController = FormController as ElementInfoControlerModify2;
                if (elementInfoController != null)
                    elementInfoController.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }
            // A false result hides the progress window and returns false before any caption or
            // controller changes.
            if (!elementBrowser.Init(commandData, allDocuments, elements, selectedElements, CategoryIds, true, ref selectedCategoriesName, true))
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
                return false;
            }

            if (!string.IsNullOrWhiteSpace(selectedCategoriesName))
            {
                this.Text = this.Text + this.formCaptionSeparator + selectedCategoriesName;
            }
            if (Progress.IsShown)
            {
                Progress.Hide();
            }
            var controller = elementBrowser.controler as IModifyElementsController2;
            if (controller != null)
            {
                controller.InitController(ref elementBrowser);
            }

            if (FormMultiConfigurationController != null)
            {
                FormMultiConfigurationController.InitController(ref elementBrowser);
            }
            // Reaching here means the browser, controller and multi-configuration controller are
            // all initialised and the caller can show the form.
            return true;
        }
        #endregion
    }
}
