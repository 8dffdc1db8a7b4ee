using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Values are explicit, so members may be reordered without changing stored numbers; 0 is
    /// INVALID, so an unset field reads as invalid.
    /// </summary>
    [CyTypeMapper]
    [Guid("FE5E85EF-36E4-435f-ACAD-E8A169534C36")]
    public enum CySignalCreator
    {
        INVALID = 0,
        WIRE_BY_USER_NAME = 1,
        WIRE_BY_AUTO_NAME = 2,
        INPUT_TERMINAL = 3,
        OUTPUT_TERMINAL = 4,
        INOUT_TERMINAL = 5,
        /// <summary>A signal a tool adds to the design (033's MFT model joins the terminals of the instances it adds).</summary>
        Designer = 6,
        /// <summary>Held by no one.</summary>
        None = INVALID,
    }
}
