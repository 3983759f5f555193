/*
 * Checks the element browser's data layer directly against the browser.xml model, without running
 * a command. It covers building the table from element infos, reading a saved grouping file
 * through the controller, and choosing categories and columns in the two dialogs. Each test
 * instance opens its own host session with HostRunner.Open, and Info builds element infos from
 * that document. A dialog is driven by a DialogDriver handler registered before ShowDialog, which
 * returns once the handler has pressed OK.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Controls.DataSerializations;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers;
using PelreLia.Revit.BID.LorroZo.Utilities;
using Xunit;

namespace BID.Tests
{
    /// <summary>The data side of the element browser: the table, the column and grouping files, the two dialogs.</summary>
    public class BrowserDataTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a freshly opened model.
        /// </summary>
        private readonly ExternalCommandData commandData = HostRunner.Open("browser.xml");
        private Document Doc { get { return commandData.Application.ActiveUIDocument.Document; } }

        /// <summary>
        /// Builds the info of the element with that id and fills the fields of the given groups
        /// from this document; passing 0 asks for no group.
        /// </summary>
        private ElementInfoCS Info(int id, ElementInfoCS.ElementFieldGroups groups)
        {
            Element element = Doc.GetElement(new ElementId(id));
            ElementInfoCS info = new ElementInfoCS(element, false);
            info.InitalizeFieldsByGroups(element, new List<Document> { Doc }, false, groups);
            return info;
        }

        [Fact]
        public void TheTableHasARowPerElementWithItsParametersAndTheHiddenElementColumn()
        {
            // Walls 300 and 301 and door 500; wall 301 asks for no grouping group, while the other
            // two ask for Host.
            List<ElementInfoCS> elements = new List<ElementInfoCS> { Info(300, ElementInfoCS.ElementFieldGroups.Host), Info(301, 0), Info(500, ElementInfoCS.ElementFieldGroups.Host) };
            HashSet<string> hidden = new HashSet<string>();
            Dictionary<string, ParameterInfo> all = new Dictionary<string, ParameterInfo>(), common = new Dictionary<string, ParameterInfo>(), grouping = new Dictionary<string, ParameterInfo>();

            // Besides returning one row per element in list order, BuildTable fills the hidden
            // column names and the all, common and grouping dictionaries.
            DataTable table = new ElementsToDataTable(false).BuildTable(elements, hidden, ref all, ref common, new List<Document> { Doc }, false, true, ref grouping);

            DataRow wall = table.Rows[0], wall2 = table.Rows[1], door = table.Rows[2];
            // The hidden column holds an ElementInfoCS equal to any other read of the same element.
            Assert.Contains("ZALTEZAElementHid", hidden);
            // An info built anew from element 300 equals the stored one, while 301's differs from
            // it, so equality follows the element.
            Assert.Equal(new ElementInfoCS(Doc.GetElement(new ElementId(300)), true), wall["ZALTEZAElementHid"]);
            Assert.NotEqual(wall["ZALTEZAElementHid"], wall2["ZALTEZAElementHid"]);
            Assert.Equal("W1", wall["Mark"]);
            // Length shows in millimetres, 10 ft × 304.8 = 3048.0, while booleans and costs keep
            // their own types.
            Assert.Equal(3048.0, (double)wall["Unconnected Height"], 3);
            Assert.Equal(true, wall["Room Bounding"]);
            Assert.Equal(120.0, wall["Cost"]);
            // Only the element's own writable parameters may be edited, not its type's or read-only ones.
            HashSet<string> editable = (HashSet<string>)wall2["ZALTEZAElementHIDParameters"];
            Assert.Contains("Mark", editable);
            Assert.DoesNotContain("Fire Rating", editable);
            Assert.DoesNotContain("Cost", editable);
            // Wall 301 has no Unconnected Height value, so its cell is DBNull, and that parameter
            // is not among the common ones, unlike Mark.
            Assert.Equal(System.DBNull.Value, wall2["Unconnected Height"]);
            Assert.Contains("Mark", common.Keys);
            Assert.DoesNotContain("Unconnected Height", common.Keys);
            // Grouping fields: every element has the common ones, the door its host.
            Assert.Equal("Level 1", wall2["BID Level"]);
            Assert.Equal("Generic - 200mm", door["BID Host"]);
            // Grouping fields found on the elements are also returned through the grouping
            // dictionary.
            Assert.Contains("BID Host", grouping.Keys);
        }

        [Fact]
        public void TheControllerReadsTheGroupingOfItsCategoryFile()
        {
            // Saves a grouping file that names two fields and then stamps the configuration name
            // Mine into it; the controller is given this file's name as its first argument.
            ElementFilterSelected saved = new ElementFilterSelected { Fields = new List<string> { "BID Host", "BID Level" } };
            ApplicationData.SerializeXml(saved, "grouping_sp_BrowserTest.xml");
            ElementFilterSelected.SetConfigurationName(ApplicationData.GetFileName("grouping_sp_BrowserTest.xml"), "Mine");
            ElementInfoControlerModify2 controller = new ElementInfoControlerModify2("grouping_sp_BrowserTest.xml", "sp_BrowserTest.xml", null);

            PelreLia.Revit.BID.LorroZo.Common.Controls.DataSerializations.ElementFilter filter;
            ElementFilterSelected selected;
            controller.GetFilter(out filter, out selected);
            string sort;
            // The sort string brackets each field and joins them with a comma and space, the form
            // DataView.Sort takes for column names that contain spaces.
            string[] fields = controller.GetFilterSelectedFields(out sort);

            Assert.Equal("Mine", selected.ConfigurationName);
            Assert.Equal(new[] { "BID Host", "BID Level" }, fields);
            Assert.Equal("[BID Host], [BID Level]", sort);
            // Together, BID Host and BID Level aggregate to the Common and Host groups.
            Assert.Equal(ElementInfoCS.ElementFieldGroups.Common | ElementInfoCS.ElementFieldGroups.Host, GroupUtils.GetAgregattedGroupsFromFields(selected, filter));
            string name = null, error = null;
            // For a set holding only the walls category, the column file is sp_Walls.xml, and the
            // category name Walls comes back through the ref argument.
            Assert.Equal("sp_Walls.xml", controller.GetCategorySelectedParameterXmlFile(new HashSet<ElementId> { new ElementId((int)BuiltInCategory.OST_Walls) }, null, ref name, ref error, commandData, null));
            Assert.Equal("Walls", name);
        }

        [Fact]
        public void TheDialogsPickCategoriesAndOrderTheColumns()
        {
            // Registered before ShowDialog, which returns once the handler has checked Doors and
            // pressed OK.
            DialogDriver.When<SelectCategoryModify2>(f =>
            {
                System.Windows.Forms.CheckedListBox list = DialogDriver.Find<System.Windows.Forms.CheckedListBox>(f, "checkedListBoxCategories");
                list.SetItemChecked(list.Items.IndexOf("Doors"), true);
                DialogDriver.Click(f, "buttonOK");
            });
            SelectCategoryModify2 categories = new SelectCategoryModify2(commandData);
            categories.ShowDialog();

            Assert.Equal(System.Windows.Forms.DialogResult.OK, categories.DialogResult);
            // Door 500 is the only element of the checked category in this model.
            Assert.Equal(new[] { 500 }, categories.CategoryElements.Select(e => e.Id));

            Dictionary<string, ParameterInfo> all = new Dictionary<string, ParameterInfo>
            {
                { "Mark", new ParameterInfo("Mark", StorageType.String) },
                { "Cost", new ParameterInfo("Cost", StorageType.Double) },
            };
            // The chooser opens with Mark selected; adding Cost puts it at index 1, and Up moves
            // it first, giving Cost, Mark.
            DialogDriver.When<SelectElementsForm>(f =>
            {
                DialogDriver.Find<System.Windows.Forms.ListBox>(f, "listBoxAvailable").SelectedItem = "Cost";
                DialogDriver.Click(f, "buttonAdd");
                DialogDriver.Find<System.Windows.Forms.ListBox>(f, "listBoxSelected").SelectedIndex = 1;
                DialogDriver.Click(f, "buttonUp");
                DialogDriver.Click(f, "buttonOK");
            });
            SelectElementsForm columns = new SelectElementsForm(all, new Dictionary<string, ParameterInfo>(), new List<ParameterInfo> { all["Mark"] });
            columns.ShowDialog();

            Assert.Equal(new[] { "Cost", "Mark" }, columns.SelectedParameters.Select(p => p.Name));
        }
    }
}
