/*
 * Defines placer blocks for three kinds of IO port and for DRQ and interrupt cells. Each port
 * subclass overrides CheckPortWideSettings to decide whether checkIO can share a port with the IOs
 * already in its slots. The checks run in a fixed order and stop at the first failure; when report
 * is set, the matching message goes to CyFitter.DsFitMsgMgr. skipIO leaves one IO out of the
 * comparison. The DRQ and interrupt blocks build a signal bit set in Init, which GatherSignalIds
 * later ORs into the caller's set, so Init must run first.
 */
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Placer;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using CyP3PlcMsg = NorleNo.Device.FitterPSoC.Common.Placer.plm;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    /// <summary>
    /// Port variant whose port-wide check covers POR state, VTrip and SIO hysteresis, in that
    /// order.
    /// </summary>
    [DebuggerDisplay("Location={Location}")]
    class CyP3PlcIOPort : CyPkPlcIOPort
    {
        public CyP3PlcIOPort(CyPkIOPortLocation loc, CyPkPinModel pinModel, CyPkChip chip, ICyPinUsage pinUsage)
            : base(loc, pinModel, chip, pinUsage)
        {
        }

        /// <summary>
        /// Returns true only if all three checks pass. The first failing check decides the result,
        /// and its message is the only one emitted when report is true.
        /// </summary>
        protected override bool CheckPortWideSettings(CyP3PlcIO checkIO, CyP3PlcIO skipIO = null, bool report = false)
        {
            string execName = CyApp.Current.ExecutableName;
            if (!IOMatchesPOR(checkIO, skipIO))
            {
                if (report)
                {
                    CyP3PlcMsg.MismatchedPOR(CyFitter.DsFitMsgMgr, 
                            execName, 
                            checkIO.IO.Name, 
                            RealId);
                }

                return false;
            }
            if (!IOMatchesVTrip(checkIO, skipIO))
            {
                if (report)
                {
                    CyP3PlcMsg.MismatchedVTrip(CyFitter.DsFitMsgMgr, 
                            execName, 
                            checkIO.IO.Name, 
                            checkIO.IO.VTrip.ToString(), 
                            VTrip(skipIO).ToString(), 
                            RealId);
                }

                return false;
            }
            if (!IOMatchesSioHystSetting(checkIO))
            {
                if (report)
                {
                    CyP3PlcMsg.MismatchedSioHystSetting(CyFitter.DsFitMsgMgr, 
                            execName, 
                            checkIO.IO.Name, 
                            checkIO.IO.SioHystSetting.ToString(), 
                            SioHystSetting(skipIO).ToString(), 
                            RealId);
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// An IO whose PORState is ANY always fits. Otherwise slots are scanned in order: null
        /// slots, skipIO and ANY slots are passed over, and the first remaining slot alone decides.
        /// If every slot is passed over, nothing can conflict and the result is true.
        /// </summary>
        private bool IOMatchesPOR(CyP3PlcIO checkIO, CyP3PlcIO skipIO)
        {
            if (checkIO.IO.PORState == CyPkIOCell.PORModes.ANY)
            {
                return true;
            }

            // The IO has a specific non-wildcard setting, the first other specified setting in the group
            // decides whether it conflicts with the desired setting.
            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> candidate in IOs.Where(i => i != null))
            {
                // The skipped IO must not vote on the port's POR state, or an IO being checked
                // against its own old placement could block itself.
                if (candidate.Data.AsIO == skipIO) 
                    continue;

                // If the IO has wildcard setting it will match anything
                if (candidate.Data.AsIO.IO.PORState == CyPkIOCell.PORModes.ANY)
                {
                    continue;
                }

                // The other specified but non-wildcard setting conflicts with us, we are a no match.
                if (candidate.Data.AsIO.IO.PORState != checkIO.IO.PORState) 
                    return false;
                // Reached only when the first specified setting equals checkIO's, so later slots
                // are never examined.
                return true;
            }
            return true;
        }

        /// <summary>
        /// Only SIO hysteresis set to ENABLED on a port that is not an SIO port fails. Any other
        /// setting, and every setting on an SIO port, passes.
        /// </summary>
        private bool IOMatchesSioHystSetting(CyP3PlcIO checkIO)
        {
            if (!IsSIOPort && checkIO.SioHystSetting == CyP3PlcIO.SioHysteresis.ENABLED)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// VTrip is compared against the port-wide value from VTrip(skipIO). EITHER on either side
        /// acts as a wildcard. For example, a port value of EITHER accepts any checkIO value, while
        /// a port value that differs from a non-EITHER checkIO value fails.
        /// </summary>
        private bool IOMatchesVTrip(CyP3PlcIO checkIO, CyP3PlcIO skipIO)
        {
            // SIO ports are not constrained by this check, so any VTrip passes.
            if (IsSIOPort)
            {
                return true;
            }

            if (checkIO.IO.VTrip == CyPkIOCell.VTripSetting.EITHER)
            {
                return true;
            }

            CyPkIOCell.VTripSetting otherVTrip = VTrip(skipIO);
            if (otherVTrip == CyPkIOCell.VTripSetting.EITHER || (otherVTrip == checkIO.IO.VTrip))
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Port variant whose port-wide check covers VTrip, SIO hysteresis and slew, in that order. It
    /// has no POR check.
    /// </summary>
    [DebuggerDisplay("Location={Location}")]
    class CyM0S8PlcIOPort : CyPkPlcIOPort
    {
        public CyM0S8PlcIOPort(CyPkIOPortLocation loc, CyPkPinModel pinModel, CyPkChip chip, ICyPinUsage pinUsage)
            : base(loc, pinModel, chip, pinUsage)
        {
        }

        /// <summary>
        /// Same short-circuit pattern as the other variants. Only the first failing check's message
        /// is reported.
        /// </summary>
        protected override bool CheckPortWideSettings(CyP3PlcIO checkIO, CyP3PlcIO skipIO = null, bool report = false)
        {
            string execName = CyApp.Current.ExecutableName;
            if (!IOMatchesVTrip(checkIO, skipIO))
            {
                if (report)
                {
                    CyP3PlcMsg.MismatchedVTrip(CyFitter.DsFitMsgMgr, 
                            execName, 
                            checkIO.IO.Name, 
                            checkIO.IO.VTrip.ToString(), 
                            VTrip(skipIO).ToString(), 
                            RealId
                            );
                }

                return false;
            }
            if (!IOMatchesSioHystSetting(checkIO, skipIO))
            {
                if (report)
                {
                    CyP3PlcMsg.MismatchedSioHystSetting(CyFitter.DsFitMsgMgr, 
                            execName, 
                            checkIO.IO.Name,
                            checkIO.IO.SioHystSetting.ToString(),
                            SioHystSetting(skipIO).ToString(),
                            RealId
                            );
                }

                return false;
            }
            if (!IOMatchesSlew(checkIO, skipIO))
            {
                if (report)
                {
                    CyP3PlcMsg.MismatchedSlew(CyFitter.DsFitMsgMgr, 
                            execName, 
                            checkIO.IO.Name,
                            RealId
                            );
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// Only the first non-null slot other than skipIO is compared, because the loop returns on
        /// it either way. A mismatch needs both that slot and checkIO to use their outputs and to
        /// have different Slew values. An empty port, or one holding only skipIO, passes.
        /// </summary>
        private bool IOMatchesSlew(CyP3PlcIO checkIO, CyP3PlcIO skipIO)
        {
            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> candidate in IOs.Where(i => i != null))
            {
                if (candidate.Data.AsIO == skipIO) 
                    continue;

                // If either side leaves its output unused, slew does not matter and the pair fits.
                if (candidate.Data.AsIO.IO.IsOutputUsed && 
                        checkIO.IO.IsOutputUsed && 
                        candidate.Data.AsIO.IO.Slew != checkIO.IO.Slew)
                {
                    return false;
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// Non-SIO ports apply the same ENABLED rule as the other variants. SIO ports compare
        /// checkIO's hysteresis against the port-wide value from SioHystSetting(skipIO), with NONE
        /// on either side accepted.
        /// </summary>
        private bool IOMatchesSioHystSetting(CyP3PlcIO checkIO, CyP3PlcIO skipIO)
        {
            if (!IsSIOPort)
            {
                // Can't have a MIXED whole port setting for a non-SIO port
                if (checkIO.SioHystSetting == CyP3PlcIO.SioHysteresis.ENABLED)
                {
                    return false;
                }
                return true;
            }

            // EmptySlots is subtracted from the slot array length to count occupied slots. For
            // example, 8 slots with 7 empty gives 1. If that single IO is being skipped, only
            // checkIO's own setting is left, so the check passes.
            int usedSlotCount = IOs.Length - EmptySlots;

            // If all slots are empty we don't care, if there is only one and it's 
            // not the one we are skipping, we can't be conflicting with anything
            if (usedSlotCount == 0 || (usedSlotCount == 1 && skipIO != null))
                return true;

            // If either the check or the skip setting is set to none we can pass
            if (checkIO.SioHystSetting == CyP3PlcIO.SioHysteresis.NONE ||
                SioHystSetting(skipIO) == CyP3PlcIO.SioHysteresis.NONE)
            {
                // NONE means no hysteresis requirement on that side, so any setting on the other
                // side is compatible.
                return true;
            }

            // If the skip io has a setting and it doesn't match the check io's, we're no match.
            if (SioHystSetting(skipIO) != checkIO.SioHystSetting)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same rules as the VTrip check of the first port variant: SIO ports always pass, and
        /// EITHER on checkIO or on the port value acts as a wildcard.
        /// </summary>
        private bool IOMatchesVTrip(CyP3PlcIO checkIO, CyP3PlcIO skipIO)
        {
            if (IsSIOPort)
            {
                return true;
            }

            if (checkIO.IO.VTrip == CyPkIOCell.VTripSetting.EITHER)
            {
                return true;
            }

            CyPkIOCell.VTripSetting skipVTrip = VTrip(skipIO);
            if (skipVTrip == CyPkIOCell.VTripSetting.EITHER || (skipVTrip == checkIO.IO.VTrip))
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Port variant whose only port-wide check is SIO hysteresis.
    /// </summary>
    [DebuggerDisplay("Location={Location}")]
    class CyMxS40PlcIOPort : CyPkPlcIOPort
    {
        public CyMxS40PlcIOPort(CyPkIOPortLocation loc, CyPkPinModel pinModel, CyPkChip chip, ICyPinUsage pinUsage)
            : base(loc, pinModel, chip, pinUsage)
        {
        }

        /// <summary>
        /// Fails only through IOMatchesSioHystSetting, so VTrip, POR and slew never block placement
        /// on this kind of port.
        /// </summary>
        protected override bool CheckPortWideSettings(CyP3PlcIO checkIO, CyP3PlcIO skipIO = null, bool report = false)
        {
            string execName = CyApp.Current.ExecutableName;
            if (!IOMatchesSioHystSetting(checkIO))
            {
                if (report)
                {
                    CyP3PlcMsg.MismatchedSioHystSetting(CyFitter.DsFitMsgMgr, 
                            execName, 
                            checkIO.IO.Name, 
                            checkIO.IO.SioHystSetting.ToString(), 
                            SioHystSetting(skipIO).ToString(), 
                            RealId);
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// ENABLED hysteresis is rejected on a non-SIO port. Every other combination is accepted.
        /// </summary>
        private bool IOMatchesSioHystSetting(CyP3PlcIO checkIO)
        {
            if (!IsSIOPort && checkIO.SioHystSetting == CyP3PlcIO.SioHysteresis.ENABLED)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Placer block wrapping a DRQ cell. It starts with no fixed placement and no owner until
    /// Location and Owner are assigned.
    /// </summary>
    [DebuggerDisplay("Location={Location}")]
    class CyP3PlcDrq : CyP3PlcBlock
    {
        public CyP3PlcDrq(CyPkDrqCell drq)
            : base(null, CyP3PlcBlock.FixedBy.NONE)
        {
            m_drq = drq;
        }

        /// <summary>
        /// Marks in m_sigSet, at the ids from the signals map, every digital signal the cell
        /// gathers. It also records the block that produces the termin signal, which TerminDirect
        /// reads later.
        /// </summary>
        public override void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms, CyDictionary<CyComp, CyP3PlcBlock> cellBlockMap)
        {
            // The bit set is sized by signals.MaxId, so every signal id from the same map can be
            // marked.
            m_sigSet = new CyBitSet(signals.MaxId);
            CySet<CySignal> sigList = new CySet<CySignal>();
            Cell.GatherDigitalSignals(sigList);
            foreach (CySignal sig in sigList)
            {
                int sigId = signals[sig];
                m_sigSet[sigId] = true;
            }

            // The producer block exists only when termin is connected and has a source. Otherwise
            // m_terminBlk is cleared, so TerminDirect returns false.
            if (m_drq.Termin != null && m_drq.Termin.Source != null)
            {
                m_terminBlk = cellBlockMap[m_drq.Termin.Source.Comp];
            }
            else
            {
                m_terminBlk = null;
            }
        }

        /// <summary>
        /// DRQ blocks are never released from a UDB, whatever the destination or wrapper node.
        /// </summary>
        public override bool CanRemoveFromUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        {
            return false;
        }

        /// <summary>
        /// Adds this block's signals to sigs without clearing bits already set there.
        /// </summary>
        public override void GatherSignalIds(CyIdMap<CySignal> signalIds, CyBitSet sigs)
        {
            sigs.Or(m_sigSet);
        }
        /// <summary>
        /// Folds location names into bit flags: termin 0x01, termout 0x02, dmareq 0x04. Duplicates
        /// or unknown names leave the value unchanged. For example, {"termin","dmareq"} gives 0x05.
        /// </summary>
        static internal int SignalLocationsHash(CyVector<string> locations)
        {
            int hash = 0;
            foreach (string loc in locations)
            {
                if (loc == "termin") hash |= 0x01;
                if (loc == "termout") hash |= 0x02;
                if (loc == "dmareq") hash |= 0x04;
            }
            return hash;
        }
        /// <summary>
        /// One signal can match several of the cell's ports, so the list may hold more than one
        /// name, added in the order drq, termin, termout.
        /// </summary>
        public override CyVector<string> SignalLocations(CySignal sig)
        {
            CyVector<string> list = new CyVector<string>();
            if (sig == m_drq.Drq)
            {
#pragma warning disable 618
                list.Add(m_drq.MyCompDef.Drq.Name);
#pragma warning restore 618
            }

            if (sig == m_drq.Termin)
            {
#pragma warning disable 618
                list.Add(m_drq.MyCompDef.Termin.Name);
#pragma warning restore 618
            }

            if (sig == m_drq.Termout)
            {
#pragma warning disable 618
                list.Add(m_drq.MyCompDef.Termout.Name);
#pragma warning restore 618
            }

            // Callers receive null, not an empty list, when the signal is not connected to this
            // cell.
            if (list.Count == 0)
                list = null;

            return list;
        }
        /// <summary>
        /// Exposes the DRQ as a generic cell for Init's signal gathering.
        /// </summary>
        public CyPkCell Cell
        {
            get { return m_drq; }
        }

        /// <summary>
        /// Writes a header with the location, then the cell's own user listing.
        /// </summary>
        public override void PrintUser(TextWriter dst, CyPrintStyle style)
        {
            dst.WriteLine("  Dma@ {0} ", this.Location);
            m_drq.PrintUser(dst, style);
        }

        /// <summary>
        /// True only when termin comes from a fixed-function block and chipParams reports a
        /// location for that block's output in the termin routing. A negative result from
        /// LocateFFBinTermin means no such location, and the method returns false.
        /// </summary>
        public bool TerminDirect(CyPkChipParams chipParams)
        {
            if (m_terminBlk != null && m_terminBlk.IsFFBlock)
            {
                CySignal terminSig = Drq.Termin;

                // If the producer has no placement or its location is not an FFB location, block
                // id 0 is used for the lookup.
                int blkId = 0;
                if (m_terminBlk.Location != null && m_terminBlk.Location is CyPkFFBLocation)
                {
                    blkId = ((CyPkFFBLocation)(m_terminBlk.Location)).BlkId;
                }

                // This cast assumes the termin source's component definition is a CyPkFFBCompDef
                // whenever the block reports IsFFBlock.
                int sigLoc = chipParams.LocateFFBinTermin
                        (
                         (terminSig.Source.Comp.CompDef as CyPkFFBCompDef).FFBType,
                         blkId,
                         terminSig.Source.Name,
                         terminSig.Source.Offset
                         );

                if (sigLoc >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The wrapped DRQ cell, also used by TerminDirect to reach the termin signal.
        /// </summary>
        public CyPkDrqCell Drq
        {
            [DebuggerStepThrough]
            get { return m_drq; }
        }

        public override bool IsDrq
        {
            [DebuggerStepThrough]
            get { return true; }
        }

        /// <summary>
        /// Typed view over the shared m_location field. The getter casts, so a location of another
        /// type would throw on read.
        /// </summary>
        public CyPkDrqBoxLocation Location
        {
            [DebuggerStepThrough]
            get { return (CyPkDrqBoxLocation)m_location; }
            [DebuggerStepThrough]
            set { m_location = value; }
        }
        /// <summary>
        /// Typed view over m_owner, cast to the DRQ holder type on read.
        /// </summary>
        public CyP3PlcDrqHod Owner
        {
            [DebuggerStepThrough]
            get { return (CyP3PlcDrqHod)m_owner; }
            [DebuggerStepThrough]
            set { m_owner = value; }
        }
        /// <summary>
        /// Uses the DRQ cell's name when there is one and falls back to the base naming otherwise.
        /// </summary>
        public override string CarriedName()
        {
            if (m_drq != null)
            {
                return m_drq.Name;
            }

            return base.CarriedName();
        }
        /// <summary>
        /// Wrapped cell, set once in the constructor.
        /// </summary>
        private CyPkDrqCell m_drq;
        /// <summary>
        /// One bit per signal id from the map given to Init. It is null until Init runs.
        /// </summary>
        private CyBitSet m_sigSet;
        /// <summary>
        /// Producer of the termin signal, or null when termin has no source.
        /// </summary>
        private CyP3PlcBlock m_terminBlk;
    }

    /// <summary>
    /// Placer block wrapping an interrupt cell, with the same signal bookkeeping as the DRQ block
    /// but no termin handling.
    /// </summary>
    [DebuggerDisplay("Location={Location}")]
    class CyP3PlcIntr : CyP3PlcBlock
    {
        public CyP3PlcIntr(CyPkInterruptCell intr)
            : base(null, CyP3PlcBlock.FixedBy.NONE)
        {
            m_intr = intr;
        }

        /// <summary>
        /// Marks each digital signal of the interrupt cell in m_sigSet by its id in the signals
        /// map.
        /// </summary>
        public override void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms, CyDictionary<CyComp, CyP3PlcBlock> cellBlockMap)
        {
            // Sized by signals.MaxId so that every id from that map fits.
            m_sigSet = new CyBitSet(signals.MaxId);
            CySet<CySignal> sigList = new CySet<CySignal>();
            Intr.GatherDigitalSignals(sigList);
            CySignal firstSig = null;
            foreach (CySignal sig in sigList)
            {
                if (firstSig == null)
                    firstSig = sig;
                int sigId = signals[sig];
                m_sigSet[sigId] = true;
            }
        }

        /// <summary>
        /// Interrupt blocks are never released from a UDB.
        /// </summary>
        public override bool CanRemoveFromUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        {
            return false;
        }

        /// <summary>
        /// Merges this block's signals into sigs, leaving existing bits untouched.
        /// </summary>
        public override void GatherSignalIds(CyIdMap<CySignal> signalIds, CyBitSet sigs)
        {
            sigs.Or(m_sigSet);
        }

        /// <summary>
        /// Read straight from the wrapped cell on each access.
        /// </summary>
        public int Priority
        {
            [DebuggerStepThrough]
            get { return m_intr.Priority; }
        }

        public override void PrintUser(TextWriter dst, CyPrintStyle style)
        {
            dst.WriteLine("  Intr@ {0} ", this.Location);
            m_intr.PrintUser(dst, style);
        }

        public CyPkInterruptCell Intr
        {
            [DebuggerStepThrough]
            get { return m_intr; }
        }

        public override bool IsIntr
        {
            [DebuggerStepThrough]
            get { return true; }
        }

        /// <summary>
        /// Casts the shared m_location on read. The setter stores the value unchecked.
        /// </summary>
        public CyPkIntrBoxLocation Location
        {
            [DebuggerStepThrough]
            get { return (CyPkIntrBoxLocation)m_location; }
            [DebuggerStepThrough]
            set { m_location = value; }
        }
        /// <summary>
        /// Casts the shared m_owner to the interrupt holder type on read.
        /// </summary>
        public CyP3PlcIntrHod Owner
        {
            [DebuggerStepThrough]
            get { return (CyP3PlcIntrHod)m_owner; }
            [DebuggerStepThrough]
            set { m_owner = value; }
        }

        /// <summary>
        /// Uses the interrupt cell's name when present and falls back to the base implementation
        /// otherwise.
        /// </summary>
        public override string CarriedName()
        {
            if (m_intr != null)
            {
                return m_intr.Name;
            }

            return base.CarriedName();
        }
        /// <summary>
        /// Wrapped cell set in the constructor. The bit set below it stays null until Init runs.
        /// </summary>
        private CyPkInterruptCell m_intr;
        private CyBitSet m_sigSet;
    }
}
