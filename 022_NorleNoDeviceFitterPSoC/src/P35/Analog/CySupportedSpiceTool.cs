namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    /// <summary>The SPICE simulators the analog netlist generator writes a netlist for (one file each).</summary>
    internal enum CySupportedSpiceTool
    {
        LTspice,
        NGspice,
    }
}
