// Stand-in for the programmer accessor library PP_Accessor (the interfaces a port-manager plug-in
// implements for its host, with their enums, delegates and error code), which no registry serves.
// Only the members that part 034 uses and exposes.
using System.Collections.Generic;
using System.Windows.Forms;

namespace PP_Accessor
{
    /// <summary>
    /// Result of an operation: a code (negative fails, as an HRESULT) and a message.
    /// </summary>
    public class CyErrorCode
    {
        public static readonly CyErrorCode OK = new CyErrorCode(0, "");
        public static readonly CyErrorCode FAIL = new CyErrorCode(-1, "Operation failed");

        public readonly int Error;
        public readonly string Message;

        public CyErrorCode(string message) : this(-1, message) { }

        public CyErrorCode(int code, string message)
        {
            Error = code;
            Message = message ?? "";
        }

        public bool IsOk { get { return Error >= 0; } }
        public bool IsNotOk { get { return !IsOk; } }

        public override string ToString() { return IsOk ? "OK" : Message; }
    }

    /// <summary>
    /// Transfer protocols, a flag set. The names each adapter uses for one protocol share its
    /// value, placed so that Mono's ToString gives the plain name (SWD, I2C, SPI, SWV), which the saved
    /// settings carry; a port type's name stands for the set of protocols it offers.
    /// </summary>
    [System.Flags]
    public enum CyTransferProtocol
    {
        UNKNOWN = 0,
        SWD_DP = 0x01, CY_SWD = 0x01, CyTP_SWD = 0x01, CY_PROTOCOL_SWD = 0x01, MP_SWD = 0x01, CYRF_SWD = 0x01, SWD = 0x01,
        JTAG = 0x02,
        ISSP = 0x04,
        I2C = 0x08, CY_PROTOCOL_I2C = 0x08, CY_COMM_I2C = 0x08, MP_I2C = 0x08,
        CY_SPI = 0x10, CY_COMM_SPI = 0x10, CYRF_SPI = 0x10, SPI = 0x10,
        CyTP_SWV = 0x20, SWV = 0x20,
        MiniProg3 = SWD | JTAG | I2C | SWV,
        MiniProg4_Bridge = I2C | SPI,
        TT_BRIDGE = SWD | I2C | SPI
    }

    /// <summary>
    /// Protocols named per programmer; each has the value of its transfer protocol.
    /// </summary>
    public enum CyCommunicationProtocols
    {
        KITPROG2_I2C = CyTransferProtocol.I2C,
        KITPROG2_SPI = CyTransferProtocol.SPI
    }

    public enum CyVersionStatus
    {
        Unknown, CURRENT, OUTDATED, Release, Obsolete, Un_Supported, UpgradeToRelease, UpgradeToTuneUp
    }

    public enum CyProgrammingStatus
    {
        ERASING, ERASE_COMPLETED, DOWNLOADING, DOWNLOAD_COMPLETED, READING, READ_COMPLETED, COMPARING, COMPARE_COMPLETED
    }

    /// <summary>
    /// The acquire mode byte the host passes to PortAcquire.
    /// </summary>
    public enum CyAcquireTarget
    {
    }

    public delegate void DelegatePortChanged(string portName, bool connected);
    public delegate void DelegateControlChanged(string portType, CyTransferProtocol protocol);
    public delegate void DelegateProgrammingStatusChanged(CyProgrammingStatus status, string message);

    /// <summary>
    /// An open programmer port.
    /// </summary>
    public interface IPort_v1
    {
        event DelegateProgrammingStatusChanged OnProgrammingStatusChanged;
        string GetPortName();
        string GetPortType();
        CyErrorCode IsOpen(out bool portStatus);
        CyErrorCode GetPortInfo(out string portVersion);
        CyErrorCode GetPortStatus(out Dictionary<string, object> portStats);
        CyErrorCode GetPortUpgradeStatus(out CyVersionStatus status, out string msg);
        CyErrorCode ApplySettings(CyTransferProtocol protocol);
        CyErrorCode SetParameter(Dictionary<string, object> param);
        CyErrorCode EnumerateDevices(out string[] devices);
        CyErrorCode SendJtagPacket(byte[] tdiTms, out byte[] result);
        CyErrorCode SendSwdPacket(byte[] data, out byte[] result);
        CyErrorCode SendI2CPacket(byte[] data, int restartLocation, out byte[] result);
        CyErrorCode SendSpiPacket(byte mode, byte[] data, out byte[] result);
        CyErrorCode RequestSwvPackets(out byte[] result);
        CyErrorCode ToggleReset(bool active, int duration);
        CyErrorCode PortAcquire(CyAcquireTarget mode);
        bool IsProgramming();
        CyErrorCode AbortProgramming();
    }

    /// <summary>
    /// The port manager a host's Ports Picker works through.
    /// </summary>
    public interface IPortManager_v1
    {
        event DelegatePortChanged OnPortListChanged;
        event DelegateControlChanged OnControlChanged;
        CyErrorCode GetPortTypes(CyTransferProtocol protocols, out string[] portTypes);
        CyErrorCode GetProtocols(string portType, out CyTransferProtocol protocols);
        CyErrorCode GetPorts(CyTransferProtocol protocols, out string[] ports);
        CyErrorCode OpenPort(string portName, out IPort_v1 port);
        CyErrorCode IsPortOpen(string portName, out bool portStatus);
        CyErrorCode ClosePort(IPort_v1 port);
        CyErrorCode GetSettings(string portType, CyTransferProtocol protocol, out Control control);
        CyErrorCode RestoreSettings(string fileName);
        CyErrorCode SaveSettings(string fileName);
    }
}
