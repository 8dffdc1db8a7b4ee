// Stand-in for the programmer COM server (PSoCProgrammerCOM_ObjectClass of its interop assembly),
// a device server that can't be had here. It holds a small simulated USB-I2C bridge: the ports
// present (the PP_COM_PORTS environment variable, comma-separated, else "Bridge/SIM0001"), open and
// close, power on/off and voltage, protocol and speed, and an I2C bus with one memory-backed slave
// at 7-bit address 0x50 (8-bit 0xA0/0xA1): the first byte of a write sets its register pointer, the
// rest are stored from there, and a read returns the bytes from the pointer on. Every call returns
// an int >= 0 on success and an error text otherwise. Only the members that parts 024 and 034 call.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace PP_COM_Wrapper
{
    public delegate void PortChangedEventHandler(string portName);

    public class PSoCProgrammerCOM_ObjectClass
    {
        const int S_OK = 0, E_FAIL = -1;
        public const int SlaveAddress = 0x50;

        /// <summary>One simulated bridge; shared by every object, as the devices are.</summary>
        class Bridge
        {
            public string Name;
            public PSoCProgrammerCOM_ObjectClass Owner;
            public bool Powered;
            public int VoltageMv = 5000;
            public int Protocol = (int)enumInterfaces.I2C;
            public int Speed = (int)enumI2Cspeed.CLK_100K;
            public int Connector;
            public readonly byte[] Memory = new byte[256];
            public byte Pointer;
        }

        static readonly object sync = new object();
        static readonly List<Bridge> bridges = new List<Bridge>();
        static readonly List<WeakReference> objects = new List<WeakReference>();

        static PSoCProgrammerCOM_ObjectClass()
        {
            string names = Environment.GetEnvironmentVariable("PP_COM_PORTS");
            foreach (string n in (string.IsNullOrEmpty(names) ? "Bridge/SIM0001" : names).Split(','))
                if (n.Trim() != "") bridges.Add(new Bridge { Name = n.Trim() });
        }

        Bridge open;
        Process server;

        /// <summary>False once this object's server process has been ended: its ports are free again and it raises no events.</summary>
        bool Alive { get { return server == null || !server.HasExited; } }

        public event PortChangedEventHandler Connected;
        public event PortChangedEventHandler Disconnected;

        public PSoCProgrammerCOM_ObjectClass()
        {
            lock (sync) objects.Add(new WeakReference(this));
        }

        /// <summary>Plugs a simulated bridge in and raises Connected on every server object.</summary>
        public static void Attach(string portName)
        {
            lock (sync)
            {
                if (bridges.Any(b => b.Name == portName)) return;
                bridges.Add(new Bridge { Name = portName });
            }
            foreach (var o in Live()) o.Connected?.Invoke(portName);
        }

        /// <summary>Unplugs a simulated bridge: its port closes and Disconnected is raised.</summary>
        public static void Detach(string portName)
        {
            lock (sync)
            {
                Bridge b = bridges.FirstOrDefault(x => x.Name == portName);
                if (b == null) return;
                bridges.Remove(b);
                if (b.Owner != null) b.Owner.open = null;
            }
            foreach (var o in Live()) o.Disconnected?.Invoke(portName);
        }

        static List<PSoCProgrammerCOM_ObjectClass> Live()
        {
            lock (sync)
            {
                objects.RemoveAll(w => !w.IsAlive);
                return objects.Select(w => w.Target as PSoCProgrammerCOM_ObjectClass).Where(o => o != null && o.Alive).ToList();
            }
        }

        /// <summary>
        /// The server process watches the client and ends with it. Here that server is a small
        /// shell process; its id is returned, never the caller's own. Ending it frees this
        /// object's ports.
        /// </summary>
        public int _StartSelfTerminator(int clientProcessID)
        {
            var psi = new ProcessStartInfo("/bin/sh", "-c \"while kill -0 " + clientProcessID + " 2>/dev/null; do sleep 1; done\"")
            { UseShellExecute = false, CreateNoWindow = true };
            server = Process.Start(psi);
            return server.Id;
        }

        static int Fail(out string strError, string text)
        {
            strError = text;
            return E_FAIL;
        }

        int NeedOpen(out string strError)
        {
            strError = "";
            if (open == null) return Fail(out strError, "Port is not open!");
            return S_OK;
        }

        public int GetPorts(out object ports, out string strError)
        {
            strError = "";
            lock (sync) ports = bridges.Select(b => b.Name).ToArray();
            return S_OK;
        }

        public int OpenPort(string portName, out string strError)
        {
            strError = "";
            lock (sync)
            {
                Bridge b = bridges.FirstOrDefault(x => x.Name == portName);
                if (b == null) return Fail(out strError, "Port " + portName + " not found!");
                if (b.Owner != null && b.Owner != this && b.Owner.Alive) return Fail(out strError, "Port " + portName + " is in use by another application!");
                if (open != null && open != b) open.Owner = null;
                b.Owner = this;
                open = b;
            }
            return S_OK;
        }

        public int ClosePort(out string strError)
        {
            if (NeedOpen(out strError) < 0) return E_FAIL;
            lock (sync) { open.Owner = null; open = null; }
            return S_OK;
        }

        public int IsPortOpen(out int isOpen, out string strError)
        {
            strError = "";
            isOpen = open != null ? 1 : 0;
            return S_OK;
        }

        static object Caps()
        {
            // Byte 1: power toggle, power supply, voltage read-back; byte 4: I2C and SPI;
            // byte 5: 5 V, 3.3 V, 2.5 V and 1.8 V.
            return new byte[] { 0, 0x07, 0, 0, (byte)(enumInterfaces.I2C | enumInterfaces.SPI), 0x0F };
        }

        public int GetProgrammerCapabilities(out object caps, out string strError)
        {
            caps = null;
            if (NeedOpen(out strError) < 0) return E_FAIL;
            caps = Caps();
            return S_OK;
        }

        public int GetProgrammerCapsByName(string portName, out object caps, out string strError)
        {
            strError = "";
            caps = null;
            lock (sync)
                if (!bridges.Any(b => b.Name == portName)) return Fail(out strError, "Port " + portName + " not found!");
            caps = Caps();
            return S_OK;
        }

        public int GetProgrammerVersion(out string version, out string strError)
        {
            version = "";
            if (NeedOpen(out strError) < 0) return E_FAIL;
            version = "USB2IIC Bridge Firmware 1.40";
            return S_OK;
        }

        public int GetProgrammerRevID(out int revID, out string strError)
        {
            revID = 0;
            if (NeedOpen(out strError) < 0) return E_FAIL;
            revID = 0x1F;
            return S_OK;
        }

        public int PowerOn(out string strError)
        {
            if (NeedOpen(out strError) < 0) return E_FAIL;
            open.Powered = true;
            return S_OK;
        }

        public int PowerOff(out string strError)
        {
            if (NeedOpen(out strError) < 0) return E_FAIL;
            open.Powered = false;
            return S_OK;
        }

        /// <summary>Power word: bit 0x02 is set while the bridge supplies the target.</summary>
        public int GetPower(out int power, out string strError)
        {
            power = 0;
            if (NeedOpen(out strError) < 0) return E_FAIL;
            power = open.Powered ? 0x02 : 0;
            return S_OK;
        }

        public int GetPower1(out int power, out int voltage, out string strError)
        {
            voltage = 0;
            if (GetPower(out power, out strError) < 0) return E_FAIL;
            voltage = open.Powered ? open.VoltageMv : 0;
            return S_OK;
        }

        public int GetPower2(out int power, out int voltage1, out int voltage2, out string strError)
        {
            voltage2 = 0;
            return GetPower1(out power, out voltage1, out strError);
        }

        /// <summary>Takes the voltage in volts as text ("5.0", "3.3", "2.5", "1.8").</summary>
        public int SetPowerVoltage(string voltage, out string strError)
        {
            if (NeedOpen(out strError) < 0) return E_FAIL;
            double v;
            string digits = new string((voltage ?? "").TakeWhile(c => char.IsDigit(c) || c == '.').ToArray());
            if (!double.TryParse(digits, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v)
                || !new[] { 5.0, 3.3, 2.5, 1.8 }.Contains(v))
                return Fail(out strError, "Voltage '" + voltage + "' is not supported!");
            open.VoltageMv = (int)Math.Round(v * 1000);
            return S_OK;
        }

        /// <summary>Takes any protocol enum (this one or a caller's with the same values).</summary>
        public int SetProtocol(Enum protocol, out string strError)
        {
            if (NeedOpen(out strError) < 0) return E_FAIL;
            int p = Convert.ToInt32(protocol);
            if (p != (int)enumInterfaces.I2C && p != (int)enumInterfaces.SPI)
                return Fail(out strError, "Protocol " + protocol + " is not supported by the bridge!");
            open.Protocol = p;
            return S_OK;
        }

        public int SetProtocolClock(Enum clock, out string strError) { return NotSupported("Protocol clock", out strError); }

        public int SetProtocolConnector(int connector, out string strError)
        {
            if (NeedOpen(out strError) < 0) return E_FAIL;
            open.Connector = connector;
            return S_OK;
        }

        public int SetAcquireMode(string mode, out string strError) { return NotSupported("Acquire", out strError); }

        public int I2C_SetSpeed(Enum speed, out string strError)
        {
            if (NeedOpen(out strError) < 0) return E_FAIL;
            int s = Convert.ToInt32(speed);
            if (!Enum.IsDefined(typeof(enumI2Cspeed), s))
                return Fail(out strError, "I2C speed " + speed + " is not supported!");
            open.Speed = s;
            return S_OK;
        }

        int NeedI2C(out string strError)
        {
            if (NeedOpen(out strError) < 0) return E_FAIL;
            if (open.Protocol != (int)enumInterfaces.I2C) return Fail(out strError, "I2C protocol is not selected!");
            return S_OK;
        }

        public int I2C_GetDeviceList(out object deviceList, out string strError)
        {
            deviceList = null;
            if (NeedI2C(out strError) < 0) return E_FAIL;
            deviceList = new byte[] { SlaveAddress };
            return S_OK;
        }

        public int I2C_ResetBus(out string strError)
        {
            if (NeedI2C(out strError) < 0) return E_FAIL;
            return S_OK;
        }

        /// <summary>
        /// mode bits: 0x01 read, 0x02 start, 0x04 restart, 0x08 stop. A write gives back one ACK
        /// (1) per byte; a read gives back readLen bytes. Mode 0x08 alone only ends the transfer.
        /// </summary>
        public int I2C_DataTransfer(int deviceAddr, int mode, int readLen, object dataIN, out object dataOUT, out string strError)
        {
            dataOUT = new byte[0];
            if (NeedI2C(out strError) < 0) return E_FAIL;
            if ((mode & 0x07) == 0) return S_OK;
            if (deviceAddr != SlaveAddress)
                return Fail(out strError, "Address 0x" + deviceAddr.ToString("X2") + " is not acknowledged!");
            Bridge b = open;
            if ((mode & 0x01) != 0)
            {
                byte[] r = new byte[Math.Max(readLen, 0)];
                for (int i = 0; i < r.Length; i++) r[i] = b.Memory[b.Pointer++];
                dataOUT = r;
                return S_OK;
            }
            byte[] w = dataIN as byte[] ?? new byte[0];
            if (w.Length > 0)
            {
                byte start = w[0];
                for (int i = 1; i < w.Length; i++) b.Memory[(byte)(start + i - 1)] = w[i];
                b.Pointer = start;
            }
            dataOUT = Enumerable.Repeat((byte)1, w.Length).ToArray();
            return S_OK;
        }

        public int SPI_ConfigureBus(Enum bitOrder, Enum mode, object freq, object extra, out string strError)
        {
            if (NeedOpen(out strError) < 0) return E_FAIL;
            if (open.Protocol != (int)enumInterfaces.SPI) return Fail(out strError, "SPI protocol is not selected!");
            return S_OK;
        }

        /// <summary>The simulated SPI slave echoes what it is sent (MISO tied to MOSI).</summary>
        public int SPI_DataTransfer(int mode, object dataIN, out object dataOUT, out string strError)
        {
            dataOUT = null;
            if (NeedOpen(out strError) < 0) return E_FAIL;
            if (open.Protocol != (int)enumInterfaces.SPI) return Fail(out strError, "SPI protocol is not selected!");
            dataOUT = ((dataIN as byte[]) ?? new byte[0]).Clone();
            return S_OK;
        }

        public int SPI_GetSupportedFreq(out object freq, out string strError)
        {
            freq = null;
            if (NeedOpen(out strError) < 0) return E_FAIL;
            freq = new int[] { 100000, 400000, 1000000 };
            return S_OK;
        }

        public int SWV_Setup(Enum mode, int baudRate, object extra, out string strError) { return NotSupported("SWV", out strError); }

        public int SWV_ReadData(out object dataOUT, out string strError)
        {
            dataOUT = new byte[0];
            if (NeedOpen(out strError) < 0) return E_FAIL;
            return Fail(out strError, "Timeout: no SWV data.");
        }

        public int USB2IIC_DataTransfer(object dataIN, out object dataOUT, out string strError) { dataOUT = null; return NotSupported("USB2IIC packets", out strError); }
        // Programmer (debug) functions: the simulated bridge is no programmer, so each one refuses.
        int NotSupported(string what, out string strError)
        {
            if (NeedOpen(out strError) < 0) return E_FAIL;
            return Fail(out strError, what + " is not supported by the bridge!");
        }

        public int DAP_AcquireChip1(object mode, out string strError) { return NotSupported("Acquire", out strError); }
        public int DAP_AcquireChip2(object mode, out string strError) { return NotSupported("Acquire", out strError); }
        public int SWD_SendPacket(object data, out object dataOUT, out string strError) { dataOUT = null; return NotSupported("SWD", out strError); }
        public int jtagio(int mode, object data, out object dataOUT) { dataOUT = null; string e; return NotSupported("JTAG", out e); }
        public int JTAG_SetChainConfig(int numDevices, object irLengths, out string strError) { return NotSupported("JTAG", out strError); }
        public int JTAG_EnumerateDevices(out object deviceList, out string strError) { deviceList = null; return NotSupported("JTAG", out strError); }
        public int ToggleReset(int active, int duration, out string strError) { return NotSupported("Reset line", out strError); }
        public int ProgrammerLedState(int led, int state, out string strError) { return NotSupported("LED control", out strError); }
    }
}
