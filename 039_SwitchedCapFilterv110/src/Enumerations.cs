/*
 * Declares the filter option sets (gain scale, pass type, sample source, shape, topology) and two
 * parameterless callback delegate types.
 */
namespace SwitchedCapFilter_v1_10
{
    public enum CyFilterGainScale
    {
        DB,
        LINEAR,
    }

    public enum CyFilterPass
    {
        LOW_PASS,
        HIGH_PASS,
        BAND_PASS,
        BAND_STOP,
    }

    public enum CyFilterSampleSource
    {
        AUTO,
        USER,
        EXTERNAL,
    }

    /// <summary>
    /// BUTTERWORTH is the only shape value.
    /// </summary>
    public enum CyFilterShape
    {
        BUTTERWORTH,
    }

    public enum CyFilterTopology
    {
        LOW_Q,
        HIGH_Q,
    }

    public delegate void Notifier();

    /// <summary>
    /// Unlike Notifier, this callback returns an int.
    /// </summary>
    public delegate int ResourceNotifier();
}
