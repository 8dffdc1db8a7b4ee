using System;


namespace BLE_PDL_v2_10 {
	/// <summary>
	/// Holds host interface UART settings. The constructor does not set HciMode, so it keeps the
	/// default value of its enum.
	/// </summary>
	[Serializable]
	public class CyHciConfiguration {
		#region HCI Configuration Properties

		// Baud rate values supported for HCI, sorted in ascending order
		public static readonly int[] BAUD_RATE_VALUES = { 110, 300, 1200, 2400, 4800, 9600, 19200, 38400, 57600,
			                                             115200, 230400, 460800, 921600 };
		/// <summary>
		/// Any baud rate from 1 to 1000000 is allowed, and BAUD_RATE_VALUES only lists the common
		/// choices.
		/// </summary>
		public const int BAUD_RATE_MIN_VALUE = 1;
		public const int BAUD_RATE_MAX_VALUE = 1000000;
		public const int BAUD_RATE_DEFAULT_VALUE = 115200;
		public const bool ENABLE_CTS_RTS_DEFAULT_VALUE = true;
		private const CyEUartPolarityType POLARITY_DEFAULT_VALUE = CyEUartPolarityType.SCB_UART_PDL__ACTIVE_LOW;
		public const byte RTS_TRIGGER_LEVEL_MIN_VALUE = 0;
		public const byte RTS_TRIGGER_LEVEL_MAX_VALUE = 127;
		/// <summary>
		/// The default of 120 lies inside the 0 to 127 range.
		/// </summary>
		public const byte RTS_TRIGGER_LEVEL_DEFAULT_VALUE = 120;


        /// <summary>
        /// Interface mode
        /// </summary>
        public CyEHciInterface HciMode { get; set; }

		/// <summary>
		/// Baud rate
		/// </summary>
		public UInt32 BaudRate { get; set; }

		/// <summary>
		/// Flow control CTS
		/// </summary>
		public Boolean EnableCts { get; set; }

		/// <summary>
		/// Flow control RTS
		/// </summary>
		public Boolean EnableRts { get; set; }

		/// <summary>
		/// CTS signal polarity
		/// </summary>
		public CyEUartPolarityType CtsPolarity { get; set; }

		/// <summary>
		/// RTS signal polarity
		/// </summary>
		public CyEUartPolarityType RtsPolarity { get; set; }

		/// <summary>
		/// RTS FIFO trigger level
		/// </summary>
		public byte RtsTriggerLevel { get; set; }

		#endregion

		#region Creators

		public CyHciConfiguration()
		{
			BaudRate = BAUD_RATE_DEFAULT_VALUE;

			EnableCts = ENABLE_CTS_RTS_DEFAULT_VALUE;
			EnableRts = ENABLE_CTS_RTS_DEFAULT_VALUE;

			CtsPolarity = POLARITY_DEFAULT_VALUE;
			RtsPolarity = POLARITY_DEFAULT_VALUE;

			RtsTriggerLevel = RTS_TRIGGER_LEVEL_DEFAULT_VALUE;	
		}
		#endregion
	}
}
