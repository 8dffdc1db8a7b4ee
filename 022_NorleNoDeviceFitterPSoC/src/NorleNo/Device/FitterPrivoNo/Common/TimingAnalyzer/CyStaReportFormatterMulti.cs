/*
 * Fans one series of report calls out to several formatters, so the same timing report is produced
 * as plain text and as XML at once. Create builds the composite with a text formatter on the text
 * stream and an XML formatter on the XML stream, in that order. Each section and table call is
 * then repeated on each child in list order. Table writers are combined the same way: each
 * formatter supplies its own writer, and TableWriterMulti broadcasts to them and keeps them paired
 * by position so sub-tables can be matched back to their parents. Close disposes the children and
 * the XML stream, while the text stream is only disposed when CloseStreams is set.
 */
using System;
using System.IO;
using System.Collections.Generic;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal class CyStaReportFormatterMulti : CyStaReportFormatter
    {
        // collection of formatters
        private List<CyStaReportFormatter> m_formatters;

        // XML stream
        private TextWriter m_xmlStream;

        // make sub tables available? All sub tables? Or just the first one
        public bool AllowTxtSubTable { get; set; }
                        
        public static CyStaReportFormatterMulti Create(TextWriter textStream, TextWriter xmlStream,
            Device.FitterPSoC.Common.Arch.CyPkDB db, CyStaCondition condition)
        {
            CyStaReportFormatterMulti result = 
                new CyStaReportFormatterMulti(textStream, xmlStream);
            // The text and XML formatters write their report headers as soon as they are
            // constructed, so both streams must be ready for writing before Create is called.
            result.Add(new CyStaReportFormatterText(result.OutputStream, db, condition));
            result.Add(new CyStaReportFormatterXml(result.m_xmlStream, db, condition));

            return result;
        }

        // ------------------------------------------------------
        protected CyStaReportFormatterMulti(TextWriter textStream, TextWriter xmlStream)
            : base(null)
        {
            m_formatters = new List<CyStaReportFormatter>();
            // The base was given no stream, so the text stream is assigned here through the
            // OutputStream property.
            OutputStream = textStream;
            m_xmlStream = xmlStream;
            // Keeps Close from disposing the caller's text stream; the XML stream is disposed in
            // Close either way.
            CloseStreams = false;
        }

        // ------------------------------------------------------
        public void Add(CyStaReportFormatter formatter)
        {
            // add if not already exists
            if (m_formatters.Contains(formatter) == false)
            {
                // Adding a formatter that the list already contains has no effect, so one
                // formatter never receives the same call twice.
                m_formatters.Add(formatter);
            }
        }

        // ------------------------------------------------------
        public override void BeginSection(String name, String description, int indent)
        {
            // Children are visited in insertion order, so with Create the text output receives
            // each call before the XML output.
            foreach (CyStaReportFormatter writer in m_formatters)
                writer.BeginSection(name, description, indent);
        }

        // ------------------------------------------------------
        public override void EndSection(int indent)
        {
            foreach (CyStaReportFormatter writer in m_formatters)
                writer.EndSection(indent);
        }


        // ------------------------------------------------------
        public override void Close()
        {
            // Children are disposed before the streams below them, so the streams are still open
            // while the children finish.
            foreach (CyStaReportFormatter writer in m_formatters)
                writer.Dispose();
            // Clearing the list and nulling both streams turns a second Close into a no-op.
            m_formatters.Clear();

            if (m_xmlStream != null)
            {
                m_xmlStream.Dispose();
                m_xmlStream = null;
            }

            if (OutputStream != null)
            {
                if (CloseStreams) OutputStream.Dispose();
                OutputStream = null;
            }
        }

        // ------------------------------------------------------
        public override CyTableWriter CreateTableWriter(String tableType, bool allowTxtSubTable)
        {
            // Builds one writer per formatter, in the same order as m_formatters; InsertSubTable
            // relies on this index pairing.
            List<CyTableWriter> writers = new List<CyTableWriter>(this.m_formatters.Count);
            foreach (CyStaReportFormatter formatter in m_formatters)
            {
                CyTableWriter writer = formatter.CreateTableWriter(tableType, allowTxtSubTable);
                writers.Add(writer);
            }
            return new TableWriterMulti(writers);
        }

        // ------------------------------------------------------
        public override CyTableWriter CreateTableWriter(String tableType)
        {
            // Passes the AllowTxtSubTable property as the flag; the text formatter uses it and the
            // XML formatter ignores it.
            return CreateTableWriter(tableType, AllowTxtSubTable);
        }

        // =========================================================
        private class TableWriterMulti : CyTableWriter
        {
            // collection of generators
            private IList<CyTableWriter> m_writers;
            private TableWriterMulti m_parent;

            // ------------------------------------------------------
            public TableWriterMulti(IList<CyTableWriter> writers)
            {
                m_writers = writers;
                // The combined writer exposes the first child's Output, which with Create is the
                // text stream; with an empty list Output is left unassigned.
                if (m_writers.Count > 0) Output = m_writers[0].Output;
            }

            // ------------------------------------------------------
            protected TableWriterMulti(IList<CyTableWriter> writers, TableWriterMulti parent)
                : this(writers)
            {
                // Records the writer this sub-table was created from.
                m_parent = parent;
            }

            // ------------------------------------------------------
            public override int Indent
            {
                get
                {
                    // Only the first writer is read; the setter pushes each value to every writer,
                    // so they agree whenever the indent is set through here.
                    return m_writers[0].Indent;
                }
                set
                {
                    foreach (CyTableWriter writer in m_writers)
                    {
                        writer.Indent = value;
                    }
                }
            }

            // ------------------------------------------------------
            public override String TableType
            {
                set
                {
                    foreach (CyTableWriter generator in m_writers)
                        generator.TableType = value;
                }
                get { return m_writers[0].TableType; }
            }

            // ------------------------------------------------------
            public override void AddColumn(CyTableColumn col)
            {
                foreach (CyTableWriter generator in m_writers)
                    generator.AddColumn(col);
            }

            // ------------------------------------------------------
            public override void WriteRowData(IList<String> data, bool isHeader)
            {
                foreach (CyTableWriter generator in m_writers)
                    generator.WriteRowData(data, isHeader);
            }

            // ------------------------------------------------------
            public override void WriteRowSeparator()
            {
                foreach (CyTableWriter generator in m_writers)
                    generator.WriteRowSeparator();
            }

            // ------------------------------------------------------
            public override void BeginTable()
            {
                foreach (CyTableWriter generator in m_writers)
                    generator.BeginTable();
            }

            // ------------------------------------------------------
            public override void EndTable()
            {
                foreach (CyTableWriter generator in m_writers)
                    generator.EndTable();
            }

            // ------------------------------------------------------
            public override CyTableWriter CreateSubTable(TextWriter writer, String type)
            {
                // create the list
                List<CyTableWriter> subtables = new List<CyTableWriter>();
                // The list is still empty at this point, so the constructor skips assigning
                // Output; the children added below are seen through the same list reference.
                TableWriterMulti result = new TableWriterMulti(subtables, this);
                // Each child sub-table writes into its own new StringWriter rather than the writer
                // passed in, so its text stays buffered until InsertSubTable copies it into the
                // parent.
                foreach (CyTableWriter generator in m_writers)
                {
                    // string is used instead of provided text writer
                    subtables.Add(generator.CreateSubTable(new StringWriter(), type));
                }
                return result;
            }

            // ------------------------------------------------------
            public override void InsertSubTable(CyTableWriter subTable, TextReader stream, int startCol, int endCol)
            {
                // insert into all
                TableWriterMulti subtable = (TableWriterMulti)subTable;
                // The cast requires subTable to come from this class's CreateSubTable; child i is
                // paired with parent writer i, which holds because both lists were built from the
                // same writers in the same order.
                int count = m_writers.Count;
                for (int i = 0; i < count; i++)
                {
                    CyTableWriter parent = m_writers[i];
                    CyTableWriter child = subtable.m_writers[i];
                    // The child's Output is the StringWriter assigned in CreateSubTable; its whole
                    // buffered text is replayed to the parent through a fresh reader.
                    StringWriter childSw = (StringWriter)child.Output;
                    using (TextReader reader = new StringReader(childSw.ToString()))
                    {
                        parent.InsertSubTable(child, reader, startCol, endCol);
                    }
                    // Once its text is inserted, the buffer is disposed and detached from the
                    // child.
                    child.Output.Dispose();
                    child.Output = null;
                }
            }
        }
    }
}
