/*
 * Improves an analog placement by simulated annealing. RunAnnealer builds a CyVeraSolution, routes
 * every signal net, and hands control to CySimAnnealer. The annealer repeatedly asks the solution
 * for a random move, prices it by rerouting only the nets that move touches, and then accepts or
 * rejects it. A move is a CyVeraPlacerOperationStack, an ordered list of unload and move
 * operations that can be applied and undone as a unit. Cells tied by paired placement constraints
 * move through CyVeraSubPlacer, a backtracking search that records every step so failed branches
 * can be undone; other cells are swapped directly, with extra legality checks for IO, SIO and
 * fixed-function boxes. The cheapest congestion-free placement seen is kept, restored at the end
 * and written to the report.
 */
#region Using directives

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.P35.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;

#endregion Using directives

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    /// <summary>
    /// Holds the annealing parameters, read once in the constructor, and the IO legality rules that
    /// both the solution and the sub-placer call back into through IsBoxSafe.
    /// </summary>
    internal class CyVeraPlacer
    {
        private CyVeraMgr m_mgr;
        private ICyRandom m_random;
        /// <summary>
        /// Limit on temperature steps, passed to the annealer; defaults to 200.
        /// </summary>
        private int m_maxTempChanges;
        /// <summary>
        /// Returned unchanged by InnerMoveLimit, so every temperature step gets the same number of
        /// moves, 10 by default.
        /// </summary>
        private int m_maxMovesPerTempChange;
        private CyVeraSolution m_soln;
        /// <summary>
        /// Factor that every edge's history cost is multiplied by at each temperature change.
        /// </summary>
        private double m_historyDecay;
        /// <summary>
        /// Added to an edge's history cost, after decay, whenever that edge is over-used.
        /// </summary>
        private double m_historyIncrement;
        /// <summary>
        /// Weight of one over-used routing resource against one unit of wire cost, used both in
        /// Cost and in the per-move change computed by TryMove.
        /// </summary>
        private double m_costBalance;
        /// <summary>
        /// Starting temperature for the annealer and the base of the log-scale progress estimate in
        /// TemperatureChanged.
        /// </summary>
        private double m_initialTemp;
        private double m_freezingTemp;
        /// <summary>
        /// When false, IO moves are also refused if they would put more cells on locations where
        /// CyInitialPlacer.IoBlocksSpecialFunction returns nonzero.
        /// </summary>
        private bool m_allowBlockFixedFunction;
        /// <summary>
        /// Zero selects the adaptive ScheduleTemperatureFast; any other value selects
        /// ScheduleTemperatureFixed and becomes its cooling factor.
        /// </summary>
        private double m_tempDecay;

        public CyVeraPlacer(CyVeraMgr mgr)
        {
            m_mgr = mgr;
            // The generator is seeded with a constant. ParseArgs must run after m_mgr is set,
            // because it reads every parameter through Manager.
            m_random = mgr.CreateCyRandom(0xDEADBEEFu);
            ParseArgs();
        }

        protected CyVeraMgr Manager
        {
            get { return m_mgr; }
        }

        protected ICyRandom Random
        {
            get { return m_random; }
        }

        public int MaxTempChanges
        {
            get { return m_maxTempChanges; }
            set { m_maxTempChanges = value; }
        }

        public int MaxMovesPerTempChange
        {
            get { return m_maxMovesPerTempChange; }
            set { m_maxMovesPerTempChange = value; }
        }

        public double HistoryDecay
        {
            get { return m_historyDecay; }
            set { m_historyDecay = value; }
        }

        public double HistoryIncrement
        {
            get { return m_historyIncrement; }
            set { m_historyIncrement = value; }
        }

        public double CostBalance
        {
            get { return m_costBalance; }
            set { m_costBalance = value; }
        }

        public double InitialTemp
        {
            get { return m_initialTemp; }
            set { m_initialTemp = value; }
        }

        public double FreezingTemp
        {
            get { return m_freezingTemp; }
            set { m_freezingTemp = value; }
        }

        public bool AllowBlockFixedFunction
        {
            get { return m_allowBlockFixedFunction; }
            set { m_allowBlockFixedFunction = value; }
        }

        public double TempDecay
        {
            get { return m_tempDecay; }
            set { m_tempDecay = value; }
        }

        /// <summary>
        /// Reads each tuning parameter from the manager. The second argument is the default used
        /// when the option is not given. The setters do not check ranges.
        /// </summary>
        protected void ParseArgs()
        {
            MaxTempChanges = Manager.GetVeraParam<int>(CyP3FitOptions.FT_VERA_MAX_TEMP_CHANGES, 200);
            MaxMovesPerTempChange = Manager.GetVeraParam<int>(CyP3FitOptions.FT_VERA_MAX_MOVES_PER_TEMP_CAHNGE, 10);
            HistoryDecay = Manager.GetVeraParam<double>(CyP3FitOptions.FT_VERA_HISTORY_DECAY, 0.8);
            HistoryIncrement = Manager.GetVeraParam<double>(CyP3FitOptions.FT_VERA_HISTORY_INCREMENT, 0.5);
            CostBalance = Manager.GetVeraParam<double>(CyP3FitOptions.FT_VERA_COST_BALANCE, 30.0);
            InitialTemp = Manager.GetVeraParam<double>(CyP3FitOptions.FT_VERA_INITIAL_TEMP, 2.0);
            FreezingTemp = Manager.GetVeraParam<double>(CyP3FitOptions.FT_VERA_FREEZING_TEMP, 0.001);
            AllowBlockFixedFunction = Manager.GetVeraParam<bool>(CyP3FitOptions.FT_VERA_ALLOW_BLOCK_FF, false);
            TempDecay = Manager.GetVeraParam<double>(CyP3FitOptions.FT_VERA_TEMP_DECAY, 0.0);
        }

        /// <summary>
        /// Returns true when annealing finished or was not needed. Returns false when the chip is
        /// not a CyP3Chip, when the first full routing fails, or when the annealer was aborted.
        /// History costs are cleared first so that congestion penalties from an earlier routing
        /// pass do not carry into this run.
        /// </summary>
        public bool RunAnnealer()
        {
            CyApp app = CyApp.GetCurrentApp();

            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in m_mgr.MyARG.Edges)
            {
                edge.Data.HistoryCost = 0.0;
            }

            // Refreshes net data from the current placement before deciding whether any net needs
            // routing.
            m_mgr.NetMgr.UpdateAfterPlacement();

            {
                // A net matters only if it joins at least two nodes or carries analog muxes. If no
                // net does, no move can change any cost, so the placement is left as it is and the
                // run counts as successful.
                bool foundNet = false;
                foreach (var net in Manager.NetMgr.SignalNets)
                {
                    if (net.Nodes.Count >= 2 || net.VeraMuxes.Count > 0)
                    {
                        foundNet = true;
                        break;
                    }
                }
                if (!foundNet)
                {
                    _DebugLine_("No routable nets found. Skipping placer improvement.");
                    return true;
                }
            }

            {
                // The solution needs the P3 chip model to look up the fixed opamp output pins in
                // GenerateMove. Any other chip type is reported as an invalid design.
                CyP3Chip chip = Manager.Design.Chip as CyP3Chip;
                if (null == chip)
                {
                    apr.InvalidDesign(CyFitter.DsFitMsgMgr, app.ExecutableName);
                    return false;
                }
                m_soln = new CyVeraSolution(
                    Manager.MyARG,
                    chip,
                    Manager.NetMgr,
                    Manager.InitialPlacer,
                    this,
                    Manager.Router,
                    Manager.MovableCells,
                    Manager.BoxMapper);
            }

            {
                // Routes all signal nets once so the solution starts from a known total wire cost.
                // TryMove and Reject later only adjust that total by differences.
                CyErr cr = m_soln.RerouteAllNets(CyVeraPhase.PLACER_INITIAL);
                if (cr.IsNotOk)
                {
                    return false;
                }
            }

            // With the default TempDecay of 0.0, the success-ratio-driven fast schedule is used.
            CySimAnnealer<CyVeraPlacerOperationStack>.Schedule schedule = ScheduleTemperatureFast;
            if (TempDecay != 0.0)
            {
                schedule = ScheduleTemperatureFixed;
            }

            CySimAnnealer<CyVeraPlacerOperationStack> annealer = new CySimAnnealer<CyVeraPlacerOperationStack>(
                m_maxTempChanges, InitialTemp, FreezingTemp, m_soln,
                InnerMoveLimit, BadMoveProbability, schedule);

            // Any value other than -1 turns on the tab-separated per-step statistics table in the
            // report.
            int statsLevel = Manager.GetVeraParam<int>(CyP3FitOptions.FT_VERA_PLACER_STATS, -1);
            if (statsLevel != -1)
            {
                m_soln.StatsStream = Manager.Report;
                m_soln.PrintStatsHeader();
            }

            // This cost includes the congestion penalty. The saved best placement, by contrast, is
            // ranked by wire cost alone among congestion-free states.
            double initCost = m_soln.Cost;
            annealer.Anneal();
            // Puts back the cheapest congestion-free placement seen during annealing. If none was
            // ever seen, the annealer's last state stays in place.
            m_soln.RestoreBestPlacement();
            _DebugLine_("Initial cost {0}, final cost {1}", initCost, m_soln.Cost);

            Manager.Report.WriteLine("Analog Placement Results:");
            DumpPlacement(Manager.Report, Manager.MovableCells, Manager.FixedCells);
            Manager.Report.WriteLine();
            Manager.Report.Flush();

            // The placement is reported before the abort is signalled, so the report shows
            // whatever state was reached.
            if (annealer.IsAborted)
            {
                _DebugLine_("Annealing process halted prematurely.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes one line per cell in the form "location : name". A parenthesised tag list is
        /// added when the cell is fixed or has paired constraints. The comma flag starts true so
        /// the first entry gets no separator: a fixed cell with constraints A and B gets "(fixed,
        /// A, B)", and an unfixed cell with only A gets "(A)".
        /// </summary>
        private static void WriteCell(TextWriter output, CyPkCell cell, bool isFixed)
        {
            if (isFixed || cell.HasPairedPlacementConstraints)
            {
                StringBuilder sb = new StringBuilder();
                bool comma = true;
                sb.Append("(");
                if (isFixed)
                {
                    sb.Append("fixed");
                    comma = false;
                }
                foreach (CyPkPairedPlacementConstraint cstr in cell.PairedPlacementConstraints)
                {
                    if (!comma)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(cstr.Name);
                    comma = false;
                }
                sb.Append(")");
                output.WriteLine("{0} : {1} {2}", cell.LocationIdentification, cell.Name, sb.ToString());
            }
            else
            {
                output.WriteLine("{0} : {1}", cell.LocationIdentification, cell.Name);
            }
        }

        /// <summary>
        /// Lists fixed cells first, then movable cells that have a carrier. Movable cells left
        /// without a carrier are collected and listed last, except AMUX cells, which are not listed
        /// at all.
        /// </summary>
        internal static void DumpPlacement(TextWriter output, IEnumerable<CyPkCell> movableCells, IEnumerable<CyPkCell> fixedCells)
        {
            foreach (CyPkCell cell in fixedCells)
            {
                WriteCell(output, cell, true);
            }

            List<CyPkCell> unplacedCells = new List<CyPkCell>();
            foreach (CyPkCell cell in movableCells)
            {
                if (cell.Carrier != null)
                {
                    WriteCell(output, cell, false);
                }
                else
                {
                    unplacedCells.Add(cell);
                }
            }

            foreach (CyPkCell cell in unplacedCells)
            {
                if (!(cell is CyPkAmuxCell))
                {
                    output.WriteLine("Unplaced: {0}", cell.Name);
                }
            }
        }

        /// <summary>
        /// Ignores the annealer's state; each temperature step gets the fixed move count.
        /// </summary>
        protected int InnerMoveLimit(CySimAnnealer<CyVeraPlacerOperationStack> annealer)
        {
            return m_maxMovesPerTempChange;
        }

        /// <summary>
        /// Gives the chance of accepting a cost-increasing move. An infinite change, which TryMove
        /// returns when rerouting fails, gets probability zero. Example: a normalized change of 0.1
        /// at temperature 2.0 gives e^-0.05, about 0.95; at temperature 0.01 it gives e^-10, about
        /// 0.00005.
        /// </summary>
        protected double BadMoveProbability(CySimAnnealer<CyVeraPlacerOperationStack> annealer, double costChange)
        {
            if (double.IsInfinity(costChange))
            {
                return 0;
            }

            // Boltzmann probability distribution: e^(-ΔE/(kT)) where 1/(kT)=1/temperature
            double temp = annealer.Temperature;
            return Math.Exp(-costChange / temp);
        }

        /// <summary>
        /// Cools by a factor chosen from the share of accepted moves in the last step: above 0.9
        /// halves, above 0.6 multiplies by 0.75, above 0.3 by 0.9, above 0.1 by 0.8, otherwise by
        /// 0.6. Example: temperature 2.0 with ratio 0.95 becomes 1.0; with ratio 0.45 it becomes
        /// 1.8, so cooling is slowest in the middle band.
        /// </summary>
        protected double ScheduleTemperatureFast(CySimAnnealer<CyVeraPlacerOperationStack> annealer)
        {
            double temp = annealer.Temperature;
            double successRatio = annealer.SuccessRatio;

            if (successRatio > 0.9) return temp * 0.5;
            if (successRatio > 0.6) return temp * 0.75;
            if (successRatio > 0.3) return temp * 0.9;
            if (successRatio > 0.1) return temp * 0.8;
            return temp * 0.6;
        }

        /// <summary>
        /// Applies TempDecay while at least 40 percent of moves succeed or while any resource is
        /// over-used; otherwise the temperature is halved. Example: with TempDecay 0.9, temperature
        /// 1.0 and ratio 0.2, no overuse gives 0.5, while one overuse gives 0.9.
        /// </summary>
        protected double ScheduleTemperatureFixed(CySimAnnealer<CyVeraPlacerOperationStack> annealer)
        {
            double temp = annealer.Temperature;
            double successRatio = annealer.SuccessRatio;

            if (0.4 <= successRatio || (m_soln.CongestionCost != 0))
            {
                return temp * TempDecay;
            }
            return temp * 0.5;
        }

        /// <summary>
        /// Only IO cells are checked; a cell of any other type is allowed in any box it is offered.
        /// For IO cells both boxes are cast to CyPkIOBox, so callers must pass IO boxes with IO
        /// cells.
        /// </summary>
        public bool IsBoxSafe(CyPkCell cell, CyBox newBox, CyBox oldBox)
        {
            bool safe = true;
            if (cell is CyPkIOCell)
            {
                CyPkIOCell ioCell = (CyPkIOCell)cell;
                CyPkIOBox newIoBox = (CyPkIOBox)newBox;
                CyPkIOBox oldIoBox = (CyPkIOBox)oldBox;
                safe &= IsIOBoxSafe(ioCell, newIoBox, oldIoBox);
            }
            return safe;
        }

        /// <summary>
        /// Combines three tests: CheckIOBurn on the target box, CheckIOCellCompatible on the target
        /// location, and the special-function rule. The old box stands in for the cell's current
        /// location when comparing special-function status.
        /// </summary>
        private bool IsIOBoxSafe(CyPkIOCell cell, CyPkIOBox newBox, CyPkIOBox oldBox)
        {
            bool safe = true;
            CyPkIOBox siblingBox = oldBox;

            safe &= m_mgr.InitialPlacer.CheckIOBurn(cell, newBox);
            safe &= m_mgr.InitialPlacer.CheckIOCellCompatible(cell, newBox.Location, false);
            // special non-IO exception: "isolator" IO blocks
            if (!m_mgr.Placer.AllowBlockFixedFunction)
            {
                bool curSpecFunc = (0 != CyInitialPlacer.IoBlocksSpecialFunction(siblingBox.Location, cell));
                bool newSpecFunc = (0 != CyInitialPlacer.IoBlocksSpecialFunction(newBox.Location, cell));
                // a cell may only move to a special-function location if it already sits on one
                safe &= curSpecFunc || !newSpecFunc;
            }
            return safe;
        }

        /// <summary>
        /// Returns the cell held by a box, or null for an empty box, so the swap builders can treat
        /// empty destinations uniformly.
        /// </summary>
        private static CyPkCell GetCellOrNull(CyBox box)
        {
            if (box.Carrying == null) return null;
            return (CyPkCell)box.CarriedAsCell;
        }

        /// <summary>
        /// Clears routing state before a full reroute; RerouteAllNets is its only caller.
        /// </summary>
        private void ResetRoutes()
        {
            Manager.Router.PrepareForInitialRouting(true);
        }

        /// <summary>
        /// Both overloads tag their messages with the "VeraPlacer" category in the manager's debug
        /// output.
        /// </summary>
        protected void _DebugLine_(string msg)
        {
            Manager._DebugLine_("VeraPlacer", msg);
        }

        protected void _DebugLine_(string fmtMsg, params object[] args)
        {
            Manager._DebugLine_("VeraPlacer", fmtMsg, args);
        }

        /// <summary>
        /// One choice point in the backtracking search: where to put one ripped-up cell. Its
        /// choices are the boxes the box mapper allows for that cell, tried in a random order that
        /// is fixed on the first call.
        /// </summary>
        private class CyVeraPlacerDecision : CyDecision
        {
            CyPkCell m_cell;
            CyBox m_oldBox;
            CyVector<CyBox> m_possible;
            CyVeraPlacerSharedState m_shared;

            public CyVeraPlacerDecision(CyPkCell cell, CyBox oldBox, CyVector<CyBox> possible, CyVeraPlacerSharedState shared)
                : base(possible.Count)
            {
                m_cell = cell;
                m_oldBox = oldBox;
                m_possible = possible;
                m_shared = shared;
            }

            /// <summary>
            /// A box is acceptable only if no cell has been moved into it during this sub-problem.
            /// In addition, for every paired constraint whose partner is already settled, the
            /// partner box the constraint derives for this candidate must equal the partner's
            /// actual box. Partners that are still floating impose nothing yet; the check happens
            /// when they are placed.
            /// </summary>
            private bool IsBoxSatisfied(CyBox box)
            {
                if (m_shared.IsBoxForbidden(box))
                {
                    return false;
                }
                foreach (var constraint in m_cell.PairedPlacementConstraints)
                {
                    CyPkCell partnerCell = constraint.GetOtherCell(m_cell);
                    if (m_shared.IsCellAlreadyPlaced(partnerCell))
                    {
                        CyBox partnerOldBox = (CyBox)partnerCell.Carrier;
                        CyBox partnerNewBox = constraint.FindPairedBoxForCandidatePlacement(m_cell, box);
                        if (partnerNewBox != partnerOldBox)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }

            public override CyDecisionMgr.Status MakeDecision(CyDecisionMgr myMgr)
            {
                CyVeraSubPlacer subPlacer = (CyVeraSubPlacer)myMgr;
                // m_currentChoice is zero only before the first attempt. The candidate list is
                // therefore shuffled once, and retries after backtracking continue through the
                // same order instead of restarting.
                if (m_currentChoice == 0)
                {
                    m_possible.Permute(m_shared.Random);
                }
                // The pre-increment makes choices 1-based. With three candidates, choices 1, 2 and
                // 3 read indices 0, 1 and 2, and a later call finds none left and reports failure.
                while (++m_currentChoice <= m_numChoices)
                {
                    CyBox curBox = m_possible[m_currentChoice - 1];
                    if (m_shared.Placer.IsBoxSafe(m_cell, curBox, m_oldBox))
                    {
                        if (IsBoxSatisfied(curBox))
                        {
                            // An occupied box is taken by evicting its occupant, which opens a new
                            // decision for that occupant. The eviction is recorded, so
                            // backtracking restores it.
                            if (null != curBox.Carrying)
                            {
                                // rip up other cell
                                subPlacer.RecursiveRipUp((CyPkCell)curBox.CarriedAsCell);
                            }
                            // The move is pushed onto the operation stack, which applies it at
                            // once on an on-the-fly stack. It is also recorded so the decision
                            // manager can undo it when backtracking.
                            subPlacer.SetStateAndRecordChange(m_shared.Stack.PushMove(m_cell, curBox));
                            return CyDecisionMgr.Status.Ok;
                        }
                    }
                }
                return CyDecisionMgr.Status.Failed;
            }
        }

        /// <summary>
        /// Tracks, for one sub-problem, which cells are floating (unloaded and not yet moved) and
        /// which boxes have received a moved cell. Missing dictionary entries read as false through
        /// TryGetValue, so untouched cells and boxes count as neither floating nor forbidden.
        /// </summary>
        private class CyVeraPlacerSharedState
        {
            IDictionary<CyBox, bool> m_isBoxForbidden;
            IDictionary<CyPkCell, bool> m_isCellFloating;
            CyVeraPlacerOperationStack m_operations;
            ICyRandom m_random;
            CyVeraPlacer m_placer;
            public CyVeraPlacerSharedState(CyVeraPlacerOperationStack operations, ICyRandom random, CyVeraPlacer placer)
            {
                m_isBoxForbidden = new CyDictionary<CyBox, bool>();
                m_isCellFloating = new CyDictionary<CyPkCell, bool>();
                m_operations = operations;
                m_random = random;
                m_placer = placer;
            }
            public CyVeraPlacerOperationStack Stack
            {
                get { return m_operations; }
            }
            public ICyRandom Random
            {
                get { return m_random; }
            }
            public CyVeraPlacer Placer
            {
                get { return m_placer; }
            }
            private bool IsCellFloating(CyPkCell cell)
            {
                bool isFloating;
                m_isCellFloating.TryGetValue(cell, out isFloating);
                return isFloating;
            }
            public bool IsBoxForbidden(CyBox box)
            {
                bool forbidden;
                m_isBoxForbidden.TryGetValue(box, out forbidden);
                return forbidden;
            }
            /// <summary>
            /// Both callers test the floating flag first, so the null carrier of a floating cell is
            /// never looked up here.
            /// </summary>
            private bool IsCellForbidden(CyPkCell cell)
            {
                return IsBoxForbidden((CyBox)cell.Carrier);
            }
            /// <summary>
            /// True once a cell has been ripped up or moved in this sub-problem.
            /// FindAdditionalDecisions uses it to avoid ripping up the same partner twice.
            /// </summary>
            public bool IsCellAlreadyInvolved(CyPkCell cell)
            {
                return IsCellFloating(cell) || IsCellForbidden(cell);
            }
            /// <summary>
            /// True for a cell that was ripped up and has since been moved into a box during this
            /// sub-problem.
            /// </summary>
            public bool IsCellAlreadyPlaced(CyPkCell cell)
            {
                return !IsCellFloating(cell) && IsCellForbidden(cell);
            }
            /// <summary>
            /// An unload marks the cell floating and frees its old box; a move settles the cell and
            /// claims the target box.
            /// </summary>
            public void ApplyOperationToState(ICyVeraPlacerOperation operation)
            {
                if (operation is CyVeraPlacerUnloadOperation)
                {
                    m_isCellFloating[operation.Cell] = true;
                    m_isBoxForbidden[operation.Box] = false;
                }
                else if (operation is CyVeraPlacerMoveOperation)
                {
                    m_isCellFloating[operation.Cell] = false;
                    m_isBoxForbidden[operation.Box] = true;
                }
            }
            /// <summary>
            /// Reverses the flags set by ApplyOperationToState. Undoing a move makes the cell
            /// floating again and frees the box; undoing an unload clears the floating flag.
            /// </summary>
            public void UndoOperationFromState(ICyVeraPlacerOperation operation)
            {
                if (operation is CyVeraPlacerUnloadOperation)
                {
                    m_isCellFloating[operation.Cell] = false;
                    m_isBoxForbidden[operation.Box] = false;
                }
                else if (operation is CyVeraPlacerMoveOperation)
                {
                    m_isCellFloating[operation.Cell] = true;
                    m_isBoxForbidden[operation.Box] = false;
                }
            }
        }

        /// <summary>
        /// Undo entry for one operation recorded during the search. Undo pops the top of the shared
        /// stack rather than looking up its own operation. Records must therefore be undone in the
        /// reverse of the order they were added, or the popped operation will not match
        /// m_operation.
        /// </summary>
        private class CyVeraPlacerRecord : ICyChangeRecord
        {
            private ICyVeraPlacerOperation m_operation;
            private CyVeraPlacerSharedState m_sharedState;

            public CyVeraPlacerRecord(ICyVeraPlacerOperation operation, CyVeraPlacerSharedState sharedState)
            {
                m_operation = operation;
                m_sharedState = sharedState;
            }

            public void Undo()
            {
                m_sharedState.Stack.Pop();
                m_sharedState.UndoOperationFromState(m_operation);
            }
        }

        /// <summary>
        /// Backtracking search that finds boxes for a cell and for everything it displaces or is
        /// paired with. Each rip-up adds a decision; Solve then picks boxes for those decisions and
        /// rips up further occupants as needed.
        /// </summary>
        private class CyVeraSubPlacer : CyDecisionMgr
        {
            private CyBoxMapper m_boxMapper;
            private CyVeraPlacerSharedState m_sharedState;
            public CyVeraSubPlacer(CyBoxMapper boxMapper, CyVeraPlacerOperationStack operations, ICyRandom random, CyVeraPlacer placer)
                : base(CyDecisionMgr.SearchOrder.FailureFirst)
            {
                m_boxMapper = boxMapper;
                m_sharedState = new CyVeraPlacerSharedState(operations, random, placer);
            }

            /// <summary>
            /// Seeds the search in a fixed order. cellTwo, if given, is ripped up first so the
            /// target box is empty and cellTwo gets its own decision. Next, cellOne is unloaded and
            /// moved into the box; these two steps update the shared state but add no change
            /// record. Finally cellOne's paired partners are ripped up so they can follow it.
            /// </summary>
            public void SetupProblem(CyPkCell cellOne, CyPkCell cellTwo, CyBox box)
            {
                if (null != cellTwo)
                {
                    RecursiveRipUp(cellTwo);
                }
                m_sharedState.ApplyOperationToState(m_sharedState.Stack.PushUnload(cellOne));
                m_sharedState.ApplyOperationToState(m_sharedState.Stack.PushMove(cellOne, box));
                FindAdditionalDecisions(cellOne);
            }

            /// <summary>
            /// On failure the whole operation stack is undone, which puts the cells back where they
            /// were. On success the stack is left applied for TryMove to price.
            /// </summary>
            public CyDecisionMgr.Status DivineSolution()
            {
                CyDecisionMgr.Status sts = Solve();
                if (CyDecisionMgr.Status.Failed == sts)
                {
                    m_sharedState.Stack.Undo();
                }
                return sts;
            }

            /// <summary>
            /// Every step the search may need to back out goes through here, which keeps the shared
            /// flags and the change records in step.
            /// </summary>
            public void SetStateAndRecordChange(ICyVeraPlacerOperation operation)
            {
                m_sharedState.ApplyOperationToState(operation);
                AddChangeRecord(new CyVeraPlacerRecord(operation, m_sharedState));
            }

            /// <summary>
            /// Unloads a cell, records the unload, and opens a decision for where the cell goes
            /// next. The old box is passed along for IsBoxSafe's special-function comparison.
            /// Partners of a constrained cell are ripped up too, through FindAdditionalDecisions,
            /// which calls back into this method.
            /// </summary>
            public void RecursiveRipUp(CyPkCell cell)
            {
                ICyVeraPlacerOperation operation = m_sharedState.Stack.PushUnload(cell);
                SetStateAndRecordChange(operation);
                CreateDecision(cell, operation.Box);
                if (cell.HasPairedPlacementConstraints)
                {
                    FindAdditionalDecisions(cell);
                }
            }

            /// <summary>
            /// Breadth-first walk over paired constraints that collects every cell reachable from
            /// the given cell, excluding that cell itself. Example: constraints A–B and B–C give
            /// [B, C] for A. The Contains check adds each cell only once, so cycles terminate.
            /// </summary>
            private static CyLinkedList<CyPkCell> CollectSideConstrainedCells(CyPkCell cell)
            {
                CyLinkedList<CyPkCell> sidecar = new CyLinkedList<CyPkCell>();
                sidecar.AddFirst(cell);
                for (LinkedListNode<CyPkCell> node = sidecar.First; node != null; node = node.Next)
                {
                    CyPkCell c = node.Value;
                    foreach (CyPkPairedPlacementConstraint cstr in c.PairedPlacementConstraints)
                    {
                        CyPkCell other = cstr.GetOtherCell(c);
                        if (!sidecar.Contains(other))
                        {
                            sidecar.AddLast(other);
                        }
                    }
                }
                sidecar.RemoveFirst();
                return sidecar;
            }

            /// <summary>
            /// Rips up every transitive partner that is not already floating or placed in this
            /// sub-problem.
            /// </summary>
            private void FindAdditionalDecisions(CyPkCell cell)
            {
                CyLinkedList<CyPkCell> sideCars = CollectSideConstrainedCells(cell);
                foreach (CyPkCell sideCar in sideCars)
                {
                    if (!m_sharedState.IsCellAlreadyInvolved(sideCar))
                    {
                        RecursiveRipUp(sideCar);
                    }
                }
            }

            private void CreateDecision(CyPkCell cell, CyBox oldBox)
            {
                CyVector<CyBox> possible = m_boxMapper.PossibleBoxes(cell);
                CyDecision decision = new CyVeraPlacerDecision(cell, oldBox, possible, m_sharedState);
                AddDecision(decision);
            }
        }

        /// <summary>
        /// The annealer's view of the placement: it generates moves, prices them incrementally, and
        /// keeps or rolls them back. m_wireCost is the running total wire cost. RerouteAllNets sets
        /// it exactly; TryMove and Reject adjust it by differences.
        /// </summary>
        protected class CyVeraSolution : ICySimAnnealStatefulSoln<CyVeraPlacerOperationStack>
        {
            /// <summary>
            /// Progress is reported once per this many temperature changes.
            /// </summary>
            const int TempChangeCountNotify = 10;

            CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> m_ARG;
            CyP3Chip m_chip;
            CyVeraNetMgr m_netMgr;
            CyInitialPlacer m_initialPlacer;
            CyVeraPlacer m_placer;
            CyVeraRouter m_router;
            CyVector<CyPkCell> m_movableCells;
            CyBoxMapper m_boxMapper;
            /// <summary>
            /// The stack most recently passed to TryMove. Reject needs it, and both Accept and
            /// Reject clear it.
            /// </summary>
            CyVeraPlacerOperationStack m_curMove;
            ICyRandom m_random;

            CySimAnnealer<CyVeraPlacerOperationStack> m_annealer;
            TextWriter m_statsStream;

            double m_wireCost;
            double m_prevWireCost;

            int m_tempChangeCount;

            // saving the best placement
            CyDictionary<CyPkCell, CyBox> m_bestPlacement;
            /// <summary>
            /// Wire cost of the saved placement. It is only meaningful once m_bestPlacement is
            /// non-null; SaveBestPlacement tests for null before relying on the comparison.
            /// </summary>
            double m_bestWireCost;

            public CyVeraSolution(CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> arg,
                                  CyP3Chip chip,
                                  CyVeraNetMgr netMgr,
                                  CyInitialPlacer initialPlacer,
                                  CyVeraPlacer placer,
                                  CyVeraRouter router,
                                  IEnumerable<CyPkCell> movableCells,
                                  CyBoxMapper boxMapper)
            {
                m_ARG = arg;
                m_chip = chip;
                m_netMgr = netMgr;
                m_initialPlacer = initialPlacer;
                m_placer = placer;
                m_router = router;
                // Kept in its own vector, which GenerateRandomMove reorders in place while
                // shuffling.
                m_movableCells = new CyVector<CyPkCell>(movableCells);
                m_boxMapper = boxMapper;
                m_curMove = null;
                m_random = placer.Random;
            }

            /// <summary>
            /// Number of over-used routing resources, as reported by the router.
            /// </summary>
            public int CongestionCost
            {
                get { return m_router.OverUseCount; }
            }

            public TextWriter StatsStream
            {
                get { return m_statsStream; }
                set { m_statsStream = value; }
            }

            /// <summary>
            /// Example: a wire cost of 120 with 2 over-used resources and the default balance of 30
            /// gives 120 + 60 = 180.
            /// </summary>
            public double Cost
            {
                get { return m_wireCost + m_placer.CostBalance * CongestionCost; }
            }

            double ICySimAnnealStatefulSoln<CyVeraPlacerOperationStack>.Cost()
            {
                return Cost;
            }

            public CySimAnnealer<CyVeraPlacerOperationStack> Annealer
            {
                get { return m_annealer; }
                // Setting the annealer also hooks PrintStats as its per-step statistics callback.
                // TemperatureChanged, the log line in TryMove and RestoreBestPlacement all read
                // Annealer.
                set
                {
                    m_annealer = value;
                    m_annealer.StatsMethod = new CySimAnnealer<CyVeraPlacerOperationStack>.StatsDel(PrintStats);
                }
            }

            /// <summary>
            /// Refreshes net data for the given nets and reroutes only those nets in the
            /// improvement phase.
            /// </summary>
            private CyErr ForceReroute(IEnumerable<CyVeraNet> nets)
            {
                m_netMgr.UpdateAfterPlacement(nets);
                CyErr e = m_router.RerouteNets(CyVeraPhase.PLACER_IMPROVE, nets, false);
                return e;
            }

            /// <summary>
            /// Used after a move is undone: net data is refreshed to the restored placement, and
            /// the router puts back these nets' earlier routes.
            /// </summary>
            private void RevertNets(IEnumerable<CyVeraNet> nets)
            {
                m_netMgr.UpdateAfterPlacement(nets);
                m_router.RevertRoutes(nets);
            }

            /// <summary>
            /// Adds the net to nets. For each analog mux on it, the mux's Eye and Nose nets are
            /// added to muxes, so a move also reprices routes through those muxes.
            /// </summary>
            private static void DivvyMuxNets(CyVeraNet net, CySet<CyVeraNet> nets, CySet<CyVeraNet> muxes)
            {
                nets.Add(net);
                foreach (CyVeraMux mux in net.VeraMuxes)
                {
                    muxes.Add(mux.Eye);
                    muxes.Add(mux.Nose);
                }
            }

            /// <summary>
            /// Lazily yields nets, then muxes. It is enumerated afresh each time it is passed on,
            /// so the sets must not change between the before and after cost measurements.
            /// </summary>
            private IEnumerable<CyVeraNet> PerturbedNets(CySet<CyVeraNet> nets, CySet<CyVeraNet> muxes)
            {
                foreach (CyVeraNet net in nets)
                {
                    yield return net;
                }
                foreach (CyVeraNet mux in muxes)
                {
                    yield return mux;
                }
            }

            /// <summary>
            /// Finds the nets touched by the cells of every operation. The same set is passed as
            /// both output arguments of GatherRoutableAnalogSignals, which merges both signal
            /// lists. Cells without analog routing info contribute nothing.
            /// </summary>
            private void CollectNetsAndMuxes(CyVeraPlacerOperationStack stack, out CySet<CyVeraNet> nets, out CySet<CyVeraNet> muxes)
            {
                nets = new CySet<CyVeraNet>();
                muxes = new CySet<CyVeraNet>();
                foreach (var operation in stack.Operations)
                {
                    ICyPkAnalogRoutingInfo cell = operation.Cell as ICyPkAnalogRoutingInfo;
                    if (null != cell)
                    {
                        var neighbors = new CySet<CySignal>();
                        cell.GatherRoutableAnalogSignals(neighbors, neighbors);
                        foreach(var neighbor in neighbors)
                        {
                            DivvyMuxNets(m_netMgr.GetNet(neighbor), nets, muxes);
                        }
                    }
                }
            }

            /// <summary>
            /// Prices a move by rerouting only the affected nets. The cost of those nets is
            /// measured before and after, and the difference updates m_wireCost. The result is
            /// normalized by the previous total wire cost, or by 1.0 when that total is zero.
            /// Example: previous total 200, affected nets drop by 10, one more over-used resource,
            /// balance 30 gives (-10 + 30) / 200 = 0.1.
            /// </summary>
            public double TryMove(CyVeraPlacerOperationStack stack)
            {
                m_prevWireCost = m_wireCost;
                m_curMove = stack;

                CySet<CyVeraNet> nets, muxes;
                CollectNetsAndMuxes(stack, out nets, out muxes);
                int congestionCostBefore = CongestionCost;
                double wireCostBefore = WireCost(PerturbedNets(nets, muxes));
                // An on-the-fly stack was already applied while the sub-placer built it; an
                // all-at-once stack is applied only now.
                if (!m_curMove.IsAppliedOnTheFly)
                {
                    m_curMove.Apply();
                }
                // A failed reroute still leaves the move applied. The error only turns the
                // returned cost into infinity below, which BadMoveProbability maps to zero.
                CyErr e = ForceReroute(PerturbedNets(nets, muxes));
                int congestionCostAfter = CongestionCost;
                double wireCostAfter = WireCost(PerturbedNets(nets, muxes));
                double wireCostChange = wireCostAfter - wireCostBefore;
                m_wireCost += wireCostChange;

                double healthyCost = m_prevWireCost > 0.0 ? m_prevWireCost : 1.0;
                double congestionCostChange = congestionCostAfter - congestionCostBefore;
                double normCost = (wireCostChange + m_placer.CostBalance * congestionCostChange) / healthyCost;

                // A change at or below zero is logged with probability 1, as an improving move.
                m_placer._DebugLine_("Trying move {0}, normalized cost change is {1} (wireCostChange={2}, congestionChange={3}), probability={4}",
                    m_curMove.ToString(),
                    normCost, wireCostChange, congestionCostChange,
                    normCost <= 0.0 ? 1.0 : m_placer.BadMoveProbability(Annealer, normCost));

                // Runs after every trial. A congestion-free state reached by any trial, including
                // one that is later rejected, can become the saved best.
                SaveBestPlacement();
                if (e.IsNotOk)
                {
                    return double.PositiveInfinity;
                }
                return normCost;
            }

            /// <summary>
            /// The move and its new routes stay in place; only the pending-move reference is
            /// cleared.
            /// </summary>
            public void Accept()
            {
                m_placer._DebugLine_("Accepted last move");
                m_curMove = null;
            }

            /// <summary>
            /// Re-measures the pending move's nets, undoes all its operations in reverse, restores
            /// the nets' previous routes, and corrects m_wireCost by the difference. It must follow
            /// a TryMove, because m_curMove is dereferenced.
            /// </summary>
            public void Reject()
            {
                CySet<CyVeraNet> nets, muxes;
                CollectNetsAndMuxes(m_curMove, out nets, out muxes);
                m_placer._DebugLine_("Rejected last move");
                double oldWireCost = WireCost(PerturbedNets(nets, muxes));
                m_curMove.Undo();
                RevertNets(PerturbedNets(nets, muxes));
                double newWireCost = WireCost(PerturbedNets(nets, muxes));
                double wireCostChange = newWireCost - oldWireCost;
                m_wireCost += wireCostChange;
                m_curMove = null;
            }

            /// <summary>
            /// Builds a move for cells with paired constraints. It returns null at once if the two
            /// cells are the same, if the target box is not safe for cellOne, or if cellTwo is not
            /// a movable cell. Otherwise a sub-placer on an on-the-fly stack puts cellOne in boxTwo
            /// and resettles everything displaced. The stack comes back already applied, or null
            /// after being undone.
            /// </summary>
            public CyVeraPlacerOperationStack GenerateConstrainedSolution(CyPkCell cellOne, CyPkCell cellTwo, CyBox boxTwo)
            {
                if (cellOne == cellTwo)
                {
                    return null;
                }
                if (!m_placer.IsBoxSafe(cellOne, boxTwo, (CyBox)cellOne.Carrier))
                {
                    return null;
                }
                if (!m_movableCells.Contains(cellTwo))
                {
                    return null;
                }
                CyVeraPlacerOperationStack stack =
                    new CyVeraPlacerOperationStack(CyVeraPlacerOperationStack.StackType.OnTheFly);
                CyVeraSubPlacer subPlacer = new CyVeraSubPlacer(m_boxMapper, stack, m_random, m_placer);
                subPlacer.SetupProblem(cellOne, cellTwo, boxTwo);
                CyDecisionMgr.Status sts = subPlacer.DivineSolution();
                if (CyDecisionMgr.Status.Failed != sts)
                {
                    return stack;
                }
                return null;
            }

            /// <summary>
            /// Plain swap between cellOne's current box and boxTwo, built by GenerateMove. It is
            /// null when GenerateMove finds the swap illegal.
            /// </summary>
            public CyVeraPlacerOperationStack GenerateUnconstrainedSwap(CyPkCell cellOne, CyBox boxTwo)
            {
                CyBox boxOne = cellOne.Carrier as CyBox;
                CyVeraPlacerOperationStack operationStack = GenerateMove(boxOne, boxTwo);
                return operationStack;
            }

            /// <summary>
            /// Visits movable cells in random order by swapping a random later cell into slot i
            /// before using it. For each cell, candidate boxes are tried in random order, and the
            /// first legal move found is returned. Null means no cell had any legal move.
            /// </summary>
            public CyVeraPlacerOperationStack GenerateRandomMove(double fracBudgetConsumed, double temperature)
            {
                for (int i = 0; i < m_movableCells.Count; ++i)
                {
                    int j = m_random.Next(i, m_movableCells.Count);
                    m_movableCells.SwapAt(i, j);

                    CyPkCell cell = m_movableCells[i];
                    if (cell is CyPkAmuxCell) continue; // don't move AMUXes

                    CyBox box = cell.Carrier.AsBox;
                    foreach (CyBox other in m_boxMapper.EnumerateBoxes(cell, CyBoxMapper.Order.Random, CyBoxMapper.Filter.Extra))
                    {
                        CyPkCell otherCell = other.Carrying != null ? (CyPkCell)other.CarriedAsCell : null;
                        if (null != otherCell)
                        {
                            // A swap is only considered if the destination's occupant could itself
                            // be placed in this cell's box.
                            if (!m_boxMapper.IsBoxPossible(otherCell, box))
                            {
                                continue;
                            }
                        }
                        CyVeraPlacerOperationStack operationStack;
                        // Paired constraints on either cell need the backtracking sub-placer;
                        // otherwise a direct swap is enough.
                        if (((null != otherCell) && otherCell.HasPairedPlacementConstraints) || cell.HasPairedPlacementConstraints)
                        {
                            operationStack = GenerateConstrainedSolution(cell, otherCell, other);
                        }
                        else
                        {
                            operationStack = GenerateUnconstrainedSwap(cell, other);
                        }

                        if (null != operationStack)
                        {
                            return operationStack;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Called at each temperature change. It reports progress once per
            /// TempChangeCountNotify calls, updates history costs, and then reroutes all nets from
            /// scratch. A reroute failure aborts annealing.
            /// </summary>
            public void TemperatureChanged()
            {
                m_tempChangeCount++;
                if (m_tempChangeCount >= TempChangeCountNotify)
                {
                    m_tempChangeCount = 0;
                    // Progress is measured on a log scale between the initial and freezing
                    // temperatures. Example: initial 2.0, freezing 0.001, current 0.02 gives
                    // ln(0.01) / ln(0.0005), about -4.61 / -7.60, which is 60 percent. The result
                    // is capped at 100 because the temperature can fall below the freezing point.
                    double currentLn = Math.Log(Annealer.Temperature / Annealer.InitialTemp);
                    double coldLn = Math.Log(Annealer.FreezingPoint / Annealer.InitialTemp);
                    int pctIteration = (int)((currentLn / coldLn) * 100);
                    if (pctIteration > 100)
                    {
                        pctIteration = 100;
                    }
                    CyApp app = CyApp.GetCurrentApp();
                    apr.PlacerProgress(CyFitter.DsFitMsgMgr, app.ExecutableName, pctIteration);
                }
                UpdateHistory();
                CyErr cr = RerouteAllNets(CyVeraPhase.PLACER_IMPROVE);
                if (cr.IsNotOk)
                {
                    Annealer.Abort();
                }
            }

            /// <summary>
            /// Clears routing and reroutes every signal net. The total wire cost is then recomputed
            /// from scratch over MostNets, replacing the running total that TryMove and Reject
            /// adjusted. m_prevWireCost is set before and after only so the log line can show the
            /// old and new totals.
            /// </summary>
            public CyErr RerouteAllNets(CyVeraPhase phase)
            {
                CyErr e = CyErr.Ok;
                m_placer.ResetRoutes();
                e = m_router.RerouteNets(phase, m_netMgr.SignalNets, true);
                if (e.IsNotOk) { return e; }
                m_prevWireCost = m_wireCost;
                m_wireCost = WireCost(m_netMgr.MostNets);
                m_placer._DebugLine_("Reroute: old cost {0}, new cost {1}", m_prevWireCost, m_wireCost);
                m_prevWireCost = m_wireCost;
                return e;
            }

            /// <summary>
            /// Both cells are unloaded before either is moved, so neither move targets a box that
            /// still holds a cell. Because Undo runs in reverse, the moves are undone first and the
            /// unloads then restore the original boxes. boxLhs must hold a cell; boxRhs may be
            /// empty, which turns this into a plain move.
            /// </summary>
            private static void GenerateGenericSwap(CyVeraPlacerOperationStack stack, CyBox boxLhs, CyBox boxRhs)
            {
                CyPkCell lhsCell = CyVeraPlacer.GetCellOrNull(boxLhs);
                CyPkCell rhsCell = CyVeraPlacer.GetCellOrNull(boxRhs);

                stack.PushUnload(lhsCell);
                if (null != rhsCell)
                {
                    stack.PushUnload(rhsCell);
                }
                stack.PushMove(lhsCell, boxRhs);
                if (null != rhsCell)
                {
                    stack.PushMove(rhsCell, boxLhs);
                }
            }

            /// <summary>
            /// Swaps two box pairs at once, first with first and second with second. All occupied
            /// boxes are unloaded first, then each cell moves to the opposite box of its pair.
            /// Empty boxes are skipped, so any of the four may be empty.
            /// </summary>
            public static void GenerateSioSwap(CyVeraPlacerOperationStack stack, CyBox boxLhsOne, CyBox boxRhsOne, CyBox boxLhsTwo, CyBox boxRhsTwo)
            {
                CyPkCell lhsCellOne = CyVeraPlacer.GetCellOrNull(boxLhsOne);
                CyPkCell lhsCellTwo = CyVeraPlacer.GetCellOrNull(boxLhsTwo);
                CyPkCell rhsCellOne = CyVeraPlacer.GetCellOrNull(boxRhsOne);
                CyPkCell rhsCellTwo = CyVeraPlacer.GetCellOrNull(boxRhsTwo);

                if (null != lhsCellOne)
                {
                    stack.PushUnload(lhsCellOne);
                }
                if (null != rhsCellOne)
                {
                    stack.PushUnload(rhsCellOne);
                }
                if (null != lhsCellTwo)
                {
                    stack.PushUnload(lhsCellTwo);
                }
                if (null != rhsCellTwo)
                {
                    stack.PushUnload(rhsCellTwo);
                }

                if (null != lhsCellOne || null != rhsCellOne)
                {
                    if (null != lhsCellOne)
                    {
                        stack.PushMove(lhsCellOne, boxRhsOne);
                    }
                    if (null != rhsCellOne)
                    {
                        stack.PushMove(rhsCellOne, boxLhsOne);
                    }
                }
                if (null != lhsCellTwo || null != rhsCellTwo)
                {
                    if (null != lhsCellTwo)
                    {
                        stack.PushMove(lhsCellTwo, boxRhsTwo);
                    }
                    if (null != rhsCellTwo)
                    {
                        stack.PushMove(rhsCellTwo, boxLhsTwo);
                    }
                }
            }

            /// <summary>
            /// Builds an all-at-once swap between srcBox and destBox, or returns null when the swap
            /// would break an IO, SIO, fixed-function or reference rule. Because nothing is applied
            /// until TryMove, operations pushed before a later check fails change nothing, and the
            /// stack is simply dropped. The cases are SIO references, other IO boxes,
            /// fixed-function blocks, and a generic swap for everything else.
            /// </summary>
            private CyVeraPlacerOperationStack GenerateMove(CyBox srcBox, CyBox destBox)
            {
                if (srcBox == destBox)
                {
                    return null;
                }
                CyPkCell srcCell = srcBox.Carrying as CyPkCell;
                CyPkCell destCell = destBox.Carrying as CyPkCell;
                CyVeraPlacerOperationStack stack =
                    new CyVeraPlacerOperationStack(CyVeraPlacerOperationStack.StackType.AllAtOnce);

                // SIO cells occupy box pairs: spb1 with its partner spb2 on the source side, and
                // dpb1 with dpb2 on the destination side. pairedstays is true when the source SIO
                // reference has a second cell.
                if (srcCell is CyPkSIORef)
                {
                    CyPkSIORef sio = (CyPkSIORef)srcCell;
                    CyPkIOBox spb1 = srcBox as CyPkIOBox;
                    CyPkIOBox spb2 = CyInitialPlacer.GetPairedSIO(spb1);
                    CyPkIOCell c1, c2;
                    CyInitialPlacer.GetSIOCells(sio, out c1, out c2);
                    bool pairedstays = (c2 != null);

                    CyPkIOBox dpb1 = destBox as CyPkIOBox;
                    CyPkCell dbc1 = dpb1.Carrying as CyPkCell;
                    CyPkIOBox dpb2 = CyInitialPlacer.GetPairedSIO(dpb1);
                    CyPkCell dbc2 = dpb2.Carrying as CyPkCell;

                    CyPkSIORef dsio = null;
                    bool destsio = false;

                    // check destination
                    if (dbc1 is CyPkSIORef)
                    {
                        dsio = (CyPkSIORef)dbc1;
                    }
                    else if (dbc2 is CyPkSIORef)
                    {
                        dsio = (CyPkSIORef)dbc2;
                    }

                    // check destsio
                    if (dsio != null)
                    {
                        // destsio is true only when the destination SIO reference fills both boxes
                        // of its pair.
                        destsio = ((dsio.GetIO(0) != null) && (dsio.GetIO(1) != null));
                    }

                    // dc1 and dc2 are the destination cells that would move back into spb1 and
                    // spb2.
                    CyPkIOCell dc1 = null, dc2 = null;
                    if (destsio) // they are both here
                    {
                        dc1 = dsio.GetIO(0);
                        dc2 = dsio.GetIO(1);
                    }
                    else // get the relevant cells
                    {
                        CyPkIOCell _unused;

                        CyPkSIORef dsio1 = dbc1 as CyPkSIORef;
                        if (dsio1 != null)
                        {
                            CyInitialPlacer.GetSIOCells(dsio1, out dc1, out _unused);
                        }
                        CyPkSIORef dpc2 = dbc2 as CyPkSIORef;
                        if (dpc2 != null)
                        {
                            CyInitialPlacer.GetSIOCells(dpc2, out dc2, out _unused);
                        }
                    }

                    // c1 must fit the first destination box in every case.
                    if (!m_initialPlacer.CheckIOCellCompatible(c1, dpb1.Location, false))
                    {
                        return null;
                    }
                    // A full SIO pair moves as a whole. Both source cells must fit the destination
                    // pair, the two pairs must differ, no box may be burned, and any destination
                    // cells must fit the source boxes.
                    if (pairedstays)
                    {
                        if (!m_initialPlacer.CheckIOCellCompatible(c2, dpb2.Location, false))
                        {
                            return null;
                        }
                        if (dpb2 == spb1)
                        {
                            // if spb1 == dpb2, then it's not a swap
                            return null;
                        }
                        if (0 != spb1.Burned || 0 != spb2.Burned || 0 != dpb1.Burned || 0 != dpb2.Burned)
                        {
                            return null;
                        }
                        if ((dc1 != null) && (!m_initialPlacer.CheckIOCellCompatible(dc1, spb1.Location, false)))
                        {
                            return null;
                        }
                        if ((dc2 != null) && (!m_initialPlacer.CheckIOCellCompatible(dc2, spb2.Location, false)))
                        {
                            return null;
                        }

                        // special non-IO exception: "isolator" IO blocks
                        if (!m_placer.AllowBlockFixedFunction)
                        {
                            // handle left case
                            int curLeft = 0 == CyInitialPlacer.IoBlocksSpecialFunction(spb1.Location, c1) ? 0 : 1;
                            int curLeftPaired = 0 == CyInitialPlacer.IoBlocksSpecialFunction(spb1.Location, dc1) ? 0 : 1;
                            int newLeft = 0 == CyInitialPlacer.IoBlocksSpecialFunction(dpb1.Location, c1) ? 0 : 1;
                            int newLeftPaired = 0 == CyInitialPlacer.IoBlocksSpecialFunction(dpb1.Location, dc1) ? 0 : 1;

                            // handle right case
                            int curRight = 0 == CyInitialPlacer.IoBlocksSpecialFunction(spb2.Location, c2) ? 0 : 1;
                            int curRightPaired = 0 == CyInitialPlacer.IoBlocksSpecialFunction(spb2.Location, dc2) ? 0 : 1;
                            int newRight = 0 == CyInitialPlacer.IoBlocksSpecialFunction(dpb2.Location, c2) ? 0 : 1;
                            int newRightPaired = 0 == CyInitialPlacer.IoBlocksSpecialFunction(dpb2.Location, dc2) ? 0 : 1;

                            // curTotal counts cells on special-function locations where they sit
                            // now (c1 at spb1, dc1 at dpb1, and the same on the right); newTotal
                            // counts them after the swap. The swap is refused if the count grows,
                            // for example from 1 to 2, and allowed if it stays the same or falls.
                            int curTotal = curLeft + newLeftPaired + curRight + newRightPaired;
                            int newTotal = curLeftPaired + newLeft + curRightPaired + newRight;

                            if (newTotal > curTotal)
                            {
                                return null;
                            }
                        }

                        GenerateSioSwap(stack, spb1, dpb1, spb2, dpb2);
                    }
                    else if (!destsio)
                    {
                        // A single SIO cell swaps only its first box. Neither box may be burned,
                        // any destination cell must fit spb1, and each cell must stay pairable
                        // with whatever will share its SIO pair after the swap.
                        if (0 != spb1.Burned || 0 != dpb1.Burned)
                        {
                            return null;
                        }
                        if ((dc1 != null) && (!m_initialPlacer.CheckIOCellCompatible(dc1, spb1.Location, false)))
                        {
                            return null;
                        }
                        // After the swap, c1 shares a pair with dc2 at the destination, and dc1
                        // shares one with the cell left in spb2.
                        if (!CyInitialPlacer.CheckSIOPairable(c1, dc2) ||
                            !CyInitialPlacer.CheckSIOPairable(CyInitialPlacer.GetSIOCellForBox(spb2), dc1))
                        {
                            return null;
                        }

                        // special non-IO exception: "isolator" IO blocks
                        if (!m_placer.AllowBlockFixedFunction)
                        {
                            bool curLeft = 0 != CyInitialPlacer.IoBlocksSpecialFunction(spb1.Location, c1);
                            bool curLeftPaired = 0 != CyInitialPlacer.IoBlocksSpecialFunction(spb1.Location, dc1);
                            bool newLeft = 0 != CyInitialPlacer.IoBlocksSpecialFunction(dpb1.Location, c1);
                            bool newLeftPaired = 0 != CyInitialPlacer.IoBlocksSpecialFunction(dpb1.Location, dc1);
                            // Refuses the swap when it raises the number of cells on
                            // special-function locations. curLeft and newLeftPaired describe the
                            // cells where they sit now; newLeft and curLeftPaired describe where
                            // they would go. The first clause catches zero becoming one or more,
                            // the second catches one becoming two.
                            if ((!curLeft && !newLeftPaired && (curLeftPaired || newLeft)) ||
                                (curLeftPaired && newLeft && (!curLeft || !newLeftPaired)))
                            {
                                return null;
                            }
                        }

                        GenerateGenericSwap(stack, spb1, dpb1);
                    }
                    else
                    {
                        // A destination holding a full SIO pair cannot take a single SIO cell.
                        return null;
                    }
                }
                else if (srcBox is CyPkIOBox)
                {
                    CyPkIOBox ioBox = (CyPkIOBox)srcBox;
                    CyPkIOCell ioCell = srcCell as CyPkIOCell;
                    CyPkIOBox mirror = destBox as CyPkIOBox;
                    // An IO swap needs both boxes unburned, no SIO reference at the destination,
                    // and each cell compatible with the other's box. The swap is also refused when
                    // the destination cell requires the EAIO capability.
                    if (0 != ioBox.Burned || ((null != mirror) && 0 != mirror.Burned))
                    {
                        return null;
                    }
                    if (destBox.Carrying is CyPkSIORef)
                    {
                        return null;
                    }
                    if (!m_initialPlacer.CheckIOCellCompatible(ioCell, mirror.Location, false))
                    {
                        return null;
                    }
                    CyPkIOCell ioCell2 = destBox.Carrying as CyPkIOCell;
                    if (ioCell2 != null)
                    {
                        if ((ioCell2.RequiredCapabilities & CyIOCapability.EAIO) == CyIOCapability.EAIO)
                        {
                            return null;
                        }
                        if (!m_initialPlacer.CheckIOCellCompatible(ioCell2, ioBox.Location, false))
                        {
                            return null;
                        }
                    }
                    // special non-IO exception: "isolator" IO blocks
                    if (!m_placer.AllowBlockFixedFunction)
                    {
                        bool curLeft = 0 != CyInitialPlacer.IoBlocksSpecialFunction(ioBox.Location, ioCell);
                        bool curLeftPaired = 0 != CyInitialPlacer.IoBlocksSpecialFunction(ioBox.Location, ioCell2);
                        bool newLeft = 0 != CyInitialPlacer.IoBlocksSpecialFunction(mirror.Location, ioCell);
                        bool newLeftPaired = 0 != CyInitialPlacer.IoBlocksSpecialFunction(mirror.Location, ioCell2);
                        // Same counting rule as in the SIO case: the swap is refused when the
                        // number of cells on special-function locations would rise.
                        if ((!curLeft && !newLeftPaired && (curLeftPaired || newLeft)) ||
                            (curLeftPaired && newLeft && (!curLeft || !newLeftPaired)))
                        {
                            return null;
                        }
                    }
                    GenerateGenericSwap(stack, srcBox, destBox);
                }
                else if (srcBox is CyPkFixedFunctionBlockBox)
                {
                    // The block cells are swapped first; the checks below can still cancel the
                    // whole stack.
                    GenerateGenericSwap(stack, srcBox, destBox);
                    CyPkFixedFunctionBlockBox lbox = (CyPkFixedFunctionBlockBox)srcBox;
                    // An opamp block's output is tied to a fixed IO pin, so moving the opamp also
                    // moves the cells on those pins. Either both blocks have such a pin or neither
                    // may. When both do, each output cell must fit the other pin, and the pins are
                    // swapped as well.
                    if (lbox.Location.BlkType == CyPkFFBLocation.FFBType.OpAmp)
                    {
                        CyPkFFBLocation srcLoc = lbox.Location;
                        CyPkFFBLocation dstLoc = destBox.Location as CyPkFFBLocation;
                        CyPkIOCell vout1 = null;
                        CyPkIOBox box1 = null;

                        int port, pin;
                        if (m_chip.GetFixedIoForAbufVout(srcLoc.BlkId, out port, out pin))
                        {
                            box1 = m_chip.GetPortAt(port).GetIo(pin);
                            vout1 = box1.Carrying as CyPkIOCell;
                        }

                        CyPkIOBox box2 = null;
                        CyPkIOCell vout2 = null;

                        if (m_chip.GetFixedIoForAbufVout(dstLoc.BlkId, out port, out pin))
                        {
                            box2 = m_chip.GetPortAt(port).GetIo(pin);
                            vout2 = box2.Carrying as CyPkIOCell;
                        }

                        if (vout2 != null)
                        {
                            if ((box1 == null) || !m_initialPlacer.CheckIOCellCompatible(vout2, box1.Location, false))
                            {
                                return null;
                            }
                        }

                        if (vout1 != null)
                        {
                            if ((box2 == null) || !m_initialPlacer.CheckIOCellCompatible(vout1, box2.Location, false))
                            {
                                return null;
                            }
                        }

                        if (box1 != null && box2 != null)
                        {
                            GenerateGenericSwap(stack, box1, box2);
                        }
                        else if (box1 != null || box2 != null)
                        {
                            return null;
                        }
                    }

                    // The cell coming from destBox must still have its reference satisfied at the
                    // source block's location.
                    CyPkFFBCell cell = destCell as CyPkFFBCell;
                    if (cell != null)
                    {
                        if (!CyInitialPlacer.IsVrefSatisfied(cell, lbox.Location))
                        {
                            return null;
                        }
                    }
                }
                else
                {
                    GenerateGenericSwap(stack, srcBox, destBox);
                }

                return stack;
            }

            /// <summary>
            /// Nets with a locked route are skipped. An unrouted net counts as 1e6, so a routing
            /// failure outweighs ordinary wire lengths. Example: routes costing 4 and 7 plus one
            /// unrouted net sum to 1000011.
            /// </summary>
            private static double WireCost(IEnumerable<CyVeraNet> nets)
            {
                double sum = 0.0;
                foreach (CyVeraNet net in nets)
                {
                    if (net.LockedRoute != null)
                    {
                        continue;
                    }
                    double cost = net.Route != null ? net.Route.WireCost : 1e6;
                    sum += cost;
                }
                return sum;
            }

            /// <summary>
            /// Decays every edge's history cost and adds the increment to over-used edges. Example
            /// with the defaults: 0.5 on an over-used edge becomes 0.5 * 0.8 + 0.5 = 0.9; on a
            /// normal edge it becomes 0.4.
            /// </summary>
            private void UpdateHistory()
            {
                foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in m_ARG.Edges)
                {
                    edge.Data.HistoryCost *= m_placer.HistoryDecay;
                    if (edge.Data.IsOverUsed)
                    {
                        edge.Data.HistoryCost += m_placer.HistoryIncrement;
                    }
                }
            }

            /// <summary>
            /// Column names match the fields PrintStats writes, in the same order. StatsStream must
            /// be set before this is called.
            /// </summary>
            public void PrintStatsHeader()
            {
                m_statsStream.WriteLine("Pass\tStep\tTemp\tGood\tBad\tBadKeep\tOKRatio\tMinProbability\tMeanProbability\tMaxProbability\tWire$$\tOveruse\tLast$$\tStep$$\tBest$$");
            }

            /// <summary>
            /// Writes one row per annealer statistics callback, and does nothing when no stats
            /// stream was set.
            /// </summary>
            public void PrintStats(CySimAnnealer<CyVeraPlacerOperationStack> annealer)
            {
                if (null != m_statsStream)
                {
                    m_statsStream.WriteLine("{0}\t{1}\t{2:F5}\t{3}\t{4}\t{5}\t{6:F2}\t{7:E7}\t{8:E7}\t{9:E7}\t{10}\t{11}\t{12}\t{13}\t{14}",
                        annealer.Pass, annealer.Step, annealer.Temperature, annealer.GoodMoves,
                        annealer.BadMoves, annealer.BadMovesAccepted,
                        annealer.SuccessRatio, annealer.MinProbability, annealer.MeanProbability,
                        annealer.MaxProbability, m_wireCost, CongestionCost, annealer.CurrentCost, annealer.BestStepCost,
                        annealer.BestEverCost);
                    m_statsStream.Flush();
                }
            }

            /// <summary>
            /// Keeps a snapshot of carriers only for states with no over-used resource. The
            /// snapshot is replaced when the wire cost is lower or when none exists yet. Cells
            /// without a box carrier are left out and are not touched on restore.
            /// </summary>
            public void SaveBestPlacement()
            {
                if (CongestionCost == 0)
                {
                    if ((m_wireCost < m_bestWireCost) || (m_bestPlacement == null))
                    {
                        m_placer._DebugLine_("Saved best placement with cost {0}", m_wireCost);
                        if (m_bestPlacement == null)
                        {
                            m_bestPlacement = new CyDictionary<CyPkCell, CyBox>(m_movableCells.Count);
                        }
                        else
                        {
                            m_bestPlacement.Clear();
                        }

                        foreach (CyPkCell cell in m_movableCells)
                        {
                            CyBox box = cell.Carrier as CyBox;
                            if (null != box)
                            {
                                m_bestPlacement.Add(cell, box);
                            }
                        }
                        m_bestWireCost = m_wireCost;
                    }
                }
            }

            /// <summary>
            /// Writes the saved carriers and locations back directly, without operations. It then
            /// refreshes all nets and reroutes from scratch, which also resets m_wireCost. It does
            /// nothing if no congestion-free state was ever saved.
            /// </summary>
            public void RestoreBestPlacement()
            {
                if (m_bestPlacement != null)
                {
                    m_placer._DebugLine_("Restoring best placement with cost {0}", m_bestWireCost);

                    foreach (KeyValuePair<CyPkCell, CyBox> placement in m_bestPlacement)
                    {
                        CyPkCell cell = placement.Key;
                        CyBox box = placement.Value;
                        cell.Carrier = box;
                        cell.Location = (CyPkLocation)box.Location;
                    }
                
                    m_placer.Manager.NetMgr.UpdateAfterPlacement();
                    CyErr cr = RerouteAllNets(CyVeraPhase.PLACER_IMPROVE);
                    if (cr.IsNotOk)
                    {
                        Annealer.Abort();
                    }
                }
            }
        }

        /// <summary>
        /// A single reversible placement step. Box is the box involved: the target of a move, or
        /// the box an unload left.
        /// </summary>
        public interface ICyVeraPlacerOperation
        {
            void Apply();
            void Undo();
            CyBox Box { get; }
            CyPkCell Cell { get; }
        }

        /// <summary>
        /// Puts a cell into a box. Undo empties the cell rather than restoring an earlier box, so a
        /// move is reversible only when an unload of the same cell precedes it on the stack, as the
        /// swap builders and the sub-placer arrange.
        /// </summary>
        private class CyVeraPlacerMoveOperation : ICyVeraPlacerOperation
        {
            CyPkCell m_cell;
            CyBox m_box;

            public CyBox Box
            {
                get { return m_box; }
            }
            public CyPkCell Cell
            {
                get { return m_cell; }
            }

            public CyVeraPlacerMoveOperation(CyPkCell cell, CyBox box)
            {
                m_cell = cell;
                m_box = box;
            }

            public void Apply()
            {
                m_cell.Carrier = m_box;
                m_cell.Location = (CyPkLocation)m_cell.Carrier.Location;
            }

            public void Undo()
            {
                m_cell.Carrier = null;
                m_cell.Location = null;
            }

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("Move {0} to {1}", m_cell.Name, m_box.Location);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Captures the cell's box at construction, so it must be created while the cell is still
        /// in that box; Undo puts the cell back there.
        /// </summary>
        private class CyVeraPlacerUnloadOperation : ICyVeraPlacerOperation
        {
            CyPkCell m_cell;
            CyBox m_box;

            public CyBox Box
            {
                get { return m_box; }
            }
            public CyPkCell Cell
            {
                get { return m_cell; }
            }

            public CyVeraPlacerUnloadOperation(CyPkCell cell)
            {
                m_cell = cell;
                m_box = (CyBox)cell.Carrier;
            }

            public void Apply()
            {
                m_cell.Carrier = null;
                m_cell.Location = null;
            }

            public void Undo()
            {
                m_cell.Carrier = m_box;
                m_cell.Location = (CyPkLocation)m_cell.Carrier.Location;
            }

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("Unload {0} from {1}", m_cell.Name, m_box.Location);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Ordered list of operations that forms one move. An on-the-fly stack applies each
        /// operation as it is pushed and undoes it when popped, so the sub-placer sees the
        /// placement change during its search. An all-at-once stack only records operations until
        /// Apply is called.
        /// </summary>
        internal class CyVeraPlacerOperationStack
        {

            public enum StackType
            {
                OnTheFly,
                AllAtOnce
            };

            private CyVector<ICyVeraPlacerOperation> m_operations;

            private readonly StackType m_type;

            public CyVeraPlacerOperationStack(StackType type)
            {
                m_operations = new CyVector<ICyVeraPlacerOperation>();
                m_type = type;
            }

            public IEnumerable<ICyVeraPlacerOperation> Operations
            {
                get { return m_operations; }
            }

            public bool IsAppliedOnTheFly
            {
                get { return m_type == StackType.OnTheFly; }
            }

            private void Push(ICyVeraPlacerOperation operation)
            {
                if (IsAppliedOnTheFly)
                {
                    operation.Apply();
                }
                m_operations.Add(operation);
            }

            /// <summary>
            /// Removes the last operation, undoing it first if the stack is on-the-fly.
            /// </summary>
            public ICyVeraPlacerOperation Pop()
            {
                ICyVeraPlacerOperation operation = m_operations[m_operations.MaxIndex];

                if (IsAppliedOnTheFly)
                {
                    operation.Undo();
                }

                m_operations.RemoveAt(m_operations.MaxIndex);

                return operation;
            }

            public ICyVeraPlacerOperation PushMove(CyPkCell cell, CyBox box)
            {
                CyVeraPlacerMoveOperation operation = new CyVeraPlacerMoveOperation(cell, box);
                Push(operation);
                return operation;
            }

            public ICyVeraPlacerOperation PushUnload(CyPkCell cell)
            {
                ICyVeraPlacerOperation operation = new CyVeraPlacerUnloadOperation(cell);
                Push(operation);
                return operation;
            }

            /// <summary>
            /// Applies every operation in push order. TryMove calls this only for all-at-once
            /// stacks, since on-the-fly stacks are already applied.
            /// </summary>
            public void Apply()
            {
                for (int i = 0; i < m_operations.Count; ++i)
                {
                    m_operations[i].Apply();
                }
            }

            /// <summary>
            /// Undoes operations in reverse push order, so a swap's moves are undone before its
            /// unloads. The operations stay in the list.
            /// </summary>
            public void Undo()
            {
                for (int i = m_operations.MaxIndex; i >= 0; --i)
                {
                    m_operations[i].Undo();
                }
            }

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                foreach (ICyVeraPlacerOperation op in m_operations)
                {
                    sb.AppendLine(op.ToString());
                }
                return sb.ToString();
            }
        }
    }
}
