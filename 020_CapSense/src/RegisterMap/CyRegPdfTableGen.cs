using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;


namespace CapSense.RegisterMap
{
    /// <summary>
    /// Static helpers that turn a flat, row-major list of cell strings into a MigraDoc table whose
    /// column widths are estimated from the text and fitted to the page width.
    /// </summary>
    public static class CyRegPdfTableGen
    {
        private const double POINTS_PER_INCH = 72.0;

        /// <summary>
        /// Shared by every table built afterwards, since it is static; changing it through
        /// SetDefaultFontSize affects all later width and indent calculations.
        /// </summary>
        private static double s_fontSize = 10.0;
        private static char[] seps = { ' ' };

        /// <summary>
        /// Set default font-size for tables to given size (in points)
        /// </summary>
        /// <param name="size">font size in points</param>
        public static void SetDefaultFontSize(double size)
        {
            s_fontSize = size;
        }

        /// <summary>
        /// Approximate the number of character it would take to draw a string on an image.  Uppercase letters are weighted more heavily than lower
        /// case letters.
        /// </summary>
        /// <param name="word">String to calculate size for</param>
        /// <returns></returns>
        private static int CalcStringSize(string word)
        {
            double size = 0;
            if (string.IsNullOrEmpty(word))
            {
                return (int)size;
            }

            foreach (char c in word)
            {
                // Uppercase letters count as 1.4 and others as 1.0, and the sum is truncated, so
                // "ABc" scores 3.8 and returns 3.
                size += (Char.IsUpper(c) ? 1.4 : 1.0);
            }

            return (int)size;
        }

        /// <summary>
        /// Finds the size of the space-separated token that takes up the most room
        /// </summary>
        /// <param name="str">String to calculate size for</param>
        /// <returns></returns>
        private static int CalcMaxStringToken(string str)
        {
            // Only the space character separates tokens, so tabs and other whitespace stay inside
            // a token.
            string[] tokens = str.Split(seps);
            int maxStringToken = 0;

            for (int i = 0; i < tokens.Length; i++)
            {
                int tokenSize = CalcStringSize(tokens[i]);
                if (tokenSize > maxStringToken)
                {
                    maxStringToken = tokenSize;
                }
            }

            return maxStringToken;
        }

        /// <summary>
        /// Calculates the maximum relative size of any given column in the given list of strings by analyzing which string in that column
        /// takes up the largest single area.  
        /// </summary>
        /// <param name="doc">Document whose page setup limits the table width</param>
        /// <param name="colData">Column Header information needed to obtain font information and column header string</param>
        /// <param name="data">List of data strings to be displayed</param>
        /// <returns>Array, where each element is an integer representing the maximum relative size of a single column</returns>
        private static int[] CalculateMaxColumnWidths(Document doc, List<CyRegPdfColumnHeaderData> colData, List<string> data)
        {
            int cols = colData.Count;
            int[] max = new int[cols];
            int[] avg = new int[cols];
            int[] strMax = new int[cols];
            int colCount = 0;

            /* Straighten out the relative sizes since string that contain upper case letters take up a lot more space that strings
             * that contain all lower case letters
             */
            foreach (string s in data)
            {
                // Data is read row-major, so colCount cycles from 0 to cols-1 and each string is
                // credited to its column. A trailing partial row is still counted here but is
                // never drawn.
                int currentMax = max[colCount];
                int size = CalcStringSize(s);
                int strSize = CalcMaxStringToken(s);
                if (size > currentMax)
                {
                    max[colCount] = size;
                }
                avg[colCount] += size;
                if (strSize > strMax[colCount])
                {
                    strMax[colCount] = strSize;
                }
                if (++colCount >= cols)
                {
                    colCount = 0;
                }
            }

            // Integer division drops a trailing partial row. With zero columns, numRows is 0,
            // which prevents a divide by zero below.
            int numRows = ((cols > 0) ? (data.Count / cols) : 0);

            // find average row lenght
            for (int i = 0; i < cols; i++)
            {
                avg[i] = ((numRows > 0) ? (avg[i] / numRows) : 0);
            }

            /* Now make sure the column header doesn't force a wider column
             * than what was calculated above.  
             */
            for (int i = 0; i < cols; i++)
            {
                // make sure the widest string doesn't take too much 
                // space, leaving other columns small..
                if (max[i] > (3 * avg[i]))
                {
                    // A single outlier more than three times the column average falls back to the
                    // average, so one long cell does not starve the other columns. For example, a
                    // max of 40 with an average of 10 becomes 10.
                    max[i] = avg[i];
                }
                
                int temp = CalcMaxStringToken(colData[i].ColumnTitle);
                if (temp > max[i])
                {
                    max[i] = temp;
                }

                // max string token size can be bigger than just substring of
                // a string so must take this into account too..
                if (strMax[i] > max[i])
                {
                    max[i] = strMax[i];
                }
            }

            // Printable width is the page width minus both margins, in points.
            double pagePointWidth = GetPagePointWidth(doc);
            int[] newMax = null;
            int newTotMax = 0;
            ReduceColumnWidths(pagePointWidth, cols, max, out newMax, out newTotMax);

            // If the max-based widths still overflow the page, the averages are scaled instead.
            // newTotMax then holds the average-based total for the final scaling step.
            if (newTotMax > pagePointWidth)
            {
                newMax = null;
                newTotMax = 0;
                ReduceColumnWidths(pagePointWidth, cols, avg, out newMax, out newTotMax);
                max = newMax;
            }
            else
                max = newMax;

            // A fixed ColumnWidth, meaning anything other than -1, overrides the computed width.
            // However, newTotMax still reflects the computed widths.
            for (int i = 0; i < cols; i++)
            {
                // Use the fixed column width where colData gives one
                if (colData[i].ColumnWidth != -1)
                {
                    max[i] = colData[i].ColumnWidth;
                }
            }
            
            if (newTotMax > pagePointWidth && newTotMax > 0)
            {
                // The extra 0.01 keeps the scaled sum just under the page width after truncation.
                // For example, a page width of 468 against a total of 600 gives 0.77.
                double wScale = (pagePointWidth / newTotMax) - 0.01;
                for (int i = 0; i < cols; i++) 
                { 
                    max[i] = (int)(max[i] * wScale);
                }
            }

            return max;
        }

        /// <summary>
        /// Adjust column widths so that the table fits within the page without wrapping and each
        /// cell on screen is roughly 1*fontSize x 1*fontSize.  Width is limited to 50% of the page.
        /// </summary>
        /// <param name="pagePointWidth">width of the page</param>
        /// <param name="numCols">number of columns in data being displayed</param>
        /// <param name="colWidthsIn">input column widths</param>
        /// <param name="colWidthsOut">output column widths</param>
        /// <param name="totalColWidth">sum of the output column widths</param>
        private static void ReduceColumnWidths(double pagePointWidth, int numCols, int[] colWidthsIn, out int[] colWidthsOut, out int totalColWidth)
        {
            colWidthsOut = new int[colWidthsIn.Length];
            totalColWidth = 0;

            // This converts character counts to points at 72 / fontSize. At the 10pt default, the
            // factor is 7.2, so 10 characters become 72 points.
            double fontScale = POINTS_PER_INCH / s_fontSize;
            int startX = 0;

            for (int i = 0; i < numCols; i++)
            {
                colWidthsOut[i] = (int)(colWidthsIn[i] * fontScale);
            }

            for (int i = 0; i < numCols; i++)
            {
                // limit column width to 1/2 the page
                if (colWidthsOut[i] > pagePointWidth / 2)
                {
                    // An over-wide column is set to an even share of the page rather than to half
                    // of it. Six columns on a 468pt page give 78 each.
                    colWidthsOut[i] = (int)((numCols > 0) ? pagePointWidth / numCols : 0);
                }

                startX += colWidthsOut[i];
            }

            totalColWidth = startX;
        }


        public static double GetPagePointWidth(Document doc)
        {
            Unit left = doc.DefaultPageSetup.LeftMargin;
            Unit right = doc.DefaultPageSetup.RightMargin;
            Unit width = doc.DefaultPageSetup.PageWidth;
            double pagePointWidth = (width.Point - (left.Point + right.Point));

            return pagePointWidth; 
        }

        /// <summary>
        /// Return the left margin that centers the table inside the section.
        /// </summary>
        /// <param name="doc">doc where to add columns</param>
        /// <param name="tab">Table object to add columns to</param>
        /// <returns></returns>
        public static int CalculateTableLeftMargin(Document doc, Table tab)
        {
            int result = 0;
            Unit tableWidth = 0;
            foreach(Column col in tab.Columns)
            {
                tableWidth += col.Width;
            }
            
            double pagePointWidth = GetPagePointWidth(doc);
            // Centering uses half of the leftover width. A table wider than the page yields 0,
            // never a negative margin.
            result = (int)(pagePointWidth - tableWidth)/2;

            if (result < 0)
                result = 0;

            return result;
        }

        /// <summary>
        /// Generate a PDF Table from the given list of Header Column Data and Table Data
        /// </summary>
        /// <param name="doc">doc where to add columns</param>
        /// <param name="colData">List of Column header data for the table</param>
        /// <param name="data">List of table data</param>
        /// <returns>Table object</returns>
        public static Table GenerateTable(Document doc, List<CyRegPdfColumnHeaderData> colData, List<string> data)
        {
            return GenerateTable(doc, colData, data, ParagraphAlignment.Center);
        }

        public static Table GenerateTable(Document doc, List<CyRegPdfColumnHeaderData> colData, List<string> data, ParagraphAlignment dataAlignment)
        {
            Color backgroungColor = CyRegPdfConst.TABLE_COLUMN_HEADER_BACKGROUND;
            int cols = colData.Count;
            Table table = new Table();

            // Set the table border width
            table.Borders.Width = 0.5;

            // Find the max column widths for table generation
            int[] colWidths = CalculateMaxColumnWidths(doc, colData, data);
            int colCount = 0;

            // Make sure the columns are the proper size
            // Use variable width column widths based on column data
            foreach (CyRegPdfColumnHeaderData h in colData)
            {   
                Column col = table.AddColumn();
                col.Format.Alignment = ParagraphAlignment.Center;
                col.Width = colWidths[colCount++];
            }

            // Setup the header data
            Row row = table.AddRow();

            // Row is a heading
            row.HeadingFormat = true;

            // keep track of the current column Parameters
            int c = 0;
            // keep track of the row
            int cRow = 1;

            foreach (CyRegPdfColumnHeaderData h in colData)
            {
                Cell currentCell = row.Cells[c++];
                // An empty title still gets a placeholder paragraph, so every header cell has
                // content to shade and bold.
                Paragraph p = ((!String.IsNullOrEmpty(h.ColumnTitle)) ? currentCell.AddParagraph(h.ColumnTitle) : currentCell.AddParagraph("???"));
                p.Format.Font.Bold = true;
                currentCell.Shading.Color = backgroungColor;
            }

            // Add the value data

            // Get total number of rows to generate
            int numRows = data.Count / cols;    // Integer Division

            // Generate each row
            for (int i = 0; i < numRows; i++)
            {
                // This consumes the caller's list: each pass takes the first cols items and
                // removes them, so data is empty of full rows after the call.
                GenerateTableRow(table, dataAlignment, data.GetRange(0, cols), colWidths);
                data.RemoveRange(0, cols);
            }

            // The box is drawn around the header row only, where cRow is 1; the data rows rely on
            // the table-wide 0.5 border.
            table.SetEdge(0, 0, cols, cRow, Edge.Box, BorderStyle.Single, 0.5, Colors.Black);
            table.Format.Alignment = ParagraphAlignment.Center;
            return table;
        }

        /// <summary>
        /// Generates a PDF Table Row from the given Table and List of data strings
        /// </summary>
        /// <param name="table">Table to add the row to</param>
        /// <param name="data">List of data strings for the created row</param>
        private static void GenerateTableRow(Table table, ParagraphAlignment dataAlignment, List<string> data, int[] colWidths)
        {
            Row row = null;
            int numDataItems = 0; 
            int tableColumns = data.Count;

            foreach (string datum in data)
            {
                // A cell can be written as "text|bookmark". Text after the first '|' becomes a
                // bookmark link, and anything past a second '|' is dropped. A null datum yields an
                // empty cell.
                string[] rowData = (datum != null ? datum.Split('|') : new string[0]);
                string rowString = ((rowData.Length >= 1) ? rowData[0] : string.Empty);
                string linkString = ((rowData.Length >= 2) ? rowData[1] : null);  // if No linkString just make a new Paragraph
                // Data holds exactly one row, so curRow is the column index, and index 0 starts
                // the new row.
                int curRow = (numDataItems++) % tableColumns;

                if (curRow == 0)
                {
                    row = table.AddRow();
                    row.Format.Alignment = dataAlignment;
                    row.Format.SpaceAfter = new Unit(1, UnitType.Point);
                    // Only the first column's cell is left-aligned; the other cells use the row's
                    // dataAlignment.
                    row.Cells[curRow].Format.Alignment = ParagraphAlignment.Left;
                }

                // If any one of the tokens is longer than 15 characters then we need to split it up.  Otherwise WinPDF
                // just makes the whole table wider to accommodate these large strings.
                int longestStringToken = CalcMaxStringToken(rowString);
                // The threshold of 15 is in weighted size units from CalcStringSize, not a raw
                // character count.
                if (longestStringToken > 15)
                {
                    rowString = SplitLongString(rowString, colWidths[curRow]);
                }

                // Allign Strings to the left by trimming leading string-length
                // since characters are identical, the string-length is a convenient way to measure it
                int origLength = rowString.Length;
                // An empty char array trims whitespace, so the number of stripped leading spaces
                // becomes a left indent of fontSize/72 inch per space.
                rowString = rowString.TrimStart(new char[] { });
                int curLength = rowString.Length;
                double inc = s_fontSize / POINTS_PER_INCH; 
                Cell cell = row.Cells[curRow];
                
                // Indentation initializes string properly
                cell.Format.LeftIndent = new Unit((origLength - curLength) * inc, UnitType.Inch); 
                
                rowString = rowString.TrimEnd(new char[] { });
                if (linkString == null)
                {
                    cell.AddParagraph(rowString);
                }
                else
                {
                    Paragraph p = new Paragraph();
 
                    CyRegPdfUtils.GenerateBookmark(p, linkString, rowString);
                    cell.Add(p);
                }
            }
       }

        private static string SplitLongString(string str, int colWidth)
        {
            // Code point 173 is the soft hyphen. Placed after each underscore, it lets long
            // identifiers break there.
            string sHyp = Char.ConvertFromUtf32(173);
            string path1 = str.Replace("_", "_" + sHyp);
            // This inserts a space after any comma not already followed by whitespace, which gives
            // another break point.
            string path2 = Regex.Replace(path1, @",(?<foo>\S)", @", ${foo}");

            double inc = s_fontSize / POINTS_PER_INCH;
            // The column width in points is turned back into an approximate character count per
            // line. For example, 72pt at 10pt font gives 10.
            int interval = (int)(colWidth * inc);

            int length = path2.Length;
            if (length < interval)
                return path2;

            StringBuilder sb = new StringBuilder();
            int index = 0;
            for (int i = 0; i < length; ++i)
            {
                char c = path2[i];
                if (Char.IsWhiteSpace(c) || (c == 173)) // Checks for SHY special char as well
                    index = i;
                if ((i - index) == interval)
                    sb.Append(sHyp);
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
