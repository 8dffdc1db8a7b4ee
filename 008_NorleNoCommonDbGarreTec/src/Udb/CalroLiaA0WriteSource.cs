using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    //! CalroLiaA0WriteSource enum defines values for A0WriteSource, defined in #CalroLiaInstruction class
    /*!
    */
    [Guid("112C4EAF-378E-4233-9571-6706BA2E71EE")]
    [CyTypeMapper]
    public enum CalroLiaA0WriteSource
    {
        /// <summary>
        /// Underscores pad names to equal length; a value's position is its stored number, so keep
        /// the order.
        /// </summary>
        SRC_NONE,
        SRC__ALU,
        SRC___D0,
        SRC___F0,
    }
}
