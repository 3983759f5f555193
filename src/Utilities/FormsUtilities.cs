using System.Windows.Forms;

namespace PelreLia.Revit.BID.LorroZo.Utilities
{
    /// <summary>
    /// Helpers over Windows Forms controls and menus.
    /// </summary>
    public static class FormsUtilities
    {
        /// <summary>
        /// The control of that name inside the parent, however deep, or null.
        /// </summary>
        public static Control GetControlByName(Control parent, string name)
        {
            Control[] found = parent.Controls.Find(name, true);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// The index of the first separator of the menu; 0 when the first item is a separator or
        /// there is none, so items inserted there go to the top of the menu.
        /// </summary>
        public static int GetFirstMenuSeparatorIndex(ToolStripItemCollection toolStripItemCollection)
        {
            for (int i = 0; i < toolStripItemCollection.Count; i++)
            {
                if (toolStripItemCollection[i] is ToolStripSeparator)
                    return i;
            }
            return 0;
        }
    }
}
