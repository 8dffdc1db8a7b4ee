/*
 * Exposes one read-only flag, IsDirty, for its internal implementers to report.
 */
namespace CapSense.Tuner.Preferences.Options
{
    internal interface ICyDirty
    {
        bool IsDirty { get; }
    }
}
