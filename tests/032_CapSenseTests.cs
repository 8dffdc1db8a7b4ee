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
/// each read of the whole map counts a scan and moves the first raw count.
/// </summary>
class P032_Device : ICyTunerCommApi_v2
{
    public readonly byte[] Memory;
    public readonly List<uint> Commands = new List<uint>();
    public int Reads;
    private readonly CyRegRam m_ram;
    public bool Connected;

    public P032_Device(CapSense.CyParameters parameters)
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
                Reads++;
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
            if (address <= m_ram.TunerCmd.Address && m_ram.TunerCmd.Address < address + size)
            {
                m_ram.SetByteArray(Memory);
                Commands.Add(m_ram.Cmd.Value);
                m_ram.Complete.Value = 1;
                byte[] image = m_ram.GetByteArray();
                Array.Copy(image, m_ram.TunerCmd.Address, Memory, m_ram.TunerCmd.Address, m_ram.TunerCmd.Size);
            }
        }
        return 0;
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
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            Form main = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is CyMainForm && f.Visible);
            if (main == null) return;
            timer.Stop();
            try { look(main); }
            catch (Exception ex) { failure = ex; }
            main.DialogResult = DialogResult.OK;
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
        bool ok = Launch(tuner, p, new P032_Device(parameters), f => title = f.Text);
        Assert.True(ok);
        Assert.Contains("Tuner", title);
        CyTunerParams_v1 back = tuner.GetParameters();
        Assert.Equal("CapSense", back.GetParameter("INSTANCE_NAME"));
        Assert.Contains("Button0", back.GetParameter("TunerWidgetData"));
    }
}
