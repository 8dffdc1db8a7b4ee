/*
 * Second ALU operand, chosen from D0, D1, A0 or A1, valued 0 to 3 in that order.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    //! Mapper for src b enum.
    [Guid("D6DB2257-82D9-4e4d-9CFD-A09B99E1085F")]
    [CyTypeMapper]
    public enum CalroLiaSrcB
    { 
        D0, 
        D1, 
        A0, 
        A1 
    }
}
