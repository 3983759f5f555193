using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Serializations.RuleParameters
{
    /// <summary>
    /// The parameters of a rule, shown in a grid (FormRuleParameters) and kept as XML. Values are
    /// held as display text; GetValue* read them back.
    /// </summary>
    public class RuleParameterSet
    {
        public int CaptionWidth;
        public int ValueWidth;
        public List<RuleParameter> RuleParameters = new List<RuleParameter>();

        /// <summary>
        /// The file (under the application data) that Serialize writes; empty keeps the set in
        /// memory only.
        /// </summary>
        [XmlIgnore]
        public string SerializationName;

        /// <summary>
        /// One row per parameter, in order: Name, RuleParameter, Caption and Value (a boolean for a
        /// boolean parameter, otherwise the value text).
        /// </summary>
        public DataTable ToDataTable()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("RuleParameter", typeof(RuleParameter));
            table.Columns.Add("Caption");
            table.Columns.Add("Value", typeof(object));
            foreach (RuleParameter ruleParameter in RuleParameters)
            {
                object value = ruleParameter.ValueString;
                bool boolValue;
                if (typeof(bool).Equals(ruleParameter.DataType))
                {
                    value = bool.TryParse(ruleParameter.ValueString, out boolValue) && boolValue;
                }
                table.Rows.Add(ruleParameter.Name, ruleParameter, ruleParameter.Caption, value);
            }
            return table;
        }

        /// <summary>
        /// Takes the values of the table's rows back into the parameters of the same name.
        /// </summary>
        public void Refresh(DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                RuleParameter ruleParameter = GetRuleParameter(row["Name"].ToString());
                if (ruleParameter != null && !ruleParameter.ReadOnly)
                {
                    ruleParameter.ValueString = row["Value"] == DBNull.Value ? "" : Convert.ToString(row["Value"]);
                }
            }
        }

        public void Serialize(string serializationName)
        {
            ApplicationData.SerializeXml(this, serializationName);
        }

        public RuleParameter GetRuleParameter(string name)
        {
            return RuleParameters.Find(x => x.Name == name);
        }

        /// <summary>
        /// Adds a number parameter: the value (in internal units) is shown in the project's unit
        /// for the unit type, through the format when one is given.
        /// </summary>
        public void AddRuleParameter(Document document, string name, string caption, UnitType unitType, double value, string format, bool useRevitRounding = false, bool readOnly = false)
        {
            RuleParameter ruleParameter = new RuleParameter();
            ruleParameter.Name = name;
            ruleParameter.Caption = caption;
            ruleParameter.SetValueDouble(document, unitType, value, useRevitRounding);
            ruleParameter.Format = format;
            double shown;
            if (!string.IsNullOrEmpty(format) && double.TryParse(ruleParameter.ValueString, out shown))
            {
                ruleParameter.ValueString = string.Format(format, shown);
            }
            ruleParameter.ReadOnly = readOnly;
            RuleParameters.Add(ruleParameter);
        }

        /// <summary>
        /// The parameter's value text as a number, 0 when it is missing or not a number.
        /// </summary>
        public double GetValueDouble(string name)
        {
            RuleParameter ruleParameter = GetRuleParameter(name);
            double value;
            return ruleParameter != null && double.TryParse(ruleParameter.ValueString, out value) ? value : 0;
        }

        /// <summary>
        /// The parameter's value (shown in the project's unit) in internal units, or the default
        /// when it is missing or not a number.
        /// </summary>
        public double GetValueDouble(Document document, UnitType unitType, string name, double defaultValue)
        {
            RuleParameter ruleParameter = GetRuleParameter(name);
            double value;
            if (ruleParameter == null || !double.TryParse(ruleParameter.ValueString, out value))
            {
                return defaultValue;
            }
            return MyUnit.CovertToAPI(value, document, unitType);
        }

        public int GetValueInteger(string name, int defaultValue)
        {
            RuleParameter ruleParameter = GetRuleParameter(name);
            int value;
            return ruleParameter != null && int.TryParse(ruleParameter.ValueString, out value) ? value : defaultValue;
        }

        public bool GetValueBoolean(string name)
        {
            RuleParameter ruleParameter = GetRuleParameter(name);
            bool value;
            return ruleParameter != null && bool.TryParse(ruleParameter.ValueString, out value) && value;
        }
    }
}
