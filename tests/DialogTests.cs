/*
 * Drives the value dialog and the rule-parameter dialog from code. Each test first arms
 * DialogDriver.When handlers for the form it expects. It then shows that form modally through
 * ShowDialog and checks the result once the form has closed. The handlers must be registered
 * before the form is shown, because they act when it appears. The rule-parameter test builds a set
 * on a copy of core.xml, edits its grid, and checks both the values kept in the set and the XML
 * file saved under the set's name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using PelreLia.Revit.BID.LorroZo.Common.Serializations.RuleParameters;
using PelreLia.Revit.BID.LorroZo.Utilities;
using Xunit;

namespace BID.Tests
{
    /// <summary>The value dialog and the rule-parameter dialog, driven through their controls.</summary>
    public class DialogTests
    {
        /// <summary>Shows the form modally on an STA thread, as the host runs commands, and waits for it to close.</summary>
        private static DialogResult ShowDialog(Form form)
        {
            DialogResult result = DialogResult.None;
            // The lambda writes result on the worker thread, and the Join below orders that write
            // before the read on return. The form is also disposed on that thread once ShowDialog
            // returns.
            Thread thread = new Thread(() => { result = form.ShowDialog(); form.Dispose(); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Waits at most 60 000 ms, so a dialog left open fails the test instead of hanging the
            // run.
            Assert.True(thread.Join(60000), "the dialog did not close");
            return result;
        }

        [Fact]
        public void TheValueDialogRefusesANonNumberAndANumberOutOfBounds()
        {
            FormGetValue form = new FormGetValue("Copies", typeof(int), "Number of views");
            List<string> messages = new List<string>();
            Action<string> type = text =>
            {
                DialogDriver.Find<TextBox>(form, "tbValue").Text = text;
                DialogDriver.Click(form, "buttonOK");
            };
            // Each step is armed only inside the one before it, so the three entries happen in
            // order. "two" is no number, and 200000000 fits in an int but is still refused by the
            // dialog. Each refusal raises a message box, which CloseMessageBox, armed first,
            // closes and records.
            DialogDriver.When<FormGetValue>(f =>
            {
                DialogDriver.CloseMessageBox(messages);
                type("two");
                DialogDriver.When<FormGetValue>(g =>
                {
                    DialogDriver.CloseMessageBox(messages);
                    type("200000000");
                    DialogDriver.When<FormGetValue>(h => type("2"));
                });
            });

            Assert.Equal(DialogResult.OK, ShowDialog(form));
            Assert.Equal("2", form.ReturnValue);
            // One message for each refused entry and none for the accepted 2.
            Assert.Equal(2, messages.Count);
        }

        [Fact]
        public void OkTakesTheEditedValuesAndSavesANamedSet()
        {
            Document doc = HostRunner.Open("core.xml").Application.ActiveUIDocument.Document;
            RuleParameterSet set = new RuleParameterSet();
            set.AddRuleParameter(doc, "Elevation", "Elevation", UnitType.UT_Length, 1.0, "{0:0.##}");
            set.AddRuleParameter(doc, "Throw", "Throw", UnitType.UT_Length, 2.0, "{0:0.##}", false, true);
            RuleParameter reverse = new RuleParameter { Name = "Reverse", Caption = "Reverse", ValueString = "False" };
            reverse.SetDataType(typeof(bool));
            set.RuleParameters.Add(reverse);
            set.SerializationName = "BID_Tests_rules_" + Guid.NewGuid().ToString("N") + ".xml";
            FormRuleParameters form = new FormRuleParameters(set, "Rule", true);
            DialogDriver.When<FormRuleParameters>(f =>
            {
                DataGridView grid = DialogDriver.Find<DataGridView>(f, "dgData");
                grid.Rows[0].Cells["Value"].Value = "500";
                grid.Rows[1].Cells["Value"].Value = "999";
                grid.Rows[2].Cells["Value"].Value = true;
                DialogDriver.Click(f, "buttonOK");
            });

            Assert.Equal(DialogResult.OK, ShowDialog(form));
            // The 500 typed in millimetres is kept in feet as 500 / 304.8, compared to 9 places.
            Assert.Equal(500 / 304.8, set.GetValueDouble(doc, UnitType.UT_Length, "Elevation", 0), 9);
            // The Throw row was added with the extra false and true arguments, and it keeps 2.0
            // feet (2 × 304.8 = 609.6) despite the 999 typed into it.
            Assert.Equal("609.6", set.GetRuleParameter("Throw").ValueString);
            Assert.True(set.GetValueBoolean("Reverse"));
            Assert.Contains("<ValueString>500</ValueString>", File.ReadAllText(ApplicationData.GetFileName(set.SerializationName)));
            File.Delete(ApplicationData.GetFileName(set.SerializationName));
        }
    }
}
