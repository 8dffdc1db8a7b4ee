using NorleNo.Device.FitLib.Models;


namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources
{
    interface ICyResourceMeterHelper
    {
        string FriendlyName { get; }
        /// <summary>
        /// Two read-only members: a name string and a CyUsedResourceCategory value.
        /// </summary>
        CyUsedResourceCategory Category { get; }
    }
}
