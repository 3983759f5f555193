/*
 * Drives the FamilyBrowser command and its type naming dialog through their real controls, on
 * copies of familybrowser.xml. The browser test presses on a type in the tree and drags it out of
 * the form with the X mouse. It then checks that the new instance lands at the scripted pick and
 * that the browser is shown again. The naming tests answer the naming dialog through watchers
 * registered before the button that opens it is pressed, and record what the dialog offers or
 * refuses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Forms;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>Command FamilyBrowser places a type dragged out of the browser; its type naming dialog.</summary>
    public class FamilyBrowserTests
    {
        /// <summary>
        /// Searches the third level of the tree, the nodes under each root's children, and returns
        /// the first node with that text; it throws when none matches.
        /// </summary>
        private static TreeNode Node(Form form, string text)
        {
            return DialogDriver.Find<TreeView>(form, "treeViewTypes").Nodes.Cast<TreeNode>()
                .SelectMany(c => c.Nodes.Cast<TreeNode>()).SelectMany(f => f.Nodes.Cast<TreeNode>()).First(n => n.Text == text);
        }

        [Fact]
        public void ADraggedTypeIsPlacedAtThePickAndTheBrowserComesBack()
        {
            string[] categories = null;
            int shownAgain = 0;
            DialogDriver.When<CategoryBrowserForm>(f =>
            {
                TreeView tree = DialogDriver.Find<TreeView>(f, "treeViewTypes");
                categories = tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                // Counts each time the browser becomes visible again; the handler is attached
                // before the drag starts, so the first return cannot be missed.
                f.VisibleChanged += (s, e) => { if (f.Visible) shownAgain++; };
                Rectangle bounds = Node(f, "Desk-C").Bounds;
                Point start = tree.PointToScreen(new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
                new Thread(() =>
                {
                    // Press on the type, move along it (the tree starts the drag while still over the node)
                    // and on out of the form, and let go, as the user drags it into the view.
                    DialogDriver.Xdotool("mousemove " + start.X + " " + start.Y);
                    DialogDriver.Xdotool("mousedown 1");
                    DialogDriver.Xdotool("mousemove " + (start.X + 6) + " " + start.Y);
                    DialogDriver.Xdotool("mousemove " + (start.X + 400) + " " + (start.Y + 300));
                    DialogDriver.Xdotool("mouseup 1");
                    // Waits up to 50 × 100 ms, five seconds, for the browser to reappear, then
                    // presses Close on the form's own thread.
                    for (int i = 0; i < 50 && shownAgain == 0; i++) Thread.Sleep(100);
                    f.BeginInvoke((Action)(() => DialogDriver.Click(f, "buttonClose")));
                }) { IsBackground = true }.Start();
            });

            // Element 500 is selected and the single pick 12,8,0 answers the placement, so the new
            // instance, expected as element 501, lands at that point.
            HostRun run = HostRunner.Run("familybrowser.xml", "FamilyBrowser", new[] { "500" }, new[] { "12,8,0" });

            Assert.Equal(new[] { "Generic Models" }, categories);
            FamilyInstance placed = run.Document.GetElement(new ElementId(501)) as FamilyInstance;
            Assert.Equal("Desk-C", placed.Symbol.Name);
            Assert.True(((LocationPoint)placed.Location).Point.IsAlmostEqualTo(new XYZ(12, 8, 0)));
            Assert.Equal(1, shownAgain);
        }

        [Fact]
        public void TheNewTypeIsNamedWithTheFirstFreeSymbolOfTheFormat()
        {
            List<string> offered = new List<string>();
            DialogDriver.When<CategoryBrowserForm>(f =>
            {
                // Letters, then numbers: Shelf-1 and Shelf-3 leave 2 free.
                foreach (string type in new[] { "Desk-A", "Shelf-3" })
                {
                    // Registered before the button is pressed, because the naming dialog opens
                    // from that click and the watcher must already be looking for it.
                    DialogDriver.When<NamingConfigurationForm>(n =>
                    {
                        offered.Add(DialogDriver.Find<Label>(n, "labelNewName").Text);
                        DialogDriver.Click(n, "buttonOk");
                    });
                    DialogDriver.Find<TreeView>(f, "treeViewTypes").SelectedNode = Node(f, type);
                    DialogDriver.Click(f, "buttonTypeNameConfiguration");
                }
                DialogDriver.Click(f, "buttonClose");
            });

            HostRun run = HostRunner.Run("familybrowser.xml", "FamilyBrowser", new[] { "500" });

            // Desk-A gets the next letter, B, and Shelf-3 gets 2, the lowest number not yet taken.
            Assert.Equal(new[] { "Desk-B", "Shelf-2" }, offered);
            Assert.Contains("added 501 FamilySymbol 'Desk-B'", run.Changes);
        }

        [Fact]
        public void ASymbolTheFamilyUsesIsRefusedAndCancelNamesNothing()
        {
            List<string> messages = new List<string>();
            bool stayedOpen = false;
            DialogDriver.When<NamingConfigurationForm>(n =>
            {
                // "C" is a symbol the family already uses, so OK must refuse it: the message box
                // watcher is set up before the click, and the dialog is expected to stay visible
                // afterwards.
                DialogDriver.Find<TextBox>(n, "textBoxSymbol").Text = "C";
                DialogDriver.CloseMessageBox(messages);
                DialogDriver.Click(n, "buttonOk");
                stayedOpen = n.Visible;
                DialogDriver.Click(n, "buttonCancel");
            });
            Autodesk.Revit.UI.ExternalCommandData data = HostRunner.Open("familybrowser.xml");
            FamilySymbol desk = (FamilySymbol)data.Application.ActiveUIDocument.Document.GetElement(new ElementId(61));

            // ShowForm runs the dialog directly on this thread for type 61 and returns null once
            // it is cancelled.
            NewTypeNaming naming = new TypeNamingDefaultController().ShowForm(desk);

            Assert.True(stayedOpen);
            Assert.Single(messages);
            Assert.Null(naming);
        }
    }
}
