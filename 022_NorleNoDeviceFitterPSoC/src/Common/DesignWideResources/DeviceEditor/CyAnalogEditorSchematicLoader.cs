// Written from its caller (CyAnalogDeviceEditor.Model): the loader of the picture the analog device editor shows.
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    /// <summary>
    /// Fixes up the device's analog picture (the schematic at the model's device path) as any schematic
    /// read from its file: its instances bound in an editor's context.
    /// </summary>
    internal class CyAnalogEditorSchematicLoader : CyNormalSsModelLoader
    {
        public CyAnalogEditorSchematicLoader(ICyDcDevice device, string devPath)
            : base(devPath)
        {
            // The picture is the device's own file: its path names the device.
            CyDebug.SuppressUnused(device);
        }
    }
}
