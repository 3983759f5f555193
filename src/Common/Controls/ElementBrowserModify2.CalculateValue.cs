/*
 * Runs the element browser's Calculate Value command. It settles on a target parameter and a set
 * of elements, then collects the values of related parameters with the same storage type for each
 * selected row. It shows those values in a calculation dialog and writes the chosen results to the
 * Revit parameters and to the grid cells. Everything happens in one pass through
 * miCalculateValue_Click: a helper reads the grid, an optional picker names the target, then
 * gathering, dialog, the Revit write and the grid write run in that order. Elements, rows and
 * results are paired by position. Exceptions after the selected-row check end in an error message
 * box.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;

#endregion

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    using Autodesk.Revit.UI;

    public partial class ElementBrowserModify2 : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Click handler; returns silently when the helper reports failure or no target parameter
        /// name is chosen.
        /// </summary>
        private void miCalculateValue_Click(object sender, System.EventArgs e)
        {
            string calcSetCommonParameter = null;
            List<Element> elementsForCommonParam = null;
            System.Windows.Forms.DataGridView dgv = this.bidBrowser.DataGridView;
            var mayMergeElementsFromSeveralCategories = false;
            Autodesk.Revit.DB.Category mark_elementsCat = null;
            // The helper fills the merge flag, the category, the target parameter name and the
            // element list from the grid and active document; the rest of the method only runs
            // when it returns true.
            if (Modify2MenuCommands.CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out mayMergeElementsFromSeveralCategories, ref mark_elementsCat, ref calcSetCommonParameter, ref elementsForCommonParam, ref dgv, commandData.Application.ActiveUIDocument.Document))
            {
                // When the elements may span several categories, the name from the helper is
                // replaced by the user's pick among visible, writable text parameters of the
                // category, shown with the localized "select where to copy" caption.
                if (mayMergeElementsFromSeveralCategories)
                {
                    var CaptionSelectWhereToCopy = Ac.Mui.Localization.GetString("globalCaptionSelectWhereToCopy");
                    calcSetCommonParameter = PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.InstaceTextParametersGetter.GetAllVisibleNotReadOnlyParameters(commandData.Application.ActiveUIDocument.Document, mark_elementsCat, System.String.Empty, ParameterType.Text, CaptionSelectWhereToCopy);
                }

                // A cancelled or empty pick ends the command before any row or dialog work.
                if (String.IsNullOrWhiteSpace(calcSetCommonParameter)) return;

                // Rows the calculation reads from, without the grid's placeholder new row;
                // selectedRow below is the first selected row, used as the anchor for the column
                // and the source element.
                var selectedRows = GetSelectedRows().Where(row => !row.IsNewRow).ToList();
                var selectedRow = GetSelectedRows().FirstOrDefault();

                // A single element means the command widens to the whole browser: every element
                // and every non-new row, so one selected row edits all rows.
                if (elementsForCommonParam.Count == 1)
                {
                    elementsForCommonParam = GetAllElementsAsElements();
                    var allRows = GetAllRows();
                    selectedRows = allRows.Where(row => !row.IsNewRow).ToList();
                }

                // Without a selected row nothing is calculated; this also leaves the method
                // without a message.
                if (selectedRow != null)
                {
                    try
                    {
                        var selectedColumnsOnly = new List<System.Windows.Forms.DataGridViewCell>();

                        // Finds the first column whose cell is selected in the anchor row, then
                        // collects that column's cell from every row in selectedRows in row order.
                        // With three selected rows and column 4 selected, this gives three cells
                        // from column 4; with no selected cell it stays empty.
                        var selectedColumnIndex = -1;
                        foreach (System.Windows.Forms.DataGridViewColumn column in bidBrowser.DataGridView.Columns)
                        {
                            foreach (var row in selectedRows)
                            {
                                if (selectedColumnIndex == -1 && selectedRow.Cells[column.Index].Selected)  selectedColumnIndex = column.Index;

                                if (selectedColumnIndex == column.Index && selectedRow.Cells[column.Index].Selected)    selectedColumnsOnly.Add(row.Cells[column.Index]);
                            }
                        }

                        var rowInfo = this.GetBoundRow(selectedRow);

                        // The hidden "ZALTEZAElementHid" column carries the ElementInfoCS of the row.
                        // A row without it raises an exception that ends in the message box below.
                        var element = (rowInfo["ZALTEZAElementHid"] as ElementInfoCS).Element;
                        // Both variables start from the target parameter on the anchor element;
                        // selectedParameterOriginal keeps it for storage type and name, while
                        // selectedParameter is reused in the gathering loop.
                        var selectedParameter = ElementInfoCS.GetParameter(element, calcSetCommonParameter);
                        var selectedParameterOriginal = ElementInfoCS.GetParameter(element, calcSetCommonParameter);

                        Element objectType = ElementInfoCS.GetObjectTypeAsElement(element, null);
                        if (objectType != null)
                        {
                            try
                            {
                                var selectedParameterInObjectType = ElementInfoCS.GetParameter(objectType, calcSetCommonParameter);

                                if (selectedParameterInObjectType != null)
                                {
                                    var selectedParameterStorageType1 = ElementInfoCS.GetParameter(objectType, calcSetCommonParameter).StorageType;
                                    var selectedParameterStorageType2 = ElementInfoCS.GetParameter(objectType, calcSetCommonParameter).StorageType;
                                }
                            }
                            catch
                            {
                            }
                        }

                        // The dialog only opens when the anchor element has the target parameter
                        // as an instance parameter.
                        if (selectedParameter != null)
                        {
                            // sumSource gets one list per candidate parameter, each holding one
                            // value per selected row in selectedRows order.
                            var sumSource = new List<List<object>>();
                            var complexName = new List<KeyValuePair<string, object>>();

                            try
                            {
                                complexName = this.bidBrowser.dataGridView.Columns.Cast<System.Windows.Forms.DataGridViewColumn>()
                                    .Where(c => c.ValueType == typeof(int) || c.ValueType == typeof(double))
                                    .Select(c => new { c.Name, Parameter = this.GetBoundRow(selectedRow)[c.Name] as Parameter})
                                    .Where(c => c.Parameter != null)
                                    .Select(c => new KeyValuePair<string, object>(c.Name, c.Parameter))
                                    .ToList();
                            }
                            catch                        {
                                complexName = new List<KeyValuePair<string, object>>();
                                complexName.Add(new KeyValuePair<string, object>(selectedParameterOriginal.Definition.Name, selectedParameterOriginal));
                            }

                            // Candidate parameters are the visible instance parameters of the
                            // helper's category, or of the anchor element's category when none was
                            // given. They are filtered by the target's storage type and returned
                            // as name and parameter pairs for the dialog.
                            if (mark_elementsCat != null) complexName = PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.InstaceTextParametersGetter.GetAllVisibleInstanceParametersCalculateValue(commandData.Application.ActiveUIDocument.Document, mark_elementsCat, selectedParameterOriginal.StorageType, false);
                            else complexName = PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.InstaceTextParametersGetter.GetAllVisibleInstanceParametersCalculateValue(commandData.Application.ActiveUIDocument.Document, element.Category, selectedParameterOriginal.StorageType, false);

                            var emptyValue = (object)null;
                            // Builds the dialog's value table: index i of sumSource corresponds to
                            // complexName[i].
                            for (int i = 0; i <= complexName.Count - 1; i++)
                            {
                                List<object> value = new List<object>();
                                foreach (var row in selectedRows)
                                {
                                    // Each row's element comes from the hidden ZALTEZAElementHid
                                    // cell, as for the anchor row.
                                    var curelem = (this.GetBoundRow(row)["ZALTEZAElementHid"] as ElementInfoCS).Element;
                                    selectedParameter = ElementInfoCS.GetParameter(curelem, complexName[i].Key);
                                    // A parameter missing on the instance is looked up on the
                                    // element's type, so type parameters still contribute a value.
                                    if (selectedParameter == null)
                                    {
                                        Element typeElem = MyElement.GetObjectTypeAsElement(curelem);
                                        selectedParameter = ElementInfoCS.GetParameter(typeElem, complexName[i].Key);
                                    }
                                    // The displayed grid value is preferred, read from the column
                                    // named after the parameter's definition.
                                    try
                                    {
                                        value.Add(row.Cells[selectedParameter.Definition.Name].Value);
                                    }
                                    catch
                                    {
                                        // When the grid has no such column, the value is read from
                                        // the parameter itself; a null result becomes DBNull so
                                        // every row still adds one entry.
                                        emptyValue = ElementInfoCS.GetParameterValue(selectedParameter);
                                        emptyValue = emptyValue ?? System.DBNull.Value;
                                        value.Add(emptyValue);
                                    }
                                }

                                sumSource.Add(value);
                            }

                            // The dialog receives the candidate names, the per-row values and the
                            // storage type, so it can offer calculations that match the target.
                            var newCalculateValueUi2 = new PelreLia.Revit.BID.LorroZo.CalculateValue.CalculateValue(complexName, sumSource, selectedParameterOriginal.StorageType);

                            // Cancelling the dialog leaves both the model and the grid unchanged.
                            if (newCalculateValueUi2.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                string CommonParameterName = calcSetCommonParameter;

                                var ActualParameter = new List<Element>();
                                // The target parameter is registered in the browser's parameter
                                // lists using the first selected row's element, so its column
                                // exists for the refresh below.
                                ActualParameter.Add((GetBoundRow(selectedRows[0])["ZALTEZAElementHid"] as ElementInfoCS).Element);
                                AddToAllParametersIfNeeded(CommonParameterName, ActualParameter);
                                AddToSelectedParameters(calcSetCommonParameter);

                                // Results are indexed by position; result n goes to the n-th
                                // element of elementsForCommonParam and to the n-th collected grid
                                // cell.
                                var calculatedValues = newCalculateValueUi2.SelectedCalculatedValues;

                                // indexToPassValue advances once per element, even when a value is
                                // skipped, so later elements keep their pairing.
                                var indexToPassValue = 0;
                                foreach (var k in elementsForCommonParam)
                                {
                                    var elemComParameter = ElementInfoCS.GetParameter(k, calcSetCommonParameter);
                                    switch (elemComParameter.StorageType)
                                    {
                                         case StorageType.Integer:
                                            {
                                                try
                                                {
                                                    // Integer targets go through a double parse. With a
                                                    // comma group separator, "1,234.6" becomes "1234.6"
                                                    // and is stored as 1235. Text that does not parse is
                                                    // skipped silently.
                                                    string enteredValueInWindow_integer = calculatedValues[indexToPassValue].ToString();
                                                    if (CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator == ",")   //Если разделитель групп разрядов = запятая
                                                        enteredValueInWindow_integer = enteredValueInWindow_integer.Replace(",", "");
                                                    double convertedValueInWindow_integer = 0d;
                                                    if (Double.TryParse(enteredValueInWindow_integer, out convertedValueInWindow_integer))
                                                    {
                                                        // Math.Round with no mode rounds halves to even, so
                                                        // 2.5 is stored as 2 and 3.5 as 4.
                                                        convertedValueInWindow_integer = Math.Round(convertedValueInWindow_integer, 0);
                                                        elemComParameter.Set((int)convertedValueInWindow_integer);
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            break;
                                        // Double targets use the same comma stripping and parse
                                        // but are stored unrounded; parse failures and exceptions
                                        // leave the parameter unchanged.
                                        case StorageType.Double:
                                            {
                                                try
                                                {
                                                    string enteredValueInWindow_double = calculatedValues[indexToPassValue].ToString();
                                                    if (CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator == ",")   //Если разделитель групп разрядов = запятая
                                                        enteredValueInWindow_double = enteredValueInWindow_double.Replace(",", "");

                                                    double convertedValueInWindow_double = 0d;
                                                    if (Double.TryParse(enteredValueInWindow_double, out convertedValueInWindow_double))
                                                    {
                                                        elemComParameter.Set(convertedValueInWindow_double);
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            break;
                                        // The as casts give null when the result is not a string
                                        // or ElementId, and that null is passed to Set.
                                        case StorageType.String:
                                            elemComParameter.Set(calculatedValues[indexToPassValue] as string);
                                            break;
                                        case StorageType.ElementId:
                                            elemComParameter.Set(calculatedValues[indexToPassValue] as ElementId);
                                            break;
                                        default:
                                            break;
                                    }
                                    // A null elemComParameter throws before this line and ends the
                                    // whole write in the error message box, leaving earlier
                                    // elements already set.
                                    indexToPassValue = indexToPassValue + 1;
                                }

                                // Mirrors the results into the collected grid cells so the view
                                // matches before the refresh; an empty cell list skips this.
                                for (var i = 0; i < selectedColumnsOnly.Count; i++)
                                {
                                    if (selectedParameter != null)
                                    {
                                        // The cell value is typed after the target's storage type
                                        // so integer and double columns hold numbers, not strings.
                                        if (selectedParameterOriginal.StorageType == StorageType.Integer)
                                        {
                                            try
                                            {
                                                var a = 0d;

                                                var input = calculatedValues[i].ToString();
                                                if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator == ",")   //Если разделитель групп разрядов = запятая
                                                    input = input.Replace(",", "");

                                                // Parsed integers are rounded the same way as the
                                                // Revit write. Text that fails to parse, or throws,
                                                // is put into the cell unchanged.
                                                if (Double.TryParse(input, out a))
                                                {
                                                    a = Math.Round(a, 0);
                                                    var b = (int)a;
                                                    selectedColumnsOnly[i].Value = b;
                                                }
                                                else
                                                {
                                                    selectedColumnsOnly[i].Value = calculatedValues[i];
                                                }
                                            }
                                            catch
                                            {
                                                selectedColumnsOnly[i].Value = calculatedValues[i];
                                            }
                                        }
                                        else
                                        {
                                            // Double cells get the parsed number and keep the raw
                                            // result when parsing fails; any other storage type
                                            // stores the result as returned.
                                            if (selectedParameterOriginal.StorageType == StorageType.Double)
                                            {
                                                try
                                                {
                                                    var a = 0d;
                                                    var input = calculatedValues[i].ToString();
                                                    if (CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator == ",")   //Если разделитель групп разрядов = запятая
                                                        input = input.Replace(",", "");

                                                    if (Double.TryParse(input, out a))
                                                        selectedColumnsOnly[i].Value = a;
                                                    else
                                                    {
                                                        selectedColumnsOnly[i].Value = calculatedValues[i];
                                                    }
                                                }
                                                catch
                                                {
                                                    selectedColumnsOnly[i].Value = calculatedValues[i];
                                                }
                                            }
                                            else
                                                selectedColumnsOnly[i].Value = calculatedValues[i];
                                        }
                                    }
                                    else
                                    {
                                        // Reached when the gathering loop left selectedParameter
                                        // null; the raw result is written without conversion.
                                        selectedColumnsOnly[i].Value = calculatedValues[i];
                                    }
                                }

                                // Refreshes the grid for the target parameter after all writes, so
                                // the view shows the values now held by the elements.
                                RefreshDataLIGHT(calcSetCommonParameter, null, true);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception after the anchor row check ends here, including a row
                        // without an ElementInfoCS or a mismatch between result count and cells.
                        System.Windows.Forms.MessageBox.Show(
                                                             ex.Message, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"),
                                                             System.Windows.Forms.MessageBoxButtons.OK,
                                                             System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }
            }

        }

    }
}
