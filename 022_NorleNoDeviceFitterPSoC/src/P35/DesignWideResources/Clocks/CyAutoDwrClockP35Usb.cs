/*
 * Exposes a USB clock as a P35 automation object, storing its USB-typed info through
 * CyAutoDwrClock and answering, through the interface, whether it uses IMOx2.
 */
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.CyAutomation;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    class CyAutoDwrClockP35Usb : CyAutoDwrClock, ICyAutoDwrClockP35Usb
    {
        public CyAutoDwrClockP35Usb(NorleNoFramework fwk, CyP35ClockModel model, CyClockInfoUSB info)
            : base(fwk, model, info)
        {
        }

        protected CyClockInfoUSB GetClockInfoUsb()
        {
            // The as cast yields null, not an exception, when the base's info is not a
            // CyClockInfoUSB.
            return base.GetClockInfo() as CyClockInfoUSB;
        }

        #region ICyAutoDwrClockP35Usb Members

        /// <summary>
        /// Explicit implementation, so it is reachable only through ICyAutoDwrClockP35Usb and not
        /// on the class itself.
        /// </summary>
        bool ICyAutoDwrClockP35Usb.Imo2xInUse
        {
            // The info is fetched inside the lambda, so a null from the cast raises
            // NullReferenceException within the SafeCallCustom call rather than outside it.
            get { return SafeCallCustom(() => { var info = GetClockInfoUsb(); return info.IMOx2; }); }
        }
        #endregion
    }
}
