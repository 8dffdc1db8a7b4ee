// Written from the callers in this folder: the channel and target interfaces of the transport layer.
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;

namespace NorleNo.Common.Transport
{
    /// <summary>A device found on a channel.</summary>
    public interface ICyTransportTarget
    {
        string DisplayName { get; }
        string Description { get; }
        string Serialize { get; }
        ICyTransportChannel Channel { get; }
        uint SiliconID { get; }
        bool CanUse { get; set; }
    }

    /// <summary>A target that is initialized with a handle and started before use.</summary>
    public interface ICyUsableTarget : ICyTransportTarget
    {
        long Handle { get; }
        CyErr Initialize(long handle);
        CyErr UnInitialize();
        CyErr Startup();
    }

    public interface ICyJtagTarget : ICyTransportTarget
    {
        int InstrRegisterSize { get; }
        int Index { get; }
        CyErr SoftReset();
    }

    public interface ICySwdTarget : ICyTransportTarget { }
    public interface ICySwvTarget : ICyTransportTarget { }
    public interface ICyIsspTarget : ICyTransportTarget { }
    public interface ICyI2cTarget : ICyTransportTarget { }

    /// <summary>A programmer/debugger connection and the targets found on it.</summary>
    public interface ICyTransportChannel
    {
        string Name { get; }
        /// <summary>The channel's identity, from which a saved target is found again.</summary>
        string Serialize { get; }
        IEnumerable<ICyTransportTarget> Targets { get; }
        /// <summary>The clock the channel talks to the device with, in MHz (057's bus clock check).</summary>
        double OperatingFrequency { get; }

        /// <summary>True when the channel's active transport is T.</summary>
        bool IsTransportActive<T>();

        CyErr AcquireChannel();
        CyErr UnacquireChannel();
        void ApplyAllProperties();

        /// <summary>Resets the device and acquires it with the family's acquire sequence.</summary>
        CyErr PortAcquire(CyPortAcquireData acquireData);
    }

    /// <summary>The acquire sequence a device family needs after a reset.</summary>
    public enum CyPortAcquireData
    {
        NONE,
        PSOC3_TEST,
        PSOC3_DEBUG,
        PSOC5_ES2,
    }

    public interface ICyJtagChannel : ICyTransportChannel
    {
        /// <summary>The chain's devices, the one nearest TDO first.</summary>
        IEnumerable<ICyJtagTarget> JtagChain { get; }

        /// <summary>Shifts the packets through the chain to the target; each read packet gets its Result.</summary>
        CyErr SendPacket(ICyTransportTarget target, IEnumerable<CyJtagPacket> packets);

        /// <summary>Makes the chain's device at index the one packets go to.</summary>
        CyErr SwitchTo(byte index);
    }

    public interface ICySwdChannel : ICyTransportChannel
    {
        /// <summary>Runs the transfers in order; each gets its Ack, and a read its Data.</summary>
        CyErr SendPacket(ICyTransportTarget target, IEnumerable<CySwdPacket> packets);

        /// <summary>True for a CMSIS-DAP probe, whose posted AP reads need a trailing RDBUFF read.</summary>
        bool RequiresCmsisDapWorkaround { get; }

        /// <summary>The JTAG-to-SWD switch sequence and a line reset, after which the debug port is read again.</summary>
        CyErr SendSwjSequence();
    }

    /// <summary>A target's acquire and release of its channel, under the names the debugger calls.</summary>
    public static class CyTransportChannelExtensions
    {
        public static CyErr Acquire(this ICyTransportChannel channel, ICyTransportTarget target)
        {
            return channel.AcquireChannel();
        }

        public static CyErr Unacquire(this ICyTransportChannel channel, ICyTransportTarget target)
        {
            return channel.UnacquireChannel();
        }
    }
    public interface ICySwvChannel : ICyTransportChannel { }
    public interface ICyIsspChannel : ICyTransportChannel { }
    public interface ICySpiChannel : ICyTransportChannel { }
    public interface ICyI2cChannel : ICyTransportChannel
    {
        /// <summary>Runs the transfers in order (each as CyTransportUtils encodes it); each gets its Ack, and a read its Result.</summary>
        CyErr SendPacket(ICyTransportTarget target, IEnumerable<CyI2cPacket> packets);
    }

    /// <summary>Owns the channels of one kind of hardware and reports them coming and going.</summary>
    public interface ICyChannelMgr : IDisposable
    {
        IEnumerable<ICyTransportChannel> Channels { get; }
        event EventHandler ChannelAddedEvent;
        event EventHandler ChannelRemovedEvent;
    }

    /// <summary>Replaces targets that a channel could not identify with better ones.</summary>
    public interface ICyTargetProvider
    {
        void TryRefineTargets(IList<ICyTransportTarget> targets);
    }

    /// <summary>
    /// The whole SPI or I2C bus of a channel as one target: those transports address their devices
    /// themselves, so the bus has silicon id 0.
    /// </summary>
    public abstract class CyBusTarget : ICyTransportTarget
    {
        protected CyBusTarget(ICyTransportChannel channel, string busName)
        {
            Channel = channel;
            DisplayName = busName;
            CanUse = true;
        }

        public string DisplayName { get; private set; }
        public string Description { get { return DisplayName + " on " + Channel.Name; } }
        public string Serialize { get { return string.Empty; } }
        public ICyTransportChannel Channel { get; private set; }
        public uint SiliconID { get { return 0; } }
        public bool CanUse { get; set; }
    }

    public class CySpiBus : CyBusTarget
    {
        public CySpiBus(ICySpiChannel channel) : base(channel, "SPI Bus") { }
    }

    public class CyI2cBus : CyBusTarget, ICyI2cTarget
    {
        public CyI2cBus(ICyI2cChannel channel) : base(channel, "I2C Bus") { }
    }
}
