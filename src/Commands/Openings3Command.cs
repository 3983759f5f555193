using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3;
using PelreLia.Revit.BID.LorroZo.Common.Openings;

namespace PelreLia.Revit.BID.LorroZo.Commands
{
    /// <summary>
    /// Browses the doors and windows of the model in the Modify3 browser (ElementBrowser3).
    /// </summary>
    [Transaction(TransactionMode.Automatic)]
    public class Openings3Command : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document document = commandData.Application.ActiveUIDocument.Document;
            List<Document> allDocuments = new List<Document> { document };
            List<ElementInfoCS> openings;
            List<OpeningInfo> allOpenings;
            List<Tuple<ElementInfoCS, DataRow>> dTuples = OpeningsCommand.CollectOpenings(document, out openings, out allOpenings);
            Dictionary<string, ParameterInfo> allParameters = new Dictionary<string, ParameterInfo>();
            Dictionary<string, ParameterInfo> commonParameters = new Dictionary<string, ParameterInfo>();
            Dictionary<string, ParameterInfo> groupingParameters = new Dictionary<string, ParameterInfo>();
            DataTable dtEPP = new ElementsToDataTable(false).BuildTableOpenings2(dTuples, new HashSet<string>(), new HashSet<string>(),
                ref allParameters, ref commonParameters, allDocuments, false, true, ref groupingParameters);
            using (MODIFY3_TEST form = new MODIFY3_TEST())
            {
                return form.ShowDialogOPENINGS(commandData, dtEPP, allDocuments, openings, new HashSet<ElementInfoCS>(), "Openings3") == DialogResult.OK ? Result.Succeeded : Result.Cancelled;
            }
        }
    }
}
