/*
 * Wraps packed cells and signals as cells and nets for an analog backtracking placer, and defines
 * constraints the placer runs on those cells. CyPkPlcNet groups a signal under its name, while
 * CyPkPlcCell wraps a CyPkCell with a head flag, chained outputs, a preferred index and the
 * partition-wide modes it needs. Each constraint registers itself with the placer under the comp
 * def names it applies to, and the placer then calls Constrain for matching cells. The base class
 * walks analog signal targets, optionally through amux cells, to find fixed neighbours. It can
 * also fix an FFB to the location nearest an IO cell, recording the claim in the placer's
 * FixedAssignments. The multiple-pads constraint remembers which fixed IO cell holds each master
 * pin and reports an error when a later fixed IO cell lands on a pin held by a user-locked one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Tools.Placer;

namespace NorleNo.Device.FitterPSoC.Common.Analog {
    /// <summary>
    /// Net for the placer's hypergraph. Group is copied from the signal's name at construction, so
    /// nets with the same signal name share a group; assigning Signal later does not update Group.
    /// </summary>
    public class CyPkPlcNet : ICyPkFMGrouped {
        #region Properties
        public CySignal Signal { get; set; }
        #endregion

        #region Interface Overrides
        public string Group {
            get;
            set;
        }

        #endregion

        public CyPkPlcNet(CySignal internalSignal) {
            this.Signal = internalSignal;
            this.Group = (string)internalSignal.Name;
        }
    }

    [DebuggerDisplay("{InnerCell.Name}")]
    public class CyPkPlcCell : ICyBacktrackingPlacerCell {
        public CyPkCell InnerCell { get; set; }
        public bool IsHead { get; set; }
        public Dictionary<String, HashSet<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>> Cout { get; private set; }
        public int PreferredIdx { get; set; }
        public List<CyPkPartitionWideMode> ModesRequired { get; private set; }

        public CyPkPlcCell(CyPkCell cell) {
            this.InnerCell = cell;
            // A new wrapper starts as a head, with an empty Cout map and no preferred index (-1).
            this.IsHead = true;
            this.Cout = new Dictionary<string, HashSet<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>>();
            this.PreferredIdx = -1;

            // Cells that implement ICyPkAnalogModeRequired contribute a copy of their
            // PlacementModes, and all others get an empty list, so ModesRequired is never null.
            var reqModes = cell as ICyPkAnalogModeRequired;
            if (reqModes != null) {
                this.ModesRequired = new List<CyPkPartitionWideMode>(reqModes.PlacementModes);
            }
            else {
                this.ModesRequired = new List<CyPkPartitionWideMode>();
            }
        }

        public IEnumerable<Tuple<string, CyComp>> CoutComps {
            get {
                var chain = this.InnerCell as ICyPkChainedCell;
                if (chain != null) {
                    return chain.CoutCells;
                }
                // Non-chained cells yield an empty array rather than null, so callers can always
                // enumerate the result.
                return new Tuple<string,CyComp>[0];
            }
        }

        #region Debug Methods
        public override string ToString() {
            return (String)this.InnerCell.Name;
        }

        #endregion

        public override bool Equals(object obj) {
            var aObj = obj as CyPkPlcCell;
            return aObj != null && aObj.InnerCell == InnerCell;
        }

        public override int GetHashCode() {
            return InnerCell.GetHashCode();
        }

        #region ICyBacktrackingPlacerCell Members

        public string Name {
            get { return (string)this.InnerCell.Name; }
        }

        public string PartialFitterName {
            get { return CyRTLUtils.ConvertRTLNameToHierName(this.Name); }
        }

        public string BlockType {
            get {
                // The IO check runs first, so IO cells report "IO", FFB cells report their FFBType
                // name, and any other cell gives an empty string.
                var cell = this.InnerCell as CyPkFFBCell;
                if (this.InnerCell is CyPkIOCell) {
                    return "IO";
                }
                else if (cell != null) {
                    return cell.FFBType.ToString();
                }
                return String.Empty;
            }
        }

        #endregion
    }

    #region AMux
    abstract class CyPkPlcConstraint {
        protected readonly CyPkAnalogMgr tr;
        /// <summary>The manager under the name the newer constraints use.</summary>
        protected CyPkAnalogMgr fc { get { return tr; } }
        protected readonly CyPkAnalogPlacer m_placer;
        protected static readonly CyErr ERROR_MESSAGE_ALREADY_GENERATED = new CyErr("");
        public abstract IEnumerable<string> ApplicableCompDefs { get; }
        /// <summary>
        /// Returns CyErr.Ok when the cell satisfies the constraint, otherwise an error describing
        /// the conflict.
        /// </summary>
        public abstract CyErr Constrain(CyPkPlcCell cell);

        protected CyPkPlcConstraint(CyPkAnalogMgr mgr, CyPkAnalogPlacer placer) {
            this.tr = mgr;
            this.m_placer = placer;
        }

        /// <summary>
        /// The placer calls Constrain only after this has run; it registers the constraint once for
        /// each name in ApplicableCompDefs.
        /// </summary>
        public void RegisterWithPlacer() {
            foreach (var ftName in this.ApplicableCompDefs) {
                m_placer.RegisterConstraint(this, ftName);
            }
        }
        protected Dictionary<CyPortDef, List<CyPkCell>> GetConnectedFixedCells(CyPkCell cell, List<String> interestedIn) {
            return GetConnectedFixedCells(cell, interestedIn, false);
        }

        /// <summary>
        /// Maps each port whose signal is analog to the fixed cells on that signal whose comp def
        /// name is in interestedIn. Ports with no match are left out, so an empty dictionary means
        /// no fixed neighbours. With passThroughMux set, the search continues through amux cells.
        /// </summary>
        protected Dictionary<CyPortDef, List<CyPkCell>> GetConnectedFixedCells(CyPkCell cell, List<String> interestedIn, bool passThroughMux) {
            Predicate<CyPort> isFixedAndInListMatcher = candidatePort => {
                var cellMatch = candidatePort.Comp as CyPkCell;
                if (cellMatch == null) return false;
                return (cellMatch.IsFixed && interestedIn.Contains(cellMatch.CompDef.Name));
            };
            Dictionary<CyPortDef, List<CyPkCell>> rv = new Dictionary<CyPortDef, List<CyPkCell>>();
            foreach (CyPort port in cell.Ports) {
                CySignal signal = port.Signal;
                if (CyPkAnalogUtils.IsAnalogSignal(signal)) {
                    var nearestOfType = FindMatchingCells(cell, signal, passThroughMux, isFixedAndInListMatcher);
                    var list = new List<CyPkCell>(nearestOfType);
                    if (list.Count > 0) {
                        rv[port.PortDef] = list;
                    }
                }
            }
            return rv;
        }

        /// <summary>
        /// Fixes the FFB that owns ffbPort to the location nearest the IO cell, searched within
        /// switchDepth and matching the IO's analog terminal, the FFB type and the port. Returns
        /// true if the FFB is already fixed there or is newly fixed there. Returns false if no
        /// location is found, the location is already in FixedAssignments, or the FFB already holds
        /// a location.
        /// </summary>
        protected bool FixToPreferredIO(CyPort ffbPort, CyPkIOCell iocell, bool errorOnConflict, int switchDepth) {
            var ffbcell = (CyPkFFBCell)(ffbPort.Comp);
            var ffbType = ffbcell.FFBType;
            var ioType = iocell.MyCompDef.AnalogTerminal;
            var loc = tr.NearestOfType(switchDepth, (CyLocation)iocell.Location, ioType, ffbType, ffbPort.PortDef);
            if (loc == null) {
                return false;
            }
            if (ffbcell.IsFixed && ffbcell.Location.Equals(loc)) {
                return true;
            }
            CyPkCell prev;
            if (m_placer.FixedAssignments.TryGetValue(loc, out prev)) {
                return false;
            }
            // An FFB that already holds a location is not moved. When conflicts count as errors
            // and the FFB was fixed by this analog pass, its location is released from
            // FixedAssignments, but the result is still false.
            if (ffbcell.Location != null) {
                if (ffbcell.IsFixed) {
                    if (errorOnConflict) {
                        if (ffbcell.FixedByAnalogPR) {
                            m_placer.FixedAssignments.Remove(ffbcell.Location);
                        }
                        else if (ffbcell.FixedByUser) {
                            apr.PairedPlacementFixedFailure(NorleNo.Device.FitLib.Tools.CyFitter.DsFitMsgMgr, NorleNo.Common.Base.CyApp.Current.ExecutableName, (string)ffbcell.Name, (string)iocell.Name);
                        }
                    }
                }
                return false;
            }
            // The location is recorded against the IO cell, not the FFB. The FFB is flagged
            // FixedByAnalogPR so that a later conflict can release it.
            m_placer.FixedAssignments.Add(loc, iocell);
            ffbcell.Location = loc;
            ffbcell.FixedByAnalogPR = true;
            return true;
        }

        /// <summary>
        /// Lazily yields matching cells among the signal's targets, skipping start, and yields
        /// nothing for a null signal. When a target is an amux and passThroughMux is set, it
        /// recurses into each signal the amux passes the target through, with the amux as the new
        /// start. For example, in IO to amux to FFB, searching from the IO with passThroughMux
        /// reaches the FFB.
        /// </summary>
        protected IEnumerable<CyPkCell> FindMatchingCells(CyComp start, CySignal signal, bool passThroughMux, Predicate<CyPort> match) {
            if (signal != null) {
                foreach (CyPort target in signal.Targets) {
                    if (target.Comp == start) { continue; }
                    var cell = target.Comp as CyPkCell;
                    if (cell != null && match(target)) {
                        yield return cell;
                    }
                    if (!passThroughMux || !(cell is CyPkAmuxCell)) { continue; }
                    var asCellAmux = cell as CyPkAmuxCell;
                    foreach (var otherSignal in asCellAmux.PassThrough(target)) {
                        foreach (var cellMatch in FindMatchingCells(asCellAmux, otherSignal, passThroughMux, match)) {
                            yield return cellMatch;
                        }
                    }
                }
            }
        }
    }

    class CyPkMultiplePadsConstraint : CyPkPlcConstraint {
        Dictionary<CyPin, CyPkIOCell> m_pinsUsed = new Dictionary<CyPin, CyPkIOCell>();
        internal CyPkMultiplePadsConstraint(CyPkAnalogMgr mgr, CyPkAnalogPlacer placer) : base(mgr, placer) {  }

        public override IEnumerable<string> ApplicableCompDefs {
            get {
                yield return "iocell";
            }
        }

        public override CyErr Constrain(CyPkPlcCell cell) {
            var iocell = (CyPkIOCell)cell.InnerCell;
            // Unfixed IO cells are neither checked nor recorded.
            if (!iocell.IsFixed) return CyErr.Ok;
            var loc = (CyPkIOBoxLocation)iocell.Location;
            var package = this.tr.MappedDesign.Chip.DeviceNode.PinPackage;
            // The pad comes from the location's port and IO id. Separate pads bonded to one pin
            // resolve to the same master pin, which serves as the key.
            var pad = package.GetPad(loc.RealPortId, (int)loc.IoId);
            var pin = tr.GetMasterPin(pad);
            CyPkIOCell portioIoCell;
            // Only an earlier holder of the pin that is locked by the user produces this error.
            if (pin != null && m_pinsUsed.TryGetValue(pin, out portioIoCell) && portioIoCell.FixedByUser) {
                return new CyErr("Cannot place io \"{0}\" at pad {1}, because io \"{2}\" is locked to pad {3} and both are bonded to the same pin {4}", iocell.Name, iocell.Location.LocationForName, portioIoCell.Name, portioIoCell.Location.LocationForName, pin.Name);
            }
            // Records this IO cell as the holder of its master pin; pads with no master pin are
            // not tracked.
            if (pin != null) {
                m_pinsUsed.Add(pin, iocell);
            }
            return CyErr.Ok;
        }
    }
    #endregion
}
