using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    //! Mapper for Shift Function word enum.
    [Guid("1BAFDC5A-1E49-4280-A5F3-24E65817E3C9")]
    [CyTypeMapper]
    public enum CalroLiaShift
    { 
        /// <summary>
        /// Pass or choose shift settings from configuration A or B.
        /// </summary>
        OP_PASS, 
        SEL_CFGA, 
        SEL_CFGB
    }
}
