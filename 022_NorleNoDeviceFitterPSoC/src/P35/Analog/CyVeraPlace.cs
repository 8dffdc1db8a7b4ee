namespace NorleNo.Device.FitterPSoC.P35.Analog
{
	/// <summary>
	/// This enumerates the defined vertices for current and future
	/// PSoC analog routing resources.
	/// </summary>
    internal enum CyVeraPlace
	{
		/// <summary>
		/// The left amuxbus.
		/// </summary>
		AmuxBusL = 0,
		
		/// <summary>
		/// The right amuxbus.
		/// </summary>
		AmuxBusR = 1,

		/// <summary>
		/// AmuxBusL -> AG0.
		/// </summary>
		AGL0 = 2,
		
		/// <summary>
		/// AmuxBusL -> AG1.
		/// </summary>
		AGL1 = 3,
		
		/// <summary>
		/// AmuxBusL -> AG2.
		/// </summary>
		AGL2 = 4,
		
		/// <summary>
		/// AmuxBusL -> AG3.
		/// </summary>
		AGL3 = 5,
		
		/// <summary>
		/// AmuxBusL -> AG4.
		/// </summary>
		AGL4 = 6,
		
		/// <summary>
		/// AmuxBusL -> AG5.
		/// </summary>
		AGL5 = 7,
		
		/// <summary>
		/// AmuxBusL -> AG6.
		/// </summary>
		AGL6 = 8,
		
		/// <summary>
		/// AmuxBusL -> AG7.
		/// </summary>
		AGL7 = 9,

		/// <summary>
		/// AmuxBusR -> AG0.
		/// </summary>
		AGR0 = 10,
		
		/// <summary>
		/// AmuxBusR -> AG1.
		/// </summary>
		AGR1 = 11,
		
		/// <summary>
		/// AmuxBusR -> AG2.
		/// </summary>
		AGR2 = 12,
		
		/// <summary>
		/// AmuxBusR -> AG3.
		/// </summary>
		AGR3 = 13,
		
		/// <summary>
		/// AmuxBusR -> AG4.
		/// </summary>
		AGR4 = 14,
		
		/// <summary>
		/// AmuxBusR -> AG5.
		/// </summary>
		AGR5 = 15,
		
		/// <summary>
		/// AmuxBusR -> AG6.
		/// </summary>
		AGR6 = 16,
		
		/// <summary>
		/// AmuxBusR -> AG7.
		/// </summary>
		AGR7 = 17,

		/// <summary>
		/// Itje middle AMUXBUS that connects AG and chip AB and other signals such Vref to the USBIO switch.
		/// </summary>
		AmuxBus = 18,

		/// <summary>
		/// AmuxBus -> AG0.
		/// </summary>
		AG0 = 19,
		
		/// <summary>
		/// AmuxBus -> AG1.
		/// </summary>
		AG1 = 20,
		
		/// <summary>
		/// AmuxBus -> AG2.
		/// </summary>
		AG2 = 21,
		
		/// <summary>
		/// AmuxBus -> AG3.
		/// </summary>
		AG3 = 22,
		
		/// <summary>
		/// AmuxBus -> AG4.
		/// </summary>
		AG4 = 23,
		
		/// <summary>
		/// AmuxBus -> AG5.
		/// </summary>
		AG5 = 24,
		
		/// <summary>
		/// AmuxBus -> AG6.
		/// </summary>
		AG6 = 25,
		
		/// <summary>
		/// AmuxBus -> AG7.
		/// </summary>
		AG7 = 26,

		/// <summary>
		/// The left port side 0 amux switch
		/// </summary>
		abusL0 = 27,

		/// <summary>
		/// The left port side 1 amux switch
		/// </summary>
		abusL1 = 28,

		/// <summary>
		/// The left port side 2 amux switch
		/// </summary>
		abusL2 = 29,

		/// <summary>
		/// The left port side 3 amux switch
		/// </summary>
		abusL3 = 30,
		
		/// <summary>
		/// The right port side 0 amux switch
		/// </summary>
		abusR0 = 31,

		/// <summary>
		/// The right port side 1 amux switch
		/// </summary>
		abusR1 = 32,

		/// <summary>
		/// The right port side 2 amux switch
		/// </summary>
		abusR2 = 33,

		/// <summary>
		/// The right port side 3 amux switch
		/// </summary>
		abusR3 = 34,
		
		/// <summary>
		/// The double buffered (left or right) port side 0 amux switch
		/// </summary>
		abus0 = 35,

		/// <summary>
		/// The double buffered (left or right) port side 1 amux switch
		/// </summary>
		abus1 = 36,

		/// <summary>
		/// The double buffered (left or right) port side 2 amux switch
		/// </summary>
		abus2 = 37,

		/// <summary>
		/// The double buffered (left or right) port side 3 amux switch
		/// </summary>
		abus3 = 38,

		/// <summary>
		/// Precision (20 bit) IDAC0 storage on the right PSoC side (currently only PSoC5LP).
		/// </summary>
		IDAC0_hi = 39,
		
		/// <summary>
		/// Precision (20 bit) IDAC1 storage on the right PSoC side (currently only PSoC5LP).
		/// </summary>
		IDAC1_hi = 40,
		
		/// <summary>
		/// Precision (20 bit) IDAC2 storage on the left PSoC side (currently only PSoC5LP).
		/// </summary>
		IDAC2_hi = 41,
		
		/// <summary>
		/// Precision (20 bit) IDAC3 storage on the left PSoC side (currently only PSoC5LP).
		/// </summary>
		IDAC3_hi = 42,

		/// <summary>
		/// Vdda node raised on the chip via a switch.
		/// </summary>
		Vdda = 43,
		
		/// <summary>
		/// Vdda/2 node raised on the chip via a switch.
		/// </summary>
		VddaHalf = 44,
		
		/// <summary>
		/// REF6 (voltage reference for 5LP devices).
		/// </summary>
		vref6 = 45,

		/// <summary>
		/// Sar VDDA.
		/// </summary>
		SarVdda = 46,

		/// <summary>
		/// 0.5 Vdda finally not rail-to-rail for SAR .
		/// </summary>
		SarVddaHalf = 47,
		
		/// <summary>
		/// Left Sar external bandgap ref... not used, saved for future expansion.
		/// </summary>
		Sar0Vref = 48,
		
		/// <summary>
		/// Right Sar external bandgap ref... not used, saved for future expansion.
		/// </summary>
		Sar1Vref = 49,
		
		/// <summary>
		/// High precision Vref for IDAC and SC, etc.
		/// </summary>
		Vref1024 = 50,
		
		/// <summary>
		/// 1/4 value of Vref1024 .
		/// </summary>
		Vref0256 = 51,

		/// <summary>
		/// Auto route SAR results.
		/// </summary>
		Auto = 52,

		/// <summary>
		/// Refl out router transft boxes.
		/// </summary>
		ZZZ = 53,

		/// <summary>
		/// The location manager's names for the first left and right abus halves.
		/// </summary>
		ABUSL0 = abusL0,
		ABUSR0 = abusR0,
	}
}
