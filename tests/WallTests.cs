/*
 * Runs the wall commands on copies of walls.xml, with settings files written beforehand. The tests
 * cover the gap settings dialog, shortening a picked wall end, reversing and changing that gap,
 * and splitting layered walls into one wall per layer. Settings live in files in the application
 * data folder, so each test writes the ones it needs and deletes them afterwards, leaving later
 * tests without saved settings. Picks are given as id@x,y,z, naming the wall and the point where
 * it is picked.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.BID.WallJoins.Configuration;
using PelreLia.Revit.BID.LorroZo.BID.WallJoins.Enums;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2MenuCommands;
using PelreLia.Revit.BID.LorroZo.ExplodeWall;
using PelreLia.Revit.BID.LorroZo.Utilities;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>On models/walls.xml: the gap settings, the wall-end tools and the wall split.</summary>
    public class WallTests
    {
        /// <summary>
        /// Names of the two settings files the commands read from the application data folder.
        /// </summary>
        private const string GapFile = "WallJoinsConfiguration.xml";
        private const string DecomposeFile = "DecomposeWallsConfiguration.xml";

        private static Curve CurveOf(HostRun run, int id)
        {
            return ((LocationCurve)run.Document.GetElement(new ElementId(id)).Location).Curve;
        }

        private static void SetGap(double feet)
        {
            // Writes only the gap in feet; every other field keeps the value a new
            // WallJoinsConfiguration has.
            ApplicationData.SerializeXml(new WallJoinsConfiguration { GapDistanceInFeet = feet }, GapFile);
        }

        private static void DeleteSettings()
        {
            File.Delete(ApplicationData.GetFileName(GapFile));
            File.Delete(ApplicationData.GetFileName(DecomposeFile));
        }

        [Fact]
        public void SettingsDialogSavesTheGapInFeetAndShowsItAgain()
        {
            DeleteSettings();
            DialogDriver.When<FormGetValueComboBoxEPP>(f =>
            {
                // 152.4 mm is half a foot, 152.4 / 304.8 = 0.5, which is the value expected in the
                // saved file; the next time the dialog shows the text as it was entered.
                DialogDriver.Find<TextBox>(f, "tbValue").Text = "152.4";
                DialogDriver.Find<ComboBox>(f, "comboBoxValues").SelectedValue = WallShorteningType.AtEndPoint;
                DialogDriver.Click(f, "buttonOK");
            });
            Assert.Equal(Result.Succeeded, HostRunner.Run("walls.xml", "WallJoinsSettings").Result);

            WallJoinsConfiguration configuration = WallJoinsConfiguration.GetConfiguration();
            Assert.Equal(0.5, configuration.GapDistanceInFeet, 9);
            Assert.Equal(WallShorteningType.AtEndPoint, configuration.ShorteringType);

            string shown = null;
            object selected = null;
            // The second run opens the same dialog on the saved file and only reads it before
            // cancelling, so nothing is written.
            DialogDriver.When<FormGetValueComboBoxEPP>(f =>
            {
                shown = DialogDriver.Find<TextBox>(f, "tbValue").Text;
                selected = DialogDriver.Find<ComboBox>(f, "comboBoxValues").SelectedValue;
                DialogDriver.Click(f, "buttonCancel");
            });
            HostRunner.Run("walls.xml", "WallJoinsSettings");
            DeleteSettings();
            Assert.Equal("152.4", shown);
            Assert.Equal(WallShorteningType.AtEndPoint, selected);
        }

        [Fact]
        public void ShortenMovesThePickedEndByTheGapAndStopsItsJoins()
        {
            // With a gap of 0.5 feet, wall 300 is picked near its end at (19,0,0), so that end
            // moves from (20,0,0) to (19.5,0,0) and the start at the origin stays where it is.
            SetGap(0.5);
            HostRun run = HostRunner.Run("walls.xml", "WallShorten", null, new[] { "300@19,0,0" });
            DeleteSettings();

            Assert.Equal(Result.Succeeded, run.Result);
            Assert.True(CurveOf(run, 300).get_EndPoint(1).IsAlmostEqualTo(new XYZ(19.5, 0, 0)), CurveOf(run, 300).get_EndPoint(1).ToString());
            Assert.True(CurveOf(run, 300).get_EndPoint(0).IsAlmostEqualTo(XYZ.Zero));
            // After shortening, the moved end has no elements joined at it.
            Assert.Empty(((LocationCurve)run.Document.GetElement(new ElementId(300)).Location).get_ElementsAtJoin(1));
        }

        [Fact]
        public void TheKeptEndDataLetsReverseAndChangeGapWorkFromTheFirstEnd()
        {
            // The three runs share one copy and each saves back into it, so every command starts
            // from the model the previous one left.
            string model = HostRunner.CopyModel("walls.xml");
            SetGap(0.5);
            Host.Run(model, "WallShorten", null, new[] { "300@19,0,0", "301@20,14,0" }, model, null);
            SetGap(1.0);
            // The gap becomes 1.0 before WallChangeGap runs, and wall 301's end is expected where
            // the new gap, measured from its kept first end, puts it, not at a further step from
            // the end already shortened by 0.5.
            Host.Run(model, "WallChangeGap", null, new[] { "301@20,14,0" }, model, null);
            HostRun run = Host.Run(model, "WallReverse", null, new[] { "300@19,0,0" }, model, null);
            DeleteSettings();

            Wall wall300 = (Wall)run.Document.GetElement(new ElementId(300));
            // Reversing gives wall 300 back its end at (20,0,0), allows joins at that end again
            // and removes its kept join data.
            Assert.True(CurveOf(run, 300).get_EndPoint(1).IsAlmostEqualTo(new XYZ(20, 0, 0)), CurveOf(run, 300).get_EndPoint(1).ToString());
            Assert.True(WallUtils.IsWallJoinAllowedAtEnd(wall300, 1));
            Assert.Null(WallJoinsPersistance.GetWallJoinInformation(wall300));
            Assert.True(CurveOf(run, 301).get_EndPoint(1).IsAlmostEqualTo(new XYZ(20, 14, 0)), CurveOf(run, 301).get_EndPoint(1).ToString());
        }

        [Fact]
        public void TwoLayerWallBecomesTwoWallsWithTheirOwnTypesAndTheDoorOnTheStructure()
        {
            DeleteSettings();
            HostRun run = HostRunner.Run("walls.xml", "ExplodeWall", new[] { "300" });

            Assert.Equal(Result.Succeeded, run.Result);
            Assert.Null(run.Document.GetElement(new ElementId(300)));
            // Gathers walls by type, keeps only those with ids above 400, which are the ones made
            // by this run, and orders them by id, so walls[0] is the brick layer and walls[1] the
            // concrete one.
            Wall[] walls = run.Document.WallTypes.SelectMany(t => new FilteredElementCollector(run.Document).OfClass(typeof(Wall)).Cast<Wall>().Where(w => w.WallType.Id == t.Id))
                .Where(w => w.Id.IntegerValue > 400).OrderBy(w => w.Id.IntegerValue).ToArray();
            Assert.Equal(new[] { "Finish1 Brick 91.4 mm", "Structure Concrete 182.9 mm" }, walls.Select(w => w.WallType.Name));
            Assert.All(walls, w => Assert.Equal(1, w.WallType.GetCompoundStructure().LayerCount));
            // The two layer walls start on opposite sides of the old line Y 0: brick at Y 0.3 and
            // concrete at Y -0.15.
            Assert.Equal(0.3, CurveOf(run, walls[0].Id.IntegerValue).get_EndPoint(0).Y, 9);
            Assert.Equal(-0.15, CurveOf(run, walls[1].Id.IntegerValue).get_EndPoint(0).Y, 9);
            Assert.All(walls, w => Assert.Equal("W1", w.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).AsString()));

            // The door is found by its symbol id, 21. With no settings file it is hosted on the
            // concrete wall, keeps its Mark D1, and is flipped so that it faces -Y.
            FamilyInstance door = new FilteredElementCollector(run.Document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single(f => f.Symbol.Id.IntegerValue == 21);
            Assert.Equal(walls[1].Id, door.Host.Id);
            Assert.Equal("D1", door.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).AsString());
            Assert.True(door.FacingFlipped);
            Assert.True(door.FacingOrientation.IsAlmostEqualTo(new XYZ(0, -1, 0)), door.FacingOrientation.ToString());
        }

        [Fact]
        public void TheExternalLayerConfigurationPutsTheDoorOnTheFirstLayer()
        {
            // With PutOpeningsToExternalLayer saved, the same door is expected on the brick layer
            // instead.
            ApplicationData.SerializeXml(new DecomposeWallsConfiguration { ConfigurationType = DecomposeWallConfigurationType.PutOpeningsToExternalLayer }, DecomposeFile);
            HostRun run = HostRunner.Run("walls.xml", "ExplodeWall", new[] { "300" });
            DeleteSettings();

            FamilyInstance door = new FilteredElementCollector(run.Document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single(f => f.Symbol.Id.IntegerValue == 21);
            Assert.Equal("Finish1 Brick 91.4 mm", ((Wall)door.Host).WallType.Name);
        }

        [Fact]
        public void CornersJoinLayerToLayerEitherWayRoundAndTheTJoinedWallReachesTheNearestLayer()
        {
            DeleteSettings();
            HostRun run = HostRunner.Run("walls.xml", "ExplodeWall", new[] { "300", "301", "302", "310", "311", "303" });

            Assert.Equal(Result.Succeeded, run.Result);
            // Counts the walls that have either end within 1e-6 of the point: 2 means two layer
            // walls meet there, and 1 means a single layer stops there.
            Func<XYZ, int> endsAt = p => new FilteredElementCollector(run.Document).OfClass(typeof(Wall)).Cast<Wall>()
                .Count(w => ((LocationCurve)w.Location).Curve.get_EndPoint(0).IsAlmostEqualTo(p, 1e-6) || ((LocationCurve)w.Location).Curve.get_EndPoint(1).IsAlmostEqualTo(p, 1e-6));
            // Exterior layers inside the corner: brick meets brick inside, concrete meets concrete outside.
            Assert.Equal(2, endsAt(new XYZ(19.7, 0.3, 0)));
            Assert.Equal(2, endsAt(new XYZ(20.15, -0.15, 0)));
            // Exterior layer of 311 outside: its brick meets the concrete of 310 outside, and the other way inside.
            Assert.Equal(2, endsAt(new XYZ(60.3, -0.15, 0)));
            Assert.Equal(2, endsAt(new XYZ(59.85, 0.3, 0)));
            // Wall 302 is expected to end on Y -0.15, the line of the concrete layer it meets, and
            // not on the old line Y 0.
            Assert.True(CurveOf(run, 302).get_EndPoint(1).IsAlmostEqualTo(new XYZ(5, -0.15, 0), 1e-6), CurveOf(run, 302).get_EndPoint(1).ToString());
            // The layers of the two-layer wall 303 end at the concrete layer of 310 that they meet.
            Assert.Equal(1, endsAt(new XYZ(49.7, -0.15, 0)));
            Assert.Equal(1, endsAt(new XYZ(50.15, -0.15, 0)));
        }
    }
}
