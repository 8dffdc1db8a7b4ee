/*
 * Drives the registration dialog, the usage-data queue and the installed-tools lookup through
 * their public calls, using real registry keys, environment variables and a spawned local service.
 * WithDialog uses a Windows Forms timer that fires inside the dialog's modal loop; it fills in and
 * clicks controls located by Find, then closes whatever is still open. The usage tests point
 * XDG_DATA_HOME at a temporary tree and watch the spool directory. The installed-tools test writes
 * version keys under LocalMachine and removes them afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using LanmeFen;
using Microsoft.Win32;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace Tests
{
    /// <summary>
    /// Tests in the serial collection never run in parallel, and that matters because they share
    /// registry keys, process-wide environment variables and the open-forms list.
    /// </summary>
    [Collection("serial")]
    public class P054_RegistrationTests
    {
        /// <summary>
        /// Runs action on the registration dialog once it is up, from inside its modal loop.
        /// Returns whether a dialog came up while show ran.
        /// </summary>
        internal static bool WithDialog(Action show, Action<Form> action)
        {
            bool shown = false;
            // A Windows Forms timer raises Tick through the message loop, so it keeps firing on
            // the UI thread while show blocks in a modal dialog.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // The dialog is matched by its type name, so no reference to its type is
                    // needed.
                    Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "CyUserRegistrationForm");
                    if (dlg != null && dlg.Visible)
                    {
                        // Stopping the timer first keeps a later tick from running action a second
                        // time.
                        timer.Stop();
                        shown = true;
                        action(dlg);
                        // Closing a dialog that the action left open ends the modal loop, so show
                        // can return.
                        if (dlg.Visible) dlg.Close();
                    }
                };
                timer.Start();
                // If no dialog appears, show returns on its own, shown stays false, and the using
                // block disposes the timer.
                show();
            }
            return shown;
        }

        internal static T Find<T>(Form dlg, string name) where T : Control
        {
            // The search includes nested controls, and Single throws unless exactly one control
            // has that name.
            return (T)dlg.Controls.Find(name, true).Single();
        }

        [Fact]
        public void DialogStoresUserAndLevel()
        {
            Guid product = Guid.NewGuid();
            CyRegistration.LevelInfo levels = new CyRegistration.LevelInfo();
            levels.AddLevel(CyRegistration.ReportingLevel2, "Usage and project data", "Full");
            levels.AddLevel(CyRegistration.ReportingLevel1, "Tool usage only", "Basic");
            CyRegistration.AddCollectionLevelInfo(product, 3);

            // The action types an address, checks m_level2 and registers, which closes the dialog.
            bool shown = WithDialog(
                () => CyRegistration.AutoDisplayDialog(null, "Tool", "1.0", product, "info", levels),
                dlg =>
                {
                    Find<TextBox>(dlg, "m_emailTextBox").Text = "user@example.com";
                    Find<RadioButton>(dlg, "m_level2").Checked = true;
                    Find<Button>(dlg, "m_registerButton").PerformClick();
                });

            Assert.True(shown);
            Assert.Equal("user@example.com", CyRegistration.GetUsername(product));
            Assert.Equal(2, CyRegistration.GetReportingLevel(product));
            Assert.True(CyRegistration.CanGatherAnonymousInfo(product));
            // registered: the automatic dialog stays away
            Assert.False(WithDialog(() => CyRegistration.AutoDisplayDialog(null, "Tool", "1.0", product, "info", levels), dlg => { }));
        }
    }

    [Collection("serial")]
    public class P054_NeverRegisterTests
    {
        [Fact]
        public void NeverRegisterFlagKeepsAutomaticDialogAway()
        {
            Guid product = Guid.NewGuid();
            Action show = () => CyRegistration.AutoDisplayDialog(null, "Tool", "1.0", product, "info");

            // Ticking never-register and choosing later leaves no user, and it stops the next
            // automatic display.
            Assert.True(P054_RegistrationTests.WithDialog(show, dlg =>
            {
                P054_RegistrationTests.Find<CheckBox>(dlg, "m_neverRegisterCheckBox").Checked = true;
                P054_RegistrationTests.Find<Button>(dlg, "m_laterButton").PerformClick();
            }));
            Assert.True(string.IsNullOrEmpty(CyRegistration.GetUsername(product)));
            Assert.False(P054_RegistrationTests.WithDialog(show, dlg => { }));

            // Clearing the flag through the API brings the automatic dialog back for the still
            // unregistered product.
            CyRegistration.SetNeverRegisterFlag(product, false);
            Assert.True(P054_RegistrationTests.WithDialog(show, dlg => { }));
        }
    }

    /// <summary>
    /// Usage data goes to a spool under a temporary XDG_DATA_HOME and is uploaded to the
    /// collection service stand-in, started here on a free local port.
    /// </summary>
    [Collection("serial")]
    public class P054_UsageDataTests : IDisposable
    {
        readonly string m_root = Path.Combine(Path.GetTempPath(), "p054_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This is read when the instance is built, before the constructor changes the variable, so
        /// Dispose can restore it.
        /// </summary>
        readonly string m_oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public P054_UsageDataTests()
        {
            // Set per instance, so each fact starts with its own empty data home.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(m_root, "data"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_oldDataHome);
            if (Directory.Exists(m_root)) Directory.Delete(m_root, true);
        }

        /// <summary>
        /// The application's own reporter (030) queues launch data for a registered user, and
        /// queues nothing while CYDATATOOL_DISABLE is 1.
        /// </summary>
        [Fact]
        public void DisableVariableStopsQueueing()
        {
            // This is the application's own registration GUID, so the finally block deletes its
            // registry key.
            Guid app = NorleNo.Common.Base.CyApp.UserRegistrationID;
            string oldDisable = Environment.GetEnvironmentVariable(CyRegistration.ENV_DISABLE_REPORTING);
            CyRegistration.LevelInfo levels = new CyRegistration.LevelInfo();
            levels.AddLevel(CyRegistration.ReportingLevel1, "Tool usage", "Basic");
            try
            {
                // Registering first gives the reporter a registered user, which leaves the
                // variable as the only thing that can stop queueing.
                Assert.True(P054_RegistrationTests.WithDialog(
                    () => CyRegistration.ForceDisplayDialog(null, "App", "1.0", app, "info", levels),
                    dlg =>
                    {
                        P054_RegistrationTests.Find<TextBox>(dlg, "m_emailTextBox").Text = "user@example.com";
                        P054_RegistrationTests.Find<Button>(dlg, "m_registerButton").PerformClick();
                    }));

                Environment.SetEnvironmentVariable(CyRegistration.ENV_DISABLE_REPORTING, "1");
                new NorleNo.Common.Base.CyLaunchDataReporter().ReportCollectedData();
                // Passes when the spool directory is absent or empty.
                Assert.False(Directory.Exists(GarbeRiaTool.StoragePath) && Directory.GetFiles(GarbeRiaTool.StoragePath).Length > 0);

                Environment.SetEnvironmentVariable(CyRegistration.ENV_DISABLE_REPORTING, null);
                new NorleNo.Common.Base.CyLaunchDataReporter().ReportCollectedData();
                Assert.Single(Directory.GetFiles(GarbeRiaTool.StoragePath, "Creator_launchClose_v3.*.dat"));
            }
            finally
            {
                // Runs even when an assertion fails, restoring the variable and removing the
                // registration.
                Environment.SetEnvironmentVariable(CyRegistration.ENV_DISABLE_REPORTING, oldDisable);
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Galdenia\Registration\" + app, false);
            }
        }

        static bool Listening(int port)
        {
            // The connection succeeds only if something accepts on the port; a refused connection
            // raises SocketException.
            try { using (new TcpClient("localhost", port)) return true; }
            catch (SocketException) { return false; }
        }

        [Fact]
        public void QueuedDataIsSpooledThenUploaded()
        {
            // Binding to port 0 makes the system pick a free port, and the listener is stopped at
            // once so the service can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string received = Path.Combine(m_root, "received");
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataCollectionService.exe");
            // The service receives its base URL and the directory where it stores uploaded files.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" http://localhost:" + port + "/ \"" + received + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process server = Process.Start(start))
            {
                try
                {
                    // Waits up to 100 × 100 ms = 10 s for the service to accept connections.
                    for (int i = 0; i < 100 && !Listening(port); i++) Thread.Sleep(100);
                    // This variable sends uploads to the local service, and it is cleared in the
                    // finally block.
                    Environment.SetEnvironmentVariable("CYDATATOOL_SERVICE_URL", "http://localhost:" + port + "/DataCollectionService.asmx");

                    byte[] data = System.Text.Encoding.UTF8.GetBytes("<launch_close_data version=\"3\" />");
                    // Queue writes the bytes, unchanged, to a single spool file.
                    Assert.True(GarbeRiaTool.Queue(data, "P054_test"));
                    string spooled = Directory.GetFiles(GarbeRiaTool.StoragePath).Single();
                    Assert.StartsWith(GarbeRiaTool.StoragePath, spooled);
                    Assert.Equal(data, File.ReadAllBytes(spooled));

                    GarbeRiaTool.MonitorHandle monitor = GarbeRiaTool.CreateQueueMonitor();
                    Assert.True(GarbeRiaTool.StartQueueMonitor(monitor));
                    GarbeRiaTool.GarbeRiaToolConfigInfo old;
                    // A 100 ms interval and a 1-byte send threshold make any queued file eligible
                    // on the next pass; old receives the previous settings.
                    Assert.True(GarbeRiaTool.ConfigureDataTool(monitor,
                        new GarbeRiaTool.GarbeRiaToolConfigInfoBuilder { MonitorIntervalMS = 100, SendThresholdBytes = 1 }.BuildConfigInfo(), out old));
                    string uploaded = Path.Combine(received, Path.GetFileName(spooled));
                    // Allows up to 10 s for the monitor to remove the spooled file.
                    for (int i = 0; i < 100 && File.Exists(spooled); i++) Thread.Sleep(100);
                    monitor.Stop(1000);

                    Assert.False(File.Exists(spooled));
                    // The received directory holds only a file with the spool file's name.
                    Assert.Equal(new[] { uploaded }, Directory.GetFiles(received));
                    Assert.Equal(data, File.ReadAllBytes(uploaded));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("CYDATATOOL_SERVICE_URL", null);
                    // The server is killed only if it is still running.
                    if (!server.HasExited) server.Kill();
                }
            }
        }
    }

    public class P054_InstalledToolsTests
    {
        [Fact]
        public void ListsVersionsWhoseExeExists()
        {
            Guid tool = Guid.NewGuid(), other = Guid.NewGuid();
            // IntPtr.Size is 8 in a 64-bit process, which then writes under Wow6432Node.
            string root = (IntPtr.Size == 8 ? @"SOFTWARE\Wow6432Node" : "SOFTWARE") + @"\Galdenia\InstalledTools";
            // GetTempFileName creates an empty file, so this path exists.
            string exe = Path.GetTempFileName();
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(root + @"\" + tool.ToString("B")))
                {
                    // 3.1 points at the existing file, 4.0 at a path that does not exist, and abc
                    // is not a version; only 3.1 is expected back.
                    foreach (string version in new[] { "3.1", "4.0", "abc" })
                    {
                        using (RegistryKey v = key.CreateSubKey(version))
                        {
                            v.SetValue("name", "Tool " + version);
                            v.SetValue("exepath", version == "4.0" ? exe + ".missing" : exe);
                        }
                    }
                }
                // The second GUID is written without braces, and its entry must not appear under
                // tool.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(root + @"\" + other + @"\1.0"))
                {
                    key.SetValue("name", "Other");
                    key.SetValue("exepath", exe);
                }

                CyInstalledTool found = CyInstalledTools.GetInstalledTools(tool).Single();
                Assert.Equal("Tool 3.1", found.Name);
                Assert.Equal(exe, found.ExePath);
                Assert.Equal(new Version(3, 1), found.Version);
                Assert.Equal(tool, found.Guid);
                // An unknown GUID yields an empty list.
                Assert.Empty(CyInstalledTools.GetInstalledTools(Guid.NewGuid()));
            }
            finally
            {
                File.Delete(exe);
                Registry.LocalMachine.DeleteSubKeyTree(root + @"\" + tool.ToString("B"));
                Registry.LocalMachine.DeleteSubKeyTree(root + @"\" + other);
            }
        }
    }
}
