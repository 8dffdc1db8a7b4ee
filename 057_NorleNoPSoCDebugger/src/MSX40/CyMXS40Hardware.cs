/*
 * Defines the MXS40 memory map for the ARMv6-M hardware base: one address space over the full
 * 32-bit range, with access limits for ROM and the code, WFLASH and SFLASH regions, plus the code
 * region passed to the base constructor.
 */
using NorleNo.Common.Debugger;
using NorleNo.Common.Transport;
using NorleNo.Common.Debugger.ARM;

namespace NorleNo.PSoC.Debugger.MSX40
{
    internal class CyMXS40Hardware : CyArmV6mHardware
    {
        #region MXS40 Hardware Properites

        private const uint ROM_START = 0x00000000;
        private const uint ROM_SIZE = 0x00020000;

        /// <summary>
        /// The same value is the infinite-loop address used in CyMXS40Debugger.
        /// </summary>
        public const uint RAM_START = 0x08000000;

        private const uint WFLASH_START = 0x14000000;
        private const uint WFLASH_SIZE = 0x00008000;

        private const uint SFLASH_START = 0x16000000;
        private const uint SFLASH_SIZE = 0x00008000;

        private const uint CODE_SIZE = 0x00100000;
        private const uint CODE_START = 0x10000000;
        #endregion

        #region Default Properties
        /// <summary>
        /// Limits: the 128 KB ROM at 0 is read/execute, while the 1 MB code region at 0x10000000
        /// and the 32 KB regions at 0x14000000 and 0x16000000 are marked WRITE.
        /// </summary>
        private static CyAddressSpace[] ADDRESS_SPACES =
        {
            new CyAddressSpace(
                    resource.HardwareMemoryTitle,
                    resource.HardwareMemoryDesc,
                    0x00000000FFFFFFFF,
                    0x0000000000000000,
                    0x0000000000000000,
                    new CyAddressSpaceLimit[]
                    {
                        new CyAddressSpaceLimit(ROM_START, ROM_SIZE, CyAddressSpaceLimit.CyLimitTypes.READ_EXECUTE),
                        new CyAddressSpaceLimit(CODE_START, CODE_SIZE, CyAddressSpaceLimit.CyLimitTypes.WRITE),
                        new CyAddressSpaceLimit(WFLASH_START, WFLASH_SIZE, CyAddressSpaceLimit.CyLimitTypes.WRITE),
                        new CyAddressSpaceLimit(SFLASH_START, SFLASH_SIZE, CyAddressSpaceLimit.CyLimitTypes.WRITE),
                    },
                    true,
                    RAM_START)
        };
        #endregion

        public CyMXS40Hardware()
            : base(ADDRESS_SPACES, 0x0, CODE_START, CODE_SIZE)
        {}


        public override CyPortAcquireData PortAcquireData
        {
            get { return CyPortAcquireData.NONE; }
        }
    }
}
