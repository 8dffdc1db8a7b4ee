/*
 * Control modes with explicit values 0, 1 and 3; no member has the value 2.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    //! Mapper for Control Mode enum.
    [Guid("A827251A-AD01-4df7-AA4C-8D77819C37F8")]
    [CyTypeMapper]
    public enum CalroLiaControlMode
    {
        Direct = 0,
        Sync   = 1,
        Pulse  = 3
    }
}
