using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Members take implicit values 0 to 3 in order, so inserting one renumbers those after it.
    /// </summary>
    [CyTypeMapper]
    [Guid("C0ACB40D-7B96-4c23-9AFC-67995A12A879")]
    public enum CyClockPlacement
    {
        AUTO,
        GLOBAL,
        UDB,
        UNKNOWN
    }
}
