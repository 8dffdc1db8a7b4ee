/*
 * Defines the component definition for the p4usbcell fixed-function block. Its constructor
 * registers fourteen ports and keeps references to nine of them in read-only fields. The two width
 * constants are passed for the DMA ports.
 */
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{

    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [System.Runtime.InteropServices.Guid("78C7FD6F-0B21-46E8-81AF-DE99341F01B9")]
    class CyP4CompDefUsbCell : CyPkFFBCompDef
    {
        /// <summary>
        /// Archive constructor; it assigns none of the port fields.
        /// </summary>
        protected CyP4CompDefUsbCell(CyArchiver ar) : base(ar) { }
        public CyP4CompDefUsbCell(DralaLix d) : base(d, RawName, CyPkFFBLocation.FFBType.UsbCell)
        {
            DP = AddPortDef("dp", CyDirection.Out);
            DM = AddPortDef("dm", CyDirection.Out);
            VbusValid = AddPortDef("vbus_valid", CyDirection.In);
            InterruptLo = AddPortDef("interrupt_lo", CyDirection.Out);
            InterruptMed = AddPortDef("interrupt_med", CyDirection.Out);
            InterruptHi = AddPortDef("interrupt_hi", CyDirection.Out);
            // Registered as dsi_usb_sof, which is a separate port from the plain sof added further
            // down.
            Sof = AddPortDef("dsi_usb_sof", CyDirection.Out);
            // Both DMA ports pass 8 as the fourth argument, taken from the constants declared
            // after the constructor.
            DmaBurstend = AddPortDef("dma_burstend", CyDirection.In, null, DMA_BURSTEND_WIDTH);
            DmaReq = AddPortDef("dma_req", CyDirection.Out, null, DMA_REQ_WIDTH);
            // These five ports are registered on the definition, but no field holds them.
            AddPortDef("sof", CyDirection.Out);
            AddPortDef("ep0", CyDirection.Out);
            AddPortDef("ep8_1", CyDirection.Out);
            AddPortDef("reset", CyDirection.Out);
            AddPortDef("arb", CyDirection.Out);
        }
        public const string RawName = "p4usbcell";
        public const int DMA_REQ_WIDTH = 8;
        public const int DMA_BURSTEND_WIDTH = 8;

        public readonly CyPortDef DP;                
        public readonly CyPortDef DM;                
        public readonly CyPortDef VbusValid;
        public readonly CyPortDef InterruptLo;        
        public readonly CyPortDef InterruptMed;
        public readonly CyPortDef InterruptHi;
        public readonly CyPortDef Sof;
        public readonly CyPortDef DmaBurstend;
        public readonly CyPortDef DmaReq;
    }
}
