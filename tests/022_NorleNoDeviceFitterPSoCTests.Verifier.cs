/*
 * Checks that the verifier's option object reads its switches from parsed fitter options and that
 * its static signal filter selects signals from the comma-separated switch. The filter is static,
 * so the test re-initialises it from switch-free options afterwards; the class runs in the serial
 * collection.
 */
using System;
using System.Reflection;
using NorleNo.Common.Db.DeviceDb.Arch;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The bitstream verifier's switches, read from the fitter's command line as the verify phase reads
    /// them (CyPkBVOptions over the fitter's own options), and its signal filter.
    /// </summary>
    [Collection("serial")]
    public class P022_VerifierOptionsTests
    {
        static Type T(string name)
        {
            return Type.GetType("NorleNo.Device.FitterPSoC.Common.BitStreamVerifier." + name + ", NorleNo.Device.FitterPSoC", true);
        }

        static bool Flag(object o, string name)
        {
            return (bool)o.GetType().GetProperty(name).GetValue(o);
        }

        [Fact]
        public void TheVerifySwitchesAndTheSignalFilterComeFromTheCommandLine()
        {
            // Without any verifier switches, both flags stay false.
            var plain = new CyOptions(new[] { "-dCY8C4245AXI-483", "design.vh2" }, null, null);
            object opts = Activator.CreateInstance(T("CyPkBVOptions"), plain);
            Assert.False(Flag(opts, "IsDisableVerification"));
            Assert.False(Flag(opts, "IsFailOnVerificationError"));

            var set = new CyOptions(new[] { "design.vh2", "-.fftnoverify", "-.fftbvfailonerr", "-.fftbvsigf=clk_a, Net_12" }, null, null);
            opts = Activator.CreateInstance(T("CyPkBVOptions"), set);
            Assert.True(Flag(opts, "IsDisableVerification"));
            Assert.True(Flag(opts, "IsFailOnVerificationError"));
            // Only fail-on-verification-error was asked for, so the internal-error flag stays
            // unset.
            Assert.False(Flag(opts, "IsFailOnInternalError"));

            Type filter = T("CyPkBVFilter");
            MethodInfo init = filter.GetMethod("Initialize");
            MethodInfo selected = filter.GetMethod("IsSignalSelected", new[] { typeof(string) });
            try
            {
                init.Invoke(null, new object[] { set });
                Assert.True((bool)selected.Invoke(null, new object[] { "Net_12" }));
                // The list "clk_a, Net_12" has a space after its comma, yet both names match, so
                // the entries are trimmed.
                Assert.True((bool)selected.Invoke(null, new object[] { "clk_a" }));
                Assert.False((bool)selected.Invoke(null, new object[] { "Net_13" }));
            }
            finally
            {
                // Restores the shared static filter even when an assertion fails.
                init.Invoke(null, new object[] { plain });
            }
            // With no filter set, every signal is selected.
            Assert.True((bool)selected.Invoke(null, new object[] { "Net_13" }));
        }
    }
}
