/*
 * Writes the plain-text form of a static timing report. The constructor emits the header at once,
 * sections are marked by a CyBookmarkWriter on the same stream, and tables are written by
 * CyTableWriterText on that stream too. Close only flushes, so the stream's lifetime stays with
 * whoever supplied it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal class CyStaReportFormatterText : CyStaReportFormatter
    {
        // --------------------------------------------------------
        private CyBookmarkWriter BookmarkWriter { get; set; }

        // --------------------------------------------------------
        public CyStaReportFormatterText(TextWriter outputStream, CyPkDB db, CyStaCondition condition)
            : base(outputStream)
        {
            // The bookmark writer shares OutputStream, so its markers appear in order with the
            // header and section text.
            this.BookmarkWriter = new CyBookmarkWriter(OutputStream);
            OutputStream.WriteLine("Static timing analysis report");
            OutputStream.WriteLine();
            if (db.TopProject != null)
            {
                OutputStream.WriteLine("Project: " + db.TopProject.VirtualName);
            }
            OutputStream.WriteLine(System.DateTime.Now.ToString());
            OutputStream.WriteLine();
            // get the corner data from system data
            Dictionary<string, string> cornerData = GetConditionData(db);
            OutputStream.WriteLine("Operating Conditions:");
            // Each pair is written as key=value followed by V, with no separator between pairs,
            // and one newline ends the line; a single pair A and 3.3 gives "A=3.3V".
            foreach (KeyValuePair<string, string> pair in cornerData)
            {
                outputStream.Write(pair.Key);
                outputStream.Write("=");
                outputStream.Write(pair.Value);
                outputStream.Write("V");
            }
            outputStream.WriteLine();
            OutputStream.WriteLine("Selected Parameter Set:");
            OutputStream.WriteLine(condition.ToString());
        }

        // --------------------------------------------------------
        public override void BeginSection(String name, String description, int indent)
        {
            // A section start is the indent spaces followed by the bookmark start; a description,
            // if given, gets its own line at the same indent.
            Indent(indent);
            BookmarkWriter.WriteStart(name);
            if (description != null)
            {
                Indent(indent);
                OutputStream.WriteLine(description);
            }
        }

        // --------------------------------------------------------
        public override void EndSection(int indent)
        {
            Indent(indent);
            BookmarkWriter.WriteEnd();
            // A blank line after each end marker separates the section from what follows.
            OutputStream.WriteLine();
        }

        // --------------------------------------------------------
        private void Indent(int indent)
        {
            // Builds the indent out of spaces: an indent of 4 writes four spaces, and 0 writes
            // nothing.
            char[] chars = new char[indent];
            for (int i = 0; i < indent; i++) chars[i] = ' ';
            OutputStream.Write(chars);
        }

        // --------------------------------------------------------
        public override void Close()
        {
            OutputStream.Flush();
        }

        // ------------------------------------------------------
        public override CyTableWriter CreateTableWriter(String tableType, bool allowTxtSubTable)
        {
            // Tables are written straight into this report stream, with the sub-table flag passed
            // on as AllowSubTable.
            return new CyTableWriterText(OutputStream)
            {
                AllowSubTable = allowTxtSubTable,
                TableType = tableType
            };
        }
    }
}
