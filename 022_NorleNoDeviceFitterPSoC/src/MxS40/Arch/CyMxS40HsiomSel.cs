namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
	/// <summary>
	/// A hsiom mode is the lower four bits of a hsiom register entry,
	/// bits three:zero.
	/// </summary>
	internal enum CyMxS40HsiomSel
	{
		/// <summary>
		/// Pick up the value from the CPU-written port register.
		/// </summary>
		GPIO,

		/// <summary>
		/// Route global signals to output.
		/// </summary>
		GPIO_DSI,

		/// <summary>
		/// Route global signals to IO cell input or output registers.
		/// </summary>
		DSI_DSI,

		/// <summary>
		/// Route IO cell input signals to global node.
		/// </summary>
		DSI_GPIO,

		/// <summary>
		/// GPIO analog bus A
		/// </summary>
		AMUXA,

		/// <summary>
		/// GPIO analog bus B
		/// </summary>
		AMUXB,

		/// <summary>
		/// Route analog global output to IO cell velatch.
		/// </summary>
		AMUXA_DSI,

		/// <summary>
		/// Route analog global output to IO cell velatch.
		/// </summary>
		AMUXB_DSI,

		/// <summary>
		/// The values follow the declaration order, so ACT_0 through DPSLP_3 take 8 to 15, and
		/// ACT_4 and onward run past 15.
		/// </summary>
		ACT_0,
		
		ACT_1,

		ACT_2,

		ACT_3,
		
		DPSLP_0,

		DPSLP_1,

		DPSLP_2,
		
		DPSLP_3,
		
		/// <summary>
		/// From this point on, values go beyond the four bits that the summary gives a mode.
		/// </summary>
		ACT_4,
		
		ACT_5,

		ACT_6,

		ACT_7,
		
		ACT_8,

		ACT_9,

		ACT_10,
		
		ACT_11,

		ACT_12,
		
		ACT_13,

		ACT_14,
		
		ACT_15,
		
		DPSLP_4,

		DPSLP_5,

		DPSLP_6,
		
		DPSLP_7
	}
}
