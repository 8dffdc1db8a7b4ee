/*
 * Adds a signal to a set only when the signal is not null, so callers can pass unconnected ports
 * directly.
 */
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    internal class CyPkRoutingUtils
    {
        public static void AddSignalToSet(CySet<CySignal> set, CySignal cySignal)
        {
            if (cySignal != null)
            {
                set.Add(cySignal);
            }
        }
    }
}
