/*
 * Contract that sets up element browser data from a form, command data, documents, elements and a
 * set of selected elements. The browser is passed by ref, so it may be replaced, and the method
 * returns a bool.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Controls;

namespace PelreLia.Revit.BID.LorroZo.Common.Interfaces
{
    public interface IElementBrowserDataProceeder
    {
        bool InitElementBrowserData(
            System.Windows.Forms.Form form,
            ExternalCommandData commandData,
            List<Document> allDocuments,
            List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements,
            ref ElementBrowser elementBrowser);
    }
}
