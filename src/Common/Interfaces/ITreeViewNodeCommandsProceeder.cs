/*
 * Contract for handling a tree node selection against a data grid, which is passed by ref so the
 * handler may replace it.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Forms;
using Ac.Mui;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3.Controllers;

namespace PelreLia.Revit.BID.LorroZo.Common.Interfaces
{
	public interface ITreeViewNodeCommandsProceeder
	{
        void AfterSelect(
            ref DataGridView dataGridView,
            TreeNode node);
    }
}
