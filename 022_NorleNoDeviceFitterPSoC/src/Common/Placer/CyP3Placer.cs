/*
 * Runs digital placement for devices that report IsPSoC3 or IsPSoC4Gen4. The constructor reads
 * option flags. Place then packs macrocells into LABs, builds a placement graph and grid,
 * partitions blocks onto sites, optionally improves the result by simulated annealing, and finally
 * commits and reports the placement. The packer, the annealer and the report helpers share field
 * state: signal and pterm id maps, the UDB grid, and the interrupt, DMA, IO-port and
 * fixed-function holders. The steps in Place must run in order, because each one works on
 * structures built by the earlier ones. A failed packing, CapSense precharge or partitioning step
 * makes Place return false at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;
using System.Linq;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    /////////////////////////////////////////////
    //-----------------------------------------//
    //  --> Entry point to the placer <--      //
    //-----------------------------------------//
    /////////////////////////////////////////////
    internal partial class CyP3Placer : ICyPinUsage
    {
        #region User accessible members
        /// <summary>
        /// Attribute names written into the generated control file. Iocells get the port-location
        /// attribute; every other cell gets the placement-force attribute.
        /// </summary>
        private const string PLACEMENT_FORCE_ATTRIBUTE_NAME = "placement_force";
        private const string PORT_LOCATION_ATTRIBUTE_NAME = "port_location";
        /// <summary>
        /// Fixed output file names with no directory, so both files are written to the current
        /// working directory and replace any earlier run's files.
        /// </summary>
        private const string CONTROLFILERESULTS = "cyp3fit_results.ctl";
        private const string PCFFILERESULTS = "cyp3fit_results.pcf";
        //-------------------
        // Private Variables
        //-------------------
        private CyPkDesignMapped m_mapped;     // Encapsulates the design
        /// <summary>
        /// Macrocell list handed to the LAB packer together with the carry sub-chain heads, signals
        /// and pterms.
        /// </summary>
        private CyVector<CyP3PlcMC> m_macrocells;
        /// <summary>
        /// Blocks that take part in placement; the LABs produced by packing are appended here
        /// before the placement graph is built.
        /// </summary>
        private CyVector<CyP3PlcBlock> m_placerBlocks;
        private CyVector<CySortedPair<int, CyP3PlcCarrySubChain>> m_carrySubChainHeads;

        /// <summary>
        /// Signal and pterm maps indexed by id; m_signals.MaxId also sizes the bit sets used when
        /// counting UDB inputs and outputs.
        /// </summary>
        private CyIdMap<CySignal> m_signals;
        private CyIdMap<CyPterm> m_pterms;

        /// <summary>
        /// Hypergraph of placer blocks connected by signals; it is handed to the annealer.
        /// </summary>
        private CyHyperGraph<CyP3PlcBlock, CySignal> m_plcGraph;

        private TextWriter m_rptOutput;
        private CyOptions m_options;

        /// <summary>
        /// Set when the no-anneal option is present at all; its value is never read.
        /// </summary>
        private bool m_bAnnealDisabled = false;

        /// <summary>
        /// UDB sites and their holders; annealing, the component map and the placement summary all
        /// read them.
        /// </summary>
        private CyVector<CyP3PlcUdb> m_udbGrid;
        private CyVector<CySortedPair<int, CyP3PlcUdb>> m_udbChainHeads;
        private CyVector<CyPkPlcIOPort> m_ioPortsByDSI;
        private CyVector<CyPkPlcIOPort> m_ioPortsByPort;
        private IDictionary<string /* port name */, CyP3PlcIO> m_pinUsage;

        private CyVector<CyP3PlcIntrHod> m_intrHods;
        private CyVector<CyP3PlcDrqHod> m_drqHods;
        private CyDictionary<CyPkFFBLocation.FFBType, CyP3PlcFFBlockHod> m_ffBlocks;
        private CyP3PlcUnplaceableFFBlockHod m_unplaceableFFBlocks;

        /// <summary>
        /// Enable the extra outputs written by PlacementResultsAsControlFile after the placement is
        /// committed.
        /// </summary>
        private bool m_genCtrlFile;
        private bool m_genPcfFile;

        // the seed is used for the annealing move generator / acceptance
        private uint m_annealSeed;

        /// <summary>
        /// Read through m_mapped on every access, so it always reflects the current chip of the
        /// mapped design.
        /// </summary>
        private CyPkChipParams ChipParams
        {
            get { return m_mapped.Chip.Params; }
        }

        /// <summary>
        /// When true, Place skips annealing and commit and instead writes
        /// "&lt;design&gt;_initial.pcf". The constructor sets it from an option, and callers may
        /// also set it before Place.
        /// </summary>
        public bool GenerateInitialPlacementFile
        {
            get;
            set;
        }

        /// <summary>
        /// The cast throws if the mapped design is not a CyPkDesignMapped.
        /// </summary>
        public CyP3Placer(DralaLixMapped mapped, TextWriter rptOutput, CyOptions options)
        {
            m_mapped = (CyPkDesignMapped)mapped;
            m_macrocells = new CyVector<CyP3PlcMC>();
            m_placerBlocks = new CyVector<CyP3PlcBlock>();
            m_carrySubChainHeads = new CyVector<CySortedPair<int, CyP3PlcCarrySubChain>>();
            m_rptOutput = rptOutput;
            m_options = options;
            m_signals = new CyIdMap<CySignal>();
            m_pterms = new CyIdMap<CyPterm>();

            // Only whether each option is present matters; any value, even an empty one, turns the
            // matching flag on.
            string dummyVar = m_options.GetCustomArgValue(CyP3FitOptions.FT_NO_ANNEAL);
            if (dummyVar != null)
            {
                m_bAnnealDisabled = true;
            }

            dummyVar = m_options.GetCustomArgValue(CyP3FitOptions.FT_ANNEAL_SEED);
            // The seed defaults to 0 when not given. A value that is not an unsigned 32-bit number
            // makes Convert.ToUInt32 throw, so construction fails.
            m_annealSeed = (dummyVar != null) ? (uint)Convert.ToUInt32(dummyVar) : (uint)0;

            dummyVar = m_options.GetCustomArgValue(CyP3FitOptions.FT_GEN_CTRL_FILE);
            if (dummyVar != null)
            {
                m_genCtrlFile = true;
            }

            dummyVar = m_options.GetCustomArgValue(CyP3FitOptions.FT_GEN_PCF_FILE);
            if (dummyVar != null)
            {
                m_genPcfFile = true;
            }

            dummyVar = m_options.GetCustomArgValue(CyP3FitOptions.FT_GEN_INITIAL);
            if (dummyVar != null)
            {
                GenerateInitialPlacementFile = true;
            }
        }

        /// <summary>
        /// Static check a caller can make before constructing a placer.
        /// </summary>
        public static bool SupportsDevice(ICyDcDevice dev)
        {
            return dev.IsPSoC3 || dev.IsPSoC4Gen4();
        }

        public bool Place()
        {
            // Report sections are opened with WriteStart and closed with WriteEnd, so each start
            // needs a matching end in nested order.
            CyBookmarkWriter bmw = new CyBookmarkWriter(m_rptOutput);
            bmw.WriteStart("PLD Packing");

            DateTime timestamp = DateTime.UtcNow;

            if (!m_options.Quiet)
            {
                CyPrintStyle.CoutStatus(cyp3fit.BeginPlacementMsg);
            }

            // Pin resource model, fetched up front and used later when building the placement
            // grid.
            CyPkPinModel pcm = m_mapped.DB.DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.Pins);

            ////////////////////
            // Create Component Map
            ////////////////////
            CyDictionary<CyComp, CyP3PlcBlock> combMap = new CyDictionary<CyComp, CyP3PlcBlock>();
            // combMap is filled here and then reused after annealing by the DMA and IRQ
            // repartition steps.
            BuildNetlist(combMap);

            //-------------------
            // Pack the cells
            //-------------------
            CyP3LabPacker packer = new CyP3LabPacker(m_mapped, m_macrocells, m_carrySubChainHeads,
                                                     m_signals, m_pterms, m_rptOutput, m_options.VerboseLevel);
            // The section is closed and the elapsed time logged before the result is checked, so a
            // failed pack still leaves a complete report section.
            bool retVal = packer.Pack(bmw);

            TimeSpan elapsedTime = DateTime.UtcNow.Subtract(timestamp);
            long nMilliseconds = (long)(elapsedTime.TotalMilliseconds);
            // Milliseconds are split into seconds and a three-digit remainder; for example, 12345
            // ms prints as "12s.345ms".
            m_rptOutput.WriteLine("PLD Packing: Elapsed time ==> {0}s.{1:d3}ms", nMilliseconds / 1000, nMilliseconds % 1000);

            bmw.WriteEnd(); // PLD Packing

            if (!retVal)
            {
                return false;
            }

            // Runs only after packing succeeds; a failure here stops placement before any graph is
            // built.
            retVal = AssignCapSensePrecharge();

            if (!retVal)
            {
                return false;
            }

            timestamp = DateTime.UtcNow;

            ////////////////////
            // Build the placement graph
            ////////////////////
            foreach (CyP3PlcLab lab in packer.PackedLabs)
            {
                // The packed LABs join m_placerBlocks before the graph and grid are built.
                m_placerBlocks.Add(lab);
            }

            BuildPlcGraph();

            ////////////////////
            // Build the placement grid
            ////////////////////
            BuildPlacementGrid(pcm);

            bmw.WriteStart("Partitioning");
            // Partitioning produces the initial placement; a false result is reported as an
            // initial placement failure.
            bool partitionRet = DoPartitioning(bmw);

            elapsedTime = DateTime.UtcNow.Subtract(timestamp);
            nMilliseconds = (long)(elapsedTime.TotalMilliseconds);
            m_rptOutput.WriteLine("Partitioning: Elapsed time ==> {0}s.{1:d3}ms", nMilliseconds / 1000, nMilliseconds % 1000);

            if (!partitionRet)
            {
                CyApp app = CyApp.GetCurrentApp();
                plm.InitialPlacementFail(CyFitter.DsFitMsgMgr, app.ExecutableName);
                m_rptOutput.WriteLine("Initial Placement failed.");
                return false;
            }

            bmw.WriteEnd(); // Partitioning

            ////////////////////
            // Check to see if annealing is not disabled
            ////////////////////
            if (!m_bAnnealDisabled && !GenerateInitialPlacementFile)
            {
                timestamp = DateTime.UtcNow;

                // Maps each placed component to its current placer block, taken from the grid and
                // holders after partitioning.
                CyDictionary<CyComp, CyP3PlcBlock> pCompMap = CreateComponentMap();

                if (!m_options.Quiet)
                {
                    CyPrintStyle.CoutStatus("Performing simulated annealing improvement.");
                }
                // Annealing details are reported only above verbose level 3. Otherwise a null
                // writer is passed, so the annealer writes no report.
                bool bEnableReport = m_options.VerboseLevel > 3;
                if (m_rptOutput != null)
                {
                    if (bEnableReport)
                    {
                        bmw.WriteStart("Simulated Annealing");
                    }
                }
                CyP3PlcAnneal anneal = new CyP3PlcAnneal(m_udbGrid, m_intrHods, m_drqHods, m_ioPortsByDSI, m_ffBlocks, pCompMap, m_signals, m_plcGraph,
                                                         bEnableReport ? m_rptOutput : null, m_annealSeed);
                // The annealer drives the CyP3PlcAnneal instance using its move limit, probability
                // distribution and schedule, with the same seed the move generator received.
                CySimAnnealer<object> annealer = new CySimAnnealer<object>(1000, 200.0, 0.1, anneal,
                                                   CyP3PlcAnneal.InnerMoveLimit, CyP3PlcAnneal.ProbDist, CyP3PlcAnneal.Schedule, m_annealSeed);
                // Costs are sampled before and after annealing only for the statistics report.
                double initialCost = anneal.Cost();
                annealer.Anneal();
                double finalCost = anneal.Cost();

                elapsedTime = DateTime.UtcNow.Subtract(timestamp);
                nMilliseconds = (long)(elapsedTime.TotalMilliseconds);
                if (bEnableReport)
                {
                    m_rptOutput.WriteLine("Annealing: Elapsed time ==> {0}s.{1:d3}ms", nMilliseconds / 1000, nMilliseconds % 1000);
                }

                if (m_rptOutput != null)
                {
                    if (bEnableReport)
                    {
                        ReportAnnealingStats(annealer, initialCost, finalCost, bmw);
                        bmw.WriteEnd();
                    }
                }
            }

            ////////////////////
            // Apply the DMA placement to the DPBlocks
            ////////////////////
            RepartitionDMA(combMap);

            ////////////////////
            // Apply the Interrupt Source placement to the DynamicInterrupt
            ////////////////////
            retVal = retVal | RepartitionIRQ(combMap);

            // In initial-file mode, commit, reports, control file and end message are all skipped;
            // only the PCF with the pre-commit placement is written.
            if (GenerateInitialPlacementFile) // generate an initial placement file
            {
                string designName = CyStaSjInterface.GetDesignName(m_mapped.DB);
                GeneratePcf(designName + "_initial.pcf");
            }
            else
            {
                timestamp = DateTime.UtcNow;

                ////////////////////
                // Commit the placement
                ////////////////////
                CommitPlacement();

                ////////////////////
                // Report the placement results
                ////////////////////
                ReportPlacementResults(bmw);

                ////////////////////
                // Report the placement results as control file
                ////////////////////
                PlacementResultsAsControlFile();

                if (!m_options.Quiet)
                {
                    CyPrintStyle.CoutStatus(cyp3fit.EndPlacementMsg);
                }

                elapsedTime = DateTime.UtcNow.Subtract(timestamp);
                nMilliseconds = (long)(elapsedTime.TotalMilliseconds);
                m_rptOutput.WriteLine("Digital component placer commit/Report: Elapsed time ==> {0}s.{1:d3}ms", nMilliseconds / 1000, nMilliseconds % 1000);
            }

            // Because && short-circuits, the consistency check runs only when retVal is true.
            return retVal && CyP3PlaceUtils.CheckCellConsistency(m_mapped.CompMgr);
        }
        #endregion User accessible members

        #region Helper functions
        private void ReportAnnealingStats(CySimAnnealer<object> annealer, double initialCost, double finalCost,
                                          CyBookmarkWriter bmw)
        {
            bmw.WriteStart("Simulated Annealing Results");

            m_rptOutput.WriteLine("The seed used for moves was {0}.", annealer.SeedUsed);

            // Relative cost reduction; for example, initial 200 and final 150 give 1 - 0.75 =
            // 0.25, printed as "25.00%".
            double improvement = 1.0 - (finalCost / initialCost);
            m_rptOutput.Write("Initial cost was {0}, final cost is {1} ({2} improvement).",
                initialCost, finalCost, improvement.ToString("0.00%"));
            if (m_options.VerboseLevel >= 3)
            {
                m_rptOutput.WriteLine();
                m_rptOutput.WriteLine("Final step was {0}.", annealer.FinalStep);
                m_rptOutput.Write("Final temperature was {0}.", annealer.FinalTemp);
            }

            bmw.WriteEnd(); // Simulated Annealing Results
        }

        private void ReportPlacementResults(CyBookmarkWriter bmw)
        {
            int numUdbs = 0;
            int udbTotIns = 0;
            int udbTotOuts = 0;

            CyBitSet cyBitSetInput;
            CyBitSet cyBitSetOutput;

            foreach (CyP3PlcUdb udb in m_udbGrid.NonNull)
            {
                // Only non-empty UDBs are counted, but every UDB's inputs and outputs are added to
                // the totals.
                if (!udb.IsEmpty)
                    numUdbs++;

                // Fresh bit sets for each UDB mean a signal used by several LABs in the same UDB
                // counts once for that UDB. A signal used in two UDBs counts once in each.
                cyBitSetInput = new CyBitSet(m_signals.MaxId);
                cyBitSetOutput = new CyBitSet(m_signals.MaxId);
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> lab in udb.Labs.NonNull)
                {
                    cyBitSetInput.Or(lab.Data.AsLab.Inputs);
                    lab.Data.AsLab.ComputeOutputSet(m_signals, cyBitSetOutput);
                }
                udbTotIns += cyBitSetInput.Count;
                udbTotOuts += cyBitSetOutput.Count;
            }

            // A zero total gives an average of 0 without dividing.
            double udbAvgIns = (udbTotIns == 0) ? 0 : ((double)udbTotIns / (double)numUdbs);
            double udbAvgOuts = (udbTotOuts == 0) ? 0 : ((double)udbTotOuts / (double)numUdbs);

            CyPrintStyle ps = new CyPrintStyle();

            bmw.WriteStart("Final Placement Summary");
            CyPrintStyle.PrintHeader(m_rptOutput, ps, "Final Placement Summary");
            m_rptOutput.WriteLine();
            // "Avg Outputs" is 11 characters and overflows its 10-wide field by one, so the header
            // row is 60 characters long.
            string form = "{0,20} : {1,10} : {2,10} : {3,10}";
            string line = String.Format(form, "Resource Type", "Count", "Avg Inputs", "Avg Outputs");
            m_rptOutput.WriteLine(line);
            m_rptOutput.Write("    ");
            // Writes line.Length - 4 equals signs after four spaces, so the underline is as wide
            // as the header row (56 equals signs for 60 characters).
            for (int i = line.Length - 4; i-- != 0; )
                m_rptOutput.Write('=');
            m_rptOutput.WriteLine();
            line = String.Format(form, "UDB", numUdbs, udbAvgIns.ToString("N2"), udbAvgOuts.ToString("N2"));
            m_rptOutput.WriteLine(line);

            bmw.WriteStart("Final Placement Details");
            // Per-component and port details are written only at verbose level 2 or higher.
            if (m_options.VerboseLevel >= 2)
            {
                bmw.WriteStart("Component Details");
                CyPrintStyle.PrintHeader(m_rptOutput, ps, "Component Placement Details");
                DumpPlacement(ps);
                bmw.WriteEnd();
                DumpPortReport(ps, bmw);
            }
            else
            {
                m_rptOutput.Write("Final Placement Details not displayed at this verbose level.");
            }
            bmw.WriteEnd(); // Final Placement Details

            bmw.WriteEnd(); // Final Placement Summary
        }

        /// <summary>
        /// Writes the committed locations as attribute lines, so later runs can force the same
        /// placement, and optionally writes a PCF file.
        /// </summary>
        private void PlacementResultsAsControlFile()
        {
            // Generate a fake control file with the placements
            if (m_genCtrlFile)
            {
                using (StreamWriter controlFile = new StreamWriter(CONTROLFILERESULTS))
                {
                    foreach (CyComp comp in m_mapped.CompMgr)
                    {
                        CyPkLocation loc = null;
                        CyPkCell cell = comp as CyPkCell;

                        if (cell != null)
                        {
                            // placement_force || port_location
                            string forceAttribute = PLACEMENT_FORCE_ATTRIBUTE_NAME;
                            // Macrocells are picked out by the name of their component definition.
                            if (comp.CompDef.Name == "macrocell")
                            {
                                CyPkMacroCell mc = cell as CyPkMacroCell;
                                loc = mc.Location;
                                // The macrocell's own location is kept only when it is set and the
                                // cell is either fixed by the user or first in a carry chain.
                                // Otherwise the owning LAB's location is used.
                                if (loc == null || (!mc.FixedByUser && !mc.IsCCModeFirst))
                                {
                                    CyPkLabBlock owningLab = cell.Owner as CyPkLabBlock;
                                    loc = owningLab.Location;
                                }
                                // Only macrocells outside a carry chain, or first in one, get a
                                // line; the rest of a chain is not listed on its own.
                                if (loc != null && (mc.IsCCModeOff || mc.IsCCModeFirst))
                                {
                                    string name;
                                    string type;
                                    // A macrocell with an output is named by that signal and typed
                                    // "signal"; one without an output is named by itself and typed
                                    // "label".
                                    if (mc.Output != null)
                                    {
                                        name = (string)mc.Output.Name;
                                        type = "signal";
                                    }
                                    else
                                    {
                                        name = (string)mc.Name;
                                        type = "label";
                                    }
                                    // A trailing underscore is doubled, so "foo_" is written as
                                    // "foo__".
                                    if (name.EndsWith("_"))
                                    {
                                        name += "_";
                                    }
                                    // Format arguments are out of order on purpose: {3} is the
                                    // type and {2} is the quoted location.
                                    controlFile.WriteLine("attribute {0} of {1} : {3} is \"{2}\";", forceAttribute, name, loc.LocationForCtl, type);
                                }
                            }
                            else
                            {
                                loc = cell.Location;

                                // try another way to find a location
                                if (loc == null && cell.Carrier != null)
                                {
                                    loc = (CyPkLocation)cell.Carrier.Location;
                                }

                                CyPkDatapathCell datapathCell = cell as CyPkDatapathCell;
                                // Datapath cells are written only when they have no predecessor in
                                // their chain. Non-datapath cells are written whenever a location
                                // was found.
                                if (loc != null && (datapathCell == null || datapathCell.GetPrevInChain() == null))
                                {
                                    if (cell.CompDef.Name == "iocell")
                                    {
                                        forceAttribute = PORT_LOCATION_ATTRIBUTE_NAME;
                                    }
                                    string name = (string)cell.Name;
                                    if (name.EndsWith("_"))
                                    {
                                        name += "_";
                                    }
                                    controlFile.WriteLine("attribute {0} of {1} : label is \"{2}\";", forceAttribute, name, loc.LocationForCtl);
                                }
                            }
                        }
                    }
                }
            }

            // Generate a Pcf file
            if (m_genPcfFile)
            {
                // A PCF generation error is reported as an internal error but does not change the
                // result of Place.
                CyPkSjPcf pcf = new CyPkSjPcf(m_mapped.DB, true);
                CyErr err = pcf.GeneratePcf(PCFFILERESULTS, new CyStaFileCache());
                if (err.IsNotOk)
                {
                    CyApp app = CyApp.GetCurrentApp();
                    plm.InternalError(CyFitter.DsFitMsgMgr, app.ExecutableName, err.Message);
                }
            }
        }

        /// <summary>
        /// Maps each placed component to the placer block now holding it, by walking the UDB grid,
        /// the interrupt and DMA holders, the IO ports and the fixed-function holders. The indexer
        /// overwrites, so a component reached twice keeps the last block found.
        /// </summary>
        private CyDictionary<CyComp, CyP3PlcBlock> CreateComponentMap()
        {
            CyDictionary<CyComp, CyP3PlcBlock> ret = new CyDictionary<CyComp, CyP3PlcBlock>();

            foreach (CyP3PlcUdb udb in m_udbGrid.NonNull)
            {
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> lab in udb.Labs.NonNull)
                {
                    foreach (CyP3PlcMC mc in lab.Data.AsLab)
                    {
                        // Every macrocell in a LAB maps to the LAB block, so several keys can
                        // share one value.
                        ret[mc.MC] = lab.Data;
                    }
                }

                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> sync in udb.Syncs.NonNull)
                {
                    ret[sync.Data.AsSync.Cell] = sync.Data.AsSync;
                }

                if (udb.DP != null)
                {
                    ret[udb.DP.Data.AsDP.DP] = udb.DP.Data.AsDP;
                }

                if (udb.Status != null)
                {
                    // A status site holds one of two block kinds, and each is keyed by its own
                    // cell field.
                    if (udb.Status.Data.IsStatusI)
                    {
                        ret[udb.Status.Data.AsStatusI.SCI] = udb.Status.Data.AsStatusI;
                    }
                    else
                    {
                        ret[udb.Status.Data.AsStatus.SC] = udb.Status.Data.AsStatus;
                    }
                }

                if (udb.Ctrl != null)
                {
                    CyP3PlcCtrl c = udb.Ctrl.Data.AsCtrl;
                    // The key is the C7 cell when IsC7 is set, and the CC cell otherwise.
                    ret[c.IsC7 ? (CyComp)c.C7 : c.CC] = udb.Ctrl.Data.AsCtrl;
                }
            }

            foreach (CyP3PlcIntrHod intrHod in m_intrHods)
            {
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> intr in intrHod.Ints.NonNull)
                {
                    ret[intr.Data.AsIntr.Intr] = intr.Data.AsIntr;
                }
            }

            foreach (CyP3PlcDrqHod drqHod in m_drqHods)
            {
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> drq in drqHod.Drqs.NonNull)
                {
                    ret[drq.Data.AsDrq.Cell] = drq.Data.AsDrq;
                }
            }

            foreach (CyPkPlcIOPort pt in m_ioPortsByDSI)
            {
                // Unused IO slots are null and are filtered out here.
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> ioNode in pt.IOs.Where(i => i != null))
                {
                    CyP3PlcIO io = ioNode.Data.AsIO;
                    ret[io.IO] = io;
                    // The logical port is also mapped when it raises its own interrupt. Only the
                    // IO with no previous bundle member is used, so each port is added once.
                    if (io.InInterruptPort && io.LogicalPort.GeneratesPortSpecificInterrupt && io.PrevInBundle == null)
                    {
                        ret[io.LogicalPort] = io;
                    }
                }
            }

            foreach (CyP3PlcFFBlockHod ffblockHod in m_ffBlocks.Values)
            {
                // Fixed-function block types with no holder have a null entry and are skipped.
                if (ffblockHod != null)
                {
                    foreach (CyHGraphNode<CyP3PlcBlock, CySignal> block in ffblockHod.Blocks.NonNull)
                    {
                        ret[block.Data.AsFFBlock.Cell] = block.Data.AsFFBlock;
                    }
                }
            }

            return ret;
        }
        #endregion Helper functions
    }
}
