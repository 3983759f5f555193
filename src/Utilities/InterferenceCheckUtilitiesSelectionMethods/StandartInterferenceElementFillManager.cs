/*
 * Flattens nested per-space collections into one element list and a map from element id to the
 * outer key of spatialCategoryElements. When an inner entry already holds more than one element,
 * those elements are taken directly. Otherwise, the elements are fetched from the spatial element
 * under the outer key, filtered by the inner key. Both lists feed the same two outputs, so an
 * element met twice is appended to the list again, while the map keeps its first key.
 */
using System.Collections.Generic;

using ed = Autodesk.Revit;
using PelreLia.Revit.BID.LorroZo.MEP.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using PelreLia.Revit.BID.LorroZo.Common.InterferenceCheck.WithTable;


namespace PelreLia.Revit.BID.LorroZo.Utilities.InterferenceCheckUtilitiesSelectionMethods
{
    public class StandartInterferenceElementFillManager : I_InterferenceElementFillManager
    {
        public StandartInterferenceElementFillManager()
        {
        }   

        /// <summary>
        /// elementSpaceDictionary is created if null. Every outer key reaching a lookup must exist
        /// in spatialElementsDictionary, because that lookup is outside the try and a missing key
        /// throws out of the method.
        /// </summary>
        public void FillSpatialElementCategoriesList(Dictionary<int, Dictionary<int, List<Element>>> spatialCategoryElements, 
            Dictionary<int, SpatialElement> spatialElementsDictionary, ref List<Element> selectedElements, ref Dictionary<int, int> elementSpaceDictionary, Document doc = null)
        {
            if (elementSpaceDictionary == null)
            {
                elementSpaceDictionary = new Dictionary<int, int>();
            }


            foreach (KeyValuePair<int, Dictionary<int, List<Element>>> pair in spatialCategoryElements)
            {
                if (pair.Value != null)
                {

                    foreach (KeyValuePair<int, List<Element>> subPair in pair.Value)
                    {
                        if (subPair.Value != null && subPair.Value.Count > 1)
                        {

                            foreach (Element el in subPair.Value)
                            {
                                try
                                {
                                    selectedElements.Add(el);
                                    // The list Add runs before the dictionary Add, so when an id
                                    // is already mapped the element stays in the list and the
                                    // thrown duplicate-key exception is skipped.
                                    elementSpaceDictionary.Add(el.Id.IntegerValue, pair.Key);
                                }
                                catch
                                {
                                    continue;

                                }
                            }
                            continue;
                            // Если в первый части два и больше помещений - то считаем сразу пересечение и переходим к следующему элементу

                        }

                        // The inner key is passed as the only id that
                        // GetAllElementsInSpatialElements searches within the spatial element.
                        List<int> mainSpaceId = new List<int>() { subPair.Key };


                        List<Element> elementList = SpatialElementUtilities.GetAllElementsInSpatialElements(spatialElementsDictionary[pair.Key], mainSpaceId, true);

                        if (elementList != null && elementList.Count > 0)
                        {
                            foreach (Element el in elementList)
                            {
                                try
                                {
                                    selectedElements.Add(el);
                                    // Elements found here are mapped to the outer key, just like
                                    // directly taken elements, and duplicates are treated the same
                                    // way.
                                    elementSpaceDictionary.Add(el.Id.IntegerValue, pair.Key);
                                }
                                catch
                                {
                                    continue;

                                }
                            }
                        }
                    }
                }
            }
        }

    }
       
 }
