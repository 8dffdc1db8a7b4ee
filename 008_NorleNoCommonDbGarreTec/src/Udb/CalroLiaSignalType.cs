/*
 * Kind of a declared signal: REG is 0, WIRE is 1 and LOCALPARAM is 2, so REG is the default.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    [Guid("4B33F3A1-C224-4098-97ED-CB874968BF6F")]
    [CyTypeMapper]
    public enum CalroLiaSignalType
    {
        REG,        // register
        WIRE,       // net
        LOCALPARAM, // constant
    }
}
