/*
 * Lists every extensible-storage schema Revit has loaded in a grid dialog and lets the user erase
 * the selected ones. ManageSchemas fills a table with each schema's name, documentation, vendor,
 * write access level and GUID. It subscribes to the form's after-shown event before the modal
 * ShowDialog call, and that handler adds a Delete Schemas item to the grid's context menu.
 * Clicking the item finds the form through the menu's source control and passes the GUID of each
 * selected row to MySchema.EraseSchemaAndAllEntities.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using System.Data;
using PelreLia.Revit.BID.LorroZo.Common.Forms;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    public class MySchemaManager
    {
        public void ManageSchemas()
        {
            IList<Schema> lstSchemas = Schema.ListSchemas();
            DataTable table = new DataTable();
            table.Columns.Add("SchemaName");
            table.Columns.Add("Documentation");
            table.Columns.Add("VendorId");
            table.Columns.Add("WriteAccessLevel");
            // Typed as Guid so the column holds the schema's GUID value; the delete handler reads
            // it back by this column name and passes its string form.
            table.Columns.Add("GUID", typeof(Guid));

            foreach (Schema oSchema in lstSchemas)
            {
                table.Rows.Add(oSchema.SchemaName,
                                    oSchema.Documentation,
                                    oSchema.VendorId,
                                    oSchema.WriteAccessLevel.ToString(),
                                    oSchema.GUID);
            }

            FormShowData frmShowData = new FormShowData(table.DefaultView, "Schema Manager", DataGridViewSelectionMode.FullRowSelect);
            frmShowData.InitGridContextMenuStrip(frmShowData);
            // Must be attached before ShowDialog, which blocks until the dialog closes.
            frmShowData.ShowDataAfterShown += new EventHandler(CheckParametersValuesAll_ShowDataAfterShown);

            frmShowData.ShowDialog();
        }

        private void CheckParametersValuesAll_ShowDataAfterShown(object sender, EventArgs e)
        {
            FormShowData oFormShowData = sender as FormShowData;
            if (oFormShowData != null)
            {                
                ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Name = "miDeleteSchemas";
                toolStripMenuItem.Text = "Delete Schemas";
                toolStripMenuItem.Click += new EventHandler(miDeleteSchemas_Click);
                oFormShowData.GridContextMenuStrip.Items.Add(toolStripMenuItem);
            }
        }

        private void miDeleteSchemas_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
            if (toolStripMenuItem != null)
            {
                // The click sender is the menu item, and its parent strip's SourceControl is the
                // grid that opened the menu, which leads back to the form. If any step is not of
                // the expected type, the handler stops without deleting anything.
                ContextMenuStrip gridContextMenuStrip = toolStripMenuItem.GetCurrentParent() as ContextMenuStrip;
                if (gridContextMenuStrip != null)
                {
                    FormShowData oFormShowData = gridContextMenuStrip.SourceControl.FindForm() as FormShowData;
                    if (oFormShowData != null)
                    {
                        foreach (DataGridViewRow oRows in oFormShowData.dataGrid.SelectedRows)
                        {                            
                            MySchema.EraseSchemaAndAllEntities(oRows.Cells["GUID"].Value.ToString());
                        }
                    }
                }
            }
        }
    }
}
