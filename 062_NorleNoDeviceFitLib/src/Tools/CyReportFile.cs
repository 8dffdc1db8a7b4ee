// Written from its callers (absent from the first commit): the fitters' report file (<design>.rpt),
// which every phase writes to while reporting runs.
using System;
using System.IO;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitLib.Tools
{
    public class CyReportFile : IDisposable
    {
        private TextWriter m_stream = TextWriter.Null;

        /// <summary>The report goes to the file (nowhere when no file is named).</summary>
        public CyReportFile(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; private set; }

        /// <summary>Where the report is written; writes go nowhere before reporting starts and after it stops.</summary>
        public TextWriter ReportFileStream { get { return m_stream; } }

        /// <summary>Opens the report file, adding to what it holds or starting it anew.</summary>
        public CyErr StartReporting(bool append)
        {
            StopReporting();
            if (string.IsNullOrEmpty(FileName))
                return CyErr.Ok;
            try
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(FileName));
                Directory.CreateDirectory(dir);
                m_stream = new StreamWriter(FileName, append) { AutoFlush = true };
                return CyErr.Ok;
            }
            catch (Exception e)
            {
                m_stream = TextWriter.Null;
                return new CyErr(e, "Unable to open the report file '{0}': {1}", FileName, e.Message);
            }
        }

        public void StopReporting()
        {
            if (m_stream != TextWriter.Null)
                m_stream.Dispose();
            m_stream = TextWriter.Null;
        }

        public void Dispose() { StopReporting(); }
    }
}
