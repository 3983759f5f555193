using System;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2MenuCommands
{
    public static class Utils
    {
        /// <summary>
        /// Takes the element from the hidden "ZALTEZAElementHid" cell (an Element or an ElementInfoCS),
        /// otherwise looks it up by the "Id" cell's integer in doc. Errors in either step are
        /// swallowed and the result is null.
        /// </summary>
        public static Element GetElementFromDataGridRow(System.Windows.Forms.DataGridView dg, System.Windows.Forms.DataGridViewRow row, Document doc)
        {
            Element elt = null;
            try
            {
                object eltObj = row.Cells["ZALTEZAElementHid"].Value;
                if (eltObj is Element)
                {
                    elt = eltObj as Element;
                }
                else if (eltObj is ElementInfoCS)
                {
                    elt = (eltObj as ElementInfoCS).Element;
                }
            }
            catch (Exception ex) { }
            if (elt == null)
            {
                try
                {
                    ElementId eltId = new ElementId((int)row.Cells["Id"].Value);
                    elt = doc.get_Element(eltId);
                }
                catch (Exception ex) { }
            }
            return elt;

        }
    }
}
