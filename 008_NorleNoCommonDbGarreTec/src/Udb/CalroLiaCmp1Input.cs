/*
 * Four operand choices for compare 1, valued 0 to 3 in declared order, with A1_D1 as the default.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    //! Mapper for CMP1_INPUT enum.
    [Guid("9E76A54B-12FD-498c-B445-66AD60EAC41C")]
    [CyTypeMapper]
    public enum CalroLiaCmp1Input
    { 
        A1_D1,
        A1_A0,
        A0_D1,
        A0_A0
    }
}
