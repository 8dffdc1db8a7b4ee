/*
 * Mirrors CySigSegState without underscores; values 0 to 2 line up, but converting between the two
 * types needs a cast.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    [CyTypeMapper]
    [Guid("771B89A9-F701-4d21-81C9-B8A77801E7FF")]
    public enum CySigSegState_placeholder
    {
        ALLISOLATED,
        NONEISOLATED,
        MIXEDISOLATED
    }
}
