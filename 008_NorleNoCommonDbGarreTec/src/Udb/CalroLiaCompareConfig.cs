/*
 * Chooses between the two compare configurations, with CFGA as 0 and the default and CFGB as 1.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    //! Mapper for Compare word enum.
    [Guid("1AC41D04-0D3D-45f2-B284-BCA4E2AF882E")]
    [CyTypeMapper]
    public enum CalroLiaCompareConfig
    { 
        CFGA,
        CFGB
    }
}
