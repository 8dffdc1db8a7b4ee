using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using NorleNo.Common.Base;

namespace NorleNo.Common.Transport
{
    /// <summary>
    /// API for Menu Items to use
    /// </summary>
    public class CyTransportMgr : IDisposable
    {
        /// <summary>
        /// Starts with no channel managers, no providers and no temporary devices. The lists are
        /// filled only through the Add and Register methods.
        /// </summary>
        public CyTransportMgr()
        {
            m_channelMgrs = new ICyChannelMgr[] { };
            m_providers = new ICyTargetProvider[] { };
            m_temporaryUserDefinedDevices = new List<CySavedDevice>();
        }

        /// <summary>
        /// Returns the list that is current at the time of the call. Writers never change a
        /// published list; they build a copy and swap it in, so callers can enumerate the result
        /// without holding the lock.
        /// </summary>
        public IEnumerable<ICyChannelMgr> ChannelManagers
        {
            get
            {
                lock (m_lock)
                {
                    return m_channelMgrs;
                }
            }
        }

        private IEnumerable<ICyTargetProvider> Providers
        {
            get
            {
                lock (m_lock)
                {
                    return m_providers;
                }
            }
        }

        /// <summary>
        /// Fires every time the hardware changes (device shows up/goes away). 
        ///   Users of the hardware manager should use this as a signal to refresh
        /// </summary>
        public event EventHandler HardwareChanged
        {
            // Custom accessors make subscribing share m_lock with Dispose, which clears all
            // handlers.
            add
            {
                lock (m_lock)
                {
                    m_hwChanged += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_hwChanged -= value;
                }
            }
        }

        /// <summary>
        /// Adds a channel manager to the list of available managers.
        /// </summary>
        /// <param name="mgr"></param>
        public void AddChannelMgr(ICyChannelMgr mgr)
        {
            bool hwChanged = false;
            lock (m_lock)
            {
                // A duplicate registration is ignored and raises no notice.
                if (!m_channelMgrs.Contains(mgr))
                {
                    hwChanged = true;
                    List<ICyChannelMgr> tempList = new List<ICyChannelMgr>(m_channelMgrs);
                    tempList.Add(mgr);
                    m_channelMgrs = tempList;   // swap the lists for thread safety
                }
            }
            // Subscribing and raising the notice happen outside the lock, so m_lock is not held
            // while handler code runs.
            if (hwChanged)
            {
                mgr.ChannelAddedEvent += hw_ChannelAddedEvent;
                mgr.ChannelRemovedEvent += hw_ChannelRemovedEvent;
                DoHardwareChanged();
            }
        }

        /// <summary>
        /// Removes the channel mgr from the list of
        ///   available channel managers.
        /// The channel managers should unplug
        ///   all their channels when we call this.
        /// </summary>
        public void RemoveChannelMgr(ICyChannelMgr mgr)
        {
            bool hwChanged = false;

            // Handlers are detached before the list is checked, so this runs even when mgr was
            // never added.
            mgr.ChannelAddedEvent -= hw_ChannelAddedEvent;
            mgr.ChannelRemovedEvent -= hw_ChannelRemovedEvent;
            lock (m_lock)
            {
                List<ICyChannelMgr> tempList = new List<ICyChannelMgr>(m_channelMgrs);
                // The notice is raised only if mgr was actually in the list.
                if (tempList.Remove(mgr))
                {
                    hwChanged = true;
                    m_channelMgrs = tempList;   // swap the lists for thread safety
                }
            }
            if (hwChanged)
            {
                DoHardwareChanged();
            }
        }

        /// <summary>
        /// Adds an additional target creation class that can be invoked to create transport targets.
        /// </summary>
        /// <param name="provider"></param>
        public void RegisterTargetProvider(ICyTargetProvider provider)
        {
            lock (m_lock)
            {
                // A duplicate provider is ignored.
                if (!m_providers.Contains(provider))
                {
                    List<ICyTargetProvider> tempList = new List<ICyTargetProvider>(m_providers);
                    tempList.Add(provider);
                    m_providers = tempList;   // swap the lists for thread safety
                }
            }
        }

        /// <summary>
        /// Removes a previously registered targed creation class so that it no longer used to create transport targets.
        /// </summary>
        /// <param name="provider"></param>
        public void UnRegisterTargetProvider(ICyTargetProvider provider)
        {
            lock (m_lock)
            {
                // The list is swapped even when the provider was not registered. In that case the
                // contents are unchanged.
                List<ICyTargetProvider> tempList = new List<ICyTargetProvider>(m_providers);
                tempList.Remove(provider);
                m_providers = tempList;   // swap the lists for thread safety
            }
        }

        /// <summary>
        /// Given the silicon id, this method creates the appropriate ICyTarget object type to handle transfers.
        /// </summary>
        /// <param name="siliconId"></param>
        /// <returns></returns>
        public ICyTransportTarget CreateTarget(uint siliconId, ICyTransportChannel channel)
        {
            // The order of the checks decides which handler wins. SPI and I2C come first because
            // they ignore the silicon id. On JTAG and SWD, known devices are tried before
            // user-defined ones.
            ICyTransportTarget ret = null;

            // Special case for SPI and I2C, since they will always just use 0x00000000 as their silicon id
            //   But in the other cases, we want to be able to have them specify actual silicon ids for their
            //   customized instances of known target types.
            if (ret == null && channel.IsTransportActive<ICySpiChannel>())
            {
                ret = new CySpiBus((ICySpiChannel)channel);
            }

            if (ret == null && channel.IsTransportActive<ICyI2cChannel>())
            {
                ret = new CyI2cBus((ICyI2cChannel)channel);
            }
            if (ret == null && channel.IsTransportActive<ICyJtagChannel>() && CyKnownDevices.IsKnownDevice(siliconId))
            {
                ret = CyKnownDevices.GetJtagTargetInstance((ICyJtagChannel)channel, siliconId);
            }
            if (ret == null && channel.IsTransportActive<ICySwdChannel>() && CyKnownDevices.IsKnownDevice(siliconId))
            {
                ret = CyKnownDevices.GetSwdTargetInstance((ICySwdChannel)channel, siliconId);
            }
            if (ret == null && IsUserDefinedTarget(siliconId))
            {
                ret = InstantiateUserDefinedTarget(siliconId, channel);
            }

            // This fallback means the method never returns null. A user-defined device whose
            // channel runs none of its supported transports also ends up here.
            if (ret == null)
            {
                ret = new CyUnknownTarget(siliconId, channel);
            }

            return ret;
        }

        /// <summary>
        /// Called to request target providers to attempt to refine the set of targets. This is most useful
        /// when a channel is unable to properly detect the type of a device.
        /// </summary>
        /// <param name="targets"></param>
        public void TryRefineTargets(IList<ICyTransportTarget> targets)
        {
            // An empty list does nothing.
            if (0 == targets.Count)
            {
                return;
            }
            // Only the first target's channel is inspected, so all targets are expected to share
            // one channel. Refinement is attempted only for JTAG or SWD.
            ICyTransportChannel channel = targets[0].Channel;
            if (!channel.IsTransportActive<ICyJtagChannel>() && !channel.IsTransportActive<ICySwdChannel>())
            {
                return;
            }

            foreach (ICyTargetProvider provider in Providers)
            {
                provider.TryRefineTargets(targets);
            }

        }

        /// <summary>
        /// Adds a user-defined device.
        /// </summary>
        /// <param name="device"></param>
        public void AddUserDefinedDevice(CySavedDevice device, bool addToSettingsFile)
        {
            // With addToSettingsFile, the saved-device list is edited and persisted. Otherwise the
            // device is kept only in this manager's memory.
            IList<CySavedDevice> devices = addToSettingsFile ? CyApp.AquireSettings<CySavedDevicesSettings>().SavedDevices : m_temporaryUserDefinedDevices;

            // search for the device in the list - if we have one with this id already, swap it with the old one
            int index = 0;
            for (; index < devices.Count; ++index)
            {
                if (devices[index].ID == device.ID)
                {
                    devices[index] = device;
                    break;
                }
            }
            // index reaches Count only when no entry with the same ID was replaced.
            if (index == devices.Count)
            {
                devices.Add(device);
            }

            if (addToSettingsFile)
            {
                // A fresh copy of the list is assigned back before saving.
                CyApp.AquireSettings<CySavedDevicesSettings>().SavedDevices = new List<CySavedDevice>(devices);
                CyApp.AquireSettings<CySavedDevicesSettings>().Save();
            }
        }

        #region private methods

        /// <summary>
        /// Called when we've added or removed channels
        /// </summary>
        private void DoHardwareChanged()
        {
            // Raised when a manager is added or removed, and when any registered manager reports a
            // channel added or removed.
            CyBasic.RaiseEvent(m_hwChanged, this, EventArgs.Empty);
        }

        void hw_ChannelRemovedEvent(object sender, EventArgs e)
        {
            DoHardwareChanged();
        }

        void hw_ChannelAddedEvent(object sender, EventArgs e)
        {
            DoHardwareChanged();
        }

        private bool IsUserDefinedTarget(uint siliconId)
        {
            foreach (CySavedDevice device in UserDefinedDevices)
            {
                if (device.ID == siliconId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Lazy: temporary devices are yielded first, then saved ones, and the settings are read at
        /// enumeration time. A temporary device therefore shadows a saved one with the same ID. A
        /// null saved list is treated as empty.
        /// </summary>
        private IEnumerable<CySavedDevice> UserDefinedDevices
        {
            get
            {
                foreach (CySavedDevice device in m_temporaryUserDefinedDevices)
                {
                    yield return device;
                }

                IEnumerable<CySavedDevice> x = CyApp.AquireSettings<CySavedDevicesSettings>().SavedDevices;
                if (x != null)
                {
                    foreach (CySavedDevice device in x)
                    {
                        yield return device;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the first device with the id. Transport precedence is JTAG, SWD, SWV, ISSP, then
        /// I2C. Returns null when no device matches or none of these transports is active.
        /// </summary>
        private CyUnsupportedTarget InstantiateUserDefinedTarget(uint siliconId, ICyTransportChannel channel)
        {
            foreach (CySavedDevice device in UserDefinedDevices)
            {
                if (device.ID == siliconId)
                {
                    if (channel.IsTransportActive<ICyJtagChannel>())
                    {
                        return new CyUnsupportedJtagTarget(channel as ICyJtagChannel, device.Name, siliconId, (int)device.JTAG.IrSize);
                    }
                    else if (channel.IsTransportActive<ICySwdChannel>())
                    {
                        return new CyUnsupportedSwdTarget(channel, device.Name, siliconId);
                    }
                    else if (channel.IsTransportActive<ICySwvChannel>())
                    {
                        return new CyUnsupportedSwvTarget(channel, device.Name, siliconId);
                    }
                    else if (channel.IsTransportActive<ICyIsspChannel>())
                    {
                        return new CyUnsupportedIsspTarget(channel, device.Name, siliconId);
                    }
                    else if (channel.IsTransportActive<ICyI2cChannel>())
                    {
                        return new CyUnsupportedI2cTarget(channel, device.Name, siliconId);
                    }
                }
            }
            return null;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit Dispose path touches managed state; the finalizer passes false and
        /// does nothing. Empty arrays are used instead of null so ChannelManagers and Providers
        /// stay enumerable after disposal.
        /// </summary>
        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                lock (m_lock)
                {
                    m_hwChanged = null;
                    m_channelMgrs = new ICyChannelMgr[] { };
                    m_providers = new ICyTargetProvider[] { };
                }
            }
        }

        ~CyTransportMgr()
        {
            Dispose(false);
        }


        #endregion

        #region private

        private event EventHandler m_hwChanged;
        private readonly object m_lock = new object();
        /// <summary>
        /// Copy-on-write: replaced as a whole, never changed after it is published.
        /// </summary>
        private IList<ICyChannelMgr> m_channelMgrs;
        private IList<ICyTargetProvider> m_providers;
        /// <summary>
        /// Not persisted, and not cleared by Dispose.
        /// </summary>
        private readonly IList<CySavedDevice> m_temporaryUserDefinedDevices;
        #endregion
    }

}
