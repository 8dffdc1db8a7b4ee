/*
 * Shift direction with left as 1 and right as 2; no member is 0, so a default value names neither
 * direction.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    //! Mapper for Shift Fuction direction enum.
    [Guid("0BDC40FC-815A-4292-91D0-FA1C89D09C04")]
    [CyTypeMapper]
    public enum CalroLiaShiftDir : int 
    { 
        [CyEnumDisplayName("Shift left")] 
        OP___SL = 1, 
        [CyEnumDisplayName("Shift right")] 
        OP___SR = 2
    }

}
