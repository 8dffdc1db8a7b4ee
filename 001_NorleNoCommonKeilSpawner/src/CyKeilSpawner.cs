using System;
using System.Collections.Generic;
using System.IO;
using NorleNo.Common.Base;

namespace NorleNo.Common.KeilSpawner
{
    class CyProgram
    {
        // Main Entry
        static int Main(string[] args)
        {
            // The console app is created before the filter and disposed after it.
            using (CyApp app = CyApp.CreateConsoleUnattendedApp(args))
            {
                using (CyKeilCmdFilter filter = new CyKeilCmdFilter())
                {
                    return (int)filter.Run(args);
                }
            }
        }
    }

    public class CyKeilSpawner : CyCmdSpawner
    {
        public CyKeilSpawner(string commandFile, string baseName)
            : base(commandFile, baseName)
        {
        }

        protected override string SPAWNER_APPLICATION { get { return "cykeilspawner.exe"; }}
    }

    public class CyKeilCmdFilter : CyCmdAppFilter
    {
        public const string CMD_KEIL = "keil";

        /// <summary>
        /// Handles the commands
        /// </summary>
        /// <param name="cmd">The comamnd itself</param>
        /// <returns>The exit code</returns>
        protected override uint HandleCommand(CySpawnCommand cmd)
        {
            uint exitCode = 0;
            // Command names are matched case-insensitively, and anything other than "keil" goes to
            // the base handler.
            switch (cmd.Command.ToLower())
            {
                case CMD_KEIL: exitCode = RunKeilCommand(cmd); break;
                default: exitCode = base.HandleCommand(cmd); break;
            }
            return exitCode;
        }

        /// <summary>
        /// Overriden move that first handles unconventional way
        ///  that the Keil IDE generates the files and then proceeds
        ///  with the base move
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        protected override uint Move(CySpawnCommand cmd)
        {
            string sourceFileName, destFileName;
            CyErr err;
            uint rc = base.PreMoveWork(cmd, out sourceFileName, out destFileName, out err);
            if (rc != 0)
                return rc;
            if (File.Exists(sourceFileName))
            {
                string newDestFileName = CyPathUtil.MakeSlashesUniform(destFileName);
                string destFileNameOnly = Path.GetFileName(sourceFileName);
                string newDestFileNameOnly = Path.GetFileName(newDestFileName);
                string sourceFileNameLongName = CyPathUtil.GetLongPathName(sourceFileName);
                sourceFileNameLongName = CyPathUtil.MakeSlashesUniform(sourceFileNameLongName);

                // When the source's long path already equals the destination, nothing is deleted
                // and the move goes ahead on the same file.
                if (!CyBasic.StringEqual(sourceFileNameLongName, newDestFileName))
                {
                    // The existing destination is deleted only when the file names differ, for
                    // example "A~1.HEX" moving to "a.hex".
                    if (!CyBasic.StringEqual(destFileNameOnly, newDestFileNameOnly))
                    {
                        err = CyFile.DeleteIfExists(newDestFileName);
                    }
                }
                // The move is skipped if the delete failed, and that error is reported below.
                if (err.IsOk)
                    err = CyFile.Move(sourceFileName, newDestFileName);
            }
            else
            {
                // there was nothing to do above. so do regular move
                return base.Move(cmd);
            }

            // Error handling at the end
            if (err.IsNotOk)
            {
                caf.Error_MoveFailed(CyApp.CurrentMsgMgr, "move", sourceFileName, destFileName, err.Message);
                // The high bit is set so that any failed move returns a nonzero code.
                return 0x80000000u;
            }

            return 0;
        }

        /// <summary>
        /// Exit code 1 from the project stub counts as success, so only values other than 0 and 1
        /// are reported as failures to ExecuteCmd.
        /// </summary>
        private static bool IsKeilFailureCode(uint exitCode)
        {
            // 1 return code from proj stub has a special meaning in VS world.
            // Treat anything > 1 as error.
            return exitCode != 0 && exitCode != 1;
        }

        /// <summary>
        /// The first argument is taken as the program to run and the rest are passed to it, so an
        /// empty argument list makes args[0] throw.
        /// </summary>
        private uint RunKeilCommand(CySpawnCommand cmd)
        {
            List<string> args = new List<string>(cmd.Arguments);
            string newCmd = args[0];
            args.RemoveAt(0);

            // create spawn command
            CySpawnCommand newSpawnCmd = new CySpawnCommand(newCmd, cmd.Modifier, cmd.StdinFile, cmd.StdoutFile, cmd.StderrFile, args);
            // Redirection is folded into the argument string because the command runs through the
            // Keil stub rather than directly.
            string newArgs = GetCmdLineArgsWithRedirect(newSpawnCmd); // also do output redirection here since the command is going to Keil stub
            this.LogMessage("CyKeilCmdFilter: RunCmd Processing Command: '" + newSpawnCmd.Command + "'");
            this.LogMessage("CyKeilCmdFilter: RunCmd Processing Args   : '" + newArgs + "'");

            // set up spawn process
            SetupChildProcess(newSpawnCmd);

            // execute command
            uint exitCode = ExecuteCmd(newSpawnCmd, IsKeilFailureCode);
            return exitCode;
        }
    }
}
