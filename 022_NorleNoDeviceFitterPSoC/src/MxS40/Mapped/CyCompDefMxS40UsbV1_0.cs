/*
 * Registers the USB device block as a fitter component definition in the interface category, bound
 * to the USBDEV FFB type. The design constructor adds eleven ports. These are two pad outputs,
 * three interrupt outputs and an SOF output, a pair of eight-wide DMA buses, and three clock
 * inputs, two flagged CLK and one flagged HFCLK. All of them are ANALOG. The archiver constructor
 * forwards to the base only.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [CySerializable]
    [CyTypeMapper]
    [Guid("16B60822-8558-537F-BE51-EB75295F248A")]
    internal class CyCompDefMxS40UsbV1_0 : CyHOBTOCompDef, ICyResourceMeterHelper
    {
        public const string RAW_NAME = "USB";
        /// <summary>
        /// The display name reuses RAW_NAME, so the meter shows "USB", while the FFB type passed to
        /// the base is USBDEV.
        /// </summary>
        public string FriendlyName { get { return RAW_NAME; } }
        public CyUsedResourceCategory Category { get { return CyUsedResourceCategory.InterfaceIntfPeripheral; } }
        #region Port definition
        public readonly CyPortDef UsbDpPad;
        public readonly CyPortDef UsbDmPad;
        public readonly CyPortDef InterruptLo;
        public readonly CyPortDef InterruptMed;
        public readonly CyPortDef InterruptHi;
        public readonly CyPortDef DmaReq;
        public readonly CyPortDef DmaBurstend;
        public readonly CyPortDef DsiUsbSof;
        public readonly CyPortDef ClkUsbDev;
        public readonly CyPortDef ClkUsbHost;
        public readonly CyPortDef ClockDevBrs;
        #endregion

        #region Constructors
        protected CyCompDefMxS40UsbV1_0(CyArchiver ar)
            : base(ar)
        {
        }

        public CyCompDefMxS40UsbV1_0(DralaLix design)
            : base(design, RAW_NAME, CyPkFFBLocation.FFBType.USBDEV) // no need to call Update, since no controls etc
        {
            UsbDpPad = AddPortDef("usb_dp_pad", CyDirection.Output, CySignalType.ANALOG);
            UsbDmPad = AddPortDef("usb_dm_pad", CyDirection.Output, CySignalType.ANALOG);

            InterruptLo = AddPortDef("interrupt_lo", CyDirection.Output, CySignalType.ANALOG);
            InterruptMed = AddPortDef("interrupt_med", CyDirection.Output, CySignalType.ANALOG);
            InterruptHi = AddPortDef("interrupt_hi", CyDirection.Output, CySignalType.ANALOG);

            // This overload passes null where the LCD ports name a width parameter, and gives the
            // fixed number 8 instead. dma_req is an output and dma_burstend an input.
            DmaReq = AddPortDef("dma_req", CyDirection.Output, null, 8, CySignalType.ANALOG);
            DmaBurstend = AddPortDef("dma_burstend", CyDirection.Input, null, 8, CySignalType.ANALOG);

            DsiUsbSof = AddPortDef("dsi_usb_sof", CyDirection.Output, CySignalType.ANALOG);

            ClkUsbDev = AddPortDef("clk_usb_dev", CyDirection.Input, CySignalType.ANALOG);
            // The host and device clocks both take CLK; each flag is set right after its own
            // AddPortDef call returns the port.
            ClkUsbDev.ClockFlags = PortDefClockFlags.CLK;

            ClkUsbHost = AddPortDef("clk_usb_host", CyDirection.Input, CySignalType.ANALOG);
            ClkUsbHost.ClockFlags = PortDefClockFlags.CLK;

            ClockDevBrs = AddPortDef("clock_dev_brs", CyDirection.Input, CySignalType.ANALOG);
            // clock_dev_brs is the only USB clock flagged HFCLK.
            ClockDevBrs.ClockFlags = PortDefClockFlags.HFCLK;
        }
        #endregion
    }
}
