  /*
   * Models a PSoC I/O port for the fitter and the logic-array clock/control settings of a UDB.
   * CyPkIOPort builds a routing graph with one I/O box, one output mux and one output-enable mux
   * per pin, plus a port bus. Port-bus wire i joins output mux i to jack 0 of I/O box i, and wire
   * N+i joins OE mux i to jack 2. Dummy buses feed every mux input and I/O input jack so each one
   * has a wire. CyPkLabBlock records the clock, clock-enable, reset and preset signals and
   * polarities of a LAB, and resolves its carrier box from its location.
   */
  using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// Abstract port node. Subclasses supply the bitstream and header output, and may override
    /// CreateIoBox. The pin count comes from the chip's device parameters.
    /// </summary>
    [CyTypeMapper]
    [Guid("128A4CE2-1EE2-41bf-AE85-48D418C58569")]
    [CySerializable]
    [DebuggerDisplay("Name={Name}")]
    internal abstract class CyPkIOPort : CyHod, ICyPhysicalBitstreamGenerator, ICyPkCgSpecialCell
    {
        /// <summary>
        /// Output muxes serve pins in groups of this size, and each OE mux has this many inputs.
        /// The wiring arithmetic below uses both values.
        /// </summary>
        public const int OE_INPUTS_PER_MUX = 4;
        public const int INPUTS_PER_MUX = 4;
        internal const string PORT_NAME_BASE = "ioport";

        internal const string DSI_BLOCK_NAME = "IO";
        internal const string DSI_SIGNAL_NAME_OUT = "out";
        internal const string DSI_SIGNAL_NAME_IN = "in";
        internal const string DSI_SIGNAL_NAME_OE = "oe";

        /// <summary>
        /// Pin count for this port (N). It sizes the port bus at 2N wires and all per-pin vectors.
        /// </summary>
        protected readonly int NumIoBoxesPerPort;

        private string m_ioPortName;
        private CyPkBus m_portBus;
        /// <summary>
        /// One output mux and one OE mux per pin, indexed by pin number.
        /// </summary>
        private CyVector<CyMuxBox> m_oMuxes;
        private CyVector<CyMuxBox> m_oeMuxes;
        /// <summary>
        /// Flattened input-jack lists. m_oJacks and m_oeJacks hold each mux's M jacks in pin order,
        /// and m_iJacks holds jack 1 of each I/O box.
        /// </summary>
        private CyVector<CyJack> m_iJacks;
        private CyVector<CyJack> m_oJacks;
        private CyVector<CyJack> m_oeJacks;
        protected CyPkBus m_dummyInBus;
        protected CyPkBus m_dummyOutBus;
        protected CyPkBus m_dummyOEBus;
        protected CyVector<CyPkIOBox> m_ioBoxes = new CyVector<CyPkIOBox>();

        public abstract CyConfigBits GeneratePhysicalBitstream();

        public abstract void GenerateHeader(Dictionary<string, string> cgDict);

        public static string GetPortName(int idx)
        {
            return PORT_NAME_BASE + idx;
        }

        protected CyPkIOPort(CyArchiver ar)
            : base(ar)
        {
        }

        protected CyPkIOPort(CyHod owner, CyPkIOPortLocation loc, string ioPortName)
            : base(owner, loc)
        {
            m_ioPortName = ioPortName;

            // Walks up to the chip root, so the owner chain must already reach a CyPkChip when
            // this constructor runs.
            NumIoBoxesPerPort = CyPkChip.FindRoot(this).DeviceNode.DeviceParams.NumIoBoxesPerPort;
        }

        protected CyVector<CyPkIOBox> IoBoxes
        {
            get
            {
                return m_ioBoxes;
            }
        }

        protected CyVector<CyMuxBox> OMuxes
        {
            get
            {
                return m_oMuxes;
            }
        }

        protected CyVector<CyMuxBox> OeMuxes
        {
            get
            {
                return m_oeMuxes;
            }
        }
        
        public CyPkIOBox GetIo(int idx)
        {
            return m_ioBoxes[idx];
        }

        public int GetIoIdx(CyPkIOBox io)
        {
            return m_ioBoxes.IndexOf(io);
        }

        /// <summary>
        /// Returns the PORState of the first I/O cell that defines one. Failing that, it returns
        /// INP_DIS_LO if an empty box was burned for XRES, and otherwise ANY.
        /// </summary>
        public CyPkIOCell.PORModes PORMode
        {
            get
            {
                CyPkIOCell.PORModes mode = CyPkIOCell.PORModes.ANY;
                bool bPORDefined = false;
                bool bXresEnabled = false;

                // The loop stops at the first defined state, so later boxes, XRES-burned or not,
                // cannot change the result.
                foreach (CyPkIOBox io in m_ioBoxes.NonNull)
                {
                    if (io.IsCarryingCell)
                    {
                        CyPkIOCell ioCell = io.CarriedAsCell as CyPkIOCell;
                        if (ioCell == null || ioCell.PORState == CyPkIOCell.PORModes.ANY) 
                            continue;

                        mode = ioCell.PORState;
                        bPORDefined = true;

                        break;
                    }
                    else if (io.Burned == CyPkIOBox.BurnReason.XresEnabled)
                    {
                        bXresEnabled = true;
                    }
                }
                if (!bPORDefined && bXresEnabled)
                {
                    mode = CyPkIOCell.PORModes.INP_DIS_LO;
                }

                return mode;
            }
        }

        /// <summary>
        /// Gives a display label for a POR mode. ANY, INP_DIS_HI_Z and any unlisted value all fall
        /// to the unbuffered Hi-Z label.
        /// </summary>
        public static string GetPORStrRep(CyPkIOCell.PORModes blMode)
        {
            switch (blMode)
            {
                case CyPkIOCell.PORModes.INP_DIS_LO:
                    return "Pulled Up";
                case CyPkIOCell.PORModes.INP_DIS_HI:
                    return "Pulled Down";
                case CyPkIOCell.PORModes.INP_EN_HI_Z:
                    return "Hi-Z Analog Buffered";
                case CyPkIOCell.PORModes.INP_DIS_HI_Z:
                case CyPkIOCell.PORModes.ANY:
                default:
                    return "Hi-Z Analog Unbuffered";
            }
        }

        public CyPkIOPortLocation Location
        {
            get
            {
                return (CyPkIOPortLocation)m_location;
            }
        }

        public int GetOutIndex(int ioId)
        {
            // -1 means the mux has no selection and is returned unchanged. Otherwise the mux input
            // number becomes a port wire index by adding the group base. For example, ioId 5 with
            // mux value 1 gives 1 + (5/4)*4 = 5.
            int idx = m_oMuxes[ioId].GetValue();
            if (idx != -1)
            {
                /* Take into account the row position of the IO. */
                idx = idx + (ioId/OE_INPUTS_PER_MUX) * INPUTS_PER_MUX;
            }

            return idx;
        }

        /// <summary>
        /// Unlike GetOutIndex, this returns the raw OE mux input number with no offset, because OE
        /// inputs are shared across the whole port.
        /// </summary>
        public int GetOeIndex(int ioId)
        {
            return m_oeMuxes[ioId].GetValue();
        }

        public override void Initialize()
        {
            CreateHodsAndBuses();
        }

        protected override void CreateHodsAndBuses()
        {
            CyPkChip chip = CyPkChip.FindRoot(this);

            // N wires for output data followed by N wires for output enable.
            int wireCount = NumIoBoxesPerPort * 2;

            // All four buses share one allocation id and location.
            CyPkBusLocation loc = new CyPkBusLocation(chip.Location.ChipId, chip.GetNextBusAllocId(), Location);

            m_portBus = new CyPkBus(this, loc, wireCount, 0, 1, CyPkBus.BusType.IO, this.Name + "_port_bus");

            //Workaround for the fact that we can't instantiate a HOD without a bus.
            m_dummyInBus = new CyPkBus(this, loc, wireCount, 0, 1, CyPkBus.BusType.IO, this.Name + "_dummy_in_bus");
            // Only the port bus gets its wires here. Dummy-bus wires are created one per pin in
            // CreateBoxes.
            m_dummyOutBus = new CyPkBus(this, loc, wireCount, 0, 1, CyPkBus.BusType.IO, this.Name + "_dummy_out_bus");
            m_dummyOEBus = new CyPkBus(this, loc, wireCount, 0, 1, CyPkBus.BusType.IO, this.Name + "_dummy_oe_bus");

            for (int i = 0; i < wireCount; i++)
            {
                new CyWire(m_portBus, i, m_portBus.OwnedTrackStart, m_portBus.OwnedTrackEnd);
            }

            // The buses must exist before CreateBoxes runs, because it connects jacks to m_portBus
            // and the dummy buses.
            base.CreateHodsAndBuses();
        }

        protected virtual CyPkIOBox CreateIoBox(CyPkIOBoxLocation loc, int idx)
        {
            return new CyPkIOBox(this, loc, "IO_" + idx);
        }

        /// <summary>
        /// Boxes are added in pin order, so m_ioBoxes[i] is pin i. The mux loop in CreateBoxes
        /// relies on this order.
        /// </summary>
        private void CreateIOBoxes()
        {
            for (int i = 0; i < NumIoBoxesPerPort; i++)
            {
                CyPkIOBoxLocation loc = new CyPkIOBoxLocation(Location, (byte)i);
                CyPkIOBox pkIo = CreateIoBox(loc, i);
                m_ioBoxes.Add(pkIo);
                pkIo.Initialize();
            }
        }

        /// <summary>
        /// The jack vectors are rebuilt here before any mux is made. The Connect* methods index
        /// into them using this exact filling order.
        /// </summary>
        protected override void CreateBoxes()
        {
            m_oeMuxes = new CyVector<CyMuxBox>();
            m_oMuxes = new CyVector<CyMuxBox>();

            m_oeJacks = new CyVector<CyJack>();
            m_oJacks = new CyVector<CyJack>();
            m_iJacks = new CyVector<CyJack>();
            
            CreateIOBoxes();

            //Create the muxes
            for (int i = 0; i < NumIoBoxesPerPort; i++)
            {
                CyPkIOBox io = m_ioBoxes[i];
                CyPkIOBoxLocation ioLoc = io.Location;

                // Group start and size for this pin's output mux. With N = 6 and i = 5, the start
                // is 4 and numInputs is min(2, 4) = 2, so the last group is narrower.
                int startIoIdx = i - (i % INPUTS_PER_MUX);
                int numInputs = Math.Min(NumIoBoxesPerPort - startIoIdx, INPUTS_PER_MUX);

                CyPkIOMuxLocation muxLoc = new CyPkIOMuxLocation(ioLoc, 0);
                CyMuxBox out0 = new CyMuxBox(this, muxLoc, "O_" + i + "_" + numInputs + "_to_1_output_mux", numInputs, 1);
                out0.Initialize();
                m_oMuxes.Add(out0);

                muxLoc = new CyPkIOMuxLocation(ioLoc, 1);
                CyMuxBox oe0 = new CyMuxBox(this, muxLoc, "OE_" + i + "_" + OE_INPUTS_PER_MUX +
                                                              "_to_1_output_enabled_mux", OE_INPUTS_PER_MUX, 1);
                oe0.Initialize();
                m_oeMuxes.Add(oe0);

                //The output mux jacks are connected to the output muxes first.  Remember, the first jacks
                //is connected to the output mux
                for (int j = 0; j < out0.SwitchPattern.NumMJacks; j++)
                {
                    // Appends this mux's M jacks, so the jacks of mux i follow those of all
                    // earlier muxes.
                    m_oJacks.Add(out0.GetOwnedJackAt(j));
                }

                //The OE mux jacks are connected to the OE alt muxes first.  Remember, the first jacks
                //is connected to the OE mux
                for (int j = 0; j < oe0.SwitchPattern.NumMJacks; j++)
                {
                    // Each OE mux has OE_INPUTS_PER_MUX inputs, so the OE jack of pin p, input k
                    // sits at p*4 + k.
                    m_oeJacks.Add(oe0.GetOwnedJackAt(j));
                }

                // Jack 1 of the I/O box is its input side. Jack 0 takes port-bus output data and
                // jack 2 takes the enable.
                m_iJacks.Add(io.GetOwnedJackAt(1));

                //Connect the port bus to what we need
                CyWire pbw = m_portBus.GetOwnedWireAt(i, 0);
                // The mux output jack follows its M jacks, at index NumMJacks.
                CyJack pbj = out0.GetOwnedJackAt(out0.SwitchPattern.NumMJacks);
                CyJack ioj = io.GetOwnedJackAt(0);

                pbj.ConnectToWire(pbw);
                ioj.ConnectToWire(pbw);

                //Do the same with the OE bus
                pbw = m_portBus.GetOwnedWireAt(NumIoBoxesPerPort + i, 0);
                // OE wires sit in the upper half of the port bus, at N + i.
                pbj = oe0.GetOwnedJackAt(oe0.SwitchPattern.NumMJacks);
                ioj = io.GetOwnedJackAt(2);

                pbj.ConnectToWire(pbw);
                ioj.ConnectToWire(pbw);
            }

             /* Dummy jacks are traditionally not required for muxes larger than 12:1.  All muxes are of this or
             * larger size for now, so no need to hook up the dummy jacks. 
             * Note:  the mux generators will add dummy jacks below this size also.  But we still need to create
             * dummy hods and wires above this size.  */

            for (int i = 0; i < NumIoBoxesPerPort; i++)
            {
                // Every pin's input jack and output-mux input position get a dummy wire.
                CyWire wire = new CyWire(m_dummyInBus, i, m_dummyInBus.OwnedTrackStart, m_dummyInBus.OwnedTrackEnd);

                CyWire dummyOut = new CyWire(m_dummyOutBus, i, m_dummyOutBus.OwnedTrackStart, m_dummyOutBus.OwnedTrackEnd);

                ConnectInputWire(i, wire);
                ConnectOutputWire(i, dummyOut);

                // OE wires only reach the first OE_INPUTS_PER_MUX indexes, because
                // ConnectOutputEnableWire maps idx to idx % 4. Those four wires reach every OE mux
                // input.
                if (i < OE_INPUTS_PER_MUX)
                {
                    CyWire dummyOE = new CyWire(m_dummyOEBus, i, m_dummyOEBus.OwnedTrackStart, m_dummyOEBus.OwnedTrackEnd);

                    ConnectOutputEnableWire(i, dummyOE);
                }
            }

            // Runs after all boxes, muxes and wiring exist.
            base.CreateBoxes();
        }

        /// <summary>
        /// Connects a source wire to the same input position on every output mux in idx's group. It
        /// assumes all earlier groups are full, since it offsets by startIoIdx*INPUTS_PER_MUX.
        /// </summary>
        public void ConnectOutputWire(int idx, CyWire wire)
        {
            //Find the starting index and number of inputs for this output mux.
            int startIoIdx = idx - (idx % INPUTS_PER_MUX);
            int numInputs = Math.Min(NumIoBoxesPerPort - startIoIdx, INPUTS_PER_MUX);
            // Example with N = 8 and idx = 5: the start is 4, numInputs is 4 and cidx is 16 + 1 =
            // 17. The wire then reaches jacks 17, 21, 25 and 29, which is input 1 of muxes 4 to 7.
            int cidx = startIoIdx * INPUTS_PER_MUX + (idx - startIoIdx);
            for (int i = 0; i < numInputs; i++)
            {
                // The stride equals numInputs because each mux in the group has that many jacks.
                // With N = 6 and idx = 5 the stride is 2, reaching jacks 17 and 19.
                m_oJacks[cidx + i * numInputs].ConnectToWire(wire);
            }
        }

        /// <summary>
        /// Connects the wire to input idx % 4 of every OE mux in the port. Indexes 1 and 5
        /// therefore land on the same jacks.
        /// </summary>
        public void ConnectOutputEnableWire(int idx, CyWire wire)
        {
            int startIoIdx = idx % OE_INPUTS_PER_MUX;
            for (int i = 0; i < NumIoBoxesPerPort; i++)
            {
                // With idx = 2 and N = 8 the wire reaches OE jacks 2, 6, 10, … 30.
                m_oeJacks[startIoIdx + i * OE_INPUTS_PER_MUX].ConnectToWire(wire);
            }
        }

        /// <summary>
        /// Uses jack 1 of I/O box idx, gathered in CreateBoxes. GetInputWire reads back whatever
        /// wire was last connected there.
        /// </summary>
        public void ConnectInputWire(int idx, CyWire wire)
        {
            m_iJacks[idx].ConnectToWire(wire);
        }

        public CyWire GetInputWire(int idx)
        {
            return m_iJacks[idx].Wire;
        }

        public CyWire GetOutputWire(int idx)
        {
            return m_oJacks[idx].Wire;
        }

        public override string GenerateBaseName()
        {
            return m_ioPortName;
        }

        public CyPkBus PortBus
        {
            get
            {
                return m_portBus;
            }
            set
            {
                m_portBus = value;
            }
        }

        /// <summary>
        /// True once any non-null I/O box carries a cell, of any type.
        /// </summary>
        public bool IsCarryingAPin
        {
            get
            {
                foreach (CyPkIOBox io in m_ioBoxes.NonNull)
                {
                    if (io.IsCarryingCell) return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Adds NAME__MASK and NAME__SHIFT entries. Dictionary.Add throws if either key already
        /// exists.
        /// </summary>
        protected void GenerateHeaderMask(Dictionary<string, string> cgDict, string name, int startBit, int numBits)
        {
            // For example, startBit 2 and numBits 3 give 7 << 2 = 0x1C, written as "0x1Cu" with
            // shift "2u".
            int mask = ((1 << numBits) - 1) << startBit;
            cgDict.Add(name + "__MASK", string.Format("0x{0:X2}u", mask));
            cgDict.Add(name + "__SHIFT", string.Format("{0}u", startBit.ToString()));
        }
    };

    /// <summary>
    /// A mapped LAB block. It stores the clock, clock-enable, reset and preset signals, each with a
    /// polarity, along with the enable mode and external-clock flag.
    /// </summary>
    [CySerializable(Version = 2)]
    [CyTypeMapper]
    [Guid("637236B2-D6C6-4df1-88B1-A3CD2929799B")]
    internal class CyPkLabBlock : CyBlock
    {
        public CyPkLabBlock(CyPkUdbBlock owner, CyPkLabBox carrier, CyPkDesignMapped design, CySignal clk, CyPolarity clkPol, bool extClkUsed,
                            CySignal clkEn, CyPolarity clkEnPol, CyEnableType enableMode, CySignal reset, CyPolarity resetPol, CySignal preset, CyPolarity presetPol)
            : base(design)
        {
            // Owner must be assigned before Location, because the Location setter looks up the
            // carrier through Owner.Carrier.
            Owner = owner;
            Location = carrier.Location;
            m_clk = clk;
            m_clkPol = clkPol;
            m_clkExt = extClkUsed;
            m_clkEn = clkEn;
            m_clkEnPol = clkEnPol;
            m_enableMode = enableMode;
            m_reset = reset;
            m_resetPol = resetPol;
            m_preset = preset;
            m_presetPol = presetPol;
        }

        protected CyPkLabBlock(CyArchiver ar)
            : base(ar)
        {
        }

        private CySignal m_clk;
        private CyPolarity m_clkPol;
        private bool m_clkExt;
        private CySignal m_clkEn;
        private CyPolarity m_clkEnPol;
        private CyEnableType m_enableMode;
        private CySignal m_reset;
        private CyPolarity m_resetPol;
        private CySignal m_preset;
        private CyPolarity m_presetPol;

        /// <summary>
        /// Setting the location also rebinds Carrier to the LAB box at Location.LogBlkId in the
        /// owner's UDB. The owner's carrier must therefore be a CyPkUdb.
        /// </summary>
        public CyPkLabLocation Location
        {
            get { return (CyPkLabLocation)m_location; }
            set
            {
                m_location = value;
                CyPkUdb udbCarrier = Owner.Carrier as CyPkUdb;
                CyPkLabBox lab = udbCarrier.GetLabAt(Location.LogBlkId);
                Carrier = lab;
            }
        }

        public CySignal GetReset(out CyPolarity pol)
        {
            pol = m_resetPol;
            return m_reset;
        }

        public CySignal GetPreset(out CyPolarity pol)
        {
            pol = m_presetPol;
            return m_preset;
        }

        public CySignal GetClock(out CyPolarity pol)
        {
            pol = m_clkPol;
            return m_clk;
        }

        public CyEnableType EnableMode
        {
            get { return m_enableMode; }
        }

        public CySignal ClkEnable
        {
            get { return m_clkEn; }
        }

        public CyPolarity ClkEnablePolarity
        {
            get { return m_clkEnPol; }
        }

        public bool ExtClkUsed
        {
            get { return m_clkExt; }
        }

        public CyPkDesignMapped Design
        {
            get { return (CyPkDesignMapped)m_design; }
        }

        /// <summary>
        /// A clock counts as routed only when one is set and it is neither a global nor an analog
        /// clock.
        /// </summary>
        public bool RoutedClockUsed
        {
            get { return (m_clk != null) && (!m_clk.IsGlobalClock) && (!m_clk.IsAnalogClock); }
        }

        /// <summary>
        /// Returns the carrier box's index for the macrocell, or -1 when the block has no carrier
        /// yet.
        /// </summary>
        public int MacrocellLoction(CyPkMacroCell mc)
        {
            if (Carrier != null)
            {
                return (Carrier as CyPkLabBox).MacrocellLocation(mc);
            }
            else
            {
                return -1;
            }
        }

        [CyOnDeserializationFixup]
        public void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            CyDebug.SuppressUnused(inst);
            // Archives with class version below 2 get defaults: no external clock, no clock-enable
            // signal, and CLOCK_EN enable mode.
            if (oldCD.Version < 2)
            {
                //Fixup
                m_clkExt = false;
                m_clkEn = null;
                m_enableMode = CyEnableType.CLOCK_EN;
            }
        }
    };


}
