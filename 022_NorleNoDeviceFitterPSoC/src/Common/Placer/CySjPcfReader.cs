/*
 * Reads a placement constraints file line by line, strips '#' comments and blank lines, splits
 * each line into quoted or whitespace-separated arguments, and dispatches set_io and set_location
 * commands to the abstract ApplySetIo and ApplySetLocation after resolving the named component in
 * the design. Subclasses parse the arguments and usually finish through SetLocation, which pins
 * the mapped cell and marks it as fixed. Problems are reported through OnError, which raises
 * ErrorDetected; the constructor subscribes a collector, so every reported error also lands in
 * Errors and makes Read return a failure.
 */
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    using NorleNo.Common.Base;
    using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
    using NorleNo.Device.FitterPSoC.Common.Arch;
    using NorleNo.Device.FitterPSoC.Common.Router;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text.RegularExpressions;

    internal abstract class CySjPcfReader
    {
        /// <summary>
        /// Backing delegate for ErrorDetected; OnError invokes it directly.
        /// </summary>
        private Action<CySjPcfError> _errorDetected;
        /// <summary>
        /// Filled only by the handler the constructor attaches; nothing here clears it, so errors
        /// build up over the life of the instance.
        /// </summary>
        private List<CySjPcfError> m_errors;
        /// <summary>
        /// Each capture of group 1 is one argument: either a run starting with a non-quote
        /// character and continuing to the next whitespace, or a double-quoted string with no inner
        /// quotes.
        /// </summary>
        private static readonly Regex PcfExpr = new Regex("^(?:\\s*([^\"][^\\s]*|\"[^\"]*\"))+\\s*$", RegexOptions.Compiled);

        public event Action<CySjPcfError> ErrorDetected
        {
            add
            {
                // Lock-free add: combine with a snapshot and retry until CompareExchange confirms
                // the field was not changed by another thread in between.
                Action<CySjPcfError> action;
                Action<CySjPcfError> errorDetected = _errorDetected;
                do
                {
                    action = errorDetected;
                    Action<CySjPcfError> action3 = (Action<CySjPcfError>) Delegate.Combine(action, value);
                    errorDetected = System.Threading.Interlocked.CompareExchange<Action<CySjPcfError>>(ref _errorDetected, action3, action);
                }
                while (!ReferenceEquals(errorDetected, action));
            }
            remove
            {
                Action<CySjPcfError> action;
                Action<CySjPcfError> errorDetected = _errorDetected;
                do
                {
                    action = errorDetected;
                    Action<CySjPcfError> action3 = (Action<CySjPcfError>) Delegate.Remove(action, value);
                    errorDetected = System.Threading.Interlocked.CompareExchange<Action<CySjPcfError>>(ref _errorDetected, action3, action);
                }
                while (!ReferenceEquals(errorDetected, action));
            }
        }

        protected CySjPcfReader(CyStaDesign design, string filename)
        {
            this.Design = design;
            this.Filename = filename;
            this.m_errors = new List<CySjPcfError>();
            // Subscribing here, before any Read, guarantees every error raised through OnError is
            // recorded in m_errors regardless of outside subscribers.
            this.ErrorDetected += delegate (CySjPcfError err) {
                this.m_errors.Add(err);
            };
        }

        protected abstract void ApplySetIo(string[] args, CyStaComp comp);
        protected abstract void ApplySetLocation(string[] args, CyStaComp comp);
        /// <summary>
        /// Example: set_io "my comp" P1_2 gives the captures set_io, "my comp" and P1_2, and the
        /// quotes are stripped to give {"set_io", "my comp", "P1_2"}.
        /// </summary>
        protected static string[] GetArgs(string line)
        {
            Match match = PcfExpr.Match(line);
            if (match.Success)
            {
                Group group = match.Groups[1];
                string[] strArray = new string[group.Captures.Count];
                for (int i = 0; i < group.Captures.Count; i++)
                {
                    string str = group.Captures[i].Value;
                    // Only tokens that both start and end with a quote are unwrapped; a quote
                    // inside an unquoted token stays as it is.
                    if ((str[0] == '"') && (str[str.Length - 1] == '"'))
                    {
                        str = str.Substring(1, str.Length - 2);
                    }
                    strArray[i] = str;
                }
                return strArray;
            }
            // A line the pattern cannot fully match yields no arguments.
            return new string[0];
        }

        protected void OnError(CySjPcfError err)
        {
            // Copying to a local means a handler removed on another thread between the null check
            // and the call cannot leave a null delegate to invoke.
            Action<CySjPcfError> errorDetected = this._errorDetected;
            if (errorDetected != null)
            {
                errorDetected(err);
            }
        }

        /// <summary>
        /// Per-line problems are reported and skipped so the rest of the file is still processed;
        /// only an exception escaping the loop, such as an unreadable file, ends the read early and
        /// is returned with its text.
        /// </summary>
        public CyErr Read()
        {
            CyErr ok = CyErr.Ok;
            try
            {
                this.LineNumber = 0;
                using (TextReader reader = new StreamReader(this.Filename))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        this.LineNumber++;
                        // Everything from the first '#' onward is a comment, including a '#'
                        // inside quotes.
                        int num = line.IndexOf("#");
                        if (num != -1)
                        {
                            line = line.Substring(0, num);
                        }
                        line = line.Trim();
                        if (!string.IsNullOrEmpty(line))
                        {
                            string[] args = GetArgs(line);
                            CySjPcfCommand command;
                            try
                            {
                                // Enum.Parse matches the command word to a CySjPcfCommand member
                                // name, case-sensitively; an unknown word raises ArgumentException
                                // and is reported instead.
                                command = (CySjPcfCommand) Enum.Parse(typeof(CySjPcfCommand), args[0]);
                            }
                            catch (ArgumentException)
                            {
                                this.OnError(new CySjPcfError(this.Filename, this.LineNumber, "Invalid command \"{0}\"", new object[] { args[0] }));
                                continue;
                            }
                            CyStaComp comp = null;
                            // Other recognised commands are accepted but do nothing here.
                            if (command == CySjPcfCommand.set_io || command == CySjPcfCommand.set_location)
                            {
                                if (args.Length >= 2)
                                {
                                    comp = this.Design.CompMgr.GetComp(args[1]);
                                }
                                if (comp == null)
                                {
                                    this.OnError(new CySjPcfError(this.Filename, this.LineNumber, "Unknown component \"{0}\"", new object[] { args.Length >= 2 ? args[1] : string.Empty }));
                                }
                                else
                                {
                                    // A component with no mapped counterpart has nothing physical
                                    // to place, so the line is rejected before the subclass sees
                                    // it.
                                    if (comp.MappedComp == null)
                                    {
                                        this.OnError(new CySjPcfError(this.Filename, this.LineNumber, "Attempted to place virtual component \"{0}\"", new object[] { comp.Name }));
                                        continue;
                                    }
                                    // Exceptions from a subclass are turned into a line error so
                                    // one bad constraint does not end the whole file.
                                    try
                                    {
                                        switch (command)
                                        {
                                            case CySjPcfCommand.set_io:
                                                this.ApplySetIo(args, comp);
                                                break;

                                            case CySjPcfCommand.set_location:
                                                this.ApplySetLocation(args, comp);
                                                break;
                                        }
                                    }
                                    catch (Exception exception)
                                    {
                                        this.OnError(new CySjPcfError(this.Filename, this.LineNumber, "Error setting location: {0}", new object[] { exception }));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception2)
            {
                // The message carries the file name and the full exception text.
                ok = new CyErr("{0}: {1}", new object[] { this.Filename, exception2.ToString() });
            }
            // Even when the file was read without an exception, any recorded line error makes the
            // result a failure.
            if (this.m_errors.Count != 0)
            {
                if (ok.IsOk)
                {
                    ok = new CyErr("Errors found in file \"{0}\"", new object[] { this.Filename });
                }
            }
            return ok;
        }

        /// <summary>
        /// Subclasses call this once they have resolved a location; repeating a constraint that
        /// gives the same location is accepted, while a different one keeps the first and reports a
        /// conflict.
        /// </summary>
        protected virtual void SetLocation(CyStaComp comp, CyPkLocation location)
        {
            CyPkCell mappedComp = comp.MappedComp as CyPkCell;
            if (mappedComp == null)
            {
                this.OnError(new CySjPcfError(this.Filename, this.LineNumber, "Attempted to place virtual component \"{0}\"", new object[] { comp.Name }));
            }
            else
            {
                if (mappedComp.Location != null)
                {
                    // CompareTo returning 0 means the new location equals the current one.
                    if (mappedComp.Location.CompareTo(location) != 0)
                    {
                        this.OnError(new CySjPcfError(this.Filename, this.LineNumber, "Attempted to assign conflicting location \"{0}\" to \"{1}\". Component already has location \"{2}\".", new object[] { location, comp.Name, mappedComp.Location }));
                        return;
                    }
                }
                mappedComp.Location = location;
                // Flags the cell as placed from outside, alongside setting its location.
                mappedComp.FixedByExtPlacer = true;
            }
        }

        public IEnumerable<CySjPcfError> Errors
        {
            get
            {
                return this.m_errors;
            }
        }

        public System.IO.TextWriter Log { get; set; }

        protected CyStaDesign Design { get; private set; }

        protected string Filename { get; private set; }

        /// <summary>
        /// Reset to 0 at the start of Read and advanced for every physical line, blank and comment
        /// lines included, so errors point at the real line in the file.
        /// </summary>
        protected int LineNumber { get; private set; }

        public bool Verbose { get; set; }

        /// <summary>
        /// One reported problem, tied to the file and the line being read when it was raised.
        /// </summary>
        internal class CySjPcfError
        {
            public CySjPcfError(string filename, int line, string message)
            {
                this.Filename = filename;
                this.Line = line;
                this.Message = message;
            }

            /// <summary>
            /// The message is formatted at construction, so the args must match the placeholders in
            /// format or string.Format throws.
            /// </summary>
            public CySjPcfError(string filename, int line, string format, params object[] args) : this(filename, line, string.Format(format, args))
            {
            }

            public override string ToString()
            {
                // Renders as "file:line: message".
                return string.Format("{0}:{1}: {2}", this.Filename, this.Line, this.Message);
            }

            public string Filename { get; private set; }

            public int Line { get; private set; }

            public string Message { get; private set; }
        }
    }
}
