/*
 * Defines two versions of a serial block's component definition. Each registers its digital ports
 * under its own raw name and keeps every returned port definition in a read-only field. Both
 * versions share clock, interrupt, rx and tx, a master (_m) and a slave (_s) line set, and
 * bidirectional scl and sda. The second version adds cts, rts, tx_req and rx_req. Every port is
 * added without a width argument except select_m, which gets a fixed width of 4. The archiver
 * constructors add no ports and assign no fields in their own bodies.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using Design = NorleNo.Common.Db.DeviceDb.Arch;
using DeviceDb = NorleNo.Common.Db.DeviceDb;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// This corresponds to cy_m0s8_scb rtl file
    /// Design has 'Cy_M0S8_SCB_v1_0'
    /// </summary>
    [Guid("37AC4F2C-3875-47f0-BDFA-6D6486DBBF1A")]
    [CyTypeMapper]
    [CySerializable]
    class CyCompDefP4ScbRtl : Design.CyCompDef
    {
        /// <summary>
        /// Deserialization constructor; its body leaves all fourteen port fields unassigned.
        /// </summary>
        protected CyCompDefP4ScbRtl(CyArchiver ar) : base(ar) { }

        /// <summary>
        /// Raw name passed to the base; it differs from the second version's only in the version
        /// suffix.
        /// </summary>
        public const string RAW_NAME = @"cy_m0s8_scb_v1_0";

        public readonly Design.CyPortDef Clock;         /* input  */
        public readonly Design.CyPortDef Interrupt;     /* output */
        public readonly Design.CyPortDef RX;            /* input  */
        public readonly Design.CyPortDef TX;            /* output */
        /// <summary>
        /// The _m and _s ports mirror each other. mosi, select and sclk are outputs on the master
        /// side and inputs on the slave side, while miso is the reverse: an input as miso_m and an
        /// output as miso_s.
        /// </summary>
        public readonly Design.CyPortDef MosiM;         /* output */
        public readonly Design.CyPortDef MisoM;         /* input  */
        public readonly Design.CyPortDef SelectM;       /* output */
        public readonly Design.CyPortDef SclkM;         /* output */
        public readonly Design.CyPortDef MosiS;         /* input  */
        public readonly Design.CyPortDef MisoS;         /* output */
        public readonly Design.CyPortDef SelectS;       /* input  */
        public readonly Design.CyPortDef SclkS;         /* input  */
        /// <summary>
        /// Scl and Sda are the only INOUT ports in this class.
        /// </summary>
        public readonly Design.CyPortDef Scl;           /* inout  */
        public readonly Design.CyPortDef Sda;           /* inout  */

        //-------------------------
        // CyCompDefP4ScbRtl Constructor
        //-------------------------
        public CyCompDefP4ScbRtl(Design.DralaLix design) : base(design, RAW_NAME)
        {
            //
            // PORT DEFS
            //
            this.Clock = AddPortDef("clock", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            this.Interrupt = AddPortDef("interrupt", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            this.RX = AddPortDef("rx", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            this.TX = AddPortDef("tx", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            this.MosiM = AddPortDef("mosi_m", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            this.MisoM = AddPortDef("miso_m", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            // select_m is the one port given a width: no width name (null) and a fixed count of 4.
            // Its slave counterpart select_s gets no width argument.
            this.SelectM = AddPortDef("select_m", Design.CyDirection.OUT, null, 4, DeviceDb.Arch.CySignalType.DIGITAL);
            this.SclkM = AddPortDef("sclk_m", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            this.MosiS = AddPortDef("mosi_s", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            this.MisoS = AddPortDef("miso_s", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            this.SelectS = AddPortDef("select_s", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            this.SclkS = AddPortDef("sclk_s", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            this.Scl = AddPortDef("scl", Design.CyDirection.INOUT, DeviceDb.Arch.CySignalType.DIGITAL);
            // sda is the last port registered in this version; the second version adds cts and rts
            // in the middle and appends tx_req and rx_req after sda.
            this.Sda = AddPortDef("sda", Design.CyDirection.INOUT, DeviceDb.Arch.CySignalType.DIGITAL);
        }
    }

    /// <summary>
    /// This corresponds to cy_m0s8_scb rtl file
    /// Design has 'Cy_M0S8_SCB_v2_0'
    /// </summary>
    [Guid("1F926732-689E-4765-8D93-F34BF3CFC35F")]
    [CyTypeMapper]
    [CySerializable]
    class CyCompDefP4ScbV2Rtl : Design.CyCompDef
    {
        /// <summary>
        /// Deserialization constructor; like the first version, it leaves every port field
        /// unassigned in its own body.
        /// </summary>
        protected CyCompDefP4ScbV2Rtl(CyArchiver ar) : base(ar) { }

        public const string RAW_NAME = @"cy_m0s8_scb_v2_0";

        public readonly Design.CyPortDef Clock;         /* input  */
        public readonly Design.CyPortDef Interrupt;     /* output */
        public readonly Design.CyPortDef RX;            /* input  */
        public readonly Design.CyPortDef TX;            /* output */
        /// <summary>
        /// CTS, RTS, TxReq and RxReq exist only in this version; every other port matches the first
        /// version by name, direction and width.
        /// </summary>
        public readonly Design.CyPortDef CTS;           /* input  */
        public readonly Design.CyPortDef RTS;           /* output */
        public readonly Design.CyPortDef MosiM;         /* output */
        public readonly Design.CyPortDef MisoM;         /* input  */
        public readonly Design.CyPortDef SelectM;       /* output */
        public readonly Design.CyPortDef SclkM;         /* output */
        public readonly Design.CyPortDef MosiS;         /* input  */
        public readonly Design.CyPortDef MisoS;         /* output */
        public readonly Design.CyPortDef SelectS;       /* input  */
        public readonly Design.CyPortDef SclkS;         /* input  */
        public readonly Design.CyPortDef Scl;           /* inout  */
        public readonly Design.CyPortDef Sda;           /* inout  */
        public readonly Design.CyPortDef TxReq;         /* output */
        public readonly Design.CyPortDef RxReq;         /* output */

        //-------------------------
        // CyCompDefP4ScbV2Rtl Constructor
        //-------------------------
        public CyCompDefP4ScbV2Rtl(Design.DralaLix design) : base(design, RAW_NAME)
        {
            //
            // PORT DEFS
            //
            this.Clock = AddPortDef("clock", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            this.Interrupt = AddPortDef("interrupt", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            this.RX = AddPortDef("rx", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            this.TX = AddPortDef("tx", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            this.MosiM = AddPortDef("mosi_m", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            this.MisoM = AddPortDef("miso_m", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            // cts and rts are added after miso_m, although their fields are declared right after
            // TX. Each field is assigned by name, so the call order does not change which field
            // holds which port.
            this.CTS = AddPortDef("cts", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            this.RTS = AddPortDef("rts", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            // Same fixed width of 4 and no width name as in the first version.
            this.SelectM = AddPortDef("select_m", Design.CyDirection.OUT, null, 4, DeviceDb.Arch.CySignalType.DIGITAL);
            this.SclkM = AddPortDef("sclk_m", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            this.MosiS = AddPortDef("mosi_s", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            this.MisoS = AddPortDef("miso_s", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            this.SelectS = AddPortDef("select_s", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            this.SclkS = AddPortDef("sclk_s", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            this.Scl = AddPortDef("scl", Design.CyDirection.INOUT, DeviceDb.Arch.CySignalType.DIGITAL);
            this.Sda = AddPortDef("sda", Design.CyDirection.INOUT, DeviceDb.Arch.CySignalType.DIGITAL);
            // tx_req and rx_req are both outputs and are registered last, after sda.
            this.TxReq = AddPortDef("tx_req", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            this.RxReq = AddPortDef("rx_req", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
        }
    }
}
