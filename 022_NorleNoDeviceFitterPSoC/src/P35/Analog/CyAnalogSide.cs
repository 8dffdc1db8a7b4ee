namespace NorleNo.Device.FitterPSoC.P35.Analog
{
	/// <summary>
	/// Side of device, usually applied to AMUX.
	/// </summary>
    internal enum CyAnalogSide
	{
		/// <summary>
		/// Side unknown, not necessarily a problem.
		/// </summary>
		UNKNOWN = -1,

		/// <summary>
		/// The left side of the device (aka west).
		/// </summary>
		LEFT = 0,

		/// <summary>
		/// The right side of the device (aka east).
		/// </summary>
		RIGHT = 1
	}
}
