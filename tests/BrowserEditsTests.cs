using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using Xunit;

namespace BID.Tests
{
    /// <summary>J4: the element browser's grid edits that stand on their own: blueprint sheets.</summary>
    public class BrowserEditsTests
    {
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
