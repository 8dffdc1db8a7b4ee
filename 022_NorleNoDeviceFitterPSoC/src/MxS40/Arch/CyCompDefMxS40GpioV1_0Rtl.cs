/*
 * Describes the GPIO component definition named by RAW_NAME with seven ports and keeps each
 * returned CyPortDef in a readonly field. Every port is registered with a width parameter name and
 * -1 passed alongside it. The ports analog, annotation and siovref are HW_CONNECTION, and oe, y,
 * fb and io are EXTERNAL.
 */
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
    [Guid("FA904316-050A-5F4A-80E0-61C4FA75CF77")]
    [CyTypeMapper]
    [CySerializable]
    class CyCompDefMxS40GpioV1_0Rtl : CyCompDef
    {
        protected CyCompDefMxS40GpioV1_0Rtl(CyArchiver ar) : base(ar)
        {
        }

        public CyCompDefMxS40GpioV1_0Rtl(DralaLix design) : base(design, RAW_NAME)
        {
            this.Oe = this.AddPortDef("oe", CyDirection.INPUT, "width", -1, CySignalType.EXTERNAL);
            this.Y = this.AddPortDef("y", CyDirection.INPUT, "width", -1, CySignalType.EXTERNAL);
            this.Fb = this.AddPortDef("fb", CyDirection.OUTPUT, "width", -1, CySignalType.EXTERNAL);
            this.Analog = this.AddPortDef("analog", CyDirection.INOUT, "width", -1, CySignalType.HW_CONNECTION);
            this.Io = this.AddPortDef("io", CyDirection.INOUT, "width", -1, CySignalType.EXTERNAL);
            this.Annotation = this.AddPortDef("annotation", CyDirection.INOUT, "width", -1, CySignalType.HW_CONNECTION);
            // Six ports name their width parameter with the literal "width". Siovref instead takes
            // its name from the design's CompDefMgr.ImplicitWidth, cast from CyName to string.
            CyName implicitWidth = design.CompDefMgr.ImplicitWidth;
            this.Siovref = this.AddPortDef("siovref", CyDirection.INOUT, (string)implicitWidth, -1, CySignalType.HW_CONNECTION);
        }

        public const string RAW_NAME = "cy_mxs40_gpio_v1_0";
        public readonly CyPortDef Oe;
        public readonly CyPortDef Y;
        public readonly CyPortDef Fb;
        public readonly CyPortDef Analog;
        public readonly CyPortDef Io;
        public readonly CyPortDef Annotation;
        public readonly CyPortDef Siovref;
    }
}
