using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Collections.Generic;

namespace NorleNo.Common.Base {
    /// <summary>
    /// static class of extra methods for System.Diagnostics.Process
    /// </summary>
    public static class CyProcess {

        #region Additions to Process

        [DllImport("Kernel32.DLL", SetLastError = true)]
        static extern bool GenerateConsoleCtrlEvent(
            uint dwCtrlEvent,
            uint dwProcessGroupId
        );

        public enum ConsoleEventType : uint {
            CTRL_C_EVENT,
            CTRL_BREAK_EVENT,
        }
        
        /// <summary>
        /// Send Ctrl-Break or Ctrl-C to the console about the running process
        /// </summary>
        public static CyErr SendConsoleEvent(ConsoleEventType evtype) {
            CyErr err = CyErr.OK;
            // Process group 0 sends the event to every process sharing this console, the caller
            // included.
            bool success = GenerateConsoleCtrlEvent((uint)evtype, 0);
            if (!success) {
                err = new CyErr(new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error()).Message);
            }
            return err;
        }

        // based on code in .NET Process converted to get and args are pulled out
        // into a string with needed escaping as-peered based on Microsoft guidelines
        // in http://msdn.microsoft.com/en-us/library/system.diagnostics.process.standardoutput.aspx
        #region Command escaping

        private static Regex ArgQuotePattern = new Regex(@"(\\*)""", RegexOptions.Compiled | RegexOptions.CultureInvariant);
        
        /// <summary>
        /// Quotes an argument only when it is empty or holds a space, tab or quote. Backslashes
        /// before a quote are doubled and the quote is escaped; trailing backslashes are doubled so
        /// they do not escape the closing quote. For example, a\b" becomes "a\b\"" and "a b\"
        /// becomes "a b\\".
        /// </summary>
        public static string EscapeArgument(string input) {
            bool needsQuotes = input.Length == 0 || input.IndexOfAny(new[] { ' ', '\t', '"' }) != -1;

            if (needsQuotes) {
                string escaped = ArgQuotePattern.Replace(input, match => {
                    string backSlashes = match.Groups[1].Value;
                    return backSlashes + backSlashes + "\\\"";
                });

                int numberBackSlashes = 0;
                for (int i = escaped.Length - 1; i >= 0 && escaped[i] == '\\'; i--) {
                    numberBackSlashes++;
                }

                if (numberBackSlashes != 0) {
                    escaped += new string('\\', numberBackSlashes);
                }

                input = '"' + escaped + '"';
            }

            return input;
        }

        /// <summary>
        /// Joins the escaped arguments with single spaces.
        /// </summary>
        public static string MakeCommandLine(IEnumerable<string> args) {
            StringBuilder sb = new StringBuilder();
            foreach (string arg in args) {
                if (sb.Length != 0) {
                    sb.Append(' ');
                }
                sb.Append(CyProcess.EscapeArgument(arg));
            }
            return sb.ToString();
        }
        
        #endregion
        
        #region Running and capturing the output of a process

        /// <summary>
        /// Run the given command with args returning the captureds stdout and stderr output
        /// </summary>
        public static CyErr RunProcess(string filename, string args, out string stdOut, out string stdErr) {
            // A timeout of -1 means WaitForExit waits without limit.
            return RunProcess(filename, args, -1, out stdOut, out stdErr);
        }

        /// <summary>
        /// Run the given command with args returning the captureds stdout and stderr output
        /// </summary>
        public static CyErr RunProcess(string filename, string args, string workingDir, out string stdOut, out string stdErr) {
            return RunProcess(filename, args, workingDir, -1, out stdOut, out stdErr);
        }

        /// <summary>
        /// Run the given command with args returning the captureds stdout and stderr output
        /// </summary>
        public static CyErr RunProcess(string filename, string args, int timeout, out string stdOut, out string stdErr) {
            return RunProcess(filename, args, null, timeout, out stdOut, out stdErr);
        }

        /// <summary>
        /// Run the given command with args returning the captureds stdout and stderr output
        /// </summary>
        public static CyErr RunProcess(string filename, string args, string workingDir, int timeout, out string stdOut, out string stdErr) {
            var outSb = new StringBuilder();
            var errSb = new StringBuilder();
            // Null data marks the end of a stream and is not appended as a line.
            CyErr err = RunProcess(filename, args, workingDir, timeout, (s, e) => { if (e.Data != null) outSb.AppendLine(e.Data); }, (s, e) => { if (e.Data != null) errSb.AppendLine(e.Data); });
            stdOut = outSb.ToString();
            stdErr = errSb.ToString();
            return err;
        }

        #region Run with output redirected to event handlers

        /// <summary>
        /// Run the given command with args piping stdout and stderr to stdout and stderr
        /// </summary>
        public static CyErr RunProcess(string filename, string args, DataReceivedEventHandler stdout, DataReceivedEventHandler stderr) {
            return RunProcess(filename, args, null, -1, stdout, stderr);
        }

        /// <summary>
        /// Run the given command with args piping stdout and stderr to stdout and stderr
        /// </summary>
        public static CyErr RunProcess(string filename, string args, string workingDir, DataReceivedEventHandler stdout, DataReceivedEventHandler stderr) {
            return RunProcess(filename, args, workingDir, -1, stdout, stderr);
        }

        /// <summary>
        /// Run the given command with args piping stdout and stderr to stdout and stderr
        /// </summary>
        public static CyErr RunProcess(string filename, string args, string workingDir, int timeout, DataReceivedEventHandler stdout, DataReceivedEventHandler stderr) {
            // Any exception, such as a missing executable, is returned as an error rather than
            // thrown. A non-zero exit code returns that code together with the captured stderr
            // text.
            CyErr ret = CyErr.Ok;
            try {
                using (Process process = new Process()) {
                    process.StartInfo.FileName = filename;
                    process.StartInfo.Arguments = args;
                    if (!string.IsNullOrEmpty(workingDir))
                        process.StartInfo.WorkingDirectory = workingDir;
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;

                    // let rediret for output and capture for err on the STDERR handle so we can return it in the error object as well
                    StringBuilder stdErrSb = new StringBuilder();
                    // stderr must be non-null; it is invoked for every line, including the final
                    // null end-of-stream event.
                    DataReceivedEventHandler errval = (s, e) => { stdErrSb.AppendLine(e.Data); stderr(s, e); };
                    process.OutputDataReceived += stdout;
                    process.ErrorDataReceived += errval;
                    process.Start();
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();
                    // With a timeout, the process is killed if still running. The following
                    // WaitForExit with no limit lets the async readers drain before the handlers
                    // are removed.
                    process.WaitForExit(timeout);
                    // kill process if it didn't exit in time
                    if (!process.HasExited) {
                        process.Kill();
                    }
                    // sometimes we are in a state where the process have exit but the handlers have
                    // not been executed yet, wait until we are sure they will be processed
                    process.WaitForExit();
                    //sometimes process might be kill but the hendlers have not been executed.
                    //remove the handlers from being called after we exit the function
                    process.ErrorDataReceived -= errval;
                    process.OutputDataReceived -= stdout;

                    if (process.ExitCode != 0) {
                        // but still pass the stderr back in the error object
                        ret = new CyErr(process.ExitCode, stdErrSb.ToString());
                    }
                }
            } catch (Exception e) {
                ret = new CyErr(e);
            }
            return ret;
        }

        #endregion

        #endregion
        
        #endregion
    }
}
