/*
 * Models the DMA request (DRQ) routing block of one chip as buses, wires, mux boxes and DRQ boxes,
 * then turns the routed result into configuration bits and header defines. CreateHodsAndBuses
 * builds the buses and their wires, and CreateBoxes builds one DRQ box and four muxes per channel
 * and attaches them to those wires. The Connect methods then join the muxes to wires from outside
 * the block. After routing, GeneratePhysicalBitstream and GenerateHeader read each mux's selected
 * value back. The per-channel vectors are all indexed by channel number, and the flattened jack
 * lists use a stride of 16 per channel.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using NorleNo.Extensions.Gde;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb;

using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.P35.Arch {
    internal class CyP3DrqHod : CyPkDrqHod, ICyPhysicalBitstreamGenerator {
        /// <summary>
        /// Input count of each channel's DRQ mux: jack 0 takes the DSI wire from ConnectFFBWires
        /// and jack 1 the wire from ConnectDrqDsiWire.
        /// </summary>
        internal const int NUM_MUX_INPUTS = 2;
        /// <summary>
        /// Width of the termin mux. The jack lists index with a literal 16, which must stay equal
        /// to this and to NUM_TERMOUT.
        /// </summary>
        internal const int NUM_TERMIN = 16;
        internal const int NUM_TERMOUT = 16;

        /// <summary>
        /// Two-bit codes packed per channel into the IDMUX words by GeneratePhysicalBitstream.
        /// </summary>
        internal const int DMA_IDMUX_DIRECT = 0;
        internal const int DMA_IDMUX_LEVEL = 1;
        internal const int DMA_IDMUX_EDGE = 2;

        /// <summary>
        /// One 2-to-1 mux per channel, in channel order, whose output drives the DRQ box's jack 0.
        /// </summary>
        private CyVector<CyMuxBox> m_drqMuxes;
        private CyVector<CyMuxBox> m_terminMuxes;
        private CyVector<CyMuxBox> m_termout0Muxes;
        private CyVector<CyMuxBox> m_termout1Muxes;
        /// <summary>
        /// All termin mux input jacks, flattened: input j of channel i sits at i*16+j.
        /// </summary>
        private CyVector<CyJack> m_terminJacks;
        /// <summary>
        /// Output jack of each termout0 diode, flattened like m_terminJacks; each diode is 1-to-1,
        /// so there is one jack per diode.
        /// </summary>
        private CyVector<CyJack> m_termout0Jacks;
        private CyVector<CyJack> m_termout1Jacks;
        /// <summary>
        /// The termout0 mux's N-side jacks in the same order as m_termout0Jacks, so equal indexes
        /// pair a mux output with its diode.
        /// </summary>
        private CyVector<CyJack> m_termout0MuxJacks;
        private CyVector<CyJack> m_termout1MuxJacks;

        /// <summary>
        /// Two control buses per channel ([i][0] for termout0, [i][1] for termout1), each with
        /// NUM_TERMOUT wires that tie a mux output to its diode input.
        /// </summary>
        private CyVector<CyVector<CyPkBus>> m_demuxBuses;
        private CyPkBus m_terminBus;
        private CyPkBus m_termoutBus;
        private CyPkBus m_drqBus;
        /// <summary>
        /// Holds placeholder wires for channels that have no DSI wire, so each DRQ mux input 0
        /// still ends up on some wire.
        /// </summary>
        private CyPkBus m_dummyBus;
        private CyPkBus m_dummyTerminBus;

        /// <summary>
        /// Filled in channel order by CreateBoxes, so the position equals the box's DrqId.
        /// </summary>
        private CyVector<CyPkDrqBox> m_drqs = new CyVector<CyPkDrqBox>();

        public CyP3DrqHod(CyHod owner, CyPkDrqHodLocation loc, CyPkChipParams parms, string drqName) : base(owner, loc, parms, drqName) 
        {
        }


        protected CyP3DrqHod(CyArchiver ar) : base(ar) 
        {
        }


        protected override IList<CyPkDrqBox> Drqs {
            get { return m_drqs; }
        }


        /// <summary>
        /// All buses share one allocation location. The drq, termin and termout buses get one wire
        /// per channel, and that wire carries signals between the muxes and the DRQ box. The dummy
        /// buses only receive wires later, in ConnectFFBWires.
        /// </summary>
        protected override void CreateHodsAndBuses() {
            CyPkChip chip = CyPkChip.FindRoot(this);

            CyPkBusLocation busLoc = new CyPkBusLocation(chip.Location.ChipId, (int)chip.GetNextBusAllocId(), Location);

            int firstNumberOfDrqs = Params.NumDrqsPerController;

            m_dummyBus = new CyPkBus(this, busLoc, firstNumberOfDrqs, 0, 1, CyPkBus.BusType.IO, Name + "_dummy_bus");
            m_dummyTerminBus = new CyPkBus(this, busLoc, NUM_TERMIN, 0, 1, CyPkBus.BusType.IO, Name + "_dummy_termin_bus");
            m_drqBus = new CyPkBus(this, busLoc, firstNumberOfDrqs, 0, 1, CyPkBus.BusType.IO, Name + "_drq_bus");
            m_terminBus = new CyPkBus(this, busLoc, firstNumberOfDrqs, 0, 1, CyPkBus.BusType.IO, Name + "_termin_bus");
            m_termoutBus = new CyPkBus(this, busLoc, firstNumberOfDrqs, 0, 1, CyPkBus.BusType.IO, Name + "_termout_bus");
            
            for (int i = 0; i < firstNumberOfDrqs; i++) {
                new CyWire(m_drqBus, i, m_drqBus.OwnedTrackStart, m_drqBus.OwnedTrackEnd);
                new CyWire(m_terminBus, i, m_terminBus.OwnedTrackStart, m_terminBus.OwnedTrackEnd);
                new CyWire(m_termoutBus, i, m_termoutBus.OwnedTrackStart, m_termoutBus.OwnedTrackEnd);
            }

            m_demuxBuses = new CyVector<CyVector<CyPkBus>>();

            // With 8 channels, for example, this makes 16 demux buses of 16 wires each, 256
            // control wires in total.
            for(int i = 0; i < Params.NumDrqsPerController; i++) {
                m_demuxBuses.Add(new CyVector<CyPkBus>());
                m_demuxBuses[i].Add(new CyPkBus(this, busLoc, NUM_TERMOUT, 0, 1, CyPkBus.BusType.DEMUX, Name + "_demux_" + i + "_termout0_bus"));
                for (int j = 0; j < NUM_TERMOUT; j++) {
                    new CyWire(m_demuxBuses[i][0], j, 0, 1);
                }
                m_demuxBuses[i].Add(new CyPkBus(this, busLoc, NUM_TERMOUT, 0, 1, CyPkBus.BusType.DEMUX, Name + "_demux_" + i + "_termout1_bus"));
                for (int j = 0; j < NUM_TERMOUT; j++) {
                    new CyWire(m_demuxBuses[i][1], j, 0, 1);
                }
            }

            base.CreateHodsAndBuses();
        }

        /// <summary>
        /// CreateBoxes reads wires from the buses made in CreateHodsAndBuses, so those buses must
        /// already exist. Mux location ids 0 to 3 tell the four muxes of a channel apart. On a mux,
        /// the M-side jacks come first (0..NumMJacks-1) and the N-side jacks follow. On the DRQ
        /// box, jack 0 takes the request, jack 1 termin and jack 2 termout.
        /// </summary>
        protected override void CreateBoxes() {
            m_drqMuxes = new CyVector<CyMuxBox>();
            m_terminMuxes = new CyVector<CyMuxBox>();
            m_termout0Muxes = new CyVector<CyMuxBox>();
            m_termout1Muxes = new CyVector<CyMuxBox>();
            m_terminJacks = new CyVector<CyJack>();
            m_termout0Jacks = new CyVector<CyJack>();
            m_termout1Jacks = new CyVector<CyJack>();
            m_termout0MuxJacks = new CyVector<CyJack>();
            m_termout1MuxJacks = new CyVector<CyJack>();

            for(int i = 0; i < Params.NumDrqsPerController; i++) {
                CyPkDrqBoxLocation boxLoc = new CyPkDrqBoxLocation(this.Location, (byte)i);

                CyPkDrqBox drq = new CyPkDrqBox(this, boxLoc, "dma" + i);
                m_drqs.Add(drq);
                drq.Initialize();

                CyPkDrqMuxLocation muxLoc = new CyPkDrqMuxLocation(boxLoc, 0);
                CyMuxBox drqMux = new CyMuxBox(this, muxLoc, "drq_" + i + "_" + NUM_MUX_INPUTS + "_to_1_mux", NUM_MUX_INPUTS, 1);
                drqMux.Initialize();
                m_drqMuxes.Add(drqMux);
                CyWire wire = m_drqBus.GetOwnedWireAt(i, 0);
                // For a 2-to-1 mux, NumMJacks is 2, so index 2 is its single output jack.
                CyJack output = drqMux.GetOwnedJackAt(drqMux.SwitchPattern.NumMJacks);
                CyJack input = drq.GetOwnedJackAt(0);
                output.ConnectToWire(wire);
                input.ConnectToWire(wire);

                muxLoc = new CyPkDrqMuxLocation(boxLoc, 1);
                CyMuxBox terminMux = new CyMuxBox(this, muxLoc, "termin_" + i + "_" + NUM_TERMIN + "_to_1_mux", NUM_TERMIN, 1);
                terminMux.Initialize();
                m_terminMuxes.Add(terminMux);
                // Appended channel by channel, so channel i's 16 inputs land at i*16 through
                // i*16+15.
                for(int j = 0; j < terminMux.SwitchPattern.NumMJacks; j++) 
                    m_terminJacks.Add(terminMux.GetOwnedJackAt(j));

                wire = m_terminBus.GetOwnedWireAt(i, 0);
                output = terminMux.GetOwnedJackAt(terminMux.SwitchPattern.NumMJacks);
                input = drq.GetOwnedJackAt(1);
                output.ConnectToWire(wire);
                input.ConnectToWire(wire);

                muxLoc = new CyPkDrqMuxLocation(boxLoc, 2);
                // A 1-to-16 mux: jack 0 is its input and jacks 1 to 16 are its outputs.
                CyMuxBox termout0Mux = new CyMuxBox(this, muxLoc, "termout0_" + i + "_1_to_" + NUM_TERMOUT + "_mux", 1, NUM_TERMOUT);
                termout0Mux.Initialize();
                m_termout0Muxes.Add(termout0Mux);
                int muxId = 0;
                for(int j = 0; j < termout0Mux.SwitchPattern.NumNJacks; j++) {
                    // Each mux output gets its own 1-to-1 diode box. The diode is not wired to the
                    // mux here; ConnectTermout0Wire later joins them through a demux control wire.
                    CyMuxBox diode = new CyMuxBox(this, new CyPkDrqDiodeMuxLocation(muxLoc, (byte)muxId), "termout0_" + i + "_diode_" + muxId, 1, 1);
                    diode.Initialize();
                    for(int k = 0; k < diode.SwitchPattern.NumNJacks; k++)
                        m_termout0Jacks.Add(diode.GetOwnedJackAt(diode.SwitchPattern.NumMJacks + k));
                    m_termout0MuxJacks.Add(termout0Mux.GetOwnedJackAt(termout0Mux.SwitchPattern.NumMJacks + j));
                    muxId++;
                }

                muxLoc = new CyPkDrqMuxLocation(boxLoc, 3);
                CyMuxBox termout1Mux = new CyMuxBox(this, muxLoc, "termout1_" + i + "_1_to_" + NUM_TERMOUT + "_mux", 1, NUM_TERMOUT);
                termout1Mux.Initialize();
                m_termout1Muxes.Add(termout1Mux);
                muxId = 0;
                for(int j = 0; j < termout1Mux.SwitchPattern.NumNJacks; j++) {
                    CyMuxBox diode = new CyMuxBox(this, new CyPkDrqDiodeMuxLocation(muxLoc, (byte)muxId), "termout1_" + i + "_diode_" + muxId, 1, 1);
                    diode.Initialize();
                    for(int k = 0; k < diode.SwitchPattern.NumNJacks; k++)
                        m_termout1Jacks.Add(diode.GetOwnedJackAt(diode.SwitchPattern.NumMJacks + k));
                    m_termout1MuxJacks.Add(termout1Mux.GetOwnedJackAt(termout0Mux.SwitchPattern.NumMJacks + j));
                    muxId++;
                }

                // The DRQ box's jack 2 and jack 0 of both termout muxes share the channel's
                // termout wire, so one termout signal reaches both muxes.
                wire = m_termoutBus.GetOwnedWireAt(i, 0);
                output = termout0Mux.GetOwnedJackAt(0);
                CyJack output2 = termout1Mux.GetOwnedJackAt(0);
                input = drq.GetOwnedJackAt(2);
                output.ConnectToWire(wire);
                output2.ConnectToWire(wire);
                input.ConnectToWire(wire);
            }

            base.CreateBoxes();
        }


        /// <summary>
        /// For each channel, DmaToDsiLocation gives the index of that channel's chip DSI wire. When
        /// the chip has no such wire, a placeholder wire on the dummy bus takes its place. A real
        /// DSI wire is marked Dedicated before DRQ mux input 0 joins it.
        /// </summary>
        public override void ConnectFFBWires() {
            CyPkChip chip = CyPkChip.FindRoot(this);
            for(int i = 0; i < Params.NumDrqsPerController; i++) {
                var index = Params.DmaToDsiLocation(i);
                CyWire wire = chip.GetDsiWire(index);

                if(wire == null) {
                    wire = new CyWire(m_dummyBus, i, m_dummyBus.OwnedTrackStart, m_dummyBus.OwnedTrackEnd);
                } else {
                    wire.Dedicated = true;
                }

                CyJack jack = m_drqMuxes[i].GetOwnedJackAt(0);
                jack.ConnectToWire(wire);
            }

            // Any termin input still unconnected gets a placeholder wire, one per input position,
            // shared by all channels. For example, input 5 of channel 2 is jack 37. Jacks that
            // already have a wire keep it.
            for(int i = 0; i < NUM_TERMIN; i++) {
                CyWire wire = new CyWire(m_dummyTerminBus, i, m_dummyTerminBus.OwnedTrackStart, m_dummyTerminBus.OwnedTrackEnd);
                for(int j = 0; j < Params.NumDrqsPerController; j++)
                    if(m_terminJacks[i+(j*16)].Wire == null)
                        m_terminJacks[i + (j * 16)].ConnectToWire(wire);
            }
        }

        /// <summary>
        /// Joins channel idx's DRQ mux input 1 to the given wire. This is the input that
        /// GeneratePhysicalBitstream treats as non-direct.
        /// </summary>
        public override void ConnectDrqDsiWire(string signal, int idx, CyWire wire) {
            CyJack output = m_drqMuxes[idx].GetOwnedJackAt(1);
            output.ConnectToWire(wire);     
        }

        /// <summary>
        /// An idx of -1 connects nothing. Otherwise input idx of every channel's termin mux joins
        /// the same wire, so any channel can pick that signal.
        /// </summary>
        public override void ConnectTerminWire(int idx, CyWire wire) {
            if(idx != -1) {
                for(int i = 0; i < Params.NumDrqsPerController; i++) {
                    CyJack input = m_terminJacks[idx + (i*16)];
                    input.ConnectToWire(wire);     
                }
            }
        }

        /// <summary>
        /// For every channel, diode idx's output joins the external wire. That channel's termout0
        /// mux output idx and the diode's input(s) share control wire idx on the channel's termout0
        /// demux bus, so the signal runs mux, control wire, diode, external wire. idx must lie in
        /// 0..15.
        /// </summary>
        public override void ConnectTermout0Wire(int idx, CyWire wire) {
            for(int i = 0; i < Params.NumDrqsPerController; i++)  {
                CyJack input = m_termout0Jacks[idx + (i * 16)];
                input.ConnectToWire(wire);
                CyMuxBox diode = input.Owner as CyMuxBox;
                CyWire control = m_demuxBuses[i][0].GetOwnedWireAt(idx, 0);
                CyJack output = m_termout0MuxJacks[idx + (i * 16)];
                output.ConnectToWire(control);
                for(int j = 0; j < diode.SwitchPattern.NumMJacks; j++) 
                    diode.GetOwnedJackAt(j).ConnectToWire(control);
            }
        }

        /// <summary>
        /// Same as ConnectTermout0Wire, using the termout1 jacks and each channel's second demux
        /// bus.
        /// </summary>
        public override void ConnectTermout1Wire(int idx, CyWire wire) {
            for(int i = 0; i < Params.NumDrqsPerController; i++)  {
                CyJack input = m_termout1Jacks[idx + (i * 16)];
                input.ConnectToWire(wire);
                CyMuxBox diode = input.Owner as CyMuxBox;
                CyWire control = m_demuxBuses[i][1].GetOwnedWireAt(idx, 0);
                CyJack output = m_termout1MuxJacks[idx + (i * 16)];
                output.ConnectToWire(control);
                for(int j = 0; j < diode.SwitchPattern.NumMJacks; j++)
                    diode.GetOwnedJackAt(j).ConnectToWire(control);
            }
        }

        /// <summary>
        /// Returns the routed termin selection for channel idx. When the mux has no value (-1) and
        /// the termin source is a fixed-function block cell, the position comes from
        /// LocateFFBinTermin using the block's type, id, and the signal's name and offset. It
        /// returns -1 when the channel carries no cell or nothing resolves.
        /// </summary>
        private int TerminMuxValue(int idx) {
            int val = -1;
            if( m_drqs[idx] != null && m_drqs[idx].IsCarryingCell) {
                val = m_terminMuxes[idx].GetValue();
                if(val == -1) {
                    CyPkDrqCell drq = m_drqs[idx].CarriedAsCell as CyPkDrqCell;
                    if(drq.Termin != null && drq.Termin.Source != null) {
                        CyComp comp = drq.Termin.Source.Comp;
                        if(comp is CyPkFFBCell) {
                            CyPkFFBLocation ffbLoc = (comp as CyLogObject).Carrier.Location as CyPkFFBLocation;
                            val = Params.LocateFFBinTermin(ffbLoc.BlkType, ffbLoc.BlkId, drq.Termin.Source.Name, drq.Termin.Source.Offset);
                        }
                    }
                }
            }

            return val;
        }

        /// <summary>
        /// True only for one of this block's per-channel DRQ muxes.
        /// </summary>
        public bool IsDrqMux(CySwitchBox mux) {
            return (mux is CyMuxBox) && (m_drqMuxes.Contains(mux as CyMuxBox));
        }

        /// <summary>
        /// True only when the channel carries a DRQ cell whose type is EDGE.
        /// </summary>
        public override bool EdgeRequired(CyPkDrqBoxLocation boxLoc) {
            int idx = boxLoc.DrqId;
            return m_drqs[idx] != null && m_drqs[idx].IsCarryingCell &&
                (m_drqs[idx].CarriedAsCell as CyPkDrqCell).DrqType == CyPkDrqCell.DrqEdgeType.EDGE;
        }


        /// <summary>
        /// Returns false only when the carried cell's request comes from a fixed-function cell or
        /// logical port and no DSI location is found for it. Every other case, including an empty
        /// channel, returns true. For a logical port, the LEGACYPGA block with the same BlkId as
        /// the port's carrier is looked up.
        /// </summary>
        public bool DriverOnDSI(CyPkDrqBoxLocation boxLoc) {
            int idx = boxLoc.DrqId;
            if(m_drqs[idx] != null && m_drqs[idx].IsCarryingCell) {
                CyPkDrqCell drq = m_drqs[idx].CarriedAsCell as CyPkDrqCell;
                if(drq.Drq != null && drq.Drq.Source != null) {
                    if(drq.Drq.Source.Comp is CyPkFFBCell || drq.Drq.Source.Comp is CyPkLogicalPort) {
                        CyDSILocation dsi = null;
                        if(drq.Drq.Source.Comp is CyPkFFBCell) {
                            CyPkFixedFunctionBlockBox ffb = (drq.Drq.Source.Comp as CyPkFFBCell).Carrier as CyPkFixedFunctionBlockBox;
                            dsi = Params.LocationOnDSI(ffb, drq.Drq.Source.Name);
                        } else {
                            CyPkChip chip = CyPkChip.FindRoot(this);
                            CyPkLogicalPort logPort = drq.Drq.Source.Comp as CyPkLogicalPort;
                            CyPkFixedFunctionBlockBox udb = logPort.Carrier as CyPkFixedFunctionBlockBox;
                            CyPkFixedFunctionBlockBox ffb = chip.GetFFBAt(CyPkFFBLocation.FFBType.LEGACYPGA, udb.Location.BlkId);
                            dsi = Params.LocationOnDSI(ffb, drq.Drq.Source.Name);
                        }
                        if(dsi == null) {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Builds one IDMUX section, in which each word packs four channels at two bits each. When
        /// IDMUX_DRQ_CTL0 is missing from the register map, CPUSS_DMAC_CTL is used as the base
        /// element. Each channel carrying a cell also adds a four-word PHUB_CFGMEM section holding
        /// its termout and termin selections.
        /// </summary>
        public CyConfigBits GeneratePhysicalBitstream()
        {

            CyConfigBits configBits = new CyConfigBits();
            CyBlockElement be = Params.Device.RegisterMap.GetElementByFullName("IDMUX_DRQ_CTL0");
            if (be == null)
                be = Params.Device.RegisterMap.GetElementByFullName("CPUSS_DMAC_CTL");
            CyConfigBitsSection idMuxSection = new CyConfigBitsSection("IDMUX", be, CyDevSection.REG_CLOCK_SECTION, (ConfigBitsWordSize)0, m_drqs.Count/4, this);
            configBits.Append(idMuxSection);
            CyPkChip chip = null;
            foreach(CyPkDrqBox drq in m_drqs) {
                if (drq.IsCarryingCell) {
                    if(chip == null) chip = drq.Chip as CyPkChip;
                    int drqNum = drq.Location.DrqId;
                    // For example, channel 6 lands in word 1 at bit shift 4.
                    int wordIdx = drqNum / 4;
                    int sel = (drqNum % 4) * 2;
                    uint val = 0;
                    // A DRQ mux value of 0 (input 0, the DSI wire) or -1 (unset) gives the direct
                    // code.
                    if(m_drqMuxes[drqNum].GetValue() == 0 || m_drqMuxes[drqNum].GetValue() == -1) val = 0;
                    else {
                        CyPkDrqCell drqVal = drq.CarriedAsCell as CyPkDrqCell;
                        // For LEGACY and AUTODETECT types, the code depends on the source. A SAR
                        // source driving from its EofUdb port gets edge, and any other
                        // fixed-function source gets level.
                        if (drqVal.DrqType == CyPkDrqCell.DrqEdgeType.LEGACY || drqVal.DrqType == CyPkDrqCell.DrqEdgeType.AUTODETECT)
                        {
                            if (drqVal.Drq != null && drqVal.Drq.Source != null && drqVal.Drq.Source.Comp is CyPkFFBCell)
                            {
                                if (drqVal.Drq.Source.Comp is CyPkFFBCell && ((drqVal.Drq.Source.Comp as CyLogObject).Carrier.Location as CyPkFFBLocation).BlkType == CyPkFFBLocation.FFBType.SAR)
                                {
                                    CyPkSarCell sarCell = drqVal.Drq.Source.Comp as CyPkSarCell;
                                    if (sarCell != null && drqVal.Drq.Source.PortDef == sarCell.MyCompDef.EofUdb)
                                        val = DMA_IDMUX_EDGE;
                                    else
                                        val = DMA_IDMUX_LEVEL;
                                }
                                else
                                {
                                    val = DMA_IDMUX_LEVEL;
                                }
                            }
                            else 
                            {
                                // With no fixed-function source, LEGACY gives edge. AUTODETECT
                                // reports that the edge type cannot be detected, and val stays 0,
                                // the direct code.
                                if(drqVal.DrqType == CyPkDrqCell.DrqEdgeType.LEGACY)
                                {
                                    val = DMA_IDMUX_EDGE;
                                }
                                else
                                {
                                    CyApp app = CyApp.GetCurrentApp();
                                    pft.CantDetectDRQEdgeType(CyFitter.DsFitMsgMgr, app.ExecutableName, drqVal.Name);
                                }
                            }
                        }
                        else if (drqVal.DrqType == 0)
                        {
                            val = DMA_IDMUX_EDGE;
                        }
                        else
                        {
                            val = DMA_IDMUX_LEVEL;
                        }
                    }
                    // OR-merges this channel's field into the shared word. For example, channel 6
                    // with the edge code sets word 1 |= 2<<4 = 0x20.
                    idMuxSection.SetWord(wordIdx, idMuxSection.GetWord(wordIdx) | (val << sel));
                    string name = "PHUB_CFGMEM"+drqNum;
                    be = Params.Device.RegisterMap.GetElementByFullName(name+"_CFG0");
                    CyConfigBitsSection pmuxSection = new CyConfigBitsSection(name, be, CyDevSection.PHUB_DMA_RAM, (ConfigBitsWordSize)0, 4, this);
                    pmuxSection.InitializationType = CyConfigBitsSection.InitType.RsvdInRam;
                    configBits.Append(pmuxSection);
                    // Word 1 takes termout0's selection in the low bits and termout1's shifted up
                    // by 4. For example, selections 3 and 5 give 0x53, and unset selections leave
                    // their field 0.
                    int mux = m_termout0Muxes[drqNum].GetValue();
                    uint val2 = 0;
                    if(mux != -1) val2 = (uint)mux;
                    mux = m_termout1Muxes[drqNum].GetValue();
                    if(mux != -1) val2 |= ((uint)mux << 4);
                    pmuxSection.SetWord(1, val2);
                    // Word 2 takes the termin selection, or 0 when TerminMuxValue finds none.
                    mux = TerminMuxValue(drqNum);
                    if(mux != -1) {
                        val2 = (uint)mux;
                    } else {
                        val2 = 0;
                    }
                    pmuxSection.SetWord(2, val2);

                }
            }

            return configBits;
        }

        /// <summary>
        /// Adds defines keyed by each carried cell's hierarchical name. An unset selection is
        /// written as SEL 0u with EN 0u. Dictionary.Add throws when a key already exists, so cgDict
        /// must not already hold these names.
        /// </summary>
        public override void GenerateHeader(Dictionary<string, string> cgDict) {
            CyBlockInst idMux = ((CyPkChip)Chip).Params.Device.RegisterMap.GetElementByFullName("IDMUX") as CyBlockInst;
            int maxDma = ((CyPkChip)Chip).Params.NumDrqsPerController;
            // One 32-bit mask word per 32 channels, rounded up. For example, 24 channels need 1
            // word and 40 need 2.
            int maskSize = (maxDma+31)/32;
            int[] dmaMask = new int[maskSize];
            foreach(CyPkDrqBox drqBox in m_drqs) {
                if(drqBox.IsCarryingCell) {
                    CyPkDrqCell drq = drqBox.CarriedAsCell as CyPkDrqCell;
                    if(drq != null) {
                        string hierName = CyRTLUtils.ConvertRTLNameToHierName(drq.Name);
                        int drqNum = drqBox.Location.DrqId;
                        int reg = drqNum/4;
                        // Sets the channel's bit, so channel 5 sets bit 0x20 in word 0.
                        dmaMask[drqNum / 32] |= (1 << (drqNum%32));
                        int termin = TerminMuxValue(drqNum);
                        cgDict.Add(hierName + "__TERMIN_SEL", string.Format("{0}u", Math.Max(termin, 0)));
                        cgDict.Add(hierName + "__TERMIN_EN", termin != -1 ? "1u" : "0u");
                        int termout0 = m_termout0Muxes[drqNum].GetValue();
                        cgDict.Add(hierName + "__TERMOUT0_SEL", string.Format("{0}u", Math.Max(termout0, 0)));
                        cgDict.Add(hierName + "__TERMOUT0_EN", termout0 != -1 ? "1u" : "0u");
                        int termout1 = m_termout1Muxes[drqNum].GetValue();
                        cgDict.Add(hierName + "__TERMOUT1_SEL", string.Format("{0}u", Math.Max(termout1, 0)));
                        cgDict.Add(hierName + "__TERMOUT1_EN", termout1 != -1 ? "1u" : "0u");
                        cgDict.Add(hierName + "__PRIORITY", string.Format("{0}u", drq.Priority));
                        cgDict.Add(hierName + "__DRQ_NUMBER", string.Format("{0}u", drqNum));
                        // Each DRQ_CTL register serves four channels, matching the packing in
                        // GeneratePhysicalBitstream.
                        CyBlockElement be = idMux.GetRegisterByName("DRQ_CTL" + reg);
                        cgDict.Add(hierName + "__DRQ_CTL", be.ShortDefineAddress);
                        // The TD count define is written only when the cell has a num_tds
                        // property.
                        CyProp propTD = drq.PropSet.Locate("num_tds");
                        if(propTD != null)
                            cgDict.Add(hierName + "__NUMBEROF_TDS", string.Format("{0}u", propTD.GetAs<int>()));
                    }
                }
            }
            for(int i = 0; i<maskSize; i++) {
                // Each mask word is written as eight hex digits with a u suffix, for example
                // 0x00000020u.
                cgDict.Add("DMA_CHANNELS_USED__MASK" + i, string.Format("0x{0:X8}u", dmaMask[i]));
            }
            cgDict.Add("CYDEV_DMA_CHANNELS_AVAILABLE", string.Format("{0}u", maxDma));
        }

        /// <summary>
        /// These vectors are created in CreateBoxes and stay null until it runs.
        /// </summary>
        public CyVector<CyMuxBox> DrqMuxes { [System.Diagnostics.DebuggerStepThrough] get { return m_drqMuxes; } }
        public CyVector<CyMuxBox> Termout0Muxes { [System.Diagnostics.DebuggerStepThrough] get { return m_termout0Muxes; } }
        public CyVector<CyMuxBox> Termout1Muxes { [System.Diagnostics.DebuggerStepThrough] get { return m_termout1Muxes; } }
    }
}
