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
    /// <summary>J1: the element browser over the selected elements; J4: blueprint sheets.</summary>
    public class BrowserEditsTests
    {
        [Fact]
        public void ACellEditedInTheBrowserWritesTheParameterOfTheRowsElement()
        {
            List<string> rows = new List<string>();
            DialogDriver.When<MODIFY2_TEST>(f =>
            {
                DataGridView grid = DialogDriver.Find<DataGridView>(f, "dataGridView");
                rows.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Mark"].Value));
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
        public void ABlueprintGivesTheElementThreeSectionsOnASheetWithTheOtherElementsHidden()
        {
            ExternalCommandData commandData = HostRunner.Open("blueprint.xml");
            Document doc = commandData.Application.ActiveUIDocument.Document;
            new Transaction(doc, "test").Start();
            HashSet<ElementInfoCS> elements = new HashSet<ElementInfoCS> { new ElementInfoCS(doc.GetElement(new ElementId(300)), false) };
            DialogResult result = DialogResult.None;
            DialogDriver.When<CreateBuePrintForm>(f => DialogDriver.Click(f, "buttonOK"));
            Thread thread = new Thread(() => { using (CreateBuePrintForm form = new CreateBuePrintForm(elements, commandData)) result = form.ShowDialog(); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000), "the dialog did not close");

            Assert.Equal(DialogResult.OK, result);
            List<ViewSection> sections = new FilteredElementCollector(doc).OfClass(typeof(ViewSection)).Cast<ViewSection>().ToList();
            Assert.Equal(new[] { "Front - 300", "Side - 300", "Top - 300" }, sections.Select(v => v.Name).OrderBy(n => n));
            Assert.All(sections, v => Assert.Equal(50, v.Scale));
            ViewSection front = sections.Single(v => v.Name == "Front - 300");
            Assert.Contains(new ElementId(500), front.HiddenElementIds);
            Assert.DoesNotContain(new ElementId(300), front.HiddenElementIds);
            ViewSheet sheet = new FilteredElementCollector(doc).OfClass(typeof(ViewSheet)).Cast<ViewSheet>().Single();
            Assert.Equal(3, sheet.PlacedViews.Count);
        }
    }
}
