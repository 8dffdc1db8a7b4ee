/*
 * Drives an external placement tool over the mapped design and writes the timing constraints it
 * uses. Run picks an operating condition, builds a timing model, transforms the design's
 * components and always writes the DALTEDOR constraint file. Only when IsEnabled is set does it go
 * on to generate the placer inputs, run the subclass-defined subprocess and read the placement
 * back into Design. For the clock section, GetClocks gathers the clock-block output clocks into a
 * graph with edges from each clock's source clock and from the master clock to each synchronous
 * clock. A topological walk of that graph writes parents before the clocks derived from them:
 * synchronous clocks become create_generated_clock lines timed on master edges, and the rest
 * become create_clock lines. Subclasses can change behaviour through the virtual hooks, such as
 * AddDeviceSpecificClocks, GetPortName and AddGeneratedClockLine.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.P35.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    /// <summary>
    /// Defines the interface for the external placer and provides common methods to
    /// generate external placer inputs and read the outputs.
    /// </summary>
    internal abstract class CyExternalPlacer
    {
        #region Constants

        // Types of files that Placer will work with
        private const string PCF_INPUT_SUFFIX = ".pci";     // Placer input  (*.pci)
        /// <summary>
        /// Every suffix is appended to DesignName by the file-name properties below; for a design
        /// named "top" the placer output is "top.pco" and its debug copy is "top_p.pco".
        /// </summary>
        private const string PCF_OUTPUT_SUFFIX = ".pco";    // Placer output (*.pco)
        private const string PCF_DEBUG_SUFFIX = "_p.pco";   // Placer output (*_p.pco)
        private const string LIB_SUFFIX = "_p.lib";         // Liberty file  (*_p.lib)
        private const string NETLIST_SUFFIX = "_p.vh2";     // Vh2 netlist   (*_p.vh2)

        /// <summary>
        /// GenerateLibertyFile writes the static template to this name and then includes it from
        /// the main liberty file, so the two files must stay side by side.
        /// </summary>
        public const string DEVICE_LIB_FILE = "device.lib";
        /// <summary>
        /// Femtoseconds per nanosecond, used to turn ActualPeriod values into the ns units of the
        /// DALTEDOR and liberty output.
        /// </summary>
        private const double FS_PER_NS = 1e6;

        #endregion

        #region  Members

        /// <summary>
        /// Timing-analysis view of the mapped design, built once in the constructor; the netlist,
        /// liberty cells, chain attributes, DALTEDOR names and the placement read back all use this
        /// same object.
        /// </summary>
        protected readonly CyStaDesign Design;

        #endregion

        #region Properties

        protected CyPkDB DB { get; private set; }
        protected string DesignName { get; private set; }
        /// <summary>
        /// Log writer handed to the pcf reader in ReadOutputs.
        /// </summary>
        protected TextWriter ReportFile { get; private set; }

        protected string NetlistFile { get { return this.DesignName + NETLIST_SUFFIX; } }
        protected string LibertyFile { get { return this.DesignName + LIB_SUFFIX; } }
        protected string PcfInputFile { get { return this.DesignName + PCF_INPUT_SUFFIX; } }
        protected string PcfOutputFile { get { return this.DesignName + PCF_OUTPUT_SUFFIX; } }
        protected string PcfDebugFile { get { return this.DesignName + PCF_DEBUG_SUFFIX; } }
        protected string InitialPlacementFile { get { return this.DesignName + "_initial.pcf"; } }

        /// <summary>
        /// Set only by subclasses; when false, Run stops after writing the DALTEDOR file and no
        /// placer files are produced or read.
        /// </summary>
        public bool IsEnabled { get; protected set; }

        /// <summary>
        /// This class only stores the selected CyHybridMode and does not branch on it.
        /// </summary>
        internal CyHybridMode UseSjPlacerInitial { get; set; }

        /// <summary>
        /// Uses the top project's DALTEDOR name when a top project exists; otherwise it falls back
        /// to the design name plus ".daltedor".
        /// </summary>
        protected string DaltedorFile
        {
            get
            {
                if (this.DB.TopProject != null)
                    return DB.TopProject.GetTimingDaltedorFileName();
                else
                    return this.DesignName + ".daltedor";
            }
        }

        /// <summary>
        /// Reset to false at the start of every Run; this class never sets it to true, so any true
        /// value comes from a subclass.
        /// </summary>
        public bool FailedNonZeroExitCode { get; protected set; }

        /// <summary>
        /// Starts as an empty array rather than null.
        /// </summary>
        protected string[] CustomArgs { get; set; }

        #endregion


        #region  Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="db">PSoC placement deisgn database </param>
        /// <param name="reportFile">the textWriter for the log file</param>
        protected CyExternalPlacer(CyPkDB db, TextWriter reportFile)
        {
            this.ReportFile = reportFile;
            this.DB = db;

            // Design wraps DB.MappedDesign, so DB must already be assigned at this point.
            this.Design = new CyPkStaDesign(this.DB.MappedDesign);
            // DesignName needs DB too, and every derived file name depends on it.
            this.DesignName = CyStaSjInterface.GetDesignName(this.DB);

            this.CustomArgs = new string[0];
        }

        #endregion


        #region  Methods

        /// <summary>
        /// Runs the external placer. Generates the necessary inputs, runs the external
        /// placer, reads the outputs.
        /// </summary>
        public CyErr Run(CyStaFileCache fileCache)
        {
            CyErr result = CyErr.Ok;

            // Cleared first so a value left over from an earlier run does not carry into this one.
            this.FailedNonZeroExitCode = false;

            CyStaCondition operatingCondition;
            // If no condition can be selected, a condition with an empty name is used so that
            // model creation still goes ahead instead of failing here.
            if (CyStaParamUtil.SelectOperatingCondition(this.DB.MappedDesign.Chip.DeviceNode, this.DB.DWRMgr.GetResourceModel<CySystemModel>(CyResourceType.System), out operatingCondition).IsNotOk)
                operatingCondition = new CyStaCondition(String.Empty);

            // The model's log goes to TextWriter.Null, so messages from model creation are
            // discarded; a null model is the only failure checked here.
            CyStaModel staModel = CyPkFactory.CreateStaModel(this.DB, operatingCondition, this.DB.MappedDesign.Chip.DeviceNode, TextWriter.Null, new CyConfigBits(), fileCache);
            if (staModel == null)
                return new CyErr("Unable to create STA model");

            // Timing counts as available only when the parameters initialize and the condition is
            // enabled by default; when false, no liberty file is written and ExecuteSubprocess is
            // told so.
            var hasTimingInfo = staModel.InitTimingParams().IsOk && staModel.OperatingCondition.EnableByDefault;

            // Components are transformed before any file is written, because the DALTEDOR, netlist
            // and liberty output all read Design.
            var context = staModel.CreateDesignTransform(this.Design);
            if ((result = context.TransformComponents()).IsNotOk)
                return result;

            // The DALTEDOR file is written even when the placer is disabled; only the later steps
            // depend on IsEnabled.
            using (var writer = new StreamWriter(this.DaltedorFile))
            {
                // A failure while writing the DALTEDOR stops Run before any placer step, even when
                // the placer is enabled.
                if ((result = CreateDaltedorFile(writer, staModel)).IsNotOk)
                    return result;
            }

            if (this.IsEnabled)
            {
                result = GenerateInputs(staModel, hasTimingInfo, fileCache);
                if (result.IsNotOk)
                    return result;

                // The subprocess runs only after every input file was generated without error.
                result = ExecuteSubprocess(hasTimingInfo);
                if (result.IsNotOk)
                    return result;

                // The result of reading the outputs becomes Run's result; when IsEnabled is false,
                // Run returns the Ok left by the DALTEDOR step.
                result = ReadOutputs();
            }

            return result;
        }

        /// <summary>
        /// Returns null when there is no pin model; otherwise a package named P gives "pins_P.xml".
        /// GenerateInputs exports the package under this name.
        /// </summary>
        protected string PackageFileName()
        {
            string result = null;
            CyPkPinModel pinModel = this.DB.DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.Pin);
            if (pinModel != null)
            {
                var pinPackage = pinModel.PinPackage;
                result = string.Format("pins_{0}.xml", pinPackage.PackageName);
            }
            return result;
        }

        /// <summary>
        /// The delete must succeed before the copy is tried; the copy then runs with overwrite set.
        /// </summary>
        protected static CyErr ReplaceFile(string source, string dest)
        {
            CyErr err;

            if ((err = CyFile.Delete(dest)).IsNotOk)
                return err;

            err = CyFile.Copy(source, dest, true);
            return err;
        }

        /// <summary>
        /// Implemented by each subclass to launch the placer; hasTimingInfo tells it whether a
        /// liberty file was written.
        /// </summary>
        protected abstract CyErr ExecuteSubprocess(bool hasTimingInfo);

        /// <summary>
        /// Generates the input files for the external placer: the liberty file (when timing
        /// information is available), the netlist, the placement constraints and the package file.
        /// </summary>
        /// <param name="staModel">Timing model of the device.</param>
        /// <param name="hasTimingInfo">Whether timing information is available.</param>
        /// <param name="fileCache">Timing file cache.</param>
        protected virtual CyErr GenerateInputs(CyStaModel staModel, bool hasTimingInfo, CyStaFileCache fileCache)
        {
            CyErr result;

            // Only IOException is turned into a CyErr here; any other exception goes to the
            // caller.
            try
            {
                if (hasTimingInfo)
                {
                    if ((result = GenerateLibertyFile(staModel, this.Design, this.LibertyFile)).IsNotOk)
                        return result;
                }

                // The chain attributes are added to the STA component definitions before the
                // netlist is written, so the netlist written next sees them.
                AddMacrocellChainAttributes();
                AddDatapathChainAttributes();

                using (var netlistFile = new StreamWriter(this.NetlistFile))
                {
                    CyStaSjInterface.CreateVh2File(this.Design, this.DesignName, this.DesignName, netlistFile, true);
                }

                var pcf = new CyPkSjPcf(this.DB, false /* Placer pcf should not have comps with default coords */ );
                if ((result = pcf.GeneratePcf(this.PcfInputFile, fileCache)).IsNotOk)
                    return result;

                // A missing pin model is an error here, whereas PackageFileName only returns null
                // in that case.
                var pinModel = this.DB.DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.Pin);
                if (pinModel != null)
                    result = pinModel.ExportPackageForFitter(this.PackageFileName());
                else
                    result = new CyErr("Unable to retrieve pin model from DWR");
            }
            catch (IOException e)
            {
                result = new CyErr(e);
            }

            return result;
        }

        /// <summary>
        /// Runs the in-process placer once with GenerateInitialPlacementFile set and logs to
        /// "plcinitial.log"; a false return from Place becomes an error.
        /// </summary>
        protected CyErr GenerateCyPlacerInitialPlacement()
        {
            CyErr result = CyErr.Ok;
            using (var initialPlacementLog = new StreamWriter("plcinitial.log"))
            {
                var placer = new CyP3Placer(this.DB.MappedDesign, initialPlacementLog, this.DB.Options)
                 {
                     GenerateInitialPlacementFile = true
                 };
                if (!placer.Place())
                    result = new CyErr("Initial placement failed");
            }
            return result;
        }

        /// <summary>
        /// Marks the macrocell definition's carry-in port as the LSB end of a chain and its
        /// carry-out port as the MSB end, taking the port names from the mapped definition and
        /// storing them on the matching STA definition.
        /// </summary>
        private void AddMacrocellChainAttributes()
        {
            var cellDef = this.DB.MappedDesign.CompDefMacroCell;
            var staCellDef = this.Design.CompDefMgr.GetCompDef(cellDef.Name);

            staCellDef.Attributes.Add("chain_lsb", CyPkVh2Gen.FormatString(cellDef.Cin.Name));
            staCellDef.Attributes.Add("chain_msb", CyPkVh2Gen.FormatString(cellDef.Cout.Name));
        }

        /// <summary>
        /// Builds two parallel lists so that position i of both describes the same chain, with its
        /// LSB end in chain_lsb. LSB-to-MSB pairs are added as key then value, and MSB-to-LSB pairs
        /// are swapped. For example, a pair (a,b) from the first source and (c,d) from the second
        /// give chain_lsb "a,d" and chain_msb "b,c".
        /// </summary>
        private void AddDatapathChainAttributes()
        {
            var staCellDef = this.Design.CompDefMgr.GetCompDef("datapathcell");
            // When the design has no datapath definition, no datapath chain attributes are added.
            if (staCellDef != null)
            {
                var lsbMsbChains = new List<string>();
                var msbLsbChains = new List<string>();

                foreach (var chain in CyPkStaDpNames.GetLsbToMsbChains())
                {
                    lsbMsbChains.Add(chain.Key);
                    msbLsbChains.Add(chain.Value);
                }
                foreach (var chain in CyPkStaDpNames.GetMsbToLsbChains())
                {
                    lsbMsbChains.Add(chain.Value);
                    msbLsbChains.Add(chain.Key);
                }

                staCellDef.Attributes.Add("chain_lsb", CyPkVh2Gen.FormatString(String.Join(",", lsbMsbChains.ToArray())));
                staCellDef.Attributes.Add("chain_msb", CyPkVh2Gen.FormatString(String.Join(",", msbLsbChains.ToArray())));
            }
        }

        /// <summary>
        /// Reads (and overwrites if clean) the Placer SJ input files.
        /// </summary>
        public virtual CyErr ReadOutputs()
        {
            CyErr err;
            // An old debug copy is removed, then the raw placer output is copied over it before
            // parsing, so after both steps succeed the debug file matches the latest output.
            if ((err = CyFile.Delete(this.PcfDebugFile)).IsNotOk)
                return err;

            if ((err = CyFile.Copy(this.PcfOutputFile, this.PcfDebugFile)).IsNotOk)
                return err;

            // The reader applies the locations in the placer output to the components of Design.
            CySjPcfReader mappedPcfReader = new CyPkSjPcfReader(this.Design, this.PcfOutputFile);
            mappedPcfReader.Log = this.ReportFile;
            // Each error the reader raises is reported with the executable name and the error
            // text; the handler itself does not change err.
            mappedPcfReader.ErrorDetected += pcfErr =>
                                       {
                                           var currentApp = CyApp.GetCurrentApp();
                                           plm.InternalError(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, pcfErr.ToString());
                                       };

            if ((err = mappedPcfReader.Read()).IsNotOk)
                return err;

            // Runs only after a successful read; it can log a warning but never makes ReadOutputs
            // fail.
            this.DetectUnplaced();

            return err;
        }

        /// <summary>
        /// Logs a warning for any unplaced components remaining after placement.
        /// </summary>
        protected void DetectUnplaced()
        {
            // Collects cells the placer left without a location, skipping the kinds that are never
            // placed on their own.
            List<CyStaComp> unplacedComps = new List<CyStaComp>();
            foreach (var comp in this.Design.CompMgr)
            {
                // Components whose mapped object is not a CyPkCell, and cells that already have a
                // location, are never reported.
                var mappedComp = comp.MappedComp as CyPkCell;
                if (mappedComp == null)
                    continue;

                if (mappedComp.Location != null)
                    continue;

                // Cells of the listed kinds that are never placed are skipped. Macrocells and
                // datapath cells are skipped only when they continue a chain, and logical ports
                // only when they have no interrupt. Every other unplaced cell falls through and is
                // reported.
                switch (comp.CompDefName)
                {
                    case "clockblockcell": continue;            // The cell is not allowed to be placed
                    case "m0s8clockgenblockcell": continue;     // The cell is not allowed to be placed
                    case "carrycell": continue;                 // The cell is not allowed to be placed
                    case "p4sarmuxcell": continue;              // The cell is not allowed to be placed
                    case "mxs40_sarmux": continue;              // The cell is not allowed to be placed
                    case "macrocell":
                        {
                            CyPkMacroCell macro = (CyPkMacroCell)mappedComp;
                            // Only the first macrocell of a carry chain is expected to get its own
                            // location; the later links in the chain are skipped.
                            if (macro.IsCCModeNext) continue;               // Not allowed to be placed
                            if (macro.IsCCModeLast) continue;               // Not allowed to be placed
                        } break;

                    case "datapathcell":
                        {
                            CyPkDatapathCell dp = (CyPkDatapathCell)mappedComp;
                            // Only the head of a datapath chain is expected to be placed, so any
                            // cell with a previous link is skipped.
                            if (dp.GetPrevInChain() != null) continue;      // Not allowed to be placed
                        } break;

                    case "logicalport":
                        {
                            CyPkLogicalPort lp = (CyPkLogicalPort)mappedComp;
                            // A logical port with no interrupt is not expected to be placed, so
                            // only ports with an interrupt are reported.
                            if (lp.Interrupt == null) continue;
                        } break;
                }

                unplacedComps.Add(comp);
            }
            // The result is only a warning on the fitter message stream; no error is returned.
            if (unplacedComps.Count != 0)
            {
                CyFitter.DsFitMsgMgr.WriteLine("Warning: placer did not place the following components:");
                foreach (var comp in unplacedComps)
                    CyFitter.DsFitMsgMgr.WriteLine("   {0}:{1}", comp.Name, comp.CompDefName);
            }
        }

        /// <summary>
        /// Writes a liberty library named "timing": header attributes, an include of the static
        /// device template, then one cell per design component. It always returns Ok; I/O
        /// exceptions go to the caller, and GenerateInputs catches IOException.
        /// </summary>
        public static CyErr GenerateLibertyFile(CyStaModel staModel, CyStaDesign design, string outputFileName)
        {
            using (var clbFile = new StreamWriter(outputFileName))
            {
                var libGen = CyLibertyGenerator.Create(clbFile);

                libGen.BeginLibrary("timing");
                // A nanosecond time scale matches the FS_PER_NS conversion used for clock periods
                // elsewhere.
                libGen.AttrRaw("timescale", "1ns");
                libGen.AttrComplex("capacitive_load_unit", "(1,ff)");

                var libModel = staModel.CreateLibertyModel(libGen, design);

                // The static template goes to its own file and is included rather than written
                // inline; the file is closed before the include is written.
                using (var libFile = new StreamWriter(DEVICE_LIB_FILE))
                {
                    libModel.ProcessStaticTemplate(libFile);
                }
                libGen.IncludeFile(DEVICE_LIB_FILE);


                // Every component in Design gets a cell, with no filtering here.
                foreach (var comp in design.CompMgr)
                {
                    libModel.GenerateCell(comp);
                }

                libGen.EndLibrary();
            }
            return CyErr.Ok;
        }

        public CyErr CreateDaltedorFile(TextWriter writer, CyStaModel staModel)
        {
            try
            {
                var proj = DB.TopProject;
                // With no top project, the header gets an empty project name instead of failing.
                var projName = proj == null ? string.Empty : proj.VirtualName;

                // Lines in the DALTEDOR always end with "\n", whatever the platform.
                writer.NewLine = "\n";
                writer.WriteLine("# THIS FILE IS AUTOMATICALLY GENERATED");
                writer.WriteLine("# Project: {0}", projName);
                // The "r" format prints the current UTC time in RFC1123 form, so the file text
                // changes on every run.
                writer.WriteLine("# Date: {0:r}", DateTime.UtcNow);
                writer.WriteLine("#set_units -time ns");

                // Clock constraints come first, ahead of the false paths and the user's own lines.
                this.CreateDaltedorClocks(writer, this.DB, staModel, this.Design);

                writer.WriteLine();

                // Each constant signal that has a source gets a false path from its source pin;
                // constant signals without a source are skipped. For example, source component u1
                // with pin q gives "set_false_path -from [get_pins {u1/q}]", where the doubled
                // braces in the format produce the literal braces.
                foreach (var signal in this.Design.SigMgr)
                {
                    if (signal.MappedSignal != null &&
                        signal.MappedSignal.IsConstant &&
                        signal.Source != null)
                    {
                        writer.WriteLine("set_false_path -from [get_pins {{{0}/{1}}}]",
                            CyPkVh2Gen.EscapeIdentifier(signal.Source.Comp.Name), signal.Source.Name);
                    }
                }
                writer.WriteLine();

                // The optional user DALTEDOR is copied verbatim after the generated lines, so its
                // commands come last.
                var daltedorFile = DesignName + "_u.daltedor";
                // A missing user DALTEDOR is not an error; the generated lines are enough on their
                // own.
                if (File.Exists(daltedorFile))
                {
                    using (var reader = new StreamReader(daltedorFile))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                            writer.WriteLine(line);
                    }
                }

                return CyErr.Ok;
            }
            catch (IOException e)
            {
                return new CyErr(e);
            }
        }

        /// <summary>
        /// Graph node data: one object per distinct clock Id, holding every clock-block output port
        /// that carries that clock. Node points back to the graph node so edges can be added
        /// starting from the clock.
        /// </summary>
        [DebuggerDisplay("{ClockInfo.ToString()}")]
        protected class CyStaSjDaltedorClock
        {
            public ICyClockInfoQuery ClockInfo { get; set; }
            /// <summary>
            /// Filled by GetClocks; WriteAndRemoveAsyncClocks removes ports from this list, so
            /// later code that walks Ports no longer sees them.
            /// </summary>
            public IList<CyPort> Ports { get; private set; }
            public CyGraphNode<CyStaSjDaltedorClock, int> Node { get; set; }

            public CyStaSjDaltedorClock(ICyClockInfoQuery clockInfo)
            {
                this.ClockInfo = clockInfo;
                this.Ports = new List<CyPort>();
            }
        }

        /// <summary>
        /// Empty by default. It is called after the block outputs are gathered but before the
        /// master lookup and edge building, so clocks added here can act as the master or as
        /// parents.
        /// </summary>
        protected virtual void AddDeviceSpecificClocks(ICyClockModel clockModel, CyGraph<CyStaSjDaltedorClock, int> clockGraph, CyPkClockBlockCell clkCell, IDictionary<string, CyStaSjDaltedorClock> clocks)
        {
        }

        /// <summary>
        /// Only enabled OUT ports of the clock block with a usable period become clocks; several
        /// ports with the same Id share one entry.
        /// </summary>
        protected virtual CyGraph<CyStaSjDaltedorClock, int> GetClocks(ICyClockModel clockModel, CyPkClockBlockCell clkCell, TextWriter writer, CyStaModel staModel, out IDictionary<string, CyStaSjDaltedorClock> clocks, out CyStaSjDaltedorClock masterClk)
        {
            clocks = new Dictionary<string, CyStaSjDaltedorClock>();
            var clockGraph = new CyGraph<CyStaSjDaltedorClock, int>();
            foreach (var port in clkCell.Ports)
            {
                if (port.Direction == CyDirection.OUT)
                {
                    ICyClockInfoQuery clockInfo = clkCell.GetClockInfo(port);
                    // Disabled clocks and clocks with no meaningful period (0.001 fs or less) are
                    // left out of the DALTEDOR entirely.
                    if (clockInfo != null && clockInfo.Enabled && clockInfo.ActualPeriod > 0.001)
                    {
                        CyStaSjDaltedorClock clk;
                        if (!clocks.TryGetValue(clockInfo.Id, out clk))
                        {
                            clk = new CyStaSjDaltedorClock(clockInfo);
                            clk.Node = clockGraph.AddNode(clk);
                            clocks.Add(clockInfo.Id, clk);
                        }
                        clk.Ports.Add(port);
                    }
                }
            }

            AddDeviceSpecificClocks(clockModel, clockGraph, clkCell, clocks);

            // The master clock must be among the collected clocks, otherwise the assertion fails;
            // the edge loop below and CreateDaltedorClocks both dereference it.
            clocks.TryGetValue(staModel.MasterClockId, out masterClk);
            Trace.Assert(masterClk != null);

            // Adds a parent-to-child edge from each clock's source clock and a master-to-child
            // edge for each synchronous non-master clock. The topological sort then writes every
            // clock after the clocks it depends on.
            foreach (var clock in clockGraph.Nodes)
            {
                var parentClockInfo = GetSrcClockInfo(clock.Data, clocks, clkCell);
                if (parentClockInfo != null)
                    clockGraph.AddEdge(parentClockInfo.Node, clock);
                if (clock.Data.ClockInfo.IsSynchronous(clockModel) && clock.Data != masterClk)
                    clockGraph.AddEdge(masterClk.Node, clock);
            }

            return clockGraph;
        }

        /// <summary>
        /// Returns null when SrcClkID is empty or names a clock that was not collected, so the
        /// clock gets no parent edge.
        /// </summary>
        protected virtual CyStaSjDaltedorClock GetSrcClockInfo(CyStaSjDaltedorClock clkNode, IDictionary<string, CyStaSjDaltedorClock> clocks, CyPkClockBlockCell clkCell)
        {
            CyStaSjDaltedorClock srcClock = null;
            ICyClockInfoQuery clockInfo = clkNode.ClockInfo;
            if (!string.IsNullOrEmpty(clockInfo.SrcClkID))
                clocks.TryGetValue(clockInfo.SrcClkID, out srcClock);
            return srcClock;
        }

        /// <summary>
        /// For each clock, removes from Ports every port whose definition name is in
        /// asyncPortNames. When any removed port drives a target, it writes a 50% duty create_clock
        /// for those ports tagged with asyncTag. For example, ActualPeriod 40,000,000 fs gives
        /// period 40 ns and pulse width 20 ns.
        /// </summary>
        protected void WriteAndRemoveAsyncClocks(TextWriter writer, IDictionary<string, CyStaSjDaltedorClock> clocks, IList<string> asyncPortNames, string asyncTag)
        {
            foreach (var clock in clocks.Values)
            {
                var clkPorts = new List<CyPort>();
                foreach (var port in clock.Ports)
                {
                    foreach (var clkName in asyncPortNames)
                    {
                        if (port.PortDef.Name == clkName)
                        {
                            clkPorts.Add(port);
                            break;
                        }
                    }
                }

                var anyConnected = false;
                foreach (var port in clkPorts)
                {
                    clock.Ports.Remove(port);
                    if (port.Signal.NumTargets > 0)
                        anyConnected = true;
                }

                if (anyConnected)
                {
                    var clkPeriod = clock.ClockInfo.ActualPeriod / FS_PER_NS;
                    var clkPulseWidth = clkPeriod / 2;
                    this.WriteDaltedorCreateClock(writer, StaClockName(clock), clkPorts, clkPeriod, clkPulseWidth, asyncTag);
                }
            }
        }

        /// <summary>
        /// A non-empty tag is wrapped in parentheses and appended to the name, e.g. "Clk" and
        /// "async" give {Clk(async)}. With a tag, ports that drive no targets are left out of the
        /// list; with an empty tag, every port is listed.
        /// </summary>
        private void WriteDaltedorCreateClock(TextWriter writer, string clockName, IEnumerable<CyPort> ports, double period, double pulseWidth, string clockTag)
        {
            if (!string.IsNullOrEmpty(clockTag))
                clockTag = "(" + clockTag + ")";

            // The :r format prints the period in round-trip form, so no precision is lost in the
            // DALTEDOR text.
            writer.Write("create_clock -name {{{0}{1}}} -period {2:r} -waveform {{{3} {4}}} [list",
                clockName, clockTag, period, 0, pulseWidth);
            foreach (var port in ports)
            {
                if (string.IsNullOrEmpty(clockTag) || port.Signal.NumTargets > 0)
                {
                    var portName = GetPortName(clockName, port);
                    writer.Write(" [get_pins {{{0}/{1}}}]", CyPkVh2Gen.EscapeIdentifier(port.Comp.Name), portName);
                }
            }
            writer.WriteLine("]");
        }

        /// <summary>
        /// The pad port of an IO cell is named "pad_in" in the timing netlist; every other port
        /// keeps its own name.
        /// </summary>
        protected virtual string GetPortName(string clockName, CyPort port)
        {
            string portName = port.Name;
            if (port.Comp is CyPkIOCell && port.PortDef == ((CyPkIOCell)port.Comp).MyCompDef.Pad)
                portName = "pad_in";
            return portName;
        }

        private void CreateDaltedorClocks(TextWriter writer, CyPkDB db, CyStaModel staModel, CyStaDesign design)
        {
            var clkCell = db.MappedDesign.ClkCell;
            var clkCellName = CyPkVh2Gen.EscapeIdentifier(clkCell.Name);
            var clockModel = db.DWRMgr.GetResourceModel<ICyClockModel>(CyResourceType.Clock);

            IDictionary<string, CyStaSjDaltedorClock> clocks;
            CyStaSjDaltedorClock masterClk;
            var clockGraph = GetClocks(clockModel, clkCell, writer, staModel, out clocks, out masterClk);
            // Master period in ns; the -edges numbers of generated clocks below count half-periods
            // of this clock, with 1 as the first rising edge, 2 the first falling edge, and so on.
            var clkPeriod = masterClk.ClockInfo.ActualPeriod / FS_PER_NS;

            var sortedClockGraph = new CyGraphTopologicalSort<CyStaSjDaltedorClock, int>(clockGraph);
            foreach (var clock in sortedClockGraph.TopologicalSort())
            {
                var clockInfo = clock.Data.ClockInfo;
                var ports = clock.Data.Ports;
                var actualPeriod = clockInfo.ActualPeriod / FS_PER_NS;

                // A synchronous clock other than the master is written as a generated clock from
                // the master; all others are written as independent create_clock lines.
                if (clockInfo.IsSynchronous(clockModel) && clock.Data.ClockInfo != masterClk.ClockInfo)
                {
                    uint masterDuty;
                    uint generatedClockDuty;

                    // Clocks faster than twice the master period, but not equal to it, get fixed
                    // edges: masterDuty 2 and falling edge 3 give "-edges {1 3 5}".
                    if (actualPeriod < clkPeriod * 2 && !CyBasic.CompareDoubles(actualPeriod, clkPeriod).Equals(0))
                    {
                        masterDuty = 2;
                        generatedClockDuty = 3;
                    }
                    else
                    {
                        // For example, with a 10 ns master, a 40 ns clock, divider 4 and a
                        // Symmetrical_Rounded_Up waveform, masterDuty is 4 and the falling edge is
                        // (4 & ~1) + 1 = 5. The ratio matches the divider, so the spec is "-edges
                        // {1 5 9}".
                        masterDuty = (uint)CyBasic.ConvertToInt(actualPeriod / clkPeriod);

                        uint divIntermed = clockInfo.Divider;
                        // A divider of 0 is treated as 1, which makes GetClockFallingEdge return
                        // 2.
                        if (divIntermed == 0)
                        {
                            divIntermed = 1;
                        }

                        generatedClockDuty = GetClockFallingEdge(clockInfo, divIntermed);

                        // When the master ratio differs from the clock's own divider, the falling
                        // edge is rescaled to master edges. For example, divider 2, masterDuty 4
                        // and edge 3 give (3-1)*4 = 8, then (8+3)/4 = 2 in integer division, then
                        // 2*2+1 = 5.
                        if (masterDuty != divIntermed)
                        {
                            generatedClockDuty = ReSyncFallingEdge(divIntermed, masterDuty, generatedClockDuty);
                        }
                    }

                    var clkSpec = string.Format("-edges {{1 {0} {1}}}",
                        generatedClockDuty,                     // falling edge
                        1 + 2 * masterDuty);                    // falling edge of next cycle
                    // For example, a 25 ns clock on a 10 ns master leaves a remainder of 5, so "
                    // -nominal_period 25" is appended.
                    if (!CyBasic.CompareDoubles(actualPeriod % clkPeriod, 0).Equals(0))
                    {
                        // Use nominal_period when clocks are not perfect integer multiples of the master
                        clkSpec += string.Format(" -nominal_period {0:r}", actualPeriod);
                    }

                    AddGeneratedClockLine(writer, clkCellName, masterClk, clock, ports, clkSpec);
                }
                else
                {
                    // An asynchronous or derived clock

                    var parentClk = (CyStaSjDaltedorClock)null;
                    if (clockInfo.SrcClkID != null)
                    {
                        clocks.TryGetValue(clockInfo.SrcClkID, out parentClk);
                    }

                    // Detects shared divide clock block, unsupported by time analysis
                    if (parentClk != null && !CyBasic.CompareDoubles(clockInfo.ActualPeriod, parentClk.ClockInfo.ActualPeriod * clockInfo.Divider).Equals(0))
                        parentClk = null;

                    // Without a usable parent the clock gets a 50% duty waveform.
                    var edgeTime = actualPeriod / 2;
                    if (parentClk != null)
                    {
                        // With a parent, the falling edge counted in parent half-periods is turned
                        // into a time. For example, a 10 ns parent, divider 3 and Default waveform
                        // give edge 4, so the edge time is (4-1)*5 = 15 ns.
                        var generatedClockDuty = GetClockFallingEdge(clockInfo, clockInfo.Divider);
                        edgeTime = GetClockEdgeTime(parentClk.ClockInfo, generatedClockDuty);
                    }
                    // An empty tag means every port of this clock is listed, whether or not it
                    // drives anything.
                    this.WriteDaltedorCreateClock(writer, this.StaClockName(clock.Data), ports, actualPeriod, edgeTime, "");
                }

                // Constrain the fixed-function clock for this clock domain
                var clkComp = design.CompMgr.GetComp(db.MappedDesign.ClkCell.Name);
                // Ports with no fixed-function counterpart, or whose counterpart has no signal or
                // no targets, get no extra constraint.
                foreach (var port in ports)
                {
                    var ffbClkPortName = staModel.GetFFBClockName(port);
                    if (ffbClkPortName == null)
                        continue;

                    var ffbClkPort = clkComp.GetPort(ffbClkPortName) as CyStaPort;
                    if (ffbClkPort == null || ffbClkPort.Signal == null || ffbClkPort.Signal.Targets.Count <= 0)
                        continue;

                    var ffbClkInfo = clkCell.GetClockInfo(port);
                    var isAClk = false;
                    var clkComponent3x = db.MappedDesign.ClkCell.CompDef as CyP3CompDefClockBlockCell;
                    // The analog global clock is flagged so that its pulse width is not capped to
                    // the master period below.
                    if (clkComponent3x != null && port.PortDef == clkComponent3x.AclkGlb)
                    {
                        /* Digital source may not be the same as Analog source, so ignore the guaranteed relationship between sync domains */
                        isAClk = true;
                    }

                    string clkName;
                    // The name is the clock's STA name plus "(fixed-function)" when the port has
                    // clock info; otherwise it is the escaped cell name and the fixed-function
                    // port name.
                    if (ffbClkInfo != null)
                        clkName = StaClockName(clocks[ffbClkInfo.Id]) + "(fixed-function)";
                    else
                        clkName = clkCellName + "/" + ffbClkPortName;

                    var nomPeriod = "";
                    var actualPeriod2 = actualPeriod;
                    var actualPulseWidth = actualPeriod / 2;
                    // For a synchronous non-master clock, the pulse width is capped at the master
                    // period (except for the analog clock). A period that is not a whole multiple
                    // of the master is rounded down to one, keeping the true value as nominal
                    // period. For example, 25 ns on a 10 ns master is written as period 20 with
                    // "-nominal_period 25".
                    if (ffbClkInfo != null && ffbClkInfo.IsSynchronous(clockModel) &&
                        ffbClkInfo.Id != masterClk.ClockInfo.Id)
                    {
                        /* The falling clock is complex and dependent on sources. Just use the rising edge */
                        if (!isAClk)
                            actualPulseWidth = Math.Min(actualPulseWidth, clkPeriod);
                        if (!CyBasic.CompareDoubles(actualPeriod % clkPeriod, 0).Equals(0))
                        {
                            nomPeriod = string.Format("-nominal_period {0:r} ", actualPeriod);
                            var mult = (uint)Math.Max(1, actualPeriod / clkPeriod);
                            actualPeriod2 = clkPeriod * mult;
                        }
                    }
                    // The placeholders are out of argument order: {5} is the name, {1} the period,
                    // {2} and {3} the waveform, {6} the optional nominal period, and {4}/{0} the
                    // pin.
                    writer.WriteLine("create_clock -name {{{5}}} -period {1:r} -waveform {{{2} {3}}} {6}[get_pins {{{4}/{0}}}]",
                       ffbClkPortName, actualPeriod2, 0, actualPulseWidth, clkCellName, clkName, nomPeriod);
                }
            }
        }

        /// <summary>
        /// By default the generated clock is sourced from the master's first port, so the master
        /// must have at least one port.
        /// </summary>
        protected virtual void AddGeneratedClockLine(TextWriter writer, string clkCellName, CyStaSjDaltedorClock masterClk, CyGraphNode<CyStaSjDaltedorClock, int> node, IList<CyPort> ports, string genClkSpec)
        {
            FormatCreateGeneratedClock(writer, this.StaClockName(node.Data), clkCellName, masterClk.Ports[0].Name, genClkSpec, ports);
        }

        /// <summary>
        /// Writes the generated clock with its edge spec, then a list with one get_pins entry for
        /// each target port.
        /// </summary>
        protected void FormatCreateGeneratedClock(TextWriter writer, string clkName, string clkCellName, string clkCellPort, string genClkSpec, IEnumerable<CyPort> ports)
        {
            writer.Write("create_generated_clock -name {{{0}}} -source [get_pins {{{1}/{2}}}] {3}",
                clkName, clkCellName, clkCellPort, genClkSpec);
            writer.Write(" [list");
            foreach (var targetPort in ports)
                writer.Write(" [get_pins {{{0}/{1}}}]", CyPkVh2Gen.EscapeIdentifier(targetPort.Comp.Name), targetPort.Name);
            writer.WriteLine("]");
        }

        /// <summary>
        /// The STA name is built from the clock's display name and scope; overrides must return
        /// names that match across all the lines referring to a clock.
        /// </summary>
        protected virtual string StaClockName(CyStaSjDaltedorClock clock)
        {
            return CyClockInfo.CreateClockAPIPrefix(clock.ClockInfo.DisplayName, clock.ClockInfo.Scope);
        }

        /// <summary>
        /// Returns the falling edge as a source edge number, where 1 is the first rising edge and
        /// each later number is one half-period on. For example, divider 5 gives 5 when rounded up,
        /// (6 &amp; ~1) + 1 = 7 when rounded down and 6 by default, while divider 4 gives 5 in each
        /// of those cases.
        /// </summary>
        private static uint GetClockFallingEdge(ICyClockInfoQuery clockInfo, uint divider)
        {
            if (divider == 1)
            {
                /* Because resync logic get preserved, we can break when the divider is 1. */
                return 2;
            }

            switch (clockInfo.Waveform)
            {
                case CyClockWaveform.Zero_Center_Pulse:
                    {
                        return 2;
                    }

                case CyClockWaveform.Symmetrical_Rounded_Up:
                case CyClockWaveform.All_Odd_Divider_Factors_Have_50percent_Dutycycle:
                    {
                        return (divider & 0xfffffffe) + 1;
                    }

                case CyClockWaveform.Symmetrical_Rounded_Down:
                    {
                        return ((divider + 1) & 0xfffffffe) + 1;
                    }

                case CyClockWaveform.Nonsymmetrical_PWM:
                case CyClockWaveform.Zero_PWM:
                case CyClockWaveform.Default:
                default:
                    {
                        return divider + 1;
                    }
            }
        }

        /// <summary>
        /// Computes the falling edge of a generated clock based on its reference clock frequency.
        /// </summary>
        /// <param name="oldDivider">Old Divider</param>
        /// <param name="newDivider">New Divider</param>
        /// <param name="oldFallingEdge">Old Duty Cycle</param>
        private static uint ReSyncFallingEdge(ulong oldDivider, ulong newDivider, ulong oldFallingEdge)
        {
            // Except when newDivider is 1, the result is always odd: the old edge is scaled to
            // newDivider and ceiling-divided by 2*oldDivider, then turned back into an edge as
            // 2*refEdge + 1.
            if (newDivider == 1)
            {
                return 2;
            }
            var dividedEdge = ((oldFallingEdge - 1) * newDivider);
            // Adding 2*oldDivider - 1 before the integer division rounds the quotient up.
            var refEdge = (dividedEdge + (2 * oldDivider) - 1) / (2 * oldDivider);
            var result = (uint)(refEdge * 2u + 1);
            return result;
        }

        /// <summary>
        /// Computes the time of a clock edge based on its reference frequency.
        /// </summary>
        /// <param name="refClock">Reference duty cycle</param>
        /// <param name="edge">edge</param>
        private static double GetClockEdgeTime(ICyClockInfoQuery refClock, uint edge)
        {
            // Edge 1 is at time 0, and each later edge adds half the reference period in ns. For
            // example, a 10 ns reference with edge 4 gives 3 * 5 = 15 ns; edge 0 also gives 0.
            if (edge <= 0)
            {
                return 0.0;
            }
            edge--;
            return edge * (refClock.ActualPeriod / (2 * FS_PER_NS));
        }

        #endregion

        /// <summary>
        /// The hybrid modes stored in UseSjPlacerInitial; this class only keeps the selected value.
        /// </summary>
        internal enum CyHybridMode
        {
            NONE,
            SJP_CLB,
            SJP_CLB_AND_IO,
            SJP_QP
        }
    }
}
