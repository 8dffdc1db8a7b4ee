using System;
using System.Linq;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// CyCompDefP4UUsbRtl is a convenience class for instantiating a CcompDef from the .rtl.
    /// </summary>
    [Guid("3B322AB8-D48C-4B2B-957B-6F024D965B6F")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP4UUsbRtl : CyCompDef
    {
        /// <summary>
        /// A separate USB primitive with its own port set; it has no DMA or interrupt-level ports.
        /// </summary>
        public const string RAW_NAME = "cy_psoc4u_usb_v1_0";
        protected CyCompDefP4UUsbRtl(CyArchiver ar) : base(ar)
        { }
        /// <summary>
        /// Create an CyCompDefP4UUsbRtl instance.
        /// </summary>
        /// <param name="design">DralaLix</param>
        public CyCompDefP4UUsbRtl(DralaLix design): base(design, RAW_NAME)
        {           
            // create the signals exposed by the USB primitive
            AddPortDef("dp", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("dm", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("sof", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("ep0", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("ep8_1", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("reset", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("arb", CyDirection.OUTPUT, CySignalType.DIGITAL);
        }
    }
}
