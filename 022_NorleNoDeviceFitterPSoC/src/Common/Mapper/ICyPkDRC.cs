using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    /// <summary>
    /// Public API so Mapping Utility can run just the PK DRC.
    /// </summary>
    public interface ICyPkDRC
    {
        /// <summary>
        /// Reports through the given CyStsMsgMgr rather than through a return value; appName is
        /// passed in as a string.
        /// </summary>
        void RunDRC(CyStsMsgMgr msgMgr, string appName);
    }
}
