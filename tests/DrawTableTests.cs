/*
 * Runs command DrawTable with the format dialog answered by Draw, then reads the drafting view
 * back. The text notes come out in row order, and the horizontal detail lines give the row heights
 * through their spacing. Each test varies only the format-grid edit and the row height factor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.DrawDataTable;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>Command DrawTable hands a grid of the selected elements (Id, Category, Name and a Total row) to the
    /// table formatting dialog, which draws it in a drafting view with the widths and heights FindColumnsWidths
    /// computes. Model tables.xml: text note types 50 (size 8) and 51 (size 10); doors 30 ("Entrance
    /// door of the hall"), 31 and window 40.</summary>
    public class DrawTableTests
    {
        private const double Small = 8, Large = 10;

        private static HostRun Draw(Action<DataGridView> format, string rowHeightFactor = "2")
        {
            DialogDriver.When<TableDataFormatForm>(f =>
            {
                format(DialogDriver.Find<DataGridView>(f, "dataGridViewFormat"));
                // Header type index 1 and the factor text are set on every run. The factor scales
                // the body rows, as the height checks below work out.
                DialogDriver.Find<ComboBox>(f, "comboBoxHeaderType").SelectedIndex = 1;
                DialogDriver.Find<TextBox>(f, "textBoxRowHeight").Text = rowHeightFactor;
                DialogDriver.Click(f, "buttonOK");
            });
            return HostRunner.Run("tables.xml", "DrawTable", new[] { "30", "31", "40" });
        }

        private static List<TextNote> Notes(HostRun run)
        {
            return new FilteredElementCollector(run.Document).OfClass(typeof(TextNote)).Cast<TextNote>().ToList();
        }

        /// <summary>The heights of the rows, from the horizontal lines top down.</summary>
        private static List<double> RowHeights(HostRun run)
        {
            List<double> ys = new FilteredElementCollector(run.Document).OfClass(typeof(DetailLine)).Cast<DetailLine>()
                .Select(l => l.GeometryCurve).Where(c => Math.Abs(c.GetEndPoint(0).Y - c.GetEndPoint(1).Y) < 1e-9)
                .Select(c => c.GetEndPoint(0).Y).OrderByDescending(y => y).ToList();
            // Pairs each y with the next one down, so six lines at distinct heights give five row
            // heights. Two lines at the same height would add a zero entry.
            return ys.Zip(ys.Skip(1), (a, b) => a - b).ToList();
        }

        [Fact]
        public void TheSelectedElementsAreDrawnAsATableInADraftingView()
        {
            // Row 1 of the format grid is the Category column. Hiding it leaves two notes a row,
            // giving ten notes for the header, the three elements and Total.
            HostRun run = Draw(g => g.Rows[1].Cells["columnHidden"].Value = true);

            Assert.Equal(Result.Succeeded, run.Result);
            ViewDrafting view = new FilteredElementCollector(run.Document).OfClass(typeof(ViewDrafting)).Cast<ViewDrafting>().Single();
            Assert.Equal("Selected Elements", view.Name);
            List<TextNote> notes = Notes(run);
            Assert.True(notes.All(n => n.OwnerViewId == view.Id));
            Assert.Equal(new[] { "Id", "Name", "30", "Main entrance door of the large hall", "31", "0915 x 2134mm", "40", "0915 x 1220mm", "Total", "3" },
                         notes.Select(n => n.Text));
            // Type 51 (size 10) is used for the two header notes only, and type 50 (size 8) for
            // every body note.
            Assert.Equal(new[] { 51, 51, 50, 50, 50, 50, 50, 50, 50, 50 }, notes.Select(n => n.GetTypeId().IntegerValue));
            // Header centred, text left.
            Assert.Equal(TextAlignFlags.TEF_ALIGN_CENTER, notes[0].Align & ~TextAlignFlags.TEF_ALIGN_TOP);
            Assert.Equal(TextAlignFlags.TEF_ALIGN_LEFT, notes[2].Align & ~TextAlignFlags.TEF_ALIGN_TOP);
        }

        [Fact]
        public void ColumnsAreAsWideAsTheirWidestTextAndTheTableLinesFollowThem()
        {
            HostRun run = Draw(g => { });
            List<TextNote> notes = Notes(run);

            double idWidth = notes[0].Width, categoryWidth = notes[1].Width, nameWidth = notes[2].Width;
            Assert.True(nameWidth > categoryWidth && categoryWidth > idWidth);
            // With nothing hidden there are three notes a row, so indices 2, 5, 8 and so on are
            // the Name column, and all of them get that column's width.
            Assert.True(notes.Where((n, i) => i % 3 == 2).All(n => n.Width == nameWidth));
            // The first detail line is taken as the top border, and its length must equal the
            // three column widths added together.
            Curve top = new FilteredElementCollector(run.Document).OfClass(typeof(DetailLine)).Cast<DetailLine>().First().GeometryCurve;
            Assert.Equal(idWidth + categoryWidth + nameWidth, top.Length, 6);
        }

        [Fact]
        public void AWrappedCellBreaksNearItsMiddleNarrowsItsColumnAndDoublesItsRow()
        {
            double unwrapped = Notes(Draw(g => { }))[2].Width;

            HostRun run = Draw(g => g.Rows[2].Cells["columnWrapText"].Value = true, "1.5");
            List<TextNote> notes = Notes(run);

            // The 36-character name breaks at the space at index 18, exactly its middle. Door 31's
            // shorter name in the same column stays whole.
            Assert.Equal("Main entrance door\nof the large hall", notes[5].Text);
            Assert.Equal("0915 x 2134mm", notes[8].Text);
            Assert.True(notes[2].Width < unwrapped);
            // Header: twice the header size; wrapped row: twice size times factor; other rows: size times factor.
            List<double> heights = RowHeights(run);
            // With Small 8, Large 10 and factor 1.5, the header is 20 and the wrapped row 24. Door
            // 31, window 40 and Total are 12 each.
            Assert.Equal(new[] { 2 * Large, 2 * Small * 1.5, Small * 1.5, Small * 1.5, Small * 1.5 }, heights, new Tolerance());
        }

        [Fact]
        public void AnUnreadableRowHeightFactorGivesRowsNoHeight()
        {
            List<double> heights = RowHeights(Draw(g => { }, "x"));

            // The factor "x" cannot be read, so only the header keeps its 20 and every body row is
            // zero.
            Assert.Equal(new[] { 2 * Large, 0, 0, 0, 0 }, heights, new Tolerance());
        }

        private class Tolerance : IEqualityComparer<double>
        {
            /// <summary>
            /// A constant hash puts every value in one bucket, so Equals alone decides whether two
            /// doubles within 1e-7 match.
            /// </summary>
            public bool Equals(double a, double b) { return Math.Abs(a - b) < 1e-7; }
            public int GetHashCode(double d) { return 0; }
        }
    }
}
