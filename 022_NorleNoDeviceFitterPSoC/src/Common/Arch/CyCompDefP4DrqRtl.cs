/*
 * Registers one digital trigger input and one digital trigger output under the raw name
 * cy_m0s8_dma_v1_0 and keeps both port definitions in read-only fields. The archiver constructor's
 * body registers nothing.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using Design = NorleNo.Common.Db.DeviceDb.Arch;
using DeviceDb = NorleNo.Common.Db.DeviceDb;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// Represents the attributes of the Drq which will be passed to the rtl mapper
    /// </summary>
    [Guid("8EADB687-79A3-4C71-8D79-56476A67AFEB")]
    [CyTypeMapper]
    [CySerializable]
    [DebuggerDisplay("Name={Name}")]
    class CyCompDefP4DrqRtl : Design.CyCompDef
    {
        /// <summary>
        /// Used for deserialization; its own body leaves TrIn and TrOut unassigned.
        /// </summary>
        protected CyCompDefP4DrqRtl(CyArchiver ar) : base(ar) { }

        public const string RAW_NAME = @"cy_m0s8_dma_v1_0";

        public readonly Design.CyPortDef TrIn;      /* input  */
        public readonly Design.CyPortDef TrOut;     /* output */

        //-------------------------
        // CyCompDefP4DrqRtl Constructor
        //-------------------------
        public CyCompDefP4DrqRtl(Design.DralaLix design)
            : base(design, RAW_NAME)
        {

            //
            // PORT DEFS
            //
            this.TrIn = AddPortDef("tr_in", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            // tr_out is registered after tr_in, and each call returns the port definition stored
            // in the matching field.
            this.TrOut = AddPortDef("tr_out", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
        }
    }
}
