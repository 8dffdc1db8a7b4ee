/*
 * Builds the main form's chart flags, status bar, help links and saved window and user settings,
 * and tracks what the rest of the form shows. A timer handler collects the focus, selection, busy,
 * connection and power state into guiStatusNow. IsGuiStatusChanged compares that snapshot with
 * guiStatusPrev, and UpdateControls runs at the end of each tick. Settings are read once at
 * startup by Load_UI_Settings, which pushes each stored value through the Cache* setters and act*
 * actions, and written back by Save_UI_Settings in the same encodings. While a script builds,
 * BuildRunningShow installs the form as a message filter, so mouse and keyboard input is discarded
 * until it is called again with false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using I2C_ScriptEngine;
using PortLibrary;
using System.IO.Ports;
using System.IO;
using Microsoft.Win32;
using Chart;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace USBtoI2C
{
    public partial class MainForm : Form,
                                    IActions, 
                                    IVarSettings, 
                                    II2CBootloader, 
                                    IExportDialog,
                                    ICache,
                                    IMessageFilter,
                                    IData
    {
        /// <summary>
        /// Rebuilds one flag series per active flag, each filled with 101 points (values 0 to 100)
        /// whose colour switches on and off in a pattern. Odd and even series use different run
        /// lengths, so neighbouring flags do not switch in step.
        /// </summary>
        private void InitFlagsOnChart()
        {
            int[] V = new int[1];
            int indexEnableFlag = g_VarStruct.GetActiveFlagsCount();
            double ChartVisibilityMax = 0;
            // The division is done in integers before the result becomes a double, so 3 active
            // flags give 100 / 4 = 25, and 6 flags give 100 / 7 = 14.
            double macroDiv = 100 / (indexEnableFlag + 1);

            // Every old series is removed before any is added, so the series numbers 0..count-1
            // match the loop index below.
            chart.Flag_ClearAllSeries();
            chart.Flag_Thickness = g_VarStruct.ChartSettingsStruct.Thickness;
            chart.Flag_Amplitude = g_VarStruct.ChartSettingsStruct.Amplitude;

            //--------------------Add sers for active flags only -----------
            for (int Dopplel = 0; Dopplel < indexEnableFlag; Dopplel++)
            {
                bool activeColor = false;
                int countTime = 1;
                int l = Dopplel % 2;
                int shie = 0;
                ChartVisibilityMax += macroDiv;
                // Odd series use a run length of 5 and even series a run length of 7.
                shie = (l == 1) ? 5 : 7;

                // The loop index counts active flags only; aux_flags_indexes maps it to the flag's
                // slot in FlagsSettings, which holds the Visible and Position values.
                chart.Flag_SetVisible(Dopplel, g_VarStruct.FlagsSettings[g_VarStruct.aux_flags_indexes[Dopplel]].Visible);
                chart.Flag_SetPosition(Dopplel, g_VarStruct.FlagsSettings[g_VarStruct.aux_flags_indexes[Dopplel]].Position);

                // With run length 7, points 0-6 are inactive and 7-10 active; countTime then
                // resets to 1 and is incremented to 2, so later cycles are 6 inactive and 4
                // active. With run length 5, the count of 11 changes neither branch, so point 10
                // keeps the active colour, and later cycles are 4 inactive and 6 active.
                for (int i = 0; i <= 100; i++)
                {
                    if (countTime <= shie)
                    {
                        activeColor = false;
                    }
                    if ((countTime > shie) && countTime <= shie * 2)
                    {
                        activeColor = true;
                    }
                    // The reset happens before the increment below, so the next point starts at 2,
                    // not at 1.
                    if (countTime == 11) countTime = 1;

                    V[0] = i;
                    chart.Flag_Add(Dopplel, V, activeColor);
                    countTime++;
                }

            }
        }
        /// <summary>
        /// Takes the selected tab's size minus the chart page's padding; the height also loses the
        /// chart settings panel, leaving the area the chart itself covers.
        /// </summary>
        private void GetChartSize(out int w, out int h)
        {
            w = tabControl.SelectedTab.Width - tabPageChart.Padding.Left - tabPageChart.Padding.Right;
            h = tabControl.SelectedTab.Height - tabPageChart.Padding.Top - tabPageChart.Padding.Bottom - panelCSet.Height;
        }
        /// <summary>
        /// Both text boxes get the same bold 12-point Courier New so their columns line up.
        /// </summary>
        private void SetTextBoxStyle()
        {
            richTextBoxInput.Font = new Font("Courier New", 12f, FontStyle.Bold);
            richTextBoxInput.ForeColor = System.Drawing.Color.Black;

            richTextBoxOutput.Font = new Font("Courier New", 12f, FontStyle.Bold);
            richTextBoxOutput.ForeColor = System.Drawing.Color.Black;
        }

        /// <summary>
        /// Part of IMessageFilter: returning true removes the message before it reaches any
        /// control. This is active only between AddMessageFilter and RemoveMessageFilter in
        /// BuildRunningShow.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // Covers the mouse range 0x0200-0x020D and the keyboard range 0x0100-0x0108; every
            // other message, such as paint and timer messages, is still dispatched.
            if (m.Msg >= 0x0200 /* WM_MOUSEFIRST */ && m.Msg <= 0x020D)
                return true;
            else if (m.Msg >= 0x0100 /* WM_KEYFIRST */ && m.Msg <= 0x0108)
                return true;
            return false;
        }
        /// <summary>
        /// Must be called with false after every call with true, or the filter stays installed and
        /// the form keeps ignoring mouse and keyboard input.
        /// </summary>
        private void BuildRunningShow(bool state)
        {
            if (state)
            {
                Cursor = Cursors.WaitCursor;
                // Messages already queued are handled before the filter is installed, so they are
                // still delivered normally.
                System.Windows.Forms.Application.DoEvents();
                System.Windows.Forms.Application.AddMessageFilter(this);
                tsBuildPrBar.Visible = true;
                UpdateBuildingStatusStrip("Building...");
            }
            else
            {
                Cursor = Cursors.Arrow;
                // Removing the filter lets input through again. The cursor is restored first, so
                // the form does not keep the wait cursor once input works.
                System.Windows.Forms.Application.RemoveMessageFilter(this);
                tsBuildPrBar.Visible = false;
                UpdateBuildingStatusStrip("");
            }
        }
        /// <summary>
        /// Subscribes or unsubscribes the single cached handler to the engine's line-compiled
        /// event.
        /// </summary>
        private void BuildProgressShow(bool state)
        {
            // The handler is created once and reused, so the same delegate instance is both added
            // and removed.
            if (eventLineCompiled == null)
                eventLineCompiled = new LineCompiledHandler(ScriptEngine_ExecutedLine);

            if (state)
            {
                // Removing before adding keeps repeated calls with true from subscribing the
                // handler twice; removing a handler that is not subscribed does nothing.
                ScriptEngine.OnLineCompiled -= eventLineCompiled;
                ScriptEngine.OnLineCompiled += eventLineCompiled;
            }
            else
                ScriptEngine.OnLineCompiled -= eventLineCompiled;
        }
        //========================== From interface ICache ============================
        private void CacheOpenVarSettings()
        {
            // Copies the load and save folders chosen in the variable settings form into the path
            // cache, which Save_UI_Settings later writes to persistent data.
            string Load;
            string Save;

            theVarSettingsForm.GetLoadSavePath(out Load, out Save);
            CacheOpenVarSettingsPath(Load);
            CacheSaveVarSettingsPath(Save);
        }
        /// <summary>
        /// Applies the settings form to g_VarStruct, then chooses between reloading the variables
        /// and refreshing the chart. The choice depends on comparing the result with
        /// CopyOfGVarStruct.
        /// </summary>
        private void AcceptVarSettings()
        {
            theVarSettingsForm.SaveFormToData(ref g_VarStruct);
            // The index table is rebuilt from the edited data before the comparison and before
            // anything below reads it.
            g_VarStruct.CreateIndexTable();

            // The comparison is against the copy held in CopyOfGVarStruct; this code only reads
            // that copy.
            if (g_VarStruct.AreVarsAndFlagsIdentical(ref CopyOfGVarStruct))
            {
                //Если изменились только переменные
                actLoadVars();                  //Загружаем переменные
                actProcessScriptEditor();       //Обработка редактора скриптов
            }
            else
            {                
                UpdateChartSettings();                                      //Обновляем настройки графика
            }
        }
        /// <summary>
        /// Pushes the axis settings from g_VarStruct onto the chart. Only Counts_enum gives the
        /// label "cnts"; every other X-axis type is shown as "ms".
        /// </summary>
        private void UpdateChartSettings()
        {            
           chart.AxisXUnits = (g_VarStruct.ChartSettingsStruct.AxisX_Type == enumAxisXUnits.Counts_enum) ? "cnts" : "ms";
           chart.AxisYAutoRange = g_VarStruct.ChartSettingsStruct.AutoRangeAxisY;
           chart.Min = g_VarStruct.ChartSettingsStruct.AxisYMin;
           chart.Max = g_VarStruct.ChartSettingsStruct.AxisYMax;
           // Refresh repaints at once; Invalidate also queues a repaint.
           chart.Refresh();
           chart.Invalidate();
        }
        //========================== Form --> Data  ============================
        public void InitFlags()
        {
            // Flags are rebuilt only while no script is running and the chart holds no data
            // points, so plotted data never sits over freshly reset flag series.
            if (guiStatusNow.IsIdle() && chart.GetPointCountMax() == 0)
            {
                InitFlagsOnChart();
            }
        }

        public void ClearFlags()
        {
            // Uses the same idle and empty-chart guard as InitFlags, so series are never dropped
            // while a run is in progress or data is shown.
            if (guiStatusNow.IsIdle() && chart.GetPointCountMax() == 0)
            {
                chart.Flag_ClearAllSeries();
            }
        }
        //========================== Data --> Form  ============================
        public void LoadDataSettings()
        {
            // The settings form receives the shared struct and this form as its action interface
            // before its fields are filled from the struct and its paths are set.
            theVarSettingsForm.SetGlobalVarStruct(ref g_VarStruct);
            theVarSettingsForm.SetIActions(this);
            theVarSettingsForm.LoadDataToForm(ref g_VarStruct);
            theVarSettingsForm.SetLoadSavePath(GetOpenVarSettingsPath(), GetSaveVarSettingsPath());
        }
        /// <summary>
        /// Passes the chart's current drawable size to the export dialog as the default image size;
        /// the result is always 0.
        /// </summary>
        public int InitExportDialog()
        {
            int w = 0;
            int h = 0;

            GetChartSize(out w, out h);
            theExportDialog.SetWidthHeight(w, h);

            return 0;
        }

        /// <summary>
        /// Pre-parses the script lines between the two indices. It returns false on a script error,
        /// and true with cmdInfo unchanged when there are no commands. It returns true with cmdInfo
        /// set only when the block is exactly one RX8 command.
        /// </summary>
        private bool CheckIfRX8CmdFound(ref CmdInfo cmdInfo, int upIndex, int downIndex)
        {
            List<CmdInfo> infoList = null;
            string text = GenerateScript(upIndex, downIndex);

            RunResult res = ScriptEngine.GetPreparsedInfo(text, ref infoList);

            if (!CheckScriptError(res, upIndex)) return false;
            // An empty block counts as success, so callers must not assume cmdInfo was written
            // when this returns true.
            if (infoList.Count <= 0) return true;

            // Any second command makes the result false, even when the first one is RX8; for
            // example a block of an RX8 command followed by an I2C command returns false.
            if (infoList[0].GetCmdType() == enumCmdType.RX8Cmd && infoList.Count == 1)
            {
                cmdInfo = infoList[0];
                return true;
            }
            return false;            
        }

         /// <summary>
         /// Scans the pre-parsed commands in order and stores the first I2C read command or I2C
         /// parameter command in cmdInfo. If neither is found, or the script has an error, cmdInfo
         /// is left as passed.
         /// </summary>
         private void CheckIfI2CReadCommandFound(ref CmdInfo cmdInfo, int upIndex, int downIndex)
         {
             List<CmdInfo> infoList = null;
             string text = GenerateScript(upIndex, downIndex);
             RunResult res = ScriptEngine.GetPreparsedInfo(text, ref infoList);
             
             if (!CheckScriptError(res, upIndex)) return;

             for (int i = 0; i < infoList.Count; i++)
             {
                 if (infoList[i].GetCmdType() == enumCmdType.I2CCmd)
                 {
                     // Only the first data item's mode is tested, so an I2C command must carry at
                     // least one dataIn entry to get through this line.
                     if (CheckReadByte((int)((CommandInfoI2C)(infoList[i])).dataIn[0].mode))
                     {
                         cmdInfo = infoList[i];

                         // Marks where a multi-byte read starts and ends. One item gets First and
                         // Last together; for three items, item 0 is set to First, item 2 gains
                         // Last and item 1 is unchanged. The list entry itself is changed, since
                         // cmdInfo refers to the same object.
                         if (((CommandInfoI2C)(cmdInfo)).dataIn.Count == 1)
                             ((CommandInfoI2C)(cmdInfo)).dataIn[0].mode = enumVarMode.MultipleReadFirst | enumVarMode.MultipleReadLast;
                         else
                         {
                             ((CommandInfoI2C)(cmdInfo)).dataIn[0].mode = enumVarMode.MultipleReadFirst;
                             ((CommandInfoI2C)(cmdInfo)).dataIn[((CommandInfoI2C)(cmdInfo)).dataIn.Count - 1].mode |= enumVarMode.MultipleReadLast;
                         }
                         return;
                     }
                 }
                 else if (infoList[i].GetCmdType() == enumCmdType.I2CParamCmd)
                 {
                     // A parameter command found before any read command is returned as is,
                     // without mode changes, and ends the scan.
                     cmdInfo = infoList[i];
                     return;
                 }
             }
         }
         /// <summary>
         /// Binds each control to a topic in the compiled help file, so pressing F1 over a control
         /// opens its page.
         /// </summary>
         public void InitHelpTable()
         {
             hpMainForm.HelpNamespace = "HelpFile.chm";
             hpMainForm.SetHelpKeyword(this, "Introduction/First_Topic.htm");
             hpMainForm.SetHelpNavigator(this, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(richTextBoxInput, "Interface/Tabs.htm#Editor");
             hpMainForm.SetHelpNavigator(richTextBoxInput, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(richTextBoxOutput, "Communication/Communication_Results.htm");
             hpMainForm.SetHelpNavigator(richTextBoxOutput, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(toolStrip, "Interface/Tools.htm");
             hpMainForm.SetHelpNavigator(toolStrip, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(tabControl, "Interface/Tabs.htm");
             hpMainForm.SetHelpNavigator(tabControl, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(rtbDataCollector, "Interface/Tabs.htm#Editor");
             hpMainForm.SetHelpNavigator(rtbDataCollector, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(dgvCollector, "Interface/Tabs.htm#Table");
             hpMainForm.SetHelpNavigator(dgvCollector, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(chart, "Interface/Tabs.htm#Chart");
             hpMainForm.SetHelpNavigator(chart, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(rbHight, "Interface/Tabs.htm#Chart");
             hpMainForm.SetHelpNavigator(rbHight, HelpNavigator.Topic);
             
             hpMainForm.SetHelpKeyword(rbNormal, "Interface/Tabs.htm#Chart");
             hpMainForm.SetHelpNavigator(rbNormal, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(rbLinePlot, "Interface/Tabs.htm#Chart");
             hpMainForm.SetHelpNavigator(rbLinePlot, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(rbBarGraph, "Interface/Tabs.htm#Chart");
             hpMainForm.SetHelpNavigator(rbBarGraph, HelpNavigator.Topic);

             // rtbDataCollector was bound to the Editor topic above; this later call replaces it,
             // so that control opens the File section.
             hpMainForm.SetHelpKeyword(rtbDataCollector, "Interface/Tabs.htm#File");
             hpMainForm.SetHelpNavigator(rtbDataCollector, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(buttonFName, "Interface/Tabs.htm#File");
             hpMainForm.SetHelpNavigator(buttonFName, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(groupBoxPower, "Interface/Power_Control.htm");
             hpMainForm.SetHelpNavigator(groupBoxPower, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(gbProtocol, "Interface/Protocol_Supply_Control.htm");
             hpMainForm.SetHelpNavigator(gbProtocol, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(listBoxBridges, "Communication/List_of_Connected_Bridges.htm");
             hpMainForm.SetHelpNavigator(listBoxBridges, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(buttonReset, "Interface/Tool_Buttons.htm");
             hpMainForm.SetHelpNavigator(buttonReset, HelpNavigator.Topic);
             
             hpMainForm.SetHelpKeyword(buttonStop, "Interface/Tool_Buttons.htm");
             hpMainForm.SetHelpNavigator(buttonStop, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(buttonList, "Interface/Tool_Buttons.htm");
             hpMainForm.SetHelpNavigator(buttonList, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(buttonRepeat, "Interface/Tool_Buttons.htm");
             hpMainForm.SetHelpNavigator(buttonRepeat, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(buttonSend, "Interface/Tool_Buttons.htm");
             hpMainForm.SetHelpNavigator(buttonSend, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(buttonToFile, "Interface/Tool_Buttons.htm");
             hpMainForm.SetHelpNavigator(buttonToFile, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(checkBoxSendAllStrings, "Interface/Tool_Buttons.htm");
             hpMainForm.SetHelpNavigator(checkBoxSendAllStrings, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(numericUpDownRepeatCount, "Interface/Tool_Buttons.htm");
             hpMainForm.SetHelpNavigator(numericUpDownRepeatCount, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(numericUpDownScanPeriod, "Interface/Tool_Buttons.htm");
             hpMainForm.SetHelpNavigator(numericUpDownScanPeriod, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(buttonConnect, "Interface/Introducing_Main_Interface.htm");
             hpMainForm.SetHelpNavigator(buttonConnect, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(buttonToggle, "Interface/Introducing_Main_Interface.htm");
             hpMainForm.SetHelpNavigator(buttonToggle, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(splitContainer, "Interface/Introducing_Main_Interface.htm");
             hpMainForm.SetHelpNavigator(splitContainer, HelpNavigator.Topic);

             hpMainForm.SetHelpKeyword(menuStrip, "Interface/Menu.htm");
             hpMainForm.SetHelpNavigator(menuStrip, HelpNavigator.Topic);

         }
        //========================== From Events ============================
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Turns on double buffering with all painting done in WM_PAINT to cut flicker, before
            // the startup action runs.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            actLoadMainForm();
        }
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            actCloseMainform();
        }

        /// <summary>
        /// Loads the last edited script as plain text from the user folder; if the file does not
        /// exist the editor keeps its current text.
        /// </summary>
        private void LoadLastScript()
        {
            string fileName = "usb2iic.cmd";           
            // The folder and file name are joined by plain concatenation, so GetCurrentUserPath
            // must return a path that already ends with a separator.
            string path = PersistantData.GetCurrentUserPath() + fileName;
            if (File.Exists(path))
                richTextBoxInput.LoadFile(path, RichTextBoxStreamType.PlainText);           
        }
        private void LoadScriptFromPath(string FileName)
        {
            if (File.Exists(FileName))
                richTextBoxInput.LoadFile(FileName, RichTextBoxStreamType.PlainText);           
        }
        /// <summary>
        /// Writes the editor text as plain text to the same user-folder file that LoadLastScript
        /// reads.
        /// </summary>
        private void SaveLastScript()
        {
            string fileName = "usb2iic.cmd";
            string path = PersistantData.GetCurrentUserPath();
            string fullPath = path + fileName;

            // CreateDirectory does nothing when the folder already exists, so the folder is in
            // place before SaveFile writes into it.
            if (!Directory.Exists(fullPath))
                Directory.CreateDirectory(path);
                     
            richTextBoxInput.SaveFile(fullPath, RichTextBoxStreamType.PlainText);
        }
        /// <summary>
        /// Starts from the window's current placement, so fields that are not stored keep their
        /// present values, and overwrites only the saved bounds and show state.
        /// </summary>
        private void LoadWindowPlacement()
        {
            // WINDOWPLACEMENT requires its length field to hold the structure size before
            // GetWindowPlacement or SetWindowPlacement is called.
            var wndpl = new Win32.WINDOWPLACEMENT();
            wndpl.length = Marshal.SizeOf(wndpl);
            Win32.GetWindowPlacement(Handle, ref wndpl);

            bool res = false;
            // Each stored value is read in turn; the first one that is missing ends the method
            // before SetWindowPlacement, so a partly saved placement is never applied.
            res = PersistantData.GetTop(out wndpl.normalPosition.Top);
            if (!res) return;
            res = PersistantData.GetLeft(out wndpl.normalPosition.Left);
            if (!res) return;
            res = PersistantData.GetBottom(out wndpl.normalPosition.Bottom);
            if (!res) return;
            res = PersistantData.GetRight(out wndpl.normalPosition.Right);
            if (!res) return;
            res = PersistantData.GetMaximized(out wndpl.showCmd);
            if (!res) return;
            
            wndpl.length = Marshal.SizeOf(typeof(Win32.WINDOWPLACEMENT));
            Win32.SetWindowPlacement(Handle, ref wndpl);
        }
        /// <summary>
        /// Stores the restored (normal) bounds rather than the current bounds, so a window closed
        /// while maximized reopens maximized over the right normal rectangle.
        /// </summary>
        private void SaveWindowPlacement()
        {
            var wndpl = new Win32.WINDOWPLACEMENT();
            wndpl.length = Marshal.SizeOf(wndpl);
            Win32.GetWindowPlacement(Handle, ref wndpl);

            PersistantData.SetTop(wndpl.normalPosition.Top);
            PersistantData.SetLeft(wndpl.normalPosition.Left);
            PersistantData.SetBottom(wndpl.normalPosition.Bottom);
            PersistantData.SetRight(wndpl.normalPosition.Right);

            // Only the exact flag value WPF_RESTORETOMAXIMIZED is stored as SW_MAXIMIZE; any other
            // flags value is stored as SW_NORMAL.
            if (wndpl.flags == Win32.WPF_RESTORETOMAXIMIZED)
                PersistantData.SetMaximized(Win32.SW_MAXIMIZE);
            else
                PersistantData.SetMaximized(Win32.SW_NORMAL);        
        }

        /// <summary>
        /// Reads every persisted setting at startup and applies it through the Cache* setters and
        /// act* actions, falling back to defaults where a value is missing. Save_UI_Settings writes
        /// the same values back in matching encodings.
        /// </summary>
        private void Load_UI_Settings()
        {            
            //Load Port Name           
            string PortName = ""; 
            PersistantData.GetPort(out PortName);
            CachePortName(PortName);
            //Load Protocol          
            int protocol;
            // A missing protocol defaults to 4. Then 4 checks the I2C button, 16 the SPI button
            // and any other value the RX8 button.
            if (!PersistantData.GetProtocol(out protocol))
                protocol = 4;
            if (protocol == 4)
                rbI2C.Checked = true;
            else if(protocol == 16)
                rbSPI.Checked = true;
            else
                rbRX8.Checked = true;
            // The raw stored number is cast to the enum as it is, so, for example, an 8 checks the
            // RX8 button and is cached as enum value 8.
            CacheProtocol((enum_Interfaces)protocol);
            //Load Voltage source           
            int voltageSource;
            // A missing voltage source falls back to 5300 mV.
            if (PersistantData.GetVoltageSource(out voltageSource))
                CacheVoltageSource((enum_Voltages)voltageSource);
            else
                CacheVoltageSource(enum_Voltages.V_5300mv);
                       
            //Load Profile		    
            VariablesPersistantData.LoadFileToStruct(ref g_VarStruct,
                                                         VariablesPersistantData.GetVarsIniFileName());

            //Load Protocol Config (спецефичной для каждого протокола)
            ProtConfig protConfig = new ProtConfig();
            // The port name is placed in the config before it is filled, because the config is
            // passed by ref and any field the reader does not set keeps its current value.
            protConfig.portName = PortName;            
            PersistantData.GetProtocolConfig(ref protConfig);
            CacheProtConfig(protConfig);
            //Load Variables And Settings
            g_VarStruct.CreateIndexTable();
            // The index table is built before the variables are loaded, so actLoadVars works on a
            // table that matches the struct just read from the ini file.
            actLoadVars();
            //Load Chart Quality           
            string chartQuality = "";
            PersistantData.GetChartQuality(out chartQuality);           
            // Only the exact string "true" selects high quality; a missing or different value
            // selects normal quality.
            if (chartQuality == "true")
            {
                actHighQuality();
                rbHight.Checked = true;
            }
            else
            {
                actNormalQuality();
                rbNormal.Checked = true;
            }
            //Load Chart Scale 
            int chartScale = -1;
            PersistantData.GetChartScale(out chartScale);
            // Stored 0 means a linear Y scale; any other value selects the log scale.
            if (chartScale == 0)
                actSetLinearChartScale();
            else
                actSetLogChartScale();
            //Load Chart Mode 
            int chartMode = -1;
            PersistantData.GetChartMode(out chartMode);
            // Stored 0 means line plot; any other value means bar graph.
            if (chartMode == 0)
            {
                actLinePlot();
                rbLinePlot.Checked = true;
            }
            else
            {
                actBarGraph();
                rbBarGraph.Checked = true;
            }
            //Load Window Placement
            LoadWindowPlacement();           
            //Load Splitter Distance
            int splitterDistance = 0;
            PersistantData.GetSplitterDistance(out splitterDistance);
            // A stored distance of 0 is taken as "not saved" and the designer value is kept.
            if (splitterDistance != 0)
                splitContainer.SplitterDistance = splitterDistance;
          //=================== Open and save file names Start =========
            string filePath = openScriptFileDialog.FileName;
            PersistantData.GetOpenScriptFilePath(out filePath);
            CacheOpenScriptFilePath(filePath);
            filePath = openBLfileDialog.FileName;
            PersistantData.GetOpenBLScriptFilePath(out filePath);
            CacheOpenBLScriptFilePath(filePath);
            filePath = saveInputScriptFileDialog.FileName;
            PersistantData.GetSaveScriptFileAsPath(out filePath);
            CacheSaveScriptFileAsPath(filePath);
            filePath = saveOutputScriptFileDialog.FileName;
            PersistantData.GetSaveReceiveScriptFileAsPath(out filePath);
            CacheSaveReceiveScriptFileAsPath(filePath);
            filePath = "";
            PersistantData.GetOpenVarSettingsPath(out filePath);
            CacheOpenVarSettingsPath(filePath);
            filePath = "";
            PersistantData.GetSaveVarSettingsPath(out filePath);
            CacheSaveVarSettingsPath(filePath);
            filePath = "";
            PersistantData.GetSaveBustFileNamePath(out filePath);
            CacheSaveBustFileNamePath(filePath);

            // Runs after the saved burst file path has been cached.
            actSetBustFileName(null);
          //=================== Open and save file names Stop =========
        }

        /// <summary>
        /// Writes each UI setting, the variable profile and the protocol config back to persistent
        /// storage, using the same encodings Load_UI_Settings reads.
        /// </summary>
        private void Save_UI_Settings()
        {
            PersistantData.SetPort(GetPortName());            
            PersistantData.SetProtocol((int)GetProtocol());          
            PersistantData.SetVoltageSource((int)GetVoltageSource());            
            SaveWindowPlacement();           
            PersistantData.SetSplitterDistance(splitContainer.SplitterDistance);
            PersistantData.SetOpenScriptFilePath(GetOpenScriptFilePath());
            PersistantData.SetOpenBLScriptFilePath(GetOpenBLScriptFilePath());
            PersistantData.SetSaveScriptFileAsPath(GetSaveScriptFileAsPath());
            PersistantData.SetSaveReceiveScriptFileAsPath(GetSaveReceiveScriptFileAsPath());
            PersistantData.SetOpenVarSettingsPath(GetOpenVarSettingsPath());
            PersistantData.SetSaveVarSettingsPath(GetSaveVarSettingsPath());
            PersistantData.SetSaveBustFileNamePath(GetSaveBustFileNamePath());
            //Сохранить все переменные и настройки
            VariablesPersistantData.SaveStructToFile(g_VarStruct, VariablesPersistantData.GetVarsIniFileName());
            PersistantData.SaveProtocolConfig(GetProtConfig());
            string chartQuality = "";
            // The quality is stored as the strings "true" or "false", matching the exact-string
            // test on load.
            if (rbHight.Checked)
                chartQuality = "true";
            else
                chartQuality = "false";
            PersistantData.SetChartQuality(chartQuality);
            int chartScale = -1;
            // AxisYScale true is stored as 0, which Load_UI_Settings maps back to the linear
            // scale; false is stored as 1 and reloads as log.
            if (chart.AxisYScale)
                chartScale = 0;
            else
                chartScale = 1;
            PersistantData.SetChartScale(chartScale);
            int chartMode = -1;
            // A checked line-plot button is stored as 0 and anything else as 1, the same mapping
            // the loader uses.
            if (rbLinePlot.Checked)
                chartMode = 0;
            else
                chartMode = 1;
            PersistantData.SetChartMode(chartMode);
        }
        /// <summary>
        /// Re-checks the command on the caret's line. It parses that line, refreshes the table,
        /// runs the syntax analysis and then updates the status-bar syntax label.
        /// </summary>
        private void ShowError()
        {             
            // The caret position is turned into a zero-based line number.
            int line = richTextBoxInput.GetLineFromCharIndex(richTextBoxInput.SelectionStart);
            GetCommand(line);
            UpdateTable();
            CSyntaxA.AnalizeCommand();
            CheckAndShow();

            
        }
        private void CheckAndShow()
        {
            int line = 0;
            int col = 0;
            // The nested if pairs with the first else below and the outer if with the second, so
            // both "no position" and "check passed" end in the OK text.
            if (VerifyCommand(out line, out col) == false)            
            if ((line != -1) && (col != -1))
                toolStripStatusLabelSyntax.Text = "  Syntax : ERROR [ " + line.ToString() + " : " + col.ToString() + " ]";            
            else toolStripStatusLabelSyntax.Text = "  Syntax : OK";
            else toolStripStatusLabelSyntax.Text = "  Syntax : OK";
        }



        /// <summary>
        /// The saved port is activated only once the form is on screen, after loading has cached
        /// the port name.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {           
            actSetActivePort(GetPortName());
        }

        /// <summary>
        /// Timer tick that rebuilds the whole guiStatusNow snapshot and then calls UpdateControls,
        /// which works from the completed snapshot.
        /// </summary>
        private void TimerUpdateStatus(object sender, EventArgs e)
        {
            TextEdit TextEdit = TextEdit.NONE;
            // SELECTED and TEXT_NOT_EMPTY depend on the box that has focus; for example, text
            // selected in an unfocused box does not set SELECTED.
            if ((richTextBoxInput.Focused && richTextBoxInput.SelectionLength > 0) ||
                (richTextBoxOutput.Focused && richTextBoxOutput.SelectionLength > 0)||
                (rtbDataCollector.Focused && rtbDataCollector.SelectionLength > 0))
                TextEdit |= TextEdit.SELECTED;

            // Only the input editor counts as editable; the output and collector boxes never set
            // this flag.
            if (richTextBoxInput.Focused)
                TextEdit |= TextEdit.TEXT_EDITABLE;

            if((richTextBoxInput.Focused && richTextBoxInput.Text.Length > 0) ||
               (richTextBoxOutput.Focused && richTextBoxOutput.Text.Length > 0)||
               (rtbDataCollector.Focused && rtbDataCollector.Text.Length > 0))
                TextEdit |= TextEdit.TEXT_NOT_EMPTY;
          
            // The two window flags below ignore focus and reflect only whether each box holds
            // text.
            if(richTextBoxOutput.Text.Length > 0)
                TextEdit |= TextEdit.TEXT_NOT_EMPTY_STATUS_WINDOW;

            if(rtbDataCollector.Text.Length > 0)
                TextEdit |= TextEdit.TEXT_NOT_EMPTY_FILE_WINDOW;
                
            
            if(Clipboard.ContainsText())
                TextEdit |= TextEdit.BUFFER_NOT_EMPTY;

            guiStatusNow.TextEdit = TextEdit;

            
            // Waiting is checked before plain busy, so a waiting engine reports BUSY_WAITING even
            // when it is also busy.
            if (ScriptEngine.IsBusyWaiting())
            {
                UpdateStatus(Busy.BUSY_WAITING);
            }
            else if (ScriptEngine.IsBusy()) 
            {
                UpdateStatus(Busy.BUSY); 
            }
            else
            {
                // UpdateStatus(Busy) also sets Connection to CONNECTED and sets Power from the
                // capabilities, so the connection and power updates that follow must run after it
                // to override those values.
                UpdateStatus(Busy.IDLE);

                if (IsPortOpened())
                {
                    UpdateStatus(Connection.CONNECTED);

                    // Bit value 2 of capability byte 1 marks power-supply support; without it
                    // power is DISABLE, and otherwise IsPowered decides and fills both voltage
                    // fields.
                    if ((guiStatusNow.programmerCaps[1] & 2) == 0)
                    { 
                        guiStatusNow.Power = Power.DISABLE;//блок питания не поддерживается программатором
                    }
                    else if (IsPowered(out guiStatusNow.Voltage1, out guiStatusNow.Voltage2))
                    {
                        UpdateStatus(Power.POWERED);
                    }
                    else
                    {
                        UpdateStatus(Power.NOT_POWERED);
                    }
                }
                else
                {
                    UpdateStatus(Connection.NOT_CONNECTED);                    
                    UpdateStatus(Power.DISABLE);
                    
                    // When no port counts as open but a port object remains and its name is a COM
                    // port name, the port is closed through actClosePort.
                    if (m_port != null)
                    {
                        if (PortLibrary.Port.IsCOMPort(m_port.GetPortName()))
                        {
                            actClosePort();
                        }
                    }
                }
            }

            // The state is Hide while the flags chart settings window is visible and Show
            // otherwise.
            UpdateStatus((flagsChartSettingsForm.Visible) ? WinState.Hide : WinState.Show);
            guiStatusNow.protocol = GetProtocol();

            // A null port name becomes an empty string, so the port name comparison in
            // IsGuiStatusChanged always compares strings.
            if(guiStatusNow.PortName == null)
                guiStatusNow.PortName = "";

            UpdateControls();
        }
        /// <summary>
        /// Builds the voltage text from m_programmerCaps byte 1. Bit value 4 enables the display
        /// and bit value 8 adds a second rail. For example, with byte 0x0C and 3300 and 5000, the
        /// text is "VCOM: 3300 mV  VAUX: 5000 mV"; with 0x04 it is "Voltage: 3300 mV".
        /// </summary>
        private void UpdateStatusPowerVoltage(int voltage1, int voltage2)
        {
            string Text = string.Empty;

            if (guiStatusNow.Connection == Connection.CONNECTED) {
                if ((m_programmerCaps[1] & 4) != 0) {
                    Text = (m_programmerCaps[1] & 8) != 0 ?
                        string.Format("VCOM: {0:d} mV  VAUX: {1:d} mV", voltage1, voltage2) :
                        string.Format("Voltage: {0:d} mV", voltage1);
                }
            }
            // Not connected, or no voltage support, leaves the text empty, which shows as
            // "Voltage: -".
            if (string.IsNullOrEmpty(Text)) {
                Text = "Voltage: -";
            }
            UpdatetsVoltageStatusStrip(Text);
        }

        private void UpdateStatus(WinState State)
        {
            guiStatusNow.flChartWinState = State;
        }
        /// <summary>
        /// Besides the busy state, always sets Connection to CONNECTED and sets Power to ENABLE or
        /// DISABLE. Callers that know the port is closed must override these afterwards, as the
        /// idle branch of the timer does.
        /// </summary>
        private void UpdateStatus(Busy State)
        {
            guiStatusNow.Busy = State;
            guiStatusNow.Connection = Connection.CONNECTED;

            // With no capabilities known yet, power is DISABLE rather than reading byte 1 of a
            // null array.
            if (guiStatusNow.programmerCaps == null)
            {
                guiStatusNow.Power = Power.DISABLE; // блок питания не поддерживается программатором
            }   
            else 
                guiStatusNow.Power = ((guiStatusNow.programmerCaps[1] & 2) == 0) ?
                Power.DISABLE : Power.ENABLE;
        }
        private void UpdateStatus(Connection State)
        {
            guiStatusNow.Connection = State;
        }
        private void UpdateStatus(Power State)
        {
            guiStatusNow.Power = State;
        }

        /// <summary>
        /// Returns true when any tracked field differs from the previous snapshot. Voltages are not
        /// compared, so a voltage-only change returns false.
        /// </summary>
        private bool IsGuiStatusChanged()
        {
            if (guiStatusNow.Busy == guiStatusPrev.Busy &&
            guiStatusNow.Connection == guiStatusPrev.Connection &&
            guiStatusNow.Power == guiStatusPrev.Power &&
            guiStatusNow.TextEdit == guiStatusPrev.TextEdit &&
            guiStatusNow.flChartWinState == guiStatusPrev.flChartWinState && 
            guiStatusNow.protocol == guiStatusPrev.protocol &&
            guiStatusNow.PortName == guiStatusPrev.PortName)
                {
                    // When every scalar field matches and either capability array is null, the
                    // snapshots count as unchanged.
                    if (guiStatusNow.programmerCaps == null) return false;
                    if (guiStatusPrev.programmerCaps == null) return false;

                    // Walks the length of the current array and indexes the previous one at each
                    // position, so the previous array must be at least as long. For example,
                    // current {1,2} against previous {1,3} returns true.
                    for (int I = 0; I < guiStatusNow.programmerCaps.Length; I++)
                        if (guiStatusNow.programmerCaps[I] != guiStatusPrev.programmerCaps[I])
                            return true;
                }
            else
                return true;
            // All fields and every capability byte matched, so nothing changed.
            return false;
        }        
    }
}
