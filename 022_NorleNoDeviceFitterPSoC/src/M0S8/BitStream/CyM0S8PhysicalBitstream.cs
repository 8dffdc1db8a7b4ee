/*
 * Generates the C start-up source for one device family: register-write format strings, extra
 * includes, packed configuration data, the init and post-init code, and a `ClockSetup()` function
 * built from the design's clock, PLL, ECO, WCO, RCO, USB-IO and watchdog settings. The base class
 * drives generation through the overridden hooks, and every generator reads the project through
 * the shared `m_db`. Several steps also work on the base class's section collections
 * (`m_normalSections`, `m_memcpySections`, `m_inlineSections`, `m_cfgDataSections`).
 * `GenerateClockInit` sorts the inline clock sections with `GetClockInitSections` and emits them
 * inside `ClockSetup`. It then removes those sections from `m_inlineSections`, so the sorting has
 * to run before the removal. The post-init text always ends with a `ClockSetup()` call, so the
 * clock code runs after whatever `GetCommonInitCode` puts in the post builder.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.Toolchains;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.M0S8.Arch;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using CyResources = NorleNo.Device.FitterPSoC.pft;


namespace NorleNo.Device.FitterPSoC.M0S8.BitStream
{
    /// <summary>
    /// Device-specific bitstream writer. It supplies the register-write macro formats and the
    /// clock, PLL, USB-IO and watchdog generators. The base `CyPkPhysicalBitstream` combines them
    /// into the generated configuration source.
    /// </summary>
    internal class CyM0S8PhysicalBitstream : CyPkPhysicalBitstream
    {
        #region Constructors
        /// <summary>
        /// Adds no state of its own; the database and report writer passed here are what `m_db`
        /// refers to in every generator below.
        /// </summary>
        public CyM0S8PhysicalBitstream(CyPkDB db, TextWriter rptOutput) : base(db, rptOutput)
        { }
        #endregion

        #region Constants
        /// <summary>
        /// Whole-MHz threshold that `GenerateClockInit` compares against `imoFreq` to choose the
        /// order of the two IMO trim writes. It is also compared against the actual IMO frequency
        /// to decide whether HALF_EN is cleared again.
        /// </summary>
        public const uint IMOSTARTUPFREQ = 24;

        const int IMO_MUX_SEL = 0;
        /// <summary>
        /// Emitted on its own line between the `ClockSetup` prototype and its definition, and
        /// returned through `FitterCfgFunctionAttributes`.
        /// </summary>
        const string FORCE_PLACEMENT_ATTRIBUTE = "CY_CFG_SECTION";
        /// <summary>
        /// Register and field names that `SetFlashCycles` looks up by name; when any of them is
        /// missing, no flash wait-state write is generated.
        /// </summary>
        const string CPUSS_V2_FLASH_CTL_REG = "CPUSS_FLASH_CTL";
        const string CPUSS_V2_FLASH_CTL_CYCLES = "FLASH_WS";
        const string CPUSS_V2_FLASH_CTL_PREFETCH = "PREF_EN";

        /// <summary>
        /// C helper appended before `ClockSetup` only on devices with the first SRSS revision,
        /// because `ClockSetup` calls it with the IMO frequency. It first reads the ABS4/TMPCO4
        /// registers. It then walks the four-entry table from the last index down to 0 and keeps
        /// the lowest-indexed entry whose `freq` is at least `imoFreq`. Each bandgap trim register
        /// is written only if at least one inspected value differs from the 0x20 default, so a
        /// table left at defaults leaves the boot trim untouched.
        /// </summary>
        const string SRSS_V1_IMO_BG_TRIM =
            "\r\n" +
            "/*******************************************************************************\r\n" +
            "* Function Name: SetIMOBGTrims\r\n" +
            "********************************************************************************\r\n" +
            "*\r\n" +
            "* Summary:\r\n" +
            "*   Performs the configuration of the bandgap trim for the IMO based on the given\r\n" +
            "*   expected frequency of the IMO. If the trim table is in a 'blank' state, do\r\n" +
            "*   not use the table and leave the IMO at the boot trim.\r\n" +
            "*\r\n" +
            "* Parameters:\r\n" +
            "*   imoFreq: Frequency for operation of the IMO.\r\n" +
            "*\r\n" +
            "* Return:\r\n" +
            "*   void\r\n" +
            "*\r\n" +
            "*******************************************************************************/\r\n" +
            "static void SetIMOBGTrims(uint8 imoFreq);\r\n" +
            "static void SetIMOBGTrims(uint8 imoFreq)\r\n" +
            "{\r\n" +
            "\tCYPACKED typedef struct {\r\n" +
            "\t\tuint8 freq;\r\n" +
            "\t\tuint8 absolute;\r\n" +
            "\t\tuint8 tmpco;\r\n" +
            "\t} CYPACKED_ATTR imo_trim_entry_t;\r\n" +
            "\r\n" +
            "\tCYPACKED typedef struct {\r\n" +
            "\t\timo_trim_entry_t entries[4];\r\n" +
            "\t} CYPACKED_ATTR imo_trim_table_t;\r\n" +
            "\r\n" +
            "\tstatic const uint8 IMO_BG_TRIM_DEFAULT_VALUE = 0x20u;\r\n" +
            "\tstatic const imo_trim_table_t *imo_trim_table = (const imo_trim_table_t *)CYREG_SFLASH0_IMO_MAXF0;\r\n" +
            "\tstatic const uint8 IMO_TRIM_FREQ_TABLE_ENTRIES = sizeof(imo_trim_table->entries)/sizeof(imo_trim_table->entries[0]);\r\n" +
            "\r\n" +
            "\tint32 imoTrimIndex;\r\n" +
            "\tuint8 validTrim4;\r\n" +
            "\tuint8 validTrim5;\r\n" +
            "\tuint8 testAbs;\r\n" +
            "\tuint8 testTmpCo;\r\n" +
            "\tuint8 setAbs;\r\n" +
            "\tuint8 setTmpCo;\r\n" +
            "\r\n" +
            "\t/* Traverse the SFLASH IMO frequency-dependent bandgap trim table to\r\n" +
            "\t * determine whether the data in this table should be used. Assume\r\n" +
            "\t * initially that the table is invalid. */\r\n" +
            "\tvalidTrim4 = 0u;\r\n" +
            "\tvalidTrim5 = 0u;\r\n" +
            "\r\n" +
            "\t/* Test from high to low, so we don't have to index into the default entry\r\n" +
            "\t * since it doesn't have a freq with it. */\r\n" +
            "\tsetAbs = testAbs = CY_GET_REG8((const void *)CYREG_SFLASH0_IMO_ABS4);\r\n" +
            "\tsetTmpCo = testTmpCo = CY_GET_REG8((const void *)CYREG_SFLASH0_IMO_TMPCO4);\r\n" +
            "\timoTrimIndex = IMO_TRIM_FREQ_TABLE_ENTRIES;\r\n" +
            "\tdo\r\n" +
            "\t{\r\n" +
            "\t\t/* Inspect all values and use the trim if any values are not default. */\r\n" +
            "\t\tif (IMO_BG_TRIM_DEFAULT_VALUE != testAbs)\r\n" +
            "\t\t{\r\n" +
            "\t\t\tvalidTrim4 = 1u;\r\n" +
            "\t\t}\r\n" +
            "\r\n" +
            "\t\t/* Inspect all valuea and use the trim table if any values are not default. */\r\n" +
            "\t\tif (IMO_BG_TRIM_DEFAULT_VALUE != testTmpCo)\r\n" +
            "\t\t{\r\n" +
            "\t\t\tvalidTrim5 = 1u;\r\n" +
            "\t\t}\r\n" +
            "\r\n" +
            "\t\timoTrimIndex--;\r\n" +
            "\t\tif (imoTrimIndex >= 0)\r\n" +
            "\t\t{\r\n" +
            "\t\t\t/* We always need to test it */\r\n" +
            "\t\t\ttestAbs = imo_trim_table->entries[imoTrimIndex].absolute;\r\n" +
            "\t\t\ttestTmpCo = imo_trim_table->entries[imoTrimIndex].tmpco;\r\n" +
            "\r\n" +
            "\t\t\t/* But may not be the one we want */\r\n" +
            "\t\t\tif (imoFreq <= imo_trim_table->entries[imoTrimIndex].freq)\r\n" +
            "\t\t\t{\r\n" +
            "\t\t\t\tsetAbs = testAbs;\r\n" +
            "\t\t\t\tsetTmpCo = testTmpCo;\r\n" +
            "\t\t\t}\r\n" +
            "\t\t}\r\n" +
            "\t}\r\n" +
            "\twhile (imoTrimIndex >= 0);\r\n" +
            "\r\n" +
            "\t/* Use the values if the trim table search indicates validity */\r\n" +
            "\tif (validTrim4 == 1u)\r\n" +
            "\t{\r\n" +
            "\t\tCY_SET_REG32((void *)CYREG_PWR_BG_TRIM4, setAbs);\r\n" +
            "\t}\r\n" +
            "\r\n" +
            "\tif (validTrim5 == 1u)\r\n" +
            "\t{\r\n" +
            "\t\tCY_SET_REG32((void *)CYREG_PWR_BG_TRIM5, setTmpCo);\r\n" +
            "\t}\r\n" +
            "}\r\n";
        #endregion

        #region PkPhysicalBitstream Overrides
        /// <summary>
        /// `{0}` is the register address expression, and `{1}` is the value printed as 2, 4 or 8
        /// upper-case hex digits with a `u` suffix. Each format already ends in a newline, so
        /// callers that add `AppendLine()` produce an extra blank line.
        /// </summary>
        protected override string Write8MethodInvoke { get { return "\tCY_SET_REG8((void *)({0}), 0x{1:X2}u);" + Environment.NewLine; } }
        /// <summary>
        /// Free-form variant: `{1}` is inserted verbatim, so callers can pass a C expression such
        /// as a read-modify-write instead of a constant.
        /// </summary>
        protected override string Write8MethodFreeFormInvoke { get { return "\tCY_SET_REG8((void *)({0}), ({1}));" + Environment.NewLine; } }
        protected override string Write16MethodInvoke { get { return "\tCY_SET_REG16((void *)({0}), 0x{1:X4}u);" + Environment.NewLine; } }
        /// <summary>
        /// Example: `string.Format(Write32MethodInvoke, "CYREG_X", 5u)` yields a tab,
        /// `CY_SET_REG32((void *)(CYREG_X), 0x00000005u);` and a newline.
        /// </summary>
        protected override string Write32MethodInvoke { get { return "\tCY_SET_REG32((void *)({0}), 0x{1:X8}u);" + Environment.NewLine; } }

        /// <summary>
        /// Returns the section-placement attribute; the same text is written just before the
        /// `ClockSetup` definition.
        /// </summary>
        public override string FitterCfgFunctionAttributes { get { return FORCE_PLACEMENT_ATTRIBUTE; } }

        #endregion


        #region Overrides of CyPkPhysicalBitstream

        /// <summary>
        /// Initializes the bit stream
        /// </summary>
        public override CyErr Initialize(ICyDcDevice dev, string fitFile)
        {
            // The `as` cast yields null when the system resource model does not implement this
            // query interface, and in that case both feature checks are skipped.
            IAlleMexConfigurationQuery bootConfigRm = m_db.DWRMgr.GetResourceModel(CyResourceType.SYSTEM) as IAlleMexConfigurationQuery;
            if (bootConfigRm != null)
            {
                // DMA and ECC-stored configuration are rejected before any base initialisation, so
                // an unsupported design fails without touching base state.
                if (bootConfigRm.DmaEnabled)
                {
                    return new CyErr("DMA is not supported for this device");
                }
                if (bootConfigRm.StoreConfigInEcc)
                {
                    return new CyErr("ECC is not supported for this device");
                }
            }
            // The base initialiser receives fixed arguments, and its error object is returned
            // unchanged.
            CyErr err = base.Initialize(false, 4, 0, 0, 4);
            return err;
        }

        /// <summary>
        /// Always includes `CyLib.h`, which declares the `CY_SET_REG*` macros used by every emitted
        /// write. `CyLFClk.h` is added only when the WDT ISR clock info exists and requests an ISR,
        /// which is the same condition under which `GenerateWdtInit` emits a `CySysWdtIsr` or
        /// `CySysTimerIsr` vector.
        /// </summary>
        protected override void GetExtraIncludes(StringBuilder ret)
        {
            ret.AppendLine("#include \"CyLib.h\"");
            CyHobtoClockModel clockModel = m_db.DWRMgr.GetResourceModel<CyHobtoClockModel>(CyResourceType.CLOCK);
            CyM0S8ClockInfoWdtIsr m0S8WdtIsr = clockModel.GetClockInfoQueryByID(CyM0S8ClockInfoWdtIsr.GUID) as CyM0S8ClockInfoWdtIsr;
            if (m0S8WdtIsr != null && m0S8WdtIsr.GenerateIsr)
            {
                ret.AppendLine("#include \"CyLFClk.h\"");
            }
        }

        protected override string GenerateDataString(IList<KeyValuePair<uint, CyConfigBitsSection>> memsetSections, DralaLixProjectVariation variation)
        {
            StringBuilder ret = new StringBuilder();
            // Aligned semi-sparse data goes first, then every memcpy section, then the qualifying
            // normal sections, in that order.
            ret.Append(GenerateSemiSparseDataAligned(variation));

            foreach (var memcpySec in m_memcpySections)
            {
                ret.Append(TryAddUncompressedToXdata(memcpySec, variation));
            }
            foreach (var normSec in m_normalSections)
            {
                // Normal sections shorter than four words, or with no nonzero word
                // (`NextNonZeroWord(0)` returns -1), add no data. For example, a 3-word section or
                // an 8-word all-zero section is skipped.
                if (normSec.NumWords >= 4 && normSec.NextNonZeroWord(0) != -1)
                {
                    ret.Append(TryAddUncompressedToXdata(normSec, variation));
                }
            }

            return ret.ToString();
        }

        /// <summary>
        /// Builds two fragments. `init` holds common variables, the interrupt disable, the BLE
        /// interrupt write and the routed-interrupt clock enable, then whatever `GetCommonInitCode`
        /// adds. `post` holds the common post code, then the USB-IO GPIO setup, then the
        /// `ClockSetup()` call, in that order.
        /// </summary>
        protected override void GetInitString(out string init, out string post)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder sbPost = new StringBuilder();

            GetCommonInitVars(sb);
            sb.AppendLine("\t/* Disable interrupts by default. Let user enable if/when they want. */");
            // Global interrupts are disabled before any peripheral write so that nothing fires
            // while the registers are only partly configured.
            sb.AppendLine("\tCyGlobalIntDisable;").AppendLine();

            // The cast assumes the mapped chip is an M0S8 chip; any other chip type throws here.
            CyM0S8Chip chip = (CyM0S8Chip)m_db.MappedDesign.Chip;
            CyBlockRegMap regMap = chip.Params.Device.RegisterMap;


            // EXCAFE-1778: Disabling BLE interrupt if any
            if (CyDcUtils.IsPSoC4ABLE(chip.DeviceNode))
            {
                // The register may be absent on some BLE devices; in that case nothing is written.
                // When it is present, the whole 32-bit register is cleared (`0x00000000u`) and a
                // blank line follows.
                CyRegister bleInterMask = regMap.GetElementByFullName("BLE_BLESS_LL_DSM_CTRL") as CyRegister;
                if (bleInterMask != null)
                {
                    sb.AppendFormat(Write32MethodInvoke, bleInterMask.ShortDefineAddress, 0).AppendLine();
                }
            }

            //If there are pins assigned to the UDB Interrupt controller we need to enable the HFCLK
            IList<CyPkInterruptCell> interruptCells;
            // PSoC 4 Gen4 devices skip this block; otherwise `ContainsRoutedInterrupts` both
            // decides whether to enter it and fills `interruptCells`.
            if (!CyDcUtils.IsPSoC4Gen4(chip.DeviceNode) && chip.ContainsRoutedInterrupts(out interruptCells))
            {
                var ipBlocks = chip.DeviceNode.IpBlocks;
                // An early revision means the UDB interface block is present (non-zero `HwCount`)
                // and reports version 0; only then are constant-type interrupts checked against
                // the clocks.
                bool hasEarlyRevOfTheIp = ipBlocks.GetIPBlockInfo("m0s8udbif").HwCount != 0 && ipBlocks.GetIPBlockInfo("m0s8udbif").Version == 0;
                if (hasEarlyRevOfTheIp)
                {
                    StringBuilder problemIntrs = new StringBuilder();
                    foreach (var cell in interruptCells)
                    {
                        if (@cell.IntType == CyPkInterruptCell.InterruptType.CONSTANT)
                        {
                            // Names are joined with a trailing ", ", so an empty builder means no
                            // constant interrupt was found.
                            problemIntrs.Append(cell.Name).Append(", ");
                        }
                    }
                    if (problemIntrs.Length > 0)
                    {
                        var clockModel = m_db.DWRMgr.GetResourceModel<CyM0S8ClockModel>(CyResourceType.CLOCK);
                        var hfclk = clockModel.GetClockInfo2QueryByID(CyM0S8ClockInfoHFCLK.GUID);
                        var syscklk = clockModel.GetClockInfo2QueryByID(CyM0S8ClockInfoSYSCLK.GUID);
                        // A message is raised only when HFCLK and SYSCLK end up with different
                        // actual periods; with equal periods the constant interrupts are accepted
                        // silently.
                        if (hfclk.ActualPeriod != syscklk.ActualPeriod)
                        {
                            var msgmgr = CyFitter.DsFitMsgMgr;
                            var projectName = CyApp.GetCurrentApp().ExecutableName;
                            // `ToString(0, Length - 2)` drops the final separator. For example,
                            // "isr_a, isr_b, " becomes "isr_a, isr_b".
                            CyResources.RoutedIsrHfclkSysclkMustMatch(msgmgr, problemIntrs.ToString(0, problemIntrs.Length - 2));
                        }
                    }
                }

                // This block runs for every routed-interrupt design on non-Gen4 devices, whatever
                // the IP revision. The clock-gate register and field are optional, and nothing is
                // written when either is missing.
                CyBlockInst udbifBlock = chip.GetUdbifBlock();
                CyRegister cmdClkReg = udbifBlock.GetRegisterByName("INT_CLK_CTL");
                if (cmdClkReg != null)
                {
                    // The `INT_CLK_ENABLE` field name is tried first and `EN_HFCLK` second, so
                    // either register layout works.
                    CyRegField clkGateField = cmdClkReg.GetFieldByName("INT_CLK_ENABLE") ?? cmdClkReg.GetFieldByName("EN_HFCLK");
                    if (clkGateField != null)
                    {
                        sb.AppendLine("\t/* Enable the clock in the interrupt controller for the routed interrupts */");
                        // The field mask itself is written as an 8-bit value, so every other bit
                        // of the register becomes 0. For example, a mask of 0x01 emits `0x01u`.
                        sb.AppendFormat("\tCY_SET_REG8((void *){0}, 0x{1:X2}u);", cmdClkReg.ShortDefineAddress, clkGateField.Mask);
                        sb.AppendLine();
                    }
                }
            }

            // `GetCommonInitCode` may write into both builders; the USB-IO and clock lines are
            // appended to `sbPost` only after it, so they follow the common post code.
            GetCommonInitCode(sb, sbPost);
            //The USB GPIO nonsense is determined from the package... which isn't set until the pins are synthesized.
            sbPost.AppendLine(GenerateUSBIOConfig());
            sbPost.AppendLine("\t/* Setup clocks based on selections from Clock DWR */");
            // `ClockSetup` is the function generated by `GenerateClockInit`; this call is the only
            // place in the emitted text that invokes it.
            sbPost.AppendLine("\tClockSetup();");

            init = sb.ToString();
            post = sbPost.ToString();
        }

        /// <summary>
        /// Returns an empty string unless the design has USB-IO pads, has no `CyP4UsbCell`
        /// component, and the `m0s8usbdss` IP reports version 2 or later. When it does produce
        /// output, the result is a fixed sequence of 32-bit writes that puts the USB pins into GPIO
        /// mode.
        /// </summary>
        private string GenerateUSBIOConfig()
        {
            CyPkPinModel pinRM = m_db.DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.PIN);
            StringBuilder sbUsbIoCfg = new StringBuilder();
            bool hasV2UsbIp = false;
            HashSet<CyPkIOCell> usbioPins = new HashSet<CyPkIOCell>();
            CyPad usbioPad = null;

            // The scan stops at the first USB cell. Once one is seen, `hasV2UsbIp` is true and the
            // method emits nothing, even if USB-IO pins were already collected.
            foreach (CyComp comp in m_db.MappedDesign.CompMgr)
            {
                if (comp is CyP4UsbCell)
                {
                    hasV2UsbIp = true;
                    break;
                }

                if (comp is CyPkIOCell)
                {
                    CyPkIOBoxLocation loc = (CyPkIOBoxLocation)((CyPkIOCell)comp).Location;
                    // The pad is resolved from the package or the fitter by real port and IO id.
                    // Only pads flagged as USB-IO are kept, and the last such pad found is the one
                    // used for the supply-voltage check.
                    CyPad pad = pinRM.GetPadFromPackageOrFitter(loc.RealPortId, loc.IoId);
                    if (pad.IsUSBIO)
                    {
                        usbioPins.Add((CyPkIOCell)comp);
                        usbioPad = pad;
                    }
                }
            }

            if (!hasV2UsbIp && usbioPins.Count > 0)
            {
                //We have USB IO pins and beta silicon.  We need some UUUUUUUGLY code.

                ICyDcDevice dev = m_db.MappedDesign.Chip.Params.Device;
                // Register and field lookups below use casts and direct member access with no null
                // checks, so a register map without these names throws.
                ICyHardwareIPBlock usbBlock = dev.IpBlocks.GetIPBlockInfo("m0s8usbdss");
                if (usbBlock.Version >= 2 && !hasV2UsbIp)
                {
                    CyBlockRegMap regMap = dev.RegisterMap;
                    CyBlockInst usbBlockInst = (CyBlockInst)regMap.GetElementByFullName("USBDEVv2");
                    CyRegister usbIoCr1Reg = usbBlockInst.GetRegisterByName("USBIO_CR1");
                    CyRegField usbIoModeField = usbIoCr1Reg.GetFieldByName("IOMODE");
                    CyRegister usbCr1Reg = usbBlockInst.GetRegisterByName("CR1");
                    CyRegField usbEnableField = usbCr1Reg.GetFieldByName("REG_ENABLE");
                    CyRegister usbIoCtrlReg = (CyRegister)usbBlockInst.GetElementByFullName("USBDEVv2_USB_USBIO_CTRL");
                    CyRegField usbDmdpOverrideField = usbIoCtrlReg.GetFieldByName("DM_P");
                    CyRegField usbDmOverrideField = usbIoCtrlReg.GetFieldByName("DM_M");
                    CyRegister usbPowerCtrlReg = (CyRegister)usbBlockInst.GetElementByFullName("USBDEVv2_USB_POWER_CTRL");
                    CyRegField usbPowerEnableField = usbPowerCtrlReg.GetFieldByName("ENABLE");
                    CyRegField usbIsolateField = usbPowerCtrlReg.GetFieldByName("ISOLATE");
                    CyRegField vbusOverrideField = usbPowerCtrlReg.GetFieldByName("VBUS_VALID_OVR");

                    // Every register value starts from its reset value, and individual fields are
                    // patched through `SetField`, so untouched fields keep their reset state.
                    uint usbIoCr1Value = usbIoCr1Reg.GetResetValue();
                    uint usbCr1Value = usbCr1Reg.GetResetValue();
                    uint usbPowerCtrlValue = usbPowerCtrlReg.GetResetValue();
                    uint usbIoCtrlValue = usbIoCtrlReg.GetResetValue();

                    usbIoCr1Value = usbIoCr1Reg.SetField(usbIoCr1Value, usbIoModeField, 1);
                    CySystemModel fitModel = m_db.DWRMgr.GetResourceModel<CySystemModel>(CyResourceType.SYSTEM);
                    // A failed parse of the pin supply, or a supply strictly above 3.3 V, sets
                    // `REG_ENABLE`. For example, 5.0 V sets it, while exactly 3.3 V does not.
                    CyRsltOrErr<double> pinVddSupply = fitModel.GetParsedPinSupplyVoltageFor(usbioPad);
                    if (pinVddSupply.IsNotOk || pinVddSupply.Value > 3.3)
                    {
                        //Default to GPIO for 5V operation
                        usbCr1Value = usbCr1Reg.SetField(usbCr1Value, usbEnableField, 1);
                    }

                    //Remove Isolate.  Force VBUS valid because we don't support enabling USB.
                    usbPowerCtrlValue = usbPowerCtrlReg.SetField(usbPowerCtrlValue, usbIsolateField, 0);
                    usbPowerCtrlValue = usbPowerCtrlReg.SetField(usbPowerCtrlValue, usbPowerEnableField, 1);
                    usbPowerCtrlValue = usbPowerCtrlReg.SetField(usbPowerCtrlValue, vbusOverrideField, 1);

                    foreach (var pin in usbioPins)
                    {
                        string driveMode = null;
                        // Drive modes not listed here leave `driveMode` null, and the pin's
                        // override field then keeps the reset value in `usbIoCtrlValue`.
                        switch (pin.DriveMode)
                        {
                            case CyPkIOCell.DriveModes.HI_Z_ANALOG:
                                driveMode = "OFF";
                                break;
                            case CyPkIOCell.DriveModes.HI_Z_DIGITAL:
                                driveMode = "INPUT";
                                break;
                            case CyPkIOCell.DriveModes.RES_PULL_UP:
                                driveMode = "0_PU";
                                break;
                            case CyPkIOCell.DriveModes.OPEN_DRAIN_LO:
                                driveMode = "0_Z";
                                break;
                            case CyPkIOCell.DriveModes.CMOS_OUT:
                                driveMode = "0_1";
                                break;
                        }
                        int pinIndex = ((CyPkIOBoxLocation)pin.Location).IoId;
                        // IO id 0 selects the `DM_P` field and any other IO id selects `DM_M`, so
                        // the two USB pins each set their own field of the same register.
                        CyRegField modeRegister = pinIndex == 0 ? usbDmdpOverrideField : usbDmOverrideField;
                        if (driveMode != null)
                        {
                            // The named value is resolved on the `DM_P` field definition and its
                            // numeric value is written into whichever field `modeRegister` chose.
                            CyRegFieldValue driveModeValue = usbDmdpOverrideField.GetRegFieldValue(driveMode);
                            usbIoCtrlValue = usbIoCtrlReg.SetField(usbIoCtrlValue, modeRegister, driveModeValue.Value);
                        }
                    }

                    CyRegField usbSuspendField = usbPowerCtrlReg.GetFieldByName("SUSPEND");
                    CyRegField usbSuspendDelField = usbPowerCtrlReg.GetFieldByName("SUSPEND_DEL");
                    // This second power-control value starts again from reset. It has SUSPEND and
                    // SUSPEND_DEL set, isolation cleared and power enabled, and it is used only
                    // for the staged writes below, not for `usbPowerCtrlValue`.
                    uint usbPowerCtrlGpioValue = usbPowerCtrlReg.GetResetValue();
                    usbPowerCtrlGpioValue = usbPowerCtrlReg.SetField(usbPowerCtrlGpioValue, usbSuspendField, 1);
                    usbPowerCtrlGpioValue = usbPowerCtrlReg.SetField(usbPowerCtrlGpioValue, usbSuspendDelField, 1);
                    usbPowerCtrlGpioValue = usbPowerCtrlReg.SetField(usbPowerCtrlGpioValue, usbIsolateField, 0);
                    usbPowerCtrlGpioValue = usbPowerCtrlReg.SetField(usbPowerCtrlGpioValue, usbPowerEnableField, 1);

                    sbUsbIoCfg.AppendLine("\t/* Configure USB for GPIO operation */");

                    // Emitted write order: power with both suspend bits, SUSPEND cleared, a 2 µs
                    // delay, SUSPEND_DEL cleared, then CR1, USBIO_CR1, the final power value and
                    // USBIO_CTRL.
                    sbUsbIoCfg.Append(String.Format(Write32MethodInvoke, usbPowerCtrlReg.ShortDefineAddress, usbPowerCtrlGpioValue));

                    // Both staged values derive from `usbPowerCtrlGpioValue`, so the VBUS override
                    // set earlier appears only in the last power-control write.
                    uint usbPowerCtrlFltValue = usbPowerCtrlReg.SetField(usbPowerCtrlGpioValue, usbSuspendField, 0);
                    uint usbPowerCtrlFltValue2 = usbPowerCtrlReg.SetField(usbPowerCtrlFltValue, usbSuspendDelField, 0);
                    sbUsbIoCfg.Append(String.Format(Write32MethodInvoke, usbPowerCtrlReg.ShortDefineAddress, usbPowerCtrlFltValue));
                    sbUsbIoCfg.AppendLine("\tCyDelayUs(2u);");
                    sbUsbIoCfg.Append(String.Format(Write32MethodInvoke, usbPowerCtrlReg.ShortDefineAddress, usbPowerCtrlFltValue2));

                    sbUsbIoCfg.Append(String.Format(Write32MethodInvoke, usbCr1Reg.ShortDefineAddress, usbCr1Value));
                    sbUsbIoCfg.Append(String.Format(Write32MethodInvoke, usbIoCr1Reg.ShortDefineAddress, usbIoCr1Value));

                    sbUsbIoCfg.Append(String.Format(Write32MethodInvoke, usbPowerCtrlReg.ShortDefineAddress, usbPowerCtrlValue));
                    sbUsbIoCfg.Append(String.Format(Write32MethodInvoke, usbIoCtrlReg.ShortDefineAddress, usbIoCtrlValue));
                }
            }

            return sbUsbIoCfg.ToString();
        }

        /// <summary>
        /// Follows the `SrcClkID` chain upward from `descendant` and returns true when any source
        /// in the chain is the same object as `ancestor`. The descendant itself is not compared.
        /// The walk ends, returning false, when a source id is null or its lookup returns null.
        /// Example: if HFCLK is sourced from PLL0 and PLL0 from ECO, then `IsClockAncestor(model,
        /// HFCLK, ECO)` is true.
        /// </summary>
        private static bool IsClockAncestor(ICyClockModel clockModel, ICyClockInfoQuery descendant, ICyClockInfoQuery ancestor)
        {
            if (ancestor == null) return false;
            while(descendant != null && descendant.SrcClkID != null)
            {
                descendant = clockModel.GetClockInfoQueryByID(descendant.SrcClkID);
                if (descendant == ancestor) return true;
            }
            return false;
        }

        /// <summary>
        /// Emits the optional SRSS v1 trim helper and then the complete `ClockSetup` C function
        /// into `ret`, calling the WCO, RCO, ECO, PLL and WDT generators in a fixed order. It
        /// returns true when HFCLK is derived from the ECO, PLL0 or PLL1.
        /// </summary>
        protected override bool GenerateClockInit(StringBuilder ret)
        {
            CyPkChip chip = m_db.MappedDesign.Chip;
            CyBlockRegMap regMap = chip.Params.Device.RegisterMap;
            CyM0S8ClockModel clockModel = m_db.DWRMgr.GetResourceModel<CyM0S8ClockModel>(CyResourceType.CLOCK);

            CyM0S8ClockInfoIMO imoClk = clockModel.GetClockInfo2QueryByID(CyM0S8ClockInfoIMO.GUID) as CyM0S8ClockInfoIMO;
            CyM0S8ClockInfoWCO wcoClk = clockModel.GetClockInfo2QueryByID(CyM0S8ClockInfoWCO.GUID) as CyM0S8ClockInfoWCO;
            CyM0S8ClockInfoLFCLK lfClk = clockModel.GetClockInfo2QueryByID(CyM0S8ClockInfoLFCLK.GUID) as CyM0S8ClockInfoLFCLK;
            CyM0S8ClockInfoECO ecoClk = clockModel.GetClockInfo2QueryByID(CyM0S8ClockInfoECO.GUID) as CyM0S8ClockInfoECO;
            CyM0S8ClockInfoRCOSC rcoOscClk = clockModel.GetClockInfo2QueryByID(CyM0S8ClockInfoRCOSC.GUID) as CyM0S8ClockInfoRCOSC;

            CyFrequency freq = CyFrequency.PeriodToFreq(imoClk.DesiredPeriod);
            // Adding 0.1 before truncating absorbs floating-point error in the period-to-frequency
            // conversion. For example, 47.99999 MHz becomes 48.09 and then 48; exactly 24 MHz
            // becomes 24.
            uint imoFreq = (uint)(freq.GetFrequencyIn(CyFrequency.Units.MHZ) + 0.1f);

            // Some register maps name the block "SFLASH0" instead of "SFLASH"; the second lookup
            // covers that layout.
            CyBlockInst sflash = regMap.GetBlockByName("SFLASH");
            if (sflash == null)
            {
                sflash = regMap.GetBlockByName("SFLASH0");
            }
            CyRegister imoTrim3 = (CyRegister)regMap.GetElementByFullName("CLK_IMO_TRIM1");
            CyBlockInst sysreg = sflash;
            const string prefix = "IMO_TRIM";
            // The per-frequency trim register is named from `imoFreq - 3`, first zero-padded to
            // two digits and then unpadded. For example, 24 MHz looks up "IMO_TRIM21", and 12 MHz
            // tries "IMO_TRIM09" and then "IMO_TRIM9".
            CyRegister imoTrim = sysreg.GetRegisterByName(prefix + (imoFreq - 3).ToString("D2")) ??
                                 sflash.GetRegisterByName("IMO_TRIM" + (imoFreq - 3));
            CyRegister imoTrim4 = (CyRegister)regMap.GetElementByFullName("CLK_IMO_TRIM2");
            CyRegister clkSelReg = (CyRegister)regMap.GetElementByFullName("CLK_SELECT");
            CyRegister iloCfg = (CyRegister)regMap.GetElementByFullName("CLK_ILO_CONFIG");
            CyRegister wdtCfgReg = (CyRegister)regMap.GetElementByFullName("WDT_CONFIG");
            CyRegister wcoOscReg = (CyRegister)regMap.GetElementByFullName("WCO_CLKOSC");


            ICyDcDevice device = chip.DeviceNode;
            ICyDcIpBlocks ipBlocks = device.IpBlocks;
            // CPUSS v2 and v3 are treated alike. They select the flash wait-state writes instead
            // of the HALF_EN sequence.
            bool isCpussV2 = ipBlocks.GetIPBlockInfo("m0s8cpussv2").HwCount > 0 || ipBlocks.GetIPBlockInfo("m0s8cpussv3").HwCount > 0;
            bool isSrssLite = ipBlocks.GetIPBlockInfo("s8srsslt").HwCount != 0 || ipBlocks.GetIPBlockInfo("m0s8srssult").HwCount != 0;
            bool isSrssV2 = ipBlocks.GetIPBlockInfo("m0s8srssv2").HwCount != 0;
            // The helper text is emitted only on devices with the original SRSS, ahead of
            // `ClockSetup`, so its definition precedes its only call site.
            if (!isSrssLite && !isSrssV2 && ipBlocks.GetIPBlockInfo("m0s8srss").HwCount != 0)
            {
                ret.AppendLine(SRSS_V1_IMO_BG_TRIM);
            }
            bool isWCOver2orLater = ipBlocks.GetIPBlockInfo("m0s8wco").Version >= 2;

            bool ecoDrivesHFCLK = false;
            var hfclkClockInfo = clockModel.GetClockInfo<CyM0S8ClockInfoHFCLK>(CyM0S8ClockInfoHFCLK.GUID);
            // HFCLK's source chain decides whether the ECO start must be status-checked and
            // whether the CLK_SELECT section is treated as the HF select section.
            ecoDrivesHFCLK = IsClockAncestor(clockModel, hfclkClockInfo, ecoClk);
            var pll0ClockInfo = clockModel.GetClockInfo<CyM0S8ClockInfoPLL0>(CyM0S8ClockInfoPLL0.GUID);
            var pll1ClockInfo = clockModel.GetClockInfo<CyM0S8ClockInfoPLL1>(CyM0S8ClockInfoPLL1.GUID);

            List<CyConfigBitsSection> clkSections;
            CyConfigBitsSection clkSelectSecHf;
            CyConfigBitsSection clkSelectSecLf;
            CyConfigBitsSection iloConfigSection;

            // Sorts the inline sections into the WDT_CONFIG section, the CLK_SELECT section, the
            // ILO config section and the rest. These outputs decide where each section is emitted
            // within `ClockSetup`.
            GetClockInitSections(wdtCfgReg, clkSelReg, iloCfg, ecoDrivesHFCLK, out clkSections, out clkSelectSecHf,
                out clkSelectSecLf, out iloConfigSection);

            ret.AppendLine(@"

/*******************************************************************************
* Function Name: ClockSetup
********************************************************************************
*
* Summary:
*   Performs the initialization of all of the clocks in the device based on the
*   settings in the Clock tab of the DWR.  This includes enabling the requested
*   clocks and setting the necessary dividers to produce the desired frequency. 
*
* Parameters:
*   void
*
* Return:
*   void
*
*******************************************************************************/");
            // A prototype precedes the definition, and the placement attribute sits on the line
            // between them.
            ret.AppendLine("static void ClockSetup(void);");
            ret.AppendLine(FitterCfgFunctionAttributes);
            ret.AppendLine("static void ClockSetup(void)" + Environment.NewLine + "{");

            if (ecoDrivesHFCLK)
            {
                // Declared at the top of the C function because the ECO start code emitted later
                // assigns and tests `ecoStatus`.
                ret.AppendLine("\tuint8 ecoStatus;");
            }
            if ((pll0ClockInfo != null && pll0ClockInfo.Enabled) || (pll1ClockInfo != null && pll1ClockInfo.Enabled))
            {
                // `pllTimeout` is the counter of the PLL lock loop from `GeneratePllInit`. On
                // SRSS-lite, `i` is also declared for the clock-sequence loop that method emits.
                ret.AppendFormat("\tuint8 pllTimeout{0};\n", isSrssLite ? ", i" : string.Empty);
            }

            // The cache starts at 255, so the first `SetFlashCycles` call writes unless the
            // computed cycle count is itself 255.
            byte flashRegCache = byte.MaxValue;
            // Captured before any code is emitted; this actual HFCLK frequency drives the final
            // wait-state setting at the end of `ClockSetup`.
            CyFrequency curClkFreq = CyFrequency.PeriodToFreq(hfclkClockInfo.ActualPeriod);
            if (isCpussV2)
            {
                //Get the max possible frequency of HFCLK.
                int maxHFCLKFreq = 0;
                // Takes the highest IMO frequency the device supports. For example, valid values
                // {24, 36, 48} give 48 MHz, and an empty list gives 0 MHz.
                foreach (int freqval in imoClk.ValidFrequenciesMhz)
                {
                    maxHFCLKFreq = Math.Max(maxHFCLKFreq, freqval);
                }
                CyFrequency maxClkFreq = new CyFrequency(maxHFCLKFreq, CyFrequency.Units.MHZ);
                ret.AppendLine("");
                string comment = "\t/* Set Flash Cycles based on max possible frequency in case a glitch occurs during ClockSetup(). */";
                // Wait states are first set for the worst case so that flash reads stay valid
                // while clocks change. The value written is cached in `flashRegCache` for the
                // final call.
                SetFlashCycles(ret, maxClkFreq, flashRegCache, comment, out flashRegCache);
            }

            //Generate array cache data.  This is used by requesting clocks to check the resulting value of generated array data.
            foreach (CyConfigBitsSection sec in m_normalSections)
            {
                // This uses the same filter as `GenerateDataString`, restricted to clock sections.
                // It also skips sections already listed in `m_cfgDataSections`, so each array is
                // generated once, as a local inside `ClockSetup`.
                if (IsClockSection(sec) && sec.NumWords >= 4 && sec.NextNonZeroWord(0) != -1 && !m_cfgDataSections.ContainsKey(sec.AddressWithOffset))
                {
                    ret.Append(GenerateArray(sec, "\t"));
                }
            }

            // The WCO starts before the IMO trim code because `TrimWithWCO` locking, emitted
            // later, depends on it.
            if(wcoClk != null && wcoClk.Enabled)
            {
                GenerateClockInitEnableWco(imoClk, wcoClk, lfClk, wcoOscReg, ret, isWCOver2orLater);
            }

            if (rcoOscClk != null && rcoOscClk.Enabled)
            {
                GenerateClockInitEnableRco(lfClk, wcoOscReg, ret);
            }

            // The full IMO sequence (HALF_EN handling, trim and the ILO and LF-select sections)
            // applies only to non-lite SRSS. SRSS-lite gets only the frequency write and the
            // optional WCO lock.
            if (!isSrssLite)
            {
                if (!isCpussV2)
                {
                    ret.AppendLine("\t/* Enable HALF_EN before trimming for the flash accelerator. */");
                    CyRegField halfEn = clkSelReg.GetFieldByName("HALF_EN");
                    uint mask = halfEn.Mask;
                    string val = string.Format("CY_GET_REG32((void *){0}) | 0x{1:X8}u", clkSelReg.ShortDefineAddress, mask);
                    // The read-modify-write ORs in only the HALF_EN mask, so the other CLK_SELECT
                    // bits keep their runtime values.
                    ret.AppendFormat(Write32MethodFreeFormInvoke, clkSelReg.ShortDefineAddress, val);
                    ret.AppendLine();
                }

                if (imoClk.TrimWithUSB)
                {
                    ret.AppendLine("\tCySysClkImoEnableUsbLock();");
                }



                ret.AppendLine("\t/* Setup and trim IMO based on desired frequency. */");
                if (isSrssV2)
                {
                    // SRSS v2 uses a single runtime API call; the manual trim writes below are
                    // emitted only for the other non-lite revisions.
                    ret.AppendLine(string.Format("\tCySysClkWriteImoFreq({0}u);", imoFreq));
                }
                else
                {
                    ret.AppendLine(string.Format("\tSetIMOBGTrims({0}u);", imoFreq));
                    var desiredFreqTrim = chip.Params.ImoFreqencies[imoFreq];
                    // The FREQ field value comes from the chip's per-frequency table indexed by
                    // `imoFreq` in MHz. It is written over zero, so every other field of
                    // CLK_IMO_TRIM2 is cleared.
                    uint newValue = imoTrim4.SetField(0, imoTrim4.GetFieldByName("FREQ"), (byte)desiredFreqTrim);
                    string imoTrim4Invoke = string.Format(Write32MethodFreeFormInvoke, imoTrim4.ShortDefineAddress, string.Format("{0}u", newValue));
                    // Copies, at run time, an 8-bit value read from the SFLASH per-frequency trim
                    // register into CLK_IMO_TRIM1.
                    string imoTrim3Invoke = string.Format(Write32MethodFreeFormInvoke, imoTrim3.ShortDefineAddress,
                        string.Format("{0}((void *){1})", Read8LowMethod, imoTrim.ShortDefineAddress));
                    ret.AppendLine();
                    // The order of the two writes depends on the target. For example, 48 MHz takes
                    // the first branch (trim, 5 µs, then frequency), while 24 MHz and below take
                    // the second (frequency, 5 cycles, trim, 5 µs).
                    if (IMOSTARTUPFREQ < imoFreq)
                    {
                        //This will prevent VCO saturation.  There will still be a race condition
                        //based on which one gets written first (speed vs. trim), but this will
                        //allow ClockSetup to run at 24MHz.
                        ret.AppendLine("\t/* Going faster than 24MHz, so update trim value then adjust to new clock speed. */");
                        ret.Append(imoTrim3Invoke);
                        ret.AppendLine("\tCyDelayUs(5u);");
                        ret.Append(imoTrim4Invoke); //This is "fine" trim.  No other bits need to be changed here.
                    }
                    else
                    { //Don't do anything since this sets the same value for the upper 3 bits
                        //and puts in 24MHz then waits 5us and changes the trim value.
                        ret.AppendLine("\t/* Going less than or equal to 24MHz, so update the clock speed then adjust trim value. */");
                        ret.Append(imoTrim4Invoke); //This is "coarse" trim so no other bits need to be changed here.
                        ret.AppendLine("\tCyDelayCycles(5u);");
                        ret.Append(imoTrim3Invoke);
                        ret.AppendLine("\tCyDelayUs(5u);");
                    }

                }
                double imoFreqInMhz = CyFrequency.PeriodToFreq(imoClk.ActualPeriod).GetFrequencyIn(CyFrequency.Units.MHZ);

                // HALF_EN is cleared only without CPUSS v2 and when the actual IMO frequency is at
                // or below 24 MHz by `CompareDoubles`. Above that, it stays set from the earlier
                // write.
                if (!isCpussV2 && CyBasic.CompareDoubles(imoFreqInMhz, IMOSTARTUPFREQ) <= 0)
                {
                    ret.AppendLine();
                    ret.AppendLine("\t/* Disable HALF_EN since it is not required at this IMO frequency. */");
                    CyRegField halfEn = clkSelReg.GetFieldByName("HALF_EN");
                    // The inverted mask clears only HALF_EN and keeps every other CLK_SELECT bit.
                    uint mask = ~halfEn.Mask;
                    string val = string.Format("CY_GET_REG32((void *){0}) & 0x{1:X8}u", clkSelReg.ShortDefineAddress, mask);
                    ret.AppendFormat(Write32MethodFreeFormInvoke, clkSelReg.ShortDefineAddress, val);
                }

                if (imoClk.TrimWithWCO)
                {
                    ret.AppendLine("\tCySysClkImoEnableWcoLock();");
                }

                // These sections are emitted here in the non-lite path, and all of them are
                // removed from `m_inlineSections` near the end of the method.
                if (iloConfigSection != null)
                {
                    ret.Append(GenerateInline(iloConfigSection, ""));
                }

                if (clkSelectSecLf != null)
                {
                    ret.Append(GenerateInline(clkSelectSecLf, ""));
                }
            }
            else
            {
                ret.AppendLine("\t/* Update IMO to new clock speed. */");
                // The SRSS-lite path writes the frequency through the runtime API, with no SFLASH
                // trim copy and no HALF_EN handling.
                ret.AppendLine(string.Format("\tCySysClkWriteImoFreq({0}u);", imoFreq));
                if (imoClk.TrimWithWCO)
                {
                    ret.AppendLine("\tCySysClkImoEnableWcoLock();");
                }
            }

            if(ecoClk != null && ecoClk.Enabled)
            {
                // The ECO starts after the IMO is trimmed and before the PLLs, whose reference may
                // be the ECO.
                GenerateClockInitEnableEco(regMap, clockModel, ecoClk, ret, ecoDrivesHFCLK, isSrssLite);
            }

            GeneratePllInit(ret, imoFreq, isSrssLite);
            ret.AppendLine("");

            // Each clock section in `m_normalSections` is emitted through the base helper, with
            // `m_cfgDataSections` passed so that it can refer to data arrays generated elsewhere.
            foreach (var cfgDataSec in m_normalSections)
            {
                if (IsClockSection(cfgDataSec))
                {
                    ret.Append(GetNormalInitString(cfgDataSec, m_cfgDataSections, ""));
                    ret.AppendLine("");
                }
            }

            // Phase-aligned divider writes come from the peripheral clock cell carried by divider
            // block 0. Each returned line is indented by one tab.
            if (chip.Params.Device.IpBlocks.GetIPBlockInfo("m0s8peri").HwCount != 0)
            {
                CyPkFixedFunctionBlockBox divBox = chip.GetFFBAt(CyPkFFBLocation.FFBType.Div, 0);
                CyM0S8PeriClockBlockCell div = divBox.CarriedAsCell as CyM0S8PeriClockBlockCell;
                IEnumerable<string> regWrites = div.GetDividerRegisterWrites();
                ret.AppendLine("\t/* Setup phase aligned clocks */");
                foreach (var divWrite in regWrites)
                {
                    ret.Append("\t").AppendLine(divWrite);
                }
                ret.AppendLine();
            }

            // The HF select section is present only when the ECO drives HFCLK, and it is applied
            // after the ECO and PLLs have started and settled.
            if(clkSelectSecHf != null)
            {
                ret.Append(GenerateInline(clkSelectSecHf, ""));
            }
            string inlinesCode = GenerateInlines(clkSections, "");
            if (!string.IsNullOrEmpty(inlinesCode))
            {
                ret.Append(inlinesCode);
            }
            // The watchdog setup runs after all clock sources and selects are in place, because
            // its configuration selects the LF clock source.
            GenerateWdtInit(isSrssLite, ret);
            if(clkSelectSecLf != null)
            {
                // Removing the sections emitted inside `ClockSetup` from the shared
                // `m_inlineSections` list; this has to follow `GetClockInitSections`, which reads
                // that list.
                m_inlineSections.Remove(clkSelectSecLf);
            }
            if(clkSelectSecHf != null)
            {
                m_inlineSections.Remove(clkSelectSecHf);
            }
            if (iloConfigSection != null)
            {
                m_inlineSections.Remove(iloConfigSection);
            }
            foreach (CyConfigBitsSection sec in clkSections)
            {
                m_inlineSections.Remove(sec);
            }

            if (isCpussV2)
            {
                // Example: an HFCLK of 48 MHz yields the comment text "48.00MHz HFCLK".
                string comment = string.Format("\t/* Set Flash Cycles based on newly configured {0}HFCLK. */", curClkFreq.FreqValue.ToString("F2") + "MHz ");
                // Passing the cached value means no second write is emitted when the final cycle
                // count equals the worst-case count already written.
                SetFlashCycles(ret, curClkFreq, flashRegCache, comment, out flashRegCache);
            }

            ret.AppendLine("}");
            // True when HFCLK descends from the ECO, PLL0 or PLL1; a null PLL info makes its
            // `IsClockAncestor` check false.
            return ecoDrivesHFCLK || IsClockAncestor(clockModel, hfclkClockInfo, pll0ClockInfo)
                || IsClockAncestor(clockModel, hfclkClockInfo, pll1ClockInfo);
        }

        /// <summary>
        /// Emits the ECO configuration along one of three paths: a divider API call for the BLE2
        /// block, fast-start, capacitor trim, divider and interrupt-mask writes for the other
        /// internal BLE block, or computed trim values in three SRSS registers. It then emits the
        /// start call and a 1500 µs settling delay.
        /// </summary>
        private void GenerateClockInitEnableEco(CyBlockRegMap regMap, CyM0S8ClockModel clockModel, CyM0S8ClockInfoECO ecoClk, StringBuilder ret, bool ecoDrivesHFCLK, bool isSrssLite)
        {
            ret.AppendLine("");

            if (clockModel.IsECOInternalToBLEBlock)
            {
                if (clockModel.IsBLE2Block)
                {
                    ret.AppendLine("\t/* Set divider value for ECO. */");
                    ret.AppendLine(string.Format("\tCySysClkWriteEcoDiv({0}u);", ecoClk.Divider));
                }
                else
                {
                    /*BLE Crystal extensions for Capacitance and Transconductance */
                    CyRegister bleBbXOReg = (CyRegister)regMap.GetElementByFullName("BLE_BLERD_BB_XO");
                    CyRegField xoFaststartField = bleBbXOReg.GetFieldByName("EN_RE_FASTSTART");
                    // The mask is printed with at least two hex digits; wider masks print more
                    // digits.
                    string regEnabled = "(uint32)0x" + xoFaststartField.Mask.ToString("X2") + "u";
                    ret.AppendLine("\t/* Enable fast start mode for XO */");
                    ret.AppendLine("\tCY_SET_REG32((void*)CYREG_BLE_BLERD_BB_XO, CY_GET_REG32((void*)CYREG_BLE_BLERD_BB_XO) | " + regEnabled + ");");

                    // This cast assumes an ECO internal to a non-BLE2 BLE block is always a
                    // `CyM0S8ClockInfoBleECO`.
                    var bleEco = (CyM0S8ClockInfoBleECO)ecoClk;

                    //ECO CAPTRIM setting. 
                    byte ecoCapIn = CyM0S8ClockInfoBleECO.GetCapTrimRegValue(bleEco.CapacitanceTrimIn);
                    byte ecoCapOut = CyM0S8ClockInfoBleECO.GetCapTrimRegValue(bleEco.CapacitanceTrimOut);
                    CyRegister ecoTRIM = (CyRegister)regMap.GetElementByFullName("BLE_BLERD_BB_XO_CAPTRIM");
                    // Both capacitor trims are written over zero, so any other bits of the CAPTRIM
                    // register are cleared.
                    uint val = ecoTRIM.SetField(0, ecoTRIM.GetFieldByName("X1"), ecoCapIn);
                    val = ecoTRIM.SetField(val, ecoTRIM.GetFieldByName("X2"), ecoCapOut);
                    ret.AppendFormat(Write32MethodInvoke, ecoTRIM.ShortDefineAddress, val);

                    uint div = bleEco.Divider;
                    CyRegister ecoDivider = (CyRegister)regMap.GetElementByFullName("BLE_BLESS_XTAL_CLK_DIV_CONFIG");
                    // The divider field takes the base-2 logarithm of the divider, truncated. For
                    // example, a divider of 4 writes 2.
                    val = ecoDivider.SetField(0, ecoDivider.GetFieldByName("SYSCLK_DIV"), (uint)Math.Log(div, 2));
                    ret.AppendLine("\t/*Set XTAL(ECO) divider*/");
                    ret.AppendFormat(Write32MethodInvoke, ecoDivider.ShortDefineAddress, val);

                    CyRegister bleLlDsmCtrl = (CyRegister)regMap.GetElementByFullName("BLE_BLESS_LL_DSM_CTRL");
                    if (bleLlDsmCtrl != null)
                    {
                        CyRegField xtalOnIntrMask = bleLlDsmCtrl.GetFieldByName("XTAL_ON_INTR_MASK");
                        if (xtalOnIntrMask != null)
                        {
                            // ANDing with the inverted mask clears only the crystal-stable
                            // interrupt mask bit before the ECO is started.
                            string xtalIntrDisabled = "(~(uint32)0x" + xtalOnIntrMask.Mask.ToString("X2") + "u)";
                            ret.AppendLine("\t/* Disable Crystal Stable Interrupt before enabling ECO */");
                            ret.AppendLine("\tCY_SET_REG32((void*)CYREG_BLE_BLESS_LL_DSM_CTRL, CY_GET_REG32((void*)CYREG_BLE_BLESS_LL_DSM_CTRL) & " + xtalIntrDisabled + ");");
                        }
                    }
                }
            }
            else
            {
                // Non-BLE ECOs are cast to the SRSS ECO type; `ComputeTrimValues` then supplies
                // all six trim outputs used below.
                CyM0S8ClockInfoSrssECO srssEco = (CyM0S8ClockInfoSrssECO)ecoClk;

                uint agc, wdTrim, amp_trim, ftrim, rtrim, gtrim;
                srssEco.ComputeTrimValues(out agc, out wdTrim, out amp_trim, out ftrim, out rtrim, out gtrim);

                // SRSS-lite registers use the "EXCO_" prefix and the others "CLK_". For example,
                // "EXCO_ECO_CONFIG" versus "CLK_ECO_CONFIG".
                string prefix = isSrssLite ? "EXCO_" : "CLK_";

                CyRegister ecoConfigReg = (CyRegister)regMap.GetElementByFullName(string.Format("{0}ECO_CONFIG", prefix));
                uint ecoConfigReg_value = ecoConfigReg.GetResetValue();
                ecoConfigReg_value = ecoConfigReg.SetField(ecoConfigReg_value, ecoConfigReg.GetFieldByName("AGC_EN"), agc);

                CyRegister ecoTrim0Reg = (CyRegister)regMap.GetElementByFullName(string.Format("{0}ECO_TRIM0", prefix));
                uint ecoTrim0Reg_value = ecoTrim0Reg.GetResetValue();
                ecoTrim0Reg_value = ecoTrim0Reg.SetField(ecoTrim0Reg_value, ecoTrim0Reg.GetFieldByName("WDTRIM"), wdTrim);
                ecoTrim0Reg_value = ecoTrim0Reg.SetField(ecoTrim0Reg_value, ecoTrim0Reg.GetFieldByName("ATRIM"), amp_trim);

                CyRegister ecoTrim1Reg = (CyRegister)regMap.GetElementByFullName(string.Format("{0}ECO_TRIM1", prefix));
                uint ecoTrim1Reg_value = ecoTrim1Reg.GetResetValue();
                ecoTrim1Reg_value = ecoTrim1Reg.SetField(ecoTrim1Reg_value, ecoTrim1Reg.GetFieldByName("FTRIM"), ftrim);
                ecoTrim1Reg_value = ecoTrim1Reg.SetField(ecoTrim1Reg_value, ecoTrim1Reg.GetFieldByName("RTRIM"), rtrim);
                ecoTrim1Reg_value = ecoTrim1Reg.SetField(ecoTrim1Reg_value, ecoTrim1Reg.GetFieldByName("GTRIM"), gtrim);

                ret.AppendLine("\t/* Configure ECO trim */");
                ret.AppendFormat(Write32MethodFreeFormInvoke, ecoConfigReg.ShortDefineAddress, string.Format("0x{0:X8}u", ecoConfigReg_value));
                ret.AppendFormat(Write32MethodFreeFormInvoke, ecoTrim0Reg.ShortDefineAddress, string.Format("0x{0:X8}u", ecoTrim0Reg_value));
                ret.AppendFormat(Write32MethodFreeFormInvoke, ecoTrim1Reg.ShortDefineAddress, string.Format("0x{0:X8}u", ecoTrim1Reg_value));
            }

            // Only when HFCLK depends on the ECO is a failed start reported through
            // `CyClockStartupError`; otherwise the return value is discarded.
            if (ecoDrivesHFCLK)
            {
                ret.AppendLine("\t/* Start the ECO and check status since it is needed for HFCLK */");
                ret.AppendFormat("\tecoStatus = CySysClkEcoStart({0}u);", ecoClk.StabilizationTimeUs);
                ret.AppendLine();
                ret.AppendLine("\tif (ecoStatus != CYRET_SUCCESS)");
                ret.AppendLine("\t{");
                ret.AppendLine("\t\tCyClockStartupError(CYCLOCKSTART_XTAL_ERROR);");
                ret.AppendLine("\t}");
            }
            else
            {
                ret.AppendLine("\t/* Start the ECO and do not check status since it is not needed for HFCLK */");
                ret.AppendFormat("\t(void)CySysClkEcoStart({0}u);", ecoClk.StabilizationTimeUs);
                ret.AppendLine();
            }
            // This delay is emitted on every path, whatever the ECO status check did.
            ret.AppendLine("\tCyDelayUs(1500u); /* Wait to stabilize */");

        }

        /// <summary>
        /// Always starts the RCO. The output-enable write and the two waits follow only when LFCLK
        /// is sourced from the RCO.
        /// </summary>
        private static void GenerateClockInitEnableRco(CyM0S8ClockInfoLFCLK lfClk, CyRegister wcoOscReg, StringBuilder ret)
        {
            ret.AppendLine("\t/* Start the RCO */");
            ret.AppendLine("\tCySysClkRcoStart();");
            if (lfClk.SrcClkID == CyM0S8ClockInfoRCOSC.GUID)
            {
                ret.AppendLine("\tCyDelayCycles(2000u); /* RCO may take up to 2ms to start */");
                ret.AppendLine("\t/* CYDEV_WCO_CLKOSC register to : CYDEV_WCO_CLKOSC RCO_OUT_EN */");
                ret.AppendFormat("\tCY_SET_XTND_REG32((void CYFAR *)({0}), 0x0000000Au);", wcoOscReg.ShortDefineAddress).AppendLine();
                ret.AppendLine("\tCyDelayCycles(146u); /* RCO may take up to 146us for the changes to take effect */");
                ret.AppendLine();
            }
        }

        private static void GenerateClockInitEnableWco(CyM0S8ClockInfoIMO imoClk, CyM0S8ClockInfoWCO wcoClk, CyM0S8ClockInfoLFCLK lfClk, CyRegister wcoOscReg, StringBuilder ret, bool isWCOver2orLater)
        {
            ret.AppendLine("");
            ret.AppendLine("\t/* Start the WCO */");
            if (wcoClk.Bypass)
            {
                ret.AppendLine("\tCY_SYS_CLK_WCO_CONFIG_REG |= 0x04 /* Disable load resister for ext_clk use */;");
            }
            ret.AppendLine("\tCySysClkWcoStart();");
            // The long start-up wait is emitted only when something needs the WCO running at once:
            // LFCLK sourced from it, or an enabled IMO locking to it.
            if (lfClk.SrcClkID == CyM0S8ClockInfoWCO.GUID ||
                (imoClk.Enabled && imoClk.TrimWithWCO))
            {
                // 500 × 24000 = 12,000,000 cycles, which matches the 500 ms the comment states for
                // a 24 MHz CPU clock.
                ret.AppendFormat("\tCyDelayCycles({0}u); /* WCO may take up to 500ms to start */", 500 * 24000).AppendLine();
            }
            if (!wcoClk.HighPower)
            {
                ret.AppendLine("\t(void)CySysClkWcoSetPowerMode(CY_SYS_CLK_WCO_LPM);    /* Switch to the low power mode */");
            }
            ret.AppendLine();

            // The output-enable write applies only to WCO IP version 2 or later with LFCLK taken
            // from the WCO.
            if (isWCOver2orLater && lfClk.SrcClkID == CyM0S8ClockInfoWCO.GUID)
            {
                ret.AppendLine("\t/* CYDEV_WCO_CLKOSC register to : CYDEV_WCO_CLKOSC WCO_OUT_EN */");
                ret.AppendFormat("\tCY_SET_XTND_REG32((void CYFAR *)({0}), 0x00000005u);", wcoOscReg.ShortDefineAddress).AppendLine();
                ret.AppendLine("\tCyDelayCycles(146u); /* WCO may take up to 146us for the changes to take effect */");
                ret.AppendLine();
            }
        }

        /// <summary>
        /// Emits the PLL start sequence and does nothing when neither PLL is enabled. The order is:
        /// source select, config with ISOLATE_N = 0, a delay, config with ISOLATE_N = 1, a bounded
        /// lock wait, an error check when HFCLK depends on an unlocked PLL, and, on SRSS-lite, the
        /// clock switch.
        /// </summary>
        private void GeneratePllInit(StringBuilder ret, uint imoFreq, bool isSrssLite)
        {
            var clockModel = m_db.DWRMgr.GetResourceModel<CyM0S8ClockModel>(CyResourceType.CLOCK);
            var pll0ColckInfo = clockModel.GetClockInfo<CyM0S8ClockInfoPLL0>(CyM0S8ClockInfoPLL0.GUID);
            var pll1ClockInfo = clockModel.GetClockInfo<CyM0S8ClockInfoPLL1>(CyM0S8ClockInfoPLL1.GUID);
            var curClkClockInfo = clockModel.GetClockInfo<CyM0S8ClockInfoHFCLK>(CyM0S8ClockInfoHFCLK.GUID);
            ICyDcDevice device = m_db.MappedDesign.Chip.DeviceNode;

            bool isPll0Enabled = pll0ColckInfo != null && pll0ColckInfo.Enabled;
            bool isPll1Enabled = pll1ClockInfo != null && pll1ClockInfo.Enabled;
            if (!isPll0Enabled && !isPll1Enabled)
            {
                return;
            }

            string prefix = isSrssLite ? "EXCO_" : "";
            CyRegister clkSelReg = (CyRegister)device.RegisterMap.GetElementByFullName(string.Format("{0}CLK_SELECT", prefix));
            // The reset value here is used only by the SRSS-lite path, which later sets CLK_SELECT
            // in it.
            uint value = clkSelReg.GetResetValue();

            if (isSrssLite)
            {
                var refMuxSelection = clockModel.GetClockInfo<CyM0S8ClockInfoMux>(CyM0S8ClockInfoMux.PLL0_SEL_GUID);

                CyRegField refSelField = clkSelReg.GetFieldByName("REF_SEL");
                if (refSelField != null)
                {
                    // REF_SEL is 0 when the PLL reference mux selects the ECO and 1 for any other
                    // source, and a matching `CySysClkPllSetSource` call is emitted.
                    value = clkSelReg.SetField(value, refSelField, (uint)(refMuxSelection.SrcClkID != CyM0S8ClockInfoECO.GUID ? 1 : 0));
                    string mcRef = refMuxSelection.SrcClkID == CyM0S8ClockInfoECO.GUID ? "CY_SYS_PLL_SOURCE_ECO" : "CY_SYS_PLL_SOURCE_IMO";
                    ret.AppendFormat("\tCySysClkPllSetSource(0u, {0});\n", mcRef);
                }
            }
            else
            {
                uint mask = uint.MaxValue;
                uint newValue = 0;

                //This doesn't match the documented behavior or the clock info in PSoC 4 in general.
                //Input muxes from ECO, IMO happen in generic clock block (on mux in path).  This
                //looks like the mux select is an argument to the hardware source muxes.
                if (pll0ColckInfo != null)
                {
                    var pll0SourceMuxInfo = clockModel.GetClockInfo<CyM0S8ClockInfoMux>(CyM0S8ClockInfoMux.PLL0_SEL_GUID);
                    CyRegField pllSel = clkSelReg.GetFieldByName("PLL_SEL");
                    // The mask keeps every bit except the PLL_SEL (and below, DBL_SEL) fields. For
                    // example, a field mask of 0x00000007 leaves 0xFFFFFFF8.
                    mask &= ~pllSel.Mask;
                    uint pll0Selection = CyM0S8ClockBlockCell.GetSelectedHFClockSrcData(pll0SourceMuxInfo.SrcClkID);
                    newValue = clkSelReg.SetField(newValue, pllSel, pll0Selection);
                }

                if (pll1ClockInfo != null)
                {
                    var pll1SourceMuxInfo = clockModel.GetClockInfo<CyM0S8ClockInfoMux>(CyM0S8ClockInfoMux.PLL1_SEL_GUID);
                    CyRegField dblSel = clkSelReg.GetFieldByName("DBL_SEL");
                    mask &= ~dblSel.Mask;
                    uint pll1Selection = CyM0S8ClockBlockCell.GetSelectedHFClockSrcData(pll1SourceMuxInfo.SrcClkID);
                    newValue = clkSelReg.SetField(newValue, dblSel, pll1Selection);
                }

                // When both encoded selections are 0, no CLK_SELECT write is emitted and the
                // runtime bits are left as they are.
                if (newValue != 0)
                {
                    ret.AppendFormat("\tCY_SET_REG32({0}, ((CY_GET_REG32({0}) & 0x{1:X8}u) | 0x{2:X8}u));", clkSelReg.ShortDefineAddress, mask, newValue).AppendLine();
                }
            }

            if(isPll0Enabled)
            {
                ret.Append(GeneratePllConfigReg(pll0ColckInfo, false, isSrssLite));
            }

            if(isPll1Enabled)
            {
                ret.Append(GeneratePllConfigReg(pll1ClockInfo, false, isSrssLite));
            }

            // `imoFreq * 5` cycles is about 5 µs when the CPU runs at `imoFreq` MHz. For example,
            // 48 MHz gives 240 cycles between the isolated and the de-isolated config writes.
            ret.AppendFormat("\tCyDelayCycles({0}u);", imoFreq * 5).AppendLine();

            if(isPll0Enabled)
            {
                ret.Append(GeneratePllConfigReg(pll0ColckInfo, true, isSrssLite));
            }

            if(isPll1Enabled)
            {
                ret.Append(GeneratePllConfigReg(pll1ClockInfo, true, isSrssLite));
            }

            string loopCondition;
            if (isPll0Enabled && isPll1Enabled)
            {
                loopCondition = string.Format("({0}) || ({1})", "CY_GET_REG32(CYREG_CLK_PLL0_STATUS) == 0u",
                    "CY_GET_REG32(CYREG_CLK_PLL1_STATUS) == 0u");
            }
            else if (isPll0Enabled)
            {
                loopCondition = isSrssLite ? "CY_GET_REG32(CYREG_EXCO_PLL_STATUS) == 0u" : "CY_GET_REG32(CYREG_CLK_PLL0_STATUS) == 0u";
            }
            else
            {
                loopCondition = "CY_GET_REG32(CYREG_CLK_PLL1_STATUS) == 0u";
            }
            // Polls at most 25 times, with about 10 µs per pass at `imoFreq` MHz (for example, 480
            // cycles at 48 MHz), stopping early once every enabled PLL reports a nonzero status.
            ret.AppendFormat("\tfor (pllTimeout = 0u; (pllTimeout < 25u) && ({0}); pllTimeout++)", loopCondition).AppendLine()
                .AppendLine("\t{").AppendFormat("\t\tCyDelayCycles({0}u);", imoFreq * 10).AppendLine().AppendLine("\t}");
            // Only the first PLL found in HFCLK's source chain is checked. PLL0 is tested first,
            // so a chain through both reports only PLL0.
            if (IsClockAncestor(clockModel, curClkClockInfo, pll0ColckInfo))
            {
                ret.AppendFormat("\tif ({0})", isSrssLite ? "CY_GET_REG32(CYREG_EXCO_PLL_STATUS) == 0u" : "CY_GET_REG32(CYREG_CLK_PLL0_STATUS) == 0u").AppendLine().AppendLine("\t{")
                   .AppendLine("\t\tCyClockStartupError(CYCLOCKSTART_PLL_ERROR);").AppendLine("\t}");
            }
            else if (IsClockAncestor(clockModel, curClkClockInfo, pll1ClockInfo))
            {
                ret.AppendFormat("\tif ({0})", "CY_GET_REG32(CYREG_CLK_PLL1_STATUS) == 0u").AppendLine().AppendLine("\t{")
                   .AppendLine("\t\tCyClockStartupError(CYCLOCKSTART_PLL_ERROR);").AppendLine("\t}");
            }

            // On SRSS-lite, CLK_SELECT's field is set to 1 in the reset value and written. A
            // manual clock sequence then follows when the ECO is disabled or has a watchdog error.
            if (isSrssLite)
            {
                CyRegField clkSelField = clkSelReg.GetFieldByName("CLK_SELECT");
                value = clkSelReg.SetField(value, clkSelField, 1);

                ret.AppendFormat(CyPkPhysicalBitstream.Write32MethodFreeFormInvoke, clkSelReg.ShortDefineAddress,
                    string.Format("0x{0:X8}u", value));

                ret.AppendLine("\t/* Generate clock sequence to change clock source in CYREG_EXCO_CLK_SELECT */")
                    .AppendLine("\tif ((0UL == (CY_SYS_CLK_ECO_CONFIG_REG & CY_SYS_CLK_ECO_CONFIG_ENABLE)) ||")
                    .AppendLine("\t    (0UL != (CY_SYS_CLK_ECO_STATUS_REG & CY_SYS_CLK_ECO_STATUS_WATCHDOG_ERROR)))")
                    .AppendLine("\t{")
                    .AppendLine("\t\tCY_SYS_EXCO_PGM_CLK_REG |= CY_SYS_EXCO_PGM_CLK_ENABLE_MASK;")
                    .AppendLine("\t\tfor(i = 0u; i < CY_SYS_EXCO_PGM_CLK_SEQ_GENERATOR; i++)")
                    .AppendLine("\t\t{")
                    .AppendLine("\t\t\tCY_SYS_EXCO_PGM_CLK_REG |= CY_SYS_EXCO_PGM_CLK_CLK_ECO_MASK;")
                    .AppendLine("\t\t\tCY_SYS_EXCO_PGM_CLK_REG &= ~CY_SYS_EXCO_PGM_CLK_CLK_ECO_MASK;")
                    .AppendLine("\t\t}")
                    .AppendLine("\t\tCY_SYS_EXCO_PGM_CLK_REG &= ~CY_SYS_EXCO_PGM_CLK_ENABLE_MASK;")
                    .AppendLine("\t}");
            }
        }
        /// <summary>
        /// Builds a single `CY_SET_REG32` line for a PLL config register. It returns "" for a null
        /// or disabled PLL, and on non-lite devices also for an id other than PLL0 or PLL1.
        /// </summary>
        private string GeneratePllConfigReg(CyM0S8ClockInfoPLL clockInfo, bool isolateN, bool isSrssLite)
        {
            if (clockInfo == null || !clockInfo.Enabled)
            {
                return "";
            }

            string index = string.Empty;
            string prefix = isSrssLite ? "EXCO_" : "CLK_";
            if (!isSrssLite)
            {
                switch (clockInfo.Id)
                {
                    case CyM0S8ClockInfoPLL0.GUID: index = "0"; break;
                    case CyM0S8ClockInfoPLL1.GUID: index = "1"; break;
                }
                if (string.IsNullOrEmpty(index))
                {
                    return "";
                }
            }

            CyBlockRegMap regMap = m_db.MappedDesign.Chip.DeviceNode.RegisterMap;
            // Example register names: SRSS-lite gives "EXCO_PLL_CONFIG" (no index); non-lite PLL1
            // gives "CLK_PLL1_CONFIG".
            CyRegister pllConfigReg = (CyRegister)regMap.GetElementByFullName(string.Format("{0}PLL{1}_CONFIG", prefix,index));

            CyRegField enableField = pllConfigReg.GetFieldByName("ENABLE");
            // The value starts as the ENABLE mask alone, so every field not set below is 0.
            uint value = enableField.Mask;

            CyRegField feedBackDivField = pllConfigReg.GetFieldByName("FEEDBACK_DIV");
            value = pllConfigReg.SetField(value, feedBackDivField, (uint)clockInfo.P);

            CyRegField refDivField = pllConfigReg.GetFieldByName("REFERENCE_DIV");
            // The register holds Q minus one. For example, Q = 2 writes 1 into REFERENCE_DIV.
            value = pllConfigReg.SetField(value, refDivField, (uint)(clockInfo.Q-1));

            var slowFreqThresholdPeriod = CyFrequency.FreqToPeriod(67, CyFrequency.Units.MHZ);
            CyRegField icpSelField = pllConfigReg.GetFieldByName("ICP_SEL");
            // ICP_SEL is 2 when the PLL output period is at least the 67 MHz period (output at or
            // below 67 MHz), and 3 for faster outputs.
            value = pllConfigReg.SetField(value, icpSelField, (uint)(clockInfo.ActualPeriod >= slowFreqThresholdPeriod ? 2 : 3));
            CyRegField isolateField = pllConfigReg.GetFieldByName("ISOLATE_N");
            // The caller emits this register twice, first with ISOLATE_N = 0 and then with 1, with
            // a delay in between.
            value = pllConfigReg.SetField(value, isolateField, (uint)(isolateN ? 1 : 0));

            return string.Format("\tCY_SET_REG32({0}, 0x{1:X8}u);{2}", pllConfigReg.ShortDefineAddress, value,
                Environment.NewLine);
        }

        /// <summary>
        /// Emits the watchdog part of `ClockSetup` in three steps: the WDT or timer ISR vector and
        /// enable, the SRSS-lite WDT match and disable key, and the WDT counter configuration and
        /// enable sequence.
        /// </summary>
        private void GenerateWdtInit(bool srssLite, StringBuilder ret)
        {
            // Invariant culture keeps the formatted numbers and field names free of locale digit
            // or separator differences.
            CultureInfo ci = CultureInfo.InvariantCulture;
            CyPkChip chip = m_db.MappedDesign.Chip;
            CyBlockRegMap regMap = chip.DeviceNode.RegisterMap;
            CyM0S8ClockModel clockModel = m_db.DWRMgr.GetResourceModel<CyM0S8ClockModel>(CyResourceType.CLOCK);
            CyM0S8ClockInfoWdtIsr wdtClockInfo = clockModel.GetClockInfoQueryByID(CyM0S8ClockInfoWdtIsr.GUID) as CyM0S8ClockInfoWdtIsr;
            if (wdtClockInfo != null && wdtClockInfo.GenerateIsr)
            {
                int fitterRoutedIntr;
                string intrHandlerName;
                if (srssLite)
                {
                    CyP4CompDefWcoCell wcoInterruptCell = (CyP4CompDefWcoCell)m_db.MappedDesign.CompDefMgr.Locate("p4wcocell");
                    // A result of -1 means no IRQ line was found for the interrupt, and then no
                    // vector code is emitted.
                    fitterRoutedIntr = chip.Params.LocateFFBinIRQ(CyPkFFBLocation.FFBType.WCO, 0, wcoInterruptCell.Interrupt.Name, -1);
                    intrHandlerName = "CySysTimerIsr";
                }
                else
                {
                    CyM0S8CompDefSrssCell m0S8SrssInterruptCell = (CyM0S8CompDefSrssCell)m_db.MappedDesign.CompDefMgr.Locate("m0s8srsscell");
                    fitterRoutedIntr = chip.Params.LocateFFBinIRQ(CyPkFFBLocation.FFBType.SRSS, 0, m0S8SrssInterruptCell.WdtInterrupt.Name, -1);
                    intrHandlerName = "CySysWdtIsr";
                }
                if (fitterRoutedIntr != -1)
                {
                    ret.AppendFormat("\t(void)CyIntSetVector({0}u, &{1});", fitterRoutedIntr, intrHandlerName).AppendLine();
                    ret.AppendFormat("\tCyIntEnable({0}u);", fitterRoutedIntr).AppendLine();
                    if (!srssLite)
                    {
                        bool wdtInterruptEnabled = true;

                        if (wdtInterruptEnabled)
                        {
                            // The WDT_MATCH interrupt mask bit is ORed in at run time, and only
                            // when both the SRSS_INTR_MASK register and that field exist.
                            CyRegister m0S8WdtInterruptMaskRegister = (CyRegister)regMap.GetElementByFullName("SRSS_INTR_MASK");
                            CyRegField intrMaskField = m0S8WdtInterruptMaskRegister != null ? m0S8WdtInterruptMaskRegister.GetFieldByName("WDT_MATCH") : null;
                            if (intrMaskField != null)
                            {
                                ret.AppendFormat("\tCY_SET_XTND_REG32({0}, (CY_GET_XTND_REG32({0}) | 0x{1:X8}u));", m0S8WdtInterruptMaskRegister.ShortDefineAddress,
                                    intrMaskField.Mask).AppendLine();
                            }
                        }
                    }
                }
            }

            if(srssLite)
            {
                CyM0S8ClockInfoWDT wdt2ClockInfo = clockModel.GetClockInfoQueryByID(CyM0S8ClockInfoWDT.GUID_0) as CyM0S8ClockInfoWDT;

                if (wdt2ClockInfo != null)
                {
                    if (wdt2ClockInfo.Enabled)
                    {
                        CyRegister WDT2_MATCH = (CyRegister)regMap.GetElementByFullName("WDT_MATCH");
                        CyRegField matchIgnoreBitsField = WDT2_MATCH.GetFieldByName("IGNORE_BITS");

                        // IGNORE_BITS is 15 minus the divider index. For example, a divider index
                        // of 10 writes 5.
                        uint wdt2MatchRegValue = WDT2_MATCH.SetField(WDT2_MATCH.GetResetValue(), matchIgnoreBitsField,
                    15 - wdt2ClockInfo.DividerIdx);

                        ret.AppendFormat(ci, Write32MethodInvoke, WDT2_MATCH.ShortDefineAddress, wdt2MatchRegValue);

                        //PRELIM Part of bootcode. 
                        //Wdt mode has resets enabled, clear the WDT interrupt if it's enabled.
                        if (wdt2ClockInfo.OperationMode == CyM0S8ClockInfoWDT.WDTMode.WATCHDOG_WITH_ISR)
                        {
                            CyRegister WDT_DISABLE_KEY = (CyRegister)regMap.GetElementByFullName("WDT_DISABLE_KEY");
                            // In watchdog-with-ISR mode, the disable-key register is written with
                            // 0.
                            ret.AppendFormat(ci, Write32MethodInvoke, WDT_DISABLE_KEY.ShortDefineAddress, 0);
                        }
                    }
                }
            }

            // SRSS-lite devices configure these counters only when the WCO subsystem exists and
            // supports a WDT; non-lite devices always do.
            bool wcoSubsystemExists = chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8wco").DeviceCount > 0;
            bool wdtExists = CyP4CompDefWcoCell.SupportsWDT(m_db.MappedDesign.Chip.DeviceNode);
            if (!srssLite || (wcoSubsystemExists && wdtExists))
            {
                string prefix;
                // Gen4 is checked first, so a Gen4 device uses the "CLK_" register names even when
                // it is SRSS-lite.
                if (CyDcUtils.IsPSoC4Gen4(chip.DeviceNode))
                {
                    prefix = "CLK_";
                }
                else if (!srssLite)
                {
                    prefix = "";
                }
                else
                {
                    prefix = "WCO_";
                }
                CyRegister WDT_CONFIG = (CyRegister)regMap.GetElementByFullName(prefix + "WDT_CONFIG");
                CyRegister WDT_CONTROL = (CyRegister)regMap.GetElementByFullName(prefix + "WDT_CONTROL");
                CyRegister WDT_MATCH = (CyRegister)regMap.GetElementByFullName(prefix + "WDT_MATCH");
                uint wdtConfigRegVal = WDT_CONFIG.GetResetValue();
                uint wdtControlRegVal = 0;
                uint wdtResetRegVal = 0;
                uint wdtMatchRegValue = 0;
                uint enabledMask = 0;

                //NOTE: Reset is only required on watchdog at this time
                foreach (var pair in CyM0S8ClockInfoWDT.GUIDS_FULL)
                {
                    string id = pair.Key;
                    int wdtIndex = pair.Value;
                    CyM0S8ClockInfoWDT wdtInfo = (CyM0S8ClockInfoWDT)clockModel.GetClockInfoQueryByID(id);
                    if (wdtInfo != null && wdtInfo.Enabled)
                    {
                        enabledMask |= (uint)(1 << wdtIndex);
                        string enableField = string.Format(ci, "WDT_ENABLE{0}", wdtIndex);
                        wdtControlRegVal = WDT_CONTROL.SetField(wdtControlRegVal, WDT_CONTROL.GetFieldByName(enableField), 1);
                        string resetField = string.Format(ci, "WDT_RESET{0}", wdtIndex);
                        wdtResetRegVal = WDT_CONTROL.SetField(wdtResetRegVal, WDT_CONTROL.GetFieldByName(resetField), 1);
                        string modeField = string.Format(ci, "WDT_MODE{0}", wdtIndex);
                        CyRegField modeCRegField = WDT_CONFIG.GetFieldByName(modeField);
                        if (wdtIndex < 2)
                        {
                            // The match value is the divider index minus one, floored at 0. For
                            // example, an index of 5 writes 4, and an index of 0 writes 0.
                            uint bits = (uint)Math.Max(0, Math.Min(uint.MaxValue, wdtInfo.DividerIdx-1));
                            string matchField = string.Format(ci, "WDT_MATCH{0}", wdtIndex);
                            CyRegField matchRegField = WDT_MATCH.GetFieldByName(matchField);
                            wdtMatchRegValue = WDT_MATCH.SetField(wdtMatchRegValue, matchRegField, bits);

                            wdtConfigRegVal = WDT_CONFIG.SetField(wdtConfigRegVal, modeCRegField, (uint)wdtInfo.OperationMode);
                            string clearField = string.Format(ci, "WDT_CLEAR{0}", wdtIndex);
                            CyRegField clearCRegField = WDT_CONFIG.GetFieldByName(clearField);
                            // The clear bit is 0 only in RESET_ONLY mode and 1 in every other
                            // mode.
                            wdtConfigRegVal = WDT_CONFIG.SetField(wdtConfigRegVal, clearCRegField,
                                (uint)(wdtInfo.OperationMode == CyM0S8ClockInfoWDT.WDTMode.RESET_ONLY ? 0 : 1));
                        }
                        else if (wdtIndex == 2)
                        {
                            CyRegField wdtBits2 = WDT_CONFIG.GetFieldByName("WDT_BITS2");
                            wdtConfigRegVal = WDT_CONFIG.SetField(wdtConfigRegVal, wdtBits2, wdtInfo.DividerIdx);
                            wdtConfigRegVal = WDT_CONFIG.SetField(wdtConfigRegVal, modeCRegField, 1);
                        }

                    }
                }

                CyM0S8ClockInfoLFCLK lfClk = clockModel.GetClockInfoQueryByID(CyM0S8ClockInfoLFCLK.GUID) as CyM0S8ClockInfoLFCLK;
                // LFCLK_SEL is taken from the LF clock's source, as encoded by
                // `GetSelectedLFClockSrcData`.
                wdtConfigRegVal = WDT_CONFIG.SetField(wdtConfigRegVal, WDT_CONFIG.GetFieldByName("LFCLK_SEL"), GetSelectedLFClockSrcData(lfClk));

                // WDT_MATCH is written only when counter 0 or 1 is enabled. For example, an
                // `enabledMask` of 0x4 (counter 2 alone) skips it.
                if ((enabledMask & 0x3) != 0)
                {
                    ret.AppendFormat(ci, Write32MethodInvoke, WDT_MATCH.ShortDefineAddress, wdtMatchRegValue);
                }
                ret.AppendFormat(ci, Write32MethodInvoke, WDT_CONFIG.ShortDefineAddress, wdtConfigRegVal);

                if (srssLite)
                {
                    // Write wdt source clock (driving by WCO or ILO)
                    var srcId = clockModel.GetSourceClockId(CyM0S8ClockInfoWDT.GUID_2);
                    // Counter 2's source is the WCO only when its source id is the WCO; every
                    // other source, including none, selects the ILO.
                    if (srcId == CyM0S8ClockInfoWCO.GUID)
                    {
                        ret.AppendFormat(ci, "\tCySysClkSetTimerSource(CY_SYS_CLK_TIMER_SRC_WCO);");
                    }
                    else
                    {
                        ret.AppendFormat(ci, "\tCySysClkSetTimerSource(CY_SYS_CLK_TIMER_SRC_ILO);");
                    }
                    ret.AppendLine();
                }

                //Reset the WDT_CLEAR and WDT_ENABLE bits for the Wdts you want to disable.
                //Then reenable them with the control register above.
                if (wdtControlRegVal != 0)
                {
                    // The reset bits of the enabled counters are written, the code spins until
                    // those bits read back as zero, and only then are the enable bits written.
                    ret.AppendFormat(ci, Write32MethodInvoke, WDT_CONTROL.ShortDefineAddress, wdtResetRegVal);
                    ret.AppendFormat(ci, "\twhile ((CY_GET_XTND_REG32((void CYFAR *)({0})) & 0x{1:X8}u) != 0u) {{ }}",
                        WDT_CONTROL.ShortDefineAddress, wdtResetRegVal).AppendLine();
                    ret.AppendFormat(ci, Write32MethodInvoke, WDT_CONTROL.ShortDefineAddress, wdtControlRegVal);
                }
            }
        }

        /// <summary>
        /// Scans `m_inlineSections` for reset or init sections in the EE_Data, FlashData or IO_Port
        /// sections and classifies them by start register (compared by reference). WDT_CONFIG
        /// becomes the LF section and the ILO config becomes the ILO section. CLK_SELECT becomes
        /// the HF section only when the ECO drives HFCLK; otherwise it joins `clkSections`. If two
        /// sections start at the same register, the later one wins.
        /// </summary>
        private void GetClockInitSections(CyRegister wdtCfgReg, CyRegister selectReg, CyRegister iloCfg, bool ecoDrivesHFCLK, out List<CyConfigBitsSection> clkSections, out CyConfigBitsSection clkSelectSecHf,
            out CyConfigBitsSection clkSelectSecLf, out CyConfigBitsSection clkIloConfigSec)
        {
            clkSections = new List<CyConfigBitsSection>();
            clkSelectSecHf = null;
            clkSelectSecLf = null;
            clkIloConfigSec = null;
            foreach (var sec in m_inlineSections)
            {
                if ((sec.InitializationType == CyConfigBitsSection.InitType.ResetSection ||
                     sec.InitializationType == CyConfigBitsSection.InitType.InitSection) &&
                    (sec.Section == CyDevSection.EE_Data ||
                     sec.Section == CyDevSection.FlashData ||
                     sec.Section == CyDevSection.IO_Port))
                {
                    if (sec.StartElement == wdtCfgReg)
                    {
                        clkSelectSecLf = sec;
                    }
                    else if (sec.StartElement == selectReg && ecoDrivesHFCLK)
                    {
                        clkSelectSecHf = sec;
                    }
                    else if (sec.StartElement == iloCfg)
                    {
                        clkIloConfigSec = sec;
                    }
                    else
                    {
                        clkSections.Add(sec);
                    }
                }
            }
        }

        /// <summary>
        /// Emits a FLASH_WS write only when the computed cycle count differs from `oldResult`, and
        /// returns the count now in effect through `newResult`. A null frequency or a missing
        /// register map, register or field returns `oldResult` with nothing emitted.
        /// </summary>
        private void SetFlashCycles(StringBuilder ret, CyFrequency freq, byte oldResult, string comment, out byte newResult)
        {
            if (freq == null)
            {
                newResult = oldResult;
                return;
            }

            var chip = m_db.MappedDesign.Chip;
            var regMap = chip.Params.Device.RegisterMap;
            if (regMap == null)
            {
                newResult = oldResult;
                return;
            }
            var flashReg = (CyRegister)regMap.GetElementByFullName(CPUSS_V2_FLASH_CTL_REG);
            if (flashReg == null)
            {
                newResult = oldResult;
                return;
            }
            var flashField = flashReg.GetFieldByName(CPUSS_V2_FLASH_CTL_CYCLES);
            if (flashField == null)
            {
                newResult = oldResult;
                return;
            }
            var writeInvoke = Write32MethodFreeFormInvoke;
            byte flashCycles = chip.ComputeFlashCycles(freq);
            if (flashCycles != oldResult)
            {
                // The value starts from the register's reset value, and prefetch is enabled
                // exactly when the cycle count is nonzero. For example, 1 cycle sets PREF_EN,
                // while 0 clears it.
                uint flashNewValue = flashReg.SetField(flashReg.GetResetValue(), flashField, flashCycles);
                var prefetchField = flashReg.GetFieldByName(CPUSS_V2_FLASH_CTL_PREFETCH);
                if (prefetchField != null)
                {
                    flashNewValue = flashReg.SetField(flashNewValue, prefetchField, flashCycles == 0 ? 0u : 1);
                }
                ret.AppendLine(comment);
                newResult = flashCycles;
                // The value is formatted with at least four hex digits; larger values print more
                // digits.
                ret.AppendFormat(writeInvoke, flashReg.ShortDefineAddress, string.Format("0x{0:X4}u", flashNewValue));
            }
            else
            {
                newResult = oldResult;
            }
        }

        /// <summary>
        /// Encodes the LF clock source for the LFCLK_SEL field: ILO gives 0, WCO or RCO gives 1,
        /// and a null clock or any other source gives 0.
        /// </summary>
        private static uint GetSelectedLFClockSrcData (CyM0S8ClockInfoLFCLK lfClk)
        {
            uint clkSelection = 0;
            if (lfClk != null)
            {
                switch (lfClk.SrcClkID)
                {
                    case CyM0S8ClockInfoILO.GUID:
                        clkSelection = 0;
                        break;
                    case CyM0S8ClockInfoWCO.GUID:
                    case CyM0S8ClockInfoRCOSC.GUID:
                        clkSelection = 1;
                        break;
                }
            }
            return clkSelection;
        }
        #endregion

    }
}
