/*
 * Implements two grid actions for the element browser. The copy action takes a target text
 * parameter and an element set from the grid, and lets the user pick a source column in a dialog
 * built from the first row's parameters. It then writes each row's source value into the target
 * parameter of that row's element, mirrors the value in the grid and refreshes. PrepareDataTable
 * builds the sorted table that the dialog shows, and the copy loop reads it back by column name.
 * The calculate action sends the selected rows' values to a calculator dialog and writes its
 * results into the selected cells of one column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2MenuCommands;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark;
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using PelreLia.Revit.BID.LorroZo.Forms;
using Autodesk.Revit.DB;
using System.Data;
using PelreLia.Revit.BID.LorroZo.CalculateValue;


namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
	public partial class ElementBrowserModify2 : UserControl
	{
		private void menuItemCopyValue_Click(object sender, EventArgs e)
		{
			bool useRevitParametersFromier = true;
			string targetParameterName = null;
			List<Element> selectedElementsOfClass = null;
			DataGridView dataGridView = bidBrowser.DataGridView;
			bool isMarkCopy = false;
			Category FORMIRINGcategory = null;

			if (useRevitParametersFromier)
			{
				// Fills the mark-copy flag, category, target name and element list from the
				// current grid; a false return ends the action without changes.
				if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out isMarkCopy, ref FORMIRINGcategory, ref targetParameterName, ref selectedElementsOfClass, ref dataGridView,
				commandData.Application.ActiveUIDocument.Document))
				{
					if (isMarkCopy)
					{
						// For a mark copy, the user picks the target among visible, writable text
						// parameters of the category; an empty result is caught by the next check.
						targetParameterName = InstaceTextParametersGetter.GetAllVisibleNotReadOnlyParameters(commandData.Application.ActiveUIDocument.Document, FORMIRINGcategory, "", ParameterType.Text, Ac.Mui.Localization.GetString("globalCaptionSelectWhereToCopy"));
					}
					if (string.IsNullOrWhiteSpace(targetParameterName))
						return;

					// firstRow is taken from the user's selection before any widening below, so
					// the dialog's parameter list comes from a selected row.
					var selectedRows = GetSelectedRows().Where(r => r.IsNewRow == false).ToList();
					var firstRow = selectedRows.FirstOrDefault();

					// With a single element of the class, the copy widens to every element of the
					// category and every grid row, not just the selection.
					if (selectedElementsOfClass.Count == 1)
					{
						selectedElementsOfClass = GetAllElementsAsElementsForCategory(FORMIRINGcategory.Id.IntegerValue);
						selectedRows = GetAllRows().Where(r => r.IsNewRow == false).ToList();
					}

					var row = GetBoundRow(firstRow);
					var element = ((ElementInfoCS)row["ZALTEZAElementHid"]).Element;
					// Only this parameter's definition name is used later, to find the same target
					// on each row's element.
					var selectedParameter = ElementInfoCS.GetParameter(element, targetParameterName);
					// Each entry carries the first row's Parameter named by a non-empty column
					// header, or the target where the first element has no parameter of that name.
					var allParametersOfFirstRowList = bidBrowser.dataGridView.Columns
						.Cast<DataGridViewColumn>().Where(c => c.HeaderText != "")
						.Select(c => new { Name = c.HeaderText, Value = ElementInfoCS.GetParameter(element, c.HeaderText) ?? selectedParameter })
						.Where(bh => bh.Value is Parameter)
						.Select(bh => new KeyValuePair<string, object>(bh.Name, bh.Value)).ToList();

					DataTable allParametersList = PrepareDataTable(allParametersOfFirstRowList);

					var msgPrm = Ac.Mui.Localization.GetString("globalCaptionParameter");
					string msg = Ac.Mui.Localization.GetString("globalCaptionSelectToWhatToCopy");
					var formShowData = new FormShowData(allParametersList.DefaultView, msg, DataGridViewSelectionMode.FullRowSelect, new[] { true, false }, new[] { 300 }, new[] { string.Concat(Ac.Mui.Localization.GetString("globalCaptionParameterName"), " [", ParameterType.Text.ToString(), "]"), msgPrm }, 0.0);

					// With single selection, the outer loop below runs at most once.
					formShowData.dataGrid.MultiSelect = false;
					formShowData.ShowDataCellDoubleClick += InstaceTextParametersGetter.FormShowData_CellDoubleClick;

					if (formShowData.ShowDialog() != DialogResult.OK)
						return;
					// Before any values are written, the target is registered with the first
					// selected row's element, and only when there is a row to write.
					if (selectedRows.Count > 0)
					{
						AddToAllParametersIfNeeded(targetParameterName, new List<Element>() { ((ElementInfoCS)GetBoundRow(selectedRows[0])["ZALTEZAElementHid"]).Element });
						AddToSelectedParameters(targetParameterName);
					}

					var selectedParametersDataGridViewRows = formShowData.dataGrid.SelectedRows;

					foreach (DataGridViewRow selectedParameterDataGridViewRow in selectedParametersDataGridViewRows)
					{
						// These cell names must match the DataTable columns created in
						// PrepareDataTable.
						var selectedParameterName = selectedParameterDataGridViewRow.Cells["Parameter Name"].Value.ToString();
						var selectedParameter2 = selectedParameterDataGridViewRow.Cells["Parameter"].Value as Parameter;

						foreach (var row3 in selectedRows)
						{
							var element3 = ((ElementInfoCS)GetBoundRow(row3)["ZALTEZAElementHid"]).Element;

							// Rows whose element lacks the target are skipped. Each match replaces
							// selectedParameter, so its definition name stays the target name for
							// later rows.
							var parameter3 = ElementInfoCS.GetParameter(element3, selectedParameter.Definition.Name);
							if (parameter3 == null)
								continue;
							selectedParameter = parameter3;

							// A text target takes this same row's grid cell in the chosen column,
							// with DBNull written as an empty string; for example, a row showing
							// A1 there gets A1.
							if (selectedParameter.StorageType == StorageType.String)
							{
								selectedParameter.Set(Convert.ToString((row3.Cells[selectedParameterName].Value is System.DBNull) ? String.Empty : row3.Cells[selectedParameterName].Value));
							}
							else
							{
								// A non-text target takes the source parameter's typed value from
								// the same element, read according to the source's own storage
								// type; any other storage type leaves the target unchanged.
								var selectedParameterInFirstRow = ElementInfoCS.GetParameter(element3, selectedParameter2.Definition.Name);

								switch (selectedParameterInFirstRow.StorageType)
								{
									case StorageType.Integer:
										selectedParameter.Set(selectedParameterInFirstRow.AsInteger());
										break;
									case StorageType.Double:
										selectedParameter.Set(selectedParameterInFirstRow.AsDouble());
										break;
									case StorageType.String:
										selectedParameter.Set(selectedParameterInFirstRow.AsString());
										break;
									case StorageType.ElementId:
										selectedParameter.Set(selectedParameterInFirstRow.AsElementId());
										break;
								}
							}

							// Mirrors the value in the grid under the target's column; any
							// exception here, such as no column of that name, is swallowed so the
							// remaining rows are still processed.
							try
							{
								row3.Cells[selectedParameter.Definition.Name].Value = row3.Cells[selectedParameterName].Value;
							}
							catch
							{
							}
						}
					}
					// Reloads the grid once, after all rows are written.
					RefreshDataLIGHT(targetParameterName, null, true);
				}
			}
			else
			{
				var selectedRows = GetSelectedRows().Where(r => r.IsNewRow == false).ToList();
				var firstRow = selectedRows.FirstOrDefault();

				if (firstRow != null)
				{

					var row = GetBoundRow(firstRow);
					var element = ((ElementInfoCS)row["ZALTEZAElementHid"]).Element;
					var selectedParameter = ElementInfoCS.GetParameter(element, GetSelectedColumns().Single().Name);


					var allParametersOfFirstRowList = bidBrowser.dataGridView.Columns
						.Cast<DataGridViewColumn>().Where(c => c.HeaderText != "")
						.Select(c => new { Name = c.HeaderText, Value = ElementInfoCS.GetParameter(element, c.HeaderText) ?? selectedParameter })
						.Where(bh => bh.Value is Parameter)
						.Select(bh => new KeyValuePair<string, object>(bh.Name, bh.Value)).ToList();

					var formListSelector = new FormListSelector(allParametersOfFirstRowList);
					formListSelector.Text = Ac.Mui.Localization.GetString("SelectParameterForm");
					if (formListSelector.ShowDialog() == DialogResult.OK)
					{
						var selectedParameter2 = formListSelector.SelectedId as Parameter;
						var selectedParameterInFirstRowName = formListSelector.SelectedText;

						foreach (var row2 in selectedRows)
						{
							var element2 = ((ElementInfoCS)GetBoundRow(firstRow)["ZALTEZAElementHid"]).Element;

							selectedParameter = ElementInfoCS.GetParameter(element2, selectedParameter.Definition.Name);

							if (selectedParameter.StorageType == StorageType.String)
							{
								selectedParameter.Set(Convert.ToString((row2.Cells[selectedParameterInFirstRowName].Value is System.DBNull) ? String.Empty : row2.Cells[selectedParameterInFirstRowName].Value));
							}
							else
							{
								var selectedParameterInFirstRow = ElementInfoCS.GetParameter(element2, selectedParameter2.Definition.Name);

								switch (selectedParameterInFirstRow.StorageType)
								{
									case StorageType.Integer:
										selectedParameter.Set(selectedParameterInFirstRow.AsInteger());
										break;
									case StorageType.Double:
										selectedParameter.Set(selectedParameterInFirstRow.AsDouble());
										break;
									case StorageType.String:
										selectedParameter.Set(selectedParameterInFirstRow.AsString());
										break;
									case StorageType.ElementId:
										selectedParameter.Set(selectedParameterInFirstRow.AsElementId());
										break;
								}
							}
							row2.Cells[selectedParameter.Definition.Name].Value = row2.Cells[selectedParameterInFirstRowName].Value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the table behind the copy dialog; values that are not a Parameter are stored as
		/// null.
		/// </summary>
		private static DataTable PrepareDataTable(List<KeyValuePair<string, object>> allParameters)
		{
			var table = new DataTable();
			table.Columns.Add("Parameter Name", typeof(string));
			table.Columns.Add("Parameter", typeof(Parameter));

			foreach (var p in allParameters)
				table.Rows.Add(p.Key, p.Value as Parameter);

			// Only the view is sorted, and the dialog receives DefaultView, so entries appear by
			// name.
			table.DefaultView.Sort = "Parameter Name";

			return table;
		}

		/// <summary>
		/// Writes results only into the selected cells of one column, chosen by the selectedIndex
		/// loop below.
		/// </summary>
		private void miCalculateValue_Click_old(object sender, EventArgs e)
		{
			// Only cells holding a value select rows; Distinct keeps each row once, in first-seen
			// order.
			var calcClassSelectedCellQuery = bidBrowser.DataGridView.SelectedCells.Cast<DataGridViewCell>().Where(cell => cell.Value != null);

			var selectedRows = calcClassSelectedCellQuery.Select(cell => cell.OwningRow).Distinct();

			// Gives one entry per column header with a typed zero: 0.0 for double columns, a long
			// 0 for int columns, and an empty string otherwise.
			var parameters = bidBrowser.DataGridView.Columns.Cast<DataGridViewColumn>()
				.Select(c => new KeyValuePair<string, object>(c.HeaderText, c.ValueType == typeof(double)
					? (object)0.0
					: (c.ValueType == typeof(int)
						? (object)0L
						: (object)string.Empty)));

			// rows holds one list per column, each with one value per selected row.
			var rows = new List<List<object>>();
			var selectedCells = new List<DataGridViewCell>();
			int selectedIndex = -1;

			foreach (DataGridViewColumn column in bidBrowser.DataGridView.Columns)
			{
				var values = new List<object>();

				foreach (var row in selectedRows)
				{
					// The lowest-index column that has a selected cell in any selected row becomes
					// the only column whose selected cells are collected.
					if (selectedIndex == -1 && row.Cells[column.Index].Selected)
						selectedIndex = column.Index;
					if (selectedIndex == column.Index && row.Cells[column.Index].Selected)
						selectedCells.Add(row.Cells[column.Index]);

					// New rows and empty cells add 0, so every column list keeps the same length.
					if (!row.IsNewRow && row.Cells[column.Index].Value != null)
					{
						var val = row.Cells[column.Index].Value.ToString();
						// With a comma group separator, text such as 1,200 becomes 1200; this
						// stripped text is used only for non-numeric cells, which are wrapped in
						// double quotes.
						if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator == ",")
							val = val.Replace(",", "");
						if (row.Cells[column.Index].ValueType == typeof(double) || row.Cells[column.Index].ValueType == typeof(int))
							values.Add(row.Cells[column.Index].Value);
						else
							values.Add("\"" + val + "\"");
					}
					else
						values.Add(0);
				}
				rows.Add(values);
			}

			// Asks the calculator for double results.
			var calcForm = new CalculateValue.CalculateValue(parameters, rows, StorageType.Double);

			if (calcForm.ShowDialog() == DialogResult.OK)
			{
				var values = calcForm.SelectedCalculatedValues;
				// Results are assigned by position, so values needs at least one entry per
				// collected cell.
				for (int i = 0; i < selectedCells.Count; i++)
					selectedCells[i].Value = values[i];
			}
		}
	}
}
