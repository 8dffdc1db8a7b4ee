namespace PRoC_UI_Programmer
{
	#region USING
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Diagnostics;
	using System.Threading;
	using Microsoft.Win32;
	using System.Reflection;
	using System.Drawing;
	using System.Runtime.InteropServices;
	using PP_ComLib_Wrapper;
	#endregion

	/// <summary>
	/// Description of MainForm.
	/// </summary>
	public class MainForm : Form, IActions, ICache
	{
		#region CONFIGURABLE_PARAMETERS
		//supported families in ths version of programmer
		private static string[] m_SupportedFamilies = { "CYRF89xxx" };
		#endregion

		#region DEFINES
		/// <summary>
		///  This class is used to keep information about device hierarchy.
		/// </summary>
		private class FamilyInfo
		{
			// family name
			public string FamilyName = "";
			// list of devices for this family
			public string[] DeviceName = new string[0];
		}

		/// <summary>
		/// This class is used to keep programming settings, selected by user from GUI.
		/// </summary>
		private class ProgrammingSettings
		{
			// absolute path to hex file
			public string HexFilePath = "";
			// acquire mode : Reset, Power
			public string AcquireMode = "";
			// verification
			public bool Verification = true;
			// in mV
			public string PowerSettings = "";
			// device family
			public string DeviceFamily = "";
			// device name
			public string Device = "";
		}

		// item for status bar with predefined state
		public enum enumStatusBar
		{
			/// <summary>
			/// STATUS_DISABLED corresponds to Busy.IDLE in both SetStatus and GetStatus.
			/// </summary>
			POWERED = 0,
			NOT_POWERED,
			POWER_DISABLED,
			CONNECTED,
			NOT_CONNECTED,
			PASS,
			FAIL,
			BUSY,
			STATUS_DISABLED
		};

		// possible  busy states
		public enum Busy { BUSY, FAIL, PASS, IDLE };

		// possible connection states
		public enum Connection { CONNECTED, NOT_CONNECTED };

		// possible power states
		public enum Power { NOT_POWERED, POWERED, DISABLE };

		// possible state for auto detection state
		public enum AutoDetection { ON, OFF };

		// text edit, i.e. log window states
		public enum TextEdit
		{
			// no text in log window
			NONE = 0, 
			// something is selected in log window
			SELECTED = (0x01), 
			// there are some lines in log window
			TEXT_NOT_EMPTY = (0x02)
		};

		// This is track GUI status, which is periodically polled.
		private struct GUI_Status
		{
			// busy state
			public Busy Busy;
			// connection state
			public Connection Connection;
			// power state
			public Power Power;
			// programmer capabilities
			public byte[] programmerCaps;

			public TextEdit TextEdit;
			/// <summary>
			/// True when the hex file exists on disk, or when the path is not a local one.
			/// </summary>
			public bool fHexFilePresent;

			/// <summary>
			/// Copy content of one GUI_Status to another
			/// </summary>
			/// <param name="dest">copy to here</param>
			public void CopyTo(ref GUI_Status dest)
			{
				dest.Busy = Busy;
				dest.Connection = Connection;
				dest.Power = Power;
				dest.TextEdit = TextEdit;
				dest.fHexFilePresent = this.fHexFilePresent;

				// Copies the bytes rather than the reference. OpenPort later replaces
				// guiStatusNow.programmerCaps, and IsGuiStatusChanged can only see a change in
				// caps if guiStatusPrev keeps its own array. An existing dest array must be at
				// least as long as the source. A null source leaves dest unchanged.
				if (programmerCaps != null)
				{
					if (dest.programmerCaps == null)
					{
						dest.programmerCaps = new byte[programmerCaps.Length];
					}
					for (int i = 0; i < programmerCaps.Length; ++i)
					{
						dest.programmerCaps[i] = programmerCaps[i];
					}
				}
			}
		}

		/// <summary>
		/// Each signature must match the method handed to Invoke with the given argument array.
		/// </summary>
		delegate void AddProgrammerDelegate(string ProgID);
		delegate void RemoveProgrammerDelegate(string ProgID);
		delegate void UpdateProgrammerDelegate();
		delegate void SetLogDelegate(string text);
		delegate void SetPowerStatusDelegate(int power);
		#endregion

		#region MEMBERS
		private const int S_OK = 0;
		private const int E_FAIL = -1;

		// last programmer's error message
		public string m_sLastError;

		// tells if session was started successfully
		private bool fStartedSuccessfully;

		// cached UI settings
		private Cache m_cache;

		// thread executing long operations
		private Thread workingThread;

		// timer polling UI status
		private System.Timers.Timer timerUI;

		// programmer communication object
		private PP_ComLib_WrapperClass pp;

		// id of the self terminator process
		private int m_serverProcessID;

		// copy of programmer's caps
		private byte[] m_programmerCaps = new byte[6];

		// tells if busy state has just finished, this is used to display correctly status
		// if busy state just finished than show if the state was PASS or FAIL depending on 'm_lastOpRes'.
		private bool lastBusyStatus = false;

		// last result of operation : PASS or FAIL
		int m_lastOpRes;

		// UI state in the current iteration
		GUI_Status guiStatusNow = new GUI_Status();

		// UI state in the previous iteration
		GUI_Status guiStatusPrev = new GUI_Status();

		// indicates status of the instantaneous GUI changes
		int m_DocBusy = 0;

		// this is copy of list of programmer detected at previous time
		string[] g_PortList = new string[0];

		// cached files list
		RecentFileList m_RecentHexFileList = new RecentFileList(5);

		// this list contains information about board, per device memory parameters.
		List<FamilyInfo> m_familyList = new List<FamilyInfo>();

		/// <summary>
		/// This variable contains current programming settings
		/// select by user from GUI. 
		/// </summary>
		ProgrammingSettings m_programmingSettings = new ProgrammingSettings();
		#endregion

		/// <summary>
		/// Bevel colours for DrawStatusBarButton: the darker top-left edge and white bottom-right
		/// edge.
		/// </summary>
		private Color colorTL = Color.FromArgb(172, 168, 153);
		private Color colorRB = Color.White;
		Control helpParent = new Control();

		public MainForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}

		bool SUCCEEDED(long hr)
		{
			// HRESULT convention: zero and positive codes succeed, so S_OK (0) passes and E_FAIL
			// (-1) fails.
			return hr >= 0;
		}

		/// <summary>
		/// Allocate all resource necessary to start sessions.
		/// </summary>
		/// <param name="errorMsg">Displays error message in case of error.</param>
		/// <returns>S_OK in case there is no error</returns>
		public int Initialize(out string errorMsg)  // IActions
		{
			errorMsg = "";

			actUpdateProgressBar(0, 100);
			// A fresh GUI_Status holds the first member of each enum: BUSY, CONNECTED,
			// NOT_POWERED. These calls set real start values. The first tick then differs from
			// guiStatusPrev and draws every control.
			SetStatus(enumStatusBar.STATUS_DISABLED);
			SetStatus(enumStatusBar.NOT_CONNECTED);
			SetStatus(enumStatusBar.POWER_DISABLED);

			// Six bytes match m_programmerCaps. SetPowerStatus and GetCurrentStatus read index 1
			// and GetSupportedVoltageSource reads index 5, so the array must exist before the
			// timer starts.
			if (guiStatusNow.programmerCaps == null)
			{
				guiStatusNow.programmerCaps = new byte[6];
			}

			//start communication interface-layer
			int hr = StartProgrammer();
		    // Any negative hr is a failure; pp is usable only past this point.
		    if (!SUCCEEDED(hr)) {
			    errorMsg = "PSoC Programmer COM-object failed to start!\r\nEither the COM-object is not registered or it could not be found on the local machine.\r\nThe Programmer will now quit!\r\nTry to reinstall this software."; 
				return hr;
		    }

			// start session
			fStartedSuccessfully = true;
			UpdateTitle();
			AppendTextToLog("Session Started. PPCOM Version " + pp.Version());

			// it starts working threads, it is executed only once
			CreateWorkingThread();

			// start timer this method is used to updated log
			// create timer here
			timerUI = new System.Timers.Timer();
			timerUI.AutoReset = true;
			// Status is polled every 350 ms. Each idle tick may call IsPortOpened and GetPower1 on
			// the programmer.
			timerUI.Interval = 350;
			timerUI.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_Tick);
			// SynchronizingObject makes Elapsed run on the UI thread, so timer_Tick may touch
			// controls and the caps arrays without Invoke.
			timerUI.SynchronizingObject = this;
			timerUI.Start();

			// The port list must be loaded before Load_UI_Settings, because SetActivePortAtStartUp
			// only reopens a saved port that is already among the combo box items.
			LoadPortList();

			// build database for hierarchy: families, devices
			LoadFamilyDB();
			// Families and devices are filled before Load_UI_Settings, so the saved family and
			// device can be found in the combo boxes.
			actLoadFamilyAndDeviceList();
			Load_UI_Settings();
			return S_OK;
		}
		
		/// <summary>
		/// Release all resources allocated during start of operation.
		/// </summary>
		/// <returns>S_OK in case there is no error</returns>
		public int Finalize()  // IActions
		{
		    if (!fStartedSuccessfully) {
				// There is nothing to release if Initialize failed, so MainForm_FormClosed can
				// call this after a failed start.
				return E_FAIL;
		    }

		    // stop timer if it is on
            // stop operation in case it is still in progress 
		    actAbort();

		    // Stopped before StopProgrammer clears pp, which every tick uses.
		    timerUI.Stop();

		    // this method closes programmer if it is still connected
		    StopProgrammer();

			// Settings come from the cache and the window handle, not from pp, so saving works
			// after the disconnect.
			Save_UI_Settings();

			return S_OK;
		}

		#region ESTABLISH_COMM
		private int StartProgrammer() 
		{
			// Only one instance exists at a time; StopProgrammer clears pp so this can run again.
			if (pp != null) {
				return E_FAIL;
			}

			try {
				pp = new PP_ComLib_Wrapper.PP_ComLib_WrapperClass();

				int hr = pp.w_ConnectToLatest();
		        if (!SUCCEEDED(hr)) {
					return hr;
				}

				// Events are wired only after the connection succeeds. Their handlers check
				// InvokeRequired and marshal to the UI thread themselves.
				pp.OnConnect += Connected;
				pp.OnDisconnect += Disconnected;
				pp.OnAppendTextToLog += Event_AppendTextToLog; 
				pp.OnUpdateChipName += Event_UpdateChipName;
				pp.OnUpdateProgressBar += Event_UpdateProgressBar;
				pp.OnUpdatePowerStatus += Event_PowerStatus;

				// this process kills PSoC Programmer if main UI is closed 
				// it helps to avoid lost sessions of PSoC Programmer
				m_serverProcessID = pp._StartSelfTerminator(Process.GetCurrentProcess().Id);
			} catch (Exception) {
				// Clearing pp lets a later call retry.
				pp = null;
				return E_FAIL;
			}

			return S_OK;
		}

		private void StopProgrammer()
		{
			pp.w_Disconnect();
			pp = null;
		}
		#endregion

		#region UI_SETTINGS
		/// <summary>
		/// Load UI setting from registry.
		/// </summary>
		private void Load_UI_Settings()
		{
			// Load UI parameters from registry
			LoadWindowPlacement();

			// acquire mode
			string acquireMode;
			if (!PersistantData.GetAcquireMode(out acquireMode)) {
				// A missing value gets a default (Reset mode, verification off). The value is
				// written back, so the registry holds it from now on.
				acquireMode = "Reset";	
			}
			PersistantData.SetAcquireMode(acquireMode);
			actSetAcquireMode(acquireMode);

			// verification
			int verification;
			if (!PersistantData.GetVerification(out verification)) {
				verification = 0;
			}
			PersistantData.SetVerification(verification);
			actSetVerification(verification == 0 ? false : true);

			// files path
			List<string> HexFileList;

			bool fSucceed = PersistantData.GetRecentHexFileList( out HexFileList );
			if ( fSucceed == true )
			CacheHexFileList( HexFileList );	
			
			// hex file
			string hexFile = "";
			PersistantData.GetHexFileName(out hexFile);
			actSetHexFile(hexFile);

			// port selection
			PersistantData.GetSelectedPort(out hexFile);
			// hexFile is reused for the port, family and device strings.
			CacheSelectedPort(hexFile);
			
			PersistantData.GetActivePort(out hexFile);
			CacheActivePort (hexFile);
			
			// Both cached port names must be set before this call, which reads them.
			SetActivePortAtStartUp();

			// device family
			PersistantData.GetFamilyName(out hexFile);
			// Family goes before device, because changing the family reloads the device list that
			// the device name is looked up in.
			actSetActiveFamily(hexFile);

			// device name
			PersistantData.GetDeviceName(out hexFile);
			actSetActiveDevice(hexFile);

			// power settings
			if (!PersistantData.GetVoltage(out verification)) {
		    	verification = 0;
			}
			// The stored integer is the enumVoltages value cached by actSetVoltageSource. This
			// call also sends the voltage to the programmer.
			actSetVoltageSource((PP_ComLib_Wrapper.enumVoltages)verification);
		}

		/// <summary>
		/// Store UI setting to registry.
		/// </summary>
		private void Save_UI_Settings()
		{
			// window plcaement
			SaveWindowPlacement();

			// acquire mode
			string acquireMode = "";
			acquireMode = GetAcquireMode();
			PersistantData.SetAcquireMode(acquireMode);
			
			// verification
			int verification = 0;
			verification = GetVerification();
			PersistantData.SetVerification(verification);
			
			// The voltage is stored as the integer value of enumVoltages, which Load_UI_Settings
			// casts back.
			verification = GetVoltage();
			PersistantData.SetVoltage(verification);

			// device family
			PersistantData.SetFamilyName(GetFamilyName());

			// device name
			PersistantData.SetDeviceName(GetDeviceName());

			PersistantData.SetSelectedPort(GetSelectedPort());
			PersistantData.SetActivePort(GetActivePort());

			// hex file
			PersistantData.SetHexFileName(GetHexFile());
			
			// recent files
			PersistantData.SetRecentHexFileList(GetHexFileList());
		}

		/// <summary>
		/// Change title of form. This function is used to show assembly version.
		/// </summary>
		private void UpdateTitle() 
		{
			Version ver = Assembly.GetEntryAssembly().GetName().Version;
			// Shows all four parts of the entry assembly version, for example 1.2.3.4.
			Text = "PRoC-UI Programmer " + ver.Major + "." + ver.Minor +"." + ver.Build + "." + ver.Revision;
		}

		/// <summary>
		/// This function reads the list of programmers controlled by programmer and
        /// set it to combo box.
        /// </summary>
		private void LoadPortList() 
		{
			string[] portList = GetPortList();
			for (int i = 0; i < portList.Length; ++i) {
				AddProgrammerToList(portList[i]);
			}
			// This snapshot is the baseline for UpdatePortList_Synced.
			g_PortList = portList;

			// cbPorts is a DropDownList, so assigning Text selects a matching item or leaves
			// SelectedIndex at -1; hence the fallback to the first port. A selection change fires
			// cbPorts_SelectedIndexChanged, which caches the chosen port.
			cbPorts.Text = GetSelectedPort();
			if (cbPorts.SelectedIndex == -1 && cbPorts.Items.Count > 0) {
				cbPorts.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// This function create families and devices database. 
		/// It is needed to populate families combo box and devices combo box.
		/// </summary>
		private void LoadFamilyDB()
		{
			// in the current version families are hardcoded, but it is possible 
			// to query it from PSoC Programmer. 
			for (int i = 0; i < m_SupportedFamilies.Length; ++i) {
				// this is needed to ignore devices which use
				// similar naming convention but are not supported yet.
				if (!IsFamilyFoundInPPCOM(m_SupportedFamilies[i])) {
					// A family missing from the library's list gets no FamilyInfo entry.
					continue;
				}

				m_familyList.Add(new FamilyInfo());
				m_familyList[m_familyList.Count - 1].FamilyName = m_SupportedFamilies[i];

				// query list of devices for this family.
				System.Array devList = null;
				string family = m_familyList[i].FamilyName;
				// devList is two-dimensional, with row 0 holding the device names, one per column.
				pp.GetDeviceList(family, ref devList, ref m_sLastError);

				if (devList != null) {
					// this loop puts all devices in the current family to database
					for (int dev = devList.GetLowerBound(1); dev < devList.GetLength(1); ++dev) {
						// populate family's name
						string devName = devList.GetValue(0, dev).ToString();
						// The array grows by one for each device, keeping the library's order.
						Array.Resize(ref m_familyList[i].DeviceName, m_familyList[i].DeviceName.Length + 1);
						m_familyList[i].DeviceName[m_familyList[i].DeviceName.Length - 1] = devName;
					}
				}
			}
		}

		/// <summary>
		/// This function collects information about connected programmers and returns
        /// their names in an array. It filters out other devices which are not MiniProg3 programmers.
        /// </summary>
		/// <returns>list of programmers names</returns>
		private string[] GetPortList()
		{
			string[] portList = null;
			// two step initialization if an error would not occur
			string[] presentPortList = new string[0];

			int hr = pp.GetPorts(ref portList, ref m_sLastError);
			if (SUCCEEDED(hr)) {
				presentPortList = portList;
		
				// Filter devices which detected by PSoC Programmer since
				// PRoC also uses similar naming conventions.
				List<string> temp = new List<string>();
				for (int i = 0; i < presentPortList.Length; ++i)
				{
					// this function filters non supported device (by this programmer)
					if(IsProgrammerMiniProg3(presentPortList[i]))
					{
						temp.Add(presentPortList[i]);
					}
				}

				// update list content
				presentPortList = new string[temp.Count];
				temp.CopyTo(presentPortList);
			}

			// Never returns null. A failed query gives an empty array, and only names that pass
			// IsProgrammerMiniProg3 are kept.
			return presentPortList;
		}

		/// <summary>
		/// This function is used to select port at start up.
		/// If there is saved port in registry than this port will be selected, 
		/// otherwise just previously selected port will be selected.
		/// </summary>
		public int SetActivePortAtStartUp()
		{
			// A saved active port that is present gets opened. Otherwise the saved selected port
			// is only selected, not opened.
			string port = GetActivePort();
			if (IsPortInPortsList(port))
			{
			    int hr = actSetActivePort(port);
				return hr;
			}

			port = GetSelectedPort();
			if (IsPortInPortsList(port)){
				actSelectPort(port);
			}

			return S_OK;
		}
		
		/// <summary>
		/// Save window positions like sizes and maximization here
		/// </summary>
		private void SaveWindowPlacement()
		{
			// Save main window placement into registry
			Win32.WINDOWPLACEMENT wp = new Win32.WINDOWPLACEMENT();
			// The Win32 call requires length to hold the structure size.
			wp.length = Marshal.SizeOf(wp);
			Win32.GetWindowPlacement(Handle, ref wp);

			// normalPosition is the restored-size rectangle, so a maximized window still saves the
			// size it returns to.
			PersistantData.SetTop(wp.normalPosition.Top);
			PersistantData.SetLeft(wp.normalPosition.Left);
			PersistantData.SetBottom(wp.normalPosition.Bottom);
			PersistantData.SetRight(wp.normalPosition.Right);
			// The stored value is the show command that LoadWindowPlacement passes back to
			// SetWindowPlacement: 3 reopens maximized, 1 reopens normal.
			if (wp.flags == 2)
			{
				// SW_SHOWMAXIMIZED
				PersistantData.SetMaximized(3);
			}
			else
			{
				// SW_SHOWNORMAL
				PersistantData.SetMaximized(1);
			}
		}

		/// <summary>
		/// Restore last window position
		/// </summary>
		private void LoadWindowPlacement()
		{
			// Load main window placement from registry.
			Win32.WINDOWPLACEMENT wp = new Win32.WINDOWPLACEMENT();
			wp.length = Marshal.SizeOf(wp);
			// The current placement is read first, so fields that are not stored keep valid
			// values.
			Win32.GetWindowPlacement(Handle, ref wp);

			bool fOk = PersistantData.GetTop(out wp.normalPosition.Top);
			// If any stored value is missing, the window keeps its current placement.
			if (!fOk) return;

			fOk = PersistantData.GetLeft(out wp.normalPosition.Left);
			if (!fOk) return;

			fOk = PersistantData.GetBottom(out wp.normalPosition.Bottom);
			if (!fOk) return;

			fOk = PersistantData.GetRight(out wp.normalPosition.Right);
			if (!fOk) return;

			fOk = PersistantData.GetMaximized(out wp.showCmd);
			if (!fOk) return;

			// Restore the window
			wp.length = Marshal.SizeOf(typeof(Win32.WINDOWPLACEMENT));
			Win32.SetWindowPlacement(Handle, ref wp);
		}
		#endregion

		private void CreateWorkingThread()
		{
			workingThread = new Thread(ExecuteOperation);
			// Background threads do not keep the process alive after the form closes.
			workingThread.IsBackground = true;
		}

		private void ConfigureLibrary(ProgrammingSettings guiSettings)
		{
			// Every setting comes from the snapshot taken by GetGuiSettings. The voltage is not
			// set here; actSetVoltageSource sends it when it is chosen.
			pp.lib_SetHexFile(guiSettings.HexFilePath);
			pp.lib_SetAcquireMode(guiSettings.AcquireMode);
			pp.lib_SetVerification(guiSettings.Verification);
			// auto detection is not used in this GUI version
			pp.lib_SetAutoChipDetection(false);
			// only one to be used due to limitation
			pp.lib_SetProtocol(enumInterfaces.SWD);
			// this is not important knob in this version
			// it is needed due to limitation of the library
			pp.lib_SetProtocolConnector(0);
			pp.lib_SetFamily(guiSettings.DeviceFamily);
			pp.lib_SetDevice(guiSettings.Device);
			pp.lib_SetAutoReset(1);
		}

		/// <summary>
		/// This function is used to execute the following operations: 
		/// Program, 
		/// Read (not available in this version, so FALSE is returned immediately)
		/// </summary>
		/// <param name="whatOp"></param>
		private void ExecuteOperation(object whatOp)
		{
			// this is data come from the GUI via main thread
			ProgrammingSettings guiSettings = whatOp as ProgrammingSettings;
			// Runs on the worker thread. m_lastOpRes and m_sLastError are read by the UI timer
			// only after IsAlive turns false; GetCurrentStatus uses them to show PASS or FAIL.
			ConfigureLibrary(guiSettings);

			// perform program of device
			m_lastOpRes = pp.lib_Program();		
			if(!SUCCEEDED(m_lastOpRes)) {
		        m_sLastError = pp.lib_GetLastError();
		    } else {
		        m_sLastError = "No Error";
		    }
		}
		#region EVENT_HANDLERS
		/// <summary>
		/// Append Logs in GUI here.
		/// </summary>
		/// <param name="action"></param>
		/// <param name="result"></param>
		/// <param name="showTime"></param>
		private void Event_AppendTextToLog(string action, string result, bool showTime)
		{
			if (InvokeRequired)
			{
				PP_ComLib_WrapperClass.SetLogDelegate d = new PP_ComLib_WrapperClass.SetLogDelegate(this.Synced_AppendTextToLog);
				// Invoke is synchronous: the library's calling thread waits until the UI thread
				// has handled the call.
				this.Invoke(d, new object[] { action, result, showTime });
			}
			else
			{
				Synced_AppendTextToLog(action, result, showTime);
			}
		}

		private void Event_UpdateChipName(string family, string device)
		{
			if (InvokeRequired)
			{
				PP_ComLib_WrapperClass.SetDetectedChipName d = new PP_ComLib_WrapperClass.SetDetectedChipName(this.Synced_UpdateChipName);
				this.Invoke(d, new object[] { family, device });
			}
			else
			{
				Synced_UpdateChipName(family, device);
			}
		}

		private void Event_UpdateProgressBar(int value, int max)
		{
			if (InvokeRequired)
			{
				PP_ComLib_WrapperClass.SetProgressBarDelegate d = new PP_ComLib_WrapperClass.SetProgressBarDelegate(this.Synced_UpdateProgressBar);
				this.Invoke(d, new object[] { value, max });
			}
			else
			{
				Synced_UpdateProgressBar(value, max);
			}
		}

		private void Event_PowerStatus(int value)
		{
			if (InvokeRequired)
			{
				PP_ComLib_WrapperClass.SetPowerStatus d = new PP_ComLib_WrapperClass.SetPowerStatus(this.Synced_PowerStatus);
				this.Invoke(d, new object[] { value });
			}
			else
			{
				Synced_PowerStatus(value);
			}
		}

		private void Synced_AppendTextToLog(string action, string result, bool showTime)
		{
			AppendTextToLog(result);
		}

		private void Synced_UpdateChipName(string family, string device)
		{ 
		}

		/// <summary>
		/// Here the main dialog is notified about progress bar changes.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="max"></param>
		private void Synced_UpdateProgressBar(int value, int max)
		{
			// Maximum is set before Value, because ProgressBar throws ArgumentOutOfRangeException
			// for a Value above Maximum. For example, 150 of a new maximum of 200 would fail
			// against an old maximum of 100.
			tsProgressBar.Maximum = max;
			tsProgressBar.Value = value;
		}

		private void Synced_PowerStatus(int power)
		{
			UpdatePowerStatus(power);
		}
		#endregion

		#region Dialogs_Test
		void SetPowerStatus(int power)
		{
			// bit 0x02 of the power caps: programmer can set voltage
			if ((guiStatusNow.programmerCaps[1] & 0x02) != 0)
			{
				if (power != 0)
				{
					SetStatus(enumStatusBar.POWERED);
				}
				else
				{
					SetStatus(enumStatusBar.NOT_POWERED);
				}
			}
			else
			{
				SetStatus(enumStatusBar.POWER_DISABLED);
			}
		}

		void UpdatePowerStatus(int power)
		{
			if (InvokeRequired)
			{
				SetPowerStatusDelegate d = new SetPowerStatusDelegate(this.SetPowerStatus);
				this.Invoke(d, new object[] { power });
			}
			else
			{
				SetPowerStatus(power);
			}
		}

		/// <summary>
		/// This function test if programmer is MiniProg3 or not. 
		/// It is used to filter only meaningful programmers from the list.
		/// </summary>
		/// <param name="deviceName"></param>
		/// <returns></returns>
		bool IsProgrammerMiniProg3(string deviceName)
		{
			// Case-sensitive prefix test: MiniProg3/1234 passes, but miniprog3/1234 and other
			// adapters do not. GetPortList, Connected and Disconnected all use it, so the combo
			// box only holds matching names.
			if(deviceName.StartsWith("MiniProg3")) {
				return true;
			} else {
				return false;
			}
		}

		// This function adds detected programmer.
		void Connected(string deviceName)
		{
			if(!IsProgrammerMiniProg3(deviceName)) {
				return;
			}

			AddProgrammer(deviceName);
		}

		// This function removes detected programmer.
		void Disconnected(string deviceName)
		{
			if(!IsProgrammerMiniProg3(deviceName)) {
				return;
			}

			RemoveProgrammer(deviceName);
		}

		#region CHANGE_LIST_ITEMS_LIST
		// This function adds item to combo box
		void AddProgrammerToList(string ProgID)
		{
			cbPorts.Items.Add(ProgID);
			// With nothing selected, the new port becomes the shown selection; an existing
			// selection is left alone.
			if (cbPorts.SelectedIndex == -1) 
			{
				cbPorts.Text = ProgID;
			}
		}

		// Insert programmer to combo box in a synchronized manner.
		void AddProgrammer(string ProgID)
		{
			if (InvokeRequired)
			{
				AddProgrammerDelegate d = new AddProgrammerDelegate(AddProgrammerToList);
				Invoke(d, new object[] { ProgID });
			}
			else
			{
				AddProgrammerToList(ProgID);
			}
		}

		void RemoveProgrammerFromList(string ProgID)
		{
			cbPorts.Items.Remove(ProgID);
		}

		// Remove programmer from combo box in a synchronized manner.
		void RemoveProgrammer(string ProgID)
		{
			if (InvokeRequired)
			{
				RemoveProgrammerDelegate d = new RemoveProgrammerDelegate(this.RemoveProgrammerFromList);
				Invoke(d, new object[] { ProgID });
			}
			else
			{
				RemoveProgrammerFromList(ProgID);
			}
		}
		#endregion

		#region LOG
		/// <summary>
		/// This function appends content of log window in a synchronized manner.
		/// </summary>
		/// <param name="text">Text to be inserted.</param>
		public void AppendTextToLog(string text)
		{
			if (InvokeRequired)
			{
				SetLogDelegate d = new SetLogDelegate(this.SetLogData);
				Invoke(d, new object[] { text });
			}
			else
			{
				SetLogData(text);
			}
		}

		/// <summary>
		/// This function append log text to log window in a unsynchronized manner.
		/// </summary>
		private void SetLogData(string text)
		{
			// Newest entries go to row 0, so the log reads from latest at the top to oldest at the
			// bottom.
			dgvLog.Rows.Insert(0, text);
		}
		#endregion

		/// <summary>
		/// Do some blink to and return back to the original state.
		/// </summary>
		private void IdentifyProgrammer()
		{
			// Blue, green, blue, green at 150 ms each, then off: about 600 ms during which the
			// calling thread is blocked.
			pp.ProgrammerLedState(-1, (int)enumLedStatus.Blue, ref m_sLastError);
			Thread.Sleep(150);
			pp.ProgrammerLedState(-1, (int)enumLedStatus.Green, ref m_sLastError);
			Thread.Sleep(150);
			pp.ProgrammerLedState(-1, (int)enumLedStatus.Blue, ref m_sLastError);
			Thread.Sleep(150);
			pp.ProgrammerLedState(-1, (int)enumLedStatus.Green, ref m_sLastError);
			Thread.Sleep(150);

			pp.ProgrammerLedState(-1, (int)enumLedStatus.LedOff, ref m_sLastError);
		}

		/// <summary>
		/// This function opens programmer clients port.
		/// </summary>
		/// <param name="portName"></param>
		/// <returns></returns>
		private int OpenPort(string portName)
		{
			int hr;

			// make sure port name is valid
			if (IsPortOpened()) 
			{
				// if it is trying to open the programmer, which
				// is already opened than just return
				if (GetActivePort() == portName) {
					// Reopening the same port does nothing and keeps the capabilities read
					// earlier.
					return S_OK;
				}

				// it is really strange that programmer actually 
				// should not be closed in this case. But, there is
				// a limitation in the programmer's firmware, which
				// does not allow client to open another port if there
				// is already opened one.
				hr = pp.ClosePort(ref m_sLastError);
		        if (!SUCCEEDED(hr)) {
		            AppendTextToLog(m_sLastError);
				    return E_FAIL;
		        }
			}

			// open port by its name
			this.Cursor = Cursors.WaitCursor;
			// DoEvents lets the wait cursor appear before the blocking OpenPort call. Queued UI
			// events and timer ticks can also run here.
			Application.DoEvents();
			hr = pp.OpenPort(portName, ref m_sLastError);
			this.Cursor = Cursors.Arrow;
			if (!SUCCEEDED(hr)) {
				// The failure is not logged here; actSetActivePort logs m_sLastError.
				return E_FAIL;
			}

			byte[] puCaps = null;
			if (IsPortOpened())
			{
				hr = pp.GetProgrammerCapabilities(ref puCaps, ref m_sLastError);
				if (SUCCEEDED(hr))
				{
					// m_programmerCaps and guiStatusNow.programmerCaps now share this array, while
					// guiStatusPrev keeps its own copy, so the next tick sees any difference.
					// Readers index up to 5, so six bytes are expected.
					m_programmerCaps = puCaps;
					guiStatusNow.programmerCaps = m_programmerCaps;
					return S_OK;
				}
			}

			// Reached after a failed caps query, or when the port reports closed after opening. In
			// both cases the old caps stay in place.
			return hr;
		}

		private void LoadDeviceList(string family)
		{
			System.Array listOfDevices = null;
			string[] devicesList;

			int hr = pp.GetDeviceList(family, ref listOfDevices, ref m_sLastError);
			if (SUCCEEDED(hr)) {
				System.Array loop = listOfDevices;
				devicesList = new string[loop.GetLength(1)];
				for (int dev = loop.GetLowerBound(1); dev < loop.GetLength(1); ++dev) 
				{
					devicesList[dev] = loop.GetValue(0, dev).ToString();
				}
			} else {
				listOfDevices = null;
				devicesList = new string[0];
			}

			actLoadDeviceList(devicesList);
		}

		/// <summary>
		/// This function load list of devices which belong to the selected family. 
		/// It gets list information from database.
		/// </summary>
		/// <param name="name">Name of the device family.</param>
		public void LoadDevicesNamesByFamilyName(string name)
		{
			cbDevices.Items.Clear();
			bool fResult = false;

			// The devices follow the family shown in cbFamilies, not the name argument, so callers
			// select the family first. A family not in m_familyList leaves the device box empty.
			string tName = cbFamilies.Text;
			for (int i = 0; i < m_familyList.Count; ++i) {
			    if (m_familyList[i].FamilyName == tName) {
					actLoadDeviceList(m_familyList[i].DeviceName);
					fResult = true;
					break;
			    }
				if (fResult) {
					break;
				}
			}
		}

		/// <summary>
		/// This function check if family is supported by PPCOM. 
		/// It filters some level of flashing devices as CY7C60XXXX,
		/// which are using similar family name CY8C21XXX.
		/// </summary>
		/// <param name="name">Name of the family.</param>
		/// <returns>Returns true if family is supported.</returns>
		private bool IsFamilyFoundInPPCOM(string name)
		{
			System.Array families = null;
			int hr = pp.GetFamilyList(ref families, ref m_sLastError);
			// A failed list query hides every family.
			if (!SUCCEEDED(hr)) {
				return false;
		    }

			CFamilyInfo info = default(CFamilyInfo);
			for (int i = families.GetLowerBound(1); i < families.GetLength(1); ++i) 
			{
				// Row 1 of the family list holds the name passed to GetFamilyInfo. The match is
				// made on the display name it returns, compared exactly.
				string fileName = families.GetValue(1, i).ToString();
				hr = pp.GetFamilyInfo(fileName, ref info, ref m_sLastError);
				// An entry whose info cannot be read is skipped.
				if (SUCCEEDED(hr)) {
					if (name == info.sDisplayName) {
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// This function test if port is in the list
		/// </summary>
		/// <param name="portName"></param>
		/// <returns></returns>
		private bool IsPortInPortsList(string portName)
		{
			for (int i = 0; i < cbPorts.Items.Count; ++i)
			{
				// Unlike actSelectPort, this is an exact, case-sensitive match.
				if (cbPorts.Items[i].ToString() == portName)
				{
					return true;
				}
			}
			return false;
		}

		#region USEFUL_FUNCTIONS
		/// <summary>
		/// This function keep time pace
		/// </summary>
		/// <returns></returns>
		private string GetTime()
		{
			return DateTime.Now.ToShortTimeString();
		}

		/// <summary>
		/// This method returns supported power source by programmer.
		/// </summary>
		private PP_ComLib_Wrapper.enumVoltages GetSupportedVoltageSource(PP_ComLib_Wrapper.enumVoltages source)
		{
			// Byte 5 of the caps is tested as a bit mask with the enumVoltages value itself. A
			// supported request is returned as is. Otherwise the first supported level of 3.3, 2.5
			// and 1.8 V wins, and a programmer offering only a custom level gets 1.8 V. Example: a
			// 3.3 V request on a programmer with only the 2.5 V bit set returns Volt25.
			if ((m_programmerCaps[5] & (byte)source) != 0)
			{
				return source;
			}

            if ((m_programmerCaps[5] & (byte)PP_ComLib_Wrapper.enumVoltages.Volt33) != 0)
            {
                return PP_ComLib_Wrapper.enumVoltages.Volt33;
            }
            else if ((m_programmerCaps[5] & (byte)PP_ComLib_Wrapper.enumVoltages.Volt25) != 0)
            {
                return PP_ComLib_Wrapper.enumVoltages.Volt25;
            }
            else if ((m_programmerCaps[5] & (byte)PP_ComLib_Wrapper.enumVoltages.Volt18) != 0)
            {
                return PP_ComLib_Wrapper.enumVoltages.Volt18;
            }
            else if ((m_programmerCaps[5] & (byte)PP_ComLib_Wrapper.enumVoltages.CustomVoltage) != 0)
            {
                return PP_ComLib_Wrapper.enumVoltages.Volt18;
            }
            else
            {
                return PP_ComLib_Wrapper.enumVoltages.NotSupported;
			}
		}

		/// <summary>
		/// This function is used to translate selected power voltage level from
        /// GUI into C enum type.
        /// </summary>
        /// <returns>Selected power level</returns>
		private PP_ComLib_Wrapper.enumVoltages GetVoltageSourceByIndex()
		{
			PP_ComLib_Wrapper.enumVoltages source = PP_ComLib_Wrapper.enumVoltages.Volt33;
			// Index order matches the cbVoltage items 3.3 V, 2.5 V, 1.8 V and the indexes
			// actSetVoltageSource assigns. No selection (-1) falls back to 3.3 V.
			switch (cbVoltage.SelectedIndex)
			{
				case 0:
					source = PP_ComLib_Wrapper.enumVoltages.Volt33;
					break;
				case 1:
					source = PP_ComLib_Wrapper.enumVoltages.Volt25;
					break;
				case 2:
					source = PP_ComLib_Wrapper.enumVoltages.Volt18;
					break;
				default:
					source = PP_ComLib_Wrapper.enumVoltages.Volt33;
			        break;
			}
			
			return source;
		}

		/// <summary>
		/// This function transfers programming settings to this class private variables.
		/// </summary>
		/// <param name="m_guiSettings">this is output data</param>
		private void GetGuiSettings(out ProgrammingSettings m_guiSettings)
		{
			m_guiSettings = new ProgrammingSettings();
			m_guiSettings.HexFilePath = GetHexFile();
			m_guiSettings.AcquireMode = GetAcquireMode();
			m_guiSettings.Verification = GetVerification() == 0 ? false : true;

			// Anything other than the three known levels is recorded as 3.3.
			PP_ComLib_Wrapper.enumVoltages volt = (PP_ComLib_Wrapper.enumVoltages)GetVoltage();
			if(volt == PP_ComLib_Wrapper.enumVoltages.Volt33) 
			{
				m_guiSettings.PowerSettings = "3.3";
			} 
			else if (volt == PP_ComLib_Wrapper.enumVoltages.Volt25) 
			{
				m_guiSettings.PowerSettings = "2.5";
			} 
			else if (volt == PP_ComLib_Wrapper.enumVoltages.Volt18) 
			{
				m_guiSettings.PowerSettings = "1.8";
			} 
			else 
			{
		    	m_guiSettings.PowerSettings = "3.3";
			}

			m_guiSettings.DeviceFamily = GetFamilyName();
			m_guiSettings.Device = GetDeviceName();
		}

		private void UpdatePortList() 
		{
			if (InvokeRequired) 
			{
				UpdateProgrammerDelegate d = new UpdateProgrammerDelegate(this.UpdatePortList_Synced);
				Invoke(d, new object[] { });
			} 
			else 
			{
				UpdatePortList_Synced();
			}
		}

		private void UpdatePortList_Synced() 
		{
			// Diffs the fresh list against the snapshot in g_PortList instead of rebuilding the
			// combo box, so a port present in both keeps its selection. For old {A, B} and new {B,
			// C}, A is removed and C is added.
			string[] detectedPortList = GetPortList();

			System.Collections.Generic.List<string> newDeviceList = new System.Collections.Generic.List<string>();
			System.Collections.Generic.List<string> removedDeviceList = new System.Collections.Generic.List<string>();

			// find new devices here
			for (int i = 0; i < detectedPortList.Length; ++i)
			{
				string port = detectedPortList[i];
				bool fIsNew = true;
				for (int j = 0; j < g_PortList.Length; ++j)
				{
					if (port == g_PortList[j])
					{
						fIsNew = false;
						break;
					}
				}
				if (fIsNew)
				{
					newDeviceList.Add(port);
				}
			}

			// find removed devices here
			for (int i = 0; i < g_PortList.Length; ++i)
			{
				string port = g_PortList[i];
				bool fIsRemoved = true;
				for (int j = 0; j < detectedPortList.Length; ++j)
				{
					if (port == detectedPortList[j])
					{
						fIsRemoved = false;
						break;
					}
				}

				if (fIsRemoved)
				{
					removedDeviceList.Add(port);
				}
			}

			// The snapshot is replaced before the combo box changes, so the next diff starts from
			// this list.
			g_PortList = detectedPortList;

			foreach (string deletedPort in removedDeviceList)
			{
				RemoveProgrammerFromList(deletedPort);
			}

			foreach (string newPort in newDeviceList)
			{
				AddProgrammerToList(newPort);
			}
		}

		#endregion
		#endregion

		#region DIALOG_UI_EVENTS
		void MainForm_Load(object sender, EventArgs e)
		{

			string errorMsg;
			int hr = Initialize(out errorMsg);
			if (!SUCCEEDED(hr))
			{
				MessageBox.Show(errorMsg, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Application.Exit();
				return;
			}

		}

		void MainForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			Finalize();
		}

		/// <summary>
		/// This callback is used to handle 'rbReset' event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void rbReset_CheckedChanged(object sender, EventArgs e)
		{
			// Changes made by act* methods run inside DocCapture. Skipping them here keeps
			// programmatic selections from calling back into act* methods.
			if (DocBusy()) 
			{
				return;
			}
			actSetAcquireMode("Reset");
		}

		/// <summary>
		/// This callback is used to handle 'rbPowerCycle' event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void rbPowerCycle_CheckedChanged(object sender, EventArgs e)
		{
			if (DocBusy()) 
			{
				return;
			}
			actSetAcquireMode("Power");
		}

		/// <summary>
		/// This callback is used to handle 'rbOn' event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void rbOn_CheckedChanged(object sender, EventArgs e)
		{
			if (DocBusy()) 
			{
				return;
			}
			actSetVerification(true);
		}

		/// <summary>
		/// This callback is used to handle 'rbOff' event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void rbOff_CheckedChanged(object sender, EventArgs e)
		{
			if (DocBusy()) 
			{
				return;
			}
			actSetVerification(false);
		}

		/// <summary>
		/// This callback is used to handle 'cbVoltage' event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void cbVoltage_TextChanged(object sender, EventArgs e)
		{
			if (DocBusy()) 
			{
				return;
			}
			actSetVoltageSource(GetVoltageSourceByIndex());
		}

		/// <summary>
		/// This callback is used to handle 'cbDevices' event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void cbDevices_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (DocBusy()) 
			{
				return;
			}
			actSetActiveDevice(cbDevices.Text);
		}

		/// <summary>
		/// This callback is used to handle 'cbFamilies' event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void cbFamilies_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (DocBusy()) 
			{
				return;
			}
			actSetActiveFamily(cbFamilies.Text);
		}

		/// <summary>
		/// This callback is used to handle 'cbPorts' event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void cbPorts_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (DocBusy()) 
			{
				return;
			}
			actSelectPort(cbPorts.Text);
		}

		/// <summary>
		/// This callback is used to handle 'bConnect' event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void bConnect_Click(object sender, EventArgs e)
		{
			// One button both connects and disconnects, depending on the programmer's current port
			// state.
			if (!IsPortOpened())
			{
				actSetActivePort(cbPorts.Text);
			}
			else
			{
				actClosePort();
			}
		}

		/// <summary>
		/// This callback is used to handle 'bOpenFile' event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void bOpenFile_Click(object sender, EventArgs e)
		{
		    if (ofdOpenFile.ShowDialog() == DialogResult.OK) {
				tbHexFile.Text = ofdOpenFile.FileName;
				actSetHexFile(tbHexFile.Text);
		    }		
		}

		/// <summary>
		/// This callback is used to handle 'bPower' event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void bPower_Click(object sender, EventArgs e)
		{
			actTogglePower();
		}

		/// <summary>
		/// This callback is used to handle 'bProgram' event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void bProgram_Click(object sender, EventArgs e)
		{
			actProgram();
		}

		/// <summary>
		/// This callback is used to handle 'tsmClear' event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void tsmClear_Click(object sender, EventArgs e)
		{
			actClear();
		}

		/// <summary>
		/// This callback is used to handle 'tsmCopy' event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void tsmCopy_Click(object sender, EventArgs e)
		{
			actCopy();
		}

		/// <summary>
		/// This callback is used to handle 'F1' event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void MainForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
			{
				actHelp();
			}
		}

		/// <summary>
		/// This callback is used to handle 'mi_RecentHexFile' event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void mi_RecentHexFile_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
			// Tag holds the full path set in actRecentFileList; Text holds only the shortened one.
			string fileName = menuItem.Tag.ToString();
			actSetHexFile(fileName);
		}
		#endregion

		#region DISPOSE
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region WINDOWS_FORMS_DESIGNER
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel tsStatus;
		private System.Windows.Forms.ToolStripStatusLabel tsPower;
		private System.Windows.Forms.ToolStripStatusLabel tsConnected;
		private System.Windows.Forms.ToolStripStatusLabel tsHelpHint;
		private System.Windows.Forms.Label lHexPath;
		private System.Windows.Forms.GroupBox gbSettings;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Label lPortSelection;
		private System.Windows.Forms.RadioButton rbPowerCycle;
		private System.Windows.Forms.RadioButton rbReset;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lPowerSettings;
		private System.Windows.Forms.ComboBox cbPorts;
		private System.Windows.Forms.RadioButton rbOff;
		private System.Windows.Forms.RadioButton rbOn;
		private System.Windows.Forms.ImageList ilConnect;
		private System.Windows.Forms.Button bConnect;
		private System.Windows.Forms.ComboBox cbVoltage;
		private System.Windows.Forms.Button bPower;
		private System.Windows.Forms.ImageList ilPower;
		private System.Windows.Forms.Button bProgram;
		private System.Windows.Forms.ProgressBar pbProgramming;
		private System.Windows.Forms.ImageList ilProgram;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox cbDevices;
		private System.Windows.Forms.ComboBox cbFamilies;
		private System.Windows.Forms.Label lDevice;
		private System.Windows.Forms.Label lFamily;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.GroupBox groupBox2;
		private UserControls.SplitButton bOpenFile;
		private System.Windows.Forms.ContextMenuStrip cmsResHexFile;
		private System.Windows.Forms.ToolStripMenuItem chexfilesexamplehexToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ctempfilehexToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem dtexthexToolStripMenuItem;
		private System.Windows.Forms.OpenFileDialog ofdOpenFile;
		private System.Windows.Forms.ContextMenuStrip cmsPopupMenu;
		private System.Windows.Forms.ToolStripMenuItem tsmCopy;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem tsmClear;
		private System.Windows.Forms.ToolStripProgressBar tsProgressBar;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		private System.Windows.Forms.Label lAcquireMode;
		private System.Windows.Forms.DataGridView dgvLog;
		private System.Windows.Forms.ToolTip toolTipHexFile;
		private System.Windows.Forms.TextBox tbHexFile;
		private System.Windows.Forms.DataGridViewTextBoxColumn ProgLog;

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.tsHelpHint = new System.Windows.Forms.ToolStripStatusLabel();
			this.tsProgressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.tsStatus = new System.Windows.Forms.ToolStripStatusLabel();
			this.tsPower = new System.Windows.Forms.ToolStripStatusLabel();
			this.tsConnected = new System.Windows.Forms.ToolStripStatusLabel();
			this.lHexPath = new System.Windows.Forms.Label();
			this.gbSettings = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.rbOff = new System.Windows.Forms.RadioButton();
			this.rbOn = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.rbPowerCycle = new System.Windows.Forms.RadioButton();
			this.rbReset = new System.Windows.Forms.RadioButton();
			this.bPower = new System.Windows.Forms.Button();
			this.ilPower = new System.Windows.Forms.ImageList(this.components);
			this.cbVoltage = new System.Windows.Forms.ComboBox();
			this.bConnect = new System.Windows.Forms.Button();
			this.ilConnect = new System.Windows.Forms.ImageList(this.components);
			this.cbPorts = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lPowerSettings = new System.Windows.Forms.Label();
			this.lAcquireMode = new System.Windows.Forms.Label();
			this.lPortSelection = new System.Windows.Forms.Label();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.bProgram = new System.Windows.Forms.Button();
			this.ilProgram = new System.Windows.Forms.ImageList(this.components);
			this.pbProgramming = new System.Windows.Forms.ProgressBar();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbDevices = new System.Windows.Forms.ComboBox();
			this.cbFamilies = new System.Windows.Forms.ComboBox();
			this.lDevice = new System.Windows.Forms.Label();
			this.lFamily = new System.Windows.Forms.Label();
			this.cmsPopupMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsmCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsmClear = new System.Windows.Forms.ToolStripMenuItem();
			this.cmsResHexFile = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.chexfilesexamplehexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ctempfilehexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dtexthexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ofdOpenFile = new System.Windows.Forms.OpenFileDialog();
			this.dgvLog = new System.Windows.Forms.DataGridView();
			this.ProgLog = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.toolTipHexFile = new System.Windows.Forms.ToolTip(this.components);
			this.bOpenFile = new UserControls.SplitButton();
			this.tbHexFile = new System.Windows.Forms.TextBox();
			this.statusStrip.SuspendLayout();
			this.gbSettings.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.cmsPopupMenu.SuspendLayout();
			this.cmsResHexFile.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvLog)).BeginInit();
			this.SuspendLayout();
			// 
			// statusStrip
			// 
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsHelpHint,
			this.tsProgressBar,
			this.toolStripStatusLabel1,
			this.tsStatus,
			this.tsPower,
			this.tsConnected});
			this.statusStrip.Location = new System.Drawing.Point(0, 328);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new System.Drawing.Size(754, 24);
			this.statusStrip.SizingGrip = false;
			this.statusStrip.TabIndex = 26;
			this.statusStrip.Text = "statusStrip";
			// 
			// tsHelpHint
			// 
			this.tsHelpHint.AutoSize = false;
			this.tsHelpHint.Name = "tsHelpHint";
			this.tsHelpHint.Size = new System.Drawing.Size(132, 19);
			this.tsHelpHint.Text = "For Help, press F1";
			this.tsHelpHint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tsProgressBar
			// 
			this.tsProgressBar.Margin = new System.Windows.Forms.Padding(1, 3, 1, 2);
			this.tsProgressBar.Name = "tsProgressBar";
			this.tsProgressBar.Size = new System.Drawing.Size(225, 19);
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Size = new System.Drawing.Size(134, 19);
			this.toolStripStatusLabel1.Spring = true;
			// 
			// tsStatus
			// 
			this.tsStatus.AutoSize = false;
			this.tsStatus.BackColor = System.Drawing.Color.Transparent;
			this.tsStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.tsStatus.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
			this.tsStatus.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.tsStatus.Margin = new System.Windows.Forms.Padding(0, 3, 1, 2);
			this.tsStatus.Name = "tsStatus";
			this.tsStatus.Size = new System.Drawing.Size(50, 19);
			this.tsStatus.Text = "PASS";
			this.tsStatus.Paint += new System.Windows.Forms.PaintEventHandler(this.tsStatus_Paint);
			// 
			// tsPower
			// 
			this.tsPower.AutoSize = false;
			this.tsPower.BackColor = System.Drawing.Color.Transparent;
			this.tsPower.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.tsPower.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
			this.tsPower.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.tsPower.Margin = new System.Windows.Forms.Padding(1, 3, 1, 2);
			this.tsPower.Name = "tsPower";
			this.tsPower.Size = new System.Drawing.Size(90, 19);
			this.tsPower.Text = "Not Powered";
			this.tsPower.Paint += new System.Windows.Forms.PaintEventHandler(this.tsPower_Paint);
			// 
			// tsConnected
			// 
			this.tsConnected.AutoSize = false;
			this.tsConnected.BackColor = System.Drawing.Color.Transparent;
			this.tsConnected.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.tsConnected.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.tsConnected.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
			this.tsConnected.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.tsConnected.Margin = new System.Windows.Forms.Padding(1, 3, 2, 2);
			this.tsConnected.Name = "tsConnected";
			this.tsConnected.Size = new System.Drawing.Size(100, 19);
			this.tsConnected.Text = "Not Connected";
			this.tsConnected.Paint += new System.Windows.Forms.PaintEventHandler(this.tsConnected_Paint);
			// 
			// lHexPath
			// 
			this.lHexPath.AutoSize = true;
			this.lHexPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lHexPath.Location = new System.Drawing.Point(4, 4);
			this.lHexPath.Name = "lHexPath";
			this.lHexPath.Size = new System.Drawing.Size(69, 13);
			this.lHexPath.TabIndex = 1;
			this.lHexPath.Text = "Hex file path:";
			// 
			// gbSettings
			// 
			this.gbSettings.Controls.Add(this.groupBox3);
			this.gbSettings.Controls.Add(this.groupBox2);
			this.gbSettings.Controls.Add(this.bPower);
			this.gbSettings.Controls.Add(this.cbVoltage);
			this.gbSettings.Controls.Add(this.bConnect);
			this.gbSettings.Controls.Add(this.cbPorts);
			this.gbSettings.Controls.Add(this.label1);
			this.gbSettings.Controls.Add(this.lPowerSettings);
			this.gbSettings.Controls.Add(this.lAcquireMode);
			this.gbSettings.Controls.Add(this.lPortSelection);
			this.gbSettings.Location = new System.Drawing.Point(7, 56);
			this.gbSettings.Name = "gbSettings";
			this.gbSettings.Size = new System.Drawing.Size(360, 150);
			this.gbSettings.TabIndex = 4;
			this.gbSettings.TabStop = false;
			this.gbSettings.Text = "Programming settings";
			// 
			// groupBox3
			// 
			this.groupBox3.BackColor = System.Drawing.SystemColors.Control;
			this.groupBox3.Controls.Add(this.rbOff);
			this.groupBox3.Controls.Add(this.rbOn);
			this.groupBox3.Location = new System.Drawing.Point(99, 75);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(208, 31);
			this.groupBox3.TabIndex = 13;
			this.groupBox3.TabStop = false;
			// 
			// rbOff
			// 
			this.rbOff.AutoSize = true;
			this.rbOff.Location = new System.Drawing.Point(69, 11);
			this.rbOff.Name = "rbOff";
			this.rbOff.Size = new System.Drawing.Size(39, 17);
			this.rbOff.TabIndex = 15;
			this.rbOff.Text = "Off";
			this.rbOff.UseVisualStyleBackColor = true;
			this.rbOff.CheckedChanged += new System.EventHandler(this.rbOff_CheckedChanged);
			// 
			// rbOn
			// 
			this.rbOn.AutoSize = true;
			this.rbOn.Location = new System.Drawing.Point(6, 11);
			this.rbOn.Name = "rbOn";
			this.rbOn.Size = new System.Drawing.Size(39, 17);
			this.rbOn.TabIndex = 14;
			this.rbOn.Text = "On";
			this.rbOn.UseVisualStyleBackColor = true;
			this.rbOn.CheckedChanged += new System.EventHandler(this.rbOn_CheckedChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.rbPowerCycle);
			this.groupBox2.Controls.Add(this.rbReset);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox2.Location = new System.Drawing.Point(99, 43);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(208, 31);
			this.groupBox2.TabIndex = 9;
			this.groupBox2.TabStop = false;
			// 
			// rbPowerCycle
			// 
			this.rbPowerCycle.AutoSize = true;
			this.rbPowerCycle.Location = new System.Drawing.Point(68, 10);
			this.rbPowerCycle.Name = "rbPowerCycle";
			this.rbPowerCycle.Size = new System.Drawing.Size(83, 17);
			this.rbPowerCycle.TabIndex = 11;
			this.rbPowerCycle.Text = "Power cycle";
			this.toolTipHexFile.SetToolTip(this.rbPowerCycle, "Programmer supplies power when programming");
			this.rbPowerCycle.UseVisualStyleBackColor = true;
			this.rbPowerCycle.CheckedChanged += new System.EventHandler(this.rbPowerCycle_CheckedChanged);
			// 
			// rbReset
			// 
			this.rbReset.AutoSize = true;
			this.rbReset.Location = new System.Drawing.Point(5, 10);
			this.rbReset.Name = "rbReset";
			this.rbReset.Size = new System.Drawing.Size(53, 17);
			this.rbReset.TabIndex = 10;
			this.rbReset.Text = "Reset";
			this.toolTipHexFile.SetToolTip(this.rbReset, "Supply external or internal Power in Reset programming mode");
			this.rbReset.UseVisualStyleBackColor = true;
			this.rbReset.CheckedChanged += new System.EventHandler(this.rbReset_CheckedChanged);
			// 
			// bPower
			// 
			this.bPower.ForeColor = System.Drawing.Color.Transparent;
			this.bPower.ImageIndex = 0;
			this.bPower.ImageList = this.ilPower;
			this.bPower.Location = new System.Drawing.Point(313, 105);
			this.bPower.Name = "bPower";
			this.bPower.Size = new System.Drawing.Size(40, 33);
			this.bPower.TabIndex = 18;
			this.toolTipHexFile.SetToolTip(this.bPower, "Toggle Power");
			this.bPower.UseVisualStyleBackColor = true;
			this.bPower.Click += new System.EventHandler(this.bPower_Click);
			// 
			// ilPower
			// 
			this.ilPower.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilPower.ImageStream")));
			this.ilPower.TransparentColor = System.Drawing.Color.Fuchsia;
			this.ilPower.Images.SetKeyName(0, "togglepower_off32.bmp");
			// 
			// cbVoltage
			// 
			this.cbVoltage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbVoltage.FormattingEnabled = true;
			this.cbVoltage.Items.AddRange(new object[] {
			"3.3 V",
			"2.5 V",
			"1.8 V"});
			this.cbVoltage.Location = new System.Drawing.Point(99, 112);
			this.cbVoltage.Name = "cbVoltage";
			this.cbVoltage.Size = new System.Drawing.Size(86, 21);
			this.cbVoltage.TabIndex = 17;
			this.cbVoltage.SelectedIndexChanged += new System.EventHandler(this.cbVoltage_TextChanged);
			// 
			// bConnect
			// 
			this.bConnect.ForeColor = System.Drawing.Color.Black;
			this.bConnect.ImageIndex = 0;
			this.bConnect.ImageList = this.ilConnect;
			this.bConnect.Location = new System.Drawing.Point(313, 14);
			this.bConnect.Name = "bConnect";
			this.bConnect.Size = new System.Drawing.Size(40, 33);
			this.bConnect.TabIndex = 7;
			this.bConnect.UseVisualStyleBackColor = true;
			this.bConnect.Click += new System.EventHandler(this.bConnect_Click);
			// 
			// ilConnect
			// 
			this.ilConnect.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilConnect.ImageStream")));
			this.ilConnect.TransparentColor = System.Drawing.Color.Fuchsia;
			this.ilConnect.Images.SetKeyName(0, "connect32.bmp");
			this.ilConnect.Images.SetKeyName(1, "disconnect32.bmp");
			// 
			// cbPorts
			// 
			this.cbPorts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPorts.FormattingEnabled = true;
			this.cbPorts.Location = new System.Drawing.Point(99, 21);
			this.cbPorts.Name = "cbPorts";
			this.cbPorts.Size = new System.Drawing.Size(208, 21);
			this.cbPorts.TabIndex = 6;
			this.cbPorts.SelectedIndexChanged += new System.EventHandler(this.cbPorts_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label1.Location = new System.Drawing.Point(6, 88);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(62, 13);
			this.label1.TabIndex = 12;
			this.label1.Text = "Verification:";
			// 
			// lPowerSettings
			// 
			this.lPowerSettings.AutoSize = true;
			this.lPowerSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lPowerSettings.Location = new System.Drawing.Point(5, 115);
			this.lPowerSettings.Name = "lPowerSettings";
			this.lPowerSettings.Size = new System.Drawing.Size(79, 13);
			this.lPowerSettings.TabIndex = 16;
			this.lPowerSettings.Text = "Power settings:";
			// 
			// lAcquireMode
			// 
			this.lAcquireMode.AutoSize = true;
			this.lAcquireMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lAcquireMode.Location = new System.Drawing.Point(6, 55);
			this.lAcquireMode.Name = "lAcquireMode";
			this.lAcquireMode.Size = new System.Drawing.Size(75, 13);
			this.lAcquireMode.TabIndex = 8;
			this.lAcquireMode.Text = "Acquire mode:";
			// 
			// lPortSelection
			// 
			this.lPortSelection.AutoSize = true;
			this.lPortSelection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lPortSelection.Location = new System.Drawing.Point(6, 24);
			this.lPortSelection.Name = "lPortSelection";
			this.lPortSelection.Size = new System.Drawing.Size(74, 13);
			this.lPortSelection.TabIndex = 5;
			this.lPortSelection.Text = "Port selection:";
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.White;
			this.imageList.Images.SetKeyName(0, "fileopen32.bmp");
			// 
			// bProgram
			// 
			this.bProgram.ForeColor = System.Drawing.Color.Transparent;
			this.bProgram.ImageIndex = 0;
			this.bProgram.ImageList = this.ilProgram;
			this.bProgram.Location = new System.Drawing.Point(320, 288);
			this.bProgram.Name = "bProgram";
			this.bProgram.Size = new System.Drawing.Size(40, 35);
			this.bProgram.TabIndex = 24;
			this.bProgram.UseVisualStyleBackColor = true;
			this.bProgram.Click += new System.EventHandler(this.bProgram_Click);
			// 
			// ilProgram
			// 
			this.ilProgram.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilProgram.ImageStream")));
			this.ilProgram.TransparentColor = System.Drawing.Color.White;
			this.ilProgram.Images.SetKeyName(0, "program32.bmp");
			this.ilProgram.Images.SetKeyName(1, "abort32.bmp");
			// 
			// pbProgramming
			// 
			this.pbProgramming.Location = new System.Drawing.Point(395, 184);
			this.pbProgramming.Name = "pbProgramming";
			this.pbProgramming.Size = new System.Drawing.Size(307, 23);
			this.pbProgramming.TabIndex = 18;
			this.pbProgramming.Visible = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cbDevices);
			this.groupBox1.Controls.Add(this.cbFamilies);
			this.groupBox1.Controls.Add(this.lDevice);
			this.groupBox1.Controls.Add(this.lFamily);
			this.groupBox1.Location = new System.Drawing.Point(7, 212);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(360, 74);
			this.groupBox1.TabIndex = 19;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Device selection settings";
			// 
			// cbDevices
			// 
			this.cbDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDevices.FormattingEnabled = true;
			this.cbDevices.Location = new System.Drawing.Point(99, 47);
			this.cbDevices.Name = "cbDevices";
			this.cbDevices.Size = new System.Drawing.Size(147, 21);
			this.cbDevices.TabIndex = 23;
			this.cbDevices.SelectedIndexChanged += new System.EventHandler(this.cbDevices_SelectedIndexChanged);
			// 
			// cbFamilies
			// 
			this.cbFamilies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFamilies.FormattingEnabled = true;
			this.cbFamilies.Location = new System.Drawing.Point(99, 18);
			this.cbFamilies.Name = "cbFamilies";
			this.cbFamilies.Size = new System.Drawing.Size(147, 21);
			this.cbFamilies.TabIndex = 21;
			this.cbFamilies.SelectedIndexChanged += new System.EventHandler(this.cbFamilies_SelectedIndexChanged);
			// 
			// lDevice
			// 
			this.lDevice.AutoSize = true;
			this.lDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lDevice.Location = new System.Drawing.Point(6, 50);
			this.lDevice.Name = "lDevice";
			this.lDevice.Size = new System.Drawing.Size(44, 13);
			this.lDevice.TabIndex = 22;
			this.lDevice.Text = "Device:";
			// 
			// lFamily
			// 
			this.lFamily.AutoSize = true;
			this.lFamily.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lFamily.Location = new System.Drawing.Point(6, 21);
			this.lFamily.Name = "lFamily";
			this.lFamily.Size = new System.Drawing.Size(73, 13);
			this.lFamily.TabIndex = 20;
			this.lFamily.Text = "Device family:";
			// 
			// cmsPopupMenu
			// 
			this.cmsPopupMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsmCopy,
			this.toolStripMenuItem1,
			this.tsmClear});
			this.cmsPopupMenu.Name = "cmsPopupMenu";
			this.cmsPopupMenu.Size = new System.Drawing.Size(103, 54);
			// 
			// tsmCopy
			// 
			this.tsmCopy.Name = "tsmCopy";
			this.tsmCopy.Size = new System.Drawing.Size(102, 22);
			this.tsmCopy.Text = "Copy";
			this.tsmCopy.Click += new System.EventHandler(this.tsmCopy_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(99, 6);
			// 
			// tsmClear
			// 
			this.tsmClear.Name = "tsmClear";
			this.tsmClear.Size = new System.Drawing.Size(102, 22);
			this.tsmClear.Text = "Clear";
			this.tsmClear.Click += new System.EventHandler(this.tsmClear_Click);
			// 
			// cmsResHexFile
			// 
			this.cmsResHexFile.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.chexfilesexamplehexToolStripMenuItem,
			this.ctempfilehexToolStripMenuItem,
			this.dtexthexToolStripMenuItem});
			this.cmsResHexFile.Name = "cmsResHexFile";
			this.cmsResHexFile.Size = new System.Drawing.Size(203, 70);
			// 
			// chexfilesexamplehexToolStripMenuItem
			// 
			this.chexfilesexamplehexToolStripMenuItem.Name = "chexfilesexamplehexToolStripMenuItem";
			this.chexfilesexamplehexToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
			this.chexfilesexamplehexToolStripMenuItem.Text = "c:\\hex_files\\example.hex";
			// 
			// ctempfilehexToolStripMenuItem
			// 
			this.ctempfilehexToolStripMenuItem.Name = "ctempfilehexToolStripMenuItem";
			this.ctempfilehexToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
			this.ctempfilehexToolStripMenuItem.Text = "c:\\temp\\file.hex";
			// 
			// dtexthexToolStripMenuItem
			// 
			this.dtexthexToolStripMenuItem.Name = "dtexthexToolStripMenuItem";
			this.dtexthexToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
			this.dtexthexToolStripMenuItem.Text = "d:\\text.hex";
			// 
			// ofdOpenFile
			// 
			this.ofdOpenFile.FileName = "File Load";
			this.ofdOpenFile.Filter = "Hex Files (*.hex)|*.hex";
			this.ofdOpenFile.Title = "Open Hex file";
			// 
			// dgvLog
			// 
			this.dgvLog.AllowUserToAddRows = false;
			this.dgvLog.AllowUserToDeleteRows = false;
			this.dgvLog.AllowUserToResizeRows = false;
			this.dgvLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dgvLog.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			this.dgvLog.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgvLog.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			this.dgvLog.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dgvLog.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.ProgLog});
			this.dgvLog.ContextMenuStrip = this.cmsPopupMenu;
			this.dgvLog.GridColor = System.Drawing.SystemColors.Window;
			this.dgvLog.Location = new System.Drawing.Point(376, 20);
			this.dgvLog.Name = "dgvLog";
			this.dgvLog.ReadOnly = true;
			this.dgvLog.RowHeadersVisible = false;
			this.dgvLog.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Courier New", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.dgvLog.RowsDefaultCellStyle = dataGridViewCellStyle1;
			this.dgvLog.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvLog.Size = new System.Drawing.Size(370, 300);
			this.dgvLog.TabIndex = 25;
			// 
			// ProgLog
			// 
			this.ProgLog.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.ProgLog.DefaultCellStyle = dataGridViewCellStyle2;
			this.ProgLog.HeaderText = "Programming Log";
			this.ProgLog.Name = "ProgLog";
			this.ProgLog.ReadOnly = true;
			this.ProgLog.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// toolTipHexFile
			// 
			this.toolTipHexFile.AutomaticDelay = 600;
			this.toolTipHexFile.StripAmpersands = true;
			// 
			// bOpenFile
			// 
			this.bOpenFile.AutoSize = true;
			this.bOpenFile.ImageIndex = 0;
			this.bOpenFile.ImageList = this.imageList;
			this.bOpenFile.Location = new System.Drawing.Point(320, 21);
			this.bOpenFile.Margin = new System.Windows.Forms.Padding(0);
			this.bOpenFile.Name = "bOpenFile";
			this.bOpenFile.Size = new System.Drawing.Size(43, 31);
			this.bOpenFile.TabIndex = 3;
			this.toolTipHexFile.SetToolTip(this.bOpenFile, "File Load");
			this.bOpenFile.UseVisualStyleBackColor = true;
			this.bOpenFile.Click += new System.EventHandler(this.bOpenFile_Click);
			// 
			// tbHexFile
			// 
			this.tbHexFile.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.tbHexFile.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.tbHexFile.ForeColor = System.Drawing.Color.Black;
			this.tbHexFile.Location = new System.Drawing.Point(7, 27);
			this.tbHexFile.Name = "tbHexFile";
			this.tbHexFile.ReadOnly = true;
			this.tbHexFile.Size = new System.Drawing.Size(307, 20);
			this.tbHexFile.TabIndex = 2;
			this.tbHexFile.Text = "c:\\Temp\\example.hex";
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(754, 352);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.gbSettings);
			this.Controls.Add(this.tbHexFile);
			this.Controls.Add(this.dgvLog);
			this.Controls.Add(this.pbProgramming);
			this.Controls.Add(this.lHexPath);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.bOpenFile);
			this.Controls.Add(this.bProgram);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(1500, 390);
			this.MinimumSize = new System.Drawing.Size(650, 390);
			this.Name = "MainForm";
			this.Text = "PRoC-UI Programmer";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.gbSettings.ResumeLayout(false);
			this.gbSettings.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.cmsPopupMenu.ResumeLayout(false);
			this.cmsResHexFile.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvLog)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		
		/// <summary>
		/// Check if working thread is running.
		/// </summary>
		public bool IsBusy()
		{
		    // An unstarted thread is not alive, so the thread created in Initialize reads as idle
		    // until actProgram starts one.
		    return !(workingThread == null || !workingThread.IsAlive);
		}

		/// <summary>
		/// Callback on timer. 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void timer_Tick(object sender, EventArgs e)
		{
			GetCurrentStatus();
			UpdateControls();
		}

		/// <summary>
		/// Check the following status.
		/// IDLE, BUSY, PASS, FAIL,
		/// CONNECTED, DISCONNECTED, 
		/// POWERED, NOT_POWERED, NOT_SUPPORTED
		/// </summary>
		private void GetCurrentStatus()
		{
			// update Menu status
			TextEdit textEditFlags = TextEdit.NONE;
			// The flags combine: a non-empty log with a selection gives 0x03.
			if (dgvLog.RowCount > 0)
			{
				textEditFlags |= TextEdit.TEXT_NOT_EMPTY;
			}
			
			if (dgvLog.SelectedRows.Count > 0)
			{
				textEditFlags |= TextEdit.SELECTED;
			}

			guiStatusNow.TextEdit = textEditFlags;

			int power = 0;
			// While busy, only Busy is updated. Connection and Power keep their values from the
			// last idle tick, so the programmer is not queried during an operation.
			bool isBusy = IsBusy();
			if (isBusy) 
			{
				// get from the thread
				guiStatusNow.Busy = Busy.BUSY;
				lastBusyStatus = true;
			} 
			else 
			{
				// lastBusyStatus is set on the first busy tick and nothing in this class clears
				// it. After the first operation, the idle state keeps showing that operation's
				// PASS or FAIL.
				if (!lastBusyStatus) 
				{
					guiStatusNow.Busy = Busy.IDLE;
				} 
				else 
				{
					// keep last status because operation just finished
					if(SUCCEEDED(m_lastOpRes)) 
					{
						guiStatusNow.Busy = Busy.PASS;
					} 
					else 
					{
						guiStatusNow.Busy = Busy.FAIL;
					}
				}

				// poll to communication interface
				if (IsPortOpened())
				{
					guiStatusNow.Connection = Connection.CONNECTED;

					// eliminate polling in case device and programmer have mismatch
					// regarding some product of capabilities
					// bit 0x02 of the power caps: programmer can set voltage
					if ((guiStatusNow.programmerCaps[1] & 0x02) == 0)
					{
						// Skipping IsPowered here avoids a GetPower1 call to a programmer that
						// cannot supply power.
						guiStatusNow.Power = Power.DISABLE;
					}
					else if (IsPowered(out power))
					{
						guiStatusNow.Power = Power.POWERED;
					}
					else
					{
						guiStatusNow.Power = Power.NOT_POWERED;
					}
				}
				else
				{
					guiStatusNow.Connection = Connection.NOT_CONNECTED;
					guiStatusNow.Power = Power.DISABLE;
				}
			}

			// if hex file is URL the method is too slow (file is downloaded),
			// so we don not want to query it if it is URL
			string hexFilePath = GetHexFile();
			if (!string.IsNullOrEmpty(hexFilePath))
			{
				// new Uri needs an absolute path or URL and throws UriFormatException otherwise. A
				// local path such as C:\hex\a.hex becomes a file URI with no host, counts as
				// loopback and is checked on disk. A UNC path such as \\srv\share\a.hex has a host
				// and is taken as present without a check.
				System.Uri hexFileUri = new System.Uri(hexFilePath);
				if (hexFileUri.IsLoopback)
				{
					guiStatusNow.fHexFilePresent = System.IO.File.Exists(GetHexFile());
				}
				else
				{
				    guiStatusNow.fHexFilePresent = true;
				}
			} 
			else 
			{
				// An empty or null path ends here; File.Exists returns false for both.
				guiStatusNow.fHexFilePresent = System.IO.File.Exists(GetHexFile());
			}
		}

		/// <summary>
		/// This function update the GUI according to checked pooled status.
		/// </summary>
		private void UpdateControls()
		{
		    // Controls are rewritten only when the polled state differs from the last drawn one.
		    // The copy at the end makes the current state the new baseline.
		    if (!IsGuiStatusChanged()) {
				return;
		    }

			tsmClear.Enabled = ((guiStatusNow.TextEdit & TextEdit.TEXT_NOT_EMPTY) == TextEdit.TEXT_NOT_EMPTY);
			tsmCopy.Enabled = ((guiStatusNow.TextEdit & TextEdit.SELECTED) == TextEdit.SELECTED);

			if (guiStatusNow.Power == Power.POWERED)
			{
				SetStatus(enumStatusBar.POWERED);
			}
			else if (guiStatusNow.Power == Power.NOT_POWERED)
			{
				SetStatus(enumStatusBar.NOT_POWERED);
			}
			else
			{
				SetStatus(enumStatusBar.POWER_DISABLED);
			}

			if (guiStatusNow.Connection == Connection.CONNECTED) 
			{
				bConnect.ImageIndex = 1;
		        toolTipHexFile.SetToolTip(bConnect, "Disconnect");
			} 
			else 
			{
				bConnect.ImageIndex = 0;
		        toolTipHexFile.SetToolTip(bConnect, "Connect");
			}
			bConnect.Enabled = guiStatusNow.Busy != Busy.BUSY;

			// prevent changes in list of programmers while connected
			cbPorts.Enabled = guiStatusNow.Busy != Busy.BUSY && guiStatusNow.Connection == Connection.NOT_CONNECTED;

			// while busy making modification to hex file path does not make sense
			tbHexFile.Enabled = guiStatusNow.Busy != Busy.BUSY;
			bOpenFile.Enabled = guiStatusNow.Busy != Busy.BUSY;
			
			// The split drop-down is attached only when there is at least one recent file.
			if (m_RecentHexFileList.GetFileCount() > 0) 
			{
		    	bOpenFile.SplitMenuStrip = cmsResHexFile;
			} 
			else 
			{
				bOpenFile.SplitMenuStrip = null;
			}

			rbReset.Enabled = guiStatusNow.Busy != Busy.BUSY && guiStatusNow.Connection == Connection.CONNECTED;
			rbPowerCycle.Enabled = guiStatusNow.Busy != Busy.BUSY && guiStatusNow.Connection == Connection.CONNECTED;
			rbOn.Enabled = guiStatusNow.Busy != Busy.BUSY && guiStatusNow.Connection == Connection.CONNECTED;
			rbOff.Enabled = guiStatusNow.Busy != Busy.BUSY && guiStatusNow.Connection == Connection.CONNECTED;
			cbVoltage.Enabled = guiStatusNow.Busy != Busy.BUSY && guiStatusNow.Connection == Connection.CONNECTED;
			bPower.Enabled = guiStatusNow.Busy != Busy.BUSY && guiStatusNow.Connection == Connection.CONNECTED;
			cbFamilies.Enabled = guiStatusNow.Busy != Busy.BUSY && guiStatusNow.Connection == Connection.CONNECTED;
			cbDevices.Enabled = guiStatusNow.Busy != Busy.BUSY && guiStatusNow.Connection == Connection.CONNECTED;
			// Program stays enabled while busy, because the same button aborts the running
			// operation.
			bProgram.Enabled = guiStatusNow.Connection == Connection.CONNECTED;

			if (guiStatusNow.Busy == Busy.BUSY)
			{
				bProgram.ImageIndex = 1;
				toolTipHexFile.SetToolTip(bProgram, "Abort");
			}
			else
			{
				bProgram.ImageIndex = 0;
				toolTipHexFile.SetToolTip(bProgram, "Program");
			}
			guiStatusNow.CopyTo(ref guiStatusPrev);
		}
		
		/// <summary>
		/// This function tests if GUI status has changes comparing to previous one.
		/// </summary>
		/// <returns>Returns true if changes where detected.</returns>
		private bool IsGuiStatusChanged()
		{
			if (guiStatusNow.Busy == guiStatusPrev.Busy &&
		        guiStatusNow.Connection == guiStatusPrev.Connection &&
		        guiStatusNow.Power == guiStatusPrev.Power &&
		        guiStatusNow.TextEdit == guiStatusPrev.TextEdit &&
				guiStatusNow.fHexFilePresent == guiStatusPrev.fHexFilePresent)
			{
				// If either caps array is missing, the caps count as unchanged and only the other
				// fields decide.
				if (guiStatusNow.programmerCaps == null) { return false; }
				if (guiStatusPrev.programmerCaps == null) { return false; }

				// The comparison runs over the length of the current array.
				for (int i = 0; i < guiStatusNow.programmerCaps.Length; ++i)
				{
					if (guiStatusNow.programmerCaps[i] != guiStatusPrev.programmerCaps[i])
					{
						return true;
					}
				}
			}
			else 
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// This function checks if port is opened
		/// </summary>
		/// <returns></returns>
		private bool IsPortOpened()
		{
			int isOpen = 0;
			pp.IsPortOpen(ref isOpen, ref m_sLastError);
			// Only enumBool.False counts as closed; any other value reads as open. The call's own
			// result is not checked.
			if (isOpen == (int)PP_ComLib_Wrapper.enumBool.False)
			{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// This function Meaure power value on the device.
		/// </summary>
		/// <param name="power">On output return the power status : power applied or not.</param>
		/// <param name="voltage">On output return the power voltage if it is applied.</param>
		/// <returns></returns>
		private int MeasurePowerLevel(out int power, out int voltage)
		{
			int hr = S_OK;
			// With a single attempt, the vote below reduces to the PowerIsOn bit of one reading:
			// positive 1 against negative 0 gives power 1. If GetPower1 fails, both counts stay 0,
			// power ends as 0, and the failing hr is returned.
			const int ATTEMPTS = 1;
			int positive = 0;
			int negative = 0;
			power = 0;
			voltage = 0;
			for (int i = 0; i < ATTEMPTS; ++i)
			{
				hr = pp.GetPower1(ref power, ref voltage, ref m_sLastError);
				if (SUCCEEDED(hr))
				{
					// it seems to have power applied
					if ((power & (int)PP_ComLib_Wrapper.enumPowerStatus.PowerIsOn) == (int)PP_ComLib_Wrapper.enumPowerStatus.PowerIsOn)
					{
						++positive;
					}
					else 
					{
						++negative;
					}

					// first attempt to check.
					if ((power & (int)PP_ComLib_Wrapper.enumPowerStatus.PowerChecked) == (int)PP_ComLib_Wrapper.enumPowerStatus.PowerChecked)
					{
						// A reading with both PowerChecked and PowerIsOn set ends the loop early
						// with power 1.
						if (positive > 0)
						{
							// the operation of checking mode finished
							// but we need to check if the power is really
							// must be on.
							power = 1;
							return hr;
						}
					}
				}
			}

			if (positive > negative)
			{
				// A tie counts as off.
				power = 1;
			}
			else 
			{
				power = 0;
			}

			return hr;
		}

		/// <summary>
		/// This function checks if programmer applied power to device.
		/// </summary>
		/// <param name="voltage">At output here shows the value of power in case it is applied.</param>
		/// <returns>True in case there is power applied by MiniProg3. False otherwise.</returns>
		private bool IsPowered(out int voltage)
		{
			int hr, power;
			bool fIsPowered = false;
			hr = MeasurePowerLevel(out power, out voltage);
			// A failed measurement reads as not powered.
			if (SUCCEEDED(hr))
			{
				if (power != 0)
				{
					fIsPowered = true;
				}
				else
				{
					fIsPowered = false;
				}
			}

			return fIsPowered;
		}

		//########################### IMPLEMENTATION OF IActions ##########################
		#region IACTIONS
		/// <summary>
		/// This function the UI update power status 
		/// </summary>
		/// <param name="status">Has to Be : ON, OFF, --- </param>
		public void actShowPowerStatus(string status)
		{
			tsPower.Text = status;
		}

		/// <summary>
		/// This function provides check of the current state of the 
		/// GUI elements.
		/// </summary>
		/// <param name="whatStatus"> This is a type of the current check.
		/// It can enum type of the statuses.</param>
		/// <returns>Returns true if requested state is active, false otherwise</returns>
		public bool GetStatus(enumStatusBar whatStatus)
		{
			switch (whatStatus)
			{
				case enumStatusBar.POWERED:
					{
						if (guiStatusNow.Power == Power.POWERED)
						{
							return true;
						}
						return false;
					}
				case enumStatusBar.NOT_POWERED:
					{
						if (guiStatusNow.Power == Power.NOT_POWERED)
						{
							return true;
						}
						return false;
					}
				case enumStatusBar.POWER_DISABLED:
					{
						if (guiStatusNow.Power == Power.DISABLE)
						{
							return true;
						}
						return false;
					}
				case enumStatusBar.CONNECTED:
					{
						if (guiStatusNow.Connection == Connection.CONNECTED)
						{
							return true;
						}
						return false;
					}
				case enumStatusBar.NOT_CONNECTED:
					{
						if (guiStatusNow.Connection == Connection.NOT_CONNECTED)
						{
							return true;
						}
						return false;
					}
				case enumStatusBar.BUSY:
					{
						if (guiStatusNow.Busy == Busy.BUSY)
						{
							return true;
						}
						return false;
					}
				case enumStatusBar.FAIL:
					{
						if (guiStatusNow.Busy == Busy.FAIL)
						{
							return true;
						}
						return false;
					}
				case enumStatusBar.PASS:
					{
						if (guiStatusNow.Busy == Busy.PASS)
						{
							return true;
						}
						return false;
					}
				case enumStatusBar.STATUS_DISABLED:
					{
						if (guiStatusNow.Busy == Busy.IDLE)
						{
							return true;
						}
						return false;
					}
				default:
					{
						return false;
					}
			}
		}

		/// <summary>
		/// This function enforce change in the GUI.
		/// </summary>
		/// <param name="state">This is state for change.</param>
		private void SetStatus(enumStatusBar state)
		{
			switch (state)
			{
				case enumStatusBar.POWERED:
					{
						guiStatusNow.Power = Power.POWERED;
						// The label text is set here too, but tsPower_Paint fills the label and
						// draws its own text from guiStatusNow.
						actShowPowerStatus("ON");
						break;
					}
				case enumStatusBar.NOT_POWERED:
					{
						guiStatusNow.Power = Power.NOT_POWERED;
						actShowPowerStatus("OFF");
						break;
					}
				case enumStatusBar.POWER_DISABLED:
					{
						guiStatusNow.Power = Power.DISABLE;
						actShowPowerStatus("---");
						break;
					}
				case enumStatusBar.CONNECTED:
					{
						guiStatusNow.Connection = Connection.CONNECTED;
						break;
					}
				case enumStatusBar.NOT_CONNECTED:
					{
						guiStatusNow.Connection = Connection.NOT_CONNECTED;
						break;
					}
				case enumStatusBar.BUSY:
					{
						guiStatusNow.Busy = Busy.BUSY;
						break;
					}
				case enumStatusBar.FAIL:
					{
						guiStatusNow.Busy = Busy.FAIL;
						break;
					}
				case enumStatusBar.PASS:
					{
						guiStatusNow.Busy = Busy.PASS;
						break;
					}
				case enumStatusBar.STATUS_DISABLED:
					{
						guiStatusNow.Busy = Busy.IDLE;
						break;
					}
			}
			// this is needed in order to make draw UI unmediately
			statusStrip.Invalidate(); // this force repainting
		}

		/// <summary>
		/// This function find region to invalidate in the status bar.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="clipRect"></param>
		private Rectangle GetRepaintRectangleOfSB(object sender, Rectangle clipRect)
		{
			Rectangle r;
			try 
			{
				// The rectangle is in the label's own coordinates. If the sender is not a
				// ToolStripStatusLabel, the cast yields null, the access throws, and the clip
				// rectangle is used instead.
				r = new Rectangle(0, 0, (sender as ToolStripStatusLabel).Size.Width, (sender as ToolStripStatusLabel).Size.Height);
			} 
			catch 
			{
				r = clipRect;
			}

			return r;
		}

		/// <summary>
		/// This function is used to draw item in the status bar
		/// </summary>
		/// <param name="g"></param>
		/// <param name="r"></param>
		/// <param name="c"></param>
		/// <param name="f"></param>
		/// <param name="text"></param>
		private void DrawStatusBarButton(Graphics g, Rectangle r, Color c, Font f, string text)
		{
			// and fill it with the given color
			SolidBrush brushFill = new SolidBrush(c);
			g.FillRectangle(brushFill, 0, 0, r.Right, r.Bottom);

			SolidBrush brushText = new SolidBrush(Color.Black);
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			g.DrawString(text, f, brushText, r, sf);

			// this code provides 3D effect 
			Pen pen = new Pen(colorTL);
			g.DrawLine(pen, 0, 0, r.Right, 0);
			g.DrawLine(pen, 0, 0, 0, r.Bottom);
			pen = new Pen(colorRB);
			// The right and bottom edges are drawn at Right - 1 and Bottom - 1, the last pixels
			// inside the label. The dark top-left and white bottom-right edges give a sunken look.
			g.DrawLine(pen, r.Right - 1, r.Bottom - 1, 0, r.Bottom - 1);
			g.DrawLine(pen, r.Right - 1, r.Bottom - 1, r.Right - 1, 0);
		}

		/// <summary>
		/// This function is used to draw "connected" area
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void tsConnected_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Color c;
			string s;
			if (GetStatus(enumStatusBar.CONNECTED))
			{
				c = Color.Lime;
				s = "Connected";
			}
			else
			{
				c = Color.Red;
				s = "Not Connected";
			}
			Rectangle r = GetRepaintRectangleOfSB(sender, e.ClipRectangle);
			DrawStatusBarButton(e.Graphics, r, c, tsConnected.Font, s);
		}

		/// <summary>
		/// This function is used to draw "powered" area.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void tsPower_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Color c;
			string s;
			if (GetStatus(enumStatusBar.POWERED))
			{
				c = Color.Lime;
				s = "Powered";
			}
			else if (GetStatus(enumStatusBar.POWER_DISABLED))
			{
				c = Color.White;
				s = "----------------";
			}
			else
			{
				c = Color.Red;
				s = "Not Powered";
			}
			Rectangle r = GetRepaintRectangleOfSB(sender, e.ClipRectangle);
			DrawStatusBarButton(e.Graphics, r, c, tsPower.Font, s);
		}

		/// <summary>
		/// This function is used to draw "status" area.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void tsStatus_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Color c;
			string s;
			// IDLE has no case of its own and falls through to the blank white box.
			if (GetStatus(enumStatusBar.PASS))
			{
				c = Color.Lime;
				s = "PASS";
			}
			else if (GetStatus(enumStatusBar.BUSY))
			{
				c = Color.Yellow;
				s = "BUSY";
			}
			else if (GetStatus(enumStatusBar.FAIL))
			{
				c = Color.Red;
				s = "FAIL";
			}
			else
			{
				c = Color.White;
				s = "--------";
			}
			Rectangle r = GetRepaintRectangleOfSB(sender, e.ClipRectangle);
			DrawStatusBarButton(e.Graphics, r, c, tsStatus.Font, s);
		}

		/// <summary>
		/// This function is used to document changes regarding GUI.
		/// </summary>
		private void DocCapture()
		{
			// This is a counter rather than a flag, so act* methods can nest. For example,
			// actSetActiveFamily captures, then actLoadDeviceListByFamilyName selects a device,
			// and both changes stay muted. Every DocCapture must be paired with DocRelease, or all
			// guarded UI handlers stay silent.
			++m_DocBusy;
		}

		/// <summary>
		/// This method means that not more GUI changes in this part of code
		/// 
		/// </summary>
		private void DocRelease()
		{
			--m_DocBusy;
		}
		private bool DocBusy()
		{
			return (m_DocBusy > 0);
		}
		#endregion

		#region IACtionsImplementation_File
		/// <summary>
		/// This function  Update progress bar value
		/// </summary>
		/// <param name="Value">Current value of the progress bar</param>
		/// <param name="Max">Maximum value for progress bar</param>
		public void actUpdateProgressBar(int Value, int Max)
		{
			// Same order as Synced_UpdateProgressBar: Maximum first, so any Value up to the new
			// maximum is accepted.
			pbProgramming.Maximum = Max;
			pbProgramming.Value = Value;
		}

		/// <summary>
		/// This function is used to populate device group with list of devices
		/// </summary>
		/// <param name="list">This is the list with devices</param>
		public void actLoadDeviceList(string[] list)
		{
			for (int i = 0; i < list.Length; ++i)
			{
				// Appends without clearing; callers clear cbDevices first.
				cbDevices.Items.Add(list[i]);
			}
		}

		/// <summary>
		/// This function is used to select specific family and 
		/// all devices available for this family.
		/// </summary>
		/// <param name="name">This is a name of family</param>
		public void actLoadDeviceListByFamilyName(string name)
		{
			// get list of devices available for this family
			LoadDevicesNamesByFamilyName(name);

			// for GUI purpose it is needed to select first item
			// of the families and devices list
			if (cbDevices.Items.Count > 0)
			{
				cbDevices.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// This function is used at startup: it loads all families with the devices in them.
		/// </summary>
		public void actLoadFamilyAndDeviceList()
		{
			cbFamilies.Items.Clear();
			cbDevices.Items.Clear();
			string[] fam = new string[0];
			for (int i = 0; i < m_familyList.Count; ++i) 
			{
				Array.Resize(ref fam, fam.Length + 1);
				fam[fam.Length - 1] = m_familyList[i].FamilyName;
			}
			for (int i = 0; i < fam.Length; ++i)
			{
				cbFamilies.Items.Add(fam[i]);
			}

			// select current family
			cbFamilies.Text = GetFamilyName();
			// Assigning Text on a DropDownList selects the matching item. If the cached family is
			// absent, the first one is chosen.
			if (cbFamilies.SelectedIndex == -1 && cbFamilies.Items.Count > 0)
			{
				cbFamilies.SelectedIndex = 0;
			}

			// fill up device combo box with list of devices belong
            // to current family
			LoadDevicesNamesByFamilyName(cbFamilies.Text);

			// select current device
			cbDevices.Text = GetDeviceName();
			if (cbDevices.SelectedIndex == -1 && cbDevices.Items.Count > 0)
			{
				cbDevices.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// This function is used to open and close port.
		/// CACHE : yes, persist : yes.
		/// LOG : yes
		/// UI : yes, combobox
		/// </summary>
		/// <param name="portName">Name of the programmer .</param>
		public int actSetActivePort(string portName)
		{
			int hr = S_OK;
			hr = OpenPort(portName);
			// The steps below run only after a successful open, so the LED blink, version query
			// and voltage all address the newly opened programmer. The active port is cached only
			// on success, so a failed attempt keeps the previous name.
			if (SUCCEEDED(hr))
			{
				
				// port was opened successfully, 
				// now make it active
				actSelectPort(portName);

				// identify programmer by blinking LED
				IdentifyProgrammer();

				// query programmer version here
				string version = "";
				hr = pp.GetProgrammerVersion(ref version, ref m_sLastError);
				if (!SUCCEEDED(hr)) {
					version = "Can not read programmer version!";
				}
				AppendTextToLog("Connected " + version + " at " + GetTime());

				// set power source according to UI
				actSetVoltageSource(GetVoltageSourceByIndex());

				// cache
				CacheActivePort(portName);
		    }
			else
			{
				AppendTextToLog(m_sLastError);
				return E_FAIL;
			}

			return S_OK;
		}

		/// <summary>
		/// This function is used to close port.
		/// </summary>
		public void actClosePort()
		{
			IdentifyProgrammer();
			pp.ClosePort(ref m_sLastError);
			// The active port name stays cached, so the last opened programmer is reopened at the
			// next start.
			AppendTextToLog("Disconnected " + GetActivePort() + " at " + GetTime());
		}

		/// <summary>
		/// This function select and show text on the list of programmer.
		/// </summary>
		/// <param name="portName">Programming name</param>
		public void actSelectPort(string portName)
		{
			DocCapture();
			// FindString matches the first item that starts with portName, ignoring case, so a
			// partial name selects the first matching programmer. No match clears the selection,
			// but the name is cached anyway.
			int index = cbPorts.FindString(portName);
			
			if (index >= 0)
			{
				cbPorts.SelectedIndex = index;
			}
			else 
			{
				cbPorts.SelectedIndex = -1;
			}			
			DocRelease();
			
			CacheSelectedPort(portName);
		}

		/// <summary>
		/// This function set name of hex file
		/// </summary>
		/// <param name="fileName"></param>
		public void actSetHexFile(string fileName)
		{
			// fileName must not be null, because its Length is read below.
			tbHexFile.Text = fileName;
			toolTipHexFile.SetToolTip(tbHexFile, fileName);
			// Starting the selection at the end of the text puts the caret after the file name,
			// keeping the end of a long path in view.
			tbHexFile.Select(fileName.Length, fileName.Length);

			// The recent list is updated before the drop-down menu is rebuilt from it.
			m_RecentHexFileList.SetFile(fileName);

			actRecentFileList(m_RecentHexFileList.GetFileList(), m_RecentHexFileList.GetTrancatedFileList(), m_RecentHexFileList.GetLastModifiedTime());
			CacheHexFile(fileName);
		}

		/// <summary>
		/// Populates drop down menu with recently used hex files
		/// </summary>
		/// <param name="HexFileList"></param>
		/// <param name="TruncatedHexFileList"></param>
		/// <param name="ModifiedTimeList"></param>
		public void actRecentFileList(List<string> HexFileList, List<string> TruncatedHexFileList, List<string> ModifiedTimeList)
		{
			//make it to show history
			cmsResHexFile.Items.Clear();

			// The three lists are read in step, so they must have the same length.
			for (int i = 0; i < TruncatedHexFileList.Count; i++)
			{
				ToolStripMenuItem mi = new ToolStripMenuItem();
				mi.Tag = HexFileList[i];
				mi.Text = TruncatedHexFileList[i];
				string s = ModifiedTimeList[i];

				mi = new ToolStripMenuItem();
				mi.Text = TruncatedHexFileList[i];
				cmsResHexFile.Items.Add(mi);

				// Tag holds the full path that mi_RecentHexFile_Click loads; Text holds the
				// shortened form.
				mi.Tag = HexFileList[i];
				mi.Text = TruncatedHexFileList[i];
				cmsResHexFile.Items[cmsResHexFile.Items.Count - 1].Click += new System.EventHandler(mi_RecentHexFile_Click);

				cmsResHexFile.Items[cmsResHexFile.Items.Count - 1].ToolTipText = mi.Tag + "\n" + ModifiedTimeList[i];
			}
		}

		/// <summary>
		/// This function set the selected item to corresponding mode. Item is selected
        /// accordind to passed string. 
        /// </summary>
        /// <param name="mode">{Reset, Power)</param>
		public void actSetAcquireMode(string mode)
		{
			DocCapture();
			
			// Only "Reset" selects reset; any other string selects power cycle but is cached as
			// given. The strings match the checks in actAbort and the value passed to
			// lib_SetAcquireMode.
			if (mode == "Reset")
			{
				rbReset.Checked = true;
			}
			else
			{
				rbPowerCycle.Checked = true;
			}			
			DocRelease();

			CacheAcquireMode(mode);
		}

		/// <summary>
		/// This function set the device family drop down list to desired item.
		/// </summary>
		/// <param name="family">This is the device familly name.</param>
		public void actSetActiveFamily(string family)
		{
			DocCapture();
			
			// The device list is reloaded only when the family changes, so an unchanged family
			// keeps the current device selection.
			if (GetFamilyName() != family)
			{
				int index = cbFamilies.FindString(family);
				if (index >= 0)
				{
					cbFamilies.SelectedIndex = index;
				}
				else
				{
					// An unknown name falls back to the first family, which needs at least one
					// family in the box.
					cbFamilies.SelectedIndex = 0;
				}

				// LoadDevicesNamesByFamilyName reads cbFamilies, which was set just above. The
				// surrounding DocCapture keeps the device selection from firing
				// cbDevices_SelectedIndexChanged.
				actLoadDeviceListByFamilyName(family);
			}

			DocRelease();
			CacheFamilyName(family);
		}

		/// <summary>
		/// This function set the device drop down list to desired item.
		/// </summary>
		/// <param name="device">This is the device name.</param>
		public void actSetActiveDevice(string device)
		{
			// prevent events UI callback
			DocCapture();

			// find out device in the list of devices 
			int index = cbDevices.FindString(device);
			if (index >= 0)
			{
                cbDevices.SelectedIndex = index;
			}
			else
			{
                // An unknown name falls back to the first device. The cached name is still the one
                // passed in.
                cbDevices.SelectedIndex = 0;
			}
			
			// restore event dispatch
			DocRelease();

			// cache this info
			CacheDeviceName(device);
		}

		/// <summary>
		/// This function change the state of prog verification 
		/// </summary>
		/// <param name="state">On - true, Off - false.</param>
		public void actSetVerification(bool state)
		{
			DocCapture();
			
			if (state)
			{
				rbOn.Checked = true;
			}
			else
			{
				rbOff.Checked = true;
			}
			DocRelease();

			CacheVerification(state ? 1 : 0);
		}

		/// <summary>
		/// This function set desired power to programmer.
		/// </summary>
		/// <param name="source">This is the power source to be set as current one.</param>
		public void actSetVoltageSource(PP_ComLib_Wrapper.enumVoltages source)
		{
			DocCapture();
		    switch (source) {
		        case PP_ComLib_Wrapper.enumVoltages.Volt33:
		            // Requires pp. The voltage goes to the programmer at once, not only to the
		            // GUI.
		            pp.SetPowerVoltage("3.3", ref m_sLastError);
		            cbVoltage.SelectedIndex = 0;
		            break;
		        case PP_ComLib_Wrapper.enumVoltages.Volt25:
		            pp.SetPowerVoltage("2.5", ref m_sLastError);
		            cbVoltage.SelectedIndex = 1;
		            break;
		        case PP_ComLib_Wrapper.enumVoltages.Volt18:
		            pp.SetPowerVoltage("1.8", ref m_sLastError);
		            cbVoltage.SelectedIndex = 2;
		            break;
		        default:
		            // Any other source clears the combo box and sends nothing to the programmer;
		            // the value is still cached and saved.
		            cbVoltage.SelectedIndex = -1;
		            break;
		    }
			DocRelease();
			CacheVoltage((int)source);
		}

		/// <summary>
		/// This function return current power source selected for programming/reading.
		/// </summary>
		/// <returns></returns>
		public PP_ComLib_Wrapper.enumVoltages actGetVoltageSource()
		{
			return (PP_ComLib_Wrapper.enumVoltages)GetVoltage();
		}

		/// <summary>
		/// This function is used to get operation result.
		/// </summary>
		/// <returns></returns>
		public int actGetLastOpResult()
		{
			return m_lastOpRes;
		}

		/// <summary>
		/// This function is used to get last error.
		/// </summary>
		/// <returns></returns>
		public string actGetLastError()
		{
			return m_sLastError;
		}
		#endregion

		/// <summary>
		/// Toggle state of external power.
		/// </summary>
		/// <returns></returns>
		public int actTogglePower()
		{
			int hr, power = 0;
			hr = pp.GetPower(ref power, ref m_sLastError);
			if (SUCCEEDED(hr))
			{
				if (power != 0)
				{
					pp.PowerOff(ref m_sLastError);
				}
				else
				{
					pp.PowerOn(ref m_sLastError);

					// this is needed due to when power is active it can not be changed
					// this is just to meet the limitation
					actSetVoltageSource(actGetVoltageSource());
				}
			}
			// Returns the result of the GetPower query; the outcome of PowerOn or PowerOff is not
			// reported.
			return hr;
		}

		/// <summary>
		/// This function is used to program PSOC.
		/// </summary>
		/// <returns></returns>
		public void actProgram()
		{
			// While busy, the Program button acts as Abort. UpdateControls keeps it enabled and
			// swaps its image and tooltip.
			if (!IsBusy())
			{
				AppendTextToLog(">>>Program requested");

				// The settings are a fresh snapshot passed to the worker as its start argument, so
				// GUI edits during programming do not reach the running operation.
				GetGuiSettings(out m_programmingSettings);
				// A Thread object can be started only once, so every run needs a new one.
				CreateWorkingThread();
				workingThread.Start(m_programmingSettings);
			}
			else
			{
				actAbort();
			}
		}

		/// <summary>
		/// Set programmer power status.
		/// </summary>
		/// <param name="state"></param>
		public void actSetPower(bool state)
		{
			if (state)
			{
				pp.PowerOn(ref m_sLastError);
			}
			else
			{
				pp.PowerOff(ref m_sLastError);
			}
		}

		/// <summary>
		/// Abort long operation here
		/// </summary>
		public void actAbort()
		{
			if (!IsBusy())
			{
				return;
			}

			// too complicated operation, 
		    // because the thread can not be terminated immediately
		    // there are some threads created in PSoC Programmer 
		    // which have to be killed first.
			this.Cursor = Cursors.WaitCursor;
			// DoEvents lets the wait cursor paint before the blocking steps below. Any queued UI
			// events also run at this point.
			Application.DoEvents();
			
			// avoid using programmer during 'Abort'
			timerUI.Stop();

			// kill PSoC programmer process
			Process pspProcess = Process.GetProcessById(m_serverProcessID);
			// The id is the one returned by _StartSelfTerminator in StartProgrammer.
			// Process.GetProcessById throws ArgumentException if that process is no longer
			// running.
			pspProcess.Kill();

			// terminate main thread because PP COM Server is still ins use
			// until PSoC Programmer is killed.
			workingThread.Abort();

			// wait while thread is really aborted
			workingThread.Join(1000);
			
			// StopProgrammer sets pp to null first, because StartProgrammer returns E_FAIL while
			// pp is set. The new pp gets fresh event subscriptions and a new self-terminator
			// process id.
			StopProgrammer();
			StartProgrammer();

			// very important first to update list of programmers
			UpdatePortList();

			actUpdateProgressBar(0, 0);
			timerUI.Start();
			this.Cursor = Cursors.Arrow;
			Application.DoEvents();

			// Forcing E_FAIL makes the next tick show FAIL. lastBusyStatus is still true from the
			// aborted run, so GetCurrentStatus turns this result into Busy.FAIL.
			m_lastOpRes = E_FAIL;
			AppendTextToLog("Operation canceled!");
			// Reopens the cached active port on the new pp instance. actSetActivePort also blinks
			// the LED, logs the version and reapplies the selected voltage.
			actSetActivePort(GetActivePort());

			// In power-cycle mode the target is switched off after the abort; Reset mode leaves
			// the power as it is.
			if (GetAcquireMode() == "Power")
			{
				actSetPower(false);
			}
		}

		/// <summary>
		/// This function copies text from log window to clipboard.
		/// </summary>
		public void actCopy()
		{
			try
			{
				if (dgvLog != null) {
					string sBuf = "";
					string sTrslate = "\r\n";
					int cntRows = dgvLog.SelectedRows.Count;
					// Selected cells are joined from the highest index down, with CRLF between
					// them and none after the last. With a single log column, cell i belongs to
					// row i.
					for (int i = cntRows - 1; i >= 0; i--)
					{
						if (i <= 0) {
							sTrslate = "";
						}
						sBuf += dgvLog.SelectedCells[i].Value + sTrslate;
					}
					// With nothing selected, sBuf is empty. Clipboard.SetText throws for an empty
					// string, and the catch turns that into a no-op.
					Clipboard.SetText(sBuf);
				}
			} catch (Exception) {
			}
		}

		/// <summary>
		/// This function clears log window.
		/// </summary>
		public void actClear()
		{
			try {
				if (dgvLog != null) {
					dgvLog.Rows.Clear();
				}
			} catch (Exception) 
		    {
		    }
		}

		/// <summary>
		/// This function is used to display help.
		/// </summary>
		public void actHelp() 
		{
			string path;
			if (! PersistantData.GetAppPath(out path))
			{
				return;
			}

			// The help file is looked for beside the application path from PersistantData. Without
			// a stored path, nothing happens.
			string pathToHelp = path + "\\PRoC_UI_Programmer.chm";
			Help.ShowHelp(helpParent, pathToHelp);
		}
		//---------------------- ICache implementation ------------------------

		/// <summary>
		/// Save acquire mode.
		/// </summary>
		/// <param name="mode"></param>
		public void CacheAcquireMode(string mode)
		{
			m_cache.AcquireMode = mode;
		}

		/// <summary>
		/// Return current acquire mode.
		/// </summary>
		/// <returns>Cached acquire mode.</returns>
		public string GetAcquireMode()
		{
			return m_cache.AcquireMode;
		}

		/// <summary>
		/// Cache verification flag.
		/// </summary>
		/// <param name="mode"></param>
		public void CacheVerification(int mode)
		{
			m_cache.Verification = mode;
		}

		/// <summary>
		/// Return cached verification mode.
		/// </summary>
		/// <returns></returns>
		public int GetVerification()
		{
			return m_cache.Verification;
		}

		/// <summary>
		/// Cache voltage value as integer.
		/// </summary>
		/// <param name="val">Voltage value</param>
		public void CacheVoltage(int val)
		{
			m_cache.Voltage = val;
		}

		/// <summary>
		/// Return cached voltage value.
		/// </summary>
		/// <returns>Cached voltage value.</returns>
		public int GetVoltage()
		{
			return m_cache.Voltage;
		}

		/// <summary>
		/// Get current device family (cached).
		/// </summary>
		/// <returns></returns>
		public string GetFamilyName()
		{
			return this.m_cache.FamilyName;
		}

		/// <summary>
		/// Cache device family name.
		/// </summary>
		/// <param name="name"></param>
		public void CacheFamilyName(string name)
		{
			this.m_cache.FamilyName = name;
		}

		/// <summary>
		/// Return current device name.
		/// </summary>
		/// <returns></returns>
		public string GetDeviceName()
		{
			return this.m_cache.DeviceName;
		}

		/// <summary>
		/// Cache device name.
		/// </summary>
		/// <param name="name"></param>
		public void CacheDeviceName(string name)
		{
			this.m_cache.DeviceName = name;
		}

		/// <summary>
		/// Return name of selected programmer.
		/// </summary>
		/// <returns></returns>
		public string GetSelectedPort()
		{
			return m_cache.SelectedPortName;
		}

		/// <summary>
		/// Cache name of selected programmer.
		/// </summary>
		/// <param name="name"></param>
		public void CacheSelectedPort(string name)
		{
			m_cache.SelectedPortName = name;
		}

		/// <summary>
		/// Return name of active programmer.
		/// </summary>
		/// <returns></returns>
		public string GetActivePort()
		{
			return m_cache.ActivePortName;
		}

		/// <summary>
		/// Cache name of active programmer.
		/// </summary>
		/// <param name="name"></param>
		public void CacheActivePort(string name)
		{
			m_cache.ActivePortName = name;
		}

		/// <summary>
		/// Return currently used hex file path.
		/// </summary>
		/// <returns></returns>
		public string GetHexFile()
		{
			return m_cache.HexFile;
		}

		/// <summary>
		///  Cache last used hex file
		/// </summary>
		/// <param name="name"></param>
		public void CacheHexFile(string name)
		{
			m_cache.HexFile = name;
		}

		/// <summary>
		///  Return last 5 used hex files
		/// </summary>
		/// <returns></returns>
		public List<string> GetHexFileList()
		{
			return this.m_RecentHexFileList.GetFileList();
		}

		/// <summary>
		///  Cache last 5 used hex files
		/// </summary>
		/// <param name="hexFileList"></param>
		public void CacheHexFileList(List<string> hexFileList)
		{
			this.m_RecentHexFileList.SetFileList(hexFileList);
		}
	}
}
