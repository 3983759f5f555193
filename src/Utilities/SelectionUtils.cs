using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace PelreLia.Revit.BID.LorroZo.Utilities
{
    /// <summary>
    /// Prompts the user to pick in the model.
    /// </summary>
    public static class SelectionUtils
    {
        /// <summary>
        /// The picked reference, or null when the user ends the pick with Esc.
        /// </summary>
        public static Reference PromptUserToSelectInModelReference(ExternalCommandData commandData, ObjectType objectType, ISelectionFilter selectionFilter, string prompt)
        {
            try
            {
                return commandData.Application.ActiveUIDocument.Selection.PickObject(objectType, selectionFilter, prompt);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }

        /// <summary>
        /// The element the user picks among those the filter allows. Esc gives null, or with
        /// throwOnCancel passes the host's OperationCanceledException on.
        /// </summary>
        public static Element PromptUserToSelectInModel(ExternalCommandData commandData, ObjectType objectType, ISelectionFilter filter, string prompt, bool throwOnCancel)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            try
            {
                Reference reference = uidoc.Selection.PickObject(objectType, filter, prompt);
                return uidoc.Document.GetElement(reference);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                if (throwOnCancel)
                {
                    throw;
                }
            }
            return null;
        }

        /// <summary>
        /// The element the user picks among those the filter allows; null when the pick ends
        /// with Esc.
        /// </summary>
        public static Element PromptUserToSelectInModel(UIDocument uidoc, ObjectType objectType, ISelectionFilter filter, string prompt)
        {
            try
            {
                Reference reference = uidoc.Selection.PickObject(objectType, filter, prompt);
                return uidoc.Document.GetElement(reference);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }

        /// <summary>
        /// The picked reference; Esc gives null and sets cancel.
        /// </summary>
        public static Reference PromptUserToSelectInModelReference(ExternalCommandData commandData, ObjectType objectType, ISelectionFilter selectionFilter, string prompt, ref bool cancel)
        {
            Reference reference = PromptUserToSelectInModelReference(commandData, objectType, selectionFilter, prompt);
            cancel = reference == null;
            return reference;
        }

        /// <summary>
        /// Adds the elements to the document's selection.
        /// </summary>
        public static void SelectElementsInDocument(UIDocument uiDocument, System.Collections.Generic.List<Element> elements)
        {
            SelElementSet selection = uiDocument.Selection.Elements;
            foreach (Element element in elements)
            {
                selection.Add(element);
            }
            uiDocument.Selection.Elements = selection;
        }
    }
}
