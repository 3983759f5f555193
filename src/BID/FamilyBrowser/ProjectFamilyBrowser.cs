/*
 * Opens a category browser dialog for the active project, preloaded with the categories of the
 * current selection, and lets the user drag family symbols from it into the model.
 * ShowProjectFamilyBrowser sets up the form's buttons and shows a progress indicator while
 * categories are gathered. It then loops: each time the dialog closes with exit code "DragDrop"
 * and a chosen symbol, the caller's transaction is committed, Revit's family instance placement
 * prompt runs, and the transaction is started again before the dialog reappears. Any other way of
 * closing ends the loop.
 */
using System;
using System.Data;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Forms;
using PelreLia.Revit.BID.LorroZo.Utilities;
using Ac.Mui;
using Ac.Gui.Forms;

namespace PelreLia.Revit.BID.LorroZo.BID.FamilyBrowser
{
    /// <summary>
    /// Project family browser actions class
    /// </summary>
    public class ProjectFamilyBrowser
    {
        /// <summary>
        /// Get project family browser from current command data and current transaction
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="currentTransaction"></param>
        public static void ShowProjectFamilyBrowser(ExternalCommandData commandData, Transaction currentTransaction)
        {
            // The same transaction object is later committed and restarted around each placement,
            // so the caller's transaction changes state while this method runs.
            var formCategoryBrowser = new CategoryBrowserForm(currentTransaction);

            //Allow for drag symbols
            formCategoryBrowser.EnableDragDropWithSymbolPlace = true;

            // Sets the dialog up as a browser rather than a picker: no OK button, but close and
            // edit-family-set buttons are shown, and the keep-old-dimensions check box is hidden.
            formCategoryBrowser.ShowKeepOldDimensionsCheckBox(false);
            formCategoryBrowser.buttonEditFamilySetVisible(true);
            formCategoryBrowser.buttonCloseVisible(true);
            formCategoryBrowser.buttonOkVisible(false);

            // The progress window stays up while categories are gathered and the form is
            // initialized, and is hidden just before the dialog first appears.
            Progress.Show(ConfigAppDomain.GetComponentDisplayName(), true);
            Progress.SetComment(Localization.GetString("globalCaptionProceedingData"));

            HashSet<ElementId> categoryIncList = new HashSet<ElementId>();
            // Stays null when nothing is selected, and is passed to FillCategories as null in that
            // case; only a non-empty selection builds a set.
            HashSet<BuiltInCategory> selectCategoryBuiltInCategorys = null;

            if (commandData != null && commandData.Application.ActiveUIDocument.Selection.Elements.Size >0)
            {
                selectCategoryBuiltInCategorys = new HashSet<BuiltInCategory>();
                foreach (Element selectedElement in commandData.Application.ActiveUIDocument.Selection.Elements)
                {
                    if (selectedElement != null && selectedElement.Category != null && selectedElement.Category.Id != null)
                    {
                        try
                        {
                            // For built-in categories the category id's integer value matches the
                            // BuiltInCategory enum value, which is why this cast works.
                            BuiltInCategory bic = (BuiltInCategory)selectedElement.Category.Id.IntegerValue;
                            // Each category is added once, so two selected walls add the walls
                            // category a single time.
                            if (!selectCategoryBuiltInCategorys.Contains(bic))
                            {
                                selectCategoryBuiltInCategorys.Add(bic);
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
            // categoryIncList is filled through the ref argument and then handed to Initialize.
            CategoryBrowserForm.FillCategories(commandData.Application.ActiveUIDocument.Document, ref categoryIncList, selectCategoryBuiltInCategorys, null);
            formCategoryBrowser.Initialize(commandData, categoryIncList);
            Progress.Hide();
            formCategoryBrowser.Text = Localization.GetString("formProjectFamilyBrowser");
            // Each pass shows the dialog modally; only a drag-drop exit that carries a symbol goes
            // round again.
            while (true)
            {
                formCategoryBrowser.ShowDialog();
                if (!string.IsNullOrEmpty(formCategoryBrowser.exitCode) && formCategoryBrowser.exitCode.Equals("DragDrop") && formCategoryBrowser.selectedFamilySymbolForDrag != null)
                {
                    try
                    {
                        // The open transaction is committed before the placement prompt and
                        // restarted afterwards, so placement runs outside it and the caller gets a
                        // started transaction back.
                        if (currentTransaction != null && currentTransaction.GetStatus() == TransactionStatus.Started)
                        {
                            currentTransaction.Commit();
                        }
                        // Blocks until the user finishes or abandons placement.
                        commandData.Application.ActiveUIDocument.PromptForFamilyInstancePlacement(formCategoryBrowser.selectedFamilySymbolForDrag);
                        // currentTransaction is dereferenced here without the null check used
                        // above, so a null transaction throws and the catch swallows it.
                        if (currentTransaction.GetStatus() == TransactionStatus.Committed)
                        {
                            currentTransaction.Start();
                        }
                    }
                    catch
                    {
                        // If the prompt or the restart throws, this branch still restarts a
                        // committed transaction before the dialog is shown again.
                        if (currentTransaction != null && currentTransaction.GetStatus() == TransactionStatus.Committed)
                        {
                            currentTransaction.Start();
                        }
                    }
                }
                else
                {
                    // Any other exit code, or a drag-drop exit without a symbol, closes the
                    // browser for good.
                    break;
                }
            }
        }
    }
}
