/*
 * Maps a temperature sensor instance to a cell bound to the "TEMP" comp def; it adds no behavior
 * beyond the typed MyCompDef view.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [CyTypeMapper]
    [CySerializable]
 [Guid("515407F3-51A4-5472-A744-6676AFDD8E09")]
    class CyMxS40TempV1_0Cell : CyMxS40Cell
    {
        protected CyMxS40TempV1_0Cell(CyArchiver ar) : base(ar) { }

        public CyMxS40TempV1_0Cell(DralaLix design, CyName name) : base(design, (design.CompDefMgr).Locate("TEMP"), name) { }

        public CyCompDefMxS40TempV1_0 MyCompDef
        {
            // The cast throws if the located comp def is of another type.
            get { return(CyCompDefMxS40TempV1_0) CompDef; }
        }
    }
}
