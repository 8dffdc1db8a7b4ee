#define CODE_ANALYSIS
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;

using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Placer;
using NorleNo.Device.FitterPSoC.P35.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Common.Base;
using System.Linq;

using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitterPSoC.P35.Analog;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Parasitics;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Analog;
using CyVeraMsg = NorleNo.Device.FitterPSoC.Common.Analog.apr;
using NorleNo.Device.FitLib.DesignWideResources.Systems;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    class CyVeraMgr
    {
        /// <summary>
        /// Number of routing attempts the ROUTER phase makes; every attempt after the first is
        /// preceded by another annealer run with a slightly higher temperature decay, and
        /// PlaceAndRouteLimit exposes the same value.
        /// </summary>
        const int PLACE_ROUTE_LIMIT = 6;

        /// <summary>
        /// Expected WireCost values that VerifyARGWireCosts checks: 4 for the AmuxBusL..AmuxBusR
        /// place edges, 3 for abusL0..abusR3, 2 for AGL0..AGL3 and AGR0..AGR3, 0 for pass-thru
        /// stubs and 1 for other plain edges; a mismatch is only written to the report.
        /// </summary>
        public const int EDGE_COST_MUXBUS  = 4;
        public const int EDGE_COST_LOCALBUS  = 3;
        public const int EDGE_COST_LOW_GLOBAL  = 2;
        public const int EDGE_COST_DEFAULT = 1;
        public const int EDGE_COST_PASSTHRU  = 0;

        CyPkDesignMapped m_design;
        TextWriter m_report;

        CyOptions m_options;
        CyPathDictionary<CyBuildItem> m_buildItems;
        /// <summary>
        /// Pool of reusable lists; each GrabHNodeList or GrabRouteList is paired with DropHNodeList
        /// or DropRouteList once the caller is done with the list.
        /// </summary>
        CyVeraCache m_veraCache  = new CyVeraCache();

        /// <summary>
        /// Cell lists split by AnalogPlacerCells in the constructor. Routing moves cells from the
        /// movable list to the fixed one (USB IO cells, cells tied by paired placement constraints,
        /// SIO cells), and PinAugmentRoutingGraph replaces the movable list with a sorted copy, so
        /// a reference to the old list does not follow later changes.
        /// </summary>
        IList<CyPkCell> m_fixedCells;
        IList<CyPkCell> m_movableCells;

        CyBoxMapper m_boxMapper;
        CyInitialPlacer m_initialPlacer;
        CyVeraPlacer m_placer;
        CyVeraRouter m_router;
        CyIdeANetlistGen m_netlistGen;
        CyVeraCodeGen m_codeGen;

        CyVeraNetMgr m_netMgr;
        CyVeraLocMgr m_locMgr;
        CyVeraCollectionOrderMgr m_orderMgr;

        /// <summary>
        /// The graphs stay null until InitializeIfNeeded runs; a null m_myARG is what marks the
        /// manager as not yet initialized.
        /// </summary>
        CyHyperGraph<CyAspNodeData, CyAspEdgeData> m_myASP;
        CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> m_myARG;
        CyHGraphDfsTraversal<CyVeraNodeData, CyVeraEdgeData> m_myDFS;

        /// <summary>
        /// Built by LoadSMARtGraph from the device's analog parasitics during initialization.
        /// </summary>
        CyRCGraph m_myRC;
        /// <summary>
        /// Shared by all instances and filled on first use by IsNotValidForLockedRoute; entries are
        /// stored lower-case.
        /// </summary>
        static HashSet<string> m_ItemsNotSupportedInLockedRoutes;

        /// <summary>
        /// True when the FT_ANALOG_PIN_PLACER option holds anything other than the string "0",
        /// which includes the case where no value comes back. The ROUTER phase switches it off for
        /// a run without movable IO cells and restores the previous value afterwards.
        /// </summary>
        internal bool UseAdvancedPinPlacer { get; private set;}

        /// <summary>
        /// Built once, on the first call to find, from the ARG as it stands then; nodes or edges
        /// added later are not found by name.
        /// </summary>
        CyDictionary<string, CyGraphComponent> m_ADVentNameDictionary; // The Dictionary is used as a cache
        /// <summary>
        /// Set by HandleUnwantedTrackJumping while it has blocked other IO boxes for one net; while
        /// true, PinLockAllWires and PinUnlockAllWires return at once, leaving that selective block
        /// in place.
        /// </summary>
        bool m_SelectiveLock;

        /// <summary>
        /// Non-IO boxes reserved by locked routes, mapped to the net name or "mux:arm" label that
        /// reserved them; IO boxes are tracked through CyPkIOBox.Burned instead.
        /// </summary>
        CyDictionary<CyBox, string> m_burnedFFBBoxes  = new CyDictionary<CyBox,string>();
        /// <summary>
        /// Filled by PinAugmentRoutingGraph with the virtual node made for each movable IO cell and
        /// cleared by RemoveVirtualElements.
        /// </summary>
        CyDictionary<CyPkCell, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> m_pinCellToVirtual
            = new CyDictionary<CyPkCell, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();
        /// <summary>
        /// Virtual pin node to the real IO-box node chosen for it, recorded through
        /// PinRecordPlacement and read back by RecordPinPlacement and PinUnlockGPIO; a later record
        /// for the same virtual node replaces the earlier one.
        /// </summary>
        CyDictionary<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> m_pinVirtualToReal
            = new CyDictionary<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();
        /// <summary>
        /// Real IO-box nodes registered through PinLockGPIO; IsGPIOLocked answers by membership and
        /// PinUnlockGPIO removes entries by way of m_pinVirtualToReal.
        /// </summary>
        ISet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> m_gpiosLockedByRouter
            = new HashSet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();

        /// <summary>
        /// Keys are IO box locations, values the user-fixed IO cell on them; filled by
        /// CollectLockedPins.
        /// </summary>
        System.Collections.Hashtable m_userLockedPins = new System.Collections.Hashtable();

        bool m_isDesignInvalid;
        bool m_isVerbose;
        bool m_isVeryVerbose;
        ulong m_randomSeed;
        bool m_isRunCrossChecks;

        /// <summary>
        /// Options are stored before any flag is read because GetVeraParam and the option checks
        /// below go through the Options property.
        /// </summary>
        public CyVeraMgr (CyPkDesignMapped design, TextWriter report, CyOptions options, CyPathDictionary<CyBuildItem> buildItems)
        {
            m_design = design;
            m_report = report;
            m_options = options;
            m_buildItems = buildItems;

            // The order matters: the IsVeryVerbose setter forces IsVerbose to true, so swapping
            // these two lines would let the plain verbose flag overwrite that.
            IsVerbose = Options.IsCustomArgSet(CyP3FitOptions.FT_VERA_VERBOSE);
            IsVeryVerbose = Options.IsCustomArgSet(CyP3FitOptions.FT_VERA_VERY_VERBOSE);
            // The default 0 makes CreateCyRandom use the caller's default seed; 1 asks for a
            // time-based seed.
            RandomSeed = GetVeraParam<ulong>(CyP3FitOptions.FT_VERA_RANDOM_SEED, 0);
            IsRunCrossChecks = Options.IsCustomArgSet(CyP3FitOptions.FT_VERA_RUN_CROSS_CHECKS);
            KeepVrefsInLockedRoutes = Options.IsCustomArgSet(CyP3FitOptions.FT_VERA_USE_LOCKED_VREF_ROUTES);
            UseAdvancedPinPlacer = "0" != Options.GetCustomArgValue(CyP3FitOptions.FT_ANALOG_PIN_PLACER);

            // AnalogPlacerCells decides which design cells start as fixed and which as movable
            // analog cells.
            AnalogPlacerCells pc = new AnalogPlacerCells(design);
            m_fixedCells = pc.FixedCells;
            m_movableCells = pc.AnalogMovableCells;

            // Helper components exist only for CyP3Chip designs; for any other chip they stay
            // null, and MakeItSo and ReadFixedRoutes return before touching them. LocMgr is not
            // made here but in InitializeIfNeeded, after the net manager has been initialized.
            if (design.Chip is CyP3Chip)
            {
                m_boxMapper = new CyBoxMapper(this);
                m_initialPlacer = new CyInitialPlacer(this);
                m_placer = new CyVeraPlacer(this);
                m_router = new CyVeraRouter(this);
                m_netMgr = new CyVeraNetMgr(this);
                m_orderMgr = new CyVeraCollectionOrderMgr(Options);
                m_netlistGen = new CyIdeANetlistGen(this);
                // The code generator runs in verbose mode when the general verbose level is 4 or
                // more.
                m_codeGen = new CyVeraCodeGen(design, Options.VerboseLevel>=4);
            }
            m_SelectiveLock = false;
        }

        #region DiagVera
        // Special for diagvera
        public CyVeraMgr(CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> ARGarg)
        {
            // Only the ARG is set; Design, Options, the cell lists and all helper components stay
            // null, so this instance suits members that work on MyARG alone, such as ARGIsClean or
            // the CleanARG methods.
            m_myARG = ARGarg;
        }
        #endregion

        public static CyApp MyApp
        {
            // Looked up again on every access rather than cached.
            get{return CyApp.GetCurrentApp();}
        }

        public static CyStsMsgMgr MsgMgr
        {
            // The same fitter message manager that many message calls in this class reach directly
            // as CyFitter.DsFitMsgMgr.
            get { return CyFitter.DsFitMsgMgr; }
        }

        public static string ExecName
        {
            get { return MyApp.ExecutableName; }
        }

        public CyPkDesignMapped Design
        {
            get { return m_design; }
        }

        public TextWriter Report
        {
            get { return m_report; }
        }

        public CyOptions Options
        {
            get { return m_options; }
        }

        public int PlaceAndRouteLimit
        {
            get
            {
                return PLACE_ROUTE_LIMIT;
            }
        }

        public CyPathDictionary<CyBuildItem> BuildItems
        {
            get { return m_buildItems; }
        }

        public CyVeraCache VeraCache
        {
            get { return m_veraCache; }
        }

        public IList<CyPkCell> FixedCells
        {
            get { return m_fixedCells; }
        }

        public IList<CyPkCell> MovableCells
        {
            get { return m_movableCells; }
        }

        /// <summary>
        /// Marks a box as reserved; a second call for the same box replaces the stored reason.
        /// IsBurned looks only at this map, not at CyPkIOBox.Burned.
        /// </summary>
        public void BurnFFB(CyBox box, string reason)
        {
            m_burnedFFBBoxes[box] = reason;
        }

        public bool IsBurned(CyBox box)
        {
            return m_burnedFFBBoxes.ContainsKey(box);
        }

        public bool SelectiveLock
        {
          get { return m_SelectiveLock; }
          set { m_SelectiveLock = value; }
        }

        /// <summary>
        /// Lazy iterator: each enumeration builds fresh constraint objects for the design, four in
        /// every case and two more when CyDcUtils.IsPSoC5 accepts the chip's device node.
        /// </summary>
        public IEnumerable<CyPkPairedPlacementConstraint> NewPairedPlacementConstraintsItor()
        {
            yield return new CyCsAbufVdacConstraint(m_design);
            yield return new CyDsmVdacConstraint(m_design);
            yield return new CyDsmExtVrefLConstraint(m_design);
            yield return new CyDsmExtVrefRConstraint(m_design);
            if (CyDcUtils.IsPSoC5(Design.Chip.DeviceNode))
            {
                yield return new CySarVdacConstraint(m_design);
                yield return new CySarExtVRefConstraint(m_design);
            }
        }

        public CyBoxMapper BoxMapper
        {
            get { return m_boxMapper; }
        }

        public CyInitialPlacer InitialPlacer
        {
            get { return m_initialPlacer; }
        }

        public CyVeraPlacer Placer
        {
            get { return m_placer; }
        }

        public CyVeraRouter Router
        {
            get { return m_router; }
        }

        public ICyAnalogCodeGen CodeGenerator
        {
            get { return m_codeGen; }
        }

        public CyVeraNetMgr NetMgr
        {
            get { return m_netMgr; }
        }

        /// <summary>
        /// Null until InitializeIfNeeded has run.
        /// </summary>
        public CyVeraLocMgr LocMgr
        {
            get { return m_locMgr; }
        }

        public CyVeraCollectionOrderMgr OrderMgr
        {
            get { return m_orderMgr; }
        }

        public CyHyperGraph<CyAspNodeData, CyAspEdgeData> MyASP
        {
            get { return m_myASP; }
        }

        public CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> MyARG
        {
            get { return m_myARG; }
        }

        public CyRCGraph MyRC
        {
            get { return m_myRC; }
        }

        /// <summary>
        /// Set by initialization and by locked-route checks; the PLACER, ROUTER and CODE_GEN phases
        /// of MakeItSo return false while it is true.
        /// </summary>
        public bool IsDesignInvalid 
        {
            get { return m_isDesignInvalid; }
            internal set { m_isDesignInvalid = value; }
        }

        public bool IsVerbose
        {
            get { return m_isVerbose; }
            internal set
            {
                m_isVerbose = value;
            }
        }

        /// <summary>
        /// Turning the flag on also turns IsVerbose on; turning it off leaves IsVerbose as it was.
        /// </summary>
        public bool IsVeryVerbose
        {
            get { return m_isVeryVerbose; }
            internal set 
            {
                m_isVeryVerbose = value;
                if(value)
                {
                    IsVerbose = true;
                }
            }
        }

        /// <summary>
        /// Untyped table keyed by CyPkIOBoxLocation with CyPkIOCell values.
        /// </summary>
        public System.Collections.Hashtable UserLockedPins
        {
            get { return m_userLockedPins; }
        }

        public ulong RandomSeed
        {
            get { return m_randomSeed; }
            internal set { m_randomSeed = value; }
        }

        public bool IsRunCrossChecks
        {
            get { return m_isRunCrossChecks; }
            internal set { m_isRunCrossChecks = value; }
        }

        /// <summary>
        /// When false, CreateRouteFromConstraint drops items listed by IsNotValidForLockedRoute
        /// from locked routes; the constructor sets it from FT_VERA_USE_LOCKED_VREF_ROUTES.
        /// </summary>
        public bool KeepVrefsInLockedRoutes { get; set; }

        //---------------------
        // Init
        //---------------------

        public void CollectLockedPins()
        {
            // The scan runs once: a non-empty table makes later calls return at once. Only IO
            // cells fixed by the user that sit on a CyPkIOBoxLocation are recorded, and when two
            // such cells share a location the first one in FixedCells wins.
            if (UserLockedPins.Count > 0) return;
            foreach (CyPkCell amuxBufC in FixedCells)
            {
                if (amuxBufC is CyPkIOCell && amuxBufC.FixedByUser)
                {
                    CyPkIOBoxLocation loc = amuxBufC.Location as CyPkIOBoxLocation;
                    if (loc != null && !UserLockedPins.ContainsKey(loc))
                    {
                        UserLockedPins.Add(loc, amuxBufC);
                    }
                }
            }
        }

        //---------------------
        // Utils
        //---------------------

        public void _DebugLine_(string module, string msg)
        {
            // Writes "DEBUG module: msg" to the report, but only in verbose mode.
            if (IsVerbose)
            {
                Report.Write("DEBUG {0}: ", module);
                Report.WriteLine(msg);
            }
        }

        /// <summary>
        /// The message is formatted with String.Format only after the verbose check, so quiet runs
        /// pay no formatting cost.
        /// </summary>
        public void _DebugLine_(string module, string fmtMsg, params object[] args)
        {
            if (IsVerbose)
            {
                Report.Write("DEBUG {0}: ", module);
                Report.WriteLine(String.Format(fmtMsg, args));
            }
        }

        /// <summary>
        /// Lists every ARG edge flagged as not valid for routing with its reason, the name
        /// right-aligned in 32 columns; output goes through _DebugLine_ and so appears only in
        /// verbose mode.
        /// </summary>
        public void PrintWiresNotValidForRoute()
        {
            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in m_myARG.Edges)
            {
                if (!edge.Data.IsNotValidForRoute)
                    continue;

                string reason = edge.Data.NotValidForRouteReason.ToString();

                _DebugLine_("VeraWireNotValidForRoute", "{0,32} | {1}",
                            edge.Data.Name,reason);
            }
        }

        /// <summary>
        /// Reads a typed custom option. No value gives defaultVal; a present but empty value is
        /// reported and gives default(T), which is 0 or false rather than defaultVal; any other
        /// value is reported and converted, and a conversion failure is reported with the exception
        /// text and falls back to defaultVal. For example "15" for an int gives 15, while "abc"
        /// gives defaultVal.
        /// </summary>
        public T GetVeraParam<T>(CyOptions.CustomOption option, T defaultVal) where T : IConvertible
        {
            string arg = Options.GetCustomArgValue(option);
            if (arg != null)
            {
                // The usage message shows "=value" after the option name, or nothing for an empty
                // value.
                string argFull = (arg == "" ? "" : "=") + arg;
                CyApp app = CyApp.GetCurrentApp();
                CyVeraMsg.UsedInternalOption(CyFitter.DsFitMsgMgr, app.ExecutableName, option.Argument, argFull);
                if (arg == "")
                {
                    return default(T);
                }
                try
                {
                    // Convert.ChangeType parses with the current culture, which matters for double
                    // options such as the temperature decay.
                    return (T)Convert.ChangeType(arg, typeof(T));
                }
                catch (Exception ex)
                {
                    CyVeraMsg.InvalidVeraArg(CyFitter.DsFitMsgMgr, app.ExecutableName, option.Argument, arg, ex.Message);
                }
            }
            return defaultVal;
        }

        /// <summary>
        /// The body runs once, guarded by the null ARG. The order is significant: the ARG is sorted
        /// and carries ADVent names before it is mapped onto boxes; amux net-join merging rewires
        /// design signals and destroys cells, so it comes before the net manager builds its nets;
        /// the location manager is created only after the nets exist and annotates IO boxes before
        /// fixed placement; the box mapper makes its initial mapping after that.
        /// </summary>
        public void InitializeIfNeeded ()
        {
            if (m_myARG == null)
            {
                // The cast assumes a CyP3Chip, which MakeItSo and ReadFixedRoutes check before
                // calling here.
                m_myASP = (Design.Chip as CyP3Chip).AnalogGraph;
                m_myARG = AnalogGraphTransform.TransformAnalogSystemPicture(m_myASP);
                m_orderMgr.SortARG(m_myARG);
                CyADVentHelper.PropagateADVentNames(m_myARG);

                CyARGMapper argMapper = new CyARGMapper(Design);
                argMapper.MapARGOntoBoxes(m_myARG);

                m_myDFS = new CyHGraphDfsTraversal<CyVeraNodeData, CyVeraEdgeData>(m_myARG);

                HandleNetJoinOnAmux();

                m_netMgr.Initialize();

                m_locMgr = new CyVeraLocMgr(this);
                m_locMgr.Initialize();
                CyVeraLocAnnotator locAnno = new CyVeraLocAnnotator(m_locMgr);
                locAnno.AnnotateIOBoxes();
                m_locMgr.DoFixedPlacement();
            
                m_boxMapper.CreateInitialMapping();

                LoadSMARtGraph();

                // A sneak path marks the design invalid but initialization continues, so the
                // wire-cost check still runs and later phases act on the flag.
                if (! CheckARGForSneakPaths())
                {
                    IsDesignInvalid = true;
                }

                // Wire-cost mismatches are only written to the report and do not change
                // IsDesignInvalid.
                VerifyARGWireCosts();

                myProcessInitialDumpRequests();
            }
        }

        /// <summary>
        /// Works in two passes: all qualifying amux arms are collected first and only then merged,
        /// so that no port is reassigned and no net-join cell destroyed while the components are
        /// still being enumerated.
        /// </summary>
        void HandleNetJoinOnAmux()
        {
            Dictionary<CySignal, CyPkConnectorCell> collectors = new Dictionary<CySignal, CyPkConnectorCell>();
            foreach (CyComp comp in AnalogPlacerCells.GetSortedComps(Design.CompMgr))
            {
                CyPkAmuxCell amux = comp as CyPkAmuxCell;
                if (amux!=null)
                {
                    CollectAmuxNetJoinForSpecialHandling(amux, collectors);
                }
            }
            DoNetJoinOnAmuxSpecialHandling(collectors);
        }

        /// <summary>
        /// Every muxin arm of the amux is tested; Dictionary.Add throws if an arm signal is added a
        /// second time.
        /// </summary>
        void CollectAmuxNetJoinForSpecialHandling(CyPkAmuxCell amux, Dictionary<CySignal, CyPkConnectorCell> collectors)
        {
            for (int i = 0; i < amux.MuxinWidth; ++i )
            {
                CySignal muxinArm = amux.GetMuxin(i);
                CyPkConnectorCell netJoin;
                bool isQualified = IsQualifiedForSpecialHandle(muxinArm, out netJoin);
                if (isQualified)
                {
                    collectors.Add(muxinArm, netJoin);
                }
            }
        }

        /// <summary>
        /// An arm qualifies when its signal's targets are exactly an amux and a net-join and the
        /// net-join's other side passes IsFinalistsForSpecialHandle; the out parameter carries the
        /// net-join found.
        /// </summary>
        private bool IsQualifiedForSpecialHandle(CySignal armSig, out CyPkConnectorCell netJoin)
        {
            bool isCandidate = IsCandidateForSpecialHandle(armSig.Targets, out netJoin);
            return isCandidate && netJoin != null && IsFinalistsForSpecialHandle(armSig, netJoin);
        }

        /// <summary>
        /// Accepts exactly two targets, each an amux cell or a net-join connector; any other
        /// component, including a connector that is not a net-join or a non-cell component, rejects
        /// the pair. Two amux targets pass with netJoin still null, which
        /// IsQualifiedForSpecialHandle screens out. Example: {amux arm, net-join} gives true with
        /// netJoin set; {amux, opamp} gives false.
        /// </summary>
        private static bool IsCandidateForSpecialHandle(ICollection<CyPort> targets, out CyPkConnectorCell netJoin)
        {
            bool isValid = true;
            netJoin = null;
            if (targets.Count != 2) return false;
            foreach (CyPort p in targets)
            {
                CyPkCell c = p.Comp as CyPkCell;
                if (c != null)
                {
                    if (c is CyPkAmuxCell) continue;
                    if (c is CyPkConnectorCell)
                    {
                        CyPkConnectorCell joiner = p.Comp as CyPkConnectorCell;
                        if (joiner.IsNetJoin)
                        {
                            netJoin = joiner;
                            continue;
                        }
                    }
                }
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Rejects the arm when the net-join's other signal also feeds an amux input rather than a
        /// mouth. Otherwise each legacy analog-constraint location cell on that side is examined:
        /// if the arm carries a locked_route property an incompatibility message is issued for it,
        /// else the cell is marked IsAlwaysStatic and the arm becomes a finalist. The marking
        /// happens here, during qualification, before any merging.
        /// </summary>
        private bool IsFinalistsForSpecialHandle(CySignal muxArm, CyPkConnectorCell netJoin)
        {
            CySignal other = GetNetJoinOtherSignal(muxArm, netJoin);
            if (IsConnectsToAmuxArm(other))
            {
                return false;
            }
            bool isFinal=false;
            foreach (CyPort p in other.Targets)
            {
                CyPkAnalogLocationCell p35abc = p.Comp as CyPkAnalogLocationCell;
                if (p35abc != null && p35abc.IsAnalogConstraint && p35abc.IsLegacy)
                {
                    if (muxArm.PropSet.Locate("locked_route") != null)
                    {
                        CyVeraMsg.IncompatibleResourceConstraintWithRouteLock(MsgMgr, ExecName,
                                                                              p35abc.Name.Value, other.Name.Value,
                                                                              muxArm.Name.Value);
                    }
                    else
                    {
                        p35abc.IsAlwaysStatic = true;
                        isFinal = true;
                    }
                }
            }
            return isFinal;
        }

        void DoNetJoinOnAmuxSpecialHandling(Dictionary<CySignal, CyPkConnectorCell> collectors)
        {
            foreach (KeyValuePair<CySignal,CyPkConnectorCell> pair in collectors)
            {
                HandleLocationConstraintIfAny(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Moves every port on the arm signal except the net-join's own onto the other signal, so
        /// the arm joins the constrained net directly, then destroys the net-join cell. The targets
        /// are copied into a CyVector first, so the loop walks a snapshot taken before any port is
        /// moved.
        /// </summary>
        void HandleLocationConstraintIfAny(CySignal muxArm, CyPkConnectorCell netJoin)
        {
            CySignal other = GetNetJoinOtherSignal(muxArm, netJoin);
            CyVector<CyPort> ports = new CyVector<CyPort>(muxArm.Targets);
            foreach (CyPort port in ports)
            {
                if (port != null && port.Comp != netJoin)
                {
                    port.Signal = other;
                }
            }
            CyComp.Destroy(netJoin);
        }

        /// <summary>
        /// Returns the side of the net-join that is not the given signal: with s1 = A and s2 = B,
        /// passing A gives B and passing B gives A. A signal that is neither side gives s1.
        /// </summary>
        static CySignal GetNetJoinOtherSignal(CySignal one, CyPkConnectorCell netJoin)
        {
            CySignal s1 = netJoin.GetSignal1(0);
            CySignal s2 = netJoin.GetSignal2(0);
            return one != s1 ? s1 : s2;
        }

        /// <summary>
        /// True when the signal touches any amux port other than a mouth, meaning it is itself an
        /// amux input.
        /// </summary>
        static bool IsConnectsToAmuxArm(CySignal signal)
        {
            foreach (CyPort p in signal.Targets)
            {
                if (p.Comp is CyPkAmuxCell)
                {
                    CyPkAmuxCell amux = p.Comp as CyPkAmuxCell;
                    if (!amux.IsMouth(p))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds MyRC from the analog parasitics of the chip's device definition; the cast assumes
        /// a CyP3Chip.
        /// </summary>
        void LoadSMARtGraph()
        {
            CyErr err;
            CyP3Chip chip = Design.Chip as CyP3Chip;
            ICyDcDevice devDef = chip.DeviceNode;
            m_myRC = new CyRCGraph(devDef.DeviceParams.AnalogParasitics, out err);
        }

        private void myProcessInitialDumpRequests()
        {
        }

        /// <summary>
        /// Callback that writes one debug dump to the given writer.
        /// </summary>
        delegate void Dumper(TextWriter s);

        /// <summary>
        /// When the option is present, reports its use and writes the dumper output to the debug
        /// file named by the tag. Any exception from opening the file or from the dumper is
        /// swallowed, so a failed dump does not stop the fit.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        void myProcessDumpRequest(CyOptions.CustomOption option, string tag, Dumper dumper)
        {
            string eld = Options.GetCustomArgValue(option);
            if (eld != null)
            {
                CyVeraMsg.UsedInternalOption(MsgMgr, ExecName, option.Argument, "");
                try
                {
                    using (TextWriter report = new StreamWriter(Options.DebugFileName(tag)))
                    {
                        dumper(report);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// For each IO box carrying an SIO reference, the out cell is placed on that box; it
        /// becomes FixedByUser if the reference was, otherwise FixedByAnalogPR. The in cell, when
        /// present, is marked FixedByAnalogPR without getting a location.
        /// </summary>
        void DoSioFixup()
        {
            CyP3Chip chip = Design.Chip as CyP3Chip;
            for (int p = 0; p < chip.Params.NumPorts; p++)
            {
                CyPkIOPort port = chip.GetPortAt(p);
                for (int b = 0; b < chip.Params.NumIoBoxesPerPort; b++)
                {
                    CyPkIOBox box = port.GetIo(b);
                    CyPkSIORef sioForm = box.Carrying as CyPkSIORef;
                    if (sioForm == null) continue;
                    CyPkIOCell sioOut;
                    CyPkIOCell sioIn;
                    CyInitialPlacer.GetSIOCells(sioForm, out sioOut, out sioIn);
                    sioOut.Location = box.Location;
                    sioOut.Carrier = box;
                    if (sioForm.FixedByUser)
                    {
                        sioOut.FixedByUser = true;
                    }
                    else
                    {
                        sioOut.FixedByAnalogPR = true;
                    }
                    if (sioIn != null)
                    {
                        sioIn.FixedByAnalogPR = true;
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first walk over paired placement constraints that adds the cell and every cell
        /// reachable from it to visited; the visited test before each recursive call stops cycles,
        /// and recursion depth grows with the length of a constraint chain.
        /// </summary>
        void PropagateThroughout(CySet<CyPkCell> visited, CyPkCell cell)
        {
            visited.Add(cell);
            if (cell.HasPairedPlacementConstraints)
            {
                foreach (CyPkPairedPlacementConstraint pppc in cell.PairedPlacementConstraints)
                {
                    if (!visited.Contains(pppc.GetOtherCell(cell)))
                    {
                        PropagateThroughout(visited, pppc.GetOtherCell(cell));
                    }
                }
            }
        }

        /// <summary>
        /// Linear search returning the first cell whose CompDef equals the given definition, or
        /// null when none does.
        /// </summary>
        static CyPkCell FindCell(CyCompDef type, IList<CyPkCell> list)
        {
            foreach (CyPkCell cell in list)
            {
                if (cell.CompDef == type)
                {
                    return cell;
                }
            }
            return null;
        }

        /// <summary>
        /// Before each routing attempt with the advanced pin placer, fixes what must not move: the
        /// IO cells attached to a USB cell, and every non-amux movable cell linked by paired
        /// placement constraints, directly or through others, to a movable FFB cell or to any fixed
        /// cell. Such cells get Fixed = ANALOGPR and move from the movable to the fixed list.
        /// </summary>
        void PinFixMovableFFBs ()
        {
            CyPkDesignMapped design = Design;

            CySet<CyPkCell> set = new CySet<CyPkCell>();

            // Special handling of USB cell - it might not be an analog constraint
            // but it must still interact properly with I/O carriers
            CyPkUsbCell usb = null;
            if (null == usb)
            {
                // The USB cell is looked for among the movable cells first, then among the fixed
                // ones.
                usb = FindCell(design.CompDefUsbCell, m_movableCells) as CyPkUsbCell;
            }
            if (null == usb)
            {
                usb = FindCell(design.CompDefUsbCell, m_fixedCells) as CyPkUsbCell;
            }
            if (null != usb)
            {
                CyPkIOCell s35usb1, s35usb2;
                // Each USB IO cell found is taken off the movable list and added to the fixed
                // list, without creating duplicates.
                CyInitialPlacer.GetUsbIOCells(usb, out s35usb1, out s35usb2);
                if (s35usb1 != null)
                {
                    if (m_movableCells.Contains(s35usb1))
                        m_movableCells.Remove(s35usb1);

                    if (!m_fixedCells.Contains(s35usb1))
                        m_fixedCells.Add(s35usb1);
                }
                if (s35usb2 != null)
                {
                    if (m_movableCells.Contains(s35usb2))
                        m_movableCells.Remove(s35usb2);

                    if (!m_fixedCells.Contains(s35usb2))
                        m_fixedCells.Add(s35usb2);
                }
            }

            foreach (CyPkCell c in m_movableCells)
            {
                if (c is CyPkFFBCell && !set.Contains(c))
                {
                    PropagateThroughout(set, c);
                }
            }
            foreach (CyPkCell c in m_fixedCells)
            {
                if (!set.Contains(c))
                {
                    PropagateThroughout(set, c);
                }
            }

            // FindAll builds a separate list first, so removing from m_movableCells inside ForEach
            // does not alter a collection being iterated.
            var setL = set.GetInternalVectorRepresentation();
            setL.FindAll(cell => !(cell is CyPkAmuxCell) && MovableCells.Contains(cell))
                .ForEach(swap =>
                             {
                                 swap.Fixed = CyPkCell.FixedBys.ANALOGPR;
                                 m_movableCells.Remove(swap);
                                 m_fixedCells.Add(swap);
                             });
        }

        /// <summary>
        /// Strips everything flagged IsAdvancedVirtual: first from net routes, node edge lists and
        /// edge node lists, then from the graph's own node and edge lists, so no real item keeps a
        /// reference to a removed one. The cell-to-virtual map is cleared, but recorded
        /// virtual-to-real pairs are kept.
        /// </summary>
        void RemoveVirtualElements()
        {
            foreach (CyVeraNet net in NetMgr.AllNets)
            {
                if (net.Route != null)
                {
                    net.Route.RemoveAll(item => IsItemVirtual(item));
                }
            }
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n in m_myARG.Nodes)
            {
                n.Edges.RemoveAll(item => IsItemVirtual(item));
            }
            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> e in m_myARG.Edges)
            {
                e.Nodes.RemoveAll(item => IsItemVirtual(item));
            }
            m_myARG.Nodes.RemoveAll(item => IsItemVirtual(item));
            m_myARG.Edges.RemoveAll(item => IsItemVirtual(item));
            m_pinCellToVirtual.Clear();
        }

        /// <summary>
        /// Moves every SIO IO cell from the movable to the fixed list with Fixed = INITIALANALOGPR.
        /// The loop runs backwards so RemoveAt does not shift unvisited entries: for [a, sio, b] it
        /// visits b, then removes sio at index 1, then visits a.
        /// </summary>
        void FixPortConstrainedCells()
        {
            for (int i = MovableCells.Count - 1; i >= 0; --i)
            {
                CyPkIOCell ioc = MovableCells[i] as CyPkIOCell;
                if (ioc != null && ioc.IsSIO)
                {
                    MovableCells.RemoveAt(i);
                    FixedCells.Add(ioc);
                    ioc.Fixed = CyPkCell.FixedBys.INITIALANALOGPR;
                }
            }
        }

        /// <summary>
        /// True as soon as any movable cell uses the design's IO-cell definition.
        /// </summary>
        bool IsAnyMovableIO()
        {
            CyPkDesignMapped design = Design;
            foreach (CyPkCell C in MovableCells)
            {
                if (C.CompDef == design.CompDefIOCell)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Lets the router choose pins: each movable IO cell is taken off its box and represented
        /// by a virtual node ("vio_n_" plus a running index) flagged IsAdvancedVirtual and
        /// IsHardBarrier, and its analog net is moved from the old box node to that node. Virtual
        /// edges then join the node to the terminal node of each candidate box. RecordPinPlacement
        /// later turns the router's choice into a real placement, and RemoveVirtualElements takes
        /// the virtual items out again.
        /// </summary>
        void PinAugmentRoutingGraph()
        {
            int i = 0;

            CyPkDesignMapped design = Design;

            // Leftovers from the previous attempt are removed first, so the map and graph hold
            // only this attempt's virtual items.
            RemoveVirtualElements();

            Dictionary<CyPkIOBox, CyPkIOCell> boxToBuf = new Dictionary<CyPkIOBox, CyPkIOCell>();
            foreach (CyPkCell c in MovableCells)
            {
                if (c.CompDef == design.CompDefIOCell)
                {
                    // Precondition: every movable IO cell sits on a distinct, non-null CyPkIOBox;
                    // otherwise Dictionary.Add throws.
                    boxToBuf.Add((c.Carrier as CyPkIOBox), (c as CyPkIOCell));
                    c.Carrier = null;
                }
            }

            Dictionary<CyPkCell, int> connections = new Dictionary<CyPkCell, int>();

            foreach (KeyValuePair<CyPkIOBox, CyPkIOCell> pair in boxToBuf)
            {
                CyP3IOBox p3box = pair.Key as CyP3IOBox;
                CyPkIOCell io = pair.Value;

                // A temporary ASP node and edge act as the mux group shared by this cell's virtual
                // edges; its edge list holds null placeholders, one for the node itself and one
                // per candidate edge.
                CyAspEdgeData aspE = new CyAspEdgeData("fake_tmp_edge");
                CyAspNodeData aspN = new CyAspNodeData("fake_tmp_node", null, CyAspNodeData.CyAspNodeDataType.MuxGroup, aspE, CyAspNodeData.ImpedanceValues.Unknown, 1.0);
                CyHGraphNode<CyAspNodeData, CyAspEdgeData> tmpMN = MyASP.AddNode(aspN);

                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n = MyARG.AddNode(new CyVeraNodeData(string.Format("{0}_{1}", "vio_n", i), aspN));
                n.Data.IsAdvancedVirtual = true;
                n.Data.IsHardBarrier = true;

                // Only cells with an analog terminal have a net to move; the others still get a
                // virtual node and candidate edges.
                if (io.AnalogTerminal != null)
                {                    
                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> oldn = p3box.GetVeraNode(io.MyCompDef.AnalogTerminal.Name);
                    CyVeraNet net = NetMgr.GetNet(io.AnalogTerminal);
                    net.Nodes.Remove(oldn);
                    net.Nodes.Add(n);
                }

                io.Carrier = null;
                io.Location = null;

                m_pinCellToVirtual.Add(io, n);

                tmpMN.Edges.Add(null);  //this pigeonhole will be stashed for deletion later to maintain mux group integrity
                connections.Add(io, 0);

                // Candidate boxes come from the box mapper in linear order with the basic filter.
                // With port-wide constraints a box is accepted only on the cell's original port,
                // or on another port that PortHasSameRestrictions finds equally restricted.
                foreach(CyP3IOBox databox in BoxMapper.EnumerateBoxes(io, CyBoxMapper.Order.Linear, CyBoxMapper.Filter.Basic))
                {
                    bool ok = true;
                    if (CyInitialPlacer.HasPortWideConstraints(io))
                    {
                        ok = databox.Location.PortId == p3box.Location.PortId;
                        if (!ok)
                        {
                            ok = CyInitialPlacer.PortHasSameRestrictions(io, boxToBuf, databox.Location.PortId);
                        }
                    }
                    
                    if (ok)
                    {
                        CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> targetNode = databox.GetVeraNode(io.MyCompDef.AnalogTerminal.Name);
                        // The real edge of the candidate terminal has its not-valid reason reset
                        // to None, which clears any earlier USER_DISALLOW; PinReworkAllWires runs
                        // after this step and sets USER_DISALLOW again on the real edges of empty
                        // boxes.
                        CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> oldEdge = targetNode.Edges[0];
                        oldEdge.Data.SetIsNotValidForRoute(CyVeraNotValidForRouteReason.None);
                        tmpMN.Edges.Add(null);  //this pigeonhole will be stashed for deletion later to maintain mux group integrity
                        // The virtual edge reuses the real edge's ASP edge data and joins the
                        // candidate terminal node to the virtual node; its name combines the real
                        // edge name and the cell index.
                        CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> e = MyARG.AddEdge(new CyVeraEdgeData(string.Format("{0}_{1}_{2}",
                            "vio_e", oldEdge.Data.Name, i), oldEdge.Data.AspEdgeData), targetNode, n);
                        e.Data.MuxNode = tmpMN;
                        e.Data.BirthParent = n.Data.AspNodeData;
                        e.Data.IsAdvancedVirtual = true;
                        // Counts the candidate edges made for this cell, which decides its place
                        // in the sort below.
                        connections[io]++;
                    }
                }
                ++i;
            }

            // Put the movable cells in ascending order of connections. In other words, the cell that goes to no ios will be failed first.
            {
                // IO cells sort after all non-IO cells, and among themselves by ascending
                // candidate count: non-IO cells, then an IO cell with 0 candidates, then one with
                // 3. List.Sort is not stable, so non-IO cells may change their relative order.
                List<CyPkCell> al = new List<CyPkCell>(MovableCells);
                al.Sort(
                    delegate(CyPkCell x, CyPkCell y)
                    {
                        if (x is CyPkIOCell)
                        {
                            return y is CyPkIOCell ? connections[x].CompareTo(connections[y]) : 1;
                        }
                        if (y is CyPkIOCell)
                        {
                            return -1;
                        }
                        return 0;
                    }
                 );
                m_movableCells = al;
            }
        }

        /// <summary>
        /// After a routing attempt, places each movable IO cell with an analog terminal on the real
        /// box the router recorded for its virtual node, adding that box node to the net's route if
        /// missing; a box already carrying a cell is left alone. Virtual items are then stripped
        /// from all routes, and any movable IO cell still without a carrier gets the best
        /// unoccupied box from the box mapper.
        /// </summary>
        void RecordPinPlacement()
        {
            CyPkDesignMapped design = Design;

            foreach (CyPkCell c in MovableCells)
            {
                if (c.CompDef == design.CompDefIOCell && (c as CyPkIOCell).AnalogTerminal != null)
                {
                    CyPkIOCell io = c as CyPkIOCell;
                    CyVeraNet net = NetMgr.GetNet(io.AnalogTerminal);
                    if (m_pinCellToVirtual.ContainsKey(c))
                    {
                        CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> virt = m_pinCellToVirtual[c];
                        if (m_pinVirtualToReal.ContainsKey(virt))
                        {
                            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> real = m_pinVirtualToReal[virt];
                            if (!net.Route.Contains(real))
                                net.Route.Add(real);
                            CyPkIOBox box = real.Data.Box as CyPkIOBox;
                            // The carrying check keeps two cells off one box; a cell skipped here
                            // is placed by the fallback loop below.
                            if (!box.IsCarryingCell)
                            {
                                io.Carrier = box;
                                io.Location = box.Location;
                            }
                        }
                    }
                }
            }
            foreach (CyVeraNet net in NetMgr.AllNets)
            {
                if (net.Route != null)
                {
                    net.Route.RemoveAll(item => IsItemVirtual(item));
                }
            }

            foreach (CyPkCell c in MovableCells)
            {
                if (c.CompDef == design.CompDefIOCell && c.Carrier == null)
                {
                    CyPkIOCell pkio = c as CyPkIOCell;
                    CyBox box = BoxMapper.ChooseBestUnoccupied(c);
                    pkio.Carrier = box;
                    pkio.Location = (CyPkLocation)box.Location;
                }
            }
        }

        /// <summary>
        /// Sets GPIOWire on every non-virtual ARG edge that touches a node whose box is an IO box
        /// with an IO-box location. HandleUnwantedTrackJumping reads these flags to see whether a
        /// route passes through another IO box.
        /// </summary>
        public void MarkGpioWires()
        {
            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in MyARG.Edges)
            {
                if (edge.Data.IsAdvancedVirtual)
                {
                    continue;
                }
                foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in edge.Nodes)
                {
                    if (node.Data.Box is CyPkIOBox)
                    {
                        CyPkIOBoxLocation pkloc = node.Data.Box.Location as CyPkIOBoxLocation;
                        if (pkloc != null)
                        {
                            edge.Data.GPIOWire = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears GPIOWire on the same edges that MarkGpioWires sets it on.
        /// </summary>
        public void UnMarkGpioWires()
        {
            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in MyARG.Edges)
            {
                if (edge.Data.IsAdvancedVirtual)
                {
                    continue;
                }
                foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in edge.Nodes)
                {
                    if (node.Data.Box is CyPkIOBox)
                    {
                        CyPkIOBoxLocation pkloc = node.Data.Box.Location as CyPkIOBoxLocation;
                        if (pkloc != null)
                        {
                            edge.Data.GPIOWire = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when unused bonded IOs are disallowed, the advanced pin placer is on and the
        /// net has a signal with targets. With lockgpio true it collects the IO locations carrying
        /// the net's own targets into boxes and, if the route uses a GPIO wire through an IO box
        /// outside that list, blocks with USER_DISALLOW every edge touching another empty IO box,
        /// sets SelectiveLock and returns true. With lockgpio false it lifts that block for the
        /// boxes list passed in and clears SelectiveLock. Every other case returns false, so
        /// callers pass back the list from the locking call.
        /// </summary>
        public bool HandleUnwantedTrackJumping(CyVeraNet net, bool lockgpio,
                                               ref List<CyPkIOBoxLocation> boxes)
        {
            bool ret = false;
            CySystemModel sysModel = Design.DB.DWRMgr.GetResourceModel<CySystemModel>(CyResourceType.CY_SYSTEM_RESOURCE_TYPE);
            CyUnusedBondedIOsOption used_ios = sysModel.GetUnusedBondedIosOptions();
            if (used_ios != CyUnusedBondedIOsOption.DISALLOW)
            {
                return false;
            }

            if (UseAdvancedPinPlacer == false)
            {
                return false;
            }

            if (net.Signal == null)
            {
                return false;
            }
            if (net.Signal.Targets.Count == 0)
            {
                return false;
            }

            if (lockgpio)
            {
                boxes = new List<CyPkIOBoxLocation>();
                foreach (CyPort p in net.Signal.Targets)
                {
                    if (p.Comp != null && p.Comp.Carrier is CyPkIOBox)
                    {
                        CyPkIOBoxLocation loc = p.Comp.Carrier.Location as CyPkIOBoxLocation;
                        if (loc != null && !boxes.Contains(loc))
                        {
                            boxes.Add(loc);
                        }
                    }
                }
                // A net with no targets on IO boxes has no pins to keep to, so nothing is blocked.
                if (boxes.Count == 0)
                {
                    return false;
                }
                
                foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in net.Route.Edges)
                {
                    if (edge.Data.GPIOWire)
                    {
                        foreach (var node in edge.Nodes)
                        {
                            if (node.Data.Box is CyPkIOBox)
                            {
                                CyPkIOBoxLocation loc = node.Data.Box.Location as CyPkIOBoxLocation;
                                if (!boxes.Contains(loc))
                                {
                                    ret = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (ret)
                    {
                        break;
                    }
                }
                // The route stays within the net's own pins, so no blocking is needed.
                if (!ret)
                {
                    return false;
                }

                // Disallow locked pins being used by other nets
                foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in MyARG.Edges)
                {
                    foreach (var node in edge.Nodes)
                    {
                        if (node.Data.Box is CyPkIOBox && node.Data.Box.Carrying == null)
                        {
                            CyPkIOBoxLocation loc = node.Data.Box.Location as CyPkIOBoxLocation;
                            if (!boxes.Contains(loc))
                            {
                                edge.Data.SetIsNotValidForRoute(edge.Data.NotValidForRouteReason |
                                    CyVeraNotValidForRouteReason.USER_DISALLOW);
                            }
                        }
                    }
                }

                SelectiveLock = true;
                return true;
            }

            if (! lockgpio)
            {
                // Re allow locked pins being used by other nets
                foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in MyARG.Edges)
                {
                    foreach (var node in edge.Nodes)
                    {
                        if (node.Data.Box is CyPkIOBox && node.Data.Box.Carrying == null)
                        {
                            CyPkIOBoxLocation loc = node.Data.Box.Location as CyPkIOBoxLocation;
                            if (!boxes.Contains(loc))
                            {
                                edge.Data.SetIsNotValidForRoute(edge.Data.NotValidForRouteReason &
                                    ~CyVeraNotValidForRouteReason.USER_DISALLOW);
                            }
                        }
                    }
                }
                SelectiveLock = false;
            }
            return false;
        }

        /// <summary>
        /// Does nothing under a selective lock or when pinRemainingUndiscovered is false. When
        /// unused bonded IOs are disallowed it lifts USER_DISALLOW from every edge touching an IO
        /// box, occupied or not; otherwise it undoes the 1000 cost bump PinLockAllWires placed on
        /// edges, taking 1001 back to 1.
        /// </summary>
        public void PinUnlockAllWires(bool pinRemainingUndiscovered)
        {
            if (SelectiveLock) return;

            CySystemModel sysModel = Design.DB.DWRMgr.GetResourceModel<CySystemModel>(CyResourceType.CY_SYSTEM_RESOURCE_TYPE);
            CyUnusedBondedIOsOption used_ios = sysModel.GetUnusedBondedIosOptions();

            if (pinRemainingUndiscovered)
            {
                if (used_ios == CyUnusedBondedIOsOption.DISALLOW)
                {
                    // we know pins can be removed - unlimited in this case.

                    // Re allow locked pins being used by other nets
                    foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in MyARG.Edges)
                    {
                        foreach (var node in edge.Nodes)
                        {
                            if (node.Data.Box is CyPkIOBox)
                            {
                                    edge.Data.SetIsNotValidForRoute(edge.Data.NotValidForRouteReason &
                                        ~CyVeraNotValidForRouteReason.USER_DISALLOW); 
                            }
                        }
                    }
                }
                else
                {
                    // we are limited in how much we can remove, start with onest with lowest wire cost and allow a few
                    foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in MyARG.Edges)
                    {
                        if(edge.Data.IsGPIOWireCostBumped)  // remove all such post pcv3 changes, max pin removal
                        {
                            edge.Data.WireCost -= 1000;
                            edge.Data.IsGPIOWireCostBumped = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing under a selective lock. When unused bonded IOs are disallowed, every edge
        /// touching an empty IO box gets USER_DISALLOW; otherwise such an edge gets 1000 added to
        /// its wire cost, so 1 becomes 1001. The IsGPIOWireCostBumped flag and the break keep an
        /// edge from being bumped twice, whether it touches several empty boxes or the method is
        /// called again.
        /// </summary>
        public void PinLockAllWires()
        {
            if (SelectiveLock) return;

            CySystemModel sysModel = Design.DB.DWRMgr.GetResourceModel<CySystemModel>(CyResourceType.CY_SYSTEM_RESOURCE_TYPE);
            CyUnusedBondedIOsOption used_ios = sysModel.GetUnusedBondedIosOptions();
            
            if (used_ios == CyUnusedBondedIOsOption.DISALLOW)
            {
                foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in MyARG.Edges)
                {
                    foreach (var node in edge.Nodes)
                    {
                        if (node.Data.Box is CyPkIOBox && node.Data.Box.Carrying == null)
                        {
                            edge.Data.SetIsNotValidForRoute(edge.Data.NotValidForRouteReason | CyVeraNotValidForRouteReason.USER_DISALLOW);
                        }
                    }
                }
            }
            else
            {
                foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in MyARG.Edges)
                {
                    foreach (var node in edge.Nodes)
                    {
                        // we are limited in how much we can add, start with onest with lowest wire cost and add one

                        if (node.Data.Box is CyPkIOBox && node.Data.Box.Carrying == null && !edge.Data.IsGPIOWireCostBumped)
                        {
                            edge.Data.WireCost += 1000;
                            edge.Data.IsGPIOWireCostBumped = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when unused bonded IOs are disallowed. It first lifts USER_DISALLOW from edges
        /// whose reason is exactly that flag; an edge with USER_DISALLOW combined with another
        /// reason fails the equality test and keeps it. It then sets USER_DISALLOW on every
        /// non-virtual edge of nodes on empty IO boxes, leaving the virtual candidate edges usable.
        /// </summary>
        private void PinReworkAllWires()
        {
            CySystemModel sysModel = Design.DB.DWRMgr.GetResourceModel<CySystemModel>(CyResourceType.CY_SYSTEM_RESOURCE_TYPE);
            CyUnusedBondedIOsOption used_ios = sysModel.GetUnusedBondedIosOptions();
            if(used_ios == CyUnusedBondedIOsOption.DISALLOW)
            {
                foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in MyARG.Edges)
                {
                    if(!edge.Data.IsValidForRoute)
                    {
                        if(edge.Data.NotValidForRouteReason == CyVeraNotValidForRouteReason.USER_DISALLOW)
                        {
                            CyVeraNotValidForRouteReason r = edge.Data.NotValidForRouteReason & ~(CyVeraNotValidForRouteReason.USER_DISALLOW);
                            edge.Data.SetIsNotValidForRoute(r);
                        }
                    }
                }
                foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in MyARG.Nodes)
                {
                    if (node.Data.Box is CyPkIOBox && node.Data.Box.Carrying == null)
                    {
                        foreach (var edge in node.Edges)
                        {
                            if (!edge.Data.IsAdvancedVirtual)
                            {
                                CyVeraNotValidForRouteReason r = edge.Data.NotValidForRouteReason | CyVeraNotValidForRouteReason.USER_DISALLOW;
                                edge.Data.SetIsNotValidForRoute(r);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A later record for the same virtual node overwrites the earlier one.
        /// </summary>
        public void PinRecordPlacement(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> virt, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> real)
        {
            m_pinVirtualToReal[virt] = real;
        }

        public void PinLockGPIO(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> real)
        {
            m_gpiosLockedByRouter.Add(real);
        }
        /// <summary>
        /// Takes the virtual node and unlocks the real node recorded for it; with no recorded
        /// placement nothing happens.
        /// </summary>
        public void PinUnlockGPIO(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> virt)
        {
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> real;
            if (m_pinVirtualToReal.TryGetValue(virt, out real))
            {
                m_gpiosLockedByRouter.Remove(real);
            }
        }

        public bool IsGPIOLocked(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> real)
        {
            return m_gpiosLockedByRouter.Contains(real);
        }

        /// <summary>
        /// Precondition: the item is a Vera node or edge; anything else falls to the edge branch
        /// with a null reference.
        /// </summary>
        static bool IsItemVirtual(CyGraphComponent item)
        {
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n = item as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
            if (n != null)
            {
                return n.Data.IsAdvancedVirtual;
            }
            CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> e = item as CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>;
            return e.Data.IsAdvancedVirtual;
        }

        /// <summary>
        /// Runs one phase and returns false on failure. Designs on other chips return true for
        /// every phase without doing anything. Initialization happens on the first call of any
        /// phase, timing lines are printed at verbose level 3 or more, and unknown phases return
        /// false.
        /// </summary>
        public bool MakeItSo (CyVeraPhase phase)
        {
            bool ret = false;

            if (! (Design.Chip is CyP3Chip))
            {
                return true;
            }

            CyProfTimer timer = new CyProfTimer();
            bool isTimingNeeded = Options.VerboseLevel >= 3;

            InitializeIfNeeded();

            switch (phase)
            {
                case CyVeraPhase.PLACER:
                case CyVeraPhase.PLACER_INITIAL:
                    if (IsDesignInvalid)
                    {
                        return false;
                    }

                    // Clears AnalogTrackJump burns left by an earlier POSTPROCESS, so a new
                    // placement sees those boxes as free again.
                    UnburnTrackJumpPins();

                    // Initial.
                    timer.Start("Initial placement");
                    ret = m_initialPlacer.RunInitialPlacer(Report);
                    timer.Stop(isTimingNeeded);
                    if (!ret)
                    {
                        return false;
                    }

                    // after initial placement we know what interfaces to mux bus are needed
                    NetMgr.UpdateAfterPlacement();
                    // Each step can invalidate the design, so the flag is checked after every one.
                    if (IsDesignInvalid)
                    {
                        return false;
                    }

                    // fb mux, opamp outptr, sar mux.
                    NetMgr.DoInitialPlacementSpecialHandling();
                    if (IsDesignInvalid)
                    {
                        return false;
                    }

                    // Superroute constraints are read only after the net manager has been updated
                    // for the initial placement and its special handling.
                    ReadFixedUltraNets();
                    if (IsDesignInvalid)
                    {
                        return false;
                    }
                
                    // Do optimization.
                    if (phase != CyVeraPhase.PLACER_INITIAL)
                    {
                        timer.Start("Placement improvement iteration 0");

                        // configure placer for initial launch
                        m_placer.AllowBlockFixedFunction = GetVeraParam<bool>(CyP3FitOptions.FT_VERA_ALLOW_BLOCK_FF, false);
                        m_placer.MaxMovesPerTempChange = GetVeraParam(CyP3FitOptions.FT_VERA_MAX_MOVES_PER_TEMP_CAHNGE, 10);
                        m_placer.TempDecay = GetVeraParam(CyP3FitOptions.FT_VERA_TEMP_DECAY, 0.0);
                        
                        ret = m_placer.RunAnnealer();
                
                        timer.Stop(isTimingNeeded);
                        if (!ret)
                        {
                            return false;
                        }
                    }

                    // The listing appears only in verbose mode.
                    PrintWiresNotValidForRoute ();
                    break;

                case CyVeraPhase.ROUTER:
                case CyVeraPhase.ROUTER_INITIAL:
                    if (IsDesignInvalid)
                    {
                        return false;
                    }

                    const int MaxIterations = PLACE_ROUTE_LIMIT; 
                    bool oldPin = UseAdvancedPinPlacer;
                    // Without movable IO cells there is nothing for the pin placer to choose, so
                    // it is turned off for this phase; the old value is restored after the loop
                    // whether routing succeeded or not.
                    if (IsAnyMovableIO() == false)
                    {
                        UseAdvancedPinPlacer = false;
                    }

                    for (int i = 0; i<MaxIterations; ++i)
                    {
                        if (i > 0)
                        {
                            // ROUTER_INITIAL gets a single routing attempt and fails instead of
                            // re-placing.
                            if (phase == CyVeraPhase.ROUTER_INITIAL)
                            {
                                return false;
                            }
                            // Later attempts anneal with slower cooling: 0.95 at attempt 1, 0.9525
                            // at attempt 2, up to 0.96 at attempt 5; they also default to allowing
                            // fixed-function blocking and 15 moves per temperature change.
                            double temp_decay = 0.95 + ((i - 1) * 0.0025);

                            m_placer.AllowBlockFixedFunction = GetVeraParam(CyP3FitOptions.FT_VERA_ALLOW_BLOCK_FF, true);
                            m_placer.MaxMovesPerTempChange = GetVeraParam(CyP3FitOptions.FT_VERA_MAX_MOVES_PER_TEMP_CAHNGE, 15);
                            m_placer.TempDecay = GetVeraParam(CyP3FitOptions.FT_VERA_TEMP_DECAY, temp_decay);

                            CyVeraMsg.PlacerImprove(MsgMgr, ExecName);
                            timer.Start("Placement improvement iteration " + i);
                            ret = m_placer.RunAnnealer();
                            timer.Stop(isTimingNeeded);

                            // A failed annealer ends the loop with ret false, which leads to the
                            // unable-to-route message.
                            if (!ret) break;
                        }

                        if (UseAdvancedPinPlacer)
                        {
                            // Order matters: FFB-linked and SIO cells are fixed before the graph
                            // is augmented, so they get no virtual pin nodes; GPIO wires are
                            // unmarked and re-marked only on the first attempt; PinReworkAllWires
                            // follows PinAugmentRoutingGraph because the augment step resets the
                            // not-valid reason of candidate edges.
                            PinFixMovableFFBs();
                            if (i == 0) UnMarkGpioWires();  // wires marked during last iteration
                            FixPortConstrainedCells();       // move port constrained IO's to fixed cells
                            PinAugmentRoutingGraph();
                            if (i == 0) MarkGpioWires();
                            PinReworkAllWires();
                        }

                        timer.Start("Routing iteration " + i);
                        // The router always gets the ROUTER phase, even for ROUTER_INITIAL, plus
                        // the attempt index.
                        ret = Router.DoRoutes(CyVeraPhase.ROUTER, i);
                        timer.Stop(isTimingNeeded);

                        // Runs after every attempt, successful or not, so the next attempt starts
                        // from real placements and a graph without virtual items.
                        if ( UseAdvancedPinPlacer )
                        {
                            RecordPinPlacement();                               // move stowed virtual to last mile gpio wire
                            RemoveVirtualElements();                            // so we may stow and find it again
                        }

                        // The loop ends at the first successful route; otherwise it runs
                        // PLACE_ROUTE_LIMIT times.
                        if (ret) break;
                    }

                    // 1. Gather sar_ext_vref connections after routing is complete
                    // 2. If VDDA is used in analog signal, analog connections 
                    // needs to be shared with connection from SarExtVref
                    // 3. SarExtVref can be shared with Vdda if it is only used
                    // in Vbg.
                    NetMgr.GatherSarVddaConnectionInfo();
                    UseAdvancedPinPlacer = oldPin;

                    if (! ret)
                    {
                        // give up
                        CyVeraMsg.UnableToRoute(MsgMgr, ExecName);
                        return false;
                    }

                    break;

                case CyVeraPhase.NETLIST_GEN:
                    // Netlist generation depends only on FT_SPICE and is not skipped for an
                    // invalid design.
                    if (Options.IsCustomArgSet(CyP3FitOptions.FT_SPICE))
                    {
                        timer.Start("analog netlistGen");
                        m_netlistGen.GenerateAll();
                        timer.Stop(isTimingNeeded);
                    }
                    break;

                case CyVeraPhase.CODE_GEN:
                    if (IsDesignInvalid)
                    {
                        return false;
                    }

                    string codeGenArg = Options.GetCustomArgValue(CyP3FitOptions.FT_VERA_CODE_GEN);

                    // Code generation runs unless the option is exactly "disable"; an unset option
                    // also lets it run.
                    if (null == codeGenArg || codeGenArg != "disable")
                    {
                        timer.Start("analog codeGen");
                        m_codeGen.GenerateAll(m_netMgr);
                        timer.Stop(isTimingNeeded);
                    }
                    break;

                case CyVeraPhase.POSTPROCESS:
                    // Post-processing order: SIO out cells are placed first, then boxes used by
                    // routes but carrying no cell are burned for track jumping, then AnalogAbuf
                    // and UsbEnabled burns are lifted from boxes that carry a cell, and finally
                    // the cell consistency check decides the result.
                    timer.Start("analog postProcess");
                    DoSioFixup();
                    BurnTrackJumpPins();
                    UnburnUserPins();
                    bool ok = CheckCellConsistency();
                    timer.Stop(isTimingNeeded);
                    if (!ok) return false;

                    break;

                default:
                    return false;
            }

            return true;
        }

        // extensively memoized find operation
        CyGraphComponent find(string s)
        {
 
            // Looks up an ARG node or edge by ADVent name, ignoring case and surrounding space
            // characters (only ' ' is trimmed), and returns null when absent. The dictionary holds
            // only items whose ADVent is not open; nodes are entered before edges and the first
            // entry for a name wins, so a node shadows an edge of the same name. Example: " Foo "
            // finds the item named "foo".
            if (m_ADVentNameDictionary == null)
            {
                m_ADVentNameDictionary = new CyDictionary<string,CyGraphComponent>();
                foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n in m_myARG.Nodes)
                {
                    if (!n.Data.IsADVentOpen && !m_ADVentNameDictionary.ContainsKey (n.Data.ADVentName.ToLower()))
                    {
                        m_ADVentNameDictionary[n.Data.ADVentName.ToLower()] = n;
                    }
                }
                foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> e in m_myARG.Edges)
                {
                    if (!e.Data.IsADVentOpen && !m_ADVentNameDictionary.ContainsKey(e.Data.ADVentName.ToLower()))
                    {
                        // edges joining a node to its paired node are left out
                        if (e.Nodes.Count != 2
                            || e.Nodes[0].Data.PairedNode != e.Nodes[1])
                        {
                            m_ADVentNameDictionary[e.Data.ADVentName.ToLower()] = e;
                        }
                    }
                }
            }
            // this step is done AFTER the dict build is complete to avoid a pointless hash push and pop
            s = s.Trim(new char[]{' '});
            CyGraphComponent isf;
            if (m_ADVentNameDictionary.TryGetValue(s.ToLower(), out isf))
                return isf;
            else
                return null;
        }

        /// <summary>
        /// Marks the node unless it is already visited or named in skipVisitingNodes, then spreads
        /// through its edges. Together with MarkVisitedEdge this floods from a constraint item
        /// across pass-thru chains and stops at block nodes and routing locations; the IsVisited
        /// checks end the mutual recursion on cycles.
        /// </summary>
        void MarkVisitedNode(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node, ICollection<string> skipVisitingNodes)
        {
            if(!node.Data.IsVisited && !skipVisitingNodes.Contains(node.Data.Name))
            {
                node.Data.IsVisited = true;
                foreach(CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in node.Edges)
                {
                    MarkVisitedEdge(edge, skipVisitingNodes);
                }
            }
        }
        
        /// <summary>
        /// Marks the edge and its block nodes (unless skipped) without going past them; only
        /// pass-thru nodes that are not routing locations carry the flood further.
        /// </summary>
        void MarkVisitedEdge(CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge, ICollection<string> skipVisitingNodes)
        {
            if(! edge.Data.IsVisited )
            {
                edge.Data.IsVisited = true;
                foreach(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> nd in edge.Nodes)
                {
                    if (nd.Data.IsBlock)
                    {
                        if (!skipVisitingNodes.Contains(nd.Data.Name))
                        {
                            nd.Data.IsVisited = true;
                        }
                    }
                    else if (nd.Data.IsPassThru && !nd.Data.IsRoutingLocation)
                    {
                        MarkVisitedNode(nd, skipVisitingNodes);
                    }
                }
            }
        }
        
        /// <summary>
        /// Flood fill that sets IsGathered on the start item and on every visited item connected to
        /// it through visited items, leaving other visited regions ungathered;
        /// CreateRouteFromConstraint uses that difference to split a constraint into segments.
        /// </summary>
        void MarkConnected(CyGraphComponent i)
        {
            CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge = i as CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>;
            if(edge != null)
            {
                if (edge.Data.IsGathered)
                {
                    return;
                }
                edge.Data.IsGathered = true;
                foreach(CyHGraphNode<CyVeraNodeData,CyVeraEdgeData> n in edge.Nodes)
                {
                    if(n.Data.IsVisited && ! n.Data.IsGathered)
                    {
                        MarkConnected(n);
                    }
                }
            }
            else
            {
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node =  i as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
                if (node.Data.IsGathered)
                {
                    return;
                }
                node.Data.IsGathered = true;
                foreach(CyHGraphEdge<CyVeraNodeData,CyVeraEdgeData> e in node.Edges)
                {
                    if(e.Data.IsVisited && ! e.Data.IsGathered)
                    {
                        MarkConnected(e);
                    }
                }
            }
        }
        
        /// <summary>
        /// Sets, rather than adds to, the wire cost of every edge in every segment of the locked
        /// route, giving 1000.
        /// </summary>
        static void InflateRouteCosts(CyVeraLockedRoute lockedRoute)
        {
            foreach(CyVeraRoute route in lockedRoute.RouteSegments)
            {
                foreach(CyHGraphEdge<CyVeraNodeData,CyVeraEdgeData> edge in route.GetUniqueEdges())
                {
                    edge.Data.WireCost = 1000;
                }
            }
        }

        /// <summary>
        /// Follows gathered neighbours depth first, clearing IsGathered on the way, and returns the
        /// first item with no further gathered neighbour, an end of the gathered region from which
        /// AddToRouteByDFS starts. Example: for a chain A-e1-B-e2-C started at B, it goes through
        /// e1 to A, finds nothing gathered beyond it and returns A.
        /// </summary>
        CyGraphComponent FindEndpoint(CyGraphComponent start)
        {
            CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge = start as CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>;
            if (edge != null)
            {
                edge.Data.IsGathered = false;
                foreach(CyHGraphNode<CyVeraNodeData,CyVeraEdgeData> node in edge.Nodes)
                {
                    if(node.Data.IsGathered)
                    {
                        CyGraphComponent found = FindEndpoint(node);
                        if (null != found) return found;
                        start = null;
                    }
                }
                return start;
            }
            else
            {
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = start as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
                node.Data.IsGathered = false;
                foreach(CyHGraphEdge<CyVeraNodeData,CyVeraEdgeData> edgex in node.Edges)
                {
                    if(edgex.Data.IsGathered)
                    {
                        CyGraphComponent found = FindEndpoint(edgex);
                        if (null != found) return found;
                        start = null;
                    }
                }
                return start;
            }
        }

        /// <summary>
        /// Appends the start item and then, depth first, every visited neighbour, clearing
        /// IsVisited and IsGathered as it goes, so each item enters the route once and in walk
        /// order from the endpoint.
        /// </summary>
        void AddToRouteByDFS(CyVeraRoute route, CyGraphComponent start)
        {
            CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge = start as CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>;
            if (edge != null)
            {
                route.Add(edge);
                edge.Data.IsVisited = false;
                edge.Data.IsGathered = false;
                foreach(CyHGraphNode<CyVeraNodeData,CyVeraEdgeData> nd in edge.Nodes)
                {
                    if(nd.Data.IsVisited)
                    {
                        AddToRouteByDFS(route, nd);
                    }
                }
            }
            else
            {
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = start as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
                route.Add(node);
                node.Data.IsVisited = false;
                node.Data.IsGathered = false;
                foreach(CyHGraphEdge<CyVeraNodeData,CyVeraEdgeData> e in node.Edges)
                {
                    if(e.Data.IsVisited)
                    {
                        AddToRouteByDFS(route, e);
                    }
                }
            }
        }
        
        /// <summary>
        /// Answers case-insensitively whether an ADVent name is on a fixed list of items that
        /// locked routes leave out unless KeepVrefsInLockedRoutes is set. The set is built on the
        /// first call and shared by all instances; the entry that appears twice in the list
        /// collapses to one in the HashSet.
        /// </summary>
        internal static bool IsNotValidForLockedRoute(string advName)
        {
            if (m_ItemsNotSupportedInLockedRoutes == null)
            {
                string[] its = {
                                 "common_vref_1024",
                                 "sc_0_bgref",
                                 "sc_0_bgref_x_sc_0_vin",
                                 "sc_0_bgref_x_sc_0_vref",
                                 "sc_1_bgref",
                                 "sc_1_bgref_x_sc_1_vin",
                                 "sc_1_bgref_x_sc_1_vref",
                                 "sc_2_bgref",
                                 "sc_2_bgref_x_sc_2_vin",
                                 "sc_2_bgref_x_sc_2_vref",
                                 "sc_3_bgref",
                                 "sc_3_bgref_x_sc_3_vin",
                                 "sc_3_bgref_x_sc_3_vref",
                                 "comp_02_vref_1024",
                                 "comp_0_vminus_x_comp_02_vref_1024",
                                 "comp_02_vref_1024_x_comp_2_vminus",
                                 "comp_0_vminus_x_comp_vref_vdda_0256",
                                 "comp_2_vminus_x_comp_vref_vdda_0256",
                                 "comp_13_vref_1024",
                                 "comp_1_vminus_x_comp_13_vref_1024",
                                 "comp_13_vref_1024_x_comp_3_vminus",
                                 "comp_1_vminus_x_comp_vref_vdda_0256",
                                 "comp_3_vminus_x_comp_vref_vdda_0256",
                                 "comp_vref_vdda_0256_x_vref_cmp1_0256",
                                 "comp_vref_vdda_x_Vdda/2",
                                 "sar_0_vref_1024",
                                 "sar_0_vref_x_sar_0_vref_1024",
                                 "sar_0_vref_12",
                                 "sar_0_vref_x_sar_0_vref_12",
                                 "sar_1_vref_1024",
                                 "sar_1_vref_x_sar_1_vref_1024",
                                 "sar_1_vref_12",
                                 "sar_1_vref_x_sar_1_vref_12",
                                 "capsense_0_vref_1024",
                                 "capsense_1_vref_1024",
                                 "opamp_02_vref_1024",
                                 "opamp_13_vref_1024",
                                 "p0_4_exvref",
                                 "p3_2_exvref",
                                 "sar_0_vref",
                                 "sar_1_vref",
                                 "vref_cmp1_0256",
                                 "comp_vref_vdda_0256",
                                 "comp_vref_vdda",
                                 "common_vref_1024",
                                 "common_vssa",
                                 "dsm_0_vref_vssa",
                                 "dsm_0_vminus_x_dsm_0_vref_vssa",
                                 "pin_vdda",
                                 "agl3_x_pin_vdda",
                                 "pin_vddd",
                                 "agl3_x_pin_vddd",
                                 "vdda/2",
                                };
                m_ItemsNotSupportedInLockedRoutes = new HashSet<string>();
                for(int j = 0; j < its.Length; ++ j)
                {
                    m_ItemsNotSupportedInLockedRoutes.Add(its[j].ToLower());
                }
            }
            return m_ItemsNotSupportedInLockedRoutes.Contains(advName.ToLower());
        }
        
        /// <summary>
        /// Builds a locked route from a comma-separated list of ADVent names. An unknown name
        /// reports an error, marks the design invalid and returns null, and names on the not-valid
        /// list are dropped unless vrefs are kept. Found nodes (with their paired nodes) and edges
        /// seed the visited flood, which is then split into connected regions, each becoming one
        /// route segment; so a constraint that is not one connected path yields several segments.
        /// Block nodes reached go into foundTargets, and graph flags are cleaned before returning.
        /// </summary>
        CyVeraLockedRoute CreateRouteFromConstraint(string constraint, string netName, CyVeraHNodeList foundTargets,
                                                    CyVeraHNodeList wantedTargets, CyVeraMux mux, int arm)
        {
            char[] split = {','};
            CyGraphComponent start = null;
            HashSet<string> soleExclusions = new HashSet<string>();
            // Three names are kept out of the flood unless one of them is among the wanted
            // targets; only the first such match is re-allowed.
            soleExclusions.Add("dsm0extvssa");
            soleExclusions.Add("dsm0expin1");
            soleExclusions.Add("dsm0expin2");
            if(null != wantedTargets)
            {
                foreach(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n in wantedTargets)
                {
                    if(soleExclusions.Contains(n.Data.Name))
                    {
                        soleExclusions.Remove(n.Data.Name);
                        break;
                    }
                }
            }
            // An empty constraint with exactly one wanted target means the arm connects straight
            // to that target, so the route is that single node; with any other count it returns
            // null.
            if (constraint == "")
            {
                if (wantedTargets.Count == 1)
                {
                    // mux arm connectd directly to IO
                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n = wantedTargets[0];
                    CyVeraRoute route = new CyVeraRoute();
                    route.Add(n);
                    foundTargets.Add(n);
                    CyVeraLockedRoute result = new CyVeraLockedRoute();
                    result.AddSegment(route);
                    return result;
                }
                return null;  // constraint "" means a route that should not exist
            }
            foreach(string s in constraint.Split(split))
            {
                CyGraphComponent item = find(s);
                if(item==null)
                {
                    CyApp app = CyApp.GetCurrentApp();
                    CyVeraMsg.UnknownItemInLockedRoute(CyFitter.DsFitMsgMgr, app.ExecutableName, netName, s);
                    IsDesignInvalid = true;
                    return null;
                }
                if( ! KeepVrefsInLockedRoutes && IsNotValidForLockedRoute(s))
                {
                    continue;
                }
                // The first kept item starts the segment search.
                if(start==null)
                {
                    start = item;
                }
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n = item as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
                if(null != n)
                {
                    if(! soleExclusions.Contains(n.Data.Name))
                    {
                        MarkVisitedNode(n, soleExclusions);
                        if(null != n.Data.PairedNode)
                        {
                            MarkVisitedNode(n.Data.PairedNode, soleExclusions);
                        }
                    }
                }
                else
                {
                    MarkVisitedEdge(item as CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>, soleExclusions);
                }
            }
            // Every item was dropped as not valid for locked routes, so there is no route.
            if (start == null) return null;
            // mux arms and mouths are the last things read.
            // we have a tricky problem, what guarantees mux arm or mouth or even
            // mouth + muxout route is contained in non-mux routes - the answer is
            // "the compiler": DAST requires that an analog route have a single path
            // so, while multiple locked routes are forbidden because one route is
            // enough - a single arm can be overdefined- however
            if(null != mux && null != mux.Mouth.LockedRoute && null != mux.Arms[arm].LockedRoute)
            {
                return  CreateMuxLockedRoute(mux, arm);
            }

            CyVeraLockedRoute result2 = new CyVeraLockedRoute();
            // Each pass gathers the region connected to start, remembers a visited but ungathered
            // item as next, records gathered blocks as found targets, and turns the region into
            // one segment starting from an endpoint; the DFS clears the region's flags, so the
            // next pass sees only the rest.
            while(start != null)
            {
                MarkConnected(start);
                CyGraphComponent next = null;

                // we used to try to find the smallest route but the compiler may be assuming differently.
                // In fact  this is where we lose the route
                CyVeraRoute route = new CyVeraRoute();
                foreach(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n in MyARG.Nodes)
                {
                    if(n.Data.IsVisited)
                    {
                        if( ! n.Data.IsGathered)
                        {
                            next = n;
                        }
                        else if(n.Data.IsBlock)
                        {
                            foundTargets.Add(n);
                        }
                    }
                }
                foreach(CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> e in MyARG.Edges)
                {
                    if(e.Data.IsVisited && ! e.Data.IsGathered)
                    {
                        next = e;
                    }
                }
                CyGraphComponent c = FindEndpoint(start);
                AddToRouteByDFS(route, c);
                result2.AddSegment(route);
                start = next;
            }

            // Clearing node and edge flags here lets the next constraint start its marking from a
            // clean graph.
            CleanARGNodesEdges();
            return result2;
        }

        /// <summary>
        /// Works on the visited flags set for this arm's constraint. It breadth-first searches from
        /// the mouth's locked route (tracks) into visited nodes outside it, setting BackNode and
        /// BackEdge, and takes the first source node reached (coloured from the arm's locked route)
        /// as earliest. No source means the locked route was missed: error, invalid design, null.
        /// Otherwise it walks back from earliest to the tracks to form the constraining path,
        /// reports or collects dead-end branches, and returns a single route.
        /// </summary>
        private CyVeraLockedRoute CreateMuxLockedRoute(CyVeraMux mux, int arm)
        {
            CyVeraLockedRoute centralRoute = mux.Arms[arm].LockedRoute;
            CyVeraLockedRoute tracks = mux.Mouth.LockedRoute;
            CyVeraRoute constrainingRoute = new CyVeraRoute();

            CyVeraRouteList pcvRouteList = new CyVeraRouteList();
            foreach(CyVeraRoute segment in centralRoute.RouteSegments)
            {
                pcvRouteList.Add(segment);
            }
            pcvRouteList.ColorAsSources();
            CyVector<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> pcvSources = new CyVector<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> earliest = null;

            foreach(CyGraphComponent gc in tracks.RouteItems)
            {
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n = gc as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
                if(null!=n)
                {
                    foreach(CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> e in n.Edges)
                    {
                        if(e.Data.IsVisited)
                        {
                            foreach(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> tracc in e.Nodes)
                            {
                                if(null==tracc.Data.BackNode && tracc.Data.IsVisited && ! tracks.Contains(tracc))
                                {
                                    tracc.Data.BackNode = n; tracc.Data.BackEdge = e;
                                    pcvSources.Add(tracc);
                                }
                            }
                        }
                    }
                }
            }

            // The list grows while it is scanned, so the for loop acts as a breadth-first queue;
            // non-source nodes expand to visited neighbours without a BackNode that are not on the
            // tracks, and the first source seen is kept.
            for(int outerSource=0; outerSource < pcvSources.Count; outerSource++)
            {
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> current=pcvSources[outerSource];
                if(current.Data.IsSource)
                {
                    if(earliest == null)
                    {
                        earliest = current;
                    }
                }
                else
                {
                    foreach(CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> e in current.Edges)
                    {
                        if(e.Data.IsVisited)
                        {
                            foreach(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> nxt in e.Nodes)
                            {
                                if(null==nxt.Data.BackNode && nxt.Data.IsVisited && ! tracks.Contains(nxt))
                                {
                                    nxt.Data.BackNode = current; nxt.Data.BackEdge = e;
                                    pcvSources.Add(nxt);
                                }
                            }
                        }
                    }
                }
            }
            if(null==earliest)
            {
                CyVeraMsg.LockedRouteMissed(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, arm, mux.Name, mux.Arms[arm].Name);
                IsDesignInvalid = true;
                CleanARGNodesEdges();
                return null;
            }

            //
            // search the aisle of the plane
            //
            CyVector<CyGraphComponent> constrainingRouteList = new CyVector<CyGraphComponent>();
            CyVector<CyGraphComponent> inaccessableRouteList = new CyVector<CyGraphComponent>();
            {
                int sourcesFirst=-1;
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> current = earliest;
                // If earliest was reached over an edge of the arm's own route, that step is undone
                // and the walk starts one node further back.
                if(null!=current && centralRoute.Contains(current.Data.BackEdge))
                {
                    current.Data.IsVisited = false;
                    if(null!=current.Data.BackEdge)
                    {
                        current.Data.BackEdge.Data.IsVisited = false;
                    }
                    current = current.Data.BackNode;
                }
                while(null!=current)
                {
                    // sourcesFirst ends at the list index of the IsApiAble node closest to the
                    // tracks, since each later one overwrites it; -1 means none was met.
                    if(current.Data.IsApiAble)
                    {
                        sourcesFirst = constrainingRouteList.Count;  // all nodes before sources have been accounted or lost
                    }
                    constrainingRouteList.Add(current);
                    current.Data.IsVisited = false;
                    if(null!=current.Data.BackEdge)
                    {
                        current.Data.BackEdge.Data.IsVisited=false;
                        if(tracks.Contains(current.Data.BackEdge))
                        {
                            // Stops at the edge that joins the tracks; that edge is not added.
                            break;
                        }
                        constrainingRouteList.Add(current.Data.BackEdge);
                    }
                    current=current.Data.BackNode;
                }
                // Remaining visited nodes off the tracks are branches not on the constraining
                // path. A reached node that no other visited node points back to is a dead end: if
                // its chain leads back into the tracks, every IsApiAble node on it is reported and
                // the design is invalid; otherwise the chain and one gathered side edge are kept
                // as unreachable items. A visited node never reached that is not on the arm's
                // route is reported and invalidates the design.
                foreach(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n in MyARG.Nodes)
                {
                    if(n.Data.IsVisited && ! tracks.Contains(n))
                    {
                        if(null!=n.Data.BackNode)
                        {
                            // sole path to aisle violates - visit - push nodes
                            bool n_is_a_sole_passage = true;
                                foreach(CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> ee in n.Edges)
                                {                    
                                    if(ee.Data.IsVisited) foreach(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> nn in ee.Nodes)
                                    {
                                        if(nn.Data.BackNode == n)
                                        {
                                            n_is_a_sole_passage = false;
                                        }
                                    }
                                }
                            if(n_is_a_sole_passage)
                            {
                                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> before;
                                // Empty loop body: walks BackNode links until leaving the visited
                                // region or hitting the tracks.
                                for(before=n;
                                    ! tracks.Contains(before) && before.Data.IsVisited;
                                    before=before.Data.BackNode) ;
                                if(tracks.Contains(before))
                                {
                                    for(before=n; null!=before && before.Data.IsVisited; before=before.Data.BackNode)
                                    {
                                        if(before.Data.IsApiAble)
                                        {
                                            CyApp app = CyApp.GetCurrentApp();
                                            CyVeraMsg.LockedMuxRouteCanNotContain(CyFitter.DsFitMsgMgr,
                                                                               app.ExecutableName, mux.Name, arm,
                                                                               before.Data.ADVentName);
                                        }
                                        before.Data.IsGathered = false;
                                        before.Data.IsVisited = false;
                                        if (before.Data.BackEdge != null)
                                        {
                                            before.Data.BackEdge.Data.IsVisited = false;
                                        }
                                    }
                                    IsDesignInvalid = true;
                                }
                                else // critical failure? - we actually don't know for sure as the traversal only drags an earlier source with us
                                {
                                    // search through the edges of this node for a gathering path
                                    foreach(CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> e in n.Edges)
                                    {
                                        if(e.Data.IsVisited && e.Data.IsGathered
                                           && e != n.Data.BackEdge)
                                        {
                                            inaccessableRouteList.Add(e);
                                            e.Data.IsVisited = false;
                                            break;
                                        }
                                    }
                                    for(before=n; null!=before && before.Data.IsVisited;
                                        before=before.Data.BackNode)
                                    {
                                        inaccessableRouteList.Add(before);
                                        before.Data.IsVisited=false;
                                        if(null!=before.Data.BackEdge && before.Data.BackEdge.Data.IsVisited)
                                        {
                                            inaccessableRouteList.Add(before.Data.BackEdge);
                                            before.Data.BackEdge.Data.IsVisited=false;
                                        }
                                    }
                                }
                            }
                        }
                        else if(! centralRoute.Contains(n))
                        {
                            if (n.Data.IsApiAble)
                            {
                                CyApp app = CyApp.GetCurrentApp();
                                CyVeraMsg.LockedMuxRouteCanNotContain(CyFitter.DsFitMsgMgr,
                                                                   app.ExecutableName, mux.Name, arm,
                                                                   n.Data.ADVentName);
                            }
                            n.Data.IsVisited = false;
                            IsDesignInvalid = true;
                        }
                    }
                }

                // Example: constrainingRouteList [n0, e0, n1, e1, n2] with n1 as the IsApiAble
                // node closest to the tracks gives sourcesFirst 2, so the route is n0, e0, n1,
                // then the unreachable items, then e1, n2.
                if(sourcesFirst >= 0)
                {
                    for(int i=0; i <= sourcesFirst; i++)
                    {
                        constrainingRoute.Add(constrainingRouteList[i]);
                    }
                    constrainingRoute.AddRange(inaccessableRouteList);
                    for(int i=sourcesFirst+1; i<constrainingRouteList.Count; i++)
                    {
                        constrainingRoute.Add(constrainingRouteList[i]);
                    }
                }
                else
                {
                    constrainingRoute.AddRange(inaccessableRouteList);
                    constrainingRoute.AddRange(constrainingRouteList);
                }
                CleanARGNodesEdges();
                return new CyVeraLockedRoute(constrainingRoute);
            }
        }

        /// <summary>
        /// Collects the terminal nodes of a signal's fixed targets into targets and returns false
        /// if any counted target is not placed. Amux, analog location, connector and stay-awake
        /// cells are skipped; a vref cell makes the result false without a message; an unfixed cell
        /// is reported; non-cell components are ignored.
        /// </summary>
        private bool CheckAllFixed(CySignal sig, CyVeraHNodeList targets)
        {
            bool ret = true;
            foreach(CyPort p in sig.Targets)
            {
                CyPkCell c = p.Comp as CyPkCell;
                if(null!=c)
                {
                    if(c is CyPkAmuxCell || c is CyPkAnalogLocationCell || c is CyPkConnectorCell || c is CyPkStayAwakeCell)
                    {
                        continue;
                    }
                    if(c is CyPkVrefCell)
                    {
                        ret = false;
                        continue;
                    }
                    if(c.Fixed==CyPkCell.FixedBys.NONE)
                    {
                        CyApp app = CyApp.GetCurrentApp();
                        CyVeraMsg.NotFixedLocation(CyFitter.DsFitMsgMgr, app.ExecutableName, sig.Name, c.Name);
                        ret = false;
                    }
                    else
                    {
                        // The cell's location is mapped back to its box, and the box node named
                        // after the port is the target.
                        ICyAnalogBox box = (ICyAnalogBox)BoxMapper.GetBoxFromLocation(c.Location);
                        CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> target = box.GetVeraNode(p.Name);
                        targets.Add(target);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Adds the terminal node of every fixed target cell except amux and analog location cells,
        /// finding the box by matching the cell's location among the chip's boxes for its
        /// definition. For an abuf "vout" port it also adds the first IO-box block node reached
        /// through pass-thru nodes.
        /// </summary>
        private void FindTargetNodes(CyVeraNet net, CyVeraHNodeList targets)
        {
            foreach (CyPort p in net.Signal.Targets)
            {
                CyPkCell c = p.Comp as CyPkCell;
                if (null != c && ! (c is CyPkAmuxCell || c is CyPkAnalogLocationCell)) 
                {
                    if (c.Fixed != CyPkCell.FixedBys.NONE)
                    {
                        List<CyBox> boxes = new List<CyBox>((Design.Chip as CyP3Chip).GetBoxes(c.CompDef, true));
                        ICyAnalogBox sought = null;
                        foreach (CyBox box in boxes)
                        {
                            if (c.Location.Equals(box.Location))
                            {
                                sought = box as ICyAnalogBox;
                                break;
                            }
                        }
                        CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> target = sought.GetVeraNode(p.Name);
                        targets.Add(target);
                        if (c is CyPkAbufCell && (string)p.Name == "vout")
                        {
                            // A special passthru search should find the io because by definition the abuf outs
                            // goes to gpios and nowhere else
                            bool found = false;
                            CyVector<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>> path =
                                new CyVector<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>>();
                            // The search starts from the terminal's first edge; path serves both
                            // as a breadth-first queue of edges and as the visited set, so each
                            // edge is queued once.
                            path.Add(target.Edges[0]);
                            // no recursion to prevent solo edges and solo nodes from being weirdly passed through
                            for (int i = 0; i < path.Count && !found; i++)
                            {
                                CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> current = path[i];
                                foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n in current.Nodes)
                                {
                                    if (n.Data.IsPassThru)
                                    {
                                        foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> e in n.Edges)
                                        {
                                            if (e != current && ! path.Contains(e))
                                            {
                                                path.Add(e);
                                            }
                                        }
                                    }
                                    if (n.Data.IsBlock && n.Data.Box is CyPkIOBox)
                                    {
                                        targets.Add(n);
                                        found = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks that the arms' locked routes hang from the mouth as a tree. It first records
        /// every item of the single-segment target routes in history and notes, per route, the
        /// index of its first IsApiAble node as OuterSwitchPosition. Then, with the mouth route
        /// coloured as sources, it breadth-first searches the history from its source nodes;
        /// reaching a non-routing-location node that already has a BackNode means two paths meet
        /// there, which is reported as not a tree and invalidates the design. Flags and colouring
        /// are cleared at the end.
        /// </summary>
        private void PreProcessLockedMuxArms(CyVeraMux mux)
        {
            HashSet<CyGraphComponent> history = new HashSet<CyGraphComponent>();
        
            for(int i=0; i < mux.Targets.Count; i++)
            {
                CyVeraLockedRoute route = mux.LockedTargetRoutes[i];
                if(null != route && null != mux.Targets[i].LockedRoute)
                {
                    if(route.IsSingleSegment)
                    {
                        bool lookingForRoot=true;
                        for(int j=0; j < route.SoleRoute.Count; j++)
                        {
                            if ( ! history.Contains(route.SoleRoute[j]))
                            {
                                history.Add(route.SoleRoute[j]);
                            }
                            if(lookingForRoot)
                            {
                                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> roo = route.SoleRoute[j] as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
                                if(null!=roo && roo.Data.IsApiAble)
                                {
                                    // OuterSwitchPosition is an index into SoleRoute, e.g. 2 for a
                                    // route [edge, node, apiable node, ...].
                                    mux.LockedTargetRoutes[i].OuterSwitchPosition = j;
                                    lookingForRoot=false;
                                }
                            }
                        }
                    }
                }
            }

            // Returns before any flag or colouring has been set, so nothing needs cleaning.
            if(IsDesignInvalid)
            {
                return;
            }
            //
            // improper header handling
            //
            // handles multiple rehops to fanouts and easy to handle sneaks(redundant paths)
            // it does not at this time handle sneaks to innacesable areas and reintersection
            // and complicated sneak attacks such as back and forth switching of signals such as
            //
            //    local=global_signal_in#>io>io#>global_signal_in=local
            //
            
            CyVeraRouteList sources = VeraCache.GrabRouteList();
            foreach(CyVeraRoute segment in mux.Mouth.LockedRoute.RouteSegments)
            {
                sources.Add(segment);
            }
            sources.ColorAsSources();
            
            {
                // 1. remove node from connected - most of what is removed should be edges rashly suggested 
                List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> source_sort = new List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();
                foreach(CyGraphComponent gc in history)
                {
                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n = gc as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
                    if(null != n)
                    {
                        // Seeds are the history's source nodes that are not routing locations;
                        // every history node is marked visited at the same time.
                        if( n.Data.IsSource && ! n.Data.IsVisited && ! n.Data.IsRoutingLocation)
                        {
                            source_sort.Add(n);
                        }
                        n.Data.IsVisited=true;
                    }
                    else
                    {
                        CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> e = gc as CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>;
                        e.Data.IsVisited=true;
                    }
                }

                //   and stash source chunks from earlier routing
                if(source_sort.Count == 0 && mux.Mouth.LockedRoute.IsSingleSegment && mux.Mouth.LockedRoute.SoleRoute.Count==1)
                {
                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> viscountSwitchableMahem = mux.Mouth.LockedRoute.SoleRoute[0] as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
                    source_sort.Add(viscountSwitchableMahem); 
                }
                while(source_sort.Count>0)
                {     
                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> current=source_sort[0];
                    source_sort.RemoveAt(0);

                    foreach(CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> e in current.Edges)
                    {
                        if(e.Data.IsVisited && e != current.Data.BackEdge)
                        {
                            foreach(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> einner in e.Nodes)
                            {
                                if(einner.Data.IsVisited && einner != current)
                                {
                                    // Routing locations may be reached more than once without
                                    // error and are not expanded further.
                                    if(null!=einner.Data.BackNode && ! einner.Data.IsRoutingLocation)
                                    {
                                        CyApp app = CyApp.GetCurrentApp();
                                        CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> reportNode= current;
                                        // When the current node's ADVent is open, the message
                                        // names its paired node instead.
                                        if(current.Data.IsADVentOpen && null!=current.Data.PairedNode)
                                        {
                                            reportNode=current.Data.PairedNode;
                                        }
                                        CyVeraMsg.LockedMuxNotTree(CyFitter.DsFitMsgMgr, app.ExecutableName,
                                                                   mux.Mouth.Name, reportNode.Data.ADVentName,
                                                                   mux.Name);
                                        IsDesignInvalid = true;
                                    }
                                    else
                                    {
                                        einner.Data.BackNode = current;
                                        einner.Data.BackEdge = e;
                                        if(! einner.Data.IsRoutingLocation)
                                        {
                                            source_sort.Add(einner);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }   
        
            // Clears visited flags on history items; node flags are cleaned again by
            // CleanARGNodes, edge flags only here.
            foreach(CyGraphComponent gc in history)
            {
              CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> iii = gc as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
              if(null != iii)
              {
                  iii.Data.IsVisited = false;
                  if(iii.Data.IsSource)
                      continue;
              }
              else
              {
                  CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> ii = gc as CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>;
                  ii.Data.IsVisited = false;
              }
            }
          sources.UnColorAsSources();
          VeraCache.DropRouteList(sources);
          CleanARGNodes();
        }

        /// <summary>
        /// Reads each amux's locked_mux_route property, split on ')' into pieces "index(route":
        /// "0(a,b)1(c)" yields arm 0 with "a,b" and arm 1 with "c", and blank pieces are skipped. A
        /// piece whose '(' is missing or first stops all processing with an invalid-route error,
        /// and a non-numeric index makes Int32.Parse throw. Indices outside the arm range are
        /// ignored. Each arm route must be one segment; with a locked mouth, nodes it reaches
        /// outside the arm and mouth targets burn their boxes and the arm is locked.
        /// </summary>
        public void ReadFixedMuxes()
        {
            foreach(CyVeraMux mux in NetMgr.Muxes)
            {
                CyProp prop = mux.AmuxCell.PropSet.Locate("locked_mux_route");
                if(null != prop)
                {
                    string[] swiches = prop.GetAs<CyName>().Value.Split(new char[]{')'});
                    // An unlocked mouth is reported but the arms are still read; without a mouth
                    // route no arm is locked.
                    if(null == mux.Mouth.LockedRoute)
                    {
                        CyApp app = CyApp.GetCurrentApp();
                        CyVeraMsg.UnlockedMuxNet(CyFitter.DsFitMsgMgr, app.ExecutableName,
                            string.Format("Output net \"{0}\"", mux.Mouth.Name), mux.Name);
                    }

                    // Each box is burned at most once per mux, even when several arms pass through
                    // it.
                    HashSet<CyBox> boxesForBurn = new HashSet<CyBox>();

                    foreach(string outerSwitch in swiches)
                    {
                        string foo = outerSwitch.Trim(new char[]{' '});
                        if(foo == String.Empty)
                        {
                            continue;
                        }
                        
                        int oposition = foo.IndexOf('(');
                        if(oposition < 1)
                        {
                            CyApp app = CyApp.GetCurrentApp();
                            CyVeraMsg.InvalidLockedRoute(CyFitter.DsFitMsgMgr, app.ExecutableName, mux.Name);
                            IsDesignInvalid = true;
                            return;
                        }
                        int pos = Int32.Parse(foo.Substring(0, oposition));
                        string outerRoute = foo.Substring(oposition + 1);
                        if(pos >= 0 && pos < mux.Arms.Count)
                        {
                            CyVeraNet net = mux.Arms[pos];
                            if(null == net.LockedRoute)
                            {
                                CyApp app = CyApp.GetCurrentApp();
                                CyVeraMsg.UnlockedMuxNet(CyFitter.DsFitMsgMgr, app.ExecutableName,
                                    string.Format("Input {0} net \"{1}\"", pos, net.Name), mux.Name);
                            }
                            else
                            {
                                CyVeraHNodeList acceptableRoutingNodes = VeraCache.GrabHNodeList();
                                CyVeraHNodeList directedRoutingNodes = VeraCache.GrabHNodeList();
                                // creates a route - route consistency and constraint consistency
                                // is tested here.
                                CyVeraLockedRoute lockedRoute = CreateRouteFromConstraint(outerRoute,
                                    net.Name, directedRoutingNodes, acceptableRoutingNodes, mux, pos);
                                if(null != lockedRoute)
                                {
                                    if (! lockedRoute.IsSingleSegment)
                                    {
                                        CyApp app = CyApp.GetCurrentApp();
                                        CyVeraMsg.LockedMuxNotFullRoute(CyFitter.DsFitMsgMgr, app.ExecutableName, pos, mux.Name);
                                        IsDesignInvalid = true;
                                    }
                                    if(null!=mux.Mouth.LockedRoute)
                                    {
                                        // Acceptable nodes are the fixed targets of the arm net
                                        // and of the mouth; directed nodes reached outside them
                                        // burn their boxes.
                                        FindTargetNodes(net, acceptableRoutingNodes);
                                        FindTargetNodes(mux.Mouth, acceptableRoutingNodes);
                                        foreach(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> journey in directedRoutingNodes)
                                        {
                                            if(! acceptableRoutingNodes.Contains(journey))
                                            {
                                                string currentSearch = string.Format("{0}:{1}", mux.Name, pos);
                                                CyApp app = CyApp.GetCurrentApp();
                                                // here we should be very judicious and treat g mux output
                                                // like it had a virtual gattachment. In fact, to understand
                                                // where we need to burn, find PkFFBLocation will not be enough!
                                                // currentlly constraints invalid for locked route are eliminated
                                                // this is silly insofar as amuxBusR and abusR3 via bug #43410
                                                // would not be eliminated.
                                                if(!boxesForBurn.Contains(journey.Data.Box))
                                                {
                                                    // An IO box that already carries a cell or is burned
                                                    // would be shorted, which is an error; otherwise it
                                                    // is burned for the locked route. Other boxes are
                                                    // reserved under a "mux:arm" label. The continue
                                                    // skips the burn message for a shorted box.
                                                    if(journey.Data.Box is CyPkIOBox)
                                                    {
                                                        CyPkIOBox bb = journey.Data.Box as CyPkIOBox;
                                                        if(bb.IsCarryingCell || bb.Burned != CyPkIOBox.BurnReason.NotBurned)
                                                        {
                                                            CyVeraMsg.LockedRouteShort(CyFitter.DsFitMsgMgr, app.ExecutableName, currentSearch, journey.Data.Name);
                                                            IsDesignInvalid = true;
                                                            continue;
                                                        }
                                                        else
                                                        {
                                                            bb.Burned = CyPkIOBox.BurnReason.AnalogLockedRoute;
                                                            boxesForBurn.Add(bb);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (!IsBurned(journey.Data.Box))
                                                        {
                                                            BurnFFB(journey.Data.Box, currentSearch);
                                                            boxesForBurn.Add(journey.Data.Box);
                                                        }
                                                    }
                                                    CyVeraMsg.LockedRouteBurns(CyFitter.DsFitMsgMgr, app.ExecutableName, currentSearch, journey.Data.Name);
                                                }
                                            }
                                        }
                                        mux.LockArm(pos, lockedRoute);
                                        VeraCache.DropHNodeList(acceptableRoutingNodes);
                                        VeraCache.DropHNodeList(directedRoutingNodes);
                                    }
                                }
                            }
                        }
                    }
                    //
                    // arm preprocessing must occur after full route read is complete
                    // as the back processing may cause a fanout route to overwrite that
                    // documented by user
                    //
                    if(null!=mux.Mouth.LockedRoute)
                    {
                        PreProcessLockedMuxArms(mux);
                    }
                    // Runs for every mux that has the property, whether or not its mouth is
                    // locked.
                    CheckFixedRoutePlaceMuxConstraint(mux);
                }
            }
        }

        /// <summary>
        /// Returns the first signal target component of the requested cell type, or null when the
        /// net has no signal or no such target.
        /// </summary>
        Type GetCellOrNull<Type> (CyVeraNet net)
            where Type : CyPkCell
        {
            if (net.Signal != null)
            {
                foreach (CyPort p in net.Signal.Targets)
                {
                    if (p.Comp is Type)
                    {
                        return p.Comp as Type;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Narrows valid to the elements within one hop of the cell's place node, the node itself
        /// included; the first call simply takes that set. Example: {a, b, c} against an earlier
        /// {b, c, d} leaves {b, c}.
        /// </summary>
        void PareValidGraphComponents (CyPkAnalogLocationCell cell, ref CySet<CyGraphComponent> valid)
        {
            CyVeraPlace place = LocMgr.GuidToPlace(cell.Guid);
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> root = LocMgr.PlaceToNode(place);
            CySet<CyGraphComponent> newValid = LocMgr.FindOneHopElements<CyGraphComponent>(
                root,
                CyVeraLocMgr.ZeroHop.Include,
                delegate(CyGraphComponent e)
                {
                    return true;
                }
            );
            if (valid == null)
            {
                valid = newValid;
            }
            else
            {
                CySet<CyGraphComponent> both = new CySet<CyGraphComponent>();
                foreach (CyGraphComponent e in newValid)
                {
                    if (valid.Contains(e))
                        both.Add(e);
                }
                valid = both;
            }
        }


        /// <summary>
        /// Every item of the net's locked route must be in valid; the first one missing is
        /// reported, marks the design invalid and returns false.
        /// </summary>
        bool AreRouteItemsValid (CyVeraNet net, CySet<CyGraphComponent> valid)
        {
            foreach (CyGraphComponent e in net.LockedRoute.RouteItems)
            {
                if (!valid.Contains(e))
                {
                    CyApp app = CyApp.GetCurrentApp();
                    CyVeraMsg.LockedRouteMARSFailure(CyFitter.DsFitMsgMgr, app.ExecutableName, net.Name);
                    IsDesignInvalid = true;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Intersects the one-hop sets of all arms bound by a placed mux constraint (analog
        /// constraint, place not Auto), then requires the mouth's locked route to lie inside that
        /// intersection. Cells marked IsAlwaysStatic by net-join merging are left out, and with no
        /// qualifying arm the check passes.
        /// </summary>
        bool CheckFixedRoutePlaceMuxConstraint (CyVeraMux mux)
        {
            CySet<CyGraphComponent> valid = null;
            foreach (CyVeraNet net in mux.Arms)
            {
                CyPkAnalogLocationCell cell = GetCellOrNull<CyPkAnalogLocationCell>(net);
                if (null != cell && cell.IsAnalogConstraint && LocMgr.GuidToPlace(cell.Guid) != CyVeraPlace.Auto && ! cell.IsAlwaysStatic && cell.IsMuxConstraint)
                {
                    PareValidGraphComponents (cell, ref valid);
                }
            }
            return (valid == null ? true : AreRouteItemsValid (mux.Mouth, valid));
        }

        /// <summary>
        /// For each net whose signal has locked_superroute, the net must belong to a larger ultra
        /// net, every subnet should have a locked route, and the superroute built from the property
        /// must be one segment containing every item of every subnet route. Each violation is
        /// reported and marks the design invalid, and checking continues.
        /// </summary>
        public void ReadFixedUltraNets()
        {
            foreach(CyVeraNet net in NetMgr.AllNets)
            {
                if (null != net.Signal)
                {
                    CyProp prop = net.Signal.PropSet.Locate("locked_superroute");
                    if (null != prop)
                    {
                        // A net that is its own ultra net is not part of a super net.
                        if (net.UltraNet == net)
                        {
                            CyApp app = CyApp.GetCurrentApp();
                            CyVeraMsg.NotUltraNet(CyFitter.DsFitMsgMgr, app.ExecutableName, net.Name);
                            IsDesignInvalid = true;
                        }
                        else
                        {
                            CyVeraSuperNet usn = net.UltraNet as CyVeraSuperNet;
                            foreach (CyVeraNet subNet in usn.SubNets)
                            {
                                if (subNet.LockedRoute == null)
                                {
                                    CyApp app = CyApp.GetCurrentApp();
                                    CyVeraMsg.UnlockedSubNet(CyFitter.DsFitMsgMgr, app.ExecutableName, net.Name, subNet.Name);
                                    IsDesignInvalid = true;
                                }
                            }
                            CyVeraHNodeList acceptableRoutingNodes = VeraCache.GrabHNodeList();
                            CyVeraHNodeList directedRoutingNodes = VeraCache.GrabHNodeList();

                            usn.LockedRoute = CreateRouteFromConstraint(prop.GetAs<CyName>().Value, net.Name,
                                                                        directedRoutingNodes, acceptableRoutingNodes, null, -1);
                            if (! usn.LockedRoute.IsSingleSegment)
                            {
                                CyApp app = CyApp.GetCurrentApp();
                                CyVeraMsg.UnconnectedSuperNetRoute(CyFitter.DsFitMsgMgr, app.ExecutableName, net.Name);
                                IsDesignInvalid = true;
                                VeraCache.DropHNodeList(acceptableRoutingNodes);
                                VeraCache.DropHNodeList(directedRoutingNodes);
                            }
                            else
                            {
                                foreach (CyVeraNet subNet in usn.SubNets)
                                {
                                    if (subNet.LockedRoute != null)
                                    {
                                        foreach (CyVeraRoute segment in subNet.LockedRoute.RouteSegments)
                                        {
                                            foreach (CyGraphComponent gc in segment)
                                            {
                                                if (!usn.LockedRoute.SoleRoute.Contains(gc))
                                                {
                                                    CyApp app = CyApp.GetCurrentApp();
                                                    CyVeraMsg.IncompleteSuperNetRoute(CyFitter.DsFitMsgMgr, app.ExecutableName, net.Name);
                                                    IsDesignInvalid = true;
                                                }
                                            }
                                        }
                                    }
                                }

                                VeraCache.DropHNodeList(acceptableRoutingNodes);
                                VeraCache.DropHNodeList(directedRoutingNodes);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Public entry that reads plain locked_route properties, then mux routes. For each net,
        /// CheckAllFixed gathers the terminal nodes of its placed targets as acceptable nodes, and
        /// the constraint is turned into a route whose reached blocks are the directed nodes.
        /// Acceptable nodes the route misses mark it as needing extension; directed nodes outside
        /// the acceptable set have their boxes burned. The route's edges then get cost 1000, and
        /// placement and stay-awake constraints are checked.
        /// </summary>
        public void ReadFixedRoutes()
        {
            if (! (Design.Chip is CyP3Chip))
            {
                return;
            }

            InitializeIfNeeded();

            foreach(CyVeraNet net in NetMgr.AllNets)
            {
                if (null != net.Signal)
                {
                    CyProp prop = net.Signal.PropSet.Locate("locked_route");
                    if (null != prop)
                    {
                        string propValGen = prop.GetAs<CyName>().Value;
                        // first process fixed nodes, we must establish a line of pass through
                        // connectivity by processing fixed nodes first, as IO's are really
                        // core resources present in more then on route and the fixed block
                        // value is read from file we may process before targets are collected from the EDIF
                        CyVeraHNodeList acceptableRoutingNodes = VeraCache.GrabHNodeList();
                        CyVeraHNodeList directedRoutingNodes = VeraCache.GrabHNodeList();

                        bool missingTargets = (!CheckAllFixed(net.Signal, acceptableRoutingNodes));

                        net.LockedRoute = CreateRouteFromConstraint(propValGen,
                                net.Name, directedRoutingNodes, acceptableRoutingNodes, null, -1);
                        if(null != net.LockedRoute)
                        {
                            // Missing acceptable targets are checked only when every target was
                            // fixed; otherwise the route already needs extension.
                            if (! missingTargets)
                            {
                                foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n in acceptableRoutingNodes)
                                {
                                    if (!directedRoutingNodes.Contains(n))
                                    {
                                        CyApp app = CyApp.GetCurrentApp();
                                        CyVeraMsg.LockedRouteNeedsExtension(CyFitter.DsFitMsgMgr,
                                                                            app.ExecutableName, net.Name, n.Data.Name);
                                        missingTargets = true;
                                    }
                                }
                            }
                            // here we should be very judicious and treat g mux output
                            // like it had a virtual gattachment. In fact, to understand
                            // where we need to burn, find PkFFBLocation will not be enough!
                            // currentlly constraints invalid for locked route are eliminated
                            // this is silly insofar as amuxBusR and abusR3 via bug #43410
                            // would not be eliminated.
                            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> journey in directedRoutingNodes)
                            {
                                if (!acceptableRoutingNodes.Contains(journey))
                                {
                                    CyApp app = CyApp.GetCurrentApp();
                                    // Only directed nodes on a box are burned; IO boxes are marked
                                    // AnalogLockedRoute unless already used, and other boxes are
                                    // reserved under the net's name only when they sit at an FFB
                                    // location.
                                    if (null != journey.Data.Box)
                                    {
                                        if (journey.Data.Box is CyPkIOBox)
                                        {
                                            CyPkIOBox bb = journey.Data.Box as CyPkIOBox;
                                            if (bb.IsCarryingCell || bb.Burned != CyPkIOBox.BurnReason.NotBurned)
                                            {
                                                CyVeraMsg.LockedRouteShort(CyFitter.DsFitMsgMgr, app.ExecutableName, net.Name, journey.Data.Name);
                                                IsDesignInvalid = true;
                                                continue;
                                            }
                                            else
                                            {
                                                bb.Burned = CyPkIOBox.BurnReason.AnalogLockedRoute;
                                            }
                                        }
                                        else
                                        {
                                            if (!IsBurned(journey.Data.Box))
                                            {
                                                CyPkFFBLocation loc = journey.Data.Box.Location as CyPkFFBLocation;
                                                if (null != loc)
                                                {
                                                    BurnFFB(journey.Data.Box, net.Name);
                                                }
                                            }
                                        }
                                        CyVeraMsg.LockedRouteBurns(CyFitter.DsFitMsgMgr, app.ExecutableName, net.Name, journey.Data.Name);
                                    }
                                }
                            }

                            // Costs are inflated after burning and before the constraint checks.
                            InflateRouteCosts(net.LockedRoute);
                            net.LockedRoute.NeedsExtension = missingTargets;

                            // The stay-awake check runs only when the placement check passes.
                            if (CheckFixedRoutePlaceConstraint(net))
                            {
                                CheckFixedRouteStayAwakeConstraint(net);
                            }


                            VeraCache.DropHNodeList(acceptableRoutingNodes);
                            VeraCache.DropHNodeList(directedRoutingNodes);
                        }
                    }
                }
            }
            // Should follow after process plain locked routes to properly handle mux bus
            ReadFixedMuxes();
        }

        /// <summary>
        /// When the net drives a stay-awake cell, no node of its locked route may be one that
        /// CyVeraNetMgr.IsNodeVerboten rejects; the first such node is reported and invalidates the
        /// design. Nets without such a cell pass.
        /// </summary>
        bool CheckFixedRouteStayAwakeConstraint(CyVeraNet net)
        {
            CyPkStayAwakeCell cell = GetCellOrNull<CyPkStayAwakeCell>(net);
            if (cell == null)
            {
                return true;
            }
            foreach (CyGraphComponent e in net.LockedRoute.RouteItems)
            {
                if (e is CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>
                    && CyVeraNetMgr.IsNodeVerboten(e as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>))
                {
                    CyApp app = CyApp.GetCurrentApp();
                    CyVeraMsg.LockedRouteStayAwakeFailure(CyFitter.DsFitMsgMgr, app.ExecutableName, net.Name);
                    IsDesignInvalid = true;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Allowed items for a net bound to a placed analog location cell are the one-hop set of
        /// the place node plus the place's bridge route, if any; only the first location cell on
        /// the net counts. Without such a constraint the check passes.
        /// </summary>
        bool CheckFixedRoutePlaceConstraint(CyVeraNet net)
        {
            CySet<CyGraphComponent> valid = null;
            CyPkAnalogLocationCell cell = GetCellOrNull<CyPkAnalogLocationCell>(net);
            if (null != cell && cell.IsAnalogConstraint && LocMgr.GuidToPlace(cell.Guid)!=CyVeraPlace.Auto)
            {
                PareValidGraphComponents(cell, ref valid);
                if (valid != null)
                {
                    CyVeraRoute nodes = LocMgr.PlaceToBridge(LocMgr.GuidToPlace(cell.Guid));
                    if (nodes != null)
                    {
                        foreach (CyGraphComponent gc in nodes)
                        {
                            valid.Add(gc);
                        }
                    }
                }
            }
            if (valid == null)
            {
                return true;
            }
            return AreRouteItemsValid (net, valid);
        }

        bool CheckCellConsistency()
        {
            return CyP3PlaceUtils.CheckCellConsistency(m_design.CompMgr);
        }

        /// <summary>
        /// Burns every IO box that carries no cell, has a GPIO pad and whose terminal edge has a
        /// non-zero use count, marking it AnalogTrackJump; boxes already burned for AnalogAbuf are
        /// listed without rewriting. The listed pad names go into one message whose kind follows
        /// the unused-bonded-IO option: UNLIMITED warns, LIMIT_TO_IOS_IN_USE informs, any other
        /// value reports a disallowed track jump.
        /// </summary>
        void BurnTrackJumpPins()
        {
            CyP3Chip chip = Design.Chip as CyP3Chip;
            CyPkPinModel pinModel = Design.DB.DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.CY_PIN_RESOURCE_TYPE);
            CySystemModel sysModel = Design.DB.DWRMgr.GetResourceModel<CySystemModel>(CyResourceType.CY_SYSTEM_RESOURCE_TYPE);
            CyUnusedBondedIOsOption used_ios = sysModel.GetUnusedBondedIosOptions();

            List<string> unused_ios = new List<string>();
            CyPkCompDefIOCell cdio = Design.CompDefMgr.Locate("iocell") as CyPkCompDefIOCell;
            for (int p = 0; p < chip.Params.NumPorts; ++p)
            {
                CyPkIOPort port = chip.GetPortAt(p);
                // The pin model is indexed by the real port id from GetRealPortId, not by the loop
                // index.
                int rport = chip.GetRealPortId(p);
                for (int b = 0; b < chip.Params.NumIoBoxesPerPort; ++b)
                {
                    CyP3IOBox box = port.GetIo(b) as CyP3IOBox;
                    CyPad pad = pinModel.GetPadFromPackageOrFitter(rport, b);
                    // if this istrue ioc will not be placed and we really don't need to burn
                    if (!box.IsCarryingCell && (pad) != null && pad.IsGPIO)
                    {
                        CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> target = box.GetVeraNode(cdio.AnalogTerminal.Name);
                        if (target.Edges[0].Data.UseCount != 0)
                        {
                            if (box.Burned == CyPkIOBox.BurnReason.NotBurned)
                            {
                                box.Burned = CyPkIOBox.BurnReason.AnalogTrackJump;
                                unused_ios.Add(pad.Name);
                            }
                            else if(box.Burned == CyPkIOBox.BurnReason.AnalogAbuf)
                            {
                                unused_ios.Add(pad.Name);
                            }
                        }
                    }
                }
            }
            CyApp app = CyApp.GetCurrentApp();
            if(unused_ios.Count > 0)
            {
                string s = ConcatenateNamesToString(unused_ios);
                if(used_ios == CyUnusedBondedIOsOption.UNLIMITED)
                {
                    CyVeraMsg.UnusedIOsForTrackJumpWarn(CyFitter.DsFitMsgMgr, app.ExecutableName, s);
                }
                else if(used_ios == CyUnusedBondedIOsOption.LIMIT_TO_IOS_IN_USE)
                {
                    CyVeraMsg.UnusedIOsForTrackJumpInfo(CyFitter.DsFitMsgMgr, app.ExecutableName, s);
                }
                else
                {
                    CyVeraMsg.DisallowedTrackJumpWarn(CyFitter.DsFitMsgMgr, app.ExecutableName, s);
                }
            }
        }

        /// <summary>
        /// Lifts AnalogAbuf and UsbEnabled burns from boxes that carry a cell; other burn reasons
        /// and boxes without a cell are kept.
        /// </summary>
        void UnburnUserPins ()
        {
            CyPkDesignMapped design = Design;
            foreach (CyPkIOPort port in design.Chip.Ports)
            {
                for (int inner=0; inner < design.Chip.DeviceNode.DeviceParams.NumIoBoxesPerPort; inner++)
                {
                    CyPkIOBox box = port.GetIo(inner);
                    if (null != box && box.IsCarryingCell && box.Burned != CyPkIOBox.BurnReason.NotBurned)
                    {
                        if(box.Burned == CyPkIOBox.BurnReason.AnalogAbuf || box.Burned == CyPkIOBox.BurnReason.UsbEnabled)
                        {
                            box.Burned = CyPkIOBox.BurnReason.NotBurned;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears only AnalogTrackJump burns, leaving every other reason in place.
        /// </summary>
        void UnburnTrackJumpPins()
        {
            CyP3Chip chip = Design.Chip as CyP3Chip;
            for (int p = 0; p < chip.Params.NumPorts; ++p)
            {
                CyPkIOPort port = chip.GetPortAt(p);
                for (int b = 0; b < chip.Params.NumIoBoxesPerPort; ++b)
                {
                    CyPkIOBox box = port.GetIo(b);
                    if (box.Burned == CyPkIOBox.BurnReason.AnalogTrackJump)
                    {
                        box.Burned = CyPkIOBox.BurnReason.NotBurned;
                    }
                }
            }
        }

        /// <summary>
        /// Joins names with " and ": ["A", "B", "C"] gives "A and B and C", one name gives itself,
        /// and an empty list gives "".
        /// </summary>
        static string ConcatenateNamesToString(List<string> names)
        {
            StringBuilder buf = new StringBuilder();
            bool needSeparator = false;
            foreach (string name in names)
            {
                if (needSeparator)
                {
                    buf.Append(" and ");
                }
                else
                {
                    needSeparator = true;
                }
                buf.Append(name);
            }
            return buf.ToString();
        }

        /// <summary>
        /// True when every node and edge reports VerifyIsClean; stops at the first dirty item.
        /// </summary>
        public static bool ARGIsClean (CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> arg)
        {
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n in arg.Nodes)
            {
                if (! n.Data.VerifyIsClean())
                {
                    return false;
                }
            }
            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> e in arg.Edges)
            {
                if (! e.Data.VerifyIsClean())
                {
                    return false;
                }
            }
            return true;
        }

        public bool ARGIsClean ()
        {
            return ARGIsClean (MyARG);
        }

        /// <summary>
        /// Checks each pass-thru node once: both of its first two edges are followed through chains
        /// of two-node edges to the first edge with another node count. If both ends are edges with
        /// more than two nodes, a sneak path is reported and the result becomes false; both sides
        /// ending on the same edge is reported without changing the result. Node flags are cleaned
        /// at the end, and pass-thru nodes are expected to have at least two edges.
        /// </summary>
        public bool CheckARGForSneakPaths ()
        {
            bool ok = true;
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n in MyARG.Nodes)
            {
                if (n.Data.IsPassThru && ! n.Data.IsVisited)
                {
                    n.Data.IsVisited = true;
                    CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>[] ee = new CyHGraphEdge<CyVeraNodeData,CyVeraEdgeData>[2];
                    for (int j = 0; j < 2; j++)
                    {
                        ee[j] = FindNonTrivialEndpoint(n.Edges[j]);
                    }
                    if (ee[0].Nodes.Count > 2 && ee[1].Nodes.Count > 2)
                    {
                        // Assume no "pure" cycle can have 3 or more edges with each 
                        // edge containing 1 arg-node
                        Report.WriteLine("ARG problem: node {0} creates a sneak path between edge {1} and edge {2}", n.Data.Name, ee[0].Data.Name, ee[1].Data.Name);
                        ok = false;
                        continue;
                    }
                    if (ReferenceEquals(ee[0],ee[1]))
                    {
                        Report.WriteLine("ARG problem: both sides of PassThru {0} go to the same place", n.Data.Name);
                        continue;
                    }
                }
            }

            CleanARGNodes();
            return ok;
        }

        /// <summary>
        /// While the edge joins exactly two nodes, steps through one that is an unvisited pass-thru
        /// node to that node's other edge, marking it visited so chains and cycles are crossed
        /// once. Returns the first edge with another node count, or the current edge when no
        /// unvisited pass-thru node is left.
        /// </summary>
        static CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> FindNonTrivialEndpoint(CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge)
        {
            while(edge.Nodes.Count == 2)
            {
                CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> nextEdge = null;
                foreach(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n in edge.Nodes)
                {
                    if( n.Data.IsPassThru && ! n.Data.IsVisited )
                    {
                        n.Data.IsVisited = true;
                        foreach(CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> e in n.Edges)
                        {
                            if( e != edge)
                            {
                                nextEdge = e;
                            }
                        }
                    }
                }
                if (null == nextEdge) break;
                edge = nextEdge;
            }
            return edge;
        }

        /// <summary>
        /// Returns 1 and writes an error line when the edge's cost differs from want, else 0.
        /// </summary>
        int CheckWireCost (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge, int want)
        {
            int retval = 0;
            double have = edge.Data.WireCost;
            if (have != want)
            {
                Report.WriteLine ("CyVeraMgr: ERROR: Unexpected WireCost: want={0} have={1} edge={2}", want, have, edge.Data.Name);
                ++retval;
            }
            return retval;
        }

        /// <summary>
        /// Walks CyVeraPlace values from head to tail inclusive, relying on their enum order, so
        /// AGL0..AGL3 checks four edges. Each place node's sole edge is marked visited so the
        /// general pass in VerifyARGWireCosts skips it.
        /// </summary>
        int VerifyPlaceWireCosts (CyVeraPlace head, CyVeraPlace tail, int expectedCost)
        {
            int retval = 0;
            for (CyVeraPlace p = head; p <= tail; p++)
            {
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> pNode = LocMgr.PlaceToNode(p);
                CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> pEdge = SoleEdge(pNode);
                pEdge.Data.IsVisited = true;
                retval += CheckWireCost(pEdge, expectedCost);
            }
            return retval;
        }

        /// <summary>
        /// For a two-node pass-thru stub, returns the first edge of the node on the side away from
        /// away, other than the stub itself; null for any other edge or when that node has no other
        /// edge.
        /// </summary>
        static CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> FarPassThruEdge (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> core, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> away)
        {
            if (! core.Data.IsPassThruStub)
            {
                return null;
            }
            if (core.Nodes.Count != 2)
            {
                return null;
            }
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> far = null;
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n in core.Nodes)
            {
                if (n != away)
                {
                    far = n;
                    break;
                }
            }
            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> e in far.Edges)
            {
                if (e != core)
                {
                    return e;
                }
            }
            return null;
        }

        // IsSafeWireCost conservatively implies that the edge on the other side of the PassThru
        // that would have been "CheckWireCost (edge, 1)" is not really one of our target edges.
        // RouteHeuristics has a pernicious bug that requires this workaround.
        bool IsSafeWireCost (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> away)
        {
            // The block edge check is skipped only when a far edge exists and its cost is not
            // zero.
            CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> far = FarPassThruEdge (edge, away);
            return far != null && far.Data.WireCost != 0;
        }

        /// <summary>
        /// Place edges are checked first and marked, so the pass over all edges skips them; edges
        /// marked IsWithApiAble expect the impedance cost of their BirthParent, stubs expect 0 and
        /// the rest 1. Flags are then cleaned, and each block node's sole edge is checked for cost
        /// 1 unless IsSafeWireCost excuses it. Mismatches show only in the report.
        /// </summary>
        public void VerifyARGWireCosts ()
        {
            int errors = 0;

            errors += VerifyPlaceWireCosts (CyVeraPlace.AmuxBusL, CyVeraPlace.AmuxBusR, EDGE_COST_MUXBUS);
            errors += VerifyPlaceWireCosts (CyVeraPlace.abusL0, CyVeraPlace.abusR3, EDGE_COST_LOCALBUS);
            errors += VerifyPlaceWireCosts (CyVeraPlace.AGL0, CyVeraPlace.AGL3, EDGE_COST_LOW_GLOBAL);
            errors += VerifyPlaceWireCosts (CyVeraPlace.AGR0, CyVeraPlace.AGR3, EDGE_COST_LOW_GLOBAL);

            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in MyARG.Edges)
            {
                if (! edge.Data.IsVisited)
                {
                    edge.Data.IsVisited = true;
                    if (edge.Data.IsWithApiAble)
                    {
                        int imped = CyAspNodeData.GetImpedanceCost (edge.Data.BirthParent.Imped);
                        errors += CheckWireCost (edge, imped);
                    }
                    else if (edge.Data.IsPassThruStub)
                    {
                        errors += CheckWireCost (edge, EDGE_COST_PASSTHRU);
                    }
                    else
                    {
                        errors += CheckWireCost (edge, EDGE_COST_DEFAULT);
                    }
                }
            }
            CleanARGNodesEdges ();

            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n in MyARG.Nodes)
            {
                if (n.Data.IsBlock)
                {
                    CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge = SoleEdge (n);
                    if (! IsSafeWireCost(edge, n))
                    {
                        errors += CheckWireCost (edge, EDGE_COST_DEFAULT);
                    }
                }
            }
        }

        /// <summary>
        /// Clears node flags only, for passes that marked nodes alone.
        /// </summary>
        public void CleanARGNodes ()
        {
            CleanARGWork (false);
        }

        public void CleanARGNodesEdges ()
        {
            CleanARGWork (true);
        }

        /// <summary>
        /// Calls Clean on each node's data and, when asked, on each edge's.
        /// </summary>
        void CleanARGWork (bool isEdgesAlso)
        {
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n in MyARG.Nodes)
            {
                n.Data.Clean ();
            }
            if (isEdgesAlso)
            {
                foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> e in MyARG.Edges)
                {
                    e.Data.Clean ();
                }
            }
        }

        /// <summary>
        /// Static counterparts that clean any graph passed in, not just MyARG.
        /// </summary>
        public static void CleanARGNodes (CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> arg)
        {
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n in arg.Nodes)
            {
                n.Data.Clean ();
            }
        }

        public static void CleanARGNodesEdges (CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> arg)
        {
            CleanARGNodes (arg);
            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> e in arg.Edges)
            {
                e.Data.Clean ();
            }
        }

        /// <summary>
        /// True when the node has exactly one edge.
        /// </summary>
        public static bool IsSoleEdge (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            return node.Edges.Count == 1;
        }

        /// <summary>
        /// Returns the first edge without checking the count; callers use it on nodes expected to
        /// have a single edge.
        /// </summary>
        public static CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> SoleEdge (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            return node.Edges[0];
        }

        /// <summary>
        /// Seed 0 uses defaultSeed silently; 1 draws a time-based seed and reports the value drawn;
        /// any other value is used as the seed and reported, so 42 seeds CyRandomLong with 42.
        /// </summary>
        public ICyRandom CreateCyRandom (uint defaultSeed)
        {
            ICyRandom r;
            CyApp app = CyApp.GetCurrentApp();
            switch (RandomSeed)
            {
                case 0:
                    r = new NorleNo.Common.Base.CyRandomLong(defaultSeed);
                    break;
                case 1:
                    {
                        ulong sv;
                        r = NorleNo.Common.Base.CyRandomLong.CreateRandomWithTimeSeed(out sv);
                        CyVeraMsg.UsedRandomSeed(CyFitter.DsFitMsgMgr, app.ExecutableName, sv.ToString());
                    }
                    break;
                default:
                    r = new NorleNo.Common.Base.CyRandomLong(RandomSeed);
                    CyVeraMsg.UsedRandomSeed(CyFitter.DsFitMsgMgr, app.ExecutableName, RandomSeed.ToString());
                    break;
            }
            return r;
        }
    }
}
