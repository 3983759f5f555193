/*
 * Holds one named, captioned rule value that can be written to XML. It also builds DataGridView
 * combo cells from that value's key/value list or data source. For doubles with a Revit UnitType,
 * ValueDouble keeps the raw API value and ValueString holds the value converted for display. After
 * deserialization, SetDataFromSerialization must run to restore DataType and refresh ValueString
 * against a document.
 */
using PelreLia.Revit.BID.LorroZo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace PelreLia.Revit.BID.LorroZo.Common.Serializations.RuleParameters
{
    public class RuleParameter
    {
        public string Name;
        public string Caption;
        public string ValueString;

        /// <summary>
        /// Type is not XML-serialized, so DataTypeString carries it instead.
        /// SetDataFromSerialization rebuilds it with Type.GetType.
        /// </summary>
        [XmlIgnore]
        public Type DataType;

        public string DataTypeString;
        public List<KeyValue> KeyValues;
        public DataSourceData DataSource;
        public bool ReadOnly;
        public bool Separtator;

        public string Format;

        public double ValueDouble;
        public UnitType? UnitType;

        public RuleParameter()
        {
        }

        /// <summary>
        /// The list is created on first use, so a parameter with no pairs keeps KeyValues null.
        /// </summary>
        public void AddKeyValue( string Key, string Value)
        {
            if (this.KeyValues == null)
            {
                KeyValues = new List<KeyValue>();
            }
            KeyValues.Add(new KeyValue( Key,  Value));
        }

        public void SetDataType(Type type)
        {
            DataType = type;
            DataTypeString = type.ToString();
        }

        /// <summary>
        /// Copies KeyValues into a new two-column table and replaces the caller's cell with a combo
        /// cell, which is why the cell is passed by ref. KeyValues must be non-null, or the foreach
        /// throws. The combo stores Key and shows Value.
        /// </summary>
        public void SetDataSource(ref DataGridViewCell cell)
        {
            DataTable DataSource = new DataTable();
            DataSource.Columns.Add("Key");
            DataSource.Columns.Add("Value");
            foreach (KeyValue item in KeyValues)
            {
                DataSource.Rows.Add(item.Key, item.Value);
            }

            DataGridViewComboBoxCell comboCell = new DataGridViewComboBoxCell();
            comboCell.DataSource = DataSource;
            comboCell.ValueMember = "Key";
            comboCell.DisplayMember = "Value";

            cell = comboCell;
        }

        /// <summary>
        /// DataSource and its DataTable must be set. Sorting changes the table's shared
        /// DefaultView, so the sort also affects any other user of that view.
        /// </summary>
        public void SetDataSource1(ref DataGridViewCell cell)
        {
            DataGridViewComboBoxCell comboCell = new DataGridViewComboBoxCell();
            if (DataSource.SortName != null)
            {
                DataSource.DataTable.DefaultView.Sort = DataSource.SortName;
            }
            comboCell.DataSource = DataSource.DataTable.DefaultView;
            comboCell.ValueMember = DataSource.ValueName;
            comboCell.DisplayMember = DataSource.DisplayName;

            cell = comboCell;
        }

        /// <summary>
        /// If the unit conversion throws, ValueString falls back to the raw API value. ValueDouble
        /// always keeps the unconverted input, so the value can be converted again later.
        /// </summary>
        public void SetValueDouble(Document _document, UnitType unitType, double valueDouble, bool useRevitRounding =false )
        {
            SetDataType(typeof(double));
            double convertedValue = 0.0;
            if (useRevitRounding)
            {
                try
                {
                    convertedValue = MyUnit.ConvertFromApiWithRounding(valueDouble, _document.ProjectUnit.GetFormatOptions(unitType).Units, unitType, _document);
                }
                catch
                {
                    convertedValue = valueDouble;
                }
            }
            else
            {
                try
                {
                    convertedValue = MyUnit.CovertFromAPI(_document, unitType, valueDouble);
                }
                catch
                {
                    convertedValue = valueDouble;
                }
            }

            ValueString = Convert.ToString(convertedValue);
            ValueDouble = valueDouble;
            UnitType = unitType;
        }

        /// <summary>
        /// Returns the ObjectValueName column of the one row whose ValueName matches fieldValue.
        /// The result is null when there is no data source, when zero or several rows match, or
        /// when the lookup throws.
        /// </summary>
        public object GetValueObject(string fieldValue)
        {
            try
            {
                if (DataSource != null && DataSource.DataTable != null)
                {
                    DataView DataView = DataSetUtilities.GetDataView(DataSource.DataTable, DataSource.ValueName, fieldValue);
                    if (DataView.Count == 1)
                    {
                        return DataView[0][DataSource.ObjectValueName];
                    }
                }
            }
            catch(Exception ex)
            {
                DebugUtilities.WriteLine(" GetValueObject()  ", ex, this);
            }
            return null;
        }

        /// <summary>
        /// ValueString is rebuilt only when a UnitType was saved and is rounded to 3 decimals. For
        /// example, a converted 1.23456 becomes "1.235". If conversion fails, the raw ValueDouble
        /// is rounded instead.
        /// </summary>
        public void SetDataFromSerialization(Document document)
        {
            DataType = Type.GetType(DataTypeString);
            if (UnitType != null)
            {
                UnitType _UnitType = (UnitType)UnitType;
                double covertedValue = ValueDouble;
                try
                {
                    covertedValue = MyUnit.CovertFromAPI(document, _UnitType, ValueDouble);
                }
                catch
                {
                }
                ValueString = Math.Round(covertedValue, 3).ToString();
            }
        }
    }
}
