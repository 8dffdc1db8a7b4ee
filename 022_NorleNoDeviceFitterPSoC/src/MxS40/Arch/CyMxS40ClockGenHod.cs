/*
 * Models the clock generator as a fixed-function hod built entirely by its base class; it adds
 * nothing to the routing architecture and returns an empty block list.
 */
using System.Collections.Generic;

using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
	[System.Diagnostics.DebuggerDisplay("Name={Name}")]
	class CyMxS40ClockGenHod : CyPkFFbHod
    {
		public CyMxS40ClockGenHod(CyHod owner, CyPkFFbHodLocation loc)
            : base(owner, loc)
        {
        }

        public override IEnumerable<string> GenerateBlocksForArch(CySjArch arch, CySjBlockType parent)
        {
            return new string[0];
        }
	}
}
