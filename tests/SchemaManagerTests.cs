/*
 * Runs SchemaManager on sample.xml. The form handler captures every listed schema name and selects
 * the SampleData row alone. It then right-clicks that row's first cell, chooses miDeleteSchemas,
 * closes the menu, and confirms with OK. Afterwards the schema lookup by GUID must fail, and the
 * change log must show the entity on element 2 removed.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>Command SchemaManager lists the schemas and deletes the chosen ones with their entities.</summary>
    public class SchemaManagerTests
    {
        [Fact]
        public void TheChosenSchemaIsErasedWithItsEntities()
        {
            // This is the GUID the SampleData schema is expected to carry, so it can be looked up
            // after deletion.
            Guid sample = new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301");
            string[] listed = null;
            DialogDriver.When<FormShowData>(f =>
            {
                listed = f.dataGrid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["SchemaName"].Value.ToString()).ToArray();
                // The selection is cleared first, so only SampleData is deleted.
                f.dataGrid.ClearSelection();
                DataGridViewRow row = f.dataGrid.Rows.Cast<DataGridViewRow>().First(r => r.Cells["SchemaName"].Value.ToString() == "SampleData");
                row.Selected = true;
                // The right-click lands at the centre of the row's first cell, in grid
                // coordinates.
                Rectangle cell = f.dataGrid.GetCellDisplayRectangle(0, row.Index, false);
                DialogDriver.RightClick(f.dataGrid, new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2), () =>
                {
                    // These steps run while the context menu is open. The delete item acts on the
                    // selected row.
                    f.GridContextMenuStrip.Items["miDeleteSchemas"].PerformClick();
                    f.GridContextMenuStrip.Close();
                    DialogDriver.Click(f, "buttonOK");
                });
            });

            HostRun run = HostRunner.Run("sample.xml", "SchemaManager");

            Assert.Contains("SampleData", listed);
            Assert.Null(Schema.Lookup(sample));
            // The entity on element 2 must change from this schema to "(none)".
            Assert.Contains(run.Changes, c => c.StartsWith("changed 2 entity:" + sample) && c.EndsWith("-> (none)"));
        }
    }
}
