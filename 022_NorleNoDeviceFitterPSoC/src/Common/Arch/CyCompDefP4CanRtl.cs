using System;
using System.Linq;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// CyCompDefP4CanRtl is a convenience class for instantiating a CcompDef from the .rtl.
    /// </summary>
    [Guid("56BB72C6-1885-4FC5-8F6B-A56EBCCDBEBE")]
    [CyTypeMapper]
    [CySerializable]
    class CyCompDefP4CanRtl : CyCompDef
    {
        /// <summary>
        /// Component name this definition is registered under; the ports below must match the
        /// primitive with this name.
        /// </summary>
        public const string RAW_NAME = "cy_m0s8_can_v1_0";
        /// <summary>
        /// Only the CAN definition keeps handles to its ports, so callers can reach them without a
        /// name lookup.
        /// </summary>
        public readonly CyPortDef Rx;
        public readonly CyPortDef Tx;
        public readonly CyPortDef TxEn;
        public readonly CyPortDef Interrupt;

        /// <summary>
        /// Used when restoring a saved design; the port fields stay unset here and come from the
        /// archive.
        /// </summary>
        protected CyCompDefP4CanRtl(CyArchiver ar) : base(ar)
        { }

        /// <summary>
        /// Create an CyCompDefP4CanRtl instance.
        /// </summary>
        /// <param name="design">DralaLix</param>
        public CyCompDefP4CanRtl(DralaLix design) : base(design, RAW_NAME)
        {
            // create the signals exposed by the CAN primitive
            Rx = AddPortDef("can_rx", CyDirection.INPUT, CySignalType.DIGITAL);
            Tx = AddPortDef("can_tx", CyDirection.OUTPUT, CySignalType.DIGITAL);
            TxEn = AddPortDef("can_tx_en", CyDirection.OUTPUT, CySignalType.DIGITAL);
            Interrupt = AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.DIGITAL);
        }
    }
}
