namespace NorleNo.Device.FitterPSoC.P35.Analog
{
	/// <summary>
	/// Error codes defined for Vera.
	/// </summary>
    internal enum CyVeraError
	{
		/// <summary>
		/// No problem.
		/// </summary>
		NOT_A_PROBLEM = 0x0000,

		/// <summary>
		/// No analog route is found to complete a net.
		/// </summary>
		ROUTE_NOT_FOUND = 0x0001,

		/// <summary>
		/// All possible routes still have a maximum cost indicating at least one
		/// route that cannot be completed.  Similiar to the NOROUTE but expections
		/// when a path is found - cost penalties are greater or equal to the maximum.
		/// </summary>
		SOME_ROUTES_FAILED = 0x0002
	}
}
