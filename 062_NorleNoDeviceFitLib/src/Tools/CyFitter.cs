// Written from its callers (absent from the first commit): the base of the fitters, whose messages go
// to the message manager of the application that runs them.
using System;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitLib.Tools
{
    public abstract class CyFitter
    {
        /// <summary>The fitter's message manager: the running application's.</summary>
        public static CyStsMsgMgr DsFitMsgMgr
        {
            get { return CyApp.CurrentMsgMgr; }
        }

        /// <summary>Writes how long a phase took to the report, as "label phase: Elapsed time ==> 1s.500ms".</summary>
        public static void PrintTime(CyReportFile rptFile, TimeSpan time, string label)
        {
            long ms = (long)time.TotalMilliseconds;
            rptFile.ReportFileStream.WriteLine("{2} phase: Elapsed time ==> {0}s.{1:d3}ms", ms / 1000, ms % 1000, label);
        }
    }
}
