using System;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Framework;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// Elaboration of a design of the test's own: a project whose folder holds its components'
    /// definitions, a top schematic with instances of them; CyFullDesign elaborates and flattens it.
    /// </summary>
    [Collection("serial")]
    public class P008_ElabTests : IDisposable
    {
        private readonly CyApp m_app;
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "p008elab");
        private readonly LanlaToProjectPSoCExe m_project;
        private readonly CySchematic m_top;

        public P008_ElabTests()
        {
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);
            CyPlugin.InitializePlugins(new ICyPlugin[] { new GarreTecFactory(), new CyBGElaborator() }, new NorleNoFramework());
            if (Directory.Exists(m_dir))
            {
                Directory.Delete(m_dir, true);
            }
            Directory.CreateDirectory(m_dir);
            File.WriteAllText(Path.Combine(m_dir, "gen_v1_0.cycomp"),
                "<component name='gen_v1_0' implementation='API'><terminal name='y' direction='output'/></component>");
            File.WriteAllText(Path.Combine(m_dir, "sink_v1_0.cycomp"),
                "<component name='sink_v1_0' implementation='API'><terminal name='a' direction='input'/></component>");
            m_project = new LanlaToProjectPSoCExe(Path.Combine(m_dir, "p.cyprj"));
            m_top = new CySchematic("Top", m_project, Path.Combine(m_dir, "Top.cysch"));
        }

        public void Dispose()
        {
            m_app.Dispose();
        }

        private CyInst Place(string compName)
        {
            CyComponentMaster master = m_project.Library.GetComponentMaster(compName, null);
            var ctx = new CyEditorInstBindContext(m_top);
            CyInst inst = CyInst.Create(master, CyInst.CreateSymbol(master, m_project), m_top, ctx);
            m_top.InsertInst(inst);
            return inst;
        }

        /// <summary>An instance of a component the project's libraries lack: a design notice, and the elaboration goes on.</summary>
        [Fact]
        public void AnUnknownComponentIsANoticeOfItsSchematic()
        {
            Place("gen_v1_0");
            File.Delete(Path.Combine(m_dir, "gen_v1_0.cycomp"));
            var design = new CyFullDesign();
            CyErr err = design.ElaborateForUnitTest(m_top);

            Assert.True(err.IsOk);
            Assert.Contains(design.ElabRoot.NoticeSet.Msgs, m => m.MsgText.Contains("unable to find the component 'gen_v1_0'"));
        }
    }
}
