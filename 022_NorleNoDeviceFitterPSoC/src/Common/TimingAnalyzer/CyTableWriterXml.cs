// Written from its callers (the timing report: CyPkSta and the XML formatter): a report table as XML.
// <table type="..."> holds the columns (<column name=... width=... align=...>header</column>) and a
// <row> per data row with a <cell column="..."> per value; a sub table is written into its own
// writer and inserted after the row as <subtable startcol=... endcol=...> holding its <table>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal class CyTableWriterXml : CyTableWriter
    {
        private readonly XmlWriter m_xml;

        public CyTableWriterXml(XmlWriter xml)
        {
            m_xml = xml;
        }

        public override void BeginTable()
        {
            m_xml.WriteStartElement("table");
            if (TableType != null)
            {
                m_xml.WriteAttributeString("type", TableType);
            }
            foreach (CyTableColumn col in Columns)
            {
                m_xml.WriteStartElement("column");
                m_xml.WriteAttributeString("name", col.Name);
                m_xml.WriteAttributeString("width", col.Width.ToString(System.Globalization.CultureInfo.InvariantCulture));
                m_xml.WriteAttributeString("align", col.Align.ToString().ToLowerInvariant());
                m_xml.WriteString(col.Header ?? string.Empty);
                m_xml.WriteEndElement();
            }
        }

        /// <summary>Ends the table; the writer is flushed, so a sub table's text can be read back.</summary>
        public override void EndTable()
        {
            m_xml.WriteEndElement();
            m_xml.Flush();
        }

        /// <summary>Rows are elements of their own: no separator is written.</summary>
        public override void WriteRowSeparator()
        {
        }

        public override void WriteRowData(IList<string> data, bool isHeader)
        {
            m_xml.WriteStartElement(isHeader ? "header" : "row");
            for (int i = 0; i < Columns.Count; i++)
            {
                m_xml.WriteStartElement("cell");
                m_xml.WriteAttributeString("column", Columns[i].Name);
                m_xml.WriteString(i < data.Count && data[i] != null ? data[i] : string.Empty);
                m_xml.WriteEndElement();
            }
            m_xml.WriteEndElement();
        }

        /// <summary>A table written to the writer as an XML fragment.</summary>
        public override CyTableWriter CreateSubTable(TextWriter writer, string type)
        {
            XmlWriter xml = XmlWriter.Create(writer, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment });
            return new CyTableWriterXml(xml) { Output = writer, TableType = type };
        }

        public override void InsertSubTable(CyTableWriter subTable, TextReader stream, int startCol, int endCol)
        {
            m_subTable = subTable;
            m_subTableStartCol = startCol;
            m_subTableEndCol = endCol;
            m_xml.WriteStartElement("subtable");
            m_xml.WriteAttributeString("startcol", startCol.ToString(System.Globalization.CultureInfo.InvariantCulture));
            m_xml.WriteAttributeString("endcol", endCol.ToString(System.Globalization.CultureInfo.InvariantCulture));
            using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment }))
            {
                reader.MoveToContent();
                while (!reader.EOF)
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        m_xml.WriteNode(reader, true);
                    }
                    else
                    {
                        reader.Read();
                    }
                }
            }
            m_xml.WriteEndElement();
        }
    }
}
