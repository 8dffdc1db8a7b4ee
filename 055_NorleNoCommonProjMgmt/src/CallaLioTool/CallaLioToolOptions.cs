/*
 * Turns a command-line argument array into a dictionary keyed by the constant names below, which
 * the rest of the tool reads instead of the raw arguments. The file also prints the usage text and
 * copies a container's files to another location. ParseArgs walks the arguments once, matching
 * each switch exactly and case-sensitively, and consumes zero, one or two following values through
 * three small helpers. The helpers report problems through the current application's message
 * manager and return an error. Parsing stops at the first error and hands back whatever was
 * gathered so far. CopyAll is separate from parsing: it builds a source-to-target path map at the
 * complete archive level and copies the files.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.Base;
using System.Diagnostics;
using NorleNo.Common.ProjMgmt.Common;

#endregion

namespace NorleNo.Common.ProjMgmt.CallaLioTool
{
    /// <summary>
    /// Holds the option key names and turns the command-line arguments into a key/value dictionary
    /// that CallaLioToolExecute and the other tool parts read.
    /// </summary>
    public class CallaLioToolOptions
    {
        #region Constants

        /// <summary>
        /// These are dictionary keys, not the switches the user types. ParseArgs maps each switch
        /// to a key, for example -prj to targetProject and -t to toolchain.
        /// </summary>
        public const String fileNameKey = "fileName";
        public const String buildKey = "build";
        public const String cleanKey = "clean";
        public const String rebuildKey = "rebuild";
        public const String archiveKey = "archive";
        public const String archiveZipKey = "archiveZip";

        public const String toolchainKey = "toolchain";
        public const String configKey = "config";
        public const String deviceKey = "device";

        public const String compilerOptimizationKey = "compilerOptimization";
        public const String compilerWarningKey = "compilerWarningLevel";

        public const String topDesignKey = "topDesign";
        public const String topProjectKey = "topProject";

        public const String paramsFileKey = "paramsFileName";

        public const String sourceProjectKey = "sourceProject";
        public const String sourceComponentKey = "sourceComponent";
        public const String deleteItemKey = "deleteItem";
        public const String excludeItemKey = "excludeItem";
        public const String renameItemKey = "renameItem";
        public const String newItemNameKey = "newItemName";

        public const String emptyLibraryKey = "newLibraryName";
        public const String extDepsKey = "extDeps";
        public const String visibilityKey = "isVisible";

        public const String targetComponentKey = "targetComponent";
        public const String targetProjectKey = "targetProject";

        public const String copyKey = "copyLocation";
        public const String addProjectKey = "addProject";

        public const String libConsistencyKey = "libConsistency";
        public const String batchFileKey = "batchFile";
        public const String updateAllCompLatestKey = "updateAllCompLatest";
        public const String updateAllDWCompLatestKey = "updateAllDWCompLatest";
        public const String updateAllCompIfNeededKey = "updateAllCompIfNeeded";
        public const String updateCompKey = "updateComp";
        public const String updateCompSourcePrjKey = "updateCompSrcPrj";
        public const String updateCompSourceCompKey = "updateCompSrcComp";
        public const String updateProjectKey = "updatePrj";
        /// <summary>
        /// autoSel and autoSelFull are set together by -.fasautosel=full and read by
        /// CallaLioToolExecute.BuildWorkspace.
        /// </summary>
        public const String autoSel = "autoSel";
        public const String autoSelFull = "autoSelFull";
        public const String forceWriteKey = "forceWrite";
        public const String noCustBuildKey = "noCustBuild";
        public const String noRefreshKey = "noRefreshMgr";
        public const String buildPreCompCustKey = "buildPreCompCust";

        public const String exportKey = "export";
        public const String exportProjectKey = "exportProject";
        public const String allowIllegalUpdates = "allowIllegalUpdates";

        public const String generateDescFilesKey = "generateDescFiles";
        public const String verifyDescFileEnabledKey = "verifyDescFileEnabled";
        public const String verifyDescFileContentsKey = "verifyDescFileContents";

        public const String mpngenerateKey = "mpngenerate";
        public const String outputDirectoryKey = "outputDirectory";
        public const String pdlPathKey = "pdlPath";

        #endregion

        #region Static Methods

        /// <summary>
        /// Returns the dictionary even on failure, so callers must check err before using it.
        /// Example: for -wrk MyWs -prj App -build, index 0 stores MyWs under fileName. The loop's
        /// own increment then lands on index 2, where -prj stores App under targetProject. Index 4
        /// then adds build with the value yes.
        /// </summary>
        public static CyDictionary<String, String> ParseArgs(String[] args, out CyErr err)
        {
            err = CyErr.Ok;
            CyDictionary<String, String> optionsDictionary = new CyDictionary<string, string>();

            // An empty array or a leading -h yields an empty dictionary and a "No arguments
            // passed" error. -h is recognised only in first position; anywhere else it falls to
            // the default case.
            if (args.Length == 0 || args[0] == "-h")
            {
                err = new CyErr("No arguments passed");
                return optionsDictionary;
            }
            else if (args[0] == "-ver")
            {
                // -ver prints the product version on its own line and then asks the current
                // application to exit.
                Console.WriteLine();
                Console.WriteLine(Application.ProductVersion);
                CyApp.GetCurrentApp().Exit();
            }

            // Each case leaves index on the last argument it consumed, and the for loop's
            // increment then moves to the next switch. One-value cases advance index once before
            // reading; two-value cases advance it twice.
            if (args.Length > 0)
            {
                for (int index = 0; index < args.Length; ++index)
                {
                    switch (args[index])
                    {
                        case "-w":
                        case "-wrk":
                            {                                
                                // The typed form, -w or -wrk, is passed as the tag so any error
                                // message names the switch the user actually wrote.
                                String arg = args[index];
                                ++index;
                                err = AddOptionOneParam(arg, fileNameKey, index, args, optionsDictionary);
                            }
                            break;

                        #region Common attributes

                        case "-t":
                            {
                                ++index;
                                err = AddOptionOneParam("-t", toolchainKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-c":
                            {
                                ++index;
                                err = AddOptionOneParam("-c", configKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-d":
                            {
                                ++index;
                                err = AddOptionOneParam("-d", deviceKey, index, args, optionsDictionary);
                            }
                            break;

                        // -rev consumes one following value and stores nothing, so that value is
                        // skipped rather than read as a switch.
                        case "-rev":
                            {
                                ++index;
                            }
                            break;

                        case "-ol":
                            {
                                ++index;
                                err = AddOptionOneParam("-ol", compilerOptimizationKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-warn":
                            {
                                ++index;
                                err = AddOptionOneParam("-warn", compilerWarningKey, index, args, optionsDictionary);
                            }
                            break;

                        #endregion

                        #region Project commands

                        case "-n":
                            {
                                ++index;
                                err = AddOptionOneParam("-n", topDesignKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-p":
                            {
                                ++index;
                                err = AddOptionOneParam("-p", topProjectKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-m":
                            {
                                ++index;
                                err = AddOptionOneParam("-m", paramsFileKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-import":
                            {
                                ++index;
                                err = AddOptionOneParam("-import", sourceProjectKey, index, args, optionsDictionary);
                                // If the first value is missing or repeated, parsing stops before
                                // the second is read. Example: -import SrcPrj SrcComp stores
                                // SrcPrj under sourceProject and SrcComp under sourceComponent,
                                // leaving index on SrcComp.
                                if (!err.IsOk)
                                    break;
                                ++index;
                                err = AddOptionAdditionalParam("-import", sourceComponentKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-exclude":
                            {
                                ++index;
                                err = AddOptionOneParam("-exclude", excludeItemKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-delete":
                            {
                                ++index;
                                err = AddOptionOneParam("-delete", deleteItemKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-rename":
                            {
                                ++index;
                                err = AddOptionOneParam("-rename", renameItemKey, index, args, optionsDictionary);
                                if (!err.IsOk)
                                    break;
                                ++index;
                                err = AddOptionAdditionalParam("-rename", newItemNameKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-l":
                            {
                                ++index;
                                err = AddOptionOneParam("-l", emptyLibraryKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-s":
                            {
                                err = AddOptionZeroParam("-s", extDepsKey, optionsDictionary);
                            }
                            break;

                        // targetProject makes build, clean, rebuild and archive act on one project
                        // instead of the whole workspace, and export cannot be used without it.
                        case "-prj":
                            {
                                ++index;
                                err = AddOptionOneParam("-prj", targetProjectKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-v":
                            {
                                ++index;
                                err = AddOptionOneParam("-v", visibilityKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-addprj":
                            {
                                ++index;
                                err = AddOptionOneParam("-addprj", addProjectKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-cp":
                            {
                                ++index;
                                err = AddOptionOneParam("-cp", copyKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-batch":
                            {
                                ++index;
                                err = AddOptionOneParam("-batch", batchFileKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-o":
                        case "-cmp":
                            {
                                // As with -w and -wrk, the typed alias becomes the tag used in
                                // error messages.
                                String arg = args[index];
                                ++index;
                                err = AddOptionOneParam(arg, targetComponentKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-con":
                            {
                                err = AddOptionZeroParam("-con", libConsistencyKey, optionsDictionary);
                            }
                            break;

                        case "-archive":
                            {                                
                                // -archive always needs two values: the level goes under archive
                                // and the zip choice under archiveZip. A lone -archive with only
                                // one value after it fails with a missing-parameter error.
                                ++index;
                                err = AddOptionOneParam("-archive", archiveKey, index, args, optionsDictionary);
                                if (!err.IsOk)
                                    break;
                                ++index;
                                err = AddOptionAdditionalParam("-archive", archiveZipKey, index, args, optionsDictionary);                                
                            }
                            break;

                        case "-clean":
                            {
                                // The action switches take no value. Execute checks the build,
                                // clean, rebuild and archive keys in that order, so when several
                                // are given only the first one found runs.
                                err = AddOptionZeroParam("-clean", cleanKey, optionsDictionary);
                            }
                            break;

                        case "-build":
                            {
                                err = AddOptionZeroParam("-build", buildKey, optionsDictionary);
                            }
                            break;

                        case "-rebuild":
                            {
                                err = AddOptionZeroParam("-rebuild", rebuildKey, optionsDictionary);
                            }
                            break;

                        case "-.fasautosel=full":
                            {
                                // Normally sets both autoSel keys to yes. When the rebuild key is
                                // already present, it reports a multiple-instance error for this
                                // switch and stops parsing instead.
                                if (optionsDictionary.ContainsKey(CallaLioToolOptions.rebuildKey))
                                {
                                    mgr.MultipleInstances(MyApp.MessageManager, MyApp.ExecutableName, "-.fasautosel=full");
                                    err = new CyErr(callaliotoolresource.multipleInstances);
                                    break;
                                }
                                else
                                {
                                    optionsDictionary.Add(CallaLioToolOptions.autoSel, "yes");
                                    optionsDictionary.Add(CallaLioToolOptions.autoSelFull, "yes");
                                }
                            }
                            break;

                        case "-noCustBuild":
                            {
                                // Added directly rather than through AddOptionZeroParam, so no
                                // multiple-instance message is produced here for a repeat; the
                                // same holds for -noRefresh.
                                optionsDictionary.Add(CallaLioToolOptions.noCustBuildKey, "yes");
                            }
                            break;

                        case "-noRefresh":
                            {
                                optionsDictionary.Add(CallaLioToolOptions.noRefreshKey, "yes");
                            }
                            break;

                        case "-buildPreCompCust":
                            {
                                ++index;
                                err = AddOptionOneParam("-buildPreCompCust", buildPreCompCustKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-updateInst":
                            {
                                // Checks for a repeat by hand. The value stored is the switch text
                                // -updateInst rather than yes.
                                if (optionsDictionary.ContainsKey(CallaLioToolOptions.updateAllCompLatestKey))
                                {
                                    mgr.MultipleInstances(MyApp.MessageManager, MyApp.ExecutableName, "-updateInst");
                                    err = new CyErr(callaliotoolresource.multipleInstances);
                                    break;
                                }

                                optionsDictionary.Add(CallaLioToolOptions.updateAllCompLatestKey, args[index]);
                            }
                            break;

                        case "-updateInstIfNeeded":
                            {
                                // These switches record yes through AddOptionZeroParam, so
                                // repeating any of them stops parsing with a multiple-instance
                                // error.
                                err = AddOptionZeroParam("-updateInstIfNeeded",
                                                         CallaLioToolOptions.updateAllCompIfNeededKey, optionsDictionary);
                            }
                            break;

                        case "-updateDWInst":
                            {
                                err = AddOptionZeroParam("-updateDWInst", CallaLioToolOptions.updateAllDWCompLatestKey,
                                                         optionsDictionary);
                            }
                            break;

                        case "-allowIllegalUpdates":
                            {
                                err = AddOptionZeroParam("-allowIllegalUpdates",
                                                         CallaLioToolOptions.allowIllegalUpdates, optionsDictionary);
                            }
                            break;

                        case "-generateDescFiles":
                            {
                                err = AddOptionZeroParam("-generateDescFiles", CallaLioToolOptions.generateDescFilesKey, 
                                    optionsDictionary);
                            }
                            break;

                        case "-verifyDescFileEnabled":
                            {
                                err = AddOptionZeroParam("-verifyDescFileEnabled", CallaLioToolOptions.verifyDescFileEnabledKey, 
                                    optionsDictionary);
                            }
                            break;

                        case "-verifyDescFileContents":
                            {
                                err = AddOptionZeroParam("-verifyDescFileContents", CallaLioToolOptions.verifyDescFileContentsKey,
                                    optionsDictionary);
                            }
                            break;

                        case "-forceWrite":
                            {
                                err = AddOptionZeroParam("-forceWrite", CallaLioToolOptions.forceWriteKey, optionsDictionary);
                            }
                            break;

                        case "-updateComp":
                            {
                                ++index;
                                // The two values go under updateCompSrcPrj and updateCompSrcComp.
                                err = AddOptionOneParam("-updateComp", updateCompSourcePrjKey, index, args, optionsDictionary);
                                if (!err.IsOk)
                                    break;
                                ++index;
                                err = AddOptionAdditionalParam("-updateComp", updateCompSourceCompKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-updatePrj":
                            {
                                ++index;
                                err = AddOptionOneParam("-updatePrj", updateProjectKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-export":
                            {
                                String arg = args[index];
                                ++index;
                                // The value is the target IDE name. The check after the loop
                                // requires -prj to be given alongside it.
                                err = AddOptionOneParam(arg, exportKey, index, args, optionsDictionary);
                            }
                            break;

                        case "-mpngenerate":
                            {
                                // index is not advanced before this call, so the value stored
                                // under mpngenerate is the switch text itself.
                                err = AddOptionOneParam("-mpngenerate", mpngenerateKey, index, args, optionsDictionary);
                                if (!err.IsOk)
                                    break;

                                // optional output directory
                                if (index + 1 < args.Length && args[index + 1] == "-outdir")
                                {
                                    // Example: for -mpngenerate -outdir Out at indexes 0 to 2,
                                    // this step moves index to 1, and the pre-increment in the
                                    // call reads index 2, storing Out under outputDirectory. The
                                    // loop then resumes at 3. A trailing -outdir with nothing
                                    // after it gives a missing-parameter error.
                                    ++index;
                                    err = AddOptionAdditionalParam("-outdir", outputDirectoryKey, ++index, args, optionsDictionary);
                                    break;
                                }
                            }
                            break;

                        case "-pdlPath":
                            {
                                // The post-increment reads the switch and leaves index on its
                                // value, matching the ++index used by the other one-value cases.
                                String arg = args[index++];
                                err = AddOptionOneParam("-pdlPath", pdlPathKey, index, args, optionsDictionary);                                
                            }
                            break;

                        // Accepted and ignored so these switches do not reach the default case;
                        // nothing is recorded for them.
                        case "-ignoreDepsWarning":
                            {
                                //this is not used anymore
                            }
                            break;
                        case "-.showalldwcomps":
                            {
                                //this is not used anymore
                            }
                            break;

                        default:
                            {
                                // Any argument that no case matches ends up here as an invalid
                                // option. This includes an extra value left over after a switch's
                                // parameters, such as a third word after -import.
                                mgr.InvalidOption(MyApp.MessageManager, MyApp.ExecutableName, args[index]);
                                err = new CyErr(callaliotoolresource.invalidOption);
                            }
                            break;
                        
                        #endregion
                    }

                    // Stops at the first error and returns the partial dictionary. Cases that
                    // never assign err leave it Ok, since any earlier non-Ok value would already
                    // have returned.
                    if (err.IsNotOk)
                        return optionsDictionary;
                }
            }

            // Check if the export has a project specified

            if (optionsDictionary.ContainsKey(exportKey)
                && !optionsDictionary.ContainsKey(targetProjectKey))
            {
                // After the loop this is the only check that spans switches. The dictionary is
                // still returned alongside the error.
                err = new CyErr(callaliotoolresource.exportRequiresProject);
            }

            return optionsDictionary;
        }

        /// <summary>
        /// Records a switch that takes no value with the marker yes. A second occurrence reports a
        /// multiple-instance error through the message manager, naming the typed tag.
        /// </summary>
        private static CyErr AddOptionZeroParam(String tag, String key, CyDictionary<String, String> optionsDictionary)
        {
            if (optionsDictionary.ContainsKey(key))
            {
                mgr.MultipleInstances(MyApp.MessageManager, MyApp.ExecutableName, tag);
                return new CyErr(callaliotoolresource.multipleInstances);
            }

            optionsDictionary.Add(key, "yes");

            return CyErr.Ok;
        }

        /// <summary>
        /// index must already point at the value, one past the switch. An index at or past the end
        /// means the switch came last; this is reported as a missing parameter before the duplicate
        /// check runs.
        /// </summary>
        private static CyErr AddOptionOneParam(String tag, String key, int index, String[] args, CyDictionary<String, String> optionsDictionary)
        {
            if (index >= args.Length)
            {
                mgr.MissingParameter(MyApp.MessageManager, MyApp.ExecutableName, tag);
                return new CyErr(callaliotoolresource.missingParameter);
            }
            if (optionsDictionary.ContainsKey(key))
            {
                mgr.MultipleInstances(MyApp.MessageManager, MyApp.ExecutableName, tag);
                return new CyErr(callaliotoolresource.multipleInstances);
            }

            // The argument is stored exactly as typed with no validation. A value that looks like
            // another switch, such as -build right after -t, is taken as the toolchain.
            optionsDictionary.Add(key, args[index]);

            return CyErr.Ok;
        }

        /// <summary>
        /// Used for the second value of two-value switches, and has no duplicate check. A repeat of
        /// the whole switch is caught earlier, because its first key already exists when
        /// AddOptionOneParam runs.
        /// </summary>
        private static CyErr AddOptionAdditionalParam(String tag, String key, int index, String[] args, CyDictionary<String, String> optionsDictionary)
        {
            if (index >= args.Length)
            {
                mgr.MissingParameter(MyApp.MessageManager, MyApp.ExecutableName, tag);
                return new CyErr(callaliotoolresource.missingParameter);
            }

            optionsDictionary.Add(key, args[index]);

            return CyErr.Ok;
        }

        /// <summary>
        /// Writes the usage summary and per-option descriptions to the console. The executable name
        /// comes from the running path without its extension, and the product name fills the -ver
        /// description.
        /// </summary>
        public static void DisplayHelp()
        {
            Console.WriteLine();

            Console.Write("{0} ", Path.GetFileNameWithoutExtension(Application.ExecutablePath));
            Console.WriteLine("[-h] [-ver] [-wrk <workspace_name>] [-clean] [-build] [-rebuild]");
            Console.WriteLine("[-archive <archive_level> <archive_as_zip>] [-t <toolchain>] [-c <config>]");
            Console.WriteLine("[-p <TopProject>] [-n <TopDesign>] [-d <selectedDev>]");
            Console.WriteLine("[-m <paramsFile>] [-import <Source_Project> <Source_Component>]");
            Console.WriteLine("[-rename <component_name> <new_name>] [-delete <component_name>]");
            Console.WriteLine("[-exclude <component_name>] [-l <NewPrjName>]");
            Console.WriteLine("[-s] [-v <visibility>] [-prj <Target_Project>] [-cmp <Target_Component>]");
            Console.WriteLine("[-addprj <prj_path>] [-cp <path>] [-con <Target_Project>] [-batch <file_name>]");
            Console.WriteLine("[-updateComp <source_project> <source_component>] [-updatePrj <source_project>]");
            Console.WriteLine("[-updateInst] [-updateDWInst] [-forceWrite] [-noCustBuild] [-noRefresh]");
            Console.WriteLine("[-ol <compiler optimization level>] [-warn <High|Low|None>]");
            Console.WriteLine("[-buildPreCompCust <Project>] [-updateInstIfNeeded]");
            Console.WriteLine("[-ignoreDepsWarning] [-allowIllegalUpdates] [-export <IDE>] [-pdlPath <path>]");

            Console.WriteLine();
            Console.WriteLine("The following options are tool wide:");
            Console.WriteLine("     -h       Displays this help message");
            Console.WriteLine("     -ver     Displays the version and build number of {0}", Application.ProductName);

            Console.WriteLine();
            Console.WriteLine("The following options apply to the chosen workspace:");
            Console.WriteLine("     -wrk, -w Specifies the workspace to be used");
            Console.WriteLine("     -prj     Specifies the target project on which all the command line");
            Console.WriteLine("              options will be targeted. In case target project is not");
            Console.WriteLine("              specified, Top Project of the workspace becomes the target");
            Console.WriteLine("              project");
            Console.WriteLine("     -p       Sets the Top Project in the workspace");
            Console.WriteLine("     -cmp, -o Specifies the target component on which all the library options");
            Console.WriteLine("              will be targeted. In case target component is not specified,");
            Console.WriteLine("              the Top Block of the Target Project becomes the Target Component");
            Console.WriteLine("     -addprj  Adds an existing project <prj_path> to the workspace");
            Console.WriteLine("     -l       Adds a new empty library project with name <NewPrjName> to the ");
            Console.WriteLine("              workspace");
            Console.WriteLine("     -d       Sets the selected device of projects to be built");
            Console.WriteLine("     -cp      Copies the entire workspace to the location specified by");
            Console.WriteLine("              <path>, all command line options will act on the copy created");

            Console.WriteLine();
            Console.WriteLine("The following four options target the entire workspace unless the");
            Console.WriteLine("target project is set with -prj:");
            Console.WriteLine("     -clean   Cleans the workspace/project");
            Console.WriteLine("     -build   Builds the workspace/project");
            Console.WriteLine("     -rebuild Rebuilds the workspace/project");
            Console.WriteLine("     -archive Archives the workspace/project with different archiver levels");
            Console.WriteLine("              (complete/typical), and as zip or nozip");

            Console.WriteLine();
            Console.WriteLine("The following options apply to the target project:");
            Console.WriteLine("     -t       Sets the tool chain the action should use (Keil, ARM etc.)");
            Console.WriteLine("     -c       Sets configuration the action should use (Debug, Release)");
            Console.WriteLine("     -ol      Sets compiler optimization level");
            Console.WriteLine("     -warn    Sets compiler warning level");
            Console.WriteLine("     -n       Sets the Top Design of the Top Project");
            Console.WriteLine("     -m       Parameters file that will override the default parameter values");
            Console.WriteLine("              of the schematic in the TopDesign of the Top Project");
            Console.WriteLine("     -import  Imports the Source Component from the Source Project into the  ");
            Console.WriteLine("              target project of the workspace");
            Console.WriteLine("     -rename  Renames component_name in target project of the workspace to   ");
            Console.WriteLine("              new_name");
            Console.WriteLine("     -delete  Deletes component from the disc");
            Console.WriteLine("     -exclude Excludes component from the target project of the workspace");
            Console.WriteLine("     -s       Lists the external dependencies of the target project");
            Console.WriteLine("     -v       Sets the visibility of the target component to true/false");
            Console.WriteLine("     -con     Checks the consistency of the target project of the workspace");
            Console.WriteLine("     -batch   Reads a file containing a series of commands, one on each line.");
            Console.WriteLine("              Executes the commands one by one. When batch option is used, all");
            Console.WriteLine("              other optional switches are ignored");
            Console.WriteLine(" -updateComp  Updates a component in the Target Project from the source project");
            Console.WriteLine(" -updatePrj   Updates the Target Project from the Source Project");
            Console.WriteLine(" -updateInst  Updates the instances on the schematic with the latest components");
            Console.WriteLine(" -forceWrite  Makes read-only files writable and then makes the change");
            Console.WriteLine(" -noCustBuild Delay building of customizer DLLs until the end (e.g., during");
            Console.WriteLine("              imports)");
            Console.WriteLine(" -noRefresh   Disable updates from the refresh manager (Use with extreme care)");
            Console.WriteLine(" -buildPreCompCust Build customizer for a project");
            Console.WriteLine(" -updateDWInst Updates the design-wide instances with the latest components");
            Console.WriteLine("-updateInstIfNeeded Update instances to minimum valid version");
            Console.WriteLine("-ignoreDepsWarning Suppress SystemDepNotFoundOnDisk warning while building");
            Console.WriteLine("                   primitives");
            Console.WriteLine("-allowIllegalUpdates Allows updating instances to latest version, even if illegal");
            Console.WriteLine("     -export  Exports the project to the target IDE. Valid targets are EWA, Eclipse and uVision");
            Console.WriteLine("-generateDescFiles       For all specified projects that have 'Generate description files' ");
            Console.WriteLine("                         enabled, generates the description files.");
            Console.WriteLine("-verifyDescFileEnabled   Verifies that all specified projects have 'Generate description files' enabled.");
            Console.WriteLine("-verifyDescFileContents  Verifies that all specified projects (that have 'Generate description ");
            Console.WriteLine("                         files' enabled) have generated files that are in-sync with the current");
            Console.WriteLine("                         version of their source files.");
            Console.WriteLine("     -pdlPath Sets the path to the PDL file for the project");
        }

        /// <summary>
        /// Copies a container's files to copyLocation and reports problems through err instead of
        /// throwing.
        /// </summary>
        public static void CopyAll(LanlaToBaseContainer container, String copyLocation, out CyErr err)
        {
            err = CyErr.Ok;
            var usedTargetPaths = new List<String>();
            var sourceAndTargetPaths = new Dictionary<string, string>();
            var filesNotToZip = new LanlaToBaseContainer[0];

            try
            {
                // make sure only files not found have to be moved
                var sourceAndTargetPathsUpdated = new List<String>();
                sourceAndTargetPathsUpdated.Add(container.VirtualDirectoryName);
                // Uses the Complete archiver level, unlike the Typical default of the archive
                // action.
                err = container.GetArchivingPaths(container.VirtualDirectoryName, copyLocation, false, CyArchiverLevel.Complete, ref sourceAndTargetPaths, sourceAndTargetPathsUpdated);
                if (err.IsOk)
                {
                    // filesNotToZip is an empty array, so the copy is given no exclusion list.
                    err = LanlaToArchivingCommon.CreateCopyArchive(sourceAndTargetPaths, filesNotToZip, ref usedTargetPaths);
                }

                // Paths left in usedTargetPaths after the copy are reported as missing files while
                // err stays Ok. Example: paths A and B produce a newline, then A, a newline, B and
                // a final newline.
                if (err.IsOk && usedTargetPaths.Count > 0)
                {
                    String missingFiles = Environment.NewLine;
                    foreach (String missingFile in usedTargetPaths)
                    {
                        missingFiles += missingFile + Environment.NewLine;
                    }
                    mgr.CopySucceededWithMissingFiles(MyApp.MessageManager, missingFiles);
                }
            }
            catch (Exception exp)
            {
                // Any exception during path collection or copying is wrapped in the returned
                // error, and the method returns without a message.
                err = new CyErr(exp);
                return;
            }
        }

        #endregion

        #region Properties

        private static CyApp MyApp
        {
            // Fetched on every access, so messages and the executable name come from whichever
            // application is current at call time.
            get { return CyApp.GetCurrentApp(); }
        }

        #endregion
    }
}
