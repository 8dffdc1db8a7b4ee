using System.ComponentModel;

namespace DFB_v1_30
{
    /// <summary>
    /// Options for the signal routed to the Out2 output of the DFB Component.
    /// </summary>
    public enum CyOut2SourceOptions
    {
        /// <summary>
        /// Values step by four, not one.
        /// </summary>
        SEM2 = 0,
        DPSIGN = 4,
        DPTHRESH = 8,
        DPEQ = 12
    };
}
