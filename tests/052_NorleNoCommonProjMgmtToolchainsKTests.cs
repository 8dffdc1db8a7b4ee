using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ActiproSoftware.ComponentModel;
using ActiproSoftware.UIStudio.Bar;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.ProjMgmt.Toolchains;
using NorleNo.Common.ProjMgmt.Toolchains.KeilPk51;
using NorleNo.Framework;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The Keil PK51 plug-in: at start-up it asks cykeillic whether Keil is registered (under the licence
    /// stand-in it never is) and opens the registration dialog; its menu entries; its toolchain's folders.
    /// </summary>
    [Collection("serial")]
    public class P052_KeilPk51PluginTests
    {
        /// <summary>A graphical IDE app with its main form, as the IDE program makes it.</summary>
        class IdeApp : CyApp
        {
            public IdeApp() : base(new string[0], true, false, true, true, false, CyProductInfo.CreatePSoCCreatorInfo(), null)
            {
                AppForm = new Form();
            }
        }

        class Recorder : CyStsMsgDisp
        {
            public readonly List<string> Shown = new List<string>();
            public override CyDialogResult DisplayMsg(CyStsMsgMgr mgr, string module, CyStsMsg msg, string summary, string desc) { Shown.Add(summary); return CyDialogResult.OK; }
            public override void Write(string msg, CyStsMsgLevel level) { }
        }

        static List<Process> Started(CyDp8051Pk51LatestPlugin plugin)
        {
            return (List<Process>)typeof(CyDp8051Pk51LatestPlugin).GetField("m_processList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plugin);
        }

        [Fact]
        public void StartupCheckFindsKeilUnregisteredAndOpensTheRegistrationDialog()
        {
            // The install folder is the one above the program's bin/, where cykeillic.exe is.
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            using (CyApp app = new IdeApp())
            {
                CyDp8051Pk51LatestPlugin plugin = new CyDp8051Pk51LatestPlugin();
                NorleNoFramework framework = new NorleNoFramework();
                plugin.Init(framework);
                Assert.Same(plugin, app.DataRepository[CyToolchainMgr.TOOLCHAIN_GUID_8051_PK51_SHIPPED.ToString()]);
                CyApp.AquireSettings<LanlaToSettings>().NoKeilRegistrationDialog = false;

                app.AppForm.Show();   // the check starts once the main form is shown
                Stopwatch watch = Stopwatch.StartNew();
                while (Started(plugin).Count == 0 && watch.Elapsed < TimeSpan.FromSeconds(60))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                Process dialog = Assert.Single(Started(plugin));   // cykeillic -checkRegistered answered 10: not registered
                Assert.EndsWith("cykeillic.exe", dialog.StartInfo.FileName);
                Assert.Equal(string.Empty, dialog.StartInfo.Arguments);   // the start-up dialog, not the user's
                int id = dialog.Id;

                // The menu's "Keil..." opens the user's dialog, which the plug-in does not track.
                framework.GetCommand(CyDp8051Pk51LatestPlugin.ToolsKeilDialog).PerformClick();
                int userId = 0;
                watch.Restart();
                while (userId == 0 && watch.Elapsed < TimeSpan.FromSeconds(30))
                {
                    foreach (Process p in Process.GetProcesses())
                    {
                        try
                        {
                            string cmd = File.ReadAllText("/proc/" + p.Id + "/cmdline").Replace('\0', ' ');
                            if (cmd.Contains(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cykeillic.exe -isUser"))) userId = p.Id;   // this run's, not another checkout's
                        }
                        catch (IOException) { }
                    }
                }
                Assert.NotEqual(0, userId);
                Assert.Single(Started(plugin));
                Process.GetProcessById(userId).Kill();

                plugin.Closed();
                Assert.Empty(Started(plugin));
                try { Process.GetProcessById(id).Kill(); } catch (ArgumentException) { } catch (InvalidOperationException) { }
                app.AppForm.Close();
            }
        }

        [Fact]
        public void KeilMenuEntriesMergeIntoHelpAndTheMissingHelpFileIsReported()
        {
            using (CyApp app = CyApp.CreateUnitTestApp())
            {
                Recorder shown = new Recorder();
                CyApp.CurrentMsgMgr.AddUnattenedDisplay(shown);
                NorleNoFramework framework = new NorleNoFramework();
                CyDp8051Pk51LatestPlugin plugin = new CyDp8051Pk51LatestPlugin();
                plugin.Init(framework);

                BarPopupButtonLink help = (BarPopupButtonLink)Assert.Single(framework.MainMenu.CommandLinks, l => l.Command.Category == "Help");
                Assert.Equal(2, help.CommandLinks.Count);   // merged into the Help menu, not a second one
                BarPopupButtonLink docs = (BarPopupButtonLink)help.CommandLinks[0];
                BarPopupButtonLink register = (BarPopupButtonLink)help.CommandLinks[1];
                Assert.Empty(docs.CommandLinks);   // no Keil help file installed
                Assert.Equal(DefaultableBoolean.False, docs.Enabled);
                Assert.Equal("&Keil...", Assert.Single(register.CommandLinks).Command.Text);

                framework.GetCommand(CyCommandID.ObtainID("Help", "Keil")).PerformClick();
                Assert.Contains("c51tools.chm", Assert.Single(shown.Shown));
                plugin.Closed();
            }
        }

        [Fact]
        public void AssemblerAlsoSearchesThePsoc3BinFolder()
        {
            using (CyApp app = CyApp.CreateUnitTestApp())
            {
                CyToolChain toolchain = new CyDp8051Pk51LatestPlugin().ToolChain;
                string keilBin = Assert.Single(toolchain.GetToolBinDirs(CyToolChainTool.COMPILER));
                // (CyExternalExecutables' paths are fixed when the type loads: under the install folder of the app then running)
                string psoc3Bin = Path.Combine("import", "gnu", "c8051", "1.0", "bin");
                Assert.Collection(toolchain.GetToolBinDirs(CyToolChainTool.ASSEMBLER), d => Assert.Equal(keilBin, d), d => Assert.EndsWith(psoc3Bin, d));
                Assert.Equal(Path.Combine(app.InstallLocation, "import", "keil", "pk51", "9.51", "C51", "BIN"), keilBin.TrimEnd('/', '\\'));
            }
        }
    }
}
