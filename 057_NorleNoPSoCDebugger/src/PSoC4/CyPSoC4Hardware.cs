/*
 * Hardware model for the M0S8 target: it hands the base class the silicon revision register
 * address and a 64K code size, and reports no port acquire data.
 */
using NorleNo.Common.Debugger.ARM;
using NorleNo.Common.Transport;

namespace NorleNo.PSoC.Debugger.PSoC4
{
    public class CyPSoC4Hardware : CyArmV6mHardware
    {
        #region fields
        private static readonly uint[] BREAK_POINT_REGISTERS = new uint[]
        {
            0xE0002008, 0xE000200C, 0xE0002010, 0xE0002014
        };
        private static readonly uint[] WATCH_POINT_REGISTERS = new uint[]
        {
            0xE0001020, 0xE0001030
        };

        private const uint CODE_SIZE = 0x10000;  // 64K

        // Silicon revision of DAP mode.
        private const uint SI_REV_REG = 0x400046EC;

        #endregion

        #region constructors

        /// <summary>
        /// Both values are constants, so every CyPSoC4Hardware instance is configured the same way.
        /// </summary>
        public CyPSoC4Hardware()
            : base(SI_REV_REG, CODE_SIZE) { }

        #endregion

        #region properties

        public override CyPortAcquireData PortAcquireData { get { return CyPortAcquireData.NONE; } }

        #endregion
    }
}
