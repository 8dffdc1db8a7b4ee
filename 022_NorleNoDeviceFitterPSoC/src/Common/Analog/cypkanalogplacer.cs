/*
 * Assigns analog cells, meaning fixed-function blocks and IO pins, to slots grouped into
 * partitions read from the chip's analog placement XML file. Place first runs CyFFBIOPlacer
 * pre-placement, then builds a hypergraph whose nodes wrap placer cells and whose edges are analog
 * signals, links carry chains, burns slots used by locked routes and applies registered
 * constraints. Nodes are seeded into the leaf partitions in three phases (fixed, chain heads, the
 * rest), then split by recursive two-way FM solving, first per cell and again on a coarser graph
 * of per-partition cell groups. CommitPlacement copies slot contents back to cell locations, and
 * PopulateArchDB later binds cells to chip blocks and IO boxes. m_compToNodeMap and ListNodeMap
 * are shared by all these steps and are rebound to new graph nodes at each recursion level; a
 * random mode chosen by a custom option instead repeats random placement and routing.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using System.Text;

using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.DesignWideResources.Systems;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    /// <summary>
    /// Base for architecture-specific analog placers; subclasses can override Place, BuildPlcGraph,
    /// InitializeConstraints and DoArchSpecificPostPlacement, while slots and constraints are
    /// registered back through RegisterSlot and RegisterConstraint.
    /// </summary>
    internal abstract class CyPkAnalogPlacer
    {
        protected CyPkAnalogMgr m_mgr;
        /// <summary>
        /// Full placement hypergraph built by BuildPlcGraph; it stays null until Place gets that
        /// far, which is why CreateEdge checks it before adding edges.
        /// </summary>
        internal CyHyperGraph<CyPkPlcCell, CyPkPlcNet> m_plcGraph;

        /// <summary>
        /// One bit per node id of m_plcGraph, set once that node has been put into a partition, so
        /// later insertion phases skip it.
        /// </summary>
        private CyBitSet m_inserted;
        /// <summary>
        /// Leaf partitions built in the constructor; null when the placement file could not be
        /// read, in which case Place fails after pre-placement.
        /// </summary>
        private CyVector<CyPkPlcPartition> m_partitions;
        /// <summary>
        /// Maps each design cell to its current graph node; BipartitionNodes and
        /// SubGraphFromPartition rebind entries to nodes of each new subgraph, so after
        /// partitioning a lookup gives the node from the deepest subgraph.
        /// </summary>
        protected CyDictionary<CyComp, CyHGraphNode<CyPkPlcCell, CyPkPlcNet>> m_compToNodeMap { get; set; }
        internal CyVector<CyPkPlcCell> PlacerComps { get; private set; }
        /// <summary>
        /// Maps each placer cell to the list-graph node grouping it, filled by BuildListGraph and
        /// rebound during BipartitionList.
        /// </summary>
        internal CyDictionary<CyPkPlcCell, CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet>> ListNodeMap { get; private set; }
        /// <summary>
        /// Location to the fixed cell occupying it; GetPlacerComps uses it to detect two fixed
        /// cells on one location, and BurnSlotsForLockedRoutes skips slots whose location is
        /// present.
        /// </summary>
        internal CyDictionary<CyPkLocation, CyPkCell> FixedAssignments { get; private set; }
        /// <summary>
        /// Slots by name and by location, both written only by RegisterSlot; a second registration
        /// under the same name or location replaces the earlier slot.
        /// </summary>
        internal Dictionary<string, CyPkPlcSlot> SlotDict { get; private set; }
        internal Dictionary<CyPkLocation, CyPkPlcSlot> LocToSlot { get; private set; }
        /// <summary>
        /// Constraints keyed by component definition name, filled by RegisterConstraint and checked
        /// by ApplyConstraints against each placer cell's CompDef.Name.
        /// </summary>
        internal Dictionary<string, List<CyPkPlcConstraint>> m_constraintsByCompdef;

        /// <summary>
        /// Result of DoPrePlacement; only FAILED stops Place, while TIMEOUT lets analog placement
        /// continue without the pre-placements.
        /// </summary>
        enum PrePlacerStatus
        {
            SUCCESS,
            TIMEOUT,
            FAILED,
        }

        /// <summary>
        /// Partitions are read and slot enable flags set at construction, so the placement file is
        /// parsed once per placer; DisableInaccessibleSlots acts only on slots already present in
        /// SlotDict.
        /// </summary>
        protected CyPkAnalogPlacer(CyPkAnalogMgr mgr)
        {
            m_compToNodeMap = new CyDictionary<CyComp, CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>();
            ListNodeMap = new CyDictionary<CyPkPlcCell, CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet>>();
            m_mgr = mgr;

            FixedAssignments = new CyDictionary<CyPkLocation, CyPkCell>();
            SlotDict = new Dictionary<string, CyPkPlcSlot>();
            LocToSlot = new Dictionary<CyPkLocation, CyPkPlcSlot>();
            m_constraintsByCompdef = new Dictionary<string, List<CyPkPlcConstraint>>();

            m_partitions = ConstructPartitions();
            DisableInaccessibleSlots();
        }

        /// <summary>
        /// Returns true only when every stage succeeds; any failure returns false right away, and
        /// random mode returns false after its iterations.
        /// </summary>
        public virtual bool Place()
        {
            var outerBW = new CyBookmarkWriter(m_mgr.RptOutput);
            outerBW.WriteStart("FFB & IO Pre Placement");
            // Pre-placement may give non-fixed cells tentative locations marked
            // FixedByInitialAnalogPR, which later stages use or clear.
            var status = DoPrePlacement();
            outerBW.WriteEnd();

            if (status == PrePlacerStatus.FAILED)
            {
                return false;
            }

            // Random mode bypasses the partitioning flow entirely and does not write the closing
            // bookmark.
            if (m_mgr.Options.IsCustomArgSet((NorleNo.Common.Db.DeviceDb.Arch.CyOptions.CustomOption)CyP3FitOptions.DS_P4_RANDOM_PLACEMENT))
            {
                RandomPlaceAndRoute();
                return false;
            }

            outerBW.WriteStart("Real Analog Placement");
            CyProfTimer profTimer = new CyProfTimer("Analog Placement");
            profTimer.Start();

            VerboseLog("Creating Analog Placement Graph");

            // Checked only here, after pre-placement has already written its locations into the
            // cells.
            if (m_partitions == null)
            {
                return false;
            }

            // Null means two fixed cells claimed one location; the conflict has already been
            // reported.
            PlacerComps = GetPlacerComps();
            if (PlacerComps == null)
            {
                return false;
            }

            // Must run before ApplyConstraints, because this is where constraints get registered
            // into m_constraintsByCompdef.
            InitializeConstraints();

            // BuildPlcGraph fills m_compToNodeMap, which HookUpChains reads to find chain
            // followers, so this order is required.
            m_plcGraph = BuildPlcGraph();
            HookUpChains();

            // Sized by node count because node ids index the bit set directly.
            m_inserted = new CyBitSet(m_plcGraph.Nodes.Count);

            VerboseLog("Initializing Partitions");

            Dictionary<CyPkRtrNode, CySignal> terminalsUsed;
            // Locked routes are checked before constraints and partitioning so the slots they
            // reach are gray-listed before any cell is inserted.
            bool success = m_mgr.VerifyLockedRoutes(out terminalsUsed);
            if (success)
            {
                BurnSlotsForLockedRoutes(terminalsUsed);
            }
            else
            {
                return false;
            }

            if (!ApplyConstraints())
            {
                return false;
            }

            // The non-short-circuit &= runs all three phases even if one fails, and fixed cells go
            // first so they take their slots before chain heads and free cells compete for the
            // rest.
            success &= DoInitialPartitioning(m_plcGraph.Nodes, m_partitions, CyInsertionPhase.FIXED);
            success &= DoInitialPartitioning(m_plcGraph.Nodes, m_partitions, CyInsertionPhase.CHAIN_HEAD);
            success &= DoInitialPartitioning(m_plcGraph.Nodes, m_partitions, CyInsertionPhase.UNFIXED);

            if (!success)
            {
                return false;
            }

            VerboseLog("Beginning Partitioning");
            var partitionProfTimer = new CyProfTimer();
            partitionProfTimer.Start("Partitioning");

            // With verbose logging the FM trace goes to a file in the working directory; otherwise
            // a null writer is passed, which Bipartition only touches under the same flag.
            if (m_mgr.VerboseLogging)
            {
                using (var w = new StreamWriter("bipartitioning.log"))
                {
                    using (IndentedTextWriter rpt = new IndentedTextWriter(w))
                    {
                        BipartitionNodes(m_partitions, m_plcGraph, rpt);
                    }
                }
            }
            else
            {
                BipartitionNodes(m_partitions, m_plcGraph, null);
            }

            // Built after the per-cell pass: each leaf partition becomes up to two list nodes
            // (movable cells and the rest), and the second pass moves those groups as units
            // between partitions.
            var m_listGraph = BuildListGraph(m_partitions, m_plcGraph);

            if (m_mgr.VerboseLogging)
            {
                using (var w = new StreamWriter("bipartitioninglist.log"))
                {
                    using (IndentedTextWriter rpt = new IndentedTextWriter(w))
                    {
                        BipartitionList(m_partitions, m_listGraph, rpt);
                    }
                }
            }
            else
            {
                BipartitionList(m_partitions, m_listGraph, null);
            }

            string partitionTime = partitionProfTimer.LatchTimeString("").Trim();
            VerboseLog("Partitioning Finished: " + partitionTime + "s");

            // Writes slot contents back to cell locations before the subclass post-placement hook
            // sees the partitions.
            CommitPlacement();
            DoArchSpecificPostPlacement(m_partitions);

            profTimer.Latch();
            m_mgr.RptOutput.WriteLine("Elapsed time ==> " + profTimer.LatchTimeString("").Trim() + "s");

            PrintPlacement();
            VerboseLog("Placement Done");
            outerBW.WriteEnd();
            // Always true at this point, since every failure returned earlier.
            return success;
        }

        /// <summary>
        /// Runs the FFB and IO pre-placer with a limit of 2000 backtracks and applies its result to
        /// the cells.
        /// </summary>
        private PrePlacerStatus DoPrePlacement()
        {
            PrePlacerStatus status;

            IDictionary<CyPkCell, CyPkLocation> prePlacements, oldLocs;
            var error = CyFFBIOPlacer.Place(m_mgr, out prePlacements, out oldLocs, 2000L);

            if (error.IsNotOk)
            {
                // A timeout is only logged; the analog placer then runs without pre-placed
                // locations.
                if (error == CyFFBIOPlacer.TIMEOUT_ERROR)
                {
                    m_mgr.RptOutput.WriteLine(string.Format("Pre placement timed out at {0} backtracks: {1}", 2000L, error.Message));
                    status = PrePlacerStatus.TIMEOUT;
                }
                else
                {
                    Device.FitLib.fit.PlacerFailed(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, error.Message);
                    status = PrePlacerStatus.FAILED;
                }
            }
            else
            {
                status = PrePlacerStatus.SUCCESS;

                // Only non-fixed cells take the pre-placed location, flagged as tentative; an IO
                // placement also disables the GPIO's wires so routing does not reuse that pin.
                foreach (var kvp in prePlacements)
                {
                    var cell = kvp.Key;
                    var placement = kvp.Value;

                    if (!cell.IsFixed)
                    {
                        cell.Location = placement;
                        cell.FixedByInitialAnalogPR = true;
                        var ioPlacement = placement as CyPkIOBoxLocation;
                        if (ioPlacement != null)
                        {
                            m_mgr.DisableWiresForGPIO(ioPlacement.RealPortId, ioPlacement.IoId);
                        }
                    }
                }

                // Locations in oldLocs are written after the pre-placements, so a cell listed in
                // both maps ends with its oldLocs value.
                foreach (var kvp in oldLocs)
                {
                    var cell = kvp.Key;
                    var placement = kvp.Value;

                    cell.Location = placement;
                }
            }

            return status;
        }

        /// <summary>
        /// Empty hook; subclasses override it to adjust partitions after CommitPlacement.
        /// </summary>
        protected virtual void DoArchSpecificPostPlacement(IList<CyPkPlcPartition> partitions)
        {
        }

        /// <summary>
        /// Router node names are treated as a slot name plus a final dotted terminal, e.g. a node
        /// named A.B.vplus maps to slot A.B; names without a dot are skipped, and an unknown slot
        /// name throws from the SlotDict indexer.
        /// </summary>
        void BurnSlotsForLockedRoutes(Dictionary<CyPkRtrNode, CySignal> terminalsUsed)
        {
            foreach (var kvp in terminalsUsed)
            {
                var node = kvp.Key;

                // Locked to pin
                var lastDot = node.Name.LastIndexOf('.');

                if (lastDot < 0)
                {
                    continue;
                }

                var slotName = node.Name.Remove(lastDot);
                var slot = SlotDict[slotName];

                // Slots whose location is already held by a fixed cell are not burned or reported
                // again.
                if (FixedAssignments.ContainsKey(slot.Location))
                {
                    // Already locked externally
                    continue;
                }

                var signalName = kvp.Value.Name;
                // Every cell targeted by the locked signal is added to the slot's gray list, which
                // is created on first use; one message per burned slot names the signal and slot.
                foreach (var port in kvp.Value.Targets)
                {
                    var cell = port.Comp as CyPkCell;
                    if (cell != null)
                    {
                        if (slot.GrayList == null)
                        {
                            slot.GrayList = new List<CyPkCell>();
                        }

                        slot.GrayList.Add(cell);
                    }
                }

                apr.LockedRouteBurns(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, signalName, slot.Name);
            }
        }

        /// <summary>
        /// Recursively splits graph across partitionList with a two-way FM solver: two partitions
        /// are solved directly, larger lists are split into two wrapper partitions, solved, and
        /// each half's subgraph recursed with the sub-list its wrapper was built from.
        /// </summary>
        private void Bipartition<N, E, TPartition>(List<TPartition> partitionList, CyHyperGraph<N, E> graph, IndentedTextWriter rpt, PartitionBuilder<N, E, TPartition> CreatePartition, Action<CyHGraphNode<N, E>> UpdateNodeMap)
            where TPartition : ICyPkFMPartition<N, E>
        {
            // The node list log file is rewritten at every recursion level, so it holds only the
            // last subgraph visited.
            if (m_mgr.VerboseLogging)
            {
                using (var nodeListLog = new StreamWriter("CyP4NodeList.log"))
                {
                    foreach (var node in graph.Nodes)
                    {
                        nodeListLog.WriteLine(node.Id + " " + node.Data);
                    }
                }

                rpt.Indent += 1;
            }

            // Base case: two leaf partitions are solved directly, with no wrapper and no further
            // recursion.
            if (partitionList.Count == 2)
            {
                CyVector<ICyPkFMPartition<N, E>> partitions = new CyVector<ICyPkFMPartition<N, E>> { partitionList[0], partitionList[1] };
                var solver = new CyPkFMSolver<N, E>(graph, partitions, m_mgr.RptOutput);
                solver.Solve(m_mgr.VerboseLogging);

                if (m_mgr.VerboseLogging)
                {
                    partitionList[0].Print(rpt);
                    partitionList[1].Print(rpt);
                }
            }
            else
            {
                // A single partition needs no further split, and an empty graph leaves nothing to
                // move.
                if (partitionList.Count < 2 || graph.Nodes.Count == 0)
                {
                    return;
                }

                // Divider is the ceiling of half, except three, which is split one and two: five
                // gives ranges 0..2 and 3..4, four gives 0..1 and 2..3, three gives [0] and [1,
                // 2].
                int divider = partitionList.Count / 2;
                if (partitionList.Count % 2 != 0)
                {
                    ++divider;
                }

                if (partitionList.Count == 3)
                {
                    divider = 1;
                }

                List<TPartition> leftList = partitionList.GetRange(0, divider);
                List<TPartition> rightList = partitionList.GetRange(divider, partitionList.Count - divider);

                // Each wrapper is built from one sub-list and later recursed with that same
                // sub-list, so the nodes the solver puts in a wrapper are only spread over that
                // wrapper's leaves.
                var left = CreatePartition(rightList, "Left Half");
                var right = CreatePartition(leftList, "Right Half");

                CyVector<ICyPkFMPartition<N, E>> partitions = new CyVector<ICyPkFMPartition<N, E>> { left, right };

                if (m_mgr.VerboseLogging)
                {
                    m_mgr.RptOutput.WriteLine("Top Level");
                }

                var solver = new CyPkFMSolver<N, E>(graph, partitions, m_mgr.RptOutput);
                solver.Solve(m_mgr.VerboseLogging);

                if (m_mgr.VerboseLogging)
                {
                    m_mgr.RptOutput.WriteLine("Recursive Left");
                }

                // The subgraph gets fresh nodes, and UpdateNodeMap rebinds the placer's maps to
                // them so later lookups reach the nodes used in the deeper solve.
                var leftPartitionGraph = SubGraphFromPartition(graph, left, UpdateNodeMap);
                Bipartition<N, E, TPartition>(rightList, leftPartitionGraph, rpt, CreatePartition, UpdateNodeMap);

                if (m_mgr.VerboseLogging)
                {
                    m_mgr.RptOutput.WriteLine("Recursive Left");
                }
                var rightPartitionGraph = SubGraphFromPartition(graph, right, UpdateNodeMap);
                Bipartition<N, E, TPartition>(leftList, rightPartitionGraph, rpt, CreatePartition, UpdateNodeMap);
            }

            if (m_mgr.VerboseLogging)
            {
                rpt.Indent -= 1;
            }
        }

        /// <summary>
        /// Cell-level pass; each new subgraph node replaces its cell's entry in m_compToNodeMap.
        /// </summary>
        private void BipartitionNodes(List<CyPkPlcPartition> partitionList, CyHyperGraph<CyPkPlcCell, CyPkPlcNet> graph, IndentedTextWriter rpt)
        {
            Bipartition(partitionList, graph, rpt,
                (List<CyPkPlcPartition> partitions, string name) =>
                {
                    return new CyPkPlcPartition(name) { SubPartitions = partitions, Placer = this };
                },
                (CyHGraphNode<CyPkPlcCell, CyPkPlcNet> newNode) =>
                {
                    m_compToNodeMap[newNode.Data.InnerCell] = newNode;
                }
            );
        }

        /// <summary>
        /// Group-level pass; every cell inside a copied list node is rebound in ListNodeMap to the
        /// new list node.
        /// </summary>
        private void BipartitionList(List<CyPkPlcPartition> partitionList, CyHyperGraph<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> graph, IndentedTextWriter rpt)
        {
            Bipartition(partitionList, graph, rpt,
                (List<CyPkPlcPartition> partitions, string name) =>
                {
                    return new CyPkPlcPartition(name) { SubPartitions = partitions, Placer = this };
                },
                (CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> newNode) =>
                {
                    foreach (var node in newNode.Data)
                    {
                        ListNodeMap[node.Data] = newNode;
                    }
                }
            );
        }

        /// <summary>
        /// Base placers register only the multiple-pads constraint; overrides can register more
        /// before ApplyConstraints runs.
        /// </summary>
        protected virtual void InitializeConstraints()
        {
            var multiplePadConstraint = new CyPkMultiplePadsConstraint(m_mgr, this);
            multiplePadConstraint.RegisterWithPlacer();
        }

        /// <summary>
        /// Checks every placer cell against the constraints registered for its component definition
        /// and stops at the first failure; a failure with an empty message returns false without
        /// reporting.
        /// </summary>
        private bool ApplyConstraints()
        {
            foreach (var plcComp in PlacerComps)
            {
                List<CyPkPlcConstraint> constraints;
                if (m_constraintsByCompdef.TryGetValue(plcComp.InnerCell.CompDef.Name, out constraints))
                {
                    foreach (var constraint in constraints)
                    {
                        var error = constraint.Constrain(plcComp);
                        if (error.IsNotOk)
                        {
                            if (!String.IsNullOrEmpty(error.Message))
                            {
                                apr.PlacementConstraintNotSatisfied(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, error.Message);
                            }
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Writes IO locations chosen by the router into the cells and, where the slot is still
        /// empty, into the slot.
        /// </summary>
        internal void ApplyPlacementsFromRouter(Dictionary<CyPkIOCell, CyPkIOBoxLocation> routerPlacements)
        {
            foreach (var kvp in routerPlacements)
            {
                var cell = kvp.Key;
                var ioBoxLoc = kvp.Value;

                PutGPIOInSlot(cell, ioBoxLoc);
            }
        }

        /// <summary>
        /// Transfers the placement to the chip model: tentative IO pre-placements are released,
        /// unplaced IO cells get the first slot that accepts them, FFB cells get their block as
        /// carrier, then all non-fixed locations are cleared and unused boxes on the burn list are
        /// burned.
        /// </summary>
        internal void PopulateArchDB(Dictionary<CyPkIOBox, CyPkRtrNet> maybeBurnList)
        {
            foreach (var plcComp in PlacerComps)
            {
                var comp = plcComp.InnerCell;

                // Analog mux cells are left without a carrier here.
                if (comp is ICyPkAnalogMuxCell)
                {
                    continue;
                }

                var loc = comp.Location;
                var ioCell = comp as CyPkIOCell;

                if (ioCell != null)
                {
                    // A tentative pre-placement is cleared so the IO is placed again later; its
                    // location is kept only when the cell is otherwise fixed.
                    if (ioCell.FixedByInitialAnalogPR)
                    {
                        ioCell.FixedByInitialAnalogPR = false;
                        if (!ioCell.IsFixed)
                        {
                            ioCell.Location = null;
                        }
                    }
                    else if (ioCell.Location == null)
                    {
                        CyPkPlcSlot chosenSlot = null;
                        // Takes the first slot in SlotDict order whose CanAdd accepts a fresh
                        // wrapper of the IO cell.
                        foreach (var slot in SlotDict.Values)
                        {
                            if (slot.CanAdd(new CyPkPlcCell(ioCell)))
                            {
                                chosenSlot = slot;
                                break;
                            }
                        }
                        PutGPIOInSlot(ioCell, (CyPkIOBoxLocation)chosenSlot.Location);
                    }
                }
                else
                {
                    // Any non-IO placer cell is expected to sit at an FFB location; its carrier is
                    // the chip block at that type and id.
                    var loc_ffb = loc as CyPkFFBLocation;
                    var ffb = m_mgr.MappedDesign.Chip.GetFFBAt(loc_ffb.BlkType, loc_ffb.BlkId);
                    comp.Carrier = ffb;
                }
            }

            // Unlock all non-fixed cells
            foreach (CyPkCell cell in m_mgr.MappedDesign.CompMgr)
            {
                if (!cell.IsFixed)
                {
                    cell.Location = null;
                }
            }

            if (maybeBurnList.Count > 0)
            {
                StringBuilder unusedIOs = new StringBuilder();
                Dictionary<CyPkRtrNet, HashSet<string>> unusedIOsDueToLockedRoute = new Dictionary<CyPkRtrNet, HashSet<string>>();

                bool first = true;
                foreach (var kvp in maybeBurnList)
                {
                    var box = kvp.Key;
                    var net = kvp.Value;

                    // Only boxes carrying nothing are burned; each is listed as P<port>[<io>],
                    // e.g. P2[3], in one joined string and per locked-route net.
                    if (box.Carrying == null)
                    {
                        var portId = box.Location.PortId;
                        var ioId = box.Location.IoId;
                        var realBox = m_mgr.MappedDesign.Chip.GetBoxForIO(portId, ioId);

                        if (!first)
                        {
                            unusedIOs.Append(", ");
                        }
                        first = false;

                        string ioString = string.Format("P{0}[{1}]", portId, ioId);
                        unusedIOs.Append(ioString);
                        unusedIOsDueToLockedRoute.AddToList(net, ioString);

                        // The burn flag is set on the chip's box for that port and pin, found
                        // again through GetBoxForIO.
                        realBox.Burned = CyPkIOBox.BurnReason.AnalogTrackJump;
                    }
                }

                if (unusedIOs.Length > 0)
                {
                    // The unused-bonded-IO option picks the report: a warning for IGNORE, an info
                    // message for COMPUTE, and for ERROR one warning per locked-route net with
                    // that net's pins.
                    if (m_mgr.UnusedBondedIOsOptions == CyUnusedBondedIOsOption.IGNORE)
                    {
                        apr.UnusedIOsForTrackJumpWarn(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, unusedIOs.ToString());
                    }
                    else if (m_mgr.UnusedBondedIOsOptions == CyUnusedBondedIOsOption.COMPUTE)
                    {
                        apr.UnusedIOsForTrackJumpInfo(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, unusedIOs.ToString());
                    }
                    else if (m_mgr.UnusedBondedIOsOptions == CyUnusedBondedIOsOption.ERROR)
                    {
                        foreach (var kvp in unusedIOsDueToLockedRoute)
                        {
                            var rtrNet = kvp.Key;
                            var ioList = kvp.Value;
                            string ioString = String.Join(", ", ioList);
                            apr.UnusedIOsForLockedRouteWarn(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, rtrNet.Name, ioString);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Inserts head nodes into leaf partitions for one phase, visiting connected groups largest
        /// first; returns false only when a user-fixed cell, or any cell in the UNFIXED phase, fits
        /// nowhere.
        /// </summary>
        private bool DoInitialPartitioning(CyVector<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>> nodeList, CyVector<CyPkPlcPartition> partitionList, CyInsertionPhase phase)
        {
            var independentSubgraphList = GetIndependentSubgraphs(nodeList);
            independentSubgraphList.Sort((a, b) => b.Count.CompareTo(a.Count));

            foreach (var subgraph in independentSubgraphList)
            {
                foreach (var node in subgraph)
                {
                    // Skips nodes whose fixedness does not match the phase (FIXED takes only fixed
                    // cells, the others only non-fixed), chainless nodes in the CHAIN_HEAD phase,
                    // chain followers, and nodes already inserted.
                    if (((phase == CyInsertionPhase.FIXED) != node.Data.InnerCell.IsFixed) ||
                        ((phase == CyInsertionPhase.CHAIN_HEAD) && (node.Data.Cout.Count == 0)) ||
                        !node.Data.IsHead ||
                        m_inserted[node.Id])
                    {
                        continue;
                    }

                    bool ret = false;

                    // A non-fixed cell with a pre-placed location is first tried while flagged as
                    // fixed by initial placement; Fixed is then restored, and on failure a second
                    // try uses the cell's own flags.
                    if (!node.Data.InnerCell.IsFixed && node.Data.InnerCell.Location != null)
                    {
                        var oldFixed = node.Data.InnerCell.Fixed;
                        node.Data.InnerCell.FixedByInitialAnalogPR = true;
                        ret = InsertInPartitions(node, partitionList);
                        node.Data.InnerCell.Fixed = oldFixed;
                    }

                    if (!ret)
                    {
                        ret = InsertInPartitions(node, partitionList);
                    }

                    if (ret)
                    {
                        m_inserted[node.Id] = true;
                    }
                    else
                    {
                        // Otherwise the tentative location and flags are dropped and the node
                        // stays uninserted, so a later phase such as UNFIXED tries it again.
                        if (node.Data.InnerCell.FixedByUser || phase == CyInsertionPhase.UNFIXED)
                        {
                            // We're truly done since we failed on a user fixed cell
                            apr.NotEnoughBoxes(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, node.Data.InnerCell.Name);
                            return false;
                        }
                        else
                        {
                            // Just let the top level placer try to fix it
                            node.Data.InnerCell.FixedByAnalogPR = node.Data.InnerCell.FixedByInitialAnalogPR = false;
                            node.Data.InnerCell.Location = null;
                        }
                    }
                }
            }

            // Debug partitioning
            if (m_mgr.VerboseLogging)
            {
                // Rewritten on every phase, so after Place the file shows the state after the
                // UNFIXED phase.
                using (var logFile = new StreamWriter("cyp4initialPartitioning.log"))
                {
                    IndentedTextWriter rpt = new IndentedTextWriter(logFile);
                    foreach (var partition in partitionList)
                    {
                        partition.Print(rpt);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Adds the node to the partition chosen by FindFewestNewConstraints; false when that
        /// returns null.
        /// </summary>
        private bool InsertInPartitions(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> node, CyVector<CyPkPlcPartition> buckets)
        {
            CyPkPlcPartition partition = CyPkPlcPartition.FindFewestNewConstraints(buckets, node);
            if (partition != null)
            {
                partition.Add(node);
            }

            return partition != null;
        }

        /// <summary>
        /// Splits nodes into groups connected through hyperedges, by breadth-first search: AddFirst
        /// enqueues and the last entry is taken.
        /// </summary>
        List<ISet<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>> GetIndependentSubgraphs(ICollection<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>> nodeList)
        {
            var retList = new List<ISet<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>>();

            // Indexed by node id, which must be below nodeList.Count.
            CyBitSet v = new CyBitSet(nodeList.Count);
            CyLinkedList<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>> stack = new CyLinkedList<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>();

            foreach (var node in nodeList)
            {
                if (v[node.Id])
                {
                    continue;
                }

                var subgraph = new HashSet<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>();
                stack.AddFirst(node);

                while (stack.Count > 0)
                {
                    var n = stack.Last.Value;
                    stack.RemoveLast();

                    if (v[n.Id])
                    {
                        continue;
                    }

                    v[n.Id] = true;

                    // Amux nodes are marked visited but neither added to a group nor expanded, so
                    // they belong to no group, and a group started from one is empty.
                    if (n.Data.InnerCell is CyPkAmuxCell)
                    {
                        // Don't expand amuxes.  This prevents amuxes from being a bridge between two domains
                        continue;
                    }

                    subgraph.Add(n);

                    foreach (var edge in n.Edges)
                    {
                        foreach (var nextNode in edge.Nodes)
                        {
                            if (!v[nextNode.Id])
                            {
                                stack.AddFirst(nextNode);
                            }
                        }
                    }
                }

                retList.Add(subgraph);
            }

            return retList;
        }

        /// <summary>
        /// Reads the partition file named by the chip parameters; the count attribute sizes the
        /// array and each partition element lands at the index given by its name parsed as an
        /// integer.
        /// </summary>
        private CyVector<CyPkPlcPartition> ConstructPartitions()
        {
            CyPkPlcPartition[] partitions;
            CyErr err;
            string path = m_mgr.MappedDesign.Chip.Params.AnalogPlacementFile;
            try
            {
                using (var reader = new StreamReader(GarbeRiaFile.ReadFile(path, out err)))
                {
                    // A failed read is reported as an invalid graph and yields null.
                    if (err.IsNotOk)
                    {
                        apr.InvalidGraph(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, err.Message);
                        return null;
                    }
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.IgnoreComments = true;
                    settings.IgnoreWhitespace = true;
                    XmlReader xmlReader = XmlReader.Create(reader, settings);
                    // The two Read calls move to the second node of the file, which must carry the
                    // count attribute; if it is absent, null is returned without a message.
                    xmlReader.Read();
                    xmlReader.Read();

                    string partitionCount = xmlReader.GetAttribute("count");
                    if (partitionCount == null)
                    {
                        return null;
                    }
                    partitions = new CyPkPlcPartition[int.Parse(partitionCount)];

                    while (xmlReader.Read())
                    {
                        if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "partition")
                        {
                            var partition = new CyPkPlcPartition(xmlReader, m_mgr.MappedDesign.Chip) { Placer = this };
                            // A non-numeric or out-of-range name throws, which the catch below
                            // reports as an invalid graph.
                            var partitionID = int.Parse(partition.Name);
                            partitions[partitionID] = partition;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                apr.InvalidGraph(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, ex.Message);
                return null;
            }

            // Indices with no partition element stay null in the returned vector.
            return new CyVector<CyPkPlcPartition>(partitions);
        }

        /// <summary>
        /// IO slots are enabled only when their pin is AVAILABLE; every other slot is read as an
        /// FFB location and enabled only when that block exists and is not disabled.
        /// </summary>
        private void DisableInaccessibleSlots()
        {
            foreach (var slot in SlotDict.Values)
            {
                var ioLocation = slot.Location as CyPkIOBoxLocation;
                if (ioLocation != null)
                {
                    slot.Enabled = (m_mgr.GetGPIOAvailability(ioLocation.RealPortId, ioLocation.IoId) == CyPkAnalogUtils.PinState.AVAILABLE);
                }
                else
                {
                    var ffbLocation = slot.Location as CyPkFFBLocation;
                    var ffb = m_mgr.MappedDesign.Chip.GetFFBAt(ffbLocation.BlkType, ffbLocation.BlkId);

                    if (ffb == null || ffb.IsDisabled)
                    {
                        slot.Enabled = false;
                    }
                    else
                    {
                        slot.Enabled = true;
                    }

                }
            }
        }

        /// <summary>
        /// For each occupied slot holding a non-fixed cell, copies the slot location into the cell
        /// and marks it FixedByAnalogPR; IO cells without ANALOG capability are removed from the
        /// slot and left unplaced.
        /// </summary>
        private void CommitPlacement()
        {
            VerboseLog("Retrieving Placement information");

            foreach (var slot in SlotDict.Values)
            {
                if (slot.Contents != null && !slot.Contents.InnerCell.IsFixed)
                {
                    var ioCell = slot.Contents.InnerCell as CyPkIOCell;

                    if (ioCell != null)
                    {
                        if ((ioCell.RequiredCapabilities & CyIOCapability.ANALOG) != 0)
                        {
                            // Analog IO placements are flagged tentative and their GPIO wires
                            // disabled, as pre-placement does.
                            ioCell.FixedByInitialAnalogPR = true;
                            var loc = (CyPkIOBoxLocation)slot.Location;
                            m_mgr.DisableWiresForGPIO(loc.RealPortId, loc.IoId);
                        }
                        else
                        {
                            slot.ClearContents();
                            continue;
                        }
                    }

                    slot.Contents.InnerCell.Location = slot.Location;
                    slot.Contents.InnerCell.FixedByAnalogPR = true;
                }
            }
        }

        /// <summary>
        /// Adds one node per placer cell and one hyperedge per analog signal that joins at least
        /// two placer cells; a signal feeding a mux or connector input is extended to the cells on
        /// that mux's output.
        /// </summary>
        protected virtual CyHyperGraph<CyPkPlcCell, CyPkPlcNet> BuildPlcGraph()
        {
            CyHyperGraph<CyPkPlcCell, CyPkPlcNet> plcGraph = new CyHyperGraph<CyPkPlcCell, CyPkPlcNet>();

            foreach (var comp in PlacerComps)
            {
                var node = plcGraph.AddNode(comp);
                m_compToNodeMap[comp.InnerCell] = node;
            }

            if (m_mgr.VerboseLogging)
            {
                m_mgr.RptOutput.WriteLine("Skipping the following signals:");
            }

            foreach (var sig in m_mgr.MappedDesign.SigMgr)
            {
                if (CyPkAnalogUtils.IsAnalogSignal(sig))
                {
                    var net = new CyPkPlcNet(sig);
                    var connectedCellSet = new CySet<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>();
                    bool addToPlacerGraph = true;

                    foreach (var port in sig.Targets)
                    {
                        if (port.Comp is CyPkAmuxCell || port.Comp is CyPkConnectorCell)
                        {
                            // A signal on a mux output or connector Signal2 is excluded from the
                            // graph as a whole.
                            if (port.PortDef == m_mgr.MappedDesign.CompDefAmuxCell.Vout || port.PortDef == m_mgr.MappedDesign.CompDefConnectorCell.Signal2)
                            {
                                // This is part of the trunk of a mux, which we don't need to worry about.
                                addToPlacerGraph = false;
                                break;
                            }

                            CyPkAmuxCell amuxCell = port.Comp as CyPkAmuxCell;
                            CyPkConnectorCell connector = port.Comp as CyPkConnectorCell;
                            IEnumerable<CyPort> vout;

                            if (amuxCell != null)
                            {
                                vout = amuxCell.Vout.Targets;
                            }
                            else
                            {
                                vout = connector.GetSignal2(0).Targets;
                            }

                            // Cells on the mux output join this net, so an input cell becomes a
                            // neighbour of what the mux drives; the mux itself, non-concrete ports
                            // and cells outside the graph are skipped.
                            foreach (var otherPort in vout)
                            {
                                if (otherPort.Comp != port.Comp && IsPlacerRelevant(otherPort.Comp) && CyPkAnalogUtils.IsConcretePort(otherPort))
                                {
                                    CyHGraphNode<CyPkPlcCell, CyPkPlcNet> otherNode;
                                    if (m_compToNodeMap.TryGetValue(otherPort.Comp, out otherNode))
                                    {
                                        connectedCellSet.Add(otherNode);
                                    }
                                }
                            }

                            // The net's group is the name of the last mux or connector seen on the
                            // signal.
                            net.Group = port.Comp.Name;
                        }
                        else
                        {
                            if (IsPlacerRelevant(port.Comp))
                            {
                                var partitionInfo = port.Comp as ICyPartitionPlacementInfo;
                                if (partitionInfo != null)
                                {
                                    // A cell not valid for partitioning excludes the whole signal.
                                    addToPlacerGraph = partitionInfo.ValidForPartitioning;

                                    if (!addToPlacerGraph)
                                    {
                                        break;
                                    }
                                }

                                // Relevant cells are looked up with the indexer, which throws if a
                                // cell got no node in the loop above.
                                var otherNode = m_compToNodeMap[port.Comp];
                                connectedCellSet.Add(otherNode);
                            }
                        }
                    }

                    // The set holds each node once, so a cell with two ports on the signal counts
                    // once; nets with fewer than two cells are only listed in the verbose log.
                    var nodeCount = connectedCellSet.Count;
                    if (nodeCount < 2)
                    {
                        if (m_mgr.VerboseLogging)
                        {
                            m_mgr.RptOutput.Write("   " + sig.Name);
                        }
                    }
                    else if (addToPlacerGraph)
                    {
                        plcGraph.AddEdge(net, connectedCellSet.GetInternalVectorRepresentation());
                    }
                }
            }

            if (m_mgr.VerboseLogging)
            {
                m_mgr.RptOutput.WriteLine();
                using (var rptHgraph = new StreamWriter("cyp4hgraph.log"))
                {
                    plcGraph.Print(rptHgraph, null);
                }
            }

            return plcGraph;
        }

        /// <summary>
        /// Copies the nodes inside partition into a new graph and keeps each edge restricted to
        /// them if two or more remain: an edge over A, B and C with only A and B inside becomes an
        /// A-B edge, and one with only A inside is dropped.
        /// </summary>
        private CyHyperGraph<N, E> SubGraphFromPartition<N, E>(CyHyperGraph<N, E> srcGraph, ICyPkFMPartition<N, E> partition, Action<CyHGraphNode<N, E>> updateNodeMap)
        {
            var bipartGraph = new CyHyperGraph<N, E>();
            var map = new CyDictionary<CyHGraphNode<N, E>, CyHGraphNode<N, E>>();

            foreach (var node in srcGraph.Nodes)
            {
                if (partition.Contains(node))
                {
                    var newNode = bipartGraph.AddNode(node.Data);
                    map.Add(node, newNode);

                    updateNodeMap(newNode);
                }
            }

            foreach (var edge in srcGraph.Edges)
            {
                var newNodes = new CyVector<CyHGraphNode<N, E>>();

                foreach (var node in edge.Nodes)
                {
                    CyHGraphNode<N, E> newNode;
                    map.TryGetValue(node, out newNode);

                    if (newNode != null)
                    {
                        newNodes.Add(newNode);
                    }
                }

                if (newNodes.Count > 1)
                {
                    bipartGraph.AddEdge(edge.Data, newNodes);
                }
            }

            if (m_mgr.VerboseLogging)
            {
                // This log has the same file name as BuildPlcGraph's, so it is overwritten by
                // every subgraph built.
                using (var rptHgraph = new StreamWriter("cyp4hgraph.log"))
                {
                    bipartGraph.Print(rptHgraph, null);
                }
            }

            return bipartGraph;
        }

        /// <summary>
        /// A cell takes part in analog placement only if it carries analog routing info, is not a
        /// mux, connector or SIO reference, and is valid for analog place and route or is a fixed
        /// IO cell.
        /// </summary>
        private bool IsPlacerRelevant(CyComp comp)
        {
            if (comp is ICyPkAnalogMuxCell || comp is CyPkConnectorCell || comp is CyPkSIORef)
            {
                return false;
            }

            var plcLoc = comp as ICyPkAnalogRoutingInfo;

            if (plcLoc == null)
            {
                return false;
            }

            // This handles the case where something from the design explorer has the IsValidForAnalogPlacement set to false,
            // but is explicitly locked at a location anyway.  We shouldn't change that placement.
            var isFixedIOCell = (comp is CyPkIOCell) && ((CyPkIOCell)comp).IsFixed;

            if (!plcLoc.IsValidForAnalogPlaceAndRoute && !isFixedIOCell)
            {
                return false;
            }

            // Location and stay-awake cells are reported as unsupported on each call and then left
            // out.
            if (comp is CyPkAnalogLocationCell || comp is CyPkStayAwakeCell)
            {
                apr.MARSUnsupportedPSoC4(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, comp.Name);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Wraps every relevant design cell; fixed cells are also entered in FixedAssignments, and
        /// a second fixed cell at a location already held is reported and makes the method return
        /// null.
        /// </summary>
        private CyVector<CyPkPlcCell> GetPlacerComps()
        {
            CyVector<CyPkPlcCell> comps = new CyVector<CyPkPlcCell>();

            foreach (var comp in m_mgr.MappedDesign.CompMgr)
            {
                var cell = comp as CyPkCell;

                if (IsPlacerRelevant(cell))
                {
                    if (cell.IsFixed)
                    {
                        /// Check for conflicts
                        var loc = cell.Location;

                        CyPkCell prevOccupier;
                        if (FixedAssignments.TryGetValue(loc, out prevOccupier))
                        {
                            string locname = CyPkAnalogUtils.FixedByToString(prevOccupier.Fixed);
                            string curname = CyPkAnalogUtils.FixedByToString(cell.Fixed);

                            apr.PlacementConflict(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, cell.Location.LocationForName, curname, cell.Name, locname, prevOccupier.Name);
                            return null;
                        }
                        else
                        {
                            FixedAssignments.Add(loc, cell);
                        }
                    }

                    var node = new CyPkPlcCell(cell);
                    comps.Add(node);
                }
            }

            return comps;
        }

        /// <summary>
        /// Records each cell's carry-out followers by owner port and marks them as non-heads, so
        /// only chain heads are seeded by DoInitialPartitioning; a follower's tentative pre-placed
        /// location is cleared.
        /// </summary>
        private void HookUpChains()
        {
            foreach (var comp in PlacerComps)
            {
                foreach (var coutTuple in comp.CoutComps)
                {
                    var ownerPort = coutTuple.Item1;
                    var coutComp = coutTuple.Item2;

                    var curNode = m_compToNodeMap[coutComp];
                    comp.Cout.AddToList(ownerPort, curNode);
                    curNode.Data.IsHead = false;

                    if (curNode.Data.InnerCell.FixedByInitialAnalogPR)
                    {
                        curNode.Data.InnerCell.FixedByInitialAnalogPR = false;
                        curNode.Data.InnerCell.Location = null;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the coarse graph: per partition one node for its movable cells and one for its
        /// remaining cells, then one edge per placement net touching two or more such groups.
        /// </summary>
        private CyHyperGraph<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> BuildListGraph(List<CyPkPlcPartition> partitionList, CyHyperGraph<CyPkPlcCell, CyPkPlcNet> plcGraph)
        {
            var listGraph = new CyHyperGraph<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet>();

            foreach (var bucket in partitionList)
            {
                var moveableNodes = ConstructNodeList(bucket.GetMoveableContents());
                if (moveableNodes.Count > 0)
                {
                    var listNode = listGraph.AddNode(moveableNodes);

                    foreach (var node in moveableNodes)
                    {
                        ListNodeMap[node.Data] = listNode;
                    }
                }

                var fixedNodes = ConstructNodeList(bucket.GetAll<CyPkCell>());
                // The second group is every cell in the bucket minus the movable ones.
                fixedNodes.RemoveAll(moveableNodes.Contains);

                if (fixedNodes.Count > 0)
                {
                    var listNode = listGraph.AddNode(fixedNodes);
                    foreach (var node in fixedNodes)
                    {
                        ListNodeMap[node.Data] = listNode;
                    }
                }
            }

            foreach (var edge in plcGraph.Edges)
            {
                // Marks the distinct list nodes a net touches, e.g. a net over cells in the
                // movable groups of partitions 0 and 3 becomes a two-node edge, and a net inside
                // one group is dropped.
                var bs = new CyBitSet(listGraph.Nodes.Count);
                foreach (var node in edge.Nodes)
                {
                    CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> listNode;
                    if (ListNodeMap.TryGetValue(node.Data, out listNode))
                    {
                        bs[listNode.Id] = true;
                    }
                }

                if (bs.Count > 1)
                {
                    listGraph.AddEdge(edge.Data, bs);
                }
            }

            return listGraph;
        }

        /// <summary>
        /// Writes to both the report and the console, only in verbose mode.
        /// </summary>
        void VerboseLog(string str)
        {
            if (m_mgr.VerboseLogging)
            {
                m_mgr.RptOutput.WriteLine(str);
                Console.WriteLine(str);
            }
        }

        void PrintPlacement()
        {
            PrintPlacement("cyp4aplacement.log");
        }

        /// <summary>
        /// In verbose mode writes one placement_force attribute line per occupied slot, giving the
        /// cell name and the slot's control-file location.
        /// </summary>
        void PrintPlacement(string filename)
        {
            if (!this.m_mgr.VerboseLogging)
            {
                return;
            }

            using (var rptFile = new System.IO.StreamWriter(filename))
            {
                foreach (CyPkPlcSlot slot in this.SlotDict.Values)
                {
                    if (slot.Contents != null)
                    {
                        rptFile.WriteLine("attribute placement_force of {0} : label is \"{1}\"", slot.Contents.InnerCell.Name,
                            slot.Location.LocationForCtl);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the indexer, so a cell without a node throws; after partitioning it returns the
        /// most recently rebound node.
        /// </summary>
        internal CyHGraphNode<CyPkPlcCell, CyPkPlcNet> GetNodeForComp(CyComp comp)
        {
            return m_compToNodeMap[comp];
        }

        /// <summary>
        /// Edges requested before BuildPlcGraph has run are ignored.
        /// </summary>
        internal void CreateEdge(List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>> nodesOnEdge, CyPkPlcNet net)
        {
            if (m_plcGraph != null)
            {
                m_plcGraph.AddEdge(net, nodesOnEdge);
            }
        }

        internal void RegisterSlot(string name, CyPkPlcSlot slot)
        {
            SlotDict[name] = slot;
            LocToSlot[slot.Location] = slot;
        }

        /// <summary>
        /// Creates the list for a component definition on first use; the same constraint registered
        /// twice is applied twice.
        /// </summary>
        internal void RegisterConstraint(CyPkPlcConstraint constraint, string compDef)
        {
            List<CyPkPlcConstraint> constraints;
            if (!m_constraintsByCompdef.TryGetValue(compDef, out constraints))
            {
                constraints = new List<CyPkPlcConstraint>();
                m_constraintsByCompdef[compDef] = constraints;
            }

            constraints.Add(constraint);
        }

        /// <summary>
        /// The cell always gets the box's location and carrier and is marked FixedByAnalogPR, but
        /// the slot is filled only when empty.
        /// </summary>
        void PutGPIOInSlot(CyPkIOCell ioCell, CyPkIOBoxLocation ioLoc)
        {
            var slot = LocToSlot[ioLoc];
            var ioNode = m_compToNodeMap[ioCell].Data;

            var ioBox = CyPkAnalogUtils.GetBoxForIO(ioLoc, m_mgr.MappedDesign.Chip);
            ioCell.Location = ioBox.Location;
            ioCell.Carrier = ioBox;
            ioCell.FixedByAnalogPR = true;

            if (slot.Contents != null)
            {
                return;
            }

            slot.SetContents(ioNode, true);
        }

        /// <summary>
        /// Cells with no graph node are skipped, so the result can be shorter than the input.
        /// </summary>
        internal CyVector<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>> ConstructNodeList(IEnumerable<CyPkCell> blocks)
        {
            CyVector<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>> nodeList = new CyVector<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>();

            foreach (var block in blocks)
            {
                CyHGraphNode<CyPkPlcCell, CyPkPlcNet> node;
                if (m_compToNodeMap.TryGetValue(block, out node))
                {
                    nodeList.Add(node);
                }
            }
            return nodeList;
        }

        /// <summary>
        /// Lazily yields the list node for each movable slot cell; several cells in one group yield
        /// that group's node more than once.
        /// </summary>
        internal IEnumerable<CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet>> GetNodesFromContents(CyPkPlcPartition partition)
        {
            foreach (var cell in partition.GetMoveableContentsSlots())
            {
                CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> listNode;
                if (ListNodeMap.TryGetValue(cell, out listNode))
                {
                    yield return listNode;
                }
            }
        }

        /// <summary>
        /// Order of DoInitialPartitioning calls in Place: fixed cells, then non-fixed chain heads,
        /// then the remaining non-fixed heads.
        /// </summary>
        enum CyInsertionPhase
        {
            FIXED,
            CHAIN_HEAD,
            UNFIXED
        }

        /// <summary>
        /// Builds the wrapper partition that stands for a sub-list of partitions during one level
        /// of Bipartition.
        /// </summary>
        delegate ICyPkFMPartition<N, E> PartitionBuilder<N, E, TPartition>(List<TPartition> subPartitions, string name) where TPartition : ICyPkFMPartition<N, E>;

        /// <summary>
        /// Runs 100 rounds of clearing, random placement and routing; a failed route leaves a
        /// placement log and a copy of the router log named after the round.
        /// </summary>
        void RandomPlaceAndRoute()
        {
            for (int i = 0; i < 100; i++)
            {
                Console.WriteLine("Random Permutation Iteration " + i);

                ClearAnalogPRPlacements();

                var partitionList = RandomPlace();
                if (partitionList != null)
                {
                    bool success = ((ICyPlaceAndRoute)m_mgr).Route();

                    if (!success)
                    {
                        Console.WriteLine("Random Placement " + i + " failed");
                        PrintPlacement("cyp4random_" + i + ".log");
                        System.IO.File.Copy("cyp4arouter.log", "cyp4router_random_" + i + ".log");
                    }

                    // Resistor string cells created for the round are removed before the next
                    // round starts.
                    RemoveOpampResistors(partitionList);
                }
            }
        }

        /// <summary>
        /// For each resistor string cell in a partition, clears its four signal fields, rebinds
        /// RsBot of each abuf with a resistor from R0_bot for IdInHod 0 or R1_bot for 1 (other ids
        /// untouched), then destroys the resistor cell.
        /// </summary>
        void RemoveOpampResistors(IEnumerable<CyPkPlcPartition> partitionList)
        {
            foreach (var partition in partitionList)
            {
                foreach (var abyres in partition.GetAll<CyP4ResistorStringCell>())
                {
                    abyres.R0_bot = null;
                    abyres.R1_bot = null;
                    abyres.R0_top = null;
                    abyres.R1_top = null;

                    var abuflist = partition.GetAll<CyP4AbufCell>();
                    foreach (var abuf in abuflist)
                    {
                        if (!abuf.HasResistor)
                        {
                            continue;
                        }

                        var loc = abuf.Location as CyHierarchicalFFBLocation;
                        switch (loc.IdInHod)
                        {
                            case 0:
                                abuf.SetSignal(abyres.R0_bot, abuf.MyCompDef.RsBot);
                                break;
                            case 1:
                                abuf.SetSignal(abyres.R1_bot, abuf.MyCompDef.RsBot);
                                break;
                        }
                    }

                    CyComp.Destroy(abyres);
                }
            }
        }

        /// <summary>
        /// Releases every location the analog placer set and empties FixedAssignments so
        /// GetPlacerComps can rebuild it without false conflicts.
        /// </summary>
        void ClearAnalogPRPlacements()
        {
            foreach (var comp in PlacerComps)
            {
                if (comp.InnerCell.FixedByAnalogPR)
                {
                    comp.InnerCell.Location = null;
                    comp.InnerCell.Fixed = CyPkCell.FixedBys.NONE;
                }
            }

            FixedAssignments.Clear();
        }

        /// <summary>
        /// Returns null when initialization or constraints fail; otherwise fills fresh partitions
        /// randomly and commits them.
        /// </summary>
        CyVector<CyPkPlcPartition> RandomPlace()
        {
            CyVector<CyPkPlcPartition> partitionList;
            if (InitForRandomPlacement(out partitionList))
            {
                return null;
            }

            DoRandomPartitioning(partitionList);
            CommitPlacement();
            DoArchSpecificPostPlacement(m_partitions);
            return partitionList;
        }

        /// <summary>
        /// Returns true on failure; it rebuilds the placer cells, graph node map and chains, and
        /// reads a new set of partitions from the file.
        /// </summary>
        bool InitForRandomPlacement(out CyVector<CyPkPlcPartition> partitionList)
        {
            PlacerComps = GetPlacerComps();

            var plcGraph = BuildPlcGraph();
            HookUpChains();

            partitionList = ConstructPartitions();
            if (partitionList == null)
            {
                return true;
            }

            DisableInaccessibleSlots();
            return !ApplyConstraints();
        }

        /// <summary>
        /// Empties all slots, inserts fixed cells as in initial partitioning, then places chain
        /// heads in random order followed by independent heads; chain followers are not inserted
        /// here.
        /// </summary>
        void DoRandomPartitioning(CyVector<CyPkPlcPartition> partitions)
        {
            foreach (var partition in partitions)
            {
                partition.ClearSlots();
            }

            List<CyPkPlcCell> heads = new List<CyPkPlcCell>();
            List<CyPkPlcCell> independentHeads = new List<CyPkPlcCell>();

            foreach (var comp in PlacerComps)
            {
                if (comp.InnerCell.IsFixed)
                {
                    InsertInPartitions(m_compToNodeMap[comp.InnerCell], partitions);
                    continue;
                }

                if (!comp.IsHead)
                {
                    continue;
                }

                if ((comp.Cout != null) && (comp.Cout.Count > 0))
                {
                    heads.Add(comp);
                }
                else
                {
                    independentHeads.Add(comp);
                }
            }

            var rand = CyRandom.CreateRandomWithTimeSeed();

            // With no chains, independent heads are placed in the first pass.
            if (heads.Count == 0)
            {
                heads.AddRange(independentHeads);
                independentHeads = null;
            }

            while (heads.Count > 0)
            {
                int idx = rand.Next(heads.Count);
                var cell = heads[idx];
                heads.Remove(cell);

                var node = m_compToNodeMap[cell.InnerCell];

                bool success = false;
                const int MAX_STRIKES = 500;
                // Up to 500 random partition picks are tried; the final try, at i equal to 500,
                // uses index 500 % 500, so partition 0 is the last resort, giving 501 attempts in
                // all.
                for (int i = 0; !success && i <= MAX_STRIKES; ++i)
                {
                    int partitionIdx = rand.Next(partitions.Count);

                    if (i >= MAX_STRIKES)
                    {
                        partitionIdx = i % MAX_STRIKES;
                    }

                    if (partitions[partitionIdx].CanAdd(node))
                    {
                        partitions[partitionIdx].Add(node);
                        success = true;
                    }
                }

                // One head that fits nowhere stops the loop, leaving all remaining heads unplaced.
                if (!success)
                {
                    System.Console.WriteLine("Could not place " + node.Data.InnerCell.Name);
                    break;
                }

                if ((heads.Count == 0) && (independentHeads != null))
                {
                    heads.AddRange(independentHeads);
                    independentHeads = null;
                }
            }
        }
    }
}
