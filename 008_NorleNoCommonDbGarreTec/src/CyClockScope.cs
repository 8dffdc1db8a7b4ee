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
        UNKNOWN,
        DIGITAL,
        ANALOG,
        ROUTED,
        PIN,
        // The crystal clocks' own scope: the P35 auto solver takes no clock of it as a source (as SYSTEM, it took none at all).
        ECO,
        // Names other parts use for the same scopes (one value for each meaning).
        Global = SYSTEM, GLOBAL = SYSTEM, SYSTEM_CLOCK = SYSTEM, System = SYSTEM, Chip = SYSTEM, CHIP = SYSTEM,
        INTERNAL = SYSTEM, Builtin = SYSTEM, CY_CLK_SCOPE_GLOBAL = SYSTEM, EACDefault = SYSTEM,
        FixedFunctionDefault = SYSTEM, M0S8 = SYSTEM, High = SYSTEM,
        DesignWide = DESIGNWIDE, DESIGN_WIDE = DESIGNWIDE, DESIGN_WIDE_CLOCK = DESIGNWIDE, Design = DESIGNWIDE,
        Design_Wide = DESIGNWIDE, DWR = DESIGNWIDE, DWRInternal = DESIGNWIDE, Project = DESIGNWIDE, Mid = DESIGNWIDE,
        Local = LOCAL, LOCAL_CLOCK = LOCAL, Low = LOCAL,
        Source = SOURCE, SourceOnly = SOURCE, SOURCE_ONLY = SOURCE, SOURCEONLY = SOURCE, SOURCE_ONLY_CLOCK = SOURCE,
        MasterClockSource = SOURCE, EXT_INPUT = SOURCE, Generic = SOURCE,
        Unknown = UNKNOWN, UNASSIGNED_CLOCK = UNKNOWN, UNDEFINED = UNKNOWN, Undefined = UNKNOWN, None = UNKNOWN,
        NONE = UNKNOWN, Virtual = UNKNOWN,
        Digital = DIGITAL, DIGITAL_BROADCAST = DIGITAL, DSI_DRIVEN = DIGITAL,
        Analog = ANALOG, ANALOG_BROADCAST = ANALOG,
        Routed = ROUTED, ROUTE = ROUTED, Interconnect = ROUTED,
        Pin = PIN,
    }
}
