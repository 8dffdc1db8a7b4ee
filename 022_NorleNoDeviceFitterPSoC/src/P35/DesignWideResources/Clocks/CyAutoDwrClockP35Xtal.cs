/*
 * Exposes a crystal clock's settings through the ICyAutoDwrClockP35Xtal interface. Each explicitly
 * implemented getter re-fetches the clock info, casts it to CyClockInfoXTAL, and reads one
 * property. That read runs inside a delegate handed to SafeCallCustom with the property's return
 * type. The values are read-only here; nothing in this class writes to the info.
 */
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Framework;
using System;
using NorleNo.CyAutomation;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    class CyAutoDwrClockP35Xtal : CyAutoDwrClock, ICyAutoDwrClockP35Xtal
    {
        #region Constructor

        public CyAutoDwrClockP35Xtal(NorleNoFramework fwk, CyP35ClockModel model, CyClockInfoXTAL info)
            : base(fwk, model, info)
        {
        }

        #endregion

        protected CyClockInfoXTAL GetClockInfoXtal()
        {
            // The as-cast gives null when the base info is another type. A delegate below would
            // then throw a NullReferenceException inside the call passed to SafeCallCustom.
            return GetClockInfo() as CyClockInfoXTAL;
        }

        #region ICyAutoClockP35Xtal interface

        bool ICyAutoDwrClockP35Xtal.EnableAutomaticGainControl
        {
            // The info is fetched again on every read, so each getter sees the current state
            // rather than a cached copy.
            get { return SafeCallCustom<bool>(delegate { var ciXtal = GetClockInfoXtal(); return ciXtal.EnableAutomaticGainControl; }); }
        }

        bool ICyAutoDwrClockP35Xtal.EnableFaultRecovery
        {
            get { return SafeCallCustom<bool>(delegate { var ciXtal = GetClockInfoXtal(); return ciXtal.EnableFaultRecovery; }); }
        }

        bool ICyAutoDwrClockP35Xtal.UseCustomReferenceLevel
        {
            // The singular interface name maps to the info's UseCustomReferenceLevels.
            get { return SafeCallCustom<bool>(delegate { var ciXtal = GetClockInfoXtal(); return ciXtal.UseCustomReferenceLevels; }); }
        }

        byte ICyAutoDwrClockP35Xtal.CustomReferenceFeedback
        {
            // The Custom properties return the user-set levels, while the matching Actual
            // properties read the info's separate Actual fields.
            get { return SafeCallCustom<byte>(delegate { var ciXtal = GetClockInfoXtal(); return ciXtal.CustomFeedbackReferenceLevel; }); }
        }

        byte ICyAutoDwrClockP35Xtal.CustomReferenceWatchdog
        {
            get { return SafeCallCustom<byte>(delegate { var ciXtal = GetClockInfoXtal(); return ciXtal.CustomWatchdogReferenceLevel; }); }
        }

        byte ICyAutoDwrClockP35Xtal.ActualReferenceFeedback
        {
            get { return SafeCallCustom<byte>(delegate { var ciXtal = GetClockInfoXtal(); return ciXtal.ActualFeedbackReferenceLevel; }); }
        }

        byte ICyAutoDwrClockP35Xtal.ActualReferenceWatchdog
        {
            get { return SafeCallCustom<byte>(delegate { var ciXtal = GetClockInfoXtal(); return ciXtal.ActualWatchdogReferenceLevel; }); }
        }

        bool ICyAutoDwrClockP35Xtal.HaltOnEcoStartupError
        {
            // The interface name differs from the info's HaltOnXTALStartupError, which is the
            // value returned.
            get { return SafeCallCustom<bool>(delegate { var ciXtal = GetClockInfoXtal(); return ciXtal.HaltOnXTALStartupError; }); }
        }

        bool ICyAutoDwrClockP35Xtal.UseOscillatorVoltPumps
        {
            get { return SafeCallCustom<bool>(delegate { var ciXtal = GetClockInfoXtal(); return ciXtal.EnableOscillatorVoltagePumps; }); }
        }

        double ICyAutoDwrClockP35Xtal.LoadCapacitance
        {
            // The value from LoadCapacitancePF is returned unchanged, with no unit conversion
            // here; ShuntCapacitance reads ShuntCapacitancePF the same way.
            get { return SafeCallCustom<double>(delegate { var ciXtal = GetClockInfoXtal(); return ciXtal.LoadCapacitancePF; }); }
        }

        double ICyAutoDwrClockP35Xtal.ShuntCapacitance
        {
            get { return SafeCallCustom<double>(delegate { var ciXtal = GetClockInfoXtal(); return ciXtal.ShuntCapacitancePF; }); }
        }

        bool ICyAutoDwrClockP35Xtal.UseCustomAmplifierGain
        {
            // The amplifier-gain properties map to the info's UseCustomAMPIADJ, CustomAMPIADJ and
            // ActualAMPIADJ.
            get { return SafeCallCustom<bool>(delegate { var ciXtal = GetClockInfoXtal(); return ciXtal.UseCustomAMPIADJ; }); }
        }

        byte ICyAutoDwrClockP35Xtal.CustomAmplifierGain
        {
            get { return SafeCallCustom<byte>(delegate { var ciXtal = GetClockInfoXtal(); return ciXtal.CustomAMPIADJ; }); }
        }

        byte ICyAutoDwrClockP35Xtal.ActualAmplifierGain
        {
            get { return SafeCallCustom<byte>(delegate { var ciXtal = GetClockInfoXtal(); return ciXtal.ActualAMPIADJ; }); }
        }

        bool ICyAutoDwrClockP35Xtal.UseCustomTimeout
        {
            get { return SafeCallCustom<bool>(delegate { var ciXtal = GetClockInfoXtal(); return ciXtal.UseCustomStabilizationTimeout; }); }
        }

        UInt32 ICyAutoDwrClockP35Xtal.CustomTimeout
        {
            // The timeout properties return the info's stabilization-time fields unchanged, read
            // in the unit their names carry.
            get { return SafeCallCustom<UInt32>(delegate { var ciXtal = GetClockInfoXtal(); return ciXtal.CustomStabilizationTimeUs; }); }
        }

        UInt32 ICyAutoDwrClockP35Xtal.ActualTimeout
        {
            get { return SafeCallCustom<UInt32>(delegate { var ciXtal = GetClockInfoXtal(); return ciXtal.ActualStabilizationTimeUs; }); }
        }
        #endregion
    }
}
