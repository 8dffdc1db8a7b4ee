/*
 * Runs ngen.exe from the current runtime's folder over every managed .exe and .dll under the
 * program's folder and its subfolders. Install mode queues native image creation and uninstall
 * mode removes the images. A missing ngen.exe ends the process with exit code 2. Files that are
 * not .NET assemblies are skipped, and a failure to start ngen for one file is printed and the
 * loop continues.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace NorleNo.Common.Tools.VelviLio
{
    class NGenExecutor
    {
        private NGenActions Action { get; set; }

        readonly string ExePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        /// <summary>
        /// Taken from the folder of the runtime this tool is running on, so the ngen used matches
        /// that runtime.
        /// </summary>
        readonly string NGenPath = Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), "ngen.exe");

        internal enum NGenActions
        {
            INSTALL,
            UNINSTALL
        };

        internal NGenExecutor(NGenActions action)
        {
            Action = action;
        }

        internal void DoWork()
        {
            if (!File.Exists(NGenPath))
            {
                Console.WriteLine("Error: File \"{0}\" does not exist", NGenPath);
                Environment.Exit(2);
            }

            string format = string.Empty;
            switch (Action)
            {
                case NGenActions.INSTALL:
                    // "/queue:1" defers compilation to the native image service at priority 1
                    // instead of compiling at once.
                    format ="install /queue:1 /nologo /silent \"{0}\"";
                    break;
                case NGenActions.UNINSTALL:
                    format="uninstall /nologo /silent \"{0}\"";
                    break;
                // Only a value outside the two members, such as a cast integer, reaches this
                // point. It exits with code 1.
                default:
                    Console.WriteLine("Error: Unsupported mode {0}, expected install or uninstall", Action.ToString());
                    Environment.Exit(1);
                    break;
            }

            // Both passes search recursively. Executables are handled before libraries.
            PerformNgen(ExePath, format, "*.exe");
            PerformNgen(ExePath, format, "*.dll");
        }

      
        private void PerformNgen(string exePath, string fmt, string searchPattern)
        {
            foreach (string filename in Directory.GetFiles(exePath, searchPattern, SearchOption.AllDirectories))
            {
                bool isNET = true;
                try
                {
                    // This reads only the assembly manifest. Any exception, for example on a
                    // native DLL, marks the file as not managed.
                    AssemblyName.GetAssemblyName(filename);
                }
                catch (Exception)
                {
                    isNET = false;
                }

                if (isNET)
                {
                    string args = string.Format(fmt,filename);
                    Console.WriteLine();
                    Console.WriteLine("{0} {1}", NGenPath, args);
                    try
                    {
                        // Each ngen run is waited on before the next file is processed. Unlike the
                        // customizer build, a start failure here does not end the program.
                        using (Process p = new Process())
                        {
                            p.StartInfo.FileName = NGenPath;
                            p.StartInfo.Arguments = args;
                            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            p.StartInfo.UseShellExecute = true;
                            p.Start();
                            p.WaitForExit();
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Error: {0}", e.Message);
                    }
                }

            }
        }
    }
}
