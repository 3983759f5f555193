/*
 * Measures a table given as rows of strings and returns its column widths, row heights and overall
 * sizes. The first row is the header, the last row is the footer, and the rows between are body
 * cells. Text is measured with GDI+ fonts built from the font name and size of three Revit text
 * types. A padding equal to the largest of three size-based coefficients is added to widths. While
 * measuring, body cells and headers may be split onto two lines at the space nearest their middle,
 * and a split cell is joined again when its one-line form fits the final width. These edits are
 * made in the caller's data lists, which are also handed back inside the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Common;

namespace PelreLia.Revit.BID.LorroZo.DrawDataTable
{
    class FindColumnsWidths
    {

        /// <summary>
        /// Preconditions: data has at least two rows, each as long as the first, and
        /// formatingContent has an entry per column. When divide is true, rowsNumber + 1 must not
        /// exceed the number of rows. Otherwise an index lookup throws, or Max throws on an empty
        /// list of body widths.
        /// </summary>
        public static TableDimensions calculateTableDimmensions(Document document,Graphics datagridGraphics, List<List<string>> data, TableTextTypes tableTextTypes, string rowHeightFactor, int rowsNumber, bool divide, List<DataFormattingSettings> formatingContent)
        {
            // This is the same list object as data, not a copy, so the header-row height check
            // below sees any header splits made while measuring widths.
            List<List<string>> dataNotDivided = data;

            double rowHeight = 0f;
            // If the factor does not parse, TryParse leaves rowHeight at 0. Every body and footer
            // row height then becomes 0, and only the header row adds to the table height.
            double.TryParse(rowHeightFactor, out rowHeight);

            int columnsNumber = data[0].Count();
            int datalistRowsNumber = data.Count();
            string headerFontFamilyName = "";
            string cellFontFamilyName = "";
            string footerFontFamilyName = "";

            double headerTxtSize = tableTextTypes.headerType.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble();
            headerFontFamilyName = tableTextTypes.headerType.get_Parameter(BuiltInParameter.TEXT_FONT).AsString();
            double cellTxtSize = tableTextTypes.textType.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble();
            cellFontFamilyName = tableTextTypes.textType.get_Parameter(BuiltInParameter.TEXT_FONT).AsString() ;
            double footerTxtSize = tableTextTypes.footerType.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble();
            footerFontFamilyName = tableTextTypes.footerType.get_Parameter(BuiltInParameter.TEXT_FONT).AsString();


            // Each text size gives a base coefficient and an SW coefficient that adds a second
            // size-based term to it. The largest SW coefficient is the padding added to measured
            // widths throughout the method.
            double headerCoefficient = headerTxtSize / 11.824324324324325 ;
            double headerCoefficientSW = headerTxtSize / 3.82513661202186 + headerCoefficient;
            double cellCoefficient = cellTxtSize / 11.070671378091873;
            double cellCoefficientSW = cellTxtSize / 3.587240356083086  + cellCoefficient;
            double footerCoefficient = footerTxtSize / 11.93617021276595;
            double footerCoefficientSW = footerTxtSize / 3.844074939959531 + footerCoefficient;
            double maximumCellOffsetСoefficient = 0;
            List<double> linearCoefficients = new List<double>(3);
            linearCoefficients.Add(headerCoefficientSW);
            linearCoefficients.Add(cellCoefficientSW);
            linearCoefficients.Add(footerCoefficientSW);
            maximumCellOffsetСoefficient = linearCoefficients.Max();

            FontParameters fontParameters = new FontParameters(cellTxtSize, headerTxtSize, footerTxtSize, 
                                                                headerCoefficient, headerCoefficientSW,
                                                                cellCoefficient,cellCoefficientSW,
                                                                footerCoefficient,footerCoefficientSW,maximumCellOffsetСoefficient);

            
            List<double> columnWidths = new List<double>(columnsNumber);            

            // Each font takes its Revit text size, cast to float, as its em-size.
            Font headerFont = new Font(headerFontFamilyName, (float)headerTxtSize);           
            Font cellFont = new Font(cellFontFamilyName, (float)cellTxtSize);
            Font footerFont = new Font(footerFontFamilyName, (float)footerTxtSize);            
                List<double> columnValues = new List<double>();
                columnValues.Clear();
                // Each column is handled in two passes. The first may split body cells and the
                // header. The second measures again from the texts as they now stand and settles
                // the column width.
                for (int j = 0; j < columnsNumber; j++)
                {                   
                        columnValues.Clear();
                        double headerWidth = datagridGraphics.MeasureString(formatingContent[j].columnHeaderName, headerFont).Width;
                        // headerWidthW is the header text in the header font, and footerWidthW is
                        // the last row in the footer font. Body widths in the cell font, with
                        // padding, go to columnValues.
                        double headerWidthW = datagridGraphics.MeasureString(data[0][j], headerFont).Width;

                        double footerWidthW = datagridGraphics.MeasureString(data[datalistRowsNumber - 1][j], footerFont).Width;

                        for (int k = 1; k < datalistRowsNumber; k++)
                        {                            
                                columnValues.Add(datagridGraphics.MeasureString(data[k][j], cellFont).Width + maximumCellOffsetСoefficient);
                                if (formatingContent[j].wrapText)
                                {
                                    // A body cell is split only when column wrapping is on, it is
                                    // wider than the header text, and it has no line break yet, so
                                    // a cell is split at most once. After a split, every body
                                    // width in the column is measured again.
                                    if (datagridGraphics.MeasureString(data[0][j], headerFont).Width < datagridGraphics.MeasureString(data[k][j], cellFont).Width && (data[k][j].IndexOf('\n') < 0))
                                    {
                                        data[k][j] = WrapText(data[k][j]);
                                        columnValues.Clear();
                                        // Only the Max of columnValues is read, so rows added
                                        // again as the outer loop continues do not change the
                                        // result.
                                        for (int t = 1; t < datalistRowsNumber; t++)
                                        {
                                            columnValues.Add(datagridGraphics.MeasureString(data[t][j], cellFont).Width+ maximumCellOffsetСoefficient);
                                        }
                                    }
                                }
                        }

                        // When the header text is the widest, the header may be split. Otherwise
                        // the header width is raised to the wider of body and footer.
                        if (headerWidthW > columnValues.Max() && headerWidthW > footerWidthW)
                        {
                                if (formatingContent[j].wrapHeaderName)
                                {                               
                                    data[0][j] = WrapText(data[0][j]);
                                    headerWidthW = datagridGraphics.MeasureString(data[0][j], headerFont).Width;
                                          

                                if (headerWidthW < columnValues.Max() && columnValues.Max() > footerWidthW)
                                {
                                    headerWidthW = columnValues.Max() + maximumCellOffsetСoefficient;
                                }                                   
                                else if (headerWidthW < footerWidthW && columnValues.Max() < footerWidthW)
                                {
                                    footerWidthW = footerWidthW + maximumCellOffsetСoefficient;
                                    headerWidthW = footerWidthW;
                                }
                            }
                        }
                        else if (headerWidthW < columnValues.Max() || headerWidthW < footerWidthW)
                        {
                            if (columnValues.Max() > footerWidthW)
                            {
                                headerWidthW = columnValues.Max() + maximumCellOffsetСoefficient;

                            }
                            else if (columnValues.Max() < footerWidthW)
                            {
                                footerWidthW = footerWidthW + maximumCellOffsetСoefficient;
                                headerWidthW =  footerWidthW ; 
                            }
                            else
                            {
                                headerWidthW = footerWidthW + maximumCellOffsetСoefficient;
                            }                            
                    }
                        columnValues.Clear();

                        // The header and footer widths are measured afresh here, so only the text
                        // changes made by the first pass carry into this pass.
                        headerWidthW = datagridGraphics.MeasureString(data[0][j], headerFont).Width;

                        footerWidthW = datagridGraphics.MeasureString(data[datalistRowsNumber - 1][j], footerFont).Width;

                        for (int k = 1; k < datalistRowsNumber; k++)
                        {                           
                                columnValues.Add(datagridGraphics.MeasureString(data[k][j], cellFont).Width + maximumCellOffsetСoefficient);
                                if (formatingContent[j].wrapText)
                                {
                                    if (datagridGraphics.MeasureString(data[0][j], headerFont).Width < datagridGraphics.MeasureString(data[k][j], cellFont).Width && (data[k][j].IndexOf('\n') < 0))
                                    {
                                        data[k][j] = WrapText(data[k][j]);
                                        columnValues.Clear();
                                        for (int t = 1; t < datalistRowsNumber; t++)
                                        {
                                            columnValues.Add(datagridGraphics.MeasureString(data[t][j], cellFont).Width + maximumCellOffsetСoefficient);
                                        }
                                    }
                                }
                        }

                        // Here the header is split only when it has no line break yet. After a
                        // split its width is measured again, and a wider body or footer plus
                        // padding is used instead. If wrapping the header is off, the raw header
                        // width is kept without padding.
                        if (headerWidthW > columnValues.Max()  && headerWidthW > footerWidthW)
                        {
                            if (formatingContent[j].wrapHeaderName && data[0][j].IndexOf('\n') < 0)
                            {
                                data[0][j] = WrapText(data[0][j]);

                                headerWidthW = datagridGraphics.MeasureString(data[0][j], headerFont).Width;                              

                                if (headerWidthW < columnValues.Max() && columnValues.Max() > footerWidthW)
                                {
                                    
                                    headerWidthW = columnValues.Max() + maximumCellOffsetСoefficient;
                                }
                                else if (headerWidthW < footerWidthW && columnValues.Max() < footerWidthW)
                                {
                                    footerWidthW = footerWidthW + maximumCellOffsetСoefficient;
                                    headerWidthW = footerWidthW;
                                }
                            }
                        }
                        else if (headerWidthW < columnValues.Max()  ||  headerWidthW < footerWidthW)
                        {
                            if (columnValues.Max() > footerWidthW)
                            {
                                headerWidthW = columnValues.Max() + maximumCellOffsetСoefficient;

                            }
                            else if (columnValues.Max()  <  footerWidthW)
                            {
                                footerWidthW = footerWidthW + maximumCellOffsetСoefficient;
                                headerWidthW = footerWidthW ;
                            }
                            else
                            {
                                headerWidthW = footerWidthW + maximumCellOffsetСoefficient;
                            }
                    }

                        // Once the width is fixed, any row below the header (footer included) with
                        // a line break past its first character is joined back with spaces. The
                        // joined text is kept only when it is narrower in the cell font than the
                        // column width.
                        for (int r = 1; r < datalistRowsNumber; r++)
                        {
                            string s = data[r][j];
                            if (s.IndexOf('\n') > 0)
                            {
                                string ss = s.Replace('\n', ' ');
                                if (headerWidthW > datagridGraphics.MeasureString(ss, cellFont).Width)
                                {
                                    data[r][j] = ss;
                                }
                            }
                        }
                        
                        // columnWidths keeps the width without the final padding. The per-column
                        // list below adds the padding once more, so the 62 of the example becomes
                        // 64 there.
                        columnWidths.Add(headerWidthW);
                        columnValues.Clear();
                        headerWidthW = 0;
            }

            List<double> columnWidthsLocal_ft = new List<double>();
            int columnsNumberLoc = columnWidths.Count();
            for (int i = 0; i < columnsNumberLoc; i++)
            {
                columnWidthsLocal_ft.Add(columnWidths[i] + maximumCellOffsetСoefficient);
            }

            // The total width is converted as a length with MyUnit.CovertFromAPI and rounded to
            // one decimal. The height totals below are rounded to two.
            double tableWidthFt = columnWidthsLocal_ft.Sum();
            double tableWidthMm = MyUnit.CovertFromAPI(document, UnitType.UT_Length, tableWidthFt);
            double tableWidthFullMm = Math.Round(tableWidthMm, 1);


            List<double> rowwHeights = new List<double>();
            if (columnsNumber > 0)
            {
                for (int i = 0; i < datalistRowsNumber; i++)
                {
                    List<double> cellHeights = new List<double>();
                    for (int j = 0; j < columnsNumber; j++)
                    {
                        // Header cells are twice the header text size high, or four times it when
                        // the header has a line break past its first character. The row height
                        // factor is not applied to them.
                        if (i == 0)
                        {
                            if (dataNotDivided[i][j].IndexOf('\n') > 0)
                            {
                                cellHeights.Add(2 * headerTxtSize * 2);
                            }
                            else
                            {
                                cellHeights.Add(headerTxtSize * 2);
                            }
                        }
                        else if (i == datalistRowsNumber - 1)
                        {
                            // Footer and body cells are the text size times the row factor,
                            // doubled when column wrapping is on and the text has a line break.
                            // Example: size 0.01 and factor 1.5 give 0.015, or 0.03 when split.
                            if (formatingContent[j].wrapText)
                            {
                                if (data[i][j].IndexOf('\n') > 0)
                                {
                                    cellHeights.Add(footerTxtSize * 2 * rowHeight);
                                }
                                else
                                {
                                    cellHeights.Add(footerTxtSize * rowHeight);
                                }
                            }
                            else
                            {
                              cellHeights.Add(footerTxtSize * rowHeight);
                            }
                        }
                        else
                        {
                            if (formatingContent[j].wrapText)
                            {
                                if (data[i][j].IndexOf('\n') > 0)
                                {
                                    cellHeights.Add(cellTxtSize * 2 * rowHeight);
                                }
                                else
                                {
                                    cellHeights.Add(cellTxtSize * rowHeight);
                                }
                            }
                            else
                            {
                                cellHeights.Add(cellTxtSize * rowHeight);
                            }
                        }
                    }

                    // Each row takes the height of its tallest cell.
                    rowwHeights.Add(cellHeights.Max());
                }
            }

            List<double> rowwHeightsDevided = new List<double>();
            // When divide is set, the first table piece is the header plus rowsNumber rows, and
            // its height is summed separately. Otherwise this list stays empty and its sum is 0
            // before conversion.
            if (columnsNumber > 0 && divide == true)
            {
                for (int i = 0; i < rowsNumber +1 ; i++)
                {
                    rowwHeightsDevided.Add(rowwHeights[i]);
                }
            }

            double tableHeightFt = rowwHeights.Sum() ;
            double tableWidthFtMm = MyUnit.CovertFromAPI(document, UnitType.UT_Length, tableHeightFt);
            double tableHfullMm = Math.Round(tableWidthFtMm,2);

            double tableOneHeightFt = rowwHeightsDevided.Sum();
            double tableOneHeightFtMm = MyUnit.CovertFromAPI(document, UnitType.UT_Length, tableOneHeightFt);
            double tableOneHfullMm = Math.Round(tableOneHeightFtMm, 2);
            // The returned dimensions carry the data lists as edited above.
            TableDimensions tableDimmensions = new TableDimensions(tableWidthFullMm, columnWidths, columnWidthsLocal_ft, (double)tableHfullMm, rowwHeights, rowwHeightsDevided, tableOneHfullMm, fontParameters,data);
       

            return tableDimmensions;
        }
        /// <summary>
        /// Splits text at the space nearest its middle index, ceil(length / 2), by replacing that
        /// space with a line break. Text is returned unchanged when it is empty, already has a line
        /// break, or has no space (or its first space is at index 0).
        /// </summary>
        private static string WrapText(string text)
        {
            string result = string.Empty;

            int lineLenth = text.Length;
            int i = (int)Math.Ceiling(lineLenth / 2.0);
            int wrapPoint = 0;
            int i2 = int.MaxValue;
            if (!string.IsNullOrEmpty(text) && text.IndexOf(' ')>0 && text.IndexOf('\n')<0)
            {
                // The left scan ends on the last space at or before the middle, which is the
                // nearest on that side. The right scan replaces it only with a strictly nearer
                // space, so ties go to the left. The two scans cover every index, so the chosen
                // point is always a space.
                for (int j = 0; j <= i; j++)
                {
                    if (text[j] == ' ')
                    {
                        wrapPoint = j;
                        int num3 = (int)Math.Abs((int)(i - wrapPoint));
                        if (num3 < i2)
                        {
                            i2 = num3;
                        }
                    }
                }
                for (int k = lineLenth - 1; k >= i; k--)
                {
                    if (text[k] == ' ')
                    {
                        int num5 = k;
                        int num6 = (int)Math.Abs((int)(num5 - i));
                        if (num6 < i2)
                        {
                            i2 = num6;
                            wrapPoint = num5;
                        }
                    }
                }
                // Example: "ab cd ef" has length 8 and middle 4. Its spaces at 2 and 5 lie 2 and 1
                // away, so 5 is chosen and the result is "ab cd" and "ef" on two lines.
                result = text.Substring(0, wrapPoint) + '\n' + text.Substring(wrapPoint + 1);
            }
            else
            {
                result = text;
            }

            return result;
        }
    }
}
