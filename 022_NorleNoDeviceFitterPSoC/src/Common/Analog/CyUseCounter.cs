namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    /// <summary>
    /// DYNAMIC_AT_MOST_ONE has ordinal 0, so it is the default value; STATIC is last, at 3.
    /// </summary>
    enum CyUseCounterExclusivity
    {
        DYNAMIC_AT_MOST_ONE,
        STATIC_AT_MOST_ONE,
        DYNAMIC_MULTISELECT,
        STATIC,
    }

    enum CyUseCounterType
    {
        FW,
        DSI,
        SARSEQ,
    }
}
