namespace PRoC_UI_Programmer
{
	/// <summary>
	/// UI settings cached by MainForm between the registry load and save. A struct, so the
	/// form's field holds it without being created.
	/// </summary>
	public struct Cache
	{
		// acquire mode: Reset, Power
		public string AcquireMode;
		// verification: 1 on, 0 off
		public int Verification;
		// value of PP_ComLib_Wrapper.enumVoltages
		public int Voltage;
		public string FamilyName;
		public string DeviceName;
		// programmer selected in the list
		public string SelectedPortName;
		// programmer last opened
		public string ActivePortName;
		// absolute path to hex file
		public string HexFile;
	}
}
