/*
 * Tests radiator sizing on mep.xml, where radiators 85 and 86 sit under windows and element 87 is
 * a fan coil. The tests run the UpdateRadiators command, or call RadiatorParameters directly in an
 * open transaction. Value reads a double parameter in internal units, and TypeOf returns an
 * element's type id as an integer. The moved-window test saves the model to a temporary file,
 * edits the window point in the XML, and runs the command on the saved file twice.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Calculate.Heating;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>On models/mep.xml: the radiators under the office's windows.</summary>
    public class RadiatorTests
    {
        private static double Value(Document doc, int id, string name)
        {
            return doc.GetElement(new ElementId(id)).get_Parameter(name).AsDouble();
        }

        private static int TypeOf(Document doc, int id)
        {
            return doc.GetElement(new ElementId(id)).GetTypeId().IntegerValue;
        }

        [Fact]
        public void UpdateRadiatorsSizesTheRadiatorsUnderTheWindowsForTheRoomsLoadAndLeavesOtherEquipmentAlone()
        {
            HostRun run = HostRunner.Run("mep.xml", "UpdateRadiators");
            Assert.Equal(Result.Succeeded, run.Result);
            // 1440 W (1500 W less 60 W) at 22 °C shared 4:2 by the window widths; 1000 mm fits the
            // 4 ft window, 600 mm the 2 ft one.
            Assert.Equal(62, TypeOf(run.Document, 85));
            Assert.Equal(61, TypeOf(run.Document, 86));
            // The factor is the ratio of two logarithmic temperature ratios raised to 1.3. Each
            // temperature difference is 2 smaller at 22 °C than at 20 °C. ln(55/45)/ln(53/43) ≈
            // 0.960, and 0.960^1.3 ≈ 0.948.
            double factor = System.Math.Pow(System.Math.Log(55.0 / 45.0) / System.Math.Log(53.0 / 43.0), 1.3);
            Assert.Equal(factor, Value(run.Document, 85, "Factor TC"), 6);
            // 1000 × 0.948 / 41860 ≈ 0.0226, and dividing by 0.98 gives ≈ 0.0231 l/s. The stored
            // flow is converted from internal units before it is compared.
            double litersPerSecond = 1000 * factor / (4186.0 * 10) / 0.98;
            Assert.Equal(litersPerSecond, UnitUtils.ConvertFromInternalUnits(Value(run.Document, 85, "Flow"), DisplayUnitType.DUT_LITERS_PER_SECOND), 6);
            // The fan coil in the office is of another family: its flow is not written.
            Assert.Equal(0.1, Value(run.Document, 87, "Flow"));
        }

        [Fact]
        public void AMovedWindowMovesItsRadiatorOnce()
        {
            // A unique file name under the temp folder keeps runs from overwriting each other's
            // saved model.
            string saved = Path.Combine(Path.GetTempPath(), "BID.Tests", System.Guid.NewGuid().ToString("N") + ".xml");
            Directory.CreateDirectory(Path.GetDirectoryName(saved));
            // The fifth argument is where the run saves the model.
            HostRunner.Run("mep.xml", "UpdateRadiators", null, null, saved);
            // The string must match the saved XML exactly. Otherwise Replace changes nothing and
            // the window does not move.
            File.WriteAllText(saved, File.ReadAllText(saved).Replace("<Point x=\"5\" y=\"0\" z=\"2.5\"", "<Point x=\"6\" y=\"0\" z=\"2.5\""));

            // The run reads and saves the same file. The radiator follows the window to x = 6.
            HostRun run = Host.Run(saved, "UpdateRadiators", null, null, saved, null);
            XYZ moved = ((LocationPoint)run.Document.GetElement(new ElementId(85)).Location).Point;
            Assert.True(moved.IsAlmostEqualTo(new XYZ(6, 0.5, 1)));

            // A further run without a save path must leave the radiator where it is, so the move
            // is applied only once.
            run = Host.Run(saved, "UpdateRadiators", null, null, null, null);
            Assert.True(((LocationPoint)run.Document.GetElement(new ElementId(85)).Location).Point.IsAlmostEqualTo(moved));
        }

        [Fact]
        public void ALockedRadiatorKeepsItsTypeAndItsOutputCountsAgainstTheLoad()
        {
            ExternalCommandData commandData = HostRunner.Open("mep.xml");
            Document doc = commandData.Application.ActiveUIDocument.Document;
            new Transaction(doc, "test").Start();
            // Size Lock is set to 1 so that radiator 86 keeps its type.
            doc.GetElement(new ElementId(86)).get_Parameter("Size Lock").Set(1);
            ElementSet changed = new ElementSet();
            // The changed set is passed by ref for the method to fill.
            new RadiatorParameters(doc).UpdateRadiators(ref changed, null, false);

            // 1440 W less the 1327 W of the locked 1400 mm radiator leaves 113 W: the 1000 mm
            // type is the only one that fits the 4 ft window.
            Assert.Equal(63, TypeOf(doc, 86));
            Assert.Equal(62, TypeOf(doc, 85));
            // Radiator 86 still gets its Factor TC written even though its type is locked.
            Assert.True(Value(doc, 86, "Factor TC") > 0.9);
        }

        [Fact]
        public void FactorTCIsTheCatalogueFactorAtTheDesignRoomTemperature()
        {
            Document doc = HostRunner.Open("mep.xml").Application.ActiveUIDocument.Document;
            RadiatorParameters radiator = new RadiatorParameters((FamilyInstance)doc.GetElement(new ElementId(85)), true);
            // At 20 °C the factor is 1.0 to 9 decimals. At 24 °C it drops below 0.9, and at 70 °C
            // it is exactly 0.
            Assert.Equal(1.0, radiator.GetFactorTC(UnitUtils.ConvertToInternalUnits(20, DisplayUnitType.DUT_CELSIUS)), 9);
            Assert.True(radiator.GetFactorTC(UnitUtils.ConvertToInternalUnits(24, DisplayUnitType.DUT_CELSIUS)) < 0.9);
            Assert.Equal(0.0, radiator.GetFactorTC(UnitUtils.ConvertToInternalUnits(70, DisplayUnitType.DUT_CELSIUS)));
        }
    }
}
