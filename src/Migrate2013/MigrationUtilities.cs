/*
 * Wraps Revit's LinearArray copy-without-association calls so that callers get back an ElementSet
 * of the created elements instead of ids. Both methods take the document from the view, resolve
 * each copied id through ElementInfoCS.GetElement, and skip ids that resolve to null or throw. Any
 * exception outside those per-element steps is written to debug output and the method returns
 * null. Callers therefore have to tell null (the operation failed) apart from an empty set
 * (nothing could be resolved).
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Migrate2013
{
    public class MigrationUtilities
    {
        /// <summary>
        /// Null entries in selElementSet are dropped and errors while reading an element are
        /// swallowed, so only readable elements are copied; the anchor member is always None here.
        /// </summary>
        public static ElementSet ArrayElementsWithoutAssociation(View view, ElementSet selElementSet, int count, XYZ translationToAnchorMember)
        {
            try
            {
                ElementSet elementSet = new ElementSet();
                 Document doc = view.Document;
                 List<ElementId> editingElementIds = new List<ElementId>();

                 foreach (Element element in selElementSet)
                 {
                     try
                     {
                         if (element != null)
                         {
                             editingElementIds.Add(element.Id);
                         }
                     }
                     catch { }
                 }

                    // All ids are copied in one call with count and translation passed through
                    // unchanged; the copies are independent elements, not members of an array.
                    ICollection<ElementId> copiedElementIds = LinearArray.ArrayElementsWithoutAssociation(doc, view, editingElementIds, count, translationToAnchorMember, ArrayAnchorMember.None);
                    

                foreach (ElementId id in copiedElementIds)
                {
                    try
                    {
                        Element element = ElementInfoCS.GetElement(doc, id);
                        if (element != null)
                        {
                            elementSet.Insert(element);
                        }
                    }
                    catch { }
                }
                return elementSet;
            }
            catch(Exception er)
            {
                // After logging, control falls through to the final return null.
                LorroZo.Utilities.DebugUtilities.WriteLine(" aaaa  ", er);
            }


            return null;
        }

        /// <summary>
        /// Single-element variant in which the caller chooses the anchor member instead of having
        /// None fixed.
        /// </summary>
        public static ElementSet ArrayElementWithoutAssociation(View view, ElementId id, int count, XYZ translationToAnchorMember, ArrayAnchorMember arrayAnchorMember)
        {
            try
            {
                ElementSet elementSet = new ElementSet();
                Document doc = view.Document;                

                // Copies of the one id are resolved the same way as in the multi-element method,
                // with unresolved or failing ids left out of the result.
                ICollection<ElementId> copiedElementIds = LinearArray.ArrayElementWithoutAssociation(doc, view, id, count, translationToAnchorMember, arrayAnchorMember);
                foreach (ElementId copieddId in copiedElementIds)
                {
                    try
                    {
                        Element element = ElementInfoCS.GetElement(doc, copieddId);
                        if (element != null)
                        {
                            elementSet.Insert(element);
                        }
                    }
                    catch { }
                }
                return elementSet;
            }
            catch (Exception er)
            {
                LorroZo.Utilities.DebugUtilities.WriteLine(" aaaa  ", er);
            }


            return null;
        }
    }
}
