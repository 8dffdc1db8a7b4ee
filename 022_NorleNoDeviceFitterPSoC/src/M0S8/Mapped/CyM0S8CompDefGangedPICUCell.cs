/*
 * Defines a component type for a ganged fixed-function cell. The design constructor registers it
 * under RawName with the GANGEDPICU location type and gives it a single digital output port, while
 * the archive constructor restores a saved definition.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    using System;
    using System.Runtime.InteropServices;
    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Device.FitterPSoC.Common;
    using NorleNo.Device.FitterPSoC.Common.Arch;
    using NorleNo.Device.FitterPSoC.Common.Mapped;

    [Guid("0BC05F0B-A06F-4e5d-A928-5F68E89D0858")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    internal class CyM0S8CompDefGangedPICUCell : CyPkFFBCompDef
    {
        public const string RawName = "m0s8gangedpicucell";

        public readonly CyPortDef Interrupt;

        public CyM0S8CompDefGangedPICUCell(DralaLix d)
            : base(d, CyM0S8CompDefGangedPICUCell.RawName, (CyPkFFBLocation.FFBType)CyPkFFBLocation.FFBType.CP_ACELLM0S8_GANGEDPICU)
        { 
            Interrupt = AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.DIGITAL_UDB);
        }

        /// <summary>
        /// Restores a saved definition through the base archive constructor and adds no ports of
        /// its own.
        /// </summary>
        protected CyM0S8CompDefGangedPICUCell(CyArchiver ar) : base(ar)
        { }
    }
}
