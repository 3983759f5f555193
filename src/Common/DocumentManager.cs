using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    /// <summary>
    /// Helpers over the open documents: regeneration and linked documents.
    /// </summary>
    public static class DocumentManager
    {
        /// <summary>
        /// The entry of the linked document that holds the element, or null when the element is
        /// not in one of them.
        /// </summary>
        public static LinkedDocumentInformation GetLinkedDocument(List<LinkedDocumentInformation> linkedDocumentInformation, Element element)
        {
            return linkedDocumentInformation.FirstOrDefault(info => info.document != null && info.document.Equals(element.Document));
        }

        /// <summary>
        /// The elements of the model, element types left out; with onlyWithCategory only those
        /// that have a category (what a view can show).
        /// </summary>
        public static HashSet<Element> GetAllElementFromModel(Document document, bool onlyWithCategory)
        {
            return new HashSet<Element>(new FilteredElementCollector(document).WhereElementIsNotElementType()
                .Where(e => !onlyWithCategory || e.Category != null));
        }

        public static void RegenerateDocument(this Document document)
        {
            document.Regenerate();
        }

        /// <summary>
        /// Regenerates the document, so that the elements changed so far are up to date for the
        /// next reads.
        /// </summary>
        public static void RegenerateWithRefreshActiveView(this Document document)
        {
            document.Regenerate();
        }

        /// <summary>
        /// Regenerates the document and redraws the active view, so a changed selection shows.
        /// </summary>
        public static void RegenerateWithRefreshActiveView(Autodesk.Revit.UI.UIDocument uiDocument)
        {
            uiDocument.Document.Regenerate();
            uiDocument.RefreshActiveView();
        }
    }
}
