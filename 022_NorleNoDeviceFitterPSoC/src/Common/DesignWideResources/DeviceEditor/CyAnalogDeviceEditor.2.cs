using NorleNo.Common.Base;
using NorleNo.Common.Cydwr.Editor;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Catalog.Conditions;
using NorleNo.Common.Diagnostics;
using NorleNo.Common.Gde.FitterCore.ImageExport;
using NorleNo.Common.Interaction;
using NorleNo.Common.Position;
using NorleNo.Device.FitterPSoC.DeviceDataModel.ExternalAccess;
using NorleNo.Device.FitterPSoC.DeviceDataModel.ExternalAccess.Cydwr;
using NorleNo.Device.FitterPSoC.TypeMaps;
using NorleNo.FitterCore.Database.Catalog;
using NorleNo.Framework;
using NorleNo.UiFramework.Command;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    /// <summary>
    /// Non-generic shorthand that fixes the editor's model type to CyAnalogDeviceModel, so derived
    /// editors only supply the manager and framework to the shared generic base.
    /// </summary>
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
