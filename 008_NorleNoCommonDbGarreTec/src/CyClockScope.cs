using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Values follow declaration order from 0, so reordering members changes any stored numeric
    /// value.
    /// </summary>
    [CyTypeMapper]
    [Guid("439C7607-D46B-459c-BEA0-7C5F4089C282")]
    public enum CyClockScope
    {
        SYSTEM,
        DESIGNWIDE,
        LOCAL,
        SOURCE,
        UNKNOWN
    }
}
