/*
 * Defines the decimator fixed-function block component: a clock input, a four-bit mod_dat input
 * bus, an ext_start input, and modrst and interrupt outputs. CyPkDecimatorCell binds signals to
 * these port fields, and its clock goes to Aclock.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;
namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Guid("A570923A-2AB5-44a9-B77A-1708D16A3C6F")]
    [CySerializable(Version = 1)]
    [CyTypeMapperAttribute]
    internal class CyPkCompDefDecimatorCell : CyPkFFBCompDef
    {
        #region constants
        public const string RawName = "decimatorcell";
        #endregion

        protected CyPkCompDefDecimatorCell(CyArchiver ar) : base(ar) { }

        public CyPkCompDefDecimatorCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.Decimator)
        {
            Aclock = AddPortDef("aclock", CyDirection.Input, CySignalType.Digital);
            // The two clock flags are combined with a bitwise OR, so aclock carries both at once.
            Aclock.ClockFlags = PortDefClockFlags.ClockedInInternalClock | PortDefClockFlags.CannotBeConstant;
            // This overload takes a width of 4, which makes mod_dat a four-bit bus rather than a
            // single bit.
            Moddat = AddPortDef("mod_dat", CyDirection.Input, null, 4, CySignalType.Digital);
            Extstart = AddPortDef("ext_start", CyDirection.Input, CySignalType.Digital);
            Modreset = AddPortDef("modrst", CyDirection.Output, CySignalType.Digital);
            Interrupt = AddPortDef("interrupt", CyDirection.Output, CySignalType.Digital);
        }

        public readonly CyPortDef Aclock;
        public readonly CyPortDef Moddat;
        public readonly CyPortDef Extstart;
        public readonly CyPortDef Modreset;
        public readonly CyPortDef Interrupt;
    }
}
