namespace NorleNo.Device.FitterPSoC.M0S8.Arch
{
	/// <summary>
	/// A hsiom mode is the lower four bits of a hsiom register entry,
	/// bits three:zero.
	/// </summary>
	internal enum CyM0S8HsiomSel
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
		/// GPIO fixed Routing Analog to Sense
		/// </summary>
		CSD_SENSE,

		/// <summary>
		/// GPIO fixed Routing Analog to Shield
		/// </summary>
		CSD_SHIELD,

		/// <summary>
		/// GPIO analog bus A
		/// </summary>
		AMUXA,

		/// <summary>
		/// GPIO analog bus B
		/// </summary>
		AMUXB,

		/// <summary>
		/// GPIO local routing
		/// Routed to ACT logic to GPIO Active Logic
		/// </summary>
		ACT_0,
		
		/// <summary>
		/// GPIO local routing
		/// Routed to ACT logic to GPIO Active Logic
		/// </summary>
		ACT_1,

		/// <summary>
		/// GPIO local routing
		/// Routed to ACT logic to GPIO Active Logic
		/// </summary>
		ACT_2,

		/// <summary>
		/// GPIO local routing
		/// Routed to ACT logic to GPIO Active Logic
		/// </summary>
		ACT_3,
		
		/// <summary>
		/// GPIO local routing
		/// Routed to Mimic DeepSleep Logic to GPIO Mimic.
		/// </summary>
		DPSLP_0,

		/// <summary>
		/// GPIO local routing
		/// Routed to Mimic DeepSleep Logic to GPIO Mimic.
		/// </summary>
		DPSLP_1,

		/// <summary>
		/// GPIO local routing
		/// Routed to Mimic DeepSleep Logic to GPIO Mimic.
		/// </summary>
		DPSLP_2,
		
		/// <summary>
		/// GPIO local routing
		/// Routed to Mimic DeepSleep Logic to GPIO Mimic.
		/// </summary>
		DPSLP_3,

		/// <summary>
		/// Global signals drive both the output and its enable: the name the chip uses for DSI_DSI.
		/// </summary>
		DSI_OE = DSI_DSI,

		/// <summary>
		/// The output from the port register, its enable from global signals.
		/// </summary>
		OE = GPIO_DSI,

		/// <summary>
		/// The CSD's modulator capacitor: on analog bus A while it charges for sensing, on bus B for the ADC.
		/// </summary>
		CSD_CMOD = AMUXA,
		CSD_CMODADC = AMUXB,
	}
}
