/*
 * Holds the sort and row-filter settings that a browser view uses through IBidBrowserSort. It has
 * a list of sort strings and two lists of KeyValue filters, one of them meant for the grid.
 */
using System.Collections.Generic;

using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3.Interfaces;
using PelreLia.Revit.BID.LorroZo.Common.Serializations;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3.Controllers
{
    #region SortEPP
    /// <summary>
    /// Класс содержит параметры сортировки ЭПП
    /// </summary>
    public class SortEPP : IBidBrowserSort
    {
        public List<string> Sort
        {
            get { return sort; }
            set { sort = value; }
        }
        public List<KeyValue> RowFilter
        {
            get { return rowFilter; }
            set { rowFilter = value; }
        }
        public List<KeyValue> RowFilterGrid
        {
            get { return rowFilterGrid; }
            set { rowFilterGrid = value; }
        }
        #region
        /// <summary>
        /// Every list starts empty rather than null, but the setters replace it wholesale and can
        /// store null.
        /// </summary>
        private List<string> sort = new List<string>();
        private List<KeyValue> rowFilter = new List<KeyValue>();
        private List<KeyValue> rowFilterGrid = new List<KeyValue>();
        #endregion

    }
    #endregion
}
