using System;
using System.Linq;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// CyCompDefP4UsbRtl is a convenience class for instantiating a CcompDef from the .rtl.
    /// </summary>
    [Guid("3047F16D-3467-48EB-A0DB-36A6E21BCFA2")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP4UsbRtl : CyCompDef
    {
        /// <summary>
        /// Component name for the USB primitive; port names below must match it exactly.
        /// </summary>
        public const string RAW_NAME = "cy_m0s8_usb_v1_0";
        /// <summary>
        /// Used when restoring a saved design instead of building ports again.
        /// </summary>
        protected CyCompDefP4UsbRtl(CyArchiver ar) : base(ar)
        { }
        /// <summary>
        /// Create an CyCompDefP4UsbRtl instance.
        /// </summary>
        /// <param name="design">DralaLix</param>
        public CyCompDefP4UsbRtl(DralaLix design) : base(design, RAW_NAME)
        {
            // create the signals exposed by the USB primitive
            AddPortDef("dp", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("dm", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("vbus_valid", CyDirection.INPUT, CySignalType.DIGITAL);           
            AddPortDef("interrupt_lo", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("interrupt_med", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("interrupt_hi", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("dsi_usb_sof", CyDirection.OUTPUT, CySignalType.DIGITAL);
            // The DMA burst-end and request signals are 8 bits wide each; the other ports are
            // single bits.
            AddPortDef("dma_burstend", CyDirection.INPUT, (string)null, 8, CySignalType.DIGITAL);
            AddPortDef("dma_req", CyDirection.OUTPUT, (string)null, 8, CySignalType.DIGITAL);
            
        }
    }
}
