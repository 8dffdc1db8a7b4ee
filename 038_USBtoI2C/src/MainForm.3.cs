/*
 * MainForm's action handlers carry out the commands behind the main window. They run scripts built
 * from the input text once, repeatedly or into a file. They also list I2C devices, toggle power,
 * keep the programmer list and the active port, and push protocol, voltage, speed, pin and bus
 * settings to the port. Script runs follow one path: pick a line range, turn it into a script with
 * GenerateScript, set the log mode, then hand the script to ScriptEngine, while logSystem writes
 * results into the text, table and chart views. The handlers share m_port, m_programmerCaps,
 * ScriptEngine, logSystem and the cache. actLoadMainForm must run first, because it creates the
 * log and the engine that every other handler uses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Diagnostics;

using System.Windows.Forms;
using System.IO;
using PortLibrary;
using Chart;
using System.Xml.Serialization;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting;

namespace USBtoI2C
{
    public partial class MainForm : System.Windows.Forms.Form, 
        IActions, IVarSettings, II2CBootloader, 
        IExportDialog, ICache, IMessageFilter, IData
    {
        #region Subform commands
        /// <summary>
        /// Stops any running script and lets pending window messages run. It then resets the bus
        /// through ResetBus(true), showing "wait..." in the status strip during the reset and
        /// "reset device" afterwards.
        /// </summary>
        public void actReset()
        {
            ScriptEngine.Stop();
            // DoEvents pumps queued UI messages so the stop and the status text are processed
            // before the bus reset starts.
            Application.DoEvents();
            //Clear display
            logSystem.UpdateStatusStripInfo("wait...");
            CheckEnterInOutRtb();
            //Performing device reset
            ResetBus(true);            
            logSystem.UpdateStatusStripInfo("reset device");
        }

        /// <summary>
        /// Stops the script engine. When a port is open and I2C is the selected protocol, it also
        /// tells the programmer to stop, and KitProg3 and MiniProg4 take a different branch from
        /// every other programmer.
        /// </summary>
        public void actStop()
        {
            int iStopResult = ScriptEngine.Stop();
            Application.DoEvents();
            //If Selected I2C protocol then stop run using I2C_Stop (kitprog FW >= v2.13)
            if (m_port != null && guiStatusNow.protocol == PortLibrary.enum_Interfaces.enum_I2C)
            {
                if (!IsKitProg3() && !IsMiniProg4())
                {
                    string sErr;
                    object oResult;                    
                    // A transfer with fixed arguments and no data is issued. Its status, result
                    // object and error text are not checked.
                    int iRet = m_port.I2C_DataTransfer((byte)0x00,
                                                        (byte)0x08,                                                        
                                                        (int)0x00,
                                                        (object)null,
                                                        out oResult,
                                                        out sErr);
                }
                else
                {                    
                    // On KitProg3 and MiniProg4 the bus is reset only when ScriptEngine.Stop
                    // returned -101. Any other stop result leaves the bus as it is.
                    if (iStopResult == -101)
                    {
                        ResetBus(false);                        
                    }
                }
            }
        }

        /// <summary>
        /// Asks the programmer for the addresses of devices on the I2C bus and writes each one to
        /// the log as 8-bit and 7-bit hex. Returns the status of I2C_GetDeviceList, or -1 when no
        /// port is open.
        /// </summary>
        public int actList()
        {
            string sLastError, sListOfDevices="", sMsg;
            object oResult;
            int iRes = -1;
            logSystem.UpdateStatusStripInfo("wait...");
            CheckEnterInOutRtb();
            // With no open port nothing is logged and the status strip stays at "wait...".
            if (m_port == null) return(iRes);
            iRes = m_port.I2C_GetDeviceList(out oResult, out sLastError);
            if (!SUCCEEDED(iRes))
            {
                sListOfDevices = "Failed to enumerate I2C devices";                
            }
            else
            {
                byte[] addr = oResult as byte[];
                // An empty address list is logged as "No devices found" and the method returns
                // early, so the status strip is not set to "ok" in that case.
                if (addr.Length == 0)
                {
                    sListOfDevices = "No devices found";                                        
                    logSystem.AppendTextToLog(sListOfDevices);
                    return (iRes);
                }
                sListOfDevices = "Devices list:  8bit  7bit";
                for (int i = 0; i < addr.Length; i++)
                {
                    // Shifting the 7-bit address left by one gives the 8-bit form, and both are
                    // printed as two-digit upper-case hex. For example, 0x50 prints as "A0" and
                    // "50", and 0x08 prints as "10" and "08" because of the padding.
                    sListOfDevices += "\r\n     address:  " + Convert.ToString((addr[i] << 1), 16).PadLeft(2, '0').ToUpper()
                                  + "    " + Convert.ToString(addr[i], 16).PadLeft(2, '0').ToUpper();

                }
                
            }
            logSystem.AppendTextToLog(sListOfDevices);
            logSystem.UpdateStatusStripInfo("ok");
            return(iRes);

        }

        /// <summary>
        /// Runs the chosen commands repeatedly with the repeat count and scan period from the
        /// numeric controls, once the user confirms the warning prompt. The line range is the whole
        /// input when "send all" is checked, else the selection, else the command under the caret.
        /// </summary>
        public void actRepeat()
        {
            if (ShowWarningPrompt() != DialogResult.Yes)
                return;

            int iLineFrom=0, iLineTo=0, iEnd, iBegin;
            if (checkBoxSendAllStrings.Checked)
            {
                iLineFrom = 0;
                iLineTo = richTextBoxInput.Lines.Length-1;
            }
            else
            {
                // If anything is selected - take command(s) from selection
                if (richTextBoxInput.SelectionLength == 0)
                    GetCurrentCmdRange(ref iLineFrom, ref iLineTo);
                else
                {
                    // Both ends of the selection are mapped to line numbers, so a selection
                    // touching part of a line takes in that whole line.
                    iEnd = richTextBoxInput.SelectionStart + richTextBoxInput.SelectionLength;
                    iBegin = richTextBoxInput.SelectionStart;
                    iLineFrom = richTextBoxInput.GetLineFromCharIndex(iBegin);
                    iLineTo = richTextBoxInput.GetLineFromCharIndex(iEnd);
                }
            }            
            // Generate pure command script from the text in input window
            //
            string sScript = GenerateScript(iLineFrom, iLineTo);                               
            //
            logSystem.SetMode(Log.LogMode.REPEAT);            
            //Records all executes into file log
            if (richTextBoxOutput.Lines.Length >0)
                if(richTextBoxOutput.Lines[richTextBoxOutput.Lines.Length-1] == "")
                {
                    // Remove last enter string, cuz log adds a new line before each new command
                    RemoveEnterFromLog();
                }
            // The log's output part is initialised from the current output lines after any
            // trailing blank line has been removed.
            logSystem.clOutput.InitLog(richTextBoxOutput.Lines);     
            //Deletes previous log in table(and charts) view            
            logSystem.ClearTableLog();
            // Chart and flags chart results from an earlier run are cleared along with the table,
            // so the views start empty for this run.
            logSystem.ClearChartLog();
            logSystem.ClearFlagsChartLog();

            // The X-axis type is copied from the chart settings to the engine before every run, so
            // a changed setting applies to the next repeat.
            ScriptEngine.SetAxisXType(g_VarStruct.ChartSettingsStruct.AxisX_Type);
            
            // Under RX8 the range must hold a single RX8 command, which CheckIfRX8CmdFound
            // decides. Otherwise an error box is shown and nothing runs.
            if (GetProtocol() == enum_Interfaces.enum_RX8)
            {
                I2C_ScriptEngine.CmdInfo RX8Cmd = null;

                if (!CheckIfRX8CmdFound(ref RX8Cmd, iLineFrom, iLineTo))
                {
                    MessageBox.Show("Can't start Repeat mode!\r\nIt should be single RX8 command.", "Error !", MessageBoxButtons.OK, MessageBoxIcon.Error);                                                            
                    return;
                }

                // For RX8, repeat count and scan period are both set to zero before the numeric
                // controls are read for RunScript.
                SetRepeatCount(0);
                SetScanPeriod(0);
            }
            //
            I2C_ScriptEngine.RunResult eResult = ScriptEngine.RunScript(sScript,
                                                                        (int)numericUpDownRepeatCount.Value,
                                                                        (int)numericUpDownScanPeriod.Value);
            // CheckEnterInOutRtb runs only when CheckScriptError returns false.
            if (!CheckScriptError(eResult, iLineFrom))
                CheckEnterInOutRtb();            

        }

        /// <summary>
        /// Appends a line break at the end of the read-only output box, lifting ReadOnly only for
        /// the edit and restoring it afterwards.
        /// </summary>
        void AddEnterToLog()
        {
            richTextBoxOutput.ReadOnly=false;

            IntPtr opHandle = richTextBoxOutput.Handle;
            int iEnd = GetWindowTextLength(opHandle);
            // GetWindowTextLength counts each line break as two characters, while the control's
            // character indices count it as one. Subtracting Lines.Length - 1 therefore lands on
            // the end of the text: with lines "ab" and "cd" the window length is 6, so the caret
            // goes to 6 - 2 + 1 = 5, the end of "ab\ncd".
            richTextBoxOutput.Select(iEnd - richTextBoxOutput.Lines.Length + 1, 0);
            richTextBoxOutput.SelectedText = "\r\n";
            
            richTextBoxOutput.ReadOnly=true;
        }

        void RemoveEnterFromLog()
        {
            richTextBoxOutput.ReadOnly=false;

            IntPtr opHandle = richTextBoxOutput.Handle;
            int iEnd = GetWindowTextLength(opHandle);
            // Selects the single last character, which is the break before an empty final line,
            // and replaces it with nothing. With lines "ab" and "" the window length is 4, and 4 -
            // 2 = 2 selects the break at index 2.
            richTextBoxOutput.Select(iEnd - richTextBoxOutput.Lines.Length , 1);
            richTextBoxOutput.SelectedText = "";

            richTextBoxOutput.ReadOnly=true;
        }

        /// <summary>
        /// Runs the chosen commands once. Under RX8 it returns immediately; RX8 commands go through
        /// actRepeat or actToFile, which have RX8 branches.
        /// </summary>
        public void actSend()
        {
            if (GetProtocol() == enum_Interfaces.enum_RX8) return;

            ShowOutputPrompt();

            logSystem.UpdateStatusStripInfo("wait...");
            int iLineFrom = 0, iLineTo = 0, iEnd, iBegin;
            if (checkBoxSendAllStrings.Checked)
            {
                // For "send all" the range runs from character 0 to the text length, which maps to
                // the first and last lines.
                iEnd = richTextBoxInput.Text.Length; iBegin = 0;
                iLineFrom = richTextBoxInput.GetLineFromCharIndex(iBegin);
                iLineTo = richTextBoxInput.GetLineFromCharIndex(iEnd);
            }
            else if (richTextBoxInput.SelectionLength == 0)
                GetCurrentCmdRange(ref iLineFrom, ref iLineTo);
            else
            {
                iEnd = richTextBoxInput.SelectionStart + richTextBoxInput.SelectionLength;
                iBegin = richTextBoxInput.SelectionStart;
                iLineFrom = richTextBoxInput.GetLineFromCharIndex(iBegin);
                iLineTo = richTextBoxInput.GetLineFromCharIndex(iEnd);
            }

            // Records all executes into file log
            if (richTextBoxOutput.Lines.Length != 0)
                if (richTextBoxOutput.Lines[richTextBoxOutput.Lines.Length - 1] != "")
                {
                    // Unlike actRepeat, which removes a trailing blank line, a single send adds
                    // one when the last output line holds text.
                    AddEnterToLog();
                }

            // Generate pure command script from the text in input window
            //
            string sScript = GenerateScript(iLineFrom, iLineTo);                                                
            //            
            logSystem.SetMode(Log.LogMode.SINGLE);
            //
            I2C_ScriptEngine.RunResult eResult = ScriptEngine.RunScript(sScript, 1, 0);
            //
            CheckScriptError(eResult, iLineFrom);
            //
            logSystem.UpdateStatusStripInfo("ok");
        }

        /// <summary>
        /// Runs one command in TOFILE log mode so its results are collected for saving. Under RX8
        /// the range must hold exactly one RX8 command; under any other protocol it must hold
        /// exactly one read command.
        /// </summary>
        public void actToFile()
        {
            if (ShowWarningPrompt() != DialogResult.Yes)
                return;
            int iLineFrom = 0, iLineTo = 0, iEnd, iBegin;
            
            if (checkBoxSendAllStrings.Checked)
            {
                iLineFrom = 0;
                iLineTo = richTextBoxInput.Lines.Length - 1;
            }
            else
            {
                // If anything is selected - take command(s) from selection
                if (richTextBoxInput.SelectionLength == 0)
                    GetCurrentCmdRange(ref iLineFrom, ref iLineTo);
                else
                {
                    iEnd = richTextBoxInput.SelectionStart + richTextBoxInput.SelectionLength;
                    iBegin = richTextBoxInput.SelectionStart;
                    iLineFrom = richTextBoxInput.GetLineFromCharIndex(iBegin);
                    iLineTo = richTextBoxInput.GetLineFromCharIndex(iEnd);
                }
            }
            
            // Optimization is switched off around the command lookup and switched back on before
            // the run.
            ScriptEngine.DoOptimization(false);

            I2C_ScriptEngine.CmdInfo RX8Cmd = null;
            if (GetProtocol() == enum_Interfaces.enum_RX8)
            {                
                CheckIfRX8CmdFound(ref RX8Cmd, iLineFrom, iLineTo);
                if (RX8Cmd == null)
                {
                    MessageBox.Show("Can't start ToFile mode!\r\nIt should be single RX8 command.", "Error !", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            else
            {                
                // RX8Cmd also receives the read command found for the other protocols; the same
                // variable serves both branches.
                CheckIfI2CReadCommandFound(ref RX8Cmd, iLineFrom, iLineTo);
                if (RX8Cmd == null)
                {
                    MessageBox.Show("Can't start ToFile mode!\r\nIt should be single read command.", "Error !", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            ScriptEngine.DoOptimization(true);

            ScriptEngine.SetAxisXType(g_VarStruct.ChartSettingsStruct.AxisX_Type);

            // Collected data, the file log, the table and both charts are cleared before the run,
            // so the views show only this command's results.
            logSystem.SetMode(Log.LogMode.TOFILE);
            logSystem.ClearCollectedData();
            logSystem.ClearFileLog();
            logSystem.ClearTableLog();
            logSystem.ClearChartLog();
            logSystem.ClearFlagsChartLog();
            List<I2C_ScriptEngine.CmdInfo> ListCmds = new List<I2C_ScriptEngine.CmdInfo>();
            ListCmds.Add(RX8Cmd);
            // The engine gets a one-command list, with zero for both numeric arguments. A false
            // return means it refused to start, which the message attributes to another running
            // script.
            if (!ScriptEngine.RunCommands(ListCmds, 0, 0))
            {
                MessageBox.Show("Can't start execution!\r\nApplication is busy now, other script is running.", "Error !", MessageBoxButtons.OK, MessageBoxIcon.Error); 
                return;
            }
        }

        /// <summary>
        /// Sets the file that burst data is saved to. A given path is checked and used directly,
        /// while a null path opens the save dialog instead. The result is 0, except -1 for a path
        /// that fails the root checks.
        /// </summary>
        public int actFileName(string FileName)
        {
            if (FileName != null)
            {
                string root;
                try
                {
                    // GetPathRoot throws on a malformed path, and that is reported as -1.
                    root = Path.GetPathRoot(FileName);
                }
                catch (Exception)
                {
                    return -1;
                }
                // A relative path has an empty root, which Directory.Exists rejects, so only
                // rooted paths on an existing drive or share pass. For example, "C:\data\b.txt"
                // passes when C:\ exists, while "b.txt" returns -1.
                if (!Directory.Exists(root))
                    return -1;

                // The path is cached before the dialog fields are filled, because both
                // InitialDirectory and FileName are read back from that cache.
                CacheSaveBustFileNamePath(FileName);

                saveBurstFileNameDialog.InitialDirectory = GetSaveBustFileNamePath();

                saveBurstFileNameDialog.FileName = GetSaveBustFileNamePath();

                //firstly call console mode scripting
                actSetBustFileName(FileName);

                return 0;
            }
            else
            {
                bool isReturned = false;
                // The dialog keeps its current folder when GetPath of that folder returns an empty
                // string; otherwise it moves to the cached path.
                if (GetPath(saveBurstFileNameDialog.InitialDirectory) != "")
                    saveBurstFileNameDialog.InitialDirectory = GetSaveBustFileNamePath();
                //The code below is required by changes in the Chart v2.0 is library
                saveBurstFileNameDialog.FileName = GetSaveBustFileNamePath();

                if (saveBurstFileNameDialog.ShowDialog() == DialogResult.OK)
                    isReturned = true;
                    
                // The dialog's file name is cached whatever the answer, but actSetBustFileName
                // runs only after OK.
                CacheSaveBustFileNamePath(saveBurstFileNameDialog.FileName);
                //Set file,        
                if(isReturned)
                    actSetBustFileName(null);
                return 0;
            }
        }
        
        /// <summary>
        /// Flips target power and reads the power status before and after to see whether it
        /// changed. Returns the status of the last port call, or -1 when there is no port or the 5
        /// V warning is declined.
        /// </summary>
        public int actTogglePower()
        {            
            int iRes, iPower, iPowerNew;
            string sMsg = null;
            bool fPowerToggled = true;
            if (m_port == null) 
            {
                AppendTextToLog("Failed to get power!");
                return(-1);
            }
   
            iRes = m_port.GetPower(out iPower, out m_sLastError);
            if (SUCCEEDED(iRes))
            {
                // Only bit 0x02 of the power status counts as power on; other bits are ignored.
                // For example, a status of 0x03 masks to 0x02, so power is switched off.
                iPower &= 0x02;                
                if (iPower != 0)
                {                    
                    iRes = m_port.PowerOff(out m_sLastError);
                    if (SUCCEEDED(iRes)) sMsg = "Powered OFF";                                                                                
                }
                else
                {
                    // Show warning
                    enum_Voltages V_source = actGetVoltageSource();
                    // The 5 V warning is shown only while _frmWarningVoltageShown is false. That
                    // flag is set after the first showing whatever the answer, and the form object
                    // is created once and reused.
                    if (V_source == enum_Voltages.enum_5V && _frmWarningVoltageShown==false)
                    {
                        if (_frmWarningVoltage == null)
                            _frmWarningVoltage = new FrmWarningVoltage(true);
                        DialogResult dlgresult = _frmWarningVoltage.ShowDialog();

                        _frmWarningVoltageShown = true;

                        if (dlgresult != DialogResult.OK)
                        {
                            AppendTextToLog("Power ON canceled");
                            return -1;
                        }
                    }

                    // Perform Power on and re-set Power Voltage with last selected source
                    iRes = m_port.PowerOn(out m_sLastError);                    
                    if (SUCCEEDED(iRes)) sMsg = "Powered ON";                    
                    // After power on, the voltage chosen in the radio buttons is applied again.
                    actSetVoltageSource(actGetVoltageSource());
                }
                
                iRes = m_port.GetPower(out iPowerNew, out m_sLastError);
                if (SUCCEEDED(iRes))
                {
                    iPowerNew &= 0x02;
                    // fPowerToggled is true when the masked bit is unchanged, which is the case
                    // that prints the warning. It also stays true when the first GetPower fails,
                    // so a failed read leads to the same warning.
                    fPowerToggled = iPower == iPowerNew;
                }
            }

            if (fPowerToggled)
            {                                
                AppendTextToLog("WARNING: Power was not toggled! Please unplug and replug the programmer into the USB port or Toggle the power again");                
            }
            else if (sMsg != null)
            {                        
                AppendTextToLog(sMsg);
            }           
            
            return iRes;
        }

        /// <summary>
        /// Adds a programmer to the bridge list when it supports I2C or RX8, and makes it active if
        /// no port is open yet. COM-port names are appended at the end, and other names go before
        /// the first COM-port entry.
        /// </summary>
        public void actAddDeviceToList(string progID)
        {              
            // Check to see if the port is I2C or RX8 capable before adding it to the listbox
            if (!IsI2Csupported(progID) && !IsRX8supported(progID))
                return;
           
            // Signify that at least one capable programmer is connected
            m_fConnected = true;
                       
            m_lastConnectedDevice = progID;

            // associate the listbox
            if (listBoxBridges.Items.Count == 0)
                listBoxBridges.Items.Add(progID);
            else
            if (Port.IsCOMPort(progID))
            {
                //Add acquired port WITHOUT any reordeing!
                listBoxBridges.Items.Add(progID);
            }
            else
            {
                //Search the first non COM port!
                for (int i = 0; i < listBoxBridges.Items.Count; i++)
                {
                    // Example: with the list [ProgA, COM3], a new non-COM entry ProgB is inserted
                    // at index 1, giving [ProgA, ProgB, COM3].
                    if (Port.IsCOMPort(listBoxBridges.Items[i].ToString()))
                    {
                        listBoxBridges.Items.Insert(i, progID);
                        break;
                    }
                }
            }
            
            // Set the port since we must've set a programmer
            if (!PortLibrary.Port.IsPortOpen())
                actSetActivePort(progID);            
        }

        /// <summary>
        /// Removes a programmer from the bridge list when an entry with exactly that name exists.
        /// If that programmer is the open port, the port is closed as well.
        /// </summary>
        public void actRemoveDeviceFromList(string progID)
        {
            int idx_to_remove = 0;
            bool idx_to_remove_isFound = false;            

            object o;
            Port.GetPorts(out o, out m_sLastError);
            
            for (int i = 0; i < listBoxBridges.Items.Count; i++)
            {
                if (listBoxBridges.Items[i].ToString() == progID)
                {
                    idx_to_remove = i;
                    idx_to_remove_isFound = true;
                    break;
                }
            }

            if (idx_to_remove_isFound)
            {
                listBoxBridges.Items.RemoveAt(GetSelectedIndexByName(progID));                                
                // The port is closed only when its name matches the removed entry; removing
                // another programmer leaves the open port alone.
                if(m_port != null)
                    if (m_port.GetPortName() == progID)
                    {                        
                        actClosePort();
                    }                
            }
        }
        
        /// <summary>
        /// Makes the named programmer the active port and configures it in a fixed order: open it,
        /// set the protocol, set engine optimization and name, hand the port to the engine and the
        /// bootloader form, then set voltage, cache and list selection. Returns the status from
        /// OpenPort or actSetProtocol, or -1 from the null-port checks.
        /// </summary>
        public int actSetActivePort(string port)
        {
            int iStatus = -1;                       
                        
            try {
                iStatus = OpenPort(port);
                // Each failure is turned into an exception so the catch block handles them all in
                // one place by clearing the list selection.
                if (!SUCCEEDED(iStatus))
                    throw new Exception();
                
                guiStatusNow.PortName = port;

                // The current protocol is applied again through actSetProtocol, which falls back
                // to one the new programmer supports. If that fails, the port is closed again.
                iStatus = actSetProtocol(GetProtocol());
                if (!SUCCEEDED(iStatus))
                {
                    // actClosePort calls this method with an empty name, so closing runs through
                    // the same open path and the same catch block.
                    actClosePort();
                    throw new Exception();
                }

                // Mini3 doesn't support concurrent write+read for now
                if (port.StartsWith("MiniProg3"))
                {                    
                    ScriptEngine.DoOptimization(true);
                    ScriptEngine.SetPortName(port);                    
                }
                else
                {
                    ScriptEngine.SetPortName(port);
                    ScriptEngine.DoOptimization(false);
                }

                if (m_port == null)
                {
                    AppendTextToLog("Failed to set port in script engine!");
                    return -1;
                }                
                ScriptEngine.SetPort(m_port);

                if (m_port == null)
                {
                    AppendTextToLog("Failed to set port in bootloader form!");
                    return -1;
                }
                I2CBootLoaderForm.SetPort(m_port);

                // The voltage from GetVoltageSource goes through actSetVoltageSource, which falls
                // back to a level the programmer reports.
                actSetVoltageSource(GetVoltageSource());

                // The port name is cached and selected in the list only after every step has
                // passed; early returns and exceptions skip both.
                CachePortName(port);
                listBoxBridges.SelectedIndex = GetSelectedIndexByName(port);                                                        

            }
            catch {                
                port = "";
                listBoxBridges.SelectedIndex = -1;
            }

            return iStatus;
        }

        public int actClosePort()
        {
            return actSetActivePort("");
        }

        /// <summary>
        /// Picks a protocol the programmer supports by testing enum bits against its capability
        /// byte. The requested protocol wins if present, then I2C, SPI and RX8 in that order, and
        /// with none set the result is enum_NONE. Example: a request for SPI on a programmer whose
        /// byte has only the I2C bit returns enum_I2C.
        /// </summary>
        enum_Interfaces GetSupportedProtocol(enum_Interfaces protocol)
        {
            if ((m_programmerCaps[PortLibrary.Port.PRG_CAPS_SUPPORTED] & (byte)protocol) != 0)
                return protocol;            
            else if ((m_programmerCaps[PortLibrary.Port.PRG_CAPS_SUPPORTED] & (byte)enum_Interfaces.enum_I2C) != 0) return enum_Interfaces.enum_I2C;
            else if ((m_programmerCaps[PortLibrary.Port.PRG_CAPS_SUPPORTED] & (byte)enum_Interfaces.enum_SPI) != 0) return enum_Interfaces.enum_SPI;
            else if ((m_programmerCaps[PortLibrary.Port.PRG_CAPS_SUPPORTED] & (byte)enum_Interfaces.enum_RX8) != 0) return enum_Interfaces.enum_RX8;
            
            return enum_Interfaces.enum_NONE;
        }

        /// <summary>
        /// Switches the port to a supported protocol, ticks the matching radio button, caches the
        /// choice, tells the script engine and applies the stored protocol configuration. Returns
        /// the port's status, or -1 when there is no port.
        /// </summary>
        public int actSetProtocol(enum_Interfaces protocol)
        {
            int iRet=-1;
            string sErr="";
            protocol = GetSupportedProtocol(protocol);

            // For enum_NONE no case matches, so iRet stays -1 and "Failed! " is logged with an
            // empty error text. enum_NONE is still cached and passed to the engine.
            switch (protocol)
            {
                case enum_Interfaces.enum_I2C:
                    if (m_port == null)
                    {
                        AppendTextToLog(String.Format("Failed to protocol on {0}!", protocol));
                        return -1;
                    }
                    iRet = m_port.SetProtocol(enum_Interfaces.enum_I2C, out sErr);                    
                    rbI2C.Checked = true;
                    break;

                case enum_Interfaces.enum_SPI:
                    if (m_port == null)
                    {
                        AppendTextToLog(String.Format("Failed to protocol on {0}!", protocol));
                        return -1;
                    }

                    iRet = m_port.SetProtocol(enum_Interfaces.enum_SPI, out sErr);
                    rbSPI.Checked = true;
                    break;

                case enum_Interfaces.enum_RX8:
                    if (m_port == null)
                    {
                        AppendTextToLog(String.Format("Failed to protocol on {0}!", protocol));
                        return -1;
                    }
                        
                    iRet = m_port.SetProtocol(enum_Interfaces.enum_RX8, out sErr);
                    rbRX8.Checked = true;
                    break;
                
            }
            
            // Caching and the engine update happen whether or not SetProtocol succeeded.
            CacheProtocol(protocol);            
            ScriptEngine.SetProtocol(protocol);

            if (!SUCCEEDED(iRet))
                AppendTextToLog("Failed! " + sErr);

            // The stored protocol configuration is applied after every protocol change, including
            // a failed one.
            actSetProtocolConfig(GetProtConfig());

            return iRet;
        }

        /// <summary>
        /// Reads the voltage from the radio buttons, checking 5 V, 3.3 V, 2.5 V and 1.8 V in that
        /// order. With none checked it reports 5 V.
        /// </summary>
        enum_Voltages actGetVoltageSource()
        {            
            if (radioButton5V.Checked) return enum_Voltages.enum_5V;            
            if (radioButton33V.Checked) return enum_Voltages.enum_3p3V;            
            if (radioButton25V.Checked) return enum_Voltages.enum_2p5V;
            if (radioButton18V.Checked) return enum_Voltages.enum_1p8V;
            return enum_Voltages.enum_5V;
        }

        /// <summary>
        /// Returns the requested voltage when the programmer's voltage capability byte has its bit.
        /// Otherwise it tries 5 V, then 3.3 V, then 2.5 V. Example: asking for 5 V when only the
        /// 3.3 V bit is set returns enum_3p3V.
        /// </summary>
        enum_Voltages GetSupportedVoltageSource(enum_Voltages source)
        {
            byte caps = m_programmerCaps[PortLibrary.Port.PRG_CAPS_VOLTAGE];                        
            if ((caps & (byte)source) != 0) return source;
            if ((caps & (byte)enum_Voltages.enum_5V) != 0) return enum_Voltages.enum_5V;
            if ((caps & (byte)enum_Voltages.enum_3p3V) != 0) return enum_Voltages.enum_3p3V;
            if ((caps & (byte)enum_Voltages.enum_2p5V) != 0) return enum_Voltages.enum_2p5V;
            if ((caps & (byte)enum_Voltages.enum_1p8V) != 0) return enum_Voltages.enum_2p5V;
            return enum_Voltages.enum_2p5V;
        }

        /// <summary>
        /// Sends a supported voltage to the port as text such as "3.3", ticks its radio button and
        /// caches it. A value outside the four cases unchecks every button and returns without
        /// caching.
        /// </summary>
        public void actSetVoltageSource(enum_Voltages source)
        {
            source = GetSupportedVoltageSource(source);
            
            switch (source)
            {
                case enum_Voltages.enum_5V:
                    if (m_port == null)
                    {
                        AppendTextToLog(String.Format("Failed to set voltage on {0} V!", source));
                        return;
                    }
                    // The port's error text is written to m_sLastError and is not checked here.
                    m_port.SetPowerVoltage("5.0", out m_sLastError);
                    radioButton5V.Checked = true;
                    break;
                case enum_Voltages.enum_3p3V:
                    if (m_port == null)
                    {
                        AppendTextToLog(String.Format("Failed to set voltage on {0} V!", source));
                        return;
                    }                    
                    m_port.SetPowerVoltage("3.3", out m_sLastError);
                    radioButton33V.Checked = true;
                    break;
                case enum_Voltages.enum_2p5V:
                    if (m_port == null)
                    {
                        AppendTextToLog(String.Format("Failed to set voltage on {0} V!", source));
                        return;
                    }
                    m_port.SetPowerVoltage("2.5", out m_sLastError);
                    radioButton25V.Checked = true;
                    break;
                case enum_Voltages.enum_1p8V:
                     if (m_port == null)
                    {
                        AppendTextToLog(String.Format("Failed to set voltage on {0} V!", source));
                        return;
                    }
                    m_port.SetPowerVoltage("1.8", out m_sLastError);
                    radioButton18V.Checked = true;
                    break;
                default:
                    radioButton5V.Checked = false;
                    radioButton33V.Checked = false;
                    radioButton25V.Checked = false;
                    radioButton18V.Checked = false;
                    return;
            }

            CacheVoltageSource(source);
        }

        /// <summary>
        /// Replaces the requested speed with 50 kHz when the cached protocol speed is 5 kHz and the
        /// programmer is none of the listed types. Otherwise the requested speed passes through
        /// unchanged.
        /// </summary>
        enum_I2CSpeed GetSupportedSpeed(enum_I2CSpeed speed)
        {
            // firmware on MP3 doesn't recognize 5kHz speed
            if (!IsMiniProg3() && !IsTTBridge() && !IsDVKProg1() && !IsKitProg1MHz() && !IsKitProg3() && !IsMiniProg4()
                && m_cache.m_ProtConfigVar.speed == enum_I2CSpeed.FIVE_KHZ)
                speed = enum_I2CSpeed.FIFTY_KHZ;
            return speed;
        }

        /// <summary>
        /// Sends a supported I2C clock speed to the port and caches it. Only the four listed speeds
        /// are handled; any other value is ignored without a log entry.
        /// </summary>
        public void actSetI2CSpeed(enum_I2CSpeed speed)
        {
            speed = GetSupportedSpeed(speed);
            switch (speed)
            {                
                case enum_I2CSpeed.FIFTY_KHZ:
                    if (m_port == null)
                    {
                        AppendTextToLog(String.Format("Failed to set speed CLK on {0}!", speed));
                        return;
                    }
                    // The cache is updated after I2C_SetSpeed whatever its status, because that
                    // status is not checked.
                    m_port.I2C_SetSpeed(enum_I2CSpeed.FIFTY_KHZ, out m_sLastError);
                    CacheI2Cspeed(enum_I2CSpeed.FIFTY_KHZ);                    
                    break;
                case enum_I2CSpeed.ONEHUNDREDEIGTY_SIX_KHZ:
                    if (m_port == null)
                    {
                        AppendTextToLog(String.Format("Failed to set speed CLK on {0}!", speed));
                        return;
                    }
                    m_port.I2C_SetSpeed(enum_I2CSpeed.ONEHUNDREDEIGTY_SIX_KHZ, out m_sLastError);
                    CacheI2Cspeed(enum_I2CSpeed.ONEHUNDREDEIGTY_SIX_KHZ);
                    break;
                case enum_I2CSpeed.FOURHUNDRED_KHZ:
                    if (m_port == null)
                    {
                        AppendTextToLog(String.Format("Failed to set speed CLK on {0}!", speed));
                        return;
                    }
                    m_port.I2C_SetSpeed(enum_I2CSpeed.FOURHUNDRED_KHZ, out m_sLastError);
                    CacheI2Cspeed(enum_I2CSpeed.FOURHUNDRED_KHZ);
                    break;
                case enum_I2CSpeed.FIVE_KHZ:
                    if (m_port == null)
                    {
                        AppendTextToLog(String.Format("Failed to set speed CLK on {0}!", speed));
                        return;
                    }
                    m_port.I2C_SetSpeed(enum_I2CSpeed.FIVE_KHZ, out m_sLastError);
                    CacheI2Cspeed(enum_I2CSpeed.FIVE_KHZ);
                    break;
            }
        }

        /// <summary>
        /// Selects the I2C pin connector by passing pins to SetProtocolConnector. A failure is
        /// logged with the port's error text, and the status is returned either way.
        /// </summary>
        public int actSetTTBridgeI2CPins(int pins)
        {
            string sErr="";
            if (m_port == null)
            {
                AppendTextToLog("Failed to set I2C Pins!!!");
                return(-1);
            }
            int iStatus = m_port.SetProtocolConnector(pins, out sErr);
            if (!SUCCEEDED(iStatus))
                AppendTextToLog("Failed to set I2C Pins! " + sErr);                        
            return iStatus;
        }

        /// <summary>
        /// Follows the same steps as actSetTTBridgeI2CPins, with the same connector call and
        /// messages.
        /// </summary>
        public int actSetDVKProg1I2CPins(int pins)
        {
            string sErr = "";
            if (m_port == null)
            {
                AppendTextToLog("Failed to set I2C Pins!!!");
                return (-1);
            }
            int iStatus = m_port.SetProtocolConnector(pins, out sErr);
            if (!SUCCEEDED(iStatus))
                AppendTextToLog("Failed to set I2C Pins! " + sErr);
            return iStatus;
        }

        /// <summary>
        /// Always returns ONEHUNDREDEIGTY_SIX_KHZ, independent of the cache and the port.
        /// </summary>
        public enum_I2CSpeed actGetI2CSpeed()
        {
            return enum_I2CSpeed.ONEHUNDREDEIGTY_SIX_KHZ;
        }

        /// <summary>
        /// Configures the SPI bus from the stored protocol configuration: bit order, mode,
        /// frequency and a one-byte slave-select array. Returns the port's status, or -1 when there
        /// is no port.
        /// </summary>
        public int actSetSPIConfiguration()
        {            
            ProtConfig currentCfg = GetProtConfig();
            string sErr="";            
            // slave select pin is passed only on Kitprog2(interfaceVersion) and Kitprog3 (slaveSelect)
            byte[] ss = new byte[] { (IsKitProg2() || IsKitProg3() || IsMiniProg4()) ? currentCfg.slaveSelect : currentCfg.interfaceVersion };
            if (m_port == null)
            {
                AppendTextToLog("Failed to initialize SPI!");
                return -1;
            }
            int iStatus = m_port.SPI_ConfigureBus(currentCfg.bitOrder,
                                            currentCfg.mode,
                                            currentCfg.freq,
                                            ss,
                                            out sErr);
            if (!SUCCEEDED(iStatus))
                AppendTextToLog("Failed to initialize Bridge device! " + sErr);                                                

            return iStatus;
        }

        /// <summary>
        /// Sets RX8 link parameters through a name-to-value dictionary passed to RX8_SetParams. COM
        /// ports get data bits, stop bits, parity and speed, while other ports first select a
        /// connector and pass only the speed.
        /// </summary>
        public int actSetRX8Configuration()
        {
            int iStatus = 0;
            ProtConfig currentCfg = GetProtConfig();
            string sErr="";
            Dictionary<string, object> dic = new Dictionary<string, object>();

            if (m_port == null)
            {
                AppendTextToLog("Failed to initialize port!");
                return(-1);
            }
            // For ULP set COM parameters
            if (Port.IsCOMPort(m_port.GetPortName()))
            {
                dic.Add("DATA_BITS", currentCfg.comportDataBits);
                dic.Add("STOP_BITS", currentCfg.comportStopBit);
                dic.Add("PARITY", currentCfg.comportParityType);
                dic.Add("BITS_PER_SEC", currentCfg.comportBitsPerSec);
            }
            else
            {
                // For MiniProg3 set connectors
                int connector;
                // The connector index is 0 for the exact text "5 pin" and 1 for any other value.
                if (currentCfg.mp3Pins == "5 pin")
                    connector = 0;
                else
                    connector = 1;

                if (m_port == null)
                {
                    AppendTextToLog(String.Format("Failed to initialize Port's connector - {1}! {0}", sErr, currentCfg.mp3Pins));
                    return(-1);
                }
                // A connector failure returns at once, before RX8_SetParams is called.
                iStatus = m_port.SetProtocolConnector(connector, out sErr);
                if (!SUCCEEDED(iStatus))
                {
                    AppendTextToLog(String.Format("Failed to initialize Port's connector! {0}", sErr));
                    return iStatus;
                }                
                dic.Add("BITS_PER_SEC", currentCfg.mp3BitsPerSec);
            }

            if (m_port == null)
            {
                AppendTextToLog(String.Format("Failed to initialize Port! {0}", sErr));                
                MessageBox.Show(sErr, "COM Port Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return (-1);
            }

            // An RX8_SetParams failure is both logged and shown in a message box with the port's
            // error text.
            iStatus = m_port.RX8_SetParams(dic, out sErr);
            if (!SUCCEEDED(iStatus))
            {
                AppendTextToLog(String.Format("COM Port Error! Failed to initialize Port! {0}", sErr));
                MessageBox.Show(sErr, "COM Port Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);                
            }

            return iStatus;
        }

        /// <summary>
        /// Enumerates ports and hands the names to AddSupportedDevicesToList. A failed enumeration
        /// or an empty list leaves the bridge list unchanged.
        /// </summary>
        public void actLoadPortList()
        {
            int status;
            object o;            
            status = Port.GetPorts(out o, out m_sLastError);
            if (!SUCCEEDED(status))
                return;
            
            string[] portlist = o as string[];

            if (portlist.Length == 0)
                return;
           
            // Add found programmers to the list box
            AddSupportedDevicesToList(portlist);   
        }

        /// <summary>
        /// Runs the form's startup. Port.Initialize must succeed first. The code then wires device
        /// events, builds the lexem and syntax tables, the log, the script engine, the timer, the
        /// settings structures and the subforms, and finally lists ports, restores UI settings and
        /// loads a script.
        /// </summary>
        public void actLoadMainForm()
        {       
            // Create the port
            string sErr="";
            int status = Port.Initialize((Form)this, out sErr);            
            if (!SUCCEEDED(status))
            {
                string message = "PSoC Programmer COM-object failed to start!\r\n" +
                                    "Either the COM-object is not registered or it could not be found on the local machine.\r\n" +
                                    "The Programmer will now quit!\r\n" +
                                    "Try to reinstall this software.";

                MessageBox.Show(message, "PSoC Programmer COM-object failed to start!", MessageBoxButtons.OK, MessageBoxIcon.Error);            

                // MainForm_FormClosed is detached before Close so its handler does not run for a
                // form whose port layer never started.
                FormClosed -= MainForm_FormClosed;
                this.Close();
                return;
            }                                          

            // From here on, attach and removal events from the port layer drive
            // OnProgrammerConnected and OnProgrammerDisconnected.
            Port.DeviceAttached += OnProgrammerConnected;
            Port.DeviceRemoved += OnProgrammerDisconnected;
                       
            toolStripStatusLabelBridgeNumber.Paint +=
                new System.Windows.Forms.PaintEventHandler(toolStripStatusLabelBridgeNumber_Paint);            
            toolStripStatusLabelPower.Paint +=
                 new System.Windows.Forms.PaintEventHandler(toolStripStatusLabelPower_Paint);            

            //Create table             
            CLexemT = new I2C_ScriptEngine.CLexemTable();
            //Creare lexem for spacing table
            CLexemIT = new I2C_ScriptEngine.CLexemTable();
            //Create lexem analizer                     
            CLexemA = new I2C_ScriptEngine.CLexemAnalizer(CLexemT);
            //Create syntax analizer
            CSyntaxA = new I2C_ScriptEngine.CSyntaxAnalizer(CLexemT);

            InitHelpTable();

            //
            // Set text box style
            //
            SetTextBoxStyle();            

            // The log is wired to every output view and to this form before the script engine
            // exists, since the engine receives it through SetLog.
            logSystem = new Log();
            logSystem.SetSyncObject(this);
            logSystem.SetTextLog(richTextBoxOutput);
            logSystem.SetFileLog(rtbDataCollector);
            logSystem.SetTableLog(dgvCollector);
            logSystem.SetChartLog(chart);
            logSystem.SetStatusInfo(statusStrip);
            logSystem.SetGVarStruct(g_VarStruct);
            logSystem.SetLFlags(labelFV);
            logSystem.SetIActions(this);
            theExportDialog.SetChart(chart);
            theExportDialog.SetLog(logSystem);
            theExportDialog.SetGVarStruct(g_VarStruct);
            flagsChartSettingsForm.SetGVarStruct(this.g_VarStruct);
            flagsChartSettingsForm.SetChart(chart);
            flagsChartSettingsForm.SetFormInstance(this);

            // Create script engine             
            ScriptEngine = new I2C_ScriptEngine.CScriptEngine();
            ScriptEngine.SetLog(logSystem);            
            ScriptEngine.SetVariables(this.g_VarStruct);

            //Create burst progress            
            BuildProgressShow(true);            
            //And cycle
            BuildRunningShow(false);            
           
            //Create and start update routine
            TimerUpdateRoutine = new System.Windows.Forms.Timer();
            // A Windows Forms timer raises Tick on the UI thread, so TimerUpdateStatus can touch
            // controls directly.
            TimerUpdateRoutine.Enabled = true;
            TimerUpdateRoutine.Interval = 350; // per second =>3 times 
            TimerUpdateRoutine.Tick += TimerUpdateStatus;

            //Create forms
            addrForm = new AddressForm();
            // The capacities 32 and 16 are only initial sizes; the lists grow beyond them.
            g_VarStruct.VarSettings = new List<VariableSettings>(32);
            g_VarStruct.FlagsSettings = new List<FlagSettings>(16);

            //Init structue
            InitStruct(ref g_VarStruct);

            // CopyOfGVarStruct gets its own new lists, so it shares no list objects with
            // g_VarStruct.
            CopyOfGVarStruct.VarSettings = new List<VariableSettings>(32);
            CopyOfGVarStruct.FlagsSettings = new List<FlagSettings>(16);
            //Init structue
            InitStruct(ref CopyOfGVarStruct);

            //
            theVarSettingsForm = new VarSettingsForm();
            // The bootloader form exists before the ports are listed, because actSetActivePort
            // passes the open port to it.
            I2CBootLoaderForm = new I2CBLForm();
            logSystem.SetBLForm(I2CBootLoaderForm);
                        
            //Add all available programmers to list box        
            actLoadPortList();

            Load_UI_Settings();

            richTextBoxInput.Focus();
           
            // args[0] is the program path, so a script path given on the command line is args[1];
            // without one the last script is reloaded.
            string[] args = Environment.GetCommandLineArgs();
            if (args.Length >= 2)
            {
                LoadScriptFromPath(args[1].ToString());
            }
            else
                LoadLastScript();
        }

        /// <summary>
        /// Saves the script and UI settings first, then stops the script engine and the timer, and
        /// finally shuts down the port layer. Any exception from Port.Finalize is caught and
        /// discarded.
        /// </summary>
        public void actCloseMainform()
        {
            SaveLastScript();
            Save_UI_Settings();            
            // Stop script execution
            ScriptEngine.Stop();                        
            //Stop updating
            TimerUpdateRoutine.Stop();            
            // Close port complitely
            try
            {
                string sErr;
                Port.Finalize(out sErr);
            }
            catch (Exception ex) { };
        }

        /// <summary>
        /// Loads the script file chosen in the dialog, which opens in the cached script folder.
        /// </summary>
        public void actOpenFile()
        {
            openScriptFileDialog.InitialDirectory= GetOpenScriptFilePath();
            if (openScriptFileDialog.ShowDialog() == DialogResult.OK)
            {
                LoadScriptFile(openScriptFileDialog.FileName);
            }
        }

        /// <summary>
        /// Loads a bootloader script. A .DLD file, matched case-insensitively, is converted to
        /// script text using the address and bootloader type from the address form; any other file
        /// is loaded as plain text.
        /// </summary>
        public void actOpenBLFile()
        {
            openBLfileDialog.InitialDirectory = GetOpenBLScriptFilePath();
            if (openBLfileDialog.ShowDialog() == DialogResult.OK)
            {
                string FileName = openBLfileDialog.FileName;
                string strExt;
                strExt = Path.GetExtension(FileName);
                addrForm.SetFormType(AddressForm.fType.Bootldr);
                if (strExt.ToUpper() == ".DLD")
                {
                    addrForm.EnableBootldrTypeCheckbox(true);
                    if (addrForm.ShowDialog() == DialogResult.OK)
                    {
                        //Convert file to scirpt format
                        DLD2IICConverter cDLDC = new DLD2IICConverter();
                        string sScript = "";
                        string sErr = "";
                        byte bAddr = addrForm.GetCurrentAddress();

                        if (!cDLDC.ConvertDLDToIICScript(bAddr, addrForm.GetBootloaderType(), FileName, out sScript, out sErr))
                            MessageBox.Show(sErr, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        else
                        {
                            // TextChanged handling is off while the text is replaced and
                            // Process("all") runs, and is switched back on afterwards.
                            TurnOffTextChanged();
                            richTextBoxInput.Text = "";
                            richTextBoxInput.Text = sScript;
                            Process("all");
                            TurnOnTextChanged();
                        }

                    }
                }
                else
                    richTextBoxInput.LoadFile(openBLfileDialog.FileName, RichTextBoxStreamType.PlainText);

                // The folder is cached even when the address form was cancelled or the conversion
                // failed.
                CacheOpenBLScriptFilePath(GetPath(FileName));
            }
        }
        
        #endregion

    }

}
