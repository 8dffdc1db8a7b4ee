/*
 * Holds the L2CAP channel count, PSM count, MTU size and MPS size, with constants for their ranges
 * and defaults. The fields start at the general defaults, and the setters apply no range check.
 */
namespace BLE_v2_20
{
    public class CyL2capConfiguration
    {
        #region Properties

        public byte NumChannels
        {
            get { return m_numChannels; }
            set { m_numChannels = value; }
        }

        public byte NumPsm
        {
            get { return m_numPsm; }
            set { m_numPsm = value; }
        }

        public ushort MtuSize
        {
            get { return m_mtuSize; }
            set { m_mtuSize = value; }
        }

        public ushort MpsSize
        {
            get { return m_mpsSize; }
            set { m_mpsSize = value; }
        }

        #endregion

        #region Constants

        public const byte NUM_CHANNELS_MIN_VALUE = 1;
        public const byte NUM_CHANNELS_MAX_VALUE = 255;
        public const byte NUM_CHANNELS_DEFAULT_VALUE = 1;
        /// <summary>
        /// The IPSP defaults equal the general ones for channels and PSMs.
        /// </summary>
        public const byte NUM_CHANNELS_DEFAULT_VALUE_IPSP = 1;

        public const byte NUM_PSM_MIN_VALUE = 1;
        public const byte NUM_PSM_MAX_VALUE = 255;
        public const byte NUM_PSM_DEFAULT_VALUE = 1;
        public const byte NUM_PSM_DEFAULT_VALUE_IPSP = 1;

        /// <summary>
        /// MTU and MPS share the range 23 to 65488.
        /// </summary>
        public const ushort MTU_SIZE_MIN_VALUE = 23;
        public const ushort MTU_SIZE_MAX_VALUE = 65488;
        public const ushort MTU_SIZE_DEFAULT_VALUE = 23;
        /// <summary>
        /// The only IPSP default that differs: 1280 instead of 23.
        /// </summary>
        public const ushort MTU_SIZE_DEFAULT_VALUE_IPSP = 1280;

        public const ushort MPS_SIZE_MIN_VALUE = 23;
        public const ushort MPS_SIZE_MAX_VALUE = 65488;
        public const ushort MPS_SIZE_DEFAULT_VALUE = 23;
        public const ushort MPS_SIZE_DEFAULT_VALUE_IPSP = 23;

        #endregion

        #region Variables

        /// <summary>
        /// Set from the non-IPSP defaults, so callers that want IPSP values must assign them.
        /// </summary>
        private byte m_numChannels = NUM_CHANNELS_DEFAULT_VALUE;
        private byte m_numPsm = NUM_PSM_DEFAULT_VALUE;
        private ushort m_mtuSize = MTU_SIZE_DEFAULT_VALUE;
        private ushort m_mpsSize = MPS_SIZE_DEFAULT_VALUE;

        #endregion
    }
}
