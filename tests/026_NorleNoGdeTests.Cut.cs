using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Framework;
using NorleNo.Gde.Common;
using NorleNo.Gde.Common.Properties;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The component update tool as the IDE runs it (Project > Update Components... of the GDE plug-in) on an open
    /// workspace whose project's schematic holds an instance of gen_v1_0, the project's folder defining gen_v1_0
    /// and gen_v2_0: the wizard lists the instance with the newer version chosen, Next shows the pending update,
    /// Finish moves the instance to gen_v2_0 in its file and logs it. With the newest version placed, the summary
    /// says that nothing was chosen for update.
    /// </summary>
    [Collection("serial")]
    public class P026_ComponentUpdateTests : IDisposable
    {
        private readonly CyApp m_app;
        private readonly NorleNoFramework m_framework = new NorleNoFramework();
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "p026-cut-" + Guid.NewGuid().ToString("N"));

        public P026_ComponentUpdateTests()
        {
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);
            CyPlugin.InitializePlugins(new ICyPlugin[] { new LanlaToPrjFactory(), new GarreTecFactory(), new CyBGElaborator(), new ValleRixPlugin() }, m_framework);
            Directory.CreateDirectory(m_dir);
            foreach (string comp in new[] { "gen_v1_0", "gen_v2_0" })
            {
                File.WriteAllText(Path.Combine(m_dir, comp + ".cycomp"),
                    "<component name='" + comp + "' implementation='API'><terminal name='y' direction='output'/></component>");
            }
        }

        public void Dispose()
        {
            CallaLio.GetAppPlugin().CurrentWrkspc = null;
            m_app.Dispose();
            Directory.Delete(m_dir, true);
        }

        private string Top { get { return Path.Combine(m_dir, "Top.cysch"); } }

        /// <summary>A workspace with one project whose schematic has an instance of the component, opened as the IDE opens it.</summary>
        private void OpenWorkspaceWith(string compName)
        {
            var project = new LanlaToProjectPSoCExe(Path.Combine(m_dir, "p.cyprj"));
            var top = new CySchematic("Top", project, Top);
            CyComponentMaster master = project.Library.GetComponentMaster(compName, null);
            top.InsertInst(CyInst.Create(master, CyInst.CreateSymbol(master, project), top, new CyEditorInstBindContext(top)));
            CyErr err;
            Assert.True(top.Save(Top, true, out err), err == null ? null : err.Message);
            project.AddPath(Top);
            var wrkspc = new LanlaToWrkspc(Path.Combine(m_dir, "w.cywrk"));
            Assert.True(wrkspc.AddProject(project).IsOk);
            Assert.True(wrkspc.Save().IsOk);
            CallaLio.GetAppPlugin().OpenItem(wrkspc.VirtualName);
        }

        /// <summary>Runs Update Components...; the user reads the first page, goes Next, unticks the archive and clicks Finish.</summary>
        private void RunTool(Action<Form> onFirstPage, Action<Form> onSummary)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == "Component Update Tool");
                if (form != null)
                {
                    timer.Stop();
                    onFirstPage(form);
                    Button("&Next >", form).PerformClick();
                    onSummary(form);
                    All(form).OfType<CheckBox>().Single(c => c.Text.StartsWith("Create workspace archive")).Checked = false;
                    Button("&Finish", form).PerformClick();
                }
            };
            timer.Start();
            Assert.True(m_framework.RaiseCommand(ValleRixPlugin.UpdateComponentsId));
            timer.Dispose();
        }

        private static Button Button(string text, Form form)
        {
            return All(form).OfType<Button>().Single(b => b.Text == text);
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        private static bool Says(Form form, string text)
        {
            return All(form).OfType<Label>().Any(l => l.Visible && l.Text == text);
        }

        [Fact]
        public void AnOlderInstanceIsListedAndUpdatedInItsSchematic()
        {
            OpenWorkspaceWith("gen_v1_0");
            RunTool(
                first => Assert.True(Says(first, ValleRixResource.CyCutUi_WelcomeMessage)),
                summary => Assert.False(Says(summary, "No components have been chosen for update.")));

            CySchematic saved = (CySchematic)CySsModel.Load(Top, out byte[] multiModel, out bool outOfDate, out CyErr err);
            Assert.Equal("gen_v2_0", saved.Insts.Single().ComponentName);
            string log = File.ReadAllText(Path.Combine(m_dir, ValleRixResource.UpdateLogName));
            Assert.Contains("gen_v1_0_1 [v1.0] to [v2.0]", log);
        }

        [Fact]
        public void WithTheNewestVersionPlacedNothingIsChosenForUpdate()
        {
            OpenWorkspaceWith("gen_v2_0");
            DateTime written = File.GetLastWriteTimeUtc(Top);
            RunTool(
                first => Assert.False(Says(first, ValleRixResource.CyCutUi_WelcomeMessage)),
                summary => Assert.True(Says(summary, "No components have been chosen for update.")));
            Assert.Equal(written, File.GetLastWriteTimeUtc(Top));
        }
    }
}
