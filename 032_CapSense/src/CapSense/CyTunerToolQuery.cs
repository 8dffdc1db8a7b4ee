/*
 * Supplies the tuner with a tool query that optionally carries a device ID and hardware clock, and
 * refreshes the device information at construction. The component directory it reports is the
 * folder of the assembly that defines CyParameters.
 */
using CapSense.RegisterMap;
using System.IO;
using System.Reflection;

namespace CapSense
{
    public class CyTunerToolQuery : CyToolQuery
    {
        public CyTunerToolQuery(ushort deviceId, ushort hwClock)
        {
            m_devInfo.SetDeviceID(deviceId);
            m_devInfo.SetHwClock(hwClock);
            UpdateDeviceInfo();
        }

        public CyTunerToolQuery()
        {
            UpdateDeviceInfo();
        }

        public override string GetComponentDirectory()
        {
            string defaultDir = Path.GetDirectoryName(Assembly.GetAssembly(typeof(CyParameters)).Location);
            return defaultDir;
        }

        public override void QueryPinCounts()
        {

        }
    }
}
