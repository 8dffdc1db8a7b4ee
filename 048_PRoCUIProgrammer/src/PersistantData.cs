/*
 * Keeps the programmer window's settings and placement as named values under one key of the
 * current user's registry. Each typed public getter and setter passes through GetValue and
 * SetValue, which open the key for each call and close it again. A missing key or value makes a
 * getter return false with an empty string, zero or an empty list. Strings and numbers are stored
 * as given, and the recent-file list as a multi-string array.
 */
namespace PRoC_UI_Programmer
{
	using System;
	using System.Collections.Generic;
	using Microsoft.Win32;

	/// <summary>
	/// UI settings kept in the current user's registry. Each Get returns false when the value
	/// was never stored; a string then comes back empty.
	/// </summary>
	public static class PersistantData
	{
		/// <summary>
		/// All values share this one subkey under the current user's hive.
		/// </summary>
		private const string KeyPath = "Software\\PRoC-UI Programmer";

		/// <summary>
		/// OpenSubKey yields null when the key was never created, so a first run reads every value
		/// as absent instead of throwing.
		/// </summary>
		private static bool GetValue(string name, out object value)
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
			{
				value = key == null ? null : key.GetValue(name);
			}
			// A missing name gives null from RegistryKey.GetValue, which is the only case reported
			// as false here.
			return value != null;
		}

		private static void SetValue(string name, object value)
		{
			// CreateSubKey opens the key or creates it, so the first Set makes the key.
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
			{
				// A null is stored as an empty string, and a later Get of that name returns true
				// with "".
				key.SetValue(name, value ?? "");
			}
		}

		private static bool GetString(string name, out string value)
		{
			object o;
			bool fOk = GetValue(name, out o);
			// A stored value of another kind is turned to text with ToString.
			value = fOk ? o.ToString() : "";
			return fOk;
		}

		private static bool GetInt(string name, out int value)
		{
			object o;
			value = 0;
			// Works for a DWORD and for text: a stored 12 or "12" both give 12, while "abc" gives
			// false with value 0.
			return GetValue(name, out o) && int.TryParse(o.ToString(), out value);
		}

		public static bool GetAcquireMode(out string mode) { return GetString("AcquireMode", out mode); }
		public static void SetAcquireMode(string mode) { SetValue("AcquireMode", mode); }
		public static bool GetVerification(out int verification) { return GetInt("Verification", out verification); }
		public static void SetVerification(int verification) { SetValue("Verification", verification); }
		public static bool GetVoltage(out int voltage) { return GetInt("Voltage", out voltage); }
		public static void SetVoltage(int voltage) { SetValue("Voltage", voltage); }
		public static bool GetHexFileName(out string name) { return GetString("HexFile", out name); }
		public static void SetHexFileName(string name) { SetValue("HexFile", name); }
		public static bool GetSelectedPort(out string name) { return GetString("SelectedPort", out name); }
		public static void SetSelectedPort(string name) { SetValue("SelectedPort", name); }
		public static bool GetActivePort(out string name) { return GetString("ActivePort", out name); }
		public static void SetActivePort(string name) { SetValue("ActivePort", name); }
		public static bool GetFamilyName(out string name) { return GetString("FamilyName", out name); }
		public static void SetFamilyName(string name) { SetValue("FamilyName", name); }
		public static bool GetDeviceName(out string name) { return GetString("DeviceName", out name); }
		public static void SetDeviceName(string name) { SetValue("DeviceName", name); }
		public static bool GetTop(out int value) { return GetInt("Top", out value); }
		public static void SetTop(int value) { SetValue("Top", value); }
		public static bool GetLeft(out int value) { return GetInt("Left", out value); }
		public static void SetLeft(int value) { SetValue("Left", value); }
		public static bool GetBottom(out int value) { return GetInt("Bottom", out value); }
		public static void SetBottom(int value) { SetValue("Bottom", value); }
		public static bool GetRight(out int value) { return GetInt("Right", out value); }
		public static void SetRight(int value) { SetValue("Right", value); }
		/// <summary>
		/// Stores the window's show command as a number, the same way as the coordinates above.
		/// </summary>
		public static bool GetMaximized(out int showCmd) { return GetInt("Maximized", out showCmd); }
		public static void SetMaximized(int showCmd) { SetValue("Maximized", showCmd); }

		public static bool GetRecentHexFileList(out List<string> files)
		{
			object o;
			// Only a multi-string value counts; any other stored kind returns false with an empty
			// list.
			bool fOk = GetValue("RecentHexFiles", out o) && o is string[];
			files = fOk ? new List<string>((string[])o) : new List<string>();
			return fOk;
		}

		public static void SetRecentHexFileList(List<string> files)
		{
			// ToArray makes the value a string array, which the registry keeps as a multi-string
			// value and which the getter above reads back.
			SetValue("RecentHexFiles", files.ToArray());
		}

		/// <summary>
		/// The folder the program is installed in, where its help file lies.
		/// </summary>
		public static bool GetAppPath(out string path)
		{
			// The trailing separator is removed so that callers can append a file name with their
			// own separator; this getter always succeeds.
			path = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
			return true;
		}
	}
}
