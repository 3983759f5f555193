/*
 * Runs command InsertByRule with Form1 answered from code. It then checks where the radiators of
 * type 61 were placed, which way they face, and the elevation they took from the rule parameter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>On models/insertbyrule.xml: a wall-hosted radiator type inserted under the windows.</summary>
    public class InsertByRuleTests
    {
        [Fact]
        public void InsertToModelPutsTheTypeUnderEachWindowBesideARoomFacingTheRoomAtTheRulesElevation()
        {
            List<string> types = new List<string>();
            DialogDriver.When<Form1>(f =>
            {
                ElementBrowser4Symbols browser = DialogDriver.Find<ElementBrowser4Symbols>(f, "elementBrowser4Symbols");
                DataGridView symbols = DialogDriver.Find<DataGridView>(browser, "dataGridView");
                // Records each listed type as its Type Name and rule text; the test expects one
                // row.
                types.AddRange(symbols.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Type Name"].Value + ": " + r.Cells[FamilySymbolController.InsertRule_ParameterName].Value));
                symbols.Rows[0].Selected = true;
                // Selects every row of the related-elements grid.
                DialogDriver.Find<DataGridView>(DialogDriver.Find<Control>(f, "elementBrowserRelated"), "dataGridView").SelectAll();
                // Armed before buttonRuleParameters is clicked, because that click opens the rule
                // dialog. The first row's value becomes 1.5.
                DialogDriver.When<FormRuleParameters>(p =>
                {
                    DialogDriver.Find<DataGridView>(p, "dgData").Rows[0].Cells["Value"].Value = "1.5";
                    DialogDriver.Click(p, "buttonOK");
                });
                DialogDriver.Click(f, "buttonRuleParameters");
                // Inserts with the type and values chosen above, then Close ends the modal form.
                DialogDriver.Click(browser, "btGeneric");
                f.Close();
            });

            HostRun run = HostRunner.Run("insertbyrule.xml", "InsertByRule");

            Assert.Equal(Result.Succeeded, run.Result);
            Assert.Equal(new[] { "Radiator 1000x400: Under windows (power)" }, types);
            // Radiators are found by symbol 61 and sorted by host wall id, so the orientation
            // checks line up with walls 301, 302 and 303.
            List<FamilyInstance> radiators = new FilteredElementCollector(run.Document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(fi => fi.Symbol.Id.IntegerValue == 61).OrderBy(fi => fi.Host.Id.IntegerValue).ToList();
            // Wall 304 has no space beside it; wall 301, between two spaces, gets its radiator turned away from the side it faces.
            Assert.Equal(new[] { 301, 302, 303 }, radiators.Select(fi => fi.Host.Id.IntegerValue));
            Assert.True(radiators[0].FacingOrientation.IsAlmostEqualTo(new XYZ(0, -1, 0)), radiators[0].FacingOrientation.ToString());
            Assert.True(radiators[1].FacingOrientation.IsAlmostEqualTo(new XYZ(-1, 0, 0)), radiators[1].FacingOrientation.ToString());
            Assert.True(radiators[2].FacingOrientation.IsAlmostEqualTo(new XYZ(0, 1, 0)), radiators[2].FacingOrientation.ToString());
            // The 1.5 typed into the rule dialog becomes each radiator's elevation parameter,
            // compared to 6 places.
            Assert.All(radiators, fi => Assert.Equal(1.5, fi.get_Parameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM).AsDouble(), 6));
        }
    }
}
