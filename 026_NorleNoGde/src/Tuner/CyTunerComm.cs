// Written from their callers (CyTunerStartup, CyTunerAutomationHandshake): the tuner's channel to the
// device over the IDE's transport (041), the handshake's loading request and the automation wrapper of
// a tuner started by a script.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NorleNo.Common.Transport;
using NorleNo.Extensions.Tuner;

namespace NorleNo.Gde.Tuner
{
    /// <summary>
    /// The channel a tuner gets to its device: the I2C channels of the bridges the IDE's transport
    /// manager knows are its ports; the device answers as an I2C slave (EZI2C: a write's first bytes
    /// set its register pointer, a read after a restart returns the bytes from there). It stays in the
    /// IDE's domain; the tuner calls it from its own.
    /// </summary>
    public class CyTunerComm : MarshalByRefObject, ICyTunerCommApi_v2
    {
        /// <summary>The I2C address and bus speed a tuner's device answers on unless configured otherwise.</summary>
        public const ushort DEFAULT_I2C_ADDRESS = 8;
        public const int DEFAULT_I2C_FREQUENCY = 400000;

        private ICyTransportTarget m_target;

        public ushort I2cAddress { get; set; } = DEFAULT_I2C_ADDRESS;
        public string SelectedPort { get; private set; }
        public int AddressSizeBytes { get { return 2; } }
        public bool IsStreamingBased { get { return false; } }
        public string SummaryInfo { get { return "Port: " + SelectedPort; } }
        public string ExtendedSummaryInfo
        {
            get { return "PROTOCOL = I2C\nI2C ADDRESS = " + I2cAddress + "\nFREQUENCY = " + DEFAULT_I2C_FREQUENCY; }
        }

        private static CyTransportMgr Transport
        {
            get
            {
                CyTransportPlugin plugin = CyTransportPlugin.GetAppPlugin();
                return plugin == null ? null : plugin.TransportManager;
            }
        }

        private static IEnumerable<ICyTransportChannel> Channels
        {
            get
            {
                CyTransportMgr mgr = Transport;
                return mgr == null ? new ICyTransportChannel[0] :
                    mgr.ChannelManagers.SelectMany(m => m.Channels).Where(c => c.IsTransportActive<ICyI2cChannel>()).ToList();
            }
        }

        public IList<string> GetPorts()
        {
            return Channels.Select(c => c.Name).ToList();
        }

        public int SelectPort(string port)
        {
            if (port == null || !GetPorts().Contains(port))
            {
                return CyTunerErrorCodes.ERR_PORT_NOT_FOUND;
            }
            SelectedPort = port;
            return CyTunerErrorCodes.SUCCESS;
        }

        public int ConfigureCommunications()
        {
            return ConfigureCommunications(null);
        }

        /// <summary>The port and the device's I2C address, chosen in a dialog.</summary>
        public int ConfigureCommunications(IWin32Window owner)
        {
            using (Form dialog = new Form { Text = "Tuner Communication Setup", FormBorderStyle = FormBorderStyle.FixedDialog, ClientSize = new System.Drawing.Size(300, 110) })
            {
                ComboBox ports = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Bounds = new System.Drawing.Rectangle(90, 10, 200, 21) };
                ports.Items.AddRange(GetPorts().ToArray<object>());
                ports.SelectedItem = SelectedPort;
                NumericUpDown address = new NumericUpDown { Minimum = 0, Maximum = 0x3FF, Value = I2cAddress, Bounds = new System.Drawing.Rectangle(90, 40, 80, 21) };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new System.Drawing.Rectangle(130, 75, 75, 25) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new System.Drawing.Rectangle(215, 75, 75, 25) };
                dialog.Controls.AddRange(new Control[] { new Label { Text = "Port:", Bounds = new System.Drawing.Rectangle(10, 13, 75, 20) }, ports,
                    new Label { Text = "I2C address:", Bounds = new System.Drawing.Rectangle(10, 43, 75, 20) }, address, ok, cancel });
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                if (dialog.ShowDialog(owner) != DialogResult.OK)
                {
                    return CyTunerErrorCodes.ERR_CONFIGURE;
                }
                I2cAddress = (ushort)address.Value;
                return ports.SelectedItem == null ? CyTunerErrorCodes.ERR_CONFIGURE : SelectPort((string)ports.SelectedItem);
            }
        }

        /// <summary>Opens the selected port (the first bridge when none is selected): the bridge's I2C bus.</summary>
        public int Connect()
        {
            ICyTransportChannel channel = Channels.FirstOrDefault(c => SelectedPort == null || c.Name == SelectedPort);
            if (channel == null)
            {
                return CyTunerErrorCodes.ERR_PORT_NOT_FOUND;
            }
            if (channel.AcquireChannel().IsNotOk)
            {
                return CyTunerErrorCodes.ERR_CONNECT;
            }
            SelectedPort = channel.Name;
            m_target = Transport.CreateTarget(0, channel);
            return CyTunerErrorCodes.SUCCESS;
        }

        public int Disconnect()
        {
            ICyTransportTarget target = m_target;
            m_target = null;
            if (target != null && Channels.Contains(target.Channel))
            {
                target.Channel.UnacquireChannel();
            }
            return CyTunerErrorCodes.SUCCESS;
        }

        /// <summary>One transfer on the connected bus; a bridge that is gone is no connection.</summary>
        private int Send(CyI2cPacket packet, int failure)
        {
            ICyTransportTarget target = m_target;
            if (!(target is CyI2cBus) || !Channels.Contains(target.Channel))
            {
                return CyTunerErrorCodes.ERR_NOT_CONNECTED;
            }
            if (((ICyI2cChannel)target.Channel).SendPacket(target, new[] { packet }).IsNotOk)
            {
                return failure;
            }
            return packet.Ack ? CyTunerErrorCodes.SUCCESS : CyTunerErrorCodes.ERR_FAILED_ACK;
        }

        private byte[] Pointer(int address)
        {
            return AddressSizeBytes == 2 ? new[] { (byte)(address >> 8), (byte)address } : new[] { (byte)address };
        }

        public int ReadData(int address, ref byte[] data, int size)
        {
            CyI2cPacket packet = new CyI2cPacket(I2cAddress, Pointer(address), size);
            int err = Send(packet, CyTunerErrorCodes.ERR_READ_DATA);
            if (err == CyTunerErrorCodes.SUCCESS)
            {
                Array.Copy(packet.Result, data, size);
            }
            return err;
        }

        /// <summary>An I2C device is not streaming: the frame bytes do not apply.</summary>
        public int ReadData(int address, ref byte[] data, int size, byte[] head, byte[] tail)
        {
            return ReadData(address, ref data, size);
        }

        public int WriteData(int address, byte[] data, int size)
        {
            byte[] pointer = Pointer(address);
            byte[] bytes = new byte[pointer.Length + size];
            pointer.CopyTo(bytes, 0);
            Array.Copy(data, 0, bytes, pointer.Length, size);
            return Send(new CyI2cPacket(I2cAddress, bytes), CyTunerErrorCodes.ERR_WRITE_DATA);
        }

        /// <summary>The channel lives as long as the tuner that holds it.</summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}

namespace NorleNo.Gde.Common
{
    /// <summary>A request to load a tuner: the script waits in Acquire until the tuner's thread offers it.</summary>
    internal interface ICyTunerLoading
    {
        CyTunerProviderBase_v2 AcquireTunerForAutomation();
    }
}

namespace NorleNo.Gde.Schematic
{
    /// <summary>A tuner a script started: the tuner (its automation commands), its channel and its thread.</summary>
    public class CyAutoGdeTunerWrapper : NorleNo.CyAutomation.ICyAutoGdeTuner
    {
        public CyAutoGdeTunerWrapper(CyTunerProviderBase_v2 tuner, NorleNo.Gde.Tuner.CyTunerComm comm, Thread thread)
        {
            Tuner = tuner;
            Comm = comm;
            Thread = thread;
        }

        public CyTunerProviderBase_v2 Tuner { get; private set; }
        public NorleNo.Gde.Tuner.CyTunerComm Comm { get; private set; }
        public Thread Thread { get; private set; }

        private NorleNo.CyAutomation.ICyAutoGdeTunerBase Automation
        {
            get
            {
                var automation = Tuner as NorleNo.CyAutomation.ICyAutoGdeTunerBase;
                if (automation == null)
                {
                    throw new NorleNo.CyAutomation.CyAutoException("The tuner takes no automation commands.", null);
                }
                return automation;
            }
        }

        public NorleNo.CyAutomation.CyAutoErr GetValue(string cmdLine, out string value)
        {
            return Automation.GetValue(cmdLine, out value);
        }

        public NorleNo.CyAutomation.CyAutoErr SetValue(string cmdLine, string value)
        {
            return Automation.SetValue(cmdLine, value);
        }

        public NorleNo.CyAutomation.CyAutoErr Close()
        {
            return Automation.Close();
        }
    }
}
