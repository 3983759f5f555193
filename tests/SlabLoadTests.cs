/*
 * Runs SetLoad.SetLoads on beam 300 of slabload.xml and checks the load and eccentricity values it
 * writes onto the beam. The expected maximum values come from the heavier slab and the minimum
 * values from the slab on the other side.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls.DefineConnections;
using Xunit;

namespace BID.Tests
{
    /// <summary>The loads of the slabs resting on a beam written onto the beam (SetLoad.SetLoads).</summary>
    public class SlabLoadTests
    {
        [Fact]
        public void TheHeavierSlabGivesTheMaximumAndTheOtherSideTheMinimumWithTheirEccentricities()
        {
            ExternalCommandData commandData = HostRunner.Open("slabload.xml");
            Document doc = commandData.Application.ActiveUIDocument.Document;
            Element beam = doc.GetElement(new ElementId(300));
            // Revit accepts parameter writes only inside a started transaction, so one is started
            // here before SetLoads runs. It is never committed.
            new Transaction(doc, "test").Start();

            // The set holds only the beam, so only beam 300 receives values.
            new SetLoad(commandData).SetLoads(new HashSet<ElementInfoCS> { new ElementInfoCS(beam, false) }, null, true);

            // Slab 302 (g 5, -Y side) outweighs slab 301 (g 3, +Y side); e = b/2 - extension/2.
            Assert.Equal(5.0, beam.LookupParameter("g_max").AsDouble(), 6);
            Assert.Equal(4.0, beam.LookupParameter("q_max").AsDouble(), 6);
            Assert.Equal(1.5, beam.LookupParameter("q_er_max").AsDouble(), 6);
            Assert.Equal(0.3, beam.LookupParameter("e_max").AsDouble(), 6);
            // The minimum side is slab 301 (g 3). Its e of 0.2 differs from the 0.3 of the maximum
            // side.
            Assert.Equal(3.0, beam.LookupParameter("g_min").AsDouble(), 6);
            Assert.Equal(0.5, beam.LookupParameter("g_fl_min").AsDouble(), 6);
            Assert.Equal(0.2, beam.LookupParameter("e_min").AsDouble(), 6);
        }
    }
}
