/*
 * Builds the element table through the base class and then widens it. Columns of the given table
 * that are missing are added with their own type and no values. Each name in
 * notReadOnlySpecificParameters gets a string column if absent and is added to the set held in
 * every row. A null base result is returned as null.
 */
using System.Collections.Generic;
using System.Data;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// The element table of ElementsToDataTable with the caller's own columns: the columns of the
    /// given table are added (empty), and the named specific columns may be edited in every row.
    /// </summary>
    public class ElementsToDataTableSpecific : ElementsToDataTable
    {
        public ElementsToDataTableSpecific(bool showProgressBar)
            : base(showProgressBar)
        {
        }

        public DataTable BuildTable(List<ElementInfoCS> elements, HashSet<string> hiddenColumns, Dictionary<string, ParameterInfo> allParameters, Dictionary<string, ParameterInfo> commonParameters, List<Document> allDocuments, DataTable dataTable, HashSet<string> notReadOnlySpecificParameters)
        {
            Dictionary<string, ParameterInfo> groupingFields = new Dictionary<string, ParameterInfo>();
            // allParameters and commonParameters are passed by ref, but they are this method's own
            // copies, so anything the base build assigns to them never reaches the caller;
            // groupingFields is thrown away afterwards.
            DataTable table = BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments, false, true, ref groupingFields);
            if (table == null)
            {
                return null;
            }
            if (dataTable != null)
            {
                foreach (DataColumn column in dataTable.Columns)
                {
                    if (!table.Columns.Contains(column.ColumnName))
                    {
                        table.Columns.Add(column.ColumnName, column.DataType);
                    }
                }
            }
            foreach (string name in notReadOnlySpecificParameters)
            {
                if (!table.Columns.Contains(name))
                {
                    table.Columns.Add(name, typeof(string));
                }
                // The name goes into every row's set even when its column already existed, and
                // adding a name twice leaves the set unchanged.
                foreach (DataRow row in table.Rows)
                {
                    ((HashSet<string>)row[GlobalConstantsBid.ZALTEZAElementHID_All_Parameters_ParameterName]).Add(name);
                }
            }
            return table;
        }
    }
}
