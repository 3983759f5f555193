/*
 * Checks the VirtualGrid command on space 400 of virtualgrid.xml by answering its
 * FormExtendedRuleParameters dialogs through DialogDriver. It then reads the placed terminals,
 * which are the instances of symbol 31, in a fixed X-then-Y order. Nested DialogDriver.When
 * handlers answer the second form that opens when a wall is picked or the view is adjusted. The
 * last test calls VirtualGrid.SetInfo and GetCoords directly, without a document, to check the
 * layout arithmetic.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>On models/virtualgrid.xml: the virtual grid of air terminals in space 400 (30 x 20 ft).</summary>
    public class VirtualGridTests
    {
        /// <summary>
        /// 4 m is 4 / 0.3048 = 13.1234 ft.
        /// </summary>
        private const double Spacing = 13.123359580039999; // 4 m, the distance entered by default

        private static List<XYZ> Terminals(HostRun run)
        {
            // Sorting by X then Y lets the expected lists be written in that same order.
            return new FilteredElementCollector(run.Document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(fi => fi.Symbol.Id.IntegerValue == 31).Select(fi => ((LocationPoint)fi.Location).Point)
                .OrderBy(p => p.X).ThenBy(p => p.Y).ToList();
        }

        private static void AssertPoints(List<XYZ> expected, List<XYZ> actual)
        {
            // Counts are compared first so that a missing terminal fails clearly rather than with
            // an index error. Points are then matched within 1e-6 ft.
            Assert.Equal(expected.Count, actual.Count);
            for (int i = 0; i < expected.Count; i++)
            {
                Assert.True(expected[i].IsAlmostEqualTo(actual[i], 1e-6), expected[i] + " != " + actual[i]);
            }
        }

        private static DataGridViewRow Row(FormExtendedRuleParameters form, string name)
        {
            // First throws if no row has this name.
            return DialogDriver.Find<DataGridView>(form, "dgData").Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["Name"].Value == name);
        }

        /// <summary>Clicks the button cell of the row as the mouse does.</summary>
        private static void ClickCell(FormExtendedRuleParameters form, string name)
        {
            // Setting a cell value does not raise CellMouseClick, so the button's handler is
            // reached by calling the grid's protected OnCellMouseClick through reflection. The
            // event is a single left click on the Value column of the named row.
            DataGridView grid = DialogDriver.Find<DataGridView>(form, "dgData");
            DataGridViewCellMouseEventArgs e = new DataGridViewCellMouseEventArgs(grid.Columns["Value"].Index, Row(form, name).Index, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            typeof(DataGridView).GetMethod("OnCellMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { e });
        }

        [Fact]
        public void GridIsPlacedInTheSpaceAndApplyChangesIt()
        {
            int countBeforeApply = 0;
            DialogDriver.When<FormExtendedRuleParameters>(f =>
            {
                // Read before Apply, so it shows the count the dialog first offered.
                countBeforeApply = int.Parse((string)Row(f, "Real_Nr_Of_DiffusersRule").Cells["Value"].Value);
                Row(f, "Number_Y").Cells["Value"].Value = "1";
                DialogDriver.Click(f, "buttonApply");
                DialogDriver.Click(f, "buttonOK");
            });
            // No preselection; space 400 is the picked element.
            HostRun run = HostRunner.Run("virtualgrid.xml", "VirtualGrid", null, new[] { "400" });

            Assert.Equal(Result.Succeeded, run.Result);
            Assert.Equal(4, countBeforeApply);
            // One row across the middle of the space, two terminals centred along X, at 1.8 m.
            double z = 5.905511811018;
            // Number_Y = 1 puts the single row at Y = 10, half of the 20 ft width. The two
            // terminals sit 4 m apart, centred on X = 15.
            AssertPoints(new List<XYZ> { new XYZ(15 - Spacing / 2, 10, z), new XYZ(15 + Spacing / 2, 10, z) }, Terminals(run));
            // The origin marker shown with the dialog is gone.
            Assert.Empty(new FilteredElementCollector(run.Document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(fi => fi.Symbol.Id.IntegerValue == 33));
        }

        [Fact]
        public void CancelDeletesTheGridWithItsProxy()
        {
            DialogDriver.When<FormExtendedRuleParameters>(f => DialogDriver.Click(f, "buttonCancel"));
            HostRun run = HostRunner.Run("virtualgrid.xml", "VirtualGrid", null, new[] { "400" });

            // Cancel must leave no terminal behind.
            Assert.Equal(Result.Cancelled, run.Result);
            Assert.Empty(Terminals(run));
        }

        [Fact]
        public void CalculateBySpacingTakesTheCountsFromTheDistances()
        {
            string numberX = null;
            DialogDriver.When<FormExtendedRuleParameters>(f =>
            {
                ClickCell(f, "calculateBySpacingButton");
                numberX = Row(f, "Number_X").Cells["Value"].Value.ToString();
                DialogDriver.Click(f, "buttonOK");
            });
            HostRun run = HostRunner.Run("virtualgrid.xml", "VirtualGrid", null, new[] { "400" });

            // 30 ft in cells of at most 4 m: 3 along X; 20 ft: 2 along Y.
            Assert.Equal("3", numberX);
            // 30 / 13.12 = 2.29 cells rounds up to 3, and 20 / 13.12 = 1.52 rounds up to 2, giving
            // 3 × 2 = 6 terminals.
            Assert.Equal(6, Terminals(run).Count);
        }

        [Fact]
        public void PickedWallTurnsTheGridAlongIt()
        {
            string length = null;
            DialogDriver.When<FormExtendedRuleParameters>(first =>
            {
                // Queued before the picker is clicked, so that it answers the second form opened
                // after the pick. The f != first check keeps it from matching the outer form.
                DialogDriver.When(f => f is FormExtendedRuleParameters && f != first, f =>
                {
                    length = Row((FormExtendedRuleParameters)f, "Length").Cells["Value"].Value.ToString();
                    Row((FormExtendedRuleParameters)f, "Number_Y").Cells["Value"].Value = "1";
                    DialogDriver.Click(f, "buttonOK");
                });
                ClickCell(first, "boundingWallPicker");
            });
            // Wall 301 is the second pick, answering the bounding wall picker.
            HostRun run = HostRunner.Run("virtualgrid.xml", "VirtualGrid", null, new[] { "400", "301" });

            Assert.Equal(Result.Succeeded, run.Result);
            // X runs along wall 301 (20 ft = 6096 mm), the one row across the middle of the space.
            Assert.Equal("6096", length);
            double z = 5.905511811018;
            // With X turned along the wall, the two terminals now lie along Y at 10 ± 2 m, on X =
            // 15.
            AssertPoints(new List<XYZ> { new XYZ(15, 10 - Spacing / 2, z), new XYZ(15, 10 + Spacing / 2, z) }, Terminals(run));
        }

        [Fact]
        public void AdjustViewKeepsTheEditsAndTheDistanceChoice()
        {
            string numberX = null;
            object enterDistances = null;
            DialogDriver.When<FormExtendedRuleParameters>(first =>
            {
                // Answers the form reopened by Adjust view, recording what it shows, and cancels
                // it.
                DialogDriver.When(f => f is FormExtendedRuleParameters && f != first, f =>
                {
                    numberX = Row((FormExtendedRuleParameters)f, "Number_X").Cells["Value"].Value.ToString();
                    enterDistances = Row((FormExtendedRuleParameters)f, "Calculate_Array_Distance").Cells["Value"].Value;
                    DialogDriver.Click(f, "buttonCancel");
                });
                // The edit is made before Adjust view so the reopened form shows whether it was
                // kept.
                Row(first, "Number_X").Cells["Value"].Value = "3";
                DialogDriver.Click(first, "buttonAdjustView");
            });
            // The run's result is not checked; only the values seen in the reopened form are.
            HostRunner.Run("virtualgrid.xml", "VirtualGrid", null, new[] { "400" });

            Assert.Equal("3", numberX);
            Assert.Equal(true, enterDistances);
        }

        [Fact]
        public void LayoutKeepsTheWallClearanceRoundsCalculatedDistancesAndMirrors()
        {
            VirtualGridInfo info = new VirtualGridInfo { Origin = XYZ.Zero, XVec = XYZ.BasisX, YVec = XYZ.BasisY, Length = 30, Width = 20,
                Min_Distance_From_Wall = 2, Number_X = 3, Number_Y = 1, Calculate_Array_Distance = true, Default_X = 1, Reverse_X = true };
            // The grid gets no document and is used only for its layout arithmetic.
            VirtualGrid grid = new VirtualGrid(null);
            grid.SetInfo(info);

            // 26 ft between the clearances in 3 cells: 8.667 ft, rounded to 50 mm steps.
            double step = 0.1640419947505;
            // 26 / 3 = 8.667 ft is 2641.6 mm, which rounds to 53 steps of 50 mm, so dx = 2650 mm =
            // 8.6942 ft.
            double dx = 53 * step;
            Assert.Equal(dx, info.Distance_X, 9);
            // The start adds the clearance 2, half of what is left after two gaps (26 - 17.388 =
            // 8.612, halved to 4.306), and 1, which gives 7.306.
            double start = 2 + (26 - 2 * dx) / 2 + 1;
            XYZ[,] coords = grid.GetCoords();
            Assert.Equal(3, coords.GetLength(0));
            // Reverse_X mirrors the points from the far side: 30 - 7.306 = 22.694, and the third
            // point lies two gaps further back at 5.306.
            Assert.Equal(30 - start, coords[0, 0].X, 9);
            Assert.Equal(30 - start - 2 * dx, coords[2, 0].X, 9);
            Assert.Equal(10, coords[0, 0].Y, 9);
        }
    }
}
