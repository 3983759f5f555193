/*
 * Resolves which Revit elements, category and parameter name a DataGridView selection points at,
 * and copies each element's host Mark into that parameter. The grid readers test the selection
 * shape in a fixed order: one cell, one row, cells in one column, then several rows. Each reader
 * fills the caller's ref variables. CopyHostElementMarkGetDataFromDataGrid asks
 * InstaceTextParametersGetter for a parameter itself. The three
 * CopyHostElementMarkGetDataFromDataGridREFACTORED overloads only raise chooseNewParameter and
 * leave that choice to the caller. CopyHostElementMark takes the same parameter name and element
 * list and does the writing. SetCopyHostElementMarkMenu checks up front that every element is in
 * the active document and has a host.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Structure;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// Holds only static helpers and no fields, so every result depends only on the arguments and
    /// the Revit document passed in.
    /// </summary>
    public class CopyHostElementMarkCommand
    {
        /// <summary>
        /// For each element that has the named parameter, ElementInfoCS.GetHostData finds the host,
        /// and the host's ALL_MODEL_MARK is read as a string and written into that parameter.
        /// Example: for three elements where only the second has a host marked "A1", the second
        /// gets "A1" and the method returns true. It returns false when nothing was written,
        /// including for an empty list.
        /// </summary>
        public static bool CopyHostElementMark(string parameterName, List<Element> elements)
        {
            bool result = false;
            foreach (Element elem in elements)
            {
                // An exception on one element is swallowed here so the remaining elements are
                // still processed.
                try
                {
                    // Stays null when the element lacks the parameter, which makes the write below
                    // skip the element.
                    string host_mark = null;

                    if (elem.get_Parameter(parameterName) != null)
                    {
                        ElementInfoCS eics = ElementInfoCS.GetHostData(elem);
                        host_mark = ElementInfoCS.GetParameterValueString(eics.HostElement, BuiltInParameter.ALL_MODEL_MARK);
                    }
                    // A null or empty host mark never overwrites the element's current value.
                    if (!String.IsNullOrEmpty(host_mark))
                    {
                        elem.get_Parameter(parameterName).Set(host_mark);
                        // One successful write is enough for the method to report success.
                        result = true;
                    }
                }
                catch (Exception) { }
            }
            if (result)
                return true;
            return false;
        }

        /// <summary>
        /// Returns true once a category is known. On the one-cell and one-column paths it then
        /// keeps the column's parameter or swaps in one from InstaceTextParametersGetter. On row
        /// selections it always swaps one in. Because category is ref and never cleared, a non-null
        /// incoming category becomes the one that later rows must match. Any exception returns
        /// false, and by then elements and parameterName may already be replaced.
        /// </summary>
        public static bool CopyHostElementMarkGetDataFromDataGrid(ref Category category, ref string parameterName, ref List<Element> elements, ref DataGridView dg, Document doc)
        {
            try
            {
                // When this ends up true, parameterName is overwritten by the result of
                // GetTextParameter for the found category.
                bool chooseParameter = false;
                Element oElement = null;
                // The caller's list is replaced, not appended to, so the output holds only this
                // call's elements.
                elements = new List<Element>();
                // With a single cell, the column's Name is used as the parameter name, so
                // get_Parameter only finds it when the column is named exactly like the element
                // parameter.
                if (dg.SelectedCells.Count == 1)
                {
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    DataGridViewRow oDataGridViewRow = dg.Rows[dg.SelectedCells[0].RowIndex];
                    oElement = Utils.GetElementFromDataGridRow(dg, oDataGridViewRow, doc);
                    // NewMethod sets category from the row's element and adds the element and the
                    // choose flag according to that parameter's storage type and read-only state.
                    NewMethod(ref category, parameterName, elements, ref chooseParameter, oElement);
                    if (category != null)
                    {
                        // No element was added, meaning the row's element lacks the column's
                        // parameter, so a text parameter must be picked instead.
                        if (elements.Count == 0)
                        {
                            chooseParameter = true;
                        }
                        if (chooseParameter)
                        {
                            parameterName = InstaceTextParametersGetter.GetTextParameter(doc, category, "BID");
                        }
                        return true;
                    }
                    else { return false; }
                }
                else if (dg.SelectedRows.Count == 1 || DataGridViewUtilities.IsSelectedCellsOnSameRow(dg.SelectedCells))
                {
                    // A row selection carries no column to name a parameter, so this path always
                    // asks GetTextParameter for one.
                    DataGridViewRow selRow = dg.Rows[dg.SelectedCells[0].RowIndex];
                    oElement = Utils.GetElementFromDataGridRow(dg, selRow, doc);
                    if (oElement.Category != null)
                    {
                        elements.Add(oElement);
                        category = oElement.Category;
                    }
                    // Category stays null only when it was null on entry and the row's element has
                    // no category; that case fails.
                    if (category != null)
                    {
                        parameterName = InstaceTextParametersGetter.GetTextParameter(doc, category, "BID");
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (DataGridViewUtilities.IsSelectedCellsOnSameColumn(dg.SelectedCells))
                {
                    // Every selected row is read through the same column name, and all categorised
                    // rows must share one category id, or the method returns false at once.
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    List<DataGridViewRow> selectedRows = DataGridViewUtilities.GetSelectedRows(dg);
                    foreach (DataGridViewRow row in selectedRows)
                    {
                        oElement = Utils.GetElementFromDataGridRow(dg, row, doc);
                        if (oElement.Category != null)
                        {
                            if (category == null)
                            {
                                category = oElement.Category;
                            }
                            else
                            {
                                if (category.Id != oElement.Category.Id)
                                {
                                    return false;
                                }
                            }
                        }
                        // A single non-string or read-only parameter on any row sets
                        // chooseParameter, which makes every row use the chosen parameter.
                        StorageType storageType = StorageType.None;
                        if (oElement != null)
                        {
                            Parameter oParameter = oElement.get_Parameter(parameterName);
                            if (oParameter != null)
                            {
                                if (oParameter.StorageType != StorageType.String)
                                {
                                    chooseParameter = true;
                                }
                                if (storageType == StorageType.None)
                                {
                                    storageType = oParameter.StorageType;
                                }
                                if (oParameter.StorageType != storageType)
                                {
                                    chooseParameter = true;
                                }
                                // The element is added whether the parameter is writable or not;
                                // read-only only adds the choose flag. Rows without the parameter
                                // are never added.
                                if (!oParameter.IsReadOnly)
                                {   //parameter is NOT READ ONLY 
                                    category = oElement.Category;
                                    elements.Add(oElement);
                                }
                                else
                                {
                                    elements.Add(oElement);
                                    chooseParameter = true;
                                }

                            }
                        }
                    }
                    // If no row had the column's parameter, elements is empty and a parameter
                    // choice is forced.
                    if (category != null)
                    {
                        if (elements.Count == 0)
                        {
                            chooseParameter = true;
                        }
                        if (chooseParameter)
                        {
                            parameterName = InstaceTextParametersGetter.GetTextParameter(doc, category, "BID");
                        }
                        return true;
                    }
                    else { return false; }
                }
                else if (dg.SelectedRows.Count > 1 || !DataGridViewUtilities.IsSelectedCellsOnSameRow(dg.SelectedCells))
                {
                    // Each categorised row element is collected; mixed categories fail. The
                    // parameter is then always taken from GetTextParameter, because the selection
                    // spans several columns.
                    List<DataGridViewRow> selectedRows = DataGridViewUtilities.GetSelectedRows(dg);
                    foreach (DataGridViewRow row in selectedRows)
                    {
                        oElement = Utils.GetElementFromDataGridRow(dg, row, doc);
                        if (oElement.Category != null)
                        {
                            elements.Add(oElement);
                            if (category == null)
                            {
                                category = oElement.Category;
                            }
                            else
                            {
                                if (category.Id != oElement.Category.Id)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    if (category != null)
                    {
                        parameterName = InstaceTextParametersGetter.GetTextParameter(doc, category, "BID");
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                // Any exception from the grid, row lookup or parameter access ends here with
                // false.
                return false;
            }
            // Reached only when the selection matched none of the four shapes tested above.
            return false;
        }

        /// <summary>
        /// Returns true once at least one element is resolved. Instead of picking a replacement
        /// parameter, it reports one through chooseNewParameter. A parameter counts as usable only
        /// when it exists, has the needed StorageType and is writable. As in the other readers, a
        /// non-null incoming category is the one every row must match.
        /// </summary>
        public static bool CopyHostElementMarkGetDataFromDataGridREFACTORED(out bool chooseNewParameter, ref Category category, ref string parameterName, ref List<Element> elements, ref DataGridView dg, Document doc, StorageType neededStorageType)
        {
            try
            {
                // The out flag is set before any branch so that every early return leaves it
                // assigned; the catch block assigns it again.
                chooseNewParameter = false;
                Element oElement = null;
                Parameter  oParameter = null;
                elements = new List<Element>();
                // A single cell's element is always added, even with an unusable parameter. In
                // that case the flag tells the caller to pick another one.
                if (dg.SelectedCells.Count == 1)
                {
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    DataGridViewRow oDataGridViewRow = dg.Rows[dg.SelectedCells[0].RowIndex];
                    oElement = Utils.GetElementFromDataGridRow(dg, oDataGridViewRow, doc);
                    if (oElement != null)
                    {
                        oParameter = oElement.get_Parameter(parameterName);
                        elements.Add(oElement);
                        // Example: with neededStorageType String, a writable text column passes; a
                        // Double column or a read-only text column sets chooseNewParameter to
                        // true.
                        if (!IsParameterValid(oParameter, neededStorageType))
                        {   //parameter is NOT VALID 
                            category = oElement.Category;
                            chooseNewParameter = true;
                        }
                        if (oElement.Category != null)
                        {
                            category = oElement.Category;
                        }
                        return true;
                    }
                    return false;
                }
                else if (dg.SelectedRows.Count == 1 || DataGridViewUtilities.IsSelectedCellsOnSameRow(dg.SelectedCells))
                {
                    // A row selection has no column to supply a parameter, so the caller is always
                    // told to choose one.
                    DataGridViewRow selRow = dg.Rows[dg.SelectedCells[0].RowIndex];
                    oElement = Utils.GetElementFromDataGridRow(dg, selRow, doc);
                    if (oElement != null)
                    {
                        category = oElement.Category;
                        elements.Add(oElement);
                        chooseNewParameter = true;
                        return true;
                    }
                    return false;
                }
                else if (DataGridViewUtilities.IsSelectedCellsOnSameColumn(dg.SelectedCells))
                {
                    // Each row's element is added before validation, so rows whose element lacks
                    // the column's parameter still count. They only raise the choose flag, because
                    // IsParameterValid rejects null.
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    List<DataGridViewRow> selectedRows = DataGridViewUtilities.GetSelectedRows(dg);
                    foreach (DataGridViewRow row in selectedRows)
                    {
                        oElement = Utils.GetElementFromDataGridRow(dg, row, doc);
                        if (oElement != null)
                        {
                            oParameter = oElement.get_Parameter(parameterName);
                            elements.Add(oElement);
                            if (category == null)
                            {
                                category = oElement.Category;
                            }
                            else
                            {
                                // Categories are compared by the integer value of their ids. The
                                // first element sets the reference category unless one came in
                                // through the ref argument.
                                if (category.Id.IntegerValue != oElement.Category.Id.IntegerValue)
                                {
                                    return false;
                                }
                            }
                            if (!IsParameterValid(oParameter, neededStorageType))
                            {   //parameter is NOT VALID 
                                chooseNewParameter = true;
                            }
                        }
                    }
                    // False only when no selected row resolved to an element.
                    if (elements.Count == 0)
                    {
                        return false;
                    }
                    return true;
                }
                else if (dg.SelectedRows.Count > 1 || !DataGridViewUtilities.IsSelectedCellsOnSameRow(dg.SelectedCells))
                {
                    // Rows from several columns give no common parameter, so nothing is validated
                    // here and chooseNewParameter is always raised when elements were found.
                    List<DataGridViewRow> selectedRows = DataGridViewUtilities.GetSelectedRows(dg);
                    foreach (DataGridViewRow row in selectedRows)
                    {
                        oElement = Utils.GetElementFromDataGridRow(dg, row, doc);
                        if (oElement != null)
                        {
                            if (category == null)
                            {
                                category = oElement.Category;
                            }
                            else
                            {
                                if (category.Id.IntegerValue != oElement.Category.Id.IntegerValue)
                                {
                                    return false;
                                }
                            }
                            elements.Add(oElement);
                        }
                    }
                    if (elements.Count != 0)
                    {
                        chooseNewParameter = true;
                        return true;
                    }
                    return false;
                }
            }
            catch
            {
                // On failure the flag is reset, so callers see false for both the result and the
                // choice.
                chooseNewParameter = false;
                return false;
            }
            return false;
        }


        /// <summary>
        /// Same selection handling as the StorageType overload. Here a parameter is usable when its
        /// Definition.ParameterType equals the needed type and it is writable.
        /// </summary>
        public static bool CopyHostElementMarkGetDataFromDataGridREFACTORED(out bool chooseNewParameter, ref Category category, ref string parameterName, ref List<Element> elements, ref DataGridView dg, Document doc, ParameterType neededParameterType)
        {
            try
            {
                chooseNewParameter = false;
                Element oElement = null;
                Parameter oParameter = null;
                elements = new List<Element>();
                if (dg.SelectedCells.Count == 1)
                {
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    DataGridViewRow oDataGridViewRow = dg.Rows[dg.SelectedCells[0].RowIndex];
                    oElement = Utils.GetElementFromDataGridRow(dg, oDataGridViewRow, doc);
                    if (oElement != null)
                    {
                        oParameter = oElement.get_Parameter(parameterName);
                        elements.Add(oElement);
                        // Example: a writable parameter whose definition type differs from
                        // neededParameterType sets the flag, and the element is still returned.
                        if (!IsParameterValid(oParameter, neededParameterType))
                        {   //parameter is NOT VALID 
                            category = oElement.Category;
                            chooseNewParameter = true;
                        }
                        if (oElement.Category != null)
                        {
                            category = oElement.Category;
                        }
                        return true;
                    }
                    return false;
                }
                else if (dg.SelectedRows.Count == 1 || DataGridViewUtilities.IsSelectedCellsOnSameRow(dg.SelectedCells))
                {
                    DataGridViewRow selRow = dg.Rows[dg.SelectedCells[0].RowIndex];
                    oElement = Utils.GetElementFromDataGridRow(dg, selRow, doc);
                    if (oElement != null)
                    {
                        category = oElement.Category;
                        elements.Add(oElement);
                        chooseNewParameter = true;
                        return true;
                    }
                    return false;
                }
                else if (DataGridViewUtilities.IsSelectedCellsOnSameColumn(dg.SelectedCells))
                {
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    List<DataGridViewRow> selectedRows = DataGridViewUtilities.GetSelectedRows(dg);
                    foreach (DataGridViewRow row in selectedRows)
                    {
                        oElement = Utils.GetElementFromDataGridRow(dg, row, doc);
                        if (oElement != null)
                        {
                            // A missing parameter is passed on as null and counts as unusable, so
                            // such rows raise the flag rather than being dropped.
                            oParameter = oElement.get_Parameter(parameterName);
                            elements.Add(oElement);
                            if (category == null)
                            {
                                category = oElement.Category;
                            }
                            else
                            {
                                if (category.Id.IntegerValue != oElement.Category.Id.IntegerValue)
                                {
                                    return false;
                                }
                            }
                            if (!IsParameterValid(oParameter, neededParameterType))
                            {   //parameter is NOT VALID 
                                chooseNewParameter = true;
                            }
                        }
                    }
                    if (elements.Count == 0)
                    {
                        return false;
                    }
                    return true;
                }
                else if (dg.SelectedRows.Count > 1 || !DataGridViewUtilities.IsSelectedCellsOnSameRow(dg.SelectedCells))
                {
                    List<DataGridViewRow> selectedRows = DataGridViewUtilities.GetSelectedRows(dg);
                    foreach (DataGridViewRow row in selectedRows)
                    {
                        oElement = Utils.GetElementFromDataGridRow(dg, row, doc);
                        if (oElement != null)
                        {
                            if (category == null)
                            {
                                category = oElement.Category;
                            }
                            else
                            {
                                if (category.Id.IntegerValue != oElement.Category.Id.IntegerValue)
                                {
                                    return false;
                                }
                            }
                            elements.Add(oElement);
                        }
                    }
                    if (elements.Count != 0)
                    {
                        chooseNewParameter = true;
                        return true;
                    }
                    return false;
                }
            }
            catch
            {
                chooseNewParameter = false;
                return false;
            }
            return false;
        }

        /// <summary>
        /// Same selection handling as the typed overloads, but a parameter only has to exist and be
        /// writable; its type is not checked.
        /// </summary>
        public static bool CopyHostElementMarkGetDataFromDataGridREFACTORED(out bool chooseNewParameter, ref Category category, ref string parameterName, ref List<Element> elements, ref DataGridView dg, Document doc)
        {
            try
            {
                chooseNewParameter = false;
                Element oElement = null;
                Parameter oParameter = null;
                elements = new List<Element>();
                if (dg.SelectedCells.Count == 1)
                {
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    DataGridViewRow oDataGridViewRow = dg.Rows[dg.SelectedCells[0].RowIndex];
                    oElement = Utils.GetElementFromDataGridRow(dg, oDataGridViewRow, doc);
                    if (oElement != null)
                    {
                        oParameter = oElement.get_Parameter(parameterName);
                        elements.Add(oElement);
                        if (!IsParameterValid(oParameter))
                        {   //parameter is NOT VALID 
                            category = oElement.Category;
                            chooseNewParameter = true;
                        }
                        if (oElement.Category != null)
                        {
                            category = oElement.Category;
                        }
                        return true;
                    }
                    return false;
                }
                else if (dg.SelectedRows.Count == 1 || DataGridViewUtilities.IsSelectedCellsOnSameRow(dg.SelectedCells))
                {
                    DataGridViewRow selRow = dg.Rows[dg.SelectedCells[0].RowIndex];
                    oElement = Utils.GetElementFromDataGridRow(dg, selRow, doc);
                    if (oElement != null)
                    {
                        category = oElement.Category;
                        elements.Add(oElement);
                        chooseNewParameter = true;
                        return true;
                    }
                    return false;
                }
                else if (DataGridViewUtilities.IsSelectedCellsOnSameColumn(dg.SelectedCells))
                {
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    List<DataGridViewRow> selectedRows = DataGridViewUtilities.GetSelectedRows(dg);
                    foreach (DataGridViewRow row in selectedRows)
                    {
                        oElement = Utils.GetElementFromDataGridRow(dg, row, doc);
                        if (oElement != null)
                        {
                            oParameter = oElement.get_Parameter(parameterName);
                            // Unlike the typed overloads, rows whose element lacks the column's
                            // parameter are skipped entirely. They add no element and do not raise
                            // the flag, so a column that no selected row has yields false at the
                            // count check.
                            if (oParameter != null)
                            {
                                elements.Add(oElement);
                                if (category == null)
                                {
                                    category = oElement.Category;
                                }
                                else
                                {
                                    if (category.Id.IntegerValue != oElement.Category.Id.IntegerValue)
                                    {
                                        return false;
                                    }
                                }
                                if (!IsParameterValid(oParameter))
                                {   //parameter is NOT VALID 
                                    chooseNewParameter = true;
                                }
                            }
                        }
                    }
                    if (elements.Count == 0)
                    {
                        return false;
                    }
                    return true;
                }
                else if (dg.SelectedRows.Count > 1 || !DataGridViewUtilities.IsSelectedCellsOnSameRow(dg.SelectedCells))
                {
                    List<DataGridViewRow> selectedRows = DataGridViewUtilities.GetSelectedRows(dg);
                    foreach (DataGridViewRow row in selectedRows)
                    {
                        oElement = Utils.GetElementFromDataGridRow(dg, row, doc);
                        if (oElement != null)
                        {
                            if (category == null)
                            {
                                category = oElement.Category;
                            }
                            else
                            {
                                if (category.Id.IntegerValue != oElement.Category.Id.IntegerValue)
                                {
                                    return false;
                                }
                            }
                            elements.Add(oElement);
                        }
                    }
                    if (elements.Count != 0)
                    {
                        chooseNewParameter = true;
                        return true;
                    }
                    return false;
                }
            }
            catch
            {
                chooseNewParameter = false;
                return false;
            }
            return false;
        }

        /// <summary>
        /// Sets category from the element and adds the element once its parameter exists. A
        /// non-string or read-only parameter raises chooseNewParameter. When the parameter is
        /// missing, the list stays empty, which the caller treats as a reason to choose another
        /// one.
        /// </summary>
        private static void NewMethod(ref Category category, string parameterName, List<Element> elements, ref bool chooseNewParameter, Element oElement)
        {
            if (oElement.Category != null)
            {
                category = oElement.Category;
            }
            StorageType storageType = StorageType.None;
            if (oElement != null)
            {
                Parameter oParameter = oElement.get_Parameter(parameterName);
                if (oParameter != null)
                {
                    if (oParameter.StorageType != StorageType.String)
                    {
                        chooseNewParameter = true;
                    }
                    if (storageType == StorageType.None)
                    {
                        storageType = oParameter.StorageType;
                    }
                    if (oParameter.StorageType != storageType)
                    {
                        elements.Add(oElement);
                        chooseNewParameter = true;
                    }
                    // Writable and read-only parameters both add the element; only the read-only
                    // case also asks for another parameter.
                    if (!oParameter.IsReadOnly)
                    {   //parameter is NOT READ ONLY 
                        category = oElement.Category;
                        elements.Add(oElement);
                    }
                    else
                    {
                        elements.Add(oElement);
                        chooseNewParameter = true;
                    }
                }
            }
        }

        /// <summary>
        /// True only for a non-null, writable parameter whose StorageType matches. Example: a
        /// writable Integer parameter checked against String returns false.
        /// </summary>
        private static bool IsParameterValid(Parameter oParameter, StorageType needeStorageType)
        {
            if (oParameter != null)
            {
                if (oParameter.StorageType != needeStorageType)
                {
                    return false;
                }
                if (!oParameter.IsReadOnly)
                {   //parameter is NOT READ ONLY 
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Compares the parameter definition's ParameterType rather than its storage type, then
        /// requires the parameter to be writable.
        /// </summary>
        private static bool IsParameterValid(Parameter oParameter, ParameterType needeParameterType)
        {
            if (oParameter != null)
            {
                if (oParameter.Definition.ParameterType != needeParameterType)
                {
                    return false;
                }
                if (!oParameter.IsReadOnly)
                {   //parameter is NOT READ ONLY 
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Only existence and writability matter here.
        /// </summary>
        private static bool IsParameterValid(Parameter oParameter)
        {
            if (oParameter != null)
            {
                if (!oParameter.IsReadOnly)
                {   //parameter is NOT READ ONLY 
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false at the first element that is outside the active UI document, has no host
        /// data, or has a null HostID. An empty list passes and returns true.
        /// </summary>
        public static bool SetCopyHostElementMarkMenu(List<Element> elements, ExternalCommandData commandData)
        {
            foreach (Element element in elements)
            {
                if (!DocumentManager.IsActiveUIDocument(commandData.Application, element.Document)) { return false; }
                ElementInfoCS elementData = ElementInfoCS.GetHostData(element);
                if (elementData == null) { return false; }
                if (elementData.HostID == null) { return false; }
            }
            return true;
        }

    }
}
