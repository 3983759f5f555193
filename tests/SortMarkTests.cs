/*
 * Checks SortMark numbering in two ways. One runs the SortMark command on sortmark.xml, with its
 * dialogs answered by SortColumnsBy. The other calls SMNumbering.SortMarkElements directly through
 * Number, using an SMConfig built in code. The command tests read the written "SortMark"
 * parameter. They also check that the dialog's configuration is kept, both in the project
 * information element data and as a file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controllers;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.ElementData;
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using PelreLia.Revit.BID.LorroZo.Utilities;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>Command SortMark numbers the selected elements; the numbering's rules on the framing and columns of sortmark.xml.</summary>
    public class SortMarkTests
    {
        /// <summary>
        /// Reads a string parameter. It defaults to "Mark", which the direct-numbering tests use.
        /// </summary>
        private static string Mark(Document doc, int id, string parameter = "Mark")
        {
            return doc.GetElement(new ElementId(id)).get_Parameter(parameter).AsString();
        }

        /// <summary>Numbers the elements with the configuration inside a transaction.</summary>
        private static void Number(Document doc, SMConfig config, params int[] ids)
        {
            // The elements keep the order of ids. The sorted list returned by SortMarkElements is
            // not used.
            List<Element> elements = ids.Select(id => doc.GetElement(new ElementId(id))).ToList();
            List<Element> sorted;
            using (Transaction t = new Transaction(doc, "Sort Mark"))
            {
                t.Start();
                SMNumbering.SortMarkElements(elements, config, out sorted);
                t.Commit();
            }
        }

        /// <summary>Answers the parameter list with its first entry (SortMark) and sorts in the dialog by the parameters named, within the tolerance (mm).</summary>
        private static void SortColumnsBy(string tolerance, params string[] names)
        {
            // Removes any configuration file for Columns/SortMark left by an earlier run. The
            // first test then checks that the command writes the file again.
            File.Delete(ApplicationData.GetFileName(SMConfig.GetName("Columns", "SortMark"), true));
            DialogDriver.When<FormListSelector>(f => DialogDriver.Click(f, "buttonOK"));
            DialogDriver.When(f => f.Name == "FormSortMark", f =>
            {
                DialogDriver.Find<TabControl>(f, "TabControl1").SelectedTab = DialogDriver.Find<TabPage>(f, "TabPageSorting");
                Control sortBy = DialogDriver.Find<Control>(f, "SmParameterCollectorSortBy");
                ListBox available = DialogDriver.Find<ListBox>(sortBy, "listBoxAll");
                foreach (string name in names)
                {
                    available.ClearSelected();
                    // Clearing first ensures that each Add click adds only the named parameter. A
                    // name not in the list gives -1, which leaves nothing selected.
                    available.SelectedIndex = available.FindStringExact(name);
                    DialogDriver.Click(sortBy, "buttonAdd");
                }
                // The tolerance is entered in millimetres.
                DialogDriver.Find<TextBox>(sortBy, "tbTolerance").Text = tolerance;
                DialogDriver.Click(f, "ButtonOK");
            });
        }

        /// <summary>
        /// The column ids, as strings, because HostRunner.Run takes the preselection as strings.
        /// </summary>
        private static readonly string[] Columns = { "100", "101", "102", "103", "104", "105" };

        [Fact]
        public void TheColumnsAreNumberedRowByRowWithinTheToleranceAndTheConfigurationIsKept()
        {
            SortColumnsBy("100", "Position Y", "Position X");

            HostRun run = HostRunner.Run("sortmark.xml", "SortMark", Columns);

            Assert.Equal(Result.Succeeded, run.Result);
            // Rows 0.2 ft apart count as one row at 100 mm, so each row runs along X.
            Assert.Equal(new[] { "2", "1", "3", "5", "4", "6" }, Columns.Select(id => Mark(run.Document, int.Parse(id), "SortMark")));
            SMElementData kept = SMElementData.Load(run.Document.ProjectInformation, SMConfig.ElementDataParameterName);
            SMConfig config = SMConfig.DeSerialize(kept[SMConfig.GetName("Columns", "SortMark")], "SortMark");
            // Display names such as "Position Y" are stored by internal names without the space.
            Assert.Equal(new[] { "PositionY", "PositionX" }, config.ParamsSortBy.Select(p => p.InternalName));
            // Toleration is stored in feet: 100 mm is 0.328 ft, and 0.328 × 304.8 gives back 100.
            Assert.Equal(100, config.Toleration * 304.8, 6);
            Assert.True(File.Exists(ApplicationData.GetFileName(SMConfig.GetName("Columns", "SortMark"))));
        }

        [Fact]
        public void SortingByModelLinesFollowsThePickedLinesFromTheirStart()
        {
            SortColumnsBy("100", "By Model Lines");

            // 500 and 501 are passed as the picked model lines, after the six preselected columns.
            HostRun run = HostRunner.Run("sortmark.xml", "SortMark", Columns, new[] { "500", "501" });

            // Line 500 runs from x = 20 back to 0, line 501 from x = 0 to 20.
            Assert.Equal(new[] { "2", "3", "1", "5", "4", "6" }, Columns.Select(id => Mark(run.Document, int.Parse(id), "SortMark")));
        }

        [Fact]
        public void EachGroupIsNumberedOnItsOwnAndTheOnlyNumberOrSubNumberIsLeftOut()
        {
            Document doc = HostRunner.Open("sortmark.xml").Application.ActiveUIDocument.Document;
            SMConfig config = new SMConfig("Structural Framing", "Mark");
            SMPredefinedParameters p = config.PredefinedParameters;
            config.ParamsGroupBy.Add(p.ParameterLevelName);
            config.ParamsNumberBy.Add(p.ParameterTypeName);
            config.DoNotNumberTheOnlyItemInGroup = true;
            // The parts are joined in order: usage, number, "/", sub-number. For example, girder
            // 200 on Level 1 (usage G, type number 1, first of two in its type) gives "G1/1". When
            // a number or sub-number is the only one in its group it is left empty, as in "G2/"
            // and "G/1".
            config.Mark.GetMark(p.ParameterSortMark).AddRange(new[] {
                new SMConfigMarkPart(p.ParameterStructuralUsage), new SMConfigMarkPart(p.ParameterSortMarkNumber),
                new SMConfigMarkPart("/"), new SMConfigMarkPart(p.ParameterSortMarkSubNumber) });

            // Grouped by level and numbered by type, so each level's elements are numbered
            // separately.
            Number(doc, config, 200, 201, 202, 203, 204);

            // Level 1: W12x26 (a girder and a joist) is 1, W10x33 is 2; Level 2 holds one type only.
            Assert.Equal(new[] { "G1/1", "J1/2", "G2/", "G/1", "G/2" }, new[] { 200, 201, 202, 203, 204 }.Select(id => Mark(doc, id)));
        }

        [Fact]
        public void NonCompactNumberingKeepsTheMarksGivenAndSkipsTheirNumbers()
        {
            Document doc = HostRunner.Open("sortmark.xml").Application.ActiveUIDocument.Document;
            using (Transaction t = new Transaction(doc, "Mark"))
            {
                t.Start();
                // Column 101 already carries "C2" before numbering and must keep it.
                doc.GetElement(new ElementId(101)).get_Parameter("Mark").Set("C2");
                t.Commit();
            }
            SMConfig config = new SMConfig("Columns", "Mark");
            // With non-compact sorting the mark already taken is kept, so 100 gets C1 and 102
            // skips 2 and gets C3.
            config.NonCompactSorting = true;
            config.Mark.GetMark(config.PredefinedParameters.ParameterSortMark).AddRange(new[] {
                new SMConfigMarkPart("C"), new SMConfigMarkPart(config.PredefinedParameters.ParameterSortMarkNumber) });

            Number(doc, config, 100, 101, 102);

            Assert.Equal(new[] { "C1", "C2", "C3" }, new[] { 100, 101, 102 }.Select(id => Mark(doc, id)));
        }
    }
}
