/*
 * Shared names for static timing analysis: string suffixes and endpoint labels, the node-kind and
 * violation-type enums, element and attribute names for timing-parameter XML, and a text alignment
 * enum for tables. Both enums give many names to the same value, so code using either spelling
 * compares equal.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// String constants. The first six begin with a dot and look like suffixes, and the last two
    /// are plain labels.
    /// </summary>
    internal static class CyStaExt
    {
        public const String OR = ".oe";
        public const String TURNON = ".oe_turnon";
        public const String TURNOFF = ".oe_turnoff";
        public const String D = ".d";
        public const String Q = ".q";
        public const String CLOCK = ".clock";
        public const String SOURCE = "SOURCE";
        public const String SINK = "SINK";
    }

    [Guid("CCEFE659-C3D3-44ff-BD69-BFE05B83BDBC")]
    [CyTypeMapper]
    internal enum CyStaNodeKind
    {
        MISC = 0,
        PI = 1,
        PO = 2,
        REGD = 3,
        REGQ = 4,
        CLK = 5,
        CTL = 6,
        OE_TURNON = 7,
        OE_TURNOFF = 8,
        VIRTUAL = 9,
        GCLK = 10,
        SYNC = 11,
        SEPARATOR = 12,
        CHAIN_IN = 13,
        CHAIN_OUT = 14,
        // The names the device models give the same kinds (one value, two names).
        Input = PI, Pi = PI, Driver = PI, Source = PI,
        Output = PO, Po = PO, Load = PO, Target = PO, PadDst = PO, Interrupt = PO,
        Reg = REGD, RegD = REGD, RegisterInput = REGD,
        RegO = REGQ, RegQ = REGQ, RegisterOutput = REGQ, RegisteredDriver = REGQ, Register = REGQ,
        Clock = CLK, ClockPin = CLK, ClockLoad = CLK, RegClock = CLK,
        Reset = CTL, ResetInput = CTL,
        TurnOn = OE_TURNON, ToeTurnOn = OE_TURNON,
        TurnOff = OE_TURNOFF, ToeTurnOff = OE_TURNOFF,
        ClockSource = GCLK, ClockPort = GCLK,
        MsbInput = CHAIN_IN, MCCin = CHAIN_IN,
        MsbOutput = CHAIN_OUT, MCCout = CHAIN_OUT,
        /// <summary>An IO pad, kept in the output-enable subgraph.</summary>
        IoPad = 15,
    }

    internal enum CyStaViolationType
    {
        NONE = 0,
        SETUP = 1,
        HOLD = 2,
        SKEW = 3,
        ASYNC = 4,
        /// <summary>
        /// Mixed-case aliases for the same five values; SKEW is also spelled ClockSkew.
        /// </summary>
        None = NONE, Setup = SETUP, Hold = HOLD, ClockSkew = SKEW, Async = ASYNC,
    }

    /// <summary>
    /// Element and attribute names as they appear in timing-parameter XML; lookups are
    /// case-sensitive, so "Scale" and "scale" are different names here.
    /// </summary>
    internal static class CyStaXmlNames
    {
        public const String TIMING_PARAMS = "Timing_Parameters";
        public const String DEVICE = "device";
        public const String DEFAULT = "default";
        public const String CONDITION = "Condition";
        public const String NAME = "name";
        public const String DISPLAYNAME = "displayname";
        public const String DISPLAYTEMP = "DisplayTemperature";
        public const String LIBERTY = "liberty";
        public const String TEMP = "Temperature";
        public const String VOLT = "Voltage";
        public const String INPUTVOLTAGE = "InputVoltage";
        public const String SPEEDGRADE = "SpeedGrade";
        public const String BLOCK = "Block";
        public const String DELAY = "Delay";
        public const String ENABLEBYDEFAULT = "enableByDefault";
        public const String SCALE_ELEM = "Scale";
        public const String SCALEFACTOR = "scalefactor";
        public const String BASE = "base";
        public const String SCALE_ATTR = "scale";
    }

    internal enum CyTableTextAlignType
    {
        NONE = 0,
        LEFT = 1,
        CENTER = 2,
        RIGHT = 3,
        /// <summary>
        /// Only RIGHT has a mixed-case alias.
        /// </summary>
        Right = RIGHT,
    }
}
