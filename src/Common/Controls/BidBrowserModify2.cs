using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3.Interfaces;
using PelreLia.Revit.BID.LorroZo.Common.Serializations;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// Grid and tree of the element browser. The grid shows the rows of the tree node that is
    /// selected; the tree groups the rows of the browser's table by the grouping fields, one level
    /// per field and one node per distinct value, under a root node for the document. Rows hidden
    /// through FilterRows carry false in the row-visible column and are left out of the grid.
    /// </summary>
    public partial class BidBrowserModify2 : UserControl
    {
        #region Delegates

        /// <summary>
        /// Tells whether a row of the table is shown. Contravariant, so a ShowRow&lt;object&gt; may be
        /// passed where rows are DataRows.
        /// </summary>
        public delegate bool ShowRow<in T>(T row);

        public delegate void SetRowFilterEventHandler(TreeNode node);

        #endregion

        #region Events

        public event EventHandler BeforeConfigure;
        public event EventHandler AfterConfigure;
        /// <summary>
        /// Raised after AfterConfigure, for browsers that re-aggregate their quantities.
        /// </summary>
        public event EventHandler AfterConfigureQuantity;
        public event EventHandler BeforeDelete;
        public event EventHandler AfterDelete;
        /// <summary>
        /// Raised for each row the user deletes, before it leaves the tables, so its values can
        /// still be read.
        /// </summary>
        public event DataRowChangeEventHandler RowDeleted;
        public event EventHandler TreeAfterSelect;
        /// <summary>
        /// Raised with the selected tree node after the grid has been filtered to its rows.
        /// </summary>
        public event SetRowFilterEventHandler SetRowFilterEvent;
        /// <summary>
        /// The sender is the number of rows in the grid (int).
        /// </summary>
        public event EventHandler RowCountChanged;
        /// <summary>
        /// Raised when a column header is clicked; a handler that sorts the grid itself sets
        /// Handled, otherwise the grid is sorted by the column's values.
        /// </summary>
        public event EventHandler<BidBrowserSortDataEventArgs> SortDataEvent;
        /// <summary>
        /// Raised after the user changed the grid's data: a cell value or deleted rows.
        /// </summary>
        public event EventHandler DataUpdate;

        /// <summary>
        /// The grid's DataSourceChanged; the sender is the grid.
        /// </summary>
        public event EventHandler DataSourceChanged
        {
            add { dataGridView.DataSourceChanged += value; }
            remove { dataGridView.DataSourceChanged -= value; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Column names of the browser's table.
        /// </summary>
        public readonly string UNIQUEID = "UNIQUE_ID";
        public readonly string VIRTUAL_ROW = "IS_VIRTUAL_ROW";
        private const string ELEMENT_COLUMN = "ZALTEZAElementHid";
        private const string ROW_VISIBLE_COLUMN = "ZALTEZARowVisible_PARA";

        public DataTable _dataTable;
        /// <summary>
        /// Rows of the table listed under each tree node (not counting its child nodes).
        /// </summary>
        public Dictionary<TreeNode, List<DataRow>> _treeRows = new Dictionary<TreeNode, List<DataRow>>();
        public UIDocument _uidoc;

        /// <summary>
        /// Tree filter: field and value of each level of the selected node, from the top.
        /// </summary>
        public List<KeyValue> RowFilter = new List<KeyValue>();
        /// <summary>
        /// Grid filter: only rows whose column Key holds Value are shown.
        /// </summary>
        public List<KeyValue> RowFilterGrid = new List<KeyValue>();
        /// <summary>
        /// Sort of the grid, as "[Column] ASC" or "[Column] DESC".
        /// </summary>
        public List<string> Sort = new List<string>();
        /// <summary>
        /// Builds the tree from rows ordered by the grouping fields, so the nodes come sorted.
        /// </summary>
        public bool SortTreeView;
        /// <summary>
        /// Set by a modeless form: the browser then opens its own transaction around the model
        /// changes it makes (changed values, deleted rows).
        /// </summary>
        public bool initTransaction4Modless;
        /// <summary>
        /// The modeless transaction of a value typed into a cell, from its commit to the end of the edit.
        /// </summary>
        private Transaction _editTransaction;
        /// <summary>
        /// Builds the tree in place of the grouping by fields when set.
        /// </summary>
        public ITreeViewController treeViewController;

        public Dictionary<Element, List<Element>> ElementsDictionary;
        public Dictionary<int, int> elementSpaceDictionary;
        public DataTable ElementRelations;
        public DataTable AdditionalInfo;

        private ExternalCommandData _commandData;
        /// <summary>
        /// Names of the parameters shown as columns, in order.
        /// </summary>
        private List<string> _columns = new List<string>();
        /// <summary>
        /// The row of the browser's table behind each row of the grid's table.
        /// </summary>
        private Dictionary<DataRow, DataRow> _gridToSource = new Dictionary<DataRow, DataRow>();
        private DataTable _gridTable;
        private UiData _uiData;

        /// <summary>
        /// UI state kept by CollectUiData for SetUiData.
        /// </summary>
        private class UiData
        {
            public List<KeyValue> RowFilter;
            public List<KeyValue> RowFilterGrid;
            public List<string> Sort;
            public HashSet<string> ExpandedNodes;
        }

        #endregion

        #region Properties

        public DataTable DataTable
        {
            get { return _dataTable; }
            set { _dataTable = value; }
        }

        public DataGridView DataGridView
        {
            get { return dataGridView; }
        }

        public TreeView TreeView
        {
            get { return treeView; }
        }

        public ContextMenuStrip GridContextMenu
        {
            get { return cmGrid; }
        }

        public Button GenericButton
        {
            get { return btGeneric; }
        }

        public Button GenericButton1
        {
            get { return btGeneric1; }
        }

        #endregion

        #region Constructor

        public BidBrowserModify2()
        {
            InitializeComponent();
            if (DesignMode)
            {
                return;
            }
            Localization.SetControlsText(this);
        }

        #endregion

        #region Partial methods

        /// <summary>
        /// Adds the grouping fields of the browser's controller.
        /// </summary>
        partial void GetGroupingFields(List<string> groupingFields);

        /// <summary>
        /// Lets the user choose the grouping and keeps it through the controller.
        /// </summary>
        partial void ConfigureGrouping(ref bool configured);

        /// <summary>
        /// Draws the grid as a table in a view of the model.
        /// </summary>
        partial void DrawTable();

        #endregion

        #region Init

        /// <summary>
        /// Shows the table: every row visible again, the given parameters as columns, the tree
        /// rebuilt and its root selected.
        /// </summary>
        private void InitGrid(ExternalCommandData commandData, DataTable dataTable, List<string> selectedParameters)
        {
            _commandData = commandData;
            _uidoc = commandData != null ? commandData.Application.ActiveUIDocument : null;
            _dataTable = dataTable;
            _columns = selectedParameters != null ? new List<string>(selectedParameters) : new List<string>();

            if (_dataTable != null)
            {
                AddRowVisibleColumn();
                foreach (DataRow row in _dataTable.Rows)
                {
                    row[ROW_VISIBLE_COLUMN] = true;
                }
            }
            UpdateTree();
        }

        /// <summary>
        /// A table built without the row-visible column gets it; its empty values count as
        /// visible.
        /// </summary>
        private void AddRowVisibleColumn()
        {
            if (!_dataTable.Columns.Contains(ROW_VISIBLE_COLUMN))
            {
                DataColumn column = _dataTable.Columns.Add(ROW_VISIBLE_COLUMN, typeof(bool));
                column.DefaultValue = true;
            }
        }

        #endregion

        #region Tree

        /// <summary>
        /// Rebuilds the tree from the grouping fields and selects its root, which fills the grid.
        /// A tree view controller, when set, builds the tree instead.
        /// </summary>
        public void UpdateTree()
        {
            List<string> groupFields = new List<string>();
            GetGroupingFields(groupFields);

            treeView.AfterSelect -= treeView_AfterSelect;
            treeView.BeginUpdate();
            try
            {
                if (treeViewController != null)
                {
                    treeViewController.UpdateTree(groupFields);
                }
                else
                {
                    BuildTree(groupFields);
                }
            }
            finally
            {
                treeView.EndUpdate();
                treeView.AfterSelect += treeView_AfterSelect;
            }

            if (treeView.SelectedNode == null && treeView.Nodes.Count > 0)
            {
                treeView.SelectedNode = treeView.Nodes[0];
            }
            treeView_AfterSelect(treeView, new TreeViewEventArgs(treeView.SelectedNode));
        }

        private void BuildTree(List<string> groupFields)
        {
            _treeRows.Clear();
            treeView.Nodes.Clear();

            string rootText = Localization.GetString("globalCaptionDocument");
            if (_uidoc != null && _uidoc.Document != null && _uidoc.Document.ProjectInformation != null
                && !String.IsNullOrEmpty(_uidoc.Document.ProjectInformation.Name))
            {
                rootText = _uidoc.Document.ProjectInformation.Name;
            }
            TreeNode root = treeView.Nodes.Add(rootText);
            _treeRows.Add(root, new List<DataRow>());
            if (_dataTable == null)
            {
                return;
            }

            // Fields missing from the table are not grouped by.
            List<string> fields = groupFields.Where(f => _dataTable.Columns.Contains(f)).ToList();
            IEnumerable<DataRow> rows = _dataTable.Rows.Cast<DataRow>();
            if (SortTreeView && fields.Count > 0)
            {
                rows = _dataTable.Select("", String.Join(", ", fields.Select(f => "[" + f + "]")));
            }

            foreach (DataRow row in rows)
            {
                TreeNode parent = root;
                foreach (string field in fields)
                {
                    object value = row[field];
                    TreeNode found = null;
                    foreach (TreeNode node in parent.Nodes)
                    {
                        BidBrowserTreeViewTag tag = node.Tag as BidBrowserTreeViewTag;
                        if (tag != null && tag.FieldValue.Equals(value))
                        {
                            found = node;
                            break;
                        }
                    }
                    if (found == null)
                    {
                        // DBNull and the empty string share the "empty" caption.
                        string caption = value == null || String.IsNullOrEmpty(value.ToString())
                            ? Localization.GetString("globalCaptionEmptyPlus")
                            : value.ToString();
                        found = parent.Nodes.Add(caption);
                        found.Tag = new BidBrowserTreeViewTag(field, value, caption);
                        _treeRows.Add(found, new List<DataRow>());
                    }
                    parent = found;
                }
                _treeRows[parent].Add(row);
            }

            root.Expand();
            if (root.Nodes.Count == 1)
            {
                root.Nodes[0].Expand();
            }
            treeView.SelectedNode = root;
        }

        /// <summary>
        /// Shows the rows of the node and of the nodes below it, and keeps the node's fields and
        /// values as RowFilter.
        /// </summary>
        public void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode node = e != null ? e.Node : null;
            RowFilter = GetNodeFilter(node);
            FillGrid(node);

            if (TreeAfterSelect != null)
            {
                TreeAfterSelect(this, EventArgs.Empty);
            }
            if (SetRowFilterEvent != null)
            {
                SetRowFilterEvent(node);
            }
        }

        private static List<KeyValue> GetNodeFilter(TreeNode node)
        {
            List<KeyValue> filter = new List<KeyValue>();
            for (TreeNode n = node; n != null; n = n.Parent)
            {
                BidBrowserTreeViewTag tag = n.Tag as BidBrowserTreeViewTag;
                if (tag != null)
                {
                    filter.Insert(0, new KeyValue(tag.FieldName, ValueText(tag.FieldValue)));
                }
            }
            return filter;
        }

        private void AddNodeRows(TreeNode node, List<DataRow> rows)
        {
            List<DataRow> nodeRows;
            if (_treeRows.TryGetValue(node, out nodeRows))
            {
                rows.AddRange(nodeRows);
            }
            foreach (TreeNode child in node.Nodes)
            {
                AddNodeRows(child, rows);
            }
        }

        private static string NodePath(TreeNode node)
        {
            return node.Parent == null ? node.Text : NodePath(node.Parent) + "\\" + node.Text;
        }

        private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in AllNodes(node.Nodes))
                {
                    yield return child;
                }
            }
        }

        #endregion

        #region Grid

        /// <summary>
        /// Binds the grid to a table of the node's visible rows that pass the grid filter (all
        /// rows of the table when there is no node), sorted by Sort.
        /// </summary>
        private void FillGrid(TreeNode node)
        {
            if (_dataTable == null)
            {
                return;
            }
            List<DataRow> rows = new List<DataRow>();
            if (node != null)
            {
                AddNodeRows(node, rows);
            }
            else
            {
                rows.AddRange(_dataTable.Rows.Cast<DataRow>());
            }

            DataTable gridTable = _dataTable.Clone();
            _gridToSource.Clear();
            foreach (DataRow row in rows)
            {
                if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                {
                    continue;
                }
                if (IsRowVisible(row) && MatchFilter(row, RowFilterGrid))
                {
                    gridTable.ImportRow(row);
                    _gridToSource[gridTable.Rows[gridTable.Rows.Count - 1]] = row;
                }
            }
            gridTable.AcceptChanges();
            gridTable.DefaultView.Sort = GetSortExpression(gridTable);

            if (_gridTable != null)
            {
                _gridTable.ColumnChanged -= gridTable_ColumnChanged;
            }
            _gridTable = gridTable;
            _gridTable.ColumnChanged += gridTable_ColumnChanged;
            dataGridView.DataSource = _gridTable;
            SetColumns();

            if (RowCountChanged != null)
            {
                RowCountChanged(dataGridView.Rows.Count, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shows the chosen parameters in their order; the element, row-visible and id columns and
        /// columns holding objects stay hidden.
        /// </summary>
        private void SetColumns()
        {
            int displayIndex = 0;
            foreach (string name in _columns)
            {
                if (dataGridView.Columns.Contains(name) && IsShownColumn(dataGridView.Columns[name]))
                {
                    dataGridView.Columns[name].DisplayIndex = displayIndex++;
                }
            }
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                column.Visible = _columns.Contains(column.Name) && IsShownColumn(column);
                column.SortMode = DataGridViewColumnSortMode.Programmatic;
            }
            SetSortGlyph();
        }

        private bool IsShownColumn(DataGridViewColumn column)
        {
            if (column.Name == ELEMENT_COLUMN || column.Name == ROW_VISIBLE_COLUMN
                || column.Name == UNIQUEID || column.Name == VIRTUAL_ROW)
            {
                return false;
            }
            Type type = column.ValueType;
            return type == null || type.IsValueType || type == typeof(string);
        }

        private void dataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            SetColumns();
        }

        /// <summary>
        /// A value changed in the grid is written to the row of the browser's table too.
        /// </summary>
        private void gridTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            DataRow source;
            if (_gridToSource.TryGetValue(e.Row, out source) && source.Table.Columns.Contains(e.Column.ColumnName))
            {
                bool readOnly = source.Table.Columns[e.Column.ColumnName].ReadOnly;
                source.Table.Columns[e.Column.ColumnName].ReadOnly = false;
                source[e.Column.ColumnName] = e.ProposedValue;
                source.Table.Columns[e.Column.ColumnName].ReadOnly = readOnly;
            }
        }

        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridView.IsCurrentCellInEditMode)
            {
                _editTransaction = StartModlessTransaction("Change Value");
            }
            if (e.RowIndex >= 0 && DataUpdate != null)
            {
                DataUpdate(this, EventArgs.Empty);
            }
        }

        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            CommitModlessTransaction(_editTransaction);
            _editTransaction = null;
        }

        private static bool IsRowVisible(DataRow row)
        {
            if (!row.Table.Columns.Contains(ROW_VISIBLE_COLUMN))
            {
                return true;
            }
            object value = row[ROW_VISIBLE_COLUMN];
            return !(value is bool) || (bool)value;
        }

        private static string ValueText(object value)
        {
            return value == null || value is DBNull ? "" : value.ToString();
        }

        /// <summary>
        /// True when the row holds every value of the filter; fields missing from the table are
        /// not checked.
        /// </summary>
        private static bool MatchFilter(DataRow row, List<KeyValue> filter)
        {
            if (filter == null)
            {
                return true;
            }
            foreach (KeyValue keyValue in filter)
            {
                if (keyValue.Key != null && row.Table.Columns.Contains(keyValue.Key)
                    && ValueText(row[keyValue.Key]) != (keyValue.Value ?? ""))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when the row belongs in the grid: it holds the values of the selected tree node
        /// (RowFilter) and of the grid filter (RowFilterGrid).
        /// </summary>
        public bool CheckRowFilter(DataRow dataRow)
        {
            return MatchFilter(dataRow, RowFilter) && MatchFilter(dataRow, RowFilterGrid);
        }

        /// <summary>
        /// The row whose unique id column holds uniqueId, or null.
        /// </summary>
        public DataRow GetDataRowUniqueID(DataTable dataTable, string uniqueId)
        {
            if (dataTable == null || !dataTable.Columns.Contains(UNIQUEID))
            {
                return null;
            }
            foreach (DataRow row in dataTable.Rows)
            {
                if (row.RowState != DataRowState.Deleted && ValueText(row[UNIQUEID]) == uniqueId)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// The columns of the selected cells, in their display order.
        /// </summary>
        public List<DataGridViewColumn> GetSelectedColumns()
        {
            return dataGridView.SelectedCells.Cast<DataGridViewCell>()
                .Select(cell => cell.OwningColumn)
                .Distinct()
                .OrderBy(column => column.DisplayIndex)
                .ToList();
        }

        private List<DataGridViewRow> GetSelectedRows()
        {
            return dataGridView.SelectedCells.Cast<DataGridViewCell>()
                .Select(cell => cell.OwningRow)
                .Union(dataGridView.SelectedRows.Cast<DataGridViewRow>())
                .Distinct()
                .Where(row => !row.IsNewRow)
                .ToList();
        }

        private static DataRow GetBoundRow(DataGridViewRow row)
        {
            DataRowView view = row.DataBoundItem as DataRowView;
            return view != null ? view.Row : row.DataBoundItem as DataRow;
        }

        #endregion

        #region Filter rows

        /// <summary>
        /// Shows only the rows of the table for which showRow is true.
        /// </summary>
        public void FilterRows(ShowRow<DataRow> showRow)
        {
            FilterRows((dataRow, shown) => showRow(dataRow));
        }

        /// <summary>
        /// Shows the rows of the table for which showRow, given the row and whether it is shown
        /// now, returns true.
        /// </summary>
        public void FilterRows(Func<DataRow, bool, bool> showRow)
        {
            if (_dataTable == null)
            {
                return;
            }
            AddRowVisibleColumn();
            foreach (DataRow row in _dataTable.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    row[ROW_VISIBLE_COLUMN] = showRow(row, IsRowVisible(row));
                }
            }
            FillGrid(treeView.SelectedNode);
        }

        /// <summary>
        /// Runs action on each row of the grid.
        /// </summary>
        public void FilterRows(Action<DataGridViewRow> action)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (!row.IsNewRow)
                {
                    action(row);
                }
            }
        }

        #endregion

        #region Sort

        private string GetSortExpression(DataTable table)
        {
            if (Sort == null)
            {
                return "";
            }
            // Columns missing from the table are not sorted by.
            return String.Join(", ", Sort.Where(s => table.Columns.Contains(SortColumn(s))));
        }

        private static string SortColumn(string sort)
        {
            string column = sort.Trim();
            if (column.EndsWith(" ASC") || column.EndsWith(" DESC"))
            {
                column = column.Substring(0, column.LastIndexOf(' '));
            }
            return column.Trim('[', ']');
        }

        private void SetSortGlyph()
        {
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                column.HeaderCell.SortGlyphDirection = SortOrder.None;
            }
            if (Sort != null && Sort.Count > 0)
            {
                string name = SortColumn(Sort[0]);
                if (dataGridView.Columns.Contains(name))
                {
                    dataGridView.Columns[name].HeaderCell.SortGlyphDirection =
                        Sort[0].Trim().EndsWith(" DESC") ? SortOrder.Descending : SortOrder.Ascending;
                }
            }
        }

        /// <summary>
        /// A header click sorts by the column, ascending first and then the other way.
        /// </summary>
        private void dataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.Button != MouseButtons.Left)
            {
                return;
            }
            DataGridViewColumn column = dataGridView.Columns[e.ColumnIndex];
            ListSortDirection direction = column.HeaderCell.SortGlyphDirection == SortOrder.Ascending
                ? ListSortDirection.Descending
                : ListSortDirection.Ascending;

            BidBrowserSortDataEventArgs args = new BidBrowserSortDataEventArgs(column.Name, direction);
            if (SortDataEvent != null)
            {
                SortDataEvent(this, args);
            }
            Sort = new List<string> { "[" + column.Name + "] " + (direction == ListSortDirection.Ascending ? "ASC" : "DESC") };
            if (!args.Handled && _gridTable != null)
            {
                _gridTable.DefaultView.Sort = GetSortExpression(_gridTable);
            }
            SetSortGlyph();
        }

        #endregion

        #region UI data

        /// <summary>
        /// Keeps RowFilter, RowFilterGrid, Sort and the expanded tree nodes for SetUiData.
        /// </summary>
        public void CollectUiData()
        {
            _uiData = new UiData();
            _uiData.RowFilter = RowFilter != null ? new List<KeyValue>(RowFilter) : new List<KeyValue>();
            _uiData.RowFilterGrid = RowFilterGrid != null ? new List<KeyValue>(RowFilterGrid) : new List<KeyValue>();
            _uiData.Sort = Sort != null ? new List<string>(Sort) : new List<string>();
            _uiData.ExpandedNodes = new HashSet<string>(AllNodes(treeView.Nodes).Where(n => n.IsExpanded).Select(NodePath));
        }

        /// <summary>
        /// Applies what CollectUiData kept: expands the same nodes, selects the node of the kept
        /// RowFilter (the root when no node has it) and shows its rows sorted and filtered as kept.
        /// </summary>
        public void SetUiData()
        {
            if (_uiData == null)
            {
                return;
            }
            RowFilterGrid = new List<KeyValue>(_uiData.RowFilterGrid);
            Sort = new List<string>(_uiData.Sort);

            TreeNode selected = null;
            foreach (TreeNode node in AllNodes(treeView.Nodes))
            {
                if (_uiData.ExpandedNodes.Contains(NodePath(node)))
                {
                    node.Expand();
                }
                if (selected == null && SameFilter(GetNodeFilter(node), _uiData.RowFilter))
                {
                    selected = node;
                }
            }
            if (selected == null && treeView.Nodes.Count > 0)
            {
                selected = treeView.Nodes[0];
            }

            treeView.AfterSelect -= treeView_AfterSelect;
            treeView.SelectedNode = selected;
            treeView.AfterSelect += treeView_AfterSelect;
            treeView_AfterSelect(treeView, new TreeViewEventArgs(selected));
        }

        private static bool SameFilter(List<KeyValue> a, List<KeyValue> b)
        {
            return a.Count == b.Count
                && a.Zip(b, (x, y) => x.Key == y.Key && (x.Value ?? "") == (y.Value ?? "")).All(same => same);
        }

        #endregion

        #region Context menu

        private void cmGrid_Opening(object sender, CancelEventArgs e)
        {
            bool hasCells = dataGridView.SelectedCells.Count > 0;
            menuItemChangeValue.Enabled = hasCells && !dataGridView.ReadOnly;
            menuItemDeleteRows.Enabled = hasCells && !dataGridView.ReadOnly;
        }

        /// <summary>
        /// Asks for a value and writes it into every selected cell that is not read-only.
        /// </summary>
        public void miChangeValue_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedCells.Count == 0)
            {
                return;
            }
            // The value type is the column's: a bound cell may report only object as its own.
            FormGetValue formGetValue = new FormGetValue("Change Value", dataGridView.SelectedCells[0].OwningColumn.ValueType);
            formGetValue.ShowDialog();
            if (formGetValue.DialogResult != DialogResult.OK)
            {
                return;
            }

            Transaction transaction = StartModlessTransaction("Change Value");
            foreach (DataGridViewCell cell in dataGridView.SelectedCells.Cast<DataGridViewCell>().ToList())
            {
                if (!cell.ReadOnly)
                {
                    cell.Value = formGetValue.ReturnValue;
                }
            }
            dataGridView.EndEdit();
            CommitModlessTransaction(transaction);
        }

        /// <summary>
        /// Deletes the rows of the selected cells from the grid and the browser's table; RowDeleted
        /// is raised for each row before.
        /// </summary>
        private void miDeleteRows_Click(object sender, EventArgs e)
        {
            List<DataGridViewRow> rows = GetSelectedRows();
            if (rows.Count == 0)
            {
                return;
            }
            if (BeforeDelete != null)
            {
                BeforeDelete(this, EventArgs.Empty);
            }
            // The grid leaves its current cell (ending an edit) before its rows go.
            dataGridView.CurrentCell = null;

            Transaction transaction = StartModlessTransaction("Delete");
            foreach (DataGridViewRow gridRow in rows)
            {
                DataRow row = GetBoundRow(gridRow);
                if (row == null)
                {
                    continue;
                }
                DataRow source;
                _gridToSource.TryGetValue(row, out source);
                if (RowDeleted != null)
                {
                    RowDeleted(this, new DataRowChangeEventArgs(source ?? row, DataRowAction.Delete));
                }
                if (source != null)
                {
                    foreach (List<DataRow> nodeRows in _treeRows.Values)
                    {
                        nodeRows.Remove(source);
                    }
                    _dataTable.Rows.Remove(source);
                    _gridToSource.Remove(row);
                }
                _gridTable.Rows.Remove(row);
            }
            CommitModlessTransaction(transaction);

            if (AfterDelete != null)
            {
                AfterDelete(this, EventArgs.Empty);
            }
            if (RowCountChanged != null)
            {
                RowCountChanged(dataGridView.Rows.Count, EventArgs.Empty);
            }
            if (DataUpdate != null)
            {
                DataUpdate(this, EventArgs.Empty);
            }
        }

        private Transaction StartModlessTransaction(string name)
        {
            if (!initTransaction4Modless || _uidoc == null)
            {
                return null;
            }
            Transaction transaction = new Transaction(_uidoc.Document, name);
            transaction.Start();
            return transaction;
        }

        private static void CommitModlessTransaction(Transaction transaction)
        {
            if (transaction != null)
            {
                transaction.Commit();
            }
        }

        #endregion

        #region Buttons

        /// <summary>
        /// After the grouping is configured the tree is rebuilt and AfterConfigure, then
        /// AfterConfigureQuantity, are raised.
        /// </summary>
        private void buttonConfigureGrouping_Click(object sender, EventArgs e)
        {
            if (BeforeConfigure != null)
            {
                BeforeConfigure(this, EventArgs.Empty);
            }
            bool configured = false;
            ConfigureGrouping(ref configured);
            if (!configured)
            {
                return;
            }
            UpdateTree();
            if (AfterConfigure != null)
            {
                AfterConfigure(this, EventArgs.Empty);
            }
            if (AfterConfigureQuantity != null)
            {
                AfterConfigureQuantity(this, EventArgs.Empty);
            }
        }

        private void buttonDrawTable_Click(object sender, EventArgs e)
        {
            DrawTable();
        }

        /// <summary>
        /// Writes the shown columns and rows of the grid to a CSV file, separated by the list
        /// separator of the current culture, as Excel reads it.
        /// </summary>
        private void buttonExport2Excel_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "CSV (*.csv)|*.csv";
                dialog.DefaultExt = "csv";
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                File.WriteAllText(dialog.FileName, GetCsv(), Encoding.UTF8);
            }
        }

        private string GetCsv()
        {
            string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            List<DataGridViewColumn> columns = dataGridView.Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible)
                .OrderBy(c => c.DisplayIndex)
                .ToList();
            StringBuilder csv = new StringBuilder();
            csv.AppendLine(String.Join(separator, columns.Select(c => CsvField(c.HeaderText, separator))));
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (!row.IsNewRow)
                {
                    csv.AppendLine(String.Join(separator, columns.Select(c => CsvField(row.Cells[c.Index].FormattedValue, separator))));
                }
            }
            return csv.ToString();
        }

        private static string CsvField(object value, string separator)
        {
            string text = ValueText(value);
            if (text.Contains(separator) || text.Contains("\"") || text.Contains("\n"))
            {
                text = "\"" + text.Replace("\"", "\"\"") + "\"";
            }
            return text;
        }

        #endregion
    }
}
