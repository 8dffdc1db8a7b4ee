/*
 * Builds MigraDoc tables for a PDF register map from a flat, row-major list of cell strings,
 * sizing columns from rough character-width estimates. Text lengths are counted in character
 * units, where an uppercase letter counts 1.4 and anything else 1.0. These units are turned into
 * points using the font size and then fitted to the printable page width. Long cell text gets soft
 * hyphens so it can wrap. A cell string may carry a bookmark label after a '|', which turns the
 * cell into an internal link.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

namespace CapSense_P4_v3_0.RegisterMap
{
    public static class CyRegPdfTableGen
    {
        const double POINTS_PER_INCH = 72.0;

        // Font size in points
        static double s_fontSize = 10;

        public static void SetDefaultFontSize(double size)
        {
          s_fontSize = size;
        }

        static char[] seps = new char[] { ' ' };

        static int CalcStringSize(string word)
        {
            double sz = 0;
            foreach (char c in word)
            {
                // E.g. "ABc" adds 1.4 + 1.4 + 1.0 = 3.8, which truncates to 3.
                sz += (Char.IsUpper(c) ? 1.4 : 1.0);
            }
            return (int)sz;
        }

        /// <summary>
        /// Length of the longest space-separated word, the narrowest width a column can have
        /// without breaking a word.
        /// </summary>
        static int CalcMaxStringToken(string str)
        {
            string[] words = str.Split(seps);

            int maxTokenSize = 0;
            for (int i = 0; i < words.Length; ++i)
            {
                int tokenSize = CalcStringSize(words[i]);
                if (tokenSize > maxTokenSize)
                    maxTokenSize = tokenSize;
            }

            return maxTokenSize;
        }

        /// <summary>
        /// Data is row-major, so colIndex wraps every numCols entries. Each column's width starts
        /// as its longest entry, or its average if the longest is more than three times the
        /// average. It is raised to at least the longest word of the header and of the data. The
        /// result is converted to points; if it still does not fit the page, the averages are used
        /// instead. Fixed widths from colData then replace the computed ones.
        /// </summary>
        static int[] CalculateMaxColumnWidths(Document doc, List<CyRegPdfColumnHeaderData> colData, List<string> data)
        {
            int numCols = colData.Count;

            int[] maxColSize = new int[numCols];
            int[] avgColSize = new int[numCols];
            int[] maxTokenSize = new int[numCols];

            int colIndex = 0;

            // Calculate the Maximum and Average column widths
            foreach (string str in data)
            {
                int origSize = maxColSize[colIndex];
                int newSize = CalcStringSize(str);
                int tokSize = CalcMaxStringToken(str);

                if (newSize > origSize)
                    maxColSize[colIndex] = newSize;
                avgColSize[colIndex] += newSize;

                if (tokSize > maxTokenSize[colIndex])
                    maxTokenSize[colIndex] = tokSize;

                colIndex++;
                if (colIndex >= numCols)
                    colIndex = 0;
            }

            // Only complete rows count toward the average; e.g. 7 entries in 3 columns give 2
            // rows.
            int tableRows = numCols > 0 ? (data.Count / numCols) : 0;

            for (int i = 0; i < numCols; ++i)
            {
                avgColSize[i] = tableRows > 0 ? (int)(avgColSize[i] / tableRows) : 0;

                if (maxColSize[i] > 3 * avgColSize[i])
                    maxColSize[i] = avgColSize[i];

                int maxHeaderColSize = CalcMaxStringToken(colData[i].ColumnTitle);

                if (maxHeaderColSize > maxColSize[i])
                    maxColSize[i] = maxHeaderColSize;

                if (maxTokenSize[i] > maxColSize[i])
                    maxColSize[i] = maxTokenSize[i];
            }

            double paperPointWidth = GetPagePointWidth(doc);

            int[] outColumnWidths;
            int totalColWidth;
            ReduceColumnWidths(paperPointWidth, numCols, maxColSize, out outColumnWidths, out totalColWidth);

            // Falls back to average-based widths when the maximum-based widths do not fit the
            // page.
            if (totalColWidth > paperPointWidth)
            {
                outColumnWidths = null;
                totalColWidth = 0;
                ReduceColumnWidths(paperPointWidth, numCols, avgColSize, out outColumnWidths, out totalColWidth);
                maxColSize = outColumnWidths;
            }
            else
            {
                maxColSize = outColumnWidths;
            }

            // Override any default column widths
            for (int i = 0; i < numCols; ++i)
            {
                // A ColumnWidth of -1 means no fixed width for that column.
                if (colData[i].ColumnWidth != -1)
                    maxColSize[i] = colData[i].ColumnWidth;
            }

            double totalPoints;
            // Scale the widths to fit in the Font Size if too large for page width.
            if (totalColWidth > paperPointWidth && totalColWidth > 0)
            {
                // Scales every column by the page width over the total, minus 0.01 for margin;
                // e.g. a total of 600 points on a 468-point page gives a factor of 0.77.
                totalPoints = paperPointWidth / totalColWidth - 0.01;
                for (int i = 0; i < numCols; ++i)
                {
                    maxColSize[i] = (int)(maxColSize[i] * totalPoints);
                }
            }

            return maxColSize;
        }

        static void ReduceColumnWidths(double pagePointWidth, int numCols, int[] colWidthsIn, 
            out int[] colWidthsOut, out int totalColWidth)
        {
          colWidthsOut = new int[colWidthsIn.Length];
          totalColWidth = 0;

          // Points per character unit at the current font size; at 10 points this is 7.2, so a
          // 20-unit column becomes 144 points.
          double sizeFactor = POINTS_PER_INCH / s_fontSize;

          int totalOwned = 0;
          for (int i = 0; i < numCols; ++i)
          {
            colWidthsOut[i] = (int)(colWidthsIn[i] * sizeFactor );
          }

          // Reduce any column widths to be less than half the page width
          for (int i = 0; i < numCols; ++i)
          {
            // A column wider than half the page is cut to an equal share of the page; e.g. on a
            // 468-point page with 4 columns, a 300-point column becomes 117.
            if (colWidthsOut[i] > pagePointWidth / 2)
              colWidthsOut[i] = (int)(numCols > 0 ? pagePointWidth / numCols : 0 );

            totalOwned += colWidthsOut[i];
          }

          totalColWidth = totalOwned;
        }

        public static double GetPagePointWidth(Document doc)
        {
            Unit leftUnit = doc.DefaultPageSetup.LeftMargin;
            Unit rightUnit = doc.DefaultPageSetup.RightMargin;
            Unit pageWidth = doc.DefaultPageSetup.PageWidth;

            // Printable width in points; e.g. a 612-point page with 72-point margins on each side
            // gives 468.
            double pagePointWidth = pageWidth.Point - (leftUnit.Point + rightUnit.Point);

            return pagePointWidth;
        }

        public static int CalculateTableLeftMargin(Document doc, Table tab)
        {
            int leftMargin = 0;

            Unit tableWidth = 0;

            foreach (Column col in tab.Columns)
            {
                tableWidth += col.Width;
            }
            
            double pagePointWidth = GetPagePointWidth(doc);

            // Assume that the margins are the same on the left and right
            leftMargin = (int)(pagePointWidth - (double)tableWidth) / 2;

            if (leftMargin < 0) leftMargin = 0;

            return leftMargin;
        }

        public static Table GenerateTable(Document doc, List<CyRegPdfColumnHeaderData> colData, List<string> data)
        {
            return GenerateTable(doc, colData, data, ParagraphAlignment.Center);
        }

        /// <summary>
        /// Consumes the data list: each row is removed once it is written, so only a leftover
        /// partial row stays in the caller's list.
        /// </summary>
        public static Table GenerateTable(Document doc, List<CyRegPdfColumnHeaderData> colData, List<string> data,
            ParagraphAlignment dataAlignment)
        {
            var colBkgd = CyRegPdfConst.TABLE_COLUMN_HEADER_BACKGROUND;

            int numCols = colData.Count;

            Table table = new Table();

            table.Borders.Width = (Unit)0.5;

            int[] colWidths = CalculateMaxColumnWidths(doc, colData, data);

            int index = 0;

            foreach (CyRegPdfColumnHeaderData col in colData)
            {
                Column c = table.AddColumn();
                c.Format.Alignment = ParagraphAlignment.Center;
                c.Width = (Unit)colWidths[index++];
            }

            Row row = table.AddRow();
            row.HeadingFormat = true;

            int cellIndex = 0;
            foreach (CyRegPdfColumnHeaderData col in colData)
            {
                Cell cell = row.Cells[cellIndex++];
                // An empty or missing title is shown as "???" so the header cell is never blank.
                Paragraph passage = String.IsNullOrEmpty(col.ColumnTitle) ? cell.AddParagraph("???") : cell.AddParagraph(col.ColumnTitle);
                passage.Format.Font.Bold = true;
                cell.Shading.Color = colBkgd;
            }

            int numberOfRows = data.Count / numCols;
            for (int i = 0; i < numberOfRows; ++i)
            {
                GenerateTableRow(table, dataAlignment, data.GetRange(0, numCols), colWidths);
                data.RemoveRange(0, numCols);
            }

            int numHeaderRows = 1;
            // Boxes only the header row; the other cell borders come from the table-wide border
            // width.
            table.SetEdge(0, 0, numCols, numHeaderRows, Edge.Box, BorderStyle.Single, 0.5, Colors.Black);
            table.Format.Alignment = ParagraphAlignment.Center;

            return table;
        }

        /// <summary>
        /// Adds a soft hyphen (Unicode 173) after every underscore and a space after commas that
        /// are followed by text, so the PDF can wrap long identifiers and lists. The column width
        /// in points is converted back to character units; e.g. 144 points at font size 10 gives an
        /// interval of 20. When a run since the last space or soft hyphen reaches exactly that many
        /// characters, one more soft hyphen is inserted.
        /// </summary>
        static string SplitLongString(string str, int _interval)
        {
            string breakChar = char.ConvertFromUtf32(173);

            string oStr = str.Replace("_", "_" + breakChar);

            oStr = System.Text.RegularExpressions.Regex.Replace(oStr, @",(?<foo>\S)", @", ${foo}");

            double sizeFactor = s_fontSize / POINTS_PER_INCH;
            
            int interval = (int)(_interval * sizeFactor);

            int length = oStr.Length;
            if (length < interval)
                return oStr;

            StringBuilder sb = new StringBuilder();

            int lastBreakIndex = 0;

            for (int i = 0; i < length; ++i)
            {
                char c = oStr[i];
                if (char.IsWhiteSpace(c) || c == 173)
                    lastBreakIndex = i;

                if (i - lastBreakIndex == interval)
                {
                    sb.Append(breakChar);
                }

                sb.Append(c);
            }

            return sb.ToString();
        }

        static void GenerateTableRow(Table table, ParagraphAlignment dataAlignment, List<string> data, int[] colWidths)
        {
            Row row = null;

            int index = 0;
            int numCols = data.Count;

            foreach (string str in data)
            {
                // "text|label" makes the cell a bookmark link to label; a null entry becomes an
                // empty cell.
                string[] nStr = (str != null) ? str.Split(new char[] { '|' }) : new string[0];

                string cellText = nStr.Length >= 1 ? nStr[0] : String.Empty;
                string labelText = (nStr.Length >= 2) ? nStr[1] : null;

                // numCols is this row's own entry count, so a new table row is added only for the
                // first entry.
                int currIndex = index++ % numCols;

                if (currIndex == 0)
                {
                    row = table.AddRow();
                    row.Format.Alignment = dataAlignment;
                    row.Format.SpaceAfter = (Unit)1;

                    row.Cells[currIndex].Format.Alignment = ParagraphAlignment.Left;
                }

                int maxStrLength = CalcMaxStringToken(cellText);

                // Only text with a word longer than 15 character units gets extra break points.
                if (maxStrLength > 15)
                {
                    cellText = SplitLongString(cellText, colWidths[currIndex]);
                }

                int origLength = cellText.Length;
                // An empty trim array trims whitespace, so the count of removed leading characters
                // becomes an indent of fontSize/72 inch each; e.g. 4 spaces at 10 points gives
                // about 0.56 inch.
                cellText = cellText.TrimStart(new char[] { });
                int indent = origLength - cellText.Length;

                double ptSize = s_fontSize / POINTS_PER_INCH;
                Cell cell = row.Cells[currIndex];
                cell.Format.LeftIndent = new Unit(indent * ptSize, UnitType.Inch);

                cellText = cellText.TrimEnd(new char[] { });

                if (labelText == null)
                {
                    cell.AddParagraph(cellText);
                }
                else
                {
                    Paragraph paragraph = new Paragraph();
                    CyRegPdfUtils.GenerateBookmark(paragraph, labelText, cellText);
                    cell.Add(paragraph);
                }
            }
        }
    }
}
