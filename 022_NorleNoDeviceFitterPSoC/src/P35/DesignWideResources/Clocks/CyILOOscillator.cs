namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
	/// <summary>
	/// "Fast" means 100kHz in this context.
	/// </summary>
	public enum CyILOOscillator
	{
		/// <summary>
		/// The names hold the frequencies, and the values follow declaration order, 0 to 2.
		/// </summary>
		ILO_1kHz,
		ILO_100kHz,
		ILO_33kHz
	}
}
