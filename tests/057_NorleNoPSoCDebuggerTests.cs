/*
 * Tests the gdb remote-serial stub and the debugger backends built on it, from raw protocol
 * packets up to the IDE's menus. P057_GdbClient speaks the client side of the protocol over TCP.
 * It is shared by the tests that run the stub as a separate mono process and by those that serve a
 * simulated FM target from a loopback thread inside the test. The target test calls ReadMem and
 * WriteMem directly. The backend and IDE tests start an app with the plug-ins file and drive
 * sessions through completion callbacks, a queue of stops, or the Command Console. Every class in
 * the serial collection creates an app and sets a process-wide environment variable, so xUnit runs
 * those classes one after another.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Debugger;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Debugger.GDB;
using NorleNo.Common.Transport;
using NorleNo.Framework;
using NorleNo.PSoC.Debugger;
using System.Collections.Concurrent;
using NorleNo.Common.Debugger.GDB.Simulator;
using NorleNo.Common.Debugger.GDB.Stub;
using NorleNo.PSoC.Debugger.FM;
using NorleNo.PSoC.Debugger.PSoC5;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>A gdb client's side of the remote serial protocol: $data#checksum, acknowledged with +.</summary>
    class P057_GdbClient : IDisposable
    {
        readonly TcpClient m_client;
        readonly NetworkStream m_stream;

        public P057_GdbClient(int port)
        {
            m_client = new TcpClient("127.0.0.1", port);
            // A 20 s receive timeout makes a silent stub fail the read with an exception instead
            // of hanging the test.
            m_client.ReceiveTimeout = 20000;
            m_stream = m_client.GetStream();
        }

        public void SendRaw(string text)
        {
            // ASCII encoding turns any character above 0x7F into '?', so binary payloads sent
            // through here must keep every byte below 0x80, as the X packet test does.
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            m_stream.Write(bytes, 0, bytes.Length);
        }

        public char ReadChar()
        {
            // ReadByte returns -1 at end of stream, and the assertion turns that into a test
            // failure with a message.
            int c = m_stream.ReadByte();
            Assert.True(c >= 0, "the stub closed the connection");
            return (char)c;
        }

        /// <summary>Sends a packet, checks the stub's +, and returns its reply after checking the reply's checksum.</summary>
        public string Command(string data)
        {
            // The checksum goes out as two lowercase hex digits. For the data "g" it is 0x67, so
            // the packet is $g#67.
            SendRaw(string.Format("${0}#{1:x2}", data, CyGdbRemoteSession.Checksum(data)));
            // The stub must acknowledge with + before it replies. A '-' here fails the test,
            // because this method never resends.
            Assert.Equal('+', ReadChar());
            return Reply();
        }

        public string Reply()
        {
            Assert.Equal('$', ReadChar());
            StringBuilder sb = new StringBuilder();
            char c;
            while ((c = ReadChar()) != '#')
            {
                sb.Append(c);
            }
            // The two digits after '#' must be lowercase, because they are compared as a string
            // with the x2 formatting of the computed checksum.
            string sum = new string(new[] { ReadChar(), ReadChar() });
            Assert.Equal(CyGdbRemoteSession.Checksum(sb.ToString()).ToString("x2"), sum);
            // Acknowledges the good reply, as the protocol expects before the stub goes on.
            SendRaw("+");
            return sb.ToString();
        }

        public void Dispose()
        {
            m_client.Close();
        }
    }

    /// <summary>The program as its user runs it: mono callelor.exe -dbgiss -port 0, then a gdb session over TCP.</summary>
    public class P057_GdbStubProgramTests
    {
        [Fact]
        public void StubServesTheSimulatedTargetToAGdbClientOverTcp()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "callelor.exe");
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" -dbgiss -port 0")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process p = Process.Start(info))
            {
                try
                {
                    // "Listening for gdb on port N (target: ...)": the FM debugger refined the simulator's target.
                    string line = P049_Elf.ReadLine(p);
                    // A null line, such as one left when the process ended before printing,
                    // becomes empty and fails the match, showing the line in the assertion
                    // message.
                    Match m = Regex.Match(line ?? string.Empty, @"port (\d+) \(target: FM0\+_S6E1A1\)");
                    Assert.True(m.Success, line);
                    using (P057_GdbClient gdb = new P057_GdbClient(int.Parse(m.Groups[1].Value)))
                    {
                        // "?" asks why the target is halted. S05 is signal 5, SIGTRAP.
                        Assert.Equal("S05", gdb.Command("?"));
                        // r0-r12, sp, lr, pc, xpsr, each least significant byte first.
                        string regs = gdb.Command("g");
                        // 17 registers, each 8 hex digits.
                        Assert.Equal(17 * 8, regs.Length);
                        // sp is register 13. Its bytes 00 40 00 20, reversed, give 0x20004000.
                        // Likewise xpsr at index 16 reads 0x01000000, the Thumb state bit.
                        Assert.Equal("00400020", regs.Substring(13 * 8, 8));
                        Assert.Equal("00000001", regs.Substring(16 * 8, 8));

                        // M and m carry bytes in memory order, so the same hex comes back.
                        // P0=efbeadde sets r0 to 0xdeadbeef, and p0 returns it in the same byte
                        // order.
                        Assert.Equal("OK", gdb.Command("M20000010,4:78563412"));
                        Assert.Equal("78563412", gdb.Command("m20000010,4"));
                        Assert.Equal("OK", gdb.Command("P0=efbeadde"));
                        Assert.Equal("efbeadde", gdb.Command("p0"));

                        // A hardware breakpoint ahead of the PC stops a continue there.
                        uint pc = BitConverter.ToUInt32(CyGdbRemoteSession.FromHex(regs.Substring(15 * 8, 8)), 0);
                        // Example: a pc of 0x101 gives 0x141, which becomes 0x140. Clearing bit 0
                        // keeps the address halfword aligned for Thumb code.
                        uint target = (pc + 0x40) & ~1u;
                        // Z1 sets a hardware breakpoint of kind 2. The address is written in
                        // lowercase hex without a 0x prefix.
                        Assert.Equal("OK", gdb.Command(string.Format("Z1,{0:x},2", target)));
                        Assert.Equal("S05", gdb.Command("c"));
                        // pf reads register 15, the pc. For a target of 0x140 the reply must be
                        // 40010000.
                        Assert.Equal(BitConverter.GetBytes(target), CyGdbRemoteSession.FromHex(gdb.Command("pf")));
                        // D detaches. The stub process is then expected to exit with code 0 within
                        // 20 s.
                        Assert.Equal("OK", gdb.Command("D"));
                    }
                    Assert.True(p.WaitForExit(20000));
                    Assert.Equal(0, p.ExitCode);
                }
                finally
                {
                    // Kills a stub still running after a failed assertion, so no process outlives
                    // the test.
                    if (!p.HasExited)
                    {
                        p.Kill();
                    }
                }
            }
        }
    }

    /// <summary>Without the simulator transport no programmer gives a target: the stub says so and ends.</summary>
    public class P057_GdbStubNoTargetTests
    {
        [Fact]
        public void StubWithoutHardwareReportsNoTargetAndFails()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "callelor.exe");
            // Without -dbgiss the program gets no simulator transport.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" -port 0")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process p = Process.Start(info))
            {
                // Waits at most 30 s and kills a process that hangs, so the test cannot block
                // forever.
                if (!p.WaitForExit(30000))
                {
                    p.Kill();
                }
                Assert.True(p.HasExited);
                Assert.Contains("No debug target was found", p.StandardError.ReadToEnd());
            }
        }
    }

    /// <summary>The simulator's FM target, opened as the stub opens it, served over a loopback connection.</summary>
    public class P057_RemoteProtocolTests : IDisposable
    {
        readonly TcpListener m_listener;
        readonly Thread m_server;
        readonly P057_GdbClient m_gdb;

        public P057_RemoteProtocolTests()
        {
            CyIssChannel channel = new CyIssChannel();
            // Both numbers are passed to the target as given. Initialize(0) must succeed before
            // the target is served.
            CyFMTarget target = new CyFMTarget(channel, -1, CyIssChannel.DPIDR, 0x0A100000);
            Assert.True(target.Initialize(0).IsOk);
            // Port 0 lets the operating system choose. Calling Start before the client connects
            // queues the connection in the backlog, even if the thread has not reached
            // AcceptTcpClient yet.
            m_listener = new TcpListener(IPAddress.Loopback, 0);
            m_listener.Start();
            // The thread accepts exactly one client and serves it until Serve returns. The
            // accepted client is then disposed.
            m_server = new Thread(() =>
            {
                using (TcpClient client = m_listener.AcceptTcpClient())
                {
                    new CyGdbRemoteSession(client.Client, target).Serve();
                }
            });
            m_server.Start();
            // xUnit builds a new instance for each test, so each test gets its own target,
            // listener and connection.
            m_gdb = new P057_GdbClient(((IPEndPoint)m_listener.LocalEndpoint).Port);
        }

        public void Dispose()
        {
            // Closing the client first ends the connection the thread serves. The Join is bounded
            // at 10 s, and the listener is stopped last.
            m_gdb.Dispose();
            m_server.Join(10000);
            m_listener.Stop();
        }

        [Fact]
        public void APacketWithABadChecksumIsRefusedAndTheResentOneAnswered()
        {
            // The checksum of "g" is 0x67, so #00 is wrong and the stub must answer '-'.
            m_gdb.SendRaw("$g#00");
            Assert.Equal('-', m_gdb.ReadChar());
            // The resent packet has the right checksum, so it gets + and then the register reply.
            m_gdb.SendRaw("$g#67");
            Assert.Equal('+', m_gdb.ReadChar());
            Assert.Equal(17 * 8, m_gdb.Reply().Length);
        }

        [Fact]
        public void MalformedAndUnsupportedCommandsGetErrorsOrEmptyReplies()
        {
            // "zz" is not a hex address.
            Assert.Equal("E01", m_gdb.Command("mzz,4"));
            Assert.Equal("E01", m_gdb.Command("M20000000,4:0102"));   // fewer bytes than the length says
            Assert.Equal("E01", m_gdb.Command("p40"));                 // no register 0x40
            Assert.Equal("", m_gdb.Command("Z0,100,2"));               // software breakpoints: gdb writes them itself
            Assert.Equal("", m_gdb.Command("qUnknownThing"));
        }

        [Fact]
        public void HardwareBreakpointsRunOutAfterTheFourComparators()
        {
            // Sets breakpoints at 0x200, 0x204, 0x208 and 0x20c, which fills all four comparators.
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal("OK", m_gdb.Command(string.Format("Z1,{0:x},2", 0x200 + 4 * i)));
            }
            Assert.Equal("OK", m_gdb.Command("Z1,200,2"));     // already set: no second slot
            Assert.Equal("E01", m_gdb.Command("Z1,300,2"));
            // Removing 0x204 frees a comparator, so 0x300 now fits.
            Assert.Equal("OK", m_gdb.Command("z1,204,2"));
            Assert.Equal("OK", m_gdb.Command("Z1,300,2"));
            Assert.Equal("E01", m_gdb.Command("z1,400,2"));    // none set there
        }

        [Fact]
        public void UnalignedMemoryCrossingAKilobyteBoundaryReadsBackAsWritten()
        {
            // Seven bytes land on 0x200003fd through 0x20000403, crossing 0x20000400.
            Assert.Equal("OK", m_gdb.Command("M200003fd,7:01020304050607"));
            // Reading nine bytes from 0x200003fc takes one byte on each side of the written range.
            // Both must read 00, which shows the write touched only its seven bytes.
            Assert.Equal("000102030405060700", m_gdb.Command("m200003fc,9"));
            // In X data, 0x7d escapes the next byte, which is XORed with 0x20. So 0x03 becomes
            // 0x23 and 0x5d becomes 0x7d.
            Assert.Equal("OK", m_gdb.Command("X20000401,2:\x7d\x03\x7d\x5d"));   // escaped '#' and '}'
            Assert.Equal("237d", m_gdb.Command("m20000401,2"));
        }
    }

    /// <summary>The PSoC 5LP target's memory rules, on the simulator's debug port.</summary>
    public class P057_PSoC5TargetTests
    {
        [Fact]
        public void WritesToCodeSpaceAreRefusedAndCachedSramFollowsWrites()
        {
            // The target is built on a fresh simulator channel, and Initialize must succeed before
            // any memory call.
            CyPSoC5LPTarget target = new CyPSoC5LPTarget(new CyIssChannel(), -1, CyIssChannel.DPIDR, 0x2E123069);
            Assert.True(target.Initialize(0).IsOk);

            CyErr err = target.WriteMem(0x100, new byte[] { 1, 2, 3, 4 });
            Assert.True(err.IsNotOk);
            // The refusal names the address as eight hex digits.
            Assert.Contains("0x00000100", err.Message);

            byte[] data;
            Assert.True(target.WriteMem(0x1FFF8010, new byte[] { 0xAA, 0xBB }).IsOk);
            // The first read of 0x1FFF8010 is what the later read at 261 could serve from the
            // cache.
            Assert.True(target.ReadMem(0x1FFF8010, 2, out data).IsOk);
            Assert.Equal(new byte[] { 0xAA, 0xBB }, data);
            Assert.True(target.WriteMem(0x1FFF8011, new byte[] { 0xCC }).IsOk);   // invalidates the cached line
            Assert.True(target.ReadMem(0x1FFF8010, 2, out data).IsOk);
            // 0xAA stays and 0xCC replaces 0xBB. A stale cached line would still show 0xBB.
            Assert.Equal(new byte[] { 0xAA, 0xCC }, data);
        }
    }

    /// <summary>
    /// The IDE's side of debugging: the IDE started with its plug-ins file and -dbgiss, the FM
    /// debugger's backend for the simulated part (from the IDE's debugger plug-in), debugging an ELF
    /// of its own through gdb-multiarch and the stub the backend starts.
    /// </summary>
    [Collection("serial")]
    public class P057_BackendTests : IDisposable
    {
        /// <summary>
        /// The plug-ins file is in the conf folder, one level above the folder that holds the
        /// assemblies.
        /// </summary>
        static readonly string PluginsFile = Path.Combine(Path.GetDirectoryName(typeof(NorleNoApp).Assembly.Location), "..", "conf", "norleno.plugins");
        /// <summary>
        /// A unique folder per test instance. Dispose deletes it only if it was created.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "p057be-" + Guid.NewGuid().ToString("N"));
        readonly NorleNoApp app;
        /// <summary>
        /// The TargetStopped handler adds each stop here, so a test can wait for stops on its own
        /// thread.
        /// </summary>
        readonly BlockingCollection<NorleNo.Common.Debugger.GDB.CyReturnedBreakPoint> stops = new BlockingCollection<NorleNo.Common.Debugger.GDB.CyReturnedBreakPoint>();
        readonly CyGdbBackend backend;

        public P057_BackendTests()
        {
            // The install folder (devices/, bin/callelor.exe) is the one above the assemblies.
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            app = NorleNoApp.CreateConsoleUnattendedApp(new[] { "-f", PluginsFile, "-nosplash", CalleLorPlugin.ARG_DEBUGGING_ISS });
            ICyDcDevice fm = CyDcPlugin.GetAppPlugin().DeviceCatalog.GetDevice("FM0+_S6E1A1");
            // Single fails unless exactly one debugger supports the device, and the cast requires
            // that debugger's backend to be a CyGdbBackend.
            backend = (CyGdbBackend)CyDebuggerPlugin.GetAppPlugin().Debuggers.Single(d => d.IsSupported(fm)).CreateBackend();
            backend.TargetStopped += stops.Add;
        }

        public void Dispose()
        {
            // EndSession runs even when the test has already ended the session. The app is
            // disposed after it.
            backend.EndSession();
            app.Dispose();
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Waits up to 30 s, and fails with a message rather than blocking when nothing arrives.
        /// </summary>
        T Take<T>(BlockingCollection<T> from)
        {
            T item;
            Assert.True(from.TryTake(out item, 30000), "no answer from the backend");
            return item;
        }

        /// <summary>
        /// The request receives done.Add as its completion callback and must return Ok at once. The
        /// status arrives later through the callback, and its error message becomes the assertion
        /// message.
        /// </summary>
        T Done<T>(Func<CyCommandComplete<T, int>, CyErr> request)
        {
            BlockingCollection<CyCompletedCommandStatus<T, int>> done = new BlockingCollection<CyCompletedCommandStatus<T, int>>();
            Assert.True(request(done.Add).IsOk);
            CyCompletedCommandStatus<T, int> status = Take(done);
            Assert.True(status.Error.IsOk, status.Error.Message);
            return status.Data;
        }

        /// <summary>
        /// The same pattern for commands that complete with no data; only the error is checked.
        /// </summary>
        void Done(Func<CyCommandComplete<int>, CyErr> request)
        {
            BlockingCollection<CyErr> done = new BlockingCollection<CyErr>();
            Assert.True(request(s => done.Add(s.Error)).IsOk);
            Assert.True(Take(done).IsOk);
        }

        [Fact]
        public void DebugsAnElfOnTheSimulatedTarget()
        {
            string elf = P049_ArmSession.BuildElf(dir);
            Assert.True(backend.StartSession(null, true, elf, new string[0]).IsOk);
            // Drains the stop that follows the session start, so the Take at 332 gets the
            // breakpoint hit and not this one.
            Take(stops);

            NorleNo.Common.Debugger.GDB.CyReturnedBreakPoint bp = Done<NorleNo.Common.Debugger.GDB.CyReturnedBreakPoint>(cb => backend.SetBreakpoint(cb, 0, "t.c", 14));
            Done(cb => backend.Continue(cb, 0));
            NorleNo.Common.Debugger.GDB.CyReturnedBreakPoint hit = Take(stops);
            Assert.Equal("tick", hit.Function);
            Assert.Equal(bp.Address, hit.Address);

            CyReturnedRegisters regs = Done<CyReturnedRegisters>(cb => backend.GetRegisters(cb, 0));
            Assert.Equal((uint)hit.Address, regs.Registers.Single(r => r.First.Name == "pc").Second);
            // Expects the word at 0x20000008 to read 3, least significant byte first.
            Assert.Equal(new byte[] { 3, 0, 0, 0 }, Done<CyReturnedMemory>(cb => backend.ReadMemory(cb, 0, null, 0x20000008, 4)).Data);
            byte[] written = { 0x78, 0x56, 0x34, 0x12 };
            Done<CyReturnedMemory>(cb => backend.WriteMemory(cb, 0, null, 0x20000010, written));
            Assert.Equal(written, Done<CyReturnedMemory>(cb => backend.ReadMemory(cb, 0, null, 0x20000010, 4)).Data);

            // A step over ends in a stop whose reason is SteppingEndRange.
            Done(cb => backend.StepOver(cb, 0));
            Assert.Equal(CyBreakReason.SteppingEndRange, Take(stops).Reason);
            // Tag holds the breakpoint's number. With the breakpoint deleted, the continue runs
            // freely until Break halts it with a Signal stop.
            Done(cb => backend.DeleteBreakpoint(cb, 0, (int)bp.Tag));
            Done(cb => backend.Continue(cb, 0));
            Done(cb => backend.Break(cb, 0));
            Assert.Equal(CyBreakReason.Signal, Take(stops).Reason);
            Assert.True(backend.EndSession().IsOk);
        }

        [Fact]
        public void ABreakpointOnALineWithoutCodeIsReported()
        {
            string elf = P049_ArmSession.BuildElf(dir);
            Assert.True(backend.StartSession(null, true, elf, new string[0]).IsOk);
            BlockingCollection<CyErr> done = new BlockingCollection<CyErr>();
            Assert.True(backend.SetBreakpoint<int>(s => done.Add(s.Error), 0, "t.c", 999).IsOk);
            Assert.Contains("999", Take(done).Message);
        }
    }

    /// <summary>
    /// The IDE as its user starts it (-dbgiss for the simulated part, -dbgcc for the command console):
    /// Debug starts a session on the ELF (what the command does with the file it asks for), Debug >
    /// Windows > Command Console shows GDB's console, Stop Debugging ends the session.
    /// </summary>
    [Collection("serial")]
    public class P057_IdeDebugTests : IDisposable
    {
        /// <summary>
        /// Internal so that the other test classes share the same path.
        /// </summary>
        internal static readonly string PluginsFile = Path.Combine(Path.GetDirectoryName(typeof(NorleNoApp).Assembly.Location), "..", "conf", "norleno.plugins");
        readonly string dir = Path.Combine(Path.GetTempPath(), "p057ide-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        static ToolStripMenuItem Open(ToolStripItemCollection items, string text)
        {
            // '&' marks a menu mnemonic and is stripped before comparing. Single requires exactly
            // one match, and the item is opened as a user would open it before clicking inside it.
            ToolStripMenuItem item = items.OfType<ToolStripMenuItem>().Single(i => i.Text.Replace("&", "") == text);
            item.ShowDropDown();
            return item;
        }

        /// <summary>Pumps the UI until the condition holds (30 s at most).</summary>
        static bool Until(Func<bool> condition)
        {
            // Pumps window messages every 20 ms. The final call checks again, so a condition that
            // becomes true at the deadline still passes.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!condition() && DateTime.Now < end)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        static void Type(TextBox input, string command)
        {
            input.Text = command;
            // OnKeyDown is protected on Control, so it is called through reflection to act as an
            // Enter key press on the text just set.
            typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(input, new object[] { new KeyEventArgs(Keys.Enter) });
        }

        [Fact]
        public void DebugShowsTheStopAndRegistersInTheConsoleAndStopEndsTheSession()
        {
            string elf = P049_ArmSession.BuildElf(dir);
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            string console = null, output = null;
            bool ended = false;
            Exception failure = null;
            // The install folder (devices/, bin/callelor.exe) is the one above the assemblies.
            using (NorleNoApp app = NorleNoApp.CreateDynamicAttendedApp(new[] { "-f", PluginsFile, "-nosplash", CalleLorPlugin.ARG_DEBUGGING_ISS, "-dbgcc" }))
            using (System.Windows.Forms.Timer watchdog = new System.Windows.Forms.Timer { Interval = 120000 })
            {
                // The Form, ToolWindows and AutomationHost members used below come from this cast.
                NorleNoFramework framework = (NorleNoFramework)app.pvt_Framework;
                // As an automation client: no registration prompts.
                framework.AutomationHost.AutomationActive = true;
                NorleNo.Common.ProjMgmt.LanlaToSettings settings = CyApp.AquireSettings<NorleNo.Common.ProjMgmt.LanlaToSettings>();
                // The old value is kept so that the finally block can restore it.
                bool noKeilDialog = settings.NoKeilRegistrationDialog;
                settings.NoKeilRegistrationDialog = true;
                CyBackendWrapper session = CyDebuggerPlugin.GetAppPlugin().BackendWrapper;
                // The whole scenario runs on the UI thread once the main form is shown, because
                // Program.Run blocks until the form closes. Exceptions are stored in failure and
                // checked after Run returns.
                app.AppForm.Shown += (s, e) =>
                {
                    try
                    {
                        // A file gdb can't read is reported in the Output window, and no session runs.
                        Assert.True(session.StartSession(Path.Combine(dir, "none.elf")).IsNotOk);
                        // The Output pane's lines are captured now and checked once the app has
                        // closed.
                        output = string.Join("\n", NorleNo.Framework.CyOutputPlugin.GetAppPlugin().OutputWindow.SelectedPane.Lines);
                        Assert.Equal(CyAutomation.CyAutoDbgRunState.NotRunning, session.RunStatus);

                        CyErr err = session.StartSession(elf);
                        Assert.True(err.IsOk, err.Message);
                        ToolStripItemCollection menus = framework.Form.MainMenuStrip.Items;
                        // Opens Debug, then Windows, then Command Console, as a user would.
                        Open(Open(Open(menus, "Debug").DropDownItems, "Windows").DropDownItems, "Command Console").PerformClick();
                        // Single requires exactly one Command Console tool window.
                        CyConsoleView view = framework.ToolWindows.OfType<CyDebugToolWindow<CyConsoleView>>().Single().View;
                        Type(view.Input, "break tick");
                        Assert.True(Until(() => view.Output.Text.Contains("Breakpoint 1 at")));
                        Type(view.Input, "continue");
                        // Waits for the MI stop record and for the session to stop running, so the
                        // next command meets a halted target.
                        Assert.True(Until(() => view.Output.Text.Contains("*stopped,reason=\"breakpoint-hit\"") && !session.WillRun));
                        Type(view.Input, "info registers");
                        Assert.True(Until(() => view.Output.Text.Contains("<tick+")));
                        console = view.Output.Text;
                        Open(Open(menus, "Debug").DropDownItems, "Stop Debugging").PerformClick();
                        // Records whether Stop Debugging left the session not running. The
                        // assertion waits until after Run.
                        ended = session.RunStatus == CyAutomation.CyAutoDbgRunState.NotRunning;
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                    finally
                    {
                        // Restores the setting and ends the session. The form is closed through
                        // BeginInvoke so the close runs after the Shown handler returns.
                        settings.NoKeilRegistrationDialog = noKeilDialog;
                        session.EndSession();
                        framework.Form.BeginInvoke(new Action(() => framework.Form.Close()));
                    }
                };
                // If the handler never finishes, the form closes after 120 s, so Run returns and
                // the test can fail.
                watchdog.Tick += (s, e) => app.AppForm.Close();
                watchdog.Start();
                NorleNo.Program.Run(app);
            }
            // An exception thrown on the UI thread fails the test here.
            Assert.Null(failure);
            Assert.Contains("Unable to start debugging", output);
            Assert.Contains("func=\"tick\",args=[],file=\"t.c\"", console);
            // The pc line of info registers shows the value in hex twice and the symbol as tick
            // plus an offset.
            Assert.Matches(@"pc +0x[0-9a-f]+ +0x[0-9a-f]+ <tick\+\d+>", console);
            Assert.True(ended);
        }
    }

    /// <summary>
    /// The PSoC 5 debugger's backend checks the project's design-wide resources before a session
    /// (CyPsocBackend): a setting that blocks the debug port, and a bus clock under 3x the channel's.
    /// </summary>
    [Collection("serial")]
    public class P057_PsocBackendTests
    {
        /// <summary>
        /// A system model whose GetDebugEnabled returns Ok with debugging disabled and "Debug
        /// Select" as the setting's name.
        /// </summary>
        class BlockingSystem : NorleNo.Device.FitLib.DesignWideResources.Systems.CySystemModel
        {
            public BlockingSystem() : base(null, null) { }

            public override CyErr GetDebugEnabled(out bool debugEnabled, out string settingName)
            {
                debugEnabled = false;
                settingName = "Debug Select";
                return CyErr.Ok;
            }
        }

        /// <summary>
        /// A clock model in which GetClockActualFreq gives 4 MHz for any clock id. Its other
        /// members return empty or neutral values.
        /// </summary>
        class Clocks : ICyResourceModel, NorleNo.Device.FitLib.DesignWideResources.ICyClockModel
        {
            public CyResourceType ResourceType { get { return CyResourceType.cTypeClocks; } }
            public NorleNo.CyAutomation.ICyAutoDwrCategory CreateAutoModel() { return null; }
            public CyFrequency GetClockActualFreq(string clockId) { return new CyFrequency(4, CyFrequency.MHZ_UNIT); }
            public NorleNo.Device.FitLib.DesignWideResources.Clocks.ICyClockInfoQuery GetClockInfoQueryByID(string clkID) { return null; }
            public bool GetClockEnabled(string clkID) { return true; }
            public bool ContainsError(string clkID) { return false; }
            public CyStsMsgNoticeSet NoticeSet { get { return null; } }
            public ICyResourceModelMgr DWRMgr { get { return null; } }
            public IEnumerable<string> ClockIDs { get { yield break; } }
            public string GetClockDisplayName(string clkID) { return clkID; }
            public double GetClockPlusAccuracyPercent(string clkID) { return 0; }
            public double GetClockMinusAccuracyPercent(string clkID) { return 0; }
            public NorleNo.Common.Db.GarreTec.CyClockDomains GetClockDomain(string clkID) { return NorleNo.Common.Db.GarreTec.CyClockDomains.UNKNOWN; }
            public bool IsScBoostPumpClk(string clkID) { return false; }
            public int ActiveClockSolver { get { return 0; } }
            public uint NumClockSolvers { get { return 1; } }
            public bool GetStartedOnReset(string clkID) { return true; }
            public string DividerSourceClockId { get { return null; } }
            public bool ReservedForClockUse(CyPad pad, out string clkName) { clkName = null; return false; }
            public string GetDesignWideClockCompName() { return string.Empty; }
            public IEnumerable<string> ConfigurableClockIDs { get { yield break; } }
            public NorleNo.Common.Db.GarreTec.CyClockScope GetClockScope(string clkID) { return NorleNo.Common.Db.GarreTec.CyClockScope.System; }
            public bool GetClockIsDirectConnect(string clkID) { return false; }
            public Dictionary<string, string> GetAPIParamDict(string clkID) { return null; }
        }

        [Fact]
        public void ABlockedDebugPortAndASlowBusClockStopTheSessionWithTheirMessages()
        {
            List<CyStsMsg> shown = new List<CyStsMsg>();
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            using (NorleNoApp app = NorleNoApp.CreateConsoleUnattendedApp(new[] { "-f", P057_IdeDebugTests.PluginsFile, "-nosplash" }))
            {
                // Every message the app shows is added to shown, so the test can check the ids and
                // the order.
                app.MessageManager.SetMessageArbitrationHandlers(shown.Add, null);
                NorleNo.Common.ProjMgmt.DWR.CyDWRMgr dwr = new NorleNo.Common.ProjMgmt.DWR.CyDWRMgr();
                dwr.AllModels.Add(new BlockingSystem());
                dwr.AllModels.Add(new Clocks());
                CyDebuggerPlugin plugin = CyDebuggerPlugin.GetAppPlugin();
                // The project data wraps the DWR manager that holds both models, for the backend's
                // checks.
                plugin.ProjectData = new BrileVikDebugData(dwr);
                // A 4 MHz bus clock is under 3 x the simulated channel's 1.5 MHz.
                CyPSoC5LPTarget target = new CyPSoC5LPTarget(new CyIssChannel(), -1, CyIssChannel.DPIDR, 0x2E123069);
                // The debugger is chosen by its type name, and Single requires exactly one match.
                ICyDebuggerBackend backend = plugin.Debuggers.Single(d => d.GetType().Name == "CyPSoC5Debugger").CreateBackend();

                CyErr err = backend.StartSession(target, true, "none.elf", new string[0]);
                Assert.Equal("Unable to start the debug session.", err.Message);
                Assert.Equal(new[] { "M0004", "M0007" }, shown.Select(m => m.MsgId));
                Assert.Contains("\"Debug Select\" setting", shown[0].MsgText + shown[0].MsgSummary);
            }
        }
    }
}

namespace NorleNo.Tests
{
    /// <summary>
    /// The PSoC 3 debugger's backend as the IDE's debugger plug-in makes it: a Keil (OMF-51) program goes
    /// through the toolchain's omf2elf, readelf and objdump, then the stub and the toolchain's GDB, which no
    /// machine here has (its failure ends the session); a file omf2elf refuses stops the session with its output.
    /// </summary>
    [Collection("serial")]
    public class P057_Psoc3BackendTests : IDisposable
    {
        /// <summary>
        /// The folder is created in the initializer, so it exists before the test writes its files.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "p057p3-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Builds a record as a type byte, a 16-bit length (low byte first) that counts the body
        /// plus the checksum, the body, and a checksum byte that makes all bytes sum to 0 mod 256.
        /// The length's high byte is always 0, so a body must stay under 255 bytes. Example: type
        /// 0x02 with body 01 54 FD 00 gives 02 05 00 01 54 FD 00, which sums to 0x159, so the
        /// checksum is 0xA7.
        /// </summary>
        static byte[] Record(int type, params byte[] body)
        {
            byte[] record = new byte[] { (byte)type, (byte)(body.Length + 1), 0 }.Concat(body).ToArray();
            return record.Concat(new[] { (byte)-record.Sum(b => b) }).ToArray();
        }

        [Fact]
        public void AnOmfProgramReachesTheToolchainsGdbAndARefusedFileStopsTheSession()
        {
            // Module "T": at 0 ljmp main, main (3) mov sp,#7 and sjmp $; public symbol main.
            string omf = Path.Combine(dir, "t.omf"), bad = Path.Combine(dir, "bad.omf");
            File.WriteAllBytes(omf, Record(0x02, 1, (byte)'T', 0xFD, 0)
                .Concat(Record(0x06, 0, 0, 0, 0x02, 0x00, 0x03, 0x75, 0x81, 0x07, 0x80, 0xFE))
                .Concat(Record(0x16, 0, 0, 3, 0, 0, 4, (byte)'m', (byte)'a', (byte)'i', (byte)'n'))
                .Concat(Record(0x04, 1, (byte)'T', 0, 0, 0, 0)).ToArray());
            // Plain text, so the file is not a module.
            File.WriteAllText(bad, "not a module");
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            using (NorleNoApp app = NorleNoApp.CreateConsoleUnattendedApp(new[] { "-f", P057_IdeDebugTests.PluginsFile, "-nosplash", CalleLorPlugin.ARG_DEBUGGING_ISS }))
            {
                CyDebugger debugger = CyDebuggerPlugin.GetAppPlugin().Debuggers.Single(d => d.GetType().Name == "CyPSoC3Debugger");
                ICyDebuggerBackend backend = debugger.CreateBackend();

                // The conversion writes the .elf beside the input before the session fails at the
                // toolchain's GDB, whose name the error carries.
                CyErr err = backend.StartSession(null, true, omf, new string[0]);
                Assert.True(File.Exists(Path.ChangeExtension(omf, ".elf")));
                Assert.Contains("c8051-elf-gdb.exe", err.Message);

                // The same backend is reused after the failed session.
                err = backend.StartSession(null, true, bad, new string[0]);
                Assert.Contains("not an OMF-51 module", err.Message);
                Assert.False(File.Exists(Path.ChangeExtension(bad, ".elf")));
            }
        }
    }
}
