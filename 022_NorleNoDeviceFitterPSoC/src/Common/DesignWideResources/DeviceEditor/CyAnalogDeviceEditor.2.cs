/*
 * Pins the generic analog device editor base to CyAnalogDeviceModel, so subclasses name no model
 * type; the constructor only forwards its arguments.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    internal abstract class CyAnalogDeviceEditor : CyAnalogDeviceEditor<CyAnalogDeviceModel>
    {
        #region constructors

        public CyAnalogDeviceEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
        }

        #endregion
    }
}
