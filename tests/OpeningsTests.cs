/*
 * Tests the openings of openings.xml in the element browsers and in the cut-out storage. Each
 * browser test sets a handler for the browser form, then runs the command Openings,
 * OpeningsModeless or Openings3. The handler copies grid contents into a local list, then clicks
 * OK or closes the form so the run can end, and the asserts run afterwards. SaveSelectedParameters
 * stores a column list under the browser's key before the run, so the browser opens with those
 * columns.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3;
using PelreLia.Revit.BID.LorroZo.Common.Openings;
using PelreLia.Revit.BID.LorroZo.Common.Openings.Serialization;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>The openings of the model in the element browser; the cut-outs kept in the project.</summary>
    public class OpeningsTests
    {
        [Fact]
        public void TheOpeningsBrowserListsTheDoorsAndWindowsWithTheirHostAndSize()
        {
            List<string> rows = new List<string>();
            DialogDriver.When<MODIFY2_TEST>(f =>
            {
                DataGridView grid = DialogDriver.Find<DataGridView>(f, "dataGridView");
                // Rows are read through the bound DataRow, so columns are readable whether or not
                // the grid shows them. Each entry has the form Mark:Host Id:WidthxHeight.
                rows.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => ((DataRowView)r.DataBoundItem).Row)
                    .Select(r => r["Mark"] + ":" + r["Host Id"] + ":" + r["Opening Width"] + "x" + r["Opening Height"]));
                DialogDriver.Click(f, "buttonOK");
            });

            HostRun run = HostRunner.Run("openings.xml", "Openings", new string[0]);

            Assert.Equal(Result.Succeeded, run.Result);
            // The door D1 sits in host 300 and the window F1 in host 301.
            Assert.Equal(new[] { "D1:300:914.4x2133.6", "F1:301:914.4x1219.2" }, rows);
        }

        [Fact]
        public void TheModelessOpeningsBrowserShowsItsFileBarAndKeepsTheHostRunningUntilItCloses()
        {
            List<string> rows = new List<string>();
            bool fileBar = false;
            DialogDriver.When<MODIFY2_TEST>(f =>
            {
                DataGridView grid = DialogDriver.Find<DataGridView>(f, "dataGridView");
                rows.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Mark"].Value));
                // fileBar is true only if the controller is a BrowseForFileControl and the
                // show/hide host checkbox is visible.
                fileBar = f.FormMultiConfigurationController is BrowseForFileControl && DialogDriver.Find<CheckBox>(f, "checkBoxShowHideHost").Visible;
                // The modeless form is closed rather than confirmed, and the run ends only once it
                // closes.
                f.Close();
            });

            HostRun run = HostRunner.Run("openings.xml", "OpeningsModeless", new string[0]);

            Assert.Equal(Result.Succeeded, run.Result);
            Assert.Equal(new[] { "D1", "F1" }, rows);
            Assert.True(fileBar);
        }

        [Fact]
        public void SelectParametersOffersTheHostAndSizeAndTheyShowWithTheirValues()
        {
            ElementBrowserModify2.SaveSelectedParameters(new List<ParameterInfo> { new ParameterInfo("Mark", StorageType.String) }, "Openings");
            List<string> rows = new List<string>();
            DialogDriver.When<MODIFY2_TEST>(f =>
            {
                // This handler is set before btGeneric is clicked, because that click opens the
                // parameter selection form.
                DialogDriver.When<SelectElementsForm>(s =>
                {
                    ListBox available = DialogDriver.Find<ListBox>(s, "listBoxAvailable");
                    // All four names are selected in the available list before one Add moves them
                    // across.
                    new[] { "Host Id", "Width", "Opening Width", "Opening Height" }.ToList().ForEach(p => available.SelectedItems.Add(p));
                    DialogDriver.Click(s, "buttonAdd");
                    DialogDriver.Click(s, "buttonOK");
                });
                DialogDriver.Click(f, "btGeneric");
                DataGridView grid = DialogDriver.Find<DataGridView>(f, "dataGridView");
                string[] shown = { "Mark", "Host Id", "Width", "Opening Width", "Opening Height" };
                // Only the listed columns that are visible are joined. FormattedValue gives each
                // value as the grid displays it.
                rows.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join(" ", shown.Where(c => grid.Columns[c].Visible).Select(c => c + "=" + r.Cells[c].FormattedValue))));
                DialogDriver.Click(f, "buttonOK");
            });

            HostRunner.Run("openings.xml", "Openings", new string[0]);

            Assert.Equal(new[] { "Mark=D1 Host Id=300 Width=914.4 Opening Width=914.4 Opening Height=2133.6", "Mark=F1 Host Id=301 Width=914.4 Opening Width=914.4 Opening Height=1219.2" }, rows);
        }

        [Fact]
        public void AValueTypedIntoACellOfTheModelessBrowserIsWrittenIntoTheModel()
        {
            DialogDriver.When<MODIFY2_TEST>(f =>
            {
                DataGridView grid = DialogDriver.Find<DataGridView>(f, "dataGridView");
                // The cell rectangles are in grid coordinates. The centres are converted to screen
                // points because xdotool moves the real pointer.
                Rectangle d1 = grid.GetCellDisplayRectangle(grid.Columns["Mark"].Index, 0, false), f1 = grid.GetCellDisplayRectangle(grid.Columns["Mark"].Index, 1, false);
                Point type = grid.PointToScreen(new Point(d1.X + d1.Width / 2, d1.Y + d1.Height / 2)), next = grid.PointToScreen(new Point(f1.X + f1.Width / 2, f1.Y + f1.Height / 2));
                // The input is sent from a background thread so the handler can return and the
                // form can process the mouse and key events.
                new Thread(() =>
                {
                    // Click the door's mark, type the new one and click the window's row, as the user does.
                    DialogDriver.Xdotool("mousemove " + type.X + " " + type.Y + " click 1");
                    DialogDriver.Xdotool("type X9");
                    // Clicking the window's row ends the edit of the door's cell. Closing goes
                    // through BeginInvoke because the form belongs to the UI thread.
                    DialogDriver.Xdotool("mousemove " + next.X + " " + next.Y + " click 1");
                    f.BeginInvoke((System.Action)f.Close);
                }) { IsBackground = true }.Start();
            });

            HostRun run = HostRunner.Run("openings.xml", "OpeningsModeless", new string[0]);

            // Element 400 is the door D1. The change log records the mark being written.
            Assert.Contains("changed 400 parameter Mark: D1 -> X9", run.Changes);
        }

        [Fact]
        public void TheModify3BrowserListsTheOpeningsWithTheirHost()
        {
            // The columns saved for the browser are the ones it shows.
            ElementBrowserModify2.SaveSelectedParameters(new List<ParameterInfo> { new ParameterInfo("Mark", StorageType.String), new ParameterInfo("Host Id", StorageType.Integer) }, "Openings3");
            List<string> rows = new List<string>();
            DialogDriver.When<MODIFY3_TEST>(f =>
            {
                // In this browser the grid sits inside the form's elementBrowser control.
                DataGridView grid = DialogDriver.Find<DataGridView>(f.elementBrowser, "dataGridView");
                rows.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => ((DataRowView)r.DataBoundItem).Row).Select(r => r["Mark"] + ":" + r["Host Id"]));
                // The last entry is the sorted list of visible column names, so the saved Mark and
                // Host Id are the only columns shown.
                rows.Add(string.Join(" ", grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Name).OrderBy(n => n)));
                DialogDriver.Click(f, "buttonOK");
            });

            HostRun run = HostRunner.Run("openings.xml", "Openings3", new string[0]);

            Assert.Equal(Result.Succeeded, run.Result);
            Assert.Equal(new[] { "D1:300", "F1:301", "Host Id Mark" }, rows);
        }

        [Fact]
        public void StoredCutOutsAreReadBackWithoutThoseOfRemovedElements()
        {
            ExternalCommandData commandData = HostRunner.Open("openings.xml");
            Document doc = commandData.Application.ActiveUIDocument.Document;
            new Transaction(doc, "test").Start();
            // A transaction is started so the cut-outs can be stored. Cut-out "b" refers to
            // element 999, which is not in the model.
            OpeningsProjectInfoPersistence persistence = OpeningsProjectInfoPersistence.Init(doc, true);
            persistence.SetCutOut("a", new PelreLia_CutOut("a", 400, new PelreLiaElementPair()));
            persistence.SetCutOut("b", new PelreLia_CutOut("b", 999, new PelreLiaElementPair()));
            persistence.Serialize();

            // Reading the stored schema back drops "b", because its element is missing.
            PelreLia_CutOuts cutOuts = PelreLia_CutOuts.DeserializeSchema(doc);

            Assert.Equal(new[] { "a:400" }, cutOuts.CutOuts.Select(c => c.UID + ":" + c.Id));
            // A fresh Init also yields only "a", so the persistence reads the same filtered set.
            Assert.Equal(new[] { "a" }, OpeningsProjectInfoPersistence.Init(doc, true).GetCutOuts().CutOuts.Select(c => c.UID));
        }
    }
}
