/*
 * Describes a component definition named by RAW_NAME with three external ports: the input tr_in
 * and the outputs tr_out and interrupt. The design constructor registers each port through
 * AddPortDef and keeps the returned CyPortDef in a readonly field. The archiver constructor only
 * hands its argument to the base.
 */
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
    [Guid("F8D871F7-5980-5A89-AE12-F7661AF47D9B")]
    [CyTypeMapper]
    [CySerializable]
    class CyCompDefMxS40DwV1_0Rtl : CyCompDef
    {
        protected CyCompDefMxS40DwV1_0Rtl(CyArchiver ar) : base(ar)
        {
        }

        public CyCompDefMxS40DwV1_0Rtl(DralaLix design) : base(design, RAW_NAME)
        {
            this.TrIn = this.AddPortDef("tr_in", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.TrOut = this.AddPortDef("tr_out", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Interrupt = this.AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.EXTERNAL);
        }

        public const string RAW_NAME = "cy_mxs40_dw_v1_0";
        public readonly CyPortDef TrIn;
        public readonly CyPortDef TrOut;
        public readonly CyPortDef Interrupt;
    }
}
