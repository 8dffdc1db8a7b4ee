/*
 * Holds the HCI transport settings: the HCI interface mode, the UART baud rate, CTS/RTS flow
 * control with polarity and trigger level, and a response time that is not serialized. The bounds
 * and defaults are public constants, and the constructor applies the defaults.
 */
using System;
using System.Xml.Serialization;

namespace BLE_v3_64
{
    [Serializable]
    public class CyHciConfiguration
    {
        // General parameters
        public CyEHciInterface HciMode { get; set; }

        #region UART

        public const int BAUD_RATE_MIN_VALUE = 1;

        public const int BAUD_RATE_MAX_VALUE = 1000000;

        public const int BAUD_RATE_DEFAULT_VALUE = 115200;

        /// <summary>
        /// Standard baud rates, all within BAUD_RATE_MIN_VALUE..BAUD_RATE_MAX_VALUE; the default of
        /// 115200 is one of them.
        /// </summary>
        public static readonly int[] BAUD_RATE_VALUES = {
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

        /// <summary>
        /// Stored as uint while the bound constants are int; the auto-property accepts any value,
        /// and the bounds are not applied here.
        /// </summary>
        public uint BaudRate { get; set; }

        #endregion UART

        #region Transport

        public const bool ENABLE_CTS_RTS_DEFAULT_VALUE = true;

        public bool EnableCts { get; set; }

        public bool EnableRts { get; set; }

        private const CyEUartPolarityType POLARITY_DEFAULT_VALUE = CyEUartPolarityType.SCB_P4__ACTIVE_LOW;

        public CyEUartPolarityType CtsPolarity { get; set; }

        public CyEUartPolarityType RtsPolarity { get; set; }

        public const byte RTS_TRIGGER_LEVEL_MIN_VALUE = 0;

        public const byte RTS_TRIGGER_LEVEL_MAX_VALUE = 7;

        public const byte RTS_TRIGGER_LEVEL_DEFAULT_VALUE = 4;

        /// <summary>
        /// Meant to lie in 0..7 with a default of 4; the auto-property stores any byte.
        /// </summary>
        public byte RtsTriggerLevel { get; set; }

        #endregion Transport

        #region Advanced

        /// <summary>
        /// XmlIgnore keeps this value out of XmlSerializer output, so after loading it holds
        /// whatever the constructor left, which is 0.
        /// </summary>
        [XmlIgnore]
        public double ResponseTime { get; set; }

        #endregion Advanced

        /// <summary>
        /// HciMode is not set here, so it starts at the default value of its enum type.
        /// </summary>
        public CyHciConfiguration()
        {
            // Init default values
            BaudRate = BAUD_RATE_DEFAULT_VALUE;

            EnableCts = ENABLE_CTS_RTS_DEFAULT_VALUE;
            EnableRts = ENABLE_CTS_RTS_DEFAULT_VALUE;
            CtsPolarity = POLARITY_DEFAULT_VALUE;
            RtsPolarity = POLARITY_DEFAULT_VALUE;
            RtsTriggerLevel = RTS_TRIGGER_LEVEL_DEFAULT_VALUE;
        }
    }
}
