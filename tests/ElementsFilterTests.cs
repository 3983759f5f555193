using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PelreLia.Revit.BID.LorroZo.Common.FormElementSettings;
using PelreLia.Revit.BID.LorroZo.Utilities;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>Command FilterElements lists the elements in a tree grouped by the filter fields, with the saved
    /// filter or, without one, the doors checked (or the selected elements, grouped by id too), and replaces the
    /// selection by the checked elements. Model tables.xml: doors 30 and 31, window 40, wall 20.</summary>
    public class ElementsFilterTests : IDisposable
    {
        public ElementsFilterTests() { Dispose(); }

        public void Dispose()
        {
            File.Delete(ApplicationData.GetFileName(GlobalConstants.File_FilterFile));
        }

        private static HostRun Filter(Action<TreeView> check, params string[] select)
        {
            DialogDriver.When<FormElementFiltering>(f =>
            {
                check(DialogDriver.Find<TreeView>(f, "treeViewElements"));
                DialogDriver.Click(f, "buttonOK");
            });
            return HostRunner.Run("tables.xml", "FilterElements", select);
        }

        [Fact]
        public void WithoutASavedFilterTheDoorsAreChosen()
        {
            HostRun run = Filter(t => { });

            Assert.Equal(new[] { 30, 31 }, run.Selection.OrderBy(i => i));
        }

        [Fact]
        public void TheCheckedGroupsAreSavedAndChosenAgainNextTime()
        {
            Filter(t => t.Nodes["Windows"].Checked = true);
            HostRun run = Filter(t => { });

            Assert.Equal(new[] { 30, 31, 40 }, run.Selection.OrderBy(i => i));
        }

        [Fact]
        public void TheSelectedElementsAreCheckedByTheirIdAlone()
        {
            HostRun run = Filter(t => t.Nodes["Doors"].Nodes["Single-Flush"].Nodes["0915 x 2134mm"].Nodes["30"].Checked = true, "40");

            Assert.Equal(new[] { 30, 40 }, run.Selection.OrderBy(i => i));
        }
    }
}
