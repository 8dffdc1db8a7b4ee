// Written from its callers (the timing report: CyPkSta and the text formatter): a report table as
// plain text. Each row is "|" then each cell padded to its column's width and "|"; a separator is
// "+" then dashes of each column's width and "+". A sub table's lines are set in the row below,
// across the columns it spans.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal class CyTableWriterText : CyTableWriter
    {
        public CyTableWriterText(TextWriter output)
        {
            Output = output;
        }

        /// <summary>Whether sub tables are written into the table (else they are left out).</summary>
        public bool AllowSubTable { get; set; }

        /// <summary>The top separator and the header row.</summary>
        public override void BeginTable()
        {
            WriteRowSeparator();
            WriteRowData(Columns.Select(c => c.Header).ToList(), true);
        }

        public override void EndTable()
        {
            WriteRowSeparator();
            Output.WriteLine();
            Output.Flush();
        }

        public override void WriteRowSeparator()
        {
            WriteIndent();
            Output.Write('+');
            foreach (CyTableColumn col in Columns)
            {
                Output.Write(new string('-', col.Width));
                Output.Write('+');
            }
            Output.WriteLine();
        }

        /// <summary>
        /// A cell's text is aligned in its column (right for RIGHT, centred for CENTER, else left). Text
        /// longer than the column goes on as it is, unless the column (or for the header row, its header)
        /// wraps: then it goes on in the lines below, the row's other cells blank there.
        /// </summary>
        public override void WriteRowData(IList<string> data, bool isHeader)
        {
            var cells = new List<List<string>>();
            for (int i = 0; i < Columns.Count; i++)
            {
                CyTableColumn col = Columns[i];
                string text = (i < data.Count && data[i] != null) ? data[i] : string.Empty;
                bool wrap = (isHeader ? col.WrapHeader : col.Wrap) == CyTableTextWrapType.WRAP_IF_NEEDED;
                cells.Add(wrap ? Wrap(text, col.Width) : new List<string> { text });
            }
            int lines = cells.Count == 0 ? 1 : cells.Max(c => c.Count);
            for (int line = 0; line < lines; line++)
            {
                WriteIndent();
                Output.Write('|');
                for (int i = 0; i < Columns.Count; i++)
                {
                    string text = line < cells[i].Count ? cells[i][line] : string.Empty;
                    Output.Write(Align(text, Columns[i].Width, Columns[i].Align));
                    Output.Write('|');
                }
                Output.WriteLine();
            }
        }

        public override CyTableWriter CreateSubTable(TextWriter writer, string type)
        {
            return new CyTableWriterText(writer) { TableType = type, AllowSubTable = AllowSubTable };
        }

        /// <summary>Each line the sub table wrote, across columns startCol to endCol of a row.</summary>
        public override void InsertSubTable(CyTableWriter subTable, TextReader stream, int startCol, int endCol)
        {
            if (!AllowSubTable)
            {
                return;
            }
            m_subTable = subTable;
            m_subTableStartCol = startCol;
            m_subTableEndCol = endCol;
            int span = Columns.Skip(startCol).Take(endCol - startCol + 1).Sum(c => c.Width) + (endCol - startCol);
            string line;
            while ((line = stream.ReadLine()) != null)
            {
                if (line.Length == 0)
                {
                    continue;
                }
                WriteIndent();
                Output.Write('|');
                for (int i = 0; i < startCol; i++)
                {
                    Output.Write(new string(' ', Columns[i].Width));
                    Output.Write('|');
                }
                Output.Write(line.PadRight(span));
                Output.Write('|');
                for (int i = endCol + 1; i < Columns.Count; i++)
                {
                    Output.Write(new string(' ', Columns[i].Width));
                    Output.Write('|');
                }
                Output.WriteLine();
            }
        }

        private void WriteIndent()
        {
            if (Indent > 0)
            {
                Output.Write(new string(' ', Indent));
            }
        }

        private static string Align(string text, int width, CyTableTextAlignType align)
        {
            if (text.Length >= width)
            {
                return text;
            }
            switch (align)
            {
                case CyTableTextAlignType.RIGHT:
                    return text.PadLeft(width);
                case CyTableTextAlignType.CENTER:
                    return text.PadLeft((width + text.Length) / 2).PadRight(width);
                default:
                    return text.PadRight(width);
            }
        }

        /// <summary>The text in lines of at most width characters, broken at spaces where it can be.</summary>
        private static List<string> Wrap(string text, int width)
        {
            var lines = new List<string>();
            while (text.Length > width && width > 0)
            {
                int cut = text.LastIndexOf(' ', width);
                if (cut <= 0)
                {
                    cut = width;
                }
                lines.Add(text.Substring(0, cut).TrimEnd());
                text = text.Substring(cut).TrimStart();
            }
            lines.Add(text);
            return lines;
        }
    }
}
