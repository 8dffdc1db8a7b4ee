/*
 * Defines the component definition registered as cy_m0s8_tcpwm_v1_0. It has six digital inputs
 * (clock, capture, count, reload, stop, start) and six digital outputs (underflow, overflow,
 * compare_match, line_out, line_out_compl, interrupt), each kept in a read-only field. The public
 * constructor registers them with the base definition, and the archiver constructor registers
 * none.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using Design = NorleNo.Common.Db.DeviceDb.Arch;
using DeviceDb = NorleNo.Common.Db.DeviceDb;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// This corresponds to cy_m0s8_tcpwm_v1.0 rtl file
    /// Design has 'Cy_M0S8_TCPWM_v1_0'
    /// </summary>
    [Guid("330DF4A9-7545-4411-8158-6CF795085949")]
    [CyTypeMapper]
    [CySerializable]
    class CyCompDefP4TcpwmRtl : Design.CyCompDef
    {
        /// <summary>
        /// Deserialization constructor; none of the twelve port fields is assigned in its body.
        /// </summary>
        protected CyCompDefP4TcpwmRtl(CyArchiver ar) : base(ar) { }

        public const string RAW_NAME = @"cy_m0s8_tcpwm_v1_0";

        /// <summary>
        /// Each field holds the port definition that AddPortDef returns for the matching port name
        /// in the constructor, for example Capture for capture.
        /// </summary>
        public readonly Design.CyPortDef Clock;
        public readonly Design.CyPortDef Capture;
        public readonly Design.CyPortDef Count;
        public readonly Design.CyPortDef Reload;
        public readonly Design.CyPortDef Stop;
        public readonly Design.CyPortDef Start;
        public readonly Design.CyPortDef Underflow;
        public readonly Design.CyPortDef Overflow;
        public readonly Design.CyPortDef CompareMatch;
        public readonly Design.CyPortDef LineOut;
        public readonly Design.CyPortDef LineOutCompl;
        public readonly Design.CyPortDef Interrupt;

        //-------------------------
        // CyCompDefP4TcpwmRtl Constructor
        //-------------------------
        public CyCompDefP4TcpwmRtl(Design.DralaLix design) : base(design, RAW_NAME)
        {
            //
            // PORT DEFS
            //
            this.Clock = AddPortDef("clock", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            // All inputs are registered first: clock, then capture, count, reload, stop and start,
            // none of them with a width argument.
            this.Capture = AddPortDef("capture", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            this.Count = AddPortDef("count", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            this.Reload = AddPortDef("reload", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            this.Stop = AddPortDef("stop", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            this.Start = AddPortDef("start", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            // The six outputs follow the inputs, and here the call order matches the field
            // declaration order.
            this.Underflow = AddPortDef("underflow", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            this.Overflow = AddPortDef("overflow", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            this.CompareMatch = AddPortDef("compare_match", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            this.LineOut = AddPortDef("line_out", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            this.LineOutCompl = AddPortDef("line_out_compl", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            this.Interrupt = AddPortDef("interrupt", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
        }
    }
}
