/*
 * Selects doors 500–502, runs AnalyseQuantities1, reads each grouped row's type name and quantity
 * from the grid, and cancels the form. Two of the three doors share a type, so that type counts 2.
 * Cancelling the form still leaves the command result Succeeded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.BID.AnalyzeQuantities;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>The quantities of the selected elements, grouped.</summary>
    public class QuantitiesTests
    {
        [Fact]
        public void TheSelectedDoorsAreCountedAndTotalledPerType()
        {
            List<string> rows = new List<string>();
            DialogDriver.When<FormAnalyseQuantities1>(f =>
            {
                DataGridView grid = DialogDriver.Find<DataGridView>(f, "dataGridView");
                rows.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Type Name"].Value + " x" + r.Cells["res_Quantity"].Value));
                DialogDriver.Click(f, "buttonCancel");
            });

            HostRun run = HostRunner.Run("quantities.xml", "AnalyseQuantities1", new[] { "500", "501", "502" });

            // Rows are sorted, so the order of the grid does not matter.
            Assert.Equal(new[] { "0813 x 2134mm x1", "0915 x 2134mm x2" }, rows.OrderBy(r => r));
            Assert.Equal(Result.Succeeded, run.Result);
        }
    }
}
