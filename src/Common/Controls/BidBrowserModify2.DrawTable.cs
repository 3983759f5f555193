/*
 * Implements the draw-table button's step by passing the grid and command data to BidInterface.
 */
namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    public partial class BidBrowserModify2
    {
        partial void DrawTable()
        {
            BidInterface.BidInterface.DrawTable(dataGridView, _commandData);
        }
    }
}
