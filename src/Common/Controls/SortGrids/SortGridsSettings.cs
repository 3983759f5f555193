/*
 * Holds the choices for sorting grids: a configuration code and name, the mark value to start
 * from, and three flags for arc grids, diagonal grids and changing the last symbol.
 */
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Controls.DefineConnections;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark;
using PelreLia.Revit.BID.LorroZo.Common.Forms;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortGrids
{
    public class SortGridsSettings
    {
        public bool showArc;
        public bool showDiagonal;
        public bool changeLastSymbol;
        public string configurationName;
        public string configurationCode;
        public string startMarkValue;

        public SortGridsSettings()
        {

        }

        /// <summary>
        /// Sets every field except configurationName, which stays null.
        /// </summary>
        public SortGridsSettings(string configurationCode,string startMarkValue, bool showArc, bool showDiagonal, bool changeLastSymbol)
        {
            this.configurationCode = configurationCode;            
            this.startMarkValue = startMarkValue;
            this.showArc = showArc;
            this.showDiagonal = showDiagonal;
            this.changeLastSymbol = changeLastSymbol;
        }
    }
}
