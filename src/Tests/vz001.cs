/*
 * Holds test routines that run from an external command against the active Revit document.
 * GetAnalyticalOpenings_test builds an energy analysis model of the document and reads its
 * analytical openings. It projects each opening, through a chain of anonymous types, into the host
 * element id, Mark, height, width and area, then disposes the model. vzStoreDataInWall takes the
 * selected wall, finds the midpoint of its location curve and writes that point into an
 * extensible-storage entity on the wall, creating the schema the first time it is needed.
 */
using System;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Collections.Generic;
using PelreLia.Revit.BID.LorroZo.Common;

namespace PelreLia.Revit.BID.LorroZo.Tests
{
	public class vz001
	{
		public static void GetAnalyticalOpenings_test(ExternalCommandData commandData)
		{
            Document _document = commandData.Application.ActiveUIDocument.Document;
			// Curtain systems are simplified and shading surfaces are left out of the generated
			// energy model, so the openings come from that reduced analytical model.
			EnergyAnalysisDetailModelOptions options = new EnergyAnalysisDetailModelOptions();
			options.SimplifyCurtainSystems = true;
			options.IncludeShadingSurfaces = false;
			EnergyAnalysisDetailModel energyModel = EnergyAnalysisDetailModel.Create(_document, options);
			IList<EnergyAnalysisOpening> openings = energyModel.GetAnalyticalOpenings();
			

			// Each stage wraps the previous anonymous object and adds one value, and the last
			// Select flattens the nesting into Id, mark, Height, Width and area. The element is
			// the opening's host, looked up by OriginatingElementId.HostElementId, and the Mark is
			// read from that host. Height and width go through MyUnit.CovertFromAPI with
			// millimetres, and the polyloop area with square metres.
			var oElem = openings.Select(item =>new {
			                                	item, element = _document.get_Element(item.OriginatingElementId.HostElementId)
			                                })
                											.Select(withElement => new {
                											withElement, Height = Common.MyUnit.CovertFromAPI(DisplayUnitType.DUT_MILLIMETERS, withElement.item.Height)

                										})
                											.Select(withHeight => new {
                											withHeight,
                    										Width = Common.MyUnit.CovertFromAPI(DisplayUnitType.DUT_MILLIMETERS, withHeight.withElement.item.Width)
                											})
                											.Select(withWidth => new {
                											withWidth,
                    										area = Common.MyUnit.CovertFromAPI(DisplayUnitType.DUT_SQUARE_METERS, withWidth.withHeight.withElement.item.GetPolyloop().ComputeArea())
                											})
                											.Select(withArea => new {
                											withArea,
                    										mark = Common.ElementInfoCS.GetParameterValueString(withArea.withWidth.withHeight.withElement.element, BuiltInParameter.ALL_MODEL_MARK)
                											})
                											.Select(d=> new {
                											d.withArea.withWidth.withHeight.withElement.element.Id,
                											d.mark,
                											d.withArea.withWidth.withHeight.Height,
                											d.withArea.withWidth.Width,
                											d.withArea.area
                											})
			                                ;

			energyModel.Dispose();
		}

		public static void vzTestMyShema(ExternalCommandData commandData)
		{
		}

		public static void vzStoreDataInWall(ExternalCommandData commandData)
		{
			Autodesk.Revit.DB.Wall wall = Common.ElementInfoCS.GetElementSelected(commandData) as Autodesk.Revit.DB.Wall;
			Autodesk.Revit.DB.Curve locCurve = Common.MyGeometry.GetLocationCurveCurve(wall);
			// Normalized parameter 0.5 is halfway along the wall's location curve, and that point
			// is the value stored on the wall.
			Autodesk.Revit.DB.XYZ mid = locCurve.Evaluate(0.5, true);
			vzStoreDataInWall(wall, mid);
		}
		
		public static void vzStoreDataInWall(Wall wall, XYZ dataToStore)
		{
            // The schema is identified by this fixed GUID, so Lookup finds it once an earlier call
            // has built it, and the builder branch runs only when it is absent.
            var schemaGuid = new Guid("720080CB-DA99-40DC-9415-E53F280AA1F0");
            Schema sc = Schema.Lookup(schemaGuid);
            if (sc == null)
            {
                SchemaBuilder sb = new SchemaBuilder(schemaGuid);
                // Anyone may read the entity, but writes are limited to the vendor set by
                // SetVendorId; the single XYZ field carries a length unit type so its value can be
                // set and read with display units.
                sb.SetReadAccessLevel(AccessLevel.Public);
                sb.SetWriteAccessLevel(AccessLevel.Vendor);
                sb.SetVendorId("XMPL");
                FieldBuilder fb = sb.AddSimpleField("WireSpliceLocation", typeof(XYZ));
                fb.SetUnitType(UnitType.UT_Length);
                fb.SetDocumentation("A stored location value representing a wiring splice in a wall.");
                sb.SetSchemaName("WireSpliceLocation");
                sc = sb.Finish();
            }

            // The new entity replaces any entity of this schema the wall already held; SetEntity
            // changes the document, so the call must run inside an open transaction.
            Entity eWall = new Entity(sc);
	        Field fd = sc.GetField("WireSpliceLocation");
	        eWall.Set<XYZ>(fd, dataToStore, DisplayUnitType.DUT_METERS);
	        wall.SetEntity(eWall);

			// Reads the stored point back from the wall, once in metres and once in millimetres.
			Entity entitiaInfo = wall.GetEntity(sc);
			entitiaInfo.Get<XYZ>(sc.GetField("WireSpliceLocation"), DisplayUnitType.DUT_METERS);
			entitiaInfo.Get<XYZ>(sc.GetField("WireSpliceLocation"), DisplayUnitType.DUT_MILLIMETERS);
		}
	}
}
