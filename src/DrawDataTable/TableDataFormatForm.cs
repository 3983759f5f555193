/*
 * Lets the user set per-column formatting for the rows of another grid, then draws those rows in a
 * new drafting view. The constructor fills the format grid with one row per source column and
 * loads the three text type lists from the active document. buttonOK_Click reads both grids, has
 * TextAndHeaderDataWrapProcessing build the header and body rows and FindColumnsWidths measure
 * them, then passes the measured data to DrawTable. DrawTable places the notes and lines from that
 * data, not from either grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.DrawDataTable
{
    /// <summary>
    /// Formats the data of a grid as a table (per column: hidden, header, alignment, wrap; the header,
    /// text and footer text types; the row height factor; split into parts of a number of rows) and
    /// draws it in a new drafting view as text notes and detail lines. The first grid row after the
    /// header is the first body row; the last grid row is the footer.
    /// </summary>
    public partial class TableDataFormatForm : Form
    {
        private DataGridView _dgData;
        private ExternalCommandData _commandData;
        private string _caption;

        public TableDataFormatForm(DataGridView dgData, ExternalCommandData commandData)
            : this(dgData, commandData, null)
        {
        }

        public TableDataFormatForm(DataGridView dgData, ExternalCommandData commandData, string caption)
        {
            InitializeComponent();
            _dgData = dgData;
            _commandData = commandData;
            _caption = caption;
            // The caption, when given, is also used by DrawTable as the name of the new view.
            if (!string.IsNullOrEmpty(caption))
                this.Text = caption;

            foreach (DataGridViewColumn column in dgData.Columns)
            {
                // Format row i describes source column i. Columns hidden in the source start with
                // Hidden checked. All seven cells are seeded here, which the casts in
                // FormattingContent rely on.
                dataGridViewFormat.Rows.Add(column.Name, !column.Visible, column.HeaderText, "Center", "Left", false, false);
            }

            List<TextNoteType> textTypes = new FilteredElementCollector(Document).OfClass(typeof(TextNoteType)).Cast<TextNoteType>().ToList();
            foreach (ComboBox comboBox in new ComboBox[] { comboBoxHeaderType, comboBoxTextType, comboBoxFooterType })
            {
                comboBox.DisplayMember = "Name";
                // Each box gets its own copy of the list. With one shared list, picking a type in
                // one box would move the selection in the other two.
                comboBox.DataSource = new List<TextNoteType>(textTypes);
            }

            // The last data row is the footer, so at most count minus one body rows can go in a
            // part. Example: 11 rows give a maximum of 10, and 0 or 1 rows give 1, which matches
            // the designer's Minimum.
            numericUpDownRows.Maximum = Math.Max(1, DataRows().Count - 1);
        }

        private Document Document
        {
            get { return _commandData.Application.ActiveUIDocument.Document; }
        }

        /// <summary>The cells of the grid's rows as text, the new row left out.</summary>
        private List<List<string>> DataRows()
        {
            List<List<string>> rows = new List<List<string>>();
            foreach (DataGridViewRow row in _dgData.Rows)
            {
                if (row.IsNewRow)
                    continue;
                // Null cells become empty strings, so measuring and drawing never see null.
                rows.Add(row.Cells.Cast<DataGridViewCell>().Select(c => c.Value == null ? "" : c.Value.ToString()).ToList());
            }
            return rows;
        }

        private List<DataFormattingSettings> FormattingContent()
        {
            List<DataFormattingSettings> formatingContent = new List<DataFormattingSettings>();
            foreach (DataGridViewRow row in dataGridViewFormat.Rows)
            {
                // The casts assume every cell still holds a value of its column's type. Only the
                // header text has a fallback.
                formatingContent.Add(new DataFormattingSettings()
                {
                    hidden = (bool)row.Cells[columnHidden.Index].Value,
                    columnHeaderName = (string)row.Cells[columnHeader.Index].Value ?? "",
                    alignment = (string)row.Cells[columnAlignment.Index].Value,
                    alignmentText = (string)row.Cells[columnAlignmentText.Index].Value,
                    wrapText = (bool)row.Cells[columnWrapText.Index].Value,
                    wrapHeaderName = (bool)row.Cells[columnWrapHeader.Index].Value
                });
            }
            return formatingContent;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Commits a cell still being edited, such as a header that was typed but not left, so
            // FormattingContent reads its value.
            dataGridViewFormat.EndEdit();
            List<DataFormattingSettings> formatingContent = FormattingContent();
            List<DataFormattingSettings> visibleContent = formatingContent.Where(f => !f.hidden).ToList();

            List<List<string>> rowData = DataRows();
            List<List<string>> data = new List<List<string>>();
            // Row 0 is the header, so source row i becomes data row i + 1. DrawTable relies on
            // this offset.
            data.Add(TextAndHeaderDataWrapProcessing.PopulateHeaderData(formatingContent));
            for (int i = 0; i < rowData.Count; i++)
            {
                data.Add(TextAndHeaderDataWrapProcessing.PopulateTextData(rowData, i, formatingContent));
            }

            TableTextTypes tableTextTypes = new TableTextTypes((TextNoteType)comboBoxHeaderType.SelectedItem, (TextNoteType)comboBoxTextType.SelectedItem, (TextNoteType)comboBoxFooterType.SelectedItem);
            int rowsNumber = (int)numericUpDownRows.Value;
            bool divide = checkBoxDivide.Checked;

            TableDimensions dimensions;
            using (Graphics graphics = _dgData.CreateGraphics())
            {
                // The row height factor is passed as the raw text of the box. The graphics come
                // from the source grid and are disposed once measuring ends.
                dimensions = FindColumnsWidths.calculateTableDimmensions(Document, graphics, data, tableTextTypes, textBoxRowHeight.Text, rowsNumber, divide, visibleContent);
            }

            // Without a split, rowsInPart is the number of body rows, so one part holds every row
            // after the header. Example: a header plus 11 rows gives 11.
            DrawTable(dimensions, tableTextTypes,
                      PopulateAlignmentSettings.PopulateAlignmentSettingsForHeaders(formatingContent),
                      PopulateAlignmentSettings.PopulateAlignmentSettingsForText(formatingContent),
                      divide ? rowsNumber : dimensions.data.Count - 1);

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Draws the table in a new drafting view: the header on top of each part, parts of
        /// rowsInPart body rows side by side, each cell's text in a note of the row's text type,
        /// a line under every row and between the columns.
        /// </summary>
        private void DrawTable(TableDimensions dimensions, TableTextTypes tableTextTypes, List<int> headerAlignment, List<int> textAlignment, int rowsInPart)
        {
            Document document = Document;
            ViewDrafting view = document.Create.NewViewDrafting();
            if (!string.IsNullOrEmpty(_caption))
                view.Name = _caption;

            List<List<string>> data = dimensions.data;
            List<double> widths = dimensions.columnWidthsFt;
            double tableWidth = widths.Sum();
            double partOffset = 0;
            int lastRow = data.Count - 1;

            // Parts start at row 1 and step by rowsInPart, and each part repeats row 0 on top.
            // Example: lastRow 7 and rowsInPart 3 give parts 1–3, 4–6 and 7. rowsInPart must be at
            // least 1 whenever there are body rows, or the loop never advances.
            for (int first = 1; first <= lastRow; first += rowsInPart)
            {
                List<int> rows = new List<int>() { 0 };
                for (int r = first; r < first + rowsInPart && r <= lastRow; r++)
                    rows.Add(r);

                double y = 0;
                DrawLine(view, new XYZ(partOffset, y, 0), new XYZ(partOffset + tableWidth, y, 0));
                foreach (int r in rows)
                {
                    // Only the last data row gets the footer type, so in a split table it appears
                    // only in the final part.
                    TextNoteType type = r == 0 ? tableTextTypes.headerType : (r == lastRow ? tableTextTypes.footerType : tableTextTypes.textType);
                    List<int> alignment = r == 0 ? headerAlignment : textAlignment;
                    double x = partOffset;
                    for (int j = 0; j < widths.Count; j++)
                    {
                        // The stored int is cast directly to TextAlignFlags, so the alignment
                        // lists must hold those flag values. Columns beyond the list fall back to
                        // left.
                        TextAlignFlags align = j < alignment.Count ? (TextAlignFlags)alignment[j] : TextAlignFlags.TEF_ALIGN_LEFT;
                        // The note's anchor follows its alignment. Example: x 2 and width 1 give
                        // 2.5 for center, 3 for right and 2 for left.
                        double textX = align == TextAlignFlags.TEF_ALIGN_CENTER ? x + widths[j] / 2 : (align == TextAlignFlags.TEF_ALIGN_RIGHT ? x + widths[j] : x);
                        // Top alignment hangs the text down from the row's top line y. data[r]
                        // needs at least widths.Count entries, one per drawn column.
                        TextNote note = document.Create.NewTextNote(view, new XYZ(textX, y, 0), XYZ.BasisX, XYZ.BasisY, widths[j], align | TextAlignFlags.TEF_ALIGN_TOP, data[r][j]);
                        // Without a chosen type, the note keeps the type it was created with.
                        if (type != null)
                            note.TextNoteType = type;
                        x += widths[j];
                    }
                    // Rows grow downward. Heights come from rowHeights, indexed by data row, so
                    // the header's height is reused in every part.
                    y -= dimensions.rowHeights[r];
                    DrawLine(view, new XYZ(partOffset, y, 0), new XYZ(partOffset + tableWidth, y, 0));
                }

                // Vertical lines run from the part's top at 0 to its bottom y: one at the left
                // border and one after each column.
                double x2 = partOffset;
                DrawLine(view, new XYZ(x2, 0, 0), new XYZ(x2, y, 0));
                foreach (double width in widths)
                {
                    x2 += width;
                    DrawLine(view, new XYZ(x2, 0, 0), new XYZ(x2, y, 0));
                }
                // The next part starts to the right, leaving a gap of a tenth of the table width.
                // Example: a 5 ft table puts part two at 5.5.
                partOffset += tableWidth * 1.1;
            }
        }

        private void DrawLine(Autodesk.Revit.DB.View view, XYZ start, XYZ end)
        {
            // A bound line is built from the two points and drawn as a detail curve in the given
            // view.
            Document.Create.NewDetailCurve(view, _commandData.Application.Application.Create.NewLineBound(start, end));
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
