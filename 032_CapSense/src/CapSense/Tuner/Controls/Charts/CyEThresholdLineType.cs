/*
 * Lists the threshold and hysteresis line kinds, with None as the zero default.
 */
namespace CapSense.Tuner.Controls.Charts
{
    public enum CyEThresholdLineType
    {
        None = 0,
        FingerThreshold,
        ProxTouchThreshold,
        NoiseThreshold,
        PlusHysteresis,
        MinusHysteresis
    }
}
