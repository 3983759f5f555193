/*
 * Tests on mep.xml in two styles. The system walker tests set the form to answer with buttonSelect
 * and pass one scripted pick, given as an element id, then "@", then a point. The
 * PlumbingUtilities tests open the model, start a transaction that stays open, and call the
 * utilities directly, so they can change pipes and place fittings. P casts an element id to a
 * Pipe.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.MEP.SystemElementsWalker;
using PelreLia.Revit.BID.LorroZo.MEP.Utilities;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>The system walker and the plumbing utilities on models/mep.xml.</summary>
    public class MepTests
    {
        private static HostRun Walk(string pick)
        {
            DialogDriver.When<SystemElementsForm>(f => DialogDriver.Click(f, "buttonSelect"));
            // The third argument is the selection (none here), and the fourth is the list of
            // answers to pick prompts.
            return HostRunner.Run("mep.xml", "SystemWalker", null, new[] { pick });
        }

        [Fact]
        public void SystemWalkerSelectsTheSupplySystemDownstreamOfThePickedDuct()
        {
            HostRun run = Walk("100@5,0,10");
            Assert.Equal(Result.Succeeded, run.Result);
            // Sorting makes the check independent of the order in which the walk reaches the
            // elements.
            Assert.Equal(new[] { 100, 101, 102, 200, 300, 301 }, run.Selection.OrderBy(i => i));
        }

        [Fact]
        public void SystemWalkerWalksABidirectionalPipeFromTheNearestConnector()
        {
            // The point on pipe 121 decides which connector the walk starts from, and from there
            // it reaches only 120.
            HostRun run = Walk("121@30,9,0");
            Assert.Equal(new[] { 120, 121 }, run.Selection.OrderBy(i => i));
        }

        private static Document OpenInTransaction()
        {
            Document doc = HostRunner.Open("mep.xml").Application.ActiveUIDocument.Document;
            // The transaction is started and left open, so the calls that follow are allowed to
            // change the document.
            new Transaction(doc, "test").Start();
            return doc;
        }

        private static Pipe P(Document doc, int id)
        {
            return (Pipe)doc.GetElement(new ElementId(id));
        }

        [Fact]
        public void PlaceholdersConnectAtATeeAndACrossInAnyOrder()
        {
            Document doc = OpenInTransaction();
            // The pipes are passed in a shuffled order and both calls still succeed. With pipe 150
            // in place of a matching pipe, the tee cannot be made, so the call returns false.
            Assert.True(PlumbingUtilities.ConnectPipePlaceholdersAtTee(P(doc, 131), P(doc, 130), P(doc, 132)));
            Assert.True(PlumbingUtilities.ConnectPipePlaceholdersAtCross(P(doc, 141), P(doc, 140), P(doc, 143), P(doc, 142)));
            Assert.False(PlumbingUtilities.ConnectPipePlaceholdersAtTee(P(doc, 130), P(doc, 131), P(doc, 150)));
        }

        [Fact]
        public void SplitPipeMakesTwoPipesOnlyForAPointInsideThePipe()
        {
            Document doc = OpenInTransaction();
            // The pipe count is taken first. Splitting at x = 80, which is where the kept lines
            // begin, and at a point 1 off the axis must leave the count unchanged.
            int count = new FilteredElementCollector(doc).OfClass(typeof(Pipe)).Count();
            PlumbingUtilities.SplitPipe(P(doc, 150), new XYZ(80, 0, 0));
            PlumbingUtilities.SplitPipe(P(doc, 150), new XYZ(85, 1, 0));
            Assert.Equal(count, new FilteredElementCollector(doc).OfClass(typeof(Pipe)).Count());

            // (85,0,0) lies inside the pipe, so it gives two pipes, 80–85 and 85–90. The filter
            // keeps only lines that start on y = 0 at x ≥ 80.
            PlumbingUtilities.SplitPipe(P(doc, 150), new XYZ(85, 0, 0));
            List<Line> lines = new FilteredElementCollector(doc).OfClass(typeof(Pipe)).Cast<Element>()
                .Select(e => (Line)((LocationCurve)e.Location).Curve).Where(l => l.get_EndPoint(0).Y == 0 && l.get_EndPoint(0).X >= 80).ToList();
            Assert.Equal(2, lines.Count);
            Assert.True(lines.Any(l => l.get_EndPoint(0).IsAlmostEqualTo(new XYZ(80, 0, 0)) && l.get_EndPoint(1).IsAlmostEqualTo(new XYZ(85, 0, 0))));
            Assert.True(lines.Any(l => l.get_EndPoint(0).IsAlmostEqualTo(new XYZ(85, 0, 0)) && l.get_EndPoint(1).IsAlmostEqualTo(new XYZ(90, 0, 0))));
        }

        [Fact]
        public void AddFittingsPlacesATeeACrossOrAnElbowByTheConnectorsAtThePoint()
        {
            Document doc = OpenInTransaction();
            FamilyInstance fi = null;
            // fi is passed by ref and replaced with the fitting that was placed. The kind of
            // fitting depends on the connectors that meet at the point.
            PlumbingUtilities.AddFittings(doc, new XYZ(40, 0, 0), ref fi);
            Assert.Equal("Tee", fi.Name);
            PlumbingUtilities.AddFittings(doc, new XYZ(60, 0, 0), ref fi);
            Assert.Equal("Cross", fi.Name);
            PlumbingUtilities.AddFittings(doc, new XYZ(30, 0, 0), ref fi);
            Assert.Equal("Elbow", fi.Name);
            PlumbingUtilities.AddFittings(doc, new XYZ(35, 0, 0), ref fi);
            // No fitting fits at x = 35, so fi is set back to null rather than keeping the elbow.
            Assert.Null(fi);
        }

        [Fact]
        public void PipeSizesAreTheDistinctSizesOfTheTypesScheduleSmallestFirst()
        {
            Document doc = OpenInTransaction();
            DataTable sizes = PlumbingUtilities.GetMepSizesData((PipeType)doc.GetElement(new ElementId(50)));
            // Column 1 of each row holds a size as a string. The expected values are distinct and
            // ascending.
            Assert.Equal(new[] { "19.05", "25.4", "31.75", "38.1" }, sizes.Rows.Cast<DataRow>().Select(r => (string)r[1]));
        }
    }
}
