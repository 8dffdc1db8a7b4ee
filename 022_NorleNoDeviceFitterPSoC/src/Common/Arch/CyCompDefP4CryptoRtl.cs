using System;
using System.Linq;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// CyCompDefP4CryptoRtl is a convenience class for instantiating a CcompDef from the .rtl.
    /// </summary>
    [Guid("B1B842CD-E128-4928-B71A-DD2865CB755E")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP4CryptoRtl : CyCompDef
    {
        /// <summary>
        /// Component name for the crypto primitive; port names below must match it.
        /// </summary>
        public const string RAW_NAME = "cy_psoc4_crypto_v1_0";
        protected CyCompDefP4CryptoRtl(CyArchiver ar) : base(ar)
        { }

        /// <summary>
        /// Create an CyCompDefP4CryptoRtl instance.
        /// </summary>
        /// <param name="design">DralaLix</param>
        public CyCompDefP4CryptoRtl(DralaLix design) : base(design, RAW_NAME)
        {
            // create the signals exposed by the crypto primitive
            AddPortDef("tr_in", CyDirection.INPUT, CySignalType.DIGITAL);
            AddPortDef("tr_out", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.DIGITAL);
        }
    }
}
