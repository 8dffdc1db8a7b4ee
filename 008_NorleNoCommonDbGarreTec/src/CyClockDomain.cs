/*
 * Bit flags for clock domains, so members combine, e.g. DIGITAL | ANALOG is 3; NONE is its own bit
 * 0x10, so zero names no member.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    [Flags]
    [CyTypeMapper]
    [Guid("6C3EC504-D2A3-4390-B862-AED6749DB574")]
    public enum CyClockDomain
    {
        DIGITAL         = 1,
        ANALOG          = 2,
        FIXED_FUNCTION  = 4,
        UNKNOWN         = 8,
        NONE            = 0x10
    }
}
