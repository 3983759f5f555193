/*
 * Runs the add-in's element browser commands through the host and checks what the dialogs show and
 * what the grid's menu items write into the model. Each test first registers DialogDriver
 * handlers, which watch on background threads for the next matching form and act on it on that
 * form's own thread. It then runs a command with HostRunner, which returns only when the command
 * has ended, and asserts the values the handlers captured. RunMenuItem is the shared path for the
 * context menu: it saves the columns to show, selects cells, right-clicks below the rows and
 * clicks the named item.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using PelreLia.Revit.BID.LorroZo.Utilities;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>The wall browser; saved configurations; the grid edits of the element browser's dialog.</summary>
    public class BrowserConfigTests
    {
        /// <summary>
        /// Names of the grid's visible columns in the order of its column collection, so comparing
        /// two of these lists compares both which columns show and their order.
        /// </summary>
        private static List<string> VisibleColumns(Form form)
        {
            return DialogDriver.Find<DataGridView>(form, "dataGridView").Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible).Select(c => c.Name).ToList();
        }

        [Fact]
        public void WallTypesShowsEachWallsGapInTheProjectsLengthUnit()
        {
            // The configuration is deleted as soon as the run returns, before any assertion can
            // fail and skip the deletion.
            ApplicationData.SerializeXml(new PelreLia.Revit.BID.LorroZo.BID.WallJoins.Configuration.WallJoinsConfiguration { GapDistanceInFeet = 0.5 }, "WallJoinsConfiguration.xml");
            DataTable table = null;
            List<string> visible = null;
            // Registered before the run because HostRunner.Run returns only after the command
            // ends; the handler reads the table and the columns on the dialog's thread and then
            // presses OK.
            DialogDriver.When<MODIFY2_TEST>(f =>
            {
                table = (DataTable)DialogDriver.Find<DataGridView>(f, "dataGridView").DataSource;
                visible = VisibleColumns(f);
                DialogDriver.Click(f, "buttonOK");
            });

            HostRun run = HostRunner.Run("browser.xml", "WallTypes");
            System.IO.File.Delete(ApplicationData.GetFileName("WallJoinsConfiguration.xml"));

            Assert.Equal(Result.Succeeded, run.Result);
            // One row per selected wall, 300 then 301, each identified by the ElementInfoCS in its
            // hidden column; the expected gap text is 0.5 ft × 304.8 mm/ft = 152.4.
            Assert.Equal(new[] { 300, 301 }, table.Rows.Cast<DataRow>().Select(r => ((ElementInfoCS)r["ZALTEZAElementHid"]).Id));
            // No wall type has a gap of its own: each wall shows the configured 0.5 ft in millimetres.
            Assert.All(table.Rows.Cast<DataRow>(), r => Assert.Equal("152.4", r["GAPDISTANCE"]));
            Assert.Contains("GAPDISTANCE", visible);
        }

        [Fact]
        public void ASavedConfigurationLoadedBringsBackItsColumns()
        {
            // A fresh eight-character name, so the saved files cannot clash with earlier ones;
            // both files are deleted after the run.
            string name = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            List<string> saved = null, changed = null, loaded = null;
            Form first = null, second = null;
            // The handlers nest because each dialog appears only after the previous step. The
            // first dialog saves its columns under the name, the second adds a column and then
            // loads the name, and the third must show the saved columns again.
            DialogDriver.When<MODIFY2_TEST>(f =>
            {
                first = f;
                saved = VisibleColumns(f);
                // Answers the name prompt that Save As opens.
                DialogDriver.When<FormGetValue>(g => { DialogDriver.Find<TextBox>(g, "tbValue").Text = name; DialogDriver.Click(g, "buttonOK"); });
                // The first dialog is still open and visible when this watcher starts, so without
                // excluding it the watcher would match it at once.
                DialogDriver.When(s => s is MODIFY2_TEST && s != first, s =>
                {
                    second = s;
                    // Answers the column chooser that the generic button is expected to open;
                    // moving the first available column across lengthens the visible list.
                    DialogDriver.When<SelectElementsForm>(c =>
                    {
                        DialogDriver.Find<ListBox>(c, "listBoxAvailable").SelectedIndex = 0;
                        DialogDriver.Click(c, "buttonAdd");
                        DialogDriver.Click(c, "buttonOK");
                    });
                    ((MODIFY2_TEST)s).elementBrowser.bidBrowser.GenericButton.PerformClick();
                    changed = VisibleColumns(s);
                    // Excludes both earlier dialogs for the same reason; this third dialog only
                    // records its columns and closes with OK.
                    DialogDriver.When(l => l is MODIFY2_TEST && l != first && l != second, l =>
                    {
                        loaded = VisibleColumns(l);
                        DialogDriver.Click(l, "buttonOK");
                    });
                    // ComboBox raises SelectedIndexChanged only when the index changes, so setting
                    // index 0 first makes choosing the saved name a change unless that name is
                    // itself at index 0.
                    ComboBox configurations = DialogDriver.Find<ComboBox>(s, "comboBoxSavedConfiguration");
                    configurations.SelectedIndex = 0;
                    configurations.SelectedIndex = configurations.FindStringExact(name);
                    s.Close();
                });
                DialogDriver.Click(f, "_buttonSaveAs");
                // Saving closes the dialog for the command to open it again; should it not, the run ends here.
                f.Close();
            });

            // Walls 300 and 301 are selected for the Modify command.
            HostRun run = HostRunner.Run("browser.xml", "Modify", new[] { "300", "301" });

            // Both files saved under the name, with prefixes sp_ and sg_ in MC/Walls, are removed
            // before asserting, so a failing assertion leaves none behind.
            foreach (string prefix in new[] { "sp_", "sg_" }) System.IO.File.Delete(ApplicationData.GetFileName(System.IO.Path.Combine("MC", "Walls", prefix + name + ".xml")));
            Assert.Equal(Result.Succeeded, run.Result);
            // Adding a column must lengthen the visible list, and loading the saved name must give
            // back the first dialog's columns exactly, order included.
            Assert.True(changed.Count > saved.Count);
            Assert.Equal(saved, loaded);
        }

        /// <summary>Runs command Modify on the selected elements with these columns shown; in the dialog the cells of
        /// the column are selected in the given rows, the grid right-clicked below its rows (where Mono's grid keeps
        /// the selection) and the menu item clicked, which must show; then OK pressed.</summary>
        private static HostRun RunMenuItem(string[] select, string category, string[] columns, string column, int[] rows, string item)
        {
            // Writes the column list as sp_<category>.xml, so the dialog opens with just these
            // columns, each stored as a string parameter.
            ElementBrowserModify2.SaveSelectedParameters(columns.Select(c => new ParameterInfo(c, StorageType.String)).ToList(), "sp_" + category + ".xml");
            bool shown = false;
            DialogDriver.When<MODIFY2_TEST>(f =>
            {
                DataGridView grid = DialogDriver.Find<DataGridView>(f, "dataGridView");
                // Only the cells of the column in the given rows stay selected, and the menu item
                // acts on that selection.
                grid.ClearSelection();
                foreach (int row in rows) grid.Rows[row].Cells[column].Selected = true;
                // The click lands 40 px right of the last row's left edge and 10 px below its
                // bottom, inside the grid but past its rows; if the last row spans y 22 to 44, the
                // click is at y 54.
                System.Drawing.Rectangle last = grid.GetRowDisplayRectangle(grid.Rows.Count - 1, false);
                DialogDriver.RightClick(grid, new System.Drawing.Point(last.X + 40, last.Bottom + 10), () =>
                {
                    // Find also searches nested menus, and First requires an item of that name.
                    ToolStripItem menuItem = grid.ContextMenuStrip.Items.Find(item, true).First();
                    // Available is false for an item hidden for this selection; the menu is closed
                    // and the item clicked only when it shows, and OK is pressed either way so the
                    // command can end.
                    shown = menuItem.Available;
                    grid.ContextMenuStrip.Close();
                    if (shown) menuItem.PerformClick();
                    DialogDriver.Click(f, "buttonOK");
                });
            });
            HostRun run = HostRunner.Run("browserconfig.xml", "Modify", select);
            // Checked after the run, so a missing item still lets the command finish first.
            Assert.True(shown, item + " is not in the menu");
            return run;
        }

        private static string Text(HostRun run, int id, string parameter)
        {
            // String value of the named parameter of the element, read from the document as it
            // stands after the run.
            return run.Document.GetElement(new ElementId(id)).LookupParameter(parameter).AsString();
        }

        [Fact]
        public void ChangeValueWritesTheValueIntoEverySelectedCell()
        {
            // Registered before RunMenuItem registers its own handler; it waits for the value
            // prompt that the menu item opens.
            DialogDriver.When<FormGetValue>(g => { DialogDriver.Find<TextBox>(g, "tbValue").Text = "checked"; DialogDriver.Click(g, "buttonOK"); });

            HostRun run = RunMenuItem(new[] { "600", "601" }, "Generic Models", new[] { "Mark", "Comments" }, "Comments", new[] { 0, 1 }, "menuItemChangeValue");

            Assert.Equal(Result.Succeeded, run.Result);
            // Rows 0 and 1 hold elements 600 and 601, and both cells must carry the typed value.
            Assert.Equal("checked", Text(run, 600, "Comments"));
            Assert.Equal("checked", Text(run, 601, "Comments"));
        }

        [Fact]
        public void CopyValueCopiesTheChosenColumnIntoTheSelectedOne()
        {
            // The copy source is chosen in the parameter list by its Parameter Name cell.
            DialogDriver.When<FormShowData>(g =>
            {
                DataGridView parameters = DialogDriver.Find<DataGridView>(g, "dataGrid");
                parameters.ClearSelection();
                parameters.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["Parameter Name"].Value == "Mark").Selected = true;
                DialogDriver.Click(g, "buttonOK");
            });

            HostRun run = RunMenuItem(new[] { "600", "601" }, "Generic Models", new[] { "Mark", "Comments" }, "Comments", new[] { 0, 1 }, "menuItemCopyValue");

            Assert.Equal(Result.Succeeded, run.Result);
            // Each element's Mark goes into its own Comments, so the expected B1 and B2 are the
            // Mark values of 600 and 601.
            Assert.Equal("B1", Text(run, 600, "Comments"));
            Assert.Equal("B2", Text(run, 601, "Comments"));
        }

        [Fact]
        public void CalculateValueWritesTheFormulaOfEachElementIntoTheTarget()
        {
            // Formula terms name parameters in square brackets.
            DialogDriver.When<PelreLia.Revit.BID.LorroZo.CalculateValue.CalculateValue>(g =>
            {
                DialogDriver.Find<TextBox>(g, "textBoxFormula").Text = "[Width] * 2 + 1";
                DialogDriver.Click(g, "buttonOK");
            });

            HostRun run = RunMenuItem(new[] { "600", "601" }, "Generic Models", new[] { "Mark", "Width", "Total" }, "Total", new[] { 0, 1 }, "miCalculateValue");

            Assert.Equal(Result.Succeeded, run.Result);
            // The formula [Width] × 2 + 1 gives 5 and 7 for widths 2 and 3; Total is read as a
            // double and compared to six decimals.
            Assert.Equal(5.0, run.Document.GetElement(new ElementId(600)).LookupParameter("Total").AsDouble(), 6);
            Assert.Equal(7.0, run.Document.GetElement(new ElementId(601)).LookupParameter("Total").AsDouble(), 6);
        }

        [Fact]
        public void SetZoneMovesTheSpaceIntoAnExistingZoneAndDeletesTheEmptiedOne()
        {
            // Picks the existing zone by its exact list text.
            DialogDriver.When<FormListSelector>(g =>
            {
                ListBox zones = DialogDriver.Find<ListBox>(g, "listBoxItems");
                zones.SelectedIndex = zones.FindStringExact("Zone A");
                DialogDriver.Click(g, "buttonOK");
            });

            // Only row 2 is selected, so only space 402 changes zone.
            HostRun run = RunMenuItem(new[] { "400", "401", "402" }, "Spaces", new[] { "Number" }, "Number", new[] { 2 }, "menuItemSetZone");

            Assert.Equal(Result.Succeeded, run.Result);
            // Space 402 must end in zone 700, the one picked as Zone A, and zone 701, left without
            // spaces, must be deleted.
            Assert.Equal(700, ((Autodesk.Revit.DB.Mechanical.Space)run.Document.GetElement(new ElementId(402))).Zone.Id.IntegerValue);
            Assert.Null(run.Document.GetElement(new ElementId(701)));
        }

        [Fact]
        public void SetZoneToANewZoneCreatesItWithTheSpaces()
        {
            // The name prompt appears only after this list's OK, so its handler is registered
            // here; the last list entry is taken as the one that makes a new zone.
            DialogDriver.When<FormListSelector>(g =>
            {
                DialogDriver.When<FormGetValue>(v => { DialogDriver.Find<TextBox>(v, "tbValue").Text = "Zone N"; DialogDriver.Click(v, "buttonOK"); });
                ListBox zones = DialogDriver.Find<ListBox>(g, "listBoxItems");
                zones.SelectedIndex = zones.Items.Count - 1;
                DialogDriver.Click(g, "buttonOK");
            });

            // Rows 0 and 1 select spaces 400 and 401.
            HostRun run = RunMenuItem(new[] { "400", "401", "402" }, "Spaces", new[] { "Number" }, "Number", new[] { 0, 1 }, "menuItemSetZone");

            Assert.Equal(Result.Succeeded, run.Result);
            Autodesk.Revit.DB.Mechanical.Zone zone = ((Autodesk.Revit.DB.Mechanical.Space)run.Document.GetElement(new ElementId(400))).Zone;
            Assert.Equal("Zone N", zone.Name);
            // The new zone must hold exactly those two spaces, compared after sorting by id, and
            // zone 700, left without spaces, must be gone.
            Assert.Equal(new[] { 400, 401 }, zone.Spaces.Select(s => s.Id.IntegerValue).OrderBy(i => i));
            Assert.Null(run.Document.GetElement(new ElementId(700)));
        }

        [Fact]
        public void CreateParametersAddsTheParameterTypedIntoTheNewRowToTheSelectedElements()
        {
            // Without the add-in's Library folder beside BID.dll the item opens the parameter creator dialog.
            string library = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(ElementBrowserModify2).Assembly.Location), "Library");
            // The folder is moved back in finally, so a failing run or assertion does not leave it
            // aside for other tests.
            System.IO.Directory.Move(library, library + ".aside");
            try
            {
                DialogDriver.When<PelreLia.Revit.BID.LorroZo.Common.Controls.DataReader.GeneralParameterCreatorForm>(g =>
                {
                    DataGridView grid = DialogDriver.Find<DataGridView>(g, "dataGridViewParameters");
                    // Screen points at the middle of the new row's Name cell and of the OK button
                    // are taken here, on the dialog's thread, where its controls may be read.
                    System.Drawing.Rectangle cell = grid.GetCellDisplayRectangle(grid.Columns["Name"].Index, grid.NewRowIndex, false);
                    System.Drawing.Point name = grid.PointToScreen(new System.Drawing.Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2));
                    Button ok = DialogDriver.Find<Button>(g, "buttonOK");
                    System.Drawing.Point okPoint = ok.PointToScreen(new System.Drawing.Point(ok.Width / 2, ok.Height / 2));
                    // The typing runs on a background thread because this handler runs on the
                    // dialog's thread, which must stay free to process the X key and mouse events
                    // that xdotool sends.
                    new System.Threading.Thread(() =>
                    {
                        // The user types the new row (Tab between its cells) and presses OK straight away.
                        DialogDriver.Xdotool("mousemove " + name.X + " " + name.Y + " click 1");
                        // Types the name, then after each Tab fills the next two cells of the new
                        // row; Load Class must end up with the value L2 on both elements.
                        DialogDriver.Xdotool("type \"Load Class\"");
                        DialogDriver.Xdotool("key Tab type Text");
                        DialogDriver.Xdotool("key Tab type L2");
                        DialogDriver.Xdotool("mousemove " + okPoint.X + " " + okPoint.Y + " click 1");
                    }) { IsBackground = true }.Start();
                });

                // The item is used on the Mark cells of both elements.
                HostRun run = RunMenuItem(new[] { "600", "601" }, "Generic Models", new[] { "Mark" }, "Mark", new[] { 0, 1 }, "menuItemShowGeneralParameterCreationForm");

                Assert.Equal(Result.Succeeded, run.Result);
                Assert.Equal("L2", Text(run, 600, "Load Class"));
                Assert.Equal("L2", Text(run, 601, "Load Class"));
            }
            finally
            {
                System.IO.Directory.Move(library + ".aside", library);
            }
        }
    }
}
