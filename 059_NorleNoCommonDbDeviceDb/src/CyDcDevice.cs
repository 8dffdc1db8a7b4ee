// Written from its callers (part 053): the device catalog's view of one device, of which the
// catalog assembly is absent. Only the members the callers use.
using System.Collections.Generic;

namespace NorleNo.Common.Db.DeviceDb.Catalog
{
    /// <summary>How two devices' resources match (the names the callers use; one value for each meaning).</summary>
    public enum CyIdMatchType
    {
        EXACT,
        CompatibleMatch = EXACT,
        FULL_MATCH = EXACT,
        ERROR,
    }

    /// <summary>A device of the catalog, handed in by the program that looked it up.</summary>
    public interface ICyDcDevice
    {
        CyDcDeviceParams DeviceParams { get; }
        bool IsPSoC3 { get; }
        bool IsPSoC5 { get; }
        bool IsPSoC4();
        CyDcResource GetResource(CyDevCatRsc rsc);
        string PartNumber { get; }
        ICyDcHardwareDie HardwareDie { get; }
        ICyDcMarketingSeries MarketingSeries { get; }
        CyPinPackage PinPackage { get; }
        ICyDcIpBlocks IpBlocks { get; }
        /// <summary>The JTAG id of the device's silicon.</summary>
        uint GetSiliconID();
        /// <summary>The silicon revision the device maps to (-1 when unknown).</summary>
        int GetSiliconRevMapping();
        // For 057's debuggers.
        NorleNo.Common.Base.CyBlockRegMap RegisterMap { get; }
        CyDcSiliconRev Revision { get; }
        IList<CyDcProcessor> UsableProcessors { get; }
        string Family { get; }
    }

    /// <summary>The device's architecture parameters.</summary>
    public interface ICyDcDeviceParams
    {
        /// <summary>Flash bytes per ECC byte; 0 when the device has no ECC.</summary>
        uint FlashEccRatio { get; }
        uint FlashRowSizeBytes { get; }
        /// <summary>Each protection level's bit pattern for one flash row, e.g. "00".</summary>
        IDictionary<CyFlashProtectionLevel, string> FlashProtection { get; }
        CyGlobalSignals GlobalSignals { get; }
        /// <summary>The HSIOM select value that connects the pad to the fixed function, or the error why none does.</summary>
        NorleNo.Common.Base.CyRsltOrErr<CyHsiomPortSelectValues> TryGetFfbHsiomInfo(CyPad pad, CyFixedFunction ff);
        /// <summary>Each HSIOM select value of the pad with the signal it connects the pad to.</summary>
        IEnumerable<NorleNo.Common.Base.CyPair<CyHsiomPortSelectValues, string>> GetHsiomForPad(int padNum);
        /// <summary>The FM family's data: how many blocks of each type the device has.</summary>
        CyDcFmData FmData { get; }
        /// <summary>The primitive block of the type (e.g. fm_mfs); null when the device has none.</summary>
        CyPrimitiveBlockDef GetBlock(string blockType);
    }

    /// <summary>A catalog resource value.</summary>
    public class CyDcResource
    {
        public CyDcResource(double value)
        {
            DoubleValue = value;
        }

        public CyDcResource(string value)
        {
            StringValue = value;
        }

        /// <summary>A number with its text.</summary>
        public CyDcResource(double value, string text)
        {
            DoubleValue = value;
            StringValue = text;
        }

        /// <summary>A list resource: the positions the device removes from its block's list.</summary>
        public CyDcResource(IEnumerable<int> removedListValue)
        {
            RemovedListValue = new List<int>(removedListValue);
        }

        public double DoubleValue { get; private set; }
        public int IntValue { get { return (int)DoubleValue; } }
        public uint UintValue { get { return (uint)DoubleValue; } }
        public bool BoolValue { get { return DoubleValue != 0; } }
        public string StringValue { get; private set; }
        public IList<int> RemovedListValue { get; private set; }

        /// <summary>The name of the resource the value is of.</summary>
        public string DisplayName { get; set; }

        /// <summary>Whether the resource's text names a value of the enum (e.g. a power mode).</summary>
        public bool IsEnum<T>() where T : struct
        {
            T value;
            return !string.IsNullOrEmpty(StringValue) && System.Enum.TryParse(StringValue, true, out value);
        }

        /// <summary>The enum value the resource's text names.</summary>
        public T EnumValue<T>() where T : struct
        {
            return (T)System.Enum.Parse(typeof(T), StringValue, true);
        }
    }

    /// <summary>The power modes a device's catalog gives (the names the families' models use).</summary>
    public enum CyDcPowerMode
    {
        /// <summary>Ultra low power only.</summary>
        ULTRA_LP,
        ulp = ULTRA_LP,
        /// <summary>A buck converter and an LDO.</summary>
        buckAndLdo,
        /// <summary>A 1.1 V core only.</summary>
        core11V,
    }

    /// <summary>The USB a PSoC 3/5 device has.</summary>
    public enum CyUsbSpeed
    {
        None,
        FullSpeed,
    }

    /// <summary>Catalog resource names.</summary>
    public enum CyDevCatRsc
    {
        /// <summary>Flash size in kilobytes.</summary>
        Flash,
        RSC_PACKAGE_NAME_STR,
        CyDcAuxRscSarAdcMaxSampleRate_KSPS,
        CyDcCommonResourceCapsenseCompMin,
        CyDcCommonResourceCapsenseCsd,
        CyDcCommonResourceCapsenseGesture,
        CyDcCommonResourceCapsenseCsa,
        CyDcCommonResourceCapsenseVidac,
        // For 022's mapped cells and bitstreams.
        BlockFrequency,
        CsdSpCap1,
        CshifoTrimUser3,
        CshifoTrimUser4,
        CsidacGain1,
        DEV_CATEGORY_PSOC5_4_CSD_IND_SENSOR,
        imo_freq_default,
        // For 033's FM clock model: the CAN count and the rated temperature range (degrees C).
        CAN_Count,
        FM_Temperature_Min,
        FM_Temperature_Max,
        // For 008's system resource link: SRAM and EEPROM sizes in kilobytes, the number of GPIOs.
        RamSize,
        EepromSize,
        GpioCount,
        // For 022's clock and system models: the USB block (a list of the removed ones) and its speed, the SRAM size,
        // the CPU's maximum clock (MHz), the power modes (an enum's name), the PLL's maximum output (MHz).
        USB,
        UsbSpeed,
        SRAM,
        CPU_Clock,
        PowerModeEnum,
        PowerModesMapping,
        MaxPLLFreqMHz,
        // For 022's mapper: the delta-sigma converters of 20 and of 12 bits the device has.
        DELTASIGMA_20,
        DELTASIGMA_12,
        /// <summary>The IMO's highest frequency (MHz; the PSoC 3/5 system model offers the fast IMO above 48).</summary>
        IMO_FREQ,
        /// <summary>The CSD blocks' comparator DACs (the resource meter counts them with the IDACs).</summary>
        HSCompDACs,
        /// <summary>Whether the device's pins that no package bonds count as I/Os (a bool).</summary>
        InternalIOSupported,
        /// <summary>The address of the device's datasheet (a string; 033's MFT editor opens it).</summary>
        Datasheet,
        /// <summary>Not a resource: the number of names, and the answer for a block type no resource counts.</summary>
        CY_RSC_COUNT,
        MAX_CPU_SPEED = CPU_Clock,
        /// <summary>The IMO's highest frequency (MHz) as the P35 IMO control names it: it offers the IMO frequencies up to it.</summary>
        IMO_IN_HIGH_RANGE = IMO_FREQ,
        ProductMaxSpeedMHz = CPU_Clock,
        /// <summary>Flash size in kilobytes (the name 022's bitstreams use).</summary>
        flash_size = Flash,
        FlashSize = Flash,
        /// <summary>The memory sizes in kilobytes under the names 022's fitter reads them by.</summary>
        FLASH_MEM = Flash,
        EEPROM = EepromSize,
        SRAM_MEM = RamSize,
        SRAM_KB = RamSize,
        Eeprom = EepromSize,
        /// <summary>The SRAM size in kilobytes (the system model's and the resource meter's names).</summary>
        Sram0 = RamSize,
        SramSizeKB = RamSize,
        /// <summary>The number of I/O pins (the resource meter's name).</summary>
        IOCount = GpioCount,
    }

    public enum CyFlashProtectionLevel
    {
        Unprotected,
        /// <summary>The unprotected level as the PSoC flash security model names it (its pattern sets the field width).</summary>
        KNL = Unprotected,
    }

    public static class CyDcUtils
    {
        /// <summary>The resources the catalog gives for a device: every one it names.</summary>
        public static IEnumerable<CyDevCatRsc> GetResources(this ICyDcDevice device)
        {
            foreach (CyDevCatRsc rsc in System.Linq.Enumerable.Distinct(System.Linq.Enumerable.Cast<CyDevCatRsc>(System.Enum.GetValues(typeof(CyDevCatRsc)))))
            {
                if (rsc != CyDevCatRsc.CY_RSC_COUNT)
                {
                    yield return rsc;
                }
            }
        }

        /// <summary>A memory resource (held in kilobytes) in bytes.</summary>
        public static uint GetMemSizeInBytes(ICyDcDevice dev, CyDevCatRsc rsc)
        {
            return (uint)(dev.GetResource(rsc).DoubleValue * 1024);
        }

        /// <summary>True for the PSoC 3 and PSoC 5 architectures.</summary>
        /// <summary>Whether components generate driver-style APIs for the device's architecture.</summary>
        public static bool UsesDriverStyleApis(this ICyDcDevice dev)
        {
            return dev.HardwareDie.HardwareArchitecture.UsesDriverStyleApis;
        }

        public static bool IsP35(ICyDcDevice dev)
        {
            return dev.IsPSoC3 || dev.IsPSoC5;
        }

        /// <summary>Whether the FM device's core is of that series, as the driver library names it (PDL_MCU_CORE: PDL_FM0P_CORE, ...).</summary>
        public static bool IsFM0(ICyDcDevice dev) { return IsFMCore(dev, "PDL_FM0P_CORE"); }
        public static bool IsFM3(ICyDcDevice dev) { return IsFMCore(dev, "PDL_FM3_CORE"); }
        public static bool IsFM4(ICyDcDevice dev) { return IsFMCore(dev, "PDL_FM4_CORE"); }

        private static bool IsFMCore(ICyDcDevice dev, string core)
        {
            CyDcFmData fm = dev == null || dev.DeviceParams == null ? null : dev.DeviceParams.FmData;
            return fm != null && fm.McuCore == core;
        }

        /// <summary>Whether the catalog gives the device a value of the resource.</summary>
        public static bool HasResource(this ICyDcDevice dev, CyDevCatRsc rsc) { return dev.GetResource(rsc) != null; }

        /// <summary>A number parameter of die <paramref name="die"/> of an IP block; null when the block or parameter is absent.</summary>
        public static int? GetIPBlockParamValueDie(this ICyDcIpBlocks blocks, string block, int die, string parameter)
        {
            ICyHardwareIPBlock info = blocks.GetIPBlockInfo(block);
            int value;
            return info != null && int.TryParse(info.GetParameterValueDie(die, parameter), out value) ? value : (int?)null;
        }

        public static int? GetIPBlockParamValue(this ICyDcIpBlocks blocks, string block, int die, string parameter)
        {
            return GetIPBlockParamValueDie(blocks, block, die, parameter);
        }

        /// <summary>A parameter of one die of the block (the catalog holds one die's values).</summary>
        public static string GetParameterValueDie(this ICyHardwareIPBlock block, int die, string parameter)
        {
            return block.GetParameterValueDie(parameter);
        }

        /// <summary>A parameter of one die of the block as the device sets it.</summary>
        public static string GetParameterValue(this ICyHardwareIPBlock block, int die, string parameter)
        {
            return block.GetParameterValue(parameter);
        }

        /// <summary>The processor's name as a design shows its CPU (ARM Cortex-M0+, 8051).</summary>
        public static string GetProcessorName(CyDcProcessorType type)
        {
            switch (type)
            {
                case CyDcProcessorType.CY8051: return "8051";
                case CyDcProcessorType.M8C:
                case CyDcProcessorType.M8C3K: return "M8C";
                default: return "ARM Cortex-" + ToShortString(type, false).Replace("CM", "M");
            }
        }

        /// <summary>The processor's short name for messages and labels (CM0+, CM4); with <paramref name="identifier"/>, a form fit for C names (CM0P).</summary>
        public static string ToShortString(this CyDcProcessorType type, bool identifier)
        {
            switch (type)
            {
                case CyDcProcessorType.CM0_PLUS: return identifier ? "CM0P" : "CM0+";
                case CyDcProcessorType.CKT_CORTEX_M4: return "CM4";
                case CyDcProcessorType.ARM_CM0: return "CM0";
                case CyDcProcessorType.ARM_CM3: return "CM3";
                case CyDcProcessorType.ARM_CM7: return "CM7";
                default: return type.ToString();
            }
        }

        /// <summary>The first PSoC 4 die.</summary>
        public static bool IsPSoC4A(ICyDcDevice dev) { return dev.IsPSoC4() && dev.HardwareDie != null && dev.HardwareDie.ArchMemberName == "PSoC4A"; }
        /// <summary>A PSoC 4 with the IO subsystem block (the fourth generation).</summary>
        public static bool IsPSoC4Gen4(this ICyDcDevice dev) { return dev.IsPSoC4() && dev.IpBlocks.GetIPBlockInfo("m0s8ioss").HwCount != 0; }
        /// <summary>A PSoC 4 without the peripheral block (its clocks live in SRSS).</summary>
        public static bool IsPreHobto(ICyDcDevice dev) { return dev.IsPSoC4() && dev.IpBlocks.GetIPBlockInfo("m0s8peri").HwCount == 0; }
        /// <summary>The first PSoC 4 die with the BLE radio.</summary>
        public static bool IsPSoC4ABLE(ICyDcDevice dev) { return dev.IsPSoC4() && dev.HardwareDie != null && dev.HardwareDie.ArchMemberName == "PSoC4ABLE"; }
        public static bool IsPSoC3(ICyDcDevice dev) { return dev.IsPSoC3; }
        public static bool IsPSoC4(ICyDcDevice dev) { return dev.IsPSoC4(); }
        public static bool IsPSoC5(ICyDcDevice dev) { return dev.IsPSoC5; }
        public static bool IsM0S8(this ICyDcDevice dev) { return dev.Family == "M0S8"; }
        public static bool IsFM(ICyDcDevice dev) { return dev.Family == "FM"; }
        public static bool IsMxS40(this ICyDcDevice dev) { return dev.Family == "MXS40"; }
        /// <summary>A pre-silicon (PSVP) build of a device; the catalog file lists none.</summary>
        public static bool IsPSVP(this ICyDcDevice dev) { return dev.Family == "PSVP"; }
        public static string GetShortName(this CyDcProcessor processor) { return processor.Type == CyDcProcessorType.CM0_PLUS ? "CM0p" : "CM4"; }

        /// <summary>
        /// How the resources of another device (e.g. the one a bootloader was built for) match this one's: the same
        /// silicon (ID) is an exact match, any other none.
        /// </summary>
        public static CyIdMatchType CheckResourceCompatability(this ICyDcDevice device, ICyDcDevice other)
        {
            return other != null && device.GetSiliconID() == other.GetSiliconID() ? CyIdMatchType.EXACT : CyIdMatchType.ERROR;
        }

        /// <summary>The catalog's device of the silicon ID at that revision (the catalog holds one revision of each).</summary>
        public static ICyDcDevice GetDevice(this ICyDcCatalog catalog, uint siliconId, CyDcSiliconRev revision)
        {
            return catalog.GetDevice(siliconId);
        }

        /// <summary>The device of a silicon id in a container that is the catalog; none in any other.</summary>
        public static ICyDcDevice GetDevice(this ICyDcContainer container, uint siliconId)
        {
            ICyDcCatalog catalog = container as ICyDcCatalog;
            return catalog != null ? catalog.GetDevice(siliconId) : null;
        }
    }
}
