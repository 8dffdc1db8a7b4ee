using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// The comments mark which province uses each type; ANNOTATION alone is shared by both
    /// schematic and system.
    /// </summary>
    [CyTypeMapper]
    [Guid("D47AAA6B-6233-4514-BCD7-E6278A32A12F")]
    public enum CyTermType
    {
        ANALOG,       // Schematic Province
        DIGITAL,      // Schematic Province
        UNDEFINED,    // Schematic Province
        ANNOTATION,   // Both Schematic and System Province
        cyDigital = DIGITAL,
        eANALOG = ANALOG, eDIGITAL = DIGITAL, eANNOTATION = ANNOTATION,
        // The analog routing graph's names for a physical (analog) terminal of an architecture schematic.
        CyTerminal = ANALOG, Regular = ANALOG,
        // The PSoC 3/5 clock model's names: a plain digital terminal, a bus of wires, a clock.
        NORMAL = DIGITAL,
        MULTIWIRE = ANNOTATION + 1,
        CLOCK = ANNOTATION + 2,
    }
}
