/*
 * Builds the route models used in static timing analysis of a mapped chip design. The constructor
 * walks the chip's hod hierarchy once and fills a map from each signal to the jacks that carry it,
 * so the map is complete before any subclass constructor body runs. A static factory picks the
 * concrete model, and subclasses supply ComputeJackDelays. They can use the shared static helpers,
 * which classify jacks and wires by owner and bus type, find the jacks across a switch box, and
 * spot direct interrupt or DRQ mux outputs. A separate graph check cross-checks jacks and wires
 * gathered from enabled carriers, and debug text goes to the report writer only at verbose level 4
 * or above.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using System.Diagnostics.Contracts;
using NorleNo.Common.Base;

using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal abstract class CyPkStaRouteModelBase
    {
        #region public types
        #endregion

        #region public properties
        #region protected
        /// <summary>
        /// Reads through Design, so it is usable only after the constructor has assigned Design.
        /// </summary>
        protected CyPkChipParams ChipParams { get { return Design.Chip.Params; } }
        #endregion
        #region public

        /// <summary>
        /// Keys are never null, because jacks without a signal are skipped. Each vector lists that
        /// signal's jacks in hierarchy traversal order.
        /// </summary>
        public CyDictionary<CySignal, CyVector<CyJack>> JacksMap { get { return m_jacksMap; } }
        #endregion
        #endregion
        #region public methods
        #region protected
        protected CyPkStaRouteModelBase(CyPkDesignMapped mappedDesign, TextWriter report)
        {
            Contract.Requires(mappedDesign != null);
            Contract.Requires(report != null);
            Design = mappedDesign;
            Report = report;
            m_jacksMap = new CyDictionary<CySignal, CyVector<CyJack>>();
            // Design must already be set here, since the walk starts at Design.Chip. Running it in
            // the base constructor means subclass constructors already see a filled map.
            FindAllJacks(Design.Chip, m_jacksMap);
        }
        #endregion
        #region public
        public static CyPkStaRouteModelBase CreateRouteModel(CyPkStaRouteModelName type, CyStaTimingInfo timingInfo, CyPkDesignMapped mappedDesign, TextWriter report)
        {
            Contract.Requires(timingInfo != null);
            Contract.Requires(mappedDesign != null);
            Contract.Requires(report != null);

            // Lumped builds CyPkStaRouteModel. RcTree, DEFAULT and any other enum value all build
            // CyPkStaRouteRc. timingInfo is only handed to the subclass and is not kept by the
            // base.
            switch (type)
            {
                case CyPkStaRouteModelName.Lumped:
                    return new CyPkStaRouteModel(timingInfo, mappedDesign, report);
                case CyPkStaRouteModelName.RcTree:
                case CyPkStaRouteModelName.DEFAULT:
                    return new CyPkStaRouteRc(timingInfo, mappedDesign, report);
                default:
                    return new CyPkStaRouteRc(timingInfo, mappedDesign, report);
            }
        }

        /// <summary>
        /// Defaults to 0, which keeps both DebugPrint overloads silent until it is raised to 4 or
        /// more.
        /// </summary>
        public int VerboseLevel { get; set; }

        public bool EnableRouteCycleWarning { get; set; }

        public abstract IDictionary<CyJack, double> ComputeJackDelays(CyJack source);
        #endregion
        #endregion

        #region protected methods
        #endregion

        #region fields
        #endregion

        #region privates
        #region objects
        private CyDictionary<CySignal, CyVector<CyJack>> m_jacksMap;

        #endregion
        #region properties
        protected CyPkDesignMapped Design { get; private set; }

        protected TextWriter Report { get; private set; }

        #endregion
        #region methods

        #region create signals
        #region populate jack maps
        // Collects the jacks of all boxes, grouped by their signal.
        private static void FindAllJacks(CyHod hod, CyDictionary<CySignal, CyVector<CyJack>> jacks)
        {
            // Sub-hods are recursed into and boxes have their jacks added. Every other carrier,
            // buses included, contributes nothing. Unlike CheckHod, disabled carriers are not
            // skipped here.
            foreach (CyCarrier carrier in hod.Owned)
            {
                CyHod subHod = carrier as CyHod;
                CyBox box = carrier as CyBox;
                CyBus bus = carrier as CyBus;
                if (subHod != null)
                {
                    FindAllJacks(subHod, jacks);
                }
                else if (box != null)
                {
                    AddJacksToDict(box, jacks);
                }
                else
                {
                    // Buses don't have output jacks, so we can ignore.
                }
            }
        }

        /// <summary>
        /// Groups jacks by signal. For example, jacks a(S1), b(null), c(S1) give {S1: [a, c]}. A
        /// jack that is enumerated twice is added twice.
        /// </summary>
        private static void AddJacksToDict(IEnumerable<CyJack> jacks, CyDictionary<CySignal, CyVector<CyJack>> dict)
        {
            foreach (CyJack j in jacks)
            {
                CySignal signal = j.Signal;
                if (signal == null)
                    continue;
                CyVector<CyJack> jackers;
                if (dict.TryGetValue(signal, out jackers))
                {
                    jackers.Add(j);
                }
                else
                {
                    jackers = new CyVector<CyJack>();
                    jackers.Add(j);
                    dict.Add(signal, jackers);
                }
            }
        }
        #endregion
        #endregion
        #region debug print
        protected void DebugPrint(string str)
        {
            // The threshold 4 is shared with the formatted overload below, so both write under the
            // same condition.
            if (VerboseLevel >= 4)
                Report.WriteLine(str);
        }

        protected void DebugPrint(string format, params object[] args)
        {
            if (VerboseLevel >= 4)
                Report.WriteLine(format, args);
        }
        #endregion
        #region Check Graph

        /// <summary>
        /// Checks that the graph connectivity between the bus wire and jacks only points both ways.
        /// </summary>
        public bool pvt_CheckGraph()
        {
            // Once false, ok stays false. Every check runs to the end, and the result is true only
            // if no check failed.
            bool ok = true;
            // build a list of jacks
            List<CyJack> jacks = new List<CyJack>();
            List<CyWire> wires = new List<CyWire>();
            // Only carriers that are not disabled are collected, together with everything beneath
            // them, so jacks and wires inside a disabled subtree are missing from both lists.
            CheckHod(Design.Chip, jacks, wires);
            Dictionary<CyJack, bool> jackHash = new Dictionary<CyJack, bool>();
            foreach (CyJack wj in jacks)
            {
                // Uses Add rather than the indexer, so a jack collected twice throws an
                // ArgumentException. Wires below use the indexer and tolerate duplicates.
                jackHash.Add(wj, true);
            }
            // From the above jacks, connections points to wires.
            {
                Dictionary<CyWire, bool> wireHash = new Dictionary<CyWire, bool>();
                foreach (CyWire w in wires)
                {
                    wireHash[w] = true;
                }
                foreach (CyJack w in jacks)
                {
                    // A jack with no wire is not checked. A jack attached to a wire must point at
                    // a collected wire, and its owner must classify to a JackType other than NONE.
                    if (w.Wire != null)
                    {
                        if (!wireHash.ContainsKey(w.Wire))
                        {
                            ok = false;
                        }
                        // can't point to nothing
                        if (GetJackType(w) == JackType.NONE)
                        {
                            ok = false;
                        }
                    }
                }
                // this could take a while.
                foreach (CyWire w in wires)
                {
                    // Reverse direction: each jack found on a wire must be one of the collected
                    // jacks, unless its owner is disabled.
                    foreach (CyJack j in w)
                    {
                        if (!jackHash.ContainsKey(j))
                        {
                            if (j.Owner.IsDisabled)
                            {
                                // A jack owned by a disabled object
                                // which can come from a demuxbox or dsi muxbox.
                            }
                            else
                            {
                                ok = false;
                            }
                        }
                    }
                    // GetWireType casts the wire's owner to CyPkBus, so this check assumes every
                    // collected wire belongs to one.
                    if (GetWireType(w) == WireType.NONE)
                    {
                        ok = false;
                    }
                }
                return ok;
            }
        }
        /// <summary>
        /// Tests are independent rather than else-if, so one carrier can add jacks, add tracks and
        /// also be recursed into if it matches several types.
        /// </summary>
        private static void CheckHod(CyHod hod, List<CyJack> jacks, List<CyWire> wires)
        {
            foreach (CyCarrier c in hod.Owned)
            {
                if (c.IsDisabled)
                    continue;
                if (c is ICyJackOwner)
                {
                    ICyJackOwner jo = (ICyJackOwner)c;
                    for (int i = 0; i < jo.OwnedJackCount; i++)
                    {
                        jacks.Add(jo.GetOwnedJackAt(i));
                    }
                }
                if (c is CyBus)
                {
                    CyBus b = (CyBus)c;
                    for (int i = 0; i < b.TrackCount; i++)
                    {
                        wires.AddRange(b.GetTrackAt(i));
                    }
                }
                if (c is CyHod)
                {
                    CheckHod((CyHod)c, jacks, wires);
                }
            }
        }

        #endregion
        #region signal validation
        // Finds the jacks connected to the given jack through its switch box.
        protected static IList<CyJack> FindOtherSide(CyJack jack)
        {
            // An owner that is not a switch box, or a jack index outside both ranges, gives an
            // empty list.
            IList<CyJack> jacks = new List<CyJack>();
            CySwitchBox owner = jack.Owner as CySwitchBox;
            if (owner == null)
                return jacks;
            // Jack indices 0..NumMJacks-1 are the M side and the next NumNJacks are the N side.
            // IsMarked takes the N index first and the M index second.
            CySwitchPattern sw = owner.SwitchPattern;
            // if they passed in a M Jack
            if (0 <= jack.JackIdx && jack.JackIdx < sw.NumMJacks)
            {
                // M jack given: for each N index i marked against it, the N jack at NumMJacks + i
                // is added. For example, with 4 M jacks, M jack 2 and IsMarked(1, 2) true, jack 5
                // is added.
                for (int i = 0; i < sw.NumNJacks; i++)
                {
                    if (sw.IsMarked(i, jack.JackIdx))
                    {
                        jacks.Add(((CyBox)owner).GetOwnedJackAt(sw.NumMJacks + i));
                    }
                }
            }
            // if they passed in a N Jack
            else if (sw.NumMJacks <= jack.JackIdx && jack.JackIdx < sw.NumMJacks + sw.NumNJacks)
            {
                // N jack given: for example, with 4 M jacks, jack 5 has trace index 1, and every M
                // jack m with IsMarked(1, m) true is added.
                int traceIdx = jack.JackIdx - sw.NumMJacks;
                for (int i = 0; i < sw.NumMJacks; i++)
                {
                    if (sw.IsMarked(traceIdx, i))
                    {
                        jacks.Add(((CyBox)owner).GetOwnedJackAt(i));
                    }
                }
            }

            return jacks;
        }

        protected static bool IsDirectIntDrq(CyJack jack)
        {
            CyMuxBox m = jack.Owner as CyMuxBox;
            // Input jacks and jacks not owned by a mux box are never treated as direct.
            if (jack.IsOutput)
            {
                if (m == null)
                {
                    return false;
                }
                // The location is cast to the interrupt location type only after the owner is
                // known to be an interrupt hod. Only mux 0 qualifies, and only when its value is 0
                // or 1.
                if ((m.Owner is CyPkIntrHod) && (((CyPkIntrMuxLocation)m.Location).MuxId == 0))
                {
                    int val = m.GetValue();
                    // Looking for DirectIn or DirectOut
                    if (val == 0
                        || val == 1)
                    {
                        return true;
                    }
                }
                else if ((m.Owner is CyPkDrqHod) && (((CyPkDrqMuxLocation)m.Location).MuxId == 0))
                {
                    int val = m.GetValue();
                    if (val == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        protected enum JackType
        {
            NONE = 0,
            PIBUF = 1,
            HSEGBUF = 2,
            VSEGBUF = 3,
            HCSWITCH = 4,
            HVSWITCH = 5,
            INTERNALMUX = 6,
        }

        /// <summary>
        /// The checks run in order and the first match wins. A segmentation switch jack is
        /// classified by the bus type of its wire, and NONE if it has no wire, the wire's owner is
        /// not a CyPkBus, or the bus is neither HCHAN nor VCHAN.
        /// </summary>
        protected static JackType GetJackType(CyJack jack)
        {
            if (jack.Owner is CyPkSegmentationSwitch)
            {
                CyPkBus b = null;
                if (jack.Wire == null)
                {
                    return JackType.NONE;
                }
                else if ((b = jack.Wire.Owner as CyPkBus) == null)
                {
                    return JackType.NONE;
                }
                else if (b.Type == CyPkBus.BusType.HCHAN)
                {
                    return JackType.HSEGBUF;
                }
                else if (b.Type == CyPkBus.BusType.VCHAN)
                {
                    return JackType.VSEGBUF;
                }
                else
                {
                    return JackType.NONE;
                }
            }
            else if (jack.Owner is CySwitchBox)
            {
                // Among switch boxes, horizontal-channel and DSI switches are tested before HV
                // switches, which are tested before mux boxes. Any other switch box gives NONE.
                if (jack.Owner is CyPkHozChanSwitch || jack.Owner is CyPkDsiSwitch)
                {
                    return JackType.HCSWITCH;
                }
                else if (jack.Owner is CyPkHVSwitch)
                {
                    return JackType.HVSWITCH;
                }
                else if (jack.Owner is CyMuxBox)
                {
                    return JackType.INTERNALMUX;
                }
                else
                {
                    return JackType.NONE;
                }
            }
            else if (jack.Owner is CyBox)
            {
                // Any remaining box owner gives PIBUF. An owner that is not a box gives NONE.
                return JackType.PIBUF;
            }

            return JackType.NONE;
        }

        protected static bool IsJackBuffer(JackType type)
        {
            // Buffer types are PIBUF, HSEGBUF, VSEGBUF and INTERNALMUX. Both switch types and NONE
            // give false.
            switch (type)
            {
                case JackType.PIBUF:
                case JackType.HSEGBUF:
                case JackType.VSEGBUF:
                case JackType.INTERNALMUX:
                    return true;
                case JackType.HCSWITCH:
                case JackType.HVSWITCH:
                    return false;
                default:
                    return false;
            }
        }

        protected static bool IsJackDirectional(JackType type)
        {
            // Directionality is defined as exactly the same set of types as buffering, so changing
            // IsJackBuffer changes this too.
            return IsJackBuffer(type);
        }

        protected enum WireType
        {
            NONE = 0,
            UDB = 1,
            DSIIN2 = 2,
            DSIOUT2 = 3,
            DSIOUT3 = 4,
            HC = 5,
            VC = 6,
            INTERNAL = 7,
        }

        protected static WireType GetWireType(CyWire wire)
        {
            WireType res = WireType.NONE;
            // A null wire returns NONE. For a non-null wire, the cast below throws if the owner is
            // not a CyPkBus.
            if (wire == null)
            {
                return WireType.NONE;
            }
            CyPkBus ownr = (CyPkBus)wire.Owner;
            switch (ownr.Type)
            {
                case CyPkBus.BusType.HCHAN:
                    res = WireType.HC;
                    break;
                case CyPkBus.BusType.VCHAN:
                    res = WireType.VC;
                    break;
                case CyPkBus.BusType.UDB:
                    // A UDB-type bus owned by a CyPkDsi is split by track index: 0–23 give DSIIN2,
                    // 24–39 give DSIOUT2, and 40 and up give DSIOUT3. For example, track 30 gives
                    // DSIOUT2.
                    if (ownr.Owner is CyPkDsi)
                    {
                        if (wire.TrackIdx < 24) res = WireType.DSIIN2;
                        else if (wire.TrackIdx < 40) res = WireType.DSIOUT2;
                        else res = WireType.DSIOUT3;
                    }
                    else if (ownr is CyPkUdbBus)
                    {
                        // A UDB-type bus that is neither under a DSI nor a CyPkUdbBus leaves the
                        // result at NONE.
                        res = WireType.UDB;
                    }
                    break;
                case CyPkBus.BusType.IO:
                case CyPkBus.BusType.DEMUX:
                    // IO and DEMUX buses both count as INTERNAL. Any bus type not listed stays
                    // NONE.
                    res = WireType.INTERNAL;
                    break;
            }

            return res;
        }

        #endregion
        #endregion
        #endregion
    }
}
