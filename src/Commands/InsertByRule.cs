using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory;

namespace PelreLia.Revit.BID.LorroZo.Commands
{
    /// <summary>
    /// Inserts family types by rule: the types that have a rule for the model's windows, and the
    /// windows; "Insert to model" places the chosen types' instances.
    /// </summary>
    [Transaction(TransactionMode.Automatic)]
    public class InsertByRule : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;
            List<ElementInfoCS> windows = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_Windows)
                .Select(e => new ElementInfoCS(e, false)).ToList();
            using (Form1 form = new Form1())
            {
                form.Init(commandData, windows);
                form.ShowDialog();
            }
            return Result.Succeeded;
        }
    }
}
