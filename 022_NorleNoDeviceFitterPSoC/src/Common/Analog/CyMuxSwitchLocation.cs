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
    }
}
