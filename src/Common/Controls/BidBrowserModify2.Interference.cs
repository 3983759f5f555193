using System.Collections.Generic;
using System.Data;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// The relations of the interference browser: ElementRelations holds a row per clashing pair,
    /// the unique id of the checked element (ElementID) and of the element it clashes with
    /// (JoinsToElementID).
    /// </summary>
    public partial class BidBrowserModify2
    {
        public const string RelationElementID = "ElementID";
        public const string RelationJoinsToElementID = "JoinsToElementID";

        /// <summary>
        /// The rows of the table of the elements that clash with the element of the unique id,
        /// or null when there are no relations.
        /// </summary>
        public List<DataRow> GetRelatedRowsInterferenceReverse(string joinsToElementID, ref DataTable dataTable)
        {
            if (ElementRelations == null)
            {
                return null;
            }
            List<DataRow> relatedRows = new List<DataRow>();
            foreach (DataRow relation in ElementRelations.Rows)
            {
                if (relation[RelationJoinsToElementID].ToString() == joinsToElementID)
                {
                    DataRow row = GetDataRowUniqueID(dataTable, relation[RelationElementID].ToString());
                    if (row != null && !relatedRows.Contains(row))
                    {
                        relatedRows.Add(row);
                    }
                }
            }
            return relatedRows;
        }

        /// <summary>
        /// The space (or room) of the first checked element that clashes with the element of the
        /// unique id, or null.
        /// </summary>
        public SpatialElement GetSpatialElementFromReletions(string joinsToElementID)
        {
            if (ElementRelations == null || elementSpaceDictionary == null || _uidoc == null)
            {
                return null;
            }
            Document document = _uidoc.Document;
            foreach (DataRow relation in ElementRelations.Rows)
            {
                if (relation[RelationJoinsToElementID].ToString() == joinsToElementID)
                {
                    Element element = document.GetElement(relation[RelationElementID].ToString());
                    int spaceId;
                    if (element != null && elementSpaceDictionary.TryGetValue(element.Id.IntegerValue, out spaceId))
                    {
                        return document.GetElement(new ElementId(spaceId)) as SpatialElement;
                    }
                }
            }
            return null;
        }
    }
}
