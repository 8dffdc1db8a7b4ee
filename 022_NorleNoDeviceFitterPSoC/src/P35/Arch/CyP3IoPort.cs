/*
 * Builds, for one I/O port of the P3 architecture, the configuration bit sections that program its
 * pins and the name-to-register defines written to the generated header. GeneratePhysicalBitstream
 * reads the IO cells carried by the port's IO boxes and the pad data from the pin resource model.
 * It then fills a port DSI section, two pin-configuration sections that start at the DR or DM0
 * register, an optional USBIO control section and a PICU interrupt-type section. GenerateHeader
 * walks the same boxes to emit per-pin PC, PORT and INTTYPE entries, then register entries for
 * each logical port. Register lookups go through the device register map, using names built from
 * the real port id the chip returns.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.P35.Arch
{
    /// <summary>
    /// Port-level carrier whose IO boxes are CyP3IOBox instances; it overrides bitstream and header
    /// generation with the P3 register layout.
    /// </summary>
    internal class CyP3IoPort : CyPkIOPort
    {
        /// <summary>
        /// Archiver-based constructor; passes straight to the base class.
        /// </summary>
        protected CyP3IoPort(CyArchiver ar)
            :
                base(ar)
        {
        }

        public CyP3IoPort(CyHod owner, CyPkIOPortLocation loc, String ioPortName)
            :
                base(owner, loc, ioPortName)
        {
        }

        #region CyLogicCarrier Members
        /// <summary>
        /// Supplies each IO box for this port: every box is a CyP3IOBox named "IO_" plus its index,
        /// e.g. index 3 gives "IO_3".
        /// </summary>
        protected override CyPkIOBox CreateIoBox(CyPkIOBoxLocation loc, Int32 idx)
        {
            return new CyP3IOBox(this, loc, "IO_" + idx);
        }

        /// <summary>
        /// True when at least one non-null box is reserved for XRES, trace or SWD debug; any other
        /// burn reason falls through. GeneratePhysicalBitstream uses it to decide whether a port
        /// with no pin still needs full pin configuration.
        /// </summary>
        bool ContainsBurnedPin
        {
            get
            {
                foreach (CyPkIOBox pin in IoBoxes.NonNull)
                {
                    switch (pin.Burned)
                    {
                        case CyPkIOBox.BurnReason.XresEnabled:
                        case CyPkIOBox.BurnReason.TraceEnabled:
                        case CyPkIOBox.BurnReason.SWDDebugEnabled:
                            return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        ///     Retrieves the apply-order specific to P3 Port DSI register.
        /// </summary>
        /// <returns>Port DSI register</returns>
        CyBlockInst GetPrtDsiBlock()
        {
            var Params = (CyPkChip) Chip;
            // The location's port id is mapped to the real port id before the register name is
            // built, so names follow the physical numbering; every lookup in this class does the
            // same.
            var realPortId = Params.GetRealPortId(Location.PortId);

            var blockName = string.Format("PRTDSI_PRT{0}", realPortId);

            // Null when the name is absent or resolves to something other than a block instance.
            var elem
                = Params.DeviceNode.RegisterMap.GetElementByFullName(blockName) as CyBlockInst;
            return elem;
        }

        /// <summary>
        ///     Retrieves the apply-order specific to P3 Port registers that apply to all the ports.
        /// </summary>
        /// <returns>P3 IO_PRT_DR register</returns>
        CyRegister GetPinsBaseReg()
        {
            var Params = (CyPkChip) Chip;
            Int32 realPortId = Params.GetRealPortId(Location.PortId);

            String blockName = string.Format("IO_PRT_PRT{0}_DR", realPortId);

            CyBlockElement elem =
                Params.DeviceNode.RegisterMap.GetElementByFullName(blockName);

            // Null if the DR register is absent or is not a CyRegister. Used as the start of a
            // 16-word init-only section for ports that carry no pin.
            return elem as CyRegister;
        }

        /// <summary>
        ///     Retrieves the apply-order reg for the specified DR or DM
        /// </summary>
        /// <param name="incDr">if True then includes the DR reg in the apply-order, else uses DM0</param>
        /// <returns>P3 IO_PRT_DR or IO_PRT_DM0</returns>
        CyRegister GetPinCfgStartReg(bool incDr)
        {
            var Params = (CyPkChip) Chip;
            Int32 realPortId = Params.GetRealPortId(Location.PortId);
            
            // For real port 2 this gives IO_PRT_PRT2_DR when incDr is true and IO_PRT_PRT2_DM0
            // otherwise, so the pin-configuration sections start either at the data register or at
            // DM0.
            String regName = incDr ? string.Format("IO_PRT_PRT{0}_DR", realPortId) : string.Format("IO_PRT_PRT{0}_DM0", realPortId);

            CyBlockElement elem =
                Params.DeviceNode.RegisterMap.GetElementByFullName(regName);

            return elem as CyRegister;
        }


        /// <summary>
        /// Assembles the port's sections in a fixed append order: DSI, IOPINS0, IOPINS1, the
        /// optional USBIO CR1 section, then the interrupt-type section. A port with no pin and no
        /// burned pin returns early with only the DSI section and an init-only DR section.
        /// </summary>
        public override CyConfigBits GeneratePhysicalBitstream()
        {
            CyConfigBits bits = new CyConfigBits();
            CyPkDB Db = (CyPkDB) Design.DB;
            CyPkChip Chip = Db.MappedDesign.Chip;
            CyDWRMgr dwrMgr = Db.DWRMgr;
            // Pin resource model from the design-wide resources; it supplies the pad description
            // (SIO, USBIO) for a real port id and pin index.
            CyPkPinModel pwrModel = dwrMgr.GetResourceModel<CyPkPinModel>(CyResourceType.Pin);

            // Takes the first pad found while scanning pin indices upward; this pad only sets the
            // DSI section size and whether DSI word 6 is cleared. If no index yields a pad, pad
            // stays null and the port is handled as non-SIO.
            CyPad pad = null;
            for (int i = 0; pad == null && i < Chip.DeviceNode.DeviceParams.NumIoBoxesPerPort; i++)
            {
                pad = pwrModel.GetPadFromPackageOrFitter(Chip.GetRealPortId(Location.PortId), i);
            }


            bool containedPinsWithData = false;
            uint bulkInitVals = 0;
            // Value an InitValue must equal to count as no data: 1 when the port's power-on mode
            // is INP_DIS_LO, else 0.
            uint noPinData = PORMode == CyPkIOCell.PORModes.INP_DIS_LO ? (uint) 1 : (uint) 0;
            // One pass over the carried IO cells decides whether the bulk DR word is needed and
            // builds it: each InitValue is shifted to its IoId bit, e.g. InitValue 1 on pins 0 and
            // 3 gives bulkInitVals 0x9.
            foreach (CyPkIOBox pin in IoBoxes.NonNull)
            {
                CyPkIOCell cell = pin.Carrying as CyPkIOCell;
                if (cell == null)
                    continue;

                int pinIdx = pin.Location.IoId;

                // can't bulk init IO ports without data
                if (cell.InitValue != noPinData)
                    containedPinsWithData = true;
                // can't bulk init P0[6],P0[7]
                else if (Location.PortId == 8)
                {
                    if (pinIdx == 6 || pinIdx == 7)
                        containedPinsWithData = true;
                }

                // The value is ORed in whether or not the pin counts as data; it is written only
                // if containedPinsWithData ends up true.
                bulkInitVals |= (uint) (cell.InitValue << pinIdx);
            }

            // Six DSI words for an SIO pad and seven otherwise; word 6 holds the per-pin CapSense
            // bit set for non-SIO pins further down.
            int dsiTotalBits = ((pad != null) && pad.IsSIO) ? 6 : 7;

            CyBlockInst prtDsi = GetPrtDsiBlock();
            // Port DSI section in the IO device section, one bit per pin in each word: words 0–1
            // hold output mux selects, 2–3 output-enable mux selects, 4 input sync and 5 output
            // sync.
            CyConfigBitsSection dsi = new CyConfigBitsSection(
                "IOPORT_" + Location.PortId, 
                prtDsi, 
                CyDevSection.IO, 
                ConfigBitsWordSize.CFG_2_RAM_BIT, 
                dsiTotalBits, 
                this);
            bits.Append(dsi);

            // Such a port gets only the DSI section plus a 16-word init-only section at DR, and
            // skips the mux, drive mode, USBIO and interrupt sections.
            if (!IsCarryingAPin && !ContainsBurnedPin)
            {
                CyRegister dr = GetPinsBaseReg();
                CyConfigBitsSection csec = new CyConfigBitsSection(
                    "IOPINS0_" + Location.PortId, 
                    dr, 
                    CyDevSection.INITIATORS, 
                    ConfigBitsWordSize.CFG_2_RAM_BIT,
                    16, 
                    this);
                csec.InitializationType = CyConfigBitsSection.InitType.INIT_ONLY;
                bits.Append(csec);
                return bits;
            }

            #region OE Muxes

            // Requires OMuxes to be non-empty and grouped in consecutive runs whose size is the
            // first mux's input count.
            int muxInputCnt = ((CyMuxBox) OMuxes[0]).NumInputs;
            int[] oeVals = new int[OMuxes.Count/muxInputCnt];
            // For each group of muxInputCnt muxes, oeVals records the lowest select value none of
            // them uses, or -1 if every value is taken. Example with four inputs: selects {0, -1,
            // 2, 1} leave 3 as the free value.
            for (int pinId = 0; pinId < oeVals.Length; pinId++)
            {
                oeVals[pinId] = -1;
                for (int oem=0; oem<muxInputCnt; oem++)
                {
                    // find a value this can't be and set the drives that value
                    bool cannotBeVal = false;
                    for (int oemIdx = pinId*muxInputCnt;
                        !cannotBeVal && oemIdx < (pinId + 1)*muxInputCnt;
                        oemIdx++)
                    {
                        if (((CyMuxBox) OMuxes[oemIdx]).GetValue() == oem)
                        {
                            cannotBeVal = true;
                        }
                    }
                    if (!cannotBeVal)
                    {
                        oeVals[pinId] = oem;
                        break;
                    }
                }
            }

            // An unassigned mux whose box carries a cell with hardware-visible output or
            // bidirectional mode takes its group's free value, so its select never matches another
            // mux in the group; if none is free it stays -1 and nothing is written. The select
            // splits across DSI word 1 (high bit) and word 0 (low bit), e.g. select 2 sets word 1
            // and clears word 0 at that pin.
            for (int pinId = 0; pinId < OMuxes.Count; pinId++)
            {
                int muxVal = ((CyMuxBox) OMuxes[pinId]).GetValue();

                if (muxVal == -1 &&
                    ((CyPkIOBox)IoBoxes[pinId] != null) &&
                    ((CyPkIOBox) IoBoxes[pinId]).IsCarryingCell)
                {
                    CyPkIOCell cell = ((CyPkIOBox) IoBoxes[pinId]).CarriedAsCell as CyPkIOCell;
                    if (cell.HWOutVisible || (cell.PinMode & CyPkLogicalPort.PortMode.BIDIRECTIONAL) != 0)
                    {
                        muxVal = oeVals[pinId/muxInputCnt];
                    }
                }

                if (muxVal != -1)
                {
                    dsi.SetBit(1, pinId, (muxVal & 0x02) == 0x02);
                    dsi.SetBit(0, pinId, (muxVal & 0x01) == 1);
                }
            }
            // Output-enable mux selects go into DSI words 3 (high bit) and 2 (low bit) the same
            // way; an unassigned (-1) select leaves both bits untouched.
            for (int pinId = 0; pinId < OeMuxes.Count; pinId++)
            {
                int muxVal = ((CyMuxBox) OeMuxes[pinId]).GetValue();
                if (muxVal != -1)
                {
                    dsi.SetBit(3, pinId, (muxVal & 0x02) == 0x02);
                    dsi.SetBit(2, pinId, (muxVal & 0x01) == 1);
                }
            }

            #endregion

            // The seventh word of a non-SIO port (or one with no pad) is cleared before per-pin
            // CapSense bits are set below.
            if (pad == null || !pad.IsSIO)
                dsi.SetWord(6, 0);

            // When any pin carries data the pin-config sections start at DR and every per-pin word
            // index is shifted by two (bulkDrBit); otherwise they start at DM0 with no shift.
            CyRegister dr2 = GetPinCfgStartReg(containedPinsWithData);

            int bulkDrBit = containedPinsWithData ? 2 : 0;
            // IOPINS0 spans 8 words plus the shift; relative words 0–2 hold drive mode bits, 3
            // slow slew, 4 the digital-use bit, 5 the OE mode, 6 input disable and 7 LVTTL/EMIF
            // flags or SIO hysteresis.
            CyConfigBitsSection dsiPc = new CyConfigBitsSection(
                "IOPINS0_" + Location.PortId, 
                dr2, 
                CyDevSection.INITIATORS,
                ConfigBitsWordSize.CFG_2_RAM_BIT, 
                8 + bulkDrBit, 
                this);
            dsiPc.InitializationType = CyConfigBitsSection.InitType.INIT_ONLY;
            bits.Append(dsiPc);
            // IOPINS1 starts at absolute word 9 plus the shift in the same register run, and the
            // SetBit calls below subtract dsiPc1Offset. With bulkDrBit 2 the offset is 11, so
            // absolute word 12+2 maps to local word 3 of its five; with bulkDrBit 0, absolute 9
            // maps to local 0.
            int dsiPc1Offset = bulkDrBit + 9;
            CyConfigBitsSection dsiPc1 = new CyConfigBitsSection(
                "IOPINS1_" + Location.PortId, 
                dr2, 
                (uint)dsiPc1Offset,
                CyDevSection.INITIATORS, 
                ConfigBitsWordSize.CFG_2_RAM_BIT, 
                5, 
                this);
            dsiPc1.InitializationType = CyConfigBitsSection.InitType.INIT_ONLY;
            bits.Append(dsiPc1);
            // Word 0 is the DR word and receives the bulk init values only when some pin carries
            // data.
            if (containedPinsWithData)
                dsiPc.SetWord(0, bulkInitVals);
            CyConfigBitsSection dsiPc2 = null;

            #region P35 HW Drives and General Styles
            // Visits every non-null box, including boxes without a cell, so burned pins are
            // configured even when nothing is placed on them.
            foreach (CyPkIOBox pin in IoBoxes.NonNull)
            {
                int pinIdx = pin.Location.IoId;
                // XRES pins get drive mode bits 0,1,2 = 0,1,0 (value 2); trace and SWD pins below
                // get 0,1,1 (value 6). Both skip every other setting for that pin.
                if (pin.Burned == CyPkIOBox.BurnReason.XresEnabled)
                {
                    dsiPc.SetBit(0+bulkDrBit, pinIdx, false);
                    dsiPc.SetBit(1+bulkDrBit, pinIdx, true);
                    dsiPc.SetBit(2+bulkDrBit, pinIdx, false);
                    continue;
                }

                if (pin.Burned == CyPkIOBox.BurnReason.TraceEnabled || pin.Burned == CyPkIOBox.BurnReason.SWDDebugEnabled)
                {
                    dsiPc.SetBit(0+bulkDrBit, pinIdx, false);
                    dsiPc.SetBit(1+bulkDrBit, pinIdx, true);
                    dsiPc.SetBit(2+bulkDrBit, pinIdx, true);
                    continue;
                }

                if (!((CyCarrier)pin).IsCarryingCell)
                    continue;

                int portIdx = pin.Location.IoId;
                // The pad is looked up again for this exact pin, replacing the port-level pad from
                // above; the checks below need every carried pin to have a pad.
                pad =
                    pwrModel.GetPadFromPackageOrFitter(Chip.GetRealPortId(pin.Location.PortId),
                        pin.Location.IoId);
                CyPkIOCell cell = ((CyCarrier)pin).CarriedAsCell as CyPkIOCell;

                #region All ports settings (including SIO)

                // Output sync is set only when the cell also has an input signal.
                if (cell.InSyncNeeded)
                    dsi.SetBit(4, portIdx, true);

                if (cell.OutSyncNeeded && cell.Input != null)
                    dsi.SetBit(5, portIdx, true);

                // CapSense bit in DSI word 6 only for pins whose cell is not SIO and whose pad is
                // not USBIO.
                if (cell.IsSIO == false &&
                    pad.IsUSBIO == false &&
                    cell.InCapSensePort)
                    dsi.SetBit(6, portIdx, true);

                // Word 7 plus the shift is used as a port-wide value for non-SIO pins: bit 0 is
                // ORed in for any LVTTL pin and the EMIF mode is ORed in shifted left by one, so
                // the order of pins does not change the result.
                if (cell.VTrip == CyPkIOCell.VTripSetting.LVTTL && pad.IsSIO == false)
                {
                    dsiPc.SetWord(7+bulkDrBit, 1 | dsiPc.GetWord(7+bulkDrBit));
                }

                if (cell.InEMIFPort)
                {
                    dsiPc.SetWord(7+bulkDrBit, ((uint) cell.LogicalPort.EmifMode << 1) | dsiPc.GetWord(7+bulkDrBit));
                }

                // USBIO pads skip the generic drive mode bits; the USBIO branch below writes them
                // instead. DriveMode's three low bits map to words 0–2, e.g. mode 6 sets words 1
                // and 2 and clears word 0.
                if (pad.IsUSBIO == false)
                {
                    dsiPc.SetBit(0+bulkDrBit, portIdx, ((uint) cell.DriveMode & 0x01) == 1);
                    dsiPc.SetBit(1+bulkDrBit, portIdx, ((uint) cell.DriveMode & 0x02) == 2);
                    dsiPc.SetBit(2+bulkDrBit, portIdx, ((uint) cell.DriveMode & 0x04) == 4);
                }

                dsiPc.SetBit(3+bulkDrBit, portIdx, (cell.Slew == CyPkIOCell.SlewSetting.SLOW) != false);

                // The digital-use bit is set only for pins with an input, hardware-visible output
                // or hardware-routed bidirectional use and no routed analog control; every other
                // carried pin clears it.
                if (cell.Input != null || cell.HWOutVisible ||
                    cell.IsHwRoutedBidir)
                {
                    if (cell.HasRoutedAnalogControl == CyPkIOCell.AnalogControl.NONE)
                    {
                        dsiPc.SetBit(4+bulkDrBit, portIdx, true);
                    }
                    else
                    {
                        dsiPc.SetBit(4+bulkDrBit, portIdx, false);
                    }
                }
                else
                {
                    dsiPc.SetBit(4+bulkDrBit, portIdx, false);
                }

                // The OE mode bit is true when the pin has routed analog control outside a
                // CapSense port or, with no analog control, when GetOE returns an output-enable
                // signal.
                bool oeConstantMode = false;
                if (cell.HasRoutedAnalogControl != CyPkIOCell.AnalogControl.NONE)
                {
                    if (!cell.InCapSensePort)
                    {
                        oeConstantMode = true;
                    }

                    bool hwInvert;
                    cell.GetOE(out hwInvert);
                }
                else
                {
                    bool outEnableInvert;
                    CySignal oeSignal = cell.GetOE(out outEnableInvert);
                    oeConstantMode = (oeSignal != null);
                }

                dsiPc.SetBit(5+bulkDrBit, portIdx, oeConstantMode);
                dsiPc.SetBit(6+bulkDrBit, portIdx, cell.DisableInput);
                // SIO settings are written per pair at pair index portIdx/2, using the even and
                // odd bits of that pair. Example: portIdx 5 gives pair 2, so bits 4 and 5 are used
                // whichever pin of the pair triggered the write.
                if (pad.IsSIO)
                {
                    dsiPc.SetBit(7+bulkDrBit, portIdx, cell.SioHystSetting == CyPkIOCell.SioHysteresis.ENABLED);

                    // Local IOPINS1 word 0 flags software LCD use: in an LCD port but not a
                    // hardware LCD port.
                    dsiPc1.SetBit(-dsiPc1Offset + (9+bulkDrBit), portIdx, cell.InP35LcdPort && !cell.InP35HwLcdPort);

                    int sioPairIdx = (int) (portIdx / 2);
                    // High frequency sets the pair's odd bit in local word 1; regulated output
                    // sets the even bit of word 3; differential input sets the odd bit of word 3
                    // and writes the Vtrip multiplier and VOHREF reference choice into the even
                    // and odd bits of word 4. Single-ended LVTTL sets only the even bit of word 4.
                    if (cell.SioHiFreqSetting == CyPkIOCell.SioHiFreq.HIGH)
                        dsiPc1.SetBit(-dsiPc1Offset + (10+bulkDrBit), sioPairIdx * 2 + 1, true);

                    if (cell.SioOutputBuf == CyPkIOCell.SioOutputBuffer.REGULATED)
                        dsiPc1.SetBit(-dsiPc1Offset + (12+bulkDrBit), sioPairIdx*2, true);
                    if (cell.SioInputBuf == CyPkIOCell.SioInputBuffer.DIFFERENTIAL)
                    {
                        dsiPc1.SetBit(-dsiPc1Offset + (12+bulkDrBit), sioPairIdx * 2 + 1, true);

                        dsiPc1.SetBit(-dsiPc1Offset + (13+bulkDrBit), sioPairIdx * 2,
                            cell.SioVtripSetting == CyPkIOCell.SioVtrip.MULTIPLIER_0_4_OR_1);
                        dsiPc1.SetBit(-dsiPc1Offset + (13+bulkDrBit), sioPairIdx * 2 + 1,
                            cell.SioRefSelSetting == CyPkIOCell.SioRefSel.VOHREF);
                    }
                    else if (cell.VTrip == CyPkIOCell.VTripSetting.LVTTL)
                        dsiPc1.SetBit(-dsiPc1Offset + (13+bulkDrBit), sioPairIdx * 2, true);
                }
                else
                {
                    // A USBIO pad is configured here only when the device has a P3_USB block and
                    // no USBIO fixed-function block carries a cell; otherwise the pin gets no
                    // further settings.
                    if (pad.IsUSBIO)
                    {
                        // USBIO style settings instead
                        ICyHardwareIPBlock subsys = Chip.DeviceNode.IpBlocks.GetIPBlockInfo("P3_USB");
                        if (subsys.DeviceCount <= 0)
                        {
                            continue;
                        }

                        bool ffbInUse = false;
                        for (int usbInst = 0; usbInst < subsys.DeviceCount; usbInst++)
                        {
                            CyPkFixedFunctionBlockBox ffb = Chip.GetFFBAt(
                                CyPkFFBLocation.FFBType.USBIO, (byte) usbInst);
                            if (ffb != null && ffb.IsCarryingCell)
                            {
                                ffbInUse = true;
                                break;
                            }
                        }

                        if (ffbInUse)
                        {
                            continue;
                        }

                        // The USBIO_CR1 section is created once, on the first qualifying USBIO
                        // pin, and is appended after the loop only if it exists.
                        if (dsiPc2 == null)
                        {
                            CyBlockRegMap regmap = Chip.Params.Device.RegisterMap;
                            var usbBlock = regmap.GetElementByFullName("USB") as CyBlockInst;
                            var ioCr1Reg = usbBlock.GetRegisterByName("USBIO_CR1");

                            dsiPc2 = new CyConfigBitsSection(usbBlock.Name,
                                ioCr1Reg, 
                                CyDevSection.USB_IO_PCELL,
                                ConfigBitsWordSize.CFG_2_RAM_BIT, 1, this);
                        }

                        // enable global disable
                        dsiPc2.SetBit(0, 5, true);

                        // Only CMOS_OUT (bits 1,0 = 0,1) and OPEN_DRAIN_LO (0,0) are written for
                        // USBIO; other drive modes leave these words unset, and bit 2 is not
                        // written in this branch.
                        switch (cell.DriveMode)
                        {
                            case CyPkIOCell.DriveModes.CMOS_OUT :
                                dsiPc.SetBit(0+bulkDrBit, portIdx, true);
                                dsiPc.SetBit(1+bulkDrBit, portIdx, false);
                                break;

                            case CyPkIOCell.DriveModes.OPEN_DRAIN_LO :
                                dsiPc.SetBit(0+bulkDrBit, portIdx, false);
                                dsiPc.SetBit(1+bulkDrBit, portIdx, false);
                                break;
                        }
                    }
                    else
                    {
                        // Plain GPIO: local IOPINS1 word 0 marks any LCD-port pin, word 3 a
                        // hardware LCD pin in HV_BIAS_OUT mode, and word 4 any hardware LCD pin.
                        dsiPc1.SetBit(-dsiPc1Offset + (9+bulkDrBit), portIdx, cell.InP35LcdPort);

                        dsiPc1.SetBit(-dsiPc1Offset + (12+bulkDrBit), portIdx, 
                            cell.LCDMode ==
                            CyPkIOCell.LCDType.
                                HV_BIAS_OUT &&
                            cell.InP35HwLcdPort);
                        dsiPc1.SetBit(-dsiPc1Offset + (13+bulkDrBit), portIdx, cell.InP35HwLcdPort);
                    }
                }
                #endregion
            }
            #endregion

            if (dsiPc2 != null)
            {
                bits.Append(dsiPc2);
            }

            // Interrupt-type section goes last; GetInterruptConfigBits returns null when the
            // device lacks the PICU block for this port.
            bits.Append(GetInterruptConfigBits());

            return bits;
        }

        /// <summary>
        /// Adds defines to cgDict in two passes: per-pin entries for each carried IO cell, then
        /// entries for each distinct logical port seen in the first pass. Dictionary.Add throws on
        /// a repeated key, so pin names and aliases must not collide with each other or with
        /// existing entries.
        /// </summary>
        public override void GenerateHeader(Dictionary<string, string> cgDict)
        {
            List<CyPkLogicalPort> logPortList = new List<CyPkLogicalPort>();

            CyPkChip physChip = (CyPkChip) Chip;
            CyBlockRegMap regmap = physChip.DeviceNode.RegisterMap;
            #region IO pin definitions
            foreach (CyPkIOBox ioBox in m_ioBoxes)
            {
                if (!ioBox.IsCarryingCell)
                {
                    continue;
                }

                CyPkIOCell ioCell = ioBox.CarriedAsCell as CyPkIOCell;
                if (ioCell == null)
                    continue;

                int physicalPortId = physChip.GetRealPortId(ioBox.Location.PortId);
                CyRegister pcReg = null;
                // Pins 6 and 7 of real port 15 have their PC registers in a separate
                // IO_PC_PRT15_7_6 block; all other pins use IO_PC_PRT{n}.
                if (physicalPortId != 15 || ioBox.Location.IoId < 6)
                {
                    GetRegInstForPortStd(ioBox, physicalPortId, out pcReg);
                }
                else
                {
                    GetRegInstForPortSpecial(ioBox, physicalPortId, out pcReg);
                }

                // Name is the hierarchical logical port name plus "__" and the pin's index in that
                // port; with no logical port the cell name is used with "(" replaced by "__" and
                // ")" dropped, e.g. "x(2)" becomes "x__2".
                string name = ioCell.LogicalPort != null ?
                                  CyRTLUtils.ConvertRTLNameToHierName(ioCell.LogicalPort.Name)
                                  + "__" + ioCell.LogicalPort.PinIdx(ioCell).ToString()
                                  : ioCell.Name.ToString().Replace("(", "__").Replace(")", "");

                // An alias repeats the same four defines under the logical port base name plus the
                // cell alias.
                string alias = null;
                if (ioCell.LogicalPort != null)
                {
                    string baseName = CyRTLUtils.ConvertRTLNameToHierName(ioCell.LogicalPort.Name);
                    name = String.Format("{0}__{1}", baseName, ioCell.LogicalPort.PinIdx(ioCell));

                    if (!string.IsNullOrEmpty(ioCell.Alias))
                    {
                        alias = String.Format("{0}__{1}", baseName, ioCell.Alias);
                    }

                    if (!logPortList.Contains(ioCell.LogicalPort))
                        logPortList.Add(ioCell.LogicalPort);
                }

                // Per-pin interrupt type register, named from the real port id and IoId.
                string csName = string.Format("PICU_INTTYPE_PICU{0}_INTTYPE{1}", physicalPortId, ioBox.Location.IoId);
                var csReg = (CyRegister)regmap.GetElementByFullName(csName);
                int idx = ioBox.Location.IoId;
                cgDict.Add(name + "__PC", pcReg.ShortDefineAddress);
                cgDict.Add(name + "__PORT", String.Format("{0}u", physicalPortId));
                cgDict.Add(name + "__INTTYPE", csReg.ShortDefineAddress);
                // One-bit mask at the pin's IoId.
                GenerateHeaderMask(cgDict, name, idx, 1);

                if(alias != null)
                {
                    cgDict.Add(alias + "__PC", pcReg.ShortDefineAddress);
                    cgDict.Add(alias + "__PORT", String.Format("{0}u", physicalPortId));
                    cgDict.Add(alias + "__INTTYPE", csReg.ShortDefineAddress);
                    GenerateHeaderMask(cgDict, alias, idx, 1);
                }
            }
            #endregion
            #region logical port definitions
            // Logical ports come only from pins on this port, so their real port id is taken from
            // this port's location.
            foreach (CyPkLogicalPort lPort in logPortList)
            {
                string name = CyRTLUtils.ConvertRTLNameToHierName(lPort.Name);
                int realPortId = physChip.GetRealPortId(Location.PortId);

                // Interrupt Status
                if (lPort.GeneratesInterrupt)
                {
                    string intStat = String.Format("PICU_STAT_PICU{0}", realPortId);
                    string snap = String.Format("PICU_SNAP_PICU{0}", realPortId);
                    string snapAlt = String.Format("PICU_SNAP_PICU_{0}", realPortId);

                    CyBlockInst block = (CyBlockInst)regmap.GetElementByFullName(intStat);
                    CyRegister reg = block.GetRegisterByName("INTSTAT");
                    cgDict.Add(name + "__INTSTAT", reg.ShortDefineAddress);

                    block = (CyBlockInst)regmap.GetElementByFullName(snap);
                    if (block == null)
                        block = (CyBlockInst)regmap.GetElementByFullName(snapAlt);

                    reg = block.GetRegisterByName("SNAP");
                    if (reg == null) // special case for 15
                        reg = block.GetRegisterByName("SNAP_15");

                    cgDict.Add(name + "__SNAP", reg.ShortDefineAddress);
                }

                // A logical port whose placed pins all sit on this port gets port-wide register
                // defines; one with a pin on another port gets per-pin defines named by pin index
                // and alias. Pins whose carrier is not an IO box are ignored by this check.
                bool sharedOnlyWithPkg = true;
                foreach (CyPkIOCell pin in lPort.Pins)
                {
                    CyPkIOBox box = pin.Carrier as CyPkIOBox;
                    if (box != null && box.Location.PortId != Location.PortId)
                    {
                        sharedOnlyWithPkg = false;
                        break;
                    }
                }

                if (sharedOnlyWithPkg)
                {
                    GenerateHeaderRegs(cgDict, name, realPortId);
                    cgDict.Add(name + "__PORT", String.Format("{0}u", realPortId));
                    string topPortId = String.Format("PICU_INTTYPE_PICU{0}", realPortId);
                    CyBlockElement inttypeBase = regmap.GetElementByFullName(topPortId);
                    if(inttypeBase != null)
                    {
                        cgDict.Add(name + "__INTTYPE_BASE", inttypeBase.ShortDefineAddress);
                    }

                    // The mask starts at the IoId of the logical port's first pin and spans its
                    // width, e.g. first pin at IoId 2 with width 3 covers pins 2–4.
                    if(lPort.Contiguous || lPort.Width == 1 || !lPort.IsHWOnly || lPort.GeneratesInterrupt)
                    {
                        int startPinIdx = ((CyPkIOBox)lPort.Pins[0].Carrier).Location.IoId;
                        GenerateHeaderMask(cgDict, name, startPinIdx, lPort.Width);
                    }
                }
                else
                {
                    for (int pinIdx = 0; pinIdx < lPort.Pins.Count; pinIdx++)
                    {
                        CyPkIOCell pin = lPort.Pins[pinIdx];
                        if (pin != null)
                        {
                            CyPkIOBox box = pin.Carrier as CyPkIOBox;
                            if (box != null && box.Location.PortId == Location.PortId)
                            {
                                GenerateHeaderRegs(cgDict, name + "__" + pinIdx, realPortId);

                                if (!string.IsNullOrEmpty(pin.Alias))
                                {
                                    GenerateHeaderRegs(cgDict, name + "__" + pin.Alias, realPortId);
                                }
                            }
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Resolves a pin's PC register in block IO_PC_PRT{n}, named PC plus the IoId, e.g. IoId 4
        /// gives PC4.
        /// </summary>
        protected void GetRegInstForPortStd(CyPkIOBox ioBox, int realPortId, out CyRegister reg)
        {
            string bankBlockName = string.Format("IO_PC_PRT{0}", realPortId);
            var bankBlock = (CyBlockInst)base.Chip.DeviceNode.RegisterMap.GetElementByFullName(bankBlockName);
            reg = bankBlock.GetRegisterByName("PC" + ioBox.Location.IoId);
        }

        /// <summary>
        /// Variant for pins 6 and 7 of port 15: the IO_PC_PRT{n}_7_6 block numbers its registers
        /// from zero, so IoId 7 maps to PC1.
        /// </summary>
        protected void GetRegInstForPortSpecial(CyPkIOBox ioBox, int realPortId, out CyRegister reg)
        {
            string bankBlockName = string.Format("IO_PC_PRT{0}_7_6", realPortId);
            var bankBlock = (CyBlockInst)base.Chip.DeviceNode.RegisterMap.GetElementByFullName(bankBlockName);
            reg = bankBlock.GetRegisterByName("PC" + (ioBox.Location.IoId - 6));
        }

        /// <summary>
        /// Builds the PICU interrupt-type section with one word per IO box slot; each carried IO
        /// cell writes its InterruptMode as the word at its IoId and empty slots stay unset.
        /// Returns null when no PICU_INTTYPE block exists for the real port.
        /// </summary>
        CyConfigBitsSection GetInterruptConfigBits()
        {
            var Params = (CyPkChip) Chip;
            // Holds the location's port id, used for the section name and to pick the Control
            // fixed-function block passed as the section's last argument, while the block lookup
            // uses RealPortId.
            int pinIdx = Location.PortId;

            var csElement =
                (CyBlockInst) Params.Params.Device.RegisterMap.GetElementByFullName("PICU_INTTYPE_PICU" +
                                                                                    Location.RealPortId);
            if (csElement == null)
                return null;

            var cs =
                new CyConfigBitsSection("PICU_" + pinIdx,
                                        csElement, 
                                        CyDevSection.PICU,
                                        ConfigBitsWordSize.CFG_2_RAM_BIT,
                                        Params.Params.NumIoBoxesPerPort,
                                        Params.GetFFBAt(CyPkFFBLocation.FFBType.Control, pinIdx));

            foreach (CyPkIOBox pin in IoBoxes.NonNull)
            {
                var cell = pin.Carrying as CyPkIOCell;
                if (cell == null)
                    continue;

                cs.SetWord((int) pin.Location.IoId, (uint) cell.InterruptMode);
            }

            return cs;
        }

        /// <summary>
        /// Adds one define per register of the IO_PRT_PRT{n} block as name__REG, then one per
        /// register of the PRTDSI_PRT{n} block as name__PRTDSI__REG. Both blocks must exist in the
        /// register map.
        /// </summary>
        protected void GenerateHeaderRegs(Dictionary<string, string> cgDict, string name, int physicalPortId)
        {
            String name1 = "IO_PRT_PRT" + physicalPortId;
            CyBlockInst prtRegInst = (CyBlockInst)base.Chip.DeviceNode.RegisterMap.GetElementByFullName(name1);
            foreach (CyRegister reg in prtRegInst.Registers)
            {
                cgDict.Add(name + "__" + reg.Name, reg.ShortDefineAddress);
            }

            String prtdsiName = "PRTDSI_PRT" + physicalPortId;
            var dsiBlockInst = (CyBlockInst)base.Chip.DeviceNode.RegisterMap.GetElementByFullName(prtdsiName);
            foreach (CyRegister reg in dsiBlockInst.Registers)
            {
                cgDict.Add(name + "__PRTDSI__" + reg.Name, reg.ShortDefineAddress);
            }
        }
        #endregion
    }
}
