/*
 * Maps an RTC instance to a cell bound to the "RTC" comp def, and overrides header generation so
 * that this cell writes nothing.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [CyTypeMapper]
    [CySerializable]
 [Guid("75B18010-0614-579E-8CAD-05731DA7DD80")]
    class CyMxS40RtcV1_0Cell : CyMxS40Cell
    {
        protected CyMxS40RtcV1_0Cell(CyArchiver ar) : base(ar) { }

        public CyMxS40RtcV1_0Cell(DralaLix design, CyName name) : base(design, (design.CompDefMgr).Locate("RTC"), name) { }

        public CyCompDefMxS40RtcV1_0 MyCompDef
        {
            get { return(CyCompDefMxS40RtcV1_0) CompDef; }
        }

        /// <summary>
        /// Leaves cgDict unchanged and does not call the base implementation, so no header entries
        /// come from this cell.
        /// </summary>
        public override void GenerateHeader(Dictionary<string, string> cgDict)
        {
        }
    }
}
