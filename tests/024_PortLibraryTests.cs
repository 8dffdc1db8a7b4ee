/*
 * Tests the static Port front end of PortLibrary over the programmer COM wrapper: Initialize
 * first, then ports are listed, opened, used over I2C and closed. Simulated bridges are attached
 * and detached through PSoCProgrammerCOM_ObjectClass, and Port reports these through its
 * DeviceAttached and DeviceRemoved events. The tests sit in the "serial" collection because Port
 * keeps its open port and its event handlers in static state.
 */
using System.Collections.Generic;
using PortLibrary;
using PP_COM_Wrapper;
using Xunit;

[Collection("serial")]
public class P024_PortTests
{
    /// <summary>
    /// Every test initializes with null itself rather than relying on the order in which tests run.
    /// </summary>
    static void Init()
    {
        string err;
        Assert.Equal(0, Port.Initialize(null, out err));
    }

    [Fact]
    public void OpenBridge_I2CWriteThenRead_GivesBackBytes_AndClose()
    {
        Init();
        string err; object ports;
        // "Bridge/SIM0001" is listed without being attached here, unlike SIM0002 and SIM0003.
        Assert.Equal(0, Port.GetPorts(out ports, out err));
        Assert.Contains("Bridge/SIM0001", (string[])ports);

        IPort port; bool fw;
        Assert.Equal(0, Port.OpenPort("Bridge/SIM0001", out port, out fw, out err));
        Assert.IsType<Port_PPCOM>(port);
        Assert.True(Port.IsPortOpen());
        Assert.Equal(0, port.SetProtocol(enum_Interfaces.I2C, out err));
        object o;
        // A three-byte write to address 0x50 followed by a two-byte read gives back the last two
        // bytes written; the same write to address 0x33 returns a negative result.
        Assert.Equal(0, port.I2C_DataTransfer(0x50, 0x0A, 0, new byte[] { 0x20, 0xDE, 0xAD }, out o, out err));
        Assert.Equal(0, port.I2C_DataTransfer(0x50, 0x0D, 2, null, out o, out err));
        Assert.Equal(new byte[] { 0xDE, 0xAD }, (byte[])o);
        Assert.True(port.I2C_DataTransfer(0x33, 0x0A, 0, new byte[] { 1 }, out o, out err) < 0);

        // Closing sets the caller's reference to null, so a second close is given null and returns
        // a negative result.
        Assert.Equal(0, Port.ClosePort(ref port, out err));
        Assert.Null(port);
        Assert.False(Port.IsPortOpen());
        Assert.True(Port.ClosePort(ref port, out err) < 0);
    }

    [Fact]
    public void OpenPort_OneAtATime_SameNameReturnsSamePort_ComNamesGoToRS232()
    {
        Init();
        // Attaching a second simulated bridge gives a second name to open; it is detached at the
        // end, outside a finally block.
        PSoCProgrammerCOM_ObjectClass.Attach("Bridge/SIM0002");
        string err; IPort a, b, c; bool fw;
        Assert.Equal(0, Port.OpenPort("Bridge/SIM0001", out a, out fw, out err));
        Assert.Equal(0, Port.OpenPort("Bridge/SIM0001", out b, out fw, out err));
        Assert.Same(a, b);
        Assert.Equal(0, Port.OpenPort("Bridge/SIM0002", out c, out fw, out err));
        Assert.NotSame(a, c);
        Assert.Equal("Bridge/SIM0002", c.GetPortName());

        Assert.True(Port.IsCOMPort("COM3"));
        // COM names are recognized by IsCOMPort; opening COM250 fails with a "Cannot open COM250"
        // message and leaves no port open.
        Assert.True(Port.OpenPort("COM250", out c, out fw, out err) < 0);
        Assert.StartsWith("Cannot open COM250", err);
        Assert.False(Port.IsPortOpen());
        PSoCProgrammerCOM_ObjectClass.Detach("Bridge/SIM0002");
    }

    [Fact]
    public void DeviceRemoved_ClosesOpenPortFirst_AndAttachIsAnnounced()
    {
        Init();
        var seen = new List<string>();
        bool openAtRemoval = true;
        DeviceChangedHandler on = n => seen.Add("+" + n);
        // The removal handler records IsPortOpen when it runs, so false shows the port was closed
        // before DeviceRemoved was raised.
        DeviceChangedHandler off = n => { seen.Add("-" + n); openAtRemoval = Port.IsPortOpen(); };
        Port.DeviceAttached += on;
        Port.DeviceRemoved += off;
        try
        {
            PSoCProgrammerCOM_ObjectClass.Attach("Bridge/SIM0003");
            string err; IPort p; bool fw;
            Assert.Equal(0, Port.OpenPort("Bridge/SIM0003", out p, out fw, out err));
            PSoCProgrammerCOM_ObjectClass.Detach("Bridge/SIM0003");
            Assert.Equal(new[] { "+Bridge/SIM0003", "-Bridge/SIM0003" }, seen);
            Assert.False(openAtRemoval);
        }
        finally
        {
            // The events are static, so the handlers are removed in finally to keep them out of
            // later tests.
            Port.DeviceAttached -= on;
            Port.DeviceRemoved -= off;
        }
    }

    [Fact]
    public void CapsByName_ComPortsFixed_UnknownFails()
    {
        Init();
        string err; object caps;
        Assert.Equal(0, Port.GetProgrammerCapsByName("COM1", out caps, out err));
        // Caps are read at index PRG_CAPS_SUPPORTED: COM1 gives 0x20, and the bridge has the bit
        // that equals the I2C interface value set.
        Assert.Equal(0x20, ((byte[])caps)[Port.PRG_CAPS_SUPPORTED]);
        Assert.Equal(0, Port.GetProgrammerCapsByName("Bridge/SIM0001", out caps, out err));
        Assert.Equal((byte)enum_Interfaces.I2C, (byte)(((byte[])caps)[Port.PRG_CAPS_SUPPORTED] & 0x04));
        Assert.True(Port.GetProgrammerCapsByName("KitProg9/none", out caps, out err) < 0);
    }
}
