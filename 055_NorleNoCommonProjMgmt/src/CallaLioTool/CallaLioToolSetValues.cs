/*
 * Applies command-line options to a loaded workspace. ProcessCommands walks the keys of an options
 * dictionary and hands each recognized key to a handler. The handler resolves its project, checks
 * the option value and changes the project model or files on disk; processing stops at the first
 * handler that returns an error. Most handlers report problems through calls on mgr and return a
 * CyErr built from the matching callaliotoolresource text. Project saves are deferred: handlers
 * record projects in m_projectsToSave with merged forceWrite and autoSel flags, and only SaveAll
 * writes them, while ProcessCommands saves the workspace itself when it reports being modified.
 * Other paths replace components or whole projects that differ from a source copy, update
 * component instance versions, regenerate or verify description files, and override instance
 * parameters from a text file.
 */
using NorleNo.Common.Base;
using System;
using System.IO;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using System.Text;
using System.Collections.Generic;
using NorleNo.Common.ProjMgmt.Toolchains;
using NorleNo.Common.ProjMgmt.Common;
using NorleNo.Common.ProjMgmt.Library.ComponentState;
using NorleNo.CyAutomation;
using NorleNo.Gde.Common;
using System.ComponentModel;
using System.Globalization;
using System.Collections;

namespace NorleNo.Common.ProjMgmt.PrjMgrTool
{
    public class CallaLioToolSetValues
    {
        /// <summary>
        /// Projects waiting for SaveAll, one entry per project object, so several commands that
        /// touch the same project produce a single save whose flags are merged by
        /// QueueProjectToSave.
        /// </summary>
        private readonly Dictionary<LanlaToProject, SaveData> m_projectsToSave = new Dictionary<LanlaToProject, SaveData>();
        /// <summary>
        /// File names that UpdateProject looks up by display name in both projects when deciding
        /// whether a project must be replaced.
        /// </summary>
        private const string MAIN_FILE = "main.c";
        private const string DEVICE_FILE = "device.h";
        /// <summary>
        /// Only the member names matter: the ToString of each member is the text SetConfig compares
        /// the config option against, ignoring case.
        /// </summary>
        private enum BuildConfig
        {
            DEBUG = 0,
            RELEASE = 1
        }
        /// <summary>
        /// Chooses how GetDesiredVersion picks a component version. OLDEST_IN_MAJOR_VERSION and
        /// MIN_VALID share one selection rule there, but MIN_VALID returns early and keeps the
        /// current version when it is still available.
        /// </summary>
        private enum UpdateType
        {
            NEWEST = 0,
            NEWEST_IN_MAJOR_VERSION = 1,
            OLDEST = 2,
            OLDEST_IN_MAJOR_VERSION = 3,
            MIN_VALID = 4
        }
        /// <summary>
        /// The member names give the accepted isVisible values TRUE and FALSE, matched ignoring
        /// case; the numeric values are not used.
        /// </summary>
        private enum VisibilityValue
        {
            TRUE = 0,
            FALSE = 1
        }
        /// <summary>
        /// Per-project save flags, merged by QueueProjectToSave and read by SaveProject.
        /// </summary>
        private class SaveData
        {
            /// <summary>
            /// Becomes true once any queuing command carried forceWrite=yes, and then lets
            /// SaveProject write a project whose file is read-only.
            /// </summary>
            public bool ForceSave = false;
            /// <summary>
            /// Starts true and stays true only while every queuing command carried autoSel;
            /// SaveProject calls Save only when it has become false.
            /// </summary>
            public bool AutoDevSel = true;
        }

        /// <summary>
        /// Accepted warning-level words for compilerWarningLevel, matched after upper-casing the
        /// option. For the DP8051 Keil toolchain they are turned into the numbers 2, 1 and 0 before
        /// being written.
        /// </summary>
        private const string WARNINGHIGH = "HIGH";
        private const string WARNINGLOW = "LOW";
        private const string WARNINGNONE = "NONE";

        #region  Methods

        /// <summary>
        /// Fetches the current application on every access. It is used for its message manager, its
        /// executable name and its graphical flag.
        /// </summary>
        private static CyApp MyApp
        {
            get { return CyApp.GetCurrentApp();  }
        }

        /// <summary>
        /// Runs one handler per recognized key, in the order the options dictionary enumerates its
        /// keys. Keys with no case here, such as targetProject, device, sourceComponent or
        /// newItemName, are read by the handlers instead. After the loop the workspace is saved if
        /// it reports modification, even when the loop stopped on an error; queued projects are not
        /// saved here.
        /// </summary>
        public CyErr ProcessCommands(LanlaToWrkspc workSpace, CyDictionary<string, string> optionsDictionary)
        {
            CyErr err = CyErr.Ok;
            // This check guards the whole run: with a bad targetProject no command is applied and
            // the workspace is not saved.
            if (optionsDictionary.ContainsKey("targetProject"))
            {
                //Output error in case target project is not found.
                GetTargetProject(workSpace, optionsDictionary, out err);
                if (err.IsNotOk)
                    return err; 
            }

            //Process commands in the desired order.
            foreach (string nextOption in optionsDictionary.Keys)
            {
                // Each case hands the whole dictionary to its handler, which pulls its own value
                // and any companion keys; for example sourceProject also needs sourceComponent,
                // and renameItem also needs newItemName.
                switch (nextOption)
                {
                    case "generateDescFiles":
						GenerateDescFiles(workSpace, optionsDictionary);
                        break;
                    case "verifyDescFileEnabled":
                        err = VerifyDescFileEnabled(workSpace, optionsDictionary);
                        break;
                    case "verifyDescFileContents":
                        err = VerifyDescFileContents(workSpace, optionsDictionary);
                        break;
                    case "newLibraryName":
                        err = CreateNewLibraryPrj(workSpace, optionsDictionary);
                        break; 	
                    case "addProject":
                        err = AddProjectToWorkspace(workSpace, optionsDictionary);
                        break;
                    case "toolchain":
                        SetToolchain(workSpace, optionsDictionary, out err);
                        break;
                    case "config":
                        SetConfig(workSpace, optionsDictionary, out err);
                        break;
                    case "compilerOptimization":
                        err = SetCompilerOptimizationLevel(workSpace, optionsDictionary);
                        break;
                    case "compilerWarningLevel":
                        SetCompilerWarningLevel(workSpace, optionsDictionary, out err);
                        break;
                    case "topProject":
                        SetTopProject(workSpace, optionsDictionary, out err);
                        break;
                    case "topDesign":
                        SetTopDesign(workSpace, optionsDictionary, out err);
                        break;
                    case "paramsFileName":
                        err = OverRideParams(workSpace, optionsDictionary);
                        break;
                    case "sourceProject":
                        ImportComponent(workSpace, optionsDictionary, out err);
                        break;
                    case "deleteItem":
                        DeleteItem(workSpace, optionsDictionary, out err);
                        break;
                    case "excludeItem":
                        ExcludeItem(workSpace, optionsDictionary, out err);
                        break;
                    case "renameItem":
                        RenameItem(workSpace, optionsDictionary, out err);
                        break;
                    case "extDeps":
                        err = ListExternalDependencies(workSpace, optionsDictionary);
                        break;
                    case "isVisible":
                        err = SetVisibility(workSpace, optionsDictionary);
                        break;
                    case "libConsistency":
                        CheckLibraryConsistency(workSpace, optionsDictionary, out err);
                        break;
                    // The three update keys share UpdateInstances and differ only in flags:
                    // design-wide components only with NEWEST, all components with NEWEST, and all
                    // components with MIN_VALID, which keeps a version that is still available.
                    case "updateAllDWCompLatest":
                        UpdateInstances(workSpace, optionsDictionary, false, true, UpdateType.NEWEST, out err);
                        break;
                    case "updateAllCompLatest":
                        UpdateInstances(workSpace, optionsDictionary, true, true, UpdateType.NEWEST, out err);
                        break;
                    case "updateAllCompIfNeeded":
                        UpdateInstances(workSpace, optionsDictionary, true, true, UpdateType.MIN_VALID, out err);
                        break;
                    case "updateCompSrcPrj":
                        UpdateComponent(workSpace, optionsDictionary, out err);
                        break;
                    case "updatePrj":
                        UpdateProject(workSpace, optionsDictionary, out err);
                        break;
                        // New nodes processing other commands should be placed at the end.
                    case "pdlPath":
                        // SetPDLLibrary returns the same error it writes to its out parameter, so
                        // both assignments to err agree.
                        err = SetPDLLibrary(workSpace, optionsDictionary, out err);
                        break; 
                }

                // Any handler error ends processing, so keys enumerated after the failing one are
                // never applied.
                if (err.IsNotOk)
                {
                    break;
                }
            }

            if (workSpace.IsModified)
            {
                // SaveWorkspace still refuses a read-only workspace file and skips the write when
                // autoSel is present.
                SaveWorkspace(workSpace, optionsDictionary);
            }
        
            return err;
        }

        /// <summary>
        /// Resolves the target project, which is required here, so a missing or unloaded name
        /// returns its error. Only when an export key is present does it hand the device string
        /// from that key, the workspace name and the project names to the automation proxy; without
        /// that key it returns Ok having done nothing.
        /// </summary>
        public CyErr ExportProject(LanlaToWrkspc workSpace, CyDictionary<string, string> optionsDictionary)
        {
            CyErr err = CyErr.Ok;

            // Target project is required.
            LanlaToProject targetProject = GetTargetProject(workSpace, optionsDictionary, out err);
            if (err.IsNotOK)
            {
                return err;
            }

            string prjDevice;
            if (optionsDictionary.TryGetValue("export", out prjDevice))
            {
                // The project's automation proxy is cast to the design-project automation type to
                // reach ExportPrj.
                CyAutoPmDsnPrj prjAutoExport = (CyAutoPmDsnPrj)targetProject.CreateAutomationPrjMgmtItemProxy();
                CyAutoPmIdeExportInfo inputInfo = new CyAutoPmIdeExportInfo(prjDevice, workSpace.VirtualName, targetProject.VirtualName, targetProject.VirtualDirectoryName);
                // The second argument is the negation of MyApp.IsGraphical, so it is true when the
                // application runs without a graphical interface.
                CyAutoErr autoErr = prjAutoExport.ExportPrj(inputInfo, !MyApp.IsGraphical);

                // Create error if automation failed to export project.
                if (autoErr.IsNotOK)
                {
                    // Only the message text of the automation error is carried over into the CyErr
                    // returned to the caller.
                    err = new CyErr(autoErr.Message);
                }
            }

            return err;
        }

        /// <summary>
        /// This method saves all the projects of the workspace that's being opened with the tool.
        /// </summary>
        public void SaveAll()
        {
            // Writes each project queued through QueueProjectToSave once, with the flags merged
            // over all the commands that touched it. SaveProject may still skip a project: a
            // read-only project file blocks the write unless forceWrite=yes was given, and a
            // project queued only by commands that carried autoSel is not saved.
            foreach (KeyValuePair<LanlaToProject, SaveData> nextProject in m_projectsToSave)
            {
                SaveProject(nextProject.Key, nextProject.Value);
            }
        }

        /// <summary>
        /// Resolves the toolchain name to a GUID and applies it either to the project named by
        /// targetProject or, without that key, to every PSoCExe item enumerated from the workspace.
        /// A current project is required before anything else, and the device named in
        /// unsupported-toolchain messages comes from that project unless a device key names another
        /// part.
        /// </summary>
        private void SetToolchain(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary, out CyErr err)
        {
            err = CyErr.Ok;

            // Target is not specified
            if (wrkSpc.CurrentProject == null)
            {
                // -t is the switch named in the incompatible-option message when no current
                // project has been set.
                mgr.IncomaptibleOption(MyApp.MessageManager, MyApp.ExecutableName, "-t");
                err = new CyErr(callaliotoolresource.incompatibleOption);
                return;
            }

            string toolchain;
            if (optionsDictionary.TryGetValue("toolchain", out toolchain))
            {
                if (wrkSpc.CurrentProject == null)
                {
                    mgr.TopProjNotFound(MyApp.MessageManager, MyApp.ExecutableName);
                    err = new CyErr(callaliotoolresource.topProjectNotFound);
                    return;
                }

                CyToolchainMgr toolChainMgr = CyToolchainMgr.GetAppPlugin();
                ICyDcCatalog dc = CyDcPlugin.GetAppPlugin().DeviceCatalog;
                // selectedDevice only feeds the part number printed in the unsupported-toolchain
                // messages; it is not passed to TrySetToolchainId.
                ICyDcDevice selectedDevice = (wrkSpc.CurrentProject as LanlaToProjectPSoCExe).SelectedDevice;
                if (optionsDictionary.ContainsKey("device"))
                {
                    string strPart;
                    if (optionsDictionary.TryGetValue("device", out strPart))
                    {
                        selectedDevice = dc.GetDevice(strPart);
                    }
                    // When the catalog returns no device for the given part string, the value is
                    // reported as an invalid option and nothing is changed.
                    if (selectedDevice == null)
                    {
                        mgr.InvalidOption(MyApp.MessageManager, MyApp.ExecutableName, strPart);
                        err = new CyErr(callaliotoolresource.invalidOption);
                        return;
                    }
                }

                Guid toolChainGuid = Guid.Empty;
                // GetToolChainGuidFromName fills toolChainGuid by ref and returns false for an
                // unknown name, which becomes an invalid-parameter error naming that name.
                if (toolChainMgr.GetToolChainGuidFromName(toolchain, ref toolChainGuid))
                {
                    if (optionsDictionary.ContainsKey("targetProject"))
                    {
                        // Error is reported in case target project is not found.
                        LanlaToProject targetProj = GetTargetProject(wrkSpc, optionsDictionary, out err);
                        if (err.IsNotOk)
                        {
                            return;
                        }
                        if (!targetProj.TrySetToolchainId(toolChainGuid))
                        {
                            mgr.UnsupportedToolchain(MyApp.MessageManager, MyApp.ExecutableName, toolchain, selectedDevice.PartNumber);
                            err = new CyErr(callaliotoolresource.unsupportedtoolchain);
                            return;
                        }
                    }
                    else
                    {
                        // Without targetProject, projects are updated one after another. The first
                        // one that rejects the GUID stops the loop, and projects already changed
                        // keep the new toolchain.
                        foreach (LanlaToItem nextItem in wrkSpc)
                        {
                            if (nextItem is LanlaToProjectPSoCExe)
                            {
                                if (!(nextItem as LanlaToProjectPSoCExe).TrySetToolchainId(toolChainGuid))
                                {
                                    mgr.UnsupportedToolchain(MyApp.MessageManager, MyApp.ExecutableName, toolchain, selectedDevice.PartNumber);
                                    err = new CyErr(callaliotoolresource.unsupportedtoolchain);
                                    return;
                                }
                            }
                        }
                    }
                }
                else
                {
                    mgr.InvalidParameter(MyApp.MessageManager, MyApp.ExecutableName, toolchain);
                    err = new CyErr(callaliotoolresource.invalidParameter);
                }
            }  
        }

        /// <summary>
        /// Parses the archive option as a CyArchiverLevel name, ignoring case. Enum.TryParse writes
        /// its out argument even on failure, so archiverLevel is overwritten with the enum's
        /// default value when the text is missing or unknown, and an invalid-parameter error is
        /// returned.
        /// </summary>
        public static void GetArchiverLevel(CyDictionary<string, string> optionsDictionary, ref CyArchiverLevel archiverLevel, out CyErr err)
        {
            err = CyErr.Ok;
            string archiveLevel;
            // A missing archive key leaves archiveLevel null, which TryParse rejects, so the key
            // is in effect required.
            optionsDictionary.TryGetValue("archive", out archiveLevel);
            if (!Enum.TryParse<CyArchiverLevel>(archiveLevel, true, out archiverLevel))
            {
                mgr.InvalidParameter(MyApp.MessageManager, MyApp.ExecutableName, archiveLevel);
                err = new CyErr(callaliotoolresource.invalidParameter);
            }
        }

        /// <summary>
        /// Maps archiveZip to copyInsteadOfZip: zip gives false and nozip gives true, both compared
        /// without regard to case. Any other text, including a missing key that leaves archiveLevel
        /// null, keeps copyInsteadOfZip unchanged and returns an invalid-parameter error.
        /// </summary>
        public static void GetArchiverZipLevel(CyDictionary<string, string> optionsDictionary, ref bool copyInsteadOfZip, out CyErr err)
        {
            err = CyErr.Ok;
            string archiveLevel;
            optionsDictionary.TryGetValue("archiveZip", out archiveLevel);
            if (string.Compare(archiveLevel, "zip", StringComparison.OrdinalIgnoreCase) == 0)
            {
                copyInsteadOfZip = false;
                return;
            }
            if (string.Compare(archiveLevel, "nozip", StringComparison.OrdinalIgnoreCase) == 0)
            {
                copyInsteadOfZip = true;
                return;
            }
            mgr.InvalidParameter(MyApp.MessageManager, MyApp.ExecutableName, archiveLevel);
            err = new CyErr(callaliotoolresource.invalidParameter);
        }

        /// <summary>
        /// Accepts the enum names DEBUG and RELEASE in any case and stores the names Debug or
        /// Release as the workspace's current configuration; for example config=release sets
        /// Release. The compiler-setting handlers build their CyBuildContext from this value, so
        /// config affects them only when its key is handled before theirs.
        /// </summary>
        private static void SetConfig(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary, out CyErr err)
        {
            err = CyErr.Ok;
            string config;
            if (optionsDictionary.TryGetValue("config", out config))
            {
                if (string.Equals(config, BuildConfig.DEBUG.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    wrkSpc.CurrentConfig = "Debug";
                }
                else if (string.Equals(config, BuildConfig.RELEASE.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    wrkSpc.CurrentConfig = "Release";
                }
                else
                {
                    mgr.InvalidParameter(MyApp.MessageManager, MyApp.ExecutableName, config);
                    err = new CyErr(callaliotoolresource.invalidParameter);
                }
            }
        }
        
        /// <summary>
        /// Checks the warning word against the project's current toolchain, then writes it into the
        /// General group of the compile settings for the workspace's current configuration.
        /// </summary>
        private void SetCompilerWarningLevel(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary, out CyErr err)
        {
            err = CyErr.Ok;
           
            string warnLevel = string.Empty;
            if (optionsDictionary.TryGetValue("compilerWarningLevel", out warnLevel))
            {
                // GetProject returns the targetProject match or, when that key is absent, the
                // workspace's current project without further checks.
                LanlaToProject project = GetProject(wrkSpc, optionsDictionary, out err);
                if (err.IsNotOk)
                {
                    return;
                }

                ICyToolChain toolchain = project.GetCurrentToolchain();
                string warningLevelName = string.Empty;
                
                // IsValidWarnLevel also supplies the setting name, which differs between
                // toolchains (WarningLevel versus Warning Level), so the same word is written
                // under a different key for each toolchain.
                if (!IsValidWarnLevel(toolchain, warnLevel, out warningLevelName))
                {
                    mgr.InvalidParameter(MyApp.MessageManager, MyApp.ExecutableName, warnLevel);
                    err = new CyErr(callaliotoolresource.invalidParameter);
                    return;
                }

                //put-up the value on the project
                try
                {
                    // The 8051 Keil toolchain takes numeric warning levels:
                    // HIGH, LOW and NONE map to 2, 1 and 0.
                    if (toolchain.GenericName == "DP8051 Keil Generic")
                    {
                        // Only this branch rewrites warnLevel. For ARM GCC the option text is
                        // written as the user typed it, for example low rather than LOW.
                        switch (warnLevel.ToUpper())
                        {
                            case WARNINGHIGH:
                                warnLevel = "2";
                                break;
                            case WARNINGLOW:
                                warnLevel = "1";
                                break;
                            case WARNINGNONE:
                                warnLevel = "0";
                                break;                                
                        }                    
                    }
                    
                    CyBuildContext buildContext = new CyBuildContext(project.CurrentToolchainContext, wrkSpc.CurrentConfig);
                    // SetValue reports failure through its return value, which becomes an error
                    // here; exceptions from building the context or the settings are caught below
                    // and turned into a CyErr as well.
                    if (!project.GetToolChainSettings(buildContext).CompileSettings.SetValue("General", warningLevelName, warnLevel))
                    {
                        err = new CyErr("Unable to set compiler warning level");
                        return;
                    }
                }
                catch (Exception e)
                {
                    err = new CyErr(e, e.Message);
                }
            }
        }

        /// <summary>
        /// Returns true only for HIGH, LOW or NONE, in any case, on the DP8051 Keil Generic or ARM
        /// GCC Generic toolchains, and sets warningLevelName to that toolchain's setting key. Any
        /// other word or toolchain returns false with warningLevelName left empty; for example NONE
        /// on ARM MDK Generic is rejected.
        /// </summary>
        private bool IsValidWarnLevel(ICyToolChain toolchain, string warnLevel, out string warningLevelName)
        {
            warningLevelName = string.Empty;
            switch (warnLevel.ToUpper())
            {
                case WARNINGHIGH:
                case WARNINGLOW:
                case WARNINGNONE:
                    if (toolchain.GenericName == "DP8051 Keil Generic")
                    {
                        warningLevelName = "WarningLevel";
                    }
                    else if (toolchain.GenericName == "ARM GCC Generic")
                    {
                        warningLevelName = "Warning Level";
                    }
                    else
                    {
                        return false;
                    }
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Follows the same flow as the warning-level handler, but the value goes into the
        /// Optimization group under the category chosen by IsValidOptLevel, and the option text is
        /// written unchanged.
        /// </summary>
        private CyErr SetCompilerOptimizationLevel(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary)
        {
            CyErr err = CyErr.Ok;

            string optLevel, category;
            if (optionsDictionary.TryGetValue("compilerOptimization", out optLevel))
            {
                LanlaToProject project = GetProject(wrkSpc, optionsDictionary, out err);
                if (err.IsNotOk)
                {
                    return err;
                }

                // Unlike the warning-level handler, the toolchain is looked up in the toolchain
                // manager by the ID held in the project's current toolchain context.
                ICyToolChain toolchain = CyToolchainMgr.GetAppPlugin().GetToolchain(project.CurrentToolchainContext.ToolchainID);

                if (!IsValidOptLevel(toolchain, optLevel, out category))
                {
                    mgr.InvalidParameter(MyApp.MessageManager, MyApp.ExecutableName, optLevel);
                    err = new CyErr(callaliotoolresource.invalidParameter);
                    return err;
                }

                //put-up the value on the project
                try
                {
                    // The build context pairs the project's toolchain context with the workspace's
                    // current configuration, so the setting is written only for that
                    // configuration, for example Debug after config=debug.
                    CyBuildContext buildContext = new CyBuildContext(project.CurrentToolchainContext, wrkSpc.CurrentConfig);
                    CyToolChainSettings toolChainSettings = project.GetToolChainSettings(buildContext);
                    toolChainSettings.CompileSettings.SetValue("Optimization", category, optLevel);
                }
                catch (Exception e)
                {
                    err = new CyErr(e, e.Message);
                }
            }
            return err;
        }

        /// <summary>
        /// Chooses the setting name from the toolchain and decides whether optLevel is acceptable.
        /// On DP8051 Keil Generic a whole number from 0 to 11 is taken as OptimizationLevel; any
        /// other text, including a number such as 12, falls through to OptimizationEmphasis. ARM
        /// GCC Generic and ARM MDK Generic both use Optimization Level, and other toolchains are
        /// rejected with an empty name.
        /// </summary>
        private bool IsValidOptLevel(ICyToolChain toolchain, string optLevel, out string optimizationLevelName)
        {
            bool is8051KeilToolchain = toolchain.GenericName == "DP8051 Keil Generic";
            bool isArmGCCToolchain = toolchain.GenericName == "ARM GCC Generic";
            bool isArmMDKToolchain = toolchain.GenericName == "ARM MDK Generic";

            int optValue;
            if (is8051KeilToolchain && int.TryParse(optLevel, out optValue))
            {
                optimizationLevelName = "OptimizationLevel";
                // Example: optLevel 9 on 8051 returns true here with OptimizationLevel. optLevel
                // 12 parses but fails the range, so the name is replaced below and the text goes
                // to the converter.
                if (optValue >= 0 && optValue <= 11) return true;
            }

            if (is8051KeilToolchain)
            {
                optimizationLevelName = "OptimizationEmphasis";
            }
            else if (isArmGCCToolchain)
            {
                optimizationLevelName = "Optimization Level";
            }
            else if (isArmMDKToolchain)
            {
                optimizationLevelName = "Optimization Level";
            }
            else
            {
                optimizationLevelName = String.Empty;
                return false;
            }

            // For every case except the 8051 numeric one, validity is left to
            // CyOptimizationLevelConverter: the text is accepted when ConvertFrom returns a
            // non-null result under the current UI culture.
            CyOptimizationLevelConverter objOptimizationLevelConverter = new CyOptimizationLevelConverter();
            if (objOptimizationLevelConverter.ConvertFrom(null, System.Globalization.CultureInfo.CurrentUICulture, optLevel) != null) return true;
            return false;
        }

        /// <summary>
        /// Makes the project whose display name matches topProject, ignoring case, the workspace's
        /// current project. A library project is refused with an incompatible-option error for -p,
        /// and no match gives an invalid-parameter error naming the value. Handlers that rely on
        /// CurrentProject, such as topDesign, toolchain and paramsFileName, see the new project
        /// only if this key is handled before theirs.
        /// </summary>
        private static void SetTopProject(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary, out CyErr err)
        {
            err = CyErr.Ok;
            string topProject;
            bool isFound = false;
            List<LanlaToProject> allProjects = wrkSpc.AllProjects;

            if (optionsDictionary.TryGetValue("topProject", out topProject))
            {
                foreach (LanlaToProject nextProj in allProjects)
                {
                    if (string.Compare(topProject, nextProj.DisplayName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        if (nextProj is LanlaToProjectLib)
                        {
                            mgr.IncomaptibleOption(MyApp.MessageManager, MyApp.ExecutableName, "-p");
                            err = new CyErr(callaliotoolresource.incompatibleOption);
                            return;
                        }

                        wrkSpc.CurrentProject = nextProj;
                        isFound = true;
                        break;
                    }
                }

                if (!isFound)
                {
                    mgr.InvalidParameter(MyApp.MessageManager, MyApp.ExecutableName, topProject);
                    err = new CyErr(callaliotoolresource.invalidParameter);
                }
            }
        }

        /// <summary>
        /// Sets the top component of the current project to the top-level component whose display
        /// name matches topDesign, ignoring case, and queues that project for saving. Nested
        /// components are not searched, and no match gives an invalid-parameter error naming the
        /// value.
        /// </summary>
        private void SetTopDesign(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary, out CyErr err)
        {
            err = CyErr.Ok;
            bool bValidOption = false;
            string topSchFile;

            // Target project is not specified
            if (wrkSpc.CurrentProject == null)
            {
                mgr.IncomaptibleOption(MyApp.MessageManager, MyApp.ExecutableName, "-n");
                err = new CyErr(callaliotoolresource.incompatibleOption);
                return;
            }

            // Components are listed before the option is read, and only from the top directory of
            // the current project.
            IEnumerable<LanlaToComponent> comps = wrkSpc.CurrentProject.AllItems<LanlaToComponent>(System.IO.SearchOption.TopDirectoryOnly, false);

            if (optionsDictionary.TryGetValue("topDesign", out topSchFile))
            {
                foreach (LanlaToComponent nextItem in comps)
                {
                    if (string.Equals(topSchFile, nextItem.DisplayName, StringComparison.OrdinalIgnoreCase))
                    {
                        // The current project is used as a PSoCExe project here, since
                        // TopComponent is set through that type.
                        var project = wrkSpc.CurrentProject as LanlaToProjectPSoCExe;
                        project.TopComponent = nextItem;
                        bValidOption = true;

                        // Queue project for save if the option is valid
                        QueueProjectToSave(project, optionsDictionary);
                        break;
                    }
                }

                if (!bValidOption)
                {
                    mgr.InvalidParameter(MyApp.MessageManager, MyApp.ExecutableName, topSchFile);
                    err = new CyErr(callaliotoolresource.invalidParameter);
                }
            }
        }

        /// <summary>
        /// Removes an item, found anywhere in the target project by display name, from its parent
        /// container, then deletes the matching directory or file from disk using the item's
        /// VirtualName as the path. Disk removal happens only after the model removal succeeded; a
        /// disk failure is reported with the exception message while the item stays removed from
        /// the model. The project is queued for saving only when every step succeeded.
        /// </summary>
        private void DeleteItem(LanlaToWrkspc wrkspc, CyDictionary<string, string> optionsDictionary, out CyErr err)
        {
            err = CyErr.Ok;
            string itemName;
            LanlaToProject project = GetTargetProject(wrkspc, optionsDictionary, out err);

            // Error is reported in case target project is not found.
            if (err.IsNotOk)
            {
                return;
            }

            optionsDictionary.TryGetValue("deleteItem", out itemName);
            LanlaToItem item = (project as LanlaToBaseContainer).FindItemByDisplayName<LanlaToItem>(itemName, System.IO.SearchOption.AllDirectories, true);
            if (item == null)
            {
                mgr.InvalidParameter(MyApp.MessageManager, MyApp.ExecutableName, itemName);
                err = new CyErr(callaliotoolresource.invalidParameter);
                return;
            }
            ICyBaseContainer parent = item.Parent;
            // Removal goes through the item's own parent, so a nested item is detached from the
            // folder that holds it; an item without a parent is not removed from the model, but
            // the disk deletion below still runs.
            if (parent != null)
            {
                err = parent.RemoveItem(item);
            }

            if (err.IsNotOk)
            {
                return;
            }
            // if directory or file then delete from disk
            if (Directory.Exists(item.VirtualName))
            {
                try
                {
                    // Passing true deletes the directory together with all its files and
                    // subdirectories.
                    Directory.Delete(item.VirtualName, true);
                }
                catch (Exception exp)
                {
                    mgr.CannotDeleteFromDisc(MyApp.MessageManager, MyApp.ExecutableName, item.VirtualName, exp.Message);
                    err = new CyErr(exp.Message);
                    return;
                }

            }
            else if (File.Exists(item.VirtualName))
            {
                try
                {
                    File.Delete(item.VirtualName);
                }
                catch (Exception exp)
                {
                    mgr.CannotDeleteFromDisc(MyApp.MessageManager, MyApp.ExecutableName, item.VirtualName, exp.Message);
                    err = new CyErr(exp.Message);
                    return;
                }
            }
            QueueProjectToSave(project, optionsDictionary);   
         }

        /// <summary>
        /// Works like DeleteItem but only on the model: the item is found anywhere in the target
        /// project by display name and removed through the project container, while its file stays
        /// on disk; the project is then queued for saving.
        /// </summary>
        private void ExcludeItem(LanlaToWrkspc wrkspc, CyDictionary<string, string> optionsDictionary, out CyErr err)
        {
            err = CyErr.Ok;
            string itemName;
            LanlaToProject project = GetTargetProject(wrkspc, optionsDictionary, out err);

            // Error is reported in case target project is not found.
            if (err.IsNotOk)
            {
                return;
            }

            optionsDictionary.TryGetValue("excludeItem", out itemName);

            LanlaToItem item = (project as LanlaToBaseContainer).FindItemByDisplayName<LanlaToItem>(itemName, System.IO.SearchOption.AllDirectories, true);
            if (item == null)
            {
                mgr.InvalidParameter(MyApp.MessageManager, MyApp.ExecutableName, itemName);
                err = new CyErr(callaliotoolresource.invalidParameter);
                return;
            }

            err = (project as LanlaToBaseContainer).RemoveItem(item);
            if (err.IsNotOk)
            {
                return;
            }

            QueueProjectToSave(project, optionsDictionary);            
         }

        /// <summary>
        /// Checks a project's file list against the disk in two directions and reports every
        /// mismatch rather than stopping at the first. First, each file the project lists, plus the
        /// project file and the user file beside it, must exist; second, every file found under the
        /// project directory must appear in that list. mgr.ProjInconsistent is reported only when
        /// both passes found nothing, and the returned err stays Ok in either case.
        /// </summary>
        private void CheckLibraryConsistency(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary, out CyErr err)
        {
            err = CyErr.Ok;
            bool isInconsistent = false;
            bool foundFilePath = false;

            // Error is reported in case target project is not found.
            LanlaToProject libProj = GetTargetProject(wrkSpc, optionsDictionary, out err);
            if (err.IsNotOk)
            {
                return;
            }
            // The list starts with every file the project knows in all its directories; the
            // project file and user file are appended because they are not project items.
            List<LanlaToFile> list = new List<LanlaToFile>(libProj.AllItems<LanlaToFile>(System.IO.SearchOption.AllDirectories, false));
            
            LanlaToFile projectFile = new LanlaToFile(libProj.CanonicalName, CyBuildType.NONE);
            // The user file path is the project's VirtualName with CallaLio.UserFileExt appended,
            // converted to an absolute path.
            LanlaToFile userFile = new LanlaToFile(CyAbsPath.Convert(libProj.VirtualName + CallaLio.UserFileExt).Value, CyBuildType.NONE);
            list.Add(projectFile);
            list.Add(userFile);

            // Prints an empty line before any per-file reports.
            Console.WriteLine();


            foreach (LanlaToFile nextFile in list)
            {
                if (!File.Exists(nextFile.VirtualName))
                {
                    isInconsistent = true;
                    mgr.ProjInconsistentNotCanLoc(MyApp.MessageManager, MyApp.ExecutableName, libProj.VirtualName, nextFile.VirtualName);
                }
            }

            // Get all files from the Lib folder recursively.
            List<string> filesInLibDir = GetFilesRecursively(libProj.VirtualDirectoryName);

            // Compare the file names. Anything that doesn't match can be cleaned up from the lib folder, since it is not in
            // the manager file.

            foreach (string curFile in filesInLibDir)
            {                
                foundFilePath = false;
                foreach (LanlaToFile nextFile in list)
                {
                    // Matching compares the full path strings from Directory.GetFiles and from
                    // VirtualName, ignoring case only.
                    if (String.Equals(curFile, nextFile.VirtualName, System.StringComparison.OrdinalIgnoreCase))
                    {
                        foundFilePath = true;
                        break;
                    }
                }

                if (!foundFilePath)
                {
                    mgr.ProjInconsistentDontKnowAbout(MyApp.MessageManager, MyApp.ExecutableName, libProj.DisplayName, curFile);
                    isInconsistent = true;
                }
            }

            if (!isInconsistent)
            {
                mgr.ProjInconsistent(MyApp.MessageManager, MyApp.ExecutableName, libProj.DisplayName);
            }
        }

        // Used by CheckLibraryConsistency
        private List<string> GetFilesRecursively(string dirName)
        {
            // Returns every file path under dirName, descending into all subdirectories; each
            // subdirectory's files come before the directory's own files. Directory.GetFiles
            // builds the paths from dirName, so they are absolute only if dirName is.
            string [] filesInDir = Directory.GetFiles(dirName);
            List<string> filesInLibDirectory = new List<string>();

            string[] subDirectories = Directory.GetDirectories(dirName);
            foreach (string nextSubDir in subDirectories)
            {
                filesInLibDirectory.AddRange(GetFilesRecursively(nextSubDir));
            }

            foreach (string nextFile in filesInDir)
            {
                filesInLibDirectory.Add(nextFile);
            }

            return filesInLibDirectory;
        }

        /// <summary>
        /// Renames an item found among the target project's direct Items by IndexOf on the
        /// renameItem name; nested items are not searched, unlike deleteItem and excludeItem.
        /// newItemName supplies the new name, and the project is queued for saving only after
        /// Rename succeeds.
        /// </summary>
        private void RenameItem(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary, out CyErr err)
        {
            err = CyErr.Ok;
            string orgItemName, newItemName;
            LanlaToProject project = GetTargetProject(wrkSpc, optionsDictionary, out err);

            // Error is reported in case target project is not found.
            if (err.IsNotOk)
            {
                return;
            }
            optionsDictionary.TryGetValue("renameItem", out orgItemName);
            optionsDictionary.TryGetValue("newItemName", out newItemName);

            //rename the project
            LanlaToItemList items = project.Items;
            int index = items.IndexOf(orgItemName);
            if (index != -1)
            {
                LanlaToItem item = items[index];
                err = item.Rename(newItemName, true);
                if (err.IsNotOk)
                {
                    return;
                }
                QueueProjectToSave(project, optionsDictionary);
            }
            else
            {
                mgr.InvalidParameter(MyApp.MessageManager, MyApp.ExecutableName, orgItemName);
                err = new CyErr(callaliotoolresource.invalidParameter);
            }

        }

        /// <summary>
        /// Copies a named component from another project into the target project. The sourceProject
        /// path is made canonical against the process's current directory and loaded through the
        /// project factory before the target is resolved, so a bad source path fails first. The
        /// component is matched among the source's top-level components by name, ignoring case; its
        /// component state is checked, and only then does CallaLio import its folder.
        /// </summary>
        private void ImportComponent(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary, out CyErr err)
        {
            err = CyErr.Ok;
            CallaLio plugin = CallaLio.GetAppPlugin();
            bool bProjectFound = false;

            // Get component source Project Name
            string sourceProjectName;
            optionsDictionary.TryGetValue("sourceProject", out sourceProjectName);
            
            // Convert from Relative to Absolute
            string path = CyApp.GetCurrentApp().PathUtil.CreateCanonical(sourceProjectName, Environment.CurrentDirectory, out err);

            if (err.IsNotOk)
            {
                return;
            }
            
            LanlaToPrjFactory prjFactory = LanlaToPrjFactory.GetAppPlugin();
            CyRsltOrErr<LanlaToProject> objSourceProject = prjFactory.GetProjectInstance(path, false);
            
            err = objSourceProject.Error;

            if (err.IsNotOk)
            {
                return;
            }

            // Error is reported in case target project is not found.
            LanlaToProject targetProject = GetTargetProject(wrkSpc, optionsDictionary, out err);
            if (err.IsNotOk)
            {
                return;
            }

            // Get Component Name
            string sourceComponentName;
            optionsDictionary.TryGetValue("sourceComponent", out sourceComponentName);

            // The loaded source project is used through ICyComponentManager, and only its
            // top-level components are candidates.
            ICyComponentManager sourceCompMgr = objSourceProject.Value as ICyComponentManager;
            IEnumerable<LanlaToComponent> comps = sourceCompMgr.AllItems<LanlaToComponent>(System.IO.SearchOption.TopDirectoryOnly, true);

            foreach (LanlaToComponent nextComp in comps)
            {
                if (String.Equals(nextComp.DisplayName, sourceComponentName, StringComparison.OrdinalIgnoreCase))
                {
                    Console.WriteLine("Importing '{0}' into '{1}'...", nextComp.DisplayName, targetProject.DisplayName);

                    // A component-state error for the source component stops the import before
                    // anything is copied.
                    err = ValidateCyStateFiles(nextComp);
                    if (err.IsNotOk)
                    {
                        return;
                    }

                    bProjectFound = true;
                    ICollection<CyPair<LanlaToFile, LanlaToFile>> uiFilesModified;
                    err = plugin.ImportComponentFolder(nextComp, nextComp, targetProject, out uiFilesModified);

                    if (err.IsNotOk)
                    {
                        return;                        
                    }
                    // Queue project/workspace for save if the option is valid
                    QueueProjectToSave(targetProject, optionsDictionary);    
                    // Only the first component with a matching name is imported.
                    break;
                }
            }

            if (!bProjectFound)
            {
                mgr.InvalidParameter(MyApp.MessageManager, MyApp.ExecutableName, sourceComponentName);
                err = new CyErr(callaliotoolresource.invalidParameter);
                return;
            }
        }

        /// <summary>
        /// Looks up the component's state by display name in its own project's component state map,
        /// using the EXIST selector and the project's library. The rule that comes back is
        /// discarded; only the error from the lookup decides whether the import may go on.
        /// </summary>
        private CyErr ValidateCyStateFiles(LanlaToComponent component)
        {
            LanlaToProject project = component.Project;
            CyLibrary library = (project as ICyComponentManager).Library;
            CyErr cyErr = CyErr.Ok;
            DralaZatateRule componentStateRule;

            cyErr = project.ComponentStateMap.GetComponentState(component.DisplayName, new DralaZatateSelector(DralaZaelector.EXIST_SELECTOR), library, out componentStateRule);

            return cyErr;
        }

        /// <summary>
        /// Updates component instance versions in the targetProject project or, without that key,
        /// in every workspace project. CallaLio.PerformComponentUpdate calls the lambda for each
        /// instance with the owning manager and the available versions; the lambda returns the
        /// version to use, and the summary string the update produces is printed.
        /// </summary>
        private void UpdateInstances(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary, bool updateInstances, bool updateDWComponents, UpdateType updateType, out CyErr err)
        {
            err = CyErr.Ok;
            List<LanlaToProject> projectsToUpdate = new List<LanlaToProject>();

            string projName;
            if (optionsDictionary.TryGetValue("targetProject", out projName))
            {
                LanlaToProject project = GetTargetProject(wrkSpc, optionsDictionary, out err);
                if (err.IsNotOk)
                {
                    return;
                }
                projectsToUpdate.Add(project);
            }
            else
            {
                projectsToUpdate.AddRange(wrkSpc.AllProjects);
            }

            // allowIllegalUpdates is a presence flag; its value is not read.
            bool allowIllegalUpdates = optionsDictionary.ContainsKey("allowIllegalUpdates");

            CallaLio plugin = CallaLio.GetAppPlugin();
            string result = plugin.PerformComponentUpdate(projectsToUpdate, (mgr, available, inst) =>
                {
                    var current = new CyCompName(inst.ComponentName);
                    // An instance is considered only if its kind is selected: design-wide
                    // components need updateDWComponents and all others need updateInstances.
                    // Otherwise its current version is returned unchanged.
                    if ((inst.IsDesignWideComp && updateDWComponents) || (!inst.IsDesignWideComp && updateInstances))
                    {
                        LanlaToProjectPSoCExe psocExeProj = mgr as LanlaToProjectPSoCExe;

                        // For PSoCExe projects, unless illegal updates are allowed, versions that
                        // fail the device check in RemoveIllegalVersions are dropped before a
                        // version is chosen; other project types use the full list.
                        List<CyCompName> target = psocExeProj != null && !allowIllegalUpdates ? RemoveIllegalVersions(psocExeProj, available) : available;
                        
                        return GetDesiredVersion(target, current, updateType);
                    }
                    else
                        return current;
                });
            
            Console.WriteLine(result);
        }

        /// <summary>
        /// Filters availVersions down to those usable on the project's selected device, keeping
        /// their order. A version is kept only when the component-state lookup succeeds, its rule
        /// is absent or not of Error severity, and the library has a component master for that
        /// version with an implementation representation. For example, a version whose state rule
        /// is an Error for the device is dropped even if an implementation exists.
        /// </summary>
        private static List<CyCompName> RemoveIllegalVersions(LanlaToProjectPSoCExe psocExeProj, List<CyCompName> availVersions)
        {
            List<CyCompName> target = new List<CyCompName>();
            // Two selectors are built from the selected device: one for the component-state lookup
            // and one for choosing the component master's representation.
            DralaZatateSelector cyCompSelDevice = new DralaZatateSelector(psocExeProj.SelectedDevice);
            DralaZaelector cyCompSelRepType = new DralaZaelector(psocExeProj.SelectedDevice);
            foreach (var nextVer in availVersions)
            {
                DralaZatateRule dralaZatateOut;
                CyErr err = psocExeProj.ComponentStateMap.GetComponentState(nextVer.ComponentName, cyCompSelDevice, psocExeProj.Library, out dralaZatateOut);
                CyComponentMaster compMaster = psocExeProj.Library.GetComponentMaster(nextVer, cyCompSelRepType);
                if (err.IsOk)
                {
                    if (dralaZatateOut == null || dralaZatateOut.Severity != DralaZatateMessageType.Error)
                    {
                        if (compMaster != null && compMaster.HasImplementationRep())
                        {
                            target.Add(nextVer);
                        }
                    }
                }
            }
            return target;
        }

        /// <summary>
        /// Picks the version to move an instance to from the available list. If current is in the
        /// list, MIN_VALID keeps it; otherwise the loop moves target toward the newest or oldest
        /// entry, optionally limited to current's major version. Example with current 1.5 and
        /// available 1.0, 1.5, 2.0: NEWEST gives 2.0, OLDEST gives 1.0, NEWEST_IN_MAJOR_VERSION
        /// gives 1.5 and OLDEST_IN_MAJOR_VERSION gives 1.0. With an empty list current is returned.
        /// </summary>
        private static CyCompName GetDesiredVersion(List<CyCompName> available, CyCompName current, UpdateType updateType)
        {
            CyCompName target = current;
            bool currentFoundInAvailable = false;
            foreach (CyCompName ver in available)
            {
                if (ver.CompareTo(current) == 0)
                {
                    currentFoundInAvailable = true;
                    break;
                }
            }

            // When current is missing from a non-empty list, target restarts from the oldest
            // available entry and the chosen rule is then applied from there, so even MIN_VALID
            // moves away from current. Example: current 1.2 with available 1.0, 2.0, 1.5 starts at
            // 1.0; NEWEST_IN_MAJOR_VERSION then ends at 1.5 and MIN_VALID stays at 1.0.
            if ((!currentFoundInAvailable) && (available.Count > 0))
            {
                // In this case this component was removed from the library as an
                // instance of deprecated component
                target = GetDesiredVersion(available, available[0], UpdateType.OLDEST);
            }
            else if(updateType == UpdateType.MIN_VALID)
            {
                return target;
            }
            
            for (int i = 0; i < available.Count; i++)
            {
                switch (updateType)
                {
                    case UpdateType.NEWEST:
                        if (target.Version.CompareTo(available[i].Version) < 0)
                        {
                            target = available[i];
                        }
                        break;
                    case UpdateType.NEWEST_IN_MAJOR_VERSION:
                        if (available[i].Version.Major == current.Version.Major &&
                            target.Version.CompareTo(available[i].Version) < 0)
                        {
                            target = available[i];
                        }
                        break;
                    case UpdateType.OLDEST:
                        if (target.Version.CompareTo(available[i].Version) > 0)
                        {
                            target = available[i];
                        }
                        break;
                    // OLDEST_IN_MAJOR_VERSION shares the MIN_VALID rule: it picks the oldest entry
                    // that has current's major version.
                    case UpdateType.OLDEST_IN_MAJOR_VERSION:
                        // no break
                    case UpdateType.MIN_VALID:
                        if (available[i].Version.Major == current.Version.Major &&
                            target.Version.CompareTo(available[i].Version) > 0)
                        {
                            target = available[i];
                        }
                        break;
                }
            }
            return target;
        }

        /// <summary>
        /// Brings one component in the target project in line with a source project's copy. The
        /// source component is matched by exact, case-sensitive display name, and the target
        /// component by an equal BaseName of the parsed CyCompName, so another version of the same
        /// component counts as the one to replace. If the target lacks the component, or any source
        /// file is missing from it or differs line by line, the old component is removed and the
        /// source folder imported; otherwise nothing changes.
        /// </summary>
        private void UpdateComponent(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary, out CyErr err)
        {
            err = CyErr.Ok;
            bool isUpToDateComp = false;
            bool bProjectFound = false;

            //// Update From
            // Get component source Project Name
            string sourceProjectName;
            optionsDictionary.TryGetValue("updateCompSrcPrj", out sourceProjectName);

            // Convert from Relative to Absolute
            string path = CyApp.GetCurrentApp().PathUtil.CreateCanonical(sourceProjectName, Environment.CurrentDirectory, out err);

            if (err.IsNotOk)
            {
                return;
            }

            // Get handle to the Project that we want to update from, throw error if can't find the project.
            LanlaToPrjFactory prjFactory = LanlaToPrjFactory.GetAppPlugin();
            CyRsltOrErr<LanlaToProject> objSourceProject = prjFactory.GetProjectInstance(path, false);
            err = objSourceProject.Error;
            if (err.IsNotOk)
            {
                return;
            }

            // Get component source Component Name
            string sourceComponentName;
            optionsDictionary.TryGetValue("updateCompSrcComp", out sourceComponentName);

            // These stay null until the searches below fill them; outOfDateComp stays null when no
            // BaseName matches.
            CyCompName compName = null;
            LanlaToComponent outOfDateComp = null;
            LanlaToComponent upToDateComp = null;

            // Find the desired Component
            ICyComponentManager sourceCompMgr = objSourceProject.Value as ICyComponentManager;
            IEnumerable<LanlaToComponent> comps = sourceCompMgr.AllItems<LanlaToComponent>(System.IO.SearchOption.TopDirectoryOnly, true);
            foreach (LanlaToComponent nextComp in comps)
            {
                if (nextComp.DisplayName == sourceComponentName)
                {
                    //// Retrieve Component data from Project Managemnt
                    isUpToDateComp = true;
                    // compName holds the parsed source name; only its BaseName is used to find the
                    // component to replace.
                    compName = new CyCompName(nextComp.DisplayName);
                    upToDateComp = nextComp;
                    break;
                }
            }

            if (!isUpToDateComp)
            {
                mgr.InvalidParameter(MyApp.MessageManager, MyApp.ExecutableName, sourceComponentName);
                err = new CyErr(callaliotoolresource.invalidParameter);
                return;
            }

            //// Target Comp / Project
            // Get target project
            LanlaToProject targetProject = GetTargetProject(wrkSpc, optionsDictionary, out err);

            if (err.IsNotOk)
            {
                return;
            }

            // Get handles to the components installed in the Target project, check if the component with the Desired name is installed and is Outdated.
            ICyComponentManager targetCompMgr = targetProject as ICyComponentManager;
            IEnumerable<LanlaToComponent> targetComps = targetCompMgr.AllItems<LanlaToComponent>(System.IO.SearchOption.TopDirectoryOnly, true);
            foreach (LanlaToComponent nextComp in targetComps)
            {
                //// Retrieve Component data from Project Managemnt
                CyCompName upgradingCompName = new CyCompName(nextComp.DisplayName);
                // string.Compare without options is case-sensitive and culture-aware, so a
                // BaseName that differs only in case is not matched.
                if (string.Compare(compName.BaseName, upgradingCompName.BaseName) == 0)
                {
                    bProjectFound = true;
                    outOfDateComp = nextComp;
                    break;
                }
            }

            // isDifferent is forced true when the target lacks the component, so the replacement
            // path below also installs a component that was never there.
            bool isDifferent = false;
            // Check if the file exists, if the file exists then compare the file contents
            if (!bProjectFound)
            {
                isDifferent = true;
            }
            else
            {
                //compare each file.
                IEnumerable<LanlaToFile> upToDateItems = upToDateComp.AllItems<LanlaToFile>(System.IO.SearchOption.AllDirectories, false);
                IEnumerable<LanlaToFile> outOfDateItems = outOfDateComp.AllItems<LanlaToFile>(System.IO.SearchOption.AllDirectories, false);
                // Only files present in the source are checked; files that exist only in the
                // target component do not make the components differ.
                foreach (var nextFile in upToDateItems)
                {
                    if (isDifferent)
                    {
                        break;
                    }
                    bool foundFile = false;
                    foreach (var outOfDateFiles in outOfDateItems)
                    {
                        // Files are paired by display name ignoring case, not by path, so the
                        // first file with the same name anywhere in the target component is used.
                        if (String.Compare(nextFile.DisplayName, outOfDateFiles.DisplayName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            foundFile = true;
                            if (!CompareFiles(nextFile, outOfDateFiles, out err))
                            {
                                isDifferent = true;
                            }
                            // A read error from CompareFiles ends the whole update before anything
                            // is removed.
                            if (err.IsNotOk)
                            {
                                return;
                            }
                            break;
                        }
                    }
                    if (!foundFile)
                    {
                        isDifferent = true;
                        break;
                    }
                }
            }

            if (isDifferent)
            {
                //// Remove the compoent from the target Project
                if (bProjectFound)
                {
                    // The outdated component is removed before the import, so a failed import
                    // leaves the target project with neither version.
                    err = targetProject.RemoveItem(outOfDateComp);
                    if (err.IsNotOk)
                    {
                        return;
                    }
                }
                CallaLio plugin = CallaLio.GetAppPlugin();


                //// Add Comp to target Project
                ICollection<CyPair<LanlaToFile, LanlaToFile>> uiFilesModified;
                err = plugin.ImportComponentFolder(upToDateComp, upToDateComp, targetProject, out uiFilesModified);

                if (err.IsNotOk)
                {
                    return;                    
                }

                // Queue project/workspace for save if the option is valid
                QueueProjectToSave(targetProject, optionsDictionary); 
            }
        }

        /// <summary>
        /// Returns true when both files hold the same sequence of lines. Both files are opened
        /// first; only FileNotFoundException is caught, and it is reported with the file path,
        /// turned into err and answered with false, while other I/O exceptions reach the caller.
        /// </summary>
        private bool CompareFiles(LanlaToFile firstFile, LanlaToFile secondFile, out CyErr err)
        {
            err = CyErr.Ok;
            FileStream fileStream1 = null;
            
            try
            {
                fileStream1 = File.OpenRead(firstFile.VirtualName);
                
            }
            catch (FileNotFoundException e)
            {
                // The message combines the path and the exception text. Because a missing file
                // also returns false, callers check err before treating false as a content
                // difference.
                mgr.DisplayError(MyApp.MessageManager, MyApp.ExecutableName, string.Format("File: {0}, Error: {1}", firstFile.VirtualName, e.Message));
                err = new CyErr(e);
                return false;
            }

            FileStream fileStream2 = null;
            try
            {
                fileStream2 = File.OpenRead(secondFile.VirtualName);
            }
            catch (FileNotFoundException e)
            {
                mgr.DisplayError(MyApp.MessageManager, MyApp.ExecutableName, string.Format("File: {0}, Error: {1}", secondFile.VirtualName, e.Message));
                err = new CyErr(e);
                return false;
            }

            StreamReader streamReader1 = new StreamReader(fileStream1);
            StreamReader streamReader2 = new StreamReader(fileStream2);
            string str1 = null;
            string str2 = null;
            // The non-short-circuit | makes both readers advance on every pass, so lines stay
            // paired. Example: A holds x,y and B holds x; pass one reads x and x, pass two reads y
            // and null, which differ, so the loop breaks and false is returned. When both files
            // end together both strings are null and they count as equal. ReadLine drops line
            // endings, so CRLF and LF files with the same text compare equal.
            while (((str1 = streamReader1.ReadLine()) != null) | ((str2 = streamReader2.ReadLine()) != null))
                if (str1 != str2)
                    break;
            streamReader1.Close();
            streamReader2.Close();

            if (str1 != str2)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Walks the five settings groups of first and compares each setting's current value with
        /// the value second reports for the same group ID and setting ID, using ordinal string
        /// inequality. A setting that second cannot resolve is skipped, and settings that exist
        /// only in second are never visited, so the check runs in one direction only.
        /// </summary>
        private bool AreDifferent(CyToolChainSettings first, CyToolChainSettings second)
        {
            JalvaLorettings[] settings = new JalvaLorettings[] { first.GeneralSettings, first.AsmSettings, first.CompileSettings, first.LinkSettings, first.LibrarySettings };
            foreach (JalvaLorettings toolSettings in settings)
            {
                foreach (CyToolChainSetting setting in toolSettings.Settings)
                {
                    CyRsltOrErr<string> secondVal = second.GetPropertyAsString(toolSettings.ID, setting.ID);
                    if (secondVal.IsOk && setting.CurrentValue != secondVal.Value)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the target project with a copy of the updatePrj project when the two differ.
        /// The checks run in order and stop at the first difference: toolchain GUID, toolchain
        /// settings for the workspace's current configuration, device.h, main.c, the .cydwr file
        /// named after each project, and the project file itself. On a difference the old project
        /// is removed from the workspace and its directory deleted, then the source directory is
        /// copied beside where the old one lived, loaded and added to the workspace.
        /// </summary>
        private void UpdateProject(LanlaToWrkspc workSpace, CyDictionary<string, string> optionsDictionary, out CyErr err)
        {
            err = CyErr.Ok;
            bool isDifferent = false;

            //// Update From
            string sourceProjectName;
            optionsDictionary.TryGetValue("updatePrj", out sourceProjectName);

            // Convert from Relative to Absolute path
            string path = CyApp.GetCurrentApp().PathUtil.CreateCanonical(sourceProjectName, Environment.CurrentDirectory, out err);

            if (err.IsNotOk)
            {
                return;
            }

            // Get handle to the project to update from, throw error if can't find the project.
            LanlaToPrjFactory prjFactory = LanlaToPrjFactory.GetAppPlugin();
            CyRsltOrErr<LanlaToProject> upToDateProjectResult = prjFactory.GetProjectInstance(path, false);

            err = upToDateProjectResult.Error;
            if (err.IsNotOk)
            {
                return;
            }
            LanlaToProject upToDateProject = upToDateProjectResult.Value;
            ICyToolChain upToDateToolchain = upToDateProject.GetCurrentToolchain();

            // Error is reported in case target project is not found.
            LanlaToProject outOfDateProject = GetTargetProject(workSpace, optionsDictionary, out err);
            if (err.IsNotOk)
            {
                return;
            }
            ICyToolChain outOfDateToolchain = outOfDateProject.GetCurrentToolchain();

            if (upToDateToolchain.Guid != outOfDateToolchain.Guid)
            {
                isDifferent = true;
            }

            if (!isDifferent)
            {
                CyBuildContext bcontext1 = new CyBuildContext(upToDateProject.CurrentToolchainContext, workSpace.CurrentConfig);
                CyBuildContext bcontext2 = new CyBuildContext(outOfDateProject.CurrentToolchainContext, workSpace.CurrentConfig);
                CyToolChainSettings settings1 = upToDateProject.GetToolChainSettings(bcontext1);
                CyToolChainSettings settings2 = outOfDateProject.GetToolChainSettings(bcontext2);
                // Settings are compared only when the toolchains match, since a GUID difference
                // already decides the outcome.
                isDifferent |= AreDifferent(settings1, settings2);
            }

            if (!isDifferent)
            {
                //// Get handles to files to compare for diferences
                // Up to date files
                LanlaToFile upToDateDevice = upToDateProject.FindItemByDisplayName<LanlaToFile>(DEVICE_FILE, System.IO.SearchOption.AllDirectories, false);
                LanlaToFile upToDateMain = upToDateProject.FindItemByDisplayName<LanlaToFile>(MAIN_FILE, System.IO.SearchOption.AllDirectories, false);
                // Each .cydwr name is built from that project's own display name, so projects with
                // different names look up different files.
                LanlaToFile upToDateCydwr = upToDateProject.FindItemByDisplayName<LanlaToFile>(upToDateProject.DisplayName + ".cydwr", System.IO.SearchOption.AllDirectories, false);
                // CanonicalName is wrapped as a file entry so that the project file itself can be
                // compared like any other file.
                LanlaToFile upToDateUser = new LanlaToFile(upToDateProject.CanonicalName, CyBuildType.NONE);

                //Out of date files
                LanlaToFile outOfDateDevice = outOfDateProject.FindItemByDisplayName<LanlaToFile>(DEVICE_FILE, System.IO.SearchOption.AllDirectories, false);
                LanlaToFile outOfDateMain = outOfDateProject.FindItemByDisplayName<LanlaToFile>(MAIN_FILE, System.IO.SearchOption.AllDirectories, false);
                LanlaToFile outOfDateCydwr = outOfDateProject.FindItemByDisplayName<LanlaToFile>(outOfDateProject.DisplayName + ".cydwr", System.IO.SearchOption.AllDirectories, false);
                LanlaToFile outOfDateUser = new LanlaToFile(outOfDateProject.CanonicalName, CyBuildType.NONE);

                // device.h is compared only when both projects contain it, so a device.h missing
                // from either one does not count as a difference.
                if ((upToDateDevice != null) && (outOfDateDevice != null))
                {
                    if (!CompareFiles(upToDateDevice, outOfDateDevice, out err))
                    {
                        isDifferent = true;
                    }
                    if (err.IsNotOk)
                    {
                        return;
                    }
                }

                if (!isDifferent)
                {
                    if (!CompareFiles(upToDateMain, outOfDateMain, out err))
                    {
                        isDifferent = true;
                    }
                    if (err.IsNotOk)
                    {
                        return;
                    }
                }

                if (!isDifferent)
                {
                    if (!CompareFiles(upToDateCydwr, outOfDateCydwr, out err))
                    {
                        isDifferent = true;
                    }
                    if (err.IsNotOk)
                    {
                        return;
                    }
                }

                if (!isDifferent)
                {
                    if (!CompareFiles(upToDateUser, outOfDateUser, out err))
                    {
                        isDifferent = true;
                    }
                    if (err.IsNotOk)
                    {
                        return;
                    }
                }
            }

            if (isDifferent)
            {
                // Remove out of date project
                string proj = LanlaToPrjFactory.GetProjectParent(outOfDateProject.VirtualName, ref err);

                // proj, the directory that holds the old project, was derived from its path just
                // above, before the project is removed and its folder deleted.
                err = workSpace.RemoveProject(outOfDateProject);
                if (err.IsNotOk)
                {
                    return;
                }
                // The old project's directory and everything under it are deleted from disk right
                // after removal from the workspace, before the copy starts.
                Directory.Delete(outOfDateProject.VirtualDirectoryName, true);

                //Add up to date project to the workspace
                DirectoryInfo source = new DirectoryInfo(upToDateProject.VirtualDirectoryName);
                // The new folder takes the source project's folder name under the old parent: if
                // GetProjectParent gives P and the source folder is named D, the copy goes to P,
                // the directory separator, then D.
                string filePathDirectory = proj + Path.DirectorySeparatorChar + source.Name;
                DirectoryInfo target = Directory.CreateDirectory(filePathDirectory);
                DirectoryInfo target1 = new DirectoryInfo(target.FullName);
                // CopyAll copies the source project's contents into the new folder;
                // GetProjectPathFromPath then finds the project file inside it so it can be
                // loaded.
                CallaLioToolOptions.CopyAll(upToDateProject, target1.FullName, out err);

                if (err.IsNotOk)
                {
                    return;
                }

                string newProjectPath = LanlaToPrjFactory.GetProjectPathFromPath(target1.FullName, ref err);

                if (err.IsNotOk)
                {
                    return;
                }

                CyRsltOrErr<LanlaToProject> prj = prjFactory.GetProjectInstance(newProjectPath, false);
                err = prj.Error;

                if (err.IsNotOk)
                {
                    return;
                }
                // The error from AddProject is the method's result.
                err = workSpace.AddProject(prj.Value);
            }
        }

        /// <summary>
        /// Gets a workspace project with the name passed. Looks only in the loaded projects
        /// </summary>
        private static LanlaToProject FindWorkspaceProject(LanlaToWrkspc wrkSpc, string targetPrjName, out CyErr err)
        {
            // Matches display names ignoring case, first among loaded projects and then among
            // unloaded ones, the latter only to choose the error. A name found only among unloaded
            // projects gives the noProjectLoaded error and an unknown name gives invalidParameter;
            // in both cases null is returned. On success err is set to Ok.
            LanlaToProject targetProject = null;
            bool isFound = false;
            foreach (LanlaToProject nextPrj in wrkSpc.AllProjects)
            {
                if (string.Equals(nextPrj.DisplayName, targetPrjName, StringComparison.OrdinalIgnoreCase))
                {
                    isFound = true;
                    targetProject = nextPrj;
                    break;
                }
            }

            if (!isFound)
            {
                bool isUnloaded = false;
                foreach (LanlaToProject nextPrj in wrkSpc.UnloadedProjects)
                {
                    if (string.Equals(nextPrj.DisplayName, targetPrjName, StringComparison.OrdinalIgnoreCase))
                    {
                        isUnloaded = true;
                        targetProject = nextPrj;
                        break;
                    }
                }

                //Error in case the project is invalid or is not specified. Or the project is not loaded
                if (isUnloaded)
                {
                    mgr.InvalidProject(MyApp.MessageManager, targetPrjName);
                    err = new CyErr(callaliotoolresource.noProjectLoaded);
                }
                else
                {
                    mgr.InvalidParameter(MyApp.MessageManager, MyApp.ExecutableName, targetPrjName);
                    err = new CyErr(callaliotoolresource.invalidParameter);
                }

                return null;
            }
            err = CyErr.OK;
            return targetProject;

        }

        /// <summary>
        /// Resolves the project a command applies to with a fixed precedence: the targetProject
        /// name, then the topProject name, then the workspace's current project. Names go through
        /// FindWorkspaceProject, so unloaded or unknown projects return null with an error; with
        /// neither key and no current project an incompatible-option error for -prj is returned. If
        /// topProject is present with a null value, null is returned with err still Ok, which is
        /// why some callers also test for null.
        /// </summary>
        public static LanlaToProject GetTargetProject(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary, out CyErr err)
        {
            err = CyErr.Ok;
            LanlaToProject targetProject = null;

            //Return the project specfied with -prj option
            if (optionsDictionary.ContainsKey("targetProject"))
            {
                string strTargetPrj;
                optionsDictionary.TryGetValue("targetProject", out strTargetPrj);

                targetProject = FindWorkspaceProject(wrkSpc, strTargetPrj, out err);
            }
            else if (optionsDictionary.ContainsKey("topProject"))
            {
                string strTopProject;
                bool bValidOption = optionsDictionary.TryGetValue("topProject", out strTopProject);
                if (bValidOption && !(strTopProject == null))
                {
                    targetProject = FindWorkspaceProject(wrkSpc, strTopProject, out err);
                }
            }
            else
            {
                //Return the current project 
                if (wrkSpc.CurrentProject == null)
                {
                    mgr.IncomaptibleOption(MyApp.MessageManager, MyApp.ExecutableName, "-prj");
                    err = new CyErr(callaliotoolresource.incompatibleOption);
                }
                else
                {
                    targetProject = wrkSpc.CurrentProject;
                }
            }
            return targetProject;
        }

        /// <summary>
        /// Collects every .cysch file among the manager's items in all directories, keyed by
        /// VirtualName, with the shared schematic model as the value, or null when it cannot be
        /// acquired. An empty result is an error unless the manager is a library project.
        /// </summary>
        private Dictionary<string, CySchematic> GetSchematics(ICyComponentManager blockManager, out CyErr err)
        {
            IEnumerable<LanlaToFile> schematicFiles = blockManager.AllItems<LanlaToFile>(System.IO.SearchOption.AllDirectories, true);

            var retVal = new Dictionary<string, CySchematic>();

            err = CyErr.OK;
            foreach (var nextFile in schematicFiles)
            {
                // Path.GetExtension includes the leading dot, which is why the comparison is
                // against .cysch.
                string extension = Path.GetExtension(nextFile.VirtualName);

                if (String.Equals(extension, ".cysch", StringComparison.OrdinalIgnoreCase))
                {
                    var newSch = GarreTecFactory.GetAppPlugin().SchematicFactory.AcquireSharedModel(nextFile.VirtualName);
                    retVal.Add(nextFile.VirtualName, newSch.IsOk? newSch.Value : null);
                }
            }

            if (retVal.Count == 0 && !(blockManager is LanlaToProjectLib))
            {
                err = new CyErr("Schematic not found in the project");
            }
            return retVal;
        }

        /// <summary>
        /// Returns the component a command works on. With targetComponent it is the top-level
        /// component of the target project with that name, ignoring case, or an invalid-parameter
        /// error; without it, it is the target project's TopComponent, read through the PSoCExe
        /// project type.
        /// </summary>
        private LanlaToComponent GetTargetComponent(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary, out CyErr err)
        {
            err = CyErr.Ok;
            bool isValidScNam = false;
            LanlaToProject targetProj = GetTargetProject(wrkSpc, optionsDictionary, out err);
            if (err.IsNotOk || targetProj == null)
            {
                //Error reported already.
                return null;
            }

            // Get the Desired Component. Use Target Component if available, use default otherwise.
            string schnam;
            if (optionsDictionary.ContainsKey("targetComponent"))
            {
                optionsDictionary.TryGetValue("targetComponent", out schnam);

                // Check if the target component is the part of the target project.
                IEnumerable<LanlaToComponent >comps = (targetProj as LanlaToBaseContainer).AllItems<LanlaToComponent>(System.IO.SearchOption.TopDirectoryOnly, false);
                foreach (LanlaToComponent nextComp in comps)
                {
                    if (string.Equals(nextComp.DisplayName, schnam, StringComparison.OrdinalIgnoreCase))
                    {
                        isValidScNam = true;
                        return nextComp;
                    }
                }

                // Error if no handle found.
                if (!isValidScNam)
                {
                    mgr.InvalidParameter(MyApp.MessageManager, MyApp.ExecutableName, schnam);
                    err = new CyErr(callaliotoolresource.invalidParameter);
                    return null;
                }
            }
            return (targetProj as LanlaToProjectPSoCExe).TopComponent;
        }

        /// <summary>
        /// Regenerates description files for the targetProject project or, without that key, for
        /// every workspace project. ret &amp;= still calls the per-project method after an earlier
        /// failure, so every project is processed and one failure turns the overall result into an
        /// error.
        /// </summary>
        private CyErr GenerateDescFiles(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary)
        {
            CyErr err = CyErr.Ok;

            bool ret = true;
            if (optionsDictionary.ContainsKey("targetProject"))
            {
                //Error reported already.
                CallaLioToolSetValues toolSetValues = new CallaLioToolSetValues();
                LanlaToProject targetProject = GetTargetProject(wrkSpc, optionsDictionary, out err);

                if (err.IsNotOk)
                {
                    return err;
                }
                ret &= GenerateDescFiles(targetProject);
            }
            else
            {
                foreach (LanlaToProject project in wrkSpc.AllProjects)
                {
                    ret &= GenerateDescFiles(project);
                }
            }

            if (!ret)
                return new CyErr("Generation of description files failed.");

            return err;
        }

        /// <summary>
        /// Projects with GenerateDescriptionFiles off are skipped and count as success. Otherwise
        /// all sheet models are gathered: a gathering failure is reported and returns false, and
        /// each model that supports description files writes them next to its own file.
        /// </summary>
        private bool GenerateDescFiles(LanlaToProject project)
        {
            if (!project.GenerateDescriptionFiles)
                return true;

            var models = CallaLioToolSetValues.GetModels(project);
            if (models.IsNotOk)
            {
                mgr.FailedToGatherModels(CyApp.CurrentMsgMgr, project.VirtualName, models.Error.Message);
                return false;
            }
            foreach (var model in models.Value)
            {
                if (!model.SupportsDescriptionFiles)
                    continue;

                // Passing the model's own FileName puts the output beside the source;
                // VerifyDescFileContents passes a temporary path instead so it can compare.
                model.GenerateDescriptionFiles(model.FileName);
            }
            return true;
        }

        /// <summary>
        /// Checks that description-file generation is switched on for the targetProject project or
        /// for every workspace project, and turns any project where it is off into one combined
        /// error.
        /// </summary>
        private CyErr VerifyDescFileEnabled(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary)
        {
            CyErr err = CyErr.Ok;

            bool ret = true;
            if (optionsDictionary.ContainsKey("targetProject"))
            {
                //Error reported already.
                CallaLioToolSetValues toolSetValues = new CallaLioToolSetValues();
                LanlaToProject targetProject = GetTargetProject(wrkSpc, optionsDictionary, out err);

                if (err.IsNotOk)
                {
                    return err;
                }
                ret &= VerifyDescFileEnabled(targetProject);
            }
            else
            {
                foreach (LanlaToProject project in wrkSpc.AllProjects)
                {
                    ret &= VerifyDescFileEnabled(project);
                }
            }

            if (!ret)
                err = new CyErr("Generate description files is not enabled for all the specified projects.");

            return err;
        }

        private static bool VerifyDescFileEnabled(LanlaToProject project)
        {
            // Each project without the setting gets its own message, so one run lists all such
            // projects.
            if (!project.GenerateDescriptionFiles)
                mgr.DescriptionFilesNotEnabled(CyApp.CurrentMsgMgr, project.VirtualName);
            return project.GenerateDescriptionFiles;
        }

        /// <summary>
        /// Runs the content check for the chosen projects; as with generation, every project is
        /// checked even after one fails, and any failure becomes one combined error.
        /// </summary>
        private CyErr VerifyDescFileContents(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary)
        {
            CyErr err = CyErr.Ok;

            bool ret = true;
            if (optionsDictionary.ContainsKey("targetProject"))
            {
                //Error reported already.
                CallaLioToolSetValues toolSetValues = new CallaLioToolSetValues();
                LanlaToProject targetProject = GetTargetProject(wrkSpc, optionsDictionary, out err);

                if (err.IsNotOk)
                {
                    return err;
                }
                ret &= VerifyDescFileContents(targetProject);
            }
            else
            {
                foreach (LanlaToProject project in wrkSpc.AllProjects)
                {
                    ret &= VerifyDescFileContents(project);
                }
            }

            if (!ret)
                err = new CyErr("The contents of the description files is not in sync with their source files for all the specified projects.");

            return err;
        }

        /// <summary>
        /// For each model that supports description files, verifies that the .cysem and .cyvis
        /// files beside it exist and match what generation would produce now. The model is
        /// regenerated under a random name in the temp directory, both pairs are read as whole text
        /// and compared exactly, and the temporary files are deleted afterward. Missing files,
        /// mismatches and read exceptions each report a message and mark the result false without
        /// stopping the remaining models.
        /// </summary>
        private static bool VerifyDescFileContents(LanlaToProject project)
        {
            if (!project.GenerateDescriptionFiles)
                return true;

            var models = CallaLioToolSetValues.GetModels(project);
            if (models.IsNotOk)
            {
                mgr.FailedToGatherModels(CyApp.CurrentMsgMgr, project.VirtualName, models.Error.Message);
                return false;
            }
            bool ret = true;
            foreach (var model in models.Value)
            {
                if (!model.SupportsDescriptionFiles)
                    continue;

                string exportFile = CyBasic.CreateDescFilePath(model.FileName, ".cysem");
                string visualFile = CyBasic.CreateDescFilePath(model.FileName, ".cyvis");

                CyErr err = default(CyErr);
                // Either description file missing marks the model out of sync and skips its
                // regeneration.
                if (!CyFile.Exists(exportFile, out err) || !CyFile.Exists(visualFile, out err))
                {
                    mgr.DescriptionFileContentOutOfSync(CyApp.CurrentMsgMgr, model.FileName);
                    ret = false;
                    continue;
                }

                // Generate new description file content.
                string tempFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                model.GenerateDescriptionFiles(tempFile);
                // CreateDescFilePath derives the temporary .cysem and .cyvis names from the temp
                // base the same way it derives the real ones from the model file name, so the
                // pairs line up.
                string exportTempFile = CyBasic.CreateDescFilePath(tempFile, ".cysem");
                string visualTempFile = CyBasic.CreateDescFilePath(tempFile, ".cyvis");

                // Compare with existing .cysem and .cyvis content
                try
                {
                    string exportFileData = File.ReadAllText(exportFile);
                    string exportTempFileData = File.ReadAllText(exportTempFile);
                    string visualFileData = File.ReadAllText(visualFile);
                    string visualTempFileData = File.ReadAllText(visualTempFile);

                    if (exportFileData != exportTempFileData || visualFileData != visualTempFileData)
                    {
                        mgr.DescriptionFileContentOutOfSync(CyApp.CurrentMsgMgr, model.FileName);
                        ret = false;
                    }
                }
                catch(Exception e)
                {
                    mgr.DescriptionFileContentFailed(CyApp.CurrentMsgMgr, model.FileName, e.ToString());
                    ret = false;
                }

                // The temporary files are deleted whether the comparison passed, failed or threw.
                CyFile.DeleteIfExists(exportTempFile);
                CyFile.DeleteIfExists(visualTempFile);
            }
            return ret;
        }

        /// <summary>
        /// Loads the sheet model behind every project file, in all directories, whose extension is
        /// in CyBasic.SsModelExtenstionsForDescFiles. Each extension maps, ignoring case, to the
        /// factory that acquires that model type as a shared model, wrapped by Converter so all
        /// results share the CySsModel type. An extension in that set without a mapping here, or
        /// any model that fails to load, ends the gathering with an error, so callers get either
        /// all models or none; the HashSet holds each distinct model object once.
        /// </summary>
        private static CyRsltOrErr<HashSet<CySsModel>> GetModels(LanlaToProject project)
        {
            var gde = ValleRixPlugin.GetAppPlugin();

            var supportedExtensions = new Dictionary<string, Func<string, CyRsltOrErr<CySsModel>>>(StringComparer.OrdinalIgnoreCase)
            {
                { ".cysch", canonicalName => Converter(canonicalName, GarreTecFactory.GetAppPlugin().SchematicFactory.AcquireSharedModel) } ,
                { ".cymacro", canonicalName => Converter(canonicalName, GarreTecFactory.GetAppPlugin().SchMacroFactory.AcquireSharedModel) } ,
                { ".cysym", canonicalName => Converter(canonicalName, GarreTecFactory.GetAppPlugin().SymbolFactory.AcquireSharedModel) } ,
                { ".calrolia", canonicalName => Converter(canonicalName, GarreTecFactory.GetAppPlugin().UdbFactory.AcquireSharedModel) } ,  
                { ".cysheet", canonicalName => Converter(canonicalName, GarreTecFactory.GetAppPlugin().SchematicSheetFactory.AcquireSharedModel) }
            };

            var models = new HashSet<CySsModel>();
            foreach (var file in project.AllItems<LanlaToFile>(SearchOption.AllDirectories, false))
            {
                string extension = Path.GetExtension(file.VirtualName);
                if (!CyBasic.SsModelExtenstionsForDescFiles.Contains(extension))
                    continue;

                Func<string, CyRsltOrErr<CySsModel>> converterFunc;
                if (!supportedExtensions.TryGetValue(extension, out converterFunc))
                {
                    // Reaching here means CyBasic lists an extension that has no factory in the
                    // map above.
                    return new CyRsltOrErr<HashSet<CySsModel>>(new CyErr("Unsupported file extension found: " + extension));
                }
                var model = converterFunc(file.VirtualName);
                if (model.IsOk)
                {
                    models.Add(model.Value);
                }
                else
                {
                    return new CyRsltOrErr<HashSet<CySsModel>>(model.Error);
                }
            }

            return new CyRsltOrErr<HashSet<CySsModel>>(models);
        }

        /// <summary>
        /// Converts any supported sheet model type to the abstract base class
        /// </summary>
        private static CyRsltOrErr<CySsModel> Converter<T> (string canonicalName, Func<string, CyRsltOrErr<T>> func) where T : CySsModel
        {
            // Adapts a factory result of a specific model type to a CyRsltOrErr of the base
            // CySsModel, passing an error through unchanged.
            var result = func(canonicalName);
            if (!result.IsOk)
            {
                return new CyRsltOrErr<CySsModel>(result.Error);
            }
            return new CyRsltOrErr<CySsModel>(result.Value);
        }

        /// <summary>
        /// Method to create a new Library Project
        /// </summary>
        private CyErr CreateNewLibraryPrj(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary)
        {
            // Builds a library project name from newLibraryName relative to the workspace
            // directory, creates a PSoCLib project at that absolute path, queues it for saving and
            // adds it to the workspace. A naming error returns before anything is created.
            CyErr err;

            string libraryFullPath;
            optionsDictionary.TryGetValue("newLibraryName", out libraryFullPath);
            string libPrjName = LanlaToPrjFactory.MakeProjectName(wrkSpc.VirtualDirectoryName, libraryFullPath, RalvoLinType.PSOCLIB, out err);
            if (err.IsOk)
            {
                CyAbsPath libPath = CyAbsPath.Convert(libPrjName).Value;
                LanlaToProject createdProject = new LanlaToProjectPSoCLib(libPath);
                // Queue project/workspace for save if the option is valid
                this.QueueProjectToSave(createdProject, optionsDictionary);
                err = wrkSpc.AddProject(createdProject);
            }
            return err;
        }

        /// <summary>
        /// Loads the project at the addProject path as given, without making it canonical against
        /// the current directory as the import and update handlers do, adds it to the workspace,
        /// and queues it for saving only when both steps succeed.
        /// </summary>
        private CyErr AddProjectToWorkspace(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary)
        {
            CyErr err;

            string strGivenProjectPath;
            optionsDictionary.TryGetValue("addProject", out strGivenProjectPath);
            LanlaToPrjFactory prjFactory = LanlaToPrjFactory.GetAppPlugin();
            CyRsltOrErr<LanlaToProject> addedProject = prjFactory.GetProjectInstance(strGivenProjectPath, false);
            err = addedProject.Error;
            if (err.IsOk)
            {
                err = wrkSpc.AddProject(addedProject.Value);
            }

            if (err.IsOk)
            {
                this.QueueProjectToSave(addedProject.Value, optionsDictionary); 
            }
            return err;
        }

        /// <summary>
        /// Prints the target project's display name and then the VirtualName of each project linked
        /// to it by code dependencies in either direction, as selected by the DependOnMe and
        /// IDependOn flags together.
        /// </summary>
        private CyErr ListExternalDependencies(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary)
        {
            // Error is reported in case target project is not found.
            CyErr err;
            LanlaToProject targetProj = GetTargetProject(wrkSpc, optionsDictionary, out err);
            if (err.IsOk)
            {
                List<LanlaToProject> projects = wrkSpc.GetCodeDependenbrileViks(targetProj, LanlaToDependencySetFlags.DependOnMe | LanlaToDependencySetFlags.IDependOn, out err);
                if (err.IsOk)
                {
                    Console.WriteLine("{0} dependencies : ", targetProj.DisplayName);
                    foreach (var depends in projects)
                    {
                        Console.WriteLine(depends.VirtualName);
                    }
                }
            }
            return err;
        }

        /// <summary>
        /// Sets IsVisible on every .cysym file inside the target component to the isVisible value
        /// TRUE or FALSE, in any case, and saves each symbol to its own file. Symbols are acquired
        /// as unshared models and saved one by one, so an error midway leaves earlier symbols
        /// already saved. An invalid value is detected only when the first symbol file is reached;
        /// a component with no symbol file gives an invalid-parameter error naming the component
        /// instead.
        /// </summary>
        private CyErr SetVisibility(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary)
        {
            // Error is reported in case target project is not found.
            CyErr err;
            string isVisible;
            bool isSymbolFile = false;

            // GetTargetComponent reports its own errors, so they are only returned here.
            LanlaToComponent targetSchem = GetTargetComponent(wrkSpc, optionsDictionary, out err);
            if (err.IsNotOk)
            {
                return err;
            }
            optionsDictionary.TryGetValue("isVisible", out isVisible);

            IEnumerable<LanlaToFile> files = targetSchem.AllItems<LanlaToFile>(System.IO.SearchOption.AllDirectories, false);
            CySymbolCache symbolFactory = GarreTecFactory.GetAppPlugin().SymbolFactory;

            foreach (var file in files)
            {
                if (!file.VirtualName.EndsWith(".cysym", StringComparison.OrdinalIgnoreCase)) 
                    continue;

                // Marks that at least one symbol exists, so the no-symbol error after the loop is
                // not raised.
                isSymbolFile = true;
                CyRsltOrErr<CySymbol> symbol = symbolFactory.AcquireUnsharedModel(file.VirtualName);
                if (symbol.IsNotOk)
                {
                    err = symbol.Error;
                    break;
                }

                CySymbol m_Symbol = symbol.Value;

                if (string.Equals(isVisible, VisibilityValue.TRUE.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    m_Symbol.IsVisible = true;
                    m_Symbol.Save(file.VirtualName, true, out err);
                    if (err.IsNotOk)
                    {
                        break;
                    }
                }
                else if (string.Equals(isVisible, VisibilityValue.FALSE.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    m_Symbol.IsVisible = false;
                    m_Symbol.Save(file.VirtualName, true, out err);
                    if (err.IsNotOk)
                    {
                        break;
                    }
                }
                else
                {
                    mgr.InvalidParameter(MyApp.MessageManager, MyApp.ExecutableName, isVisible);
                    err = new CyErr(callaliotoolresource.invalidParameter);
                    break;
                }
            }

            if (!isSymbolFile)
            {
                mgr.InvalidParameter(MyApp.MessageManager, MyApp.ExecutableName, targetSchem.DisplayName);
                err = new CyErr(callaliotoolresource.invalidParameter);
            }

            return err;
        }

        /// <summary>
        /// Overrides formal parameters on instances of the current project's top schematic from a
        /// params file. Every instance named in the file must exist in the schematic by user-given
        /// name, ignoring case, and every parameter named must belong to that instance; otherwise a
        /// params-file error returns before the schematic is saved. Local parameters are reported
        /// and skipped, and at the end the schematic is brought up to date and saved to its own
        /// file.
        /// </summary>
        private CyErr OverRideParams(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary)
        {
            // -m is the switch named when no current project is set.
            if (wrkSpc.CurrentProject == null)
            {
                mgr.IncomaptibleOption(MyApp.MessageManager, MyApp.ExecutableName, "-m");
                return new CyErr(callaliotoolresource.incompatibleOption);
            }

            CyErr err;
            CyInst inst = null;
            CyDictionary<string, string> tempDictionary = new CyDictionary<string, string>();
            string paramExpr, paramsFileName;
            optionsDictionary.TryGetValue("paramsFileName", out paramsFileName);

            //Read the file, return the dictionary of dictionaries handle empty file error.
            CyDictionary<string, CyDictionary<string, string>> outDictionary = ReadParamsFile(paramsFileName, out err);

            if (err.IsNotOk)
            {
                return err;
            }

            // Get target component
            string topSchFile = (wrkSpc.CurrentProject as LanlaToProjectPSoCExe).GetBestFitFileForTopComponent(CyComponentRepTypeEnum.TypeSchematic);
            // The current project is used as a PSoCExe project to ask for the file that best fits
            // its top component as a schematic; null means none exists.
            if (topSchFile == null)
            {
                mgr.NoSchematicFound(MyApp.MessageManager, MyApp.ExecutableName, wrkSpc.CurrentProject.DisplayName);
                return new CyErr(callaliotoolresource.noschematicfound);

            }

            CySchematicCache schematicCache = GarreTecFactory.GetAppPlugin().SchematicFactory;
            CyRsltOrErr<CySchematic> lockedSch = schematicCache.AcquireSharedModel(topSchFile);
            if (lockedSch.IsNotOk)
            {
                return lockedSch.Error;
            }
            CySchematic topSchematic = lockedSch.Value;

            //iterate through all the component instances to find a match
            List<CyInst> compList = new List<CyInst>(topSchematic.Insts);
            // Instances are processed in the order the parsed dictionary enumerates its keys, and
            // processing stops at the first unknown instance or parameter.
            var enumerator = outDictionary.Keys.GetEnumerator();
            while (enumerator.MoveNext())
            {
                inst = null;
                foreach (var compInst in compList)
                {
                    // Matching uses each instance's user-given name, not its component name.
                    if (String.Equals(enumerator.Current, compInst.GetUserGivenName(), StringComparison.OrdinalIgnoreCase))
                    {
                        inst = compInst;
                        break;
                    }
                }

                if (inst == null)
                {
                    mgr.InvalidSyntaxInParamsFile(MyApp.MessageManager, MyApp.ExecutableName, enumerator.Current);
                    return new CyErr(callaliotoolresource.paramsFileErr);
                }
                else //an instance with the name is found, re-set params on it.
                {
                    outDictionary.TryGetValue(enumerator.Current, out tempDictionary);
                    var dicEnumerator = tempDictionary.Keys.GetEnumerator();
                    while (dicEnumerator.MoveNext())
                    {
                        tempDictionary.TryGetValue(dicEnumerator.Current, out paramExpr);

                        if (inst.ContainsParam(dicEnumerator.Current)) //if the param is one of the component's param.
                        {
                            // A formal parameter receives the file's text as its new expression; a
                            // local parameter only produces a message naming the schematic file,
                            // parameter, instance and component.
                            if (inst.ActiveParams[dicEnumerator.Current].IsFormal) //ignore locals, set formals else throw an error.
                            {
                                inst.SetParamExpr(dicEnumerator.Current, paramExpr);
                            }
                            else
                            {
                                mgr.CanNotSetLocalParameter(CyApp.GetCurrentApp().MessageManager, inst.Host.FileName, dicEnumerator.Current, inst.GetUserGivenName(), inst.ComponentName);
                            }
                        }
                        else
                        {
                            mgr.InvalidSyntaxInParamsFile(MyApp.MessageManager, MyApp.ExecutableName, dicEnumerator.Current);
                            return new CyErr(callaliotoolresource.paramsFileErr);
                        }
                    }

                    // update Param and Pin View.
                    err = inst.pvt_CompletedParamEdits(true);

                    // An error from finishing an instance's edits stops the run before the
                    // schematic is saved.
                    if (err.IsNotOk)
                    {
                        return err;
                    }

                }
            }

            // Set file type to super set of supported updates.
            topSchematic.MakeAllUpToDate(null);

            // Save schematic file.
            topSchematic.Save(topSchematic.FileName, true, out err);
            return err;
        }

        /// <summary>
        /// Stores pdlPath on the target project, which must be a PSoCExe project; any other project
        /// type gives an invalid-target error. A failure to find the target is replaced by a
        /// generic message, and the error is both returned and written to the out parameter.
        /// </summary>
        private CyErr SetPDLLibrary(LanlaToWrkspc workSpace, CyDictionary<string, string> optionsDictionary, out CyErr err)
        {
            err = CyErr.Ok;
            CallaLioToolSetValues toolSetValues = new CallaLioToolSetValues();
            LanlaToProject targetProject = GetTargetProject(workSpace, optionsDictionary, out err);
            if (err.IsNotOk || targetProject == null)
            {
                return err = new CyErr("Failed to find target project.");
            }

            string pdlPath;
            if (!optionsDictionary.TryGetValue("pdlPath", out pdlPath))
            {
                return err = new CyErr("No PDL library path value specified.");
            }

            if (targetProject is LanlaToProjectPSoCExe)
            {
                LanlaToProjectPSoCExe psocExeProject = ((LanlaToProjectPSoCExe)targetProject);
                psocExeProject.PdlPath = pdlPath;
            }
            else
            {
                err = new CyErr("Invalid target project specified.");
            }

            return err;
        }

        /// <summary>
        /// With targetProject, resolves through GetTargetProject and its errors; without it,
        /// returns the workspace's current project directly with err Ok, and that project can be
        /// null when no top project is set.
        /// </summary>
        private LanlaToProject GetProject(LanlaToWrkspc wrkSpc, CyDictionary<string, string> optionsDictionary, out CyErr err)
        {
            err = CyErr.Ok;
            LanlaToProject targetProject;
            //Return the project specfied with -prj option
            if (optionsDictionary.ContainsKey("targetProject"))
            {
                targetProject = GetTargetProject(wrkSpc, optionsDictionary, out err);
            }
            else
            {
                targetProject = wrkSpc.CurrentProject;
            }
            return targetProject;
        }

        /// <summary>
        /// Parses a params file into a map from instance name to a map from parameter name to
        /// expression. Each non-empty line is key=value split at the first '='; a line
        /// inst_name=NAME opens an instance section and later lines add parameters to it. Example:
        /// the lines inst_name=Inst1 and Width=8 give {Inst1: {Width: 8}}. Repeating an instance
        /// name, a parameter line before any inst_name, or a line without '=' or starting with '='
        /// is an error; errors return null with the offending line or line number reported.
        /// </summary>
        private static CyDictionary<string, CyDictionary<string, string>> ReadParamsFile(string paramsFileName, out CyErr err)
        {
            err = CyErr.Ok;
            char seprator = '=';

            // The outer map ignores case, so Inst1 and INST1 count as the same instance and the
            // second is rejected as a repeat.
            CyDictionary<string, CyDictionary<string, string>> retDictionary = new CyDictionary<string, CyDictionary<string, string>>(CyStringComparer.OrdinalIgnoreCase);

            // Relative names are resolved against the process's current directory.
            string path = CyApp.GetCurrentApp().PathUtil.CreateCanonical(paramsFileName, Environment.CurrentDirectory, out err);
            if (err.IsNotOk)
            {
                return null;
            }

            if (!File.Exists(path))
            {
                mgr.FileNotFound(MyApp.MessageManager, MyApp.ExecutableName, path);
                err = new CyErr(callaliotoolresource.fileNotFound);
                return null;
            }

            FileStream fileStream = File.OpenRead(path);
            // Disposing the StreamReader also closes the FileStream it wraps when the using block
            // ends.
            using (StreamReader streamReader = new StreamReader(fileStream))
            {
                string line;
                int lineCounter = 0;
                string currInstName = null;
                while ((line = streamReader.ReadLine()) != null)
                {
                    lineCounter++;
                    if (!String.IsNullOrEmpty(line))
                    {
                        int indexOfSepChar = line.IndexOf(seprator);
                        // Together these reject a line with no '=' and a line that starts with
                        // '='.
                        if (indexOfSepChar < 0 || indexOfSepChar >= line.Length || indexOfSepChar == 0)
                        {
                            mgr.ParamsFileSeparatorError(MyApp.MessageManager, MyApp.ExecutableName, lineCounter);
                            err = new CyErr(callaliotoolresource.paramsFileErr);
                            return null;
                        }

                        //separate the key and value.
                        string key = line.Substring(0, indexOfSepChar);
                        // Everything after the first '=' is the value, so a=b=c yields key a and
                        // value b=c; the value may be empty.
                        string value = line.Substring(indexOfSepChar + 1);
                        if (String.IsNullOrEmpty(key))  //error
                        {
                            mgr.InvalidSyntaxInParamsFile(MyApp.MessageManager, MyApp.ExecutableName, line);
                            err = new CyErr(callaliotoolresource.paramsFileErr);
                            return null;
                        }

                        if (String.IsNullOrEmpty(value))
                        {
                            value = String.Empty;
                        }

                        //get the inst_name.
                        if (string.Equals(key.Trim(), "inst_name", StringComparison.OrdinalIgnoreCase))
                        {
                            // Only the inst_name comparison trims the key; the instance name
                            // itself, like parameter keys and values, keeps any spaces as written.
                            currInstName = value;
                            if (retDictionary.ContainsKey(currInstName))
                            {
                                mgr.RepeatedInstanceInParamsFile(MyApp.MessageManager, MyApp.ExecutableName, currInstName, lineCounter);
                                err = new CyErr(callaliotoolresource.paramsFileErr);
                                return null;
                            }

                            // A fresh inner dictionary is created for each new instance name,
                            // since repeats were rejected just above.
                            retDictionary[currInstName] = new CyDictionary<string, string>();
                        }
                        else//for all parameters
                        {
                            // This also catches a section opened with an empty name (inst_name=),
                            // so its parameter lines are rejected.
                            if (String.IsNullOrEmpty(currInstName))
                            {
                                mgr.InvalidSyntaxInParamsFile(MyApp.MessageManager, MyApp.ExecutableName, line);
                                err = new CyErr(callaliotoolresource.paramsFileErr);
                                return null;
                            }

                            retDictionary[currInstName][key] = value;
                        }
                    }
                }
            }

            return retDictionary;
        }

        /// <summary>
        /// Writes a queued project unless its file is read-only and forceWrite=yes was never given,
        /// in which case a read-only message is reported instead. Even a writable project is saved
        /// only when its AutoDevSel flag ended up false, that is, when at least one queuing command
        /// lacked autoSel.
        /// </summary>
        private static void SaveProject(LanlaToProject proj, SaveData saveInfo)
        {
            FileAttributes fileStatus = File.GetAttributes(proj.VirtualName);
            if ((fileStatus & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly
                 && !saveInfo.ForceSave)
            {
                mgr.FileReadOnly(MyApp.MessageManager, MyApp.ExecutableName, proj.VirtualName);
                return;
            }

            if (!saveInfo.AutoDevSel)
            {
                proj.Save();
            }
        }

        /// <summary>
        /// Uses the same rules as SaveProject for the workspace file, except that a read-only
        /// workspace is never written, because forceWrite is not consulted, and autoSel is read
        /// from the current options.
        /// </summary>
        private static void SaveWorkspace(LanlaToWrkspc wrkspc, CyDictionary<string, string> optionsDictionary)
        {
            FileAttributes fileStatus = File.GetAttributes(wrkspc.VirtualName);
            if ((fileStatus & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
            {
                mgr.FileReadOnly(MyApp.MessageManager, MyApp.ExecutableName, wrkspc.VirtualName);
                return;
            }

            if (!IsAutoDevSel(optionsDictionary))
            {
                wrkspc.Save();
            }
        }

        // Queue project to save all projects in the workspace are saved at the end once.
        private void QueueProjectToSave(LanlaToProject project, CyDictionary<string, string> optionsDictionary)
        {
            // Adds the project with default flags the first time it is seen, then merges this
            // command's options. ForceSave is ORed, so one forceWrite=yes is enough; AutoDevSel is
            // ANDed, so one command without autoSel makes the project savable. Example: two
            // commands, the first with autoSel and the second without, leave AutoDevSel false, and
            // the project is saved.
            SaveData saveData;
            if (!m_projectsToSave.TryGetValue(project, out saveData))
            {
                m_projectsToSave.Add(project, new SaveData());
            }
            m_projectsToSave[project].ForceSave |= IsForceWrite(optionsDictionary);
            m_projectsToSave[project].AutoDevSel &= IsAutoDevSel(optionsDictionary);            
        }

        private static bool IsAutoDevSel(CyDictionary<string, string> optionsDictionary)
        {
            // Only the presence of autoSel counts; its value is ignored.
            return optionsDictionary.ContainsKey("autoSel");
        }

        private static bool IsForceWrite(CyDictionary<string, string> optionsDictionary)
        {
            if (optionsDictionary.ContainsKey("forceWrite"))
            {
                string option;
                optionsDictionary.TryGetValue("forceWrite", out option);
                // Only the exact lowercase text yes enables forced writing; Yes, true or an empty
                // value do not.
                if (option != "yes")
                {
                    return false;
                }
                return true;
            }
            return false;
        }
        #endregion
    }
}
