/*
 * Contract for building a temporary DataTable from a source table, grouping fields and visible
 * columns, then showing it in a DataGridView with parameter data, column widths and a change
 * handler.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Windows.Forms;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers
{
    public interface IDislapayDataTable
    {
        DataTable GetTmpTable(DataTable dataTable, List<string> groupFields, List<string> visibleColumns);
        void ShowTmpTable(DataTable t, bool RefreshDataNeeded, DataGridView dataGridView, List<string> _groupFields, DataTable _dataTable, ParameterDataManager ParameterData, EventHandler DataSourceChanged, Dictionary<string, int> _columnsWidths);
    }
}
