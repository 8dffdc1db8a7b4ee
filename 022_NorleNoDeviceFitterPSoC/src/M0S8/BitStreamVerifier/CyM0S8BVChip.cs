/*
 * Verifies an M0S8 device configuration bitstream by building verifier objects for IO ports and
 * interrupt controllers, then routing each bitstream section to the verifier that owns it. For
 * each section, GetBitSectionType picks a kind, mostly from its name prefix and carrier type.
 * GetLocation then turns the carrier into the location that selects the target object.
 * ProcessBitstream makes two passes, first over non-dynamic sections and then over DYNAMIC_FUNC
 * sections, and afterwards logs the resources the verifier found in use. GPIOLogicRev, the IO
 * matrix and the HSIO matrix are shared between section processing and VerifyConfig, which adds a
 * family-specific matrix check after the base checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.BitStreamVerifier;
using NorleNo.Device.FitterPSoC.M0S8.Arch;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.BitStreamVerifier
{
    /// <summary>
    /// M0S8 specialisation of the chip verifier: supplies M0S8 IO ports, TCPWM blocks, section
    /// classification and location mapping to the shared base machinery.
    /// </summary>
    class CyM0S8BVChip : CyPkBVChip
    {
        /// <summary>
        /// Copied once from the chip's GpioVersion and pushed onto IO ports before they process
        /// sections; the value 2 also turns on pin-config setup from HSIOM sections.
        /// </summary>
        public int GPIOLogicRev { get; private set; }
        /// <summary>
        /// Receives IOMATRIX sections during the first pass and is checked in VerifyConfig on
        /// PSoC4Gen4 devices.
        /// </summary>
        public CyM0S8BVIOMatrix m_iomatrix;
        /// <summary>
        /// Receives HSIOM sections and exposes per-port pin selects; checked in VerifyConfig on
        /// PSoC4A devices.
        /// </summary>
        public CyM0S8BVHSIOMatrix m_hsiomatrix;

        /// <summary>
        /// Builds one IO port per NumPorts and one interrupt controller per chip interrupt, then
        /// the two matrices, and calls ConnectDsiPins last, once all of these exist.
        /// </summary>
        public CyM0S8BVChip(int udbPairRows, int udbPairCols, CyM0S8Chip chip, CyPkBVLog log)
            : base(udbPairRows, udbPairCols, chip, log)
        {
            // Stored before any section is processed, because every later IO port call reads it.
            GPIOLogicRev = chip.Params.GpioVersion;

            // create IO ports
            m_ioports = new CyM0S8BVIOPort[chip.Params.NumPorts];
            // Array index i is the logical port index; the location also carries the chip's real
            // port id for that index, and each port gets NumIoBoxesPerPort boxes.
            for (int i = 0; i < m_ioports.Length; ++i)
            {
                CyPkIOPortLocation ioPortLoc = new CyPkIOPortLocation(0, i, chip.GetRealPortId(i));
                m_ioports[i] = new CyM0S8BVIOPort(ioPortLoc, "ioport_" + i,
                    chip.Params.NumIoBoxesPerPort, log);
            }

            // create interrupt controllers
            m_intrControllers = new CyM0S8BVIntrController[chip.Interrupts.Count];
            // Controller i gets an interrupt location whose id is i stored as a byte.
            for (int i = 0; i < m_intrControllers.Length; ++i)
            {
                CyPkIntrHodLocation intrHodLoc = new CyPkIntrHodLocation(0, (byte)i);
                m_intrControllers[i] = new CyM0S8BVIntrController(chip, intrHodLoc, "intrcont_" + i, log);
            }

            m_iomatrix = new CyM0S8BVIOMatrix();
            m_hsiomatrix = new CyM0S8BVHSIOMatrix(chip);

            // Runs after the ports, controllers and matrices are created, so it sees the finished
            // object set.
            ConnectDsiPins();
        }

        /// <summary>
        /// Factory the base class calls to make ports; returns the M0S8 port type, sizing it from
        /// the device node's NumIoBoxesPerPort.
        /// </summary>
        override protected CyPkBVIOPort CreateIOPort(CyLocation location, string name, CyPkBVLog log)
        {
            return new CyM0S8BVIOPort(location, name,
                 m_chip.DeviceNode.DeviceParams.NumIoBoxesPerPort, log);
        }

        /// <summary>
        /// Takes the base class's location and passes it through TryMakeFromFFBLoc to get a
        /// hierarchical form.
        /// </summary>
        override protected CyPkFFBLocation GetFFBLocation(int typeIdx, CyPkFFBLocation.FFBType ffbType)
        {
            CyPkFFBLocation pkffbloc = base.GetFFBLocation(typeIdx, ffbType);

            return CyHierarchicalFFBLocation.TryMakeFromFFBLoc(pkffbloc);
        }

        /// <summary>
        /// Only TCPWM locations get the M0S8-specific verifier; every other block type is built by
        /// the base class.
        /// </summary>
        public override CyPkBVFixedFunctionBlock CreateFFBAt(CyPkFFBLocation location, string ffbName)
        {
            var ffbType = location.BlkType;
            if (ffbType == CyPkFFBLocation.FFBType.TCPWM)
                return new CyM0S8BVTcpwm(location, ffbName, Log);
            return base.CreateFFBAt(location, ffbName);
        }


        // processes bitstream file, creating verifier objects along the way.
        //     these verifier objects are Used to verify the config.
        public override CyErr ProcessBitstream(CyConfigBits bitstream)
        {
            // Starts as Ok, so a bitstream with no sections returns Ok after logging resources.
            CyErr err = CyErr.Ok;

            // break into sections, and for each section compare it with the
            //  associated section in the previous file. It is possible to Use
            //  a differencing algorithm that will result in shorter sections
            //  while attempting to minimize the section Count, but the section
            //  Count is more likely to be unstable, which complicates the
            //  comparison when sections are not the same length.
            // process sections in two passes: process init=2's in a second pass
            //  to account for net based Dyanmic configuration.
            foreach (CyConfigBitsSection section in bitstream)
            {
                // The first pass skips dynamic sections; the second loop handles them, so all
                // static configuration is in place before net-based configuration is applied.
                if (section.InitializationType == CyConfigBitsSection.InitType.DYNAMIC_FUNC) continue;

                // The type must be known first, because GetLocation chooses its mapping from it.
                CyPkBVBitSectionType resType = GetBitSectionType(section);
                CyPkChipLocation location = GetLocation(section, resType);

                switch (resType)
                {
                    case CyPkBVBitSectionType.HC:
                        // The `as` cast yields null when the location is of another kind, and that
                        // null is passed straight to the lookup.
                        CyPkBVUdbPairLocation hcPairLocation = location as CyPkBVUdbPairLocation;
                        CyPkBVHorizontalChannel hc = GetUdbHCAt(hcPairLocation);
                        if (hc != null) err = hc.ProcessBitstream(section);
                        break;

                    case CyPkBVBitSectionType.HV:
                        // One HV section feeds two consumers: the HV switch, then the UDB pair's
                        // PI bits with 64 as the second argument; err holds whichever result came
                        // last.
                        CyPkBVUdbPairLocation pairLocation = location as CyPkBVUdbPairLocation;
                        CyPkBVHVSwitch hvSwitch = GetUdbHVAt(pairLocation);
                        if (hvSwitch != null) err = hvSwitch.ProcessBitstream(section);
                        CyPkBVUdbPair pair = GetUdbPairAt(pairLocation);
                        if (pair != null) err = pair.ProcessPiBitstream(section, 64);
                        break;

                    case CyPkBVBitSectionType.Udb:
                        CyPkUdbLocation udbLocation = location as CyPkUdbLocation;
                        CyPkBVUdb udb = GetUdbAt(udbLocation);
                        if (udb != null) err = udb.ProcessBitstream(section);
                        break;

                    case CyPkBVBitSectionType.DsiHC:
                        CyPkDsiSwitchLocation dsiSwitchLocation = location as CyPkDsiSwitchLocation;
                        CyPkBVHorizontalChannel pkdsiSwitch = GetDsiHCAt(dsiSwitchLocation);
                        if (pkdsiSwitch != null) err = pkdsiSwitch.ProcessBitstream(section);
                        break;

                    case CyPkBVBitSectionType.DsiHV:
                        // Same two-consumer pattern as HV: the DSI HV switch first, then the DSI
                        // channel's PI bits with 64.
                        dsiSwitchLocation = location as CyPkDsiSwitchLocation;
                        CyPkBVHVSwitch pkdsiHVSwitch = GetDsiHVAt(dsiSwitchLocation);
                        if (pkdsiHVSwitch != null) err = pkdsiHVSwitch.ProcessBitstream(section);
                        CyPkBVDsiChannel pkdsiswitch = GetDsiChannelAt(dsiSwitchLocation);
                        if (pkdsiswitch != null) err = pkdsiswitch.ProcessPiBitstream(section, 64);
                        break;

                    case CyPkBVBitSectionType.IOPort:
                        CyPkIOPortLocation portLocation = location as CyPkIOPortLocation;
                        CyM0S8BVIOPort ioport = GetM0S8IOPortAt(portLocation);
                        if (ioport != null)
                        {
                            // The port's LogicRev is set before each section, so the port always
                            // decodes with the chip's GPIO revision.
                            ioport.LogicRev = GPIOLogicRev;
                            err = ioport.ProcessBitstream(section);
                        }
                        break;

                    case CyPkBVBitSectionType.IOPinsConfig:
                        // IO pin sections are dispatched on their name prefix, because several
                        // different register groups share this section type.
                        if (section.Name.StartsWith("IOMATRIX"))
                        {
                            err = m_iomatrix.ProcessBitstream(section);
                        }
                        else if (section.Name.StartsWith("FORCED_HSIOM") ||
                                section.Name.StartsWith("PRGIO") ||
                                section.Name.StartsWith("SmartIO"))
                        {
                        }//intentional no-op
                        else if (section.Name.StartsWith("HSIOM"))
                        {
                            // Row i of the pin selects goes to m_ioports[i], so the matrix's row
                            // order must match the port array order. Ports get their pin configs
                            // only when the GPIO revision is 2; otherwise the selects are read but
                            // not applied here.
                            List<List<byte>> pinSelects = new List<List<byte>>();
                            err = m_hsiomatrix.ProcessBitstream(section);
                            pinSelects = m_hsiomatrix.GetPinSelects;
                            if (GPIOLogicRev == 2)
                            {
                                for (int i = 0; i < pinSelects.Count; i++)
                                {
                                    CyM0S8BVIOPort ioPort = (CyM0S8BVIOPort)m_ioports[i];
                                    if (ioPort != null)
                                    {
                                        ioPort.LogicRev = GPIOLogicRev;
                                        ioPort.SetupPinConfigs(pinSelects[i]);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Every other IO pin section, such as a non-empty IOPINS0_ block, goes
                            // to the port found at its location as config bits.
                            portLocation = location as CyPkIOPortLocation;
                            CyM0S8BVIOPort ioPin = GetM0S8IOPortAt(portLocation);
                            if (ioPin != null)
                            {
                                ioPin.LogicRev = GPIOLogicRev;
                                err = ioPin.ProcessConfigBitstream(section);
                            }
                        }
                        break;

                    case CyPkBVBitSectionType.FixedFunctionBlock:
                        CyPkFFBLocation funcLocation = location as CyPkFFBLocation;
                        CyPkBVFixedFunctionBlock ffb = GetFixedFunctionBlockAt(funcLocation);
                        if (ffb != null) err = ffb.ProcessBitstream(section);
                        break;

                    case CyPkBVBitSectionType.InterruptController:
                        CyPkIntrHodLocation intrLocation = location as CyPkIntrHodLocation;
                        CyPkBVIntrController intrController = GetIntrControllerAt(intrLocation);
                        // The controller also receives the interrupt id from the location, so one
                        // controller can tell which interrupt the section configures.
                        if (intrController != null) err = intrController.ProcessBitstream(section, intrLocation.IntrHodId);
                        break;

                    // Unknown, Ignored, and any type with no case here (DMAC, DMA) leave err
                    // unchanged and move on.
                    case CyPkBVBitSectionType.Unknown:
                        break;

                    case CyPkBVBitSectionType.Ignored:
                        break;
                }

                // Stops at the first failing section; later sections are not processed and no
                // resources are logged.
                if (err.IsNotOk) return err;
            }

            // again for net based config
            foreach (CyConfigBitsSection section in bitstream)
            {
                // Second pass: only DYNAMIC_FUNC sections, with the same classification and lookup
                // as the first pass.
                if (section.InitializationType != CyConfigBitsSection.InitType.DYNAMIC_FUNC) continue;

                CyPkBVBitSectionType resType = GetBitSectionType(section);
                CyPkChipLocation location = GetLocation(section, resType);

                switch (resType)
                {
                    case CyPkBVBitSectionType.HC:
                        CyPkBVUdbPairLocation hcPairLocation = location as CyPkBVUdbPairLocation;
                        CyPkBVHorizontalChannel hc = GetUdbHCAt(hcPairLocation);
                        if (hc != null) err = hc.ProcessBitstream(section);
                        break;

                    case CyPkBVBitSectionType.HV:
                        CyPkBVUdbPairLocation pairLocation = location as CyPkBVUdbPairLocation;
                        CyPkBVHVSwitch hvSwitch = GetUdbHVAt(pairLocation);
                        if (hvSwitch != null) err = hvSwitch.ProcessBitstream(section);
                        CyPkBVUdbPair pair = GetUdbPairAt(pairLocation);
                        if (pair != null) err = pair.ProcessPiBitstream(section, 64);
                        break;

                    case CyPkBVBitSectionType.Udb:
                        CyPkUdbLocation udbLocation = location as CyPkUdbLocation;
                        CyPkBVUdb udb = GetUdbAt(udbLocation);
                        if (udb != null) err = udb.ProcessBitstream(section);
                        break;

                    case CyPkBVBitSectionType.DsiHC:
                        CyPkDsiSwitchLocation dsiSwitchLocation = location as CyPkDsiSwitchLocation;
                        CyPkBVHorizontalChannel pkdsiSwitch = GetDsiHCAt(dsiSwitchLocation);
                        if (pkdsiSwitch != null) err = pkdsiSwitch.ProcessBitstream(section);
                        break;

                    case CyPkBVBitSectionType.DsiHV:
                        dsiSwitchLocation = location as CyPkDsiSwitchLocation;
                        CyPkBVHVSwitch pkdsiHVSwitch = GetDsiHVAt(dsiSwitchLocation);
                        if (pkdsiHVSwitch != null) err = pkdsiHVSwitch.ProcessBitstream(section);
                        CyPkBVDsiChannel pkdsiswitch = GetDsiChannelAt(dsiSwitchLocation);
                        if (pkdsiswitch != null) err = pkdsiswitch.ProcessPiBitstream(section, 64);
                        break;

                    case CyPkBVBitSectionType.IOPort:
                        CyPkIOPortLocation portLocation = location as CyPkIOPortLocation; ;
                        // Unlike the first pass, LogicRev is not assigned here before the port
                        // processes the section.
                        CyM0S8BVIOPort ioport = GetM0S8IOPortAt(portLocation);
                        if (ioport != null) err = ioport.ProcessBitstream(section);
                        break;

                    case CyPkBVBitSectionType.IOPinsConfig:
                        // No name-prefix dispatch in this pass: every IO pin section goes to the
                        // port at its location, including names that the first pass sends to the
                        // matrices.
                        portLocation = location as CyPkIOPortLocation;
                        CyM0S8BVIOPort ioPin = GetM0S8IOPortAt(portLocation);
                        if (ioPin != null) err = ioPin.ProcessConfigBitstream(section);
                        break;

                    case CyPkBVBitSectionType.FixedFunctionBlock:
                        CyPkFFBLocation funcLocation = location as CyPkFFBLocation;
                        CyPkBVFixedFunctionBlock ffb = GetFixedFunctionBlockAt(funcLocation);
                        if (ffb != null) err = ffb.ProcessBitstream(section);
                        break;

                    case CyPkBVBitSectionType.InterruptController:
                        CyPkIntrHodLocation intrLocation = location as CyPkIntrHodLocation;
                        CyPkBVIntrController intrController = GetIntrControllerAt(intrLocation);
                        if (intrController != null) err = intrController.ProcessBitstream(section, intrLocation.IntrHodId);
                        break;

                    case CyPkBVBitSectionType.Unknown:
                        break;

                    case CyPkBVBitSectionType.Ignored:
                        break;
                }

                if (err.IsNotOk) return err;
            }            

            // produce a list of resources Used by the verifier chip. this list is
            //  compared to another list to determine the correctness of the
            //  bitstream mapping.
            CyVector<CyPkBVChipResource> chipResources = FindUtilizedResources();

            Log.WriteUtilizedResources(chipResources);

            return err;
        }

        /// <summary>
        /// Maps a section's carrier to the location used for lookup: box carriers get type-specific
        /// mappings, IO port hods use the port's own location, and everything else falls back to
        /// the carrier's location cast to a chip location, which is null if the cast fails.
        /// </summary>
        protected override CyPkChipLocation GetLocation(CyConfigBitsSection section, CyPkBVBitSectionType resType)
        {
            // A section with no carrier has no location; the lookups then receive null.
            if (section.Carrier1 == null) return null;
            if (section.Carrier1.IsBox)
            {
                CyBox box = section.Carrier1.AsBox;

                if (resType == CyPkBVBitSectionType.HC)
                {
                    CyPkUdbLocation udbLoc = box.Location as CyPkUdbLocation;
                    // HC sections belong to a UDB pair, so the UDB box location is reduced to its
                    // pair location.
                    return CyPkBVUdbPairLocation.GetPairLocation(udbLoc);
                }
                if (resType == CyPkBVBitSectionType.Udb)
                {
                    CyPkUdbLocation udbLoc = box.Location as CyPkUdbLocation;
                    // Rows are shifted down by one when the device has a top DSI row. Example:
                    // UsesTopDSIRow true, UDB at row 3 col 2 gives pair location (2, 2); with it
                    // false, (3, 2).
                    int topDSIRow = 0;
                    if (m_chip.DeviceNode.DeviceParams.UsesTopDSIRow)
                        topDSIRow++;
                    return new CyPkBVUdbPairLocation(udbLoc.RowId - topDSIRow, udbLoc.ColId);
                }
                if (resType == CyPkBVBitSectionType.DsiHV)
                {
                    CyPkUdbLocation udbLoc = box.Location as CyPkUdbLocation;
                    // Row 0 maps to DSI row 0 and any other row to DSI row 1, and the HV id takes
                    // the same value. Example: row 4 col 3 gives (0, 1, 3, 1).
                    int topRow = ((udbLoc.RowId == 0) ? 0 : 1);
                    byte hvId = (byte)topRow;
                    return new CyPkDsiSwitchLocation(0, (byte)topRow, udbLoc.ColId, hvId);
                }
                if (resType == CyPkBVBitSectionType.DsiHC)
                {
                    CyPkDsiSwitchLocation dsiSwitchLocation = box.Location as CyPkDsiSwitchLocation;
                    return dsiSwitchLocation;
                }
                if (resType == CyPkBVBitSectionType.FixedFunctionBlock)
                {
                    CyPkFFBLocation ffbLocation = box.Location as CyPkFFBLocation;
                    return ffbLocation;
                }
            }
            else if (section.Carrier1.IsHod)
            {
                // special case for IO port, as IO ports are "Hods"
                if (resType == CyPkBVBitSectionType.IOPort)
                {
                    // An IO port carrier is a hod, not a box, so its location is taken from the
                    // port object itself.
                    CyPkIOPort ioPort = section.Carrier1.AsHod as CyPkIOPort;
                    return ioPort.Location;
                }
            }
            return section.Carrier1.Location as CyPkChipLocation;
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins: the explicit ignore set, name
        /// prefixes, then the carrier's box or hod kind combined with its device section.
        /// </summary>
        protected override CyPkBVBitSectionType GetBitSectionType(CyConfigBitsSection section)
        {
            if (m_ignoredSections.Contains(section.Name))
                return CyPkBVBitSectionType.Ignored;

            // Sections with these prefixes, and the UAB and PASS prefixes below, are never
            // verified.
            if (section.Name.StartsWith("UDB_BCT")
                || section.Name.StartsWith("TR_GROUP"))
            {
                return CyPkBVBitSectionType.Ignored;
            }
            if (section.Name.StartsWith("UAB") || section.Name.StartsWith("PASS"))
                return CyPkBVBitSectionType.Ignored;

            // These names are treated as IO pin config regardless of carrier, and ProcessBitstream
            // routes them by the same prefixes.
            if (section.Name.StartsWith("IOMATRIX") || section.Name.StartsWith("HSIOM") ||
                 section.Name.StartsWith("FORCED_HSIOM") || section.Name.StartsWith("PRGIO")
                 || section.Name.StartsWith("SMARTIO"))
            {
                return CyPkBVBitSectionType.IOPinsConfig;
            }

            // compare both type of the carrier and the section type to ensure the
            //  section is of the correct type.

            if (section.Carrier1 != null)
            {
                if (section.Carrier1.IsBox)
                {
                    CyBox box = section.Carrier1.AsBox;

                    if (box is CyPkUdbSwitch)
                        return CyPkBVBitSectionType.HC;
                    if (box is CyPkHVSwitch)
                    {
                        CyPkUdbLocation udbLoc = box.Location as CyPkUdbLocation;
                        int topDSIRow = 0;
                        if (m_chip.DeviceNode.DeviceParams.UsesTopDSIRow)
                            topDSIRow++;
                        // An HV switch on the middle row, or on row 0 when a top DSI row exists,
                        // is a DSI HV switch. Example: UDBRowsInChop 4 and UsesTopDSIRow true
                        // gives DSI rows 3 and 0; with it false, only row 2.
                        if (udbLoc.RowId == m_chip.DeviceNode.DeviceParams.UDBRowsInChop / 2 + topDSIRow || 
                            ((udbLoc.RowId == 0) && m_chip.DeviceNode.DeviceParams.UsesTopDSIRow))
                            return CyPkBVBitSectionType.DsiHV;
                        return CyPkBVBitSectionType.HV;
                    }
                    if (box is CyPkDsiSwitch)
                        return CyPkBVBitSectionType.DsiHC;
                    if (box is CyPkFixedFunctionBlockBox)
                        return CyPkBVBitSectionType.FixedFunctionBlock;

                    // A box of any other kind is reported and returned as Unknown, which
                    // ProcessBitstream then skips.
                    UnknownSectionError(section);
                    return CyPkBVBitSectionType.Unknown;
                }
                else if (section.Carrier1.IsHod)
                {
                    CyHod hod = section.Carrier1.AsHod;

                    if (hod is CyPkUdb)
                    {
                        // A UDB hod section with any other device section falls through to the
                        // Unknown report at the end.
                        if (section.Section == CyDevSection.PKUDBB_CTRL_OR_CONFIG)
                            return CyPkBVBitSectionType.Ignored;
                        if (section.Section == CyDevSection.PKUDBC_OS)
                            return CyPkBVBitSectionType.Udb;
                    }
                    else if (hod is CyPkIOPort)
                    {
                        if (section.Section == CyDevSection.PKPINSBB_INT_SEL)
                            return CyPkBVBitSectionType.IOPort;
                        if (section.Section == CyDevSection.PKIOCELLA)
                        {
                            if (section.Name.StartsWith("IOPINS0_"))
                            {
                                // An IOPINS0_ block of 16 words with no non-zero word from index 0
                                // on is all zeros and so carries no configuration.
                                if (section.NumWords == 16 && section.NextNonZeroWord(0) == -1)
                                    return CyPkBVBitSectionType.Ignored;
                                return CyPkBVBitSectionType.IOPinsConfig;
                            }
                            else if (section.Name.StartsWith("IOMATRIX"))
                            {
                                return CyPkBVBitSectionType.IOPinsConfig;
                            }
                            else if (section.Name.StartsWith("IOPINS1_"))
                            {
                                return CyPkBVBitSectionType.Ignored;
                            }
                            else if (section.Name.StartsWith("UDB_PA1"))
                            {
                                return CyPkBVBitSectionType.Ignored;
                            }
                        }
                        else if (section.Section == CyDevSection.PKPCTL_DR)
                        {
                            return CyPkBVBitSectionType.Ignored;
                        }
                    }
                    else if (hod is CyPkDrqHod)
                    {
                        if (section.Section == CyDevSection.PKDMAC_CH_CONFIG)
                            return CyPkBVBitSectionType.DMAC;
                        else if (section.Section == CyDevSection.PKDMA_CH_CONFIG)
                            return CyPkBVBitSectionType.DMA;
                    }
                    else if (hod is CyPkIntrHod)
                    {
                        // Interrupt hods are recognised by the PKDMAC_CH_CONFIG device section,
                        // the same value that marks DMAC sections on DRQ hods.
                        if (section.Section == CyDevSection.PKDMAC_CH_CONFIG)
                            return CyPkBVBitSectionType.InterruptController;
                    }
                }
            }

            // Any combination not matched above is reported once and classed as Unknown.
            UnknownSectionError(section);
            return CyPkBVBitSectionType.Unknown;
        }

        /// <summary>
        /// Indexes the port array directly by PortId, so the location must be non-null and PortId
        /// must be inside the array.
        /// </summary>
        public CyM0S8BVIOPort GetM0S8IOPortAt(CyPkIOPortLocation location)
        {
            return (CyM0S8BVIOPort)m_ioports[location.PortId];
        }

        protected override void MapClockCell()
        {            
            // Only the first clock block (index 0) is checked; m_clockCell is set only when that
            // block exists and carries a cell, and is otherwise left as it was.
            CyPkFixedFunctionBlockBox clkBlk = m_chip.GetFFBAt(CyPkFFBLocation.FFBType.CLK, 0);
            if (clkBlk != null && clkBlk.IsCarryingCell)
            {
                m_clockCell = (CyM0S8ClockBlockCell)clkBlk.CarriedAsCell;
            }
        }

        /// <summary>
        /// Runs the base checks first; on PSoC4Gen4 devices the IO matrix result, or on PSoC4A
        /// devices the HSIO matrix result, is returned in place of the base result. Gen4 is tested
        /// first, so a device matching both gets only the IO matrix check.
        /// </summary>
        public override CyErr VerifyConfig()
        {
            CyErr err = base.VerifyConfig();
            if (CyDcUtils.IsPSoC4Gen4(m_chip.DeviceNode))
            {
                err = m_iomatrix.VerifyIomatrix(m_chip, Log);
            }
            else if(CyDcUtils.IsPSoC4A(m_chip.DeviceNode))
            {
                err = m_hsiomatrix.VerifyHSIomatrix((CyM0S8Chip)m_chip, Log);
            }
            return err;
        }
    }
}
