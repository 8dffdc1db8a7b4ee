/*
 * Holds the HCI UART settings with their limits and defaults. The constructor fills in the
 * defaults for baud rate, the CTS/RTS enables, both polarities and the RTS trigger level, while
 * HciMode keeps its enum default.
 */
using System;

namespace BLE_PDL_v2_20
{
    [Serializable]
    public class CyHciConfiguration
    {
        public const int    BAUD_RATE_MIN_VALUE     = 1;
        public const int    BAUD_RATE_MAX_VALUE     = 1000000;
        public const int    BAUD_RATE_DEFAULT_VALUE = 115200;

        public const bool   ENABLE_CTS_RTS_DEFAULT_VALUE  = true;

        private const CyEUartPolarityType POLARITY_DEFAULT_VALUE = CyEUartPolarityType.SCB_UART_PDL__ACTIVE_LOW;

        /// <summary>
        /// The default of 120 lies inside the 0 to 127 range.
        /// </summary>
        public const byte   RTS_TRIGGER_LEVEL_MIN_VALUE     = 0;       // RTS Trigger Level
        public const byte   RTS_TRIGGER_LEVEL_MAX_VALUE     = 127;
        public const byte   RTS_TRIGGER_LEVEL_DEFAULT_VALUE = 120;
        
        /// <summary>
        /// Thirteen selectable standard rates in ascending order; the default 115200 is one of
        /// them, and all lie inside the 1 to 1000000 range.
        /// </summary>
        public static readonly int[] BAUD_RATE_VALUES = new int[]
        {
            110,
            300,
            1200,
            2400,
            4800,
            9600,
            19200,
            38400,
            57600,
            115200,
            230400,
            460800,
            921600
        };
        
        public CyEHciInterface HciMode
        {
            get;
            set;
        }

        public uint BaudRate
        {
            get;
            set;
        }

        public bool EnableCts
        {
            get;
            set;
        }

        public bool EnableRts
        {
            get;
            set;
        }

        public CyEUartPolarityType CtsPolarity
        {
            get;
            set;
        }

        public CyEUartPolarityType RtsPolarity
        {
            get;
            set;
        }
    
        public byte RtsTriggerLevel
        {
            get;
            set;
        }

        public CyHciConfiguration() 
        {
            // BaudRate is uint, so the int default converts implicitly because it is a
            // non-negative compile-time constant.
            BaudRate = BAUD_RATE_DEFAULT_VALUE;
            EnableCts = ENABLE_CTS_RTS_DEFAULT_VALUE;
            EnableRts = ENABLE_CTS_RTS_DEFAULT_VALUE;
            CtsPolarity = POLARITY_DEFAULT_VALUE;
            RtsPolarity = POLARITY_DEFAULT_VALUE;
            RtsTriggerLevel = RTS_TRIGGER_LEVEL_DEFAULT_VALUE;
        }
    }
}
