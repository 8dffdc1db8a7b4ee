/*
 * Holds the L2CAP settings: channel count, PSM count, MTU size, MPS size and an enabled flag.
 * Bounds and two sets of defaults, standard and IPSP, are public constants. The field initializers
 * and InitDefaultValues apply the standard set, and InitIpspDefaultValues applies the IPSP set.
 * All five properties are plain get/set wrappers that store whatever they are given.
 */
namespace BLE_v3_64
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    public class CyL2capConfiguration
    {
        #region Contants and fields

        // Numbers of channels
        public const byte NUM_CHANNELS_MIN_VALUE = 1;

        public const byte NUM_CHANNELS_MAX_VALUE = 255;

        public const byte NUM_CHANNELS_DEFAULT_VALUE = 1;

        public const byte NUM_CHANNELS_DEFAULT_VALUE_IPSP = 1;

        /// <summary>
        /// Meant to lie in 1..255; the setter does not enforce this, so 0 can be stored.
        /// </summary>
        public byte NumChannels
        {
            get 
            {
                return m_numChannels;
            }
            set
            {
                m_numChannels = value;
            }
        }

        /* L2CAP requires flexible memory allocation so please note that NumPsm is to be sent to the BELMERIX_StackInit().
         * This basically affects the BELMERIX_L2CAP_PSM_CONFIG_T, BELMERIX_L2CAP_CHANNEL_CONFIG_T and the number of 
         * BELMERIX_L2CAP_CHANNEL_INFO_T parameters elements to init to be provided to the  Stack. */

        // Numbers of PSM
        public const byte NUM_PSM_MIN_VALUE = 1;

        public const byte NUM_PSM_MAX_VALUE = 255;

        public const byte NUM_PSM_DEFAULT_VALUE = 1;

        public const byte NUM_PSM_DEFAULT_VALUE_IPSP = 1;

        /// <summary>
        /// Meant to lie in 1..255, like NumChannels, and also unchecked by the setter.
        /// </summary>
        public byte NumPsm
        {
            get
            {
                return m_numPsm;
            }
            set
            {
                m_numPsm = value;
            }
        }

        // MTU size
        public const UInt16 MTU_SIZE_MIN_VALUE = 23;

        /// <summary>
        /// The standard default of 23 and the IPSP default of 1280 both lie within 23..65488.
        /// </summary>
        public const UInt16 MTU_SIZE_MAX_VALUE = 65488;  // IPSP profile requirements of minimum 1280 octets

        public const UInt16 MTU_SIZE_DEFAULT_VALUE = 23;

        public const UInt16 MTU_SIZE_DEFAULT_VALUE_IPSP = 1280;

        public UInt16 MtuSize
        {
            get
            {
                return m_mtuSize;
            }
            set
            {
                m_mtuSize = value;
            }
        }

        // L2CAP MPS size
        public const UInt16 MPS_SIZE_MIN_VALUE = 23;

        public const UInt16 MPS_SIZE_MAX_VALUE = 65488;

        public const UInt16 MPS_SIZE_DEFAULT_VALUE = 23;

        public const UInt16 MPS_SIZE_DEFAULT_VALUE_IPSP = 23;

        /// <summary>
        /// Shares the 23..65488 range with MtuSize; both the standard and the IPSP default are 23.
        /// </summary>
        public UInt16 MpsSize
        {
            get 
            {
                return m_mpsSize;
            }
            set
            {
                m_mpsSize = value;
            }
        }

        public const bool L2CAP_ENABLED_DEFAULT_VALUE = true;

        public bool L2capEnabled
        {
            get
            {
                return m_l2capEnabled;
            }
            set
            {
                m_l2capEnabled = value;
            }
        }

        // Numbers of channels
        private byte m_numChannels = NUM_CHANNELS_DEFAULT_VALUE;

        // Numbers of PSM
        private byte m_numPsm = NUM_PSM_DEFAULT_VALUE;

        // MTU size
        private UInt16 m_mtuSize = MTU_SIZE_DEFAULT_VALUE;

        // L2CAP MPS size
        private UInt16 m_mpsSize = MPS_SIZE_DEFAULT_VALUE;

        // L2CAP Enable value
        private bool m_l2capEnabled = L2CAP_ENABLED_DEFAULT_VALUE;

        #endregion

        #region Methods

        /// <summary>
        /// The field initializers already hold the standard defaults, and InitDefaultValues assigns
        /// the same values again, so a new object matches one reset by InitDefaultValues.
        /// </summary>
        public CyL2capConfiguration()
        {
            InitDefaultValues();
        }

        /// <summary>
        /// Sets all five properties, so no earlier value survives. Compared with the standard set,
        /// only MtuSize differs: 1280 instead of 23.
        /// </summary>
        public void InitIpspDefaultValues()
        {
            NumChannels = NUM_CHANNELS_DEFAULT_VALUE_IPSP;
            NumPsm = NUM_PSM_DEFAULT_VALUE_IPSP;
            MtuSize = MTU_SIZE_DEFAULT_VALUE_IPSP;
            MpsSize = MPS_SIZE_DEFAULT_VALUE_IPSP;
            L2capEnabled = L2CAP_ENABLED_DEFAULT_VALUE;
        }
        #endregion

        /// <summary>
        /// Also undoes InitIpspDefaultValues; after switching to IPSP and calling this, MtuSize
        /// goes back from 1280 to 23.
        /// </summary>
        public void InitDefaultValues()
        {
            NumChannels = NUM_CHANNELS_DEFAULT_VALUE;
            NumPsm = NUM_PSM_DEFAULT_VALUE;
            MtuSize = MTU_SIZE_DEFAULT_VALUE;
            MpsSize = MPS_SIZE_DEFAULT_VALUE;
            L2capEnabled = L2CAP_ENABLED_DEFAULT_VALUE;
        }

    }
}
