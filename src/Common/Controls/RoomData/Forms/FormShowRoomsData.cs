using System.Data;
using System.Windows.Forms;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.RoomData.Forms
{
    /// <summary>
    /// Shows the rooms' boundary data (the "RoomCurves" table) of the selected rooms.
    /// </summary>
    public partial class FormShowRoomsData : Form
    {
        ExternalCommandData _commandData;
        DataTable _selection;
        string _layout;

        public FormShowRoomsData(DataTable roomCurves, DataTable selection, ExternalCommandData commandData, string layout)
        {
            InitializeComponent();
            _commandData = commandData;
            _selection = selection;
            _layout = layout;
            dataGridViewRooms.DataSource = roomCurves;
        }
    }
}
