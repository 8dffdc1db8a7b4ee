/*
 * These classes define the GDB/MI commands and how their replies are handled. Each command builds
 * its command line, and when its result record arrives, ParseResult parses the results text into a
 * CyGdbResult and passes it to the subclass's Parse. A parse error or any exception becomes a
 * CyErr given to ReportError. Two generic bases route the outcome to a caller callback: one
 * reports only success or failure, the other stores typed Data and hands it over. Several commands
 * read the Data or properties of commands placed before them in a chain (breakpoint number,
 * frames, register names, size and address probes), so those replies must be parsed first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Debugger.GDB.Stub.PipeInterface;
using NorleNo.CyAutomation;

namespace NorleNo.Common.Debugger.GDB.MI.Private
{
    /// <summary>
    /// A command sent to GDB over the Machine Interface: its MI text, the reply it parses, and its
    /// place in a chain of commands queued together (a failed member drops the rest of the chain).
    /// Only the command that ends a chain (or one outside any chain) answers its caller on
    /// success; any member answers a failure.
    /// </summary>
    public abstract class CyGdbCommand
    {
        /// <summary>
        /// AddOutput fills this list from outside. CyGdbMonitorCommand and CyGdbGenericCommand
        /// build their answers from it.
        /// </summary>
        private readonly List<string> m_output = new List<string>();

        protected CyGdbCommand(CyGdbCommandType type)
        {
            CommandType = type;
            // The default is that a failure of this command ends its chain.
            // CyGdbEvaluateExpressionCmd is the only class in this file that can set it to false.
            EndChainOnFailure = true;
        }

        public CyGdbCommandType CommandType { get; private set; }

        /// <summary>The MI command line (without its newline).</summary>
        public abstract string CommandString { get; }

        public bool StartOfChain { get; set; }
        /// <summary>
        /// Together with EndOfChain this decides Replies. These flags are set by the code that
        /// queues the command, not by the command itself.
        /// </summary>
        public bool PartOfChain { get; set; }
        public bool EndOfChain { get; set; }
        public bool EndChainOnFailure { get; protected set; }

        /// <summary>Lines GDB wrote for this command besides its result record.</summary>
        public IList<string> Output { get { return m_output; } }

        public void AddOutput(string line)
        {
            m_output.Add(line);
        }

        /// <summary>Whether a success is answered to the caller by this command.</summary>
        protected bool Replies
        {
            // For a chain A, B, C with PartOfChain set on all three and EndOfChain only on C, only
            // C answers a success. A command outside any chain (PartOfChain false) always answers.
            get { return !PartOfChain || EndOfChain; }
        }

        public bool ParseResult(string result)
        {
            // With no console lines supplied, an empty list is passed so that Parse never receives
            // null.
            return ParseResult(result, new List<string>());
        }

        /// <summary>
        /// Parses the results of the reply's record (after "done,", "running," ...) and the console
        /// lines that came with it; a failure is reported and gives false.
        /// </summary>
        public virtual bool ParseResult(string result, IList<string> console)
        {
            CyGdbResult parsed = new CyGdbResult();
            CyErr err = parsed.Parse(result);
            if (err.IsOk)
            {
                try
                {
                    // Subclasses index fields with the throwing indexer, so a reply missing a
                    // field becomes an exception here rather than a wrong value.
                    err = Parse(parsed, console);
                }
                catch (Exception e)
                {
                    // The error names both the command line and the raw reply text, so a malformed
                    // reply can be traced back to the command that caused it.
                    err = new CyErr(e, "Unexpected reply from GDB to {0}: {1}", CommandString, result);
                }
            }
            if (err.IsNotOk)
            {
                // ReportError is called once per failure, whether the failure came from parsing or
                // from Parse. Subclass ReportError answers the callback regardless of Replies.
                ReportError(err);
            }
            return err.IsOk;
        }

        /// <summary>Takes what the reply holds and, where this command replies, answers the caller.</summary>
        protected abstract CyErr Parse(CyGdbResult result, IList<string> console);

        public abstract void ReportError(CyErr err);

        /// <summary>A parameter as an MI C string.</summary>
        protected static string Quote(string text)
        {
            // Backslashes are escaped before quotes; in the other order, the backslash added for
            // each quote would itself be doubled. For example, say "hi" becomes "say \"hi\"".
            return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        protected static string Hex(ulong value)
        {
            // The hex is lowercase with no padding, so 4096 becomes "0x1000".
            return "0x" + value.ToString("x", CultureInfo.InvariantCulture);
        }

        /// <summary>The console lines of the reply (quoted C strings), unescaped and joined.</summary>
        protected static string ConsoleText(IEnumerable<string> console)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string line in console)
            {
                // Each line is unescaped on its own and the lines are joined with no separator, so
                // any line breaks must come from the lines themselves.
                sb.Append(CyDebugUtil.UnescapeCString(line));
            }
            return sb.ToString();
        }

        /// <summary>A frame or breakpoint tuple: file (fullname first), line, address and function.</summary>
        internal static CyReturnedBreakPoint ParseLocation(CyGdbResult frame, object tag)
        {
            // The "fullname" field is preferred over "file", and the result is empty when neither
            // is a string.
            string file = frame.IsString("fullname") ? frame["fullname"].String
                : frame.IsString("file") ? frame["file"].String : string.Empty;
            // A missing or non-integer line gives -1, a missing address gives ulong.MaxValue and a
            // missing function gives "". These are the same values DATA_ERROR uses.
            int line = frame.IsInteger("line") ? frame["line"].Integer : -1;
            ulong addr = frame.IsHexUlong("addr") ? frame["addr"].HexUlong : ulong.MaxValue;
            string func = frame.IsString("func") ? frame["func"].String : string.Empty;
            CyReturnedBreakPoint bp = new CyReturnedBreakPoint(file, line, addr, func, tag);
            // Only tuples that carry "enabled" (breakpoint rows) change Enabled. "y" means enabled
            // and any other text means disabled, while frames keep the constructor's true.
            if (frame.IsString("enabled"))
            {
                bp.Enabled = frame["enabled"].String == "y";
            }
            return bp;
        }
    }

    /// <summary>A command whose caller only learns whether it succeeded.</summary>
    public abstract class CyGdbNoReturnCommand<Tclient> : CyGdbCommand
    {
        private readonly NoReturnReply<Tclient> m_cb;
        private readonly Tclient m_client;

        protected CyGdbNoReturnCommand(CyGdbCommandType type, NoReturnReply<Tclient> cb, Tclient client)
            : base(type)
        {
            m_cb = cb;
            m_client = client;
        }

        protected override CyErr Parse(CyGdbResult result, IList<string> console)
        {
            // A success reaches the caller only from the command that Replies. The callback may be
            // null, in which case nothing is called.
            if (Replies && m_cb != null)
            {
                m_cb(CyErr.Ok, m_client);
            }
            return CyErr.Ok;
        }

        public override void ReportError(CyErr err)
        {
            // A failure is always passed on, even from a command in the middle of a chain.
            if (m_cb != null)
            {
                m_cb(err, m_client);
            }
        }
    }

    /// <summary>A command whose reply carries data for its caller.</summary>
    public abstract class CyGdbDataCommand<Tdata, Tclient> : CyGdbCommand
    {
        private readonly ReturnedDataReply<Tdata, Tclient> m_cb;
        private readonly Tclient m_client;

        protected CyGdbDataCommand(CyGdbCommandType type, ReturnedDataReply<Tdata, Tclient> cb, Tclient client)
            : base(type)
        {
            m_cb = cb;
            m_client = client;
        }

        /// <summary>What the reply gave (default until it came).</summary>
        public Tdata Data { get; protected set; }

        protected override CyErr Parse(CyGdbResult result, IList<string> console)
        {
            Tdata data;
            // Data is assigned only when ParseData succeeds. After a failure it keeps
            // default(Tdata), which later chain members may read as null.
            CyErr err = ParseData(result, console, out data);
            if (err.IsOk)
            {
                Data = data;
                if (Replies && m_cb != null)
                {
                    m_cb(CyErr.Ok, m_client, data);
                }
            }
            // A failed ParseData error goes back to ParseResult, which calls ReportError; the
            // success callback is not called.
            return err;
        }

        protected abstract CyErr ParseData(CyGdbResult result, IList<string> console, out Tdata data);

        public override void ReportError(CyErr err)
        {
            if (m_cb != null)
            {
                // On failure the caller receives default(Tdata), which is null for the class types
                // used here.
                m_cb(err, m_client, default(Tdata));
            }
        }
    }

    #region Execution

    /// <summary>A command that sets the target running (-exec-...), on a thread where one is given.</summary>
    public abstract class CyGdbExecCommand<Tclient> : CyGdbNoReturnCommand<Tclient>
    {
        private readonly string m_command;

        protected CyGdbExecCommand(string command, int thread, NoReturnReply<Tclient> cb, Tclient client)
            : base(CyGdbCommandType.RUN, cb, client)
        {
            // A thread of 0 or below adds nothing, so GDB uses its current thread. For example,
            // "-exec-next" with thread 2 becomes "-exec-next --thread 2".
            m_command = thread > 0 ? command + " --thread " + thread : command;
        }

        public override string CommandString { get { return m_command; } }
    }

    public class CyGdbRunCommand<Tclient> : CyGdbExecCommand<Tclient>
    {
        public CyGdbRunCommand(NoReturnReply<Tclient> cb, Tclient client) : base("-exec-run", 0, cb, client) { }
    }

    public class CyGdbContinueCommand<Tclient> : CyGdbExecCommand<Tclient>
    {
        public CyGdbContinueCommand(NoReturnReply<Tclient> cb, Tclient client) : this(0, cb, client) { }
        public CyGdbContinueCommand(int thread, NoReturnReply<Tclient> cb, Tclient client) : base("-exec-continue", thread, cb, client) { }
    }

    public class CyGdbStepOutCommand<Tclient> : CyGdbExecCommand<Tclient>
    {
        public CyGdbStepOutCommand(int thread, NoReturnReply<Tclient> cb, Tclient client) : base("-exec-finish", thread, cb, client) { }
    }

    public class CyGdbNextCommand<Tclient> : CyGdbExecCommand<Tclient>
    {
        public CyGdbNextCommand(int thread, NoReturnReply<Tclient> cb, Tclient client) : base("-exec-next", thread, cb, client) { }
    }

    public class CyGdbStepCommand<Tclient> : CyGdbExecCommand<Tclient>
    {
        public CyGdbStepCommand(int thread, NoReturnReply<Tclient> cb, Tclient client) : base("-exec-step", thread, cb, client) { }
    }

    public class CyGdbStepInstrCommand<Tclient> : CyGdbExecCommand<Tclient>
    {
        public CyGdbStepInstrCommand(int thread, NoReturnReply<Tclient> cb, Tclient client) : base("-exec-step-instruction", thread, cb, client) { }
    }

    public class CyGdbNextInstrCommand<Tclient> : CyGdbExecCommand<Tclient>
    {
        public CyGdbNextInstrCommand(int thread, NoReturnReply<Tclient> cb, Tclient client) : base("-exec-next-instruction", thread, cb, client) { }
    }

    public class CyGdbExecUntilCommand<Tclient> : CyGdbExecCommand<Tclient>
    {
        public CyGdbExecUntilCommand(string file, int line, int thread, NoReturnReply<Tclient> cb, Tclient client)
            : base("-exec-until", thread, cb, client)
        {
            Location = Quote(file + ":" + line);
        }

        private string Location { get; set; }
        /// <summary>
        /// The location goes after the base text, which may already end in --thread N.
        /// </summary>
        public override string CommandString { get { return base.CommandString + " " + Location; } }
    }

    /// <summary>-exec-jump: resumes at a line; a stop it reports at once goes to the breakpoint callback.</summary>
    public class CyGdbJumpCommand<Tclient> : CyGdbExecCommand<Tclient>
    {
        private readonly string m_location;
        private readonly CyGdbInterface.BreakpointHit m_breakpointCB;

        public CyGdbJumpCommand(string file, int line, int thread, NoReturnReply<Tclient> cb, Tclient client,
            CyGdbInterface.BreakpointHit breakpointCB)
            : base("-exec-jump", thread, cb, client)
        {
            m_location = Quote(file + ":" + line);
            m_breakpointCB = breakpointCB;
        }

        public override string CommandString { get { return base.CommandString + " " + m_location; } }

        protected override CyErr Parse(CyGdbResult result, IList<string> console)
        {
            // If the reply itself carries a frame tuple, that stop is sent to the breakpoint
            // callback first with reason LocationReached. base.Parse then answers the caller as
            // any no-return command would.
            if (m_breakpointCB != null && result.IsResult("frame"))
            {
                CyReturnedBreakPoint bp = ParseLocation(result["frame"].Result, null);
                bp.Reason = CyBreakReason.LocationReached;
                m_breakpointCB(bp);
            }
            return base.Parse(result, console);
        }
    }

    /// <summary>Interrupts the running target (sent as Ctrl-C; its stop is the reply).</summary>
    public class CyGdbCtrlCCommand<Tclient> : CyGdbNoReturnCommand<Tclient>
    {
        /// <summary>
        /// This is the only command here with type INTERRUPT.
        /// </summary>
        public CyGdbCtrlCCommand(NoReturnReply<Tclient> cb, Tclient client) : base(CyGdbCommandType.INTERRUPT, cb, client) { }

        public override string CommandString { get { return "-exec-interrupt"; } }
    }

    /// <summary>Ends the program on the target (GDB's kill).</summary>
    public class CyGdbStopProgramCommand<Tclient> : CyGdbNoReturnCommand<Tclient>
    {
        public CyGdbStopProgramCommand(NoReturnReply<Tclient> cb, Tclient client) : base(CyGdbCommandType.UNKNOWN, cb, client) { }

        /// <summary>
        /// The kill command is sent through the console interpreter, quoted as an MI string.
        /// </summary>
        public override string CommandString { get { return "-interpreter-exec console \"kill\""; } }
    }

    #endregion

    #region Breakpoints

    /// <summary>A command that makes a breakpoint or watchpoint; the number GDB gives it is kept for the commands after it.</summary>
    public abstract class CyGdbBreakCommand<Tclient> : CyGdbDataCommand<CyReturnedBreakPoint, Tclient>
    {
        protected CyGdbBreakCommand(ReturnedDataReply<CyReturnedBreakPoint, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.USER_COMMAND, cb, client)
        {
        }

        /// <summary>GDB's number of the breakpoint, -1 until the reply came.</summary>
        public int Number
        {
            // The number is read from the Tag that ParseData stores as an int. It is -1 before the
            // reply is parsed, after a failed reply, or when the Tag is not an int.
            get { return Data != null && Data.Tag is int ? (int)Data.Tag : -1; }
        }
    }

    /// <summary>-break-insert at a function, file:function, file:line or *address.</summary>
    public class CyGdbBreakpointCommand<Tclient> : CyGdbBreakCommand<Tclient>
    {
        private readonly string m_command;

        /// <summary>
        /// The function name is quoted, so "main" is sent as "main".
        /// </summary>
        public CyGdbBreakpointCommand(string funcname, bool hw, bool temp, uint hitCount,
            ReturnedDataReply<CyReturnedBreakPoint, Tclient> cb, Tclient client)
            : this(Quote(funcname), hw, temp, hitCount, cb, client, 0)
        {
        }

        public CyGdbBreakpointCommand(string filename, string funcname, bool hw, bool temp, uint hitCount,
            ReturnedDataReply<CyReturnedBreakPoint, Tclient> cb, Tclient client)
            : this(Quote(filename + ":" + funcname), hw, temp, hitCount, cb, client, 0)
        {
        }

        /// <summary>
        /// The file and line are joined and quoted, for example "main.c:10".
        /// </summary>
        public CyGdbBreakpointCommand(string filename, int line, bool hw, bool temp, uint hitCount,
            ReturnedDataReply<CyReturnedBreakPoint, Tclient> cb, Tclient client)
            : this(Quote(filename + ":" + line), hw, temp, hitCount, cb, client, 0)
        {
        }

        public CyGdbBreakpointCommand(ulong addr, bool hw, bool temp, uint hitCount,
            ReturnedDataReply<CyReturnedBreakPoint, Tclient> cb, Tclient client)
            : this("*" + Hex(addr), hw, temp, hitCount, cb, client, 0)
        {
        }

        /// <summary>
        /// The trailing int parameter only makes this signature differ from the public (string
        /// funcname, ...) constructor, whose other parameter types are the same.
        /// </summary>
        private CyGdbBreakpointCommand(string location, bool hw, bool temp, uint hitCount,
            ReturnedDataReply<CyReturnedBreakPoint, Tclient> cb, Tclient client, int unused)
            : base(cb, client)
        {
            // For example, hw true, temp false, hitCount 3 and location "main" build -break-insert
            // -h -i 3 "main"; a zero hitCount adds no -i.
            m_command = "-break-insert" + (hw ? " -h" : string.Empty) + (temp ? " -t" : string.Empty)
                + (hitCount > 0 ? " -i " + hitCount : string.Empty) + " " + location;
        }

        public override string CommandString { get { return m_command; } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedBreakPoint data)
        {
            data = null;
            // A reply without a bkpt tuple or without an integer number is an error, so Number
            // cannot later read a missing Tag.
            if (!result.IsResult("bkpt") || !result["bkpt"].Result.IsInteger("number"))
            {
                return new CyErr("GDB gave no breakpoint for {0}", CommandString);
            }
            CyGdbResult bkpt = result["bkpt"].Result;
            // The breakpoint number is stored as an int Tag, which Number and the follow-up
            // commands read.
            data = ParseLocation(bkpt, bkpt["number"].Integer);
            return CyErr.Ok;
        }
    }

    /// <summary>-break-watch: a watchpoint on writes, reads (-r) or both (-a).</summary>
    public class CyGdbBreakWatch<Tclient> : CyGdbBreakCommand<Tclient>
    {
        private readonly string m_command;

        public CyGdbBreakWatch(string variable, CyAutoDbgWatchType breakOn, ReturnedDataReply<CyReturnedBreakPoint, Tclient> cb, Tclient client)
            : base(cb, client)
        {
            // Read maps to -r and ReadWrite to -a; any other watch type adds no option.
            string option = breakOn == CyAutoDbgWatchType.Read ? " -r" : breakOn == CyAutoDbgWatchType.ReadWrite ? " -a" : string.Empty;
            m_command = "-break-watch" + option + " " + Quote(variable);
        }

        public override string CommandString { get { return m_command; } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedBreakPoint data)
        {
            data = null;
            // GDB names the reply tuple after the kind of watchpoint made, so the names are tried
            // in order and the first one with an integer number is used.
            foreach (string kind in new[] { "wpt", "hw-rwpt", "hw-awpt" })
            {
                if (result.IsResult(kind) && result[kind].Result.IsInteger("number"))
                {
                    CyGdbResult wpt = result[kind].Result;
                    // A watchpoint has no file, line or address here; the watched expression goes
                    // into Function and the number into Tag.
                    data = new CyReturnedBreakPoint(string.Empty, -1, ulong.MaxValue,
                        wpt.IsString("exp") ? wpt["exp"].String : string.Empty, wpt["number"].Integer);
                    return CyErr.Ok;
                }
            }
            return new CyErr("GDB gave no watchpoint for {0}", CommandString);
        }
    }

    /// <summary>A command on the breakpoint that the command before it made; it answers with that breakpoint.</summary>
    public abstract class CyGdbBreakCreateFollowUp<Tclient> : CyGdbDataCommand<CyReturnedBreakPoint, Tclient>
    {
        /// <summary>
        /// The break command's reply must be parsed before this command's CommandString is read.
        /// Otherwise Number is still -1 and "-1" is sent in place of the number.
        /// </summary>
        private readonly CyGdbBreakCommand<Tclient> m_breakCmd;

        protected CyGdbBreakCreateFollowUp(CyGdbBreakCommand<Tclient> breakCmd, ReturnedDataReply<CyReturnedBreakPoint, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.USER_COMMAND, cb, client)
        {
            m_breakCmd = breakCmd;
        }

        /// <summary>
        /// The text holds the placeholder {N}, which is replaced with the break command's number
        /// when the command is sent. For example, number 3 with condition x&gt;5 gives
        /// -break-condition 3 x&gt;5.
        /// </summary>
        protected abstract string Command { get; }

        /// <summary>Read when the command is sent, after the breakpoint's reply gave its number.</summary>
        public override string CommandString { get { return Command.Replace("{N}", m_breakCmd.Number.ToString(CultureInfo.InvariantCulture)); } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedBreakPoint data)
        {
            // The answer is the break command's own Data object, so any change made to it here
            // also shows in that command's Data.
            data = m_breakCmd.Data;
            return CyErr.Ok;
        }
    }

    public class CyGdbBreakConditionCreate<Tclient> : CyGdbBreakCreateFollowUp<Tclient>
    {
        private readonly string m_condition;

        public CyGdbBreakConditionCreate(CyGdbBreakCommand<Tclient> breakCmd, string condition, ReturnedDataReply<CyReturnedBreakPoint, Tclient> cb, Tclient client)
            : base(breakCmd, cb, client)
        {
            m_condition = condition;
        }

        /// <summary>
        /// The condition is appended as given, without quoting.
        /// </summary>
        protected override string Command { get { return "-break-condition {N} " + m_condition; } }
    }

    public class CyGdbBreakCountCreate<Tclient> : CyGdbBreakCreateFollowUp<Tclient>
    {
        private readonly uint m_count;

        public CyGdbBreakCountCreate(CyGdbBreakCommand<Tclient> breakCmd, uint count, ReturnedDataReply<CyReturnedBreakPoint, Tclient> cb, Tclient client)
            : base(breakCmd, cb, client)
        {
            m_count = count;
        }

        /// <summary>
        /// For example, number 4 and count 10 give -break-after 4 10.
        /// </summary>
        protected override string Command { get { return "-break-after {N} " + m_count; } }
    }

    public class CyGdbDisableBreakpointCreate<Tclient> : CyGdbBreakCreateFollowUp<Tclient>
    {
        public CyGdbDisableBreakpointCreate(CyGdbBreakCommand<Tclient> breakCmd, ReturnedDataReply<CyReturnedBreakPoint, Tclient> cb, Tclient client)
            : base(breakCmd, cb, client)
        {
        }

        protected override string Command { get { return "-break-disable {N}"; } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedBreakPoint data)
        {
            // Enabled is cleared on the shared object from the break command, so both commands
            // report the breakpoint as disabled.
            CyErr err = base.ParseData(result, console, out data);
            if (data != null)
            {
                data.Enabled = false;
            }
            return err;
        }
    }

    /// <summary>A command on a breakpoint by its number.</summary>
    public class CyGdbBreakNumberCommand<Tclient> : CyGdbNoReturnCommand<Tclient>
    {
        private readonly string m_command;

        protected CyGdbBreakNumberCommand(string command, NoReturnReply<Tclient> cb, Tclient client)
            : base(CyGdbCommandType.USER_COMMAND, cb, client)
        {
            m_command = command;
        }

        public override string CommandString { get { return m_command; } }
    }

    public class CyGdbEnableBreakpoint<Tclient> : CyGdbBreakNumberCommand<Tclient>
    {
        /// <summary>
        /// True selects enable and false selects disable, so number 2 with state false gives
        /// -break-disable 2.
        /// </summary>
        public CyGdbEnableBreakpoint(int number, bool state, NoReturnReply<Tclient> cb, Tclient client)
            : base((state ? "-break-enable " : "-break-disable ") + number, cb, client) { }
    }

    /// <summary>-break-delete of one breakpoint, or of all for number -1.</summary>
    public class CyGdbDeleteBreakpoint<Tclient> : CyGdbBreakNumberCommand<Tclient>
    {
        public CyGdbDeleteBreakpoint(int number, NoReturnReply<Tclient> cb, Tclient client)
            : base(number < 0 ? "-break-delete" : "-break-delete " + number, cb, client) { }
    }

    public class CyGdbBreakCondition<Tclient> : CyGdbBreakNumberCommand<Tclient>
    {
        /// <summary>
        /// The condition is appended unquoted, just as in the follow-up form.
        /// </summary>
        public CyGdbBreakCondition(int number, string condition, NoReturnReply<Tclient> cb, Tclient client)
            : base("-break-condition " + number + " " + condition, cb, client) { }
    }

    public class CyGdbBreakCount<Tclient> : CyGdbBreakNumberCommand<Tclient>
    {
        public CyGdbBreakCount(int number, uint count, NoReturnReply<Tclient> cb, Tclient client)
            : base("-break-after " + number + " " + count, cb, client) { }
    }

    /// <summary>-break-list: the breakpoint table's rows.</summary>
    public class CyGdbBreakListCommand<Tclient> : CyGdbDataCommand<CyReturnedBreakpointInfo, Tclient>
    {
        public CyGdbBreakListCommand(ReturnedDataReply<CyReturnedBreakpointInfo, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.BREAK, cb, client) { }

        public override string CommandString { get { return "-break-list"; } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedBreakpointInfo data)
        {
            List<CyReturnedBreakPoint> bps = new List<CyReturnedBreakPoint>();
            // A reply without BreakpointTable throws here, and ParseResult reports it as an
            // unexpected reply.
            CyGdbResult table = result["BreakpointTable"].Result;
            if (table.IsList("body"))
            {
                // With no body list, the answer is an empty array and not an error.
                foreach (CyGdbValue row in table["body"].List)
                {
                    // Rows written as bkpt={...} inside the body list arrive as one-item tuples
                    // from the list parser, so they are unwrapped here; bare tuples are used as
                    // they are.
                    CyGdbResult bkpt = row.Result.IsResult("bkpt") ? row.Result["bkpt"].Result : row.Result;
                    bps.Add(ParseLocation(bkpt, bkpt.IsInteger("number") ? (object)bkpt["number"].Integer : null));
                }
            }
            data = new CyReturnedBreakpointInfo(bps.ToArray());
            return CyErr.Ok;
        }
    }

    #endregion

    #region Target and memory

    /// <summary>-target-select remote: connects GDB to the stub at host:port.</summary>
    public class CyGdbSetTargetCommand<Tclient> : CyGdbNoReturnCommand<Tclient>
    {
        private readonly string m_target;

        public CyGdbSetTargetCommand(string target, NoReturnReply<Tclient> cb, Tclient client)
            : base(CyGdbCommandType.UNKNOWN, cb, client)
        {
            m_target = target;
        }

        /// <summary>
        /// The target text is appended unchanged.
        /// </summary>
        public override string CommandString { get { return "-target-select remote " + m_target; } }
    }

    /// <summary>-target-download: writes the ELF's loadable sections to the target.</summary>
    public class CyGdbLoadCommand<Tclient> : CyGdbNoReturnCommand<Tclient>
    {
        public CyGdbLoadCommand(NoReturnReply<Tclient> cb, Tclient client) : base(CyGdbCommandType.UNKNOWN, cb, client) { }

        public override string CommandString { get { return "-target-download"; } }
    }

    /// <summary>-data-read-memory-bytes: fills the caller's buffer from the target.</summary>
    public class CyGdbReadMemoryCommand<Tclient> : CyGdbDataCommand<CyReturnedMemory, Tclient>
    {
        private readonly ulong m_address;
        private readonly byte[] m_data;

        public CyGdbReadMemoryCommand(ulong address, byte[] data, ReturnedDataReply<CyReturnedMemory, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.DATA_READ, cb, client)
        {
            m_address = address;
            m_data = data;
        }

        /// <summary>
        /// The caller's buffer length sets how many bytes are read.
        /// </summary>
        public override string CommandString { get { return "-data-read-memory-bytes " + Hex(m_address) + " " + m_data.Length; } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedMemory data)
        {
            data = null;
            // The reply's memory list may hold several blocks, each with its own begin address and
            // hex contents.
            foreach (CyGdbValue block in result["memory"].List)
            {
                ulong begin = block.Result["begin"].HexUlong;
                byte[] contents;
                // The hex text is converted to bytes by FromHex.
                CyDebugUtil.FromHex(Encoding.ASCII.GetBytes(block.Result["contents"].String), out contents);
                for (int i = 0; i < contents.Length; i++)
                {
                    // This gives the byte's offset in the caller's buffer. For example, with
                    // m_address 0x1000, begin 0x1004 and i 2, the offset is 6. If begin is below
                    // m_address, the ulong subtraction wraps to a huge value and the check below
                    // skips that byte.
                    ulong at = begin + (ulong)i - m_address;
                    if (at < (ulong)m_data.Length)
                    {
                        // Bytes outside the buffer are dropped, and buffer bytes that no block
                        // covers keep whatever they held before.
                        m_data[at] = contents[i];
                    }
                }
            }
            // The answer wraps the caller's own buffer, not a copy.
            data = new CyReturnedMemory(m_address, m_data);
            return CyErr.Ok;
        }
    }

    /// <summary>
    /// -data-write-memory-bytes of up to four bytes (a word's low bytes first) at the word's address;
    /// the reply gives Address and Data, which the caller sets to the whole request's.
    /// </summary>
    public class CyGdbWriteMemoryCommand<Tclient> : CyGdbDataCommand<CyReturnedMemory, Tclient>
    {
        private readonly string m_command;

        public CyGdbWriteMemoryCommand(ulong address, uint word, uint count, ReturnedDataReply<CyReturnedMemory, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.DATA_WRITE, cb, client)
        {
            StringBuilder hex = new StringBuilder();
            // Bytes are taken from the low end first. For example, word 0x11223344 with count 2
            // gives "4433".
            for (int i = 0; i < count; i++)
            {
                hex.Append(((word >> (8 * i)) & 0xFF).ToString("x2", CultureInfo.InvariantCulture));
            }
            m_command = "-data-write-memory-bytes " + Hex(address) + " " + hex;
            // Address starts as this write's own address, and Data stays null until the caller
            // sets both.
            Address = address;
        }

        public ulong Address { get; set; }
        public byte[] Data { get; set; }

        public override string CommandString { get { return m_command; } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedMemory data)
        {
            // The reply's content is not read; the answer is built from whatever Address and Data
            // hold at this moment.
            data = new CyReturnedMemory(Address, Data);
            return CyErr.Ok;
        }
    }

    #endregion

    #region Stack and variables

    /// <summary>-stack-list-frames: the frames, kept for the arguments command after it.</summary>
    public class CyGdbGetCallStackCommand<Tclient> : CyGdbDataCommand<CyReturnedCallStack, Tclient>
    {
        private readonly int m_thread;

        public CyGdbGetCallStackCommand(int thread, ReturnedDataReply<CyReturnedCallStack, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.UNKNOWN, cb, client)
        {
            m_thread = thread;
        }

        /// <summary>
        /// --thread is always sent, even for thread 0.
        /// </summary>
        public override string CommandString { get { return "-stack-list-frames --thread " + m_thread; } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedCallStack data)
        {
            List<CyReturnedBreakPoint> frames = new List<CyReturnedBreakPoint>();
            // Each stack element is frame={...}, which the list parser wraps as a one-item tuple;
            // the frame's level becomes its Tag.
            foreach (CyGdbValue frame in result["stack"].List)
            {
                CyGdbResult f = frame.Result["frame"].Result;
                frames.Add(ParseLocation(f, f.IsInteger("level") ? (object)f["level"].Integer : null));
            }
            // The arguments array has one null slot per frame, for CyGdbGetStackArgsCommand to
            // fill.
            data = new CyReturnedCallStack(frames.ToArray(), new string[frames.Count][]);
            return CyErr.Ok;
        }
    }

    /// <summary>-stack-list-arguments 1: each frame's arguments, joined to the frames of StackCommand.</summary>
    public class CyGdbGetStackArgsCommand<Tclient> : CyGdbDataCommand<CyReturnedCallStack, Tclient>
    {
        private readonly int m_thread;

        public CyGdbGetStackArgsCommand(int thread, int frame, ReturnedDataReply<CyReturnedCallStack, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.UNKNOWN, cb, client)
        {
            m_thread = thread;
        }

        public CyGdbGetCallStackCommand<Tclient> StackCommand { get; set; }

        /// <summary>
        /// The final "1" asks GDB for argument values as well as names.
        /// </summary>
        public override string CommandString { get { return "-stack-list-arguments --thread " + m_thread + " 1"; } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedCallStack data)
        {
            // StackCommand must be set and its reply parsed. Otherwise this throws, and the
            // exception is reported as an unexpected reply.
            CyReturnedBreakPoint[] frames = StackCommand.Data.Frames;
            string[][] args = new string[frames.Length][];
            foreach (CyGdbValue frame in result["stack-args"].List)
            {
                CyGdbResult f = frame.Result["frame"].Result;
                // The level indexes into the frames. Levels beyond the frame count are ignored,
                // and frames with no arguments entry keep null.
                int level = f["level"].Integer;
                if (level < args.Length)
                {
                    // An argument with a value becomes "name=value", such as x=3; one without a
                    // value becomes just its name.
                    args[level] = f["args"].List.Select(a => a.Result["name"].String
                        + (a.Result.IsString("value") ? "=" + a.Result["value"].String : string.Empty)).ToArray();
                }
            }
            data = new CyReturnedCallStack(frames, args);
            return CyErr.Ok;
        }
    }

    /// <summary>The console's "info variables": the names of the program's variables.</summary>
    public class CyGdbGetGlobalsCommand<Tclient> : CyGdbDataCommand<CyReturnedVariableList, Tclient>
    {
        public CyGdbGetGlobalsCommand(ReturnedDataReply<CyReturnedVariableList, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.UNKNOWN, cb, client) { }

        public override string CommandString { get { return "-interpreter-exec console \"info variables\""; } }

        /// <summary>The session hands this command its console lines (~"...") as the record's data.</summary>
        public override bool ParseResult(string result, IList<string> console)
        {
            List<string> lines = new List<string>();
            int pos = 0;
            // The lines come from scanning the record text for ~" console records; the console
            // parameter is not read. pos++ moves onto the quote, and ParseCString unescapes the
            // string and leaves pos after it.
            while ((pos = result.IndexOf("~\"", pos, StringComparison.Ordinal)) >= 0)
            {
                pos++;
                lines.Add(CyGdbResult.ParseCString(result, ref pos));
            }
            // An empty results string parses to an empty result, so ParseData works only from the
            // collected lines.
            return base.ParseResult(string.Empty, lines);
        }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedVariableList data)
        {
            List<string> names = new List<string>();
            // The lines are concatenated and then split on '\n', so a declaration broken across
            // console records is joined back together.
            foreach (string line in string.Concat(console).Split('\n'))
            {
                // "12:\tint counter;" (debug info) or "0x20000000  counter" (a symbol without it).
                string text = line.Trim();
                int semi = text.LastIndexOf(';');
                // The declaration is the part before the last ';', or the whole line when it
                // starts with 0x. Other lines, such as headers, are skipped.
                string decl = semi >= 0 ? text.Substring(0, semi) : text.StartsWith("0x") ? text : null;
                if (decl == null)
                {
                    continue;
                }
                int bracket = decl.IndexOf('[');
                if (bracket >= 0)
                {
                    // Array dimensions are cut off, so "char buf[16]" becomes "char buf".
                    decl = decl.Substring(0, bracket);
                }
                // '*' and parentheses act as separators, so "int *p" gives ["int","p"]. "12:\tint
                // counter" gives ["12:","int","counter"], and its last word, counter, is the name.
                string[] words = decl.Split(new[] { ' ', '\t', '*', '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length >= 2)
                {
                    // A line with a single word is skipped.
                    names.Add(words[words.Length - 1]);
                }
            }
            // A name declared more than once appears only once.
            data = new CyReturnedVariableList(names.Distinct().ToArray());
            return CyErr.Ok;
        }
    }

    /// <summary>-stack-list-locals 0: the local variables' names of a frame.</summary>
    public class CyGdbGetLocalsCommand<Tclient> : CyGdbDataCommand<CyReturnedVariableList, Tclient>
    {
        private readonly string m_command;

        public CyGdbGetLocalsCommand(int thread, int frame, ReturnedDataReply<CyReturnedVariableList, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.UNKNOWN, cb, client)
        {
            // The final "0" asks for names only, without values.
            m_command = "-stack-list-locals --thread " + thread + " --frame " + frame + " 0";
        }

        public override string CommandString { get { return m_command; } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedVariableList data)
        {
            // A local may come as a plain string or as a tuple with a name. Elements that are
            // neither are dropped.
            data = new CyReturnedVariableList(result["locals"].List.Select(
                v => v.String ?? (v.Result != null && v.Result.IsString("name") ? v.Result["name"].String : null)).Where(n => n != null).ToArray());
            return CyErr.Ok;
        }
    }

    /// <summary>-stack-info-frame: the selected frame's place.</summary>
    public class CyGdbStackInfoFrameCommand<Tclient> : CyGdbDataCommand<CyReturnedBreakPoint, Tclient>
    {
        private readonly string m_command;

        public CyGdbStackInfoFrameCommand(int thread, int frame, ReturnedDataReply<CyReturnedBreakPoint, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.UNKNOWN, cb, client)
        {
            m_command = "-stack-info-frame --thread " + thread + " --frame " + frame;
        }

        public override string CommandString { get { return m_command; } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedBreakPoint data)
        {
            // A reply without a frame throws here and is reported as unexpected.
            data = ParseLocation(result["frame"].Result, null);
            return CyErr.Ok;
        }
    }

    /// <summary>
    /// -data-evaluate-expression in a thread and frame. With endChainOnFailure false a failure
    /// leaves the rest of its chain queued (sizeof and address probes of a variable).
    /// </summary>
    public class CyGdbEvaluateExpressionCmd<Tclient> : CyGdbDataCommand<CyReturnedData, Tclient>
    {
        private readonly string m_command;

        public CyGdbEvaluateExpressionCmd(string expression, int thread, int frame, bool endChainOnFailure,
            ReturnedDataReply<CyReturnedData, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.UNKNOWN, cb, client)
        {
            m_command = "-data-evaluate-expression --thread " + thread + " --frame " + frame + " " + Quote(expression);
            // This runs after the base constructor has set the default of true.
            EndChainOnFailure = endChainOnFailure;
        }

        public override string CommandString { get { return m_command; } }

        /// <summary>The value as a number ("0x20000010 &lt;buf&gt;", "4"), 0 when it is none.</summary>
        public ulong Number
        {
            get
            {
                ulong value;
                // Only the first word is read, so "0x20000010 <buf>" gives 0x20000010 and "4"
                // gives 4. Values like "{1, 2}", and a missing Data after a failed probe, give 0.
                return Data != null && CyGdbValue.TryHex(Data.Value.Split(' ')[0], out value) ? value : 0;
            }
        }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedData data)
        {
            // A missing "value" field throws and is reported.
            data = new CyReturnedData(result["value"].String);
            return CyErr.Ok;
        }
    }

    /// <summary>-var-create: a variable object for an expression, with its size and address from the probes before it.</summary>
    public class CyGdbVarCreateCommand<Tclient> : CyGdbDataCommand<CyReturnedVariableType, Tclient>
    {
        private readonly string m_command;

        public CyGdbVarCreateCommand(string expression, int thread, int frame, ReturnedDataReply<CyReturnedVariableType, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.UNKNOWN, cb, client)
        {
            // "-" lets GDB choose the object name, and "*" binds it to the given frame.
            m_command = "-var-create --thread " + thread + " --frame " + frame + " - * " + Quote(expression);
        }

        public CyGdbEvaluateExpressionCmd<Tclient> SizeCommand { get; set; }
        public CyGdbEvaluateExpressionCmd<Tclient> AddrCommand { get; set; }

        public override string CommandString { get { return m_command; } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedVariableType data)
        {
            // Size and address come from the probe commands' Number, so those probes must come
            // earlier in the chain. A failed probe, allowed by EndChainOnFailure false, gives 0.
            data = new CyReturnedVariableType(result["name"].String, result.IsString("type") ? result["type"].String : string.Empty,
                result.IsInteger("numchild") ? result["numchild"].Integer : 0, result.IsString("value") ? result["value"].String : string.Empty,
                SizeCommand == null ? 0 : SizeCommand.Number, AddrCommand == null ? 0 : AddrCommand.Number);
            return CyErr.Ok;
        }
    }

    public class CyGdbVarDeleteCommand<Tclient> : CyGdbNoReturnCommand<Tclient>
    {
        private readonly string m_name;

        public CyGdbVarDeleteCommand(string name, NoReturnReply<Tclient> cb, Tclient client)
            : base(CyGdbCommandType.UNKNOWN, cb, client)
        {
            m_name = name;
        }

        public override string CommandString { get { return "-var-delete " + m_name; } }
    }

    /// <summary>A step of reading a variable object; the last one (-var-list-children) answers with all of them.</summary>
    public abstract class CyGdbVarDataCommand<Tclient> : CyGdbDataCommand<CyReturnedValueType, Tclient>
    {
        protected CyGdbVarDataCommand(string command, ReturnedDataReply<CyReturnedValueType, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.UNKNOWN, cb, client)
        {
            Command = command;
        }

        private string Command { get; set; }
        public override string CommandString { get { return Command; } }
    }

    /// <summary>-var-show-attributes: whether the variable can be edited.</summary>
    public class CyGdbVarShowAttributesCommand<Tclient> : CyGdbVarDataCommand<Tclient>
    {
        public CyGdbVarShowAttributesCommand(string name, ReturnedDataReply<CyReturnedValueType, Tclient> cb, Tclient client)
            : base("-var-show-attributes " + name, cb, client) { }

        public bool Editable { get; private set; }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedValueType data)
        {
            // Any attribute other than "editable" counts as not editable.
            Editable = result["attr"].String == "editable";
            // This partial answer only reaches the caller if this command Replies. Otherwise
            // CyGdbVarListChildrenCommand reads Editable later.
            data = new CyReturnedValueType(string.Empty, Editable, null, 0, 0);
            return CyErr.Ok;
        }
    }

    /// <summary>-var-evaluate-expression: the variable's value.</summary>
    public class CyGdbVarEvaluateExpressionCommand<Tclient> : CyGdbVarDataCommand<Tclient>
    {
        public CyGdbVarEvaluateExpressionCommand(string name, ReturnedDataReply<CyReturnedValueType, Tclient> cb, Tclient client)
            : base("-var-evaluate-expression " + name, cb, client) { }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedValueType data)
        {
            // The value alone; CyGdbVarListChildrenCommand collects it through EvalCommand.Data.
            data = new CyReturnedValueType(result["value"].String, false, null, 0, 0);
            return CyErr.Ok;
        }
    }

    /// <summary>-var-list-children --all-values: the children, answered with the value, attributes, size and address before it.</summary>
    public class CyGdbVarListChildrenCommand<Tclient> : CyGdbVarDataCommand<Tclient>
    {
        public CyGdbVarListChildrenCommand(string name, ReturnedDataReply<CyReturnedValueType, Tclient> cb, Tclient client)
            : base("-var-list-children --all-values " + name, cb, client) { }

        public CyGdbVarShowAttributesCommand<Tclient> AttrCommand { get; set; }
        public CyGdbVarEvaluateExpressionCommand<Tclient> EvalCommand { get; set; }
        public CyGdbEvaluateExpressionCmd<Tclient> SizeCommand { get; set; }
        public CyGdbEvaluateExpressionCmd<Tclient> AddrCommand { get; set; }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedValueType data)
        {
            List<CyReturnedVariableType> children = new List<CyReturnedVariableType>();
            if (result.IsList("children"))
            {
                foreach (CyGdbValue child in result["children"].List)
                {
                    // Each child arrives as child={...} wrapped by the list parser. Children get
                    // no size or address of their own.
                    CyGdbResult c = child.Result["child"].Result;
                    children.Add(new CyReturnedVariableType(c["name"].String, c.IsString("type") ? c["type"].String : string.Empty,
                        c.IsInteger("numchild") ? c["numchild"].Integer : 0, c.IsString("value") ? c["value"].String : string.Empty, 0, 0));
                }
            }
            // The answer is assembled from the earlier chain members. Any that are not set, or
            // whose reply did not succeed, add "", false or 0.
            data = new CyReturnedValueType(EvalCommand != null && EvalCommand.Data != null ? EvalCommand.Data.Value : string.Empty,
                AttrCommand != null && AttrCommand.Editable, children.ToArray(),
                SizeCommand == null ? 0 : SizeCommand.Number, AddrCommand == null ? 0 : AddrCommand.Number);
            return CyErr.Ok;
        }
    }

    /// <summary>-interpreter-exec console "ptype": the type's text.</summary>
    public class CyGdbPtypeCommand<Tclient> : CyGdbDataCommand<string, Tclient>
    {
        private readonly string m_expression;

        public CyGdbPtypeCommand(string exprOrType, ReturnedDataReply<string, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.UNKNOWN, cb, client)
        {
            m_expression = exprOrType;
        }

        /// <summary>
        /// For example, "struct s" is sent as -interpreter-exec console "ptype struct s".
        /// </summary>
        public override string CommandString { get { return "-interpreter-exec console " + Quote("ptype " + m_expression); } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out string data)
        {
            // The prefix "type = " is removed after trimming, so "type = int\n" becomes "int".
            data = ConsoleText(console).Trim();
            if (data.StartsWith("type = ", StringComparison.Ordinal))
            {
                data = data.Substring("type = ".Length);
            }
            return CyErr.Ok;
        }
    }

    /// <summary>-var-assign: a new value for a variable object (the update after it answers).</summary>
    public class CyGdbVarAssignCommand<Tclient> : CyGdbDataCommand<CyReturnedVariableList, Tclient>
    {
        private readonly string m_command;

        public CyGdbVarAssignCommand(string name, string expr, ReturnedDataReply<CyReturnedVariableList, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.UNKNOWN, cb, client)
        {
            m_command = "-var-assign " + name + " " + Quote(expr);
        }

        public override string CommandString { get { return m_command; } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedVariableList data)
        {
            // The answer is an empty list here; the changed names come from the update command
            // later in the chain.
            data = new CyReturnedVariableList(new string[0]);
            return CyErr.Ok;
        }
    }

    /// <summary>-data-list-changed-registers: the numbers of the registers changed since the last stop.</summary>
    public class CyGdbGetChangedRegistersCmd<Tclient> : CyGdbDataCommand<CyReturnedVariableList, Tclient>
    {
        public CyGdbGetChangedRegistersCmd(ReturnedDataReply<CyReturnedVariableList, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.UNKNOWN, cb, client) { }

        public override string CommandString { get { return "-data-list-changed-registers"; } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedVariableList data)
        {
            // The register numbers arrive as strings.
            data = new CyReturnedVariableList(result["changed-registers"].List.Select(v => v.String).ToArray());
            return CyErr.Ok;
        }
    }

    /// <summary>-var-update *: the variable objects that changed, after the changed registers' numbers.</summary>
    public class CyGdbVarUpdateCommand<Tclient> : CyGdbDataCommand<CyReturnedVariableList, Tclient>
    {
        public CyGdbVarUpdateCommand(ReturnedDataReply<CyReturnedVariableList, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.UNKNOWN, cb, client) { }

        public CyGdbGetChangedRegistersCmd<Tclient> RegistersCommand { get; set; }

        public override string CommandString { get { return "-var-update *"; } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedVariableList data)
        {
            // Changed register numbers come first, followed by the names of the variable objects
            // that changed.
            List<string> names = new List<string>();
            if (RegistersCommand != null && RegistersCommand.Data != null)
            {
                names.AddRange(RegistersCommand.Data.Variables);
            }
            // Each changelist element must be a tuple with a name; a missing name throws and is
            // reported.
            names.AddRange(result["changelist"].List.Select(v => v.Result["name"].String));
            data = new CyReturnedVariableList(names.ToArray());
            return CyErr.Ok;
        }
    }

    #endregion

    #region Registers, code and console

    /// <summary>The program counter ($pc) of a thread's innermost frame.</summary>
    public class CyGdbExecLocationCommand<Tclient> : CyGdbDataCommand<CyReturnedExecLocation, Tclient>
    {
        private readonly int m_thread;

        public CyGdbExecLocationCommand(int thread, ReturnedDataReply<CyReturnedExecLocation, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.UNKNOWN, cb, client)
        {
            m_thread = thread;
        }

        /// <summary>
        /// This evaluates $pc in frame 0 of the given thread.
        /// </summary>
        public override string CommandString { get { return "-data-evaluate-expression --thread " + m_thread + " --frame 0 $pc"; } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedExecLocation data)
        {
            data = null;
            ulong pc;
            // A value such as "0x8000124 <main+4>" gives its first word. Text that is neither hex
            // nor decimal is an error.
            if (!CyGdbValue.TryHex(result["value"].String.Split(' ')[0], out pc))
            {
                return new CyErr("GDB gave no program counter: {0}", result["value"].String);
            }
            data = new CyReturnedExecLocation(pc);
            return CyErr.Ok;
        }
    }

    /// <summary>-data-disassemble of an address range, with source lines (mode 1) or without (mode 0).</summary>
    public class CyGdbDisassembleCommand<Tclient> : CyGdbDataCommand<CyReturnedDisassembly, Tclient>
    {
        private readonly string m_command;

        public CyGdbDisassembleCommand(ulong start, ulong end, bool source, ReturnedDataReply<CyReturnedDisassembly, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.UNKNOWN, cb, client)
        {
            // The end goes out as end+1, so start 0x100, end 0x1FF and source true give
            // -data-disassemble -s 0x100 -e 0x200 -- 1.
            m_command = "-data-disassemble -s " + Hex(start) + " -e " + Hex(end + 1) + " -- " + (source ? 1 : 0);
        }

        public override string CommandString { get { return m_command; } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedDisassembly data)
        {
            List<CyReturnedDisassembly.Instruction> instructions = new List<CyReturnedDisassembly.Instruction>();
            foreach (CyGdbValue item in result["asm_insns"].List)
            {
                // In source mode each item is src_and_asm_line={...} carrying a line_asm_insn
                // list. Without source, items are bare instruction tuples.
                if (item.Result.IsResult("src_and_asm_line"))
                {
                    CyGdbResult src = item.Result["src_and_asm_line"].Result;
                    string file = src.IsString("fullname") ? src["fullname"].String : src.IsString("file") ? src["file"].String : string.Empty;
                    int line = src.IsInteger("line") ? src["line"].Integer : -1;
                    foreach (CyGdbValue insn in src["line_asm_insn"].List)
                    {
                        instructions.Add(Instruction(insn.Result, file, line));
                    }
                }
                else
                {
                    // Instructions without source get an empty file and line -1.
                    instructions.Add(Instruction(item.Result, string.Empty, -1));
                }
            }
            data = new CyReturnedDisassembly(instructions.ToArray());
            return CyErr.Ok;
        }

        private static CyReturnedDisassembly.Instruction Instruction(CyGdbResult insn, string file, int line)
        {
            // The "address" and "inst" fields are required, and a missing one throws. The function
            // name and offset default to "" and 0.
            return new CyReturnedDisassembly.Instruction
            {
                Address = insn["address"].HexUlong,
                Function = insn.IsString("func-name") ? insn["func-name"].String : string.Empty,
                Offset = insn.IsInteger("offset") ? insn["offset"].Integer : 0,
                Text = insn["inst"].String,
                FileName = file,
                LineNumber = line,
            };
        }
    }

    /// <summary>-data-list-register-names: kept for the values command after it.</summary>
    public class CyGdbGetRegisterNamesCommand<Tclient> : CyGdbDataCommand<CyReturnedRegisters, Tclient>
    {
        public CyGdbGetRegisterNamesCommand(ReturnedDataReply<CyReturnedRegisters, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.UNKNOWN, cb, client) { }

        public override string CommandString { get { return "-data-list-register-names"; } }

        /// <summary>The names by GDB's register number (empty for numbers without a register).</summary>
        public string[] Names { get; private set; }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedRegisters data)
        {
            // The list is indexed by GDB's register number, so the gaps keep their empty names.
            Names = result["register-names"].List.Select(v => v.String).ToArray();
            // This command answers with no registers; only Names is used later.
            data = new CyReturnedRegisters(new CyPair<CyRegister, uint>[0]);
            return CyErr.Ok;
        }
    }

    /// <summary>-data-list-register-values x: each named register with its value.</summary>
    public class CyGdbGetRegistersCommand<Tclient> : CyGdbDataCommand<CyReturnedRegisters, Tclient>
    {
        public CyGdbGetRegistersCommand(ReturnedDataReply<CyReturnedRegisters, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.UNKNOWN, cb, client) { }

        public CyGdbGetRegisterNamesCommand<Tclient> NamesCommand { get; set; }

        public override string CommandString { get { return "-data-list-register-values x"; } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedRegisters data)
        {
            List<CyPair<CyRegister, uint>> registers = new List<CyPair<CyRegister, uint>>();
            // NamesCommand must have succeeded earlier. Otherwise Names is null, and the exception
            // is reported as an unexpected reply.
            string[] names = NamesCommand.Names;
            foreach (CyGdbValue item in result["register-values"].List)
            {
                int number = item.Result["number"].Integer;
                ulong value;
                // Numbers beyond the names, unnamed numbers and values that are not numeric text
                // are skipped. For example, number 15 with names[15] "pc" and value "0x8000124" is
                // kept.
                if (number < names.Length && names[number].Length > 0 && CyGdbValue.TryHex(item.Result["value"].String, out value))
                {
                    // The cast keeps only the low 32 bits, so 0x100000001 becomes 1.
                    registers.Add(new CyPair<CyRegister, uint>(new CyRegister(string.Empty, names[number], 0, 32), (uint)value));
                }
            }
            data = new CyReturnedRegisters(registers.ToArray());
            return CyErr.Ok;
        }
    }

    /// <summary>A "monitor" command for the stub; its output goes to the pipe command that asked.</summary>
    public class CyGdbMonitorCommand : CyGdbCommand
    {
        private readonly CyPipeCmd m_pipeCmd;

        public CyGdbMonitorCommand(CyPipeCmd pipeCmd)
            : base(CyGdbCommandType.UNKNOWN)
        {
            m_pipeCmd = pipeCmd;
        }

        public override string CommandString { get { return "-interpreter-exec console " + Quote("monitor " + m_pipeCmd.CommandText); } }

        protected override CyErr Parse(CyGdbResult result, IList<string> console)
        {
            // The console text and any other output lines are joined with no separator. The pipe
            // command's own parse result decides success, and it is answered whatever the chain
            // flags.
            return m_pipeCmd.ParseOutput(ConsoleText(console) + string.Concat(Output));
        }

        public override void ReportError(CyErr err)
        {
            // Failures are passed to the pipe command that asked.
            m_pipeCmd.ReportError(err);
        }
    }

    /// <summary>Any MI or console line; answers with every line GDB wrote until its result record.</summary>
    public class CyGdbGenericCommand<Tclient> : CyGdbDataCommand<CyReturnedData, Tclient>
    {
        private readonly string m_command;

        public CyGdbGenericCommand(string command, ReturnedDataReply<CyReturnedData, Tclient> cb, Tclient client)
            : base(CyGdbCommandType.UNKNOWN, cb, client)
        {
            m_command = command;
        }

        public override string CommandString { get { return m_command; } }

        protected override CyErr ParseData(CyGdbResult result, IList<string> console, out CyReturnedData data)
        {
            // Only the Output lines are used, joined with the platform newline; the console lines
            // are not included.
            data = new CyReturnedData(string.Join(Environment.NewLine, Output));
            return CyErr.Ok;
        }
    }

    #endregion
}
