// Stand-in for PP_ComLib_WrapperClass of the programmer communication library PP_ComLib_Wrapper,
// which no registry serves (it drives a programmer server and its USB programmers). This is a
// small simulated programmer bench: three attached programmers (two MiniProg3 and one other),
// power and voltage per programmer, one device family with its devices, and programming of an
// Intel hex file into the simulated flash, with progress and log events. Only the members its
// callers use. Results follow the HRESULT convention: 0 succeeds, a negative value fails.
namespace PP_ComLib_Wrapper
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Globalization;
	using System.IO;
	using System.Threading;

	/// <summary>
	/// Simulates a programmer server: three programmers sit on one static bench that every instance
	/// shares, so their power, voltage, LED and flash outlive any session. A session connects with
	/// w_ConnectToLatest, lists the bench with GetPorts and opens one port. While no port is open,
	/// the port, power and capability calls put a message in error and return -1. lib_Program uses
	/// the values stored by the lib_Set calls. It parses the hex file, erases the simulated flash
	/// and writes it in 128-byte rows with a 20 ms pause per row, then verifies if asked. It
	/// reports through OnAppendTextToLog and OnUpdateProgressBar and keeps its failure text for
	/// lib_GetLastError.
	/// </summary>
	public class PP_ComLib_WrapperClass
	{
		public delegate void SetLogDelegate(string action, string result, bool showTime);
		public delegate void SetDetectedChipName(string family, string device);
		public delegate void SetProgressBarDelegate(int value, int max);
		public delegate void SetPowerStatus(int power);
		public delegate void SetPortDelegate(string portName);

		public event SetPortDelegate OnConnect;
		public event SetPortDelegate OnDisconnect;
		public event SetLogDelegate OnAppendTextToLog;
		public event SetDetectedChipName OnUpdateChipName;
		public event SetProgressBarDelegate OnUpdateProgressBar;
		public event SetPowerStatus OnUpdatePowerStatus;

		private const int S_OK = 0;
		private const int E_FAIL = -1;

		/// <summary>
		/// One attached programmer. The bench is shared by every session, as hardware is.
		/// </summary>
		private class Programmer
		{
			public string Name;
			public bool Powered;
			public int VoltageMV = 3300;
			public int Led;
			public SortedDictionary<uint, byte> Flash = new SortedDictionary<uint, byte>();
		}

		private static readonly Programmer[] s_Bench =
		{
			new Programmer { Name = "MiniProg3/1A2B3C4D5E6F" },
			new Programmer { Name = "MiniProg3/0F1E2D3C4B5A" },
			new Programmer { Name = "KitProg/9A8B7C6D" }
		};

		// family database: file name, display name, devices
		private const string FamilyFile = "CYRF89xxx.fam";
		private const string FamilyName = "CYRF89xxx";
		private static readonly string[] s_Devices = { "CYRF89xxx-32K", "CYRF89xxx-16K" };

		private const int RowSize = 128;
		private const int RowWriteMs = 20;

		private bool m_fConnected;
		private Programmer m_port;
		private Process m_terminator;
		private string m_lastError = "";

		// programming settings
		private string m_hexFile = "";
		private string m_acquireMode = "Reset";
		private bool m_verification;
		private string m_family = "";
		private string m_device = "";

		public int w_ConnectToLatest()
		{
			m_fConnected = true;
			return S_OK;
		}

		public void w_Disconnect()
		{
			m_port = null;
			m_fConnected = false;
			try
			{
				if (m_terminator != null && !m_terminator.HasExited)
				{
					m_terminator.Kill();
				}
			}
			catch (InvalidOperationException)
			{
			}
			catch (System.ComponentModel.Win32Exception)
			{
				// It ended between the check and the kill.
			}
			m_terminator = null;
		}

		public string Version()
		{
			return "1.0 (simulated programmer bench)";
		}

		/// <summary>
		/// Starts a watcher process that ends with the client process; killing it is how a client
		/// drops a session that hangs. Returns the watcher's id, never the caller's own.
		/// </summary>
		public int _StartSelfTerminator(int clientProcessId)
		{
			ProcessStartInfo psi = new ProcessStartInfo("/bin/sh",
				"-c \"while kill -0 " + clientProcessId + " 2>/dev/null; do sleep 1; done\"");
			psi.UseShellExecute = false;
			m_terminator = Process.Start(psi);
			return m_terminator.Id;
		}

		#region PORTS
		public int GetPorts(ref string[] ports, ref string error)
		{
			if (!m_fConnected)
			{
				return Fail("Not connected to the programmer server", ref error);
			}
			ports = new string[s_Bench.Length];
			for (int i = 0; i < s_Bench.Length; ++i)
			{
				ports[i] = s_Bench[i].Name;
			}
			return S_OK;
		}

		public int OpenPort(string portName, ref string error)
		{
			Programmer found = Array.Find(s_Bench, p => p.Name == portName);
			if (found == null)
			{
				return Fail("Port " + portName + " is not found", ref error);
			}
			if (m_port != null)
			{
				return Fail("Port " + m_port.Name + " is already open", ref error);
			}
			m_port = found;
			return S_OK;
		}

		public int ClosePort(ref string error)
		{
			if (m_port == null)
			{
				return Fail("No port is open", ref error);
			}
			m_port = null;
			return S_OK;
		}

		public int IsPortOpen(ref int isOpen, ref string error)
		{
			isOpen = (int)(m_port != null ? enumBool.True : enumBool.False);
			return S_OK;
		}

		public int GetProgrammerCapabilities(ref byte[] caps, ref string error)
		{
			if (m_port == null)
			{
				return Fail("No port is open", ref error);
			}
			// byte 1: power caps (0x02 the programmer supplies a settable voltage); byte 5: voltages
			caps = new byte[6];
			caps[1] = 0x02;
			caps[5] = (byte)(enumVoltages.Volt33 | enumVoltages.Volt25 | enumVoltages.Volt18);
			return S_OK;
		}

		public int GetProgrammerVersion(ref string version, ref string error)
		{
			if (m_port == null)
			{
				return Fail("No port is open", ref error);
			}
			version = m_port.Name + " (simulated)";
			return S_OK;
		}

		public int ProgrammerLedState(int led, int state, ref string error)
		{
			if (m_port == null)
			{
				return Fail("No port is open", ref error);
			}
			m_port.Led = state;
			return S_OK;
		}
		#endregion

		#region POWER
		public int SetPowerVoltage(string voltage, ref string error)
		{
			if (m_port == null)
			{
				return Fail("No port is open", ref error);
			}
			int index = Array.IndexOf(new[] { "3.3", "2.5", "1.8" }, voltage);
			if (index < 0)
			{
				return Fail("Voltage " + voltage + " is not supported", ref error);
			}
			m_port.VoltageMV = new[] { 3300, 2500, 1800 }[index];
			return S_OK;
		}

		public int GetPower(ref int power, ref string error)
		{
			if (m_port == null)
			{
				return Fail("No port is open", ref error);
			}
			power = m_port.Powered ? 1 : 0;
			return S_OK;
		}

		public int GetPower1(ref int power, ref int voltage, ref string error)
		{
			if (m_port == null)
			{
				return Fail("No port is open", ref error);
			}
			power = (int)enumPowerStatus.PowerChecked | (m_port.Powered ? (int)enumPowerStatus.PowerIsOn : 0);
			voltage = m_port.Powered ? m_port.VoltageMV : 0;
			return S_OK;
		}

		public int PowerOn(ref string error)
		{
			return SwitchPower(true, ref error);
		}

		public int PowerOff(ref string error)
		{
			return SwitchPower(false, ref error);
		}

		private int SwitchPower(bool on, ref string error)
		{
			if (m_port == null)
			{
				return Fail("No port is open", ref error);
			}
			m_port.Powered = on;
			OnUpdatePowerStatus?.Invoke(on ? 1 : 0);
			return S_OK;
		}
		#endregion

		#region FAMILIES
		/// <summary>
		/// Row 0 holds the family index, row 1 the family file name that GetFamilyInfo takes.
		/// </summary>
		public int GetFamilyList(ref Array families, ref string error)
		{
			families = Array.CreateInstance(typeof(object), 2, 1);
			families.SetValue(0, 0, 0);
			families.SetValue(FamilyFile, 1, 0);
			return S_OK;
		}

		public int GetFamilyInfo(string familyFile, ref CFamilyInfo info, ref string error)
		{
			if (familyFile != FamilyFile)
			{
				return Fail("Family " + familyFile + " is not found", ref error);
			}
			info.sDisplayName = FamilyName;
			return S_OK;
		}

		/// <summary>
		/// Row 0 holds the device names, one per column.
		/// </summary>
		public int GetDeviceList(string family, ref Array devices, ref string error)
		{
			if (family != FamilyName)
			{
				return Fail("Family " + family + " is not found", ref error);
			}
			devices = Array.CreateInstance(typeof(object), 1, s_Devices.Length);
			for (int i = 0; i < s_Devices.Length; ++i)
			{
				devices.SetValue(s_Devices[i], 0, i);
			}
			return S_OK;
		}
		#endregion

		#region PROGRAMMING
		public void lib_SetHexFile(string path)
		{
			m_hexFile = path;
		}

		public void lib_SetAcquireMode(string mode)
		{
			m_acquireMode = mode;
		}

		public void lib_SetVerification(bool verification)
		{
			m_verification = verification;
		}

		public void lib_SetFamily(string family)
		{
			m_family = family;
		}

		public void lib_SetDevice(string device)
		{
			m_device = device;
		}

		// The bench has one protocol and connector, resets by itself and has no chip detection.
		public void lib_SetAutoChipDetection(bool detect)
		{
		}

		public void lib_SetProtocol(enumInterfaces protocol)
		{
		}

		public void lib_SetProtocolConnector(int connector)
		{
		}

		public void lib_SetAutoReset(int autoReset)
		{
		}

		public string lib_GetLastError()
		{
			return m_lastError;
		}

		/// <summary>
		/// Programs the hex file set by lib_SetHexFile into the open programmer's device, row by
		/// row, then verifies it when verification is on.
		/// </summary>
		public int lib_Program()
		{
			Log("Programming of " + m_hexFile + " started");
			if (m_port == null)
			{
				return Fail("No port is open");
			}
			if (string.IsNullOrEmpty(m_hexFile) || !File.Exists(m_hexFile))
			{
				return Fail("Hex file " + m_hexFile + " is not found");
			}
			if (string.IsNullOrEmpty(m_family) || string.IsNullOrEmpty(m_device))
			{
				// no device chosen: the one on the target (the family's first) is taken
				m_family = FamilyName;
				m_device = s_Devices[0];
				OnUpdateChipName?.Invoke(m_family, m_device);
			}
			if (m_family != FamilyName || Array.IndexOf(s_Devices, m_device) < 0)
			{
				return Fail("Device " + m_family + "/" + m_device + " is not supported");
			}

			SortedDictionary<uint, byte> image;
			string parseError;
			if (!ReadIntelHex(m_hexFile, out image, out parseError))
			{
				return Fail(parseError);
			}

			bool powerCycle = m_acquireMode == "Power";
			if (powerCycle)
			{
				SwitchPower(true, ref m_lastError);
			}
			else if (!m_port.Powered)
			{
				return Fail("Target is not powered: Reset mode needs power on the target");
			}
			Log("Device " + m_device + " acquired in " + (powerCycle ? "Power cycle" : "Reset") + " mode");

			m_port.Flash.Clear();
			Log("Erase succeeded");

			List<uint> rows = new List<uint>();
			foreach (uint address in image.Keys)
			{
				uint row = address / RowSize;
				if (rows.Count == 0 || rows[rows.Count - 1] != row)
				{
					rows.Add(row);
				}
			}
			for (int i = 0; i < rows.Count; ++i)
			{
				for (uint a = rows[i] * RowSize; a < (rows[i] + 1) * RowSize; ++a)
				{
					byte value;
					if (image.TryGetValue(a, out value))
					{
						m_port.Flash[a] = value;
					}
				}
				Thread.Sleep(RowWriteMs);
				OnUpdateProgressBar?.Invoke(i + 1, rows.Count);
			}
			Log("Programming of " + rows.Count + " rows succeeded");

			if (m_verification)
			{
				foreach (KeyValuePair<uint, byte> cell in image)
				{
					byte value;
					if (!m_port.Flash.TryGetValue(cell.Key, out value) || value != cell.Value)
					{
						return Fail("Verification failed at 0x" + cell.Key.ToString("X8"));
					}
				}
				Log("Verification succeeded");
			}

			int checksum = 0;
			foreach (byte value in m_port.Flash.Values)
			{
				checksum += value;
			}
			Log("Device checksum 0x" + (checksum & 0xFFFF).ToString("X4"));

			if (powerCycle)
			{
				SwitchPower(false, ref m_lastError);
			}
			Log("Programming finished");
			return S_OK;
		}

		/// <summary>
		/// Reads an Intel hex file (records 00 data, 01 end, 02 segment, 04 linear address).
		/// </summary>
		private static bool ReadIntelHex(string path, out SortedDictionary<uint, byte> image, out string error)
		{
			image = new SortedDictionary<uint, byte>();
			error = "";
			uint baseAddress = 0;
			int lineNo = 0;
			foreach (string raw in File.ReadAllLines(path))
			{
				++lineNo;
				string line = raw.Trim();
				if (line.Length == 0)
				{
					continue;
				}
				byte[] rec;
				if (line[0] != ':' || line.Length < 11 || (line.Length - 1) % 2 != 0 || !TryHex(line.Substring(1), out rec)
					|| rec.Length != rec[0] + 5 || ((rec[3] == 0x02 || rec[3] == 0x04) && rec[0] != 2))
				{
					error = "Hex file line " + lineNo + " is not an Intel hex record";
					return false;
				}
				int sum = 0;
				foreach (byte b in rec)
				{
					sum += b;
				}
				if ((sum & 0xFF) != 0)
				{
					error = "Hex file line " + lineNo + " has a wrong checksum";
					return false;
				}
				uint offset = (uint)(rec[1] << 8 | rec[2]);
				switch (rec[3])
				{
					case 0x00:
						for (int i = 0; i < rec[0]; ++i)
						{
							image[baseAddress + offset + (uint)i] = rec[4 + i];
						}
						break;
					case 0x01:
						return image.Count > 0 || SetError("Hex file holds no data", out error);
					case 0x02:
						baseAddress = (uint)(rec[4] << 8 | rec[5]) << 4;
						break;
					case 0x04:
						baseAddress = (uint)(rec[4] << 8 | rec[5]) << 16;
						break;
				}
			}
			return SetError("Hex file has no end record", out error);
		}

		private static bool SetError(string message, out string error)
		{
			error = message;
			return false;
		}

		private static bool TryHex(string text, out byte[] bytes)
		{
			bytes = new byte[text.Length / 2];
			for (int i = 0; i < bytes.Length; ++i)
			{
				if (!byte.TryParse(text.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out bytes[i]))
				{
					return false;
				}
			}
			return true;
		}
		#endregion

		private void Log(string text)
		{
			OnAppendTextToLog?.Invoke("Program", text, true);
		}

		private int Fail(string message)
		{
			m_lastError = message;
			Log(message);
			return E_FAIL;
		}

		private int Fail(string message, ref string error)
		{
			error = message;
			return E_FAIL;
		}
	}
}
