/*
 * Builds the options for a fitter run, either by parsing a command line or from an exe project
 * object. Command-line parsing is done by PopulateArgs. It hands each argument before a "--"
 * separator to StoreArg and copies everything after it, unchanged, into a warp/fitter pass-through
 * list. Parsing records the start, stop and skipped phases, the warp dependency file, the P4
 * analog arch schematic and the autoselect mode, and InitDefaults supplies their starting values.
 * Once the project is known, InitFromProject derives the VH2 path, and
 * ConstructWarpAndFitterArguments merges the pass-through list with project-derived switches into
 * WarpFitOptions.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitLib.Tools;
#endregion

namespace NorleNo.Device.FitterPSoC
{
    public class CyDsOptions : CyFitterOptions
    {
        #region Member Variables
        /// <summary>
        /// Both StoreArg and the pass-through scan in PopulateArgs strip this prefix to fill
        /// m_analogArchSchematic.
        /// </summary>
        private const string PSOC4_OPTION = "-.fdspsoc4=";
        private const string SKIP_ANALOG_BUILD_OPTION = "-.fdsp4norebuild";
        private const string ONLY_ANALOG_BUILD_OPTION = "-.fdsp4archonly";
        private const string P4_FLATTEN_SCHEMATIC_OPTION = "-.fdsp4flattenarch";

        /// <summary>
        /// Holds the arguments that followed "--" on the command line, or the warpArgs given to the
        /// project constructor. InitDefaults sets it to an empty array, and
        /// ConstructWarpAndFitterArguments copies it first into the warp/fitter argument list.
        /// </summary>
        private string[] m_warpFitUser;

        /// <summary>
        /// Stays null unless a -.fdspsoc4= switch is seen. When set, it is forwarded to the fitter
        /// as -.fftpsoc4= with the same path.
        /// </summary>
        private string m_analogArchSchematic;
        #endregion

        #region Properties
        public SellaNiaPhase StartPhase { get; private set; }

        public SellaNiaPhase StopPhase { get; private set; }

        public CyDsAutoSelMode AutoSelectMode { get; private set; }

        public CyOptions WarpFitOptions { get; private set; }

        /// <summary>
        /// Set in InitFromProject from the top project's display name plus .vh2, combined with the
        /// working directory by CyOptions.GetPath. For example, DisplayName Blinky gives Blinky.vh2
        /// there.
        /// </summary>
        public string VH2File { get; private set; }

        /// <summary>
        /// Warp Dependency file created along with VH2 file
        /// </summary>
        public string WarpDepsFile { get; private set; }

        /// <summary>The component selector of the selected device (which version of a component the design-wide clocks' APIs take).</summary>
        public DralaZaelector Selector
        {
            get { return new DralaZaelector(SelectedDevice); }
        }
        #endregion

        #region Methods

        #region General Processing of Command Line Options
        /// <summary>
        /// Process the input argument list, extracting all options, switches, and filenames.
        /// </summary>
        /// <param name="args">The input argument list</param>
        /// <param name="options">Ouput options created</param>
        /// <param name="processProject">flag to process project</param>
        /// <returns>true if there is no showstopping problem; false to exit execution</returns>
        public static bool Create(IList<string> args, out CyDsOptions options, bool processProject = true)
        {
            return Create(Console.Out, args, out options, processProject);
        }

        /// <summary>
        /// Process the input argument list, extracting all options, switches, and filenames.
        /// </summary>
        /// <param name="output">output stream for logging</param>
        /// <param name="args">The input argument list</param>
        /// <param name="options">Ouput options created</param>
        /// <returns>true if there is no showstopping problem; false to exit execution</returns>
        /// <param name="processProject">flag to process project</param>
        public static bool Create(TextWriter output, IList<string> args, out CyDsOptions options, bool processProject = true)
        {
            options = new CyDsOptions(args);
            // ProcessProject runs only if Initialize succeeded and the caller asked for it. A
            // failure from either step comes back as false, but options is assigned in every case.
            var ok = options.Initialize(output);

            if (ok && processProject)
            {
                ok = options.ProcessProject();
            }

            return ok;
        }

        /// <summary>
        /// Filled from -.fdsskip= lists or from the skipPhases array of the project constructor,
        /// and queried through IsSkippedPhase. A phase named twice is stored once.
        /// </summary>
        private readonly HashSet<SellaNiaPhase> m_skipPhases = new HashSet<SellaNiaPhase>(); // set of phases to skip

        private CyDsOptions(IList<string> args) : base (args) { }

        /// <summary>
        /// Called only by CreateFromProject. It skips command-line parsing, so the phases, skip set
        /// and pass-through arguments come straight from the caller.
        /// </summary>
        private CyDsOptions(LanlaToProjectPSoCExe exeProj, SellaNiaPhase startPhase, SellaNiaPhase stopPhase, SellaNiaPhase[] skipPhases, string[] warpArgs, string workingDir) :
            base(exeProj, workingDir)
        {
            StartPhase = startPhase;
            StopPhase = stopPhase;
            m_skipPhases.UnionWith(skipPhases);
            m_warpFitUser = warpArgs;
        }

        /// <summary>
        /// Create options from exe Project
        /// </summary>
        /// <param name="exeProj">exe project</param>
        /// <param name="startPhase">start phase</param>
        /// <param name="stopPhase">stop phase</param>
        /// <param name="skipPhases">phases to skip</param>
        /// <param name="warpArgs">warp user args</param>
        /// <param name="workingDir">working dir</param>
        /// <returns>new options object</returns>
        public static CyDsOptions CreateFromProject(LanlaToProjectPSoCExe exeProj, SellaNiaPhase startPhase, SellaNiaPhase stopPhase,
            SellaNiaPhase[] skipPhases, string[] warpArgs, string workingDir)
        {
            var options = new CyDsOptions(exeProj, startPhase, stopPhase, skipPhases, warpArgs, workingDir);
            // InitFromProject must run before the object is returned, because it builds VH2File
            // and WarpFitOptions.
            options.InitFromProject();
            return options;
        }

        protected override void InitFromProject()
        {
            // The base initialization runs first because ConstructWarpAndFitterArguments reads
            // SelectedDevice, ProjectFile and VerilogFile.
            base.InitFromProject();

            VH2File = CyOptions.GetPath(WorkingDir, ((LanlaToItem)TopProject).DisplayName + ".vh2");
            ConstructWarpAndFitterArguments();
        }

        /// <summary>
        /// Sets flagged and defaulted variables to their initial value.
        /// MUST BE OVERRIDEN AND DEFINED
        /// </summary>
        protected override void InitDefaults()
        {
            base.InitDefaults();

            m_warpFitUser = new string[0];
            // A -.fdswarpdepfile= switch replaces this default name. The phase range defaults to
            // HDLGEN through CLEAN, with nothing skipped.
            WarpDepsFile = "cywarpdeps.mak";
            WarpFitOptions = null;
            StartPhase = SellaNiaPhase.HDLGEN;
            StopPhase = SellaNiaPhase.CLEAN;
            AutoSelectMode = CyDsAutoSelMode.NONE;
            m_messageManager = CyFitter.DsFitMsgMgr;
        }

        protected override void PopulateArgs(TextWriter output)
        {
            if (AllArguments != null)
            {
                for (var i = 0; i < AllArguments.Count; i++)
                {
                    // Everything after the first "--" belongs to warp/fitter and is not given to
                    // StoreArg. It is still scanned for the P4 schematic and full-autoselect
                    // switches so they take effect here too.
                    if (AllArguments[i] == "--")
                    {
                        // The array is sized to the remaining count: with 5 arguments and "--" at
                        // index 2, it holds the 2 items at indexes 3 and 4.
                        m_warpFitUser = new string[AllArguments.Count - i - 1];
                        var j = 0;
                        ++i;
                        while (i < AllArguments.Count)
                        {
                            m_warpFitUser[j] = AllArguments[i];
                            var arg = AllArguments[i];
                            if (arg.StartsWith(PSOC4_OPTION))
                            {
                                m_analogArchSchematic = arg.Substring(PSOC4_OPTION.Length);
                            }
                            else if (arg == "-.fasautosel=full")
                            {
                                AutoSelectMode = CyDsAutoSelMode.FULL;
                            }
                            ++i;
                            ++j;
                        }
                        // The inner loop consumed every remaining argument, so the outer loop ends
                        // here.
                        break;
                    }
                    // StoreArg takes the index by reference, so a handler may advance past values
                    // it consumes.
                    StoreArg(ref i, output);
                }
            }
        }

        protected override void StoreArg(ref int idx, TextWriter output)
        {
            // The start, stop and skip prefixes match regardless of case. The later prefixes and
            // the autoselect switch are compared as written.
            if (AllArguments[idx].StartsWith("-.fdsstart=", StringComparison.OrdinalIgnoreCase))
            {
                var phase = AllArguments[idx].Substring("-.fdsstart=".Length);
                StartPhase = GetPhase(phase, output);
            }
            else if (AllArguments[idx].StartsWith("-.fdsstop=", StringComparison.OrdinalIgnoreCase))
            {
                var phase = AllArguments[idx].Substring("-.fdsstop=".Length);
                StopPhase = GetPhase(phase, output);
            }
            else if (AllArguments[idx].StartsWith("-.fdsskip=", StringComparison.OrdinalIgnoreCase))
            {
                var phasesStr = AllArguments[idx].Substring("-.fdsskip=".Length);
                // A comma list such as -.fdsskip=a,b sends each name through GetPhase separately
                // and adds each result to m_skipPhases.
                var phases = phasesStr.Split(new[] {','});
                foreach (var phase in phases)
                {
                    var ds = GetPhase(phase, output);
                    m_skipPhases.Add(ds);
                }
            }
            else if (AllArguments[idx].StartsWith("-.fdswarpdepfile="))
            {
                var depsFile = AllArguments[idx].Substring("-.fdswarpdepfile=".Length);
                WarpDepsFile = depsFile;
            }
            else if (AllArguments[idx].StartsWith(PSOC4_OPTION))
            {
                m_analogArchSchematic = AllArguments[idx].Substring(PSOC4_OPTION.Length);
            }
            else if (AllArguments[idx] == "-.fasautosel=full")
            {
                AutoSelectMode = CyDsAutoSelMode.FULL;
            }
            else
            {
                // Any argument not recognized here falls back to the shared fitter option handling
                // in the base class.
                base.StoreArg(ref idx, output);
            }
        }

        private int ConstructWarpAndFitterArguments()
        {
            // configure warp arguments
            var fitArgs = new List<string>(m_warpFitUser);
            // Both flags start true and are cleared when the user's own arguments already supply
            // that switch, so the defaults below are not added twice.
            var deviceOption = true;
            var verilogOption = true;
            foreach (var arg in m_warpFitUser)
            {
                // Any argument starting with -d or -D counts as a device switch, so a user "-d PN"
                // suppresses the selected device's part number.
                if (arg.StartsWith("-d", StringComparison.OrdinalIgnoreCase))
                {
                    deviceOption = false;
                }
                if (arg.StartsWith("-verilog"))
                {
                    verilogOption = false;
                }
            }
            // always use silent mode for now
            fitArgs.Add("-ya");
            fitArgs.Add("-.fftprj=" + ProjectFile);
            if (deviceOption)
            {
                fitArgs.Add("-d");
                fitArgs.Add(SelectedDevice.PartNumber);
            }
            fitArgs.Add(VerilogFile);
            if (PreserveTempFiles)
            {
                fitArgs.Add("-%c");
            }
            if (verilogOption)
            {
                fitArgs.Add("-verilog");
            }
            if (AutoSelectMode == CyDsAutoSelMode.FULL)
            {
                fitArgs.Add("-.fasautosel=full");
            }
            if (m_analogArchSchematic != null)
            {
                fitArgs.Add("-.fftpsoc4=" + m_analogArchSchematic);
            }
            // The part number goes both into the argument list (unless the user gave -d) and
            // separately to CyOptions. The method always returns 0.
            WarpFitOptions = new CyOptions(fitArgs.ToArray(), SelectedDevice.PartNumber, WorkingDir);
            return 0;
        }
        #endregion

        public bool IsSkippedPhase(SellaNiaPhase phase)
        {
            return m_skipPhases.Contains(phase);
        }
        #endregion

        #region Helper Methods
        private SellaNiaPhase GetPhase(string phase, TextWriter output)
        {
            try
            {
                // Parsing ignores case, and Enum.Parse also accepts a numeric string, so both
                // -.fdsstart=clean and a number resolve.
                return (SellaNiaPhase)Enum.Parse(typeof(SellaNiaPhase), phase, true);
            }
            catch (Exception)
            {
                // On an unknown name, the error is reported, the option help is printed and
                // IsValid is cleared. HDLGEN is then returned so that parsing can continue.
                SellaNiaArgErrors.InvalidPhase(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, phase);
                PrintOptions(output);
                PrintInternalOptions(output);
                IsValid = false;
            }
            return SellaNiaPhase.HDLGEN;
        }
        #endregion
    }
}
