using System.Windows.Forms;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortGrids
{
    /// <summary>
    /// The earlier grid sorting dialog; only its character classes are still used, by the start
    /// mark parsing of AutoSortGrids.
    /// </summary>
    public class FormSortGridsOld : Form
    {
        public enum SymbolType
        {
            Undefined,
            Numeric,
            Upper,
            Lower
        }
    }
}
