/*
 * Defines the port layout of the USB fixed-function block for the fitter. The public constructor
 * names the block type as USBCELL and registers each port through AddPortDef. Each returned
 * CyPortDef is kept in a readonly field, so CyPkUsbCell can look up its signals by port. There are
 * two bidirectional analog pins, several single-bit digital outputs and two multi-bit output
 * buses. The protected CyArchiver constructor only hands the archiver to the base class.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [
    CySerializable(Version = 1),
    Guid("ECBA1F08-68D1-403c-A0EB-A6EC4BE0C564"),
    CyTypeMapper
    ]
    internal class CyPkCompDefUsbCell : CyPkFFBCompDef
    {
        public const String RawName = "usbcell";
        public readonly CyPortDef DP;
        public readonly CyPortDef DM;
        public readonly CyPortDef SOF_int;
        public readonly CyPortDef ARB_int;
        public readonly CyPortDef USB_int;
        public readonly CyPortDef ORD_int;
        public readonly CyPortDef EPT_int;
        public readonly CyPortDef DMA_req;
        public readonly CyPortDef DMA_Termin;
        protected CyPkCompDefUsbCell(CyArchiver ar) : base(ar) { }
        public CyPkCompDefUsbCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.USBCELL)
        {
            DP = AddPortDef("dp", CyDirection.CY_BIDIRECT, CySignalType.CY_ANALOG);
            DM = AddPortDef("dm", CyDirection.CY_BIDIRECT, CySignalType.CY_ANALOG);
            SOF_int = AddPortDef("sof_int", CyDirection.CY_OUTPUT, CySignalType.CY_DIGITAL);
            ARB_int = AddPortDef("arb_int", CyDirection.CY_OUTPUT, CySignalType.CY_DIGITAL);
            USB_int = AddPortDef("usb_int", CyDirection.CY_OUTPUT, CySignalType.CY_DIGITAL);
            ORD_int = AddPortDef("ord_int", CyDirection.CY_OUTPUT, CySignalType.CY_DIGITAL);
            // ept_int is a 9-bit output bus, the same width as CyPkUsbCell.EPT_INT_WIDTH.
            EPT_int = AddPortDef("ept_int", CyDirection.CY_OUTPUT, null, 9, CySignalType.CY_DIGITAL);
            // dma_req is an 8-bit output bus, the same width as CyPkUsbCell.DMA_REQ_WIDTH.
            DMA_req = AddPortDef("dma_req", CyDirection.CY_OUTPUT, null, 8, CySignalType.CY_DIGITAL);
            DMA_Termin = AddPortDef("dma_termin", CyDirection.CY_OUTPUT, CySignalType.CY_DIGITAL);
        }
    }
}
