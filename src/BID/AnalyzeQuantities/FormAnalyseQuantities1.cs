/*
 * Hosts an element browser for quantity analysis in a dialog that reports how it closed through
 * ExitCode rather than only through DialogResult. A caller builds it with command data and a
 * parameter file, then opens it with one of the two ShowDialog overloads. The long overload picks
 * or builds the browser's controller, initialises the browser with the documents and elements, and
 * only then shows the window. Window position and size are kept in static fields, so every
 * instance reopens where the last one was closed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Serializations;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Interfaces;
using PelreLia.Revit.BID.LorroZo.Utilities;
using System.Drawing;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers;

namespace PelreLia.Revit.BID.LorroZo.BID.AnalyzeQuantities
{
    public partial class FormAnalyseQuantities1 : System.Windows.Forms.Form, IBidBrowserForm, F1Help, IExitCodes
    {
        /// <summary>
        /// Shared by all instances of the form, written in FormClosing and read back in SetPosition
        /// when the next form loads.
        /// </summary>
        private static    int locationX;
        private static    int locationY;
        private static    int height;
        private static    int width;

        private AnalyseQuantities1  _caller;
        private ExternalCommandData _commandData;
        private Document            _dbDocument;
        public ExitCodes ExitCode = ExitCodes.Undefined;

        /// <summary>
        /// Stays false until the first tree selection after ShowDialog(true), and is passed on to
        /// Utilities.SetRowFilter from SetRowFilter.
        /// </summary>
        public bool ClearSelect;

        public MultiConfigurationController2 FormMultiConfigurationController;

        public FormAnalyseQuantities1()
        {   
            InitializeComponent();

            if (!DesignMode)
            {
                Ac.Mui.Localization.SetControlsText(this);
                this.HelpRequested += OpenHelp;

                buttonCancel.Text = Ac.Mui.Localization.GetString("buttonOK");

                
                elementBrowser.SelectedCategoriesChanged += SelectedCategoriesChanged;
            }
        }

        /// <summary>
        /// The sender is expected to carry the category text; for "Walls" the title becomes the
        /// localized form name plus " - Walls". If the sender is not a string, the cast throws and
        /// the catch leaves the title as it was.
        /// </summary>
        public void SelectedCategoriesChanged(object sender, EventArgs e)
        {
            try
            {
                string s =(string) sender;
                if (!string.IsNullOrWhiteSpace(s))
                {
                    Text = Ac.Mui.Localization.GetString(Name) + " - " + s;
                }
                else
                {
                    Text = Ac.Mui.Localization.GetString(Name);

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so localization and event wiring are done
        /// before the browser is initialised with the parameter file.
        /// </summary>
        public FormAnalyseQuantities1(ExternalCommandData     commandData,
                                      AnalyseQuantities1      caller,
                                      string selectedParametersXmlFile) : this()
        {
            _caller      = caller;
            _commandData = commandData;
            _dbDocument  = _commandData.Application.ActiveUIDocument.Document;
            elementBrowser.Init(selectedParametersXmlFile);
        }

        #region IBidBrowserForm Members

        /// <summary>
        /// With setUiData, the browser's UI state is collected first and a one-shot handler is
        /// attached that restores it on the first tree selection.
        /// </summary>
        public DialogResult ShowDialog(bool setUiData)
        {
            if (setUiData)
            {
                elementBrowser.bidBrowser.CollectUiData();
                ClearSelect = false;
                elementBrowser.bidBrowser.TreeAfterSelect += bidBrowser_TreeAfterSelect;
            }

            return ShowDialog();
        }

        /// <summary>
        /// Unsubscribes itself first, so the UI data is restored only once per ShowDialog(true)
        /// call even if the tree fires again.
        /// </summary>
        private void bidBrowser_TreeAfterSelect(object sender, EventArgs args)
        {
            elementBrowser.bidBrowser.TreeAfterSelect -= bidBrowser_TreeAfterSelect;
            elementBrowser.bidBrowser.SetUiData();
            ClearSelect = true;
        }

        public DialogResult ShowDialog(List<Document> allDocuments,
                                       List<ElementInfoCS>      elements,
                                       HashSet<ElementInfoCS>   selectedElements,
                                       string                   categorySelectedParametersXmlFile,
                                       ElementInfoControler     controller)
        {
            // The progress window is hidden before the dialog is shown, and also when Init fails
            // before the early return.
            Ac.Gui.Forms.Progress.Show("Processing Data", true);
            Ac.Gui.Forms.Progress.ProgressMargue();

            // Without a controller, a Modify2 controller is built whose key is "groupingap_"
            // followed by the parameter file name.
            if (controller == null)
            {
                elementBrowser.controler = new ElementInfoControlerModify2(
                    "groupingap_" + categorySelectedParametersXmlFile,
                    categorySelectedParametersXmlFile,
                    null);
            }
            else
            {
                elementBrowser.controler = controller;
            }

            if (!elementBrowser.Init(_commandData, allDocuments, elements, selectedElements))
            {
                if (Ac.Gui.Forms.Progress.IsShown)
                {
                    Ac.Gui.Forms.Progress.Hide();
                }
                return DialogResult.Cancel;
            }


            // Modify-capable controllers get a reference to the browser only after Init has
            // succeeded.
            if (elementBrowser.controler is IModifyElementsController2)
            {
                ElementBrowserModify2 tmp1 = elementBrowser;
                ((IModifyElementsController2)elementBrowser.controler).InitController(ref tmp1);
            }

            if (FormMultiConfigurationController != null)
            {
                ElementBrowserModify2 tmp1 = elementBrowser;
                if (tmp1 != null)
                {
                    FormMultiConfigurationController.InitController(ref tmp1);
                }
            }
                

            if (Ac.Gui.Forms.Progress.IsShown)
            {
                Ac.Gui.Forms.Progress.Hide();
            }

            return ShowDialog();
        }
        #endregion


        /// <summary>
        /// Closes with DialogResult.OK and leaves ExitCode unchanged, so callers tell this close
        /// apart from Adjust View or refresh by ExitCode.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }


        private void buttonAdjustView_Click(object sender, EventArgs e)
        {
            ExitCode = ExitCodes.AdjustView;
            Close();
        }

        public void SetRowFilter(TreeNode node)
        {
            Utilities.Utilities.SetRowFilter(elementBrowser, node, ClearSelect);
        }

        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }

        /// <summary>
        /// Restores the saved position first; with a multi-configuration controller, the browser's
        /// generic button is hidden and that controller's sort filter is applied when one exists.
        /// </summary>
        private void FormAnalyseQuantities1_Load(object sender, EventArgs e)
        {
            SetPosition();

            if (FormMultiConfigurationController != null)
            {
                elementBrowser.bidBrowser.GenericButton1.Visible = false;
                if (FormMultiConfigurationController.SortFilterController != null)
                {
                    FormMultiConfigurationController.SetSortFilter();
                }
            }
        }

        private void SetPosition()
        {
            // A saved X of zero counts as nothing saved, so a window last closed at X = 0 reopens
            // at (100, 100) at its designer size.
            if (locationX != 0)
            {
                Location = new System.Drawing.Point(locationX, locationY);
                Size     = new System.Drawing.Size(width, height);
                
            } else
            {
                Location = new System.Drawing.Point(100, 100);
            }
        }

        private void FormAnalyseQuantities1_FormClosing(object sender, FormClosingEventArgs e)
        {
            locationX = Location.X;
            locationY = Location.Y;
            height = Height;
            width = Width;
        }

        /// <summary>
        /// Pushes the grid's selection into Revit before closing, so the caller sees the selection
        /// together with ExitCode.RefreshData.
        /// </summary>
        public void CloseDataRefresh()
        {
            elementBrowser.SelectGridViewElementsInRevit();
            ExitCode = ExitCodes.RefreshData;
            Close();
        }

        public enum ExitCodes
        {
            Undefined    = 0,
            RefreshData  = 1,
            AdjustView   = 2
        }
    }
}
