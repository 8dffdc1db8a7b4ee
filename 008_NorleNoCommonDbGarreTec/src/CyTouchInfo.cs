/*
 * Internal bit flags, each member a single bit, so PT1_ELL | PT2_TEE is 1 + 8 = 9.
 */
using System;

namespace NorleNo.Common.Db.GarreTec
{
    [Flags]
    internal enum CyTouchInfo
    {
        NONE        = 0,
        PT1_ELL     = 1,
        PT1_TEE     = 1 << 1,
        PT2_ELL     = 1 << 2,
        PT2_TEE     = 1 << 3,
        PT2PT       = 1 << 4
    }
}
