using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>J5–J8, J19: items of the element browser's grid menu, run from command Modify on gridmenu.xml.</summary>
    public class GridMenuTests
    {
        /// <summary>Opens command Modify over the selection; in its browser selects the rows of the elements
        /// (the whole rows, or the cells of the column), right-clicks the grid and clicks the item, which must show;
        /// then closes the browser with OK.</summary>
        private static HostRun RunItem(string[] select, int[] rows, string item, string column = null)
        {
            bool shown = false;
            DialogDriver.When<MODIFY2_TEST>(f =>
            {
                DataGridView grid = DialogDriver.Find<DataGridView>(f, "dataGridView");
                grid.ClearSelection();
                foreach (DataGridViewRow row in grid.Rows.Cast<DataGridViewRow>().Where(r => rows.Contains(Id(r))))
                {
                    if (column == null) row.Selected = true; else row.Cells[column].Selected = true;
                }
                Rectangle cell = grid.GetCellDisplayRectangle(grid.SelectedCells[0].ColumnIndex, grid.SelectedCells[0].RowIndex, false);
                DialogDriver.RightClick(grid, new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2), () =>
                {
                    ToolStripItem menuItem = grid.ContextMenuStrip.Items.Find(item, true).First();
                    shown = menuItem.Available;
                    grid.ContextMenuStrip.Close();
                    if (shown) menuItem.PerformClick();
                    DialogDriver.Click(f, "buttonOK");
                });
            });
            HostRun run = HostRunner.Run("gridmenu.xml", "Modify", select);
            Assert.True(shown, item + " is not in the menu");
            return run;
        }

        private static int Id(DataGridViewRow row)
        {
            ElementInfoCS info = row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
            return info == null || info.Element == null ? -1 : info.Element.Id.IntegerValue;
        }

        /// <summary>Answers the parameter list with the named parameter.</summary>
        private static void ChooseParameter(string name)
        {
            DialogDriver.When<FormListSelector>(f =>
            {
                ListBox list = DialogDriver.Find<ListBox>(f, "listBoxItems");
                list.SelectedItem = name;
                DialogDriver.Click(f, "buttonOK");
            });
        }

        [Fact]
        public void J5_SwingDirectionWritesTheDoorsSwingIntoTheChosenParameter()
        {
            ChooseParameter("Swing");

            HostRun run = RunItem(new[] { "400" }, new[] { 400 }, "menuItemSetSwingDirection");

            Assert.Equal(Result.Succeeded, run.Result);
            Assert.Equal("Left", run.Document.GetElement(new ElementId(400)).LookupParameter("Swing").AsString());
        }
    }
}
