/*
 * Describes the TCPWM component definition named by RAW_NAME with twelve external ports: six
 * inputs and six outputs. The design constructor registers each port through AddPortDef without a
 * width argument. It keeps each returned CyPortDef in a readonly field with a matching name. The
 * archiver constructor only passes its argument to the base.
 */
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
    [Guid("D39065CA-26B0-5B7C-BCF2-E9AF1D854313")]
    [CyTypeMapper]
    [CySerializable]
    class CyCompDefMxS40TcpwmV1_0Rtl : CyCompDef
    {
        protected CyCompDefMxS40TcpwmV1_0Rtl(CyArchiver ar) : base(ar)
        {
        }

        public CyCompDefMxS40TcpwmV1_0Rtl(DralaLix design) : base(design, RAW_NAME)
        {
            // The first six calls, clock through start, register the inputs.
            this.Clock = this.AddPortDef("clock", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Capture = this.AddPortDef("capture", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Count = this.AddPortDef("count", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Reload = this.AddPortDef("reload", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Stop = this.AddPortDef("stop", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Start = this.AddPortDef("start", CyDirection.INPUT, CySignalType.EXTERNAL);
            // The last six calls, tr_underflow through interrupt, register the outputs. Line and
            // line_compl are separate ports, so each gets its own field.
            this.TrUnderflow = this.AddPortDef("tr_underflow", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.TrCompareMatch = this.AddPortDef("tr_compare_match", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.TrOverflow = this.AddPortDef("tr_overflow", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.LineCompl = this.AddPortDef("line_compl", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Line = this.AddPortDef("line", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Interrupt = this.AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.EXTERNAL);
        }

        /// <summary>
        /// This is handed to the base constructor as the definition name and follows the same
        /// cy_mxs40_&lt;block&gt;_v1_0 form as the other definitions here.
        /// </summary>
        public const string RAW_NAME = "cy_mxs40_tcpwm_v1_0";
        public readonly CyPortDef Clock;
        public readonly CyPortDef Capture;
        public readonly CyPortDef Count;
        public readonly CyPortDef Reload;
        public readonly CyPortDef Stop;
        public readonly CyPortDef Start;
        public readonly CyPortDef TrUnderflow;
        public readonly CyPortDef TrCompareMatch;
        public readonly CyPortDef TrOverflow;
        public readonly CyPortDef LineCompl;
        public readonly CyPortDef Line;
        public readonly CyPortDef Interrupt;
    }
}
