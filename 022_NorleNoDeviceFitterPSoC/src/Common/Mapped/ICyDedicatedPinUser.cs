// Written from its callers: a fixed-function cell whose ports want dedicated pins, and what a port wants. The
// placers take a port that requires (or prefers) a dedicated pin to the block instance nearest its pin; a port
// that accepts any pin is left to the router. The other flags say what kind of pin it must be.
using System;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Flags]
    internal enum CyDedicatedPinNeed
    {
        NONE = 0,
        No = NONE,
        NoPin = NONE,
        Accepts = NONE,
        REQUIRED = 1,
        Required = REQUIRED,
        Requires = REQUIRED,
        Dedicated = REQUIRED,
        PREFERRED = 2,
        Preferred = PREFERRED,
        /// <summary>A reference input pin.</summary>
        REF = 4,
        /// <summary>The pin is driven analog, open (no digital driver).</summary>
        ANALOG_OPEN = 8,
        /// <summary>The pin's digital driver is high impedance.</summary>
        HI_Z = 16,
        /// <summary>The pin must be an external pad of the package.</summary>
        PinExtPad = 32,
        /// <summary>The block's own analog pin (what a DAC's switched output drives).</summary>
        Pin32Analog = 64,
    }

    internal interface ICyDedicatedPinUser
    {
        CyDedicatedPinNeed NeedsDedicatedPin(CyPortDef port);
    }
}
