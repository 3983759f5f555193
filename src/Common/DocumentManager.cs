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
        /// The link instances placed in the document.
        /// </summary>
        public static List<RevitLinkInstance> GetLinkedDocumentsInstances(Document document)
        {
            return new FilteredElementCollector(document).OfClass(typeof(RevitLinkInstance)).ToElements().Cast<RevitLinkInstance>().ToList();
        }

        /// <summary>
        /// The link instances whose document is loaded.
        /// </summary>
        public static List<RevitLinkInstance> GetLinkedDocumentsFromLinkElements(List<RevitLinkInstance> linkInstances, Document document)
        {
            return linkInstances.Where(instance => instance.GetLinkDocument() != null).ToList();
        }

        /// <summary>
        /// The document and instance of each loaded link.
        /// </summary>
        public static List<LinkedDocumentInformation> GetLinkedDocumentsInformation(Document document, List<RevitLinkInstance> linkInstances)
        {
            return linkInstances.Select(instance => new LinkedDocumentInformation(instance.GetLinkDocument(), instance)).ToList();
        }

        /// <summary>
        /// The link entries (with an instance) whose document holds the element; empty for an
        /// element of the host document.
        /// </summary>
        public static List<LinkedDocumentInformation> GetLinkedDocumentEPP(List<LinkedDocumentInformation> linkedDocumentInformation, Element element)
        {
            return linkedDocumentInformation.Where(info => info.instance != null && info.document != null && info.document.Equals(element.Document)).ToList();
        }

        /// <summary>
        /// The document and the loaded documents of its links.
        /// </summary>
        public static List<Document> GetAllDocuments(Document document)
        {
            List<Document> documents = new List<Document> { document };
            foreach (RevitLinkInstance link in new FilteredElementCollector(document).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>())
            {
                Document linked = link.GetLinkDocument();
                if (linked != null && !documents.Contains(linked))
                {
                    documents.Add(linked);
                }
            }
            return documents;
        }

        /// <summary>
        /// True when the document is the one open in the active view.
        /// </summary>
        public static bool IsActiveUIDocument(Autodesk.Revit.UI.UIApplication uiApplication, Document document)
        {
            return uiApplication.ActiveUIDocument != null && uiApplication.ActiveUIDocument.Document.Equals(document);
        }

        /// <summary>
        /// The categories of the document's elements (views left out), by name and in name order;
        /// withElementTypes adds those of its element types.
        /// </summary>
        public static Dictionary<string, Category> GetAllCategories(Document document, bool withElementTypes)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            if (!withElementTypes)
            {
                collector.WhereElementIsNotElementType();
            }
            Dictionary<string, Category> categories = new Dictionary<string, Category>();
            foreach (Element element in collector)
            {
                if (element.Category != null && !(element is View) && !categories.ContainsKey(element.Category.Name))
                {
                    categories.Add(element.Category.Name, element.Category);
                }
            }
            return categories.OrderBy(c => c.Key).ToDictionary(c => c.Key, c => c.Value);
        }

        /// <summary>
        /// Adds the elements of the category in the documents to the list, with their rooms and
        /// spaces.
        /// </summary>
        public static void GetCategoryElementInfoCS(List<Document> allDocuments, Category category, ref List<ElementInfoCS> elements)
        {
            foreach (Document document in allDocuments)
            {
                elements.AddRange(new FilteredElementCollector(document).OfCategoryId(category.Id).WhereElementIsNotElementType()
                    .Select(element => new ElementInfoCS(element, true)));
            }
        }

        /// <summary>
        /// Adds the elements of the category in the documents to the list, with the fields of the
        /// given groups read.
        /// </summary>
        public static void GetCategoryPartialElementInfoCS(List<Document> allDocuments, Category category, ref List<ElementInfoCS> elements, ElementInfoCS.ElementFieldGroups groups)
        {
            foreach (Document document in allDocuments)
            {
                foreach (Element element in new FilteredElementCollector(document).WhereElementIsNotElementType()
                    .Where(e => e.Category != null && e.Category.Id.IntegerValue == category.Id.IntegerValue))
                {
                    ElementInfoCS info = new ElementInfoCS(element, false);
                    info.InitalizeFieldsByGroups(element, allDocuments, false, groups);
                    elements.Add(info);
                }
            }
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
