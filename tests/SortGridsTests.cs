/*
 * Checks how grids are renamed, in three ways. The SortGrids command is run with its dialog
 * answered by DialogDriver. The grid updater is registered either by that dialog's automatic
 * option or by BidApplication.OnStartup, and then reacts when grids are moved in a committed
 * transaction. AutoSortGrids.AutomaticSort is also called directly after SaveSettings has written
 * the settings file. xUnit creates and disposes the class once for each test, so Dispose removes
 * the registered updater and the settings file before the next test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Commands;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortGrids;
using PelreLia.Revit.BID.LorroZo.Utilities;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>Command SortGrids renumbers the grids with the dialog's settings; the grid updater renumbers them
    /// again when grids move. Model sortgrids.xml: vertical grids 501 (x=20) "1", 502 (x=0) "3", 503 (x=10) "2";
    /// horizontal grids 511 (y=0) "B", 510 (y=15) "A".</summary>
    public class SortGridsTests : IDisposable
    {
        /// <summary>
        /// The id under which Dispose unregisters the grid updater.
        /// </summary>
        private static readonly AddInId AddIn = new AddInId(Guid.Empty);

        /// <summary>
        /// Without this, an updater registered in one test would go on renaming grids in the next.
        /// A settings file left behind would also set the start mark and the automatic flag of the
        /// next run.
        /// </summary>
        public void Dispose()
        {
            GridUpdater.UnregisterUpdater(AddIn);
            File.Delete(ApplicationData.GetFileName(FormSortGrids.XmlFileName));
        }

        private static string Name(Document doc, int id)
        {
            return doc.GetElement(new ElementId(id)).Name;
        }

        /// <summary>
        /// Writes the file that Dispose deletes. It holds a default entry with start mark "1" for
        /// each of the codes A, H, V, D and C. Then comes the entry for code, with the given start
        /// mark and last-symbol flag. The file also names code as the previously selected
        /// configuration.
        /// </summary>
        private static void SaveSettings(string code, string startMark, bool changeLastSymbol, bool automatic)
        {
            SortGridsXmlObject xml = new SortGridsXmlObject { previouslySelectedSettings = code, automaticallySortGrids = automatic };
            foreach (string c in new[] { "A", "H", "V", "D", "C" }) xml.Add(c, new SortGridsSettings(c, "1", false, false, true));
            xml.Add(code, new SortGridsSettings(code, startMark, false, false, changeLastSymbol));
            ApplicationData.SerializeXml(xml, FormSortGrids.XmlFileName);
        }

        /// <summary>
        /// Committing is what lets a registered updater react to the change, so the move tests
        /// depend on this Commit.
        /// </summary>
        private static void InTransaction(Document doc, Action action)
        {
            Transaction t = new Transaction(doc, "test");
            t.Start();
            action();
            t.Commit();
        }

        /// <summary>
        /// Queues the answer to the dialog before the command opens it. The third configuration is
        /// chosen, and the test below shows that it renumbers only the vertical grids, starting at
        /// "1".
        /// </summary>
        private static HostRun SortVertical(bool automatic)
        {
            DialogDriver.When<FormSortGrids>(f =>
            {
                DialogDriver.Find<ComboBox>(f, "comboBoxConfiguration").SelectedIndex = 2;
                DialogDriver.Find<TextBox>(f, "textBoxStartMark").Text = "1";
                DialogDriver.Find<CheckBox>(f, "checkBoxAutomatic").Checked = automatic;
                DialogDriver.Click(f, "buttonOK");
            });
            return HostRunner.Run("sortgrids.xml", "SortGrids");
        }

        [Fact]
        public void VerticalGridsAreNumberedFromLeftToRightThroughTakenNames()
        {
            HostRun run = SortVertical(false);

            Assert.Equal(Result.Succeeded, run.Result);
            // The X order is 502 (x=0), 503 (x=10), 501 (x=20), so they become 1, 2, 3 even though
            // "1" and "3" were already taken by grids in the run. The horizontal grids keep B and
            // A.
            Assert.Equal(new[] { "1", "2", "3", "B", "A" }, new[] { 502, 503, 501, 511, 510 }.Select(id => Name(run.Document, id)));
        }

        [Fact]
        public void AutomaticSortingRenumbersTheGridsWhenOneMoves()
        {
            HostRun run = SortVertical(true);
            Document doc = run.Document;

            // Moving 502 from x=0 to x=30 makes the order 503, 501, 502. The updater renames them
            // on commit.
            InTransaction(doc, () => ElementTransformUtils.MoveElement(doc, new ElementId(502), new XYZ(30, 0, 0)));

            Assert.Equal(new[] { "1", "2", "3" }, new[] { 503, 501, 502 }.Select(id => Name(doc, id)));
        }

        [Fact]
        public void TheStartRegistersTheUpdaterOnlyWhenTheSettingsAskForIt()
        {
            Document doc = HostRunner.Open("sortgrids.xml").Application.ActiveUIDocument.Document;
            UIControlledApplication ui = new UIControlledApplication(doc.Application);

            SaveSettings("V", "1", true, true);
            new BidApplication().OnStartup(ui);
            // Moving 501 from x=20 to x=30 makes the order 502, 503, 501, renumbered by the
            // updater that this startup registered.
            InTransaction(doc, () => ElementTransformUtils.MoveElement(doc, new ElementId(501), new XYZ(10, 0, 0)));
            Assert.Equal(new[] { "1", "2", "3" }, new[] { 502, 503, 501 }.Select(id => Name(doc, id)));

            SaveSettings("V", "1", true, false);
            new BidApplication().OnStartup(ui);
            // With the automatic flag saved as false, moving 502 to the right end must leave its
            // name "1" unchanged.
            InTransaction(doc, () => ElementTransformUtils.MoveElement(doc, new ElementId(502), new XYZ(40, 0, 0)));
            Assert.Equal("1", Name(doc, 502));
        }

        /// <summary>The start mark's rules: letters count on like spreadsheet columns, a prefix and a postfix are kept,
        /// repeated letters repeat, and a mark that changes character type twice renames nothing.</summary>
        [Theory]
        [InlineData("Z", true, "Z", "AA")]
        [InlineData("AZ", true, "AZ", "BA")]
        [InlineData("z", true, "z", "aa")]
        [InlineData("AA", false, "AA", "BB")]
        [InlineData("G5", true, "G5", "G6")]
        [InlineData("1-N", true, "1-N", "2-N")]
        [InlineData("A1B", true, "B", "A")]
        public void HorizontalGridsFollowTheStartMark(string startMark, bool changeLastSymbol, string first, string second)
        {
            Document doc = HostRunner.Open("sortgrids.xml").Application.ActiveUIDocument.Document;
            SaveSettings("H", startMark, changeLastSymbol, false);

            InTransaction(doc, () => AutoSortGrids.AutomaticSort(doc, new List<string> { "H" }));

            // 511 lies at y=0 and 510 at y=15, so 511 takes the start mark. For "A1B" both grids
            // keep their model names B and A.
            Assert.Equal(new[] { first, second }, new[] { Name(doc, 511), Name(doc, 510) });
        }

        [Fact]
        public void AGridKeepsItsQuotedNameWhenAGridOutsideTheRunHoldsTheName()
        {
            Document doc = HostRunner.Open("sortgrids.xml").Application.ActiveUIDocument.Document;
            SaveSettings("H", "1", true, false);

            InTransaction(doc, () => AutoSortGrids.AutomaticSort(doc, new List<string> { "H" }));

            // "1" and "2" are already held by vertical grids outside this run of horizontal grids.
            // The horizontal grids therefore receive quoted names.
            Assert.Equal(new[] { "1'", "2'" }, new[] { Name(doc, 511), Name(doc, 510) });
        }
    }
}
