/*
 * Implements MainForm's menu and toolbar actions and the accessors behind its settings interfaces.
 * The actions move text between the script editor, the output boxes, files and the clipboard,
 * configure the connected port and drive the chart and the auxiliary dialogs. Shared state runs
 * through g_VarStruct for variable settings, m_cache for remembered paths and port settings, and
 * m_port for the device. Programmatic edits to richTextBoxInput sit between TurnOffTextChanged and
 * TurnOnTextChanged, usually with Process("all") in between. The accessor region only reads and
 * writes m_cache fields or form controls, with no validation.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using PortLibrary;
using System.Reflection;

using I2C_ScriptEngine;

namespace USBtoI2C
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form, IActions, IVarSettings, II2CBootloader, IExportDialog, ICache, IMessageFilter, IData
	{
		#region OnClick menu and toolbar buttons

		private delegate void DelegateProgID(string progID);

		/// <summary>
		/// Chooses a mailbox file, then asks for an address in the mailbox-type address form, then
		/// reads the file. If the read fails, sText holds the message that is shown. Otherwise the
		/// outbox variables are loaded when present and the script for the chosen address replaces
		/// the editor text.
		/// </summary>
		public void actOpenMBMFile()
		{
			if (openMBMfileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				string	sFileName	 = openMBMfileDialog.FileName;
				string	sFileExt	 = Path.GetExtension(sFileName);
				// The address form is set to mailbox type and its bootloader-type checkbox
				// disabled before it is shown, so it opens in that mode.
				addrForm.SetFormType(AddressForm.fType.MailBox);
				addrForm.EnableBootldrTypeCheckbox(false);
				if(addrForm.ShowDialog() == DialogResult.OK)
				{
					bool			outbox_enable = false;
					MailboxImport	import = new MailboxImport();
					//read file
					string			sText;

					if(!SUCCEEDED(import.ReadMBM(sFileName, out sText)))
						MessageBox.Show(sText, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
					else
					{
						//load outbox settings
						if(import.GetOutboxSize() != 0)
						{
							import.LoadVarsToStruct(ref g_VarStruct);
							// The settings form gets the freshly loaded g_VarStruct only when the
							// outbox size is nonzero; otherwise the current variable settings stay
							// as they are.
							theVarSettingsForm.SetGlobalVarStruct(ref g_VarStruct);
							theVarSettingsForm.SetIActions(this);
							theVarSettingsForm.LoadDataToForm(ref g_VarStruct);
							outbox_enable = true;
						}

						//get shell script
						string	script = "";
						import.GetScript(addrForm.GetCurrentAddress(), out script);
						// The editor is emptied and then refilled while text-change handling is
						// off.
						TurnOffTextChanged();
						richTextBoxInput.Text = "";
						richTextBoxInput.Text = script;

						// Variable settings are accepted only after the new script is in the
						// editor and text-change handling is back on, and only when the file had a
						// nonzero outbox size.
						TurnOnTextChanged();

						//accept outbox settings
						if(outbox_enable) AcceptVarSettings();
					}
				}
			}
		}

		/// <summary>
		/// Saves the editor as plain text, starting the dialog in the cached folder. An IOException
		/// shows a warning and any other exception is swallowed. The folder is cached whenever the
		/// dialog returns OK, whether or not the write succeeded.
		/// </summary>
		public void actSaveSendDataAs()
		{
			this.saveInputScriptFileDialog.InitialDirectory = GetSaveScriptFileAsPath();
			if(this.saveInputScriptFileDialog.ShowDialog() == DialogResult.OK)
			{
				string st = this.saveInputScriptFileDialog.FileName;
				try
				{
					richTextBoxInput.SaveFile(saveInputScriptFileDialog.FileName, RichTextBoxStreamType.PlainText);
				}
				catch (IOException)
				{
					MessageBox.Show("Cannot access '" + saveInputScriptFileDialog.FileName + "' file! It is being used by another process.", "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				catch
				{
				}
				this.CacheSaveScriptFileAsPath(GetPath(st));
			}
			
		}

		/// <summary>
		/// Works like actSaveSendDataAs, but saves the output box and uses its own cached folder.
		/// </summary>
		public void actSaveReceiveDataAs()
		{
			this.saveOutputScriptFileDialog.InitialDirectory = GetSaveReceiveScriptFileAsPath();
			if(this.saveOutputScriptFileDialog.ShowDialog() == DialogResult.OK)
			{
				string st = this.saveOutputScriptFileDialog.FileName;
				try
				{
					richTextBoxOutput.SaveFile(saveOutputScriptFileDialog.FileName, RichTextBoxStreamType.PlainText);
				}
				catch (IOException)
				{
					MessageBox.Show("Cannot access '" + saveOutputScriptFileDialog.FileName + "' file! It is being used by another process.", "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				catch
				{
				}
				this.CacheSaveReceiveScriptFileAsPath(GetPath(st));
			}
			
		}

		public void actSelectAll()
		{
			RichTextBox tb = GetActiveTextBox();
			if (tb != null) tb.SelectAll();
		}

		public void actCut()
		{
			RichTextBox tb = GetActiveTextBox();
			string s = tb != null ? tb.SelectedText : "";
			// Clipboard.SetText throws on an empty string, so the empty check is needed before
			// copying and cutting.
			if (tb != null && s != "")
			{
				Clipboard.SetText(s);
				tb.Cut();
			}
		}

		public void actCopy()
		{
			RichTextBox tb = GetActiveTextBox();
			string s = tb != null ? tb.SelectedText : "";
			if (tb != null && s != "")
			{
				// Tries the clipboard up to 10 times with 10 ms pauses, about 100 ms at most, and
				// returns on the first success. The clipboard can be busy in another process, and
				// a failure after the last try is dropped silently.
				for (int i = 0; i < 10; i++ )
					try { Clipboard.SetText(s); return;}
					catch { System.Threading.Thread.Sleep(10); }
			}
		}

		public void actPaste()
		{
			RichTextBox tb = GetActiveTextBox();
			if (tb != null) 
			{ 
				// Pasting in the Text format keeps the editor free of rich-text formatting.
				tb.Paste(DataFormats.GetFormat(DataFormats.Text)); 
			}
		}

		public void actClearMemo()
		{
			RichTextBox tb = GetActiveTextBox();
			if (tb != null) 
			{
				// Clearing the output box also clears clOutput, so the log and the visible text
				// stay in step.
				if(tb == richTextBoxOutput) logSystem.clOutput.ClearLog();
				tb.Clear();
			}
		}

		public void actClearStatusWindows()
		{
			// Tab 0 clears the output log and box and tab 3 clears the data collector. Any other
			// tab does nothing.
			switch(this.tabControl.SelectedIndex)
			{
				case 0:
					this.logSystem.clOutput.ClearLog();
					this.richTextBoxOutput.Clear();
					break;
				case 3:
					this.rtbDataCollector.Clear();
					break;
			}
		}

		/// <summary>
		/// Builds "r 00" plus one token for each active variable and puts it in place of the
		/// selection. Index i counts inactive entries too; for three variables with the second
		/// inactive, the tokens come from GetVarCommandByType(type0, 0) and
		/// GetVarCommandByType(type2, 2).
		/// </summary>
		public void actInsertCommand()
		{
			string str1 = "r 00";
			string str2 = "";

			this.SetInsertCmdLine(true);
			for (int i = 0; i < g_VarStruct.VarSettings.Count; i++)
			{
				if (g_VarStruct.VarSettings[i].Active == false) continue;
				str2 += (" " + GetVarCommandByType(g_VarStruct.VarSettings[i].Type, i));
			}
			richTextBoxInput.SelectedText = str1 + str2;

			// The whole script is reprocessed after the insert.
			actProcessScriptEditor();
		}

		public void actInsertRowAbove()
		{
			// Finds the start of the caret's line and inserts a line break there. The caret then
			// moves one step forward so it stays on the same character; for example, a caret at 12
			// on a line starting at 10 ends at 13.
			int scrPos = richTextBoxInput.SelectionStart;
			int cLineNumber = richTextBoxInput.GetLineFromCharIndex(richTextBoxInput.SelectionStart);
			int cFirstLineSymbolPos = richTextBoxInput.GetFirstCharIndexFromLine(cLineNumber);
			richTextBoxInput.SelectionStart = cFirstLineSymbolPos;
			richTextBoxInput.SelectedText = "\r\n";
			richTextBoxInput.SelectionStart = scrPos + 1;

			actProcessScriptEditor();
		}

		public void	actInsertRowBelow()
		{
			int scrPos = richTextBoxInput.SelectionStart;
			int cLineNumber = richTextBoxInput.GetLineFromCharIndex(richTextBoxInput.SelectionStart);
			int cFirstLineSymbolPos = richTextBoxInput.GetFirstCharIndexFromLine(cLineNumber);
			// The break goes at the end of the current line, found as the line start plus its
			// length. This is after the caret, so the caret returns to its old index unchanged.
			richTextBoxInput.SelectionStart = cFirstLineSymbolPos + richTextBoxInput.Lines[cLineNumber].Length;
			richTextBoxInput.SelectedText = "\r\n";
			richTextBoxInput.SelectionStart = scrPos;

			actProcessScriptEditor();
		}

		public void actDataSettings()
		{
			theVarSettingsForm.SetGlobalVarStruct(ref g_VarStruct);
			theVarSettingsForm.SetIActions(this);
			theVarSettingsForm.LoadDataToForm(ref g_VarStruct);
			// The snapshot in CopyOfGVarStruct is taken before the dialog opens. Nothing else in
			// this method uses it; only OK leads to AcceptVarSettings.
			g_VarStruct.CopyTo(ref CopyOfGVarStruct);
			theVarSettingsForm.SetLoadSavePath(this.GetOpenVarSettingsPath(), this.GetSaveVarSettingsPath());
			if(theVarSettingsForm.ShowDialog() == DialogResult.OK)
			{
				AcceptVarSettings();
			}
		}
		public void actProtocolConfigDialog()
		{
			string error_str = "";
			object my_data  = null;
			// Asks the port for its supported SPI frequencies and RX8 baud rates and loads them
			// into the protocol form with the cached config. The port name is taken from the
			// cache. On OK the edited config is cached first and then applied.
			if(m_port == null) return;

			m_port.SPI_GetSupportedFreq(out my_data, out error_str);

			//SPI setup
			int[] sup_freq;

			ProtConfig testConfig = GetProtConfig();
			testConfig.portName = this.GetPortName();
			// If the port returns something other than an int array, the form receives null.
			ProtocolConfigForm.SPI_FreqUpdates(my_data as int[], ref testConfig);
		
			if(m_port == null) return;
			m_port.RX8_GetBaudRate(out sup_freq);

			ProtocolConfigForm.RX8_BitsPerSecUpdates(sup_freq);
			ProtocolConfigForm.LoadStructToForm(testConfig);


			if(ProtocolConfigForm.ShowDialog() == DialogResult.OK)
			{
				ProtocolConfigForm.SaveFormToStruct(ref testConfig);

				CacheProtConfig(testConfig);

				actSetProtocolConfig(testConfig);

			}
		}
		#region Handlers & Local Functions

		/// <summary>
		/// Branches on the cached protocol, not on protConfig. Only the I2C branch reads the
		/// argument, for the speed and the pins of the detected bridge. Any protocol other than SPI
		/// or I2C falls to RX8 configuration.
		/// </summary>
		public void actSetProtocolConfig(ProtConfig protConfig)
		{
			if(GetProtocol() == enum_Interfaces.SPI)
			{
				actSetSPIConfiguration();
			}
			else if(GetProtocol() == enum_Interfaces.I2C)
			{
				actSetI2CSpeed(protConfig.speed);

				if(IsTTBridge())
				{
					actSetTTBridgeI2CPins(protConfig.ttBridgeI2CPins);
				}
				else if(IsDVKProg1())
				{
					actSetDVKProg1I2CPins(protConfig.dvkProg1I2CPins);
				}

			}
			else
			{
				actSetRX8Configuration();
			}

		}

		/// <summary>
		/// Reads power from the port. A failed read returns silently, leaving the error in
		/// m_sLastError. Nonzero power opens the bootloader form directly. Zero power marks the
		/// supply as not external, and only after the user confirms is it marked external and the
		/// form opened.
		/// </summary>
		public void actBootloader()
		{
			int			iPower = 0;
			
			if(m_port == null) return;
			
			int nStatus = m_port.GetPower(out iPower, out m_sLastError);

			if(!SUCCEEDED(nStatus)) return;

			if (iPower != 0)
			{
				I2CBootLoaderForm.ShowDialog();
			}
			else
			{
				I2CBootLoaderForm.SetExternaly(false);

				DialogResult status = MessageBox.Show
					(
					"Power is not detected on the active port.\r\n"+
					"If power will be supplied externaly press continue, else cancel.",
					"Warning!",
					MessageBoxButtons.OKCancel,
					MessageBoxIcon.Warning
					);
				if (status == DialogResult.OK)
				{
					I2CBootLoaderForm.SetExternaly(true);
					if (I2CBootLoaderForm.ShowDialog() == DialogResult.OK)
					{
					}
				}
			}
		}

		public void actSaveOther()
		{
		}

		public void actShowFlagsChartSettings()
		{
			// l centers the settings form using its width before that width is replaced by the
			// main form's. For example, X=100, main width 800 and settings width 400 give l=300. t
			// sits one sixth of the height above the bottom edge: Y=50 and height 600 give t=550.
			int l = this.Location.X + this.Width / 2 - flagsChartSettingsForm.Width / 2;
			int t = this.Location.Y + this.Height - this.Height / 6;
			this.flagsChartSettingsForm.Width = this.Width;
			this.flagsChartSettingsForm.StartPosition = FormStartPosition.Manual;
			Point fcsfLoc = new System.Drawing.Point(l, t);
			this.flagsChartSettingsForm.Location = fcsfLoc;

			this.flagsChartSettingsForm.LoadStructToForm(g_VarStruct);
			this.flagsChartSettingsForm.UpdateFlagsChartSettingsContlols();
			// The settings form opens modeless, with its message filter added just before Show and
			// InitFlags run after it.
			flagsChartSettingsForm.AddMessageFilter();
			flagsChartSettingsForm.Show();
			this.InitFlags();
		}

		public void actSaveWaveForm()
		{

		}

		public void actCopyWaveForm()
		{
			int w = 0, h = 0;
			this.GetChartSize(out w, out h);
			Bitmap bmp;
			// Renders the chart at its current size and puts the bitmap on the clipboard.
			this.chart.DrawToBitmap(w, h, out bmp);

			Clipboard.SetImage((Image)bmp);
		}

		public void actClearWaveForm()
		{
			logSystem.ClearTableLog();
			this.logSystem.ClearFlagsChartLog();
		}

		public void actExit()
		{
			Close();
		}

		public void actAbout()
		{
			theAboutBox.ShowDialog();
		}

		public void actDocumentsLoad()
		{
			openDocsDialog.RestoreDirectory = false;
			openDocsDialog.FileName = "";
			// The documents dialog opens in the Documents folder under the startup path every
			// time. RestoreDirectory is false.
			openDocsDialog.InitialDirectory = Application.StartupPath + "\\Documents";
			if(this.openDocsDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// The chosen file is opened with the shell's associated program, and only if it
				// still exists.
				if(File.Exists(openDocsDialog.FileName)) 
					System.Diagnostics.Process.Start(openDocsDialog.FileName);
			}

		}

		public void actHelp()
		{
			string sFileName;
			Assembly assembly = Assembly.GetEntryAssembly();
			string str = Path.GetDirectoryName(assembly.Location);
			// The help file is expected next to the entry assembly, and ct is passed as the
			// parent.
			sFileName = str+"\\HelpFile.chm";

			Help.ShowHelp(ct, sFileName);
		}

		public void actLoadVars()
		{
			// Records are added before the chart and series are initialized, then the flag
			// indexes.
			this.logSystem.addRecords();
			this.InitChart();
			this.InitSeriesData();
			this.InitFlagsIndexes();
		}

		public void actSetBustFileName(string fileName)
		{
			// A null fileName falls back to the cached path, and only the file name part is shown
			// in both the label and its tooltip.
			string fn = GetFileName(fileName ?? GetSaveBustFileNamePath());
			labelFName.Text = fn;
			toolTip.SetToolTip(labelFName, labelFName.Text);
		}

		public void actHighQuality()
		{
			chart.Smoothing = true;
		}

		public void actNormalQuality()
		{
			chart.Smoothing = false;
		}

		public void actSetLinearChartScale()
		{
			// AxisYScale is set true by the linear-scale action and false by the log-scale action.
			chart.AxisYScale = true;
		}

		public void actSetHighQuality()
		{
			// The quality setting is changed first and the matching radio button is checked after.
			actHighQuality();
			rbHight.Checked = true;
		}

		public void actSetNormalQuality()
		{
			actNormalQuality();
			rbNormal.Checked = true;
		}

		public void actSetLogChartScale()
		{
			chart.AxisYScale = false;
		}

		public void actProcessScriptEditor()
		{
			TurnOffTextChanged();
			// Reprocesses the whole script with text-change handling off.
			Process("all");
			TurnOnTextChanged();
		}
		
		public void actLinePlot()
		{
			chart.ChartView = Chart.enumChartView.cvLine;
		}

		public void actBarGraph()
		{
			chart.ChartView = Chart.enumChartView.cvBar;
		}

		#endregion
		#endregion

		#region IVarSettings Members
		public string GetPortName()
		{
			return m_cache.m_sPort;
		}

		public void CachePortName(string portName)
		{
			m_cache.m_sPort = portName;
		}

		public enum_Interfaces GetProtocol()
		{
			return m_cache.m_protocol;
		}

		public void CacheProtocol(enum_Interfaces protocol)
		{
			m_cache.m_protocol = protocol;
		}

		public string GetOpenScriptFilePath()
		{
			return m_cache.m_OpenScriptFilePath;
		}

		public void CacheOpenScriptFilePath(string scriptPath)
		{
			m_cache.m_OpenScriptFilePath = scriptPath;
		}

		public string GetOpenBLScriptFilePath()
		{
			return m_cache.m_OpenBootLoaderFilePath;
		}

		public void CacheOpenBLScriptFilePath(string scriptPath)
		{
			m_cache.m_OpenBootLoaderFilePath = scriptPath;
		}

		public string GetSaveScriptFileAsPath()
		{
			return m_cache.m_SaveScriptFileAsPath;
		}

		public void CacheSaveScriptFileAsPath(string scriptPath)
		{
			m_cache.m_SaveScriptFileAsPath = scriptPath;
		}

		public string GetSaveReceiveScriptFileAsPath()
		{
			return m_cache.m_SaveReceiveScriptFileAsPath;
		}

		public void CacheSaveReceiveScriptFileAsPath(string scriptPath)
		{
			m_cache.m_SaveReceiveScriptFileAsPath = scriptPath;
		}
		public string GetOpenVarSettingsPath()
		{
			return m_cache.m_OpenVarSettingsPath;
		}

		public void CacheOpenVarSettingsPath(string scriptPath)
		{
			m_cache.m_OpenVarSettingsPath = scriptPath;
		}

		public string GetSaveVarSettingsPath()
		{
			return m_cache.m_SaveVarSettingsPath;
		}

		public void CacheSaveVarSettingsPath(string scriptPath)
		{
			m_cache.m_SaveVarSettingsPath = scriptPath;
		}

		public void CacheSaveBustFileNamePath(string path)
		{
			m_cache.m_SaveBustFileNamePath = path;
		}

		public string GetSaveBustFileNamePath()
		{
			return m_cache.m_SaveBustFileNamePath;
		}

		public ProtConfig GetProtConfig()
		{
			return m_cache.m_ProtConfigVar;
		}

		public void CacheProtConfig(ProtConfig config)
		{
			m_cache.m_ProtConfigVar = config;
		}

		public enum_Voltages GetVoltageSource()
		{
			return m_cache.m_VoltageSource;
		}

		public void CacheVoltageSource(enum_Voltages source)
		{
			m_cache.m_VoltageSource = source;
		}

		public enum_I2CSpeed GetI2Cspeed()
		{
			// The speed is kept inside m_ProtConfigVar, so CacheProtConfig and CacheI2Cspeed
			// overwrite each other's speed.
			return m_cache.m_ProtConfigVar.speed;
		}
		public void CacheI2Cspeed(enum_I2CSpeed speed)
		{
			m_cache.m_ProtConfigVar.speed = speed;
		}

		public bool IsBusy() 
		{
			return ScriptEngine.IsBusy();
		}

		public bool IsConnected() 
		{
			return (guiStatusNow.Connection == Connection.CONNECTED);
		}

		public int GetPortList(out string[] ports)
		{
			object my_ports;
			// On failure the out array is empty, not null, and the port status is returned either
			// way. A non-string-array result on success gives null.
			int nStatus = Port.GetPorts(out my_ports, out m_sLastError);
			if(SUCCEEDED(nStatus))
				ports = my_ports as string[];
			else
				ports = new string [] {};
			return nStatus;
		}

		public int GetPower(out int power)
		{
			// With no port, power is 0 and the result is -1. Otherwise the port's status is
			// returned.
			power = 0;
			if(m_port == null) return -1;
			return m_port.GetPower(out power, out m_sLastError);
		}

		public int SetSendAllStrings(bool state)	
		{
			checkBoxSendAllStrings.Checked = state;
			return 0;
		}

		public int SetRepeatCount(int count)		
		{
			// NumericUpDown.Value throws when count is outside the control's Minimum and Maximum.
			// None of these setters catches that, and each returns 0 on success.
			numericUpDownRepeatCount.Value = count;
			return 0;
		}

		public int SetScanPeriod(int count)		
		{
			numericUpDownScanPeriod.Value = count;
			return 0;
		}

		public bool IsVarSettingsFormActive()
		{
			// Created is true while the form's window exists, so this and the two checks below
			// report whether each dialog is currently open.
			return theVarSettingsForm.Created;
		}

		public bool IsBLFormActive()
		{
			return I2CBootLoaderForm.Created;
		}

		public bool IsEDFormActive()
		{
			return theExportDialog.Created;
		}

		public int ClearLog()
		{
			richTextBoxOutput.Clear(); 
			return 0;
		}

		public int ClearEditor()	
		{
			richTextBoxInput.Clear(); 
			return 0;
		}

		public int ClearToFileLog()
		{
			rtbDataCollector.Clear(); 
			return 0;
		}


		public int LoadScriptFile(string FileName)
		{
			string FN = FileName;
			TurnOffTextChanged();
			// A missing file returns -1 before loading. On success the file loads as plain text,
			// is processed as a whole and its folder is cached.
			if(!System.IO.File.Exists(FN)) return -1;
			else
			{
				richTextBoxInput.LoadFile(FN, RichTextBoxStreamType.PlainText);
				Process("all");
				TurnOnTextChanged();
				CacheOpenScriptFilePath(GetPath(FN));
			}
			return 0;
		}

		public int SetCursorPos(int lNumber)
		{
			// lNumber is a zero-based line index. Any exception from an invalid line becomes -1.
			try{richTextBoxInput.Select(richTextBoxInput.GetFirstCharIndexFromLine(lNumber), 0);}
			catch(Exception){return -1;}
			return 0;
		}

		public int SelectText(int startLinePos, int endLinePos)
		{
			// Selects from the start of startLinePos to the end of endLinePos, without the final
			// line break. For lines "ab" and "cde", selecting 0 to 1 gives s=0 and e=3+3=6.
			// Reversed bounds or an invalid line return -1.
			if(startLinePos > endLinePos) return -1;
			else
			{
				try
				{
					int s = richTextBoxInput.GetFirstCharIndexFromLine(startLinePos);
					int e = richTextBoxInput.GetFirstCharIndexFromLine(endLinePos) + richTextBoxInput.Lines[endLinePos].Length;
					richTextBoxInput.Select(s, e - s);
				}
				catch(Exception){return -1;}
			}
			return 0;
		}

		#endregion

	}
}
