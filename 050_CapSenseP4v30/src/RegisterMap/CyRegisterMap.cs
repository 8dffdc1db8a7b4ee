/*
 * Defines the enums and constants that describe register map entries: access, RAM or flash
 * location, byte width, entry type, and command and completion codes.
 */
using System;
using System.Xml.Serialization;
using NorleNo.Extensions.Common;
using CapSense_P4_v3_0;
using CapSense_P4_v3_0.RegisterMap;
using CapSense_P4_v3_0.API;

namespace CapSense_P4_v3_0.RegisterMap
{
    /// <summary>
    /// Undefined is an alias of NA, so the two compare equal.
    /// </summary>
    public enum CyEAccess { NA, RO, RW, Undefined = NA }

    public enum CyERegLocation
    {
        [XmlEnum("RAM")]
        Ram,

        [XmlEnum("FLASH")]
        Flash
    }

    public enum CyERegSize
    {
        /// <summary>
        /// XmlEnum writes each size as its byte count, which matches the numeric value; UInt16, for
        /// example, is written as 2.
        /// </summary>
        [XmlEnum("1")]
        UInt8 = 1,

        [XmlEnum("2")]
        UInt16 = 2,

        [XmlEnum("4")]
        UInt32 = 4
    }

    public enum CyECsComplete { CMD_EXECUTING, CMD_DONE }

    public enum CyECsCmd { NONE = 0, SUSPEND, RESUME, RESTART, RUN_SNR_TEST, PING = 5 }

    public enum CyERegType
    {
        Register,
        RegArray,
        RegGroup
    }

    public static class CyRegConst
    {
        public const CyERegLocation REG_LOCATION_DEF = CyERegLocation.Ram;
        /// <summary>
        /// Composite format string: formatting 12 with it gives (12u).
        /// </summary>
        public const string REG_VALUE_FMT_DEF = "({0}u)";
        public const int MACRO_ALIGN = 48;
    }
} // CapSense_P4_v3_0.RegisterMap
