/*
 * An abstract layer over CyPkFFBCompDef that adds no members. Both constructors pass their
 * arguments straight to the base, one restoring from an archive and one taking design, name and
 * location type, and CyP4CompDefCSDCell derives from it.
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

    [Guid("C12D0AE3-BDE7-4d5c-9317-2661076F2B00")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    internal abstract class CyP4ACompDef : CyPkFFBCompDef
    {
        protected CyP4ACompDef(CyArchiver ar) : base(ar)
        { }

        protected CyP4ACompDef(DralaLix design, string name, CyPkFFBLocation.FFBType type)
            : base(design, name, type)
        {}
    }
}
