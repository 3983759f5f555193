using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.CalculateValue
{
    /// <summary>
    /// Asks for a formula over the given parameters ([Name] stands for the parameter's value,
    /// with + - * / and parentheses) and works it out for each row. The values come one list per
    /// parameter, in the order of the parameters, each with one value per row.
    /// </summary>
    public partial class CalculateValue : Form
    {
        private List<KeyValuePair<string, object>> _parameters;
        private List<List<object>> _values;
        private StorageType _storageType;

        /// <summary>
        /// One result per row, in row order, of the target's storage type.
        /// </summary>
        public List<object> SelectedCalculatedValues;

        public CalculateValue(IEnumerable<KeyValuePair<string, object>> parameters, List<List<object>> values, StorageType storageType)
        {
            InitializeComponent();
            _parameters = parameters.ToList();
            _values = values;
            _storageType = storageType;
            listBoxParameters.Items.AddRange(_parameters.Select(p => (object)p.Key).ToArray());
        }

        private void listBoxParameters_DoubleClick(object sender, EventArgs e)
        {
            if (listBoxParameters.SelectedItem != null)
            {
                textBoxFormula.SelectedText = "[" + listBoxParameters.SelectedItem + "]";
                textBoxFormula.Focus();
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                SelectedCalculatedValues = Calculate(textBoxFormula.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private List<object> Calculate(string formula)
        {
            int rowCount = _values.Count == 0 ? 0 : _values.Max(v => v.Count);
            List<object> results = new List<object>();
            for (int row = 0; row < rowCount; row++)
            {
                string expression = formula;
                for (int i = 0; i < _parameters.Count && i < _values.Count; i++)
                {
                    object value = row < _values[i].Count ? _values[i][row] : null;
                    expression = expression.Replace("[" + _parameters[i].Key + "]", ToLiteral(value));
                }
                object result = new DataTable().Compute(expression, null);
                results.Add(ToStorageType(result));
            }
            return results;
        }

        private static string ToLiteral(object value)
        {
            if (value == null || value is DBNull)
            {
                return "0";
            }
            if (value is double || value is int || value is long || value is float || value is decimal)
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            string text = value.ToString();
            double number;
            if (double.TryParse(text.Trim('"'), NumberStyles.Float, CultureInfo.CurrentCulture, out number))
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            return "'" + text.Trim('"').Replace("'", "''") + "'";
        }

        private object ToStorageType(object result)
        {
            switch (_storageType)
            {
                case StorageType.Double:
                    return Convert.ToDouble(result, CultureInfo.InvariantCulture);
                case StorageType.Integer:
                    return Convert.ToInt32(result, CultureInfo.InvariantCulture);
                case StorageType.String:
                    return Convert.ToString(result, CultureInfo.CurrentCulture);
                default:
                    return result;
            }
        }
    }
}
