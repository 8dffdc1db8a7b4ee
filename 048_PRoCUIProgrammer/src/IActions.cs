/*
 * Declares the operations a main-window implementer must provide; it carries no behaviour, and
 * most members return nothing while a few hand back an int result, the voltage source or the last
 * error text.
 */
namespace PRoC_UI_Programmer
{
	using System.Collections.Generic;
	using PP_ComLib_Wrapper;

	/// <summary>
	/// Actions of the main window: session start and end, programmer, settings and log.
	/// </summary>
	public interface IActions
	{
		/// <summary>
		/// Every implementation must assign errorMsg before returning, since it is an out
		/// parameter, even when nothing fails.
		/// </summary>
		int Initialize(out string errorMsg);
		int Finalize();
		void actUpdateProgressBar(int Value, int Max);
		void actLoadDeviceList(string[] list);
		void actLoadDeviceListByFamilyName(string name);
		void actLoadFamilyAndDeviceList();
		int actSetActivePort(string portName);
		void actClosePort();
		void actSelectPort(string portName);
		void actSetHexFile(string fileName);
		void actRecentFileList(List<string> HexFileList, List<string> TruncatedHexFileList, List<string> ModifiedTimeList);
		void actSetAcquireMode(string mode);
		void actSetActiveFamily(string family);
		void actSetActiveDevice(string device);
		void actSetVerification(bool state);
		/// <summary>
		/// Paired with actGetVoltageSource below; both use the wrapper library's enumVoltages type.
		/// </summary>
		void actSetVoltageSource(enumVoltages source);
		enumVoltages actGetVoltageSource();
		int actGetLastOpResult();
		string actGetLastError();
		int actTogglePower();
		void actProgram();
		void actSetPower(bool state);
		void actAbort();
		void actCopy();
		void actClear();
		void actHelp();
		void actShowPowerStatus(string status);
	}
}
