/*
 * Programs and describes a chip's interrupt controller. It builds the controller's buses, wires
 * each interrupt mux's inputs, works out each routed interrupt's mux setting, then emits
 * configuration bits and header defines from that setting. CreateHodsAndBuses creates the dummy
 * buses that ConnectFFBWires later draws fallback wires from, so it must run first.
 * GeneratePhysicalBitstream and GenerateHeader both call GetInterruptSetting, so the packed mux
 * bits and the rising-edge mask agree. m_interrupts and m_irqMuxes are looked up with the same
 * interrupt index.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.P35.Arch
{
    internal class CyP3IntrHod : CyPkIntrHod
    {
        /// <summary>
        /// Mux setting codes. Each fits in two bits, because GeneratePhysicalBitstream packs one
        /// per interrupt at a two-bit shift.
        /// </summary>
        const int IRQ_IDMUX_DIRECT		= 0;
        const int IRQ_IDMUX_DMA			= 1;
        const int IRQ_IDMUX_LEVEL		= 2;
        const int IRQ_IDMUX_EDGE		= 3;

        /// <summary>
        /// Positions of the owned jacks on each irq mux. ConnectFFBWires fills positions 0 and 1,
        /// and ConnectIrqDsiWire fills position 2.
        /// </summary>
        const int MUX_FFB_INPUT = 0;
        const int MUX_DMA_INPUT = 1;
        const int MUX_DSI_INPUT = 2;

        public CyP3IntrHod(CyHod owner, CyPkIntrHodLocation loc, string ioInterruptName) : base(owner, loc, ioInterruptName) { }

        protected CyP3IntrHod(CyArchiver ar) : base(ar) { }

        /// <summary>
        /// Assigned in CreateHodsAndBuses. ConnectFFBWires takes a fallback wire from it at the
        /// interrupt's index when the chip has no DMA DSI wire for that interrupt.
        /// </summary>
        protected CyPkBus m_dummyDMABus;

        /// <summary>
        /// This checks the raw mux value, not the refined result of GetInterruptSetting. A carried
        /// interrupt whose mux is set to LEVEL counts as routed even if GetInterruptSetting would
        /// later turn it into EDGE.
        /// </summary>
        public override bool InterruptIsRouted(int idx)
        {
            if (m_interrupts[idx] != null && m_interrupts[idx].IsCarryingCell && m_irqMuxes[idx].IsSet && m_irqMuxes[idx].GetValue() == IRQ_IDMUX_LEVEL)
                return true;
            return false;
        }

        public override CyConfigBits GeneratePhysicalBitstream()
        {
            CyConfigBits result = new CyConfigBits();

            bool returnClockEnable = false;
            CyPkChip intRootChip = null;

            CyBlockElement blockElement = Chip.DeviceNode.RegisterMap.GetElementByFullName("IDMUX_IRQ_CTL0") as CyBlockElement;
            // The section holds one 32-bit word for each four interrupts, so 32 interrupts give 8
            // words.
            CyConfigBitsSection section = new CyConfigBitsSection("IDMUX_IRQ", blockElement, CyDevSection.SectionType.IntController, ConfigBitsWordSize.BITS_32,
                m_interrupts.Count / 4, this);
            result.Append(section);

            foreach (CyPkIntrBox box in m_interrupts)
            {
                if (box.IsCarryingCell)
                {
                    // The clock-enable section is emitted only if at least one box carries a cell,
                    // and the root chip is taken from the first such box.
                    returnClockEnable = true;
                    if (intRootChip == null)
                        intRootChip = box.Chip as CyPkChip;

                    int bitNum = box.Location.IntrId;

                    // Four interrupts share a word at two bits each. For bitNum 6, idx is 1 and
                    // shift is 4, so setting 3 ORs 0x30 into word 1.
                    int idx = bitNum / 4;
                    int shift = 2 * (bitNum % 4);

                    int setting = GetInterruptSetting(box);
                    // OR rather than assignment keeps the settings already written for the other
                    // interrupts in the same word.
                    section.SetWord(idx, (section.GetWord(idx) | (UInt32)( setting << shift)));
                }
            }

            // The enable register is looked up as INTC_CLOCK_EN first, falling back to
            // INTC_CSR_EN. Without either register, no clock section is added.
            if (returnClockEnable && intRootChip != null && CyDcUtils.IsPSoC3(intRootChip.DeviceNode))
            {
                CyRegister enableReg = (CyRegister)intRootChip.DeviceNode.RegisterMap.GetElementByFullName("INTC_CLOCK_EN");
                if (enableReg == null)
                    enableReg = (CyRegister)intRootChip.DeviceNode.RegisterMap.GetElementByFullName("INTC_CSR_EN");

                if (enableReg != null)
                {
                    CyRegField field = enableReg.GetFieldByName("CLOCK_EN");

                    // If the register has no CLOCK_EN field, the section is still appended with a
                    // word of 0.
                    byte value = 0;
                    if (field != null)
                    {
                        value = enableReg.SetField(value, field, 1);
                    }

                    CyConfigBitsSection enClock = new CyConfigBitsSection(enableReg.FullName, enableReg, CyDevSection.SectionType.RegMap, ConfigBitsWordSize.BITS_32, 1, this);
                    result.Append(enClock);
                    enClock.SetWord(0, value);
                    enClock.InitializationType = CyConfigBitsSection.InitType.PRESERVE;            
                }

            }

            return result;
        }

        /// <summary>
        /// A negative mux value, or a box not carrying an interrupt cell, gives DIRECT. Only a
        /// LEVEL mux value is refined by the cell's type. DMA, EDGE and DIRECT values are returned
        /// unchanged.
        /// </summary>
        int GetInterruptSetting(CyPkIntrBox box)
        {
            int bitNum = box.Location.IntrId;
            CyPkInterruptCell cell = box.Carrying as CyPkInterruptCell;
            int idMuxVal = m_irqMuxes[bitNum].GetValue();
            if ((idMuxVal < 0) || (cell == null))
                idMuxVal = IRQ_IDMUX_DIRECT;
            else if (idMuxVal == IRQ_IDMUX_LEVEL)
            {
                //Check the interrupt type
                switch (cell.IntType)
                {
                    // With a source from an FFB cell or a logical port, the result is LEVEL. The
                    // exception is a SAR block driving from its EofUdb port, which gives EDGE.
                    // With any other source, LEGACY becomes EDGE, while AUTODETECT is reported and
                    // stays LEVEL.
                    case CyPkInterruptCell.InterruptType.LEGACY:
                    case CyPkInterruptCell.InterruptType.AUTODETECT:
                        //Check the mapped udb component
                        if (cell.Interrupt != null && cell.Interrupt.Source != null
                            && (cell.Interrupt.Source.Comp is CyPkFFBCell || cell.Interrupt.Source.Comp is CyPkLogicalPort))
                        {
                            if (cell.Interrupt.Source.Comp is CyPkFFBCell
                                && (cell.Interrupt.Source.Comp.Carrier.Location as CyPkFFBLocation).BlkType == CyPkFFBLocation.FFBType.SAR)
                            {
                                CyPkSarCell sarCell = cell.Interrupt.Source.Comp as CyPkSarCell;
                                if (sarCell != null && cell.Interrupt.Source.PortDef == sarCell.MyCompDef.EofUdb)
                                    idMuxVal = IRQ_IDMUX_EDGE;
                                else
                                    idMuxVal = IRQ_IDMUX_LEVEL;
                            }
                            else
                                idMuxVal = IRQ_IDMUX_LEVEL;
                        }
                        else if (cell.IntType == CyPkInterruptCell.InterruptType.LEGACY)
                            idMuxVal = IRQ_IDMUX_EDGE;
                        else
                        {
                            // idMuxVal is not changed here, so an interrupt whose edge type cannot
                            // be detected keeps the LEVEL value.
                            CyApp app = CyApp.GetCurrentApp();
                            pft.CantDetectIRQEdgeType(CyFitter.DsFitMsgMgr, app.ExecutableName, cell.Name);
                        }
                        break;
                    case CyPkInterruptCell.InterruptType.EDGE:
                        idMuxVal = IRQ_IDMUX_EDGE;
                        break;
                    // Any other interrupt type keeps LEVEL.
                    default:
                        idMuxVal = IRQ_IDMUX_LEVEL;
                        break;
                }
            }


            return idMuxVal;
        }

        /// <summary>
        /// Attaches an externally chosen wire to the DSI input of mux idx.
        /// </summary>
        public override void ConnectIrqDsiWire(int idx, CyWire wire)
        {

            CyJack dsiJack = m_irqMuxes[idx].GetOwnedJackAt(MUX_DSI_INPUT);
            dsiJack.ConnectToWire(wire);
        }

        /// <summary>
        /// For each interrupt index, the FFB DSI wire goes to mux input 0 and the DMA DSI wire to
        /// input 1. Real wires are marked Dedicated. When a real wire is absent, a new wire on the
        /// matching dummy bus at the same index takes its place, so each mux input ends up with a
        /// wire.
        /// </summary>
        public override void ConnectFFBWires()
        {
            CyPkChip chip = CyPkChip.FindRoot(this);

            for (int idx = 0; idx < chip.DeviceNode.DeviceParams.NumInterruptsPerController; ++idx)
            {
                CyWire wire = chip.GetDsiWire(chip.DeviceNode.DeviceParams.IrqToFFBDsiLocation(idx));
                if (wire == null)
                {
                    // Install a dummy wire to put in dropdown
                    wire = new CyWire(m_dummyFFBBus, idx, m_dummyFFBBus.OwnedTrackStart, m_dummyFFBBus.OwnedTrackEnd);
                }
                else
                    wire.Dedicated = true;

                CyJack jack = m_irqMuxes[idx].GetOwnedJackAt(MUX_FFB_INPUT);
                jack.ConnectToWire(wire);

                wire = chip.GetDsiWire(chip.DeviceNode.DeviceParams.IrqToDmaDsiLocation(idx));
                if (wire == null)
                {
                    // Install a dummy wire to put in dropdown
                    wire = new CyWire(m_dummyDMABus, idx, m_dummyDMABus.OwnedTrackStart, m_dummyDMABus.OwnedTrackEnd);
                }
                else
                    wire.Dedicated = true;

                jack = m_irqMuxes[idx].GetOwnedJackAt(MUX_DMA_INPUT);
                jack.ConnectToWire(wire);

            }
        }

        /// <summary>
        /// All three buses share one bus location and have one track range per interrupt. Only the
        /// irq bus gets its wires here, one per interrupt. The base call comes last, after the
        /// buses exist.
        /// </summary>
        protected override void CreateHodsAndBuses()
        {
            CyPkChip chip = CyPkChip.FindRoot(this);

            CyPkBusLocation buslocation = new CyPkBusLocation(chip.Location.ChipId, chip.GetNextBusAllocId(), Location);

            int numinterrupts = chip.DeviceNode.DeviceParams.NumInterruptsPerController; ;

            m_dummyDMABus = new CyPkBus(this, buslocation, numinterrupts, 0, 1, CyPkBus.BusType.IO, string.Concat(Name, "_dummy_dma_bus"));
            m_dummyFFBBus = new CyPkBus(this, buslocation, numinterrupts, 0, 1, CyPkBus.BusType.IO, string.Concat(Name, "_dummy_ffb_bus"));

            m_irqBus = new CyPkBus(this, buslocation, numinterrupts, 0, 1, CyPkBus.BusType.IO, string.Concat(Name, "_irq_bus"));

            for (int idx = 0; idx < numinterrupts; ++idx)
            {
                new CyWire(m_irqBus, idx, m_irqBus.OwnedTrackStart, m_irqBus.OwnedTrackEnd);
            }

            base.CreateHodsAndBuses();
        }

        public override void GenerateHeader(Dictionary<string, string> cgDict)
        {
            CyBlockInst blockInst = null;
            bool usingVector = false;
            UInt32 risingIRQs = 0;

            // Each pass shifts right, then sets bit 31 for an edge interrupt, so with n passes
            // interrupt idx ends at bit 32-n+idx. With 32 interrupts, idx 0 lands on bit 0; with
            // 16, it lands on bit 16. The cap of 32 keeps every mark inside the 32-bit mask.
            for (int idx = 0; idx < Math.Min(m_interrupts.Count, 32); ++idx)
            {
                risingIRQs >>= 1;
                CyPkIntrBox box = GetInterruptBox(idx);
                if (box != null)
                {
                    int intSetting = GetInterruptSetting(box);
                    if (intSetting == IRQ_IDMUX_EDGE)
                        risingIRQs |= 0x80000000u;
                }
                
            }
            // Written as eight hex digits, for example 0x00000005u when interrupts 0 and 2 are
            // edge-triggered on a 32-interrupt controller.
            cgDict.Add("CYDEV_INTR_RISING", string.Format("0x{0:X8}u", risingIRQs));

            foreach (CyPkIntrBox box in m_interrupts)
            {
                if (box.IsCarryingCell)
                {
                    CyPkChip chip = box.Chip as CyPkChip;
                    // The block instance is chosen once, from the first carrying box. INTC is used
                    // with per-bank registers, or NVIC with single bank-0 registers. If neither
                    // device test matches, only the number and priority keys are added for each
                    // interrupt.
                    if (blockInst == null && CyDcUtils.IsPSoC3(chip.DeviceNode))
                    {
                        blockInst = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName("INTC");
                        usingVector = false;
                    }
                    else if (blockInst == null && CyDcUtils.IsPSoC5(chip.DeviceNode))
                    {
                        blockInst = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName("NVIC");
                        usingVector = true;
                    }

                    // The converted cell name prefixes every key for this interrupt.
                    // Dictionary.Add throws if two interrupts convert to the same name or a key
                    // already exists.
                    string intName = CyRTLUtils.ConvertRTLNameToHierName(((CyComp)box.CarriedAsCell).Name);

                    int intnum = box.Location.IntrId;
                    cgDict.Add(intName + "__INTC_NUMBER", String.Format("{0}u", intnum));

                    CyPkInterruptCell intrCell = box.CarriedAsCell as CyPkInterruptCell;

                    cgDict.Add(intName + "__INTC_PRIOR_NUM", String.Format("{0}u", intrCell.Priority));
                    if (blockInst != null && !usingVector)
                    {
                        // Eight interrupts per register bank. For intnum 13, idx is 1 and pos is
                        // 5, giving mask 0x20 and the SET_EN1, CLR_EN1, SET_PD1 and CLR_PD1
                        // registers.
                        int idx = intnum / 8;
                        int pos = intnum % 8;

                        cgDict.Add(intName + "__INTC_MASK", String.Format("0x{0:X2}u", (1 << pos)));

                        cgDict.Add(intName + "__ES2_PATCH", ((int)0).ToString() + "u");

                        CyMemory mem = blockInst.GetMemoryByName("VECT");
                        if (mem != null)
                        {
                            // Two bytes per vector entry, so intnum 13 gives VECT's short address
                            // plus 0x1Au.
                            cgDict.Add(string.Concat(new object[] { intName, "__", blockInst.Name, "_", mem.Name }), String.Format("({0}+0x{1:X2}u)", mem.ShortDefineAddress, intnum * 2));
                        }

                        // Each interrupt has its own PRIOR register, named by the interrupt
                        // number.
                        CyRegister priorReg = blockInst.GetRegisterByName(String.Concat("PRIOR", intnum)) as CyRegister;
                        cgDict.Add(intName + "__INTC_PRIOR_REG", priorReg.ShortDefineAddress);

                        // Enable bits
                        CyRegister reg = blockInst.GetRegisterByName(String.Concat("SET_EN", idx)) as CyRegister;
                        cgDict.Add(intName + "__INTC_SET_EN_REG", reg.ShortDefineAddress);
                        reg = blockInst.GetRegisterByName(String.Concat("CLR_EN", idx)) as CyRegister;
                        cgDict.Add(intName + "__INTC_CLR_EN_REG", reg.ShortDefineAddress);

                        // Pending bits
                        reg = blockInst.GetRegisterByName(String.Concat("SET_PD", idx)) as CyRegister;
                        cgDict.Add(intName + "__INTC_SET_PD_REG", reg.ShortDefineAddress);
                        reg = blockInst.GetRegisterByName(String.Concat("CLR_PD", idx)) as CyRegister;
                        cgDict.Add(intName + "__INTC_CLR_PD_REG", reg.ShortDefineAddress);
                    }
                    else if (blockInst != null)
                    {
                        // PSoC5 Logic
                        if (usingVector)
                        {
                            // A single bit mask, 1 << intnum. Unlike the INTC path, no bank split
                            // is made, and fixed bank-0 registers are used.
                            cgDict.Add(intName + "__INTC_MASK", String.Format("0x{0:X2}u", (1 << intnum)));

                            CyRegister priorReg = blockInst.GetRegisterByName(String.Concat("PRI_", intnum)) as CyRegister;
                            cgDict.Add(intName + "__INTC_PRIOR_REG", priorReg.ShortDefineAddress);

                            // Enable bits
                            CyRegister reg = blockInst.GetRegisterByName("SETENA0") as CyRegister;
                            cgDict.Add(intName + "__INTC_SET_EN_REG", reg.ShortDefineAddress);
                            reg = blockInst.GetRegisterByName("CLRENA0") as CyRegister;
                            cgDict.Add(intName + "__INTC_CLR_EN_REG", reg.ShortDefineAddress);

                            // Pending bits
                            reg = blockInst.GetRegisterByName("SETPEND0") as CyRegister;
                            cgDict.Add(intName + "__INTC_SET_PD_REG", reg.ShortDefineAddress);
                            reg = blockInst.GetRegisterByName("CLRPEND0") as CyRegister;
                            cgDict.Add(intName + "__INTC_CLR_PD_REG", reg.ShortDefineAddress);
                        }
                    }
                }
            }
        }
    }

}
