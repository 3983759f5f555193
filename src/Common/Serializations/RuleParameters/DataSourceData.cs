using System.Data;

namespace PelreLia.Revit.BID.LorroZo.Common.Serializations.RuleParameters
{
    /// <summary>
    /// The list a rule parameter's value is chosen from: the table, the column to sort by, the
    /// value and display columns of the combo box, and the column holding the value's object.
    /// </summary>
    public class DataSourceData
    {
        public string SortName;
        public DataTable DataTable;
        public string ValueName;
        public string DisplayName;
        public string ObjectValueName;
    }
}
