/*
 * Runs the ChartFamilyType command on a family model and on a project model and reads the values
 * it leaves in the family's types. Before the run, a DialogDriver handler fills the chart dialog
 * with a blank picture, the second family type, two pairs of distance and level, and an airflow.
 * Value reads one parameter of a named type after the run.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Controls.RoomData.Forms.ChartParser;
using RevitHost;
using Xunit;

namespace BID.Tests
{
    /// <summary>Command ChartFamilyType fits the noise line through two points read off a chart picture and
    /// writes A, B and the airflow into the chosen type of the family document chartfamily.xml.</summary>
    public class ChartFamilyTypeTests
    {
        /// <summary>
        /// Gives null both when the family has no parameter of that name and when the type holds no
        /// value for it, since FamilyType.AsDouble returns a nullable double.
        /// </summary>
        private static double? Value(Document doc, string typeName, string parameter)
        {
            FamilyManager manager = doc.FamilyManager;
            FamilyParameter p = manager.get_Parameter(parameter);
            return p == null ? null : manager.Types.First(t => t.Name == typeName).AsDouble(p);
        }

        [Fact]
        public void TheTwoPointsGiveAAndBOfTheChosenType()
        {
            string picture = Path.Combine(Path.GetTempPath(), "BID.Tests.chart.png");
            // Any picture will do, because the test only checks that the dialog loads it into the
            // picture box.
            using (Bitmap bitmap = new Bitmap(40, 30)) bitmap.Save(picture);
            bool shown = false;
            DialogDriver.When<ImageValueReader>(f =>
            {
                DialogDriver.Find<TextBox>(f, "textBoxImagePath").Text = picture;
                shown = DialogDriver.Find<PictureBox>(f, "pictureBoxChart").Image != null;
                // Index 1 chooses 600x600, the type the assertions expect to be written, while
                // 300x300 must keep its values.
                DialogDriver.Find<ComboBox>(f, "comboBoxFamilyType").SelectedIndex = 1;
                DialogDriver.Find<TextBox>(f, "textBoxDistance0").Text = "1";
                DialogDriver.Find<TextBox>(f, "textBoxLevel0").Text = "100";
                DialogDriver.Find<TextBox>(f, "textBoxDistance1").Text = "10";
                DialogDriver.Find<TextBox>(f, "textBoxLevel1").Text = "10";
                DialogDriver.Find<TextBox>(f, "textBoxAirFlow").Text = "50";
                DialogDriver.Click(f, "buttonOK");
            });

            HostRun run = HostRunner.Run("chartfamily.xml", "ChartFamilyType");

            Assert.Equal(Result.Succeeded, run.Result);
            Assert.True(shown);
            // The expected A and B are the slope and intercept of the line through the log10 pairs
            // (log10 1, log10 100) = (0, 2) and (log10 10, log10 10) = (1, 1), giving slope −1 and
            // intercept 2.
            Assert.Equal(-1, Value(run.Document, "600x600", "A").Value, 9);
            Assert.Equal(2, Value(run.Document, "600x600", "B").Value, 9);
            // A cubic foot holds 28.316846592 litres, so the typed 50 is expected back divided by
            // that number.
            Assert.Equal(50 / 28.316846592, Value(run.Document, "600x600", "Air Flow").Value, 9);
            Assert.Equal(0, Value(run.Document, "300x300", "A").Value, 9);
            Assert.Null(Value(run.Document, "300x300", "B"));
            // Writing into 600x600 must leave 300x300 as the current type.
            Assert.Equal("300x300", run.Document.FamilyManager.CurrentType.Name);
        }

        [Fact]
        public void AProjectIsRefused()
        {
            // core.xml holds a project rather than a family, so the command must fail and change
            // nothing.
            HostRun run = HostRunner.Run("core.xml", "ChartFamilyType");

            Assert.Equal(Result.Failed, run.Result);
            Assert.Empty(run.Changes);
        }
    }
}
