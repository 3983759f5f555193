/*
 * Pairs a ListViewItem with a current index, a default index and a check flag, all kept in public
 * fields.
 */
#region

using System.Windows.Forms;

#endregion

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    public class ListViewFieldsOrderListClass
    {
        public int currentIndex;
        public int defaultIndex;
        public ListViewItem clone;
        public bool check;

        /// <summary>
        /// The constructor does no validation, so any index values and a null item are stored as
        /// passed.
        /// </summary>
        public ListViewFieldsOrderListClass(ListViewItem clone, int currentIndex, int defaultIndex, bool check)
        {
            this.clone = clone;
            this.currentIndex = currentIndex;
            this.defaultIndex = defaultIndex;
            this.check = check;
        }
    }
}
