using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Common;
namespace PelreLia.Revit.BID.LorroZo.Utilities
{
    public class ElementTransformUtilities
    {
        //
        // Summary:
        //     Rotates the element about the given axis by the given angle.  Optionally refresh the view
        //
        // Parameters:
        //   document:
        //     Document containing the element to be rotated.
        //
        //   elementToRotate:
        //     The identifier of the element to be rotated.
        //
        //   axis:
        //     The line to rotate about.
        //
        //   angle:
        //     The angle of rotation in radians.
        //
        //   regenerate:
        //     Should the document be regenerated after rotating the element.
        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle, bool regenerate)
        {
            // Any exception from the rotation or the regeneration is logged and swallowed, so
            // callers get no signal that the element did not rotate.
            try
            {
                ElementTransformUtils.RotateElement(document, elementToRotate, axis, angle);

                // Regeneration is optional so a caller transforming many elements can regenerate
                // once at the end instead of after each one.
                if (regenerate)
                {
                    Utilities.RegenerateDocument(document);
                }
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" RotateElement(Document document, ElementId elementToRotate, Line axis, double angle)  ", ex);
            }
        }

        //
        // Summary:
        //     Rotates the element about the given axis by the given angle.  Optionally refresh the view
        //
        // Parameters:
        //   elementToRotate:
        //     The element to be rotated.
        //
        //   axis:
        //     The line to rotate about.
        //
        //   angle:
        //     The angle of rotation in radians.
        //
        //   regenerate:
        //     Should the document be regenerated after rotating the element.
        public static void RotateElement(Element elementToRotate, Line axis, double angle, bool regenerate)
        {
            try
            {
                // The document is taken from the element itself, so this overload needs no
                // separate document argument.
                Document document = elementToRotate.Document;
                ElementTransformUtils.RotateElement(document, elementToRotate.Id, axis, angle);

                if (regenerate)
                {
                    Utilities.RegenerateDocument(document);
                }
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" RotateElement(Document document, ElementId elementToRotate, Line axis, double angle)  ", ex);
            }
        }

        /// <summary>
        /// Perform crash-safe translation of the given element.  Optionally refresh the view
        /// </summary>
        /// <param name="element"></param>
        /// <param name="translation"></param>
        /// <param name="regenerate"></param>
        public static void MoveElement(Element element, XYZ translation, bool regenerate)
        {
            // Exceptions are logged and not rethrown; a failed move leaves the element where it
            // was and the caller is not told.
            try
            {
                Document document = element.Document;

                ElementTransformUtils.MoveElement(document, element.Id, translation);
                if (regenerate)
                {
                    Utilities.RegenerateDocument(document);
                }
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" MoveElement(Element element, XYZ translation)  ", ex);
            }
        }

        /// <summary>
        /// Copies the element by the translation inside a sub-transaction and returns the single
        /// new element, or null when the copy fails, yields other than exactly one element, or the
        /// copy cannot be fetched. The caller must already have an open transaction for the
        /// sub-transaction to start.
        /// </summary>
        public static Element CopyElement(Element element, XYZ translation)
        {
            Document document = element.Document;


            SubTransaction subTransaction = new SubTransaction(document);
            subTransaction.Start();

            try
            {
                // A copy can produce several ids, for example when hosted elements come along;
                // only a result of exactly one id is accepted.
                List<ElementId> newElements = ElementTransformUtils.CopyElement(document, element.Id, translation).ToList<ElementId>();

                if (newElements.Count == 1)
                {
                    // For some reason this helps get the element object
                    DocumentManager.RegenerateWithRefreshActiveView(document);

                    Element newElement = ElementInfoCS.GetElement(document, newElements[0]);
                    if (newElement != null)
                    {
                        // The sub-transaction is committed only on the single success path; every
                        // other path falls through to the rollback below, so no partial copy stays
                        // in the model.
                        subTransaction.Commit();
                        return newElement;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" MoveElement(Element element, XYZ translation)  ", ex);
            }
            // Reached after an exception, a count other than one, or a null lookup.
            subTransaction.RollBack();
            return null;
        }
    }
}
