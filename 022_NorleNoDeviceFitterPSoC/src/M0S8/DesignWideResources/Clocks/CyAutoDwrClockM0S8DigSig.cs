/*
 * Wraps a digital-signal clock info for automation, adding no members and leaving all behaviour to
 * the CyAutoDwrClock base.
 */
using NorleNo.Framework;
using NorleNo.CyAutomation;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyAutoDwrClockM0S8DigSig : CyAutoDwrClock, ICyAutoDwrClockM0S8DigSig
    {
        public CyAutoDwrClockM0S8DigSig(NorleNoFramework fwk, CyM0S8ClockModel model, CyM0S8ClockInfoDigSig info)
            : base(fwk, model, info)
        {
        }
    }
}
