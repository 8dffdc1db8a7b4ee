/*
 * Pairs one transport channel with one debug protocol it carries, giving a port that can be
 * listed, filtered and turned into a transport handler. CreateTranportFromChannel expands a
 * channel into one port per protocol that both the channel and the caller support.
 * CreateTransportHandler dispatches on that protocol to the channel's typed interface with
 * matching settings. Acquire, unacquire and status calls go straight to the channel, so every port
 * built from the same channel acts on that same object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Transport.Settings;
using NorleNo.Common.Transport.DataTransfer;
using NorleNo.CyAutomation;
using NorleNo.Common.Base;

namespace NorleNo.Common.Transport
{
    public class CyPort
    {
        readonly ICyTransportChannel m_channel;
        readonly CyAutoDbgProtocol m_protocol;
        /// <summary>
        /// Reads the channel name on each call, e.g. channel "X" with protocol SPI gives "X - SPI".
        /// </summary>
        public string Name { get { return m_channel.Name + " - " + m_protocol.ToString(); } }
        public ICyTransportChannel Channel { get { return m_channel; } }
        public CyAutoDbgProtocol Protocol { get { return m_protocol; } }

        /// <summary>
        /// Lazy iterator: ports are built only while the result is enumerated, in the channel's
        /// order, and each enumeration builds new CyPort objects. These compare equal to earlier
        /// ones through Equals. A protocol listed twice by the channel yields two equal ports.
        /// </summary>
        public static IEnumerable<CyPort> CreateTranportFromChannel(ICyTransportChannel channel, ICollection<CyAutoDbgProtocol> supportedProtocol)
        {
            foreach (CyAutoDbgProtocol protocol in channel.SupportedTransferTypes)
                if (supportedProtocol.Contains(protocol))
                    yield return new CyPort(channel, protocol);
        }

        public CyPort(ICyTransportChannel channel, CyAutoDbgProtocol protocol)
        {
            m_channel = channel;
            m_protocol = protocol;
        }

        public ICyTransportHandler CreateTransportHandler(ICyTransportSettings settings)
        {
            // Stays null when the protocol has no case below, or when the channel or settings lack
            // the matching interface. For example, an SPI port given I2C settings returns null
            // rather than throwing.
            ICyTransportHandler ret = null;

            switch (m_protocol)
            {
                case CyAutoDbgProtocol.I2C:
                    if (m_channel is ICyI2cChannel && settings is ICyI2cSettings)
                        ret = (m_channel as ICyI2cChannel).GetTransportHandler(settings as ICyI2cSettings);
                    break;
                case CyAutoDbgProtocol.SPI:
                    if (m_channel is ICySpiChannel && settings is ICySpiSettings)
                        ret = (m_channel as ICySpiChannel).GetTransportHandler(settings as ICySpiSettings);
                    break;

                case CyAutoDbgProtocol.USB:
                    if (m_channel is ICyUsbChannel && settings is ICyUsbSettings)
                        ret = (m_channel as ICyUsbChannel).GetTransportHandler(settings as ICyUsbSettings);
                    break;
                case CyAutoDbgProtocol.UART:
                    if (m_channel is ICySerialChannel && settings is ICySerialSettings)
                        ret = (m_channel as ICySerialChannel).GetTransportHandler(settings as ICySerialSettings);
                    break;
                case CyAutoDbgProtocol.BLE:
                    if (m_channel is IBelmeRixChannel && settings is IBelmeRixSettings)
                        ret = (m_channel as IBelmeRixChannel).GetTransportHandler(settings as IBelmeRixSettings);
                    break;
            }
            return ret;
        }

        public string GetStatusReport()
        {
            return m_channel.GetStatusReport(true);
        }

        public CyErr UnacquireChannel()
        {
            return m_channel.UnacquireChannel();
        }
        public CyErr AcquireChannel()
        {
            return m_channel.AcquireChannel();
        }

        /// <summary>
        /// For BLE, I2C, SPI and UART the result is that protocol's single show flag. Any other
        /// protocol value gives false.
        /// </summary>
        public bool MatchFilter(ICyProtocolFilterSetting filter)
        {
            bool ret = false;
            switch (m_protocol)
            {
                case CyAutoDbgProtocol.BLE: ret |= filter.FilterShowBle; break;
                case CyAutoDbgProtocol.I2C: ret |= filter.FilterShowI2c; break;
                case CyAutoDbgProtocol.SPI: ret |= filter.FilterShowSpi; break;
                case CyAutoDbgProtocol.UART: ret |= filter.FilterShowUart; break;

                case CyAutoDbgProtocol.USB:
                    // A USB port matches if any USB target on the channel passes. A channel with
                    // no USB targets never matches, even when FilterShowUsb is true.
                    foreach (ICyTransportTarget t in m_channel.Targets)
                    {
                        ICyUsbTarget usb = t as ICyUsbTarget;
                        if (usb != null)
                        {
                            // Each target starts from the show flag, and every PID or VID given
                            // narrows it. With FilterShowUsb true, PID "1A" (parsed as 0x1A = 26)
                            // and no VID, only a target whose ProductID is 26 passes.
                            bool usbRet = filter.FilterShowUsb;
                            uint filterResult;
                            if (!string.IsNullOrEmpty(filter.FilterUsbPid))
                            {
                                // Note, the string is guaranteed to be a valid hex number formated correctly by this point
                                CyBasic.ParseUnsignedIntegerStrict("0x" + filter.FilterUsbPid, out filterResult);
                                usbRet &= (filterResult == usb.ProductID);
                            }
                            if (!string.IsNullOrEmpty(filter.FilterUsbVid))
                            {
                                // Note, the string is guaranteed to be a valid hex number formated correctly by this point
                                CyBasic.ParseUnsignedIntegerStrict("0x" + filter.FilterUsbVid, out filterResult);
                                usbRet &= (filterResult == usb.VendorID);
                            }
                            ret |= usbRet;
                        }
                    }
                    break;
            }
            return ret;
        }

        public override bool Equals(object other)
        {
            CyPort otherChannel = other as CyPort;
            if (otherChannel == null) return false;

            // Channels are compared as interface references, so ports match only when built on the
            // same channel object and with the same protocol.
            return (m_channel == otherChannel.m_channel)
                && m_protocol == otherChannel.m_protocol;
        }

        public override int GetHashCode()
        {
            // Combines both parts used by Equals, so equal ports hash alike and can serve as
            // dictionary or set keys.
            return m_channel.GetHashCode() ^ m_protocol.GetHashCode();
        }

    }

}
