/*
 * Bundles one mapper clock with the signals it drives (fixed-function signals keyed by an integer,
 * one digital and one analog signal) and a flag for alignment use. Lists of these form the clock
 * chain passed to AssignClock.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapper;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    internal class CyM0S8ClockSignalInfo
    {
        public readonly CyMapperClockInfo ClockInfo;
        public readonly CyDictionary<int, CySignal> FixedFunctionSignals;
        public readonly CySignal DigitalSignal;
        public readonly CySignal AnalogSignal;
        public readonly bool IsUsedForAlignment;

        /// <summary>
        /// Stores each argument as given, with no null checks or copying, and every field is
        /// readonly.
        /// </summary>
        public CyM0S8ClockSignalInfo(CyMapperClockInfo clk, CyDictionary<int,CySignal> ffSigs, CySignal digitalSig, CySignal analogSig, bool isUsedForAlignment)
        {
            ClockInfo = clk;
            FixedFunctionSignals = ffSigs;
            DigitalSignal = digitalSig;
            AnalogSignal = analogSig;
            IsUsedForAlignment = isUsedForAlignment;
        }
    }
}
