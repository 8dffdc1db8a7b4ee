/*
 * Checks how the transport layer turns SWD, JTAG and I2C packets into byte streams, and how it
 * writes the reply bytes back into those packets using the offsets the encoder returned. It then
 * runs the plug-in's transport manager over fake channel managers and channels. Those tests count
 * HardwareChanged events, create targets from silicon ids and acquire or release channels. Last,
 * the Device Configuration page is shown in a real form to check that adding a device reaches the
 * saved settings, and that an empty name is reported through a recording message display. The
 * tests that build an app use P041_App, which gives each app its own temporary settings folder and
 * deletes it on dispose. They share the "serial" xUnit collection, so they do not run in parallel
 * with each other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Transport;
using NorleNo.Framework;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// An app installed at the root (its dtd/ holds the settings schema) whose settings live in a fresh
    /// folder, removed on Dispose.
    /// </summary>
    class P041_App : CyApp
    {
        /// <summary>
        /// The settings folder this instance was given; Dispose deletes it with everything inside.
        /// </summary>
        readonly string m_appData;

        /// <summary>
        /// Sets AUTOMATION_OVERRIDE_EXE_PATH to the local path of the assembly holding CyApp before
        /// the base constructor runs, then creates an empty folder for this app's settings.
        /// </summary>
        public static P041_App Create(bool graphical)
        {
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            // The "N" format gives 32 hex digits without hyphens, so every app gets a new folder
            // and no test sees settings saved by an earlier run.
            string appData = Path.Combine(Path.GetTempPath(), "p041-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(appData);
            return new P041_App(appData, graphical);
        }

        /// <summary>
        /// The folder is passed as the value that follows CYCM_APP_DATA_PATH in the argument array;
        /// graphical is passed through unchanged.
        /// </summary>
        P041_App(string appData, bool graphical)
            : base(new[] { CYCM_APP_DATA_PATH, appData }, graphical, false, false, true, false, CyProductInfo.CreatePSoCCreatorInfo(), null)
        {
            m_appData = appData;
        }

        protected override void Dispose(bool wasUser)
        {
            // The base is disposed first, so the app is finished with its settings before the
            // folder goes; the recursive delete also removes any files the test saved.
            base.Dispose(wasUser);
            if (Directory.Exists(m_appData)) Directory.Delete(m_appData, true);
        }
    }

    /// <summary>The SWD, JTAG and I2C byte streams the channels are sent, and their replies.</summary>
    public class P041_PacketEncodingTests
    {
        /// <summary>
        /// The offsets the encoder returns are the only link between the stream and the reply, so
        /// extraction must get the same packets in the same order.
        /// </summary>
        [Fact]
        public void SwdPacketsBecomeRequestBytesAndRepliesFillThem()
        {
            // DP IDCODE read (request 0xA5) and DP CTRL/STAT write (request 0xA9) with its 4 data bytes.
            CySwdPacket read = new CySwdPacket(false, true, 0x0, new byte[0]);
            // The write carries its four data bytes, which follow its request byte in the stream.
            // The read starts with an empty array, which extraction replaces.
            CySwdPacket write = new CySwdPacket(false, false, 0x4, new byte[] { 0x00, 0x00, 0x00, 0x50 });
            LinkedList<int> offsets;
            byte[] stream = CyTransportUtils.ConvertToByteStream(new[] { read, write }, out offsets);

            Assert.Equal(new byte[] { 0xA5, 0xA9, 0x00, 0x00, 0x00, 0x50 }, stream);
            // One offset per packet, in packet order: 1 for the read and 5 for the write.
            Assert.Equal(new[] { 1, 5 }, offsets.ToArray());

            // The reply: the read's 4 data bytes and ack, then the write's ack.
            CyTransportUtils.ExtractSwdResultData(new[] { read, write }, new byte[] { 0x77, 0x04, 0xB1, 0x0B, 0x01, 0x04 }, offsets);
            // Traced from the reply 77 04 B1 0B 01 04: the read takes the first four bytes as data
            // and 0x01 as its ack, and the write takes the last byte, 0x04.
            Assert.Equal(new byte[] { 0x77, 0x04, 0xB1, 0x0B }, read.Data);
            Assert.Equal(1, read.Ack);
            Assert.Equal(4, write.Ack);
        }

        /// <summary>
        /// Minimal JTAG channel. Its sends, acquire and switch calls do nothing and return Ok, and
        /// JtagChain and Targets both return the Chain list the test fills. IsTransportActive is
        /// true only when this stub is itself a T.
        /// </summary>
        class JtagChannel : ICyJtagChannel
        {
            public List<ICyJtagTarget> Chain = new List<ICyJtagTarget>();
            public IEnumerable<ICyJtagTarget> JtagChain { get { return Chain; } }
            public string Name { get { return "jtag"; } }
            public string Serialize { get { return Name; } }
            public double OperatingFrequency { get { return 1; } }
            public CyErr SendPacket(ICyTransportTarget target, IEnumerable<CyJtagPacket> packets) { return CyErr.Ok; }
            public CyErr SendPacket(ICyTransportTarget target, IEnumerable<CyI2cPacket> packets) { return CyErr.Ok; }
            public CyErr SwitchTo(byte index) { return CyErr.Ok; }
            public CyErr PortAcquire(CyPortAcquireData acquireData) { return CyErr.Ok; }
            public IEnumerable<ICyTransportTarget> Targets { get { return Chain; } }
            public bool IsTransportActive<T>() { return this is T; }
            public CyErr AcquireChannel() { return CyErr.Ok; }
            public CyErr UnacquireChannel() { return CyErr.Ok; }
            public void ApplyAllProperties() { }
        }

        /// <summary>
        /// The packets address the second target in the chain by its Index. The first target sits
        /// ahead of it, so the encoder must put it in BYPASS: four extra 1 bits in the IR scan and
        /// one extra bit in the DR scan.
        /// </summary>
        [Fact]
        public void JtagPacketsWalkTheTapAndReadTheTargetsBitsBack()
        {
            JtagChannel channel = new JtagChannel();
            channel.Chain.Add(new CyUnsupportedJtagTarget(channel, "first", 1, 4));
            CyUnsupportedJtagTarget target = new CyUnsupportedJtagTarget(channel, "second", 2, 4);
            channel.Chain.Add(target);

            CyJtagPacket ir = new CyJtagPacket(true, new[] { true, false, true, true }, false);
            CyJtagPacket dr = new CyJtagPacket(false, new bool[3], true);
            LinkedList<CyPair<int, int>> offsets;
            // The chain and the target index are passed along with the packets, because the
            // encoder needs them to place the bypass bits around the target's own bits.
            byte[] stream = CyTransportUtils.ConvertToByteStream(new[] { ir, dr }, channel.JtagChain, target.Index, out offsets);

            // Per byte four cycles, TMS low nibble, TDI high nibble. IR: reset (11111 0), to Shift-IR
            // (1100), the first target's BYPASS (1111), ours (1011) leaving on its last bit, Update,
            // Idle. DR from Idle: to Shift-DR (100), one bypass bit, our 3 bits, Update, Idle, padding.
            Assert.Equal(new byte[] { 0x0F, 0x0D, 0xC0, 0x70, 0x36, 0x81, 0x0C, 0x00 }, stream);
            // The first values trace the cycle counts. The IR bits start at 6 reset cycles + 4 to
            // Shift-IR + 4 bypass = 14. The DR bits start at 3 cycles to Shift-DR + 1 bypass bit =
            // 4.
            Assert.Equal(new[] { 14, 4 }, offsets.Select(p => p.First).ToArray());
            Assert.Equal(new[] { 5, 3 }, offsets.Select(p => p.Second).ToArray());

            // TDO bits, LSB first; the DR packet's bits start at cycle 20 + 4.
            CyTransportUtils.ExtractJtagResultData(new[] { ir, dr }, new byte[] { 0xFF, 0xFF, 0xFF, 0x05, 0x00, 0x00 }, offsets);
            Assert.Null(ir.Result);
            Assert.Equal(new[] { true, false, true }, dr.Result);
        }

        /// <summary>
        /// A 7-bit address is shifted left with the direction bit below it, so 0x50 becomes 0xA0
        /// for a write and 0xA1 for a read; restart is 0 when no read follows.
        /// </summary>
        [Fact]
        public void I2cPacketsCarryTheAddressAndAReadAfterRestartKeepsOnlyTheData()
        {
            int restart;
            CyI2cPacket write = new CyI2cPacket(0x50, new byte[] { 0x10, 0xAB });
            Assert.Equal(new byte[] { 0xA0, 0x10, 0xAB }, CyTransportUtils.ConvertToByteStream(write, out restart));
            Assert.Equal(0, restart);
            // Reply bytes are per-byte acks here: the address byte got 1, and the 0 for the
            // register byte makes Ack false.
            CyTransportUtils.ExtractI2cResultData(write, new byte[] { 1, 0, 0 }, 0);
            Assert.False(write.Ack);   // the register byte was not acknowledged

            CyI2cPacket wide = new CyI2cPacket(0x123, new byte[] { 0x01 });
            // The 10-bit form follows the I2C standard: 11110, then address bits 9–8 (01 for
            // 0x123), then the write bit, which gives 0xF2; the low byte 0x23 follows.
            Assert.Equal(new byte[] { 0xF2, 0x23, 0x01 }, wide.PacketData);   // 10-bit address

            CyI2cPacket read = new CyI2cPacket(0x50, new byte[] { 0x10 }, 2);
            // A read after a register write sends the write part, then the read address 0xA1, then
            // one 0x00 placeholder for each of the two bytes to read; restart marks where the read
            // part begins.
            Assert.Equal(new byte[] { 0xA0, 0x10, 0xA1, 0x00, 0x00 }, CyTransportUtils.ConvertToByteStream(read, out restart));
            Assert.Equal(1, restart);
            // The three leading 1 bytes are acks, so Ack is true. Result keeps only the two data
            // bytes, 0x5A and 0x5B, without the acks.
            CyTransportUtils.ExtractI2cResultData(read, new byte[] { 1, 1, 1, 0x5A, 0x5B, 0 }, restart);
            Assert.True(read.Ack);
            Assert.Equal(new byte[] { 0x5A, 0x5B }, read.Result);
        }
    }

    /// <summary>The plug-in's transport manager over channels the host hands it (the host's part is played here).</summary>
    [Collection("serial")]
    public class P041_TransportManagerTests
    {
        /// <summary>
        /// Fake channel that implements every channel interface. Active chooses the single
        /// transport IsTransportActive reports. Fails makes AcquireChannel return an error without
        /// setting Acquired. Applied records that ApplyAllProperties was called.
        /// </summary>
        class Channel : ICyTransportChannel, ICySwdChannel, ICyJtagChannel, ICyI2cChannel
        {
            public Type Active;
            public bool Acquired, Applied, Fails;
            public List<ICyTransportTarget> TargetList = new List<ICyTransportTarget>();
            public string Name { get; set; }
            public string Serialize { get { return Name; } }
            public double OperatingFrequency { get { return 1; } }
            public bool RequiresCmsisDapWorkaround { get { return false; } }
            public CyErr SendPacket(ICyTransportTarget target, IEnumerable<CySwdPacket> packets) { return CyErr.Ok; }
            public CyErr SendPacket(ICyTransportTarget target, IEnumerable<CyJtagPacket> packets) { return CyErr.Ok; }
            public CyErr SendPacket(ICyTransportTarget target, IEnumerable<CyI2cPacket> packets) { return CyErr.Ok; }
            public CyErr SwitchTo(byte index) { return CyErr.Ok; }
            public CyErr SendSwjSequence() { return CyErr.Ok; }
            public CyErr PortAcquire(CyPortAcquireData acquireData) { return CyErr.Ok; }
            public IEnumerable<ICyTransportTarget> Targets { get { return TargetList; } }
            public IEnumerable<ICyJtagTarget> JtagChain { get { return TargetList.OfType<ICyJtagTarget>(); } }
            public bool IsTransportActive<T>() { return typeof(T) == Active; }
            public CyErr AcquireChannel() { if (Fails) return new CyErr("busy"); Acquired = true; return CyErr.Ok; }
            public CyErr UnacquireChannel() { Acquired = false; return CyErr.Ok; }
            public void ApplyAllProperties() { Applied = true; }
        }

        /// <summary>
        /// Fake channel manager. Plug adds a channel and then raises ChannelAddedEvent; nothing
        /// ever raises ChannelRemovedEvent.
        /// </summary>
        class ChannelMgr : ICyChannelMgr
        {
            public List<ICyTransportChannel> List = new List<ICyTransportChannel>();
            public IEnumerable<ICyTransportChannel> Channels { get { return List; } }
            public event EventHandler ChannelAddedEvent;
            public event EventHandler ChannelRemovedEvent;
            public void Plug(ICyTransportChannel c) { List.Add(c); if (ChannelAddedEvent != null) ChannelAddedEvent(this, EventArgs.Empty); }
            public void Dispose() { }
        }

        [Fact]
        public void ChannelsComeAndGoAndTargetsAreMadeForTheirSiliconIds()
        {
            using (CyApp app = P041_App.Create(false))
            {
                CyTransportPlugin plugin = new CyTransportPlugin();
                plugin.Init(new NorleNoFramework());
                // The plug-in is stored in the app's repository under its GUID string, where the
                // utilities used later can look it up.
                app.DataRepository[plugin.PluginInfo.Guid.ToString()] = plugin;   // the plug-in loader's part
                CyTransportMgr mgr = plugin.TransportManager;
                int changes = 0;
                mgr.HardwareChanged += (s, e) => changes++;

                ChannelMgr hw = new ChannelMgr();
                mgr.AddChannelMgr(hw);
                // The same manager is added a second time. The count of 3 below shows this raises
                // no further event and does not double the channel events.
                mgr.AddChannelMgr(hw);
                Channel swd = new Channel { Name = "KitProg", Active = typeof(ICySwdChannel) };
                Channel busy = new Channel { Name = "MiniProg", Active = typeof(ICyJtagChannel), Fails = true };
                hw.Plug(swd);
                hw.Plug(busy);
                Assert.Equal(3, changes);   // the manager once, each channel

                // Known, unknown and user-defined devices.
                ICyTransportTarget m0 = mgr.CreateTarget(CyKnownDevices.ARM_CM0_ID, swd);
                Assert.IsType<CyUnsupportedSwdTarget>(m0);
                Assert.Equal("ARM Cortex-M0", m0.DisplayName);
                // An id that matches no known or user-defined device gives a CyUnknownTarget named
                // with the id in lower-case hex.
                ICyTransportTarget unknown = mgr.CreateTarget(0x1a2b, swd);
                Assert.IsType<CyUnknownTarget>(unknown);
                Assert.Equal("Unknown Device (0x1a2b)", unknown.DisplayName);
                // Once the user defines id 0x1a2b with a 6-bit IR, the same id on the JTAG channel
                // resolves to a JTAG target whose InstrRegisterSize is 6.
                mgr.AddUserDefinedDevice(new CySavedDevice("Board", 0x1a2b, new CySavedDevice.CyJtagOptions(6)), false);
                CyUnsupportedJtagTarget mine = Assert.IsType<CyUnsupportedJtagTarget>(mgr.CreateTarget(0x1a2b, busy));
                Assert.Equal(6, mine.InstrRegisterSize);
                // On a channel whose active transport is I2C, the result is a bus object rather
                // than a device target.
                Assert.IsType<CyI2cBus>(mgr.CreateTarget(0, new Channel { Name = "I2C", Active = typeof(ICyI2cChannel) }));

                // Acquire every channel that can be, then release all but one.
                Assert.True(CyTransportUtils.AcquireChannels());
                Assert.True(swd.Acquired && swd.Applied);
                Assert.False(busy.Applied);
                busy.Fails = false;
                busy.AcquireChannel();
                // Every acquired channel except the one passed in is released, which is why swd
                // loses its acquisition while busy keeps its own.
                CyTransportUtils.UnAcquireChannels(busy);
                Assert.False(swd.Acquired);
                Assert.True(busy.Acquired);

                mgr.RemoveChannelMgr(hw);
                hw.Plug(new Channel { Name = "late" });
                // 3 + 1 for the removal. The channel plugged into the detached manager raises
                // nothing in the transport manager.
                Assert.Equal(4, changes);   // the removal; the detached manager's channels no longer count
                plugin.Closed();
                // Closed clears the manager, so it must come last in the test.
                Assert.Null(plugin.TransportManager);
            }
        }
    }

    /// <summary>The plug-in's options page (Device Configuration) in the framework's options tree.</summary>
    [Collection("serial")]
    public class P041_OptionsPageTests
    {
        [Fact]
        public void TheDevicesPageOpensAndSavesADevice()
        {
            using (CyApp app = P041_App.Create(true))
            {
                NorleNoFramework framework = new NorleNoFramework();
                CyTransportPlugin plugin = new CyTransportPlugin();
                // The framework instance is kept so the image strips and option nodes the plug-in
                // registers can be read back.
                plugin.Init(framework);
                app.DataRepository[plugin.PluginInfo.Guid.ToString()] = plugin;
                CyOptionsTreeNode extra = new CyOptionsTreeNode("MiniProg", "");
                // The extension is registered before PostPluginsLoadedInit. The assert below finds
                // the added node as the first child of the second node under "Program / Debug".
                plugin.RegisterToExtendOptionsNode((root, ports) => ports.Nodes.Add(extra));
                plugin.PostPluginsLoadedInit();

                Assert.Single(framework.ImageStrips);
                CyOptionsTreeNode node = Assert.Single(framework.CreateOptionsNodes());
                Assert.Equal("Program / Debug", node.Text);
                CyOptionsTreeNode devices = (CyOptionsTreeNode)node.Nodes[0];
                Assert.Same(extra, node.Nodes[1].Nodes[0]);
                CyDeviceConfigurationOptions page = Assert.IsType<CyDeviceConfigurationOptions>(devices.Page);

                // The page is hosted in a shown form, and DoEvents pumps the window messages so
                // the page is visible before its fields are filled.
                using (Form dialog = new Form())
                {
                    TreeView tree = new TreeView { Dock = DockStyle.Left };
                    tree.Nodes.Add(node);
                    page.Dock = DockStyle.Fill;
                    dialog.Controls.Add(page);
                    dialog.Controls.Add(tree);
                    dialog.Show();
                    Application.DoEvents();
                    Assert.True(page.Visible);

                    page.DeviceName.Text = "Board";
                    // The id is typed as upper-case hex without a prefix; the list shows it in
                    // lower case with 0x, followed by the name.
                    page.DeviceID.Text = "2E100069";
                    page.IrSize.Text = "4";
                    Assert.True(page.AddDevice());
                    Assert.Equal(new[] { "0x2e100069 : Board" }, page.Devices.Items.Cast<string>().ToArray());
                }
                // Kept in the saved-device settings.
                CySavedDevice saved = Assert.Single(CyApp.AquireSettings<CySavedDevicesSettings>().SavedDevices);
                Assert.Equal(4u, saved.JTAG.IrSize);
                plugin.Closed();
            }
        }

        /// <summary>
        /// Message display that only records each summary and answers OK, so no dialog waits for a
        /// user.
        /// </summary>
        class Recorder : CyStsMsgDisp
        {
            public readonly List<string> Shown = new List<string>();
            public override CyDialogResult DisplayMsg(CyStsMsgMgr mgr, string module, CyStsMsg msg, string summary, string desc) { Shown.Add(summary); return CyDialogResult.OK; }
            public override void Write(string msg, CyStsMsgLevel level) { }
        }

        [Fact]
        public void AnEmptyFieldIsReportedAndNothingIsSaved()
        {
            // A non-graphical app is enough here, because the page is built directly without a
            // form or options tree.
            using (CyApp app = P041_App.Create(false))
            {
                Recorder shown = new Recorder();
                CyApp.CurrentMsgMgr.AddUnattenedDisplay(shown);
                CyDeviceConfigurationOptions page = new CyDeviceConfigurationOptions();
                page.DeviceID.Text = "2E100069";
                page.IrSize.Text = "4";
                // Name is the one field left empty; AddDevice returns false and raises exactly one
                // message naming that field.
                Assert.False(page.AddDevice());
                Assert.Contains("Fill in the empty field \"Name\"", Assert.Single(shown.Shown));
                // The settings stay empty, so the failed add saved nothing.
                Assert.Empty(CyApp.AquireSettings<CySavedDevicesSettings>().SavedDevices);
            }
        }
    }
}
