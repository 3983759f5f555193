/*
 * Runs two view commands on sample.xml through the host. It checks the resulting category
 * visibility in view 5, and the names and detail lines of the duplicated views.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>The view tools, run as commands through the host.</summary>
    public class ViewTests
    {
        [Fact]
        public void RoomsSpacesAndTheirSubcategoriesBecomeVisible()
        {
            HostRun run = HostRunner.Run("sample.xml", "ShowRoomsAndSpaces");

            Assert.Equal(Result.Succeeded, run.Result);
            // View 5 of sample.xml is the view whose visibility is checked.
            View view = (View)run.Document.GetElement(new ElementId(5));
            Categories categories = run.Document.Settings.Categories;
            foreach (BuiltInCategory c in new[] { BuiltInCategory.OST_Rooms, BuiltInCategory.OST_MEPSpaces })
            {
                Assert.True(view.getVisibility(categories.get_Item(c)));
                // Both the category and each of its subcategories must be visible in the view.
                Assert.All(categories.get_Item(c).SubCategories, sub => Assert.True(sub.get_Visible(view)));
            }
        }

        [Fact]
        public void TheAskedNumberOfCopiesIsMadeWithTheirDetailing()
        {
            // The value "2" entered in the prompt asks for two copies.
            DialogDriver.When<FormGetValue>(f =>
            {
                DialogDriver.Find<System.Windows.Forms.TextBox>(f, "tbValue").Text = "2";
                DialogDriver.Click(f, "buttonOK");
            });

            HostRun run = HostRunner.Run("sample.xml", "DuplicateWithDetailing");

            List<View> copies = new FilteredElementCollector(run.Document).OfClass(typeof(View)).Cast<View>().Where(v => v.Name.StartsWith("Level 1 Copy")).ToList();
            // The collector's order is not fixed, so names are sorted before comparing.
            Assert.Equal(new[] { "Level 1 Copy 1", "Level 1 Copy 2" }, copies.Select(v => v.Name).OrderBy(n => n));
            foreach (View copy in copies)
                Assert.Single(new FilteredElementCollector(run.Document).OfClass(typeof(DetailLine)).Cast<DetailLine>(), l => copy.Id.Equals(l.OwnerViewId));
        }
    }
}
