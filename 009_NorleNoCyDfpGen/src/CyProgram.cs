/*
 * Runs only under a debugger or when the first argument matches a fixed number. It creates a
 * temporary working directory, logs the session to a file there, and calls Start. Start builds the
 * shared data from the arguments and launches the creator only if argument processing logged no
 * errors. It then waits for the exit signal and reports error and warning totals.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using NorleNo.Common.Base;
using NorleNo.CyAutomation;

namespace NorleNo.CyDfpGen
{
    class CyProgram
    {
        const int KEY = 81836;
        static void Main(string[] args)
        {
            var key = 0;
            // && binds tighter than ||, so the test is: debugger attached, or a first argument
            // that parses and equals KEY; otherwise Main returns without doing anything.
            if (Debugger.IsAttached || args.Length >= 1 && Int32.TryParse(args[0], out key) && key == KEY)
            {
                var log = new CyDfpOutput();
                try
                {
                    var cpm = new CyPathMgr();
                    CyAbsPath temp;
                    using (cpm.CreateTempDirectory(out temp))
                    {
                        // Switching to temp makes the relative log file name below land in that
                        // directory.
                        Environment.CurrentDirectory = temp.ToString();

                        var fileName = System.IO.Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName);
                        // Example: an executable named X running as process 1234 logs to
                        // X.1234.log.
                        fileName += "." + Process.GetCurrentProcess().Id + ".log";
                        using (log.StartLoggingToFile(fileName))
                        {
                            log.WriteLine("Session is logged to '{0}'.", System.IO.Path.Combine(Environment.CurrentDirectory, fileName));
                            try
                            {
                                Start(args, log, temp);
                            }
                            catch (Exception thrown)
                            {
                                log.LogException(thrown);
                            }
                        }
                    }
                }
                catch (Exception thrown)
                {
                    // Catches failures outside the file-logging block, such as creating the temp
                    // directory, and reports them only through the log object.
                    log.LogException(thrown);
                }
            }
        }

        static void Start(string[] args, CyDfpOutput log, CyAbsPath temp)
        {
            var path = Assembly.GetExecutingAssembly().Location;
            var t = typeof(CyDfpGenPlugin);
            var file = new CyDfpSharedData(args, log, temp);
            // Any error from argument processing or the tools.ini check skips the launch.
            if (file.Log.ErrorCount == 0)
            {
                var error = CyAutoLauncher.LaunchCreator(path, t, file, null);
                if (error.IsNotOk)
                {
                    log.LogError(error, "Unable to launch PSoC Creator");
                }
                // Blocks until the launched side calls SignalCreatorExited on this same object.
                file.WaitForCreatorToExit();
            }
            log.WriteLine("Finished with {0} errors and {1} warnings.", log.ErrorCount, log.WarningCount);
        }
    }
}
