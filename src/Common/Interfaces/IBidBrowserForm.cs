/*
 * Contract for a browser form that sets its row filter from a tree node.
 */
using System.Windows.Forms;

namespace PelreLia.Revit.BID.LorroZo.Common.Interfaces
{
    public interface IBidBrowserForm
    {
        void SetRowFilter(TreeNode node);
    }
}
