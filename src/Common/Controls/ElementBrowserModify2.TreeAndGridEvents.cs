/*
 * Rebuilds an element browser's data table and tree from bidBrowser.ElementsDictionary, whose keys
 * and their value elements are wrapped as ElementInfoCS and turned into rows by
 * ElementsToDataTable. Before a rebuild the selected tree node is recorded as a root-first path of
 * child indexes, and afterwards it is re-selected by walking the new tree along that path. Grid
 * events share two hidden cells per row: one holds the ElementInfoCS and one holds the set of
 * column names the row may edit. These cells decide whether a cell can be edited or is greyed out.
 * Edited values are written back to the Revit parameter of the same name on the element or its
 * type. When the dictionary is empty, the rebuild methods clear the browser, show a message and
 * close the host form.
 */
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    public partial class ElementBrowserModify2 : UserControl
    {
        #region public methods

        /// <summary>
        /// Reloads the chosen parameter columns and re-initialises bidBrowser, then selects again
        /// the rows that were selected before the reload.
        /// </summary>
        public void ReloadSelectedParameterAndRefreshBidBrowser()
        {
            _selectedParametersInfoList = null;
            // The current selection is read before Init rebinds the grid, because after Init the
            // old rows are gone and only this captured list can restore them.
            var selectedElementsFromCurrentGridView = GetCurrentGridViewRows();
            _selectedParametersInfoList = LoadSelectedParameters();
            if (_selectedParametersInfoList != null)
            {
                selectedParameters = new List<string>(_selectedParametersInfoList.Select(item => item.Name));
            }
            else // no saved parameters: select default parameters
            {
                // With no saved list, the defaults are saved right away, so the next reload takes
                // the first branch and finds them.
                _selectedParametersInfoList = DefaultColumnsInitialization(_selectedParametersInfoList);
                SaveSelectedParameters(_selectedParametersInfoList);
                selectedParameters = new List<string>(_selectedParametersInfoList.Select(item => item.Name));
            }

            // The special columns are added before Init so that the grid built from _dataTable
            // already contains them, including the hidden ZALTEZAElementHid cell read below.
            AddSpecialColumns();
            bidBrowser.Init(commandData, _dataTable, selectedParameters, controler);
            if (selectedElementsFromCurrentGridView != null && selectedElementsFromCurrentGridView.Count > 0)
            {
                // The callback selects a row when the ElementInfoCS in its hidden cell is one of
                // the captured elements; other rows are left as Init made them.
                bidBrowser.FilterRows((row) =>
                {
                    var elementRow = row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                    if (selectedElementsFromCurrentGridView.Contains(elementRow))
                    {
                        row.Selected = true;
                    }
                });
            }
        }

        /// <summary>
        /// Rebuilds the table and tree from the element dictionary; with reselectTreeNode true it
        /// also restores the previously selected node by its index path.
        /// </summary>
        public void RegenerateTree(bool reselectTreeNode = false)
        {
            if (bidBrowser.ElementsDictionary != null && bidBrowser.ElementsDictionary.Count > 0)
            {
                // Parameter maps and hidden columns start empty on every rebuild; BuildTable fills
                // them by ref, so columns from a previous element set do not carry over.
                // commonParameters is a copy of the still-empty allParameters.
                allParameters = new Dictionary<string, ParameterInfo>();
                hiddenColumns = new HashSet<string>();
                commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

                ElementsToDataTable converterToDataTable = new ElementsToDataTable(false);
                allElements = new List<ElementInfoCS>();
                selectedElements = new HashSet<ElementInfoCS>();

                //Get first Elements from runmanagerTable
                foreach (var kpv in bidBrowser.ElementsDictionary)
                {
                    // Any exception while wrapping an entry skips only that entry, so one broken
                    // element does not stop the rebuild.
                    try
                    {
                        if (kpv.Key != null && kpv.Key.Category != null && kpv.Key.Category.Id != null)
                        {
                            var elementInfo = new ElementInfoCS(kpv.Key, true);
                            selectedElements.Add(elementInfo);
                            allElements.Add(elementInfo);
                            if (kpv.Value != null && kpv.Value.Count > 0)
                            {
                                foreach (var el in kpv.Value)
                                {
                                    try
                                    {
                                        if (el != null && el.Category != null && el.Category.Id != null)
                                        {
                                            bool isValid = true;
                                            // Reading Id is used as a probe: an element whose Id
                                            // access throws is left out of both collections.
                                            try
                                            {
                                                var id = el.Id;
                                            }
                                            catch
                                            {
                                                isValid = false;
                                            }
                                            if (isValid)
                                            {
                                                var elementInfo2 = new ElementInfoCS(el, true);
                                                selectedElements.Add(elementInfo2);
                                                allElements.Add(elementInfo2);
                                            }
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                    catch { }
                }

                // The selected node is read before the tree is cleared below, because clearing
                // would discard it.
                var selectedTreeNode = bidBrowser.TreeView.SelectedNode;
                var pathIndexOfSelectedNode = new List<int>();
                if (selectedTreeNode != null)
                {
                    pathIndexOfSelectedNode = new List<int>();
                    // FindAllParentNodes collects indexes from the node up to its root, so the
                    // list is leaf-first; reversing makes it root-first. For a node at index 2
                    // under a node at index 1 under root index 0, the list [2,1,0] becomes
                    // [0,1,2].
                    FindAllParentNodes(selectedTreeNode, ref pathIndexOfSelectedNode);
                    try
                    {
                        pathIndexOfSelectedNode.Reverse(0, pathIndexOfSelectedNode.Count);
                    }
                    catch { }
                }

                // BuildTable fills allParameters, commonParameters and groupingParameters through
                // ref. The table replaces _dataTable only if it has at least one row; otherwise
                // the previous table and tree stay in place.
                DataTable newDataTable = converterToDataTable.BuildTable(allElements, hiddenColumns, ref allParameters, ref commonParameters, _allDocuments, false, true, ref groupingParameters);
                if (newDataTable != null && newDataTable.Rows.Count > 0)
                {
                    // Layout is suspended on both controls while the tree and grid are cleared and
                    // rebuilt, and resumed only after Init has finished.
                    bidBrowser.dataGridView.SuspendLayout();
                    bidBrowser.treeView.SuspendLayout();

                    _dataTable = newDataTable;
                    // The cached tree rows and the nodes are cleared before Init, so Init builds
                    // the tree from an empty state.
                    bidBrowser._treeRows.Clear();
                    bidBrowser.TreeView.Nodes.Clear();

                    bidBrowser.Init(commandData, _dataTable, selectedParameters, controler);
                    bidBrowser.dataGridView.ResumeLayout();
                    bidBrowser.treeView.ResumeLayout();

                    try
                    {
                        /*re-select previous selected node*/
                        if (reselectTreeNode && selectedTreeNode != null && pathIndexOfSelectedNode != null && pathIndexOfSelectedNode.Count > 0)
                        {
                            // Matching is by position only: the root whose Index equals the first
                            // path entry is expanded and selected, and deeper levels are followed
                            // by ReselectTreeViewNode starting at path entry 1.
                            foreach (TreeNode node in bidBrowser.treeView.Nodes)
                            {
                                if (pathIndexOfSelectedNode[0] == node.Index)
                                {
                                    node.Expand();
                                    bidBrowser.treeView.SelectedNode = node;
                                    /*re-select previous selected node*/
                                    if (pathIndexOfSelectedNode.Count > 1 && node.Nodes != null && node.Nodes.Count > 0)
                                    {
                                        ReselectTreeViewNode(node, 1, pathIndexOfSelectedNode);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            else
            {
                // With no elements to show, the grid and tree are emptied, a localized message is
                // shown and the host form is closed; nothing happens if the control has no form.
                var parentForm = Parent.FindForm();
                if (parentForm != null)
                {
                    _dataTable = new DataTable();
                    bidBrowser.dataGridView.DataSource = null;
                    bidBrowser._treeRows.Clear();
                    bidBrowser.TreeView.Nodes.Clear();
                    System.Windows.Forms.MessageBox.Show(Ac.Mui.Localization.GetString("messageNoInterference"), Ac.Mui.Localization.GetString("commandInterferenceCheck"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    parentForm.Close();
                }
            }
        }

        /// <summary>
        /// Same rebuild as RegenerateTree, but duplicate rows are removed and unique IDs added
        /// before binding, and the grid is set up through InitIntersection with the browser's
        /// interference tables and tree controller.
        /// </summary>
        public void RegenerateTreeInterferenceWithTable(bool reselectTreeNode = false)
        {
            if (bidBrowser.ElementsDictionary != null && bidBrowser.ElementsDictionary.Count > 0)
            {
                allParameters = new Dictionary<string, ParameterInfo>();
                hiddenColumns = new HashSet<string>();
                commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

                ElementsToDataTable converterToDataTable = new ElementsToDataTable(false);
                allElements = new List<ElementInfoCS>();
                selectedElements = new HashSet<ElementInfoCS>();

                //Get first Elements from runmanagerTable
                foreach (var kpv in bidBrowser.ElementsDictionary)
                {
                    try
                    {
                        if (kpv.Key != null && kpv.Key.Category != null && kpv.Key.Category.Id != null)
                        {
                            var elementInfo = new ElementInfoCS(kpv.Key, true);
                            selectedElements.Add(elementInfo);
                            allElements.Add(elementInfo);
                            if (kpv.Value != null && kpv.Value.Count > 0)
                            {
                                foreach (var el in kpv.Value)
                                {
                                    try
                                    {
                                        if (el != null && el.Category != null && el.Category.Id != null)
                                        {
                                            bool isValid = true;
                                            try
                                            {
                                                var id = el.Id;
                                            }
                                            catch
                                            {
                                                isValid = false;
                                            }
                                            if (isValid)
                                            {
                                                var elementInfo2 = new ElementInfoCS(el, true);
                                                selectedElements.Add(elementInfo2);
                                                allElements.Add(elementInfo2);
                                            }
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                    catch { }
                }

                var selectedTreeNode = bidBrowser.TreeView.SelectedNode;
                var pathIndexOfSelectedNode = new List<int>();
                if (selectedTreeNode != null)
                {
                    pathIndexOfSelectedNode = new List<int>();
                    // Produces a root-first index path exactly as in RegenerateTree.
                    FindAllParentNodes(selectedTreeNode, ref pathIndexOfSelectedNode);
                    try
                    {
                        pathIndexOfSelectedNode.Reverse(0, pathIndexOfSelectedNode.Count);
                    }
                    catch { }
                }

                // If the built table is empty, the previous table and tree are kept unchanged.
                DataTable newDataTable = converterToDataTable.BuildTable(allElements, hiddenColumns, ref allParameters, ref commonParameters, _allDocuments, false, true, ref groupingParameters);
                if (newDataTable != null && newDataTable.Rows.Count > 0)
                {
                    //Add UniqueID
                    AddUniqueIDandRemoveDublicatedRows(ref newDataTable);

                    bidBrowser.dataGridView.SuspendLayout();
                    bidBrowser.treeView.SuspendLayout();

                    _dataTable = newDataTable;
                    bidBrowser._treeRows.Clear();
                    bidBrowser.TreeView.Nodes.Clear();
                    // InitIntersection receives the active document and the existing
                    // ElementsDictionary, elementSpaceDictionary, InterferenceRunManagerTable and
                    // treeViewController, so the rebuilt view keeps the same interference state.
                    bidBrowser.InitIntersection(commandData, _dataTable, selectedParameters, controler, commandData.Application.ActiveUIDocument.Document, null, bidBrowser.ElementsDictionary, bidBrowser.elementSpaceDictionary, bidBrowser.InterferenceRunManagerTable, bidBrowser.treeViewController);
                    bidBrowser.dataGridView.ResumeLayout();
                    bidBrowser.treeView.ResumeLayout();

                    try
                    {
                        /*re-select previous selected node*/
                        if (reselectTreeNode && selectedTreeNode != null && pathIndexOfSelectedNode != null && pathIndexOfSelectedNode.Count > 0)
                        {
                            // Restores the selected node by positional path, as in RegenerateTree.
                            foreach (TreeNode node in bidBrowser.treeView.Nodes)
                            {
                                if (pathIndexOfSelectedNode[0] == node.Index)
                                {
                                    node.Expand();
                                    bidBrowser.treeView.SelectedNode = node;
                                    /*re-select previous selected node*/
                                    if (pathIndexOfSelectedNode.Count > 1 && node.Nodes != null && node.Nodes.Count > 0)
                                    {
                                        ReselectTreeViewNode(node, 1, pathIndexOfSelectedNode);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            else
            {
                // Empty-dictionary handling is identical to RegenerateTree: clear, show the
                // message, close the form.
                var parentForm = Parent.FindForm();
                if (parentForm != null)
                {
                    _dataTable = new DataTable();
                    bidBrowser.dataGridView.DataSource = null;
                    bidBrowser._treeRows.Clear();
                    bidBrowser.TreeView.Nodes.Clear();
                    System.Windows.Forms.MessageBox.Show(Ac.Mui.Localization.GetString("messageNoInterference"), Ac.Mui.Localization.GetString("commandInterferenceCheck"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    parentForm.Close();
                }
            }
        }

        /// <summary>
        /// Walks one level down per call: among the children of node, the one whose Index equals
        /// path[indexInPaths] is expanded and selected, and the call recurses with the next path
        /// entry. The deepest match reached ends up selected.
        /// </summary>
        private void ReselectTreeViewNode(TreeNode node, int indexInPaths, List<int> pathToReselectNode)
        {
            foreach (TreeNode child in node.Nodes)
            {
                // The bounds check stops the walk once the path is used up, even if the matched
                // child has children of its own.
                if ((indexInPaths < pathToReselectNode.Count) && (pathToReselectNode[indexInPaths] == child.Index))
                {
                    child.Expand();
                    bidBrowser.treeView.SelectedNode = child;
                    if (child.Nodes != null && child.Nodes.Count > 0)
                    {
                        ReselectTreeViewNode(child, indexInPaths + 1, pathToReselectNode);
                    }
                }
            }
        }

        /// <summary>
        /// Appends the node's own index, then its parent's and so on up to a root, giving a
        /// leaf-to-root list; the caller reverses it.
        /// </summary>
        private void FindAllParentNodes(TreeNode node, ref List<int> parentIndexes)
        {
            if (node != null)
            {
                parentIndexes.Add(node.Index);
                if (node.Parent != null)
                {
                    FindAllParentNodes(node.Parent, ref parentIndexes);
                }
            }
        }

        /// <summary>
        /// Detaches itself after the first run, so it acts only on the first tree selection after
        /// being attached, and then empties selectedElements, which the rebuild methods fill again.
        /// </summary>
        public virtual void bidBrowser_TreeAfterSelect(object sender, EventArgs args)
        {
            bidBrowser.FilterRows((dataRow) =>
            {
                var elementRow = dataRow.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;

                if (elementRow != null && selectedElements.Contains(elementRow))
                {
                }
            });
            bidBrowser.TreeAfterSelect -= bidBrowser_TreeAfterSelect;
            selectedElements.Clear();
        }


        public void DataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Both hidden cells are cast directly, so this handler expects every editable row to
            // carry them.
            DataGridView gridView = (DataGridView)sender;
            // The set in ZALTEZAElementHIDParameters lists the columns this row may edit. A column
            // missing from it, or a read-only element, cancels the edit, so the set works as an
            // allow-list despite the local name.
            var readOnlyState = (HashSet<string>)gridView.Rows[e.RowIndex].Cells["ZALTEZAElementHIDParameters"].Value;
            var element = (ElementInfoCS)gridView.Rows[e.RowIndex].Cells["ZALTEZAElementHid"].Value;
            if (!readOnlyState.Contains(gridView.Columns[e.ColumnIndex].Name)
                || element.ReadOnly)
            {
                // user can not edit this cell
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Greys out and locks cells the row may not edit, using the same rule as
        /// DataGridView_CellBeginEdit.
        /// </summary>
        public virtual void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // When CellFormatting has a handler, it takes over formatting completely. Exceptions are swallowed
            // because formatting runs on every paint, including rows without the hidden cells.
            if (CellFormatting == null)
            {
                try
                {
                    DataGridView gridView = (DataGridView)sender;
                    var readOnlyState = (HashSet<string>)gridView.Rows[e.RowIndex].Cells["ZALTEZAElementHIDParameters"].Value;
                    var element = (ElementInfoCS)gridView.Rows[e.RowIndex].Cells["ZALTEZAElementHid"].Value;
                    if (!readOnlyState.Contains(gridView.Columns[e.ColumnIndex].Name)
                        || element.ReadOnly)
                    {
                        // user can not edit this cell
                        if (!gridView.Columns[e.ColumnIndex].ReadOnly)
                        {
                            e.CellStyle.BackColor = System.Drawing.Color.LightGray;
                            // Marking the cell itself read-only stops the grid from opening an
                            // editor on it, in addition to the cancel in
                            // DataGridView_CellBeginEdit.
                            gridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
                        }
                    }
                }
                catch { }
            }
            else
            {
                try
                {
                    CellFormatting.Invoke(sender, e);
                }
                catch { }
            }
        }

        /// <summary>
        /// Deleting a DataRow deletes the matching element from the active Revit document; the
        /// Revit API allows this only inside an open transaction.
        /// </summary>
        private void bidBrowser_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            ElementInfoCS ele = (ElementInfoCS)e.Row["ZALTEZAElementHid"];
            commandData.Application.ActiveUIDocument.Document.Delete(ele.Element);
        }

        /// <summary>
        /// Handling this event keeps the grid from showing its default error dialog when a value
        /// cannot be converted.
        /// </summary>
        private void DataGridView_DataEror(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Writes an edited cell back to the instance parameter whose name equals the column name,
        /// choosing the conversion from the parameter's storage type.
        /// </summary>
        public void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow row = null;
            // An invalid row index, such as a header cell's, throws here; row then stays null and
            // the method returns.
            try
            {
                row = (DataGridViewRow)bidBrowser.DataGridView.Rows[e.RowIndex];
            }
            catch
            {
            }

            if (row == null) { return; }

            ElementInfoCS elementInfo = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
            // Elements marked read-only are never written, even if the grid accepted the edit.
            if (elementInfo.ReadOnly) { return; }

            Element element = elementInfo.Element;
            string cName = bidBrowser.DataGridView.Columns[e.ColumnIndex].Name;
            if (element != null)
            {
                // get_Parameter with a string looks the parameter up by name; columns with no
                // parameter of that name are ignored.
                var ele = element.get_Parameter(cName);
                if (ele != null)
                {
                    try
                    {
                        // A non-null cell is written with its value; a DBNull cell clears the
                        // parameter in the else branch.
                        if (!System.DBNull.Value.Equals(row.Cells[e.ColumnIndex].Value))
                        {
                            switch (ele.StorageType)
                            {
                                case StorageType.Integer:
                                    // check Yes No
                                    if (ele.Definition.ParameterType == ParameterType.YesNo)
                                    {
                                        // Yes/No parameters are shown as bool cells and stored as
                                        // integers, so true becomes 1 and false becomes 0.
                                        ele.Set(((bool)row.Cells[e.ColumnIndex].Value) ? 1 : 0);
                                    }
                                    else
                                    {
                                        ele.Set((int)row.Cells[e.ColumnIndex].Value);
                                    }

                                    break;

                                case StorageType.Double:
                                    // The cell holds the value in the parameter's display unit;
                                    // MyUnit.CovertToAPI converts it before Set stores it.
                                    double value = MyUnit.CovertToAPI((double)row.Cells[e.ColumnIndex].Value, ele.DisplayUnitType);
                                    ele.Set(value);
                                    break;

                                case StorageType.String:
                                    ele.Set((string)row.Cells[e.ColumnIndex].Value);
                                    break;

                                // Storage types not listed, such as ElementId, are not written
                                // back.
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            switch (ele.StorageType)
                            {
                                case StorageType.Integer:
                                    //Check Yes No parameter
                                    if (ele.Definition.ParameterType != ParameterType.YesNo)
                                    {
                                        // A cleared Yes/No cell leaves the parameter unchanged;
                                        // other integers are set to 0.
                                        ele.Set(0);
                                    }

                                    break;

                                case StorageType.Double:
                                    ele.Set(MyUnit.CovertToAPI(0, ele.DisplayUnitType));
                                    break;

                                case StorageType.String:
                                    ele.Set("");
                                    break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Same write-back as DataGridView_CellValueChanged, but aimed at the element's type, so in
        /// Revit the change applies to every instance of that type.
        /// </summary>
        public void DataGridView_CellValueChangedTypeParam(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow row = null;
            try
            {
                row = (DataGridViewRow)bidBrowser.DataGridView.Rows[e.RowIndex];
            }
            catch
            {
            }

            if (row == null) { return; }

            ElementInfoCS elementInfo = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
            if (elementInfo.ReadOnly) { return; }

            Element element = elementInfo.Element;
            string cName = bidBrowser.DataGridView.Columns[e.ColumnIndex].Name;
            // get type of element
            element = ElementInfoCS.GetObjectTypeAsElement(element, null);

            if (element == null)
            {
                return;
            }

            var ele = element.get_Parameter(cName);
            if (ele != null)
            {
                try
                {
                    // A DBNull cell clears the parameter with the same per-type rules as the
                    // instance handler.
                    if (!System.DBNull.Value.Equals(row.Cells[e.ColumnIndex].Value))
                    {
                        switch (ele.StorageType)
                        {
                            case StorageType.Integer:
                                // check Yes No
                                if (ele.Definition.ParameterType == ParameterType.YesNo)
                                {
                                    // Yes/No values go in as 1 or 0 from the bool cell.
                                    ele.Set(((bool)row.Cells[e.ColumnIndex].Value) ? 1 : 0);
                                }
                                else
                                {
                                    ele.Set((int)row.Cells[e.ColumnIndex].Value);
                                }

                                break;

                            case StorageType.Double:
                                // Converted from display units with the parameter's
                                // DisplayUnitType before storing.
                                double value = MyUnit.CovertToAPI((double)row.Cells[e.ColumnIndex].Value, ele.DisplayUnitType);
                                ele.Set(value);
                                break;

                            case StorageType.String:
                                ele.Set((string)row.Cells[e.ColumnIndex].Value);
                                break;

                            default:
                                break;
                        }
                    }
                    else
                    {
                        switch (ele.StorageType)
                        {
                            case StorageType.Integer:
                                //Check Yes No parameter
                                if (ele.Definition.ParameterType != ParameterType.YesNo)
                                {
                                    // A cleared Yes/No type parameter is left unchanged.
                                    ele.Set(0);
                                }

                                break;

                            case StorageType.Double:
                                ele.Set(MyUnit.CovertToAPI(0, ele.DisplayUnitType));
                                break;

                            case StorageType.String:
                                ele.Set("");
                                break;
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Runs after each rebind. cells is reset, and because rebinding creates columns anew,
        /// visibility is set again from hiddenColumns before the localized headers are applied.
        /// </summary>
        protected virtual void DataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            cells = null;

            DataGridView gridView = (DataGridView)sender;
            foreach (DataGridViewColumn col in gridView.Columns)
            {
                col.Visible = !hiddenColumns.Contains(col.Name);
            }
            SetGridMultiLanguage();
        }

        /// <summary>
        /// Returns the DataRow behind a grid row: binding to a DataTable gives DataRowView items,
        /// which are unwrapped. Unbound rows or other item types give null.
        /// </summary>
        public DataRow GetBoundRow(DataGridViewRow row)
        {
            if (row.DataBoundItem is DataRow)
                return row.DataBoundItem as DataRow;
            if (row.DataBoundItem is DataRowView)
            {
                DataRowView dataRowView = row.DataBoundItem as DataRowView;
                if (dataRowView != null)
                    return dataRowView.Row;
            }
            return null;
        }

        #endregion public methods
    }
}
