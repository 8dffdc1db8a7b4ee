// Written from their callers (part 022's clock automation): the PSoC 3/5, PSoC 4 (M0S8) and MxS40 clock categories
// a script reaches, the settings their Configure methods take, and the M0S8 clocks' own settings. Only the members
// the callers use; a setting left unset keeps its default (NaN for a capacitance, null for an optional value).
using System;
using System.Collections.Generic;

namespace NorleNo.CyAutomation
{
    /// <summary>An XTAL (MHz crystal) of a PSoC 3/5 as a script sets it.</summary>
    [Serializable]
    public class CyAutoDwrClockP35XtalInfo
    {
        /// <summary>
        /// A new instance starts with Enabled false, Frequency and the accuracies at 0, and each
        /// unit at its enum's zero value. A script that relies on any of these must assign it.
        /// </summary>
        public bool Enabled { get; set; }
        public double Frequency { get; set; }
        public CyAutoDwrClockFrequencyUnit FrequencyUnit { get; set; }
        public double PlusAccuracy { get; set; }
        public double MinusAccuracy { get; set; }
        public CyAutoDwrClockAccuracyUnit AccuracyUnit { get; set; }
        public bool EnableFaultRecovery { get; set; }
        public bool UseOscillatorVoltPumps { get; set; }
        public bool EnableAutomaticGainControl { get; set; }
        /// <summary>
        /// The nullable settings are grouped by name: UseCustomTimeout with CustomTimeout,
        /// UseCustomReferenceLevel with the two reference bytes, and UseCustomAmplifierGain with
        /// CustomAmplifierGain. HaltOnEcoStartupError stands alone.
        /// </summary>
        public bool? UseCustomTimeout { get; set; }
        public uint? CustomTimeout { get; set; }
        public bool? HaltOnEcoStartupError { get; set; }
        public bool? UseCustomReferenceLevel { get; set; }
        /// <summary>
        /// The reference levels are bytes, so each ranges from 0 to 255. An int above that needs an
        /// explicit cast, which wraps in an unchecked context (300 becomes 44).
        /// </summary>
        public byte? CustomReferenceFeedback { get; set; }
        public byte? CustomReferenceWatchdog { get; set; }
        /// <summary>
        /// NaN never compares equal to itself, so NaN == NaN is false. Code that asks whether a
        /// capacitance was set must use double.IsNaN rather than ==.
        /// </summary>
        public double ShuntCapacitance { get; set; } = double.NaN;
        public double LoadCapacitance { get; set; } = double.NaN;
        public bool? UseCustomAmplifierGain { get; set; }
        public byte? CustomAmplifierGain { get; set; }
    }

    /// <summary>The PSoC 3/5 IMO: its own oscillator at one of its frequencies, or the XTAL or digital signal.</summary>
    [Serializable]
    public class CyAutoDwrClockP35ImoInfo
    {
        /// <summary>
        /// Source is nested, so callers write CyAutoDwrClockP35ImoInfo.Source. The PLL, master and
        /// USB classes each nest their own Source, so members with the same name, such as Xtal,
        /// belong to different types and don't convert into one another.
        /// </summary>
        public enum Source { Internal, Xtal, DigSig }

        public enum OscFreq { IMO_3MHz, IMO_6MHz, IMO_12MHz, IMO_24MHz, IMO_48MHz, IMO_62MHz }

        /// <summary>
        /// A fresh instance reads Internal at IMO_3MHz, because those are the zero-valued first
        /// members. Leaving both properties unset is therefore a real choice, not an absence of
        /// one.
        /// </summary>
        public Source ImoSource { get; set; }
        public OscFreq InternalOscillatorFrequency { get; set; }
    }

    /// <summary>The PSoC 3/5 digital signal clock: a design signal of a given frequency and accuracy.</summary>
    [Serializable]
    public class CyAutoDwrClockP35DigSigInfo
    {
        public bool Enabled { get; set; }
        /// <summary>
        /// SignalName is null until assigned. The frequency and accuracy follow the same
        /// value-plus-unit pattern as the XTAL's.
        /// </summary>
        public string SignalName { get; set; }
        public double Frequency { get; set; }
        public CyAutoDwrClockFrequencyUnit FrequencyUnit { get; set; }
        public double PlusAccuracy { get; set; }
        public double MinusAccuracy { get; set; }
        public CyAutoDwrClockAccuracyUnit AccuracyUnit { get; set; }
    }

    [Serializable]
    public class CyAutoDwrClockP35Xtal32kHzInfo
    {
        /// <summary>
        /// This is the only setting, so ConfigureXtal32kHz can do no more than switch this clock on
        /// or off.
        /// </summary>
        public bool Enabled { get; set; }
    }

    [Serializable]
    public class CyAutoDwrClockP35PllInfo
    {
        public enum Source { Imo, DigSig, Xtal }

        public bool Enabled { get; set; }
        /// <summary>
        /// PllSource defaults to Imo, the first member. Frequency is read together with its
        /// FrequencyUnit.
        /// </summary>
        public Source PllSource { get; set; }
        public double Frequency { get; set; }
        public CyAutoDwrClockFrequencyUnit FrequencyUnit { get; set; }
    }

    /// <summary>The master clock: its source and either a divider (not 0) or a wanted frequency.</summary>
    [Serializable]
    public class CyAutoDwrClockP35MasterInfo
    {
        public enum Source { DigSig, Imo, Pll, Xtal }

        /// <summary>
        /// MasterSource defaults to DigSig because it is listed first. A script that wants the IMO,
        /// the PLL or the XTAL must set it.
        /// </summary>
        public Source MasterSource { get; set; }
        /// <summary>
        /// A new instance has Divider 0 and Frequency 0. Since 0 is excluded as a divider, a caller
        /// that takes the divider route must assign one.
        /// </summary>
        public uint Divider { get; set; }
        public double Frequency { get; set; }
        public CyAutoDwrClockFrequencyUnit FrequencyUnit { get; set; }
    }

    [Serializable]
    public class CyAutoDwrClockP35IloInfo
    {
        /// <summary>
        /// The names lead with their unit because a C# identifier can't start with a digit.
        /// IloValue defaults to kHz1.
        /// </summary>
        public enum Value { kHz1, kHz33, kHz100 }

        public Value IloValue { get; set; }
    }

    /// <summary>The USB clock: the IMO (24 or 48 MHz), the PLL at 48 MHz or a design signal.</summary>
    [Serializable]
    public class CyAutoDwrClockP35UsbInfo
    {
        public enum Source { iMO24MHz, iMO48MHz, Pll48MHz, SourceSignal }

        public bool Enabled { get; set; }
        /// <summary>
        /// UsbSource defaults to iMO24MHz. The SourceSignal properties below go with the
        /// SourceSignal member, and they carry their own frequency and accuracy units.
        /// </summary>
        public Source UsbSource { get; set; }
        /// <summary>
        /// DivideByTwo is a plain bool, so it is false unless set.
        /// </summary>
        public bool DivideByTwo { get; set; }
        public string SourceSignalName { get; set; }
        public double SourceSignalFrequency { get; set; }
        public CyAutoDwrClockFrequencyUnit SourceSignalFrequencyUnit { get; set; }
        public double SourceSignalPlusAccuracy { get; set; }
        public double SourceSignalMinusAccuracy { get; set; }
        public CyAutoDwrClockAccuracyUnit SourceSignalAccuracyUnit { get; set; }
    }

    /// <summary>The bus clock: a divider of the master clock (not 0) or a wanted frequency.</summary>
    [Serializable]
    public class CyAutoDwrClockP35BusInfo
    {
        /// <summary>
        /// As with the master clock, Divider stays 0 until a script sets it, and Frequency is read
        /// with its FrequencyUnit.
        /// </summary>
        public uint Divider { get; set; }
        public double Frequency { get; set; }
        public CyAutoDwrClockFrequencyUnit FrequencyUnit { get; set; }
    }

    /// <summary>
    /// A design-wide clock: automatic (a wanted frequency and tolerance) or from a source, either a system clock or a
    /// design signal (SignalName, which wins), by a wanted frequency (IsNamedFrequency) or a divider.
    /// </summary>
    [Serializable]
    public class CyAutoDwrClockP35DesignWideInfo
    {
        public double DesiredFrequency { get; set; }
        public CyAutoDwrClockFrequencyUnit DesiredUnit { get; set; }
        /// <summary>
        /// The tolerances are plain doubles beside the IsToleranceUsed switch. Setting
        /// PlusTolerance alone leaves IsToleranceUsed false.
        /// </summary>
        public double PlusTolerance { get; set; }
        public double MinusTolerance { get; set; }
        public bool IsToleranceUsed { get; set; }
        /// <summary>
        /// IsAuto, SyncWithMasterClock and IsNamedFrequency all start false, and DesiredDivider
        /// starts at 0. An instance left untouched is therefore a source-and-divider clock with a
        /// zero divider.
        /// </summary>
        public bool IsAuto { get; set; }
        public bool SyncWithMasterClock { get; set; }
        public bool IsNamedFrequency { get; set; }
        public uint DesiredDivider { get; set; }
        /// <summary>
        /// SourceClock holds a clock handle that a category hands out, such as Master, Pll or a
        /// clock returned by AddDesignWideClock. When SignalName is set, it takes precedence over
        /// this handle.
        /// </summary>
        public ICyAutoDwrClock SourceClock { get; set; }
        public string SignalName { get; set; }
        /// <summary>
        /// The design signal's accuracy has no unit property of its own here, unlike
        /// CyAutoDwrClockP35DigSigInfo.
        /// </summary>
        public double SignalFrequency { get; set; }
        public CyAutoDwrClockFrequencyUnit SignalUnit { get; set; }
        public double SignalPlusAccuracy { get; set; }
        public double SignalMinusAccuracy { get; set; }
    }

    /// <summary>The PSoC 3/5 clocks a script reads and sets.</summary>
    public interface ICyAutoDwrCategoryClockP35 : ICyAutoDwrCategory
    {
        /// <summary>
        /// Each clock appears twice: as a read-only property that shows its current state, and as a
        /// Configure method that takes the matching Info class. For example, Master pairs with
        /// ConfigureMasterClock(CyAutoDwrClockP35MasterInfo). Each Configure method returns a
        /// CyAutoErr, the same result type that LaunchCreator returns.
        /// </summary>
        ICyAutoDwrClockP35Xtal Xtal { get; }
        CyAutoErr ConfigureXtal(CyAutoDwrClockP35XtalInfo info);
        ICyAutoDwrClockP35Imo Imo { get; }
        CyAutoErr ConfigureImo(CyAutoDwrClockP35ImoInfo info);
        ICyAutoDwrClockP35DigSig DigSig { get; }
        CyAutoErr ConfigureDigSig(CyAutoDwrClockP35DigSigInfo info);
        ICyAutoDwrClockP35Xtal32kHz Xtal32kHz { get; }
        CyAutoErr ConfigureXtal32kHz(CyAutoDwrClockP35Xtal32kHzInfo info);
        ICyAutoDwrClockP35Pll Pll { get; }
        CyAutoErr ConfigurePll(CyAutoDwrClockP35PllInfo info);
        ICyAutoDwrClockP35Master Master { get; }
        CyAutoErr ConfigureMasterClock(CyAutoDwrClockP35MasterInfo info);
        ICyAutoDwrClockP35Ilo Ilo { get; }
        CyAutoErr ConfigureIlo(CyAutoDwrClockP35IloInfo info);
        ICyAutoDwrClockP35Usb Usb { get; }
        CyAutoErr ConfigureUsb(CyAutoDwrClockP35UsbInfo info);
        ICyAutoDwrClockP35Bus Bus { get; }
        CyAutoErr ConfigureBusClock(CyAutoDwrClockP35BusInfo info);
        /// <summary>
        /// The new clock comes back through the out parameter. That handle is what
        /// RemoveDesignWideClock, ConfigureDesignWideClock, ConfigureDomain and GetLegalDomains
        /// take, and it can also be another clock's SourceClock.
        /// </summary>
        CyAutoErr AddDesignWideClock(string name, CyAutoDwrClockP35DesignWideInfo info, out ICyAutoDwrClock clock);
        CyAutoErr RemoveDesignWideClock(ICyAutoDwrClock clock);
        /// <summary>
        /// Reconfiguring a clock takes its name as well as the info, so a script that keeps the
        /// name must pass it again.
        /// </summary>
        CyAutoErr ConfigureDesignWideClock(ICyAutoDwrClock clock, string name, CyAutoDwrClockP35DesignWideInfo info);
        CyAutoErr ConfigureDomain(ICyAutoDwrClock clock, CyAutoDwrClockDomains domain);
        /// <summary>
        /// The legal domains come back through the out parameter, so a script can read them before
        /// it calls ConfigureDomain.
        /// </summary>
        CyAutoErr GetLegalDomains(ICyAutoDwrClock clock, out CyAutoDwrClockDomains legalDomains);
    }

    // ---- PSoC 4 (M0S8) ----

    [Serializable]
    public class CyAutoDwrClockM0S8BleEcoInfo
    {
        public bool Enabled { get; set; }
        /// <summary>
        /// The BLE ECO takes its undivided frequency as whole MHz plus a divider. The capacitance
        /// trims below are plain uints.
        /// </summary>
        public uint UndividedFrequencyMhz { get; set; }
        public uint Divider { get; set; }
        public double PlusAccuracy { get; set; }
        public double MinusAccuracy { get; set; }
        public CyAutoDwrClockAccuracyUnit AccuracyUnit { get; set; }
        public uint CapacitanceTrimIn { get; set; }
        public uint CapacitanceTrimOut { get; set; }
    }

    [Serializable]
    public class CyAutoDwrClockM0S8SrssEcoInfo
    {
        public bool Enabled { get; set; }
        /// <summary>
        /// Unlike the BLE ECO, the SRSS ECO takes its frequency directly as a MHz double.
        /// DriveLevel, Esr and CLoad are signed ints.
        /// </summary>
        public double FrequencyInMHz { get; set; }
        public double PlusAccuracy { get; set; }
        public double MinusAccuracy { get; set; }
        public CyAutoDwrClockAccuracyUnit AccuracyUnit { get; set; }
        public int DriveLevel { get; set; }
        public int Esr { get; set; }
        public int CLoad { get; set; }
    }

    [Serializable]
    public class CyAutoDwrClockM0S8ImoInfo
    {
        /// <summary>What the IMO is trimmed from.</summary>
        public enum CyAutoDwrTrim { NONE, WCO, USB }

        public bool Enabled { get; set; }
        /// <summary>
        /// The frequency is in MHz, and TrimmedWith defaults to NONE.
        /// </summary>
        public double FrequencyInMHz { get; set; }
        public CyAutoDwrTrim TrimmedWith { get; set; }
    }

    /// <summary>An external clock on a pin (port and pin offset) of a given frequency and accuracy.</summary>
    [Serializable]
    public class CyAutoDwrClockM0S8ExtClkInfo
    {
        /// <summary>
        /// The parameterless constructor leaves every property at its zero value, which suits
        /// object initializers.
        /// </summary>
        public CyAutoDwrClockM0S8ExtClkInfo()
        {
        }

        /// <summary>
        /// This constructor fills the pin, frequency and accuracy settings but not Enabled, which
        /// stays false until assigned. The portOffset argument is stored in PortOffest.
        /// </summary>
        public CyAutoDwrClockM0S8ExtClkInfo(int portNumber, int portOffset, double frequency,
            CyAutoDwrClockFrequencyUnit frequencyUnit, double plusAccuracy, double minusAccuracy,
            CyAutoDwrClockAccuracyUnit accuracyUnit)
        {
            PortNumber = portNumber;
            PortOffest = portOffset;
            Frequency = frequency;
            FrequencyUnit = frequencyUnit;
            PlusAccuracy = plusAccuracy;
            MinusAccuracy = minusAccuracy;
            AccuracyUnit = accuracyUnit;
        }

        public bool Enabled { get; set; }
        /// <summary>
        /// PortNumber and PortOffest together make up one (port, pin) pair, the same shape as the
        /// tuples in ValidExtClkPins, where Item1 is the port and Item2 is the pin.
        /// </summary>
        public int PortNumber { get; set; }
        public int PortOffest { get; set; }
        public double Frequency { get; set; }
        public CyAutoDwrClockFrequencyUnit FrequencyUnit { get; set; }
        public double PlusAccuracy { get; set; }
        public double MinusAccuracy { get; set; }
        public CyAutoDwrClockAccuracyUnit AccuracyUnit { get; set; }
    }

    [Serializable]
    public class CyAutoDwrClockM0S8DigSigInfo
    {
        public bool Enabled { get; set; }
        public string SignalName { get; set; }
        public double Frequency { get; set; }
        public CyAutoDwrClockFrequencyUnit FrequencyUnit { get; set; }
        /// <summary>
        /// The M0S8 digital signal's accuracies are in percent, and there is no AccuracyUnit
        /// property.
        /// </summary>
        public double PlusAccuracyPercent { get; set; }
        public double MinusAccuracyPercent { get; set; }
    }

    /// <summary>The source of the direct, PLL and DPLL selects (the P numbers are the devices' own sources).</summary>
    [Serializable]
    public class CyAutoDwrClockM0S8PllDPllDirectSelInfo
    {
        public enum Source { IMO, EXTCLK, ILO, DIGSIG1, DIGSIG2, DIGSIG3, DIGSIG4, P0037, P2351, P4327, P4411, P4428, P4429, P4430 }

        /// <summary>
        /// SelSource defaults to IMO. This one class serves all four selects: DirectSel, Pll0Sel,
        /// Pll1Sel and DPllSel.
        /// </summary>
        public Source SelSource { get; set; }
    }

    [Serializable]
    public class CyAutoDwrClockM0S8PllInfo
    {
        public bool Enabled { get; set; }
        public double FrequencyInMHz { get; set; }
        /// <summary>
        /// A new instance has P and Q at 0 and PQSet false.
        /// </summary>
        public int P { get; set; }
        public int Q { get; set; }
        /// <summary>P and Q as given, not solved from the frequency.</summary>
        public bool PQSet { get; set; }
    }

    [Serializable]
    public class CyAutoDwrClockM0S8HfClkInfo
    {
        /// <summary>
        /// The member values differ from those of the select's Source: P2351 is 10 here but 8
        /// there. A value must therefore be converted between the two enums by name, not by
        /// casting. HfClkSource defaults to IMO.
        /// </summary>
        public enum Source { IMO, EXTCLK, ILO, DPLL, DPLL0, DPLL1, PLL0, PLL1, P0037, P0177, P2351, P4327, P4411, P4428, P4429, P4430 }

        public Source HfClkSource { get; set; }
        /// <summary>
        /// Divider is a uint; the category's ValidHfClkDividers lists its dividers.
        /// </summary>
        public uint Divider { get; set; }
    }

    [Serializable]
    public class CyAutoDwrClockM0S8SysClkInfo
    {
        /// <summary>
        /// SysClkDivider is a signed int, unlike the HFCLK's uint Divider.
        /// </summary>
        public int SysClkDivider { get; set; }
    }

    [Serializable]
    public class CyAutoDwrClockM0S8IloInfo
    {
        public bool Enabled { get; set; }
    }

    [Serializable]
    public class CyAutoDwrClockM0S8WcoInfo
    {
        public bool Enabled { get; set; }
        public double PlusAccuracy { get; set; }
        public double MinusAccuracy { get; set; }
        public CyAutoDwrClockAccuracyUnit AccuracyUnit { get; set; }
        /// <summary>
        /// HighPower and Bypass are plain bools, so both are false unless set.
        /// </summary>
        public bool HighPower { get; set; }
        public bool Bypass { get; set; }
    }

    [Serializable]
    public class CyAutoDwrClockM0S8LfClkInfo
    {
        public enum Source { ILO, WCO, P0037, P0177 }

        /// <summary>
        /// LfClkSource defaults to ILO, the first member.
        /// </summary>
        public Source LfClkSource { get; set; }
    }

    [Serializable]
    public class CyAutoDwrClockM0S8WdtIsrInfo
    {
        public bool GenerateIsr { get; set; }
    }

    [Serializable]
    public class CyAutoDwrClockM0S8TimerSelInfo
    {
        public enum Source { ILO, WCO, PILO }

        /// <summary>
        /// TimerSelSource defaults to ILO.
        /// </summary>
        public Source TimerSelSource { get; set; }
    }

    /// <summary>A watchdog timer: its mode (the values of the timer's own modes) and divider.</summary>
    [Serializable]
    public class CyAutoDwrClockM0S8TimerInfo
    {
        /// <summary>
        /// The explicit values make (int)Mode run from 0 to 3. A new instance's Mode is
        /// FREE_RUNNING_TIMER.
        /// </summary>
        public enum WdtMode { FREE_RUNNING_TIMER = 0, PERIODIC_TIMER = 1, WATCHDOG = 2, WATCHDOG_WITH_ISR = 3 }

        public bool Enabled { get; set; }
        public WdtMode Mode { get; set; }
        /// <summary>
        /// DividerIdx is an index, and the timer's clock interface reports it back under the same
        /// name.
        /// </summary>
        public uint DividerIdx { get; set; }
    }

    /// <summary>The real-time clock's source: none (tied to zero) or a timer (TIMERn and SourceT(n+1) are one).</summary>
    [Serializable]
    public class CyAutoDwrClockM0S8RtcSelInfo
    {
        /// <summary>
        /// Because the aliases share values, SourceT2 == TIMER1 is true, and formatting such a
        /// value may print either name. Compare values, not strings. RtcSelSource defaults to NONE.
        /// </summary>
        public enum Source { NONE = 0, TIMER0 = 1, TIMER1 = 2, TIMER2 = 3, SourceT1 = 1, SourceT2 = 2, SourceT3 = 3 }

        public Source RtcSelSource { get; set; }
    }

    /// <summary>
    /// These clock interfaces extend ICyAutoDwrClock, so they also carry DisplayName and Enabled.
    /// Each reports its current choice in the same nested enum that its Info class sets.
    /// </summary>
    public interface ICyAutoDwrClockM0S8Imo : ICyAutoDwrClock
    {
        CyAutoDwrClockM0S8ImoInfo.CyAutoDwrTrim TrimmedWith { get; }
    }

    public interface ICyAutoDwrClockM0S8PllDPllDirectSel : ICyAutoDwrClock
    {
        CyAutoDwrClockM0S8PllDPllDirectSelInfo.Source SelSource { get; }
    }

    public interface ICyAutoDwrClockM0S8HfClk : ICyAutoDwrClock
    {
        CyAutoDwrClockM0S8HfClkInfo.Source HfClkSource { get; }
    }

    public interface ICyAutoDwrClockM0S8LfClk : ICyAutoDwrClock
    {
        CyAutoDwrClockM0S8LfClkInfo.Source LfClkSource { get; }
    }

    public interface ICyAutoDwrClockM0S8TimerSel : ICyAutoDwrClock
    {
        CyAutoDwrClockM0S8TimerSelInfo.Source TimerSelSource { get; }
    }

    public interface ICyAutoDwrClockM0S8Timer : ICyAutoDwrClock
    {
        CyAutoDwrClockM0S8TimerInfo.WdtMode WdtMode { get; }
        uint DividerIdx { get; }
    }

    public interface ICyAutoDwrClockM0S8RtcSel : ICyAutoDwrClock
    {
        CyAutoDwrClockM0S8RtcSelInfo.Source RtcSelSource { get; }
    }

    /// <summary>The PSoC 4 clocks a script reads and sets.</summary>
    public interface ICyAutoDwrCategoryClockM0S8 : ICyAutoDwrCategory
    {
        /// <summary>
        /// The read/configure pairing of the PSoC 3/5 category holds here too. Some of these
        /// methods name their parameter arg rather than info.
        /// </summary>
        ICyAutoDwrClockM0S8BleEco BleEco { get; }
        CyAutoErr ConfigureBleEco(CyAutoDwrClockM0S8BleEcoInfo arg);
        ICyAutoDwrClockM0S8SrssEco SrssEco { get; }
        CyAutoErr ConfigureSrssEco(CyAutoDwrClockM0S8SrssEcoInfo arg);
        ICyAutoDwrClockM0S8Imo Imo { get; }
        CyAutoErr ConfigureImo(CyAutoDwrClockM0S8ImoInfo info);
        ICyAutoDwrClockM0S8ExtClk ExtClk { get; }
        CyAutoErr ConfigureExtClk(CyAutoDwrClockM0S8ExtClkInfo info);
        /// <summary>The (port, pin) pairs an external clock may come in on.</summary>
        IEnumerable<Tuple<int, int>> ValidExtClkPins { get; }
        /// <summary>
        /// The digital signals are reached by index, and GetDigSig and ConfigureDigSig take the
        /// same index.
        /// </summary>
        ICyAutoDwrClockM0S8DigSig GetDigSig(int index);
        CyAutoErr ConfigureDigSig(int index, CyAutoDwrClockM0S8DigSigInfo info);
        ICyAutoDwrClockM0S8PllDPllDirectSel DirectSel { get; }
        CyAutoErr ConfigureDirectSel(CyAutoDwrClockM0S8PllDPllDirectSelInfo info);
        ICyAutoDwrClockM0S8PllDPllDirectSel Pll0Sel { get; }
        CyAutoErr ConfigurePll0Sel(CyAutoDwrClockM0S8PllDPllDirectSelInfo info);
        ICyAutoDwrClockM0S8PllDPllDirectSel Pll1Sel { get; }
        CyAutoErr ConfigurePll1Sel(CyAutoDwrClockM0S8PllDPllDirectSelInfo info);
        ICyAutoDwrClockM0S8PllDPllDirectSel DPllSel { get; }
        CyAutoErr ConfigureDPllSel(CyAutoDwrClockM0S8PllDPllDirectSelInfo info);
        /// <summary>
        /// Pll0 and Pll1 share CyAutoDwrClockM0S8PllInfo, so the method called decides which PLL
        /// the info goes to.
        /// </summary>
        ICyAutoDwrClockM0S8Pll Pll0 { get; }
        ICyAutoDwrClockM0S8Pll Pll1 { get; }
        CyAutoErr ConfigurePll0(CyAutoDwrClockM0S8PllInfo info);
        CyAutoErr ConfigurePll1(CyAutoDwrClockM0S8PllInfo info);
        ICyAutoDwrClockM0S8HfClk HfClk { get; }
        CyAutoErr ConfigureHfClk(CyAutoDwrClockM0S8HfClkInfo info);
        /// <summary>
        /// These are the dividers offered for CyAutoDwrClockM0S8HfClkInfo.Divider.
        /// </summary>
        IEnumerable<uint> ValidHfClkDividers { get; }
        ICyAutoDwrClock SysClk { get; }
        CyAutoErr ConfigureSysClk(CyAutoDwrClockM0S8SysClkInfo info);
        ICyAutoDwrClock Ilo { get; }
        CyAutoErr ConfigureIlo(CyAutoDwrClockM0S8IloInfo info);
        ICyAutoDwrClockM0S8Wco Wco { get; }
        CyAutoErr ConfigureWco(CyAutoDwrClockM0S8WcoInfo info);
        ICyAutoDwrClockM0S8LfClk LfClk { get; }
        CyAutoErr ConfigureLfClk(CyAutoDwrClockM0S8LfClkInfo info);
        ICyAutoDwrClockM0S8WdtIsr WdtIsr { get; }
        CyAutoErr ConfigureWdtIsr(CyAutoDwrClockM0S8WdtIsrInfo info);
        ICyAutoDwrClockM0S8TimerSel TimerSel { get; }
        CyAutoErr ConfigureTimerSel(CyAutoDwrClockM0S8TimerSelInfo info);
        /// <summary>
        /// All four timers share CyAutoDwrClockM0S8TimerInfo, so the Configure method called
        /// decides which timer the info goes to.
        /// </summary>
        ICyAutoDwrClockM0S8Timer Timer0 { get; }
        ICyAutoDwrClockM0S8Timer Timer1 { get; }
        ICyAutoDwrClockM0S8Timer Timer2 { get; }
        ICyAutoDwrClockM0S8Timer TimerLite { get; }
        CyAutoErr ConfigureTimer0(CyAutoDwrClockM0S8TimerInfo arg);
        CyAutoErr ConfigureTimer1(CyAutoDwrClockM0S8TimerInfo arg);
        CyAutoErr ConfigureTimer2(CyAutoDwrClockM0S8TimerInfo arg);
        CyAutoErr ConfigureTimerLite(CyAutoDwrClockM0S8TimerInfo arg);
        ICyAutoDwrClockM0S8RtcSel RtcSel { get; }
        CyAutoErr ConfigureRtcSel(CyAutoDwrClockM0S8RtcSelInfo info);
    }

    // ---- MxS40 ----

    /// <summary>The MxS40 clocks a script reads and sets (paths, PLLs, high-frequency clocks and signals by index).</summary>
    public interface ICyAutoDwrCategoryClockMxS40 : ICyAutoDwrCategory
    {
        /// <summary>
        /// Unlike the other two families, the MxS40 methods take settings as separate parameters
        /// rather than Info classes.
        /// </summary>
        ICyAutoDwrClockMxS40Imo Imo { get; }
        CyAutoErr ConfigureImo(bool enabled, CyAutoDwrClockMxS40ImoTrim trim);
        ICyAutoDwrClockMxS40Eco Eco { get; }
        CyAutoErr ConfigureEco(bool enabled, double frequencyInMHz, double plusAccuracy, double minusAccuracy,
            CyAutoDwrClockAccuracyUnit accuracyUnit, int cLoad, int esr, int maxAmplitude);
        ICyAutoDwrClockMxS40ExtClk ExtClk { get; }
        IEnumerable<Tuple<int, int>> ValidExtClkPins { get; }
        CyAutoErr ConfigureExtClk(bool enabled, int portNumber, int portOffset, double frequency,
            CyAutoDwrClockFrequencyUnit frequencyUnit, double plusAccuracy, double minusAccuracy,
            CyAutoDwrClockAccuracyUnit accuracyUnit);
        ICyAutoDwrClock AltHf { get; }
        /// <summary>
        /// The alternate clocks take a Dictionary&lt;int, object&gt;, so neither the keys nor the
        /// types of the values are checked at compile time.
        /// </summary>
        CyAutoErr ConfigureAltHF(bool enabled, Dictionary<int, object> parameterValues);
        ICyAutoDwrClockMxS40Ilo Ilo { get; }
        CyAutoErr ConfigureIlo(bool enabled, bool runInHibernation);
        ICyAutoDwrClock Pilo { get; }
        CyAutoErr ConfigurePilo(bool enabled);
        ICyAutoDwrClockMxS40Wco Wco { get; }
        CyAutoErr ConfigureWco(bool enabled, double plusAccuracy, double minusAccuracy, CyAutoDwrClockAccuracyUnit accuracyUnit, bool bypass);
        ICyAutoDwrClock AltLf { get; }
        CyAutoErr ConfigureAltLf(bool enabled, Dictionary<int, object> parameterValues);
        /// <summary>
        /// GetDigSig takes the index alone, while ConfigureDigSig puts enabled first and the index
        /// second.
        /// </summary>
        ICyAutoDwrClockMxS40DigSig GetDigSig(int index);
        CyAutoErr ConfigureDigSig(bool enabled, int index, string signalName, double frequency,
            CyAutoDwrClockFrequencyUnit frequencyUnit, double plusAccuracyPercent, double minusAccuracyPercent);
        ICyAutoDwrClock PathMux(int index);
        /// <summary>
        /// A path multiplexer is set either from a CyAutoDwrClockMxS40Source member or from a clock
        /// handle the category gives.
        /// </summary>
        CyAutoErr ConfigurePathMux(int pathmuxIndex, CyAutoDwrClockMxS40Source sourceEnum);
        CyAutoErr ConfigurePathMux(int pathmuxIndex, ICyAutoDwrClock sourceClk);
        ICyAutoDwrClockMxS40Fll Fll { get; }
        /// <summary>
        /// The FLL is set either by a target frequency or by mult and divRef. Both overloads also
        /// take useDivOutput and lockTolerance.
        /// </summary>
        CyAutoErr ConfigureFll(bool enabled, double frequencyInMHz, bool useDivOutput, int lockTolerance);
        CyAutoErr ConfigureFll(bool enabled, int mult, int divRef, bool useDivOutput, int lockTolerance);
        ICyAutoDwrClockMxS40Pll Pll(int index);
        /// <summary>
        /// ConfigurePll takes enabled first and the index second, whereas ConfigureHfClk takes the
        /// index first. Swapping hfclkIndex and sourcePathIndex still compiles, because both are
        /// ints.
        /// </summary>
        CyAutoErr ConfigurePll(bool enabled, int index, double frequencyInMHz);
        CyAutoErr ConfigurePll(bool enabled, int index, int feedbackDiv, int referenceDiv, int outputDiv);
        ICyAutoDwrClock HfClk(int hfclkIndex);
        CyAutoErr ConfigureHfClk(int hfclkIndex, bool enabled, int sourcePathIndex, uint divider);
        ICyAutoDwrClock FastClk { get; }
        /// <summary>
        /// FastClk, PeriClk and SlowClk each take only a uint divider.
        /// </summary>
        CyAutoErr ConfigureFastClk(uint divider);
        ICyAutoDwrClock PeriClk { get; }
        CyAutoErr ConfigurePeriClk(uint divider);
        ICyAutoDwrClock SlowClk { get; }
        CyAutoErr ConfigureSlowClk(uint divider);
        ICyAutoDwrClockMxS40TimerClk TimerClk { get; }
        /// <summary>
        /// The timer clock takes a source handle and two dividers, hf0Div and timerDiv.
        /// </summary>
        CyAutoErr ConfigureTimerClk(bool enabled, ICyAutoDwrClock sourceClk, uint hf0Div, uint timerDiv);
        ICyAutoDwrClock SysTick { get; }
        CyAutoErr ConfigureSysTick(ICyAutoDwrClock sourceClk);
        ICyAutoDwrClock PumpClk { get; }
        CyAutoErr ConfigurePumpClk(ICyAutoDwrClock sourceClk, uint divider);
        ICyAutoDwrClock LfClk { get; }
        /// <summary>
        /// LfClk and BakClk, like the path multiplexers, accept either an enum member or a clock
        /// handle.
        /// </summary>
        CyAutoErr ConfigureLfClk(CyAutoDwrClockMxS40Source sourceEnum);
        CyAutoErr ConfigureLfClk(ICyAutoDwrClock sourceClk);
        ICyAutoDwrClock BakClk { get; }
        CyAutoErr ConfigureBakClk(CyAutoDwrClockMxS40Source sourceEnum);
        CyAutoErr ConfigureBakClk(ICyAutoDwrClock sourceClk);
    }
}
