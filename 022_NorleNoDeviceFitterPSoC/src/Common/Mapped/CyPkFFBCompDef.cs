/*
 * Abstract serializable component definition that records which fixed-function block type it
 * belongs to. The design constructor sets the read-only FFBType, while the archive constructor
 * only forwards to CyCompDef and does not assign FFBType here.
 */
#region Using directives

using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [CyTypeMapper]
    [CySerializable(Version=1), Guid("d5b955f4-e8bd-4e85-a842-6b2f323f15ca")]
    internal abstract class CyPkFFBCompDef : CyCompDef
    {
        protected CyPkFFBCompDef(DralaLix design, string name, CyPkFFBLocation.FFBType ffbType) : base(design, name)
        {
            FFBType = ffbType;
        }

        protected CyPkFFBCompDef(CyArchiver ar) : base(ar) { }

        public readonly CyPkFFBLocation.FFBType FFBType;
    }
}
