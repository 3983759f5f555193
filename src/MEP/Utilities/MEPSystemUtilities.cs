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
    }
}
