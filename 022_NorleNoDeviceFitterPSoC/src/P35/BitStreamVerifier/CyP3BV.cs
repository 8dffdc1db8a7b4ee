/*
 * Models a P35 DMA controller, its DMA channels and the SAR analog block for bitstream
 * verification. CyP3BVDmac builds one DMA per channel, up to NumDrqsPerController, together with a
 * DRQ mux, a termin mux and two termout demuxes, and wires each DMA jack to them. Other code then
 * attaches routing wires through the Connect methods. Configuration bits set the mux select values
 * in ProcessBitstream and DmaProcessBitStream, and MapJacks binds the DMA jacks to the mapped DRQ
 * boxes and copies the mux enables. PropagateSignals and VerifySignals then run channel by channel
 * and stop at the first error, while CyP3BVSar decodes its clock and pump clock choices and
 * compares them with the mapped SAR cell.
 */
using System;

using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

using NorleNo.Device.FitterPSoC.Common.BitStreamVerifier;
using NorleNo.Device.FitterPSoC.P35.Arch;
using NorleNo.Device.FitterPSoC.P35.Mapped;
using NorleNo.Device.FitterPSoC.Common;

using NorleNo.Common.Db.DeviceDb.Arch;



namespace NorleNo.Device.FitterPSoC.P35.BitStreamVerifier
{
    /// <summary>
    /// Verification model of one DMA controller; it owns the jacks of its DMAs and keeps eight
    /// parallel arrays indexed by DRQ channel, each NumDrqsPerController long.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Name={Name}")]
    internal class CyP3BVDmac : CyPkBVChipResource
    {
        /// <summary>
        /// Per-channel selector feeding each DMA's DRQ jack; input 0 comes from a fixed-function
        /// block wire, and inputs 1 and 2 both come from the same UDB wire.
        /// </summary>
        private CyPkBVMux[] m_drqMuxes;
        /// <summary>
        /// Per-channel selector feeding each DMA's termin jack; every termin mux receives the same
        /// candidate inputs through ConnectToTerminMux.
        /// </summary>
        private CyPkBVMux[] m_terminMuxes;
        /// <summary>
        /// Per-channel demuxes that route each DMA's termout signal to one of 16 outputs; termout0
        /// and termout1 of a channel are driven from the same termout wire.
        /// </summary>
        private CyPkBVDeMux[] m_termout0Muxes;
        private CyPkBVDeMux[] m_termout1Muxes;
        /// <summary>
        /// Per-channel DMA models; index i here matches index i in every mux and jack array.
        /// </summary>
        private CyP3BVDma[] m_dmas;

        /// <summary>
        /// Shortcuts to the Drq, Termin and Termout jacks of m_dmas, filled in by Initialize.
        /// </summary>
        private CyPkBVJack[] m_drqJacks;
        private CyPkBVJack[] m_terminJacks;
        private CyPkBVJack[] m_termoutJacks;

        public CyP3BVDmac(CyPkDrqHodLocation location, CyPkChipParams chipParams, string name, CyPkBVLog log)
            :
            base(location, name, log)
        {
            m_dmas = new CyP3BVDma[chipParams.NumDrqsPerController];
            m_drqMuxes = new CyPkBVMux[chipParams.NumDrqsPerController];
            m_terminMuxes = new CyPkBVMux[chipParams.NumDrqsPerController];
            m_termout0Muxes = new CyPkBVDeMux[chipParams.NumDrqsPerController];
            m_termout1Muxes = new CyPkBVDeMux[chipParams.NumDrqsPerController];

            m_drqJacks = new CyPkBVJack[chipParams.NumDrqsPerController];
            m_terminJacks = new CyPkBVJack[chipParams.NumDrqsPerController];
            m_termoutJacks = new CyPkBVJack[chipParams.NumDrqsPerController];

            // Initialize fills the arrays above by index, so it has to run after they are
            // allocated.
            m_isJackOwner = true;
            Initialize();
        }

        /// <summary>
        /// Fills every channel slot by creating the DMA and its four selectors, then linking them
        /// with wires. DRQ and termin signals flow from a mux output into the DMA jack. Termout
        /// flows out of the DMA jack through one intermediate wire that fans out to the inputs of
        /// both termout demuxes. A second call replaces every object and wire built before.
        /// </summary>
        public void Initialize()
        {
            for (int i = 0; i < m_dmas.Length; i++)
            {
                m_dmas[i] = new CyP3BVDma(Location as CyPkDrqHodLocation, "dma_" + i, Log);

                string muxName = String.Format("drq_{0}_{1}_to_1_mux", i, 2);
                // The DRQ mux is built with three inputs, which matches the input indices 0 to 2
                // used by ConnectFFBToDrqMux and ConnectUdbToDrqMux.
                m_drqMuxes[i] = new CyPkBVMux(m_location, muxName, 3, Log);

                muxName = String.Format("termin_{0}_{1}_to_1_mux", i, 16);
                m_terminMuxes[i] = new CyPkBVMux(m_location, muxName, 16, Log);

                muxName = String.Format("termout0_{0}_1_to_{1}_mux", i, 16);
                m_termout0Muxes[i] = new CyPkBVDeMux(m_location, muxName, 16, Log);

                muxName = String.Format("termout1_{0}_1_to_{1}_mux", i, 16);
                m_termout1Muxes[i] = new CyPkBVDeMux(m_location, muxName, 16, Log);

                m_drqJacks[i] = m_dmas[i].Drq;
                CyPkBVWire dmaBusWire = new CyPkBVWire(this, "dma_bus_wire" + i, Log);
                dmaBusWire.Connect(m_drqJacks[i]);
                m_drqMuxes[i].AddOutput(dmaBusWire);

                m_terminJacks[i] = m_dmas[i].Termin;

                CyPkBVWire terminBusWire = new CyPkBVWire(this, "termin_bus_wire" + i, Log);
                terminBusWire.Connect(m_terminJacks[i]);
                m_terminMuxes[i].AddOutput(terminBusWire);

                m_termoutJacks[i] = m_dmas[i].Termout;

                // One intermediate wire per channel lets a single termout jack drive both demuxes;
                // its name is the same for every channel, unlike the bus wires.
                CyPkBVWire termoutWire = CyPkBVWire.CreateIntermediateWire(this, "termout_wire", Log);
                termoutWire.Connect(m_termoutJacks[i]);

                CyPkBVWire termout0BusWire = new CyPkBVWire(this, "termout0_bus_wire" + i, Log);
                termout0BusWire.Connect(termoutWire);
                m_termout0Muxes[i].AddInput(termout0BusWire);

                CyPkBVWire termout1BusWire = new CyPkBVWire(this, "termout1_bus_wire" + i, Log);
                termout1BusWire.Connect(termoutWire);
                m_termout1Muxes[i].AddInput(termout1BusWire);
            }

        }

        /// <summary>
        /// Attaches one UDB wire to inputs 1 and 2 of the DRQ mux for channel drqIdx, so either
        /// select value routes the same UDB signal; drqIdx must be below NumDrqsPerController.
        /// </summary>
        public void ConnectUdbToDrqMux(CyPkBVWire wire, int drqIdx)
        {
            m_drqMuxes[drqIdx].AddInput(wire, 1);
            m_drqMuxes[drqIdx].AddInput(wire, 2);
        }

        /// <summary>
        /// Attaches a fixed-function block wire at input 0 of channel idx's DRQ mux.
        /// </summary>
        public void ConnectFFBToDrqMux(CyPkBVWire wire, int idx)
        {
            m_drqMuxes[idx].AddInput(wire, 0);
        }

        /// <summary>
        /// Here idx is an input slot, not a channel: the wire becomes input idx on every channel's
        /// termin mux, so any channel can select the same source.
        /// </summary>
        public void ConnectToTerminMux(CyPkBVWire wire, int idx)
        {
            for (int i = 0; i < m_terminMuxes.Length; i++)
            {
                m_terminMuxes[i].AddInput(wire, idx);
            }
        }

        /// <summary>
        /// Registers the wire as output idx on every channel's termout0 demux; ConnectToTermOut1Mux
        /// does the same for the termout1 demuxes.
        /// </summary>
        public void ConnectToTermOut0Mux(CyPkBVWire wire, int idx)
        {
            for (int i = 0; i < m_termout0Muxes.Length; i++)
            {
                m_termout0Muxes[i].AddOutput(wire, idx);
            }
        }

        public void ConnectToTermOut1Mux(CyPkBVWire wire, int jackIdx)
        {
            for (int i = 0; i < m_termout1Muxes.Length; i++)
            {
                m_termout1Muxes[i].AddOutput(wire, jackIdx);
            }
        }

        /// <summary>
        /// Propagates each DMA's termout signal in channel order and returns the first failing
        /// result, which leaves later channels unprocessed; with no channels it returns Ok.
        /// </summary>
        public CyErr PropagateSignals()
        {
            CyErr err = CyErr.Ok;
            for (int i = 0; i < m_dmas.Length; i++)
            {
                err = m_dmas[i].PropagateSignals();
                if (err.IsNotOk)
                    return err;
            }

            return err;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private static CyErr VerifyConfig()
        {
            return CyErr.Ok;
        }

        /// <summary>
        /// Checks the jacks of each DMA in channel order and stops at the first error; the DMA
        /// checks read the jacks that MapJacks binds.
        /// </summary>
        public CyErr VerifySignals()
        {
            CyErr err = CyErr.Ok;

            for (int i = 0; i < m_dmas.Length; i++)
            {
                err = m_dmas[i].VerifySignals();
                if (err.IsNotOk)
                    return err;
            }
            return err;
        }

        /// <summary>
        /// Reads two select bits per DRQ mux, higher bit first, and walks along a row until
        /// BitsPerWord bits are used, then moves to the next row. For example, with 8 bits per
        /// word, channels 0 to 3 use row 0 and channel 4 starts at row 1, bit 0. A select value not
        /// below the mux's input count is logged as an error, the old select is kept, and the
        /// method still returns Ok.
        /// </summary>
        public CyErr ProcessBitstream(CyConfigBitsSection section)
        {
            int idx = 0, row = 0;
            for (int i = 0; i < m_drqMuxes.Length; i++)
            {
                bool bit1 = section.GetBit(row, idx++);
                bool bit0 = section.GetBit(row, idx++);

                int selectBits = CyPkBVBitUtility.CombineBits(bit1, bit0);
                if (selectBits < m_drqMuxes[i].Inputs.Count)
                {
                    m_drqMuxes[i].Select = selectBits;
                }
                else
                {
                    string error = String.Format(CyPkBVResource.InvalidMuxSelect, m_drqMuxes[i].Name);
                    Log.WriteError(error);
                }
                if (idx == section.BitsPerWord)
                {
                    row++;
                    idx = 0;
                }
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Sets the termin and termout selectors of one channel from a per-DMA section. The channel
        /// index is parsed from the section name after its first 11 characters, so a shorter name
        /// or a non-numeric remainder throws, and the index must be a valid channel. The low nibble
        /// of word 2 picks the termin input, and the low and high nibbles of word 1 pick the
        /// termout0 and termout1 outputs. For example, word 1 = 0x3A gives termout0 select 10 and
        /// termout1 select 3.
        /// </summary>
        public CyErr DmaProcessBitStream(CyConfigBitsSection section)
        {
            int idx = int.Parse(section.Name.Substring(11));
            CyP3BVDma dma = m_dmas[idx];

            section.GetWord(1);
            section.GetWord(2);

            int val = (int)section.GetWord(2);
            int selVal = CyPkBVBitUtility.GetLowerNibble(val);
            m_terminMuxes[idx].Select = selVal;

            val = (int)section.GetWord(1);
            selVal = CyPkBVBitUtility.GetLowerNibble(val);
            m_termout0Muxes[idx].Select = selVal;

            selVal = CyPkBVBitUtility.GetUpperNibble(val);
            m_termout1Muxes[idx].Select = selVal;

            return CyErr.Ok;
        }



        /// <summary>
        /// Casts the carrier to CyP3DrqHod and binds DMA i to DRQ box i for every box, so the box
        /// count must not exceed NumDrqsPerController; the mux enables are copied afterwards.
        /// </summary>
        public override void MapJacks(CyCarrier dmac)
        {
            CyP3DrqHod drqHod = dmac as CyP3DrqHod;
            for (int i = 0; i < drqHod.DrqBoxCount; i++)
            {
                CyPkDrqBox box = drqHod.GetDrqBox(i);
                m_dmas[i].MapJacks(box);
            }
            CheckAllMuxEnables(drqHod);
        }

        private void CheckAllMuxEnables(CyP3DrqHod drqhod)
        {
            CheckMuxEnables(drqhod.DrqMuxes, m_drqMuxes);
            CheckDeMuxEnables(drqhod.Termout0Muxes, m_termout0Muxes);
            CheckDeMuxEnables(drqhod.Termout1Muxes, m_termout1Muxes);
        }

        /// <summary>
        /// Copies each mapped mux box's IsSet flag to the demux at the same index; the vector must
        /// hold at least as many boxes as there are demuxes.
        /// </summary>
        private static void CheckDeMuxEnables(CyVector<CyMuxBox> muxes, CyPkBVDeMux[] bvDemuxes)
        {
            for (int i = 0; i < bvDemuxes.Length; i++)
            {
                bvDemuxes[i].IsEnabled = muxes[i].IsSet;
            }
        }

        /// <summary>
        /// Same index-by-index enable copy, for the DRQ muxes.
        /// </summary>
        private static void CheckMuxEnables(CyVector<CyMuxBox> muxes, CyPkBVMux[] bvMuxes)
        {
            for (int i = 0; i < bvMuxes.Length; i++)
            {
                bvMuxes[i].IsEnabled = muxes[i].IsSet;
            }
        }

        /// <summary>
        /// Returns the live array, so callers work on the same demux objects this controller routes
        /// through.
        /// </summary>
        public CyPkBVDeMux[] Termout0Muxes
        {
            get
            {
                return m_termout0Muxes;
            }
        }

        public CyPkBVDeMux[] Termout1Muxes
        {
            get
            {
                return m_termout1Muxes;
            }
        }
    }

    /// <summary>
    /// Model of one DMA channel with three jacks: drq and termin created with direction NotSet, and
    /// termout created as an output.
    /// </summary>
    internal class CyP3BVDma : CyPkBVChipResource
    {
        private CyPkBVJack m_drq;
        private CyPkBVJack m_termin;
        private CyPkBVJack m_termout;

        public CyP3BVDma(CyPkDrqHodLocation location, string name, CyPkBVLog log)
            : base(location, name, log)
        {
            m_drq = new CyPkBVJack(this, m_name + "_drq", CyDirection.NotSet, Log);
            m_termin = new CyPkBVJack(this, m_name + "_termin", CyDirection.NotSet, Log);
            m_termout = new CyPkBVJack(this, m_name + "_termout", CyDirection.Output, Log);
            m_isJackOwner = true;
        }

        public CyPkBVJack Drq
        {
            get
            {
                return m_drq;
            }
        }

        public CyPkBVJack Termin
        {
            get
            {
                return m_termin;
            }
        }

        public CyPkBVJack Termout
        {
            get
            {
                return m_termout;
            }
        }

        /// <summary>
        /// Only termout, the one jack created with Output direction, is propagated.
        /// </summary>
        public CyErr PropagateSignals()
        {
            CyErr err = CyErr.Ok;

            err = m_termout.PropagateSignal();

            return err;
        }


        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private static CyErr VerifyConfig()
        {
            return CyErr.Ok;
        }

        /// <summary>
        /// Drq and termin are checked only when their mapped jack carries a signal, while termout
        /// is always checked; the first failure is returned. The mapped jacks come from MapJacks.
        /// </summary>
        public CyErr VerifySignals()
        {
            CyErr err = CyErr.Ok;
            if (m_drq.Jack.Signal != null)
                err = m_drq.VerifySignal();
            if (err.IsNotOk)
                return err;

            if (m_termin.Jack.Signal != null)
            {
                err = m_termin.VerifySignal();
                if (err.IsNotOk)
                    return err;
            }
            err = m_termout.VerifySignal();
            return err;
        }

        /// <summary>
        /// Binds the jacks by position among the box's owned jacks: 0 to drq, 1 to termin and 2 to
        /// termout. A carrier that is not a CyPkDrqBox makes dmaItem null, so the first call
        /// throws.
        /// </summary>
        public override void MapJacks(CyCarrier carrier)
        {
            CyPkDrqBox dmaItem = carrier as CyPkDrqBox;

            m_drq.Jack = dmaItem.GetOwnedJackAt(0);
            m_termin.Jack = dmaItem.GetOwnedJackAt(1);
            m_termout.Jack = dmaItem.GetOwnedJackAt(2);
        }
    }

    /// <summary>
    /// SAR analog block that checks two clocks, the main clock and a pump clock, each selected by
    /// its own bit field in the same configuration byte.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Name={Name}")]
    internal class CyP3BVSar : CyP3BVAnalogBlock
    {
        /// <summary>
        /// Raw clock mux value from the bitstream; in the Acomp_A100 case it also indexes the
        /// global analog clock.
        /// </summary>
        private byte m_mxClk;
        private byte m_pumpClk;
        private CySignal m_clock;
        private CySignal m_pumpClock;
        private CyPkBVClockType m_clockType;
        private CyPkBVClockType m_pumpClkType;

        public CyP3BVSar(CyPkFFBLocation location, string name, CyP3ClockBlockCell clockCell
            , CyPkBVLog log)
            : base(location, name, clockCell, log)
        {
        }

        /// <summary>
        /// After the base decoding, takes word 7 of the section as a byte. It extracts the clock
        /// mux value from bits 0 to 2 and the pump clock value from bits 5 to 7, then maps each
        /// value to a clock type with ClockSelect.
        /// </summary>
        public override CyErr ProcessBitstream(CyConfigBitsSection section)
        {
            CyErr err = base.ProcessBitstream(section);
            int idx = 0;

            byte misc1 = (byte)section.GetWord(idx + 7);

            m_mxClk = (byte)CyPkBVBitUtility.GetBits(misc1, 0, 2);
            m_pumpClk = (byte)CyPkBVBitUtility.GetBits(misc1, 5, 7);

            m_clockType = ClockSelect(m_mxClk);
            m_pumpClkType = ClockSelect(m_pumpClk);

            return err;
        }

        /// <summary>
        /// The pump clock is checked only if the main clock check succeeded, so at most one failing
        /// result comes back.
        /// </summary>
        public override CyErr VerifyConfig()
        {
            CyErr err = VerifyClock();
            if (err.IsOk)
                err = VerifyPumpClock();
            if (err.IsNotOk)
                return err;

            return err;
        }

        /// <summary>
        /// Compares the clock chosen by the bitstream with the mapped SAR cell's clock, but only
        /// when a cell is placed here. Acomp_A100 takes the global analog clock at index m_mxClk.
        /// UDB compares the UDB clock jack's propagated signal with its mapped one. Any other type
        /// is logged as invalid, and m_clock keeps its earlier value. Exceptions, such as a cell
        /// that is not a CyPkSarCell making the cast null, become a failed CyErr.
        /// </summary>
        public override CyErr VerifyClock()
        {
            CyErr err = CyErr.Ok;
            try
            {
                CyPolarity polarity;
                CySignal dsModCellClock = null;
                string clockName = String.Format(CyPkBVResource.ARBClockName
                    , m_name);
                if (DoesContainCell())
                {
                    if (m_clockType == CyPkBVClockType.Acomp_A100)
                    {
                        m_clock = ClockBlock.GetAclkGlb(m_mxClk);
                        dsModCellClock = (FfbCell as CyPkSarCell).GetClock(out polarity);
                    }
                    else if (m_clockType == CyPkBVClockType.UDB)
                    {
                        CyPkBVJack udbClockJack = GetUDBClockJack();
                        m_clock = udbClockJack.PropagatedSignal;
                        dsModCellClock = udbClockJack.Jack.Signal;
                    }
                    else
                    {
                        string error = String.Format(CyPkBVResource.BitstreamInvalid, Name, clockName);
                        Log.WriteError(error);
                    }

                    CySignal propagated = m_clock as CySignal;
                    // A missing cell clock while a clock was selected is reported as an
                    // expected-signal mismatch; every other combination goes through the general
                    // comparison.
                    if (dsModCellClock == null && propagated != null)
                    {
                        Log.SignalMismatchExpected(dsModCellClock, propagated, clockName, Name);
                    }
                    else
                    {
                        Log.CheckSignalMismatch(dsModCellClock, propagated, clockName, Name);
                    }

                }
            }
            catch (Exception e)
            {
                err = new CyErr(e);
            }
            return err;
        }

        /// <summary>
        /// Follows the same steps as VerifyClock, but with the pump clock fields and the cell's
        /// pump clock; the UDB case reads the same UDB clock jack as the main clock.
        /// </summary>
        public CyErr VerifyPumpClock()
        {
            CyErr err = CyErr.Ok;
            try
            {
                CyPolarity polarity;
                CySignal dsModCellPumpClock = null;
                string clockName = String.Format(CyPkBVResource.PumpClockName
                    , m_name);
                if (DoesContainCell())
                {
                    if (m_pumpClkType == CyPkBVClockType.Acomp_A100)
                    {
                        m_pumpClock = ClockBlock.GetAclkGlb(m_pumpClk);
                        dsModCellPumpClock = (FfbCell as CyPkSarCell).GetPumpClock(out polarity); 
                    }
                    else if (m_pumpClkType == CyPkBVClockType.UDB)
                    {
                        CyPkBVJack udbPumpClockJack = GetUDBClockJack();
                        m_pumpClock = udbPumpClockJack.PropagatedSignal;
                        dsModCellPumpClock = udbPumpClockJack.Jack.Signal;
                    }
                    else
                    {
                        string error = String.Format(CyPkBVResource.BitstreamInvalid, Name, clockName);
                        Log.WriteError(error);
                    }

                    CySignal propagated = m_pumpClock as CySignal;
                    if (dsModCellPumpClock == null && propagated != null)
                    {
                        Log.SignalMismatchExpected(dsModCellPumpClock, propagated, clockName, Name);
                    }
                    else
                    {
                        Log.CheckSignalMismatch(dsModCellPumpClock, propagated, clockName, Name);
                    }
                }
            }
            catch (Exception e)
            {
                err = new CyErr(e);
            }
            return err;
        }
    }

}
