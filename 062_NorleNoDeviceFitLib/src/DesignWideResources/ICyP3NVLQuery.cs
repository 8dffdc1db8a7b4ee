// Written from its callers (part 022: the PSoC 3/5 system model implements it; the fitter, the mapper and the
// physical bitstream read it from the design's system model): the nonvolatile latch settings of a PSoC 3/5 design.
using NorleNo.Common.Base;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    /// <summary>The device configuration NVL and write-once NVL values the system settings give.</summary>
    public interface ICyP3NVLQuery
    {
        /// <summary>Whether the optional XRES pin is enabled.</summary>
        CyErr GetXresmen(out bool xresmen);
        /// <summary>The debug port select (a CyDebugDPS value).</summary>
        CyErr GetDps(out int dps);
        /// <summary>Whether the device configures at the fast IMO speed.</summary>
        CyErr GetCfgSpeed(out bool cfgspeed);
        /// <summary>The write-once NVL word.</summary>
        CyErr GetWoNvl(out uint woNvl);
        /// <summary>The customer NVL bytes.</summary>
        CyErr GetCustNvl(out byte[] custNvl);
    }
}
