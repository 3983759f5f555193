/*
 * A modal Windows Forms dialog that hosts an ElementBrowser3 for listing and choosing Revit
 * elements, plus Cancel, OK and Adjust View buttons. ShowDialogOPENINGS prepares the browser and
 * its grouping controller behind a progress indicator, then shows the dialog. Callers read
 * DialogResult for OK and Cancel. They must also read ExitCode, which Adjust View and
 * CloseDataRefresh set instead. The window bounds are kept in static fields, so they carry over to
 * the next instance. The caption follows the selected category name through the
 * SelectedCategoriesChanged event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using Ac.Gui.Forms;

using PelreLia.Revit.BID.LorroZo;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3.Classes;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers;
using PelreLia.Revit.BID.LorroZo.Common.Controls.DataSerializations;
using PelreLia.Revit.BID.LorroZo.Common.Interfaces;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3
{
    public class MODIFY3_TEST : Form, F1Help, IExitCodes
    {
        /// <summary>
        /// Marks where the base caption ends; SelectedCategoriesChanged looks for its first
        /// occurrence and replaces everything after it.
        /// </summary>
        private string formCaptionSeparator = " - ";

        private ToolStripMenuItem menuItemUpdateRoomSpace;

        private ToolStripMenuItem menuItemInsertSpaceBySelectedRooms;

        private string _initialDirectory = string.Empty;
        private string _initialFile = string.Empty;
        private bool collectAssemblyCategories = false;
        /// <summary>
        /// These are static, so every instance of this form shares them. FormClosing writes them
        /// and SetPosition reads them, and a locationX of 0 means no bounds have been saved yet.
        /// </summary>
        private static int locationX = 0;
        private static int locationY = 0;
        private static int height = 0;
        private static int width = 0;
        /// <summary>
        /// Holds the ExternalCommandData given by SetCommandData or ShowDialogOPENINGS;
        /// CloseDataRefresh reads the active UI document from it, so one of those calls must come
        /// first.
        /// </summary>
        private WrapedCommandData wrapedCommandData = new WrapedCommandData();

        private string selectedCategoriesName = null;

        public bool _createAdditionalMenuForDataReader;
        private bool _createUpdateRoomSpaceMenuItem;
        /// <summary>
        /// Null means CheckCategories accepts any category set; the same set is also passed to
        /// InitOpenings.
        /// </summary>
        public HashSet<int> CategoryIds = null;
        public bool insertion = true;


        /// <summary>
        /// When true, Adjust View minimizes the dialog and keeps it open instead of closing it.
        /// </summary>
        public bool MinimizeFormOnAdjustView = false;
        public bool RefreshActiveViewAfterFormIsActivated = false;

        public string LibraryLocation = null;
        public ElementInfoControlerModify2 FormController = null;

        public MultiConfigurationController2 FormMultiConfigurationController = null;

        /// <summary>
        /// Set only by the constructor when it gets a non-empty list; GetAgregattedGroups then
        /// copies it onto the controller.
        /// </summary>
        List<ParameterInfo> FormDefaultParameters = null;

        /// <summary>
        /// Kept apart from DialogResult. Adjust View sets AdjustView and CloseDataRefresh sets
        /// RefreshData, so callers must check both.
        /// </summary>
        public FormExitCodes ExitCode = FormExitCodes.Ok;

        public bool RestoreState = false;

        private System.ComponentModel.IContainer components = null;
        public ElementBrowser3 elementBrowser;
        public System.Windows.Forms.Button buttonAdjustView;
        public System.Windows.Forms.Button buttonCancel;
        public System.Windows.Forms.Button buttonOK;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        public MODIFY3_TEST()
        {
            InitializeComponent();
            // The constructor builds, places and adds the browser itself, anchored on all four
            // sides so it resizes with the form.
            elementBrowser = new ElementBrowser3();
            elementBrowser.Anchor =
                (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right);
            elementBrowser.Location = new System.Drawing.Point(9, 9);
            elementBrowser.Margin = new System.Windows.Forms.Padding(0);
            elementBrowser.Name = "elementBrowser";
            elementBrowser.Size = new System.Drawing.Size(898 , 349);
            elementBrowser.TabIndex = 0;
            Controls.Add(elementBrowser);




            
            // Localization and the event hookups run only at runtime, not in the designer.
            if (!DesignMode)
            {
                Ac.Mui.Localization.SetControlsText(this);
                // The browser raises this event with the category name as the sender, and the
                // handler casts it to a string.
                elementBrowser.SelectedCategoriesChanged += SelectedCategoriesChanged;

                elementBrowser.bidBrowser.cmGrid.Opening += new CancelEventHandler(cmGrid_Opening);
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            if (RefreshActiveViewAfterFormIsActivated)
            {
                elementBrowser._bem.SelectElementsInProject(true);
            }
        }

        public MODIFY3_TEST(List<ParameterInfo> defaultParameters)
            : this()
        {
            // A null or empty list leaves FormDefaultParameters null, so the controller keeps its
            // own default parameters.
            if (defaultParameters != null && defaultParameters.Count > 0)
            {
                FormDefaultParameters = defaultParameters;
            }
        }

        void cmGrid_Opening(object sender, CancelEventArgs e)
        {
        }

        public MODIFY3_TEST(bool createAdditionMenu)
            : this()
        {
            _createAdditionalMenuForDataReader = createAdditionMenu;
        }

        /// <summary>
        /// Chains through this(createAdditionMenu) and then this(), so the component setup and the
        /// event hookups run before these fields are assigned.
        /// </summary>
        public MODIFY3_TEST(bool createAdditionMenu, bool createUpdateRoomSpaceMenuItem, string initialDirectory, string initialFile)
            : this(createAdditionMenu)
        {
            _createUpdateRoomSpaceMenuItem = createUpdateRoomSpaceMenuItem;
            _initialDirectory = initialDirectory;
            _initialFile = initialFile;
        }

        /// <summary>
        /// Rewrites the caption after the separator. "Modify - Walls" with "Doors" becomes "Modify
        /// - Doors", and with a blank name it becomes "Modify". With no separator, " - " and the
        /// name are appended even when the name is blank. If the sender is not a string, the cast
        /// throws, the catch swallows it, and the caption is left unchanged.
        /// </summary>
        public void SelectedCategoriesChanged(object sender, EventArgs e)
        {
            try
            {
                string name = (string)sender;
                int index = Text.IndexOf(formCaptionSeparator);
                if (index != -1)
                {
                    if (!String.IsNullOrWhiteSpace(name))
                    {
                        Text = Text.Substring(0, index) + formCaptionSeparator + name;
                    }
                    else
                    {
                        Text = Text.Substring(0, index);
                    }
                }
                else
                {
                    Text = Text + formCaptionSeparator + name;
                }
            }
            catch { }
        }

        public void SetCommandData(ExternalCommandData commandData)
        {
            wrapedCommandData.commandData = commandData;
        }

        /// <summary>
        /// Returns true only if every id in categories matches some CategoryIds entry by
        /// IntegerValue. An empty set or a null CategoryIds returns true.
        /// </summary>
        private bool CheckCategories(HashSet<ElementId> categories)
        {
            if (CategoryIds == null)
                return true;

            foreach (ElementId eid in categories)
            {
                bool Found = false;
                foreach (int categoryId in CategoryIds)
                {
                    if (categoryId == eid.IntegerValue)
                    {
                        Found = true;
                        break;
                    }
                }
                if (!Found)
                {
                    return false;
                }
            }

            return true;
        }



        /// <summary>
        /// Steps run in order: show the progress indicator, store the command data, initialise the
        /// browser from the XML file, configure the grouping controller, then load the data with
        /// InitOpenings. If loading fails, the progress indicator is hidden and Cancel is returned
        /// without showing the dialog. The indicator must be hidden before ShowDialog, which blocks
        /// until the dialog closes.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowDialogOPENINGS(ExternalCommandData commandData, System.Data.DataTable dtEPP, List<Autodesk.Revit.DB.Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, string categorySelectedParametersXmlFile)
        {
            Ac.Gui.Forms.Progress.Show("Processing Data", true);
            Ac.Gui.Forms.Progress.ProgressMargue();

            wrapedCommandData.commandData = commandData;

            elementBrowser.Init(categorySelectedParametersXmlFile);
            //GET THE Grouping List Settings
            if (FormController == null)
            {
                // The grouping settings key is the XML file name prefixed with "grouping_"; for
                // example, "openings.xml" gives "grouping_openings.xml".
                elementBrowser.controler = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }
            else
            {
                elementBrowser.controler = FormController;
                if (elementBrowser.controler as ElementInfoControlerModify2 != null)
                {
                    ((ElementInfoControlerModify2)elementBrowser.controler).Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
                }
            }

            // selectedCategoriesName is passed by ref so InitOpenings can fill it in; the next
            // step appends it to the caption.
            if (!elementBrowser.InitOpenings(commandData, allDocuments, elements, selectedElements, CategoryIds, dtEPP, ref selectedCategoriesName, null))
            {
                if (Ac.Gui.Forms.Progress.IsShown)
                {
                    Ac.Gui.Forms.Progress.Hide();
                }
                return System.Windows.Forms.DialogResult.Cancel;
            }

            if (!String.IsNullOrWhiteSpace(selectedCategoriesName))
            {
                this.Text = this.Text + formCaptionSeparator + selectedCategoriesName;
            }

            if (Ac.Gui.Forms.Progress.IsShown)
            {
                Ac.Gui.Forms.Progress.Hide();
            }

            return this.ShowDialog();
        }

        /// <summary>
        /// Builds a flag set from the filter's group names, always starting from Common. For
        /// example, the groups ["Host", "Costs"] give Common|Host|Cost. With getAllGroups, any
        /// non-empty group list sets all six flags, but an empty list never enters the loop, so the
        /// flag has no effect. Exceptions are swallowed and whatever has been gathered so far is
        /// returned.
        /// </summary>
        public ElementInfoCS.ElementFieldGroups GetAgregattedGroups(string categorySelectedParametersXmlFile, bool getAllGroups = false)
        {
            //GET THE Grouping List Settings
            ElementInfoControlerModify2 controller=null;

            if (FormController == null)
            {
                controller = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }
            else
            {
                controller = FormController;
                // Reuses the caller's FormController and re-initialises it, so changes made below
                // stay on that shared instance.
                controller.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }

            if (FormDefaultParameters != null && FormDefaultParameters.Count > 0)
            {
                controller.FormDefaultParameters = FormDefaultParameters;
            }

            DataSerializations.ElementFilter f;
            ElementFilterSelected fs;
            controller.GetFilter(out f, out fs);

            ElementInfoCS.ElementFieldGroups fillGroups = ElementInfoCS.ElementFieldGroups.Common; // default if groups is not 
            try
            {
                if (fs != null)
                {
                    foreach (string s in fs.Groups)
                    {
                        if (s == "Architectural" || getAllGroups)
                        {
                            fillGroups |= ElementInfoCS.ElementFieldGroups.Architectural;
                        }
                        if (s == "Common")
                        {
                            fillGroups |= ElementInfoCS.ElementFieldGroups.Common;
                        }
                        if (s == "Host" || getAllGroups)
                        {
                            fillGroups |= ElementInfoCS.ElementFieldGroups.Host;
                        }
                        if (s == "Mechanical" || getAllGroups)
                        {
                            fillGroups |= ElementInfoCS.ElementFieldGroups.Mechanical;
                        }
                        if (s == "Costs" || getAllGroups)
                        {
                            fillGroups |= ElementInfoCS.ElementFieldGroups.Cost;
                        }
                        if (s == "Assembly" || getAllGroups)
                        {
                            fillGroups |= ElementInfoCS.ElementFieldGroups.Assembly;
                        }
                    }

                    // When only fields are chosen, the result is derived from those fields and
                    // replaces the Common default instead of being combined with it.
                    if (fs.Groups.Count == 0 && fs.Fields.Count != 0)
                    {
                        fillGroups = GroupUtils.GetAgregattedGroupsFromFields(fs, f);
                    }
                }
            }

            catch
            {
            }


            return fillGroups;
        }


        /// <summary>
        /// Pass false to keep the button visible but disabled, or true to dispose of it; any
        /// exception during disposal is swallowed.
        /// </summary>
        public void DissablePickCategoriesButton(bool destrouButton = false)
        {
            if (elementBrowser.bidBrowser.GenericButton1 != null && destrouButton == false)
            {
                elementBrowser.bidBrowser.GenericButton1.Visible = true;
                elementBrowser.bidBrowser.GenericButton1.Enabled = false;
            }
            if (elementBrowser.bidBrowser.GenericButton1 != null && destrouButton == true)
            {
                try
                {
                    elementBrowser.bidBrowser.GenericButton1.Dispose();
                }
                catch { }

            }
        }

        /// <summary>
        /// Shown fires after Load, so the browser state is restored once the window is on screen.
        /// </summary>
        private void MODIFY2_TEST_Shown(object sender, EventArgs e)
        {
            if (RestoreState)
            {
                elementBrowser.RestoreFormState();
            }
        }

        private void MODIFY2_TEST_Load(object sender, EventArgs e)
        {
           SetPosition();
            this.WindowState = System.Windows.Forms.FormWindowState.Normal;

            // The sort and filter are applied only when both the multi-configuration controller
            // and its sort/filter controller exist.
            if (FormMultiConfigurationController != null && FormMultiConfigurationController.SortFilterController != null)
            {
                FormMultiConfigurationController.SetSortFilter();
            }
        }

        /// <summary>
        /// A saved locationX of 0 counts as "nothing saved": the form goes to (100, 100) and keeps
        /// its designer size. A window really saved at X = 0 also falls back to this default.
        /// </summary>
        private void SetPosition()
        {
            if (locationX != 0)
            {
                this.Location = new System.Drawing.Point(locationX, locationY);
                this.Size = new System.Drawing.Size(width, height);
            }
            else
            {
                this.Location = new System.Drawing.Point(100, 100);
            }
        }

        private void MODIFY2_TEST_FormClosing(object sender, FormClosingEventArgs e)
        {
            // When the window is minimized or maximized, Bounds does not give the normal size, so
            // RestoreBounds is stored instead.
            System.Drawing.Rectangle bounds = this.WindowState == System.Windows.Forms.FormWindowState.Normal ? this.Bounds : this.RestoreBounds;
            locationX = bounds.X;
            locationY = bounds.Y;
            height = bounds.Height;
            width = bounds.Width;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Notifies the browser before the dialog result is set and the form closes.
            elementBrowser.ButtonCancelClicked();

            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private void buttonAdjustView_Click(object sender, EventArgs e)
        {
            // Leaves DialogResult alone. When minimized, the modal dialog stays open and
            // ShowDialog has not returned yet.
            ExitCode = FormExitCodes.AdjustView;

            if (MinimizeFormOnAdjustView)
            {
                this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            }
            else
            {
                Close();
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            HashSet<ElementInfoCS> elements = elementBrowser.selectedElements;

            foreach(ElementInfoCS e2 in elements)
            {
                ElementInfoCS _t = new ElementInfoCS(e2.Element,true);
            }

            // Setting DialogResult to OK is what ShowDialog returns to the caller.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        /// <summary>
        /// If the grid is empty, selects the first child of the first root tree node and selects
        /// that node's elements in the active Revit document. It then resets the
        /// multi-configuration controller with all elements, sets ExitCode and closes. Any
        /// exception, such as a tree with no child node or missing command data, is logged and the
        /// form stays open.
        /// </summary>
        public void CloseDataRefresh()
        {
            try
            {
                if (elementBrowser.bidBrowser.dataGridView.Rows.Count == 0)
                {
                    elementBrowser.bidBrowser.treeView.SelectedNode = elementBrowser.bidBrowser.treeView.Nodes[0].Nodes[0];
                    List<Element> elements = elementBrowser.GetGridViewElements();
                    Utilities.SelectionUtils.SelectElementsInDocument(wrapedCommandData.commandData.Application.ActiveUIDocument, elements);
                }
                if (FormMultiConfigurationController != null)
                {
                    FormMultiConfigurationController.IsLoaded = false;
                    FormMultiConfigurationController.AllElements = elementBrowser.GetAllElements();
                    FormMultiConfigurationController.InitSelectedElements();
                }
                ExitCode = FormExitCodes.RefreshData;
                Close();
            }
            catch (Exception e)
            {
                DebugUtilities.WriteLine(" CloseDataRefresh()  ", e);
            }
        }


        /// <summary>
        /// Wired to HelpRequested in InitializeComponent.
        /// </summary>
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the Cancel, OK and Adjust View buttons sit in columns 0, 1 and 2 of a
        /// right-to-left table anchored bottom-right, so Cancel is drawn rightmost. The Load,
        /// Shown, FormClosing and HelpRequested handlers are also wired here. The caption set here
        /// is localized later in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.elementBrowser = new ElementBrowser3();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonAdjustView = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(84, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(75, 23);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new System.Drawing.Point(165, 3);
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
            this.buttonAdjustView.Location = new System.Drawing.Point(3, 3);
            this.buttonAdjustView.MinimumSize = new System.Drawing.Size(75, 23);
            this.buttonAdjustView.Name = "buttonAdjustView";
            this.buttonAdjustView.Size = new System.Drawing.Size(75, 23);
            this.buttonAdjustView.TabIndex = 0;
            this.buttonAdjustView.Text = "Adjust View";
            this.buttonAdjustView.UseVisualStyleBackColor = true;
            this.buttonAdjustView.Click += new System.EventHandler(this.buttonAdjustView_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonOK, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonAdjustView, 2, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(762, 326);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(243, 29);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // MODIFY3_TEST
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1012, 377);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "MODIFY3_TEST";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "MODIFY2_TEST";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MODIFY2_TEST_FormClosing);
            this.Load += new System.EventHandler(this.MODIFY2_TEST_Load);
            this.Shown += new System.EventHandler(this.MODIFY2_TEST_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OpenHelp);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
