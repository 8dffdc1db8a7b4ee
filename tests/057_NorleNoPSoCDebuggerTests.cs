using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using NorleNo.Common.Base;
using NorleNo.Common.Debugger;
using NorleNo.Common.Debugger.Extensions.Debugger;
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
            m_client.ReceiveTimeout = 20000;
            m_stream = m_client.GetStream();
        }

        public void SendRaw(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            m_stream.Write(bytes, 0, bytes.Length);
        }

        public char ReadChar()
        {
            int c = m_stream.ReadByte();
            Assert.True(c >= 0, "the stub closed the connection");
            return (char)c;
        }

        /// <summary>Sends a packet, checks the stub's +, and returns its reply after checking the reply's checksum.</summary>
        public string Command(string data)
        {
            SendRaw(string.Format("${0}#{1:x2}", data, CyGdbRemoteSession.Checksum(data)));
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
            string sum = new string(new[] { ReadChar(), ReadChar() });
            Assert.Equal(CyGdbRemoteSession.Checksum(sb.ToString()).ToString("x2"), sum);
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
                    string line = p.StandardOutput.ReadLine();
                    Match m = Regex.Match(line ?? p.StandardError.ReadToEnd(), @"port (\d+) \(target: FM0\+_S6E1A1\)");
                    Assert.True(m.Success, line);
                    using (P057_GdbClient gdb = new P057_GdbClient(int.Parse(m.Groups[1].Value)))
                    {
                        Assert.Equal("S05", gdb.Command("?"));
                        // r0-r12, sp, lr, pc, xpsr, each least significant byte first.
                        string regs = gdb.Command("g");
                        Assert.Equal(17 * 8, regs.Length);
                        Assert.Equal("00400020", regs.Substring(13 * 8, 8));
                        Assert.Equal("00000001", regs.Substring(16 * 8, 8));

                        Assert.Equal("OK", gdb.Command("M20000010,4:78563412"));
                        Assert.Equal("78563412", gdb.Command("m20000010,4"));
                        Assert.Equal("OK", gdb.Command("P0=efbeadde"));
                        Assert.Equal("efbeadde", gdb.Command("p0"));

                        // A hardware breakpoint ahead of the PC stops a continue there.
                        uint pc = BitConverter.ToUInt32(CyGdbRemoteSession.FromHex(regs.Substring(15 * 8, 8)), 0);
                        uint target = (pc + 0x40) & ~1u;
                        Assert.Equal("OK", gdb.Command(string.Format("Z1,{0:x},2", target)));
                        Assert.Equal("S05", gdb.Command("c"));
                        Assert.Equal(BitConverter.GetBytes(target), CyGdbRemoteSession.FromHex(gdb.Command("pf")));
                        Assert.Equal("OK", gdb.Command("D"));
                    }
                    Assert.True(p.WaitForExit(20000));
                    Assert.Equal(0, p.ExitCode);
                }
                finally
                {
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
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" -port 0")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process p = Process.Start(info))
            {
                string stdErr = p.StandardError.ReadToEnd();
                p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(30000));
                Assert.Contains("No debug target was found", stdErr);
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
            CyFMTarget target = new CyFMTarget(channel, -1, CyIssChannel.DPIDR, 0x0A100000);
            Assert.True(target.Initialize(0).IsOk);
            m_listener = new TcpListener(IPAddress.Loopback, 0);
            m_listener.Start();
            m_server = new Thread(() =>
            {
                using (TcpClient client = m_listener.AcceptTcpClient())
                {
                    new CyGdbRemoteSession(client.Client, target).Serve();
                }
            });
            m_server.Start();
            m_gdb = new P057_GdbClient(((IPEndPoint)m_listener.LocalEndpoint).Port);
        }

        public void Dispose()
        {
            m_gdb.Dispose();
            m_server.Join(10000);
            m_listener.Stop();
        }

        [Fact]
        public void APacketWithABadChecksumIsRefusedAndTheResentOneAnswered()
        {
            m_gdb.SendRaw("$g#00");
            Assert.Equal('-', m_gdb.ReadChar());
            m_gdb.SendRaw("$g#67");
            Assert.Equal('+', m_gdb.ReadChar());
            Assert.Equal(17 * 8, m_gdb.Reply().Length);
        }

        [Fact]
        public void MalformedAndUnsupportedCommandsGetErrorsOrEmptyReplies()
        {
            Assert.Equal("E01", m_gdb.Command("mzz,4"));
            Assert.Equal("E01", m_gdb.Command("M20000000,4:0102"));   // fewer bytes than the length says
            Assert.Equal("E01", m_gdb.Command("p40"));                 // no register 0x40
            Assert.Equal("", m_gdb.Command("Z0,100,2"));               // software breakpoints: gdb writes them itself
            Assert.Equal("", m_gdb.Command("qUnknownThing"));
        }

        [Fact]
        public void HardwareBreakpointsRunOutAfterTheFourComparators()
        {
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal("OK", m_gdb.Command(string.Format("Z1,{0:x},2", 0x200 + 4 * i)));
            }
            Assert.Equal("OK", m_gdb.Command("Z1,200,2"));     // already set: no second slot
            Assert.Equal("E01", m_gdb.Command("Z1,300,2"));
            Assert.Equal("OK", m_gdb.Command("z1,204,2"));
            Assert.Equal("OK", m_gdb.Command("Z1,300,2"));
            Assert.Equal("E01", m_gdb.Command("z1,400,2"));    // none set there
        }

        [Fact]
        public void UnalignedMemoryCrossingAKilobyteBoundaryReadsBackAsWritten()
        {
            Assert.Equal("OK", m_gdb.Command("M200003fd,7:01020304050607"));
            Assert.Equal("000102030405060700", m_gdb.Command("m200003fc,9"));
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
            CyPSoC5LPTarget target = new CyPSoC5LPTarget(new CyIssChannel(), -1, CyIssChannel.DPIDR, 0x2E123069);
            Assert.True(target.Initialize(0).IsOk);

            CyErr err = target.WriteMem(0x100, new byte[] { 1, 2, 3, 4 });
            Assert.True(err.IsNotOk);
            Assert.Contains("0x00000100", err.Message);

            byte[] data;
            Assert.True(target.WriteMem(0x1FFF8010, new byte[] { 0xAA, 0xBB }).IsOk);
            Assert.True(target.ReadMem(0x1FFF8010, 2, out data).IsOk);
            Assert.Equal(new byte[] { 0xAA, 0xBB }, data);
            Assert.True(target.WriteMem(0x1FFF8011, new byte[] { 0xCC }).IsOk);   // invalidates the cached line
            Assert.True(target.ReadMem(0x1FFF8010, 2, out data).IsOk);
            Assert.Equal(new byte[] { 0xAA, 0xCC }, data);
        }
    }
}
