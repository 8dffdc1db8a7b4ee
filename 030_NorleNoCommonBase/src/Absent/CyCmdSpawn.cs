using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// One command of a command file: the command (a program, or a command the filter handles
    /// such as "move"), its modifier, the files its standard streams are redirected to (null for
    /// none) and its arguments.
    /// </summary>
    public class CySpawnCommand
    {
        public CySpawnCommand(string command, CyCmdModifier modifier, string stdinFile, string stdoutFile, string stderrFile, IEnumerable<string> arguments)
        {
            Command = command;
            Modifier = modifier;
            StdinFile = string.IsNullOrEmpty(stdinFile) ? null : stdinFile;
            StdoutFile = string.IsNullOrEmpty(stdoutFile) ? null : stdoutFile;
            StderrFile = string.IsNullOrEmpty(stderrFile) ? null : stderrFile;
            Arguments = new List<string>(arguments ?? new string[0]);
        }

        public CySpawnCommand(string command, params string[] arguments)
            : this(command, CyCmdModifier.NONE, null, null, null, arguments)
        {
        }

        public string Command { get; private set; }
        public CyCmdModifier Modifier { get; private set; }
        public string StdinFile { get; private set; }
        public string StdoutFile { get; private set; }
        public string StderrFile { get; private set; }
        public IList<string> Arguments { get; private set; }

        /// <summary>A failure of the command does not stop the run.</summary>
        public bool IgnoresErrors
        {
            get { return Modifier == CyCmdModifier.IGNORE_ERR || Modifier == CyCmdModifier.ALL; }
        }

        /// <summary>The command is not echoed to the log.</summary>
        public bool IsSilent
        {
            get { return Modifier == CyCmdModifier.SILENT || Modifier == CyCmdModifier.ALL; }
        }

        /// <summary>
        /// The command-file line: modifier, stdin, stdout, stderr, command and arguments, separated
        /// by tabs (an unused redirection is empty).
        /// </summary>
        public string ToLine()
        {
            List<string> fields = new List<string>();
            fields.Add(Modifier.ToString());
            fields.Add(StdinFile ?? string.Empty);
            fields.Add(StdoutFile ?? string.Empty);
            fields.Add(StderrFile ?? string.Empty);
            fields.Add(Command);
            fields.AddRange(Arguments);
            foreach (string field in fields)
            {
                if (field.IndexOfAny(new char[] { '\t', '\r', '\n' }) >= 0)
                {
                    throw new ArgumentException(string.Format("A command-file field cannot hold a tab or a line break: '{0}'.", field));
                }
            }
            return string.Join("\t", fields.ToArray());
        }

        /// <summary>Reads a command-file line; null when it is not one.</summary>
        public static CySpawnCommand Parse(string line)
        {
            string[] fields = line.Split('\t');
            CyCmdModifier modifier;
            if (fields.Length < 5 || fields[4].Length == 0 || !Enum.TryParse(fields[0], false, out modifier) || !Enum.IsDefined(typeof(CyCmdModifier), modifier))
            {
                return null;
            }
            List<string> args = new List<string>();
            for (int i = 5; i < fields.Length; i++)
            {
                args.Add(fields[i]);
            }
            return new CySpawnCommand(fields[4], modifier, fields[1], fields[2], fields[3], args);
        }

        public override string ToString()
        {
            return Command + (Arguments.Count > 0 ? " " + CyProcess.MakeCommandLine(Arguments) : string.Empty);
        }
    }

    /// <summary>
    /// The program side of a spawner: runs a program given on the command line
    /// ("prog [args]") with its streams passed through, and returns its exit code. It makes the
    /// console application when the program has none, and owns it then.
    /// </summary>
    public class CyAppFilter : IDisposable
    {
        private CyApp m_ownApp;
        private Process m_process;

        public virtual uint Run(string[] args)
        {
            string[] cmdArgs = EnsureApp(args);
            if (cmdArgs.Length == 0)
            {
                caf.Error_Usage(CyApp.CurrentMsgMgr, CyApp.Current.ExecutableName, "<program> [arguments]");
                return 1;
            }
            List<string> progArgs = new List<string>(cmdArgs);
            progArgs.RemoveAt(0);
            CySpawnCommand cmd = new CySpawnCommand(cmdArgs[0], CyCmdModifier.NONE, null, null, null, progArgs);
            SetupChildProcess(cmd);
            return ProcessExitCode(ExecuteCmd(cmd, code => code != 0));
        }

        /// <summary>
        /// A failure code as a process can return it: Unix keeps only the low 8 bits of an exit
        /// code, so a failure such as 0x80000000 would read as success there and becomes 1.
        /// </summary>
        protected static uint ProcessExitCode(uint exitCode)
        {
            if (exitCode != 0 && Environment.OSVersion.Platform == PlatformID.Unix && (exitCode & 0xFFu) == 0)
            {
                return 1;
            }
            return exitCode;
        }

        /// <summary>The arguments left after the application took its own switches.</summary>
        protected string[] EnsureApp(string[] args)
        {
            CyApp app = CyApp.GetCurrentApp();
            if (app == null)
            {
                m_ownApp = CyApp.CreateConsoleUnattendedApp(args);
                app = m_ownApp;
                return app.CommandLineArgs;
            }
            return ReferenceEquals(args, null) ? new string[0] : StripAppSwitches(app, args);
        }

        /// <summary>args without the application's own switches (which the running app has taken).</summary>
        private static string[] StripAppSwitches(CyApp app, string[] args)
        {
            List<string> rest = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case CyApp.CYCM_APP_DATA_PATH:
                        i++;
                        break;
                    case CyApp.CYCM_ATTACH_DEBUGGER:
                    case CyApp.CYCM_APP_ENABLE_ALL_DEVICES:
                    case CyApp.CYCM_APP_ENABLE_ALL_COMPONENTS:
                        break;
                    default:
                        rest.Add(args[i]);
                        break;
                }
            }
            return rest.ToArray();
        }

        /// <summary>Writes a line to the log unless the command is silent.</summary>
        protected void LogMessage(string msg)
        {
            CyApp app = CyApp.GetCurrentApp();
            if (app != null)
            {
                app.LogFileMsgMgr.WriteLine(msg);
            }
        }

        /// <summary>The arguments as one command line, followed by the redirections ("&lt; in", "&gt; out", "2&gt; err").</summary>
        protected string GetCmdLineArgsWithRedirect(CySpawnCommand cmd)
        {
            StringBuilder sb = new StringBuilder(CyProcess.MakeCommandLine(cmd.Arguments));
            if (cmd.StdinFile != null) sb.Append(" < ").Append(CyProcess.EscapeArgument(cmd.StdinFile));
            if (cmd.StdoutFile != null) sb.Append(" > ").Append(CyProcess.EscapeArgument(cmd.StdoutFile));
            if (cmd.StderrFile != null) sb.Append(" 2> ").Append(CyProcess.EscapeArgument(cmd.StderrFile));
            return sb.ToString();
        }

        /// <summary>Prepares the process of cmd: its program, arguments and redirected streams.</summary>
        protected void SetupChildProcess(CySpawnCommand cmd)
        {
            m_process = new Process();
            m_process.StartInfo.FileName = cmd.Command;
            m_process.StartInfo.Arguments = CyProcess.MakeCommandLine(cmd.Arguments);
            m_process.StartInfo.UseShellExecute = false;
            m_process.StartInfo.CreateNoWindow = true;
            m_process.StartInfo.RedirectStandardInput = cmd.StdinFile != null;
            m_process.StartInfo.RedirectStandardOutput = true;
            m_process.StartInfo.RedirectStandardError = true;
        }

        /// <summary>
        /// Runs the process SetupChildProcess prepared: stdin is fed from its file, stdout and
        /// stderr go to their files or to this program's own streams. Returns the exit code when
        /// isFailure says it failed, else 0; a failure is reported unless the command ignores errors.
        /// </summary>
        protected uint ExecuteCmd(CySpawnCommand cmd, Func<uint, bool> isFailure)
        {
            if (!cmd.IsSilent)
            {
                LogMessage("Running: " + cmd.Command + " " + GetCmdLineArgsWithRedirect(cmd));
            }
            TextWriter outWriter = null, errWriter = null;
            try
            {
                outWriter = cmd.StdoutFile != null ? new StreamWriter(cmd.StdoutFile, false) : Console.Out;
                errWriter = cmd.StderrFile != null ? (cmd.StderrFile == cmd.StdoutFile ? outWriter : new StreamWriter(cmd.StderrFile, false)) : Console.Error;
                TextWriter outW = outWriter, errW = errWriter;
                object sync = new object();
                m_process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (sync) outW.WriteLine(e.Data); };
                m_process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (sync) errW.WriteLine(e.Data); };
                m_process.Start();
                m_process.BeginOutputReadLine();
                m_process.BeginErrorReadLine();
                if (cmd.StdinFile != null)
                {
                    using (StreamReader input = new StreamReader(cmd.StdinFile))
                    {
                        char[] buffer = new char[4096];
                        int n;
                        while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            m_process.StandardInput.Write(buffer, 0, n);
                        }
                    }
                    m_process.StandardInput.Close();
                }
                m_process.WaitForExit();
                uint exitCode = unchecked((uint)m_process.ExitCode);
                if (!isFailure(exitCode))
                {
                    return 0;
                }
                if (!cmd.IgnoresErrors)
                {
                    caf.Error_CommandFailed(CyApp.CurrentMsgMgr, cmd.Command, exitCode);
                }
                return exitCode;
            }
            catch (Exception e)
            {
                caf.Error_CannotRun(CyApp.CurrentMsgMgr, cmd.Command, e.Message);
                return 0x80000000u;
            }
            finally
            {
                if (outWriter != null && outWriter != Console.Out) outWriter.Dispose();
                if (errWriter != null && errWriter != Console.Error && errWriter != outWriter) errWriter.Dispose();
                m_process.Dispose();
                m_process = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && m_ownApp != null)
            {
                m_ownApp.Dispose();
                m_ownApp = null;
            }
        }
    }

    /// <summary>
    /// The spawner program's filter: runs the commands of a command file (written by
    /// CyCmdSpawner) in order. "move &lt;source&gt; &lt;destination&gt;" moves a file; any other
    /// command runs as a program. The run stops at the first failed command unless its modifier
    /// ignores errors; the exit code is that command's, else 0.
    /// </summary>
    public class CyCmdAppFilter : CyAppFilter
    {
        public const string CMD_MOVE = "move";

        public override uint Run(string[] args)
        {
            string[] cmdArgs = EnsureApp(args);
            if (cmdArgs.Length != 1)
            {
                caf.Error_Usage(CyApp.CurrentMsgMgr, CyApp.Current.ExecutableName, "<command file>");
                return 1;
            }
            string file = cmdArgs[0];
            List<CySpawnCommand> commands = new List<CySpawnCommand>();
            try
            {
                string[] lines = File.ReadAllLines(file);
                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines[i].Trim().Length == 0)
                    {
                        continue;
                    }
                    CySpawnCommand cmd = CySpawnCommand.Parse(lines[i]);
                    if (cmd == null)
                    {
                        caf.Error_BadCommandFile(CyApp.CurrentMsgMgr, file, i + 1);
                        return 1;
                    }
                    commands.Add(cmd);
                }
            }
            catch (Exception e)
            {
                caf.Error_NoCommandFile(CyApp.CurrentMsgMgr, file, e.Message);
                return 1;
            }
            foreach (CySpawnCommand cmd in commands)
            {
                uint exitCode = HandleCommand(cmd);
                if (exitCode != 0 && !cmd.IgnoresErrors)
                {
                    return ProcessExitCode(exitCode);
                }
            }
            return 0;
        }

        /// <summary>Runs one command and returns its exit code (0 for success).</summary>
        protected virtual uint HandleCommand(CySpawnCommand cmd)
        {
            switch (cmd.Command.ToLower())
            {
                case CMD_MOVE:
                    return Move(cmd);
                default:
                    SetupChildProcess(cmd);
                    return ExecuteCmd(cmd, code => code != 0);
            }
        }

        /// <summary>
        /// Checks a move's arguments: full source and destination paths (a destination folder
        /// gets the source's file name). Returns nonzero, with the error reported, when they are wrong.
        /// </summary>
        protected uint PreMoveWork(CySpawnCommand cmd, out string sourceFileName, out string destFileName, out CyErr err)
        {
            sourceFileName = destFileName = null;
            err = CyErr.Ok;
            if (cmd.Arguments.Count != 2)
            {
                err = new CyErr("move takes a source and a destination, not {0} arguments.", cmd.Arguments.Count);
                caf.Error_MoveFailed(CyApp.CurrentMsgMgr, cmd.Command, string.Join(" ", new List<string>(cmd.Arguments).ToArray()), string.Empty, err.Message);
                return 1;
            }
            try
            {
                sourceFileName = Path.GetFullPath(cmd.Arguments[0]);
                destFileName = Path.GetFullPath(cmd.Arguments[1]);
                if (Directory.Exists(destFileName))
                {
                    destFileName = Path.Combine(destFileName, Path.GetFileName(sourceFileName));
                }
            }
            catch (Exception e)
            {
                err = new CyErr(e);
                caf.Error_MoveFailed(CyApp.CurrentMsgMgr, cmd.Command, cmd.Arguments[0], cmd.Arguments[1], e.Message);
                return 1;
            }
            return 0;
        }

        /// <summary>Moves the source over the destination (an existing destination is replaced).</summary>
        protected virtual uint Move(CySpawnCommand cmd)
        {
            string sourceFileName, destFileName;
            CyErr err;
            uint rc = PreMoveWork(cmd, out sourceFileName, out destFileName, out err);
            if (rc != 0)
            {
                return rc;
            }
            if (!File.Exists(sourceFileName))
            {
                err = new CyErr("The file '{0}' does not exist.", sourceFileName);
            }
            else if (!string.Equals(sourceFileName, destFileName, StringComparison.Ordinal))
            {
                err = CyFile.DeleteIfExists(destFileName);
                if (err.IsOk)
                {
                    err = CyFile.Move(sourceFileName, destFileName);
                }
            }
            if (err.IsNotOk)
            {
                caf.Error_MoveFailed(CyApp.CurrentMsgMgr, cmd.Command, sourceFileName, destFileName, err.Message);
                return 0x80000000u;
            }
            if (!cmd.IsSilent)
            {
                LogMessage(string.Format("Moved '{0}' to '{1}'", sourceFileName, destFileName));
            }
            return 0;
        }
    }

    /// <summary>
    /// The IDE side of a spawner: collects commands, writes them to a command file and runs the
    /// spawner program (SPAWNER_APPLICATION, in the install's bin folder) on it, in the folder
    /// baseName names.
    /// </summary>
    public class CyCmdSpawner
    {
        private readonly List<CySpawnCommand> m_commands = new List<CySpawnCommand>();

        public CyCmdSpawner(string commandFile, string baseName)
        {
            CommandFile = commandFile;
            BaseName = baseName;
        }

        /// <summary>The spawner program's file name.</summary>
        protected virtual string SPAWNER_APPLICATION
        {
            get { return "cycmdspawnapp.exe"; }
        }

        public string CommandFile { get; private set; }

        /// <summary>The folder the commands run in (their relative paths start there).</summary>
        public string BaseName { get; private set; }

        public IList<CySpawnCommand> Commands
        {
            get { return m_commands; }
        }

        public void AddCommand(CySpawnCommand cmd)
        {
            m_commands.Add(cmd);
        }

        public void AddCommand(string command, CyCmdModifier modifier, params string[] args)
        {
            m_commands.Add(new CySpawnCommand(command, modifier, null, null, null, args));
        }

        public CyErr WriteCommandFile()
        {
            try
            {
                List<string> lines = new List<string>();
                foreach (CySpawnCommand cmd in m_commands)
                {
                    lines.Add(cmd.ToLine());
                }
                File.WriteAllLines(CommandFile, lines.ToArray());
                return CyErr.Ok;
            }
            catch (Exception e)
            {
                return new CyErr(e, "Unable to write the command file '{0}': {1}", CommandFile, e.Message);
            }
        }

        /// <summary>The spawner program's path: bin/ of the install, else beside this assembly.</summary>
        public string SpawnerPath
        {
            get
            {
                CyApp app = CyApp.GetCurrentApp();
                string bin = app != null ? Path.Combine(app.InstallLocation, "bin") : null;
                if (bin == null || !File.Exists(Path.Combine(bin, SPAWNER_APPLICATION)))
                {
                    bin = Path.GetDirectoryName(new Uri(typeof(CyCmdSpawner).Assembly.CodeBase).LocalPath);
                }
                return Path.Combine(bin, SPAWNER_APPLICATION);
            }
        }

        /// <summary>
        /// Writes the command file and runs the spawner program on it, waiting for it to end;
        /// exitCode is the spawner's (0 when every command succeeded), output its output.
        /// </summary>
        public CyErr Run(out int exitCode, out string output)
        {
            exitCode = -1;
            output = string.Empty;
            CyErr err = WriteCommandFile();
            if (err.IsNotOk)
            {
                return err;
            }
            string program = SpawnerPath;
            string args = CyProcess.EscapeArgument(Path.GetFullPath(CommandFile));
            if (Type.GetType("Mono.Runtime") != null)
            {
                args = CyProcess.EscapeArgument(program) + " " + args;
                program = "mono";
            }
            string stdOut, stdErr;
            CyErr run = CyProcess.RunProcess(program, args, string.IsNullOrEmpty(BaseName) ? null : BaseName, out stdOut, out stdErr);
            output = stdOut + stdErr;
            exitCode = run.IsOk ? 0 : run.ErrorId;
            if (run.IsNotOk && run.HasWrappedException)
            {
                return run;
            }
            return CyErr.Ok;
        }
    }

    /// <summary>The spawner programs' messages.</summary>
    public static class caf
    {
        private const string MODULE = "caf";

        private static CyStsMsgDisp.CyDialogResult Show(CyStsMsgMgr msgMgr, string id, string summary, string desc, params object[] args)
        {
            string msgText = string.Format(msgMgr.GetLocalizedSummary(MODULE, id, summary), args);
            string msgDesc = msgMgr.GetLocalizedDesc(MODULE, id, desc);
            CyDocLoc loc;
            string msgSummaryText = msgMgr.CyFormatMsg(out loc, MODULE, id, CyStsMsgFormat.PLAIN, msgText);
            return msgMgr.ShowMsg(MODULE, id, msgSummaryText, msgText, msgDesc, null, CyStsMsgLevel.LEVEL_0, CyStsMsgType.ERROR, CyStsMsgResult.OK, loc);
        }

        public static CyStsMsgDisp.CyDialogResult Error_Usage(CyStsMsgMgr msgMgr, string program, string usage)
        {
            return Show(msgMgr, "M0001", "Usage: {0} {1}", "The program was started with the wrong arguments.", program, usage);
        }

        public static CyStsMsgDisp.CyDialogResult Error_NoCommandFile(CyStsMsgMgr msgMgr, string file, string why)
        {
            return Show(msgMgr, "M0002", "Unable to read the command file \"{0}\": {1}", "The command file could not be read.", file, why);
        }

        public static CyStsMsgDisp.CyDialogResult Error_BadCommandFile(CyStsMsgMgr msgMgr, string file, int line)
        {
            return Show(msgMgr, "M0003", "{0}({1}): not a command.", "Each line of a command file holds one command.", file, line);
        }

        public static CyStsMsgDisp.CyDialogResult Error_CommandFailed(CyStsMsgMgr msgMgr, string command, uint exitCode)
        {
            return Show(msgMgr, "M0004", "The command \"{0}\" failed with exit code {1}.", "A command of the spawner failed.", command, exitCode);
        }

        public static CyStsMsgDisp.CyDialogResult Error_CannotRun(CyStsMsgMgr msgMgr, string command, string why)
        {
            return Show(msgMgr, "M0005", "Unable to run \"{0}\": {1}", "The program could not be started.", command, why);
        }

        public static CyStsMsgDisp.CyDialogResult Error_MoveFailed(CyStsMsgMgr msgMgr, string command, string source, string dest, string why)
        {
            return Show(msgMgr, "M0006", "{0} of \"{1}\" to \"{2}\" failed: {3}", "The file could not be moved.", command, source, dest, why);
        }
    }
}
