/*
 * Turns the component's RAM and flash register descriptions into a formatted register-map
 * document, and writes it as PDF or RTF with MigraDoc. CyRegPdfMap builds the raw register objects
 * from CyParameters and applies the resource database to them. It then wraps each tree in
 * CyRegPdfItem nodes, whose bit fields become CyRegPdfBitField entries. Saving passes the map to
 * CyRegPdfGen to produce a Document, then renders and writes it; generation errors and
 * file-writing exceptions come back as a CyCustErr. CyRegPdfTableGen lays out tables from a flat,
 * row-by-row list of cell strings, estimating column widths from character counts and a static
 * font size that SetDefaultFontSize changes for all later tables. CyRegPdfUtils supplies the
 * hyperlink, bookmark and table-of-contents paragraphs used for cross-references.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NorleNo.Extensions.Common;
using System.Text;
using System.Text.RegularExpressions;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using MigraDocCore.RtfRendering;
using PdfSharpCore.Pdf;

namespace CapSense.RegisterMap
{
    /// <summary>
    /// Wraps a register-map item, and recursively its children, into a tree that the document
    /// generator walks. Scalar properties read through to the wrapped item, while children and bit
    /// fields are copied into lists once, at construction.
    /// </summary>
    public class CyRegPdfItem
    {
        private readonly CyRegItem m_regItem;
        /// <summary>
        /// Stays 0 for any item that is not a CyRegister.
        /// </summary>
        private readonly uint m_paramId;
        private readonly List<CyRegPdfItem> m_subItems;
        /// <summary>
        /// Null unless the item is a CyRegister with a non-null bit-field list, so callers must
        /// check before iterating.
        /// </summary>
        private readonly List<CyRegPdfBitField> m_bitFieldList;

        /// <summary>
        /// Recursion follows the item tree; each child gets its own wrapper, so SubItems keeps the
        /// order returned by GetChildItems.
        /// </summary>
        public CyRegPdfItem(CyRegItem regItem)
        {
            m_regItem = regItem;
            m_subItems = new List<CyRegPdfItem>();
            var reg = regItem as CyRegister;
            if (reg != null)
            {
                if (reg.BitFieldList != null)
                {
                    m_bitFieldList = new List<CyRegPdfBitField>();
                    foreach (var bitField in reg.BitFieldList)
                    {
                        m_bitFieldList.Add(new CyRegPdfBitField(bitField));    
                    }
                }
                m_paramId = CyRegParamID.GetParamID(reg);

            }
            
            // Children are wrapped for every item kind, registers included, not only for
            // containers.
            foreach (var child in regItem.GetChildItems())
            {
                var childItem = new CyRegPdfItem(child);
                m_subItems.Add(childItem);
            }
        }

        public string Name
        {
            get { return m_regItem.Name; }
        }

        public string Type
        {
            get { return m_regItem.ApiType; }
        }

        public string Description
        {
            // A null description becomes an empty string, so table cells never receive null text.
            get { return m_regItem.Description ?? string.Empty; }
        }

        public int Address
        {
            get { return m_regItem.Address; }
        }

        public int Size
        {
            get { return m_regItem.Size; }
        }

        public CyERegLocation Location
        {
            get { return m_regItem.Location; }
        }

        public CyEAccess Access
        {
            get { return m_regItem.HostAccess; }
        }

        public bool ReInitRequired
        {
            get { return m_regItem.ReInitRequired; }
        }

        public UInt32 ParamId
        {
            get { return m_paramId; }
        }

        public string ApiAddress
        {
            get { return m_regItem.ApiAddress; }
        }

        public bool IsRegister
        {
            get { return m_regItem is CyRegister; }
        }

        /// <summary>
        /// True only for the eight RAM and flash container kinds listed; these get a
        /// table-of-contents entry, and plain registers do not.
        /// </summary>
        public bool AddToToc
        {
            get
            {
                return (m_regItem is CyRegRam || m_regItem is CyRegRamWidgetList || m_regItem is CyRegRamWidget || m_regItem is CyRegRamSensorList
                    || m_regItem is CyRegFlash || m_regItem is CyRegFlashWidgetList || m_regItem is CyRegFlashWidget || m_regItem is CyRegFlashElectrodeList);
            }
        }

        public List<CyRegPdfItem> SubItems
        {
            get { return m_subItems; }
        }

        public List<CyRegPdfBitField> BitFieldList
        {
            get { return m_bitFieldList; }
        }

    }

    /// <summary>
    /// Display-ready copy of a bit field; its name, bit-range text and description are captured
    /// once at construction.
    /// </summary>
    public class CyRegPdfBitField
    {
        private readonly string m_name;
        private readonly string m_bits;
        private readonly string m_description;

        public CyRegPdfBitField(CyRegBitField bf)
        {
            m_name = bf.Name;
            m_bits = FormatBits(bf.StartBit, bf.EndBit);
            m_description = bf.Description;
        }

        public string Name
        {
            get { return m_name; }
        }

        public string Bits
        {
            get { return m_bits; }
        }

        public string Description
        {
            get { return m_description; }
        }

        /// <summary>
        /// EndBit is exclusive: start 3 and end 4 give "3", while start 0 and end 8 give "0:7".
        /// </summary>
        private static string FormatBits(int startBit, int endBit)
        {
            if (startBit + 1 == endBit)
                return startBit.ToString();
            return string.Format("{0}:{1}", startBit, endBit - 1);
        }
    }

    /// <summary>
    /// Builds RAM and flash register trees from the component parameters and renders them to PDF or
    /// RTF through a generated MigraDoc document.
    /// </summary>
    public class CyRegPdfMap
    {
        #region Members

        private readonly CyParameters m_parameters;
        private readonly CyRegRam m_ram;
        private readonly CyRegFlash m_flash;
        private readonly CyRegPdfItem m_pdfRam;
        private readonly CyRegPdfItem m_pdfFlash;

        #endregion

        #region Constructor

        /// <summary>
        /// Order matters here. The resource database is applied to the raw RAM and flash objects
        /// before they are wrapped, because the wrappers copy children and bit fields when they are
        /// created.
        /// </summary>
        public CyRegPdfMap(CyParameters parameters)
        {
            m_parameters = parameters;
            m_ram = new CyRegRam(m_parameters);
            m_flash = new CyRegFlash(m_parameters);
            m_parameters.ResourceDb.ApplyToRegRam(m_ram);
            m_parameters.ResourceDb.ApplyToRegFlash(m_flash);
            m_pdfRam = new CyRegPdfItem(m_ram);
            m_pdfFlash = new CyRegPdfItem(m_flash);
        }

        #endregion

        #region Properties

        public string InstanceName
        {
            get { return m_parameters.Settings.InstanceName; }
        }

        public string ComponentDisplayName
        {
            get { return m_parameters.GetComponentDisplayName(); }
        }

        public string ConfigID
        {
            // Four uppercase hex digits, zero padded: a ConfigId of 0x1A2 gives "0x01A2".
            get { return string.Format("0x{0:X4}", m_parameters.ConfigId); }
        }

        public CyRegPdfItem Ram
        {
            get { return m_pdfRam; }
        }

        public CyRegPdfItem Flash
        {
            get { return m_pdfFlash; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A generation error is returned before anything is rendered or written; otherwise the
        /// result is the outcome of writing the file.
        /// </summary>
        public CyCustErr SaveToPdf(string fileName)
        {
            using (CyRegPdfGen pdfGen = new CyRegPdfGen(this))
            {
                Document document;
                CyCustErr result = pdfGen.GenerateDocument(out document);
                if (result.IsNotOk)
                    return result;

                using (PdfDocument pdfDocument = RenderPdfDocument(document))
                {
                    result = SavePdfDocument(pdfDocument, fileName);
                }

                return result;
            }
        }

        public CyCustErr SaveToRtf(string fileName)
        {
            using (CyRegPdfGen pdfGen = new CyRegPdfGen(this))
            {
                Document document;
                CyCustErr result = pdfGen.GenerateDocument(out document);
                if (result.IsNotOk)
                    return result;
                
                result = RenderAndSaveRtfDocument(document, fileName);
                return result;
            }
        }

        #endregion

        #region Private Methods

        private PdfDocument RenderPdfDocument(Document document)
        {
            // The true argument asks the renderer for Unicode text output.
            PdfDocumentRenderer renderer = new PdfDocumentRenderer(true) { Document = document };
            renderer.RenderDocument();
            return renderer.PdfDocument;
        }

        /// <summary>
        /// FileMode.Create overwrites any existing file. An exception from opening or saving is
        /// returned as a CyCustErr rather than thrown.
        /// </summary>
        private CyCustErr SavePdfDocument(PdfDocument pdfDocument, string fileName)
        {
            try
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    pdfDocument.Save(fs);
                    return CyCustErr.Ok;
                }
            }
            catch (Exception ex)
            {
                return new CyCustErr(ex);
            }
        }

        private CyCustErr RenderAndSaveRtfDocument(Document document, string fileName)
        {
            try
            {
                var rtfRenderer = new RtfDocumentRenderer();
                // The output file's directory is handed to the RTF renderer as its working
                // directory.
                var pathname = Path.GetDirectoryName(fileName);
                using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    rtfRenderer.Render(document, fs, pathname);
                    return CyCustErr.Ok;
                }
            }
            catch (Exception ex)
            {
                return new CyCustErr(ex);
            }
        }

        #endregion

    }

    /// <summary>
    /// Holds a column title and a width in points; NO_WIDTH_SPECIFIED (-1) lets CyRegPdfTableGen
    /// size the column from its data.
    /// </summary>
    public class CyRegPdfColumnHeaderData
    {
        public const int NO_WIDTH_SPECIFIED = -1;
        
        private string m_colHeader;
        private int m_colWidth;

        public CyRegPdfColumnHeaderData(string _colHeader)
        {
            m_colHeader = _colHeader;
            m_colWidth = NO_WIDTH_SPECIFIED;
        }

        public CyRegPdfColumnHeaderData(string _colHeader, int _width)
        {
            m_colHeader = _colHeader;
            m_colWidth = _width;
        }

        public int ColumnWidth
        {
            get { return m_colWidth; }
        }

        public string ColumnTitle
        {
            get { return m_colHeader; }
        }
    }

    /// <summary>
    /// Builds MigraDoc tables from a flat list of strings, estimating column widths from character
    /// counts instead of measuring fonts.
    /// </summary>
    public static class CyRegPdfTableGen
    {
        // Table sizing: 72 points per inch.
        private const double POINTS_PER_INCH = 72.0;

        /// <summary>
        /// Sets the shared static font size used by every width conversion below; it affects all
        /// later tables until set again.
        /// </summary>
        public static void SetDefaultFontSize(double size)
        {
            s_fontSize = size;
        }

        private static double s_fontSize = 10;

        /// <summary>
        /// Rough width in character units: uppercase counts 1.4 and anything else 1, with the total
        /// truncated, so "ABc" gives 3.8 and returns 3.
        /// </summary>
        private static int CalcStringSize(string word)
        {
            double size = 0;
            if (string.IsNullOrEmpty(word))
                return (int) size;

            foreach (char c in word)
            {
                // Uppercase chars are wider than lower case chars:
                if (Char.IsUpper(c))
                    size += 1.4;
                else
                    size += 1;
            }
            return (int) size;
        }

        private static char[] seps = new char[] {' '};

        /// <summary>
        /// Returns the largest CalcStringSize among space-separated tokens, which is the narrowest
        /// width that avoids breaking a word. For "Max value", "Max" scores 3 and "value" 5, so it
        /// returns 5.
        /// </summary>
        private static int CalcMaxStringToken(string str)
        {
            string[] strArray = str.Split(seps);
            int maxLength = 0;
            for (int i = 0; i < strArray.Length; i++)
            {
                int currStrSize = CalcStringSize(strArray[i]);
                if (currStrSize > maxLength)
                    maxLength = currStrSize;
            }

            return maxLength;
        }

        /// <summary>
        /// Returns one width in points per column. It takes the per-column maximum, average and
        /// longest-token sizes, converts them to points, shrinks them to fit the printable width,
        /// then applies any fixed widths.
        /// </summary>
        private static int[] CalculateMaxColumnWidths(Document doc, List<CyRegPdfColumnHeaderData> colData,
                                                      List<string> data)
        {
            int numCols = colData.Count;

            int[] maxStringLen = new int[numCols];
            int[] avgStringLen = new int[numCols];
            int[] maxStringTokenLen = new int[numCols];

            // This index cycles through 0..numCols-1, so the data is read row by row and each
            // string is credited to its column.
            int currentRow = 0;

            foreach (string dataStr in data)
            {
                // Check number 1: The easy check: what's the longest string encountered in a given column?
                int currentMaxLen = maxStringLen[currentRow];
                int thisStringLen = CalcStringSize(dataStr);
                int thisStringTokenLen = CalcMaxStringToken(dataStr);

                if (thisStringLen > currentMaxLen)
                    maxStringLen[currentRow] = thisStringLen;

                avgStringLen[currentRow] += thisStringLen;

                if (thisStringTokenLen > maxStringTokenLen[currentRow])
                    maxStringTokenLen[currentRow] = thisStringTokenLen;

                currentRow++;
                if (currentRow >= numCols)
                    currentRow = 0;
            }

            // Get the # of rows:
            int numRows = numCols > 0 ? data.Count/numCols : 0;
            for (int i = 0; i < numCols; i++)
            {
                avgStringLen[i] = numRows > 0 ? avgStringLen[i]/numRows : 0;
                
                // Maxes at 3x....
                if (maxStringLen[i] > 3*avgStringLen[i])
                    maxStringLen[i] = avgStringLen[i];

                var colHeaderLen = CalcMaxStringToken(colData[i].ColumnTitle);
                if (colHeaderLen > maxStringLen[i])
                    maxStringLen[i] = colHeaderLen;
                
                if (maxStringTokenLen[i] > maxStringLen[i])
                    maxStringLen[i] = maxStringTokenLen[i];
            }

            double pagePointWidth = GetPagePointWidth(doc);

            // Will ultimately return a reduced version of the above if need be.
            int[] maxStringLenTranslated = null;
            int sumStringLen = 0;
            // The first attempt converts the clamped maximums to points. If their sum still
            // exceeds the printable width, the averages are converted instead.
            ReduceColumnWidths(pagePointWidth, numCols, maxStringLen, out maxStringLenTranslated, out sumStringLen);

            if (sumStringLen > pagePointWidth)
            {
                maxStringLenTranslated = null;
                ReduceColumnWidths(pagePointWidth, numCols, avgStringLen, out maxStringLenTranslated, out sumStringLen);
                maxStringLen = maxStringLenTranslated;
            } else
                maxStringLen = maxStringLenTranslated;

            // If the column has a specific width specified, we'll just go with that, the table will handle any overflow...
            for (int i = 0; i < numCols; i++)
            {
                // Fixed widths replace the computed ones and are taken as points.
                if (colData[i].ColumnWidth != CyRegPdfColumnHeaderData.NO_WIDTH_SPECIFIED)
                    maxStringLen[i] = colData[i].ColumnWidth;
            }

            // One last ditch attempt at sizing. All these columns still exceed the page size
            // Punt!
            if (sumStringLen > pagePointWidth && sumStringLen > 0)
            {
                double scale = pagePointWidth/sumStringLen - 0.01;
                for (int i = 0; i < numCols; i++)
                    maxStringLen[i] = (int) (maxStringLen[i]*scale);
            }

            return maxStringLen;
        }

        /// <summary>
        /// Converts character units to points, caps wide columns, and reports the resulting total.
        /// </summary>
        private static void ReduceColumnWidths(double pagePointWidth, int numCols, int[] colWidthsIn,
                                               out int[] colWidthsOut, out int totalColWidth)
        {
            colWidthsOut = new int[colWidthsIn.Length];
            totalColWidth = 0;

            // Factor = "units/point"
            double factor = POINTS_PER_INCH/s_fontSize;

            for (int i = 0; i < numCols; i++)
            {
                colWidthsOut[i] = (int) (colWidthsIn[i]*factor);
            }

            for (int i = 0; i < numCols; i++)
            {
                // Any column wider than half the printable width is cut to an equal share. On a
                // 468-point width with 3 columns, a 300-point column becomes 156.
                if (colWidthsOut[i] > pagePointWidth/2)
                    colWidthsOut[i] = (int) (numCols > 0 ? pagePointWidth/numCols : 0);

                totalColWidth += colWidthsOut[i];
            }

            return;
        }

        /// <summary>
        /// Printable width in points: the page width minus the left and right margins of the
        /// default page setup.
        /// </summary>
        public static double GetPagePointWidth(Document doc)
        {
            Unit lMarg = doc.DefaultPageSetup.LeftMargin;
            Unit rMarg = doc.DefaultPageSetup.RightMargin;
            return doc.DefaultPageSetup.PageWidth.Point - (lMarg.Point + rMarg.Point);
        }

        public static int CalculateTableLeftMargin(Document doc, Table tab)
        {
            int ltMargin = 0;

            Unit totalDataWidth = 0;
            foreach (Column col in tab.Columns)
            {
                totalDataWidth = totalDataWidth + col.Width;
            }
            // The cast happens before the division by 2, so the halving is integer division. A
            // 468-point page with 400 points of columns gives 34, and a table wider than the page
            // clamps to 0.
            ltMargin = (int) (GetPagePointWidth(doc) - (double) totalDataWidth)/2;

            if (ltMargin < 0) ltMargin = 0;
            
            return ltMargin;
        }
        
        /// <summary>
        /// Generate a table with centered columns
        /// </summary>
        /// <param name="doc">The document the table belongs to.</param>
        /// <param name="colData">Table column headings and properties.</param>
        /// <param name="data">Table data.</param>
        public static Table GenerateTable(Document doc, List<CyRegPdfColumnHeaderData> colData, List<string> data)
        {
            return GenerateTable(doc, colData, data, ParagraphAlignment.Center);
        }

        /// <summary>
        /// Builds one bold, shaded, outlined header row, then one body row for every numColumns
        /// entries of data. Whole rows are removed from the caller's list as they are added, so
        /// pass a copy if the list is needed afterwards. colData must be non-empty, since the row
        /// count divides by it.
        /// </summary>
        public static Table GenerateTable(Document doc, List<CyRegPdfColumnHeaderData> colData, List<string> data,
                                          ParagraphAlignment dataAlignment)
        {
            Color tableHeader = CyRegPdfConst.TABLE_COLUMN_HEADER_BACKGROUND;
            int numColumns = colData.Count;

            Table tab = new Table();

            MigraDocCore.DocumentObjectModel.Borders borders = tab.Borders;
            borders.Width = 0.5;

            // Widths are computed from the full list, before the loop below consumes it.
            int[] colLen = CalculateMaxColumnWidths(doc, colData, data);

            int i = 0;

            // Create the column headers:
            foreach (CyRegPdfColumnHeaderData header in colData)
            {
                Column col = tab.AddColumn();
                col.Format.Alignment = ParagraphAlignment.Center;
                col.Width = colLen[i++];
            }

            // Adding the table header row.
            Row tableRow = tab.AddRow();
            // HeadingFormat makes MigraDoc repeat this row at the top of each page the table
            // spans.
            tableRow.HeadingFormat = true;
            int numHeaderCols = 0;
            foreach (CyRegPdfColumnHeaderData headerData in colData)
            {
                Cell cell = tableRow.Cells[numHeaderCols++];

      
                // An empty or null title shows as "???".
                Paragraph p = !string.IsNullOrEmpty(headerData.ColumnTitle)
                                  ? cell.AddParagraph(headerData.ColumnTitle)
                                  : cell.AddParagraph("???");
                p.Format.Font.Bold = true;

                cell.Shading.Color = tableHeader;
            }

            // Add the rows:
            
                // By definition, the number of rows of data MUST be an
                // integer multiple of the number of columns:
            int numTableRows = data.Count / numColumns;
            for (int rowIndex = 0; rowIndex < numTableRows; rowIndex++)
            {
                // Always takes the front numColumns entries and then removes them, so each pass
                // sees the next row.
                GenerateTableRow(tab, dataAlignment, data.GetRange(0, numColumns), colLen);
                // Remove from queue each 'time' a row is inserted...
                // e.g. Like a circular queue that is backed by one big list
                data.RemoveRange(0, numColumns);
            }

            // Outline the header row
            const int numThirdRows = 1;
            const int rightLeftTopBottom = ((int) Edge.Right | (int) Edge.Left | (int) Edge.Top | (int) Edge.Bottom);
            // Draws a single 0.5-point black box around every cell of the header row (row 0, one
            // row tall).
            tab.SetEdge(0, 0, numColumns, numThirdRows, (Edge) rightLeftTopBottom, BorderStyle.Single, 0.5, Colors.Black);
            tab.Format.Alignment = ParagraphAlignment.Center;
             
            return tab;
        }

        /// <summary>
        /// Fills one row from the given entries. Each entry may be "text|bookmark": the part before
        /// the first '|' is shown, and the part after it turns the cell into a bookmark link. A
        /// null entry becomes an empty cell.
        /// </summary>
        private static void GenerateTableRow(Table table, ParagraphAlignment dataAlignment, List<string> data,
                                             int[] colWidths)
        {
            Row currentRow = null;
            int i = 0;
            int columns = data.Count;
            foreach (var item in data)
            {
                var strings = (item != null) ? item.Split(new char[] { '|' }) : new string[]{};
                var content = (strings.Length >= 1) ? strings[0] : string.Empty;
                var link = (strings.Length >= 2) ? strings[1] : null;
                var col = i++ % columns;
                if (col == 0)
                {
                    currentRow = table.AddRow();
                    currentRow.Format.Alignment = dataAlignment;
                    currentRow.Format.SpaceAfter = 1;
                    // The first cell is left-aligned whatever dataAlignment says.
                    currentRow.Cells[col].Format.Alignment = ParagraphAlignment.Left;
                }

                // Check if any token is too long
                if (CalcMaxStringToken(content) > 15)
                {
                    content = SplitLongString(content, colWidths[col]);
                }

                // Leading spaces become an indent of fontSize/72 inch each, so 4 spaces at size 10
                // give about 0.56 inch.
                int originalLen = content.Length;
                content = content.TrimStart();
                int lenDiff = originalLen - content.Length;

                const double pointPerInch = 72.0;
                double conv = s_fontSize/pointPerInch;
                
                Cell curCell = currentRow.Cells[col];
                curCell.Format.LeftIndent = new Unit(lenDiff*conv, UnitType.Inch);

                content = content.TrimEnd();

                if (link == null)
                {
                    curCell.AddParagraph(content);
                } else
                {
                    var paragraph = new Paragraph();
                    CyRegPdfUtils.GenerateBookmark(paragraph, link, content);
                    curCell.Add(paragraph);
                }

            }
        }

        /// <summary>
        /// Adds soft hyphens (U+00AD, code 173) as invisible break points. They go after every
        /// underscore, and inside runs that have no separator, at an interval derived from the
        /// column width.
        /// </summary>
        private static string SplitLongString(string str, int _interval)
        {
            string unicodeSoftHypen = Char.ConvertFromUtf32(173);
            string str0 = str.Replace("_", "_" + unicodeSoftHypen);

            // Inserts a space after a comma directly followed by a non-whitespace character,
            // giving another break point: "a,b" becomes "a, b".
            str0 = Regex.Replace(str0, ",(?<foo>\\S)", ", ${foo}");

            double conv = s_fontSize/POINTS_PER_INCH;
            // Converts column points to an approximate character count: 144 points at size 10
            // gives 20.
            int interval = (int) (_interval*conv);

            int len = str0.Length;
            // A shorter string is returned with only the underscore and comma changes.
            if (len < interval)
                return str0;

            StringBuilder sb = new StringBuilder();

            int lastWhiteSpace = 0;
            for (int i = 0; i < len; i++)
            {
                char c = str0[i];
                if (Char.IsWhiteSpace(c) || c == 173)
                {
                    lastWhiteSpace = i;
                }

                // A soft hyphen goes in when exactly interval characters follow the last
                // whitespace or soft hyphen. The inserted hyphen is not recorded, so with interval
                // 20 a 50-letter string with no separators gets one break, before its 21st
                // character.
                if (i - lastWhiteSpace == interval)
                {
                    sb.Append(unicodeSoftHypen);
                }
                sb.Append(c);
            }

            return sb.ToString();
        }
    }

    /// <summary>
    /// Helpers for linked text: external hyperlinks, internal bookmark links and table-of-contents
    /// lines, all in the "Hyperlink" style and padded with one space on each side.
    /// </summary>
    public static class CyRegPdfUtils
    {
        private const string HYPERLINK_PAD = " ";

        /// <summary>
        /// Generate a hyperlink on the page
        /// </summary>
        /// <param name="p">The paragraph to add the link to</param>
        /// <param name="link">address for a link</param>
        /// <param name="linkText">Text that will show on the screen</param>
        public static Hyperlink GenerateHyperlink(Paragraph p, string link, string linkText)
        {
            Hyperlink hyperlink = null;
            if (!string.IsNullOrEmpty(link))
            {
                hyperlink = p.AddHyperlink(link, HyperlinkType.Web);
                FormattedText text = hyperlink.AddFormattedText(HYPERLINK_PAD + linkText + HYPERLINK_PAD);
                text.Style = "Hyperlink";
                text.Color = Colors.Blue;
                text.Underline = Underline.Single;
            }
            else
            {
                // Same hyperlink, without the link
                FormattedText text = p.AddFormattedText(HYPERLINK_PAD + linkText + HYPERLINK_PAD);
                text.Style = "Hyperlink";
                text.Underline = Underline.Single;
            }

            return hyperlink;
        }

        /// <summary>
        /// Unlike GenerateHyperlink, this always uses link as a bookmark target and has no empty
        /// check.
        /// </summary>
        public static Hyperlink GenerateBookmark(Paragraph p, string link, string linkText)
        {
            Hyperlink hyperlink = p.AddHyperlink(link, HyperlinkType.Bookmark);
            FormattedText text = hyperlink.AddFormattedText(HYPERLINK_PAD + linkText + HYPERLINK_PAD);
            text.Style = "Hyperlink";
            text.Color = Colors.Blue;
            text.Underline = Underline.Single;

            return hyperlink;
        }

        /// <summary>
        /// Adds one TOC line whose text links to the bookmark named title, followed by a
        /// page-reference field for that same bookmark, so title must exactly match a bookmark in
        /// the document. Depths 0 to 2 pick TOC, TOCIndent1 and TOCIndent2; any other depth,
        /// negatives included, gets TOCIndent3.
        /// </summary>
        public static void AddTOCEntry(Section tocSection, string title, int depth)
        {
            Paragraph p2 = tocSection.AddParagraph();
            string style;
            // The trailing tab moves the page number that follows to the paragraph's next tab
            // stop.
            string titlePad = title + "\t";
            switch (depth)
            {
                case 0:
                    style = "TOC";
                    break;
                case 1:
                    style = "TOCIndent1";
                    break;
                case 2:
                    style = "TOCIndent2";
                    break;
                default:
                    style = "TOCIndent3";
                    break;
            }
            p2.Style = style;

            p2.Format.SpaceBefore = "0.5cm";
            p2.Format.SpaceAfter = "0.5cm";
            var hyperlink = p2.AddHyperlink(title, HyperlinkType.Bookmark);
            hyperlink.AddText(" " + titlePad);
            hyperlink.AddPageRefField(title);
            hyperlink.AddText(" ");
        }
    }
}
