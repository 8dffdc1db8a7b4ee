// Written from its caller (part 057's stub Main): the GDB stub application. It selects the first target
// the debugger plug-in finds on the connected hardware and serves it to a gdb client over TCP with the
// GDB remote serial protocol.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

using NorleNo.Common.Base;
using NorleNo.Common.Debugger.ARM;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Transport;

namespace NorleNo.Common.Debugger.GDB.Stub
{
    /// <summary>
    /// The stub process's application: a console application without a user interface.
    /// Run takes "-port N" (the TCP port, default 3333) and serves one gdb session.
    /// </summary>
    public class CyGdbStubApp : CyApp
    {
        /// <summary>
        /// Only the first "-port" in the arguments counts; without it the listener uses 3333.
        /// </summary>
        public const string ARG_PORT = "-port";
        public const int DEFAULT_PORT = 3333;

        public CyGdbStubApp(string[] args)
            : base(args, false, false, false, true, false, CyProductInfo.CreatePSoCCreatorInfo(), null)
        {
        }

        /// <summary>Selects a target, listens on the port and serves gdb until it detaches or kills the session.</summary>
        public static int Run(string[] args)
        {
            int port = DEFAULT_PORT;
            // A "-port" with no following value, or one that is not a whole number, prints the
            // usage line and ends with exit code 1.
            int index = Array.IndexOf(args, ARG_PORT);
            if (index >= 0 && (index + 1 >= args.Length || !int.TryParse(args[index + 1], out port)))
            {
                Console.Error.WriteLine("Usage: callelor [-port <tcp port>] [-dbgiss]");
                return 1;
            }

            // Only targets that implement ICySupportedTarget qualify; the first one found is
            // served and any others are ignored.
            CyDebugHardwareMgr hardware = CyDebuggerPlugin.GetAppPlugin().HardwareManager;
            ICySupportedTarget target = hardware.GetTargets().OfType<ICySupportedTarget>().FirstOrDefault();
            if (target == null)
            {
                Console.Error.WriteLine("No debug target was found on the connected hardware.");
                return 1;
            }
            // The target is selected before the socket is opened, so a target that cannot be
            // opened ends the program before any port is taken.
            CyErr err = hardware.SelectTarget(target);
            if (err.IsNotOk)
            {
                Console.Error.WriteLine("Cannot open {0}: {1}", target.DisplayName, err.Message);
                return 1;
            }

            // Binding to loopback means only a gdb on the same machine can connect.
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            try
            {
                listener.Start();
                // The port is read back from the bound endpoint, so "-port 0" prints the port the
                // system actually chose.
                Console.WriteLine("Listening for gdb on port {0} (target: {1})", ((IPEndPoint)listener.LocalEndpoint).Port, target.DisplayName);
                // Exactly one client is accepted; when its session ends, the using block closes
                // the connection and Run returns 0.
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    new CyGdbRemoteSession(client.Client, target).Serve();
                }
            }
            catch (SocketException e)
            {
                // Covers a port that cannot be bound, and also socket sends that fail during the
                // session, because CyGdbRemoteSession.Send does not catch them.
                Console.Error.WriteLine("Port {0}: {1}", port, e.Message);
                return 1;
            }
            finally
            {
                // The target is released whether the session ended normally or through a
                // SocketException.
                listener.Stop();
                hardware.ReleaseTarget();
            }
            return 0;
        }
    }

    /// <summary>
    /// One gdb connection: packets $data#checksum (the checksum is the sum of the data bytes modulo
    /// 256, two hex digits), acknowledged with + or - until QStartNoAckMode; a 0x03 byte interrupts a
    /// running target.
    /// </summary>
    public class CyGdbRemoteSession
    {
        private const byte INTERRUPT = 0x03;

        private readonly Socket m_socket;
        private readonly ICySupportedTarget m_target;
        /// <summary>
        /// Bytes received but not yet consumed; one Receive can carry several packets or a trailing
        /// interrupt.
        /// </summary>
        private readonly Queue<byte> m_input = new Queue<byte>();
        /// <summary>
        /// One byte that was read while waiting for an acknowledgement but was neither + nor -;
        /// ReadByte returns it before anything else. A value of -1 means empty.
        /// </summary>
        private int m_pushback = -1;
        /// <summary>
        /// Once set by QStartNoAckMode, no + or - is sent or expected in either direction.
        /// </summary>
        private bool m_noAck;
        /// <summary>
        /// Set by D, by k, or by a disconnect while running; Serve stops after the current reply.
        /// </summary>
        private bool m_done;
        /// <summary>Set by a Ctrl-C from gdb: the next stop is reported as the halt it asked for (S02).</summary>
        private bool m_interrupted;

        public CyGdbRemoteSession(Socket socket, ICySupportedTarget target)
        {
            m_socket = socket;
            m_target = target;
        }

        /// <summary>Halts the target, then answers packets until the client detaches, kills or disconnects.</summary>
        public void Serve()
        {
            // The target is halted first, so the stop reply to gdb's first "?" describes a stopped
            // core.
            m_target.SetRunState(CyDeviceState.Halted);
            string packet;
            while (!m_done && (packet = ReadPacket()) != null)
            {
                string reply = Handle(packet);
                // A null reply means nothing more is to be sent: the answer was already written
                // (QStartNoAckMode), or the session is ending.
                if (reply != null)
                {
                    SendPacket(reply);
                }
            }
        }

        #region Framing

        /// <summary>
        /// The char-to-byte cast and the final cast keep the sum modulo 256. Example: "OK" gives
        /// 0x4F + 0x4B = 0x9A, which is framed as "$OK#9a".
        /// </summary>
        public static byte Checksum(string data)
        {
            int sum = 0;
            foreach (char c in data)
            {
                sum += (byte)c;
            }
            return (byte)sum;
        }

        /// <summary>
        /// The pushed-back byte comes first, then buffered bytes; only an empty buffer triggers one
        /// blocking Receive of up to 4096 bytes. A closed peer (0 bytes) or a socket error both
        /// give -1.
        /// </summary>
        private int ReadByte()
        {
            if (m_pushback >= 0)
            {
                int b = m_pushback;
                m_pushback = -1;
                return b;
            }
            if (m_input.Count == 0)
            {
                byte[] buf = new byte[4096];
                int n;
                try
                {
                    n = m_socket.Receive(buf);
                }
                catch (SocketException)
                {
                    n = 0;
                }
                if (n <= 0)
                {
                    return -1;
                }
                for (int i = 0; i < n; i++)
                {
                    m_input.Enqueue(buf[i]);
                }
            }
            return m_input.Dequeue();
        }

        /// <summary>The next packet with a good checksum (a bad one is answered with -), or null when the client is gone.</summary>
        private string ReadPacket()
        {
            while (true)
            {
                int c;
                // Everything before '$' is skipped, including stray acknowledgements; a 0x03
                // arriving while no command is running halts the target at once.
                while ((c = ReadByte()) != '$')
                {
                    if (c < 0)
                    {
                        return null;
                    }
                    if (c == INTERRUPT)
                    {
                        m_target.SetRunState(CyDeviceState.Halted);
                    }
                }
                StringBuilder data = new StringBuilder();
                while ((c = ReadByte()) != '#')
                {
                    if (c < 0)
                    {
                        return null;
                    }
                    data.Append((char)c);
                }
                int hi = ReadByte(), lo = ReadByte();
                // A missing second checksum digit means the connection ended in mid-packet.
                if (lo < 0)
                {
                    return null;
                }
                int sum;
                // A checksum that is not two hex digits counts as a mismatch. Example: "$g#67"
                // matches because 'g' is 0x67.
                bool ok = int.TryParse(new string(new[] { (char)hi, (char)lo }), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out sum)
                    && sum == Checksum(data.ToString());
                if (!m_noAck)
                {
                    // On a mismatch the loop goes on reading, expecting gdb to resend the same
                    // packet after the '-'.
                    Send(ok ? "+" : "-");
                }
                if (ok)
                {
                    return data.ToString();
                }
            }
        }

        /// <summary>
        /// In acknowledgement mode each '-' resends the same frame, and '+' ends the wait. Any
        /// other byte, such as the '$' of the next packet or a 0x03, is kept for the next ReadByte.
        /// A disconnect stores -1, which leaves the pushback empty.
        /// </summary>
        private void SendPacket(string data)
        {
            Send(string.Format("${0}#{1:x2}", data, Checksum(data)));
            if (!m_noAck)
            {
                int c;
                while ((c = ReadByte()) == '-')
                {
                    Send(string.Format("${0}#{1:x2}", data, Checksum(data)));
                }
                if (c != '+')
                {
                    m_pushback = c;   // no acknowledgement: the byte starts what comes next
                }
            }
        }

        private void Send(string text)
        {
            // Latin-1 maps each char 0-255 to the same byte, so the bytes sent are the ones
            // Checksum summed.
            m_socket.Send(Encoding.GetEncoding("ISO-8859-1").GetBytes(text));
        }

        #endregion

        #region Commands

        /// <summary>The reply to one packet: empty for an unsupported command, Enn for an error, null for none.</summary>
        public string Handle(string packet)
        {
            // Malformed hex (FormatException) and values too large for their type
            // (OverflowException) become E01. Other exceptions are not caught here.
            try
            {
                return HandleCommand(packet);
            }
            catch (FormatException)
            {
                return "E01";
            }
            catch (OverflowException)
            {
                return "E01";
            }
        }

        private string HandleCommand(string packet)
        {
            byte[] buf;
            CyErr err;
            // An empty packet falls to the default case and gets the empty "unsupported" reply.
            switch (packet.Length > 0 ? packet[0] : ' ')
            {
                case '?':
                    return StopReply();
                case 'g':
                    // The register bytes are sent in hex in the order and byte order
                    // ReadAllRegisters returns them; TargetXml describes that order.
                    err = m_target.ReadAllRegisters(out buf);
                    return err.IsOk ? ToHex(buf) : "E01";
                case 'G':
                    return Result(m_target.WriteAllRegisters(FromHex(packet.Substring(1))));
                case 'p':
                    // The register number after 'p' is hex, as in "pf" for register 15.
                    err = m_target.ReadSingleRegister(ParseHex(packet.Substring(1)), out buf);
                    return err.IsOk ? ToHex(buf) : "E01";
                case 'P':
                {
                    // "Pn=value": the register number is hex, and the value is hex bytes decoded
                    // as they come.
                    string[] parts = packet.Substring(1).Split('=');
                    return Result(m_target.WriteSingleRegister(ParseHex(parts[0]), FromHex(parts[1])));
                }
                case 'm':
                {
                    string[] parts = packet.Substring(1).Split(',');
                    uint address;
                    // gdb's address is read as a backend address and converted to a hardware
                    // address. Example: "m20000000,4" reads 4 bytes at the hardware address that
                    // backend 0x20000000 maps to.
                    err = HardwareAddress(parts[0], out address);
                    if (err.IsOk)
                    {
                        err = m_target.ReadMem(address, ParseHex(parts[1]), out buf);
                        return err.IsOk ? ToHex(buf) : "E01";
                    }
                    return "E01";
                }
                case 'M':
                case 'X':
                {
                    int colon = packet.IndexOf(':');
                    string[] parts = packet.Substring(1, colon - 1).Split(',');
                    // 'M' carries hex digits and 'X' carries escaped binary; both are checked
                    // against the stated length before any write.
                    byte[] data = packet[0] == 'M' ? FromHex(packet.Substring(colon + 1)) : Unescape(packet.Substring(colon + 1));
                    if (data.Length != ParseHex(parts[1]))
                    {
                        return "E01";
                    }
                    uint address;
                    err = HardwareAddress(parts[0], out address);
                    // A zero-length write is answered OK without touching the target; gdb sends an
                    // empty X packet to probe whether X is supported.
                    return err.IsOk ? (data.Length == 0 ? "OK" : Result(m_target.WriteMem(address, data))) : "E01";
                }
                // Any address argument after 'c' or 's' is ignored; Resume blocks until the target
                // stops.
                case 'c':
                    return Resume(CyDeviceState.Running);
                case 's':
                    return Resume(CyDeviceState.Stepping);
                case 'v':
                    if (packet == "vCont?")
                    {
                        return "vCont;c;C;s;S";
                    }
                    if (packet.StartsWith("vCont;"))
                    {
                        // The action letter is lowercased, so C and S (with a signal) act as c and
                        // s. The signal and thread ids are ignored, and any other action gets E01.
                        char action = char.ToLowerInvariant(packet[6]);
                        return action == 's' ? Resume(CyDeviceState.Stepping) : action == 'c' ? Resume(CyDeviceState.Running) : "E01";
                    }
                    return string.Empty;
                case 'Z':
                case 'z':
                    return Breakpoint(packet);
                // There is only one thread, so every thread selection is accepted.
                case 'H':
                    return "OK";
                case 'D':
                    // Detach lets the target run on, then ends the session.
                    m_target.SetRunState(CyDeviceState.Running);
                    m_done = true;
                    return "OK";
                case 'k':
                    // Kill ends the session with no reply and no change to the target's run state.
                    m_done = true;
                    return null;
                case 'q':
                case 'Q':
                    return Query(packet);
                default:
                    return string.Empty;
            }
        }

        private string Query(string packet)
        {
            if (packet.StartsWith("qSupported"))
            {
                // PacketSize is written in hex, so it allows 0x4000 bytes. The features transfer
                // is offered only when a register description exists.
                return "PacketSize=4000;QStartNoAckMode+" + (TargetXml() != null ? ";qXfer:features:read+" : string.Empty);
            }
            if (packet == "QStartNoAckMode")
            {
                // The OK must still go out in acknowledgement mode, and be acknowledged, before
                // the flag is set; returning null stops Serve from sending a second reply.
                SendPacket("OK");
                m_noAck = true;
                return null;
            }
            if (packet == "qAttached")
            {
                // "1" tells gdb it attached to an existing process.
                return "1";
            }
            if (packet == "qC")
            {
                // A single thread with id 1: qC names it, "m1" lists it, and "l" ends the list.
                return "QC1";
            }
            if (packet == "qfThreadInfo")
            {
                return "m1";
            }
            if (packet == "qsThreadInfo")
            {
                return "l";
            }
            if (packet.StartsWith("qRcmd,"))
            {
                // The monitor command arrives hex-encoded; it is decoded as ASCII and split on
                // single spaces.
                return Monitor(Encoding.ASCII.GetString(FromHex(packet.Substring(6))).Split(' '));
            }
            if (packet.StartsWith("qXfer:features:read:target.xml:") && TargetXml() != null)
            {
                string[] range = packet.Substring("qXfer:features:read:target.xml:".Length).Split(',');
                // Offset and length are hex. Example: a 1200-character document read at 0,400
                // returns "m" plus 1024 characters, and then 400,400 returns "l" plus the last
                // 176.
                int offset = (int)ParseHex(range[0]), length = (int)ParseHex(range[1]);
                string xml = TargetXml();
                if (offset >= xml.Length)
                {
                    return "l";
                }
                string part = xml.Substring(offset, Math.Min(length, xml.Length - offset));
                return (offset + part.Length < xml.Length ? "m" : "l") + part;
            }
            return string.Empty;
        }

        /// <summary>
        /// The pipe commands GDB passes on from "monitor" (CyPipeReadMemoryCmd/CyPipeWriteMemoryCmd), on the target's
        /// hardware addresses: "rdmem 0xADDR SIZE" answers the bytes in hex, "wrmem 0xADDR HEX" answers OK, a failure
        /// its message; the answer goes as GDB's console output (an O packet). Other commands are unsupported.
        /// </summary>
        private string Monitor(string[] words)
        {
            // Exactly three words are required, so doubled spaces make the command unsupported.
            // The address must carry a 0x prefix.
            if (words.Length != 3 || (words[0] != "rdmem" && words[0] != "wrmem") || !words[1].StartsWith("0x"))
            {
                return string.Empty;
            }
            // Unlike 'm' and 'M', these addresses go to the target unconverted, as hardware
            // addresses. The rdmem size is decimal.
            uint address = ParseHex(words[1].Substring(2));
            byte[] buf = null;
            CyErr err = words[0] == "rdmem" ? m_target.ReadMem(address, uint.Parse(words[2], CultureInfo.InvariantCulture), out buf)
                : m_target.WriteMem(address, FromHex(words[2]));
            // The result goes out as an O packet before the final OK, so a failed command still
            // replies OK and shows its message on gdb's console. For wrmem, buf stays null and the
            // console text is "OK".
            SendPacket("O" + ToHex(Encoding.ASCII.GetBytes((err.IsNotOk ? err.Message : buf == null ? "OK" : ToHex(buf)) + "\n")));
            return "OK";
        }

        /// <summary>The register layout of an ARM core (r0-r12, sp, lr, pc, xpsr), the order ReadAllRegisters gives.</summary>
        private string TargetXml()
        {
            // Returning null for other hardware makes qSupported leave out the features transfer,
            // so gdb falls back to its own register layout.
            if (!(m_target.Hardware is CyArmV6mHardware))
            {
                return null;
            }
            StringBuilder xml = new StringBuilder("<?xml version=\"1.0\"?><!DOCTYPE target SYSTEM \"gdb-target.dtd\"><target><architecture>arm</architecture><feature name=\"org.gnu.gdb.arm.m-profile\">");
            foreach (CyRegister reg in m_target.Hardware.GeneralRegisters)
            {
                // gdb is given pointer types for sp, pc and lr so it displays them as addresses.
                string type = reg.Name == "sp" ? "data_ptr" : reg.Name == "pc" || reg.Name == "lr" ? "code_ptr" : "int";
                xml.AppendFormat("<reg name=\"{0}\" bitsize=\"{1}\" type=\"{2}\"/>", reg.Name, reg.BitWidth, type);
            }
            return xml.Append("</feature></target>").ToString();
        }

        /// <summary>Starts the target running (or stepping) and waits until it halts or the client interrupts.</summary>
        private string Resume(CyDeviceState state)
        {
            // The loop polls IsRunning, and between polls waits up to 10 ms (Poll takes
            // microseconds) for client input.
            CyErr err = m_target.SetRunState(state);
            if (err.IsNotOk)
            {
                return "E01";
            }
            while (true)
            {
                CyRsltOrErr<bool> running = m_target.IsRunning;
                if (running.IsNotOk)
                {
                    return "E01";
                }
                if (!running.Value)
                {
                    return StopReply();
                }
                // Buffered bytes are checked first, because bytes already taken off the socket do
                // not make Poll report readable.
                if (m_input.Count > 0 || m_socket.Poll(10000, SelectMode.SelectRead))
                {
                    int c = ReadByte();
                    if (c < 0)
                    {
                        m_done = true;
                        return null;
                    }
                    // Only 0x03 has an effect while running; other bytes are read and dropped. The
                    // flag makes the next stop reply S02 instead of the cause the target reports.
                    if (c == INTERRUPT)
                    {
                        m_target.SetRunState(CyDeviceState.Halted);
                        m_interrupted = true;
                    }
                }
            }
        }

        /// <summary>S02 for a halt on request, T05 with the watchpoint's address for a data watchpoint, else S05.</summary>
        private string StopReply()
        {
            CyPair<CyHaltReason, CyDebugAddress> reason;
            CyErr err = m_target.GetHaltReason(out reason);
            // An interrupt takes precedence over whatever halt reason the target gives; S02 and
            // S05 carry the signal numbers for interrupt and trap.
            if (m_interrupted)
            {
                m_interrupted = false;
                return "S02";
            }
            if (err.IsNotOk || reason == null)
            {
                return "S05";
            }
            switch (reason.First)
            {
                case CyHaltReason.WRITE_WATCHPOINT:
                    // The watchpoint address is reported in backend form, in lowercase hex.
                    return string.Format("T05watch:{0:x};", reason.Second.BackendAddress);
                case CyHaltReason.READ_WATCHPOINT:
                    return string.Format("T05rwatch:{0:x};", reason.Second.BackendAddress);
                case CyHaltReason.ACCESS_WATCHPOINT:
                    return string.Format("T05awatch:{0:x};", reason.Second.BackendAddress);
                default:
                    return "S05";
            }
        }

        /// <summary>Z/z type,address,kind: 1 is a hardware breakpoint, 2-4 write, read and access watchpoints; 0 is unsupported.</summary>
        private string Breakpoint(string packet)
        {
            string[] parts = packet.Substring(1).Split(',');
            CyHardwareBreakpointType type = (CyHardwareBreakpointType)ParseHex(parts[0]);
            // Types 0 and above ACCESS_WATCHPOINT get the empty reply, which gdb reads as
            // unsupported.
            if (type == CyHardwareBreakpointType.SOFTWARE_BREAKPOINT || type > CyHardwareBreakpointType.ACCESS_WATCHPOINT)
            {
                return string.Empty;
            }
            CyDebugAddress address;
            CyErr err = m_target.Hardware.CreateAddressFromBackend("0x" + parts[1], out address);
            if (err.IsOk)
            {
                uint length = ParseHex(parts[2].Split(';')[0]);
                err = packet[0] == 'Z' ? m_target.InsertBreakpoint(type, address, length) : m_target.RemoveBreakpoint(type, address, length);
            }
            return Result(err);
        }

        /// <summary>
        /// gdb's hex address is taken as a backend address and converted to a hardware address; on
        /// failure the address is 0 and the error is returned.
        /// </summary>
        private CyErr HardwareAddress(string hex, out uint address)
        {
            CyDebugAddress debugAddress;
            CyErr err = m_target.Hardware.CreateAddressFromBackend("0x" + hex, out debugAddress);
            address = err.IsOk ? debugAddress.HardwareAddress : 0;
            return err;
        }

        private static string Result(CyErr err)
        {
            return err.IsOk ? "OK" : "E01";
        }

        #endregion

        #region Encoding

        /// <summary>
        /// No 0x prefix is accepted. An empty string throws FormatException and more than 8
        /// significant digits throws OverflowException; Handle turns both into E01.
        /// </summary>
        private static uint ParseHex(string hex)
        {
            return uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Two lowercase digits per byte, in array order.
        /// </summary>
        public static string ToHex(byte[] data)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in data)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        public static byte[] FromHex(string hex)
        {
            // An odd digit count cannot form whole bytes, so it is rejected the same way as a bad
            // digit.
            if (hex.Length % 2 != 0)
            {
                throw new FormatException("odd number of hex digits");
            }
            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = byte.Parse(hex.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return data;
        }

        /// <summary>X packet data: 0x7d escapes the next byte, which is XORed with 0x20.</summary>
        private static byte[] Unescape(string data)
        {
            List<byte> bytes = new List<byte>();
            for (int i = 0; i < data.Length; i++)
            {
                // Each char is taken as one byte, matching how ReadPacket built the string from
                // bytes. Example: "}\x03" decodes to 0x23, the '#' that could not be sent raw.
                bytes.Add(data[i] == 0x7d ? (byte)(data[++i] ^ 0x20) : (byte)data[i]);
            }
            return bytes.ToArray();
        }

        #endregion
    }
}
