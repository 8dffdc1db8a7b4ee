/*
 * Clears out the prebuilt plugin DLLs of the component libraries, then rebuilds customizers by
 * running callalio.exe once for each line of buildCustomizers.txt. The library tree is
 * "psoc/content" beside the program's folder. It is walked breadth first, and each folder ending
 * in ".cylib" is treated as a library and not searched further. Errors while searching or deleting
 * are ignored. A failure to read the command file or to start callalio.exe ends the process with
 * exit code 3.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace NorleNo.Common.Tools.VelviLio
{
    class CustomizerBuilder
    {
        /// <summary>
        /// Folder of the running assembly. The command file and callalio.exe are found in it, and
        /// its parent locates the library tree.
        /// </summary>
        readonly string ExePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        internal CustomizerBuilder()
        {
        }

        internal void DoWork(bool UNINSTALL=false)
        {
            List<string> cmdList = new List<string>();
            string builderFile = Path.Combine(ExePath, "buildCustomizers.txt");

            #region Delete all of the libraries in the library folder
            // Example: if ExePath is C:\app\bin, libFolder is C:\app\psoc\content.
            string libFolder = Path.Combine(Path.GetDirectoryName(ExePath), "psoc", "content");
            Queue<DirectoryInfo> foldersToSearch = new Queue<DirectoryInfo>();
            foldersToSearch.Enqueue(new DirectoryInfo(libFolder));
            List<FileInfo> plugins = new List<FileInfo>();
            
            while (foldersToSearch.Count > 0)
            {
                // The dequeue sits inside the try, so a folder that cannot be listed is still
                // consumed and simply skipped. If libFolder itself is missing, the loop ends with
                // no plugins found.
                try
                {
                    DirectoryInfo folder = foldersToSearch.Dequeue();
                    DirectoryInfo[] subFolders = folder.GetDirectories();

                    foreach (DirectoryInfo di in subFolders)
                    {
                        // For a folder Foo.cylib the plugin looked for is Foo.cylib\Foo.dll, since
                        // ChangeExtension replaces ".cylib". Subfolders of a .cylib folder are
                        // never scanned.
                        if (di.Name.EndsWith(".cylib", StringComparison.OrdinalIgnoreCase))
                        {
                            string plugin = Path.Combine(di.FullName, Path.ChangeExtension(di.Name, ".dll"));
                            if (File.Exists(plugin))
                            {
                                plugins.Add(new FileInfo(plugin));
                            }
                        }
                        else
                        {
                            foldersToSearch.Enqueue(di);
                        }
                    }
                }
                catch
                {
                }
            }

            foreach (FileInfo pluginFi in plugins)
            {
                try
                {
                    // File.Delete fails on a read-only file, so that bit is cleared first. XOR is
                    // used because the check has just shown the bit is set. Each step has its own
                    // try, so a failure here still lets the delete be attempted.
                    if ((pluginFi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        File.SetAttributes(pluginFi.FullName, pluginFi.Attributes ^ FileAttributes.ReadOnly);
                    }
                }
                catch
                {
                }

                try 
                {
                    File.Delete(pluginFi.FullName);
                }
                catch
                {
                }
            }


            #endregion

            // On uninstall the tool stops here; the command list and callalio.exe are never used.
            if (UNINSTALL) { return; }
            

            #region Gather the list of customizer creation command lines
            try
            {
                using (FileStream fs = new FileStream(builderFile, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        // Each line of the file, blank lines included, becomes one callalio.exe
                        // argument string.
                        while (!sr.EndOfStream)
                        {
                            string cmd = sr.ReadLine();
                            cmdList.Add(cmd);

                            Console.WriteLine("Found customizer build command line: " + cmd);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: {0}", e.Message);
                // A missing or unreadable command file stops the program before any callalio.exe
                // run.
                Environment.Exit(3);
            }
            #endregion

            #region execute the callalio.exe with the command lines
            try
            {
                foreach (string cmd in cmdList)
                {
                    // Commands run one at a time, each waited on before the next, and their exit
                    // codes are not checked. If any start fails, the catch below exits and the
                    // remaining lines are skipped.
                    using (Process p = new Process())
                    {
                        p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        // callalio.exe is taken from ExePath, the working folder, whatever the
                        // caller's current folder (Mono's shell does not look in the working folder).
                        p.StartInfo.FileName = Path.Combine(ExePath, "callalio.exe");
                        p.StartInfo.UseShellExecute = true;
                        p.StartInfo.WorkingDirectory = ExePath;
                        p.StartInfo.Arguments = cmd;

                        p.Start();
                        p.WaitForExit();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: {0}", e.Message);
                Environment.Exit(3);
            }
            #endregion
        }
    }
}
