/*
 * Holds the HCI baud rate, which defaults to 115200, and a response time that XML serialization
 * skips.
 */
using System.Xml.Serialization;

namespace BLE_v2_20
{
    public class CyHciConfiguration
    {
        #region Constants

        /// <summary>
        /// Preset rates; the BaudRate setter checks neither this list nor the min and max
        /// constants.
        /// </summary>
        public static readonly int[] BAUD_RATE_VALUES = new int[]
        {
            110, 300, 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200, 230400, 460800, 921600
        };

        public const int BAUD_RATE_MIN_VALUE = 1;
        public const int BAUD_RATE_MAX_VALUE = 1000000;
        public const int BAUD_RATE_DEFAULT_VALUE = 115200;

        #endregion

        #region Properties

        public uint BaudRate
        {
            get { return m_baudRate; }
            set { m_baudRate = value; }
        }

        /// <summary>
        /// Marked XmlIgnore, so it is not saved and reads 0 after loading.
        /// </summary>
        [XmlIgnore]
        public double ResponseTime
        {
            get { return m_responseTime; }
            set { m_responseTime = value; }
        }

        #endregion

        #region Variables

        private uint m_baudRate = BAUD_RATE_DEFAULT_VALUE;
        private double m_responseTime;

        #endregion

    }
}
