/*
 * Holds two settings objects, one for the HCI link (baud rate and a response wait time) and one
 * for L2CAP channels. Each property simply wraps a private field, and the field's initializer
 * supplies its default. The MIN, MAX and DEFAULT constants describe allowed ranges, but no setter
 * here checks values against them. ResponseTime carries XmlIgnore, so XmlSerializer neither writes
 * nor reads it.
 */
using System;
using System.Xml.Serialization;

namespace BLE_v3_10
{
    /// <summary>
    /// HCI configuration.
    /// </summary>
    public class CyHciConfiguration
    {     
        /// <summary>
        /// Communication baud rate.
        /// </summary>
        public UInt32 BaudRate
        {
            get { return m_baudRate; }
            set { m_baudRate = value; }
        }

        /// <summary>
        /// Time of waiting for the response after the command is sent
        /// </summary>
        [XmlIgnore]
        public double ResponseTime
        {
            get { return m_responseTime; }
            set { m_responseTime = value; }
        }

        /// <summary>
        /// The default of 115200 appears in this list, but the min/max constants (1 to 1000000)
        /// also admit rates that are not in it.
        /// </summary>
        public static readonly int[] BAUD_RATE_VALUES = {110, 300, 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200, 230400, 460800, 921600 };

        public const int BAUD_RATE_MIN_VALUE = 1;
        public const int BAUD_RATE_MAX_VALUE = 1000000;
        public const int BAUD_RATE_DEFAULT_VALUE = 115200;

        /// <summary>
        /// The int constant converts implicitly to UInt32 because it is a compile-time constant
        /// within range.
        /// </summary>
        private UInt32 m_baudRate = BAUD_RATE_DEFAULT_VALUE;
        /// <summary>
        /// With no initializer this field starts at 0.0, and because of XmlIgnore every
        /// deserialized object keeps that value until it is set.
        /// </summary>
        private double m_responseTime;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CyHciConfiguration()
        {
            
        }
    }

    public class CyL2capConfiguration
    {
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

        public bool L2capEnabled
        {
            get { return m_l2capEnabled; }
            set { m_l2capEnabled = value; }
        }

        private byte m_numChannels = 1;
        private byte m_numPsm = 1;
        /// <summary>
        /// Both MTU and MPS default to 23, which is also their minimum.
        /// </summary>
        private ushort m_mtuSize = 23;
        private ushort m_mpsSize = 23;
        private bool m_l2capEnabled = true;
        
        public const byte NUM_CHANNELS_MIN_VALUE = 1;
        public const byte NUM_CHANNELS_MAX_VALUE = 255;
        public const byte NUM_CHANNELS_DEFAULT_VALUE = 1;
        /// <summary>
        /// For IPSP, the channel and PSM defaults match the general defaults of 1.
        /// </summary>
        public const byte NUM_CHANNELS_DEFAULT_VALUE_IPSP = 1;
        
        public const byte NUM_PSM_MIN_VALUE = 1;
        public const byte NUM_PSM_MAX_VALUE = 255;
        public const byte NUM_PSM_DEFAULT_VALUE = 1;
        public const byte NUM_PSM_DEFAULT_VALUE_IPSP = 1;
        
        public const ushort MTU_SIZE_MIN_VALUE = 23;
        public const ushort MTU_SIZE_MAX_VALUE = 65488;
        public const ushort MTU_SIZE_DEFAULT_VALUE = 23;
        /// <summary>
        /// MTU is the only IPSP default that differs from the general one (1280 instead of 23),
        /// while the IPSP MPS stays at 23.
        /// </summary>
        public const ushort MTU_SIZE_DEFAULT_VALUE_IPSP = 1280;
        
        public const ushort MPS_SIZE_MIN_VALUE = 23;
        public const ushort MPS_SIZE_MAX_VALUE = 65488;
        public const ushort MPS_SIZE_DEFAULT_VALUE = 23;
        public const ushort MPS_SIZE_DEFAULT_VALUE_IPSP = 23;

        public const bool L2CAP_ENABLED_DEFAULT_VALUE = true;
    }
}
