// Stand-in for the MigraDoc RTF renderer (the served MigraDocCore packages have none): writes the
// text of a MigraDocCore document as RTF, a section a page, paragraphs, and tables as RTF rows.
// Styles, fonts, images and headers are not rendered.
using System.IO;
using System.Text;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

namespace MigraDocCore.RtfRendering
{
    public class RtfDocumentRenderer
    {
        /// <summary>
        /// Writes the document to the stream; workingDirectory is where images would be looked up.
        /// </summary>
        public void Render(Document document, Stream stream, string workingDirectory)
        {
            // The workingDirectory argument is never read in this stub, whereas MigraDoc's RTF
            // renderer resolves image files against it.
            StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs20" + "\n");
            for (int i = 0; i < document.Sections.Count; i++)
            {
                // Sections are separated only by a page break, with no RTF section properties,
                // whereas MigraDoc's renderer writes each section's own page setup.
                if (i > 0)
                    rtf.Append(@"\page" + "\n");
                WriteElements(rtf, document.Sections[i].Elements, false);
            }
            rtf.Append("}");
            byte[] bytes = Encoding.ASCII.GetBytes(rtf.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        private static void WriteElements(StringBuilder rtf, DocumentElements elements, bool inTable)
        {
            foreach (DocumentObject obj in elements)
            {
                Paragraph paragraph = obj as Paragraph;
                Table table = obj as Table;
                if (paragraph != null)
                {
                    rtf.Append(inTable ? "" : @"\pard ");
                    AppendText(rtf, paragraph.Elements);
                    rtf.Append(inTable ? " " : "\\par\n");
                }
                else if (table != null && !inTable)
                {
                    WriteTable(rtf, table);
                }
            }
        }

        private static void WriteTable(StringBuilder rtf, Table table)
        {
            foreach (Row row in table.Rows)
            {
                rtf.Append(@"\trowd");
                int right = 0;
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    double width = table.Columns[c].Width.IsEmpty ? 2.5 : table.Columns[c].Width.Centimeter;
                    right += (int)(width * 567); // twips per centimetre
                    rtf.Append(@"\cellx").Append(right);
                }
                rtf.Append("\n");
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    rtf.Append(@"\pard\intbl ");
                    WriteElements(rtf, row.Cells[c].Elements, true);
                    rtf.Append(@"\cell" + "\n");
                }
                rtf.Append(@"\row" + "\n");
            }
            rtf.Append(@"\pard\par" + "\n");
        }

        private static void AppendText(StringBuilder rtf, ParagraphElements elements)
        {
            foreach (DocumentObject obj in elements)
            {
                if (obj is Text)
                    Escape(rtf, ((Text)obj).Content);
                else if (obj is FormattedText)
                    AppendText(rtf, ((FormattedText)obj).Elements);
                else if (obj is Hyperlink)
                    AppendText(rtf, ((Hyperlink)obj).Elements);
                else if (obj is Character)
                {
                    Character ch = (Character)obj;
                    if (ch.SymbolName == SymbolName.LineBreak)
                        rtf.Append(@"\line ");
                    else if (ch.SymbolName == SymbolName.Tab)
                        rtf.Append(@"\tab ");
                    else
                        rtf.Append(' ', ch.Count > 0 ? ch.Count : 1);
                }
            }
        }

        private static void Escape(StringBuilder rtf, string text)
        {
            foreach (char c in text ?? "")
            {
                if (c == '\\' || c == '{' || c == '}')
                    rtf.Append('\\').Append(c);
                else if (c > 127)
                    rtf.Append(@"\u").Append((int)(short)c).Append('?');
                else
                    rtf.Append(c);
            }
        }
    }
}
