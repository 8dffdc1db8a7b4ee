/*
 * Chip variants and interrupt and clock-generator routing models for the M0S8 family.
 * CyP4PreHOBTOChip post-processes the base bitstream on PSoC4A devices, and the two SRSS chip
 * classes differ only in their pump-clock register name. CyM0S8ClockGenHod attaches DSI input
 * jacks to the clock-generator block. CyM0S8IntrHod gives each interrupt mux two inputs, a
 * fixed-function input (0) and a DSI input (1). CreateHodsAndBuses builds the buses, and
 * ConnectFFBWires later falls back on the dummy bus created there, so bus creation must come
 * first. GeneratePhysicalBitstream turns mux settings and trigger types into INT_SELECT and
 * INT_CONFIG bits, and GenerateHeader emits NVIC defines per placed interrupt.
 */
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Router;

namespace NorleNo.Device.FitterPSoC.M0S8.Arch
{
    #region Gen4CypDesign args

    [System.Diagnostics.DebuggerDisplay("Name={Name}")]
    internal class CyP4PreHOBTOChip : CyM0S8Chip
    {
        /// <summary>
        /// Lets derived classes pass their own chip name; the constructor below supplies the
        /// default name.
        /// </summary>
        protected internal CyP4PreHOBTOChip(String chipName, DralaLix design, CyLocation loc, CyPkChipParams chipParams, ICyDcDevice devNode)
            : base(chipName, design, loc, chipParams, devNode)
        {
        }

        protected internal CyP4PreHOBTOChip(DralaLix design, CyLocation loc, CyPkChipParams chipParams, ICyDcDevice devNode)
            : this("cyp4prehobtochip", design, loc, chipParams, devNode)
        {
        }

        /// <summary>
        /// On PSoC4A devices, takes the output-select mask for port 4, shifts it into the high byte
        /// and ORs it into short word 10 of section UDB_PA_3. For example, a mask of 0x05 becomes
        /// 0x0500, and the word's low byte is kept.
        /// </summary>
        public override CyConfigBits GeneratePhysicalBitstream()
        {
            var bits = base.GeneratePhysicalBitstream();

            if (CyDcUtils.IsPSoC4A(m_params.Device))
            {
                // Eight entries, all -1, passed along with port 4 to compute the mask.
                int[] outEnConnections = {-1, -1, -1, -1, -1, -1, -1, -1};
                ushort outEnMasks = CyM0S8IOPort.GetPAOutputSelect(m_ports[4] as CyM0S8IOPort, outEnConnections, 1);
                outEnMasks <<= 8;
                const int portBaseId = 10;
                var sect = bits.GetSectionByName("UDB_PA_3");

                // Reads the existing short word first so the OR keeps whatever the base bitstream
                // already set there.
                UInt32 pa0Value = (UInt32)(sect.GetShortWord(portBaseId, ConfigBitsWordSize.ShortWord) | outEnMasks);

                sect.SetWords(portBaseId, pa0Value, ConfigBitsWordSize.ShortWord);
            }
            return bits;

        }
    }


    [System.Diagnostics.DebuggerDisplay("Name={Name}")]
    internal class CyM0S8SrssLiteChip : CyM0S8Chip
    {

        #region constructor

        protected internal CyM0S8SrssLiteChip(DralaLix design, CyLocation loc, CyPkChipParams chipParams, ICyDcDevice devNode)
            : base("cym0s8srsslitechip", design, loc, chipParams, devNode)
        {
        }

        #endregion

        protected override CyPkIOPort CreatePort(CyPkIOPortLocation loc, string name)
        {
            // Ports of this chip use the "GPIO_" register prefix.
            return new CyM0S8IOPort(this, loc, name, "GPIO_");
        }

        internal override string PumpClkReg
        {
            // Register name for the pump clock; CyP4SrssV2Chip returns CLK_IMO_CONFIG instead.
            get { return "CLK_SELECT"; }
        }
    }

    [System.Diagnostics.DebuggerDisplay("Name={Name}")]
    internal class CyP4SrssV2Chip : CyM0S8Chip
    {

        #region constructor

        protected internal CyP4SrssV2Chip(DralaLix design, CyLocation loc, CyPkChipParams chipParams, ICyDcDevice devNode)
            : base("cyp4srssV2chip", design, loc, chipParams, devNode)
        {
        }

        #endregion

        protected override CyPkIOPort CreatePort(CyPkIOPortLocation loc, string name)
        {
            return new CyM0S8IOPort(this, loc, name, "GPIO_");
        }

        internal override string PumpClkReg
        {
            get { return "CLK_IMO_CONFIG"; }
        }
    }

    /// <summary>
    /// Models clock generator CommonIP's clock generator routing. It is a Common routing model, that must
    /// instantiate chip specific SJ model.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Name={Name}")]
    class CyM0S8ClockGenHod : CyPkFFbHod
    {
        public CyM0S8ClockGenHod(CyHod owner, CyPkFFbHodLocation loc)
            : base(owner, loc)
        {
        }

        /// <summary>
        /// For each digital clock index i, finds the top and bottom DSI locations for that clock.
        /// For each location that is not null, it adds a source jack named top_dsi_in&lt;i&gt; or
        /// bot_dsi_in&lt;i&gt; on the ClockGen block and connects it to the DSI wire there. Each
        /// jack's index is the block's current OwnedJackCount, so jacks are numbered in creation
        /// order.
        /// </summary>
        protected internal override void CleanupConnections()
        {
            CyPkChip root = m_owner as CyPkChip;
            var m0S8ClockGen = root.GetFFBAt(CyPkFFBLocation.FFBType.ClockGen, 0);
            for (int i = 0; i < root.DeviceNode.DeviceParams.NumDigitalClocks; i++)
            {
                int topRow;
                int topCol;
                int botRow;
                int botCol;
                CyM0S8SjArchGenerator.GetClockGenConnections(i, root, out topRow, out topCol, out botRow, out botCol);

                CyDSILocation topDsiLocation;
                CyDSILocation botDsiLocation;
                CyM0S8SjArchGenerator.GetClockGenDSILocations(topRow, topCol, i, root.Params, out topDsiLocation, out botDsiLocation);

                if (topDsiLocation != null)
                {
                    CyWire topInputClock = root.GetDsiWire(topDsiLocation);
                    CyJack jckIn = new CyJack(m0S8ClockGen, CyDirection.Source, m0S8ClockGen.OwnedJackCount, "top_dsi_in" + i);
                    jckIn.ConnectToWire(topInputClock);
                }
                if (botDsiLocation != null)
                {                   
                    CyWire botInputClock = root.GetDsiWire(botDsiLocation);
                    CyJack jckIn = new CyJack(m0S8ClockGen, CyDirection.Source, m0S8ClockGen.OwnedJackCount, "bot_dsi_in" + i);
                    jckIn.ConnectToWire(botInputClock);
                }
            }
        }
    }

    internal class CyM0S8IntrHod : CyPkIntrHod
    {
        private const string InterruptSelectName = "CPUSS_INTR_SELECT";
        private const string InterruptSelectNameAlt = "CPUSS_INT_SEL";
        private const string InterruptConfigName = "UDB_INT_CFG";
        /// <summary>
        /// Each IPR priority register holds four interrupt priority fields; see GenerateHeader.
        /// </summary>
        private const int IRQ_PER_PRIORITY_REG = 4;
        private const int IRQ_PRIORITY_MASK = 3;
        /// <summary>
        /// Jack indexes on each interrupt mux: 0 is the fixed-function input and 1 the DSI input.
        /// </summary>
        private const int MUX_FFB_INPUT = 0;
        private const int MUX_DSI_INPUT = 1;

        public CyM0S8IntrHod(CyHod owner, CyPkIntrHodLocation loc, String ioInterruptName)
            : base(owner, loc, ioInterruptName)
        {
        }


        /// <summary>
        /// True only when the slot holds a box carrying a cell and its mux has been set to the DSI
        /// input. The null check comes first, so an empty slot is never dereferenced.
        /// </summary>
        public override bool InterruptIsRouted(int idx)
        {
            if (m_interrupts[idx] != null && m_interrupts[idx].IsCarryingCell && m_irqMuxes[idx].IsSet &&
                m_irqMuxes[idx].GetValue() == MUX_DSI_INPUT)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get bitstream info for interrupts
        /// </summary>

        public override CyConfigBits GeneratePhysicalBitstream()
        {
            // irqSel gets one bit per placed interrupt whose mux selects DSI. udbIntCfgInputValue
            // gets one bit per such interrupt that is level-triggered.
            UInt32 irqSel = 0;
            UInt32 udbIntCfgInputValue = 0;

            CyPkChipParams deviceParams = Chip.Params;

            CyDSILocation dsi0 = deviceParams.LocationOnDSI("Interrupt", (int)Location.IntrHodId, "intr",
                                                            0);
            CyDSILocation dsi1 = deviceParams.LocationOnDSI("Interrupt", (int)Location.IntrHodId, "intr",
                                                            1);

            // When interrupts 0 and 1 share the same DSI location, interrupt 0 uses UDB config bit
            // 1 instead of its GetUdbIrqIndex value.
            bool intrLocOnSamePath = (dsi0 != null) && (dsi1 != null) && dsi0.Equals(dsi1);

            foreach (CyPkIntrBox irq in m_interrupts)
            {
                if (irq.IsCarryingCell)
                {
                    int ids = irq.Location.IntrId;
                    // Example: interrupt 5 on DSI sets irqSel bit 5 (0x20), and if it is
                    // level-triggered it also sets bit GetUdbIrqIndex(5) of the UDB config.
                    int pids = (ids == 0 && intrLocOnSamePath) ? 1 : deviceParams.GetUdbIrqIndex(ids);

                    if (m_irqMuxes[ids].GetValue() == MUX_DSI_INPUT)
                    {
                        irqSel |= (uint)1 << ids;

                        CyPkInterruptCell primcell = irq.CarriedAsCell as CyPkInterruptCell;
                        CyPkInterruptCell.InterruptType irqTrigType = CyPkInterruptCell.GetIntrTypeFromCell(primcell);
                        if (irqTrigType == CyPkInterruptCell.InterruptType.LEVEL)
                        {
                            udbIntCfgInputValue |= (uint) 1 << pids;
                        }
                    }
                }
            }

            {
                CyConfigBits bits = new CyConfigBits();


                {
                    
                    // Falls back to the alternate register name when the first is absent.
                    CyBlockElement intSelCpuSchemReg = Chip.DeviceNode.RegisterMap.GetElementByFullName(InterruptSelectName) ?? Chip.DeviceNode.RegisterMap.GetElementByFullName(InterruptSelectNameAlt);
                    {
                        // INT_SELECT is emitted only when the interrupt mux has more than one
                        // input.
                        if (Chip.DeviceNode.DeviceParams.NumInterruptMuxInputs > 1)
                        {
                            // CPU Int mux config
                            CyConfigBitsSection intSelSect = new CyConfigBitsSection("INT_SELECT",
                                                                       intSelCpuSchemReg,
                                                                       CyDevSection.Interrupts,
                                                                       ConfigBitsWordSize.Byte, 4, this) { InitializationType = CyConfigBitsSection.InitType.Disable };

                            intSelSect.SetWords(0, irqSel, ConfigBitsWordSize.ByteLong);
                            bits.Append(intSelSect);
                        }
                        {
                            // UDB Int mux
                            {
                                CyBlockElement intCfgSchemReg = Chip.DeviceNode.RegisterMap.GetElementByFullName(InterruptConfigName);
                                {
                                    // INT_CONFIG is emitted only when the device has UDBs, that is
                                    // when rows times columns is greater than 0.
                                    if (Chip.DeviceNode.DeviceParams.UDBRowsInChop * Chip.DeviceNode.DeviceParams.UDBColumnsInChop > 0)
                                    {
                                        CyConfigBitsSection intCfgSect = new CyConfigBitsSection("INT_CONFIG",
                                                                       intCfgSchemReg,
                                                                       CyDevSection.Interrupts,
                                                                       ConfigBitsWordSize.Byte, 4, this) { InitializationType = CyConfigBitsSection.InitType.Disable };

                                        intCfgSect.SetWords(0, udbIntCfgInputValue, ConfigBitsWordSize.ByteLong);
                                        bits.Append(intCfgSect);
                                    }
                                }
                                {
                                    return bits;
                                }
                            }
                        }
                    }
                }
            }
        }
        #region ICyJackOwner Members


        /// <summary>
        /// Binds the DSI input jack of mux idx to the given wire.
        /// </summary>
        public override void ConnectIrqDsiWire(int idx, CyWire wire)
        {
            // Connect Jacks to the wires
            CyJack jckFFb = m_irqMuxes[idx].GetOwnedJackAt(MUX_DSI_INPUT);
            jckFFb.ConnectToWire(wire);
        }
        #endregion ICyJackOwner Members

        /// <summary>
        /// For each interrupt idx, connects the mux's fixed-function jack to the DSI wire at the
        /// device's IRQ-to-FFB location. If there is no such wire, it uses a new wire on track idx
        /// of the dummy bus instead.
        /// </summary>
        public override void ConnectFFBWires()
        {
            CyPkChip root = CyPkChip.FindRoot(this);
            for (int idx = 0; idx < root.DeviceNode.DeviceParams.NumInterruptsPerController; idx++)
            {
                CyWire wire0 = root.GetDsiWire(root.DeviceNode.DeviceParams.IrqToFFBDsiLocation(idx));
                if (wire0 == null)
                {
                    wire0 = new CyWire(m_dummyFFBBus, idx, m_dummyFFBBus.OwnedTrackStart, m_dummyFFBBus.OwnedTrackEnd);
                }
                else
                {
                    // And it is dedicated, will not be route through. This interrupt will only connect to FFB
                    wire0.Dedicated = true;
                }
                CyJack jckCpu = m_irqMuxes[idx].GetOwnedJackAt(MUX_FFB_INPUT);                                                                    
                jckCpu.ConnectToWire(wire0);
            }
        }

        /// <summary>
        /// Create Hods and Buses for interrupts and snap them to chip
        /// </summary>

        protected override void CreateHodsAndBuses()
        {
            CyPkChip root = CyPkChip.FindRoot(this);
            
            // Both buses share this single location and allocation id.
            CyPkBusLocation busLoc = new CyPkBusLocation(root.Location.ChipId, (int)root.GetNextBusAllocId(), Location);
            int nBusTracks = root.DeviceNode.DeviceParams.NumInterruptsPerController;

            m_dummyFFBBus = new CyPkBus(this, busLoc, nBusTracks, 0, 1, CyPkBus.BusType.IO,
                                    this.Name + "_dummy_ffb_bus");
            
            m_irqBus = new CyPkBus(this, busLoc, nBusTracks, 0, 1, CyPkBus.BusType.IO,
                                    this.Name + "_irq_bus");

            // Only the IRQ bus gets one wire per track here; the dummy bus gets wires as needed in
            // ConnectFFBWires.
            for (int idx = 0; idx < nBusTracks; ++idx)
            {
                new CyWire(m_irqBus, idx, m_irqBus.OwnedTrackStart, m_irqBus.OwnedTrackEnd);
            }

            // The base runs after both buses exist.
            base.CreateHodsAndBuses();
        }

        CyPkBus m_irqBus;
        CyPkBus m_dummyFFBBus;

        /// <summary>
        /// For every placed interrupt, adds defines keyed by its hierarchical name for the number,
        /// priority, priority field mask and register, bit mask, and enable and pending registers.
        /// A duplicate key would make Dictionary.Add throw.
        /// </summary>
        public override void GenerateHeader(Dictionary<string, string> cgDict)
        {
            CyPkChip root = CyPkChip.FindRoot(this);

            // The NVIC register block is CM0 or CM0P, chosen by the type of the first usable
            // processor.
            CyBlockInst cm0 = (root.Params.Device.UsableProcessors[0].Type == CyDcProcessorType.CyM0) ? (CyBlockInst)root.Params.Device.RegisterMap.GetElementByFullName("CM0") : (CyBlockInst)root.Params.Device.RegisterMap.GetElementByFullName("CM0P");            
            var dwrmgr = ((CyPkDB) DB).DWRMgr;
            var nmiModel = dwrmgr.GetResourceModel(CyResourceType.Interrupt);
            foreach (CyPkIntrBox irq in m_interrupts)
            {
                if (irq.IsCarryingCell)
                {
                    string irqName = CyRTLUtils.ConvertRTLNameToHierName(irq.CarriedAsCell.Name);
                    int num = irq.Location.IntrId;

                    cgDict.Add(irqName + "__INTC_NUMBER", string.Format("{0}u", num));

                    CyPkInterruptCell irqCell = irq.CarriedAsCell as CyPkInterruptCell;
                    cgDict.Add(irqName + "__INTC_PRIOR_NUM", string.Format("{0}u", irqCell.Priority));

                    // Example: interrupt 6 uses register IPR1 and field PRI_N2.
                    var prcfg = cm0.GetRegisterByName("IPR" + (num / IRQ_PER_PRIORITY_REG));
                    var fldInf = prcfg.GetFieldByName("PRI_N" + (num % IRQ_PER_PRIORITY_REG));

                    cgDict.Add(irqName + "__INTC_PRIOR_MASK", string.Format("0x{0:X2}u", fldInf.Mask));
                    cgDict.Add(irqName + "__INTC_PRIOR_REG", prcfg.ShortDefineAddress);

                    
                    // Example: interrupt 6 gives 0x40u; X2 is only a minimum width, so higher
                    // numbers produce more digits.
                    cgDict.Add(irqName + "__INTC_MASK", string.Format("0x{0:X2}u", (1 << num)));

                   
                    // The enable and pending registers are the same for every interrupt; the bit
                    // mask above selects which interrupt.
                    var iscfg = cm0.GetRegisterByName("ISER");
                    cgDict.Add(irqName + "__INTC_SET_EN_REG", iscfg.ShortDefineAddress);


                    var cecfg = cm0.GetRegisterByName("ICER");
                    cgDict.Add(irqName + "__INTC_CLR_EN_REG", cecfg.ShortDefineAddress);


                    var sppcfg = cm0.GetRegisterByName("ISPR");
                    cgDict.Add(irqName + "__INTC_SET_PD_REG", sppcfg.ShortDefineAddress);


                    var cppcfg = cm0.GetRegisterByName("ICPR");
                    cgDict.Add(irqName + "__INTC_CLR_PD_REG", cppcfg.ShortDefineAddress);
                    
                }
            }
        }
    }

    #endregion
}
