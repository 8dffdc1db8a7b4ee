/*
 * Builds and shows the static timing analyzer's messages through a CyStsMsgMgr. Each method fixes
 * a message ID, a default summary format and a default description, and passes its values to Show,
 * through Warn for plain warnings whose source is the application. Show fills the localized
 * summary with those values, builds the message together with its document location, and hands
 * everything to ShowMsg, returning its dialog result. The External methods name a file as the
 * source instead and pass the external timer's text through a bare "{0}" summary.
 */
using System;

using NorleNo.Common.Base;
using CyDialogResult = NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// Static Timing Analysis (STA) messages, as the timing analyzer raises them (written from its
    /// callers: each message's texts are taken from its name and the values it is given).
    /// </summary>
    internal static class sta
    {
        /// <summary>
        /// Every message goes through here: type sets both the message type and the level passed
        /// on, and source is the application name or the file name, matching the format the caller
        /// picks.
        /// </summary>
        private static CyDialogResult Show(CyStsMsgMgr msgMgr, string id, CyStsMsgType type, CyStsMsgFormat format,
                                           string source, string summaryFormat, string desc, params object[] args)
        {
            // The summary looked up for the id, with summaryFormat given as its default, is filled
            // with args; e.g. "Timing analysis: {0}" with "no port" gives "Timing analysis: no
            // port". A placeholder index beyond args makes String.Format throw FormatException, so
            // a localized summary may use only the placeholders its method supplies.
            string summary = String.Format(msgMgr.GetLocalizedSummary("sta", id, summaryFormat), args);
            // The description is looked up the same way, but it is never formatted with args, so
            // its text is the same for every occurrence of the id.
            desc = msgMgr.GetLocalizedDesc("sta", id, desc);
            CyDocLoc docLoc;
            // CyFormatMsg builds the shown text from summary and source and hands back a document
            // location through the out parameter, which ShowMsg receives.
            string msg = msgMgr.CyFormatMsg(out docLoc, "sta", id, format, summary, source);
            // Only INFORMATION maps to the INFO level; WARNING and ERROR types both take the
            // WARNING level, with the type itself passed alongside.
            CyStsMsgLevel level = type == CyStsMsgType.INFORMATION ? CyStsMsgLevel.INFO : CyStsMsgLevel.WARNING;
            // Every message offers only the OK result; ShowMsg's dialog result goes back to the
            // caller unchanged.
            return msgMgr.ShowMsg("sta", id, msg, summary, desc, null, level, type, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
        }

        /// <summary>
        /// Type is fixed to WARNING and format to APPLICATION, so the analyzer's own warnings name
        /// the application, not a file, as their source.
        /// </summary>
        private static CyDialogResult Warn(CyStsMsgMgr msgMgr, string id, string appName, string summaryFormat, string desc, params object[] args)
        {
            return Show(msgMgr, id, CyStsMsgType.WARNING, CyStsMsgFormat.APPLICATION, appName, summaryFormat, desc, args);
        }

        /// <summary>An internal problem of the analysis; the analysis goes on (the models also call it on their message manager).</summary>
        internal static CyDialogResult InternalWarning(this CyStsMsgMgr msgMgr, string msgAppName, string message)
        {
            // Extension method, so it is called as msgMgr.InternalWarning(app, text); the free
            // text becomes {0} of the summary.
            return Warn(msgMgr, "M0001", msgAppName, "Timing analysis: {0}", "The timing analyzer met an unexpected condition; the timing report may be incomplete.", message);
        }

        /// <summary>An internal error of the analysis, such as a signal whose port the analyzer cannot find.</summary>
        internal static CyDialogResult InternalError(this CyStsMsgMgr msgMgr, string msgAppName, string message)
        {
            // Calls Show directly as ERROR; through the mapping in Show it still gets the WARNING
            // level.
            return Show(msgMgr, "M0018", CyStsMsgType.ERROR, CyStsMsgFormat.APPLICATION, msgAppName, "Timing analysis internal error: {0}", "The timing analyzer met an inconsistent design; the timing report is not complete.", message);
        }

        /// <summary>A status register bit is registered but its clock input is not connected.</summary>
        internal static CyDialogResult UnconnectedClock(this CyStsMsgMgr msgMgr, string msgAppName, string port, string clock)
        {
            // port fills {0} and clock {1}: port st and clock ck read as "st": the clock input
            // "ck" is not connected.
            return Warn(msgMgr, "M0019", msgAppName, "\"{0}\": the clock input \"{1}\" is not connected.", "A registered status bit needs a clock; without one, its timing is taken from the unconnected clock's node.", port, clock);
        }

        /// <summary>A delay in the timing parameter file that cannot be used.</summary>
        internal static CyDialogResult ParamFileWarn(CyStsMsgMgr msgMgr, string msgAppName, string message)
        {
            // From here through UnsupportedDpConfig the methods are plain statics, not extensions,
            // so they are called as sta.ParamFileWarn(msgMgr, ...).
            return Warn(msgMgr, "M0002", msgAppName, "Timing parameter file: {0}", "An entry of the device's timing parameter file was skipped or corrected.", message);
        }

        /// <summary>A path through combinational logic that loops back on itself.</summary>
        internal static CyDialogResult CombinationalCycle(CyStsMsgMgr msgMgr, string msgAppName, string ports)
        {
            // ports is a single string, placed whole into {0}.
            return Warn(msgMgr, "M0003", msgAppName, "Combinational loop detected through: {0}", "A combinational path returns to its own start; the loop was broken for the analysis, so the delays reported along it are not complete.", ports);
        }

        /// <summary>Two clocks with no known phase relation drive the two ends of a path.</summary>
        internal static CyDialogResult AsyncClocks(CyStsMsgMgr msgMgr, string msgAppName, string sourceClock, string source, string sinkClock, string sink)
        {
            // Arguments and placeholders run in different orders: the summary names each end
            // before its clock. E.g. (clkA, r1, clkB, r2) reads: Path from "r1" (clock "clkA") to
            // "r2" (clock "clkB") crosses asynchronous clock domains.
            return Warn(msgMgr, "M0004", msgAppName, "Path from \"{1}\" (clock \"{0}\") to \"{3}\" (clock \"{2}\") crosses asynchronous clock domains.", "The source and destination of this path are clocked by clocks that are not synchronous to each other; no setup check can be made. Synchronize the signal to the destination clock.", sourceClock, source, sinkClock, sink);
        }

        /// <summary>A register-to-register path slower than the destination clock allows.</summary>
        internal static CyDialogResult SetupViolation(CyStsMsgMgr msgMgr, string msgAppName, string sourceClock, string source, string sinkClock, string sink)
        {
            // Here the clocks come first, {0} and {2}, and the two ends {1} and {3} follow.
            return Warn(msgMgr, "M0005", msgAppName, "Setup time violation found in a path from clock ( {0} ) to clock ( {2} ): \"{1}\" to \"{3}\".", "The delay of the path is longer than the clock period allows. Lower the clock frequency or shorten the logic between the registers.", sourceClock, source, sinkClock, sink);
        }

        /// <summary>The clock arrives at the two ends of a path too far apart.</summary>
        internal static CyDialogResult SkewTooLarge(CyStsMsgMgr msgMgr, string msgAppName, string sourceClock, string source, string sinkClock, string sink, string skew, string clockFreq)
        {
            // skew and clockFreq arrive as already formatted strings and fill {4} and {5}; the
            // first four arguments keep the order AsyncClocks uses.
            return Warn(msgMgr, "M0006", msgAppName, "Clock skew of {4} between \"{1}\" (clock \"{0}\") and \"{3}\" (clock \"{2}\") is too large for the clock ({5}).", "The clock reaches the destination register too long after the source register, so a hold violation can occur.", sourceClock, source, sinkClock, sink, skew, clockFreq);
        }

        /// <summary>A routing buffer drives more loads than the route model allows.</summary>
        internal static CyDialogResult RouteTooMuchFanout(CyStsMsgMgr msgMgr, string msgAppName, string signal, string buffer, int fanout, int maxFanout)
        {
            // fanout and maxFanout are ints boxed into args; e.g. 12 and 8 give "drives 12 loads
            // (at most 8 expected)".
            return Warn(msgMgr, "M0007", msgAppName, "Signal \"{0}\": buffer \"{1}\" drives {2} loads (at most {3} expected).", "The route of this signal has a buffer with more fanout than the timing model expects; its delay may be larger than reported.", signal, buffer, fanout, maxFanout);
        }

        /// <summary>Too many switches between two buffers of a route.</summary>
        internal static CyDialogResult RouteTooManySwitches(CyStsMsgMgr msgMgr, string msgAppName, string signal, int switches, string buffer, string jack, int maxSwitches)
        {
            // The int switches fills {1}, buffer {2}, jack {3} and maxSwitches {4}, so the count
            // is read before the two ends it lies between.
            return Warn(msgMgr, "M0008", msgAppName, "Signal \"{0}\": {1} switches between buffer \"{2}\" and \"{3}\" (at most {4} expected).", "The route of this signal passes more switches without a buffer than the timing model expects; its delay may be larger than reported.", signal, switches, buffer, jack, maxSwitches);
        }

        internal static CyDialogResult RouteFoundPIOutput(CyStsMsgMgr msgMgr, string msgAppName, string jack, string signal)
        {
            // In this method and the next three, jack comes first in the arguments, but the
            // signal, {1}, comes first in the summary.
            return Warn(msgMgr, "M0009", msgAppName, "Route of signal \"{1}\" reaches the primary input output \"{0}\".", "The route of a signal runs into the output of a primary input; the route is not followed past it.", jack, signal);
        }

        internal static CyDialogResult RouteFoundInput(CyStsMsgMgr msgMgr, string msgAppName, string jack, string signal)
        {
            return Warn(msgMgr, "M0010", msgAppName, "Route of signal \"{1}\" starts at the input \"{0}\".", "The route of a signal was followed from an input jack instead of its driver.", jack, signal);
        }

        internal static CyDialogResult RouteFoundOutput(CyStsMsgMgr msgMgr, string msgAppName, string jack, string signal)
        {
            return Warn(msgMgr, "M0011", msgAppName, "Route of signal \"{1}\" reaches the output \"{0}\".", "The route of a signal runs into another driver; the route is not followed past it.", jack, signal);
        }

        internal static CyDialogResult RoutingCycle(CyStsMsgMgr msgMgr, string msgAppName, string jack, string signal)
        {
            return Warn(msgMgr, "M0012", msgAppName, "Route of signal \"{1}\" loops back at \"{0}\".", "The route of a signal reaches the same wire twice; the loop is not followed again.", jack, signal);
        }

        internal static CyDialogResult UnsupportedDpConfig(CyStsMsgMgr msgMgr, string msgAppName, string datapath, string reason)
        {
            // reason is free text placed after the colon as {1}.
            return Warn(msgMgr, "M0013", msgAppName, "Datapath \"{0}\": unsupported configuration: {1}", "The timing model does not cover this datapath configuration; the delays reported through it may be wrong.", datapath, reason);
        }

        internal static CyDialogResult SignalNoSource(this CyStsMsgMgr msgMgr, string msgAppName, string signal)
        {
            // An extension like the internal messages, so it can be called straight on any message
            // manager.
            return Warn(msgMgr, "M0014", msgAppName, "Signal \"{0}\" has no source.", "The signal is driven by nothing the timing analyzer knows, so no path starts at its driver.", signal);
        }

        /// <summary>The external timer's messages, one per line it printed, located in its file.</summary>
        internal static CyDialogResult ExternalError(CyStsMsgMgr msgMgr, string fileName, string message)
        {
            // FILE format with fileName as source places the message in the timer's file. With the
            // default "{0}" summary the timer's line passes through unchanged, and braces inside
            // it do no harm because it is an argument, not the format.
            return Show(msgMgr, "M0015", CyStsMsgType.ERROR, CyStsMsgFormat.FILE, fileName, "{0}", "The timing analyzer reported an error.", message);
        }

        internal static CyDialogResult ExternalWarning(CyStsMsgMgr msgMgr, string fileName, string message)
        {
            // Same as ExternalError except for the WARNING type and its own id.
            return Show(msgMgr, "M0016", CyStsMsgType.WARNING, CyStsMsgFormat.FILE, fileName, "{0}", "The timing analyzer reported a warning.", message);
        }

        internal static CyDialogResult ExternalInfo(CyStsMsgMgr msgMgr, string fileName, string message)
        {
            // INFORMATION is the only type Show maps to the INFO level.
            return Show(msgMgr, "M0017", CyStsMsgType.INFORMATION, CyStsMsgFormat.FILE, fileName, "{0}", "The timing analyzer reported a note.", message);
        }

        /// <summary>The external timer's message 1350.</summary>
        internal static CyDialogResult ExternalWarning1350(CyStsMsgMgr msgMgr, string fileName, string message)
        {
            // Has its own id and description; otherwise it is shown the same way as
            // ExternalWarning.
            return Show(msgMgr, "M1350", CyStsMsgType.WARNING, CyStsMsgFormat.FILE, fileName, "{0}", "The timing analyzer reported a warning about the timing constraints.", message);
        }
    }
}
