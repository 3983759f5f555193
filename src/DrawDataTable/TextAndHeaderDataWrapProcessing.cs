/*
 * Limits table headers and row text to the visible columns. Both methods walk the formatting
 * settings in order and keep only the entries whose setting is not hidden, so the header list and
 * every row list line up position by position.
 */
using System.Collections.Generic;

namespace PelreLia.Revit.BID.LorroZo.DrawDataTable
{
    class TextAndHeaderDataWrapProcessing
    {
        public static List<string> PopulateHeaderData(List<DataFormattingSettings> formatingContent)
        {
            List<string> columnHeaders = new List<string>();

            int DataColumnQuantity = formatingContent.Count;

            for (int columnsCounter = 0; columnsCounter < DataColumnQuantity; columnsCounter++)
            {
                if (!formatingContent[columnsCounter].hidden)
                {
                    string temp = formatingContent[columnsCounter].columnHeaderName;
                    columnHeaders.Add(temp);
                }
            }
            return columnHeaders;
        }

        /// <summary>
        /// Cells in row i are read by the same position as the settings list, so the row needs at
        /// least as many cells as there are settings. For example, with three settings and the
        /// middle one hidden, cells 0 and 2 are returned.
        /// </summary>
        public static List<string> PopulateTextData(List<List<string>> _rowData, int i, List<DataFormattingSettings> formatingContent)
        {
            List<string> columnHeaders = new List<string>();

            int DataColumnQuantity = formatingContent.Count;

            for (int columnsCounter = 0; columnsCounter < DataColumnQuantity; columnsCounter++)
            {
                if (!formatingContent[columnsCounter].hidden)
                {
                    string temp = _rowData[i][columnsCounter];
                    columnHeaders.Add(temp);
                }
            }

            return columnHeaders;
        }
    }
}
