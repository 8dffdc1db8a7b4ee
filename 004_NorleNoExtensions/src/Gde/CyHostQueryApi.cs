// The parts of the customizer API the IDE and the fitter (parts 008, 022) use beside the
// component hooks: design-wide components, expression functions (version 1), pin data, device
// details, and the interfaces the IDE only checks a customizer for.
using System.Collections.Generic;
using NorleNo.Extensions.Common;

namespace NorleNo.Extensions.Gde
{
    /// <summary>
    /// Fitter results a design-wide component's API generation may read.
    /// </summary>
    public interface ICyAPIFitterQuery_v2
    {
    }

    public interface ICyDWComponentSupportedArgs_v1
    {
    }

    public interface ICyDWComponentValidArgs_v1
    {
    }

    public interface ICyDWComponentDRCArgs_v1
    {
    }

    public interface ICyDWComponentAPIArgs_v1
    {
        ICyAPIFitterQuery_v2 ApiFitterQueryV2 { get; }
        IEnumerable<CyAPICustomizer> Apis { get; }
    }

    /// <summary>
    /// A component that exists once per design (for example the bootloader's).
    /// </summary>
    public interface ICyDWComponent_v1
    {
        CyCustErr IsSupported(ICyDWComponentSupportedArgs_v1 args);
        CyCustErr IsValid(ICyDWComponentValidArgs_v1 args);
        IEnumerable<CyDRCInfo_v1> GetDRCs(ICyDWComponentDRCArgs_v1 args);
        IEnumerable<CyAPICustomizer> CustomizeAPIs(ICyDWComponentAPIArgs_v1 args);
    }

    /// <summary>
    /// Version 1 of the expression functions a component adds.
    /// </summary>
    public delegate object CyExprEvalFunc(string exprFuncName, object[] args, ICyExprTypeConverter typeConverter);

    public interface ICyExprEval_v1
    {
        CyExprEvalFunc GetFunction(string exprFuncName);
    }

    /// <summary>
    /// Interfaces the IDE asks a customizer for; no member is called.
    /// </summary>
    public interface ICyClockDataProvider_v1
    {
    }

    public interface ICyCustomData_v1
    {
    }

    public interface ICyVerilogCustomize_v1
    {
    }

    public interface IDralaLixClient_v1
    {
    }

    public interface IDralaLixClient_v2
    {
    }

    public interface ICyBootloaderProvider_v1
    {
        NorleNo.Extensions.Common.CyCustErr GetBootloaderData(CyLoaderLoadableArgs args, ref NorleNo.Extensions.Common.CyBootloaderData_v1 data);
    }

    public interface ICyBootloadableProvider_v1
    {
        NorleNo.Extensions.Common.CyCustErr GetBootloadableData(CyLoaderLoadableArgs args, ref NorleNo.Extensions.Common.CyBootloadableData_v1 data);
    }

    /// <summary>
    /// Editor preferences the design entry tools offer.
    /// </summary>
    public interface IDralaLixEntryPrefs_v1
    {
    }

    /// <summary>
    /// Where a pin is assigned.
    /// </summary>
    public class CyPinAssignmentInfo_v1
    {
    }

    /// <summary>
    /// Family-specific device details.
    /// </summary>
    public interface ICyPSoC3DeviceInfoQuery_v1
    {
    }

    public interface ICyPSoC4DeviceInfoQuery_v1
    {
        CyCustErr GetSarAdcMaxSampleRateKSPS(out double sampleRate);
        CyCustErr IsSarAdcExtVrefDedicated(out bool isDedicated);
        CyCustErr HasAllPortsInterrupt(out bool hasAllPorts);
    }

    public interface ICyPSoC5DeviceInfoQuery_v1
    {
    }

    /// <summary>
    /// Mode of the analog pump clock.
    /// </summary>
    public enum CyPumpClockMode_v1
    {
        Undefined,
        HighPerformance,
        LowPower
    }

    /// <summary>
    /// The analog reference's current setting (the MxS40 system's); INVALID when the setting is none of them.
    /// </summary>
    public enum CyArefCurrent_v1
    {
        AREF_CURRENT_LOW,
        AREF_CURRENT_HIGH,
        AREF_CURRENT_INVALID
    }

    /// <summary>
    /// Pin settings a pins component reports to the fitter. Names the fitter uses for one
    /// setting share its value.
    /// </summary>
    public enum CyPinDataPOR_v1
    {
        Hiz,
        Z = Hiz,
        Low,
        High
    }

    public enum CyPinDataSIOType_v1
    {
        NONE,
        None = NONE,
        SINGLE,
        SingleBuffer = SINGLE,
        LEFT,
        BufferHighRef = LEFT,
        RIGHT,
        BufferLowRef = RIGHT
    }

    public enum CyPinDataPinType_v1
    {
        Analog,
        DigitalInput,
        DigitalInputNoHw,
        DigitalOutput,
        DigitalOutputNoOE,
        DigitalBidirectional,
        DigitalSIO,
        HighVoltage,
        Clock,
        CySpc,
        CySpcSwd,
        CySpcOutput,
        CySwd
    }

    public enum CyPinDataDriveMode_v1
    {
        HiZAnalog,
        HighImpedanceAnalog = HiZAnalog,
        Analog = HiZAnalog,
        Strong,
        StrongDrive = Strong,
        HiZDigital,
        HighImpedanceDigital = HiZDigital,
        OpenDrainLo,
        OpenDrainDriveLow = OpenDrainLo,
        OpenDrainHi,
        OpenDrainDriveHigh = OpenDrainHi,
        PullUp,
        ResistivePullup = PullUp,
        ResistivePull,
        PullDown,
        ResistivePulldown = PullDown
    }

    public enum CyPinDataSlewRate_v1
    {
        Fast,
        Slow,
        Fastest,
        Slowest,
        Aslow,
        Slow10,
        Atap2
    }

    public enum CyPinDataInputThreshold_v1
    {
        Cmos,
        Lvttl,
        LvttlCmos,
        LvttlPre4X,
        Pre4X,
        Vohref,
        PreVohref,
        PreHalfPre4X,
        PreQuarterPre4X,
        PreDiffVohref
    }

    public enum CyPinDataInputHysteresis_v1
    {
        Default,
        Cmos
    }

    /// <summary>
    /// What a pins component tells the fitter about each of its pins.
    /// </summary>
    public interface ICyPinDataProvider_v1
    {
        CyCustErr GetWidth(ICyInstQuery_v1 query, out byte width);
        CyCustErr GetPinType(ICyInstQuery_v1 query, int index, out CyPinDataPinType_v1 type);
        CyCustErr GetAlias(ICyInstQuery_v1 query, int index, out string alias);
        CyCustErr GetContiguousSegments(ICyInstQuery_v1 query, out IEnumerable<KeyValuePair<int, int>> segments);
        CyCustErr GetSIOInfo(ICyInstQuery_v1 query, int index, out CyPinDataSIOType_v1 sioType);
        CyCustErr GetIOVoltage(ICyInstQuery_v1 query, int index, out double voltage);
        CyCustErr GetPORMode(ICyInstQuery_v1 query, out CyPinDataPOR_v1 por);
        CyCustErr GetUsesInterrupts(ICyInstQuery_v1 query, out bool usesInterrupts);
        string BaseTermName_Analog { get; }
        CyCustErr GetAssociatedTerminalName(ICyTerminalQuery_v1 termQuery, string baseTermName, int index,
            out string compTermName, out int termIndex);
    }

    public interface ICyPinDataProvider_v2
    {
        CyCustErr GetDriveMode(ICyInstQuery_v1 query, int index, out CyPinDataDriveMode_v1 driveMode);
        CyCustErr GetSlewRate(ICyInstQuery_v1 query, int index, out CyPinDataSlewRate_v1 rate);
    }

    public interface ICyPinDataProvider_v3
    {
        CyCustErr GetInputThreshold(ICyInstQuery_v1 query, int index, out CyPinDataInputThreshold_v1 threshold);
    }

    public interface ICyPinDataProvider_v4
    {
        CyCustErr GetInputHysteresis(ICyInstQuery_v1 query, int index, out CyPinDataInputHysteresis_v1 hysteresis);
    }

    public interface ICyPinDataProvider_v5
    {
        CyCustErr GetWidth(ICyInstQuery_v1 query, out byte width);
        CyCustErr GetPinType(ICyInstQuery_v1 query, int index, out CyPinDataPinType_v1 type);
        CyCustErr GetAlias(ICyInstQuery_v1 query, int index, out string alias);
        CyCustErr GetContiguousSegments(ICyInstQuery_v1 query, out IEnumerable<KeyValuePair<int, int>> segments);
    }
}
