/*
 * Runs RotateBeam on sample.xml in three ways: beam 200 picked and then column 100 picked, beam
 * 200 and curtain wall 300 selected, or only the beam picked. Facing reads a family instance's
 * FacingOrientation. Each assert message prints the actual vector.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>Command RotateBeam turns the beam to face away from the element it was inserted at.</summary>
    public class RotateBeamTests
    {
        private static XYZ Facing(HostRun run, int id)
        {
            return ((FamilyInstance)run.Document.GetElement(new ElementId(id))).FacingOrientation;
        }

        [Fact]
        public void PickedBeamTurnsAwayFromTheColumn()
        {
            // The picks are given in order: the beam first, then the column.
            HostRun run = HostRunner.Run("sample.xml", "RotateBeam", null, new[] { "200", "100" });

            Assert.Equal(Result.Succeeded, run.Result);
            // The beam turns to face −X, away from column 100, within a 1e-9 tolerance.
            Assert.True(Facing(run, 200).IsAlmostEqualTo(new XYZ(-1, 0, 0), 1e-9), Facing(run, 200).ToString());
            Assert.Contains(run.Changes, c => c.StartsWith("changed 200 facing"));
        }

        [Fact]
        public void SelectedBeamTurnsAboutTheMiddleOfTheCurtainWall()
        {
            HostRun run = HostRunner.Run("sample.xml", "RotateBeam", new[] { "200", "300" }, null);

            Assert.Equal(Result.Succeeded, run.Result);
            Wall wall = (Wall)run.Document.GetElement(new ElementId(300));
            // After the turn the beam faces opposite to the wall's Orientation.
            Assert.True(Facing(run, 200).IsAlmostEqualTo(-wall.Orientation, 1e-9), Facing(run, 200).ToString());
            // A half turn about the vertical through (10,20): the beam's start (0,0) goes to (20,40).
            Curve curve = ((LocationCurve)run.Document.GetElement(new ElementId(200)).Location).Curve;
            Assert.True(curve.get_EndPoint(0).IsAlmostEqualTo(new XYZ(20, 40, 10), 1e-9), curve.get_EndPoint(0).ToString());
        }

        [Fact]
        public void NoPickCancelsAndLeavesTheModel()
        {
            // Only the beam pick is answered. With no second pick, the command cancels and records
            // no change.
            HostRun run = HostRunner.Run("sample.xml", "RotateBeam", null, new[] { "200" });

            Assert.Equal(Result.Cancelled, run.Result);
            Assert.Empty(run.Changes);
        }
    }
}
