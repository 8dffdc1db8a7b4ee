/*
 * Generates the device-specific startup C code and ECC layout for a fitted design on PSoC 3 and
 * PSoC 5 devices, on top of the shared CyPkPhysicalBitstream base. Initialize picks the read mode,
 * ECC base and array separator width from the device type, trims the flash range for bootloader
 * projects, and then calls the base initializer. GetInitString builds the code placed before and
 * after the common init by calling GetClockInitString, GetDebugInitString, GenerateWorkarounds and
 * SetAHBPipeline. GenerateClockInit emits a ClockSetup function by walking the base class's normal
 * configuration sections in order and placing lock waits, trim writes and deferred enables around
 * them. GenerateDataString emits the configuration data tables and the optional DMA setup.
 * Register addresses with any bit set above the low 16 get the non-Low read/write templates and
 * CYFAR casts; all others get the Low templates and CYXDATA casts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.P35.Arch;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.ProjMgmt.Toolchains;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Device.FitterPSoC.P35.BitStream
{
    /// <summary>
    /// Depends on the base class for m_db, the section collections (m_normalSections,
    /// m_memcpySections, m_cfgDataSections) and the read/write format templates; it declares no
    /// fields, so each method works only from those and from what it is passed.
    /// </summary>
    internal class CyP35PhysicalBitstream : CyPkPhysicalBitstream
    {
        #region Constructors

        public CyP35PhysicalBitstream(CyPkDB db, TextWriter rptOutput) :
            base(db, rptOutput)
        { }

        public override CyErr Initialize(ICyDcDevice dev, string fitFile)
        {
            bool _readTraditional;
            int _arraySeparatorBits;
            uint baseAddr;

            CyPkChip chip = m_db.MappedDesign.Chip;
            // Determine processor type
            if (CyDcUtils.IsPSoC5(chip.DeviceNode))
            {
                // PSoC 5 takes the non-traditional read path, a 4-bit array separator, and the
                // address of the register block named FLSECC as the ECC base.
                _readTraditional = false;
                _arraySeparatorBits = 4;
                // Get ECC address
                baseAddr = dev.RegisterMap.GetBlockByName("FLSECC").Address;
            }
            else if (CyDcUtils.IsPSoC3(chip.DeviceNode))
            {
                // PSoC 3 takes the traditional read path, a 3-bit separator, and the block named
                // ECC as the base.
                _readTraditional = true;
                _arraySeparatorBits = 3;
                // Get ECC address
                baseAddr = dev.RegisterMap.GetBlockByName("ECC").Address;
            }
            else
            {
                // Any other device gets this error back, and the base Initialize is never reached,
                // so no address range is set.
                return new CyErr("Unable to determine processor type, assuming 8051.");
            }

            // Get flash info
            uint loadableStart = 0;
            // Starts from the whole flash: start 0 and the device's flash size in bytes. The
            // bootloader branch below may shrink these values.
            uint loadableSize = CyDcUtils.GetMemSizeInBytes(dev, CyDevCatRsc.flash_size);

            // Check for bootloader data
            DralaLixProjectVariation project = new DralaLixProjectVariation();
            // Fills project from the fit file. The branch that follows runs only when a top
            // project exists and the variation is BootLoader or BootLoadable, because
            // UpdateLoadableSize reads the top project's directory name.
            LanlaToProjectPSoCExe.GetVariationFromFitFile(fitFile, ref project);
            if ((null != m_db.TopProject) && ((project == DralaLixProjectVariation.BootLoader) || (project == DralaLixProjectVariation.BootLoadable)))
            {
                CyBootloadableBuildData bootData;
                // Get image meta
                CyMultiArchiver.GetFileSection<CyBootloadableBuildData>(fitFile, "BOOTLOADABLE_INFO", out bootData);
                // Adjusts loadableStart and loadableSize in place from the BOOTLOADABLE_INFO
                // section just read.
                UpdateLoadableSize(dev, bootData, ref loadableStart, ref loadableSize);
            }

            // Divides the byte count by 8 to find how far the range extends past baseAddr. For
            // example, 262144 bytes of flash put lastAddress at baseAddr + 32768 (0x8000).
            uint lastAddress = baseAddr + (loadableSize / 8);
            // The final argument is four bytes past the ECC block address.
            return Initialize(_readTraditional, _arraySeparatorBits, baseAddr, lastAddress, baseAddr + 0x4);
        }

	    /// <summary>
	    /// Reduces flsSize to the flash left for one loadable application and returns whether the
	    /// bootloader data was valid. When the data is invalid, neither ref value changes. Worked
	    /// example: size 0x40000, start 0x3000, two applications and 256-byte rows give 0x40000 -
	    /// 0x3000 = 0x3D000, minus 2 x 256 for metadata = 0x3CE00, halved = 0x1E700.
	    /// </summary>
	    private bool UpdateLoadableSize(ICyDcDevice device, CyBootloadableBuildData data, ref uint flsStart, ref uint flsSize)
	    {
		    var project = m_db.TopProject;
		    string dirName = project.VirtualDirectoryName;
		    // Combines the hex and ELF paths recorded in the bootloadable data with the top
		    // project's virtual directory name to build the bootloader information.
		    CyBootloaderData bootData = new CyBootloaderData(dirName, data.BootloaderHexFilePath, data.BootloaderElfFilePath);
		    uint numApps = (uint)bootData.ApplicationImages;
		    bool valid = bootData.IsValid;
		    if (valid)
		    {
			    // Sets flsStart through its ref parameter. The subtraction on the next line runs
			    // right after this call.
			    valid = LanlaToProjectPSoCExe.GetBootloadableStart(device, data, dirName, ref flsStart);
			    flsSize -= flsStart;
			    // If there are multiple apps, remove that much flash for the additional metadata
			    if (valid && numApps > 1)
			    {
				    uint rowSize = device.DeviceParams.FlashRowSizeBytes;
				    flsSize -= rowSize * numApps;
				    // Splits what remains evenly across the applications. With one application,
				    // none of the metadata rows are removed and there is no division.
				    flsSize /= numApps;
			    }
            }
		    else
		    {
			    valid = false;
		    }
		    return valid;
	    }

        #endregion Constructors

        #region Abstract function overrides

        protected override void GetExtraIncludes(StringBuilder ret)
        {
            ret.AppendLine("#include \"CyLib.h\"");
        }

        /// <summary>
        /// Emits a write of the cache control register that sets the flash wait cycles for freq,
        /// but only when the computed count differs from oldResult. newResult carries the count the
        /// generated code will have set, so a later call given that value skips a redundant write.
        /// If freq, the register map, the CACHE block, the register or the cycles field is missing,
        /// the method returns early: nothing is appended and newResult equals oldResult.
        /// </summary>
        private void SetFlashCycles(StringBuilder ret, CyFrequency freq, byte oldResult, string comment, out byte newResult)
        {
            newResult = oldResult;
            if (null == freq)
            {
                return;
            }

            // The cast requires the mapped chip to be a CyP3Chip; any other chip type throws
            // InvalidCastException here.
            CyP3Chip chip = (CyP3Chip)m_db.MappedDesign.Chip;
            CyBlockRegMap regMap = chip.Params.Device.RegisterMap;
            if (null == regMap)
            {
                return;
            }

            CyBlockInst cache = regMap.GetElementByFullName("CACHE") as CyBlockInst;
            if (null == cache)
            {
                return;
            }

            // cacheDisabledBits stays 0 on every path, so the cache-off value holds only the
            // shifted flash cycles.
            byte cacheEnabledBits = 0;
            byte cacheDisabledBits = 0;
            CyRegister cacheReg;
            // The PSoC 5 branch takes a single ENABLE bit from CC_CTL. The other branch ORs
            // together whichever of CACHE_EN (or CACHEABLE if that is absent), BFILL_EN and
            // SRAM_EN exist in CR.
            if (CyDcUtils.IsPSoC5(chip.DeviceNode))
            {
                cacheReg = cache.GetRegisterByName("CC_CTL");
                if (null == cacheReg)
                {
                    return;
                }
                CyRegField enableField = cacheReg.GetFieldByName("ENABLE");
                if (null != enableField)
                {
                    // Every bit mask here is built from the field's To index. A To of 0 gives
                    // 0x01.
                    cacheEnabledBits = (byte)(1 << (int)enableField.To);
                }
            }
            else
            {
                cacheReg = cache.GetRegisterByName("CR");
                if (null == cacheReg)
                {
                    return;
                }
                CyRegField cacheEnField = cacheReg.GetFieldByName("CACHE_EN");
                if (null == cacheEnField)
                {
                    cacheEnField = cacheReg.GetFieldByName("CACHEABLE");
                }
                if (null != cacheEnField)
                {
                    cacheEnabledBits = (byte)(1 << (int)cacheEnField.To);
                }
                CyRegField bfillEnField = cacheReg.GetFieldByName("BFILL_EN");
                if (null != bfillEnField)
                {
                    cacheEnabledBits |= (byte)(1 << (int)bfillEnField.To);
                }
                CyRegField sramEnField = cacheReg.GetFieldByName("SRAM_EN");
                if (null != sramEnField)
                {
                    cacheEnabledBits |= (byte)(1 << (int)sramEnField.To);
                }
            }

            CyRegField flashCyclesField;
            if (CyDcUtils.IsPSoC5(chip.DeviceNode))
            {
                // Field names are tried in lower case first and then upper case, so either
                // spelling in the register map is accepted.
                flashCyclesField = cacheReg.GetFieldByName("flash_cycles_add4");
                if (null == flashCyclesField)
                {
                    flashCyclesField = cacheReg.GetFieldByName("FLASH_CYCLES_ADD4");
                }
            }
            else
            {
                flashCyclesField = cacheReg.GetFieldByName("flash_cycles");
                if (null == flashCyclesField)
                {
                    flashCyclesField = cacheReg.GetFieldByName("FLASH_CYCLES");
                }
            }
            if (null == flashCyclesField)
            {
                return;
            }

            // An address whose upper 16 bits are zero, such as 0x4800, gets the Low write
            // template; an address such as 0x40004800 gets the other one.
            string writeFn = ((cacheReg.Address & ~0x0000FFFF) == 0) ? CyPkPhysicalBitstream.Write8LowMethodFreeFormInvoke : Write8MethodFreeFormInvoke;
            byte flashCycles = chip.ComputeFlashCycles(freq);
            if (flashCycles != oldResult)
            {
                ret.AppendLine(comment);
                newResult = flashCycles;
                // Builds a C conditional, so the generated code picks between the cache-on and
                // cache-off bytes from CYDEV_INSTRUCT_CACHE_ENABLED. For example, 2 cycles with To
                // = 5 and enable bits 0x01 yield ((CYDEV_INSTRUCT_CACHE_ENABLED) != 0) ? 0x41u :
                // 0x40u.
                string value = string.Format("(({0}) != 0) ? 0x{1:X2}u : 0x{2:X2}u", "CYDEV_INSTRUCT_CACHE_ENABLED",
                    (newResult << (int)flashCyclesField.To) | cacheEnabledBits,
                    (newResult << (int)flashCyclesField.To) | cacheDisabledBits);
                ret.AppendFormat(writeFn, cacheReg.ShortDefineAddress, value);
            }
        }

        /// <summary>
        /// Emits pipeline register writes for the bus frequency. When a PANTHER block exists, the
        /// WAITPIPE BYPASS field is set when freq is at or below the chip's AHBPipelineCutoff and
        /// bypass is allowed. When PANTHER is absent, USCAN_SI in UDB_TEST_3 of every UDB bank
        /// control block is set, but only when freq is above the cutoff. Nothing is emitted when
        /// the register map is absent.
        /// </summary>
        private void SetAHBPipeline(StringBuilder ret, CyFrequency freq)
        {
            CyPkChip chip = m_db.MappedDesign.Chip;
            CyBlockRegMap regMap = chip.Params.Device.RegisterMap;
            if (null == regMap)
            {
                return;
            }

            CyBlockInst panther = regMap.GetElementByFullName("PANTHER") as CyBlockInst;
            if (null != panther)
            {
                bool bypassAllowed = true;
                if (CyDcUtils.IsPSoC5(m_db.MappedDesign.Chip.DeviceNode))
                {
                    CyPkFixedFunctionBlockBox usbBlock = chip.GetFFBAt(CyPkFFBLocation.FFBType.USB, 0);
                    // On PSoC 5, bypass is refused when the first USB fixed-function block exists
                    // and carries something.
                    bypassAllowed = (null == usbBlock) || (null == usbBlock.Carrying);
                }

                if (freq.FreqValue <= chip.Params.AHBPipelineCutoff.FreqValue && bypassAllowed)
                {
                    CyRegister waitPipe = panther.GetRegisterByName("WAITPIPE");
                    if (null != waitPipe)
                    {
                        CyRegField bypass = waitPipe.GetFieldByName("BYPASS");
                        if (null != bypass)
                        {
                            // SetField starts from 0, so the emitted byte has only the BYPASS
                            // field set to 1 and every other WAITPIPE bit at 0.
                            byte value = waitPipe.SetField(0, bypass, 1);
                            string writeFn = ((waitPipe.Address & ~0x0000FFFF) == 0) ? CyPkPhysicalBitstream.Write8LowMethodInvoke : Write8MethodInvoke;
                            ret.AppendFormat(writeFn, waitPipe.ShortDefineAddress, value);
                        }
                    }
                }
            }
            else if (freq.FreqValue > chip.Params.AHBPipelineCutoff.FreqValue)
            {
                // Bank control blocks are looked up by name as UCFG_BCTL0, UCFG_BCTL1 and so on,
                // up to MaxUdbBanks - 1. Banks missing from the map, or lacking the register or
                // field, are skipped.
                int numBanks = CyP3Chip.MaxUdbBanks(chip.Params);
                for (int i = 0; i < numBanks; i++)
                {
                    CyBlockInst bankCtl = regMap.GetElementByFullName("UCFG_BCTL" + i) as CyBlockInst;
                    if (null != bankCtl)
                    {
                        CyRegister udbTest = bankCtl.GetRegisterByName("UDB_TEST_3");
                        if (null != udbTest)
                        {
                            CyRegField uscan = udbTest.GetFieldByName("USCAN_SI");
                            if (null != uscan)
                            {
                                // As with WAITPIPE, the emitted value holds only USCAN_SI set to
                                // 1, starting from zero.
                                byte value = udbTest.SetField(0, uscan, 1);
                                string writeFn = ((udbTest.Address & ~0x0000FFFF) == 0) ? CyPkPhysicalBitstream.Write8LowMethodInvoke : Write8MethodInvoke;
                                ret.AppendFormat(writeFn, udbTest.ShortDefineAddress, value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the first bus-type clock in ClockIDs order, then follows SrcClkID links upward
        /// until it reaches a clock with no source or the fixed ID below. Returns true only when
        /// the walk stops on that ID.
        /// </summary>
        private bool BusClkDerivedFromDSI()
        {
            ICyClockInfoQuery clk = null;
            CyP35ClockModel clkModel = m_db.DWRMgr.GetResourceModel<CyP35ClockModel>(CyResourceType.Clock);
            foreach (string id in clkModel.ClockIDs)
            {
                clk = clkModel.pvt_GetClockById(id);
                if (clk is CyClockInfoBus)
                {
                    break;
                }
            }

            while ((null != clk) && clk.HasSrcClk && (clk.Id != "1F7CF08C-1B36-4851-9441-035049A4211B"))
            {
                clk = clkModel.GetClockInfoQueryByID(clk.SrcClkID);
            }

            return (null != clk) && (clk.Id == "1F7CF08C-1B36-4851-9441-035049A4211B");
        }

        /// <summary>
        /// Walks the same chain as BusClkDerivedFromDSI and stops on the same ID. Returns true only
        /// when the clock where the walk ends carries the second fixed ID below.
        /// </summary>
        private bool BusClkDerivedFromECO()
        {
            ICyClockInfoQuery clk = null;
            CyP35ClockModel clkModel = m_db.DWRMgr.GetResourceModel<CyP35ClockModel>(CyResourceType.Clock);
            foreach (string id in clkModel.ClockIDs)
            {
                clk = clkModel.pvt_GetClockById(id);
                if (clk is CyClockInfoBus)
                {
                    break;
                }
            }

            while ((null != clk) && clk.HasSrcClk && (clk.Id != "1F7CF08C-1B36-4851-9441-035049A4211B"))
            {
                clk = clkModel.GetClockInfoQueryByID(clk.SrcClkID);
            }

            return (null != clk) && (clk.Id == "46B167E3-1786-4598-8688-AACCF18668D4");
        }

        /// <summary>
        /// Returns the Enabled flag of the first 32 kHz crystal clock in ClockIDs order.
        /// </summary>
        private bool X32XtalInUse()
        {
            ICyClockInfoQuery clk = null;
            CyP35ClockModel clkModel = m_db.DWRMgr.GetResourceModel<CyP35ClockModel>(CyResourceType.Clock);
            foreach (string id in clkModel.ClockIDs)
            {
                clk = clkModel.pvt_GetClockById(id);
                if (clk is CyClockInfoXTAL_32KHZ)
                {
                    break;
                }
            }

            return (null != clk) && clk.Enabled;
        }

        /// <summary>
        /// Builds two C fragments. init collects the code placed before the common begin point and
        /// post the code placed after it; GetCommonInitCode is the only call that writes to both
        /// builders. Order matters here: the clock setup lands either before the debug and common
        /// code or after the workarounds, and the AHB pipeline writes always come after it.
        /// </summary>
        protected override void GetInitString(out string init, out string post)
        {
            StringBuilder preBeginRet = new StringBuilder();
            StringBuilder postBeginRet = new StringBuilder();

            GetCommonInitVars(preBeginRet);

            CyP3Chip chip = (CyP3Chip)m_db.MappedDesign.Chip;
            if (CyDcUtils.IsPSoC5(chip.DeviceNode)) // PSoC 5 specific
            {
                // PSoC 5 output opens with a global interrupt disable, wrapped in #ifdef so it
                // compiles only where CYGlobalIntDisable is defined.
                preBeginRet.AppendLine("#ifdef CYGlobalIntDisable");
                preBeginRet.AppendLine("\t/* Disable interrupts by default. Let user enable if/when they want. */");
                preBeginRet.AppendLine("\tCYGlobalIntDisable");
                preBeginRet.AppendLine("#endif");
                preBeginRet.AppendLine();
            }

            // These three checks decide where the clock setup is placed below.
            bool useIMOAsBusClk = BusClkDerivedFromDSI();
            bool useECOAsBusClk = BusClkDerivedFromECO();
            bool useX32AsClk = X32XtalInUse();

            CyFrequency busSpeed = null;

            CyP35ClockModel clkModel = m_db.DWRMgr.GetResourceModel<CyP35ClockModel>(CyResourceType.Clock);
            // Converts the actual period of the first bus clock into a frequency. busSpeed stays
            // null when there is no bus clock.
            foreach (string id in clkModel.ClockIDs)
            {
                CyP35ClockInfo info = clkModel.pvt_GetClockById(id);
                if (info is CyClockInfoBus)
                {
                    // Determine bus speed so we know if we need extra wait times
                    busSpeed = CyFrequency.PeriodToFreq((info as CyClockInfoBus).ActualPeriod);
                    break;
                }
            }

            // The DSI cannot generate speeds near the IMO freq, so do the zero-wait cycles initialization
            // before the clock setup since both use the the same IMO setting
            bool imo48 = false;
            // The NVL query on the system model reports the 48 MHz setting. Without the query,
            // imo48 stays false and the cutoff is 12 MHz.
            ICyP3NVLQuery nvlQuery = m_db.DWRMgr.GetResourceModel<NorleNo.Device.FitLib.DesignWideResources.Systems.CySystemModel>(CyResourceType.System) as ICyP3NVLQuery;
            if (null != nvlQuery)
            {
                nvlQuery.GetCfgSpeed(out imo48);
            }

            int freq = imo48 ? 48 : 12;
            CyFrequency zeroWaitCutOff = new CyFrequency((double)freq, CyFrequency.Units.MHZ);

            string afterClockInitRet = null;
            // Clock setup goes into init, ahead of the debug and common code, only when the bus
            // clock comes from none of the three checked sources and runs faster than the cutoff.
            // For example, with the 12 MHz cutoff a 24 MHz bus clock takes this branch, while a 12
            // MHz bus clock is deferred to post after the workarounds. The 0xFF seed makes the
            // first flash-cycles write unconditional unless the computed count is itself 0xFF.
            if (!useIMOAsBusClk && !useECOAsBusClk && !useX32AsClk && busSpeed.FreqValue > zeroWaitCutOff.FreqValue)
            {
                preBeginRet.Append(GetClockInitString(busSpeed, 0xFF));
            }
            else
            {
                afterClockInitRet = GetClockInitString(busSpeed, 0xFF);
            }

            // Debug setup always follows any early clock setup and precedes the common init code.
            preBeginRet.Append(GetDebugInitString());
            GetCommonInitCode(preBeginRet, postBeginRet);
            GenerateWorkarounds(postBeginRet);

            if (null != afterClockInitRet)
            {
                postBeginRet.Append(afterClockInitRet);
            }

            // Appended after the deferred clock setup, if there is one, so within post the
            // pipeline writes follow ClockSetup.
            SetAHBPipeline(postBeginRet, busSpeed);

            ICyEepromModel eeDwr = m_db.DWRMgr.GetResourceModel<ICyEepromModel>(CyResourceType.Eeprom);

            // The EEPROM start call is added only when the EEPROM model stores its data in the hex
            // file.
            if (eeDwr.StoreInHexFile)
            {
                postBeginRet.AppendLine();
                postBeginRet.AppendLine("\tCyEEPROM_Start(); /* Start EEPROM since it is used in DWR */");
            }

            init = preBeginRet.ToString();
            post = postBeginRet.ToString();
        }

        /// <summary>
        /// Appends errata workarounds to the post code. First, a read-modify-write ORs the erefsel
        /// mask into BOOST_CR2 when both the register and the field exist. Second, on PSoC 3 only,
        /// a fixed write to MFGCFG_PWRSYS_WAKE_TR2 is emitted, guarded at run time by
        /// CYDEV_CHIP_REV_ACTUAL &lt; 5u.
        /// </summary>
        private void GenerateWorkarounds(StringBuilder sb)
        {
            ICyDcDevice device = m_db.MappedDesign.Chip.DeviceNode;
            CyBlockRegMap regMap = device.RegisterMap;

            // Summary: In the internal reference voltages, it was determined that using the
            // external bandgap reference was better for accuracy and long-term repeatability.
            // Details: The external bandgap reference can only be chosen through software settings,
            // so this function resets the value to choose this reference (erefsel)
            // PSoC3 ES2 Errata items: 3.5
            // PSoC5 ES2 Errata items: 3.4
            CyRegister erefReg = regMap.GetElementByFullName("BOOST_CR2") as CyRegister;
            if (erefReg != null)
            {
                CyRegField erefField = erefReg.GetFieldByName("erefsel");
                if (null != erefField)
                {
                    sb.AppendLine("\t/* Switch Boost to the precision bandgap reference from its internal reference */");
                    // ORs the field mask into the value read back, so the other BOOST_CR2 bits
                    // keep their contents.
                    sb.AppendLine(string.Format("\tCY_SET_REG8((void CYXDATA *){0}, (CY_GET_REG8((void CYXDATA *){0}) | 0x{1:X2}u));", erefReg.ShortDefineAddress, erefField.Mask));
                }
            }
            if (CyDcUtils.IsPSoC3(device))
            {
                //We need to have to PSoC 3 ES2 Errata item #3.12
                CyRegister mfgCfg = regMap.GetElementByFullName("MFGCFG_PWRSYS_WAKE_TR2") as CyRegister;
                if (null != mfgCfg)
                {
                    sb.AppendLine("\tif (CYDEV_CHIP_REV_ACTUAL < 5u)");
                    sb.AppendLine("\t{");
                    sb.AppendLine(string.Format("\t\tCY_SET_REG8((void CYXDATA *){0}, 0x3Au);", mfgCfg.ShortDefineAddress));
                    sb.AppendLine("\t}");
                    sb.AppendLine();
                }
            }
        }

        /// <summary>
        /// Returns three pieces: a flash-cycles write for the default IMO frequency, the
        /// ClockSetup() call, and a second flash-cycles write for busSpeed. lastFlashSetting is
        /// carried from the first SetFlashCycles call to the second, so the second write appears
        /// only when the bus speed needs a different count. A null busSpeed makes the second call
        /// emit nothing.
        /// </summary>
        private string GetClockInitString(CyFrequency busSpeed, byte lastFlashSetting)
        {
            StringBuilder ret = new StringBuilder();

        	CyPkChip chip = m_db.MappedDesign.Chip;
            // Determine the clock speed we will be configuring
            CyFrequency startupFreq = new CyFrequency(chip.DeviceNode.GetResource(CyDevCatRsc.imo_freq_default).DoubleValue, CyFrequency.Units.MHZ);

            ret.AppendLine("");
            string comment = "\t/* Set Flash Cycles based on max possible frequency in case a glitch occurs during ClockSetup(). */";
            SetFlashCycles(ret, startupFreq, lastFlashSetting, comment, out lastFlashSetting);

            ret.AppendLine("\t/* Setup clocks based on selections from Clock DWR */");
            ret.AppendLine("\tClockSetup();");

            // The comment shows the bus speed with two decimals, so a FreqValue of 24 prints as
            // 24.00MHz. When busSpeed is null the speed is left out.
            comment = String.Format("\t/* Set Flash Cycles based on newly configured {0}Bus Clock. */", ((null == busSpeed) ? string.Empty : (busSpeed.FreqValue.ToString("F2") + "MHz ")));
            SetFlashCycles(ret, busSpeed, lastFlashSetting, comment, out lastFlashSetting);

            return ret.ToString();
        }

        /// <summary>
        /// Builds the debug-port and trace register writes from the System DWR settings and returns
        /// an empty string when no bit needs setting. All DEBUG bits are gathered into dbgSet
        /// first, so at most one read-OR-write of DEBUG is emitted.
        /// </summary>
        private string GetDebugInitString()
        {
            NorleNo.Device.FitLib.DesignWideResources.Systems.CySystemModel systemModel = m_db.DWRMgr.GetResourceModel<NorleNo.Device.FitLib.DesignWideResources.Systems.CySystemModel>(CyResourceType.System);
            NorleNo.Device.FitLib.DesignWideResources.Systems.CySystemDataInfo protection = systemModel.GetSystemData("CYDEV_PROTECTION_ENABLE");

            // bool.Parse accepts only "true" or "false" in any letter case and throws
            // FormatException for anything else, so the protection setting must hold one of these.
            bool debugDisabled = !bool.Parse(protection.Value);
            string ret = string.Empty;
            CyPkChip chip = m_db.MappedDesign.Chip;
            CyBlockRegMap regMap = chip.DeviceNode.RegisterMap;
            // These lookups are not null-checked, so the map must contain MFGCFG, MLOGIC and
            // DEBUG.
            CyBlockInst mfgCfg = regMap.GetBlockByName("MFGCFG");
            CyBlockInst mlogic = mfgCfg.GetBlockByName("MLOGIC");
            CyRegister dbg = mlogic.GetRegisterByName("DEBUG");
            byte dbgSet = 0;

            CyRegField debugDisabledField;
            bool swvEnabled;
            // Here swvEnabled serves only as the polarity for the test below; GetSWVEnabled
            // overwrites it afterwards. On PSoC 3, debug_enable is set when protection is off. On
            // the other branch, dis_dbg_prt is set when protection is on.
            if (CyDcUtils.IsPSoC3(chip.DeviceNode))
            {
                debugDisabledField = dbg.GetFieldByName("debug_enable");
                swvEnabled = true;
            }
            else
            {
                // This is okay for PSoC 5 ES3.0.  Register is backwards compatible.
                debugDisabledField = dbg.GetFieldByName("dis_dbg_prt");
                swvEnabled = false;
            }

            if ((debugDisabledField != null) && (swvEnabled == debugDisabled))
            {
                //Even if the debugDisabled option is set, the debug port can be 
                // turned on in device editor to override the INI.
                dbgSet = dbg.SetField(dbgSet, debugDisabledField, 1);
            }

            systemModel.GetSWVEnabled(out swvEnabled);

            if (swvEnabled)
            {
                // debugDisabledField is reused to hold swv_clk_en, which is ORed into the same
                // dbgSet byte.
                debugDisabledField = dbg.GetFieldByName("swv_clk_en");

                if (debugDisabledField != null)
                {
                    dbgSet = dbg.SetField(dbgSet, debugDisabledField, 1);
                }
            }

            if (dbgSet > 0)
            {
                // The DEBUG write always uses the extended CYFAR macros, whatever the register's
                // address.
                ret += string.Format("\tCY_SET_XTND_REG8((void CYFAR *){0}, (CY_GET_XTND_REG8((void CYFAR *){0}) | 0x{1:X2}u));" + Environment.NewLine, dbg.ShortDefineAddress, dbgSet);
            }
            if (CyDcUtils.IsPSoC5(chip.DeviceNode))
            {
                //Trace setup is done in allemex for trace_init... Some setup is optional depending on the settings below.
                // Enable trace if desired.  This PTRACE is separate from swv_clk_en.  See datasheet
                bool traceEnabled;
                systemModel.GetTraceEnabled(out traceEnabled);

                // On PSoC 5 with trace enabled, TRACE_MODE in PANTHER's TRACE_CFG is set to 1 by
                // its own read-OR-write. A missing block, register or field skips it silently.
                if (traceEnabled)
                {
                    CyBlockInst panther = regMap.GetBlockByName("PANTHER");
                    if (null != panther)
                    {
                        CyRegister traceCfg = panther.GetRegisterByName("TRACE_CFG");
                        if (null != traceCfg)
                        {
                            CyRegField traceMode = traceCfg.GetFieldByName("TRACE_MODE");
                            if (null != traceMode)
                            {
                                byte traceCfgSet = traceCfg.SetField(0, traceMode, 1);
                                ret += string.Format("\tCY_SET_XTND_REG8((void CYFAR *){0}, (CY_GET_XTND_REG8((void CYFAR *){0}) | 0x{1:X2}u));" + Environment.NewLine, traceCfg.ShortDefineAddress, traceCfgSet);
                            }
                        }
                    }
                }
            }

            // The header comment and trailing blank line are added only when at least one write
            // was produced.
            if (ret.Length > 0)
            {
                ret = "\t/* Enable/Disable Debug functionality based on settings from System DWR */" + Environment.NewLine + ret + Environment.NewLine;
            }

            return ret;
        }

        #region Clock Initialization

        /// <summary>
        /// Gets the IMO speed at startup and the IMO enum.
        /// </summary>
        private void GetImoStartupSpeed(out uint freq, out CyIMOOscillator startupFreq)
        {
            ICyP3NVLQuery nvlQuery = m_db.DWRMgr.GetResourceModel<NorleNo.Device.FitLib.DesignWideResources.Systems.CySystemModel>(CyResourceType.System) as ICyP3NVLQuery;
            bool imo48 = false;
            if (null != nvlQuery)
            {
                nvlQuery.GetCfgSpeed(out imo48);
            }

            // Without the NVL query, imo48 stays false, giving 12 and IMO_12MHZ.
            freq = (uint)(imo48 ? 48 : 12);
            startupFreq = (imo48 ? CyIMOOscillator.IMO_48MHZ : CyIMOOscillator.IMO_12MHZ);
        }

        /// <summary>
        /// Writes the whole static ClockSetup function into sb and returns true when any emitted
        /// code calls CyClockStartupError. The body is built first; the local declarations, ROM
        /// arrays and function header are then inserted at the front.
        /// </summary>
        protected override bool GenerateClockInit(StringBuilder sb)
        {
            StringBuilder ret = new StringBuilder();

        	CyPkChip chip = m_db.MappedDesign.Chip;
            // The clock must be configured in this specific order:
            // 1. Init Clock Muxes (really only relevant to the source of the master clock)
            // 2. Init IMO if used.  (XTAL may be dependent on IMO so make sure the IMO is configured to the desired speed first)
            // 3. Init PLL if used and needed to generate the master clock.  (PLL needs XTAL, so configure the PLL after the XTAL)
            // 4. Init X32 if enabled.  Has a long lock time so might as well do second.
            // 5. Init Master clocks, adjust speed and enable.

            CyP35ClockModel clkModel = m_db.DWRMgr.GetResourceModel<CyP35ClockModel>(CyResourceType.Clock);
            CyClockInfoIMO imoInfo = null;
            CyClockInfoPLL pllInfo = null;
            ICyXTALQuery xtalInfo = null;
            CyClockInfoUSB cyClkInfoUSB = null;
            CyClockInfoBus busInfo = null;
            CyClockInfoXTAL_32KHZ cyClkInfoX32Xtal = null;

            // Scans every clock. When a type appears more than once, the last one in ClockIDs
            // order is kept.
            foreach (string id in clkModel.ClockIDs)
            {
                CyP35ClockInfo info = clkModel.pvt_GetClockById(id);

                if (info is CyClockInfoIMO)
                {
                    imoInfo = info as CyClockInfoIMO;
                }
                if (info is CyClockInfoUSB)
                {
                    cyClkInfoUSB = info as CyClockInfoUSB;
                }
                if (info is CyClockInfoPLL)
                {
                    pllInfo = info as CyClockInfoPLL;
                }
                if (info is ICyXTALQuery)
                {
                    xtalInfo = info as ICyXTALQuery;
                }
                if (info is CyClockInfoBus)
                {
                    busInfo = info as CyClockInfoBus;
                }
                if (info is CyClockInfoXTAL_32KHZ)
                {
                    cyClkInfoX32Xtal = info as CyClockInfoXTAL_32KHZ;
                }
            }

            //Note that the CSV is configured with different registers for PSoC 3 and PSoC 5.
            CyBlockRegMap regMap = chip.Params.Device.RegisterMap;
            // None of these lookups is null-checked, so the map must hold CLKDIST, SLOWCLK,
            // FASTCLK and MFGCFG, and MFGCFG must have an X32 sub-block with TR.
            CyBlockInst mfgCfg = regMap.GetBlockByName("MFGCFG");
            CyBlockInst clkdist = regMap.GetBlockByName("CLKDIST");
            CyBlockInst slowClk = regMap.GetBlockByName("SLOWCLK");
            CyBlockInst fastClk = regMap.GetBlockByName("FASTCLK");
            CyBlockInst mfgX32Cfg = mfgCfg.GetBlockByName("X32");
            CyRegister x32Tr = mfgX32Cfg.GetRegisterByName("TR");

            // Determine IMO speed/etc.
            uint imoStartupSpeed;
            CyIMOOscillator imoStartupFreq;
            GetImoStartupSpeed(out imoStartupSpeed, out imoStartupFreq);

            // Before we wait on a lock we have to make sure to delay 2us for the trim value to be processed.
            string waitStr = "\tfor (timeout = {0}u / 10u; (timeout > 0u) && {1}; timeout--)\n\t{{ \n\t\t{2}\n\t\tCyDelayCycles(10u * " + imoStartupSpeed + "u); /* Delay 10us based on " + imoStartupSpeed + "MHz clock */\n\t}}" + Environment.NewLine;

            string imoTrWrite = null;
            bool imoTrimmed = false;
            if (imoInfo != null)
            {
                // Only prepares imoTrWrite here; where that write lands is decided in the section
                // loop below.
                GenerateClockInit_IMO(imoInfo, cyClkInfoUSB, regMap, mfgCfg, ref imoTrWrite, ref imoTrimmed);
            }
            
            if ((cyClkInfoX32Xtal != null) && cyClkInfoX32Xtal.Enabled)
            {
                // Saves the X32 trim register into x32TrHold at the start of ClockSetup. The other
                // GenerateClockInit_X32 overload writes it back once the 32 kHz crystal has
                // locked.
                GenerateClockInit_X32(ret, x32Tr);
            }

            // imoLock, x32Checked, pllChecked and xmhzChecked make each special step happen at
            // most once. The three Checked flags also decide which locals are declared at the end.
            bool imoLock = false;
            bool x32Checked = false;
            bool pllChecked = false;
            bool xmhzChecked = false;
            bool needErrorFunc = false;

            // These flags make each block's header comment appear only before the first section
            // starting at that element.
            bool digitalHeaderDone = false;
            bool analogHeaderDone = false;
            bool x32HeaderDone = false;
            bool iloHeaderDone = false;
            bool pllHeaderDone = false;
            bool imoHeaderDone = false;
            bool xtalHeaderDone = false;
            bool usbHeaderDone = false;
            bool busHeaderDone = false;

            List<CyConfigBitsSection> finalEnableRegs = new List<CyConfigBitsSection>();

            // Sections are handled in m_normalSections order, and each special step is placed
            // relative to the section that contains its register. Changing the list order
            // therefore changes the order of the emitted writes and waits.
            foreach (CyConfigBitsSection sec in m_normalSections)
            {
                if (IsClockSection(sec))
                {
                    // secEndAddr is exclusive and advances by one address per word.
                    uint secAddr = sec.StartElement.Address + sec.Offset;
                    uint secEndAddr = secAddr + (uint)sec.NumWords;
                    // Add comments section headers
                    string header = string.Empty;
                    switch (sec.StartElement.FullName)
                    {
                        case "CLKDIST_DCFG0_CFG0":
                            if (!digitalHeaderDone)
                            {
                                header = "Digital Clocks";
                            }
                            digitalHeaderDone = true;
                            break;
                        case "CLKDIST_ACFG0_CFG0":
                            if (!analogHeaderDone)
                            {
                                header = "Analog Clocks";
                            }
                            analogHeaderDone = true;
                            break;
                        case "SLOWCLK_X32_TST":
                            if (!x32HeaderDone)
                            {
                                header = "XTAL 32kHz";
                            }
                            x32HeaderDone = true;
                            break;
                        case "SLOWCLK_ILO_CR0":
                            if (!iloHeaderDone)
                            {
                                header = "ILO";
                            }
                            iloHeaderDone = true;
                            break;
                        case "FASTCLK_PLL_P":
                            if (!pllHeaderDone)
                            {
                                header = "PLL";
                            }
                            pllHeaderDone = true;
                            break;
                        case "FASTCLK_IMO_CR":
                            if (!imoHeaderDone)
                            {
                                header = "IMO";
                            }
                            imoHeaderDone = true;
                            break;
                        case "FASTCLK_XMHZ_CFG0":
                            if (!xtalHeaderDone)
                            {
                                header = "XTAL";
                            }
                            xtalHeaderDone = true;
                            break;
                        case "CLKDIST_UCFG":
                            if (!usbHeaderDone)
                            {
                                header = "USB Clock";
                            }
                            usbHeaderDone = true;
                            break;
                        case "CLKDIST_MSTR0":
                            if (!busHeaderDone)
                            {
                                header = "Bus/Master Clock";
                            }
                            busHeaderDone = true;
                            break;
                    }

                    if (header != string.Empty)
                    {
                        ret.AppendLine();
                        ret.AppendLine(String.Format("\t/* Configure {0} based on settings from Clock DWR */", header));
                    }

                    uint clkdistStart = clkdist.Address;
                    uint clkdistEnd = slowClk.Address + slowClk.Size;
                    uint imoCfgStart = mfgCfg.Address;
                    uint imoCfgEnd = mfgCfg.Address + mfgCfg.Size;
                    // If any of this data is in a space where we can't check for IMO lock, just write out.  This case should never happen, since CY_FITTER_NAMESPACE
                    // is set in the headers.  However, if it is declared somewhere else it could happen.
                    if ((secAddr < clkdistStart || secAddr > clkdistEnd) && (secAddr < imoCfgStart || secAddr > imoCfgEnd))
                    {
                        // Save any final register writes that have to be made after clock configuration is done.
                        // Basically, the flash disable/busy bits need to be enabled after clock config is done.
                        finalEnableRegs.Add(sec);
                        continue;
                    }

                    // Not null-checked, so FASTCLK must contain an IMO block with a CR register.
                    CyBlockInst imoBlk = fastClk.GetBlockByName("IMO");
                    CyRegister imoTr0 = imoBlk.GetRegisterByName("CR");
                    // Special handling for IMO... 
                    if (!imoLock && (imoInfo != null) && imoInfo.TrimBeforeChange(imoStartupFreq) && 
                        imoTr0.Address >= secAddr && imoTr0.Address < secEndAddr)
                    {
                        imoLock = true;
                        ret.Append(imoTrWrite);
                    }

                    // Special handling for XTAL.  If the XTAL failed to start up and the design does not halt
                    // on that error, keep the master clock on its current source.
                    CyRegister cfg0 = clkdist.GetRegisterByName("MSTR0");
                    CyRegister cfg0pg = clkdist.GetRegisterByName("MSTR1");
                    // This wrap applies when the XTAL check has already been emitted, the design
                    // does not halt on XTAL errors, and the bus clock derives from the XTAL. The
                    // section covering exactly MSTR0 through MSTR1 is then wrapped in a runtime
                    // test of timeout, which still holds the result of the XTAL wait loop.
                    // Short-circuit evaluation keeps xtalInfo from being read unless xmhzChecked
                    // is set.
                    if (xmhzChecked && (!xtalInfo.HaltOnXTALStartupError) && busInfo.IsDerivedFrom(clkModel, xtalInfo) && cfg0.Address == secAddr && cfg0pg.Address + 1 == secEndAddr)
                    {
                        ret.AppendLine("\tif (timeout != 0u) /* if XTAL failed to startup, do not switch IMO source */");
                        ret.AppendLine("\t{");
                        ret.Append(GetNormalInitString(sec, m_cfgDataSections, "\t"));
                        ret.AppendLine("\t}");
                    }
                    else
                    {
                        ret.Append(GetNormalInitString(sec, m_cfgDataSections, ""));
                    }

                    if (!imoLock && (imoInfo != null) && !imoInfo.TrimBeforeChange(imoStartupFreq) &&
                        imoTr0.Address >= secAddr && imoTr0.Address < secEndAddr)
                    {
                        imoLock = true;
                        ret.Append(imoTrWrite);
                    }

                    // The lock-wait generators run after the section's own writes, so each wait
                    // follows the write that sets its enable bit. Each acts only on the section
                    // that contains its register.
                    GenerateClockInit_PLL(ret, clkModel, pllInfo, busInfo, fastClk, waitStr, ref pllChecked, ref needErrorFunc, sec, secAddr, secEndAddr);
                    GenerateClockInit_XTAL(ret, clkModel, xtalInfo, busInfo, fastClk, waitStr, ref xmhzChecked, ref needErrorFunc, sec, secAddr, secEndAddr);
                    // X32 after XTAL because the settings could be derived from XTAL after it starts up.
                    GenerateClockInit_X32(ret, clkModel, busInfo, cyClkInfoX32Xtal, slowClk, x32Tr, waitStr, ref x32Checked, ref needErrorFunc, sec, secAddr, secEndAddr);
                }
            }

            // Deferred sections are emitted last, after every lock wait.
            if (finalEnableRegs.Count > 0)
            {
                GenerateClockInit_FinalEnable(ret, finalEnableRegs);
            }

            ret.AppendLine("}");

            // Add leading whitespace
            ret.Insert(0, System.Environment.NewLine);

            // Declarations are each inserted at the front, so they end up in the order x32TrHold,
            // timeout, pllLock. Each is declared only when code using it may have been emitted.
            if (pllChecked)
            {
                ret.Insert(0, "\tuint8 pllLock;" + System.Environment.NewLine);
            }
            if (pllChecked || x32Checked || xmhzChecked)
            {
                ret.Insert(0, "\tuint32 timeout;" + System.Environment.NewLine);
            }
            if ((cyClkInfoX32Xtal != null) && cyClkInfoX32Xtal.Enabled)
            {
                ret.Insert(0, "\tuint8 x32TrHold;" + System.Environment.NewLine);
            }

            StringBuilder sectionRet = new StringBuilder();
            //Generate array contents for ROM-only data    
            foreach (CyConfigBitsSection section in m_normalSections)
            {
                //skip sections that can't result in ROM data writes
                if (IsClockSection(section) && section.NumWords >= 4 && section.NextNonZeroWord(0) != -1 && !m_cfgDataSections.ContainsKey(section.AddressWithOffset))
                {
                    sectionRet.Append(GenerateArray(section, "\t"));
                }
            }
            ret.Insert(0, sectionRet.ToString());
            // Inserted last, so the banner, prototype and opening brace come first in the output.
            ret.Insert(0,
@"
/*******************************************************************************
* Function Name: ClockSetup
********************************************************************************
*
* Summary:
*  Performs the initialization of all of the clocks in the device based on the
*  settings in the Clock tab of the DWR.  This includes enabling the requested
*  clocks and setting the necessary dividers to produce the desired frequency. 
*
* Parameters:
*  void
*
* Return:
*  void
*
*******************************************************************************/
static void ClockSetup(void);
static void ClockSetup(void)
{
");
            sb.Append(ret.ToString());
            return needErrorFunc;
        }

        /// <summary>
        /// Emits the 32 kHz crystal wait once, for the section that contains X32 CR and whose data
        /// has the x32en bit set. The generated loop polls ana_stat until it reads nonzero, for at
        /// most 1,000,000 us (100,000 passes of 10 us), then writes the saved x32TrHold back to the
        /// X32 trim register. The startup error call is added only when the bus clock derives from
        /// this crystal.
        /// </summary>
        private void GenerateClockInit_X32(StringBuilder ret, CyP35ClockModel clkModel, CyClockInfoBus busInfo, CyClockInfoXTAL_32KHZ x32Info, CyBlockInst slowClk, CyRegister x32Tr, string waitStr, ref bool x32Checked, ref bool needErrorFunc, CyConfigBitsSection sec, uint secAddr, uint secEndAddr)
        {
            CyBlockInst x32Blk = slowClk.GetBlockByName("X32");
            CyRegister x32CR = x32Blk.GetRegisterByName("CR");
            CyRegField status = x32CR.GetFieldByName("ana_stat");
            CyRegField enable = x32CR.GetFieldByName("x32en");
            // Masks use each field's From bit. ana_stat and x32en are not null-checked, so both
            // must exist.
            int statMask = (1 << status.From);
            int enableMask = (1 << enable.From);

            // GetWord is indexed by the register's offset from the section start, so the enable
            // bit is tested in the configuration data being written, not in hardware.
            if (!x32Checked && x32CR.Address >= secAddr && x32CR.Address < secEndAddr && (sec.GetWord((int)(x32CR.Address - secAddr)) & enableMask) != 0)
            {
                // Need a way to tell how long to wait based on source clock
                // 1s is a safe number to use for all sources for X32 that we might decide to use.
                ret.AppendFormat("\t/* Wait up to {0}us for the XTAL 32kHz to lock */" + Environment.NewLine, 1000000);

                x32Checked = true;
                string readFn = ((x32CR.Address & ~0x0000FFFF) == 0) ? CyPkPhysicalBitstream.Read8LowMethod : CyPkPhysicalBitstream.Read8HighMethod;
                // The condition stays true while the status bit is clear. For example, with
                // ana_stat at bit 5 it tests (value & 0x20u) == 0u.
                string cond = string.Format("(({0}((void {3} *){1}) & 0x{2:X2}u) == 0u)", readFn, x32CR.ShortDefineAddress, statMask, ((x32CR.Address & ~0x0000FFFF) != 0) ? "CYFAR" : "CYXDATA");
                ret.Append(string.Format(waitStr, 1000000, cond, ""));

                if (busInfo.IsDerivedFrom(clkModel, x32Info))
                {
                    ret.AppendLine("\tif (timeout == 0u)");
                    ret.AppendLine("\t{");
                    ret.AppendLine("\t\tCyClockStartupError(CYCLOCKSTART_32KHZ_ERROR);");
                    ret.AppendLine("\t}");
                    needErrorFunc = true;

                }

                // The ES2 silicon in order to set X32 from ILO had to use a different value of 0x3A for 
                // MFG_TRIM.TR0 (0x5007) [4:0](used to be TR, X32.TR) when using ILO versus 0x38 when using XTAL.
                string writeFn = ((x32Tr.Address & ~0x0000FFFF) == 0) ? CyPkPhysicalBitstream.Write8LowMethodFreeFormInvoke : Write8MethodFreeFormInvoke;
                string code = string.Format(writeFn, x32Tr.ShortDefineAddress, "x32TrHold");
                ret.Append(code);
            }
        }

        /// <summary>
        /// Emits the XTAL checks once, for the section that contains XMHZ CSR and whose data has
        /// the en bit set. A missing en field makes enableMask 0, so nothing is emitted. A missing
        /// xerr field makes errMask 0, so the loop condition can never be true.
        /// </summary>
        private void GenerateClockInit_XTAL(StringBuilder ret, CyP35ClockModel clkModel, ICyXTALQuery xtalInfo, CyClockInfoBus busInfo, CyBlockInst fastClk, string waitStr, ref bool xmhzChecked, ref bool needErrorFunc, CyConfigBitsSection sec, uint secAddr, uint secEndAddr)
        {
            CyBlockInst xmhzBlk = fastClk.GetBlockByName("XMHZ");
            CyRegister xmhzCSR = xmhzBlk.GetRegisterByName("CSR");
            CyRegField err = xmhzCSR.GetFieldByName("xerr");
            CyRegField enable = xmhzCSR.GetFieldByName("en");
            int errMask = (null != err) ? (1 << err.From) : 0;
            int enableMask = (null != enable) ? (1 << enable.From) : 0;

            if (!xmhzChecked && xmhzCSR.Address >= secAddr && xmhzCSR.Address < secEndAddr && (sec.GetWord((int)(xmhzCSR.Address - secAddr)) & enableMask) != 0)
            {
                xmhzChecked = true;
                string readFn = ((xmhzCSR.Address & ~0x0000FFFF) == 0) ? CyPkPhysicalBitstream.Read8LowMethod : CyPkPhysicalBitstream.Read8HighMethod;
                string cond = string.Format("(({0}((void {3} *){1}) & 0x{2:X2}u) != 0u)", readFn, xmhzCSR.ShortDefineAddress, errMask, ((xmhzCSR.Address & ~0x0000FFFF) != 0) ? "CYFAR" : "CYXDATA");
                // Need a way to tell how long to wait based on source clock
                if (xtalInfo.ActualStabilizationTimeUs >= 10)
                {
                    ret.AppendFormat("\t/* Wait up to {0}us for the XTAL to lock */" + Environment.NewLine, xtalInfo.ActualStabilizationTimeUs);

                    ret.AppendLine(string.Format("\t{0}((void {2} *){1});", 
                        readFn, 
                        xmhzCSR.ShortDefineAddress, 
                        ((xmhzCSR.Address & ~0x0000FFFF) != 0) ? "CYFAR" : "CYXDATA"));
                    ret.AppendFormat(waitStr, xtalInfo.ActualStabilizationTimeUs, cond, "");
                }

                /* if user requested not corrupt system stop if XTAL startup error occurs */
                if (xtalInfo.HaltOnXTALStartupError && busInfo.IsDerivedFrom(clkModel, xtalInfo))
                {
                    // PSOC3-TRM, Clock System section indicates that Xtal startup error can 
                    // be disabled using a CPU Readable Interrupt asserted when the Xtal is stable.
                    // Use polled method instead of any interrupt setting.
                    // Timeout shouldn't be checked again.(in the case of halt on error)
                    ret.AppendLine(String.Format("\tif ({0})", (xtalInfo.ActualStabilizationTimeUs >= 10 ? "timeout == 0u" : cond)));
                    ret.AppendLine("\t{");
                    ret.AppendLine("\t\tCyClockStartupError(CYCLOCKSTART_XTAL_ERROR);");
                    ret.AppendLine("\t}");
                    needErrorFunc = true;
                }

                // Fault recovery ORs the xprot bit into CSR with a read-modify-write. xprot is not
                // null-checked, so it must exist.
                if (xtalInfo.EnableFaultRecovery)
                {
                    CyRegField xprot = xmhzCSR.GetFieldByName("xprot");
                    int xProtMask = (1 << xprot.From);
                    ret.AppendLine("\t/* Enable XTAL Fault Recovery */");
                    string readReg = string.Format("{0}((void {3} *){1}) | 0x{2:X2}u", readFn, xmhzCSR.ShortDefineAddress, xProtMask, ((xmhzCSR.Address & ~0x0000FFFF) != 0) ? "CYFAR" : "CYXDATA");
                    string writeFn = ((xmhzCSR.Address & ~0x0000FFFF) == 0) ? CyPkPhysicalBitstream.Write8LowMethodFreeFormInvoke : Write8MethodFreeFormInvoke;
                    string code = string.Format(writeFn, xmhzCSR.ShortDefineAddress, readReg);
                    ret.Append(code);
                }
            }
        }

        /// <summary>
        /// Emits the PLL lock wait once, for the section that contains PLL CFG0 and whose data has
        /// the en bit set, with a fixed 250 us limit (25 passes).
        /// </summary>
        private static void GenerateClockInit_PLL(StringBuilder ret, CyP35ClockModel clkModel, CyClockInfoPLL pllInfo, CyClockInfoBus busInfo, CyBlockInst fastClk, string waitStr, ref bool pllChecked, ref bool needErrorFunc, CyConfigBitsSection sec, uint secAddr, uint secEndAddr)
        {
            CyBlockInst pllBlk = fastClk.GetBlockByName("PLL");
            CyRegister cfg0Reg = pllBlk.GetRegisterByName("CFG0");
            CyRegField enable = cfg0Reg.GetFieldByName("en");
            int enableMask = (1 << enable.From);

            if (!pllChecked && cfg0Reg.Address >= secAddr && cfg0Reg.Address < secEndAddr && (sec.GetWord((int)(cfg0Reg.Address - secAddr)) & enableMask) != 0)
            {
                // Must write the pll startup reg to force the pll to startup.
                // PLL can't be configured as source for master clock and as of es1 there's no need
                // to set this as a final enable since nothing in the master clock depends on it.
                // as of silicon ES2 48MHz IMO can be Bus and PLL can be source if desired.  We need to 
                // measure the actual amount of time to startup.  It's undocumented so far, but observed at around
                // 150us.
                CyRegister lockedReg = pllBlk.GetRegisterByName("SR");
                CyRegField lockReadField = lockedReg.GetFieldByName("lockdet");
                int lockReadMask = (1 << lockReadField.From);
                int lockShift = (int)lockReadField.From;
                ret.AppendFormat("\t/* Wait up to {0}us for the PLL to lock */" + Environment.NewLine, 250);
                pllChecked = true;
                string readFn = ((lockedReg.Address & ~0x0000FFFF) == 0) ? CyPkPhysicalBitstream.Read8LowMethod : CyPkPhysicalBitstream.Read8HighMethod;
                // Masks the lockdet bit and shifts it down to bit 0, so the expression reads as 0
                // or 1.
                string cond = string.Format("(({0}((void {4} *){1}) & 0x{2:X2}u) >> {3})", readFn, lockedReg.ShortDefineAddress, lockReadMask, lockShift, ((lockedReg.Address & ~0x0000FFFF) != 0) ? "CYFAR" : "CYXDATA");
                // pllLock is a two-bit history of lockdet reads: each pass shifts it left, adds
                // the current bit and masks with 0x03. The loop ends when two consecutive reads
                // show lock. For example, reads of 1, 0, 1, 1 give 1, 2, 1, 3, and the loop stops
                // after the fourth.
                string update = string.Format("pllLock = 0x03u & ((uint8)((uint8)pllLock << 1) | {0});", cond);
                ret.Append("\tpllLock = 0u;" + System.Environment.NewLine);
                ret.Append(string.Format(waitStr, 250, "(pllLock != 0x03u)", update));

                // Running out of time calls the error function only when the bus clock derives
                // from the PLL; otherwise ClockSetup simply continues.
                if (busInfo.IsDerivedFrom(clkModel, pllInfo))
                {
                    ret.AppendLine("\t/* If we ran out of time the PLL didn't lock so go to the error function */");
                    ret.AppendLine("\tif (timeout == 0u)");
                    ret.AppendLine("\t{");
                    ret.AppendLine("\t\tCyClockStartupError(CYCLOCKSTART_PLL_ERROR);");
                    ret.AppendLine("\t}");
                    needErrorFunc = true;
                }
            }
        }

        /// <summary>
        /// This function defers write of specified registers until the end of the clock configuration block.
        /// This ensures that bootup clock settings do not glitch the Flash write controller.
        /// </summary>
        /// <param name="ret">StringBuilder object to contain the contents of the clock setup source file.</param>
        /// <param name="enableSections">Config sections that contain the registers to be written at the end of clock setup.</param>
        private void GenerateClockInit_FinalEnable(StringBuilder ret, List<CyConfigBitsSection> enableSections)
        {
            ret.Append(Environment.NewLine);

            foreach (CyConfigBitsSection sec in enableSections)
            {
                uint secAddr = sec.StartElement.Address + sec.Offset;
                // Runs BytesPerWord x NumWords times and emits one read-OR-write per pass. Each
                // pass ORs sec.GetWord(i) into the register named by ShortAddr(sec.Name), with the
                // templates chosen from secAddr + i.
                for (int bitOffset = (sec.BytesPerWord * sec.NumWords), i = 0; i < bitOffset; i++)
                {
                    uint regAddr = secAddr + (uint)i;
                    // Some blocks span *both* masks, need to check for this.
                    string readFn = ((regAddr & ~0x0000FFFF) == 0) ? CyPkPhysicalBitstream.Read8LowMethod : CyPkPhysicalBitstream.Read8HighMethod;
                    string shortAddr = ShortAddr(sec.Name);
                    string cond = string.Format("({0}((void {3} *){1}) | 0x{2:X2}u)", readFn, shortAddr, sec.GetWord(i), ((regAddr & ~0x0000FFFF) != 0) ? "CYFAR" : "CYXDATA");
                    string writeFn = ((regAddr & ~0x0000FFFF) == 0) ? CyPkPhysicalBitstream.Write8LowMethodFreeFormInvoke : Write8MethodFreeFormInvoke;
                    ret.Append(string.Format(writeFn, shortAddr, cond));
                }
            }
        }

        /// <summary>
        /// Emits the statement that saves the X32 trim register into x32TrHold, paired with the
        /// write-back emitted by the other GenerateClockInit_X32 overload.
        /// </summary>
        private static void GenerateClockInit_X32(StringBuilder ret, CyRegister x32Tr)
        {
            string readFn = ((x32Tr.Address & ~0x0000FFFF) == 0) ? CyPkPhysicalBitstream.Read8LowMethod : CyPkPhysicalBitstream.Read8HighMethod;
            string cond = string.Format("{0}((void {2} *){1})", readFn, x32Tr.ShortDefineAddress, ((x32Tr.Address & ~0x0000FFFF) != 0) ? "CYFAR" : "CYXDATA");
            // Save the original value so that we can adjust based on ILO as source instead of XTAL
            string val = string.Format("\tx32TrHold = {0};", cond) + Environment.NewLine;
            ret.Append(val);
        }

        /// <summary>
        /// Prepares, in imoTrWrite, a C write that copies a byte from the FLSHID block's tables
        /// into the IMO TR1 register, using the register name returned by imoInfo.TrimRegister.
        /// When no matching register exists, imoTrWrite is left as passed in and imoTrimmed is set
        /// to true.
        /// </summary>
        private void GenerateClockInit_IMO(CyClockInfoIMO imoInfo, CyClockInfoUSB usbInfo, CyBlockRegMap regMap, CyBlockInst mfgCfg, ref string imoTrWrite, ref bool imoTrimmed)
        {
            CyBlockInst mfgApi = regMap.GetBlockByName("FLSHID");
            bool isIMOSource = false;
            // isIMOSource is true only when the USB clock is enabled, its source is the fixed ID
            // below, and the IMO runs at 24 MHz; it selects which trim register name is used.
            if (usbInfo != null && usbInfo.Enabled && imoInfo.Oscillator == CyIMOOscillator.IMO_24MHZ && usbInfo.SrcClkID == "CEF43CFB-0213-49b9-B980-2FFAB81C5B47")
            {
                isIMOSource = true;
            }

            string trRegStr = imoInfo.TrimRegister(isIMOSource);
            CyRegister charReg = null;
            int offset = 0;
            if (trRegStr != null)
            {
                // CUST_TABLES is searched first. MFG_CFG is the fallback, and reads from it add an
                // offset of 1.
                CyBlockInst custTables = mfgApi.GetBlockByName("CUST_TABLES");
                if (null != custTables)
                {
                    charReg = custTables.GetRegisterByName(trRegStr);
                }
                // Also check the manufacturing block if we have fancy part
                if (null == charReg)
                {
                    CyBlockInst mfgCustTblsBlk = mfgApi.GetBlockByName("MFG_CFG");
                    if (null != mfgCustTblsBlk)
                    {
                        charReg = mfgCustTblsBlk.GetRegisterByName(trRegStr);
                        // Add 1 because the manufacturing has an extra byte at the beginning
                        offset = 1;
                    }
                }
            }
            if (null != charReg)
            {
                // The read template follows the FLSHID block's address, while the pointer cast
                // follows the register's own address.
                string readFn = ((mfgApi.Address & ~0x0000FFFF) == 0) ? CyPkPhysicalBitstream.Read8LowMethod : CyPkPhysicalBitstream.Read8HighMethod;
                string cond;
                if (0 != offset)
                {
                    cond = string.Format("{0}((void {3} *)({1} + {2}u))", readFn, charReg.ShortDefineAddress, offset, ((charReg.Address & ~0x0000FFFF) != 0) ? "CYFAR" : "CYXDATA");
                }
                else
                {
                    cond = string.Format("{0}((void {2} *){1})", readFn, charReg.ShortDefineAddress, ((charReg.Address & ~0x0000FFFF) != 0) ? "CYFAR" : "CYXDATA");
                }

                CyBlockInst mfgBlk = mfgCfg.GetBlockByName("IMO");
                CyRegister tr1Reg = mfgBlk.GetRegisterByName("TR1");
                string writeFn = ((tr1Reg.Address & ~0x0000FFFF) == 0) ? CyPkPhysicalBitstream.Write8LowMethodFreeFormInvoke : Write8MethodFreeFormInvoke;
                imoTrWrite = string.Format(writeFn, tr1Reg.ShortDefineAddress, cond);
            }
            else
            {
                // IMO trim is already set by the toolchain from the .ini...
                // There's no manufacturing values...
                imoTrimmed = true;
            }
        }

        #endregion Clock Initialization

        #region DS Data Initialization


        /// <summary>
        /// For PSoC 5 it is not practical to go in an out of flash for each DS write, it is faster
        /// to temporarily load the contents of the page onto the stack and overwrite the stack data
        /// with the write.
        /// 
        /// Checked-in DS writes are aligned to the page boundaries for the specific silicon.
        /// </summary>
        protected override string GenerateDataString(IList<KeyValuePair<uint, CyConfigBitsSection>> memsetSections, 
                                                     DralaLixProjectVariation variation)
        {
			StringBuilder ret = new StringBuilder();
			// PSoC 3 uses the plain semi-sparse data path; every other device uses the
			// page-aligned variant described above.
			if (CyDcUtils.IsPSoC3(m_db.MappedDesign.Chip.DeviceNode))
			{
				ret.Append(GenerateSemiSparseData(variation));
			}
			else
			{
				ret.Append(GenerateSemiSparseDataAligned(variation));
			}

			// Every memcpy section is passed to TryAddUncompressedToXdata. Normal sections are
			// passed only when they have at least four words and at least one nonzero word.
			foreach (CyConfigBitsSection sec in m_memcpySections)
			{
				ret.Append(TryAddUncompressedToXdata(sec, variation));
			}

			foreach (CyConfigBitsSection sec in m_normalSections)
			{
				//skip sections that can't result in ROM data writes
				if (sec.NumWords >= 4
                    && sec.NextNonZeroWord(0) != -1)
				{
					ret.Append(TryAddUncompressedToXdata(sec, variation));
				}
			}

			#region Write out DMA Configuration


			bool verifyDma, isPsoc5;
			CyPkChip chip;

			// DMA setup is appended only when the base class reports DMA enabled. Verification
			// follows the FT_CFG_VERIFY_DMA custom option.
			if (IsDMAEnabled)
			{
				verifyDma = m_db.Options.IsCustomArgSet((CyOptions.CustomOption)CyP3FitOptions.FT_CFG_VERIFY_DMA);
				chip = m_db.MappedDesign.Chip;
				isPsoc5 = CyDcUtils.IsPSoC5(chip.DeviceNode);

                CyDmaInitConfig dma = new CyDmaInitConfig(memsetSections, m_memcpySections,
                    m_cfgDataSections, isPsoc5,
                    IsBigEndian, chip.DeviceNode, verifyDma, m_addrToReg, this);

				ret.Append(dma.GenerateDMAString());
            }
			#endregion

			return ret.ToString();
         }
		#endregion
	}
}
#endregion CODE
