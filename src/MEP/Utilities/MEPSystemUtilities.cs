using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.MEP.Utilities
{
    /// <summary>
    /// Helpers over the connectors of MEP elements.
    /// </summary>
    public static class MEPSystemUtilities
    {
        /// <summary>
        /// The connectors of the family instance grouped by the line they lie on: connectors whose
        /// Z axes are parallel and whose origins lie on one line along that axis share a group.
        /// </summary>
        public static List<List<Connector>> GetConnectorsCollinear(FamilyInstance familyInstance)
        {
            List<List<Connector>> groups = new List<List<Connector>>();
            foreach (Connector connector in familyInstance.MEPModel.ConnectorManager.Connectors)
            {
                XYZ axis = connector.CoordinateSystem.BasisZ;
                List<Connector> group = groups.FirstOrDefault(g =>
                    g[0].CoordinateSystem.BasisZ.CrossProduct(axis).IsZeroLength()
                    && (connector.Origin - g[0].Origin).CrossProduct(axis).GetLength() < 0.001);
                if (group == null)
                {
                    group = new List<Connector>();
                    groups.Add(group);
                }
                group.Add(connector);
            }
            return groups;
        }

        /// <summary>
        /// For each curve in the list's order, its connector at the point (within 0.001 feet).
        /// </summary>
        public static List<Connector> GetConnectorsAtPoint(List<MEPCurve> curves, XYZ point)
        {
            List<Connector> connectors = new List<Connector>();
            foreach (MEPCurve curve in curves)
            {
                foreach (Connector connector in curve.ConnectorManager.Connectors)
                {
                    if (connector.Origin.DistanceTo(point) < 0.001)
                    {
                        connectors.Add(connector);
                        break;
                    }
                }
            }
            return connectors;
        }

        /// <summary>
        /// The connectors of the document's MEP curves and family instances at the point (within
        /// 0.001 feet), in the order of the elements' ids.
        /// </summary>
        public static List<Connector> GetConnectorsAtPoint(Document document, XYZ point)
        {
            List<Connector> connectors = new List<Connector>();
            foreach (Element element in new FilteredElementCollector(document).WhereElementIsNotElementType())
            {
                ConnectorManager manager = null;
                if (element is MEPCurve)
                {
                    manager = ((MEPCurve)element).ConnectorManager;
                }
                else if (element is FamilyInstance && ((FamilyInstance)element).MEPModel != null)
                {
                    manager = ((FamilyInstance)element).MEPModel.ConnectorManager;
                }
                if (manager == null)
                {
                    continue;
                }
                foreach (Connector connector in manager.Connectors)
                {
                    if (connector.Origin.DistanceTo(point) < 0.001)
                    {
                        connectors.Add(connector);
                    }
                }
            }
            return connectors;
        }

        public static FamilyInstance NewTeeFitting(Document document, Connector connector1, Connector connector2, Connector connector3)
        {
            return document.Create.NewTeeFitting(connector1, connector2, connector3);
        }

        public static FamilyInstance NewCrossFitting(Document document, Connector connector1, Connector connector2, Connector connector3, Connector connector4)
        {
            return document.Create.NewCrossFitting(connector1, connector2, connector3, connector4);
        }

        public static FamilyInstance NewTransitionFitting(Document document, Connector connector1, Connector connector2)
        {
            return document.Create.NewTransitionFitting(connector1, connector2);
        }

        public static FamilyInstance NewElbowFitting(Document document, Connector connector1, Connector connector2)
        {
            return document.Create.NewElbowFitting(connector1, connector2);
        }
    }
}
