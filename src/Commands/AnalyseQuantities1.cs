using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls;

namespace PelreLia.Revit.BID.LorroZo.BID.AnalyzeQuantities
{
    /// <summary>
    /// Counts and totals the selected elements (the elements of the chosen categories when
    /// nothing is selected), grouped by the saved grouping fields; the dialog opens again while
    /// it asks for it (refresh data, adjust view).
    /// </summary>
    [Transaction(TransactionMode.Automatic)]
    public class AnalyseQuantities1 : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            FormAnalyseQuantities1.ExitCodes exitCode;
            DialogResult result;
            do
            {
                List<ElementInfoCS> selected = new List<ElementInfoCS>();
                foreach (Element e in commandData.Application.ActiveUIDocument.Selection.Elements)
                {
                    if (e != null && e.Category != null)
                    {
                        selected.Add(new ElementInfoCS(e, true));
                    }
                }
                List<string> categories = selected.Select(eli => eli.Element.Category.Name).Distinct().ToList();
                string xmlFile = "spap_" + (categories.Count == 1 ? categories[0] : "_Default") + ".xml";

                using (FormAnalyseQuantities1 form = new FormAnalyseQuantities1(commandData, this, xmlFile))
                {
                    result = form.ShowDialog(DocumentManager.GetAllDocuments(commandData.Application.ActiveUIDocument.Document),
                        selected, new HashSet<ElementInfoCS>(selected), xmlFile,
                        new ElementInfoControlerAQ1("groupingap_" + xmlFile, xmlFile));
                    exitCode = form.ExitCode;
                }
            } while (exitCode != FormAnalyseQuantities1.ExitCodes.Undefined);
            return result == DialogResult.OK ? Result.Succeeded : Result.Cancelled;
        }
    }
}
