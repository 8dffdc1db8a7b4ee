using System;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Common.ProjMgmt.Library;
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

        /// <summary>
        /// The code-sharing check on a component's own word: BLE_v3_10's customizer says whether its instance exports
        /// its code; exporting from a standard project (no bootloader) is reported (M0118) with the instance's name.
        /// The catalog's one device gives the customizer its device query (the rule asks only whether it is a PSoC 3).
        /// </summary>
        [Fact]
        public void AComponentExportingSharedCodeFromAStandardProjectIsReported()
        {
            var project = new LanlaToProjectPSoCExe(Path.Combine(m_dir, "p.cyprj"))
            {
                SelectedDevice = CyDcPlugin.GetAppPlugin().DeviceCatalog.GetDevice("FM0+_S6E1A1"),
            };
            var top = new CySchematic("Top", project, Path.Combine(m_dir, "Top.cysch"));
            CyComponentMaster master = project.Library.GetComponentMaster("BLE_v3_10", null);
            CyInst ble = CyInst.Create(master, CyInst.CreateSymbol(master, project), top, new CyEditorInstBindContext(top));
            top.InsertInst(ble);
            var mgr = new CyDWRMgr();
            mgr.UpdateSelectedDevice(project.SelectedDevice);
            var model = (CyResourceModel)Activator.CreateInstance(DrcModel, mgr, (NorleNoFramework)null);
            Func<CyFullDesign> elaborate = () =>
            {
                var design = new CyFullDesign();
                CyErr err = design.ElaborateForUnitTest(top);
                Assert.True(err.IsOk, err.Message);
                return design;
            };

            model.ReloadDesign(elaborate());
            Assert.Empty(model.NoticeSet.Msgs);   // no sharing

            Assert.True(ble.SetParamExpr("SharingMode", "ExportSharing").IsOk);
            Assert.True(ble.pvt_CompletedParamEdits(true).IsOk);
            model.ReloadDesign(elaborate());
            CyStsMsg msg = Assert.Single(model.NoticeSet.Msgs);
            Assert.Equal("M0118", msg.MsgId);
            Assert.Contains("Exporting components are: BLE_1.", msg.MsgSummary);
        }

        class Lines : CyStsMsgDisp
        {
            public readonly System.Collections.Generic.List<string> Written = new System.Collections.Generic.List<string>();
            public override CyDialogResult DisplayMsg(CyStsMsgMgr mgr, string module, CyStsMsg msg, string summary, string desc) { return CyDialogResult.OK; }
            public override void Write(string msg, CyStsMsgLevel level) { Written.Add(msg); }
        }

        [Fact]
        public void PSoC35ConversionMessagesArePrintedOnceOnTheNextReloadAndMarkTheProjectModified()
        {
            var project = new LanlaToProjectPSoCExe(Path.Combine(m_dir, "p.cyprj")) { SelectedDevice = new P022_MxS40Device() };
            var design = new CyFullDesign();
            CyErr err = design.ElaborateForUnitTest(new CySchematic("Top", project, Path.Combine(m_dir, "Top.cysch")));
            Assert.True(err.IsOk, err.Message);
            var mgr = new CyDWRMgr();
            mgr.UpdateSelectedDevice(project.SelectedDevice);
            Type p35 = Type.GetType("NorleNo.Device.FitterPSoC.P35.DesignWideResources.DRC.CyP35DRCModel, NorleNo.Device.FitterPSoC", true);
            var model = (CyResourceModel)Activator.CreateInstance(p35, mgr, (NorleNoFramework)null);
            var append = p35.GetInterfaces().Single(i => i.Name == "ICyPSoCConversionNotifier").GetMethod("AppendToConverstionMessage");
            var lines = new Lines();
            CyApp.CurrentMsgMgr.AddUnattenedDisplay(lines);

            // Queued until the next reload; only the last call's flag counts.
            append.Invoke(model, new object[] { "Converted clock A", true });
            append.Invoke(model, new object[] { "Converted clock B", false });
            Assert.Empty(lines.Written.Where(l => l.StartsWith("Converted")));
            model.ReloadDesign(design);
            Assert.Equal(new[] { "Converted clock A", "Converted clock B" },
                lines.Written.Where(l => l.StartsWith("Converted")).Select(l => l.Trim()).ToArray());
            Assert.False(mgr.IsModified);

            // Printed once: the next reload writes nothing again; a marking call sets the project modified.
            append.Invoke(model, new object[] { "Converted pin C", true });
            model.ReloadDesign(design);
            Assert.Equal(new[] { "Converted clock A", "Converted clock B", "Converted pin C" },
                lines.Written.Where(l => l.StartsWith("Converted")).Select(l => l.Trim()).ToArray());
            Assert.True(mgr.IsModified);
        }
    }
}
