/*
 * Exercises the IDE's Windows Forms code in-process: the exception dialog on its own, then the
 * main window started through the app factories and Program.Run, then the Start Page and Feedback
 * tool windows inside it. RunIde is the shared entry point. It points the exe path at a throwaway
 * folder, starts the app, runs a test's controller from the main form's Shown event and closes the
 * window after 30 s at the latest. Controllers mostly copy values into captured locals and post
 * File > Exit through BeginInvoke, so most assertions run after Program.Run has returned. Every
 * class joins the serial collection because they share one message loop, process environment and
 * app settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt;
using NorleNo.Framework;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>The exception dialog opened as the program opens it, under xvfb.</summary>
    [Collection("serial")]
    public class P043_ExceptionCatcherTests
    {
        /// <summary>
        /// Walks the control tree depth-first, yielding each child before its own descendants, so
        /// nested text boxes and groups are found however deep the layout puts them.
        /// </summary>
        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                // The child is yielded before the recursion, so a container comes ahead of
                // everything inside it.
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
            /// <summary>
            /// Subclassing is only a way to reach the protected ProcessCmdKey from the test.
            /// </summary>
            public EscapeCatcher(Exception ex) : base(ex) { }

            /// <summary>
            /// Feeds the key to ProcessCmdKey with an empty Message. The return value is true when
            /// the form consumed the key and false when it would be passed on.
            /// </summary>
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
                // Show plus DoEvents lets the form build and lay out its controls before they are
                // searched.
                dialog.Show();
                Application.DoEvents();

                Assert.Equal("Error Encountered", dialog.Text);
                TextBox[] boxes = All(dialog).OfType<TextBox>().ToArray();
                // Only the ending of the summary text is checked, so the application name that
                // precedes it can be anything.
                Assert.Contains(boxes, b => b.Text.EndsWith(" has encountered a problem. disk is gone"));
                // The details box holds the full Exception.ToString(), which includes type,
                // message and stack, not just the message.
                Assert.Contains(boxes, b => b.Text == ex.ToString());
                // Single also proves there is exactly one collapsible group; it must start
                // collapsed so the details stay hidden.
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
                // An ordinary key such as A is not consumed, and the dialog result stays None, so
                // the form keeps running.
                Assert.False(dialog.Press(Keys.A));
                Assert.Equal(DialogResult.None, dialog.DialogResult);
                // Escape is consumed and sets DialogResult to Cancel, which is what closes a shown
                // form.
                Assert.True(dialog.Press(Keys.Escape));
                Assert.Equal(DialogResult.Cancel, dialog.DialogResult);
            }
        }
    }

    /// <summary>The IDE started through its own factories and run as Main runs it, with the shipped plug-ins file.</summary>
    [Collection("serial")]
    public class P043_IdeTests
    {
        /// <summary>
        /// The plug-ins file is found relative to the test assembly's folder: one level up, then
        /// into conf.
        /// </summary>
        static readonly string PluginsFile = Path.Combine(Path.GetDirectoryName(typeof(NorleNoApp).Assembly.Location), "..", "conf", "norleno.plugins");

        /// <summary>
        /// Built once per process by Lazy, so every test reuses the same temporary folder. The
        /// folder gets norleno/dtd with the settings schema copied in. Only the returned exe path
        /// is used; no NorleNo.exe file is created there.
        /// </summary>
        static readonly Lazy<string> TestExe = new Lazy<string>(() =>
        {
            string dir = Path.Combine(Path.GetTempPath(), "P043_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "norleno", "dtd"));
            File.Copy(Path.Combine(Path.GetDirectoryName(PluginsFile), "..", "dtd", "cylocalfilesettingsprovider.xsd"), Path.Combine(dir, "norleno", "dtd", "cylocalfilesettingsprovider.xsd"));
            return Path.Combine(dir, "NorleNo.exe");
        });

        /// <summary>
        /// A unit-test app is installed in "norleno" beside its program: a fresh one, with the settings
        /// schema, so the test's settings stay there.
        /// </summary>
        internal static void InstallForTest()
        {
            // Because TestExe is lazy, the first call creates the folder and later calls only set
            // the variable again to the same path.
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", TestExe.Value);
        }

        /// <summary>
        /// Menu captions are compared with their ampersand mnemonics stripped, so "&amp;File"
        /// matches "File". Single throws when no item or more than one item matches.
        /// </summary>
        internal static ToolStripMenuItem Open(ToolStripItemCollection items, string text)
        {
            ToolStripMenuItem item = items.OfType<ToolStripMenuItem>().Single(i => i.Text.Replace("&", "") == text);
            // The drop-down is shown before returning, so its items are live for a following Open
            // or PerformClick.
            item.ShowDropDown();
            return item;
        }

        /// <summary>
        /// Starts the IDE's main window as an automation client (no registration prompt); the controller
        /// runs once the window is shown. The window closes after 30 s whatever the controller does.
        /// </summary>
        internal static void RunIde(Action<NorleNoFramework> controller)
        {
            // Set only inside the Shown handler. The assertion after the run fails if the window
            // closed before the controller ever ran.
            bool ran = false;
            InstallForTest();
            // The arguments name the plug-ins file and turn off the splash screen.
            using (NorleNoApp app = NorleNoApp.CreateDynamicAttendedUnitTestApp(new[] { "-f", PluginsFile, "-nosplash" }))
            using (Timer watchdog = new Timer { Interval = 30000 })
            {
                // The framework is cast to the concrete type so the controller gets its Form,
                // menus and tool windows.
                NorleNoFramework framework = (NorleNoFramework)app.pvt_Framework;
                framework.AutomationHost.AutomationActive = true;
                // Shown, not the app's unit-test controller: Xvfb has no window manager to activate the window.
                app.AppForm.Shown += (s, e) =>
                {
                    ran = true;
                    controller(framework);
                };
                // The watchdog is a Windows Forms timer, so its tick runs on the UI thread and can
                // close the form directly.
                watchdog.Tick += (s, e) => app.AppForm.Close();
                watchdog.Start();
                // Blocks in the message loop until the main form closes, whether through the
                // controller's Exit or the watchdog.
                Program.Run(app);
            }
            Assert.True(ran);
        }

        internal static void ClickExit(NorleNoFramework framework)
        {
            // Opens File, then clicks its Exit entry, the same path a user takes to close the IDE.
            Open(Open(framework.Form.MainMenuStrip.Items, "File").DropDownItems, "Exit").PerformClick();
        }

        [Fact]
        public void Starts_with_the_plugins_menus_and_File_Exit_closes_it()
        {
            // Collected inside the controller and checked after the window has closed.
            List<string> help = null, registration = null, edit = null, panes = null;
            bool closed = false;
            RunIde(framework =>
            {
                framework.Closed += (s, e) => closed = true;
                ToolStripItemCollection menus = framework.Form.MainMenuStrip.Items;
                // The full top-level menu order is asserted, so adding, removing or reordering a
                // plug-in menu fails here.
                Assert.Equal(new[] { "File", "Edit", "View", "Help", "Debug", "Tools", "Project" }, menus.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", "")));
                ToolStripMenuItem helpMenu = Open(menus, "Help");
                help = helpMenu.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", "")).ToList();
                registration = Open(helpMenu.DropDownItems, "Registration").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", "")).ToList();
                edit = Open(menus, "Edit").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", "")).ToList();
                // Writes through the app's current message manager. The line is then read back
                // from the selected pane of the output window plug-in.
                CyApp_WriteLine("written to the message manager");
                panes = CyOutputPlugin.GetAppPlugin().OutputWindow.SelectedPane.Lines.ToList();
                // Exit is posted rather than clicked directly, so the Shown handler returns before
                // the window starts closing.
                framework.Form.BeginInvoke(new Action(() => ClickExit(framework)));
            });
            Assert.Equal(new[] { "Documentation", "Registration" }, help);
            Assert.Equal(new[] { "Keil..." }, registration);
            Assert.Contains("Select All", edit);
            Assert.Contains("written to the message manager", panes);
            // Set by the framework's Closed event, so it proves Exit really closed the framework.
            Assert.True(closed);
        }

        static void CyApp_WriteLine(string text)
        {
            NorleNo.Common.Base.CyApp.CurrentMsgMgr.WriteLine(text);
        }

        [Fact]
        public void A_plugin_that_cannot_be_loaded_is_reported_and_the_others_load()
        {
            // A temporary copy of the shipped plug-ins file is made with one extra entry appended.
            // The GUID in the entry ensures no loadable type has that name.
            string file = Path.GetTempFileName();
            string missing = "NorleNo.Missing" + Guid.NewGuid().ToString("N") + ".CyNoPlugin, NorleNo.Missing";
            File.WriteAllLines(file, File.ReadAllLines(PluginsFile).Concat(new[] { missing }));
            try
            {
                NorleNoFramework framework;
                InstallForTest();
                using (NorleNoApp app = NorleNoApp.CreateUnitTestApp(file))
                {
                    framework = (NorleNoFramework)app.pvt_Framework;
                    // The loaded plug-in count must equal the shipped file's non-empty lines that
                    // are not # comments. So every original entry loaded and only the appended one
                    // was dropped.
                    Assert.Equal(File.ReadAllLines(PluginsFile).Count(l => l.Length > 0 && !l.StartsWith("#")), framework.Plugins.Count());
                    // The failure is expected in the app's log file, quoting the plug-in entry
                    // exactly.
                    Assert.Contains("The plug-in \"" + missing + "\" could not be loaded", File.ReadAllText(app.LogPath));
                }
            }
            finally
            {
                // The temporary plug-ins file is removed even when an assertion fails.
                File.Delete(file);
            }
        }

        [Fact]
        public void The_perflog_switch_turns_on_the_IDEs_log_actions()
        {
            InstallForTest();
            // Only the app is created here; its window is never run. The -.perflog switch alone is
            // expected to turn on LogPluginLoad.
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
                // Polls every 50 ms for the exception dialog, because the dialog runs its own
                // modal loop and the controller has already returned by then.
                Timer timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    CyExceptionCatcher catcher = Application.OpenForms.OfType<CyExceptionCatcher>().FirstOrDefault();
                    if (catcher != null)
                    {
                        // The polling timer is disposed as soon as a dialog is found, so the
                        // details are read and the dialog closed only once.
                        timer.Dispose();
                        // The details box is found by its control name, searching all nested
                        // controls.
                        shown = catcher.Controls.Find("m_detailsText", true).Single().Text;
                        catcher.Close();
                        // Once the dialog's own message loop has ended.
                        Timer exit = new Timer { Interval = 200 };
                        // The 200 ms delay lets the dialog's loop unwind before Exit is clicked on
                        // the main window.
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
                // The panel removes itself before throwing. Once it is gone it cannot paint again,
                // so the exception is raised a single time.
                failing.Paint += (s, e) =>
                {
                    framework.Form.Controls.Remove(failing);
                    throw new InvalidOperationException("the tool failed");
                };
                framework.Form.Controls.Add(failing);
                // Fill docking plus BringToFront puts the panel on top, so the next paint reaches
                // its handler.
                failing.BringToFront();
            });
            // StartsWith matches the opening of Exception.ToString(): the type name, a colon, then
            // the message.
            Assert.StartsWith("System.InvalidOperationException: the tool failed", shown);
        }
    }

    /// <summary>The Start Page plug-in loaded from the plug-ins file, shown at the IDE's start.</summary>
    [Collection("serial")]
    public class P043_StartPageTests
    {
        /// <summary>
        /// Depth-first walk of all nested controls, the same as the one in the exception-dialog
        /// tests.
        /// </summary>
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

        /// <summary>Clicks the first row whose text (or tool tip) is the given one, where the table's hit test finds it.</summary>
        static void ClickRow(CyTableViewBase table, string text)
        {
            // Scans the visible client area every 2 px down and 4 px across. The first point whose
            // hit test lands on the contents of a matching row is clicked.
            for (int y = 0; y < table.ClientSize.Height; y += 2)
            {
                for (int x = 0; x < table.ClientSize.Width; x += 4)
                {
                    CyTableViewBase.CyHitTestInfo info = table.HitTest(new Point(x, y), CyTableViewBase.CyHitTestSource.Other);
                    if (info.Type == CyTableViewBase.CyHitTestType.Contents && info.Row != null
                        && (((CyTableViewTextCell)info.Row.Cells[0]).Text == text || info.Row.Cells[0].ToolTipText == text))
                    {
                        // The click goes to the inner scrolling control that draws the rows, using
                        // the same coordinates the hit test accepted.
                        Control world = table.Controls.OfType<CyCustomScrollingUserControl>().Single();
                        // OnMouseClick is protected on Control, so it is reached through
                        // reflection to raise the click without real input.
                        typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(world, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
                        return;
                    }
                }
            }
            // Reached only when no sampled point hit a matching row, for instance when the row is
            // scrolled out of view.
            throw new InvalidOperationException("no row " + text);
        }

        [Fact]
        public void Shows_the_recent_projects_and_links_and_hands_a_chosen_one_to_the_project_manager()
        {
            string dir = Path.Combine(Path.GetTempPath(), "P043_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // One recent entry exists but is not a workspace; the other is never created, so the
            // two failure reports differ.
            string unreadable = Path.Combine(dir, "blinky.cywrk"), missing = Path.Combine(dir, "gone.cywrk");
            File.WriteAllText(unreadable, "not a workspace");
            List<string> rows = null, output = null;
            string tab = null;
            try
            {
                P043_IdeTests.RunIde(framework =>
                {
                    // The recent list is replaced from inside the running IDE, before the Start
                    // Page's table is read.
                    CyApp.AquireSettings<LanlaToSettings>().RecentPrjs = new CyRecentList { unreadable, missing };
                    CyToolWindow page = framework.ToolWindows.Single(w => w.Text == "Start Page");
                    // The tool window's grandparent is taken to be the tab control that hosts it.
                    TabControl tabs = (TabControl)page.Parent.Parent;
                    tab = tabs.SelectedTab.Text;
                    // The tab area is made 500 px high and laid out with DoEvents, so the rows
                    // fall inside the area ClickRow scans.
                    tabs.Height = 500;
                    Application.DoEvents();
                    CyTableViewBase table = All(page).OfType<CyTableViewBase>().Single();
                    // Flattens top-level rows and their direct child rows into one list, taking
                    // the first cell's text of each.
                    rows = table.Rows.Cast<CyTableViewRow>().SelectMany(r => new[] { r }.Concat(r.Rows.Cast<CyTableViewRow>()))
                        .Select(r => ((CyTableViewTextCell)r.Cells[0]).Text).ToList();
                    // Both recent entries are clicked. Each should be handed to the project
                    // manager and reported in the output pane.
                    ClickRow(table, unreadable);
                    ClickRow(table, missing);
                    output = CyOutputPlugin.GetAppPlugin().OutputWindow.SelectedPane.Lines.ToList();
                    framework.Form.BeginInvoke(new Action(() => P043_IdeTests.ClickExit(framework)));
                });
            }
            finally
            {
                // Deletes the folder and the fake workspace even if the IDE run fails.
                Directory.Delete(dir, true);
            }
            Assert.Equal("Start Page", tab);
            Assert.Equal(new[] { "Learn", "Getting Acquainted", "Start", "Create New Project...", "Open Existing Project...", "Recent", "blinky.cywrk", "gone.cywrk" },
                rows.Where(r => r.Length > 0 && !r.StartsWith("Find") && !r.Contains("Kit")));
            // The unreadable file is reported by path with a "could not be read" message.
            Assert.Contains(output, l => l.Contains(unreadable) && l.Contains("could not be read"));
            // The missing file's message must match a whole output line.
            Assert.Contains("The recent project " + missing + " cannot be found.", output);
        }
    }
    /// <summary>The Feedback page plug-in loaded from the plug-ins file: opened from its menu entry, a rating and a comment sent to the survey site's stand-in.</summary>
    [Collection("serial")]
    public class P043_FeedbackPageTests
    {
        /// <summary>
        /// Depth-first walk of all nested controls, the same as in the other classes.
        /// </summary>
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

        /// <summary>Runs action, and meanwhile answers the registration dialog (an e-mail) if it comes up.</summary>
        static void WithRegistration(Action action)
        {
            // The timer ticks every 100 ms while action runs, so a registration dialog is answered
            // whenever it appears.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // Forms are matched by type name and visibility. ToList copies them first,
                    // since clicking Register can close a form and change OpenForms mid-loop.
                    foreach (Form dlg in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "CyUserRegistrationForm").ToList())
                    {
                        dlg.Controls.Find("m_emailTextBox", true).Single().Text = "user@example.com";
                        ((Button)dlg.Controls.Find("m_registerButton", true).Single()).PerformClick();
                    }
                };
                timer.Start();
                action();
            }
        }

        /// <summary>Clicks the component's score and types its comment, submits and waits (at most 30 s) for the page to come back.</summary>
        static void RateAndSubmit(Control page, string comp, int score, string comment)
        {
            // The feedback table is expected to be the only table view on the page.
            CyTableViewBase table = All(page).OfType<CyTableViewBase>().Single();
            List<CyTableViewRow> rows = table.Rows.Cast<CyTableViewRow>().ToList();
            // The component's rating row is found by its header text. The row right after it holds
            // the comment.
            int i = rows.FindIndex(r => ((CyTableViewTextCell)r.HeaderCell).Text == comp);
            // The radio cell whose Tag equals the score is picked. Single throws if the row lacks
            // that score or has it twice.
            CyTableViewCell cell = rows[i].Cells.Cast<CyTableViewCell>().Single(c => c is CyTableViewRadioButtonCell && (int)((CyTableViewRadioButtonCell)c).Tag == score);
            Rectangle r = cell.ClientBounds();
            Control world = table.Controls.OfType<CyCustomScrollingUserControl>().Single();
            // Mouse down, click and up are raised in that order at the cell's centre on the inner
            // scrolling control, as a real click would arrive.
            foreach (string handler in new[] { "OnMouseDown", "OnMouseClick", "OnMouseUp" })
            {
                typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(world, new object[] { new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0) });
            }
            // The comment goes into the first cell of the row following the rating row.
            rows[i + 1].Cells[0].Value = comment;
            Button submit = All(page).OfType<Button>().Single(b => b.Name == "m_submitBtn");
            submit.PerformClick();
            DateTime end = DateTime.Now.AddSeconds(30);
            // The button's text changes while sending. Pumping messages until it reads Submit
            // again, for at most 30 s, waits for the send to finish.
            while (submit.Text != "Submit" && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void Opens_from_its_menu_sends_a_rating_and_comment_and_reports_a_site_that_is_down()
        {
            string dir = Path.Combine(Path.GetTempPath(), "P043_" + Guid.NewGuid().ToString("N"));
            // Binding a listener to port 0 makes the system pick a free loopback port. The port is
            // read and the listener stopped, so the survey service can take it.
            System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            string url = "http://localhost:" + ((System.Net.IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            // The survey service is started under mono with the URL to serve and the folder it
            // writes survey data into.
            System.Diagnostics.Process site = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono",
                "\"" + Path.Combine(Path.GetDirectoryName(typeof(NorleNoApp).Assembly.Location), "NpsSurveyService.exe") + "\" " + url + " \"" + dir + "\"")
                { UseShellExecute = false, RedirectStandardOutput = true });
            // Twelve component names, Comp1_v1_0 to Comp12_v1_0.
            List<string> comps = Enumerable.Range(1, 12).Select(n => "Comp" + n + "_v1_0").ToList();
            List<string> shown = null, left = null, output = null;
            string kept = null, failed = null;
            try
            {
                // Reading the service's first output line waits until it has started before the
                // IDE sends anything.
                site.StandardOutput.ReadLine();
                P043_IdeTests.RunIde(framework =>
                {
                    // Deleting the feedback model's file first means only the usages added here
                    // are known to the page.
                    File.Delete(NorleNo.Device.FitLib.Models.CyFeedbackPageModel.FilePath);
                    NorleNo.Device.FitLib.Models.CyFeedbackPageModel.AddUsages(comps.ToDictionary(c => c, c => ""));
                    // The feedback settings are pointed at the local service's URL.
                    CyApp.AquireSettings<NorleNo.FeedbackPage.Properties.CyFeedbackPageSettings>().SurveyUrl = url;
                    ToolStripMenuItem view = P043_IdeTests.Open(framework.Form.MainMenuStrip.Items, "View");
                    // Opening the page can bring up the registration dialog, so the menu click
                    // runs inside WithRegistration.
                    WithRegistration(() => P043_IdeTests.Open(view.DropDownItems, "Other Windows").DropDownItems
                        .OfType<ToolStripMenuItem>().Single(i => i.Text.Replace("&", "") == "Component Feedback").PerformClick());
                    CyToolWindow page = framework.ToolWindows.Single(w => w.Text == "Feedback");
                    Application.DoEvents();
                    IEnumerable<string> names;
                    // The displayed component names come from the automation interface; IsOk must
                    // be true for the call to count.
                    Assert.True(framework.AutomationApp.ComponentNps.GetDisplayedCompNames(out names).IsOk);
                    shown = names.ToList();
                    RateAndSubmit(page, shown[0], 8, "works well");
                    // The service's file is read straight after the first submit, while the
                    // service is still running.
                    kept = File.ReadAllText(Path.Combine(dir, "survey.txt"));
                    // Killing the service and waiting up to 10 s makes the second submit hit a
                    // closed port.
                    site.Kill();
                    site.WaitForExit(10000);
                    Assert.True(framework.AutomationApp.ComponentNps.GetDisplayedCompNames(out names).IsOk);
                    // The first name shown after the first rating is the one whose send is
                    // expected to fail.
                    failed = names.First();
                    RateAndSubmit(page, failed, 3, "hard to set up");
                    output = CyOutputPlugin.GetAppPlugin().OutputWindow.SelectedPane.Lines.ToList();
                    // Components the model still marks as not surveyed are collected after both
                    // submits.
                    left = NorleNo.Device.FitLib.Models.CyFeedbackPageModel.Create().ComopnentSurveyDataValues.Where(d => !d.IsSurveyed).Select(d => d.ComponentName).ToList();
                    framework.Form.BeginInvoke(new Action(() => P043_IdeTests.ClickExit(framework)));
                });
            }
            finally
            {
                // Cleanup stops the service, deletes its folder and removes the registration key
                // that the registration dialog wrote for this user.
                if (!site.HasExited) site.Kill();
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\Galdenia\Registration\" + CyApp.UserRegistrationID, false);
            }
            // Five distinct names from the twelve are expected on the page at once.
            Assert.Equal(5, shown.Distinct().Intersect(comps).Count());
            Assert.Contains("31416X1432X2890=" + shown[0], kept);
            Assert.Contains("31416X1432X28911=8", kept);
            Assert.Contains("31416X1432X2892=works well", kept);
            // The failed component's name must not appear in the service's file.
            Assert.DoesNotContain(failed, kept);
            Assert.Contains(output, l => l.Contains("There was an error when sending your feedback"));
            // Remaining names are sorted by the number between "Comp" and the first underscore.
            // For "Comp12_v1_0" that is Substring(4, 6 - 4) = "12", so Comp10 to Comp12 sort after
            // Comp9 rather than after Comp1. Only the first rated component counts as surveyed, so
            // the failed one is still left.
            Assert.Equal(comps.Except(new[] { shown[0] }), left.OrderBy(n => int.Parse(n.Substring(4, n.IndexOf('_') - 4))));
        }
    }
}
