using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    ///<summary>
    /// This enumeration specifies how a clock is derived
    /// </summary>
    [Guid("3480778C-0164-4f61-9F41-BE136FCD290B")]
    [CyTypeMapper]
    public enum CyClockDeriveType
    {
        /// <summary>
        /// Used when the specific derived type does not matter.
        /// </summary>
        AUTO,

        /// <summary>
        /// derived from system, actual reference clock splitter will be set to "none".
        /// </summary>
        SYSTEM,

        /// <summary>
        /// derived from named divider.
        /// </summary>
        NAMED_DIVIDER,

        /// <summary>
        /// derived from named frequency.
        /// </summary>
        NAMED_FREQ,

        /// <summary>
        /// No Derive.
        /// </summary>
        NONE
    }
}
