using CapSense.Tuner.Utils;

namespace CapSense.Tuner.Communication
{
    /// <summary>
    /// CapSense read mode.
    /// </summary>
    public enum CyEReadMode
    {
        /// <summary>
        /// Async (timer).
        /// </summary>
        Async = 0,

        /// <summary>
        /// Sync (background worker).
        /// </summary>
        SyncRead,
    }
}
