using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    //! CalroLiaA1WriteSource enum defines values for A1WriteSource, defined in #CalroLiaInstruction class
    /*!
    */
    [Guid("C3E06D12-D218-442f-AD61-9D3047FC947A")]
    [CyTypeMapper]
    public enum CalroLiaA1WriteSource
    {
        /// <summary>
        /// Same layout as the A0 sources, with D1 and F1 in place of D0 and F0.
        /// </summary>
        SRC_NONE,
        SRC__ALU,
        SRC___D1,
        SRC___F1,
    }
}
