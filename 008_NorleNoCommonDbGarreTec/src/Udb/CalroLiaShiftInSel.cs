/*
 * Shift-in sources numbered DEFSI 0, REGIS 1, ROUTE 2 and CHAIN 3; OP__0 is a second name for
 * DEFSI and shares the value 0.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    //! Mapper for Datapath SI enum.
    [Guid("8800B9A5-6411-4d56-B603-12890D9F9BFA")]
    [CyTypeMapper]
    public enum CalroLiaShiftInSel
    { 
        [CyEnumDisplayName("Default shift-in")]
        DEFSI, 
        REGIS, 
        [CyEnumDisplayName("Routed shift-in")]
        ROUTE, 
        CHAIN,
        OP__0 = DEFSI
    }
}
