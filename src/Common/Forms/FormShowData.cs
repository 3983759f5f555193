using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Ac.Mui;

namespace PelreLia.Revit.BID.LorroZo.Common.Forms
{
    /// <summary>
    /// Shows a DataView in a read-only grid with OK and Cancel. After OK the caller reads the
    /// chosen rows from dataGrid.SelectedRows; cells are found by the table's column names,
    /// since the given headers change only the header texts.
    /// </summary>
    public partial class FormShowData : Form, F1Help
    {

        #region Attributes

        /// <summary>
        /// Raised from Shown, with this form as sender, so handlers can select rows of the
        /// filled grid.
        /// </summary>
        public event EventHandler ShowDataAfterShown;

        /// <summary>
        /// Raised on every cell double-click, with the grid as sender.
        /// </summary>
        public event DataGridViewCellEventHandler ShowDataCellDoubleClick;

        /// <summary>
        /// The grid's context menu, null until InitGridContextMenuStrip is called.
        /// </summary>
        public ContextMenuStrip GridContextMenuStrip { get; private set; }

        private bool _doubleClickEnabled;

        // Column settings, applied by column index in Load.
        private bool[] _visibleColumns;
        private int[] _columnWidths;
        private string[] _headers;
        private int _frozenColumns;

        #endregion

        /// <summary>
        /// Constructor with parameters
        /// </summary>
        /// <param name="data">Rows shown, one grid column for each column of the view</param>
        /// <param name="title">Form caption</param>
        /// <param name="selectionMode">Grid selection mode</param>
        public FormShowData(DataView data, string title, DataGridViewSelectionMode selectionMode)
        {
            InitializeComponent();
            // Localization and the help handler are skipped in the designer.
            if (!this.DesignMode)
            {
                Localization.SetControlsText(this);
                this.HelpRequested += new HelpEventHandler(this.OpenHelp);
            }

            this.Text = title;
            this.dataGrid.SelectionMode = selectionMode;
            this.dataGrid.DataSource = data;
        }

        /// <summary>
        /// Constructor with column settings, applied by column index when the form loads. Each
        /// array may be null or shorter than the column list; columns past its end keep their
        /// defaults.
        /// </summary>
        /// <param name="visibleColumns">Visible flag of each column</param>
        /// <param name="columnWidths">Width of each column; a width below the column's minimum
        /// width (as 0 for a hidden column) is raised to that minimum</param>
        /// <param name="headers">Header text of each column</param>
        public FormShowData(DataView data, string title, DataGridViewSelectionMode selectionMode, bool[] visibleColumns, int[] columnWidths, string[] headers)
            : this(data, title, selectionMode)
        {
            _visibleColumns = visibleColumns;
            _columnWidths = columnWidths;
            _headers = headers;
        }

        /// <summary>
        /// Constructor with column settings and form width
        /// </summary>
        /// <param name="formWidth">Width of the form in pixels; 0 or less keeps the default
        /// width</param>
        public FormShowData(DataView data, string title, DataGridViewSelectionMode selectionMode, bool[] visibleColumns, int[] columnWidths, string[] headers, double formWidth)
            : this(data, title, selectionMode, visibleColumns, columnWidths, headers)
        {
            if (formWidth > 0)
            {
                this.Width = (int)formWidth;
            }
        }

        /// <summary>
        /// Constructor with column settings, frozen columns and form size
        /// </summary>
        /// <param name="frozenColumns">Number of columns, from the left, that stay in place when
        /// the grid scrolls sideways</param>
        /// <param name="formSize">Size of the form</param>
        public FormShowData(DataView data, string title, DataGridViewSelectionMode selectionMode, bool[] visibleColumns, int[] columnWidths, string[] headers, int frozenColumns, Size formSize)
            : this(data, title, selectionMode, visibleColumns, columnWidths, headers)
        {
            _frozenColumns = frozenColumns;
            this.Size = formSize;
        }

        /// <summary>
        /// Constructor with column settings, frozen columns, form size and context menu
        /// </summary>
        /// <param name="gridContextMenuStrip">Context menu of the grid; null gives none</param>
        public FormShowData(DataView data, string title, DataGridViewSelectionMode selectionMode, bool[] visibleColumns, int[] columnWidths, string[] headers, int frozenColumns, Size formSize, ContextMenuStrip gridContextMenuStrip)
            : this(data, title, selectionMode, visibleColumns, columnWidths, headers, frozenColumns, formSize)
        {
            if (gridContextMenuStrip != null)
            {
                this.GridContextMenuStrip = gridContextMenuStrip;
                this.dataGrid.ContextMenuStrip = gridContextMenuStrip;
            }
        }

        #region Public methods

        /// <summary>
        /// Makes a double-click on a row accept the dialog with OK, that row selected.
        /// </summary>
        public void EnableDoubleClick()
        {
            _doubleClickEnabled = true;
        }

        /// <summary>
        /// Gives the grid an empty context menu, or keeps the one it has, and returns it.
        /// </summary>
        public ContextMenuStrip InitGridContextMenuStrip()
        {
            return InitGridContextMenuStrip(this);
        }

        /// <summary>
        /// Gives the grid of the given form an empty context menu, or keeps the one it has, and
        /// returns it.
        /// </summary>
        public ContextMenuStrip InitGridContextMenuStrip(FormShowData form)
        {
            if (form.GridContextMenuStrip == null)
            {
                form.GridContextMenuStrip = new ContextMenuStrip();
                form.dataGrid.ContextMenuStrip = form.GridContextMenuStrip;
            }

            return form.GridContextMenuStrip;
        }

        #endregion

        #region Control events

        /// <summary>
        /// OK
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Cancel
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void dataGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (ShowDataCellDoubleClick != null)
            {
                ShowDataCellDoubleClick(sender, e);
            }

            // A double-click on a header (row index -1) does not accept.
            if (_doubleClickEnabled && e.RowIndex >= 0)
            {
                DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Applies the column settings. They wait for Load because Mono binds the grid again
        /// when its handle is created and makes new columns, dropping settings made before.
        /// </summary>
        private void FormShowData_Load(object sender, EventArgs e)
        {
            for (int i = 0; i < this.dataGrid.Columns.Count; i++)
            {
                DataGridViewColumn column = this.dataGrid.Columns[i];

                if (_visibleColumns != null && i < _visibleColumns.Length)
                {
                    column.Visible = _visibleColumns[i];
                }

                // A width below the column's minimum, as 0 for a hidden column, would throw.
                if (_columnWidths != null && i < _columnWidths.Length)
                {
                    column.Width = Math.Max(_columnWidths[i], column.MinimumWidth);
                }

                if (_headers != null && i < _headers.Length)
                {
                    column.HeaderText = _headers[i];
                }

                if (i < _frozenColumns)
                {
                    column.Frozen = true;
                }
            }
        }

        private void FormShowData_Shown(object sender, EventArgs e)
        {
            if (ShowDataAfterShown != null)
            {
                ShowDataAfterShown(this, EventArgs.Empty);
            }
        }

        #endregion

        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }
    }
}
