/*
 * Settings of the main window that are stored and read back through an implementation, one Cache
 * and Get method per setting.
 */
namespace PRoC_UI_Programmer
{
	using System.Collections.Generic;

	/// <summary>
	/// Cached UI settings of the main window.
	/// </summary>
	public interface ICache
	{
		void CacheAcquireMode(string mode);
		string GetAcquireMode();
		void CacheVerification(int mode);
		int GetVerification();
		void CacheVoltage(int val);
		int GetVoltage();
		void CacheFamilyName(string name);
		string GetFamilyName();
		void CacheDeviceName(string name);
		string GetDeviceName();
		void CacheSelectedPort(string name);
		string GetSelectedPort();
		void CacheActivePort(string name);
		string GetActivePort();
		void CacheHexFile(string name);
		string GetHexFile();
		/// <summary>
		/// The list is stored as given; the order of its entries is kept by the caller.
		/// </summary>
		void CacheHexFileList(List<string> hexFileList);
		List<string> GetHexFileList();
	}
}
