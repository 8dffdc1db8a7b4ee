using System;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitterPSoC;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The plug-ins the fitter and the parcel maker start (SellaNia.LoadPlugins): the project factory among them loads
    /// the ids the fitter's data report names projects by, from the application's data folder.
    /// </summary>
    [Collection("serial")]
    public class P022_PluginTests : IDisposable
    {
        readonly CyApp m_app;
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "p022plugins");

        public P022_PluginTests()
        {
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            if (Directory.Exists(m_dir))
            {
                Directory.Delete(m_dir, true);
            }
            Directory.CreateDirectory(m_dir);
            m_app = CyApp.CreateConsoleUnattendedApp(new[] { "-.appdatapath", m_dir });
        }

        System.Collections.Generic.IList<NorleNo.Framework.ICyPlugin> m_plugins = new NorleNo.Framework.ICyPlugin[0];

        public void Dispose()
        {
            // The fitter's plug-in registers its families' resource factories for the whole process: closed, it takes them back.
            NorleNo.Framework.CyPlugin.ClosePlugins(m_plugins);
            m_app.Dispose();
        }

        [Fact]
        public void AProjectKeepsItsIdAndAMalformedIdsFileIsRefused()
        {
            Guid known = Guid.NewGuid();
            string listed = Path.Combine(m_dir, "a", "a.cyprj"), unlisted = Path.Combine(m_dir, "b", "b.cyprj");
            string idsFile = Path.Combine(CyApp.AppDataPath, "project_ids.txt");
            File.WriteAllText(idsFile, known + " " + listed + Environment.NewLine);

            m_plugins = SellaNia.LoadPlugins();
            Assert.Equal(known, new LanlaToProjectPSoCExe(listed).DataReporterProjectID);
            Guid fresh = new LanlaToProjectPSoCExe(unlisted).DataReporterProjectID;
            Assert.NotEqual(known, fresh);

            // The next start reads the new project's id back.
            LanlaToPrjFactory factory = LanlaToPrjFactory.GetAppPlugin();
            Assert.True(factory.LoadProjectIdsFile("project_ids.txt").IsOk);
            Assert.Equal(fresh, new LanlaToProjectPSoCExe(unlisted).DataReporterProjectID);

            File.AppendAllText(idsFile, "not-an-id " + listed + Environment.NewLine);
            Assert.True(factory.LoadProjectIdsFile("project_ids.txt").IsNotOk);
        }
    }
}
