using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Base.Controls;
using NorleNo.Framework;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>The exception dialog opened as the program opens it, under xvfb.</summary>
    [Collection("serial")]
    public class P043_ExceptionCatcherTests
    {
        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control inner in All(child))
                {
                    yield return inner;
                }
            }
        }

        /// <summary>Plays a key press the way the form's message loop hands it on.</summary>
        class EscapeCatcher : CyExceptionCatcher
        {
            public EscapeCatcher(Exception ex) : base(ex) { }

            public bool Press(Keys key)
            {
                Message msg = new Message();
                return ProcessCmdKey(ref msg, key);
            }
        }

        [Fact]
        public void Opens_showing_the_message_and_collapsed_details()
        {
            Exception ex = new InvalidOperationException("disk is gone");
            using (CyExceptionCatcher dialog = new CyExceptionCatcher(ex))
            {
                dialog.Show();
                Application.DoEvents();

                Assert.Equal("Error Encountered", dialog.Text);
                TextBox[] boxes = All(dialog).OfType<TextBox>().ToArray();
                Assert.Contains(boxes, b => b.Text.EndsWith(" has encountered a problem. disk is gone"));
                Assert.Contains(boxes, b => b.Text == ex.ToString());
                Assert.True(All(dialog).OfType<CyCollapsibleGroup>().Single().Collapsed);
                dialog.Close();
            }
        }

        [Fact]
        public void Escape_closes_with_cancel_and_other_keys_pass_on()
        {
            using (EscapeCatcher dialog = new EscapeCatcher(new Exception("x")))
            {
                dialog.Show();
                Assert.False(dialog.Press(Keys.A));
                Assert.Equal(DialogResult.None, dialog.DialogResult);
                Assert.True(dialog.Press(Keys.Escape));
                Assert.Equal(DialogResult.Cancel, dialog.DialogResult);
            }
        }
    }

    /// <summary>The IDE started through its own factories and run as Main runs it, with the shipped plug-ins file.</summary>
    [Collection("serial")]
    public class P043_IdeTests
    {
        static readonly string PluginsFile = Path.Combine(Path.GetDirectoryName(typeof(NorleNoApp).Assembly.Location), "..", "conf", "norleno.plugins");

        static ToolStripMenuItem Open(ToolStripItemCollection items, string text)
        {
            ToolStripMenuItem item = items.OfType<ToolStripMenuItem>().Single(i => i.Text.Replace("&", "") == text);
            item.ShowDropDown();
            return item;
        }

        /// <summary>
        /// Starts the IDE's main window as an automation client (no registration prompt); the controller
        /// runs once the window is shown. The window closes after 30 s whatever the controller does.
        /// </summary>
        static void RunIde(Action<NorleNoFramework> controller)
        {
            bool ran = false;
            using (NorleNoApp app = NorleNoApp.CreateDynamicAttendedUnitTestApp(new[] { "-f", PluginsFile, "-nosplash" }))
            using (Timer watchdog = new Timer { Interval = 30000 })
            {
                NorleNoFramework framework = (NorleNoFramework)app.pvt_Framework;
                framework.AutomationHost.AutomationActive = true;
                // Shown, not the app's unit-test controller: Xvfb has no window manager to activate the window.
                app.AppForm.Shown += (s, e) =>
                {
                    ran = true;
                    controller(framework);
                };
                watchdog.Tick += (s, e) => app.AppForm.Close();
                watchdog.Start();
                Program.Run(app);
            }
            Assert.True(ran);
        }

        static void ClickExit(NorleNoFramework framework)
        {
            Open(Open(framework.Form.MainMenuStrip.Items, "File").DropDownItems, "Exit").PerformClick();
        }

        [Fact]
        public void Starts_with_the_plugins_menus_and_File_Exit_closes_it()
        {
            List<string> help = null, registration = null, edit = null, panes = null;
            bool closed = false;
            RunIde(framework =>
            {
                framework.Closed += (s, e) => closed = true;
                ToolStripItemCollection menus = framework.Form.MainMenuStrip.Items;
                Assert.Equal(new[] { "File", "Edit", "View", "Help", "Debug" }, menus.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", "")));
                ToolStripMenuItem helpMenu = Open(menus, "Help");
                help = helpMenu.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", "")).ToList();
                registration = Open(helpMenu.DropDownItems, "Registration").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", "")).ToList();
                edit = Open(menus, "Edit").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", "")).ToList();
                CyApp_WriteLine("written to the message manager");
                panes = CyOutputPlugin.GetAppPlugin().OutputWindow.SelectedPane.Lines.ToList();
                framework.Form.BeginInvoke(new Action(() => ClickExit(framework)));
            });
            Assert.Equal(new[] { "Documentation", "Registration" }, help);
            Assert.Equal(new[] { "Keil..." }, registration);
            Assert.Contains("Select All", edit);
            Assert.Contains("written to the message manager", panes);
            Assert.True(closed);
        }

        static void CyApp_WriteLine(string text)
        {
            NorleNo.Common.Base.CyApp.CurrentMsgMgr.WriteLine(text);
        }

        [Fact]
        public void A_plugin_that_cannot_be_loaded_is_reported_and_the_others_load()
        {
            string file = Path.GetTempFileName();
            string missing = "NorleNo.Missing" + Guid.NewGuid().ToString("N") + ".CyNoPlugin, NorleNo.Missing";
            File.WriteAllLines(file, File.ReadAllLines(PluginsFile).Concat(new[] { missing }));
            try
            {
                NorleNoFramework framework;
                using (NorleNoApp app = NorleNoApp.CreateUnitTestApp(file))
                {
                    framework = (NorleNoFramework)app.pvt_Framework;
                    Assert.Equal(File.ReadAllLines(PluginsFile).Count(l => l.Length > 0 && !l.StartsWith("#")), framework.Plugins.Count());
                    Assert.Contains("The plug-in \"" + missing + "\" could not be loaded", File.ReadAllText(app.LogPath));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void The_perflog_switch_turns_on_the_IDEs_log_actions()
        {
            using (NorleNoApp app = NorleNoApp.CreateUnitTestApp(new[] { "-f", PluginsFile, "-nosplash", "-nographics", "-.perflog" }))
            {
                Assert.True(app.LogPluginLoad);
            }
        }

        [Fact]
        public void An_exception_the_UI_thread_leaves_unhandled_opens_the_exception_dialog()
        {
            string shown = null;
            RunIde(framework =>
            {
                Timer timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    CyExceptionCatcher catcher = Application.OpenForms.OfType<CyExceptionCatcher>().FirstOrDefault();
                    if (catcher != null)
                    {
                        timer.Dispose();
                        shown = catcher.Controls.Find("m_detailsText", true).Single().Text;
                        catcher.Close();
                        // Once the dialog's own message loop has ended.
                        Timer exit = new Timer { Interval = 200 };
                        exit.Tick += (s2, e2) =>
                        {
                            exit.Dispose();
                            ClickExit(framework);
                        };
                        exit.Start();
                    }
                };
                timer.Start();
                // A control of the window fails while it paints (a window message, as a click is).
                Panel failing = new Panel { Dock = DockStyle.Fill };
                failing.Paint += (s, e) =>
                {
                    framework.Form.Controls.Remove(failing);
                    throw new InvalidOperationException("the tool failed");
                };
                framework.Form.Controls.Add(failing);
                failing.BringToFront();
            });
            Assert.StartsWith("System.InvalidOperationException: the tool failed", shown);
        }
    }
}
