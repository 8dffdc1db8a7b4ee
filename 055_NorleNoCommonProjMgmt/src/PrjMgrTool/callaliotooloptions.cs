/*
 * Turns the project-manager tool's command-line tokens into a dictionary of named settings, prints
 * the tool's usage text, and copies every file of a container to another location. ParseArgs reads
 * the tokens once from left to right. For each recognised switch it passes the current index to
 * one of three helpers, which check that a value is present, reject a repeated switch and store
 * the entry under one of the key constants declared at the top. The first failing switch stops the
 * walk. Each error is reported twice: a message goes through mgr to the application's message
 * manager, and a CyErr is handed back to the caller. CopyAll builds a map of source to destination
 * files from the container, copies them, and reports any files it could not find.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.ProjMgmt.PrjMgrTool
{
    /// <summary>
    /// Holds only static members and keeps no state between calls, so ParseArgs, DisplayHelp and
    /// CopyAll need no setup before use.
    /// </summary>
    public static class CallaLioToolOptions
    {
        /// <summary>
        /// Each constant is the dictionary key under which ParseArgs stores a switch's value, or
        /// "yes" for a switch without a value. Several switches can share one key: -w and -wrk both
        /// store under fileNameKey.
        /// </summary>
        public const string fileNameKey = "fileName";
        public const string buildKey = "build";
        public const string cleanKey = "clean";
        public const string rebuildKey = "rebuild";
        public const string apigenKey = "apigen";
        public const string archiveKey = "archive";
        public const string archiveZipKey = "archiveZip";
        public const string toolchainKey = "toolchain";
        public const string configKey = "config";
        public const string deviceKey = "device";
        public const string compilerOptimizationKey = "compilerOptimization";
        public const string compilerWarningKey = "compilerWarningLevel";
        public const string topDesignKey = "topDesign";
        public const string topProjectKey = "topProject";
        public const string paramsFileKey = "paramsFileName";
        public const string sourceProjectKey = "sourceProject";
        public const string sourceComponentKey = "sourceComponent";
        public const string deleteItemKey = "deleteItem";
        public const string excludeItemKey = "excludeItem";
        public const string renameItemKey = "renameItem";
        public const string newItemNameKey = "newItemName";
        /// <summary>
        /// Stored by -l with the name of the new library project that follows it.
        /// </summary>
        public const string emptyLibraryKey = "newLibraryName";
        public const string extDepsKey = "extDeps";
        public const string visibilityKey = "isVisible";
        public const string targetComponentKey = "targetComponent";
        public const string targetProjectKey = "targetProject";
        public const string copyKey = "copyLocation";
        public const string addProjectKey = "addProject";
        /// <summary>
        /// Set to "yes" by -con. The parser reads no value token for that switch.
        /// </summary>
        public const string libConsistencyKey = "libConsistency";
        public const string batchFileKey = "batchFile";
        /// <summary>
        /// Filled by -updateInst. Its stored value is the switch text itself, not "yes".
        /// </summary>
        public const string updateAllCompLatestKey = "updateAllCompLatest";
        public const string updateAllDWCompLatestKey = "updateAllDWCompLatest";
        public const string updateAllCompIfNeededKey = "updateAllCompIfNeeded";
        public const string updateCompKey = "updateComp";
        /// <summary>
        /// This key and the next are filled together by -updateComp: first the source project, then
        /// the token after it.
        /// </summary>
        public const string updateCompSourcePrjKey = "updateCompSrcPrj";
        public const string updateCompSourceCompKey = "updateCompSrcComp";
        public const string updateProjectKey = "updatePrj";
        /// <summary>
        /// This key and autoSelFull are both set to "yes" by the single switch -.fasautosel=full.
        /// </summary>
        public const string autoSel = "autoSel";
        public const string autoSelFull = "autoSelFull";
        public const string forceWriteKey = "forceWrite";
        public const string noCustBuildKey = "noCustBuild";
        public const string noRefreshKey = "noRefreshMgr";
        public const string buildPreCompCustKey = "buildPreCompCust";
        public const string exportKey = "export";
        public const string exportProjectKey = "exportProject";
        public const string allowIllegalUpdates = "allowIllegalUpdates";
        public const string generateDescFilesKey = "generateDescFiles";
        public const string verifyDescFileEnabledKey = "verifyDescFileEnabled";
        public const string verifyDescFileContentsKey = "verifyDescFileContents";
        /// <summary>
        /// Filled by -mpngenerate. An optional following "-outdir &lt;dir&gt;" pair fills
        /// outputDirectoryKey.
        /// </summary>
        public const string mpngenerateKey = "mpngenerate";
        public const string outputDirectoryKey = "outputDirectory";
        public const string pdlPathKey = "pdlPath";

        #region params and flags
        /// <summary>
        /// Looks up the current application on every access instead of caching it. It supplies the
        /// message manager and the executable name passed to each mgr report.
        /// </summary>
        static CyApp MyApp
        {
            get { return CyApp.GetCurrentApp(); }
        }

        /// <summary>
        /// Returns the parsed settings and sets err. On failure, the dictionary holds only the
        /// settings stored before the failing switch, so check err before using it. Example: tokens
        /// "-w ws -build" give {fileName: ws, build: yes} with err Ok. The token "-w" alone gives a
        /// missing-parameter error and an empty dictionary.
        /// </summary>
        public static CyDictionary<string, string> ParseArgs(IList<string> args, out CyErr err)
        {
            // err starts as Ok, so a list made only of switches that never assign err, such as
            // -noCustBuild, still ends Ok.
            err = CyErr.Ok;

            CyDictionary<string, string> argsDictionary = new CyDictionary<string, string>();
            // Only the first token is tested for -h or an empty list. A -h later in the list is
            // not a case below and falls to the invalid-option branch.
            if (args.Count == 0 || args[0] == @"-h")
            {
                err = new CyErr("No arguments passed");
                return argsDictionary;
            }
            else if (args[0] == "-ver")
            {
                // Prints a blank line and the product version, then ends the process with exit
                // code 0. The caller never gets control back, and any tokens after -ver are
                // ignored.
                Console.WriteLine();
                Console.WriteLine(Application.ProductVersion);
                Environment.Exit(0);
            }

            // Always true at this point, because an empty list has already returned above.
            if (args.Count > 0)
            {
                // i is declared outside the loop because the cases advance it to consume value
                // tokens, and the loop's own increment then steps past the last token consumed.
                // Example: for "-t ARM -build", the -t case moves i from 0 to 1 to read ARM, the
                // loop moves it to 2, and -build is read next.
                int i = 0;

                for (; i < args.Count; i++)
                {
                    // Tokens are compared as exact, case-sensitive strings, so "-Build" reaches
                    // the default branch.
                    switch (args[i])
                    {
                        case @"-w":
                        case @"-wrk":
                            {
                                // The spelling actually typed (-w or -wrk) is kept so that any
                                // error message names that spelling.
                                string tag = args[i];
                                // The value is whatever token comes next. Nothing checks that it
                                // does not start with '-', so "-w -build" stores "-build" as the
                                // workspace name and -build is never treated as a switch.
                                ++i;

                                err = AddOptionOneParam(tag, fileNameKey, i, args, argsDictionary);
                            }
                            break;
                        case @"-t":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-t", toolchainKey, i, args, argsDictionary);
                            }
                            break;
                        case @"-c":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-c", configKey, i, args, argsDictionary);
                            }
                            break;

                        case @"-d":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-d", deviceKey, i, args, argsDictionary);
                            }
                            break;

                        case "-rev":
                            {
                                // -rev consumes and discards the following token; nothing is
                                // stored. If -rev is the last token, i moves past the end and the
                                // loop stops.
                                ++i;
                            }
                            break;

                        case @"-ol":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-ol", compilerOptimizationKey, i, args, argsDictionary);
                            }
                            break;

                        case @"-warn":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-warn", compilerWarningKey, i, args, argsDictionary);
                            }
                            break;

                        case @"-n":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-n", topDesignKey, i, args, argsDictionary);
                            }
                            break;

                        case @"-p":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-p", topProjectKey, i, args, argsDictionary);
                            }
                            break;
                        case @"-m":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-m", paramsFileKey, i, args, argsDictionary);
                            }
                            break;
                        // -import takes two tokens: the source project, then the source component
                        // read by AddOptionAdditionalParam.
                        case @"-import":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-import", sourceProjectKey, i, args, argsDictionary);
                                if (!err.IsOk)
                                {
                                    // This break leaves only the switch statement, not the for
                                    // loop. The err test after the switch then returns.
                                    break;
                                }

                                // Other optional parameter
                                ++i;

                                // If the list ends after the source project, this returns a
                                // missing-parameter error, so in practice both tokens must be
                                // given.
                                err = AddOptionAdditionalParam(@"-import", sourceComponentKey, i, args, argsDictionary);
                            }
                            break;
                        case @"-exclude":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-exclude", excludeItemKey, i, args, argsDictionary);
                            }
                            break;
                        case @"-delete":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-delete", deleteItemKey, i, args, argsDictionary);
                            }
                            break;
                        case @"-rename":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-rename", renameItemKey, i, args, argsDictionary);
                                if (!err.IsOk)
                                {
                                    break;
                                }

                                // Other optional parameter
                                ++i;

                                err = AddOptionAdditionalParam(@"-rename", newItemNameKey, i, args, argsDictionary);
                            }
                            break;
                        case @"-l":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-l", emptyLibraryKey, i, args, argsDictionary);
                            }
                            break;
                        case @"-s":
                            {
                                // Takes no value. The next token is read as a switch on the
                                // following pass, and a repeated -s fails with a
                                // multiple-instances error.
                                err = AddOptionZeroParam(@"-s", extDepsKey, argsDictionary);
                            }
                            break;
                        case @"-prj":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-prj", targetProjectKey, i, args, argsDictionary);
                            }
                            break;
                        case @"-v":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-v", visibilityKey, i, args, argsDictionary);
                            }
                            break;
                        case @"-addprj":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-addprj", addProjectKey, i, args, argsDictionary);
                            }
                            break;
                        case @"-cp":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-cp", copyKey, i, args, argsDictionary);
                            }
                            break;
                        case @"-batch":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-batch", batchFileKey, i, args, argsDictionary);
                            }
                            break;
                        case "-cmp":
                        case "-o":
                            {
                                // -cmp and -o share this case and both store under
                                // targetComponentKey. tag keeps the spelling used for messages.
                                string tag = args[i];
                                ++i;

                                err = AddOptionOneParam(tag, targetComponentKey, i, args, argsDictionary);
                            }
                            break;
                        case @"-con":
                            {
                                // -con reads no value here, so a project name typed after it is
                                // checked as a switch and falls to the invalid-option branch.
                                err = AddOptionZeroParam(@"-con", libConsistencyKey, argsDictionary);
                            }
                            break;
                        case @"-archive":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-archive", archiveKey, i, args, argsDictionary);
                                if (!err.IsOk)
                                {
                                    break;
                                }

                                // Other optional parameter
                                ++i;

                                // The second -archive token, the zip choice, is stored under
                                // archiveZipKey.
                                err = AddOptionAdditionalParam(@"-archive", archiveZipKey, i, args, argsDictionary);
                            }
                            break;
                        case @"-clean":
                            {
                                err = AddOptionZeroParam(@"-clean", cleanKey, argsDictionary);
                            }
                            break;
                        case @"-build":
                            {
                                err = AddOptionZeroParam(@"-build", buildKey, argsDictionary);
                            }
                            break;
                        case @"-rebuild":
                            {
                                err = AddOptionZeroParam(@"-rebuild", rebuildKey, argsDictionary);
                            }
                            break;

                        case @"-apigen":
                            {
                                err = AddOptionZeroParam(@"-apigen", apigenKey, argsDictionary);
                            }
                            break;

                        case @"-.fasautosel=full":
                            {
                                // Before adding its two keys, this case reports a
                                // multiple-instances error naming itself if -rebuild was seen
                                // earlier in the list.
                                if (argsDictionary.ContainsKey(rebuildKey))
                                {
                                    mgr.MultipleInstances(MyApp.MessageManager, MyApp.ExecutableName, "-.fasautosel=full");
                                    err = new CyErr(callaliotoolresource.multipleInstances);
                                    break;
                                }
                                argsDictionary.Add(autoSel, "yes");
                                argsDictionary.Add(autoSelFull, "yes");
                            }
                            break;

                        case @"-noCustBuild":
                            {
                                // -noCustBuild and -noRefresh add their key directly, without the
                                // repeat check in AddOptionZeroParam.
                                argsDictionary.Add(noCustBuildKey, "yes");
                            }
                            break;
                        case @"-noRefresh":
                            {
                                argsDictionary.Add(noRefreshKey, "yes");
                            }
                            break;
                        case @"-buildPreCompCust":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-buildPreCompCust", buildPreCompCustKey, i, args, argsDictionary);
                            }
                            break;
                        case @"-updateInst":
                            {
                                // Has its own repeat check. Because i still points at the switch,
                                // the value stored is the text "-updateInst".
                                if (argsDictionary.ContainsKey(updateAllCompLatestKey))
                                {
                                    mgr.MultipleInstances(MyApp.MessageManager, MyApp.ExecutableName, "-updateInst");
                                    err = new CyErr(callaliotoolresource.multipleInstances);
                                    break;
                                }
                                else
                                    argsDictionary.Add(updateAllCompLatestKey, args[i]);
                            }
                            break;
                        case @"-updateInstIfNeeded":
                            {
                                err = AddOptionZeroParam(@"-updateInstIfNeeded", updateAllCompIfNeededKey, argsDictionary);
                            }
                            break;
                        case @"-updateDWInst":
                            {
                                err = AddOptionZeroParam(@"-updateDWInst", updateAllDWCompLatestKey, argsDictionary);
                            }
                            break;
                        case @"-allowIllegalUpdates":
                            {
                                err = AddOptionZeroParam(@"-allowIllegalUpdates", allowIllegalUpdates, argsDictionary);
                            }
                            break;
                        case @"-generateDescFiles":
                            {
                                err = AddOptionZeroParam(@"-generateDescFiles", generateDescFilesKey, argsDictionary);
                            }
                            break;

                        case @"-verifyDescFileEnabled":
                            {
                                err = AddOptionZeroParam(@"-verifyDescFileEnabled", verifyDescFileEnabledKey, argsDictionary);
                            }
                            break;

                        case @"-verifyDescFileContents":
                            {
                                err = AddOptionZeroParam(@"-verifyDescFileContents", verifyDescFileContentsKey, argsDictionary);
                            }
                            break;

                        case @"-.showalldwcomps":
                            {
                                // continue skips the err test at the bottom of the loop. err still
                                // holds Ok from the previous pass, because any failure returns
                                // before the loop goes on.
                                continue;
                            }
                        case @"-forceWrite":
                            {
                                err = AddOptionZeroParam(@"-forceWrite", forceWriteKey, argsDictionary);
                            }
                            break;
                        case "-updateComp":
                            {
                                ++i;

                                // -updateComp needs a source project and then reads the source
                                // component token.
                                err = AddOptionOneParam(@"-updateComp", updateCompSourcePrjKey, i, args, argsDictionary);
                                if (!err.IsOk)
                                {
                                    break;
                                }
                                // Other optional parameter
                                ++i;

                                err = AddOptionAdditionalParam(@"-updateComp", updateCompSourceCompKey, i, args, argsDictionary);
                            }
                            break;
                        case "-updatePrj":
                            {
                                ++i;

                                err = AddOptionOneParam(@"-updatePrj", updateProjectKey, i, args, argsDictionary);
                            }
                            break;
                        case "-export":
                            {
                                // The switch text is kept as the tag for messages before i moves
                                // to the IDE name.
                                string tag = args[i];
                                ++i;

                                err = AddOptionOneParam(tag, exportKey, i, args, argsDictionary);
                            }
                            break;
                        case "-mpngenerate":
                            {
                                // i is not advanced before this call, so the stored value is
                                // args[i], which is the switch token "-mpngenerate" itself.
                                err = AddOptionOneParam(@"-mpngenerate", mpngenerateKey, i, args, argsDictionary);
                                if (!err.IsOk) break;

                                // Looks ahead one token without consuming it. Unless the next
                                // token is exactly "-outdir", nothing more is read and that token
                                // is parsed as a switch on the next pass.
                                if ((i + 1 < args.Count) && (args[i + 1] == "-outdir"))
                                {
                                    ++i;
                                    // The first ++i moves onto "-outdir" and the pre-increment in
                                    // the call moves onto the directory. Example: for
                                    // "-mpngenerate -outdir out", i goes 0 → 1 → 2, "out" is
                                    // stored under outputDirectoryKey, and the loop resumes at 3.
                                    err = AddOptionAdditionalParam("-outdir", outputDirectoryKey, ++i, args, argsDictionary);
                                }
                            }
                            break;
                        case "-pdlPath":
                            {
                                // The post-increment reads the switch token and leaves i on the
                                // path token, which AddOptionOneParam then reads.
                                string tag = args[i++];
                                err = AddOptionOneParam(@"-pdlPath", pdlPathKey, i, args, argsDictionary);
                            }
                            break;
                        case "-ignoreDepsWarning":
                            {
                                // The switch is accepted and nothing is stored for it.
                                break;
                            }
                        default:
                            {
                                // Every unrecognised token reaches this branch. That includes a
                                // value typed after a switch that takes none, which is reported as
                                // an invalid option under its own text.
                                mgr.InvalidOption(MyApp.MessageManager, MyApp.ExecutableName, args[i]);
                                err = new CyErr(callaliotoolresource.invalidOption);
                                break;
                            }
                    }

                    if (err.IsNotOk)
                    {
                        // The first failure ends parsing, and the caller receives whatever was
                        // stored before it.
                        return argsDictionary;
                    }
                }
            }

            // Check for commands that need optional parameters
            if (argsDictionary.ContainsKey(exportKey) && !argsDictionary.ContainsKey(targetProjectKey))
            {
                // Checked only after all tokens are read, so -prj may come before or after
                // -export. The dictionary is still returned along with the error.
                err = new CyErr(callaliotoolresource.exportRequiresProject);
            }

            return argsDictionary;
        }

        /// <summary>
        /// Records a switch that takes no value by storing "yes" under key. A second occurrence is
        /// reported using the switch's own spelling, and the dictionary is left unchanged.
        /// </summary>
        static CyErr AddOptionZeroParam(string tag, string key, CyDictionary<string, string> optionsDictionary)
        {
            if (optionsDictionary.ContainsKey(key))
            {
                mgr.MultipleInstances(MyApp.MessageManager, MyApp.ExecutableName, tag);

                return new CyErr(callaliotoolresource.multipleInstances);
            }

            // The value is always "yes", so callers can test for presence of the key alone.
            optionsDictionary.Add(key, "yes");
            return CyErr.Ok;
        }

        /// <summary>
        /// index is the position the caller has already advanced to, the token expected to hold the
        /// value. The missing-value check runs before the repeat check, so a repeated switch at the
        /// very end of the list yields a missing-parameter error rather than a multiple-instances
        /// error.
        /// </summary>
        static CyErr AddOptionOneParam(string tag, string key, int index, IList<string> args, CyDictionary<string, string> optionsDictionary)
        {
            // True when the switch was the last token, because the caller has already moved index
            // one past it.
            if (index >= args.Count)
            {
                mgr.MissingParameter(MyApp.MessageManager, MyApp.ExecutableName, tag);

                return new CyErr(callaliotoolresource.missingParameter);
            }

            // The first value wins. A later repeat is rejected and does not overwrite it.
            if (optionsDictionary.ContainsKey(key))
            {
                mgr.MultipleInstances(MyApp.MessageManager, MyApp.ExecutableName, tag);

                return new CyErr(callaliotoolresource.multipleInstances);
            }
            optionsDictionary.Add(key, args[index]);

            return CyErr.Ok;
        }

        /// <summary>
        /// Stores the second token of a two-value switch. It has no repeat check of its own because
        /// each call in ParseArgs follows a successful AddOptionOneParam for the same switch, and
        /// that call's repeat check already rules out a second occurrence.
        /// </summary>
        static CyErr AddOptionAdditionalParam(string tag, string key, int index, IList<string> args, CyDictionary<string, string> optionsDictionary)
        {
            if (index >= args.Count)
            {
                mgr.MissingParameter(MyApp.MessageManager, MyApp.ExecutableName, tag);

                return new CyErr(callaliotoolresource.missingParameter);
            }

            optionsDictionary.Add(key, args[index]);

            return CyErr.Ok;
        }

        /// <summary>
        /// Writes fixed usage text to the console. It does not read the switch table in ParseArgs,
        /// so a switch added there appears here only if its line is written in by hand.
        /// </summary>
        public static void DisplayHelp()
        {
            Console.WriteLine();
            // Write rather than WriteLine keeps the program name on the same line as the first
            // group of switches. The name is taken from the running executable's path without its
            // extension.
            Console.Write("{0} ", Path.GetFileNameWithoutExtension(Application.ExecutablePath));
            Console.WriteLine("[-h] [-ver] [-wrk <workspace_name>] [-clean] [-build] [-rebuild] [-apigen]");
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
            // Names the product from the application's metadata rather than from a fixed string.
            Console.WriteLine(string.Format("     -ver     Displays the version and build number of {0}", Application.ProductName));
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
            Console.WriteLine("     -apigen  Generate APIs for the workspace/project");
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


        #endregion

        #region copy

        /// <summary>
        /// Copies every file the container reports at the Complete archiving level to copyLocation.
        /// The outcome is returned in err, and files that could not be found are listed to the user
        /// without turning err into a failure.
        /// </summary>
        public static void CopyAll(LanlaToBaseContainer container, string copyLocation, out CyErr err)
        {
            err = CyErr.Ok;

            // Remember list of missing files, display later
            List<string> missingFiles = new List<string>();

            Dictionary<string, string> srcToDstFilesMap = new Dictionary<string, string>();
            // An empty exclusion list, so no project is left out of the copy.
            LanlaToBaseContainer[] prjsToExclude = new LanlaToBaseContainer[] { };

            try
            {
                List<string> extraSrcFiles = new List<string>();
                // Fills srcToDstFilesMap with source paths mapped to destinations under
                // copyLocation, starting from the container's virtual directory name.
                err = container.GetArchivingPaths(container.VirtualDirectoryName, copyLocation, false,
                                              CyArchiverLevel.Complete, ref srcToDstFilesMap, extraSrcFiles);

                if (err.IsOk)
                {
                    // Runs only if building the map succeeded. It fills missingFiles with the
                    // entries it could not find.
                    err = Common.LanlaToArchivingCommon.CreateCopyArchive(srcToDstFilesMap, prjsToExclude, ref missingFiles);
                }

                if (err.IsOk)
                {
                    // The missing-file message is shown only when the copy itself reported success
                    // and at least one file was missing.
                    if (missingFiles.Count > 0)
                    {
                        // Starts with a newline so the list begins on its own line. Example:
                        // missing files a and b give "\na\nb\n".
                        string missingFilesFormattedFinalMsg = Environment.NewLine;

                        foreach (string missingItem in missingFiles)
                        {
                            // Appends each missing path followed by a newline, one per line.
                            missingFilesFormattedFinalMsg = missingFilesFormattedFinalMsg + missingItem + Environment.NewLine;
                        }

                        // showing list only if file is missing
                        mgr.CopySucceededWithMissingFiles(MyApp.MessageManager, missingFilesFormattedFinalMsg);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from mapping or copying becomes a CyErr, so callers see failures
                // only through err and never as a thrown exception.
                err = new CyErr(e);
            }
        }
    }
    #endregion

}
