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
        NONE,
        DIRECT,
        EXTERNAL,
        DERIVED,
        BY_DIVIDER_RANGE,
        PLACEMENT,
        PLACEMENT_AND_SOURCE,
        FREQUENCY_AND_PLACEMENT,
        FREQUENCY_ONLY,
        DIGITAL_SIGNAL_FREQUENCY,
        // Names other parts use for the same kinds (one value for each meaning).
        Automatic = AUTO, AutoSelect = AUTO, autoLegal = AUTO, New = AUTO, ClockInfo = AUTO, minimum = AUTO,
        Accuracy = AUTO, FrequencyAndSource = AUTO,
        Master = SYSTEM, MASTER = SYSTEM, OnChip = SYSTEM, IMO = SYSTEM, INTERNAL = SYSTEM, Fixed = SYSTEM,
        FIXED_FUNCTION = SYSTEM, PLL = SYSTEM, INDEPENDENT = SYSTEM, HFCLK = SYSTEM, BUS = SYSTEM,
        DIVIDED = NAMED_DIVIDER, Divider = NAMED_DIVIDER, DividedNamedSource = NAMED_DIVIDER, ByHand = NAMED_DIVIDER,
        NamedSource = NAMED_FREQ, NAMED_SOURCE = NAMED_FREQ, NamedSrc = NAMED_FREQ, FromFreq = NAMED_FREQ,
        PredefinedFrequencyInMhz = NAMED_FREQ, CLOCK_FREQUENCY = NAMED_FREQ, DISCRETE = NAMED_FREQ, SOURCE = NAMED_FREQ,
        DerivedFromFrequency = NAMED_FREQ,
        None = NONE, UNDEFINED = NONE,
        Direct = DIRECT,
        ExtInput = EXTERNAL,
        Derived = DERIVED, Dependent = DERIVED, FROM = DERIVED, SameAsClockName = DERIVED, CAN_DERIVE = DERIVED,
        SrcClkWaveform = DERIVED, ExistingClk = DERIVED,
        ByDividerRange = BY_DIVIDER_RANGE,
        Placement = PLACEMENT, PlacementAndSource = PLACEMENT_AND_SOURCE,
        FrequencyAndPlacement = FREQUENCY_AND_PLACEMENT, FrequencyOnly = FREQUENCY_ONLY,
    }
}
