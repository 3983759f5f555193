/*
 * Turns a list of elements into a DataTable with one row per element and one column per parameter
 * name. The public BuildTable overloads and BuildTableOpenings2 pair each element with an optional
 * data row and pass them to Build. Build first gathers every element's parameters through
 * GetParameterNamesAndValuesTEMP and records them in the caller's allParameters and
 * commonParameters dictionaries. It then adds typed columns, optionally adds grouping-field
 * columns, and fills the rows through NewMethodOpeningsRow and GetCellValue. RefillDataTable and
 * RefillColumn re-read values into an existing table, locating each row's element through the
 * hidden element column that AddHiddenColumns creates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ac.Gui.Forms;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// Turns elements into the element browser's table: a row per element, a column per
    /// parameter (values in display units; the type's parameters where the instance lacks them),
    /// the hidden columns that carry the row's ElementInfoCS, the names of its editable
    /// parameters and its visibility, and the grouping fields read for the element.
    /// </summary>
    public class ElementsToDataTable
    {
        /// <summary>
        /// Set once in the constructor; when true, Build shows the Progress window while it works
        /// and hides it in its finally block.
        /// </summary>
        private readonly bool _showProgressBar;

        public ElementsToDataTable(bool showProgressBar)
        {
            _showProgressBar = showProgressBar;
        }

        public DataTable BuildTable(List<ElementInfoCS> elements, HashSet<string> hiddenColumns, ref Dictionary<string, ParameterInfo> allParameters, ref Dictionary<string, ParameterInfo> commonParameters, List<Document> allDocuments, bool addBidGouping)
        {
            // The grouping-field dictionary is local, so a caller of this overload gets the
            // grouping columns in the table but not the list of which fields were added.
            Dictionary<string, ParameterInfo> groupingFields = new Dictionary<string, ParameterInfo>();
            return BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments, addBidGouping, true, ref groupingFields);
        }

        /// <summary>
        /// The parameters named in hiddenParameters get no column.
        /// </summary>
        public DataTable BuildTable(List<ElementInfoCS> elements, HashSet<string> hiddenColumns, HashSet<string> hiddenParameters, ref Dictionary<string, ParameterInfo> allParameters, ref Dictionary<string, ParameterInfo> commonParameters, List<Document> allDocuments, bool addBidGouping)
        {
            Dictionary<string, ParameterInfo> groupingFields = new Dictionary<string, ParameterInfo>();
            // A null data row means Build copies no extra columns for that element; only
            // parameters and grouping fields fill the row.
            List<Tuple<ElementInfoCS, DataRow>> rows = elements.Select(e => new Tuple<ElementInfoCS, DataRow>(e, null)).ToList();
            return Build(rows, hiddenColumns, hiddenParameters, ref allParameters, ref commonParameters, addBidGouping, true, ref groupingFields);
        }

        /// <summary>
        /// With addBidGouping the grouping fields are also offered among the parameters (all and
        /// common); with fillGroupingFields they get their columns and groupingFields lists them.
        /// </summary>
        public virtual DataTable BuildTable(List<ElementInfoCS> elements, HashSet<string> hiddenColumns, ref Dictionary<string, ParameterInfo> allParameters, ref Dictionary<string, ParameterInfo> commonParameters, List<Document> allDocuments, bool addBidGouping, bool fillGroupingFields, ref Dictionary<string, ParameterInfo> groupingFields)
        {
            // An empty hidden-parameter set is passed, so no parameter is left out of the table by
            // this overload.
            List<Tuple<ElementInfoCS, DataRow>> rows = elements.Select(e => new Tuple<ElementInfoCS, DataRow>(e, null)).ToList();
            return Build(rows, hiddenColumns, new HashSet<string>(), ref allParameters, ref commonParameters, addBidGouping, fillGroupingFields, ref groupingFields);
        }

        /// <summary>
        /// Reads the elements' grouping fields of the given groups and adds their columns and
        /// values to the rows of the table that show the same elements; returns the table.
        /// </summary>
        public DataTable RefillDataTable(List<ElementInfoCS> elements, HashSet<string> hiddenColumns, ref Dictionary<string, ParameterInfo> allParameters, ref Dictionary<string, ParameterInfo> commonParameters, List<Document> allDocuments, bool addBidGouping, DataTable dataTable, ElementInfoCS.ElementFieldGroups groups, List<Document> linkedDocuments)
        {
            // The field groups are read again before the build, so the GetFieldValue calls inside
            // Build return the current values of the requested groups.
            foreach (ElementInfoCS elementInfo in elements)
            {
                elementInfo.InitalizeFieldsByGroups(elementInfo.Element, allDocuments, false, groups);
            }
            Dictionary<string, ParameterInfo> groupingFields = new Dictionary<string, ParameterInfo>();
            // A whole new table is built only to obtain fresh grouping values; because this
            // BuildTable is virtual, an overriding class's version is the one called here.
            DataTable refilled = BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments, addBidGouping, true, ref groupingFields);
            // Build returns null after an exception, so a null refilled table is passed back
            // unchanged, as is the new table when there is no existing one to update.
            if (dataTable == null || refilled == null)
            {
                return refilled;
            }
            string elementColumn = GlobalConstantsBid.ZALTEZAElementHid_ParameterName;
            // Maps each element object in the new table to its row; if the same object appears
            // twice, the later row wins.
            Dictionary<ElementInfoCS, DataRow> rowsByElement = new Dictionary<ElementInfoCS, DataRow>();
            foreach (DataRow row in refilled.Rows)
            {
                rowsByElement[(ElementInfoCS)row[elementColumn]] = row;
            }
            foreach (string field in groupingFields.Keys)
            {
                // A column already in the existing table keeps its type; a missing one is created
                // with the type Build gave it, which is string for grouping fields.
                if (!dataTable.Columns.Contains(field))
                {
                    dataTable.Columns.Add(field, refilled.Columns[field].DataType);
                }
            }
            foreach (DataRow row in dataTable.Rows)
            {
                ElementInfoCS elementInfo = row[elementColumn] as ElementInfoCS;
                DataRow source;
                // Rows whose element is not among the refilled elements keep their old grouping
                // values.
                if (elementInfo != null && rowsByElement.TryGetValue(elementInfo, out source))
                {
                    foreach (string field in groupingFields.Keys)
                    {
                        row[field] = source[field];
                    }
                }
            }
            return dataTable;
        }

        /// <summary>
        /// As BuildTable, and each row also takes the values of the data row paired with its
        /// element (the columns of the openings' data).
        /// </summary>
        public DataTable BuildTableOpenings2(List<Tuple<ElementInfoCS, DataRow>> elementsWithData, HashSet<string> hiddenColumns, HashSet<string> hiddenParameters, ref Dictionary<string, ParameterInfo> allParameters, ref Dictionary<string, ParameterInfo> commonParameters, List<Document> allDocuments, bool addBidGouping, bool fillGroupingFields, ref Dictionary<string, ParameterInfo> groupingFields)
        {
            // Same path as the BuildTable overloads, except that here the tuples carry data rows
            // whose columns are copied into the table.
            return Build(elementsWithData, hiddenColumns, hiddenParameters, ref allParameters, ref commonParameters, addBidGouping, fillGroupingFields, ref groupingFields);
        }

        private DataTable Build(List<Tuple<ElementInfoCS, DataRow>> elementsWithData, HashSet<string> hiddenColumns, HashSet<string> hiddenParameters, ref Dictionary<string, ParameterInfo> allParameters, ref Dictionary<string, ParameterInfo> commonParameters, bool addBidGouping, bool fillGroupingFields, ref Dictionary<string, ParameterInfo> groupingFields)
        {
            if (_showProgressBar)
            {
                Progress.Show("Processing Data", true);
            }
            try
            {
                DataTable table = new DataTable();
                // The hidden columns are added first, so they lead the column order; the call also
                // adds their names to the caller's hiddenColumns set.
                AddHiddenColumns(table, hiddenColumns);

                // values and editable are parallel to elementsWithData: entry i belongs to element
                // i, and the row loop below reads them by that index.
                List<Dictionary<string, Parameter>> values = new List<Dictionary<string, Parameter>>();
                List<HashSet<string>> editable = new List<HashSet<string>>();
                // common stays null until the first element seeds it, and each later element
                // narrows it; for example, {Mark, Comments} followed by {Mark, Width} leaves
                // {Mark}.
                HashSet<string> common = null;
                foreach (Tuple<ElementInfoCS, DataRow> item in elementsWithData)
                {
                    Dictionary<string, Parameter> elementValues = new Dictionary<string, Parameter>();
                    editable.Add(GetParameterNamesAndValuesTEMP(hiddenParameters, elementValues, item.Item1));
                    values.Add(elementValues);
                    foreach (KeyValuePair<string, Parameter> pair in elementValues)
                    {
                        if (!allParameters.ContainsKey(pair.Key))
                        {
                            // The first element that has a name decides its ParameterInfo; the
                            // second argument is true when the parameter belongs to the element
                            // itself rather than to its type.
                            allParameters.Add(pair.Key, new ParameterInfo(pair.Value, pair.Value.Element == item.Item1.Element, true));
                        }
                    }
                    if (common == null)
                    {
                        common = new HashSet<string>(elementValues.Keys);
                    }
                    else
                    {
                        common.IntersectWith(elementValues.Keys);
                    }
                    // Columns of a paired data row are added only under names the table does not
                    // have yet, so the first data table that has a name sets that column's type.
                    if (item.Item2 != null)
                    {
                        foreach (DataColumn column in item.Item2.Table.Columns)
                        {
                            if (!table.Columns.Contains(column.ColumnName))
                            {
                                table.Columns.Add(column.ColumnName, column.DataType);
                                // The row's numbers (an opening's host id and size) are offered as parameters too.
                                if (column.DataType == typeof(int) || column.DataType == typeof(double))
                                {
                                    // An int or double data-row column is registered in both
                                    // dictionaries, replacing any parameter entry of the same name
                                    // with one of matching storage type.
                                    allParameters[column.ColumnName] = commonParameters[column.ColumnName] =
                                        new ParameterInfo(column.ColumnName, column.DataType == typeof(int) ? StorageType.Integer : StorageType.Double);
                                }
                            }
                        }
                    }
                }
                // With no elements common is still null, so no common parameters are added.
                foreach (string name in common ?? new HashSet<string>())
                {
                    if (!commonParameters.ContainsKey(name))
                    {
                        // The lookup cannot miss, because every name in common came from some
                        // element's values, and each such name was added to allParameters above.
                        commonParameters.Add(name, allParameters[name]);
                    }
                }
                // allParameters arrives by ref and may already hold names from earlier calls, so
                // columns can appear for parameters none of these elements have; their cells stay
                // empty. Names that already have a column, such as data-row columns, keep the type
                // they were given.
                foreach (ParameterInfo info in allParameters.Values)
                {
                    if (!table.Columns.Contains(info.Name))
                    {
                        table.Columns.Add(info.Name, GetColumnType(info));
                    }
                }

                if (fillGroupingFields)
                {
                    foreach (string field in ElementInfoCS.GroupingFields.Keys)
                    {
                        // A grouping field gets a column only when at least one element has a
                        // non-null value for it.
                        if (elementsWithData.Any(e => e.Item1.GetFieldValue(field) != null))
                        {
                            ParameterInfo info = new ParameterInfo(field, StorageType.String);
                            groupingFields[field] = info;
                            // If a parameter column of the same name already exists, it keeps its
                            // type and receives the grouping text.
                            if (!table.Columns.Contains(field))
                            {
                                table.Columns.Add(field, typeof(string));
                            }
                            // With addBidGouping the grouping field replaces any parameter entry
                            // of the same name in both dictionaries.
                            if (addBidGouping)
                            {
                                allParameters[field] = info;
                                commonParameters[field] = info;
                            }
                        }
                    }
                }

                for (int i = 0; i < elementsWithData.Count; i++)
                {
                    // Data-row values are copied first, and the element's parameters are then
                    // written over any columns with the same names.
                    DataRow row = table.NewRow();
                    if (elementsWithData[i].Item2 != null)
                    {
                        foreach (DataColumn column in elementsWithData[i].Item2.Table.Columns)
                        {
                            row[column.ColumnName] = elementsWithData[i].Item2[column];
                        }
                    }
                    NewMethodOpeningsRow(true, values[i], elementsWithData[i].Item1, editable[i], row);
                    if (fillGroupingFields)
                    {
                        foreach (string field in groupingFields.Keys)
                        {
                            // A null field value is stored as DBNull, because a DataRow cell does
                            // not take null.
                            row[field] = (object)elementsWithData[i].Item1.GetFieldValue(field) ?? DBNull.Value;
                        }
                    }
                    table.Rows.Add(row);
                }
                return table;
            }
            catch (Exception ex)
            {
                // Any exception is logged and yields null, so callers must handle a null table, as
                // RefillDataTable does.
                DebugUtilities.WriteLine(" ElementsToDataTable.BuildTable ", ex);
                return null;
            }
            finally
            {
                // Checking IsShown keeps Hide from running when the window was never shown or is
                // already closed.
                if (_showProgressBar && Progress.IsShown)
                {
                    Progress.Hide();
                }
            }
        }

        /// <summary>
        /// The row's element, the names of its editable parameters and its visibility, in columns
        /// that are listed among the hidden ones.
        /// </summary>
        protected static void AddHiddenColumns(DataTable table, HashSet<string> hiddenColumns)
        {
            table.Columns.Add(GlobalConstantsBid.ZALTEZAElementHid_ParameterName, typeof(ElementInfoCS));
            table.Columns.Add(GlobalConstantsBid.ZALTEZAElementHID_All_Parameters_ParameterName, typeof(HashSet<string>));
            // With this default every new row starts visible, because Build never sets this column
            // itself.
            table.Columns.Add(GlobalConstantsBid.ZALTEZARowVisible_ParameterName, typeof(bool)).DefaultValue = true;
            hiddenColumns.Add(GlobalConstantsBid.ZALTEZAElementHid_ParameterName);
            hiddenColumns.Add(GlobalConstantsBid.ZALTEZAElementHID_All_Parameters_ParameterName);
            hiddenColumns.Add(GlobalConstantsBid.ZALTEZARowVisible_ParameterName);
        }

        /// <summary>
        /// Yes/No as bool, other integers as int, numbers as double (display units), the rest as
        /// text (an element id as the element's name).
        /// </summary>
        protected static Type GetColumnType(ParameterInfo info)
        {
            // Must match GetCellValue, which produces bool, int, double or string by the same
            // cases; otherwise assigning a cell fails and NewMethodOpeningsRow leaves it empty.
            switch (info.StorageType)
            {
                case StorageType.Integer:
                    return info.ParameterType == ParameterType.YesNo ? typeof(bool) : typeof(int);
                case StorageType.Double:
                    return typeof(double);
                default:
                    return typeof(string);
            }
        }

        /// <summary>
        /// The cell value of the parameter, as GetColumnType types the column; DBNull when the
        /// parameter has no value.
        /// </summary>
        protected static object GetCellValue(Parameter parameter)
        {
            // This check comes before the storage-type switch, so a parameter without a value
            // gives DBNull whatever its storage type.
            if (!parameter.HasValue)
            {
                return DBNull.Value;
            }
            switch (parameter.StorageType)
            {
                case StorageType.Integer:
                    if (parameter.Definition.ParameterType == ParameterType.YesNo)
                    {
                        // Only the stored value 1 reads as true; any other integer reads as false.
                        return parameter.AsInteger() == 1;
                    }
                    return parameter.AsInteger();
                case StorageType.Double:
                    // The internal double is converted and rounded by
                    // MyUnit.CovertFromApiWithRounding before it is shown in the table.
                    return MyUnit.CovertFromApiWithRounding(parameter);
                case StorageType.String:
                    // A string parameter that returns null becomes DBNull.
                    return (object)parameter.AsString() ?? DBNull.Value;
                default:
                    // ElementId and the remaining storage types are shown as the parameter's value
                    // string, matching the string column type.
                    return parameter.AsValueString();
            }
        }

        /// <summary>
        /// Fills values with the element's parameters by name (then its type's parameters whose
        /// names the element lacks), leaving out the hidden ones; returns the names of the
        /// element's own parameters that may be written.
        /// </summary>
        public static HashSet<string> GetParameterNamesAndValuesTEMP(HashSet<string> hiddenParameters, Dictionary<string, Parameter> values, ElementInfoCS elementInfo)
        {
            HashSet<string> editable = new HashSet<string>();
            // For a missing element the values dictionary is left as it was and no name is
            // editable.
            if (elementInfo == null || elementInfo.Element == null)
            {
                return editable;
            }
            foreach (Parameter parameter in elementInfo.Element.Parameters)
            {
                string name = parameter.Definition.Name;
                // A name already in values, whether put there by the caller or by an earlier
                // parameter of this element, is skipped, so the first parameter with a given name
                // wins.
                if (hiddenParameters.Contains(name) || values.ContainsKey(name))
                {
                    continue;
                }
                values.Add(name, parameter);
                // Read-only parameters and those stored as ElementId or None are not marked
                // editable; type parameters added below are never marked editable.
                if (!parameter.IsReadOnly && parameter.StorageType != StorageType.ElementId && parameter.StorageType != StorageType.None)
                {
                    editable.Add(name);
                }
            }
            // Type parameters only fill in names that the element itself does not have.
            Element type = ElementInfoCS.GetObjectTypeAsElement(elementInfo.Element);
            if (type != null)
            {
                foreach (Parameter parameter in type.Parameters)
                {
                    string name = parameter.Definition.Name;
                    if (!hiddenParameters.Contains(name) && !values.ContainsKey(name))
                    {
                        values.Add(name, parameter);
                    }
                }
            }
            return editable;
        }

        /// <summary>
        /// Writes the element's values into the row's columns of those names (a value that does
        /// not fit its column is left empty), and with setElement the hidden element columns.
        /// </summary>
        public static void NewMethodOpeningsRow(bool setElement, Dictionary<string, Parameter> values, ElementInfoCS elementInfo, HashSet<string> editableParameters, DataRow row)
        {
            // With setElement false, the hidden element and editable-names columns are left
            // untouched.
            if (setElement)
            {
                row[GlobalConstantsBid.ZALTEZAElementHid_ParameterName] = elementInfo;
                row[GlobalConstantsBid.ZALTEZAElementHID_All_Parameters_ParameterName] = editableParameters;
            }
            foreach (KeyValuePair<string, Parameter> pair in values)
            {
                // Values without a column, such as parameters left out as hidden, are skipped.
                if (!row.Table.Columns.Contains(pair.Key))
                {
                    continue;
                }
                try
                {
                    // Assigning a value of the wrong type to a typed column throws; for example,
                    // text into a double column copied from a data row. The cell is then left as
                    // DBNull.
                    row[pair.Key] = GetCellValue(pair.Value);
                }
                catch (Exception)
                {
                    row[pair.Key] = DBNull.Value;
                }
            }
        }

        /// <summary>
        /// Reads the column's parameter again for every row from the row's element.
        /// </summary>
        public static void RefillColumn(ref DataTable table, string parameterName)
        {
            // Nothing happens if the table has no column of that name.
            if (!table.Columns.Contains(parameterName))
            {
                return;
            }
            foreach (DataRow row in table.Rows)
            {
                ElementInfoCS elementInfo = row[GlobalConstantsBid.ZALTEZAElementHid_ParameterName] as ElementInfoCS;
                if (elementInfo == null || elementInfo.Element == null)
                {
                    continue;
                }
                // The lookup follows the same order as GetParameterNamesAndValuesTEMP: the
                // instance parameter first, then the type's parameter of that name.
                Parameter parameter = elementInfo.Element.get_Parameter(parameterName);
                if (parameter == null)
                {
                    Element type = ElementInfoCS.GetObjectTypeAsElement(elementInfo.Element);
                    parameter = type == null ? null : type.get_Parameter(parameterName);
                }
                try
                {
                    // A parameter found on neither the element nor its type empties the cell.
                    row[parameterName] = parameter == null ? DBNull.Value : GetCellValue(parameter);
                }
                catch (Exception)
                {
                    row[parameterName] = DBNull.Value;
                }
            }
        }
    }
}
