using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Ac.Mui;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.InterferenceCheck.WithTable;
using PelreLia.Revit.BID.LorroZo.MEP.Utilities;
using PelreLia.Revit.BID.LorroZo.Utilities;
using PelreLia.Revit.BID.LorroZo.Utilities.InterferenceCheckInterferenceRun;
using PelreLia.Revit.BID.LorroZo.Utilities.InterferenceCheckUtilitiesSelectionMethods;

namespace PelreLia.Revit.BID.LorroZo.Commands
{
    /// <summary>
    /// Checks the elements of the selected categories (the sprinklers when nothing is selected)
    /// against the elements of their space, and shows the clashes in the interference browser
    /// with the reverse tree: each element clashed with, and the checked elements beneath it.
    /// </summary>
    [Transaction(TransactionMode.Automatic)]
    public class InterferenceCheck : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document document = uidoc.Document;

            List<int> categoryIds = uidoc.Selection.Elements.Cast<Element>().Where(e => e.Category != null)
                .Select(e => e.Category.Id.IntegerValue).Distinct().ToList();
            if (categoryIds.Count == 0)
            {
                categoryIds.Add((int)BuiltInCategory.OST_Sprinklers);
            }

            Dictionary<int, SpatialElement> spaces = new Dictionary<int, SpatialElement>();
            Dictionary<int, Dictionary<int, List<Element>>> spaceCategoryElements = new Dictionary<int, Dictionary<int, List<Element>>>();
            Dictionary<int, List<ElementId>> spaceElementsDictionary = new Dictionary<int, List<ElementId>>();
            foreach (Space space in new FilteredElementCollector(document).OfClass(typeof(Space)))
            {
                spaces.Add(space.Id.IntegerValue, space);
                spaceCategoryElements.Add(space.Id.IntegerValue, categoryIds.ToDictionary(id => id, id => new List<Element>()));
                spaceElementsDictionary.Add(space.Id.IntegerValue,
                    SpatialElementUtilities.GetAllElementsInSpatialElements(space, null, true).Select(e => e.Id).ToList());
            }

            List<Element> checkedElements = new List<Element>();
            Dictionary<int, int> elementSpaceDictionary = null;
            I_InterferenceElementFillManager fillManager = new StandartInterferenceElementFillManager();
            fillManager.FillSpatialElementCategoriesList(spaceCategoryElements, spaces, ref checkedElements, ref elementSpaceDictionary, document);

            SprinklerInterferenceRun interferenceRun = new SprinklerInterferenceRun();
            Dictionary<Element, List<Element>> clashes = new Dictionary<Element, List<Element>>();
            DataTable relations = new DataTable();
            relations.Columns.Add(BidBrowserModify2.RelationElementID, typeof(string));
            relations.Columns.Add(BidBrowserModify2.RelationJoinsToElementID, typeof(string));
            foreach (Element element in checkedElements.Distinct())
            {
                List<Element> intersecting = null;
                if (element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Sprinklers)
                {
                    interferenceRun.RunInterferenceCheckForSelectedSprinkler(element, ref intersecting, interferenceRun.DefaultRadius, elementSpaceDictionary, spaceElementsDictionary);
                }
                else
                {
                    interferenceRun.RunInterferenceCheckForElement(element, ref intersecting, elementSpaceDictionary, spaceElementsDictionary);
                }
                if (intersecting != null && intersecting.Count > 0)
                {
                    clashes.Add(element, intersecting);
                    foreach (Element other in intersecting)
                    {
                        relations.Rows.Add(element.UniqueId, other.UniqueId);
                    }
                }
            }

            if (clashes.Count == 0)
            {
                MessageBox.Show(Localization.GetString("messageNoInterference"), Localization.GetString("commandInterferenceCheck"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return Result.Succeeded;
            }

            using (MODIFY2_TEST form = new MODIFY2_TEST())
            {
                form.FormController = new Modify2CommonCommandsForInterference();
                form.ShowDialog(commandData, clashes, elementSpaceDictionary, interferenceRun, "InterferenceCheck", relations, null);
                BidBrowserModify2 bidBrowser = form.elementBrowser.bidBrowser;
                if (bidBrowser._dataTable == null)
                {
                    return Result.Failed;
                }
                bidBrowser.treeViewController = new SprinklerSystemIntersectTreeView_Reverse_Controller { bidBrowser = bidBrowser };
                bidBrowser.UpdateTree();
                return form.ShowDialog() == DialogResult.OK ? Result.Succeeded : Result.Cancelled;
            }
        }
    }
}
