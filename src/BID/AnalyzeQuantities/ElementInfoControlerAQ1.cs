using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Controls.DataSerializations;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.BID.AnalyzeQuantities
{
    /// <summary>
    /// The controller of the quantities browser: its grouping is kept in the grouping file of the
    /// last controller made (groupingap_&lt;columns file&gt;), which can be deleted or rewritten;
    /// without a saved grouping the elements are grouped by family and type.
    /// </summary>
    public class ElementInfoControlerAQ1 : ElementInfoControlerModify2
    {
        private static string _lastGroupingFileName;

        public ElementInfoControlerAQ1(string groupingFileName, string selectedParametersFileName)
            : base(groupingFileName, selectedParametersFileName)
        {
            _lastGroupingFileName = groupingFileName;
        }

        /// <summary>
        /// The saved grouping, or family and type when none is saved.
        /// </summary>
        public override void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            base.GetFilter(out filter, out filterSelected);
            if (filterSelected.Fields.Count == 0)
            {
                filterSelected.Fields.AddRange(new[] { "Family Name", "Type Name" });
            }
        }

        /// <summary>
        /// Deletes the saved grouping, so the grouping falls back to none.
        /// </summary>
        public void DeleteFile()
        {
            string fileName = ApplicationData.GetFileName(groupingFileName);
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
        }

        /// <summary>
        /// The grouping fields that are not among the given parameters.
        /// </summary>
        public List<string> CheckFilterSelected4Delete(List<ParameterInfo> selectedParameters)
        {
            string filter;
            return GetFilterSelectedFields(out filter)
                .Where(field => !selectedParameters.Any(p => p != null && p.Name == field))
                .ToList();
        }

        /// <summary>
        /// Saves the given grouping fields as the grouping of the last controller made.
        /// </summary>
        public static void SerializeSelected(List<string> fields)
        {
            ElementFilterSelected filterSelected = new ElementFilterSelected();
            filterSelected.Fields.AddRange(fields);
            ApplicationData.SerializeXml(filterSelected, _lastGroupingFileName);
        }
    }
}
