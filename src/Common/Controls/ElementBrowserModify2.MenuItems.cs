/*
 * Builds the right-click menu of the browser's grid and holds the checks that decide what it
 * offers. It hooks the menu's Opening event, relabels the existing change-value item, and appends
 * copy, paste, copy-value, calculate and blueprint items, each wired to its own click handler. A
 * further parameter-creation item is inserted just after the first separator, but only when the
 * hosting form is a MODIFY2_TEST whose _createAdditionalMenuForDataReader flag is set. Small
 * helpers report when paste and calculate are available and keep the selection used for defining
 * connections. Modify2State bundles a selection, grid state, filters and sort order in one object.
 */
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Utilities;
using System.Drawing;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID;
using System.Data;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Serializations;
using Ac.Mui;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    public partial class ElementBrowserModify2 : UserControl
    {
        /// <summary>
        /// Call this only once the control sits on its form, because FindForm returns null before
        /// then and the optional parameter-creation item would be silently skipped.
        /// </summary>
        private void InitalizeMenuItems()
        {
            //create new right-click menu items
            bidBrowser.GridContextMenu.Opening += GridContextMenu_Opening;
            // The item is found by its key; if the menu has no item named "menuItemChangeValue"
            // the indexer yields null and setting Text throws.
            bidBrowser.GridContextMenu.Items["menuItemChangeValue"].Text = Localization.GetString("menuItemChangeSelectedParameters");

            //Modify2 stuff:

            //Create  'copy/paste'  items

            miCopy = new ToolStripMenuItem();
            miCopy.Name = "miCopy";
            miCopy.Size = new System.Drawing.Size(203, 22);
            miCopy.Text = Localization.GetString("menuItemCopy");
            miCopy.Click += new EventHandler(this.miCopy_Click);
            // Ctrl+C is shown beside the item and is handled while the menu owns the keyboard.
            miCopy.ShortcutKeys = Keys.C | Keys.Control;
            bidBrowser.GridContextMenu.Items.Add(miCopy);

            miPaste = new ToolStripMenuItem();
            miPaste.Name = "miPaste";
            miPaste.Size = new System.Drawing.Size(203, 22);
            miPaste.Text = Localization.GetString("menuItemPaste");
            miPaste.Click += new EventHandler(this.miPaste_Click);
            miPaste.ShortcutKeys = Keys.V | Keys.Control;
            bidBrowser.GridContextMenu.Items.Add(miPaste);

            //Copy Value()

            menuItemCopyValue = new ToolStripMenuItem();
            menuItemCopyValue.Name = "menuItemCopyValue";
            menuItemCopyValue.Size = new System.Drawing.Size(203, 22);
            menuItemCopyValue.Text = Localization.GetString("menuItemCopyValue");
            menuItemCopyValue.Click += new EventHandler(this.menuItemCopyValue_Click);
            bidBrowser.GridContextMenu.Items.Add(menuItemCopyValue);

            //Create Calculate items
            miCalculateValue = new ToolStripMenuItem();
            miCalculateValue.Name = "miCalculateValue";
            miCalculateValue.Tag = "miCalculateValue";
            miCalculateValue.Size = new System.Drawing.Size(203, 22);
            miCalculateValue.Text = Localization.GetString("menuItemCalculateValue");
            miCalculateValue.Click += new EventHandler(this.miCalculateValue_Click_NEW);
            bidBrowser.GridContextMenu.Items.Add(miCalculateValue);

            miCreateBluePrint = new ToolStripMenuItem();
            miCreateBluePrint.Name = "miCreateBluePrint";
            miCreateBluePrint.Size = new System.Drawing.Size(203, 22);
            miCreateBluePrint.Text = Localization.GetString("menuItemCreateBluePrint");
            miCreateBluePrint.Click += new EventHandler(this.miCreateBluePrint_Click);
            bidBrowser.GridContextMenu.Items.Add(miCreateBluePrint);

            // Finds the first separator in the menu; the optional item is later placed directly
            // below it at indx + 1.
            int indx = FormsUtilities.GetFirstMenuSeparatorIndex(BidBrowser.GridContextMenu.Items);

            // Create 'Set Parameter.Value As...' item

            MODIFY2_TEST modForm = this.FindForm() as MODIFY2_TEST;

            // The as-cast gives null when the control is hosted by any other form type, so the
            // item appears only under MODIFY2_TEST with the flag set.
            if (modForm != null && modForm._createAdditionalMenuForDataReader)
            {
                menuItemShowGeneralParameterCreationForm = new ToolStripMenuItem();
                menuItemShowGeneralParameterCreationForm.Name = "menuItemShowGeneralParameterCreationForm";
                menuItemShowGeneralParameterCreationForm.Size = new System.Drawing.Size(203, 22);
                menuItemShowGeneralParameterCreationForm.Text = Localization.GetString("menuItemShowGeneralParameterCreationForm");
                menuItemShowGeneralParameterCreationForm.Click += new EventHandler(menuItemShowGeneralParameterCreationForm_Click);

                BidBrowser.GridContextMenu.Items.Insert( indx + 1, menuItemShowGeneralParameterCreationForm);
            }
        }

        private void PrepareElementsForDefineConnection()
        {
            HashSet<ElementInfoCS> tempSelectedElementsCS = GetSelectedElementInfoCSs();

            // The new selection replaces selectedElementsForDefineConnection only when activation
            // succeeds; otherwise the previously stored set is kept.
            if (ManageDefineConnectionActivation(tempSelectedElementsCS))
            {
                this.selectedElementsForDefineConnection = tempSelectedElementsCS;
            }
        }

        /// <summary>
        /// True only when exactly one grid cell is selected and cells holds copied data; two
        /// selected cells, or nothing copied, gives false.
        /// </summary>
        private bool SetMenuItemPaste()
        {
            if (bidBrowser.DataGridView.SelectedCells.Count != 1 || cells == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true unconditionally, so this check never hides or disables the calculate item.
        /// </summary>
        private bool SetMenuItemCalculateValue()
        {

            bool isParameterNotReadOnly = true;
            return isParameterNotReadOnly;
        }
    }

    /// <summary>
    /// Plain holder of public fields with no initializers, so each field stays null until a caller
    /// assigns it.
    /// </summary>
    public class Modify2State
    {
        public HashSet<ElementInfoCS> selectedElementsFromCurrentGridView;
        public DataGridViewState dgState;
        public List<KeyValue> RowFilter;
        public List<string> Sort;
        public List<KeyValue> RowFilterGrid;
    }
}
