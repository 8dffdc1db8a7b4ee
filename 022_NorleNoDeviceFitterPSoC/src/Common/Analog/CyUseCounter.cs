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
        // The mux router's names: a node its inputs share where only one input is on at a time
        // (NONE), or where several may be (OMUX); a node one input holds, switched by firmware
        // while one input is on (FW), or always (INPUT).
        NONE = DYNAMIC_AT_MOST_ONE,
        OMUX = DYNAMIC_MULTISELECT,
        FW = STATIC_AT_MOST_ONE,
        INPUT = STATIC,
    }

    enum CyUseCounterType
    {
        FW,
        DSI,
        SARSEQ,
        // The code generator's name for a mux that firmware sets (its inputs' switches listed).
        CONSTANT = FW,
    }
}
