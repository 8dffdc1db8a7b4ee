using System;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// Clock/reset block whose config element is looked up by the owning UDB's hardware name.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [DebuggerDisplay("Name={Name}")]
    [Guid("E73B1B41-69F6-4DF7-9D4C-C23E22B2DB94")]
    class CyMxS40ClkReset : CyPkClkReset
    {
        public CyMxS40ClkReset(CyHod owner, CyPkCRLocation loc, string boxName)
            : base(owner, loc, boxName)
        {
        }

        protected CyMxS40ClkReset(CyArchiver ar) : base(ar) {}

        /// <summary>
        /// Overridden so we can return the proper bits to make a NetList
        /// </summary>
        protected override CyBlockElement GetBaseCfgElement()
        {
            // build the name on the fly this time so we look at our Ccf file to see what label we use
            string udbName = ((CyPkUdb)Owner).GetUDBNameForHW();
            return Chip.DeviceNode.RegisterMap.GetElementByFullName(String.Format("{0}_RC_CFG0", udbName));
        }

    }
}
