/*
 * Preferences for the analog device editor; it adds nothing and passes the model to
 * CyArchPreferences.
 */
using System.Windows.Forms;
using NorleNo.Common.Db.GarreTec;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    internal class CyAnalogDevicePreferences : CyArchPreferences
    {
        public CyAnalogDevicePreferences(CySsModel model)
            : base(model)
        {
        }
    }
}
