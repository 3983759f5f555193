/*
 * Compact counterpart of the element browser data contract, with the same inputs and bool result.
 * The ElementBrowserCompact is passed by ref, so the implementation may assign a different
 * instance back.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Controls;

namespace PelreLia.Revit.BID.LorroZo.Common.Interfaces
{
    public interface IElementBrowserDataProceederCompact
    {
        bool InitElementBrowserData(
            System.Windows.Forms.Form form,
            ExternalCommandData commandData,
            List<Document> allDocuments,
            List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements,
            ref ElementBrowserCompact elementBrowser);
    }
}
