/*
 * First ALU operand, chosen between the two accumulators, with A0 as value 0 and the default.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    //! Mapper for src a enum.
    [Guid("CA0374FF-2D20-48d5-8607-167857DC90C0")]
    [CyTypeMapper]
    public enum CalroLiaSrcA
    { 
        A0, 
        A1 
    }
}
