/*
 * Builds parcel files (zip archives with a .cyparcel extension) for examples, components and
 * device support, and can install parcels, all from command-line arguments. Main parses every
 * argument into lists and flags, then runs the work in a fixed order: examples, components,
 * devices, install. Each step runs only while the shared CyStatus is still OK. Each generator
 * fills a temporary staging folder, writes a .cymanifest XML file with GetParcelXmlWriter, and
 * hands the folder to CreateParcel, which zips it into the current directory. Installing by name
 * needs the remote top manifest first; WaitForTopManifest loads it once per application and
 * records that in the app's data repository.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.GarreTec.Udb;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.ProjMgmt.Common;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Library.ComponentState;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitterPSoC;
using NorleNo.Framework;
using NorleNo.Gde.Schematic.Symbolcatalog;
using ICSharpCode.SharpZipLib.Zip;

namespace NorleNo.CyMkParcel
{
    /// <summary>
    /// Command-line to generating parcels from examples, components, or device support.
    /// </summary>
    internal static class CyProgram
    {
        /// <summary>
        /// Name of the per-example hint INI. FindFileByName looks for it only at the top level of
        /// the example source directory. It is also formatted into EXAMPLE_REMOVE_FILES, so the
        /// staged copy never ships it.
        /// </summary>
        private const string EXAMPLE_HINT_FILE = "Excludes.ini";

        #region Operations
        /// <summary>
        /// Runs the main thread in a single-threaded apartment, the threading model Windows Forms
        /// code expects, including the Control that GetPreviewImageForPlacement creates. The
        /// process exit code is the numeric value of the final CyStatus.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // One status value gates every later step. OK_BUT_EXIT stops the argument loop and all
            // generation the same way a failure does, but it is turned back into OK before
            // returning.
            var status = CyStatus.OK;
            try
            {

                // Every step runs inside the console application scope, so plugins, managers and
                // the data repository are available until it is disposed at the end of the using
                // block.
                using (CyApp.CreateConsoleUnattendedApp(args))
                {
                    // Read plugins out to memory
                    SellaNia.LoadPlugins();

                    var examples = new List<CySysPath>();
                    // Maps each component directory to the hint INI given with -hint after it, or
                    // to null when there is none. Giving the same directory twice keeps only the
                    // last entry.
                    var components = new Dictionary<CySysPath, CySysPath>();
                    // Set by -devices. The device parcel is built once, whatever number of times
                    // the flag appears.
                    var overrideDevices = false;
                    var printAll = false;
                    var parcelsToInstall = new List<CySysPath>();
                    // Stays null unless -.manifest is given. Null leaves the web content manager
                    // on its default top manifest URL.
                    string overrideManifestUrl = null;
                    // File names searched for in each example as main-code documentation. When no
                    // -main is given, only main.c is used.
                    var mainList = new List<string>();

                    #region Process Arguments
                    // Parsing stops at the first argument that leaves status not OK. This includes
                    // help, so anything after -h is never read.
                    for (var i = 0;
                        status == CyStatus.OK && i < args.Length;
                        i++)
                    {
                        var arg = args[i];
                        switch (arg)
                        {
                            case "-example": // Example mode
                                // RequireAdditionalArgument advances i to the value. If no value
                                // exists it returns FAIL, and continue ends the loop through its
                                // status condition.
                                status = RequireAdditionalArgument(args, ref i, "path to example xml file");
                                if (status != CyStatus.OK)
                                    continue;

                                status = AddArgumentPath(examples, args, i);
                                break;

                            case "-component":
                                status = RequireAdditionalArgument(args, ref i, "path to component directory");
                                if (status != CyStatus.OK)
                                    continue;

                                // Besides the directory, this may also take "-hint <ini>" and move
                                // i past both. For "-component Foo -hint foo.ini", i ends on the
                                // index of foo.ini.
                                status = AddComponentArgumentPath(status, components, args, ref i);
                                break;

                            case "-devices": // All Device mode.
                                overrideDevices = true;
                                break;
                            case "-main":
                                status = RequireAdditionalArgument(args, ref i, "requires a filename");
                                if (status != CyStatus.OK)
                                    continue;
                                // Each -main adds one name. For "-main a.c -main b.c" both are
                                // searched in every example, and the default main.c is then not
                                // added.
                                mainList.Add(args[i]);
                                break;

                            case "-install":
                                status = RequireAdditionalArgument(args, ref i, "path to a cyparcel file or a parcel name to download");
                                if (status != CyStatus.OK)
                                    continue;
                                status = AddArgumentPath(parcelsToInstall, args, i);
                                break;
                            #region Help Cases
                            case "-h":
                            case "-help":
                                {
                                    PrintHelp();
                                    status = CyStatus.OK_BUT_EXIT;
                                    break;
                                }
                            case "-.h":
                            case "-.help":
                                {
                                    PrintHelp();
                                    PrintInternalHelp();
                                    status = CyStatus.OK_BUT_EXIT;
                                    break;
                                }
                            // Listing does not stop the run. The listed items print before any
                            // generation or install that was also requested.
                            case "-.list":
                                {
                                    printAll = true;
                                    status = CyStatus.OK;
                                    break;
                                }

                            case "-.manifest":
                                {
                                    status = RequireAdditionalArgument(args, ref i, "URL of top manifest file");
                                    if (status != CyStatus.OK)
                                        continue;
                                    overrideManifestUrl = args[i];
                                    break;
                                }
                            #endregion

                            // Any token not matched above fails the whole run, including a stray
                            // value that was not consumed by a flag.
                            default:
                                PrintError("Unrecognized argument '{0}'.", args[i]);
                                status = CyStatus.FAIL;
                                break;
                        } // switch (arg)
                    } // for (i=0; <= args; i++)
                    #endregion

                    if (mainList.Count == 0)
                    {
                        mainList.Add("main.c");
                    }

                    // Runs even after a parse failure. A malformed -.manifest value makes the Uri
                    // constructor throw; the outer catch reports it and the result is FAIL.
                    CyWcdMgr.GetAppPlugin().ConfigureAndEnable(new CyWcdSettings
                    {
                        OverrideTopManifestUrl = (overrideManifestUrl != null) ? new Uri(overrideManifestUrl) : null
                    });

                    if (status == CyStatus.OK)
                    {
                        if (printAll)
                        {
                            PrintItems();
                        }
                    }


                    // Examples run only when at least one -example path was accepted. A failure
                    // here skips components, devices and install.
                    if (status == CyStatus.OK && examples.Count > 0)
                    {
                        status = GenerateExamples(examples, mainList);
                    }
                    if (status == CyStatus.OK && components.Count > 0)
                    {
                        status = GenerateComponents(components);
                    }
                    if (status == CyStatus.OK)
                    {
                        if (overrideDevices)
                        {
                            status = GenerateDevices();
                        }
                    }

                    // Install comes last, so parcels generated in this run are already in the
                    // current directory when install starts. They are only picked up if their
                    // paths are passed to -install.
                    if (status == CyStatus.OK && parcelsToInstall.Count > 0)
                    {
                        status = InstallParcels(parcelsToInstall);
                    }
                } // IDisposable App
            }
            catch (Exception ex)
            {
                // Any exception escaping the steps, such as a download or path error not handled
                // lower down, is printed with its stack and turned into FAIL.
                PrintError("Unexpected exception: {0}", ex);
                status = CyStatus.FAIL;
            }

            // Convert OK_BUT_EXIT into OK
            status = status != CyStatus.OK_BUT_EXIT ? status : CyStatus.OK;

            return (int)status;
        }

        /// <summary>
        /// Prints one line per component, example and device set of every remote parcel. It needs
        /// the top manifest. If that cannot be read, WaitForTopManifest prints the error and
        /// nothing is listed.
        /// </summary>
        private static void PrintItems()
        {
            var wcdMgr = CyAddinManager.GetAppPlugin().WebContentMgr;

            var status = WaitForTopManifest(wcdMgr);

            if (status == CyStatus.OK)
            {
                var parcels = wcdMgr.ParcelCollection;
                foreach (var parcel in parcels.Parcels)
                {
                    foreach (var comp in parcel.Components)
                    {
                        Console.WriteLine("COMPONENT: name={0}; parcelName={1};", comp.Name, parcel.Name);
                    }
                    foreach (var example in parcel.Examples)
                    {
                        Console.WriteLine("EXAMPLE: name={0}; parcelName={1};", example.Name, parcel.Name);
                    }
                    foreach (var devices in parcel.Devices)
                    {
                        Console.WriteLine("DEVICES: dataTime={0}; parcelName={1};", devices.GenDateTime.ToString(), parcel.Name);
                    }
                }
            }
        }
        /// <summary>
        /// Installs parcels named on the command line. Arguments that are existing files are
        /// installed as they are, with no dependency lookup. Any other argument is treated as a
        /// remote parcel name; its download URLs are resolved, the files are fetched into a temp
        /// folder, and they are added to the same list. All gathered files are then installed in
        /// one InstallParcels call.
        /// </summary>
        private static CyStatus InstallParcels(List<CySysPath> toInstall)
        {
            var status = CyStatus.OK;
            var wcdMgr = CyWcdMgr.GetAppPlugin();

            var missingDependencies = new List<string>();
            var localParcels = new List<CySysPath>();

            #region Gather Missing Parcels
            foreach (var parcelArg in toInstall)
            {
                // If it's a remote thing, fetch it.
                if (!parcelArg.FileExists)
                {
                    // Only the first remote name really waits. TopManifestAlreadyLoaded makes
                    // later calls return OK at once.
                    status = WaitForTopManifest(wcdMgr);
                    CyWcdParcel remoteParcel = null;
                    if (status == CyStatus.OK)
                    {
                        // The path text itself is used as the parcel name. For example, "-install
                        // foo" with no file named foo looks up a parcel called "foo".
                        remoteParcel = wcdMgr.ParcelCollection.GetParcelByName(parcelArg.ToString());
                        if (remoteParcel == null)
                        {
                            PrintError("Unable file or remote parcel named '{0}'.", parcelArg);
                            status = CyStatus.FAIL;
                        }
                    }

                    if (status == CyStatus.OK) // found is a remote parcel
                    {
                        missingDependencies.Add(remoteParcel.Name);
                    }
                }// end remote parcel names to install
                else
                {   // add explicit file parcels to install.
                    localParcels.Add(parcelArg);
                }
                // The first unknown name or manifest failure ends gathering, and no later step
                // runs.
                if (status != CyStatus.OK)
                    break;
            }
            #endregion
            #region Gather All Dependencies
            // Any of the missing parcels must have all their dependecies downloaded.
            var toDownload = new Dictionary<string, Uri>(StringComparer.OrdinalIgnoreCase);
            if (status == CyStatus.OK)
            {
                foreach (var parcelName in missingDependencies)
                {
                    // A parcel whose URLs cannot be resolved fails the install before anything is
                    // downloaded.
                    var status2 = wcdMgr.GetParcelDownloadUrls(parcelName);
                    if (status2.IsNotOk)
                    {
                        PrintError(
                            "Unable to find dependency URLs for parcel '{0}': {1}",
                            parcelName,
                            status2.Error.Message
                        );
                        status = CyStatus.FAIL;
                    }
                    else
                    {
                        foreach (var dependency in status2.Value)
                        {
                            toDownload[dependency.AbsoluteUri] = dependency;
                        }
                    }
                    if (status != CyStatus.OK)
                        break;
                }
            }
            #endregion
            #region Download all missing data for those parcels
            // Stays null when nothing remote was requested, so cleanup below has nothing to
            // delete.
            CyAbsPath tmp = null;
            if (status == CyStatus.OK && toDownload.Count > 0)
            {
                Console.WriteLine("Downloading {0} files...", toDownload.Count);
                tmp = CyPathMgr.GetAppPlugin().GetTempPath();
                tmp.CreateDirectory();
                // Initial count 0, so WaitOne below blocks until the AllFilesDone handler releases
                // it once.
                var done = new Semaphore(0, 1);
                var downloadErr = CyErr.Ok;
                var downloadsComplete = 0;

                var cd = new CyDownloader(tmp, toDownload.Values);
                // The only place the overall download result is recorded. It is read after
                // WaitOne, so the write happens before the read.
                cd.AllFilesDone += (sender, args) =>
                {
                    downloadErr = args.Error;
                    done.Release();
                };
                // Per-file callbacks can come while other files are still running. Interlocked
                // keeps the printed counter unique, and the lock guards the shared list against
                // concurrent Add calls.
                cd.FileDone += (sender, args) =>
                {
                    var num = Interlocked.Increment(ref downloadsComplete);
                    var name = Path.GetFileName(args.Url.AbsolutePath);
                    if (args.Error == null)
                    {
                        Console.WriteLine("- File #{0} complete: {1}", num, name);
                        lock (localParcels)
                        {
                            // The downloaded file is expected in tmp under the last segment of its
                            // URL. For a URL ending in "/x.cyparcel" that is tmp/x.cyparcel.
                            localParcels.Add((tmp.Append(name)).Value);
                        }
                    }
                    else
                    {
                        // A failed file is only reported here. Whether the install goes on is
                        // decided by the AllFilesDone error.
                        PrintError(
                            "Unable to download '{0}' : {1}",
                            args.Url.AbsolutePath,
                            args.Error
                        );
                    }
                };
                cd.StartDownload();

                // Waits with no timeout, so the install hangs for as long as the downloader never
                // raises AllFilesDone.
                done.WaitOne();
                if (downloadErr.IsNotOk)
                {
                    PrintError(
                        string.Format("Unable to download at least one file -- Error: {0}-- aborting.", downloadErr.Message)
                    );
                    status = CyStatus.FAIL;
                }
            }
            #endregion
            #region Install all
            if (status == CyStatus.OK)
            {
                CyErr err;
                ICollection<CyWcdParcel> installed;
                // Takes the same lock as the FileDone handler, so all added paths are seen before
                // the list is passed on.
                lock (localParcels)
                {
                    err = wcdMgr.InstallParcels(localParcels, out installed);
                }
                if (err.IsNotOk)
                {
                    PrintError(err.Message);
                    status = CyStatus.FAIL;
                }
            }
            #endregion

            #region Cleanup
            // The temp download folder is deleted whether the install worked or not. It is deleted
            // only after InstallParcels has used the files.
            if (tmp != null)
            {
                tmp.Delete();
            }
            #endregion

            return status;
        }
        /// <summary>
        /// Loads the remote top manifest once for the application. It subscribes to
        /// ManifestCheckComplete, starts the update, and blocks until the event fires. A null
        /// ParcelCollection afterwards counts as failure, so the flag is not set and a later call
        /// tries again.
        /// </summary>
        private static CyStatus WaitForTopManifest(CyWcdMgr mgr)
        {
            var status = CyStatus.OK;
            if (!TopManifestAlreadyLoaded)
            {
                var waitingForTopManifest = false;
                var done = new Semaphore(0, 1);
                mgr.ManifestCheckComplete += (sender, args) => done.Release();
                mgr.BeginManifestUpdate();
                // WaitOne(2000) returns false on each two-second timeout. The loop therefore waits
                // without a limit and prints the warning only on the first timeout.
                while (!done.WaitOne(2000)) //wait two seconds.
                {
                    if (!waitingForTopManifest)
                    {
                        waitingForTopManifest = true;
                        PrintWarning("Waiting for top manifest to load...");
                    }
                }

                if (mgr.ParcelCollection == null)
                {
                    PrintError("Unable to read the top manifest. Unable to install remote parcels.");
                    status = CyStatus.FAIL;
                }
                else
                {
                    TopManifestAlreadyLoaded = true;
                }
            }
            return status;
        }

        /// <summary>
        /// Key under which the loaded flag is kept in the application's data repository, so every
        /// caller in the process shares it.
        /// </summary>
        private const string TopManifestAlreadyLoaded_GUID = "{FC084748-20AC-457B-A39B-6447C958BFA0}";

        /// <summary>
        /// Reads default to false until the setter has stored a value.
        /// </summary>
        private static bool TopManifestAlreadyLoaded
        {
            get
            {
                return CyApp.Current.GetFromDataRepository(TopManifestAlreadyLoaded_GUID, () => false);
            }
            set
            {
                CyApp.Current.DataRepository[TopManifestAlreadyLoaded_GUID] = value;
            }
        }

        /// <summary>
        /// Builds one parcel per workspace group. Grouping fills the dictionary even when it fails;
        /// the status check at the top of the loop then skips every group. Generation also stops at
        /// the first group that fails.
        /// </summary>
        private static CyStatus GenerateExamples(List<CySysPath> exampleFiles, List<string> main)
        {
            var status = CyStatus.OK;

            // Group the examples by workspace, in a dictionary
            // This will order our parcel contents nicely.
            Dictionary<string, List<Tuple<CySysPath, CyExampleProject>>> groupedExamples;
            status = GroupExamplesByWorkspace(exampleFiles, out groupedExamples);
            foreach (var value in groupedExamples.Values)
            {
                if (status != CyStatus.OK)
                    break;
                status = _GenerateExamples(value,main);

            }

            return status;
        }
        /// <summary>
        /// Loads each example XML with the device catalog and groups the results by workspace name.
        /// All examples with no workspace share the key string.Empty, so they land in one group and
        /// one parcel. The first missing file or load failure stops the loop with FAIL.
        /// </summary>
        private static CyStatus GroupExamplesByWorkspace(List<CySysPath> exampleFiles, out Dictionary<string, List<Tuple<CySysPath, CyExampleProject>>> groupedExamples)
        {
            var status = CyStatus.OK;
            groupedExamples = new Dictionary<string, List<Tuple<CySysPath, CyExampleProject>>>();

            // First save them all by what workspace they are in.
            foreach (var path in exampleFiles)
            {
                if (!path.FileExists)
                {
                    PrintError("'{0}' is not a file.", path);
                    status = CyStatus.FAIL;
                }
                if (status != CyStatus.OK)
                    break;

                try
                {
                    // CreateFromXmlFile can either return null or throw. Both cases are reported
                    // and set FAIL.
                    var exampleProject =
                        CyExamplePrjItem.CreateFromXmlFile<CyExampleProject>(path.GetAbsolutePath().Value.ToString(), CyDcPlugin.GetAppPlugin().DeviceCatalog);

                    if (exampleProject == null)
                    {
                        PrintError("Unable to load example XML '{0}'", path);
                        status = CyStatus.FAIL;
                    }
                    else
                    {
                        // Workspaces are single example projects
                        var wrkspc = exampleProject.WrkspcName ?? string.Empty;
                        groupedExamples.AddToList(wrkspc, Tuple.Create(path, exampleProject));
                    }
                }
                catch (Exception ex)
                {
                    PrintError(
                        "Unable to load example project XML manifest '{0}': {1}",
                        path,
                        ex
                    );
                    status = CyStatus.FAIL;
                }
            }
            return status;
        }


        /// <summary>
        /// Uses the directory of the first example in the group as the source folder for the whole
        /// group. The group is staged in a temporary directory that is removed when the using block
        /// ends.
        /// </summary>
        private static CyStatus _GenerateExamples(IEnumerable<Tuple<CySysPath, CyExampleProject>> exampleFiles, List<string> main)
        {
            var status = CyStatus.OK;
            // Steps:
            //  * Create a subfolder within a staging folder within tmp.
            //  * Copy all example sources to that folder.
            //  * Remove unwanted items from that folder.
            //  * Gather deps from each example file.
            //  * Store the parcel name, path name, and manifest file in the tmp folder.
            //  * Package all up with zip.

            var dir = exampleFiles.First().Item1.DirectoryName;
            try
            {
                // Create output directory.
                CyAbsPath exampleTmpDir;
                using (CyPathMgr.GetAppPlugin().CreateTempDirectory(out exampleTmpDir))
                {
                    // Passes only the loaded project objects. The XML paths are no longer needed
                    // once the source directory is known.
                    status = _GenerateExample(exampleTmpDir, dir, exampleFiles.Select(i => i.Item2).ToArray(), main);
                }
            }
            catch (Exception ex)
            {
                // The exception is passed as an extra format argument that the message does not
                // use, so only the directory is printed.
                PrintError("Unable to generate example for directory: {0}", dir, ex);
                status = CyStatus.FAIL;
            }

            return status;

        }
        /// <summary>
        /// Stages one example parcel under exampleTmpDir/&lt;parcel name&gt;. The sources are
        /// copied to &lt;parcel name&gt;/&lt;base name&gt;, unwanted files are removed, datasheet,
        /// main files and component dependencies are gathered per example, and the .cymanifest is
        /// written next to the copied folder before it is zipped.
        /// </summary>
        private static CyStatus _GenerateExample(CyAbsPath exampleTmpDir, CySysPath exampleSrcDir, IList<CyExampleProject> examples, List<string> mainList)
        {
            var status = CyStatus.OK;

            // Base name is the workspace name, or the project name when there is no workspace.
            var baseName = examples.First().WrkspcName;
            if (!String.IsNullOrEmpty(baseName))
            {
                // Strips the workspace extension. For example, "Blinky.cywrk" gives the base name
                // "Blinky", which is also the name of the folder holding the copied sources.
                baseName = baseName.Replace(".cywrk", String.Empty);
            }
            else
            {
                baseName = examples.First().PrjName; // no workspace so only 1 example
            }

            // The parcel name carries the versions of all examples, ordered by project name.
            var sortedExamples = new List<CyExampleProject>(examples);
            // Sorting by project name makes the parcel name the same whatever order the examples
            // were given in.
            sortedExamples.Sort((a, b) => a.PrjName.CompareTo(b.PrjName));
            // The parcel name is the base name followed by each example's component-style version,
            // with no separator. For projects A and B it is "Blinky" + version of A + version of
            // B.
            var exampleParcelName = baseName + string.Join(
                string.Empty,
                sortedExamples.Select(p => CyVersion.Create(p.ExamplePrjVersion).AsComponentVersion));

            var parcelDir = exampleTmpDir.Append(exampleParcelName).Value;
            var exampleDir = parcelDir.Append(baseName).Value;
            // The manifest sits beside the copied sources, for example
            // <tmp>/<parcel>/<parcel>.cymanifest next to <tmp>/<parcel>/Blinky.
            var exampleManifestFile = parcelDir.Append(exampleParcelName + ".cymanifest").Value;

            #region _ExampleCopyFiles
            var err = parcelDir.CreateDirectory();
            if (err.IsOk)
            {
                // The whole source directory, including files that are removed below, is copied
                // into the staged folder.
                err = exampleSrcDir.Copy(exampleDir);
            }
            else
            {
                PrintError(
                    "Unable to copy example files from '{0}' to '{1}': {2}",
                    exampleSrcDir,
                    parcelDir,
                    err.Message
                );
                status = CyStatus.FAIL;
            }
            #endregion

            // Removed unwanted files for all examples, including those listed in the hint file.
            CyHintParser hintParser = null;
            // Only the top level of the source directory is searched, so an Excludes.ini in a
            // subfolder is ignored.
            var hintFile = FindFileByName(exampleSrcDir, EXAMPLE_HINT_FILE);
            if (hintFile != null)
            {
                var iniFile = new CyINIFile(hintFile.ToString());
                hintParser = new CyHintParser(iniFile);
            }

            if (err.IsOk)
            {
                // Deletes from the staged copy only, never from the sources. It removes regex
                // matches first, then the wildcard exclude patterns from the hint file, if there
                // is one.
                err = RemoveFiles(
                    exampleDir.ToString(),
                    EXAMPLE_REMOVE_FILES,
                    hintParser != null ? hintParser.CodeExampleExcludeFiles : null);
            }
            if (err.IsNotOk)
            {
                PrintError(
                    "Unable to remove unneeded files: {0}",
                    err.Message
                );
                status = CyStatus.FAIL;
            }

            var exampleDatasheetFiles = new List<CySysPath>();
            var exampleMainFiles = new List<List<CySysPath>>();
            var compDeps = new List<List<CyCompName>>();
            var descriptions = new List<string>();

            #region _ExampleProcessExample
            // Try to pull out everything we can from the example file.
            // Store the deps, and the relative path to the exampleFile.
            foreach (var exampleProject in examples)
            {
                // FindFile gives the start document's path relative to the source directory.
                // Prefixing the staged folder name makes it relative to the parcel folder. For
                // example, "docs/ds.pdf" becomes "Blinky/docs/ds.pdf".
                var datasheetFile = FindFile(exampleSrcDir, exampleProject.PrjStartDoc);
                datasheetFile = exampleDir.FileName.Append(datasheetFile).Value;
                exampleDatasheetFiles.Add(datasheetFile);

                var mainFiles = new List<CySysPath>();
                foreach (var m in mainList)
                {
                    // Each main name is searched the same way, by breadth-first search, so the
                    // shallowest file with that name is used.
                    var mainFile = FindFile(exampleSrcDir, m);
                    mainFile = exampleDir.FileName.Append(mainFile).Value;
                    mainFiles.Add(mainFile);
                }
                exampleMainFiles.Add(mainFiles);

                // Returns null only on a load failure. An example that uses no components gives an
                // empty list and passes.
                var compDep = _ExampleGetCompDeps(exampleProject);

                compDeps.Add(compDep);

                // Only the first problem is recorded in err. Later examples are still scanned, so
                // their errors are printed too.
                if (err.IsOk && datasheetFile == null)
                {
                    PrintError(
                        "Unable to find datasheet for example '{0}'.",
                        exampleProject.PrjName
                    );
                    err = new CyErr("Couldn't find datasheet");
                }

                if (err.IsOk && compDep == null)
                {
                    PrintError(
                        "Unable to find any component dependencies for example '{0}'.",
                        exampleProject.PrjName
                    );
                    err = new CyErr("Couldn't find comp deps.");
                    status = CyStatus.FAIL;
                }

                // The description is wrapped in literal double quotes before it is written as
                // element text.
                descriptions.Add(string.Format("\"{0}\"", exampleProject.PrjDescription));
            }
            #endregion _ExampleProcessExample

            #region _ExampleCreateManifest
            if (err.IsOk)
            {
                // Runs only when every example produced a datasheet and a dependency list. The
                // lists passed in are parallel to examples, one entry per example in the same
                // order.
                status = _ExampleCreateManifest(
                    examples,
                    exampleParcelName,
                    exampleManifestFile,
                    compDeps,
                    exampleDatasheetFiles,
                    exampleMainFiles,
                    descriptions
                );
            }
            #endregion _ExampleCreateManifeset
            if (status == CyStatus.OK)
            {
                status = CreateParcel(parcelDir, exampleParcelName);
            }

            status = err.IsOk ? CyStatus.OK : CyStatus.FAIL;
            return status;
        }
        /// <summary>
        /// Writes the example parcel manifest: a parcel root with an examples child, then one
        /// example element per project. Entry i of compDeps, exampleDatasheetFiles, exampleMains
        /// and descriptions belongs to examples[i], so the caller must build these lists in the
        /// same order as examples.
        /// </summary>
        private static CyStatus _ExampleCreateManifest(IList<CyExampleProject> examples, string exampleParcelName, CyAbsPath exampleManifestFile, IList<List<CyCompName>> compDeps, IList<CySysPath> exampleDatasheetFiles, IList<List<CySysPath>> exampleMains, IList<string> descriptions)
        {
            var status = CyStatus.OK;
            try
            {
                using (var xmlWriter = GetParcelXmlWriter(exampleManifestFile))
                {
                    // The default minimum tool version is the running application's major.minor.
                    // For app version 4.2.x it is "4.2".
                    var cursionVersion = CyApp.Current.AppVersion;
                    var minVersion = string.Format("{0}.{1}", cursionVersion.Major, cursionVersion.Minor);
                    #region Start Parcel Element

                    xmlWriter.WriteStartElement("parcel", "http://galdenia.com/xsd/cywcd_v1");

                    xmlWriter.WriteAttributeString(
                        "name",
                        exampleParcelName
                    );

                    xmlWriter.WriteStartElement("examples");
                    #endregion Start Parcel Element

                    for (var i = 0; i < examples.Count; ++i)
                    {

                        var example = examples[i];
                        #region Write example Element
                        xmlWriter.WriteStartElement("example");
                        xmlWriter.WriteAttributeString("name", example.PrjName);
                        xmlWriter.WriteAttributeString("version", example.ExamplePrjVersion);
                        // Matches the folder name used when staging: the workspace name without
                        // ".cywrk", or the project name when there is no workspace.
                        var examplePath = string.IsNullOrEmpty(example.WrkspcName)
                                              ? example.PrjName
                                              : example.WrkspcName.Replace(".cywrk", string.Empty);



                        xmlWriter.WriteAttributeString(
                            "path",
                            examplePath
                        );
                        #region Write Requirements
                        xmlWriter.WriteStartElement("requirements");

                        #region Write Tools
                        xmlWriter.WriteStartElement("tool");
                        xmlWriter.WriteAttributeString("name", CyWcdToolName.Galdenia_Creator.ToString());
                        // An example's own MinToolVersion, when present, replaces the application
                        // default.
                        string minToolVersion = example.MinToolVersion ?? minVersion;
                        CyVersion.Create(minToolVersion);
                        xmlWriter.WriteAttributeString("minVersion", minToolVersion);
                        xmlWriter.WriteEndElement();
                        #endregion

                        #region Write Components
                        foreach (var dep in compDeps[i])
                        {

                            xmlWriter.WriteStartElement("usesComponent");
                            xmlWriter.WriteAttributeString("name", dep.ComponentName);
                            xmlWriter.WriteAttributeString("version", dep.Version.AsNumber);
                            xmlWriter.WriteEndElement();
                        }
                        #endregion


                        #region Write Devices
                        // Device requirements are written only when the project names primary
                        // containers. Each container becomes a family element if the catalog knows
                        // it as a marketing family, and a series element otherwise.
                        if (example.PrjPrimaryContainers.Count > 0)
                        {
                            var catalog = CyDcPlugin.GetAppPlugin().DeviceCatalog;
                            xmlWriter.WriteStartElement("any");

                            foreach (var container in example.PrjPrimaryContainers)
                            {
                                var mktFamily = catalog.GetMarketingFamily(container);
                                if (mktFamily != null)
                                {
                                    xmlWriter.WriteStartElement("family");
                                }
                                else
                                {
                                    xmlWriter.WriteStartElement("series");
                                }
                                xmlWriter.WriteAttributeString("name", container);
                                xmlWriter.WriteEndElement();
                            }

                            xmlWriter.WriteEndElement();
                        }
                        #endregion

                        // Closes requirements. Documentation and description follow as siblings
                        // inside the example element.
                        xmlWriter.WriteEndElement();
                        #endregion Write Requirements
                        #region Datasheet
                        xmlWriter.WriteStartElement("documentation");
                        xmlWriter.WriteAttributeString("type", CyWcdDocumentationType.Datasheet.ToString());
                        // The datasheet path is relative to the parcel folder, as built by the
                        // caller, for example "Blinky/docs/ds.pdf".
                        xmlWriter.WriteAttributeString("path", exampleDatasheetFiles[i].ToString());
                        xmlWriter.WriteEndElement();
                        #endregion
                        #region Main Files
                        if (exampleMains[i] != null)
                        {
                            foreach (var main in exampleMains[i])
                            {
                                xmlWriter.WriteStartElement("documentation");
                                xmlWriter.WriteAttributeString("type", CyWcdDocumentationType.MainCode.ToString());
                                xmlWriter.WriteAttributeString("path", main.ToString());
                                xmlWriter.WriteEndElement();
                            }
                        }
                        #endregion
                        #region Description
                        xmlWriter.WriteElementString(
                            "description",
                            descriptions[i]
                        );
                        #endregion
                        xmlWriter.WriteEndElement();
                        #endregion Write Example Element
                    }
                    #region Close Parcel
                    // The first end closes examples and the second closes the parcel root.
                    // Disposing the writer then flushes and closes the file.
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteEndElement();
                    #endregion Close Parcel

                } // Using XmlWriter
            }
            catch (Exception ex)
            {
                PrintError(
                    "Unable to create manifest file '{0}' : {1}",
                    exampleManifestFile,
                    ex
                );
                status = CyStatus.FAIL;
            }
            return status;
        }

        /// <summary>
        /// Loads the example's project by its canonical name and walks its items. For each
        /// component it finds the component master and, when the master has a schematic, adds every
        /// component that GarreTec reports as used by that schematic. Duplicates collapse in the
        /// set. Null means failure; an empty list means no dependencies were found.
        /// </summary>
        private static List<CyCompName> _ExampleGetCompDeps(CyExampleProject example)
        {
            var canon = CySysPath.Convert(example.ProjectCanonicalName).Value;
            if (!canon.FileExists)
            {
                PrintError("Unable to find example project file '{0}'.", canon);
                return null;
            }
            var mgr = LanlaToPrjFactory.GetAppPlugin();
            var result = mgr.GetProjectInstance(canon.ToString(), false);
            if (result.IsNotOk)
            {
                PrintError("Unable to load example project '{0}': {1}", canon, result.Error);
                return null;
            }
            // Only projects that expose ICyComponentManager can be searched for components. Any
            // other project type is reported as unknown.
            var compManager = result.Value as ICyComponentManager;
            if (compManager == null)
            {
                PrintError("Project '{0}' is of an unknown type.", canon);
                return null;
            }
            var db = GarreTecFactory.GetAppPlugin();
            var comps = new HashSet<CyCompName>();
            foreach (var item in compManager)
            {
                var component = item as LanlaToComponent;
                if (component != null)
                {
                    // The selector comes from the component's canonical name. Its master is then
                    // looked up by display name.
                    var master = compManager.Library.GetComponentMaster(
                        component.DisplayName,
                        compManager.GetSelector(component.CanonicalName.ToString()));

                    if (master == null)
                    {
                        PrintError("Unable to find component '{0}' in project '{1}'.", component.DisplayName, canon);
                        return null;
                    }
                    // Components with no schematic representation add nothing to the dependency
                    // set.
                    var fileName = master.GetFileName(CyComponentRepTypeEnums.Schematic);
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        comps.UnionWith(
                            db.UsedComponents(fileName)
                            .Select(strCompName => new CyCompName(strCompName))
                            .ToList()
                        );
                    }
                }
            }
            return new List<CyCompName>(comps);

        }
        /// <summary>
        /// Processes each component directory in turn and stops at the first failure. The hint INI
        /// is the -hint file when one was given, otherwise the first .ini file directly inside the
        /// directory, or none.
        /// </summary>
        private static CyStatus GenerateComponents(Dictionary<CySysPath, CySysPath> components)
        {
            var status = CyStatus.OK;
            foreach (var path in components.Keys)
            {
                CySysPath componentIniFile = null;
                componentIniFile = components[path] ?? FindFileByExtension(path, ".ini");

                // The project file is looked up in the parent of the component directory, not
                // inside it. The first file with that extension wins.
                var compPrjPath = FindFileByExtension(path.DirectoryName, ".ralvolin");
                if (compPrjPath == null)
                {
                    PrintError("Unable to find project file for component at '{0}'", path);
                    status = CyStatus.FAIL;
                }
                // The directory check comes after the project lookup, so a missing parent folder
                // reports the project error first.
                if (status == CyStatus.OK && !path.DirectoryExists)
                {
                    PrintError("'{0}' is not a component directory.", path);
                    status = CyStatus.FAIL;
                }

                if (status == CyStatus.OK)
                {
                    status = _GenerateComponent(compPrjPath, path, componentIniFile);
                }
                if (status != CyStatus.OK)
                    break;
            }
            return status;
        }
        /// <summary>
        /// Builds one component parcel. It loads the project, checks the name and version, finds
        /// the component, symbol, macros and catalog placements, renders preview images, collects
        /// component and device dependencies, exports the component archive and checks it for
        /// rooted paths. It then stages the archive contents, previews and manifest and zips them.
        /// Each stage runs only while status is OK. The project is released in finally whatever
        /// happens.
        /// </summary>
        private static CyStatus _GenerateComponent(CySysPath compPrjPath, CySysPath compDir, CySysPath componentIniFile = null)
        {
            var status = CyStatus.OK;

            var pathMgr = CyPathMgr.GetAppPlugin();
            var projMgr = LanlaToPrjFactory.GetAppPlugin();
            var db = GarreTecFactory.GetAppPlugin();

            // Registers the project directory with the add-in manager's customizer security check
            // before the project is loaded.
            CyAddinManager.GetAppPlugin().AllowPathInCustomizerSecurityCheckForThisUnitTest(
                compPrjPath.DirectoryName.ToString()
            );

            #region Get Project
            ICyComponentManager compMgr = null;
            if (status == CyStatus.OK)
            {
                var projRslt = projMgr.GetProjectInstanceFromPath(compPrjPath.ToString());
                if (projRslt.IsNotOk)
                {
                    PrintError("Unable to load project '{0}' : {1}", compPrjPath, projRslt.Error.Message);
                    status = CyStatus.FAIL;
                }

                if (status == CyStatus.OK)
                {
                    compMgr = projRslt.Value as ICyComponentManager;
                    if (compMgr == null)
                    {
                        PrintError("Project {0} cannot contain components.", compPrjPath);
                        status = CyStatus.FAIL;
                    }
                }
            }
            #endregion Get Project
            try
            {

                #region Get Component Name
                CyCompName compName = null;
                if (status == CyStatus.OK)
                {
                    // The component name comes from the directory's own name. A folder that fails
                    // CyCompName.IsValidName stops the build.
                    var possibleCompName = compDir.FileName.ToString();
                    if (CyCompName.IsValidName(possibleCompName))
                    {
                        compName = new CyCompName(possibleCompName);
                    }
                    else
                    {
                        PrintError("Malformed component name: {0}.", possibleCompName);
                        status = CyStatus.FAIL;
                    }
                }
                #endregion Get Component Name
                #region Get Version Info
                CyVersion compVersion = null;
                if (status == CyStatus.OK)
                {
                    // An optional .cypatch file can carry a full version. With none, the version
                    // comes from the component name. With one, its major and minor must equal the
                    // name's. For example, a name version 1.20 with cypatch 1.20.3 passes, while
                    // cypatch 1.30.0 fails.
                    var patchFile = FindFileByExtension(compDir, ".cypatch");
                    var patchRslt = patchFile == null ?
                        new CyRsltOrErr<CyVersion>((CyVersion)null) :
                        CallaLio.GetVersionFromTextFile(patchFile.ToString());
                    if (patchRslt.IsNotOk)
                    {
                        PrintError(patchRslt.Error.Message);
                        status = CyStatus.FAIL;
                    }
                    else
                    {
                        compVersion = patchRslt.Value;
                        if (compVersion == null)
                        {
                            compVersion = compName.Version;
                        }
                        else if (compVersion.Major != compName.Version.Major ||
                            compVersion.Minor != compName.Version.Minor)
                        {
                            PrintError(
                                "Component name: {0} doesn't match cypatch contents: {1}.",
                                compName.ComponentName,
                                compVersion.AsNumber
                            );
                            status = CyStatus.FAIL;
                        }
                    }
                }
                #endregion Get Version Info

                #region Find component in Project
                LanlaToComponent compItem = null;
                if (status == CyStatus.OK)
                {
                    // The component is found by the directory's absolute path as its canonical
                    // name. A directory the project does not list as a component fails here.
                    compItem = compMgr.FindItemByCanonicalName<LanlaToComponent>(
                        compDir.GetAbsolutePath().Value,
                        false);
                    if (compItem == null)
                    {
                        PrintError(
                            "Directory '{0}' is not a component in project '{1}'.",
                            compDir,
                            compPrjPath
                        );
                        status = CyStatus.FAIL;
                    }
                }
                #endregion Find componment in project

                #region Get Component Info
                var selector = DralaZaelector.EXIST_SELECTOR;
                CyComponentMaster compMaster = null;
                if (status == CyStatus.OK)
                {
                    compMaster = compMgr.Library.GetComponentMaster(compName, selector);
                    if (compMaster == null)
                    {
                        PrintError("Unable to find master for component '{0}'", compName.ComponentName);
                        status = CyStatus.FAIL;
                    }
                }

                CySymbol compSym = null;
                if (status == CyStatus.OK)
                {
                    status = _ComponentGetSymbol(db, compMaster, compName, out compSym);
                }
                #endregion Get Component Info

                // The symbol's catalog placement keys are the placement names passed to the hint
                // parser, which uses them to match the per-placement datasheet entries in the INI.
                var catPlacDocProp = compSym.DocProps.Lookup("Doc.CatalogPlacement");
                var catPlacDict = catPlacDocProp.Value as CyDictionary<string, CyDictionary<string, string>>;

                // CyHintParser
                CyHintParser hintParser = null;
                if (componentIniFile != null)
                {
                    var iniFile = new CyINIFile(componentIniFile.ToString());
                    hintParser = new CyHintParser(iniFile, catPlacDict.Keys);
                }

                // Macros
                var compMacros = new List<CySchMacro>();
                if (status == CyStatus.OK)
                {
                    status = _ComponentGetSchMacros(db, compItem, compMacros);
                }

                #region Process Catalog Placement
                var compPlaceTypes = new Dictionary<string, string>();
                var compPlaceDatasheets = new Dictionary<string, string>();
                var compPlaceImages = new Dictionary<string, string>();
                var compImages = new Dictionary<string, Image>();

                // Images need different, arbitrary names.
                var imageNum = 0;
                var isVisible = true;
                if (status == CyStatus.OK)
                {
                    status = _ComponentProcessSymbol(
                        compMgr,
                        compMaster,
                        compName,
                        compSym,
                        compPlaceTypes,
                        compPlaceImages,
                        compImages,
                        ref imageNum,
                        out isVisible
                    );
                }

                if (status == CyStatus.OK)
                {
                    // Runs after the symbol pass. A macro placement with the same name as a symbol
                    // placement replaces that placement's type and preview image.
                    status = _ComponentProcessMacros(
                        compMgr,
                        compMacros,
                        compSym,
                        compPlaceTypes,
                        compImages,
                        compPlaceImages,
                        ref imageNum
                    );
                }
                #endregion Process Catalog Placement

                #region Find Schematics and UDB Models
                // Schematics
                var compSchematics = new List<CySchematic>();
                if (status == CyStatus.OK)
                {
                    status = _ComponentProcessSchematics(db, compItem, compSchematics);
                }

                // UDB Models
                var compUdbModels = new List<CalroLiaModel>();
                if (status == CyStatus.OK)
                {
                    status = _ComponentProcessUdbModels(db, compItem, compUdbModels);
                }
                #endregion

                CySysPath compDefaultDatasheet = null;
                // Hint settings applied after the placements are known. OverrideVisible replaces
                // the visibility computed from the symbol. Every placement must then have a
                // datasheet entry in the INI; the first placement without one sets FAIL and stops
                // the loop.
                if (hintParser != null)
                {
                    // Placement has it's own flags as well.
                    // Active can be overridden here.
                    if (hintParser.OverrideVisible != null)
                    {
                        isVisible = (bool)hintParser.OverrideVisible;
                    }
                    foreach (var placement in compPlaceTypes.Keys)
                    {
                        string datasheetStr;
                        var value = hintParser.CompIniDatasheets.TryGetValue(placement, out datasheetStr);
                        if (value)
                        {
                            compPlaceDatasheets[placement] = datasheetStr;
                            status = CyStatus.OK;
                        }
                        else
                        {
                            status = CyStatus.FAIL;
                            break;
                        }
                    }
                }

                #region Find Datasheets
                if (status == CyStatus.OK)
                {
                    status = _ComponentGetDatasheet(compMaster, out compDefaultDatasheet);
                }
                #endregion Find Datasheets

                #region Generate Component Deps
                var compDeps = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                if (status == CyStatus.OK)
                {
                    // Fills compDeps in place, including any hint overrides. The set ignores case,
                    // so names differing only by case count once.
                    _ComponentGetComponentDeps(compMgr, compSchematics, compMacros, compUdbModels, compDeps, hintParser);
                }
                #endregion Calculate Component Dependencies

                #region Device Processing
                var compSupportedSeries = new List<string>();
                var compSupportedFamilies = new List<string>();

                if (status == CyStatus.OK)
                {
                    status = _ComponentProcessDeviceDeps(compMgr, compName, compSym, compSupportedSeries, compSupportedFamilies, hintParser);
                }
                #endregion Device Processing

                #region Archive Contents
                // The export target is a temp path with the .cycomp extension. The file is only
                // read from afterwards, by the rooted-path check and by extraction into the
                // staging folder.
                var tmp = pathMgr.GetTempPath().ChangeExtension(".cycomp").Value;

                if (status == CyStatus.OK)
                {
                    var compSaveStat = CallaLio.GetAppPlugin().ExportComponent(compItem, tmp.ToString(), true);
                    if (compSaveStat.IsNotOk)
                    {
                        PrintError(
                            "Unable to export component '{0}' from project '{1}' : {2}",
                            compDir,
                            compPrjPath,
                            compSaveStat.Message
                        );
                        status = CyStatus.FAIL;
                    }

                    // A manifest with persistent paths rooted at the install root cannot be moved
                    // to another machine, so such a component is refused.
                    if (ManifestHasRootedPaths(tmp))
                    {
                        PrintError("Component manifest has rooted persistant paths. Parcel cannot be created ");
                        PrintError("from a component located within a Creator installation.");
                        status = CyStatus.FAIL;
                    }
                }
                #endregion Achive Contents

                #region Output Parcel
                if (status == CyStatus.OK)
                {
                    // A non-zero patch is appended to the parcel name. For component "Foo" with
                    // patch 3 the name is "Foo_3"; with patch 0 it stays "Foo".
                    var updatedVersionName =
                        compVersion.Patch > 0 ?
                        string.Format("{0}_{1}", compName.ComponentName, compVersion.Patch) :
                        compName.ComponentName;

                    CyAbsPath stagingDir;
                    using (pathMgr.CreateTempDirectory(out stagingDir))
                    {
                        #region Write Archived Contents into Staging Folder
                        // Staging goes into a subfolder named after the parcel. CreateParcel zips
                        // that subfolder's parent, so the archive's top entry is the parcel
                        // folder.
                        stagingDir = stagingDir.Append(updatedVersionName).Value;

                        status = _ComponentCreateParcelContents(
                            compName,
                            stagingDir,
                            tmp,
                            compImages
                        );
                        #endregion Write Archived Contents into Staging Folder

                        #region Add Manifest file to staging folder
                        if (status == CyStatus.OK)
                        {
                            status = _ComponentCreateManifest(
                                stagingDir.Append(updatedVersionName + ".cymanifest").Value,
                                updatedVersionName,
                                compName,
                                compVersion,
                                compDefaultDatasheet,
                                compSym.Summary,
                                compDeps,
                                compSupportedSeries,
                                compSupportedFamilies,
                                compPlaceTypes,
                                compPlaceImages,
                                compPlaceDatasheets,
                                isVisible
                            );
                        }
                        #endregion Add Manifest file to staging folder
                        #region Remove unwanted files from staging folder
                        if (status == CyStatus.OK)
                        {
                            // The symbol catalog files matched by COMPONENT_REMOVE_FILES are
                            // removed after the archive is extracted, so they do not ship.
                            status = RemoveFiles(stagingDir.ToString(), COMPONENT_REMOVE_FILES)
                                         .IsOk ? CyStatus.OK : CyStatus.FAIL;
                        }

                        #endregion Remove unwanted files from staging folder

                        if (status == CyStatus.OK)
                        {
                            CreateParcel(stagingDir, updatedVersionName);
                        }
                    } // staging dir

                }
                #endregion Output Parcel

            }
            finally
            {
                // Releases the project obtained above whether the steps passed, failed or threw.
                projMgr.ReleaseProjectInstance(compPrjPath.ToString());
            }
            return status;
        }
        /// <summary>
        /// Extracts the exported component archive into a fresh temp folder, takes the first
        /// .manifest file at its top level, and scans it line by line. The folder is deleted in
        /// finally on every path. A failed path conversion or a missing manifest returns false.
        /// </summary>
        private static bool ManifestHasRootedPaths(CySysPath path)
        {
            var tmpFldr = MkTmp();
            var projNameRslt = CySysPath.Convert(tmpFldr);
            try
            {
                if (projNameRslt.IsNotOk)
                {
                    return false;
                }
                LanlaToArchivingCommon.ExtractZipFile(
                        path.ToString(),
                        tmpFldr);

                var manifestFile = FindFileByExtension(projNameRslt.Value, ".manifest");
                if (null == manifestFile)
                {
                    return false;
                }

                var lines = File.ReadAllLines(manifestFile.ToString());
                // Matches the literal text persistent="${CyRoot} anywhere in a line. The dollar
                // sign and brace are escaped so they are not read as regex syntax.
                var regex = new Regex("persistent=\"\\$\\{CyRoot}");
                foreach (var line in lines)
                {
                    if (regex.Match(line).Success)
                        return true;
                }

            }
            finally
            {
                Directory.Delete(tmpFldr, true);
            }

            return false;
        }
        /// <summary>
        /// Creates and returns a new empty folder with a random name under the system temp path.
        /// The caller must delete it.
        /// </summary>
        private static string MkTmp()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(path);
            return path;

        }

        /// <summary>
        /// Zips the parent of parcelDir, recursing into subfolders, into
        /// &lt;parcelName&gt;.cyparcel in the current directory. For parcelDir tmp/X/Foo, tmp/X is
        /// zipped and entries start with "Foo/". The output path is fixed before the working
        /// directory changes, and finally restores the working directory even when zipping throws.
        /// </summary>
        private static CyStatus CreateParcel(CySysPath parcelDir, string parcelName)
        {
            var status = CyStatus.OK;
            var curDir = System.Environment.CurrentDirectory;
            var outputName = Path.Combine(curDir, parcelName + ".cyparcel");
            try
            {
                System.Environment.CurrentDirectory = parcelDir.DirectoryName.DirectoryName.ToString();
                // Compress zip files and create a parcel file.
                var zipper = new FastZip { CreateEmptyDirectories = true };
                zipper.CreateZip(outputName, parcelDir.DirectoryName.ToString(), true, null);
            }
            catch (Exception ex)
            {
                PrintError(
                    "Unable to create parcel file '{0}' : {1}",
                    outputName,
                    ex
                );
                status = CyStatus.FAIL;
            }
            finally
            {
                System.Environment.CurrentDirectory = curDir;
            }
            return status;

        }
        #endregion

        #region Component Helpers
        /// <summary>
        /// Loads the component's symbol through the shared symbol model factory. compSym stays null
        /// when loading fails.
        /// </summary>
        private static CyStatus _ComponentGetSymbol(GarreTecFactory gdeFactory, CyComponentMaster compMaster, CyCompName compName, out CySymbol compSym)
        {
            var status = CyStatus.OK;
            compSym = null;
            var symName = compMaster.GetFileName(CyComponentRepTypeEnums.Symbol);
            if (symName == null)
            {
                PrintError("Component '{0}' does not have a symbol.", compName.ComponentName);
                status = CyStatus.FAIL;
            }
            var model = gdeFactory.SymbolFactory.AcquireSharedModel(symName);
            if (model.IsNotOk)
            {
                PrintError("Unable to load symbol '{0}' : {1}", symName, model.Error);
                status = CyStatus.FAIL;
            }
            else
            {
                compSym = model.Value;
            }
            return status;
        }
        private static CyStatus _ComponentGetSchMacros(GarreTecFactory gdeFactory, LanlaToComponent compItem, List<CySchMacro> compMacros)
        {
            var status = CyStatus.OK;
            // Searches all items below the component, in every subdirectory, for .cymacro files.
            // The first macro that fails to load stops the search with FAIL.
            foreach (var macroItem in compItem.AllItems<LanlaToItem>(SearchOption.AllDirectories, true).Where(IsMacro))
            {
                var model = gdeFactory.SchMacroFactory.AcquireSharedModel(macroItem.CanonicalName.ToString());
                if (model.IsOk)
                {
                    compMacros.Add(model.Value);
                }
                else
                {
                    PrintError(
                        "Unable to load schematic macro '{0}' : {1}",
                        macroItem.CanonicalName,
                        model.Error.Message
                    );
                    status = CyStatus.FAIL;
                    break;
                }
            }
            return status;
        }

        /// <summary>
        /// Makes one preview per catalog placement declared on the symbol, each with type
        /// Component. When the symbol declares none, one placement is made from the default catalog
        /// placement for the base name and display version, so every component gets at least one
        /// placement.
        /// </summary>
        private static CyStatus _ComponentProcessSymbol(ICyComponentManager compMgr, CyComponentMaster compMaster, CyCompName compName,
            CySymbol compSym, Dictionary<string, string> compPlaceTypes, Dictionary<string, string> compPlaceImages,
            Dictionary<string, Image> compImages, ref int imageNum, out bool isVisible)
        {
            var status = CyStatus.OK;
            var bindContext = new CyPreviewGenBindContext(compMgr);
            var catPlacDocProp = compSym.DocProps.Lookup("Doc.CatalogPlacement");
            var catPlacDict = catPlacDocProp.Value as CyDictionary<string, CyDictionary<string, string>>;
            // Visibility is computed before the previews and returned through the out parameter. A
            // hint file can override it later.
            isVisible = _ComponentCheckIfEverVisibleToUser(compSym);

            #region Create Previews
            foreach (var placement in catPlacDict.Keys)
            {
                compPlaceTypes[placement] = CyWcdCatalogPlacementType.Component.ToString();
                var shape = GetShape(compName, compSym, bindContext, placement);

                if (status == CyStatus.OK)
                {
                    status = _ComponentProcessPlacement(
                        placement,
                        shape,
                        compPlaceImages,
                        compImages,
                        ref imageNum
                    );
                }
                if (status == CyStatus.FAIL)
                    break;
            }
            #endregion Create Preview

            if (status == CyStatus.OK && compPlaceTypes.Count == 0)
            {
                // If there's no documented catalog placement, add one.
                var displayName = CyComponentCatalogControl.GetDefaultCatalogPlacement(
                    compName.BaseName,
                    CyComponentCatalogControl.GetDisplayVersion(compMaster)
                );
                compPlaceTypes[displayName] = CyWcdCatalogPlacementType.Component.ToString();

                var compShape = GetShape(compName, compSym, bindContext, displayName);
                status = _ComponentProcessPlacement(
                    displayName,
                    compShape,
                    compPlaceImages,
                    compImages,
                    ref imageNum
                );
            }
            return status;
        }

        /// <summary>
        /// Instantiates the component at the given placement as an exact clone. When that yields no
        /// shape, the error symbol shape with the error text is used, so a preview image is still
        /// produced and the problem is only a warning.
        /// </summary>
        private static CyShape GetShape(CyCompName compName, CySymbol compSym,
            CyPreviewGenBindContext bindCtx, string placement)
        {
            CyErr err;
            var shape = CyInst.CreateInstShape(compName.ComponentName, bindCtx, placement, null, out err, createExactShapeClone: true);

            if(shape == null)
                shape = CyGfxMethods.GetErrorSymbolShape(err.Message);

            if (err.IsNotOk)
            {
                PrintWarning(
                    "Unable to generate preview image for '{0}' : {1}",
                    compSym.FileName,
                    err.Message);
            }
            return shape;
        }

        /// <summary>
        /// Visible only when SymbolVisibleInCatalog is true and the visibility expression is not
        /// "false" in any letter case. For example, true with "FALSE" gives false, and true with "x
        /// &gt; 1" gives true.
        /// </summary>
        private static bool _ComponentCheckIfEverVisibleToUser(CySymbol compSym)
        {
            var activeTrue = (bool)compSym.DocProps.Lookup("Doc.SymbolVisibleInCatalog").Value;
            var exprNotFalse = !string.Equals(
                (string)compSym.DocProps.Lookup("Doc.CatalogVisibilityExpression").Value,
                "false",
                StringComparison.InvariantCultureIgnoreCase);
            return activeTrue && exprNotFalse;
        }
        /// <summary>
        /// Renders each schematic macro's shape once and uses it for every placement the macro
        /// declares, each with type Macro. A shape error fails the build. Macros with no
        /// CatalogPlacement dictionary add no placements.
        /// </summary>
        private static CyStatus _ComponentProcessMacros(ICyComponentManager compMgr,
            List<CySchMacro> compMacros, CySymbol compSym,
            Dictionary<string, string> compPlaceTypes, Dictionary<string, Image> compImages,
            Dictionary<string, string> compPlaceImages, ref int imageNum)
        {
            CyErr err;
            var status = CyStatus.OK;
            var bindContext = new CyPreviewGenBindContext(compMgr);
            foreach (var macro in compMacros)
            {
                var catPlacDocProp = macro.DocProps.Lookup("Doc.CatalogPlacement");
                var catPlacDict = catPlacDocProp.Value as CyDictionary<string, CyDictionary<string, string>>;

                var macroShape = CySchMacro.CreateMacroShape(macro.FileName, bindContext, out err);
                if (err.IsNotOk)
                {
                    PrintError(
                        "Unable to generate preview image for '{0}' : {1}",
                        compSym.FileName,
                        err.Message);
                    status = CyStatus.FAIL;
                }
                if (status == CyStatus.OK && catPlacDict != null)
                {
                    foreach (var placement in catPlacDict.Keys)
                    {
                        compPlaceTypes[placement] = CyWcdCatalogPlacementType.Macro.ToString();
                        status = _ComponentProcessPlacement(
                            placement,
                            macroShape,
                            compPlaceImages,
                            compImages,
                            ref imageNum
                        );
                        if (status != CyStatus.OK)
                            break;
                    }
                }

                if (status != CyStatus.OK)
                    break;
            }
            return status;
        }

        /// <summary>
        /// Collects the names of components used inside the component: schematic instances,
        /// disabled instance names in schematics, macro instances, and instances in UDB models.
        /// Hint overrides are applied last. UpdateCompDeps changes the same set object, so the
        /// caller's set holds the final result.
        /// </summary>
        private static void _ComponentGetComponentDeps(ICyComponentManager compMgr, IEnumerable<CySchematic> compSchematics, IEnumerable<CySchMacro> compMacros, IEnumerable<CalroLiaModel> compUdbModels, HashSet<string> compDeps,
            CyHintParser hintParser = null)
        {
            foreach (var compSchematic in compSchematics)
            {
                foreach (var inst in compSchematic.Insts)
                {
                    compDeps.Add(inst.ComponentName);
                }
                // Disabled insts in schematics may also be used in a schematic.
                foreach (var instName in compSchematic.DisabledInstComponentNames)
                {
                    compDeps.Add(instName);
                }
            }

            foreach (var compMacro in compMacros)
            {
                foreach (var inst in compMacro.Insts)
                {
                    compDeps.Add(inst.ComponentName);
                }
            }

            foreach (var compUdbModel in compUdbModels)
            {
                foreach (var inst in compUdbModel.GetComponentInstances(new CyPreviewGenBindContext(compMgr)))
                {
                    compDeps.Add(inst.ComponentName);
                }
            }

            // Now take into account any of the overrides.
            if (hintParser != null)
            {
                compDeps = UpdateCompDeps(compDeps, hintParser);
            }
        }
        /// <summary>
        /// Changes the set in place and returns it. A list counts only if it has at least one
        /// non-empty entry. A non-empty override clears the set and becomes the whole list.
        /// Otherwise extras are added and then removals are taken out. For {A,B} with extra [C] and
        /// remove [A, C], the result is {B}, because removal runs after adding.
        /// </summary>
        private static HashSet<string> UpdateCompDeps(HashSet<string> compDeps, CyHintParser hintParser)
        {
            string[] addList = null;
            string[] removeList = null;

            // An override replaces any prebuilt deps and ignores extra and remove lists.
            if (hintParser.OverrideComps != null && hintParser.OverrideComps.Any(e => !string.IsNullOrEmpty(e)))
            {
                compDeps.Clear();
                addList = hintParser.OverrideComps;
            }
            else
            {
                if (hintParser.ExtraComps != null)
                {
                    if (hintParser.ExtraComps.Any(e => !string.IsNullOrEmpty(e)))
                    {
                        addList = hintParser.ExtraComps;
                    }
                }

                if (hintParser.RemoveComps != null)
                {
                    if (hintParser.RemoveComps.Any(e => !string.IsNullOrEmpty(e)))
                    {
                        removeList = hintParser.RemoveComps;
                    }
                }
            }
            if (addList != null)
            {
                foreach (var comp in addList)
                {
                    compDeps.Add(comp);
                }
            }
            if (removeList != null)
            {
                foreach (var comp in removeList)
                {
                    compDeps.Remove(comp);
                }
            }
            return compDeps;
        }

        /// <summary>
        /// Decides which device families and series the component supports. Each marketing family's
        /// series with valid devices are checked against the component state rule and the series
        /// whitelist. A family where every checked series passes is written as a family; otherwise
        /// only the passing series are written. Hint overrides and extras are merged in afterwards.
        /// No support at all is a failure.
        /// </summary>
        private static CyStatus _ComponentProcessDeviceDeps(ICyComponentManager compMgr, CyCompName compName, CySymbol compSym, List<string> compSupportedSeries, List<string> compSupportedFamilies,
            CyHintParser hintParser)
        {
            var status = CyStatus.OK;
            var catalog = CyDcPlugin.GetAppPlugin().DeviceCatalog;

            #region Get Device Overrides
            // An override ignores the extra and remove lists of the same kind.
            string[] familiesOverride = null;
            string[] seriesOverride = null;
            string[] removeFamilies = null;
            string[] removeSeries = null;
            string[] extraFamilies = null;
            string[] extraSeries = null;

            if (hintParser != null)
            {
                // A non-empty families override makes extra and remove families ignored. Series
                // are handled the same way, separately from families.
                if (hintParser.OverideFamilies != null && hintParser.OverideFamilies.Any(e => !string.IsNullOrEmpty(e)))
                {
                    familiesOverride = hintParser.OverideFamilies;
                }
                else
                {
                    if (hintParser.ExtraFamilies != null)
                    {
                        if (hintParser.ExtraFamilies.Any(e => !string.IsNullOrEmpty(e)))
                        {
                            extraFamilies = hintParser.ExtraFamilies;
                        }
                    }

                    if (hintParser.RemoveFamilies != null)
                    {
                        if (hintParser.RemoveFamilies.Any(e => !string.IsNullOrEmpty(e)))
                        {
                            removeFamilies = hintParser.RemoveFamilies;
                        }
                    }
                }

                if (hintParser.OverideSeries != null && hintParser.OverideSeries.Any(e => !string.IsNullOrEmpty(e)))
                {
                    seriesOverride = hintParser.OverideSeries;
                }
                else
                {
                    if (hintParser.ExtraSeries != null)
                    {
                        if (hintParser.ExtraSeries.Any(e => !string.IsNullOrEmpty(e)))
                        {
                            extraSeries = hintParser.ExtraSeries;
                        }
                    }

                    if (hintParser.RemoveSeries != null)
                    {
                        if (hintParser.RemoveSeries.Any(e => !string.IsNullOrEmpty(e)))
                        {
                            removeSeries = hintParser.RemoveSeries;
                        }
                    }
                }
            }
            #endregion Get Device Overrides
            foreach (var mrkFamilies in catalog.MarketingFamilies)
            {
                var totalSeriesInFamilyCount = 0;
                var supportingSeriesInFamilyCount = 0;
                var supportedSeriesNames = new List<string>();
                // When there are hints about device support, need to honor them.
                // But not necessarily add everything in there.
                if (familiesOverride != null && !familiesOverride.Contains(mrkFamilies.Name, StringComparer.InvariantCultureIgnoreCase))
                    continue;
                if (removeFamilies != null && removeFamilies.Contains(mrkFamilies.Name, StringComparer.InvariantCultureIgnoreCase))
                    continue;

                foreach (var series in mrkFamilies.MarketingSeries)
                {
                    if (seriesOverride != null && !seriesOverride.Contains(series.Name, StringComparer.InvariantCultureIgnoreCase))
                        continue;
                    if (removeSeries != null && removeSeries.Contains(series.Name, StringComparer.InvariantCultureIgnoreCase))
                        continue;

                    // Only series with valid devices count toward the family total. Series skipped
                    // by the hints are not counted either. A family with series S1 and S2 where S2
                    // is removed and S1 passes is therefore written as the whole family.
                    if (series.HasValidDevices)
                    {
                        totalSeriesInFamilyCount++;

                        var selector = new DralaZaelector(series);
                        DralaZatateRule stateRule;
                        var stateErr = compMgr.ComponentStateMap.GetComponentState(
                            compName.ComponentName, new DralaZatateSelector(selector), compMgr.Library, out stateRule);
                        // A state lookup error is reported and sets FAIL, but the scan goes on so
                        // that all errors are printed.
                        if (stateErr.IsNotOk)
                        {
                            PrintError("Unable to get component state rule for '{0}' : {1}",
                                compName.ComponentName, stateErr.Message);
                            status = CyStatus.FAIL;
                        }

                        // A missing rule, or a rule of type Off, Default or On, allows the series.
                        // Any other rule type excludes it.
                        if (stateRule == null || stateRule.Type == DralaZatateNameType.Off ||
                            stateRule.Type == DralaZatateNameType.Default ||
                            stateRule.Type == DralaZatateNameType.On)
                        {
                            if (!series.SupportsComponentWhitelist || series.DefaultDevice.IsLegalComponentForPart(compName, compSym.IsAnnotation))
                            {
                                supportingSeriesInFamilyCount++;
                                supportedSeriesNames.Add(series.Name);
                            }
                        }
                    }
                }


                // For example, a family with 3 counted series that all pass adds the family name.
                // If 2 of the 3 pass, the 2 series names are added.
                if (supportingSeriesInFamilyCount > 0)
                {
                    if (totalSeriesInFamilyCount == supportingSeriesInFamilyCount)
                    {
                        compSupportedFamilies.Add(mrkFamilies.Name);
                    }
                    else
                    {
                        compSupportedSeries.AddRange(supportedSeriesNames);
                    }
                }
            }
            // Add in override series and families.
            if (familiesOverride != null)
            {
                // Override names are added without duplicates. Extra names are appended as they
                // are and can repeat names already found.
                foreach (var fam in familiesOverride)
                {
                    if (!compSupportedFamilies.Contains(fam))
                        compSupportedFamilies.Add(fam);
                }
            }
            else if (extraFamilies != null)
            {
                compSupportedFamilies.AddRange(extraFamilies);
            }

            if (seriesOverride != null)
            {
                foreach (var ser in seriesOverride)
                {
                    if (!compSupportedSeries.Contains(ser))
                        compSupportedSeries.Add(ser);
                }
            }
            else if (extraSeries != null)
            {
                compSupportedSeries.AddRange(extraSeries);
            }

            if (compSupportedFamilies.Count == 0 && compSupportedSeries.Count == 0)
            {
                status = CyStatus.FAIL;
                PrintError(string.Format("{0} component is Incompatible or Obsolete for devices across all families and series. Cannot create a parcel for this component. Please remove the component from component list.", compName.ComponentName));
            }
            if (status == CyStatus.OK)
            {
                PrintWarning("CyMkParcel makes a best effort to populate device requirements. Please audit before publishing.");
            }
            return status;
        }
        /// <summary>
        /// Takes the master's default datasheet as a path, or null when it has none. The result is
        /// always OK. Having more than one datasheet only warns, because every placement without
        /// its own INI datasheet uses the default one.
        /// </summary>
        private static CyStatus _ComponentGetDatasheet(CyComponentMaster compMaster, out CySysPath datasheet)
        {
            datasheet = null;
            var status = CyStatus.OK;

            var compDefaultDatasheetStr = compMaster.GetFileName(CyComponentRepTypeEnums.Datasheet);
            var compNumDatasheets = compMaster.GetAltFileCountForType(CyComponentRepTypeEnums.Datasheet);
            if (compNumDatasheets > 1)
            {
                PrintWarning("Component '{0}' has more than one datasheet. You must audit catalog placements to ensure they use the correct datasheet.", compMaster.StorageName);
            }
            if (!string.IsNullOrEmpty(compDefaultDatasheetStr))
            {
                datasheet = CySysPath.Convert(compDefaultDatasheetStr).Value;
            }
            return status;

        }
        private static CyStatus _ComponentProcessSchematics(GarreTecFactory gdeFactory, LanlaToComponent compItem, List<CySchematic> compSchematics)
        {
            var status = CyStatus.OK;
            // All items under the component, in every subdirectory, are checked. Each .cysch
            // schematic is loaded through the shared schematic factory.
            var items = compItem.AllItems<LanlaToItem>(SearchOption.AllDirectories, true);
            foreach (var item in items)
            {
                if (IsSchematic(item))
                {
                    var model = gdeFactory.SchematicFactory.AcquireSharedModel(item.CanonicalName.ToString());

                    if (model.IsNotOk)
                    {
                        PrintError("Unable to load schematic '{0}' : {1}", item.CanonicalName, model.Error.Message);
                        status = CyStatus.FAIL;
                    }
                    else
                    {
                        compSchematics.Add(model.Value);
                    }
                }
                if (status == CyStatus.FAIL)
                    break;
            }
            return status;
        }

        private static CyStatus _ComponentProcessUdbModels(GarreTecFactory gdeFactory, LanlaToComponent compItem, List<CalroLiaModel> compUdbModels)
        {
            var status = CyStatus.OK;
            // Same walk as for schematics, but for .calrolia UDB models. The first model that
            // fails to load stops the walk with FAIL.
            var items = compItem.AllItems<LanlaToItem>(SearchOption.AllDirectories, true);

            foreach (var item in items)
            {

                if (IsUdbModel(item))
                {
                    var model = gdeFactory.UdbModelFactory.AcquireSharedModel(item.CanonicalName.ToString());
                    if (model.IsNotOk)
                    {
                        PrintError("Unable to load UDB Model '{0}' : {1}", item.CanonicalName, model.Error.Message);
                        status = CyStatus.FAIL;
                    }
                    else
                    {
                        compUdbModels.Add(model.Value);
                    }
                    if (status == CyStatus.FAIL)
                        break;
                }
            }
            return status;
        }
        /// <summary>
        /// Gives the placement the next preview file name and renders its shape to a metafile under
        /// that name. For imageNum 2 the name is preview_2.png and imageNum becomes 3. Setting the
        /// same placement again points it at the new image.
        /// </summary>
        private static CyStatus _ComponentProcessPlacement(string placement, CyShape shape, Dictionary<string, string> compPlaceImages,
            Dictionary<string, Image> compImages, ref int imageNum)
        {
            var status = CyStatus.OK;
            var imgName = string.Format("preview_{0}.png", imageNum);
            imageNum++;
            compPlaceImages[placement] = imgName;
            compImages[imgName] = GetPreviewImageForPlacement(shape);
            return status;
        }

        private static CyStatus _ComponentCreateParcelContents(CyCompName compName, CyAbsPath compParcelDir, CySysPath compArchive,
            Dictionary<string, Image> compImages)
        {
            var status = CyStatus.OK;
            // The archive is extracted into a folder named after the component inside the staging
            // folder. The preview PNGs go there too, which matches the ComponentName/preview_N.png
            // paths in the manifest.
            var contentsDir = compParcelDir.Append(compName.ComponentName);
            if (contentsDir.IsNotOk)
            {
                PrintError(contentsDir.Error.Message);
                status = CyStatus.FAIL;
            }

            #region Unzip contensts
            if (status == CyStatus.OK)
            {
                try
                {
                    var zipper = new FastZip();
                    zipper.ExtractZip(compArchive.ToString(), contentsDir.Value.ToString(), null);
                }
                catch (Exception ex)
                {
                    PrintError("Unable to extract '{0}' : {1}", compArchive, ex);
                    status = CyStatus.FAIL;
                }
            }
            #endregion Unzip contensts

            #region Generate images
            foreach (var key in compImages.Keys)
            {
                var catImg = compImages[key];
                var placPng = Path.Combine(contentsDir.Value.ToString(), key);
                // Each preview is saved at twice its width and height. A 100×40 metafile becomes a
                // 200×80 PNG.
                using (var bmp = new Bitmap(catImg.Width * 2, catImg.Height * 2))
                using (var gfx = Graphics.FromImage(bmp))
                {
                    gfx.DrawImage(catImg, 0, 0, bmp.Width, bmp.Height);
                    bmp.Save(placPng, ImageFormat.Png);
                }
            }
            #endregion Generate images
            return status;

        }
        /// <summary>
        /// Writes the component parcel manifest: a parcel root with one component element holding
        /// the version, path and visibility, tool and component requirements, supported series and
        /// families, then one catalogPlacement per placement with its preview and datasheet
        /// documentation, and finally the description. Every placement in compPlaceTypes got an
        /// image name in the same step, so the image lookup always finds it.
        /// </summary>
        private static CyStatus _ComponentCreateManifest(CySysPath manifestPath, string parcelName, CyCompName compName, CyVersion compVersion
            , CySysPath compDefaultDatasheet, string description, HashSet<string> compDeps, List<string> compSupportedSeries, List<string> compSupportedFamilies,
            Dictionary<string, string> compPlaceTypes, Dictionary<string, string> compPlaceImages, Dictionary<string, string> compPlaceDatasheets
            , bool isVisible)
        {
            using (var xmlWriter = GetParcelXmlWriter(manifestPath))
            {
                var cursionVersion = CyApp.Current.AppVersion;
                var minVersion = string.Format("{0}.{1}", cursionVersion.Major, cursionVersion.Minor);

                #region Start Parcel Element
                xmlWriter.WriteStartElement("parcel", "http://galdenia.com/xsd/cywcd_v1");

                xmlWriter.WriteAttributeString(
                    "name",
                    parcelName
                );

                xmlWriter.WriteStartElement("components");
                #endregion Start Parcel Element

                #region Write Components
                xmlWriter.WriteStartElement("component");
                xmlWriter.WriteAttributeString("name", compName.ComponentName);
                xmlWriter.WriteAttributeString("version", compVersion.AsNumber);
                xmlWriter.WriteAttributeString("path", parcelName);
                xmlWriter.WriteAttributeString("visible", XmlConvert.ToString(isVisible));

                xmlWriter.WriteStartElement("requirements");
                xmlWriter.WriteStartElement("tool");
                xmlWriter.WriteAttributeString("name", CyWcdToolName.Galdenia_Creator.ToString());
                xmlWriter.WriteAttributeString("minVersion", minVersion);
                xmlWriter.WriteEndElement();

                foreach (var dep in compDeps)
                {

                    // Each dependency string is parsed back into a component name and version for
                    // the usesComponent attributes.
                    var cName = new CyCompName(dep);
                    xmlWriter.WriteStartElement("usesComponent");
                    xmlWriter.WriteAttributeString("name", cName.ComponentName);
                    xmlWriter.WriteAttributeString("version", cName.Version.AsNumber);
                    xmlWriter.WriteEndElement();
                }

                // The device block is left out when no series or family is known. For components
                // this only happens with a failed device step, which stops the build before this
                // point.
                if (compSupportedSeries.Count > 0 || compSupportedFamilies.Count > 0)
                {
                    xmlWriter.WriteStartElement("any");
                    foreach (var ser in compSupportedSeries)
                    {
                        xmlWriter.WriteStartElement("series");
                        xmlWriter.WriteAttributeString("name", ser);
                        xmlWriter.WriteEndElement();
                    }
                    foreach (var fam in compSupportedFamilies)
                    {
                        xmlWriter.WriteStartElement("family");
                        xmlWriter.WriteAttributeString("name", fam);
                        xmlWriter.WriteEndElement();
                    }
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();

                foreach (var placement in compPlaceTypes.Keys)
                {
                    var ty = compPlaceTypes[placement];
                    var previewImageStr = compPlaceImages[placement];

                    // Write each placement inside a component
                    xmlWriter.WriteStartElement("catalogPlacement");
                    xmlWriter.WriteAttributeString("location", placement);
                    xmlWriter.WriteAttributeString("type", ty);

                    xmlWriter.WriteStartElement("documentation");
                    xmlWriter.WriteAttributeString("type", CyWcdDocumentationType.Preview.ToString());
                    xmlWriter.WriteAttributeString(
                        "path",
                        Path.Combine(
                            compName.ComponentName,
                            previewImageStr));
                    xmlWriter.WriteEndElement();

                    string pTypeDatasheet = null;
                    string sheet;
                    // A per-placement datasheet from the INI wins and is taken as relative to the
                    // component folder. Otherwise the default datasheet is used. For component
                    // "Foo" with default "Foo.pdf" the path is "Foo/Foo/Foo.pdf".
                    if (compPlaceDatasheets.TryGetValue(placement, out sheet) && !string.IsNullOrEmpty(sheet))
                    {
                        pTypeDatasheet = Path.Combine(compName.ComponentName, sheet);
                    }
                    else if (compDefaultDatasheet != null)
                    {
                        pTypeDatasheet = Path.Combine(compName.ComponentName, compName.ComponentName, compDefaultDatasheet.FileName.ToString());
                    }
                    
                    if (pTypeDatasheet != null)
                    {
                        xmlWriter.WriteStartElement("documentation");
                        xmlWriter.WriteAttributeString("type", CyWcdDocumentationType.Datasheet.ToString());
                        xmlWriter.WriteAttributeString(
                            "path",
                            pTypeDatasheet);
                        xmlWriter.WriteEndElement();
                    }

                    xmlWriter.WriteEndElement();
                }

                xmlWriter.WriteElementString(
                    "description",
                    description
                );
                xmlWriter.WriteEndElement();
                #endregion Write Components

                #region Close Parcel
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();
                #endregion Close Parcel
            } // Using XmlWriter

            return CyStatus.OK;
        }

        /// <summary>
        /// A temporary Control supplies a Graphics context that the metafile is generated against.
        /// The returned metafile is kept after the Control and Graphics are disposed and is drawn
        /// later in _ComponentCreateParcelContents.
        /// </summary>
        private static Metafile GetPreviewImageForPlacement(CyShape shape)
        {
            using (var ctrl = new Control())
                using (var gfx = ctrl.CreateGraphics())
                {
                    var mf = CyCanvas.GenerateMetafile(gfx, Color.Transparent, new[] { shape });
                    return mf;
                }
        }
        #endregion Component Helpers
        #region Parcel Helpers
        /// <summary>
        /// The extension test uses CyBasic.StringEqual on the item's canonical name. IsSchematic
        /// and IsUdbModel below work the same way with other extensions.
        /// </summary>
        private static bool IsMacro(LanlaToItem item)
        {
            if (CyBasic.StringEqual(Path.GetExtension(item.CanonicalName), ".cymacro"))
                return true;
            return false;
        }

        private static bool IsSchematic(LanlaToItem item)
        {
            if (CyBasic.StringEqual(Path.GetExtension(item.CanonicalName), ".cysch"))
                return true;
            return false;
        }

        private static bool IsUdbModel(LanlaToItem item)
        {
            if (CyBasic.StringEqual(Path.GetExtension(item.CanonicalName), ".calrolia"))
                return true;
            return false;
        }

        /// <summary>
        /// Looks only at the folder's direct contents and returns the first entry whose extension
        /// equals the text exactly, or null. Both files and folders are considered.
        /// </summary>
        private static CySysPath FindFileByExtension(CySysPath componentDir, string extension)
        {
            foreach (var path in componentDir.DirectoryContents)
            {
                if (path.Extension == extension)
                {
                    return path;
                }
            }
            return null;
        }

        /// <summary>
        /// Exact comparison of the entry name at the top level only. No subfolders are searched.
        /// </summary>
        private static CySysPath FindFileByName(CySysPath componentDir, string fileName)
        {
            foreach (var path in componentDir.DirectoryContents)
            {
                if (path.FileName.ToString() == fileName)
                {
                    return path;
                }
            }
            return null;
        }


        /// <summary>
        /// Packages the default device folder of this application as a device parcel named from the
        /// app version. For version 4.2.1 the name is devices_4_2_1. The staging layout is
        /// &lt;tmp&gt;/&lt;name&gt;/&lt;name&gt;/ for the device files and
        /// &lt;tmp&gt;/&lt;name&gt;/&lt;name&gt;.cymanifest for the manifest, and CreateParcel zips
        /// &lt;tmp&gt;, so archive entries start with &lt;name&gt;/.
        /// </summary>
        private static CyStatus GenerateDevices()
        {
            var status = CyStatus.OK;
            var indirectPath = CyDcPlugin.GetDefaultDevicesPath();
            if (indirectPath.IsOk)
            {
                var devicePath = indirectPath.Value;
                try
                {
                    var psocCreatorVersion = CyApp.Current.AppVersion;
                    var minVersion = string.Format("{0}.{1}", psocCreatorVersion.Major, psocCreatorVersion.Minor);
                    var parcelName = string.Format("devices_{0}_{1}_{2}", psocCreatorVersion.Major, psocCreatorVersion.Minor, psocCreatorVersion.Build);

                    // Similar to Add parcel methods, initialize staging and parcel files, then add manifest, and finally
                    // Use a Zip Tool to create parcel file.

                    #region Create Tmp Staging folder and names

                    CyAbsPath stagingDir;
                    using (var disposal = CyPathMgr.GetAppPlugin().CreateTempDirectory(out stagingDir))
                    {
                        if (status == CyStatus.OK)
                        {
                            stagingDir = stagingDir.Append(parcelName).Value;
                            var err = stagingDir.CreateDirectory();
                            if (err.IsNotOk)
                            {
                                PrintError("Unable to create directory '{0}' : {1}", stagingDir, err.Message);
                                status = CyStatus.FAIL;
                            }
                        }
                        #endregion Create Tmp Staging Folder

                        #region Copy files from default device path to the parcel staging directory
                        if (status == CyStatus.OK)
                        {
                            var output = stagingDir.Append(parcelName).Value;
                            var err = devicePath.Copy(output);
                            if (err.IsNotOk)
                            {
                                PrintError(
                                    "Unable to copy device contents from '{0}' to '{1}' : {2}",
                                    devicePath,
                                    output,
                                    err.Message
                                );
                                status = CyStatus.FAIL;
                            }
                        }
                        #endregion TmpCopy device contents over
                        #region Write Manifest file
                        if (status == CyStatus.OK)
                        {
                            // The devices' datetime attribute is the trimmed UTF-8 text of
                            // version.txt in the device folder. A missing file throws and is
                            // reported by the catch below.
                            var timePath = devicePath.Append("version.txt");
                            using (var xmlWriter = GetParcelXmlWriter(stagingDir.Append(parcelName + ".cymanifest").Value))
                            {
                                xmlWriter.WriteStartElement("parcel", "http://galdenia.com/xsd/cywcd_v1");

                                xmlWriter.WriteAttributeString(
                                    "name",
                                    parcelName);


                                xmlWriter.WriteStartElement("devices");
                                xmlWriter.WriteAttributeString("datetime", File.ReadAllText(timePath.Value.ToString(), Encoding.UTF8).Trim());

                                xmlWriter.WriteAttributeString(
                                    "path",
                                    parcelName);


                                xmlWriter.WriteStartElement("requirements");
                                // The usesComponent line is written as an XML comment, so the
                                // manifest has no component requirement but shows the shape of
                                // one.
                                xmlWriter.WriteComment("Device parcels are only allowed to depend on tools and components, not examples.");

                                xmlWriter.WriteStartElement("tool");
                                xmlWriter.WriteAttributeString("name", CyWcdToolName.Galdenia_Creator.ToString());

                                xmlWriter.WriteAttributeString("minVersion", minVersion);
                                xmlWriter.WriteEndElement();

                                xmlWriter.WriteComment("<usesComponent name=\"componentBaseName\" version=\"1.0\" />");
                                xmlWriter.WriteEndElement();

                                xmlWriter.WriteElementString(
                                    "description",
                                    "Placeholder text"
                                );

                                // The first end closes devices and the second closes the parcel
                                // root.
                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteEndElement();
                            }
                        }
                        #endregion Write Manifest file
                        if (status == CyStatus.OK)
                        {
                            status = CreateParcel(stagingDir, parcelName);
                        }
                    }
                }
                catch (Exception ex)
                {

                    PrintError("Unable to create device parcel: {0}", ex.Message);
                    status = CyStatus.FAIL;
                }
            }
            else
            {
                PrintError("Unable to create device parcel: {0}",indirectPath.Error.Message);
                status = CyStatus.FAIL;
            }
            return status;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Opens the manifest for writing and returns an XmlWriter the caller must dispose.
        /// CloseOutput makes disposing the writer also close the StreamWriter. The StreamWriter
        /// overwrites any existing file at that path.
        /// </summary>
        private static XmlWriter GetParcelXmlWriter(CySysPath pathToManifest)
        {
            #region Configure XML Writer
            var settings = new XmlWriterSettings
            {
                CloseOutput = true,
                Encoding = Encoding.UTF8,
                Indent = true,
                // if it encounters the error, it just won't write the doc tag.
                ConformanceLevel = ConformanceLevel.Auto,
                IndentChars = "  ", // Two spaces - same as other XML documents
                OmitXmlDeclaration = true // Match the other manifests.
            };
            // utf-8
            var textWriter = new StreamWriter(pathToManifest.ToString());
            var xmlWriter = XmlWriter.Create(textWriter, settings);
            return xmlWriter;
            #endregion Configura XML Writer
        }

        /// <summary>
        /// Breadth-first search from start for the first file whose name equals file, so a
        /// shallower match is found before a deeper one. Returns its path relative to start, or
        /// null. The relative part is made by removing start's absolute path plus one separator.
        /// For example, root C:\src and match C:\src\docs\a.pdf give "docs\a.pdf".
        /// </summary>
        private static CyRelPath FindFile(CySysPath start, string file)
        {
            // Breadth First Search, order doesn't really matter.
            var queue = new Queue<CySysPath>();
            queue.Enqueue(start);
            while (queue.Count > 0)
            {
                var path = queue.Dequeue();
                foreach (var sub in path.DirectoryContents)
                {
                    if (sub.FileExists && CyBasic.StringEqual(sub.FileName.ToString(), file))
                    {
                        var abs = sub.GetAbsolutePath().Value;
                        var rootAbs = start.GetAbsolutePath().Value;
                        var p = rootAbs.ToString().Length + 1;
                        var rel = abs.ToString().Remove(0, p);
                        var r = CyRelPath.Convert(rel).Value;
                        return r;
                    }

                    if (sub.DirectoryExists)
                    {
                        queue.Enqueue(sub);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The message is used as a composite format string with values. PrintWarning below does
        /// the same with a different prefix.
        /// </summary>
        private static void PrintError(string fmt, params Object[] values)
        {
            Console.Write("ERROR: ");
            Console.WriteLine(fmt, values);
        }

        private static void PrintWarning(string fmt, params Object[] values)
        {
            Console.Write("WARNING: ");
            Console.WriteLine(fmt, values);
        }

        private static void PrintHelp()
        {
            Console.Write(
@"
Generate cyparcel files for web-based content distribution for examples, 
components, and device support.

    * Parcel files are stored in the current directory.

    * A best-effort is made to generate device dependencies for examples and 
      components. The .cymanifest file should by audited before publishing.

    * Component placements all use the default component documentation. 
      Components that use different documentation for different placements 
      will need to be updated before publishing.

    * Device parcels do not include any component dependencies. Add any 
      necessary component dependencies in order to ensure new devices have
      a baseline set of components in the catalog by default.


-example <xml>      Generate a parcel for the example described by <xml> (the 
                    example XML manifest file).

-component <dir>    Generate a parcel for the component stored in <dir> (the
                    directory with the component's symbol).

-devices            Generate a parcel for the devices supported by this
                    instance of Creator.

-main <filename>    Name of the file that contains main.c. Useful for example
                    projects that place their main function in a file other
                    than 'main.c'.

-install <item>     If item is a file on disk, install that specific parcel. No 
                    dependency analysis will be performed. If item is not a 
                    file, try and find a parcel from the server with that name.
                    If found, download and install it and its dependencies.
");
        }

        private static void PrintInternalHelp()
        {
            Console.Write(
@"
-.restart <pid>     Wait for the provided process id to exit before installing 
                    any parcels. When complete, run psoc_creator.exe.

-.list              Print all examples, components, and device support items 
                    available for installation.

-.manifest <url>    Tell cymkparcel to use the provided URL as the canonical 
                    server URL, instead of the default.
");
        }

        /// <summary>
        /// Converts args[idx] to a path and appends it. A conversion failure is printed and
        /// returned as FAIL.
        /// </summary>
        private static CyStatus AddArgumentPath(List<CySysPath> target, string[] args, int idx)
        {
            var path = CySysPath.Convert(args[idx]);
            if (path.IsNotOk)
            {
                PrintError("Invalid path '{0}' : {1}", args[idx], path.Error.Message);
                return CyStatus.FAIL;
            }
            target.Add(path.Value);
            return CyStatus.OK;

        }
        /// <summary>
        /// Reads the component directory at args[idx] as an absolute path. If the next token is
        /// "-hint", idx moves onto it and RequireAdditionalArgument moves onto the INI path, so
        /// Main's i++ then skips past both. The status parameter is only a local working value.
        /// </summary>
        private static CyStatus AddComponentArgumentPath(CyStatus status, Dictionary<CySysPath, CySysPath> target, string[] args, ref int idx)
        {
            var sysPath = CySysPath.Convert(args[idx]).Value.GetAbsolutePath();

            // An optional -hint argument gives the path to an INI file for this component.
            CyAbsPath hintFile = null;
            if (sysPath.IsNotOk)
            {
                PrintError("Invalid path '{0}' : {1}", args[idx], sysPath.Error.Message);
                return CyStatus.FAIL;
            }
            // start looking fist for INI files
            if (idx < args.Length - 1 && args[idx + 1] == "-hint")
            {
                idx += 1;  // accept path to ini file.
                status = RequireAdditionalArgument(args, ref idx, "path to component directory");
                if (status == CyStatus.OK)
                {
                    var p = CySysPath.Convert(args[idx]).Value.GetAbsolutePath();
                    if (p.IsNotOk)
                    {
                        PrintError("Invalid path '{0}' : {1}", args[idx], p.Error.Message);
                        return CyStatus.FAIL;
                    }
                    hintFile = p.Value;
                }

            }
            target[sysPath.Value] = hintFile;

            return CyStatus.OK;

        }
        /// <summary>
        /// Moves idx to the value after a flag. idx is advanced even when no value follows; in that
        /// case the flag args[idx - 1] and the help text are printed and FAIL is returned.
        /// </summary>
        private static CyStatus RequireAdditionalArgument(string[] args, ref int idx, string msg)
        {
            idx++;
            if (idx >= args.Length)
            {
                PrintError("{0} : {1}", args[idx - 1], msg);
                PrintHelp();
                return CyStatus.FAIL;
            }
            return CyStatus.OK;
        }

        /// <summary>
        /// Removes all files in a folder whose path matches the expression, and all files and
        /// directories that match the given exclude patterns.
        /// </summary>
        private static CyErr RemoveFiles(string directory, Regex regex, string[] excludeFiles = null)
        {

            try
            {
                var fileEntries = Directory.EnumerateFiles(directory, "*", SearchOption.AllDirectories);

                foreach (var name in fileEntries)
                {

                    if (regex.IsMatch(name))
                    {
                        DeleteFile(directory, name);
                    }
                }

                if (excludeFiles != null)
                {
                    foreach (var pattern in excludeFiles)
                    {
                        if (!string.IsNullOrEmpty(pattern))
                        {
                            foreach (var file in Directory.GetFiles(directory, pattern, SearchOption.AllDirectories))
                            {
                                DeleteFile(directory, file);
                            }
                            foreach (var dir in Directory.GetDirectories(directory, pattern, SearchOption.AllDirectories))
                            {
                                DeleteDirectory(dir);
                            }
                        }
                    }
                }
            }
            catch (Exception ae)
            {
                return new CyErr(ae);
            }
            return CyErr.Ok;

        }
        /// <summary>
        /// Clears the read-only flag first so File.Delete does not refuse the file. The file path
        /// comes from enumerating directory and already contains it; when that path is rooted,
        /// Path.Combine returns it unchanged.
        /// </summary>
        private static void DeleteFile(string directory, string file)
        {
            var attributes = File.GetAttributes(file);
            attributes &= ~FileAttributes.ReadOnly;  // Clears the read-only flag
            File.SetAttributes(file, attributes);
            File.Delete(Path.Combine(directory, file));
        }

        /// <summary>
        /// Resets the attributes of the folder and of everything below it to Normal so that
        /// read-only entries do not block the recursive delete.
        /// </summary>
        private static void DeleteDirectory(string dir)
        {
            var basedir = new DirectoryInfo(dir)
            {
                Attributes = FileAttributes.Normal
            };
            foreach (var info in basedir.GetFileSystemInfos("*", SearchOption.AllDirectories))
                info.Attributes = FileAttributes.Normal;
            basedir.Delete(true);
        }
        #endregion
        #region Attributes
        /// <summary>
        /// Removal rules for staged example copies: .doc-style files, changelogs in either
        /// capitalization, .contrib files with an optional numeric suffix, .keep markers, and the
        /// hint file name.
        /// </summary>
        private static readonly Regex EXAMPLE_REMOVE_FILES = new Regex(
            string.Format(
                "(.*\\.doc)|" +             //.doc, .docm, .docx
                "(.*Changelog.txt)|(.*changelog.txt)|" +    // changelog.txt, Changelog.txt
                "(.*\\.contrib\\d*)|" +   // .contrib19
                "(.*\\.keep)|" +         // .keep (Version Control)
                "({0})"
                , EXAMPLE_HINT_FILE),
            RegexOptions.Compiled);

        /// <summary>
        /// Removal rule for component staging: symbol catalog files ending in .cysym.cysem or
        /// .cysym.cyvis.
        /// </summary>
        private static readonly Regex COMPONENT_REMOVE_FILES = new Regex(
            "(.*\\.cysym\\.cysem)|" +    // *.cysym.cysem - symbol image for component catalog
            "(.*\\.cysym\\.cyvis)",
            RegexOptions.Compiled);
        #endregion
    }
}
