using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [CySerializable(Version = 1), CyTypeMapper(), Guid("BEDCBA72-D0CF-45b2-8688-B6859540C276")]
    class CyPkCompDefCapSenseCell : CyPkFFBCompDef
    {
        /// <summary>
        /// Key used by CompDefMgr.Locate for CapSense cells.
        /// </summary>
        public const string RawName = "capsensecell";
        public readonly CyPortDef LeftClk;      //clk coming from the left of this block, or may be used to access the input clock
        public readonly CyPortDef RightClk;     //clk coming from the right of this block

        /// <summary>
        /// Placed at the LEFT_LITE fixed-function location, with only two clock outputs.
        /// </summary>
        public CyPkCompDefCapSenseCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.LEFT_LITE)
        {
            // Both clock ports are outputs of this block; there are no data or interrupt ports.
            LeftClk = AddPortDef("lft", CyDirection.OUT, CySignalType.DIGITAL);
            RightClk = AddPortDef("rt", CyDirection.OUT, CySignalType.DIGITAL);
        }

        protected CyPkCompDefCapSenseCell(CyArchiver ar)
            : base(ar)
        {
        }
    }
}
