using System.ComponentModel;

namespace DFB_v1_30
{
    /// <summary>
    /// Options for the signal routed to the Out1 output of the DFB Component.
    /// </summary>
    public enum CyOut1SourceOptions
    {
        /// <summary>
        /// The Description text matches the member name, so either can be shown to the user.
        /// </summary>
        [Description("DFB_RUN")]
        DFB_RUN = 0,

        [Description("SEM0")]
        SEM0 = 1,

        [Description("SEM1")]
        SEM1 = 2,

        [Description("DFB_INTR")]
        DFB_INTR = 3
    };
}
