/*
 * Calls the add-in's core routines directly on a copy of the core.xml model instead of running
 * them as commands: arraying, wall splitting, space rectangles, persisted values, shared
 * parameters and a value stored on a wall. Each test reaches elements by integer id and wraps
 * every model change in a transaction that it commits before asserting. The persistence test also
 * saves and reopens the model to check that the values survive the round trip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Calculate.Polygons;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Migrate2013;
using PelreLia.Revit.BID.LorroZo.Tests;
using PelreLia.Revit.BID.LorroZo.Utilities;
using Xunit;

namespace BID.Tests
{
    /// <summary>The core calls, made directly on a model as their callers make them.</summary>
    public class CoreTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test opens its own temporary copy of
        /// core.xml and never sees another test's changes.
        /// </summary>
        private readonly ExternalCommandData commandData = HostRunner.Open("core.xml");
        /// <summary>
        /// Read through the command data on each use, so it always gives the document currently
        /// active in that session.
        /// </summary>
        private Document Doc { get { return commandData.Application.ActiveUIDocument.Document; } }
        private Element E(int id) { return Doc.GetElement(new ElementId(id)); }

        /// <summary>
        /// Starts a transaction, runs the action, commits and returns the action's value; every
        /// call below that changes the model goes through here, because the model accepts changes
        /// only inside an open transaction.
        /// </summary>
        private T InTransaction<T>(Func<T> action)
        {
            Transaction t = new Transaction(Doc, "test");
            t.Start();
            T result = action();
            t.Commit();
            return result;
        }

        private static XYZ Point(Element e) { return ((LocationPoint)e.Location).Point; }

        [Fact]
        public void ArraysCopyTheElementsAlongTheVector()
        {
            ElementSet set = new ElementSet();
            set.Insert(E(100));

            // The count of 3 includes the source element, so two copies are expected, ten feet
            // apart along Y.
            ElementSet copies = InTransaction(() => MigrationUtilities.ArrayElementsWithoutAssociation(Doc.ActiveView, set, 3, new XYZ(0, 10, 0)));
            // The expected X values 10 and 15 are 5 apart, half the 10-foot vector: with the true
            // flag the vector spans the whole array of 3, so the step is 10 / (3 - 1) = 5.
            ElementSet toLast = InTransaction(() => MyElement.ArrayWithoutAssociate(E(100), Doc, Doc.ActiveView, true, new XYZ(10, 0, 0), 3));

            Assert.Equal(new[] { 15.0, 25.0 }, copies.Cast<Element>().Select(e => Point(e).Y).OrderBy(y => y));
            Assert.Equal(new[] { 10.0, 15.0 }, toLast.Cast<Element>().Select(e => Point(e).X).OrderBy(x => x));
            // Each copy is expected to carry the Mark value C1.
            Assert.All(copies.Cast<Element>(), e => Assert.Equal("C1", e.get_Parameter("Mark").AsString()));
        }

        [Fact]
        public void SplittingAWallGivesTwoWallsMeetingAtThePoint()
        {
            // The split shortens wall 300 itself so that it ends at the point, and returns a new
            // wall that carries the rest, from (5,0,0) to (20,0,0).
            Element second = InTransaction(() => MyElement.SplitElement(E(300), new XYZ(5, 0, 0)));

            Curve first = ((LocationCurve)E(300).Location).Curve, rest = ((LocationCurve)second.Location).Curve;
            Assert.True(first.get_EndPoint(1).IsAlmostEqualTo(new XYZ(5, 0, 0)));
            Assert.True(rest.get_EndPoint(0).IsAlmostEqualTo(new XYZ(5, 0, 0)) && rest.get_EndPoint(1).IsAlmostEqualTo(new XYZ(20, 0, 0)));
            // A point off the wall, or at its end, splits nothing.
            Assert.Null(InTransaction(() => MyElement.SplitElement(E(300), new XYZ(5, 1, 0))));
            Assert.Null(InTransaction(() => MyElement.SplitElement(E(300), new XYZ(0, 0, 0))));
        }

        [Fact]
        public void TheSpaceRectangleFitsTheTurnedSquareAndTheMarkerGoesToItsCorner()
        {
            Space space = (Space)E(400);
            // The corners (0,0), (10,10), (0,20) and (-10,10) form a square turned 45 degrees; the
            // returned rectangle must match them within 1e-9 in any order, not the axis-aligned
            // box around them.
            List<XYZ> corners = new PolygonXYZManager().GetSpaceRectangle(space);

            Assert.Equal(4, corners.Count);
            foreach (XYZ expected in new[] { new XYZ(0, 0, 0), new XYZ(10, 10, 0), new XYZ(0, 20, 0), new XYZ(-10, 10, 0) })
                Assert.Contains(corners, c => c.IsAlmostEqualTo(expected, 1e-9));

            // The marker is placed inside a transaction and is expected on the leftmost corner,
            // (-10,10,0), with element 23 as its family symbol.
            FamilyInstance marker = InTransaction(() => new PolygonXYZManager().GetSpecialGridElement(commandData, space, new Reference(E(450))));
            Assert.True(Point(marker).IsAlmostEqualTo(new XYZ(-10, 10, 0)));
            Assert.Equal(23, marker.Symbol.Id.IntegerValue);
        }

        [Fact]
        public void PersistedValuesAreReadBackAndKeptInTheSavedModel()
        {
            RvtPersistence store = InTransaction(() => RvtPersistence.Init(commandData));
            Assert.True(InTransaction(() => store.SetValue("Version", RvtPersistence.PersistenceTypes.KeyValue, "7")));
            // "Version" and "version" are kept as two keys: the second write does not replace the
            // first, so reading "Version" still gives "7".
            Assert.True(InTransaction(() => store.SetValue("version", RvtPersistence.PersistenceTypes.KeyValue, "8")));
            Assert.Equal("7", store.GetValue("Version", RvtPersistence.PersistenceTypes.KeyValue));
            // A key that was never written reads back as null.
            Assert.Null(store.GetValue("Missing", RvtPersistence.PersistenceTypes.KeyValue));
            // core.xml has no units element: a value stored on the project's units is kept too.
            RvtPersistence units = new RvtPersistence();
            // The second store is initialised and written inside one transaction, and the write
            // reports true when the value is kept.
            Assert.True(InTransaction(() => { units.Init(Doc, true); return units.SetValue("Sheet prefix", RvtPersistence.PersistenceTypes.KeyValue, "A-"); }));

            string saved = Path.Combine(Path.GetDirectoryName(Doc.PathName), "saved.xml");
            // Saves the changed copy beside itself as saved.xml and reopens that file, so the
            // reads below come from the saved model and not from memory.
            Autodesk.Revit.StandIn.ModelFile.Save(Doc, saved);
            ExternalCommandData reopened = RevitHost.Host.Open(saved);
            // Both stores are initialised again on the reopened document, inside one transaction,
            // before they are read.
            Transaction t = new Transaction(reopened.Application.ActiveUIDocument.Document, "read");
            t.Start();
            RvtPersistence again = RvtPersistence.Init(reopened);
            RvtPersistence unitsAgain = new RvtPersistence();
            unitsAgain.Init(reopened.Application.ActiveUIDocument.Document, true);
            t.Commit();
            // The lower-case key keeps its own value "8" through the save.
            Assert.Equal("8", again.GetValue("version", RvtPersistence.PersistenceTypes.KeyValue));
            Assert.Equal("A-", unitsAgain.GetValue("Sheet prefix", RvtPersistence.PersistenceTypes.KeyValue));
        }

        [Fact]
        public void SharedParametersAreWrittenToTheFileAndBoundToTheCategory()
        {
            CategorySet walls = new CategorySet();
            walls.Insert(Doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls));
            CategorySet columns = new CategorySet();
            columns.Insert(Doc.Settings.Categories.get_Item(BuiltInCategory.OST_Columns));
            // Keyed by parameter name: Fire Rating is a text parameter for walls with the default
            // arguments, and Load Class is an integer parameter for columns with the extra group
            // and flag arguments.
            var definitions = new Dictionary<string, SharedParameters.Definition>
            {
                { "Fire Rating", new SharedParameters.Definition("Fire Rating", ParameterType.Text, walls) },
                { "Load Class", new SharedParameters.Definition("Load Class", ParameterType.Integer, columns, BuiltInParameterGroup.INVALID, true, true) },
            };
            // A fresh name for each run means the test never reads or overwrites a shared
            // parameter file left by another run.
            string fileName = "BID_Tests_" + Guid.NewGuid().ToString("N") + ".txt";

            InTransaction(() => { SharedParameters.CreateSharedParametersNew(Doc, fileName, "BID", definitions, true); return 0; });

            // The file is tab-separated: the parameter's line carries its name and the TEXT type,
            // and the group BID is written as group 1.
            string text = File.ReadAllText(ApplicationData.GetFileName(fileName));
            Assert.Contains("\tFire Rating\tTEXT\t", text);
            Assert.Contains("GROUP\t1\tBID", text);
            // Binding follows each definition's category set: wall 300 gets Fire Rating, element
            // 21 gets Load Class, and element 100 gets neither.
            Assert.NotNull(E(300).get_Parameter("Fire Rating"));
            Assert.Null(E(100).get_Parameter("Fire Rating"));
            Assert.NotNull(E(21).get_Parameter("Load Class"));
            Assert.Null(E(100).get_Parameter("Load Class"));
            // CreatedParameters is text with one " - name" entry for each parameter that was made.
            Assert.Contains(" - Fire Rating", SharedParameters.CreatedParameters);

            // Checking against the same file lists both names as existing and none as not created.
            SharedParameters.CheckSharedParameters(Doc, fileName, "BID", definitions, false);
            Assert.Equal(new[] { "Fire Rating", "Load Class" }, SharedParameters.ExistingParametersList.OrderBy(n => n));
            Assert.Empty(SharedParameters.NotCreatedParameters);

            // Fire Rating asked for as a type parameter while it is bound to instances: it is left
            // as it is, and the parameters after it are still made.
            definitions = new Dictionary<string, SharedParameters.Definition>
            {
                { "Fire Rating", new SharedParameters.Definition("Fire Rating", ParameterType.Text, walls, BuiltInParameterGroup.INVALID, true, true) },
                { "Fire Zone", new SharedParameters.Definition("Fire Zone", ParameterType.Text, walls) },
            };
            // CreatedParameters is built again for this call, so it holds only Fire Zone, with its
            // trailing newline.
            InTransaction(() => { SharedParameters.CreateSharedParametersNew(Doc, fileName, "BID", definitions, false); return 0; });
            Assert.NotNull(E(300).get_Parameter("Fire Zone"));
            Assert.NotNull(E(300).get_Parameter("Fire Rating"));
            Assert.Equal(" - Fire Zone\n", SharedParameters.CreatedParameters);
            File.Delete(ApplicationData.GetFileName(fileName));
        }

        [Fact]
        public void AValueStoredOnTheSelectedWallIsReadBack()
        {
            commandData.Application.ActiveUIDocument.Selection.SetElementIds(new[] { new ElementId(300) });

            // The store call acts on the current selection, wall 300, inside a transaction; the
            // read call that follows runs without one.
            InTransaction(() => { vz001.vzStoreDataInWall(commandData); return 0; });
            vz001.GetAnalyticalOpenings_test(commandData);

            // The value is read straight from the wall's extensible storage entity through the
            // schema with this GUID; the XYZ field is read in meters, so (10,0,0) is ten meters
            // along X.
            Schema schema = Schema.Lookup(new Guid("720080CB-DA99-40DC-9415-E53F280AA1F0"));
            XYZ stored = E(300).GetEntity(schema).Get<XYZ>(schema.GetField("WireSpliceLocation"), DisplayUnitType.DUT_METERS);
            Assert.True(stored.IsAlmostEqualTo(new XYZ(10, 0, 0), 1e-9), stored.ToString());
        }
    }
}
