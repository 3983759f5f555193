/*
 * Tests the choice of calculation standard, the normative data wizard, and the monthly values,
 * against the Library folder beside the add-in assembly. ChooseStandard and FillWizard set the
 * dialog answers before the call that shows the dialog. OnSta runs those calls on an STA thread
 * with a 60-second limit. OpenInTransaction opens mep.xml with a transaction left open, so project
 * parameters can be written. Info reads a project information parameter by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Controls.DataReader;
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using PelreLia.Revit.BID.LorroZo.Common.Normatives;
using Xunit;

namespace BID.Tests
{
    /// <summary>The calculation standard, the normative data wizard and the monthly values, on the sample
    /// library shipped beside the add-in (Library/Normatives/EN 12831).</summary>
    public class NormativeTests
    {
        /// <summary>
        /// The library is found through NormativeData's assembly location, so it follows wherever
        /// the add-in is deployed.
        /// </summary>
        private static readonly string Library = Path.Combine(Path.GetDirectoryName(typeof(NormativeData).Assembly.Location), "Library");

        /// <summary>Runs the call on an STA thread, as the host runs commands, and waits for it.</summary>
        private static T OnSta<T>(Func<T> call)
        {
            // The lambda writes result and Join waits for it. If the thread does not finish in
            // time, the assert fails before default(T) can be returned.
            T result = default(T);
            Thread thread = new Thread(() => result = call());
            // Windows Forms dialogs need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000), "the dialog did not close");
            return result;
        }

        private static ExternalCommandData OpenInTransaction()
        {
            ExternalCommandData commandData = HostRunner.Open("mep.xml");
            new Transaction(commandData.Application.ActiveUIDocument.Document, "test").Start();
            return commandData;
        }

        private static void ChooseStandard()
        {
            DialogDriver.When<FormShowData>(f =>
            {
                // The selection is cleared first, so the EN 12831 row is the only row selected
                // when OK is clicked.
                f.dataGrid.ClearSelection();
                f.dataGrid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["Directories"].Value == "EN 12831").Selected = true;
                DialogDriver.Click(f, "buttonOK");
            });
        }

        private static void FillWizard(string altitude)
        {
            DialogDriver.When<GeneralParameterCreatorFormWithWizzard>(f =>
            {
                // The first step (by file name) is the project's climate file.
                DialogDriver.Find<ListBox>(f, "listBoxSteps").SelectedIndex = 0;
                DataGridView grid = DialogDriver.Find<DataGridView>(f, "dataGridViewParameters");
                // The altitude is typed as a string into the Value cell of the Altitude row, as a
                // user would type it.
                grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["Name"].Value == "Altitude").Cells["Value"].Value = altitude;
                DialogDriver.Click(f, "buttonOK");
            });
        }

        private static Parameter Info(Document doc, string name)
        {
            return doc.ProjectInformation.get_Parameter(name);
        }

        [Fact]
        public void TheChosenStandardIsStoredInTheProjectAndGivesTheMonthValues()
        {
            ExternalCommandData commandData = OpenInTransaction();
            Document doc = commandData.Application.ActiveUIDocument.Document;
            // No standard has been stored in the project yet, so no data is returned.
            Assert.Null(NormativeData.Init_PV_A(commandData, Library, "Temperature"));

            ChooseStandard();
            // The dialog answered by ChooseStandard gives the directory. The same call also writes
            // it into project information, as the next assert shows.
            string chosen = OnSta(() => CalculationStandard.GetDirectory(doc, CalculationStandard.GetNormativeLibraryPath(Library), true, true));
            Assert.Equal("EN 12831", chosen);
            Assert.Equal("EN 12831", Info(doc, CalculationStandard.CalculationStandard_ParameterName).AsString());

            NormativeData data = NormativeData.Init_PV_A(commandData, Library, "Temperature");
            // These month values come from the EN 12831 temperature data in the library. There is
            // no Humidity data, so that lookup returns null.
            Assert.Equal(5.7, data.GetMonthValue(3));
            Assert.Equal(0.8, data.GetMonthValue(12));
            Assert.Null(NormativeData.Init_PV_A(commandData, Library, "Humidity"));
        }

        [Fact]
        public void TheWizardCreatesAndFillsTheProjectParametersFromTheRowOfTheProjectsCity()
        {
            ExternalCommandData commandData = OpenInTransaction();
            Document doc = commandData.Application.ActiveUIDocument.Document;
            ChooseStandard();
            FillWizard("295000");
            // The wizard's parameters come from the library row that matches the project's City,
            // which here is Ljubljana.
            Assert.Equal(Result.Succeeded, OnSta(() => new NormativeData(commandData, Library).ManageData("PV_M_", "Project data")));
            Assert.Equal("Ljubljana", Info(doc, "City").AsString());
            Assert.Equal(-13, Info(doc, "Outdoor Design Temperature").AsDouble());
            Assert.Equal(3300, Info(doc, "Heating Degree Days").AsInteger());
            // The typed 295000 is read as millimetres and stored in feet: 295000 / 304.8 ≈ 967.85,
            // compared to 6 decimals.
            Assert.Equal(295000 / 304.8, Info(doc, "Altitude").AsDouble(), 6);

            // When the city changes and the wizard runs again, the existing parameters are
            // overwritten from the Maribor row (−16 in place of −13).
            Info(doc, "City").Set("Maribor");
            FillWizard("270000");
            Assert.Equal(Result.Succeeded, OnSta(() => new NormativeData(commandData, Library).ManageData("PV_M_", "Project data")));
            Assert.Equal(-16, Info(doc, "Outdoor Design Temperature").AsDouble());
        }

        [Fact]
        public void CreateParametersOfModifysGridMenuRunsTheWizardOverTheAddInsLibrary()
        {
            // Saving Number under sp_Spaces.xml gives the browser a column to show before the menu
            // item runs.
            ElementBrowserModify2.SaveSelectedParameters(new List<ParameterInfo> { new ParameterInfo("Number", StorageType.String) }, "sp_Spaces.xml");
            ChooseStandard();
            // The wizard is confirmed as it comes (the parameter creator dialog, should it come instead, too, so the run ends).
            DialogDriver.When(f => f is GeneralParameterCreatorFormWithWizzard || f is GeneralParameterCreatorForm, f => DialogDriver.Click(f, "buttonOK"));

            // Runs the grid menu item over spaces 400–402 with 401 selected.
            RevitHost.HostRun run = GridMenuTests.RunItem(new[] { "400", "401", "402" }, new[] { 401 }, "menuItemShowGeneralParameterCreationForm", "Number", "browserconfig.xml");

            Assert.Equal(Result.Succeeded, run.Result);
            Element space = run.Document.GetElement(new ElementId(401));
            Assert.Equal("Office", space.LookupParameter("Space Use").AsString());
            // Space 401 receives its use and design indoor temperature from the library through
            // the wizard.
            Assert.Equal(20, space.LookupParameter("Design Indoor Temperature").AsDouble());
        }
    }
}
