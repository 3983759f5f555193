using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>J2: the wall browser; J3: saved configurations; J4: the grid edits of J1's dialog.</summary>
    public class BrowserConfigTests
    {
        private static List<string> VisibleColumns(Form form)
        {
            return DialogDriver.Find<DataGridView>(form, "dataGridView").Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible).Select(c => c.Name).ToList();
        }

        [Fact]
        public void WallTypesListsTheWallsWithAnEmptyGapDistanceColumn()
        {
            DataTable table = null;
            DialogDriver.When<MODIFY2_TEST>(f =>
            {
                table = (DataTable)DialogDriver.Find<DataGridView>(f, "dataGridView").DataSource;
                DialogDriver.Click(f, "buttonOK");
            });

            HostRun run = HostRunner.Run("browser.xml", "WallTypes");

            Assert.Equal(Result.Succeeded, run.Result);
            Assert.Equal(new[] { 300, 301 }, table.Rows.Cast<DataRow>().Select(r => ((ElementInfoCS)r["ZALTEZAElementHid"]).Id));
            // Nothing fills the gap distance column (the first-commit code adds it empty).
            Assert.All(table.Rows.Cast<DataRow>(), r => Assert.Equal(DBNull.Value, r["GAPDISTANCE"]));
        }

        [Fact]
        public void ASavedConfigurationLoadedBringsBackItsColumns()
        {
            string name = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            List<string> saved = null, changed = null, loaded = null;
            Form first = null, second = null;
            DialogDriver.When<MODIFY2_TEST>(f =>
            {
                first = f;
                saved = VisibleColumns(f);
                DialogDriver.When<FormGetValue>(g => { DialogDriver.Find<TextBox>(g, "tbValue").Text = name; DialogDriver.Click(g, "buttonOK"); });
                DialogDriver.When(s => s is MODIFY2_TEST && s != first, s =>
                {
                    second = s;
                    DialogDriver.When<SelectElementsForm>(c =>
                    {
                        DialogDriver.Find<ListBox>(c, "listBoxAvailable").SelectedIndex = 0;
                        DialogDriver.Click(c, "buttonAdd");
                        DialogDriver.Click(c, "buttonOK");
                    });
                    ((MODIFY2_TEST)s).elementBrowser.bidBrowser.GenericButton.PerformClick();
                    changed = VisibleColumns(s);
                    DialogDriver.When(l => l is MODIFY2_TEST && l != first && l != second, l =>
                    {
                        loaded = VisibleColumns(l);
                        DialogDriver.Click(l, "buttonOK");
                    });
                    ComboBox configurations = DialogDriver.Find<ComboBox>(s, "comboBoxSavedConfiguration");
                    configurations.SelectedIndex = 0;
                    configurations.SelectedIndex = configurations.FindStringExact(name);
                });
                DialogDriver.Click(f, "_buttonSaveAs");
            });

            HostRun run = HostRunner.Run("browser.xml", "Modify", new[] { "300", "301" });

            Assert.Equal(Result.Succeeded, run.Result);
            Assert.True(changed.Count > saved.Count);
            Assert.Equal(saved, loaded);
        }
    }
}
