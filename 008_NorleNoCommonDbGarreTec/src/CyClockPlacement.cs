/*
 * Placements a clock can take; the second group are aliases, each equal in value to one of the
 * eight base members, so comparisons treat an alias and its base member alike.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    [CyTypeMapper]
    [Guid("C0ACB40D-7B96-4c23-9AFC-67995A12A879")]
    public enum CyClockPlacement
    {
        /// <summary>
        /// AUTO is 0, so a field of this type left unset reads as AUTO.
        /// </summary>
        AUTO,
        GLOBAL,
        UDB,
        UNKNOWN,
        MANUAL_HARD,
        MANUAL_SOFT,
        PRE_ASSIGNED,
        ANALOG,
        // Names other parts use for the same placements (one value for each meaning).
        Auto = AUTO, auto = AUTO, Automatic = AUTO, AllocateRoute = AUTO, ANY_PLACEMENT = AUTO,
        Device = GLOBAL, Chip = GLOBAL, FIXED = GLOBAL,
        Digital = UDB, Interconnect = UDB,
        none = UNKNOWN, UnPlaced = UNKNOWN, NotSelectable = UNKNOWN,
        ManualHardRequirement = MANUAL_HARD, ManualSoftRequirement = MANUAL_SOFT,
        PreAssigned = PRE_ASSIGNED, Placed = PRE_ASSIGNED,
        Analog = ANALOG,
    }
}
