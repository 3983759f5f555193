/*
 * Runs command Modify on a fresh copy of a model once per menu item, with RunItem answering the
 * element browser. RunItem selects grid rows by element id, opens the grid's context menu and
 * clicks the named item. Any dialog the item opens must be armed first, through helpers such as
 * ChooseParameter or direct DialogDriver.When calls, because their handlers act when that dialog
 * appears during the run. Each run works on its own copy, so its effects are read from the HostRun
 * it returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Controls.RoomData.Forms;
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using PelreLia.Revit.BID.LorroZo.Forms;
using PelreLia.Revit.BID.LorroZo.UniformatClasificationReader.Forms;
using PelreLia.Revit.BID.LorroZo.Utilities;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>Items of the element browser's grid menu, run from command Modify on gridmenu.xml.</summary>
    public class GridMenuTests
    {
        /// <summary>Opens command Modify over the selection; in its browser selects the rows of the elements
        /// (the whole rows, or the cells of the column), right-clicks the grid and clicks the item, which must show;
        /// then closes the browser with OK. With shows false, the item must not show.</summary>
        internal static HostRun RunItem(string[] select, int[] rows, string item, string column = null, string model = "gridmenu.xml", bool shows = true)
        {
            // Set inside the right-click callback and read after the run, to check that the item's
            // visibility was as expected.
            bool shown = false;
            DialogDriver.When<MODIFY2_TEST>(f =>
            {
                DataGridView grid = DialogDriver.Find<DataGridView>(f, "dataGridView");
                grid.ClearSelection();
                // Rows are matched by the element id in the hidden ZALTEZAElementHid column. The
                // select list may name more elements than rows, and only the matched rows are
                // selected in the grid.
                foreach (DataGridViewRow row in grid.Rows.Cast<DataGridViewRow>().Where(r => rows.Contains(Id(r))))
                {
                    if (column == null) row.Selected = true; else row.Cells[column].Selected = true;
                }
                // Right-clicks the middle of the first selected cell. At least one row must match,
                // or SelectedCells[0] throws.
                Rectangle cell = grid.GetCellDisplayRectangle(grid.SelectedCells[0].ColumnIndex, grid.SelectedCells[0].RowIndex, false);
                DialogDriver.RightClick(grid, new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2), () =>
                {
                    ToolStripItem menuItem = Items(grid.ContextMenuStrip.Items).FirstOrDefault(i => i.Name == item);
                    // An item counts as shown only when it exists and is available, and, if it
                    // sits in a submenu, its parent is available too.
                    shown = menuItem != null && menuItem.Available && (menuItem.OwnerItem == null || menuItem.OwnerItem.Available);
                    grid.ContextMenuStrip.Close();
                    // The menu is closed before the item is clicked. With shows false nothing is
                    // clicked, and the browser is just closed with OK.
                    if (shown && shows) menuItem.PerformClick();
                    DialogDriver.Click(f, "buttonOK");
                });
            });
            HostRun run = HostRunner.Run(model, "Modify", select);
            Assert.True(shown == shows, item + (shows ? " is not in the menu" : " is in the menu"));
            return run;
        }

        /// <summary>The items of the menu and of its submenus (Mono's Items.Find does not look into submenus).</summary>
        private static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
            // Flattens depth first, with each item followed by the items of its dropdown, so names
            // inside submenus are found.
            return items.Cast<ToolStripItem>().SelectMany(i => new[] { i }.Concat(i is ToolStripMenuItem ? Items(((ToolStripMenuItem)i).DropDownItems) : new ToolStripItem[0]));
        }

        private static int Id(DataGridViewRow row)
        {
            ElementInfoCS info = row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
            // Rows without element info give -1, which no element id in rows matches.
            return info == null || info.Element == null ? -1 : info.Element.Id.IntegerValue;
        }

        /// <summary>Answers the parameter list with the named parameter.</summary>
        private static void ChooseParameter(string name)
        {
            // Registers the answer ahead of the dialog, so each RunItem that asks for a parameter
            // needs its own call.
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
    
        [Fact]
        public void J5_FramingLocationMarksNameTheGridAtTheBeamsStartAndTheGridItLiesAlong()
        {
            // The two items run on separate copies, so each needs its own ChooseParameter and each
            // result is read from its own run.
            ChooseParameter("Grid Mark");
            HostRun start = RunItem(new[] { "200" }, new[] { 200 }, "menuItemSetFramingLocationMarkStart");
            ChooseParameter("Grid Mark");
            HostRun along = RunItem(new[] { "200" }, new[] { 200 }, "menuItemSetFramingLocationMarkLocation");

            Assert.Equal("A", start.Document.GetElement(new ElementId(200)).LookupParameter("Grid Mark").AsString());
            Assert.Equal("3", along.Document.GetElement(new ElementId(200)).LookupParameter("Grid Mark").AsString());
        }

        [Fact]
        public void J5_UniformatLevelsAreWrittenIntoNewSharedParametersOneALevel()
        {
            DialogDriver.When<UniformatClassificationForm>(f =>
            {
                DataGridView codes = DialogDriver.Find<DataGridView>(f, "dataGridViewCodes");
                // Picks code C1010 by making its row the current cell.
                codes.CurrentCell = codes.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "C1010").Cells[0];
                // Armed before buttonOk is clicked, so a message box appearing afterwards is
                // dismissed with its OK button.
                DialogDriver.When(m => m.GetType().Name.Contains("MessageBox"), m => m.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick());
                DialogDriver.Click(f, "buttonOk");
            });

            // Walls 300 and 301 are selected in the host, but only row 300 in the grid.
            HostRun run = RunItem(new[] { "300", "301" }, new[] { 300 }, "menuItemUniformatClassification");

            Element wall = run.Document.GetElement(new ElementId(300));
            // C1010 is written as its three prefixes, C, C10 and C1010, one per Uniformat Level
            // parameter.
            Assert.Equal(new[] { "C", "C10", "C1010" }, new[] { 1, 2, 3 }.Select(level => wall.LookupParameter("Uniformat Level " + level).AsString()));
        }

        [Fact]
        public void J6_ReplaceDoorGivesTheDoorTheTypeChosenInTheFamilyBrowser()
        {
            DialogDriver.When<CategoryBrowserForm>(f =>
            {
                TreeView tree = DialogDriver.Find<TreeView>(f, "treeViewTypes");
                // Picks the node whose Tag is type 24, searching every tree level through All.
                tree.SelectedNode = All(tree.Nodes).First(n => new ElementId(24).Equals(n.Tag));
                DialogDriver.Click(f, "buttonOk");
            });

            HostRun run = RunItem(new[] { "400" }, new[] { 400 }, "menuItemReplaceDoor");

            Assert.Equal(24, run.Document.GetElement(new ElementId(400)).GetTypeId().IntegerValue);
        }

        [Fact]
        public void J6_TypeParameterValueAndMaterialAreWrittenToTheDoorsType()
        {
            // The browser shows the columns of the saved column file; the test's own file is deleted afterwards.
            string columns = ApplicationData.GetFileName("sp_Doors.xml");
            // Saved before the run so that the browser shows Fire Rating and Door Material as
            // columns, which RunItem then selects by name.
            ElementBrowserModify2.SaveSelectedParameters(new List<ParameterInfo> { new ParameterInfo("Fire Rating", StorageType.String), new ParameterInfo("Door Material", StorageType.ElementId) }, "sp_Doors.xml");
            try
            {
                // The same menu item is clicked twice. For the string column it is answered by
                // this text box, and for the element-id column by the material grid below.
                DialogDriver.When<FormGetValue>(g => { DialogDriver.Find<TextBox>(g, "tbValue").Text = "60 min"; DialogDriver.Click(g, "buttonOK"); });
                HostRun value = RunItem(new[] { "400" }, new[] { 400 }, "menuItemChangeTypeParameterValue", "Fire Rating");
                DialogDriver.When<FormShowData>(g =>
                {
                    DataGridView materials = DialogDriver.Find<DataGridView>(g, "dataGrid");
                    materials.ClearSelection();
                    materials.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["CategoryName"].Value == "Steel").Selected = true;
                    DialogDriver.Click(g, "buttonOK");
                });
                HostRun material = RunItem(new[] { "400" }, new[] { 400 }, "menuItemChangeTypeParameterValue", "Door Material");

                // Both values land on type 21, not on door 400 itself.
                Assert.Equal("60 min", value.Document.GetElement(new ElementId(21)).LookupParameter("Fire Rating").AsString());
                Assert.Equal(61, material.Document.GetElement(new ElementId(21)).LookupParameter("Door Material").AsElementId().IntegerValue);
            }
            finally
            {
                // Runs even when an assertion fails, so the saved column file does not reach later
                // tests.
                System.IO.File.Delete(columns);
            }
        }

        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            // Flattens the tree depth first, each node before its children.
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
        }

        [Fact]
        public void J7_GravityMarkersStandAtTheCentresOfTheSelectedWallAndFloor()
        {
            List<string> messages = new List<string>();
            DialogDriver.When<CategoryBrowserForm>(f =>
            {
                TreeView tree = DialogDriver.Find<TreeView>(f, "treeViewTypes");
                tree.SelectedNode = All(tree.Nodes).First(n => new ElementId(23).Equals(n.Tag));
                // The run's message box is closed and recorded, and exactly one is expected.
                DialogDriver.CloseMessageBox(messages);
                DialogDriver.Click(f, "buttonOk");
            });

            // Wall 300 and floor 450 are both selected rows, so two markers of type 23 are
            // expected.
            HostRun run = RunItem(new[] { "300", "450" }, new[] { 300, 450 }, "menuItemInsertGravityPoint");

            List<XYZ> markers = new FilteredElementCollector(run.Document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(i => i.Symbol.Id.IntegerValue == 23).Select(i => ((LocationPoint)i.Location).Point).ToList();
            Assert.Equal(2, markers.Count);
            Assert.Contains(markers, p => p.IsAlmostEqualTo(new XYZ(10, 0, 5)));
            Assert.Contains(markers, p => p.IsAlmostEqualTo(new XYZ(10, 7.5, -0.25)));
            Assert.Single(messages);
        }

        [Fact]
        public void J8_RoomDataLessWallShowsTheRoomsBoundaryAlongWallsAndOpen()
        {
            DataTable shown = null;
            DialogDriver.When<FormShowRoomsData>(f =>
            {
                // Copied before Close so the rows stay readable after the form is gone.
                shown = ((DataTable)DialogDriver.Find<DataGridView>(f, "dataGridViewRooms").DataSource).Copy();
                f.Close();
            });

            HostRun run = RunItem(new[] { "90" }, new[] { 90 }, "menuItemShowRoomDataLessWall");

            // The item only shows data, and the run leaves the model unchanged.
            Assert.Empty(run.Changes);
            Assert.Equal(1, shown.Rows.Count);
            Assert.Equal("Office", shown.Rows[0]["Name"]);
            Assert.Equal(300.0, (double)shown.Rows[0]["Area"], 6);
            Assert.Equal(35.0, (double)shown.Rows[0]["WallLength"], 6);
            Assert.Equal(35.0, (double)shown.Rows[0]["LessWallLength"], 6);
        }

        [Fact]
        public void J19_DisallowWallJoinsAtEndStopsJoinsAtBothEndsOfTheSelectedWalls()
        {
            // Only wall 300 is selected in the grid, so wall 301, selected in the host as well,
            // keeps its joins.
            HostRun run = RunItem(new[] { "300", "301" }, new[] { 300 }, "menuItemDisallowWallJoinsAtEnd");

            Wall wall = (Wall)run.Document.GetElement(new ElementId(300));
            Assert.False(WallUtils.IsWallJoinAllowedAtEnd(wall, 0));
            Assert.False(WallUtils.IsWallJoinAllowedAtEnd(wall, 1));
            Assert.True(WallUtils.IsWallJoinAllowedAtEnd((Wall)run.Document.GetElement(new ElementId(301)), 0));
        }

        [Fact]
        public void J20_ExplodeWallFromTheMenuMakesAWallPerLayer()
        {
            HostRun run = RunItem(new[] { "300" }, new[] { 300 }, "menuItemExplodeWall", model: "walls.xml");

            Assert.Null(run.Document.GetElement(new ElementId(300)));
            // Ids above 400 pick out the walls the run created, two of which carry mark W1.
            Assert.Equal(2, new FilteredElementCollector(run.Document).OfClass(typeof(Wall)).Cast<Wall>().Count(w => w.Id.IntegerValue > 400 && w.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).AsString() == "W1"));
        }

        [Fact]
        public void J20_ExplodeWallIsNotInTheMenuOfDoors()
        {
            // With shows false, RunItem asserts the item is absent and clicks nothing, so the run
            // records no changes.
            Assert.Empty(RunItem(new[] { "400" }, new[] { 400 }, "menuItemExplodeWall", shows: false).Changes);
        }
    }
}
