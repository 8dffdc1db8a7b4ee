/*
 * ARM target for FM devices that always uses a new CyFMHardware and a final base argument of 0. It
 * always reports silicon revision VOL_PRO_A with CyErr.Ok, whatever the chip. It asks to leave
 * debug state after programming.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Debugger.ARM;
using NorleNo.Common.Transport;
using System;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Db.DeviceDb;

namespace NorleNo.PSoC.Debugger.FM
{
    public class CyFMTarget : CyArmTarget
    {
        public CyFMTarget(ICyTransportChannel channel, int jtagChainIdx, UInt32 siliconID, UInt32 galdeniaSiliconID)
            : base(channel, jtagChainIdx, siliconID, galdeniaSiliconID, new CyFMHardware(), 0)
		{}

		public override CyErr GetSiliconRevision(out CyDcSiliconRev revision)
		{
			revision = CyDcSiliconRev.VOL_PRO_A;
			return CyErr.Ok;
		}

        public override bool ExitDebugStateAfterProgram
        {
            get { return true; }
        }


    }
}
