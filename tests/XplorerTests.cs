/*
 * Checks the Xplorer command on browser.xml. ShowColumns writes the column file the browser reads.
 * WhenXplorer queues a handler that finds the form's single ElementBrowser, runs a test action on
 * it and closes the form. The tests then check the model values edited in the grid, values written
 * by the calculate dialog, and the category chooser. They also check that the form's settings,
 * such as the splitter position, survive a second run through FormSettingsManager.xml.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.FormSettings;
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using PelreLia.Revit.BID.LorroZo.Utilities;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>The Xplorer (ElementBrowser on BidBrowser) in its form.</summary>
    public class XplorerTests
    {
        /// <summary>The columns the Xplorer shows (its default file).</summary>
        private static void ShowColumns(params ParameterInfo[] columns)
        {
            // Writes SelectedParameters.xml, the column list the browser loads when it opens.
            ElementBrowser.SaveSelectedParameters(columns.ToList(), "SelectedParameters.xml");
        }

        private static void WhenXplorer(System.Action<Form, ElementBrowser, DataGridView> action)
        {
            DialogDriver.When(f => f.Text == "Xplorer", f =>
            {
                // Single throws unless the form holds exactly one ElementBrowser.
                ElementBrowser browser = f.Controls.OfType<ElementBrowser>().Single();
                action(f, browser, browser.bidBrowser.DataGridView);
                // Closing lets the command return, after which the edits made in the action are
                // found in the model.
                f.Close();
            });
        }

        [Fact]
        public void ACellEditedInTheXplorerWritesTheParameterAndTheFormKeepsItsPlace()
        {
            ShowColumns(new ParameterInfo("Mark", StorageType.String, "globalCaptionMark"));
            ApplicationData.GetFileName("FormSettingsManager.xml", true);
            List<string> rows = new List<string>();
            WhenXplorer((f, browser, grid) =>
            {
                rows.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Mark"].Value));
                // Row 1 shows element 301, whose Mark was W2.
                grid.Rows[1].Cells["Mark"].Value = "W9";
            });

            HostRun run = HostRunner.Run("browser.xml", "Xplorer", new[] { "300", "301" });

            Assert.Equal(Result.Succeeded, run.Result);
            Assert.Equal(new[] { "W1", "W2" }, rows);
            Assert.Equal("W9", run.Document.GetElement(new ElementId(301)).LookupParameter("Mark").AsString());
            Assert.Equal("W1", run.Document.GetElement(new ElementId(300)).LookupParameter("Mark").AsString());
            var settings = (SerializableDictionary<string, FormData>)ApplicationData.DeserializeXml(typeof(SerializableDictionary<string, FormData>), "FormSettingsManager.xml");
            // The form's settings are stored under the full name of the Form type.
            Assert.True(settings.ContainsKey(typeof(Form).FullName));
        }

        [Fact]
        public void TheSplitterMovedInTheXplorerComesBackWhereItWasLeft()
        {
            ShowColumns(new ParameterInfo("Mark", StorageType.String));
            ApplicationData.GetFileName("FormSettingsManager.xml", true);
            int moved = 0, reopened = 0;
            DialogDriver.When(f => f.Text == "Xplorer", f =>
            {
                SplitContainer split = f.Controls.OfType<ElementBrowser>().Single().bidBrowser.splitContainer1;
                Rectangle bar = split.SplitterRectangle;
                // The drag starts at the centre of the splitter bar, in screen coordinates.
                Point start = split.PointToScreen(new Point(bar.X + bar.Width / 2, bar.Y + bar.Height / 2));
                // The handler runs on the form's UI thread, so the drag is made from a background
                // thread while that thread goes on handling the mouse. Invoke returns to the UI
                // thread to read the distance and close the form.
                new Thread(() =>
                {
                    // Drag the splitter 60 px to the right, as the user does, and close the form.
                    DialogDriver.Xdotool("mousemove " + start.X + " " + start.Y + " mousedown 1");
                    DialogDriver.Xdotool("mousemove " + (start.X + 30) + " " + start.Y);
                    DialogDriver.Xdotool("mousemove " + (start.X + 60) + " " + start.Y + " mouseup 1");
                    f.Invoke((System.Action)(() => { moved = split.SplitterDistance; f.Close(); }));
                }) { IsBackground = true }.Start();
            });
            HostRunner.Run("browser.xml", "Xplorer", new[] { "300" });
            // Queued only after the first run, so it answers the second opening of the form.
            WhenXplorer((f, browser, grid) => reopened = browser.bidBrowser.splitContainer1.SplitterDistance);

            HostRunner.Run("browser.xml", "Xplorer", new[] { "300" });

            Assert.Equal(moved, reopened);
        }

        [Fact]
        public void ACalculatedValueIsTakenInDisplayUnitsAndWrittenInFeet()
        {
            // The whole-number column offered last as an input leaves the length target unrounded.
            ShowColumns(new ParameterInfo("Mark", StorageType.String), new ParameterInfo("Unconnected Height", StorageType.Double), new ParameterInfo("Anchors", StorageType.Integer));
            WhenXplorer((f, browser, grid) =>
            {
                grid.ClearSelection();
                // Only this cell is selected, so only element 300's height is changed.
                grid.Rows[0].Cells["Unconnected Height"].Selected = true;
                DialogDriver.When<PelreLia.Revit.BID.LorroZo.CalculateValue.CalculateValue>(c =>
                {
                    DialogDriver.Find<TextBox>(c, "textBoxFormula").Text = "[Unconnected Height]*2 + 0.4";
                    DialogDriver.Click(c, "buttonOK");
                });
                // The CalculateValue answer is queued first because the menu item opens that
                // dialog while this handler is still running.
                browser.bidBrowser.GridContextMenu.Items["miCalculateValue"].PerformClick();
            });

            HostRun run = HostRunner.Run("browser.xml", "Xplorer", new[] { "300", "301" });

            // 10 ft shows as 3048 mm; twice that and 0.4 mm is written back in feet.
            Assert.Equal(6096.4 / 304.8, run.Document.GetElement(new ElementId(300)).LookupParameter("Unconnected Height").AsDouble(), 6);
        }

        [Fact]
        public void TheCategoryButtonShowsTheElementsOfTheChosenCategory()
        {
            ShowColumns(new ParameterInfo("Mark", StorageType.String));
            List<string> rows = new List<string>();
            WhenXplorer((f, browser, grid) =>
            {
                DialogDriver.When<FormShowData>(s =>
                {
                    s.dataGrid.ClearSelection();
                    // Single throws unless exactly one Doors row is offered.
                    s.dataGrid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Category"].Value == "Doors").Selected = true;
                    DialogDriver.Click(s, "buttonOK");
                });
                browser.bidBrowser.GenericButton1.PerformClick();
                // Read after the button's dialog is answered, while the Xplorer is still open, so
                // the rows are those of the chosen category.
                rows.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Mark"].Value));
            });

            HostRunner.Run("browser.xml", "Xplorer", new[] { "300" });

            Assert.Equal(new[] { "D1" }, rows);
        }
    }
}
