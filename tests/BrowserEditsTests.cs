using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>The element browser over the selected elements; blueprint sheets.</summary>
    public class BrowserEditsTests
    {
        [Fact]
        public void ACellEditedInTheBrowserWritesTheParameterOfTheRowsElement()
        {
            List<string> rows = new List<string>();
            DialogDriver.When<MODIFY2_TEST>(f =>
            {
                DataGridView grid = DialogDriver.Find<DataGridView>(f, "dataGridView");
                // Each row's Mark is read before any edit, so the recorded list shows the rows in
                // the order of ids 300 and 301.
                rows.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Mark"].Value));
                // Row index 1 is the second row, element 301 (Mark W2), so only 301 should become
                // W9 while 300 keeps W1.
                grid.Rows[1].Cells["Mark"].Value = "W9";
                DialogDriver.Click(f, "buttonOK");
            });

            HostRun run = HostRunner.Run("browser.xml", "Modify", new[] { "300", "301" });

            Assert.Equal(Result.Succeeded, run.Result);
            Assert.Equal(new[] { "W1", "W2" }, rows);
            Assert.Equal("W9", run.Document.GetElement(new ElementId(301)).LookupParameter("Mark").AsString());
            Assert.Equal("W1", run.Document.GetElement(new ElementId(300)).LookupParameter("Mark").AsString());
        }

        [Fact]
        public void DeleteRowsAfterATypedEditKeepsTheEditAndTheDeletionWhenAnotherRowIsClicked()
        {
            // Number is saved as the selected parameter under sp_Spaces.xml, so the grid has the
            // Number column that the cell points below are taken from.
            ElementBrowserModify2.SaveSelectedParameters(new List<ParameterInfo> { new ParameterInfo("Number", StorageType.String) }, "sp_Spaces.xml");
            bool shown = false;
            DialogDriver.When<MODIFY2_TEST>(f =>
            {
                DataGridView grid = DialogDriver.Find<DataGridView>(f, "dataGridView");
                // These are cell centres in the grid's own coordinates: cells[2] is used for the
                // in-process right click, and the screen copies are used for xdotool.
                System.Drawing.Point[] cells = grid.Rows.Cast<DataGridViewRow>().Select(r => grid.GetCellDisplayRectangle(grid.Columns["Number"].Index, r.Index, false))
                    .Select(c => new System.Drawing.Point(c.X + c.Width / 2, c.Y + c.Height / 2)).ToArray();
                System.Drawing.Point[] screen = cells.Select(grid.PointToScreen).ToArray();
                Button ok = DialogDriver.Find<Button>(f, "buttonOK");
                System.Drawing.Point okPoint = ok.PointToScreen(new System.Drawing.Point(ok.Width / 2, ok.Height / 2));
                ManualResetEvent deleted = new ManualResetEvent(false);
                // Input comes from another thread because the dialog's message loop must keep
                // running to take it; as a background thread it does not hold the process open.
                new Thread(() =>
                {
                    // Types into the first row (Enter), deletes the third with the grid menu, clicks the second, then OK.
                    DialogDriver.Xdotool("mousemove " + screen[0].X + " " + screen[0].Y + " click 1");
                    DialogDriver.Xdotool("type S1x");
                    DialogDriver.Xdotool("key Return");
                    DialogDriver.Xdotool("mousemove " + screen[2].X + " " + screen[2].Y + " click 1");
                    // The menu work is posted to the grid's thread, and the event holds the input
                    // thread back until the deletion is done or 30 seconds pass.
                    grid.BeginInvoke((System.Action)(() => DialogDriver.RightClick(grid, cells[2], () =>
                    {
                        ToolStripItem item = grid.ContextMenuStrip.Items["menuItemDeleteRows"];
                        // The click happens only when Delete Rows is available, so a missing item
                        // fails the first assertion rather than throwing here.
                        shown = item.Available;
                        grid.ContextMenuStrip.Close();
                        if (shown) item.PerformClick();
                        deleted.Set();
                    })));
                    deleted.WaitOne(30000);
                    // Clicking another row after the deletion must keep both the typed S1x on 400
                    // and the removal of 402.
                    DialogDriver.Xdotool("mousemove " + screen[1].X + " " + screen[1].Y + " click 1");
                    DialogDriver.Xdotool("mousemove " + okPoint.X + " " + okPoint.Y + " click 1");
                }) { IsBackground = true }.Start();
            });

            HostRun run = HostRunner.Run("browserconfig.xml", "Modify", new[] { "400", "401", "402" });

            Assert.True(shown, "Delete Rows is not in the menu");
            Assert.Equal(Result.Succeeded, run.Result);
            Assert.Null(run.Document.GetElement(new ElementId(402)));
            Assert.Equal("S1x", run.Document.GetElement(new ElementId(400)).LookupParameter("Number").AsString());
        }

        [Fact]
        public void ABlueprintGivesTheElementThreeSectionsOnASheetWithTheOtherElementsHidden()
        {
            ExternalCommandData commandData = HostRunner.Open("blueprint.xml");
            Document doc = commandData.Application.ActiveUIDocument.Document;
            // The transaction is left open so the document can be changed while the form runs.
            new Transaction(doc, "test").Start();
            HashSet<ElementInfoCS> elements = new HashSet<ElementInfoCS> { new ElementInfoCS(doc.GetElement(new ElementId(300)), false) };
            DialogResult result = DialogResult.None;
            // Made twice for the same element: the second views take names of their own.
            for (int run = 0; run < 2; run++)
            {
                DialogDriver.When<CreateBuePrintForm>(f => DialogDriver.Click(f, "buttonOK"));
                // Each dialog gets its own STA thread, and Join fails the test if the form is
                // still open after 60 seconds.
                Thread thread = new Thread(() => { using (CreateBuePrintForm form = new CreateBuePrintForm(elements, commandData)) result = form.ShowDialog(); });
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                Assert.True(thread.Join(60000), "the dialog did not close");
            }

            Assert.Equal(DialogResult.OK, result);
            List<ViewSection> sections = new FilteredElementCollector(doc).OfClass(typeof(ViewSection)).Cast<ViewSection>().ToList();
            // Two runs on element 300 give each view twice, the second named with " (2)"; the
            // names are sorted before comparing.
            Assert.Equal(new[] { "Front - 300", "Front - 300 (2)", "Side - 300", "Side - 300 (2)", "Top - 300", "Top - 300 (2)" }, sections.Select(v => v.Name).OrderBy(n => n));
            Assert.All(sections, v => Assert.Equal(50, v.Scale));
            ViewSection front = sections.Single(v => v.Name == "Front - 300");
            Assert.Contains(new ElementId(500), front.HiddenElementIds);
            Assert.DoesNotContain(new ElementId(300), front.HiddenElementIds);
            // Every sheet must hold exactly three placed views, matching the front, side and top
            // sections.
            Assert.All(new FilteredElementCollector(doc).OfClass(typeof(ViewSheet)).Cast<ViewSheet>(), sheet => Assert.Equal(3, sheet.PlacedViews.Count));
        }
    }
}
