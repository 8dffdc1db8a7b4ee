namespace NorleNo.Common.Transport
{
    /// <summary>
    /// Matches raw ID codes read from attached chips against known families; each family is tested
    /// with its own mask, so bits outside the mask (such as revision) may differ.
    /// </summary>
    public static class CyKnownDevices
    {
        public const uint ARM_DAP_ID = 0x0BA00477;
        public const uint ARM_DAP_MASK = 0x0FFFEFFF; // only check revision, part, jedec, and indication
        public const uint PSOC5LP_DEVICE = 0x2E100069;

        public const uint ARM_CM0_ID = 0x0BB11477;
        public const uint ARM_CM0P_ID = 0x0BC11477;
        public const uint PSOC_DEVICE_MASK = 0x0FF00FFF; // only check family, silicon, part, jedec, and indication
        public const uint PSOCLP_DEVICE_MASK = 0xFFF00FFF; // Mask for the LP-device JTAGID where is a silicon update
        public const uint PSOC3_DEVICE = 0x0E000069; // psoc 3
        public const uint PSOC5_DEVICE = 0x0E100069; // psoc 5

        public const uint PSOC4AS12_MASK = 0xFF00FFFF; // bits we need to mask off to check for PSOC4AS12 chips
        public const uint PSOC4AS1_ORIGINAL = (0x19 << 24 | 0x1 << 12 | 0x1A9); // 0x190011A9 - PSOC4AS1 devices
        public const uint PSOC4AS2_ORIGINAL = (0x1B << 24 | 0x1 << 12 | 0x1AB); // 0x1B0011AB - PSOC4AS2 devices

        private const int IR_SIZE = 4;

        /// <summary>
        /// Returns whether or not a device returning the given ID code is known by PSoC Creator.
        /// </summary>
        public static bool IsKnownDevice(uint siliconID)
        {
            // The two Cortex-M0 IDs are compared exactly, with no mask, so any other revision or
            // part bits make them unknown here.
            return
                ((siliconID & PSOC_DEVICE_MASK) == PSOC3_DEVICE) ||
                ((siliconID & PSOC_DEVICE_MASK) == PSOC5_DEVICE) ||
                ((siliconID & ARM_DAP_MASK) == ARM_DAP_ID) ||
                (siliconID == ARM_CM0_ID) ||
                (siliconID == ARM_CM0P_ID);
        }

        /// <summary>
        /// Returns a known device instance based upon the given ID
        /// </summary>
        public static ICyJtagTarget GetJtagTargetInstance(ICyJtagChannel channel, uint jtagID)
        {
            ICyJtagTarget device = null;

            // Order matters: the PSoC family checks run before the DAP check, so an ID matching
            // both is named as a PSoC device.
            if ((jtagID & PSOC_DEVICE_MASK) == PSOC3_DEVICE)
            {
                // Every known device gets an unsupported placeholder target with a 4-bit
                // instruction register; unknown IDs fall through and return null.
                device = new CyUnsupportedJtagTarget(channel, resource.PSoC3DeviceName, jtagID, IR_SIZE);
            }
            else if ((jtagID & PSOC_DEVICE_MASK) == PSOC5_DEVICE)
            {
                device = new CyUnsupportedJtagTarget(channel, resource.PSoC5DeviceName, jtagID, IR_SIZE);
            }
            else if ((jtagID & ARM_DAP_MASK) == ARM_DAP_ID)
            {
                device = new CyUnsupportedJtagTarget(channel, resource.ARMDAPName, jtagID, IR_SIZE);
            }

            return device;
        }

        /// <summary>
        /// Returns a known device instance based upon the given ID
        /// </summary>
        public static ICySwdTarget GetSwdTargetInstance(ICySwdChannel channel, uint swdID)
        {
            ICySwdTarget device = null;

            // Same order as the JTAG lookup, plus the exact Cortex-M0 and M0+ matches that exist
            // only for SWD.
            if ((swdID & PSOC_DEVICE_MASK) == PSOC3_DEVICE)
            {
                device = new CyUnsupportedSwdTarget(channel, resource.PSoC3DeviceName, swdID);
            }
            else if ((swdID & PSOC_DEVICE_MASK) == PSOC5_DEVICE)
            {
                device = new CyUnsupportedSwdTarget(channel, resource.PSoC5DeviceName, swdID);
            }
            else if ((swdID & ARM_DAP_MASK) == ARM_DAP_ID)
            {
                device = new CyUnsupportedSwdTarget(channel, resource.ARMDAPName, swdID);
            }
            else if (swdID == ARM_CM0_ID)
            {
                device = new CyUnsupportedSwdTarget(channel, resource.CM0DeviceName, swdID);
            }
            else if (swdID == ARM_CM0P_ID)
            {
                device = new CyUnsupportedSwdTarget(channel, resource.CM0PDeviceName, swdID);
            }

            // Null when the ID matches no known device, so callers must check before use.
            return device;
        }
    }
}
