/*
 * Builds the table for family symbols by reusing the base table for the elements and parameters.
 * It then appends two string columns named by FamilySymbolController's HostType and InsertRule
 * parameter-name constants.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory
{
    public class ElementsToDataTable4Symbols : ElementsToDataTable
    {
        public ElementsToDataTable4Symbols(bool showProgressBar)
            :base(showProgressBar)
        {
        }

        public override System.Data.DataTable BuildTable(List<ElementInfoCS> elements, HashSet<string> hiddenColumns, ref Dictionary<string, ParameterInfo> allParameters, ref Dictionary<string, ParameterInfo> commonParameters, List<Document> allDocuments, bool addBidGouping, bool temp, ref Dictionary<string, ParameterInfo> groupingFields)
        {
            DataTable dt = base.BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments, addBidGouping, temp, ref groupingFields);
            // These columns are added after the base rows exist, so those rows hold DBNull here
            // until filled; a name already in the base table would throw DuplicateNameException.
            dt.Columns.Add(FamilySymbolController.HostType_ParameterName);
            dt.Columns.Add(FamilySymbolController.InsertRule_ParameterName);
            return dt;
        }
    }
}
