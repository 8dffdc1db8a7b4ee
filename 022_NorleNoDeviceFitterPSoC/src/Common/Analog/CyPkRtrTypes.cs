/*
 * Router vocabulary: string capability names, a policy level for locked items, node kinds, and a
 * node's target status.
 */
namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    public static class CyPkRtrCapability
    {
        public const string Firmware = "Firmware";
        public const string DeepSleep = "DeepSleep";
        public const string CSD = "CSD";
        public const string CMOD = "CMOD";
        public const string CSH = "CSH";
        public const string AMUXB = "AMUXB";
        public const string CSHIELD = "CSHIELD";
        public const string CSD_VREF = "CSD_VREF";
        /// <summary>
        /// The string value, CSD_DEDICATED, is shorter than the constant's name.
        /// </summary>
        public const string CSD_DEDICATED_IO = "CSD_DEDICATED";
    }

    enum CyPkRtrLockedMode
    {
        ALLOW,
        WARN,
        DISALLOW,
    }

    enum CyPkRtrNodeType
    {
        WIRE,
        Wire = WIRE,
        // The routes' signal nodes (sellania's name): the wires that carry the signal.
        NODE_TYPE_SIGNAL = WIRE,
        /// <summary>
        /// WIRE, Wire and NODE_TYPE_SIGNAL all equal 0, so SWITCH takes 1 and the implicit
        /// numbering runs on to OTHER at 9.
        /// </summary>
        SWITCH,
        GPIO,
        USERIO,
        SIOVREF,
        USERSIOVREF,
        TERM,
        PERMUTE,
        PATH,
        OTHER,
    }

    enum CyPkRtrTargetStatus
    {
        NONE,
        TARGET,
        LOCKED,
    }
}
