/*
 * Defines the component type named by RAW_NAME, whose design constructor adds three analog output
 * ports, lc, lb and le, and whose archiver constructor adds none.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [Guid("7BFCD826-6A38-4B86-BFFA-843CAABE7555")]
    [CyTypeMapper]
    [CySerializable]
    class CyCompDefP4LnfeRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc4_lnfe_v1_0";
        protected CyCompDefP4LnfeRtl(CyArchiver ar) : base(ar)
        { }

        public CyCompDefP4LnfeRtl(DralaLix design) : base(design, RAW_NAME)
        {
            // All three ports are outputs; this component gets no input port.
            this.AddPortDef("lc", CyDirection.OUTPUT, CySignalType.ANALOG);
            this.AddPortDef("lb", CyDirection.OUTPUT, CySignalType.ANALOG);
            this.AddPortDef("le", CyDirection.OUTPUT, CySignalType.ANALOG);
        }
    }
}
