/*
 * Defines the voltage-reference fixed-function block, which has a single analog output port
 * registered under the name held in VoutName.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Db.DeviceDb.Arch;

using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [
    CySerializable(Version = 1),
    Guid("F85CFAB1-2165-4ef3-8450-743421BBC085"),
    CyTypeMapper
    ]
    internal class CyPkCompDefVrefCell : CyPkFFBCompDef
    {
        public const String RawName = "vrefcell";
        /// <summary>
        /// VoutName is public so that other code can refer to the output port by the same string
        /// that was registered here.
        /// </summary>
        public const String VoutName = "vout";
        public readonly CyPortDef Out;

        protected CyPkCompDefVrefCell(CyArchiver ar) : base(ar) { }
        public CyPkCompDefVrefCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.VREFCELL)
        {
            Out = AddPortDef(VoutName, CyDirection.CY_OUTPUT, CySignalType.CY_ANALOG);
        }
    }
}
