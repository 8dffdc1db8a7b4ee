// Written from its callers (the device families' resource factories of 022 and 033): the base of a family's
// design-wide resources factory. The family gives its models and its editors in tab order; the fitter plug-in that
// registers the factory (060's CyDWRMgr.ResourceFactories) says which devices are the family's.
using System;
using System.Collections.Generic;
using System.Drawing;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    public abstract class CyResourceFactory : ICyResourceFactory
    {
        protected CyResourceFactory(NorleNoFramework fwk)
        {
            Framework = fwk;
        }

        protected NorleNoFramework Framework { get; private set; }

        /// <summary>The devices of the family (set by the plug-in that registers the factory); none without it.</summary>
        public Predicate<ICyDcDevice> SupportedDevices { get; set; }

        public bool SupportsDevice(ICyDcDevice device)
        {
            return device != null && SupportedDevices != null && SupportedDevices(device);
        }

        /// <summary>Whether the device's analog device editor (and its model) is offered: its device data name the picture it draws.</summary>
        protected static bool EnableAnalogDeviceViewer(ICyDcDevice device)
        {
            return device != null && device.DeviceParams != null && !string.IsNullOrEmpty(device.DeviceParams.AnalogDeviceEditorFile);
        }

        /// <summary>The models of the manager's selected device.</summary>
        protected abstract IEnumerable<CyResourceModel> ResourceModels(ICyResourceModelMgr dwrMgr);

        /// <summary>The device's editors (name, image, how one is made), in tab order.</summary>
        protected abstract IList<Tuple<string, Image, CyDwrEditorCreator>> GetEditorInfos(ICyDcDevice device);

        public IEnumerable<ICyResourceModel> CreateModels(ICyResourceModelMgr dwrMgr)
        {
            return ResourceModels(dwrMgr);
        }

        IEnumerable<Tuple<string, Image, CyDwrEditorCreator>> ICyResourceFactory.GetEditorInfos(ICyDcDevice device)
        {
            return GetEditorInfos(device);
        }
    }
}
