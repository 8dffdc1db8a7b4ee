/*
 * Abstract serializable base for fixed-function-block component definitions. It adds no members
 * and only forwards constructors to CyPkFFBCompDef; the shortest constructor names the component
 * after its FFB type via ToString.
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
    [CySerializable(Version=1), Guid("c12d0ae3-bde7-4d5c-9317-2661076f2b00")]
    internal abstract class CyHOBTOCompDef : CyPkFFBCompDef
    {
        protected CyHOBTOCompDef(CyArchiver ar) : base(ar) { }
        protected CyHOBTOCompDef(DralaLix design, string name, CyPkFFBLocation.FFBType type) : base(design, name, type) { }
        protected CyHOBTOCompDef(DralaLix design, CyPkFFBLocation.FFBType type) : this(design, type.ToString(), type) { }
    }
}
