using System;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    /// <summary>
    ///  Maps actual pin numbers --> IO instances.
    /// </summary>
    internal interface ICyPinUsage
    {
        /// <summary>
        /// Keyed by the pin number as a string, so lookups must use the same spelling the setter
        /// used.
        /// </summary>
        CyP3PlcIO GetInstanceAt(String pinNumber);
        void SetInstanceAt(String pinNumber, CyP3PlcIO instance);
    }
}
