/*
 * Contract for running interference checks on a single element, with a sprinkler variant that also
 * takes a default radius. Both methods receive a map from element to space and a map from space to
 * element ids. They hand back intersecting elements through a ref list that the implementation may
 * replace.
 */
using System.Collections.Generic;


using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using BIDAcad = Ac;
using Ac.Mui;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3.Controllers;

namespace PelreLia.Revit.BID.LorroZo.Common.InterferenceCheck.WithTable
{
    public interface I_InterferenceRun
    {
        #region sprinklers
        void RunInterferenceCheckForSelectedSprinkler(Element element, 
            ref List<Element> intersectingElements, 
            double defaultRadius,
            Dictionary<int,int> elementSpaceDictionary,
            Dictionary<int, List<ElementId>> spaceElementsDictionary);
        #endregion


        void RunInterferenceCheckForElement(
            Element element,
            ref List<Element> intersectingElements,
            Dictionary<int, int> elementSpaceDictionary,
            Dictionary<int, List<ElementId>> spaceElementsDictionary);
    }
}
