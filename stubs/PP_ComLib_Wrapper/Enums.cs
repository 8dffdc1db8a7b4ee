// Stand-in for the enums and the family-info structure of the programmer communication library
// PP_ComLib_Wrapper, which no registry serves. Only the members its callers use.
namespace PP_ComLib_Wrapper
{
	/// <summary>
	/// Power levels; the values are bits of the voltage byte (index 5) of the programmer's caps.
	/// </summary>
	public enum enumVoltages
	{
		NotSupported = 0x00,
		Volt33 = 0x01,
		Volt25 = 0x02,
		Volt18 = 0x04,
		CustomVoltage = 0x08
	}

	public enum enumLedStatus
	{
		LedOff = 0,
		Green = 1,
		Blue = 2
	}

	/// <summary>
	/// Bits of the power value that GetPower1 reports.
	/// </summary>
	public enum enumPowerStatus
	{
		PowerIsOn = 0x01,
		PowerChecked = 0x02
	}

	public enum enumBool
	{
		False = 0,
		True = 1
	}

	public enum enumInterfaces
	{
		SWD = 0
	}

	/// <summary>
	/// Information on one device family, as GetFamilyInfo fills it.
	/// </summary>
	public struct CFamilyInfo
	{
		public string sDisplayName;
	}
}
