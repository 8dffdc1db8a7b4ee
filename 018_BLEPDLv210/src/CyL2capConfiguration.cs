using System;

namespace BLE_PDL_v2_10
{
    /// <summary>
    /// Class that keeps L2Cap configuration in component.
    /// </summary>
	[Serializable]
	public class CyL2capConfiguration 
    {
		/// <summary>
		/// Minimum number of LE Credit Based channels supported by L2CAP layer.
		/// </summary>
		public const byte NUM_CHANNELS_MIN_VALUE = 1;

		/// <summary>
		/// Maximum number of LE Credit Based channels supported by L2CAP layer.
		/// </summary>
		public const byte NUM_CHANNELS_MAX_VALUE = 255;

		/// <summary>
		/// Default number of LE Credit Based channels.
		/// </summary>
		public const byte NUM_CHANNELS_DEFAULT_VALUE = 1;

		/// <summary>
		/// Default number of LE Credit Based channels for IPSP.
		/// </summary>
		public const byte NUM_CHANNELS_DEFAULT_VALUE_IPSP = 1;

		/// <summary>
		/// Minimum number of dynamically allocated PSM numbers.
		/// </summary>
		public const byte NUM_PSM_MIN_VALUE = 1;

		/// <summary>
		/// Maximum number of dynamically allocated PSM numbers.
		/// </summary>
		public const byte NUM_PSM_MAX_VALUE = 255;

		/// <summary>
		/// Default number of dynamically allocated PSM numbers.
		/// </summary>
		public const byte NUM_PSM_DEFAULT_VALUE = 1;

		/// <summary>
		/// Default number of dynamically allocated PSM numbers for IPSP.
		/// </summary>
		public const byte NUM_PSM_DEFAULT_VALUE_IPSP = 1;

		/// <summary>
		/// Minimum value of Maximum transmission unit (MTU).
		/// </summary>
		public const UInt16 MTU_SIZE_MIN_VALUE = 23;

		/// <summary>
		/// Maximum value of Maximum transmission unit (MTU).
		/// </summary>
		public const UInt16 MTU_SIZE_MAX_VALUE = 65488;

		/// <summary>
		/// Default value of Maximum transmission unit (MTU).
		/// </summary>
		public const UInt16 MTU_SIZE_DEFAULT_VALUE = 23;

		/// <summary>
		/// Default value of Maximum transmission unit (MTU) for IPSP.
		/// </summary>
		public const UInt16 MTU_SIZE_DEFAULT_VALUE_IPSP = 1280;

		/// <summary>
		/// Minimum value of Maximum PDU payload size (MPS).
		/// </summary>
		public const UInt16 MPS_SIZE_MIN_VALUE = 23;

		/// <summary>
		/// Maximum value of Maximum PDU payload size (MPS).
		/// </summary>
		public const UInt16 MPS_SIZE_MAX_VALUE = 65488;

		/// <summary>
		/// Default value of Maximum PDU payload size (MPS).
		/// </summary>
		public const UInt16 MPS_SIZE_DEFAULT_VALUE = 23;

		/// <summary>
		/// Default value of Maximum PDU payload size (MPS) for IPSP.
		/// </summary>
		public const UInt16 MPS_SIZE_DEFAULT_VALUE_IPSP = 23;

		/// <summary>
		/// Default value of "Enable L2CAP" parameter
		/// </summary>
		public const bool L2CAP_ENABLED_DEFAULT_VALUE = true;

		/// <summary>
		/// Number of LE Credit Based channels supported by L2CAP layer.
		/// </summary>
		public byte NumChannels 
		{ 
			get { return m_numChannels; }
			set { m_numChannels = value; }
		}
		
		/// <summary>
		/// Number of dynamically allocated PSM numbers.
		/// </summary>
		public byte NumPsm 
		{
			get { return m_numPsm; }
			set { m_numPsm = value; }
		}
		
		/// <summary>
		/// Maximum transmission unit (MTU).
		/// </summary>
		public UInt16 MtuSize
		{ 
			get { return m_mtuSize; }
			set { m_mtuSize = value; }
		}
		
		/// <summary>
		/// Maximum PDU payload size (MPS).
		/// </summary>
		public UInt16 MpsSize 
		{
			get { return m_mpsSize; }
			set { m_mpsSize = value; }
		}

		/// <summary>
		/// Parameter "Enable L2CAP"
		/// </summary>
		public bool L2capEnabled 
		{
			get { return m_l2capEnabled; }
			set { m_l2capEnabled = value; }
		}

        /// <summary>
        /// The field initializers repeat the defaults, and InitDefaultValues assigns the same
        /// values again from the constructor.
        /// </summary>
        private Byte m_numChannels = 1;
        private Byte m_numPsm = 1;
        private UInt16 m_mtuSize = 23;
        private UInt16 m_mpsSize = 23;
        private Boolean m_l2capEnabled = true;

        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public CyL2capConfiguration()
        {
            InitDefaultValues();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Initialize all parameters with recommended values for IPSP profile.
        /// </summary>
        public void InitIpspDefaultValues()
        {
            // The IPSP defaults differ from the general ones only in the MTU, 1280 instead of 23.
            // These literals duplicate the IPSP constants, so changing one requires changing the
            // other.
            NumChannels = 1;
            NumPsm = 1;
            MtuSize = 1280;
            MpsSize = 23;
            L2capEnabled = true;
        }
        
        /// <summary>
		/// Resetting L2Cap properties.
		/// </summary>
		public void InitDefaultValues()
		{
			// These literals duplicate the DEFAULT_VALUE constants and must be kept equal to them.
			NumChannels = 1;
			NumPsm = 1;
			MtuSize = 23;
			MpsSize = 23;
			L2capEnabled = true;
        }
		#endregion
	}
}
