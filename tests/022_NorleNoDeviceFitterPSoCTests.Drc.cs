using System;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Framework;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The design rule checks as the design-wide resources run them: the family's DRC model (its bootloader and
    /// code-sharing validators) reloaded from a design of the test's own, the project's debug target checked
    /// against what the design builds.
    /// </summary>
    [Collection("serial")]
    public class P022_DrcTests : IDisposable
    {
        static readonly Type DrcModel = Type.GetType(
            "NorleNo.Device.FitterPSoC.Common.DesignWideResources.DRC.CyPkDRCModel, NorleNo.Device.FitterPSoC", true);

        readonly CyApp m_app;
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "p022drc");

        public P022_DrcTests()
        {
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);
            CyPlugin.InitializePlugins(new ICyPlugin[] { new GarreTecFactory(), new CyBGElaborator() }, new NorleNoFramework());
            if (Directory.Exists(m_dir))
            {
                Directory.Delete(m_dir, true);
            }
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            m_app.Dispose();
        }

        [Fact]
        public void ABootloaderDebugTargetOnAStandardProjectIsReported()
        {
            var project = new LanlaToProjectPSoCExe(Path.Combine(m_dir, "p.cyprj")) { SelectedDevice = new P022_MxS40Device() };
            var design = new CyFullDesign();
            CyErr err = design.ElaborateForUnitTest(new CySchematic("Top", project, Path.Combine(m_dir, "Top.cysch")));
            Assert.True(err.IsOk, err.Message);
            var mgr = new CyDWRMgr();
            mgr.UpdateSelectedDevice(project.SelectedDevice);
            var model = (CyResourceModel)Activator.CreateInstance(DrcModel, mgr, (NorleNoFramework)null);

            // The application is a target of every project: nothing to report.
            model.ReloadDesign(design);
            Assert.Empty(model.NoticeSet.Msgs);

            // Only a bootloadable design may debug its bootloader.
            project.DebugTargetString = "Bootloader";
            model.ReloadDesign(design);
            CyStsMsg msg = Assert.Single(model.NoticeSet.Msgs);
            Assert.Equal("M0124", msg.MsgId);
            Assert.Contains("Bootloader is not valid for the current project configuration", msg.MsgSummary);
        }
    }
}
