namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    /// <summary>
    /// Paired with an integer id in ICyAnalogCgMux.GetSwitch to select one switch of a mux.
    /// </summary>
    public enum CyMuxSwitchLocation
    {
        INNER,
        OUTER,
        ENDPT,
        // The hardware mux net's name for the inner side (a hardware mux input has one switch,
        // the outer one).
        SOURCE = INNER,
    }
}
