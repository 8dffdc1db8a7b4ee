namespace NorleNo.Device.FitterPSoC.P35.Analog
{
	/// <summary>
	/// For noting context (along with cycle number) of the 
	/// one-dreaded 'flux of route overused'.
	/// </summary>
    internal enum CyVeraPhase
	{
		/// <summary>
		/// No context.
		/// </summary>
		NONE,

		/// <summary>
		/// Placer is working.
		/// </summary>
		PLACER,

		/// <summary>
		/// Initial placement.
		/// </summary>
		PLACER_INITIAL,

		/// <summary>
		/// Improvement phase of placer.
		/// </summary>
		PLACER_IMPROVE,

		/// <summary>
		/// Router is working
		/// </summary>
		ROUTER,

		/// <summary>
		/// Initial route.
		/// </summary>
		ROUTER_INITIAL,

		/// <summary>
		/// Improvement phase of router.
		/// </summary>
		ROUTER_IMPROVE,
		
		/// <summary>
		/// NetListGen is working.
		/// </summary>
		NETLIST_GEN,

		/// <summary>
		/// CodeGen is working.
		/// </summary>
		CODE_GEN,


		/// <summary>
		/// PostProcess is working.
		/// </summary>
		POSTPROCESS
	}
}
