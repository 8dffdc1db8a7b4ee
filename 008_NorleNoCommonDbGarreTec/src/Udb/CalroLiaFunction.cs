/*
 * ALU operations numbered 0 through 7, so every member fits in three bits, and OP_PASS at 0 is the
 * default.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    //! Mapper for boolean operation word enum.
    [Guid("A668E683-108D-454c-A7EF-B61C5FE6C625")]
    [CyTypeMapper]
    public enum CalroLiaFunction
    { 
        OP_PASS = 0, 
        OP__INC = 1, 
        OP__DEC = 2, 
        OP__ADD = 3,
        OP__SUB = 4, 
        OP__XOR = 5, 
        OP__AND = 6, 
        OP___OR = 7, 
    }
}
