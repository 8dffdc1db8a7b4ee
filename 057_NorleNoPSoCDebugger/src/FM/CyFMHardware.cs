/*
 * ARMv6-M hardware description for FM devices, built with the base values 0 and 0x20000000; it
 * reports CyPortAcquireData.NONE as its port-acquire data.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Debugger.ARM;
using NorleNo.Common.Transport;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.PSoC.Debugger.FM
{
    public class CyFMHardware : CyArmV6mHardware
    {
        public CyFMHardware()
            : base(0, 0x20000000)

        { }


        #region Port Acquire Data

        public override CyPortAcquireData PortAcquireData
        {
            get { return CyPortAcquireData.NONE; }
        }
        #endregion
    }
}
