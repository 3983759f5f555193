/*
 * Contract that fills nested int-keyed maps of spatial category elements. The selected elements
 * and the element-to-space map are passed by ref and may be replaced, and the document defaults to
 * null.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common.InterferenceCheck.WithTable
{
    public interface I_InterferenceElementFillManager
    {
        void FillSpatialElementCategoriesList(
            Dictionary<int, Dictionary<int, List<Element>>> spatialCategoryElements,
            Dictionary<int, SpatialElement> spatialElementsDictionary,
            ref List<Element> selectedElements,
            ref Dictionary<int, int> elementSpaceDictionary,
            Document doc = null);
    }
}
