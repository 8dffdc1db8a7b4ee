using System;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitterPSoC;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>The fitter front end's command line (CyDsOptions over 062's CyFitterOptions): the phases it runs and
    /// the arguments it hands synthesis and fitting (059's CyOptions).</summary>
    [Collection("serial")]
    public class P022_FrontEndOptionsTests : IDisposable
    {
        readonly CyApp m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);

        public void Dispose() { m_app.Dispose(); }

        [Fact]
        public void PhasesAreReadAndWhatFollowsTwoDashesGoesToSynthesis()
        {
            CyDsOptions o;
            Assert.True(CyDsOptions.Create(TextWriter.Null, new[] { "-.fdsstart=warp", "-.fdsstop=FITTER", "-.fdsskip=hdlgen,clean",
                "-p", "d.cyprj", "--", "-.fdspsoc4=arch.cysch", "-dCY8C4245" }, out o, false));
            Assert.Equal(SellaNiaPhase.WARP, o.StartPhase);
            Assert.Equal(SellaNiaPhase.FITTER, o.StopPhase);
            Assert.True(o.IsSkippedPhase(SellaNiaPhase.CLEAN) && !o.IsSkippedPhase(SellaNiaPhase.FITTER));

            Assert.False(CyDsOptions.Create(TextWriter.Null, new[] { "-.fdsskip=place", "-p", "d.cyprj" }, out o, false));
        }

        [Fact]
        public void SynthesisGetsTheProjectTheDeviceAndTheVerilogFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "p022_options");
            var prj = new LanlaToProjectPSoCExe(Path.Combine(dir, "Design01.cyprj")) { SelectedDevice = new P008_Device() };
            CyDsOptions o = CyDsOptions.CreateFromProject(prj, SellaNiaPhase.HDLGEN, SellaNiaPhase.CLEAN, new SellaNiaPhase[0],
                new[] { "-.fftnoverify" }, dir);
            Assert.Equal(new[] { "-.fftnoverify", "-ya", "-.fftprj=" + prj.CanonicalName, "-d", "CY8C4125",
                Path.Combine(dir, "Design01.v"), "-verilog" }, o.WarpFitOptions.WarpArguments);
            Assert.Equal("CY8C4125", o.WarpFitOptions.DeviceName);
            Assert.Equal(Path.Combine(dir, "Design01.rpt"), o.WarpFitOptions.ReportFileName);
            Assert.Equal(Path.Combine(dir, "Design01.vh2"), o.VH2File);

            o = CyDsOptions.CreateFromProject(prj, SellaNiaPhase.HDLGEN, SellaNiaPhase.CLEAN, new SellaNiaPhase[0], new[] { "-dOTHER" }, dir);
            Assert.Equal("OTHER", o.WarpFitOptions.DeviceName);
        }
    }
}
