// Written from their callers (part 022's clock automation): the design-wide clocks as the automation interface
// hands them out, each family's clocks with the settings the fitter's automation classes give, and the units and
// domains the clock automation takes. Only the members the callers use.
using System;

namespace NorleNo.CyAutomation
{
    /// <summary>An argument object handed across the automation boundary: it lives as long as the host keeps it.</summary>
    public abstract class CyAutoMarshalByRefObject : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>The unit an accuracy is given in.</summary>
    public enum CyAutoDwrClockAccuracyUnit
    {
        Percent,
        PPM,
    }

    /// <summary>The unit a frequency is given in (the power of ten of hertz, as the clocks store it).</summary>
    public enum CyAutoDwrClockFrequencyUnit
    {
        Hz = 0,
        kHz = 3,
        MHz = 6,
    }

    /// <summary>The clock domains a design-wide clock may drive (one bit each).</summary>
    [Flags]
    public enum CyAutoDwrClockDomains
    {
        None = 0,
        Digital = 1,
        Analog = 2,
    }

    /// <summary>The sources of an MxS40 clock path.</summary>
    public enum CyAutoDwrClockMxS40Source
    {
        Imo, ExtClk, Eco, AltHf, DigSig0, DigSig1, DigSig2, DigSig3, DigSig4, DigSig5, DigSig6, DigSig7, DigSig8,
        DigSig9, DigSig10, DigSig11, DigSig12, DigSig13, DigSig14, DigSig15, Ilo, Wco, AltLf, Pilo,
    }

    /// <summary>What the automatic PLL solver favours.</summary>
    public enum CyAutoPLLSolverOptimization
    {
        MinPower,
        MinJitter,
    }

    /// <summary>What the MxS40 IMO is trimmed from: unknown, the internal oscillator or the watch crystal.</summary>
    public enum CyAutoDwrClockMxS40ImoTrim
    {
        CyAutoDwrClockMxS40ImoTrim_Undefined,
        CyAutoDwrClockMxS40ImoTrim_Internal,
        CyAutoDwrClockMxS40ImoTrim_External,
    }

    public interface ICyAutoDwrClockM0S8BleEco : ICyAutoDwrClock
    {
        uint CapacitanceTrimIn { get; }
        uint CapacitanceTrimOut { get; }
    }

    public interface ICyAutoDwrClockM0S8DigSig : ICyAutoDwrClock
    {
    }

    public interface ICyAutoDwrClockM0S8ExtClk : ICyAutoDwrClock
    {
        int PortNumber { get; }
        int PortOffset { get; }
    }

    public interface ICyAutoDwrClockM0S8Pll : ICyAutoDwrClock
    {
        int P { get; }
        int Q { get; }
        bool PQEnteredManually { get; }
    }

    public interface ICyAutoDwrClockM0S8SrssEco : ICyAutoDwrClock
    {
        int DriveLevel { get; }
        int ESR { get; }
        int LoadCapacitance { get; }
    }

    public interface ICyAutoDwrClockM0S8Wco : ICyAutoDwrClock
    {
        bool HighPower { get; }
    }

    public interface ICyAutoDwrClockM0S8WdtIsr : ICyAutoDwrClock
    {
        bool GenerateIsr { get; }
    }

    public interface ICyAutoDwrClockMxS40DigSig : ICyAutoDwrClock
    {
    }

    public interface ICyAutoDwrClockMxS40Eco : ICyAutoDwrClock
    {
        int CLoad { get; }
        int Esr { get; }
        int DriveLevel { get; }
    }

    public interface ICyAutoDwrClockMxS40ExtClk : ICyAutoDwrClock
    {
        int PortNumber { get; }
        int PortOffset { get; }
    }

    public interface ICyAutoDwrClockMxS40Fll : ICyAutoDwrClock
    {
        int Mult { get; }
        int DivReference { get; }
        bool UseDivOutput { get; }
        int LockTolerance { get; }
        bool DividersSetManually { get; }
    }

    public interface ICyAutoDwrClockMxS40Ilo : ICyAutoDwrClock
    {
        bool RunInHibernation { get; }
    }

    public interface ICyAutoDwrClockMxS40Imo : ICyAutoDwrClock
    {
        CyAutoDwrClockMxS40ImoTrim TrimmedWith { get; }
    }

    public interface ICyAutoDwrClockMxS40Pll : ICyAutoDwrClock
    {
        int FeedbackDiv { get; }
        int ReferenceDiv { get; }
        int OutputDiv { get; }
        bool LowFrequency { get; }
        bool DividersSetManually { get; }
        CyAutoPLLSolverOptimization Optimization { get; }
    }

    public interface ICyAutoDwrClockMxS40TimerClk : ICyAutoDwrClock
    {
        uint HF0Div { get; }
        uint TimerDiv { get; }
    }

    public interface ICyAutoDwrClockMxS40Wco : ICyAutoDwrClock
    {
        bool Bypass { get; }
    }

    public interface ICyAutoDwrClockP35Bus : ICyAutoDwrClock
    {
    }

    public interface ICyAutoDwrClockP35DigSig : ICyAutoDwrClock
    {
    }

    public interface ICyAutoDwrClockP35Ilo : ICyAutoDwrClock
    {
    }

    public interface ICyAutoDwrClockP35Imo : ICyAutoDwrClock
    {
    }

    public interface ICyAutoDwrClockP35Master : ICyAutoDwrClock
    {
    }

    public interface ICyAutoDwrClockP35Pll : ICyAutoDwrClock
    {
    }

    public interface ICyAutoDwrClockP35Usb : ICyAutoDwrClock
    {
        bool Imo2xInUse { get; }
    }

    public interface ICyAutoDwrClockP35Xtal : ICyAutoDwrClock
    {
        bool EnableAutomaticGainControl { get; }
        bool EnableFaultRecovery { get; }
        bool UseCustomReferenceLevel { get; }
        byte CustomReferenceFeedback { get; }
        byte CustomReferenceWatchdog { get; }
        byte ActualReferenceFeedback { get; }
        byte ActualReferenceWatchdog { get; }
        bool HaltOnEcoStartupError { get; }
        bool UseOscillatorVoltPumps { get; }
        double LoadCapacitance { get; }
        double ShuntCapacitance { get; }
        bool UseCustomAmplifierGain { get; }
        byte CustomAmplifierGain { get; }
        byte ActualAmplifierGain { get; }
        bool UseCustomTimeout { get; }
        UInt32 CustomTimeout { get; }
        UInt32 ActualTimeout { get; }
    }

    public interface ICyAutoDwrClockP35Xtal32kHz : ICyAutoDwrClock
    {
    }
}
