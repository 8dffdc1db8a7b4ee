// Written from its callers (parts 022 and 033: each family's resource factory derives from it): makes a project's
// design-wide resource models for its device. Only the members the callers use.
using System.Collections.Generic;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    public abstract class CyResourceFactory
    {
        protected CyResourceFactory(NorleNoFramework fwk)
        {
            Framework = fwk;
        }

        protected NorleNoFramework Framework { get; private set; }

        /// <summary>The family's models for the manager's device, in the order they are made.</summary>
        protected abstract IEnumerable<CyResourceModel> ResourceModels(ICyResourceModelMgr dwrMgr);

        /// <summary>
        /// Makes the models and hands them to the manager; once all are there, each takes the device (a model may
        /// read another's settings, e.g. the clocks the supply voltage).
        /// </summary>
        public IList<CyResourceModel> CreateModels(ICyResourceModelMgr dwrMgr)
        {
            var models = new List<CyResourceModel>(ResourceModels(dwrMgr));
            foreach (CyResourceModel model in models)
            {
                dwrMgr.AllModels.Add(model);
            }
            foreach (CyResourceModel model in models)
            {
                model.InitializeDeviceInfo(dwrMgr.SelectedDevice);
            }
            return models;
        }
    }
}
