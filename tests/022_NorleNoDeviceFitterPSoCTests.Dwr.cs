using System;
using System.Reflection;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using Xunit;

namespace NorleNo.Tests
{
    // Issue 19: the design-wide resource models' rules (the classes are internal: called as their callers call them).
    public class P022_ClockSupervisionTests
    {
        static readonly Type Solver = Type.GetType(
            "NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks.CyFreqCsvSolver, NorleNo.Device.FitterPSoC", true);

        static CyErr Solve(CyFrequency supervisor, double us, CyClkRange measured, out object data)
        {
            var args = new object[] { supervisor, us, measured, null };
            var err = (CyErr)Solver.GetMethod("Solve").Invoke(null, args);
            data = args[3];
            return err;
        }

        static uint Field(object data, string name)
        {
            return (uint)data.GetType().GetField(name).GetValue(data);
        }

        [Fact]
        public void CountsOfAWindowFollowTheSupervisorAndTheMeasuredClocksTolerance()
        {
            // 8 MHz supervises 10 MHz -3%/+3% over 33 us: 264 supervisor cycles, 9.7 MHz * 33 us = 320.1 pulses
            // at the slowest (truncated), 10.3 MHz * 33 us = 339.9 at the fastest (rounded up).
            var measured = new CyClkRange(new CyFrequency(10, CyFrequency.MHZ_UNIT).ToPeriodfs(), 3, 3);
            CyErr err = Solve(new CyFrequency(8, CyFrequency.MHZ_UNIT), 33, measured, out object data);
            Assert.True(err.IsOk, err.Message);
            Assert.Equal(264u, Field(data, "SupervisingClkCycles"));
            Assert.Equal(320u, Field(data, "MeasuredClkPulseCountLower"));
            Assert.Equal(340u, Field(data, "MeasuredClkPulseCountUpper"));
        }

        [Fact]
        public void AWindowPastSixteenBitsOrATooNarrowToleranceIsRefused()
        {
            var measured = new CyClkRange(new CyFrequency(10, CyFrequency.MHZ_UNIT).ToPeriodfs(), 3, 3);
            CyErr err = Solve(new CyFrequency(8, CyFrequency.MHZ_UNIT), 10000, measured, out object data);
            Assert.False(err.IsOk);
            Assert.Null(data);
            Assert.Contains("allowable maximum 8191.875", err.Message);

            var narrow = new CyClkRange(new CyFrequency(10, CyFrequency.MHZ_UNIT).ToPeriodfs(), 0.01, 0.01);
            err = Solve(new CyFrequency(8, CyFrequency.MHZ_UNIT), 33, narrow, out data);
            Assert.False(err.IsOk);
            Assert.Contains("is too small to be measured", err.Message);
        }
    }
}
