using System;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    interface ICyCustomTriggerType
    {
        /// <summary>
        /// Takes a signal name as a string and returns its CyTriggerGroup.TriggerType.
        /// </summary>
        CyTriggerGroup.TriggerType GetTriggerType(String signal);
    }
}
