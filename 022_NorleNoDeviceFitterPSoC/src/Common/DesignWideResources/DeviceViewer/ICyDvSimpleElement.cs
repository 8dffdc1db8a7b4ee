/*
 * A simple element builds its detailed shape within given bounds, for any CyCarrier type.
 */
using System.Drawing;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    interface ICyDvSimpleElement<T> where T : CyCarrier
    {
        CyDvElementShape<T> CreateDetailedElement(RectangleF bounds);
    }
}
