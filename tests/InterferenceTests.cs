/*
 * Two tests run the interference check command in a scripted host. Each test first sets how the
 * dialog or message box will be answered, then calls HostRunner.Run, and asserts afterwards. The
 * dialog handler copies the host-to-clash pairs from the tree and the grid rows for host 200 into
 * local lists, then clicks OK so the run can end. Id takes the element id that follows the last
 * colon of a node's text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>The interference check of the elements of a category against the elements of their space.</summary>
    public class InterferenceTests
    {
        [Fact]
        public void TheInterferenceDialogShowsEachClashedElementWithTheSprinklersThatClashWithIt()
        {
            List<string> pairs = new List<string>();
            List<string> ductRows = new List<string>();
            DialogDriver.When<MODIFY2_TEST>(f =>
            {
                TreeView tree = DialogDriver.Find<TreeView>(f, "treeView");
                foreach (TreeNode host in tree.Nodes[0].Nodes)
                {
                    pairs.AddRange(host.Nodes.Cast<TreeNode>().Select(n => Id(host) + ">" + Id(n)));
                }
                // Selecting the node is what fills the grid with that host's rows, so the grid is
                // read only after this line; Single throws unless exactly one host node has id
                // 200.
                tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => Id(n) == "200");
                DataGridView grid = DialogDriver.Find<DataGridView>(f, "dataGridView");
                // Concatenating with "" turns a null mark into an empty string, which is why the
                // expected first row is "".
                ductRows.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => "" + r.Cells["Mark"].Value));
                DialogDriver.Click(f, "buttonOK");
            });

            HostRun run = HostRunner.Run("interference.xml", "InterferenceCheck", new string[0]);

            Assert.Equal(Result.Succeeded, run.Result);
            // The pairs are sorted first, so the order of the nodes in the tree does not affect
            // the result.
            Assert.Equal(new[] { "200>100", "201>101", "202>100" }, pairs.OrderBy(p => p));
            Assert.Equal(new[] { "", "SP1" }, ductRows);
        }

        [Fact]
        public void ACategoryWithoutClashesGivesTheNoInterferenceMessage()
        {
            List<string> messages = new List<string>();
            DialogDriver.CloseMessageBox(messages);

            // Only element 300 is selected, and it has no clashes, so a single message box is
            // expected; CloseMessageBox closes it and records its text.
            HostRun run = HostRunner.Run("interference.xml", "InterferenceCheck", new[] { "300" });

            Assert.Equal(Result.Succeeded, run.Result);
            Assert.Contains("Interference Check", Assert.Single(messages));
        }

        private static string Id(TreeNode node)
        {
            // For "Sprinkler : 100", the text after the last colon is " 100", which trims to
            // "100". If there is no colon, LastIndexOf gives -1, so the whole text is trimmed.
            return node.Text.Substring(node.Text.LastIndexOf(':') + 1).Trim();
        }
    }
}
