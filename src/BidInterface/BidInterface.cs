/*
 * Opens a TableDataFormatForm for a DataGridView and Revit command data, optionally with a
 * caption. Each overload shows the form modally and returns only after the dialog closes.
 */
using System.Windows.Forms;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.DrawDataTable;

namespace PelreLia.Revit.BID.LorroZo.BidInterface
{
    public class BidInterface
    {
        public static void DrawTable( DataGridView dgData, ExternalCommandData commandData)
        {
            TableDataFormatForm tableDataFormatForm = new TableDataFormatForm(dgData, commandData);
            tableDataFormatForm.ShowDialog();
        }

        /// <summary>
        /// Works like the two-argument overload, but also passes the caption through to the form's
        /// constructor.
        /// </summary>
        public static void DrawTable(DataGridView dgData, ExternalCommandData commandData, string caption)
        {
            TableDataFormatForm tableDataFormatForm = new TableDataFormatForm(dgData,commandData,caption);
            tableDataFormatForm.ShowDialog();
        }

    }
}
