using System.Collections.Generic;

namespace PelreLia.Revit.BID.LorroZo.DrawDataTable
{
    /// <summary>
    /// What FindColumnsWidths measured: the table's width and height in display units, the column
    /// widths (measured, and with the shared offset in feet), the row heights of the whole table and
    /// of its first part, the font parameters and the data as wrapped.
    /// </summary>
    class TableDimensions
    {
        public double tableWidthMm;
        public List<double> columnWidths;
        public List<double> columnWidthsFt;
        public double tableHeightMm;
        public List<double> rowHeights;
        public List<double> rowHeightsDivided;
        public double tableOneHeightMm;
        public FontParameters fontParameters;
        public List<List<string>> data;

        public TableDimensions(double tableWidthMm, List<double> columnWidths, List<double> columnWidthsFt, double tableHeightMm,
                               List<double> rowHeights, List<double> rowHeightsDivided, double tableOneHeightMm,
                               FontParameters fontParameters, List<List<string>> data)
        {
            this.tableWidthMm = tableWidthMm;
            this.columnWidths = columnWidths;
            this.columnWidthsFt = columnWidthsFt;
            this.tableHeightMm = tableHeightMm;
            this.rowHeights = rowHeights;
            this.rowHeightsDivided = rowHeightsDivided;
            this.tableOneHeightMm = tableOneHeightMm;
            this.fontParameters = fontParameters;
            this.data = data;
        }
    }
}
