// Stand-in (README, Stand-ins): a USB-I2C bridge, the channel manager a programmer plug-in would add to
// the IDE's transport (041), with one I2C channel; behind it a PSoC 4 running the CapSense P4 v3_0
// firmware built from a project. The firmware is an EZI2C slave at address 8 over the component's
// register map: a write's first two bytes set the register pointer (high byte first), the bytes after
// them are written from there; a read returns the bytes from the pointer. A command written to the
// tuner command register completes at once. Each read of the whole map is a new scan: the scan counter
// counts up and each sensor's raw count rises with it (1024 plus the scan count modulo 200).
using System;
using System.Collections.Generic;
using CapSense_P4_v3_0;
using CapSense_P4_v3_0.RegisterMap;
using NorleNo.Common.Base;
using NorleNo.Common.Transport;

namespace CapSenseDevice
{
    public class CyCapSenseBridge : ICyChannelMgr, ICyI2cChannel
    {
        public const ushort SLAVE = 8;

        private readonly object m_lock = new object();
        private bool m_plugged = true;
        private int m_pointer;

        /// <summary>The device's RAM (the register map's image) once programmed.</summary>
        public byte[] Memory { get; private set; } = new byte[0];
        public CyRegRam Ram { get; private set; }
        /// <summary>The scans read so far.</summary>
        public int Scans { get; private set; }

        /// <summary>Programs the firmware built from the project's CapSense parameters.</summary>
        public void Program(CyParameters parameters)
        {
            lock (m_lock)
            {
                Ram = new CyRegRam(parameters);
                Memory = Ram.GetByteArray();
            }
        }

        /// <summary>The register's value in the device's RAM (little endian).</summary>
        public uint Value(CyRegItem reg)
        {
            uint value = 0;
            lock (m_lock)
            {
                for (int i = reg.Size - 1; i >= 0; i--) value = value << 8 | Memory[reg.Address + i];
            }
            return value;
        }

        /// <summary>Whether the bridge is plugged in; pulled out, its channel is gone.</summary>
        public bool Plugged
        {
            get { return m_plugged; }
            set
            {
                m_plugged = value;
                EventHandler changed = value ? ChannelAddedEvent : ChannelRemovedEvent;
                if (changed != null) changed(this, EventArgs.Empty);
            }
        }

        public IEnumerable<ICyTransportChannel> Channels { get { return m_plugged ? new ICyTransportChannel[] { this } : new ICyTransportChannel[0]; } }
        public event EventHandler ChannelAddedEvent;
        public event EventHandler ChannelRemovedEvent;
        public void Dispose() { }

        public string Name { get { return "Bridge/SIM0001"; } }
        public string Serialize { get { return Name; } }
        /// <summary>The bridge's I2C clock does not matter to the simulated device (MHz).</summary>
        public double OperatingFrequency { get { return 0.4; } }
        public IEnumerable<ICyTransportTarget> Targets { get { return new ICyTransportTarget[0]; } }
        public bool IsTransportActive<T>() { return typeof(T) == typeof(ICyI2cChannel); }
        public CyErr AcquireChannel() { return m_plugged ? CyErr.Ok : new CyErr("The bridge is not connected."); }
        public CyErr UnacquireChannel() { return CyErr.Ok; }
        public void ApplyAllProperties() { }
        public CyErr PortAcquire(CyPortAcquireData acquireData) { return CyErr.Ok; }

        public CyErr SendPacket(ICyTransportTarget target, IEnumerable<CyI2cPacket> packets)
        {
            foreach (CyI2cPacket packet in packets)
            {
                if (!m_plugged) return new CyErr("The bridge is not connected.");
                int restart;
                byte[] stream = CyTransportUtils.ConvertToByteStream(packet, out restart);
                CyTransportUtils.ExtractI2cResultData(packet, Transfer(stream, restart), restart);
            }
            return CyErr.Ok;
        }

        /// <summary>One transfer on the bus; the reply has the stream's length, the ack in its first byte.</summary>
        private byte[] Transfer(byte[] stream, int restartLoc)
        {
            var reply = new byte[stream.Length];
            if (stream[0] >> 1 != SLAVE || Ram == null) return reply;
            lock (m_lock)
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
                        Scans++;
                        for (int i = 0; i < Ram.ScanCounter.Size; i++) Memory[Ram.ScanCounter.Address + i] = (byte)(Scans >> (8 * i));
                        foreach (CyRegRamSensor sensor in Ram.SensorDict.Values)
                        {
                            Memory[sensor.Raw[0].Address] = (byte)(Scans % 200);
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
}
