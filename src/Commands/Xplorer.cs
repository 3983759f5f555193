using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.FormSettings;

namespace PelreLia.Revit.BID.LorroZo.Commands
{
    /// <summary>
    /// Shows the selected elements (the category picker when nothing is selected) in the Xplorer,
    /// the older element browser, in a form that keeps its place and size.
    /// </summary>
    [Transaction(TransactionMode.Automatic)]
    public class Xplorer : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            List<ElementInfoCS> selected = new List<ElementInfoCS>();
            foreach (Element e in commandData.Application.ActiveUIDocument.Selection.Elements)
            {
                if (e != null && e.Category != null)
                {
                    selected.Add(new ElementInfoCS(e, true));
                }
            }

            using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
            {
                ElementBrowser browser = new ElementBrowser("");
                form.ClientSize = browser.Size;
                browser.Dock = DockStyle.Fill;
                form.Controls.Add(browser);
                if (!browser.Init(form, commandData, DocumentManager.GetAllDocuments(commandData.Application.ActiveUIDocument.Document), selected, new HashSet<ElementInfoCS>(selected)))
                {
                    return Result.Cancelled;
                }
                form.Text = "Xplorer";
                form.Load += (sender, e) => FormSettingsManager.LoadFormData(form);
                form.FormClosed += (sender, e) => FormSettingsManager.SaveFormData(form);
                form.ShowDialog();
                return Result.Succeeded;
            }
        }
    }
}
