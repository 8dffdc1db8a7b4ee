/*
 * Extends ICyClockInfoQuery with read-only XTAL settings: flags for fault recovery, gain control,
 * voltage pumps and halting on a startup error, a stabilization time in microseconds, and three
 * byte levels.
 */
using NorleNo.Device.FitLib.DesignWideResources.Clocks;


namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
	public interface ICyXTALQuery : ICyClockInfoQuery
	{
		bool EnableFaultRecovery { get; }
		bool EnableAutomaticGainControl { get; }
		bool EnableOscillatorVoltagePumps { get; }
		uint ActualStabilizationTimeUs { get; }
		bool HaltOnXTALStartupError { get; }
		byte ActualWatchdogReferenceLevel { get; }
		byte ActualFeedbackReferenceLevel { get; }
		byte ActualAMPIADJ { get; }
	}
}
