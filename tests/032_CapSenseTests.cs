using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CapSense.RegisterMap;
using CapSense.Tuner;
using NorleNo.Extensions.Tuner;
using NorleNo.Tests;
using Xunit;

/// <summary>
/// The device end of the tuner's channel (the host's ICyTunerCommApi_v2): a memory image of the
/// component's register map. A command written to the tuner command register completes at once;
/// each read of the whole map counts a scan.
/// </summary>
class P032_Device : ICyTunerCommApi_v2
{
    public byte[] Memory = new byte[0];
    public readonly List<uint> Commands = new List<uint>();
    public int Reads;
    private CyRegRam m_ram;
    public bool Connected;

    /// <summary>The firmware built from these parameters (the project the tuner was opened on).</summary>
    public void Program(CapSense.CyParameters parameters)
    {
        m_ram = new CyRegRam(parameters);
        Memory = m_ram.GetByteArray();
    }

    public int ConfigureCommunications() { return 0; }
    public int ConfigureCommunications(IWin32Window owner) { return 0; }
    public int Connect() { Connected = true; return 0; }
    public int Disconnect() { Connected = false; return 0; }
    public IList<string> GetPorts() { return new List<string> { "SIM/0001" }; }
    public int SelectPort(string port) { return 0; }
    public string SelectedPort { get { return "SIM/0001"; } }
    public int AddressSizeBytes { get { return 2; } }
    public bool IsStreamingBased { get { return false; } }
    public string SummaryInfo { get { return "Port: SIM/0001"; } }
    public string ExtendedSummaryInfo { get { return "Protocol: I2C\nAddress: 8"; } }

    public int ReadData(int address, ref byte[] data, int size)
    {
        lock (Memory)
        {
            if (!Connected) return 5;
            if (address == 0 && size == Memory.Length)
            {
                // The firmware scanned again: a new scan count.
                Reads++;
                Put(m_ram.ScanCounter, (uint)Reads);
            }
            Array.Copy(Memory, address, data, 0, Math.Min(size, Memory.Length - address));
        }
        return 0;
    }

    public int ReadData(int address, ref byte[] data, int size, byte[] head, byte[] tail)
    {
        return ReadData(address, ref data, size);
    }

    public int WriteData(int address, byte[] data, int size)
    {
        lock (Memory)
        {
            if (!Connected) return 5;
            Array.Copy(data, 0, Memory, address, size);
            CyRegister cmd = m_ram.TunerCmd;
            if (address <= cmd.Address && cmd.Address < address + size)
            {
                byte[] reg = new byte[cmd.Size];
                Array.Copy(Memory, cmd.Address, reg, 0, cmd.Size);
                cmd.SetByteArray(reg);
                Commands.Add(m_ram.Cmd.Value);
                m_ram.Complete.Value = 1;
                Array.Copy(cmd.GetByteArray(), 0, Memory, cmd.Address, cmd.Size);
            }
        }
        return 0;
    }

    /// <summary>A register's value in the image, little-endian.</summary>
    private void Put(CyRegItem item, uint value)
    {
        for (int i = 0; i < item.Size; i++)
        {
            Memory[item.Address + i] = (byte)(value >> (8 * i));
        }
    }
}

[Collection("serial")]
public class P032_TunerTests
{
    /// <summary>The instance's parameters as the host hands them to the tuner: strings by name.</summary>
    internal static CyTunerParams_v1 InstanceParams(out CapSense.CyParameters parameters)
    {
        var host = new P017_Host();
        parameters = P017_ParametersTests.WithWidget(host, CapSense.CyEWidgetType.Button, CapSense.CyESensingMode.CSD);
        var result = new CyTunerParams_v1();
        // Every parameter of the instance, valued as the customizer reads it (the symbol's defaults).
        var names = typeof(CapSense.CySettings).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
            .Where(f => f.IsLiteral && f.FieldType == typeof(string)).Select(f => (string)f.GetRawConstantValue());
        foreach (string name in names)
        {
            PropertyInfo prop = typeof(CapSense.CySettings).GetProperty(name);
            if (prop != null && prop.GetIndexParameters().Length == 0 && (prop.PropertyType.IsEnum || prop.PropertyType.IsPrimitive))
            {
                result.SetParameter(name, Convert.ToString(prop.GetValue(parameters.Settings, null)));
            }
        }
        foreach (var kvp in host.Params)
        {
            result.SetParameter(kvp.Key, Convert.ToString(kvp.Value));
        }
        result.SetParameter("INSTANCE_NAME", "CapSense");
        return result;
    }

    /// <summary>Runs the host's launch; look sees the tuner window, then it is closed.</summary>
    internal static bool Launch(CyTunerProviderBase_v2 tuner, CyTunerParams_v1 parameters, ICyTunerCommApi_v2 comm, Action<Form> look)
    {
        Exception failure = null;
        bool looked = false;
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            if (looked)
            {
                // A question the window asks on closing (keep the changes?) is answered No.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    box.DialogResult = DialogResult.No;
                return;
            }
            Form main = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "CyMainForm" && f.Visible);
            if (main == null) return;
            looked = true;
            try { look(main); }
            catch (Exception ex) { failure = ex; }
            main.BeginInvoke((Action)(() => main.DialogResult = DialogResult.OK));
        };
        timer.Start();
        bool ok = tuner.LaunchTuner(parameters, comm, CyTunerGUIMode_v1.PARAMETER_MODE);
        timer.Dispose();
        if (failure != null) throw new Exception("tuner window", failure);
        return ok;
    }

    [Fact]
    public void TheTunerWindowShowsTheWidgetsAndHandsBackTheParameters()
    {
        CapSense.CyParameters parameters;
        CyTunerParams_v1 p = InstanceParams(out parameters);
        var tuner = new CyTunerProvider();
        string title = null;
        bool ok = Launch(tuner, p, new P032_Device(), f => title = f.Text);
        Assert.True(ok);
        Assert.Contains("Tuner", title);
        CyTunerParams_v1 back = tuner.GetParameters();
        Assert.Equal("CapSense", back.GetParameter("INSTANCE_NAME"));
        Assert.Contains("Button0", back.GetParameter("TunerWidgetData"));
    }

    internal static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    /// <summary>Lets the form's timers and the channel's thread run for a while.</summary>
    internal static void Pump(int ms, Func<bool> done)
    {
        DateTime end = DateTime.Now.AddMilliseconds(ms);
        while (DateTime.Now < end && !done())
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(20);
        }
    }

    [Fact]
    public void ConnectAndStartReadSensorDataIntoTheCharts()
    {
        CapSense.CyParameters parameters;
        CyTunerParams_v1 p = InstanceParams(out parameters);
        var device = new P032_Device();
        string sensor = parameters.Sensors[0].Name;
        int points = 0;
        Launch(new CyTunerProvider(), p, device, f =>
        {
            var main = (CyMainForm)f;
            device.Program(Field<CyTuner>(main, "m_tuner").CurrentParameters);
            main.Connect(new object[] { "SIM/0001" });
            Assert.True(device.Connected);
            main.StartCommunication(null);
            var chart = Field<CapSense.Tuner.Controls.Charts.CySensorDataChart>(main, "m_snsDataChart");
            Pump(5000, () => chart.GetRawCountsSeries(sensor).Count > 3);
            points = chart.GetRawCountsSeries(sensor).Count;
            main.StopCommunication(null);
            main.Disconnect(null);
        });
        Assert.True(device.Reads > 3);
        Assert.False(device.Connected);
        Assert.True(points > 3);
    }
}

/// <summary>
/// The bridge on the host's transport (041's channel manager) with the device stand-in plugged in;
/// Unplug pulls it out.
/// </summary>
class P032_Bridge : NorleNo.Common.Transport.ICyChannelMgr
{
    public readonly List<NorleNo.Common.Transport.ICyTransportChannel> Plugged = new List<NorleNo.Common.Transport.ICyTransportChannel>();
    public IEnumerable<NorleNo.Common.Transport.ICyTransportChannel> Channels { get { lock (Plugged) return Plugged.ToList(); } }
    public event EventHandler ChannelAddedEvent;
    public event EventHandler ChannelRemovedEvent;
    public void Unplug() { lock (Plugged) Plugged.Clear(); if (ChannelRemovedEvent != null) ChannelRemovedEvent(this, EventArgs.Empty); }
    public void Dispose() { }
}

/// <summary>
/// The device stand-in on the bridge's I2C channel: the slave at address 8 holds the register map
/// image of the CapSense P4 v3_0 project. A write's first two bytes set the register pointer (high
/// byte first); a read after a restart returns the bytes from the pointer, placed in the reply where
/// 041 takes them. A command written to the tuner command register completes at once; each read of
/// the whole map counts a scan.
/// </summary>
class P032_I2cDevice : NorleNo.Common.Transport.ICyI2cChannel
{
    public const ushort SLAVE = 8;
    public byte[] Memory = new byte[0];
    public int Reads;
    public CapSense_P4_v3_0.RegisterMap.CyRegRam Ram;
    int m_pointer;

    public void Program(CapSense_P4_v3_0.CyParameters parameters)
    {
        Ram = new CapSense_P4_v3_0.RegisterMap.CyRegRam(parameters);
        Memory = Ram.GetByteArray();
    }

    public string Name { get { return "Bridge/SIM0001"; } }
    public string Serialize { get { return Name; } }
    public IEnumerable<NorleNo.Common.Transport.ICyTransportTarget> Targets { get { return new NorleNo.Common.Transport.ICyTransportTarget[0]; } }
    public bool IsTransportActive<T>() { return typeof(T) == typeof(NorleNo.Common.Transport.ICyI2cChannel); }
    public NorleNo.Common.Base.CyErr AcquireChannel() { return NorleNo.Common.Base.CyErr.Ok; }
    public NorleNo.Common.Base.CyErr UnacquireChannel() { return NorleNo.Common.Base.CyErr.Ok; }
    public void ApplyAllProperties() { }
    public NorleNo.Common.Base.CyErr PortAcquire(NorleNo.Common.Transport.CyPortAcquireData acquireData) { return NorleNo.Common.Base.CyErr.Ok; }

    /// <summary>One transfer as 041 encodes it; the reply has the stream's length, its first byte the ack.</summary>
    public byte[] Transfer(byte[] stream, int restartLoc)
    {
        var reply = new byte[stream.Length];
        if (stream[0] >> 1 != SLAVE) return reply;
        lock (Memory)
        {
            int writeEnd = restartLoc > 0 ? restartLoc + 1 : ((stream[0] & 1) == 0 ? stream.Length : 1);
            for (int i = 0; i < writeEnd; i++) reply[i] = 1;
            if (writeEnd >= 3) m_pointer = stream[1] << 8 | stream[2];
            if (writeEnd > 3)
            {
                Array.Copy(stream, 3, Memory, m_pointer, writeEnd - 3);
                var cmd = Ram.TunerCmd;
                if (m_pointer <= cmd.Address && cmd.Address < m_pointer + writeEnd - 3)
                {
                    byte[] reg = new byte[cmd.Size];
                    Array.Copy(Memory, cmd.Address, reg, 0, cmd.Size);
                    cmd.SetByteArray(reg);
                    Ram.Complete.Value = 1;
                    Array.Copy(cmd.GetByteArray(), 0, Memory, cmd.Address, cmd.Size);
                }
            }
            int count = stream.Length - writeEnd - 1;
            if (count > 0)
            {
                if (m_pointer == 0 && count == Memory.Length)
                {
                    // A new scan: its counter, and each sensor's raw count rises with it.
                    Reads++;
                    for (int i = 0; i < Ram.ScanCounter.Size; i++) Memory[Ram.ScanCounter.Address + i] = (byte)(Reads >> (8 * i));
                    foreach (var sensor in Ram.SensorDict.Values)
                    {
                        Memory[sensor.Raw[0].Address] = (byte)(Reads % 200);
                        Memory[sensor.Raw[0].Address + 1] = 4;
                    }
                }
                reply[0] = 1;
                Array.Copy(Memory, m_pointer, reply, restartLoc > 0 ? stream.Length - count - 1 : 1, count);
            }
        }
        return reply;
    }
}

/// <summary>
/// The host's channel to the device (the IDE's tuner channel, not built): 041's transport manager
/// lists the bridges' channels and makes the I2C bus target; the tuner's reads and writes go as I2C
/// packets through 041's encoding. A channel that is gone answers "not connected".
/// </summary>
class P032_TransportComm : ICyTunerCommApi_v2
{
    readonly NorleNo.Common.Transport.CyTransportMgr m_mgr;
    NorleNo.Common.Transport.ICyTransportTarget m_target;
    string m_port;

    public P032_TransportComm(NorleNo.Common.Transport.CyTransportMgr mgr) { m_mgr = mgr; }

    IEnumerable<NorleNo.Common.Transport.ICyTransportChannel> Channels { get { return m_mgr.ChannelManagers.SelectMany(m => m.Channels); } }
    public int ConfigureCommunications() { return 0; }
    public int ConfigureCommunications(IWin32Window owner) { return 0; }
    public IList<string> GetPorts() { return Channels.Select(c => c.Name).ToList(); }
    public int SelectPort(string port) { m_port = port; return GetPorts().Contains(port) ? 0 : 9; }
    public string SelectedPort { get { return m_port; } }
    public int AddressSizeBytes { get { return 2; } }
    public bool IsStreamingBased { get { return false; } }
    public string SummaryInfo { get { return "Port: " + m_port; } }
    public string ExtendedSummaryInfo { get { return "PROTOCOL = I2C\nI2C ADDRESS = 8"; } }

    public int Connect()
    {
        var channel = Channels.FirstOrDefault(c => c.Name == m_port);
        if (channel == null) return 2;
        m_target = m_mgr.CreateTarget(0, channel);
        channel.AcquireChannel();
        return 0;
    }

    public int Disconnect()
    {
        if (m_target != null) m_target.Channel.UnacquireChannel();
        m_target = null;
        return 0;
    }

    bool Send(NorleNo.Common.Transport.CyI2cPacket packet)
    {
        var target = m_target;
        if (!(target is NorleNo.Common.Transport.CyI2cBus) || !Channels.Contains(target.Channel)) return false;
        int restart;
        byte[] stream = NorleNo.Common.Transport.CyTransportUtils.ConvertToByteStream(packet, out restart);
        byte[] reply = ((P032_I2cDevice)target.Channel).Transfer(stream, restart);
        NorleNo.Common.Transport.CyTransportUtils.ExtractI2cResultData(packet, reply, restart);
        return true;
    }

    public int ReadData(int address, ref byte[] data, int size)
    {
        var packet = new NorleNo.Common.Transport.CyI2cPacket(P032_I2cDevice.SLAVE, new[] { (byte)(address >> 8), (byte)address }, size);
        if (!Send(packet)) return 5;
        if (!packet.Ack) return 8;
        Array.Copy(packet.Result, data, size);
        return 0;
    }

    public int ReadData(int address, ref byte[] data, int size, byte[] head, byte[] tail) { return ReadData(address, ref data, size); }

    public int WriteData(int address, byte[] data, int size)
    {
        var bytes = new byte[size + 2];
        bytes[0] = (byte)(address >> 8);
        bytes[1] = (byte)address;
        Array.Copy(data, 0, bytes, 2, size);
        var packet = new NorleNo.Common.Transport.CyI2cPacket(P032_I2cDevice.SLAVE, bytes);
        if (!Send(packet)) return 5;
        return packet.Ack ? 0 : 8;
    }
}

[Collection("serial")]
public class P032_P4v30TunerTests
{
    /// <summary>A placed CapSense_P4_v3_0 instance's parameters as the host hands them to its tuner.</summary>
    static CyTunerParams_v1 InstanceParams()
    {
        var host = new P050_Host();
        host.WithWidget(CapSense_P4_v3_0.CyEWidgetType.Button, CapSense_P4_v3_0.CyESensingMode.CSD);
        host.CommitParamExprs();
        var result = new CyTunerParams_v1();
        // The symbol's parameters the host has no value for take their type's first value.
        foreach (PropertyInfo prop in typeof(CapSense_P4_v3_0.CySettings).GetProperties())
        {
            if (prop.PropertyType.IsEnum && !host.Params.ContainsKey(prop.Name))
            {
                result.SetParameter(prop.Name, Enum.GetValues(prop.PropertyType).GetValue(0).ToString());
            }
        }
        foreach (var kvp in host.Params)
        {
            result.SetParameter(kvp.Key, Convert.ToString(kvp.Value));
        }
        result.SetParameter("IsCapSenseSupported", "true");
        return result;
    }

    static IEnumerable<Control> Flatten(Control c) { return new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(Flatten)); }

    static uint Value(P032_I2cDevice device, CapSense_P4_v3_0.RegisterMap.CyRegItem reg)
    {
        uint value = 0;
        for (int i = reg.Size - 1; i >= 0; i--) value = value << 8 | device.Memory[reg.Address + i];
        return value;
    }

    [Fact]
    public void TheTunerReadsTheSensorsWritesATuningParameterBackAndReportsALostConnection()
    {
        var device = new P032_I2cDevice();
        var bridge = new P032_Bridge();
        bridge.Plugged.Add(device);
        var transport = new NorleNo.Common.Transport.CyTransportMgr();
        transport.AddChannelMgr(bridge);
        int points = 0;
        uint written = 0, wanted = 1;
        int error = 0;
        bool connected = true;
        P032_TunerTests.Launch(new CapSense_P4_v3_0.Tuner.CyTuner(), InstanceParams(), new P032_TransportComm(transport), f =>
        {
            var main = (CapSense_P4_v3_0.Tuner.CyMainForm)f;
            var parameters = P032_TunerTests.Field<CapSense_P4_v3_0.Tuner.CyTunerParameters>(main, "m_parameters");
            device.Program(parameters);
            main.Connect(new object[] { device.Name });
            // The user ticks the sensor in the widget explorer: its data goes to the charts.
            TreeView explorer = Flatten(main).OfType<TreeView>().First(t => t.Nodes.Count > 0);
            explorer.Nodes[0].Nodes[0].Checked = true;
            main.StartCommunication(null);
            var widget = parameters.Widgets[0];
            var chart = P032_TunerTests.Field<CapSense_P4_v3_0.Tuner.Controls.Charts.CySensorDataChart>(main, "m_snsDataChart");
            P032_TunerTests.Pump(5000, () => chart.GetRawCountsSeries(widget.Sensors[0].Name).Count > 3);
            var raw = chart.GetRawCountsSeries(widget.Sensors[0].Name);
            points = raw.Count;
            Assert.InRange(raw.YValues[points - 1], 1024, 1024 + 199);

            // The finger threshold is changed as the property grid does, then applied to the device.
            widget.Properties.FingerThreshold += 7;
            wanted = (uint)widget.Properties.FingerThreshold;
            main.GetType().GetMethod("UpdateGuiDirtyState", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, null);
            P032_TunerTests.Field<ToolStripMenuItem>(main, "m_menuApplyToDevice").PerformClick();
            var fingerTh = device.Ram.WidgetDict[widget.Name].FingerTh;
            P032_TunerTests.Pump(3000, () => Value(device, fingerTh) == wanted);
            written = Value(device, fingerTh);

            // The bridge is pulled out while the tuner reads.
            bridge.Unplug();
            var auto = P032_TunerTests.Field<CapSense_P4_v3_0.Tuner.CyTunerAuto>(main, "m_automation");
            var communication = P032_TunerTests.Field<CapSense_P4_v3_0.Tuner.Communication.CyCommunication>(main, "m_communication");
            P032_TunerTests.Pump(5000, () => (int)auto.CommunicationError != 0 && !communication.IsConnected);
            error = (int)auto.CommunicationError;
            connected = communication.IsConnected;
        });
        Assert.True(device.Reads > 3);
        Assert.True(points > 3);
        Assert.Equal(wanted, written);
        Assert.Equal(5, error);   // ERR_NOT_CONNECTED
        Assert.False(connected);
    }
}
