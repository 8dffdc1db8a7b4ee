using System;
using System.IO;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    /// <summary>
    /// Log for one verification run. Errors, warnings and successes are counted even when their
    /// text is not written, so callers can read totals at any verbose level.
    /// </summary>
    class CyPkBVLog
    {
        const int NumSpaces = 4;
        private TextWriter m_log;
        private TextWriter m_logWrapped;
        private CyOptions    m_options;
        private int m_indent;
        private int m_errorCount;
        private int m_warningCount;
        private int m_successCount;
        private bool m_writeSuccess;
        private bool m_writeWireTrace;
        private bool m_writeRoutes;
        private bool m_writeInfo;
        private string m_logFileName;

        public CyPkBVLog()
        {

        }

        public void Initialize(CyOptions options)
        {
            // The file name is the base output name plus this fitter type's name, so each design
            // gets its own log beside its other outputs.
            m_logFileName = string.Format("{0}.{1}", options.BaseFileName, typeof(CyPkBitstreamVerifier).Name);
            // The file is overwritten, so only the latest run's log is kept.
            bool append = false; // Defaults to false to create a new file each time.
            try
            {
                m_logWrapped = new StreamWriter(m_logFileName, append, Encoding.ASCII);
            }
            catch (Exception e)
            {
                bse.UnableToOpenFileForWrite(CyFitter.DsFitMsgMgr,m_logFileName, e.Message);
                // On failure m_log stays null, and every Write and WriteLine then silently drops
                // its text instead of throwing.
                return ;
            }
            
            try
            {
                // All writes go through this helper wrapping the stream; Cleanup disposes both,
                // the helper first.
                m_log = new CyTextWriterHelper(m_logWrapped);
            }
            catch (Exception e)
            {
                bse.InternalError(CyFitter.DsFitMsgMgr, CyApp.GetCurrentApp().ExecutableName, e.Message);
                CyFitter.DsFitMsgMgr.WriteLine(e.ToString());
                return;
            }
            
            // m_options is set only after both writers open, so CoutMessage would meet a null
            // m_options if Initialize returned early.
            m_options = options;

            m_indent = 0;
            m_errorCount = 0;
            m_warningCount = 0;
            m_successCount = 0;
            // Verbose levels add output cumulatively: Level4 turns on info and routes, Level5 adds
            // wire traces, Level6 adds success lines.
            if (options.VerboseLevel >= CyOptions.CyVerboseLevel.Level4)
            {
                // m_writeInfo is never cleared here, so it only ever goes from false to true.
                m_writeInfo = true;
                m_writeRoutes = true;
            }
            else
            {
                m_writeRoutes = false;
            }

            if (options.VerboseLevel >= CyOptions.CyVerboseLevel.Level5)
            {
                m_writeWireTrace = true;
            }
            else
            {
                m_writeWireTrace = false;
            }

            if (options.VerboseLevel >= CyOptions.CyVerboseLevel.Level6)
            {
                m_writeSuccess = true;
            }
            else
            {
                m_writeSuccess = false;
            }
        }
        /* Cleanup
        *  Purpose: closes the file opened for writing
        *  and cleans up the allocated resources
        */
        public void Cleanup()
        {
            try
            {
                // The helper goes before the stream it wraps, so it cannot write into a closed
                // stream.
                m_log.Dispose();
                m_logWrapped.Dispose();
            }
            catch (System.Exception exp)
            {
                bse.InternalError(CyFitter.DsFitMsgMgr, CyApp.GetCurrentApp().ExecutableName, exp.Message);
                CyFitter.DsFitMsgMgr.WriteLine(exp.ToString());
            }
        }


        /* Reset
        *  Purpose: Resets the class in preperation for another
        *  verification run
        */
        public void Reset()
        {
            // Only counters and indent reset; the file and verbose flags stay as Initialize set
            // them.
            m_indent = 0;
            m_errorCount = 0;
            m_warningCount = 0;
            m_successCount = 0;
        }

        /* WriteLine
        *  Purpose: writes a simple string to the device log file
        *          (string ends with \n)
        */
        public void WriteLine(string msg, bool ignoreIndent)
        {
            string outputString = msg;
            // Error, warning and success lines pass true, so they start at column zero whatever
            // the current indent.
            if (!ignoreIndent)
            {
                outputString = this.IndentString(msg);
            }
            if (m_log != null)
            {
                m_log.WriteLine(outputString);
            }
        }

        public void WriteLine(string msg)
        {
            WriteLine(msg, false);
        }

        /* WriteLine
        *  Purpose: writes a formated string to the device log file
        *          (string ends with \n)
        */
        public void WriteLine(string msg, params object[] args)
        {
            // The indent is added before formatting, so with an indent of 4, "{0}" and "x" gives "
            // x".
            string outputString = IndentString(msg);
            if (m_log != null)
            {
                m_log.WriteLine(outputString, args);
            }
        }
       
        /* Write
        *  Purpose: writes a simple string to the device log file
        */
        public void Write(string msg)
        {
            // Write adds neither indent nor newline, so several calls can build one line, as the
            // route list does.
            if (m_log != null)
            {
                m_log.Write(msg);
            }
        }

        /* Write
        *  Purpose: writes a formated string to the device log file
        */
        public void Write(string msg, params object[] args)
        {
            if (m_log != null)
            {
                m_log.Write(msg, args);
            }
        }

        public void CoutMessage(string msg, params object[] args)
        {
            string outputString = IndentString(msg);
            // Console output is suppressed in quiet mode but still indented; m_options must be set
            // first.
            if (! m_options.Quiet)
                CyPrintStyle.CoutMessage(outputString, args);
        }

        public void CoutStatus(string msg, params object[] args)
        {
            string outputString = IndentString(msg);
            // Status goes to the console even in quiet mode.
            CyPrintStyle.CoutStatus(outputString, args);
        }

        /* WriteError
        *  Purpose: writes and error message to the log file
        */
        public void WriteError(string msg)
        {
            WriteLine(CyPkBVResource.Error + msg, true);
            m_errorCount++;
        }

        /* WriteError
        *  Purpose: writes a formatted error message to the log file
        */
        public void WriteError(string msg, params object[] args)
        {
            // The arguments are formatted here because WriteError(string) writes text as-is;
            // braces in the result do not reach the writer as placeholders.
            string outputString = string.Format(msg, args);
            this.WriteError(outputString);
        }

        /* WriteWarning
        *  Purpose: writes a warning message to the log file
        */
        public void WriteWarning(string msg)
        {
            WriteLine(CyPkBVResource.Warning + msg, true);
            m_warningCount++;
        }

        /* WriteSuccess
        *  Purpose: writes a success message to the log file
        */
        public void WriteSuccess(string msg)
        {
            // Success is counted before the verbose check, so SuccessCount includes lines that
            // were never written.
            m_successCount++;
            if (m_writeSuccess)
            {
                WriteLine(CyPkBVResource.Success + msg, true);
            }
        }

        /* WriteInfo
        *  Purpose: writes an informative message to the log file
        */
        public void WriteInfo(string msg)
        {
            // Info lines use the current indent, unlike errors and warnings.
            if (m_writeInfo)
            {
                WriteLine(CyPkBVResource.Info + msg);
            }
        }

        /* WriteHeading
        *  Purpose: write a heading to the log file
        */
        public void WriteHeading(string msg)
        {
            // The heading also goes to the console, unless quiet.
            CoutMessage(msg);
            WriteLine("\n----------------------------------------------------------------------\n");
            WriteLine(msg);
            WriteLine("\n-----------------------------------------------------------------------\n");
        }

        /* WriteSubHeading
        *  Purpose: write a sub heading to the log file
        */
        public void WriteSubHeading(string msg)
        {
            WriteLine("\n---------"+msg+"---------\n");
        }

        /* IncreaseIndent
        *  Purpose: increases the indentation for all future write* calls
        */
        public void IncreaseIndent()
        {
            // m_indent grows by NumSpaces, so depth 2 gives 8 leading spaces.
            if (m_indent < int.MaxValue)
            {
                m_indent = m_indent + NumSpaces;
            }
        }

        /* DecreaseIndent
        *  Purpose: decreases the indentation for all future write* calls
        */
        public void DecreaseIndent()
        {
            // This never drops below zero, so extra decreases do nothing.
            if (m_indent >= NumSpaces)
            {
                m_indent = m_indent - NumSpaces;
            }
        }


        /* properties */
        public int ErrorCount
        {
            get { return m_errorCount; }
        }

        public int WarningCount
        {
            get { return m_warningCount; }
        }

        
        public int SuccessCount
        {
            get { return m_successCount; }
        }

        /* IndentString
        *  Purpose: Indents a string according to the current characters
        */
        private string IndentString(string msg)
        {
            // One space is prepended per unit of m_indent, so m_indent is a count of spaces, not
            // of levels.
            StringBuilder sb = new StringBuilder(msg);


            for (int i = 0; i < m_indent; i++)
            {
                sb.Insert(0, " ");
            }
            return sb.ToString();
        }

        /* Utilities
        *  The following utilites are all built-in to reduce the amount of code clutter
        *  in BVVerify
        */

        /* GetSignalName
        *  Purpose: convience function that returns a string for a
        *  passed in Signal
        */
        public string GetSignalName(CySignal signal)
        {
            if (signal != null)
            {
                return (string) signal.Name;
            }
            else
            {
                // The text "null" goes into messages so a missing signal is still shown.
                return "null";
            }
        }

        /* GetEqnName
        *  Purpose: convience function that returns a string for a
        *  passed in equation
        */
        public string GetEqnName(CyEqn eqn)
        {
            if (eqn != null)
            {
                return eqn.Display;
            }
            else
            { 
                return "null";
            }
            
        }

        /* CheckSignalMismatch
        *  Purpose: Compares two signals and writes out approriate messages
        *  if they match, mismatch or other
        */
        public void CheckSignalMismatch(CySignal expected, CySignal actual, string bvJackName, string ownerName)
        {
            string expectedSignalName = this.GetSignalName(expected);
            string actualSignalName = this.GetSignalName(actual);
            string msg;

            // An expected signal with no targets that ends up unrouted is logged as info, not as
            // an error.
            if (expected != null && expected.NumTargets == 0 && actual == null)
            {
                msg = string.Format(CyPkBVResource.IgnoredSignalNoTargets, expectedSignalName, bvJackName, ownerName, actualSignalName);
                this.WriteInfo(msg);
            }
            else if (expected != actual)
            {
                msg = string.Format(CyPkBVResource.SignalMismatch, expectedSignalName,  bvJackName,  ownerName,  actualSignalName );
                this.WriteError(msg);
            }
            else
            {
                msg = string.Format(CyPkBVResource.SignalMatch, expectedSignalName,  bvJackName,  ownerName,  actualSignalName);
                this.WriteSuccess(msg);               
            }
        }

        /* SignalMismatchExpected
        *  Purpose: writes out an informative message for two signals
        *  in the case where a mismatch is expected and valid
        */
        public void SignalMismatchExpected(CySignal expected, CySignal actual, string bvJackName, string ownerName)
        {
            string expectedSignalName = this.GetSignalName(expected);
            string actualSignalName = this.GetSignalName(actual);
            string msg = string.Format(CyPkBVResource.AcceptedSignalMismatch, expectedSignalName, bvJackName, ownerName, actualSignalName);
           
            this.WriteInfo(msg);
        }


        /* CheckByteMismatch
        *  Purpose: Compares two bytes of confguration memory and
        *  writes out approriate messages
        */
        public void CheckByteMismatch(byte expected, byte actual, string byteName, string ownerName)
        {
            if (expected != actual)
            {
                this.WriteByteMismatch(expected, actual, byteName, ownerName);
            }
            else
            {
                string msg = string.Format(CyPkBVResource.ByteMatch, byteName, expected, actual, ownerName);
                this.WriteSuccess(msg);
            }
        }

        /* CheckBoolMismatch
        *  Purpose: Compares two configuration bits and
        *  writes out approriate messages
        */
        public void CheckBoolMismatch(bool expected, bool actual, string boolName, string ownerName)
        {
            if (expected != actual)
            {
                this.WriteBoolMismatch(expected, actual, boolName, ownerName);
            }
            else
            {
                string msg = string.Format(CyPkBVResource.BoolMatch, boolName, expected ? "1" : "0", actual ? "1" : "0", ownerName);
                this.WriteSuccess(msg);
            }
        }

        public void CheckEqnMismatch(CyEqn expected, CyEqn actual, string ownerName)
        {
            string expectedEqnName = this.GetEqnName(expected);
            string actualEqnName = this.GetEqnName(actual);
            string msg;

            // A missing expected equation is accepted when actual is absent or zero; otherwise the
            // two must compare equal through IsEqual.
            if ((expected != null && actual == null) ||
                (expected == null && actual != null && actual.IsZero == false) ||
                (expected != null && (expected.IsEqual(actual) == false)))
            {
                msg = string.Format(CyPkBVResource.EquationMismatch, expectedEqnName, actualEqnName, ownerName);
                this.WriteError(msg);
            }
            else
            {
                msg = string.Format(CyPkBVResource.EquationMatch, expectedEqnName, actualEqnName, ownerName);
                this.WriteSuccess(msg);
            }
        }


        /* WriteBoolMismatch
        *  Purpose: Writes out a message regarding a mismatch of a boolean (1 bit) configuration bit
        */
        public void WriteBoolMismatch(bool expected, bool actual, string boolName, string ownerName)
        {
            string msg = string.Format(CyPkBVResource.BoolMismatch, boolName, expected, actual, ownerName);

            this.WriteError(msg);
        }

        /* WriteByteMismatch
        *  Purpose: Writes out a message regarding a mismatch of a byte (8bit) configuration bit
        */
        public void WriteByteMismatch(byte expected, byte actual, string byteName, string ownerName)
        {
            string msg = string.Format(CyPkBVResource.BoolMismatch, byteName, expected, actual, ownerName);

            this.WriteError(msg);
        }

        /* WriteUtilizedResources
        *  Purpose: Writes out the name of all the utilized chip resources
        */
        public void WriteUtilizedResources(CyVector<CyPkBVChipResource> resources)
        {
            string outputString;
            foreach(CyPkBVChipResource resource in resources)
            {
                outputString = string.Format(CyPkBVResource.UtilizedResource, resource.Name);
                this.WriteLine(outputString);
            }
        }
        
        /* write connected wires
        *  Purpose: write the horizontal and vertical wires joined up by a buffer
        */
        public void WriteConnectedWires(string name,int horizIdx, int vertIdx, int bitIdx)
        {
            string outputString = string.Format(CyPkBVResource.ConnectHWireToVWire, horizIdx, vertIdx, name, bitIdx);
           
            this.WriteInfo(outputString);
        }


        /* writeHorizSegBufMode() function to write the horizontal segmentation mode
        *  of two vertical busses to log file.
        */
        public void WriteHorizSegBufMode(string name, CyPkBVSegBufMode mode, int driveLeftBitAddr, int driveRightBitAddr)
        {
            string msg = string.Format(CyPkBVResource.HSBufModeDriveBitIndices, name, mode.ToString(), driveLeftBitAddr, driveRightBitAddr);
            // Off is not logged at all; Invalid is a warning and every other mode is info.
            if (mode == CyPkBVSegBufMode.Invalid)
            {
                WriteWarning(msg);
            }
            else if (mode != CyPkBVSegBufMode.Off)
            {
                WriteInfo(msg);
            }           
        }

        /* writeVertSegBufMode() function to write the vertical segmentation mode
        *  of two vertical busses to log file.
        */
        public void WriteVertSegBugMode(string name, CyPkBVSegBufMode mode, int driveUpBitAddr, int driveDownBitAddr)
        {
            string msg = string.Format(CyPkBVResource.VSBufModeDriveBitIndeces, name,  mode.ToString(),driveUpBitAddr, driveDownBitAddr);
            // Unlike the horizontal case, Off is logged as info here.
            if (mode == CyPkBVSegBufMode.Invalid)
            {
                WriteWarning(msg);
            }
            else
            {   
                WriteInfo(msg);
            }
        }

        /* WriteWireTrace
        *  Purpose: writes out a trace of which WIre is being visited when following a signal
        *  (i.e. jumping from one wire to another).
        */
        public void WriteWireTrace(CyPkBVWire wire)
        {
            // Trace output appears only at Level5 and above.
            if (this.m_writeWireTrace)
            {
                string msg = string.Format(CyPkBVResource.VistingWireTrace, wire.Name);
                WriteLine(msg);
            }
        }

        /* WriteJackFound
        *  Purpose: writes out a message when a Jack if found
        */
        public void WriteJackFound(CyPkBVJack jack)
        {
            if (this.m_writeWireTrace)
            {
                string msg = string.Format(CyPkBVResource.JackFound, jack.Name);
                WriteLine(msg);
            }
        }

        /*  StartWireTrace
        *  Purpose: writes out the intial message for the start point in a signal trace
        */
        public void StartWireTrace(string name)
        {
            if (this.m_writeWireTrace)
            {
                string msg = string.Format(CyPkBVResource.SignalPropagating, name);
                WriteLine(msg);
            }
        }

        /* WriteConnectedJackLog
        *  Purpose: write out the results of the determintation of the routes
        *  that connect prt and pin pairs together.
        */
        public void WriteConnectedJackLog(CyDictionary<CyPkBVJack, CyPkBVWire[]> connectedJackRoutes)
        {
            // Each jack gets a numbered line counting from 1; at Level4 and above its route
            // follows as comma-separated wire names ending with the jack name.
            string formatMsg = string.Format(CyPkBVResource.ConnectedBVJackcount, connectedJackRoutes.Count);
            WriteLine(formatMsg);
            WriteLine("");
            int count = 0;
            IncreaseIndent();
            foreach (CyPkBVJack jack in connectedJackRoutes.Keys)
            {
                // This line is written with indent, but the Write calls that follow are not.
                WriteLine(CyPkBVResource.ConnectedJackName, count+1, jack.Name);
                if (m_writeRoutes)
                {
                    Write(CyPkBVResource.Route);
                    for (int i = 0; i < connectedJackRoutes[jack].Length; i++)
                    {
                        Write( connectedJackRoutes[jack][i].Name + ",");
                    }
                    Write(jack.Name);
                }
                WriteLine("");
                count++;
            }
            WriteLine("\n");
            DecreaseIndent();
        }

        /* write a mismatch of a config bit between two signals
         */
        internal void CheckResetMismatch(CySignal actual, CySignal expected, string ownerName)
        {
            string expectedSignalName = GetSignalName(expected);
            string actualSignalName = GetSignalName(actual);
            string msg;

            // Signals are compared by reference; note that actual comes first in the parameter
            // list.
            if (expected != actual)
            {
                msg = string.Format(CyPkBVResource.ResetMismatch, expectedSignalName, actualSignalName, ownerName);
                this.WriteError(msg);
            }
            else
            {

                msg = string.Format(CyPkBVResource.ResetMatch, expectedSignalName, actualSignalName, ownerName);
                this.WriteSuccess(msg);
            }
        }

        /* Check a mismatch of a clock enable UDB config bit between to signals        
        */
        internal void CheckUDBClockEnableMismatch(CySignal actual, CySignal expected, string ownerName)
        {
            string expectedSignalName = GetSignalName(expected);
            string actualSignalName = GetSignalName(actual);
            string msg;

            if (expected != actual)
            {
                msg = string.Format(CyPkBVResource.UDBClockEnableMismatch, expectedSignalName, actualSignalName, ownerName);
                this.WriteError(msg);
            }
            else
            {
                msg = string.Format(CyPkBVResource.UDBClockEnableMatch, expectedSignalName, actualSignalName, ownerName);
                this.WriteSuccess(msg);
            }
        }


    }
}
