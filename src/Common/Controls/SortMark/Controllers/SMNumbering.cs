using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controllers
{
    /// <summary>
    /// Numbers elements by a configuration and writes their marks.
    /// </summary>
    public static class SMNumbering
    {
        private const string ElementColumn = "#Element";
        private const string SortColumn = "#Sort";

        /// <summary>
        /// Reads the parameters the configuration uses into a table (one row per element, one
        /// column per parameter ID), orders the rows by the sort-by parameters and splits them
        /// into groups of equal group-by values. In each group, rows of equal number-by values
        /// share a number (1, 2, ... in sorted order; every row is its own when there are no
        /// number-by parameters), and in each number rows of equal sub-number-by values share a
        /// sub-number the same way. The only number of a group, and the only sub-number of a
        /// number, are left empty when the configuration says so. The mark composed from the
        /// configuration's parts is written into the mark parameter. With non-compact numbering
        /// an element that has a mark keeps it, and the others skip the numbers that would give a
        /// mark already in use. Returns the elements numbered, in their sorted order.
        /// </summary>
        public static void SortMarkElements(List<Element> elements, SMConfig config, out List<Element> sortedElements)
        {
            SMPredefinedParameters predefined = config.PredefinedParameters;
            SMConfigMark mark = config.Mark.GetMark(predefined.ParameterSortMark);

            SMParameters used = new SMParameters();
            used.AddRangeIfNotContains(config.ParamsGroupBy);
            used.AddRangeIfNotContains(config.ParamsNumberBy);
            used.AddRangeIfNotContains(config.ParamsSubNumberBy);
            used.AddRangeIfNotContains(config.ParamsSortBy);
            foreach (SMConfigMarkPart part in mark)
            {
                if (part.Type == SMConfigMarkPart.PartType.Parameter && part.Parameter != null && !IsNumber(part.Parameter, predefined))
                {
                    used.AddRangeIfNotContains(new SMParameters { part.Parameter });
                }
            }

            DataTable table = ReadTable(elements, config, used);
            config.CorrectTableData(ref table, config.ParamsSortBy);
            List<DataRow> rows = SortRows(table, config);

            // Marks already written, kept by non-compact numbering.
            HashSet<string> usedMarks = new HashSet<string>();
            if (config.NonCompactSorting)
            {
                foreach (DataRow row in rows.ToList())
                {
                    string current = GetMarkValue((Element)row[ElementColumn], predefined.ParameterSortMark);
                    if (!string.IsNullOrEmpty(current))
                    {
                        usedMarks.Add(current);
                        rows.Remove(row);
                    }
                }
            }

            foreach (List<DataRow> group in SplitByValues(rows, config.ParamsGroupBy, false))
            {
                List<List<DataRow>> numbers = SplitByValues(group, config.ParamsNumberBy, true);
                bool numbered = !(config.DoNotNumberTheOnlyItemInGroup && numbers.Count == 1);
                int number = 0;
                foreach (List<DataRow> numberRows in numbers)
                {
                    List<List<DataRow>> subNumbers = config.EnableSubNumbering ? SplitByValues(numberRows, config.ParamsSubNumberBy, true) : null;
                    bool subNumbered = subNumbers != null && !(config.DoNotSubNumberTheOnlyItemInGroup && subNumbers.Count == 1);
                    Dictionary<DataRow, string> subNumberOf = new Dictionary<DataRow, string>();
                    for (int i = 0; subNumbers != null && i < subNumbers.Count; i++)
                    {
                        foreach (DataRow row in subNumbers[i])
                        {
                            subNumberOf[row] = subNumbered ? (i + 1).ToString() : "";
                        }
                    }

                    number++;
                    while (numbered && numberRows.Any(row => usedMarks.Contains(ComposeMark(mark, row, number.ToString(), SubNumber(subNumberOf, row), predefined))))
                    {
                        number++;
                    }
                    foreach (DataRow row in numberRows)
                    {
                        string markValue = ComposeMark(mark, row, numbered ? number.ToString() : "", SubNumber(subNumberOf, row), predefined);
                        SMParameterWriter.SetParameterValueFromDBValue((Element)row[ElementColumn], predefined.ParameterSortMark, markValue);
                    }
                }
            }

            sortedElements = rows.Select(row => (Element)row[ElementColumn]).ToList();
        }

        private static bool IsNumber(SMParameter param, SMPredefinedParameters predefined)
        {
            return param.Equals(predefined.ParameterSortMarkNumber) || param.Equals(predefined.ParameterSortMarkSubNumber);
        }

        private static string SubNumber(Dictionary<DataRow, string> subNumberOf, DataRow row)
        {
            string subNumber;
            return subNumberOf.TryGetValue(row, out subNumber) ? subNumber : "";
        }

        private static DataTable ReadTable(List<Element> elements, SMConfig config, SMParameters used)
        {
            SMParameterReader reader = new SMParameterReader(elements);
            DataTable table = new DataTable("SortMark");
            table.Columns.Add(ElementColumn, typeof(object));
            foreach (SMParameter param in used)
            {
                // A configurable parameter is read as the mark of its value.
                table.Columns.Add(param.ID().Value, config.IsConfigurableParameter(param) ? typeof(string) : param.DisplaySystemType());
            }
            foreach (Element element in elements)
            {
                DataRow row = table.NewRow();
                row[ElementColumn] = element;
                foreach (SMParameter param in used)
                {
                    row[param.ID().Value] = reader.GetParameterValueAsDBValue(element, param, config, null);
                }
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// The rows in the order of the sort-by parameters. Numbers closer than the configuration's
        /// toleration sort as equal (each run of close values takes its smallest), so the next
        /// parameter decides between them.
        /// </summary>
        private static List<DataRow> SortRows(DataTable table, SMConfig config)
        {
            List<string> sort = new List<string>();
            for (int i = 0; i < config.ParamsSortBy.Count; i++)
            {
                DataColumn source = table.Columns[config.ParamsSortBy[i].ID().Value];
                DataColumn column = table.Columns.Add(SortColumn + i, source.DataType);
                foreach (DataRow row in table.Rows)
                {
                    row[column] = row[source];
                }
                if (source.DataType == typeof(double))
                {
                    double start = 0;
                    bool started = false;
                    foreach (DataRow row in table.Rows.Cast<DataRow>().Where(r => r[source] != DBNull.Value).OrderBy(r => (double)r[source]))
                    {
                        double value = (double)row[source];
                        if (!started || value - start > config.Toleration)
                        {
                            start = value;
                            started = true;
                        }
                        row[column] = start;
                    }
                }
                sort.Add("[" + column.ColumnName + "] ASC");
            }
            DataView view = new DataView(table, "", string.Join(", ", sort), DataViewRowState.CurrentRows);
            return view.Cast<DataRowView>().Select(r => r.Row).ToList();
        }

        /// <summary>
        /// The rows split into runs of equal values of the parameters, in the order each run is
        /// first met; with no parameters every row is a run of its own (eachRowWhenNone: a
        /// number per element) or all rows are one run (one group).
        /// </summary>
        private static List<List<DataRow>> SplitByValues(List<DataRow> rows, SMParameters parameters, bool eachRowWhenNone)
        {
            List<List<DataRow>> runs = new List<List<DataRow>>();
            Dictionary<string, List<DataRow>> byKey = new Dictionary<string, List<DataRow>>();
            foreach (DataRow row in rows)
            {
                if (parameters.Count == 0 && eachRowWhenNone)
                {
                    runs.Add(new List<DataRow> { row });
                    continue;
                }
                string key = string.Join("\u0001", parameters.Select(p => Convert.ToString(row[p.ID().Value])));
                List<DataRow> run;
                if (!byKey.TryGetValue(key, out run))
                {
                    run = new List<DataRow>();
                    byKey[key] = run;
                    runs.Add(run);
                }
                run.Add(row);
            }
            return runs;
        }

        /// <summary>
        /// The parts joined: texts as they are, the number and sub-number, the values of the
        /// parameters of the element. A mark with no parts is the number, with ".sub-number" when
        /// there is one.
        /// </summary>
        private static string ComposeMark(SMConfigMark mark, DataRow row, string number, string subNumber, SMPredefinedParameters predefined)
        {
            if (!mark.Any(part => part.Type == SMConfigMarkPart.PartType.Parameter ? part.Parameter != null : !string.IsNullOrEmpty(part.Text)))
            {
                return string.IsNullOrEmpty(subNumber) ? number : number + "." + subNumber;
            }
            string value = "";
            foreach (SMConfigMarkPart part in mark)
            {
                if (part.Type == SMConfigMarkPart.PartType.Text)
                {
                    value += part.Text;
                }
                else if (part.Parameter == null)
                {
                }
                else if (part.Parameter.Equals(predefined.ParameterSortMarkNumber))
                {
                    value += number;
                }
                else if (part.Parameter.Equals(predefined.ParameterSortMarkSubNumber))
                {
                    value += subNumber;
                }
                else
                {
                    value += Convert.ToString(row[part.Parameter.ID().Value]);
                }
            }
            return value;
        }

        private static string GetMarkValue(Element element, SMParameter param)
        {
            Parameter p = element.get_Parameter(param.InternalName);
            return p == null ? null : p.AsString();
        }
    }
}
