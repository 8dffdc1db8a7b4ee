using System.Linq;

namespace NorleNo.Device.FitterPSoC.P35.BitStreamVerifier
{
	/// <summary>
	/// This is not used anymore as all the legacy stuff (from PSoC3) which used
	/// this was removed given that it did not work on early PSoC5 A level
	/// silicon.
	/// </summary>
    internal enum CyPkBVClockType
	{
		/// <summary>
		/// Analog clocks.
		/// </summary>
		Analog,

		/// <summary>
		/// UDB Clocks.
		/// </summary>
		UDB,

		/// <summary>
		/// Bus Write Strobe Source.
		/// </summary>
		BusWriteStrobeSource,

		/// <summary>
		/// No Clock.
		/// </summary>
		Invalid,

		// The comparator's and modulator's name for an analog global clock.
		Acomp_A100 = Analog
	}
}
