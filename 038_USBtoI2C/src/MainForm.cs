/*
 * Main window of a USB-to-I2C/SPI bridge tool. It opens a bridge port through the Port library and
 * reads that bridge's capability bytes and power state. It writes status lines to the output
 * RichTextBox and cuts script text out of the input editor by line range. It also builds chart and
 * flag series from the variable and flag configuration. Most methods share a few fields: the open
 * port in m_port, the last error text in m_sLastError, the configuration in g_VarStruct and the
 * status snapshot in guiStatusNow. ResetBus and IsPowered do nothing useful until OpenPort has set
 * m_port.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Data;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using I2C_ScriptEngine;
using PortLibrary;
using Chart;

namespace USBtoI2C
{
    public partial class MainForm : System.Windows.Forms.Form, IActions, IVarSettings, II2CBootloader, IExportDialog, ICache, IMessageFilter, IData
    {
        /// <summary>
        /// P/Invoke declarations from user32 for reading and setting a window's caption text by
        /// handle; GetWindowTextLength gives the buffer size GetWindowText needs.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetWindowText(IntPtr hWnd, StringBuilder lpString);
        [DllImport("user32.dll",CharSet=CharSet.Auto,SetLastError=true)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);
        [DllImport("user32.dll",CharSet=CharSet.Auto,SetLastError=true)]
        private static extern int GetWindowTextLength(IntPtr hWnd);

        /// <summary>
        /// Open bridge connection set by Port.OpenPort; stays null until an open attempt returns a
        /// port object, and every device method here checks it for null first.
        /// </summary>
        private IPort m_port;
        /// <summary>
        /// Starts as six zero bytes and is replaced by the array the bridge reports once
        /// capabilities are read successfully in OpenPort.
        /// </summary>
        private byte[] m_programmerCaps = new byte[6];
        /// <summary>
        /// Together with m_lastConnectedDevice, makes OpenPort wait before reopening the same
        /// device it was last connected to.
        /// </summary>
        private bool m_fConnected = false;
        private string m_lastConnectedDevice = "";
        private Cache m_cache;
        /// <summary>
        /// Out target for the error text of every Port and m_port call, so it always holds the
        /// message of the most recent call; GetLastError returns it.
        /// </summary>
        private string m_sLastError;

        private CScriptEngine ScriptEngine;
        private LineCompiledHandler eventLineCompiled;

        private AboutBox theAboutBox = new AboutBox();
        private VarSettingsForm theVarSettingsForm;
        private ExportDialog theExportDialog = new ExportDialog();
        private AddressForm addrForm;
        private I2CBLForm I2CBootLoaderForm;
        private FlagsChartSettingsForm flagsChartSettingsForm = new FlagsChartSettingsForm();
        private ProtocolConfig ProtocolConfigForm = new ProtocolConfig();
        private Log logSystem;

        private System.Windows.Forms.Timer TimerUpdateRoutine;
        private GUI_Status guiStatusNow;
        private GUI_Status guiStatusPrev;

        private System.Drawing.Color colorTL = Color.FromArgb(172, 168, 153);
        private System.Drawing.Color colorRB = Color.White;


        /// <summary>
        /// Variable and flag configuration that the command builders, InitFlagsIndexes and
        /// InitChart all index into.
        /// </summary>
        private ConfigData g_VarStruct = new ConfigData();
        private ConfigData CopyOfGVarStruct = new ConfigData();
        

        CLexemTable CLexemT;
        CLexemTable CLexemIT;
        CLexemAnalizer CLexemA;
        CSyntaxAnalizer CSyntaxA;
        Control ct = new Control();

        private List<Lexem> List = new List<Lexem>();
        private bool InsertCmdLine;
        private int LinesSize;
        private bool EmptyRTB;

        string[] linesRtb = null;
        public bool Check_CTRL_ENTER = false;
        public bool Check_DEL_BACKSPACE = false;

        private MenuStrip menuStrip;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem editorToolStripMenuItem;
        private ToolStripMenuItem chartToolStripMenuItem;
        private ToolStripMenuItem executeToolStripMenuItem;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem openI2CBLFileToolStripMenuItem;
        private ToolStripMenuItem openFileToolStripMenuItem;
        private ToolStripMenuItem saveSendDataAsToolStripMenuItem;
        private ToolStripMenuItem saveReceivedDataAsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem selectAllToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem cutToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem pasteToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem clearMemoToolStripMenuItem;
        private ToolStripMenuItem dataSettingsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem saveOtherToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem saveWaveformToolStripMenuItem;
        private ToolStripMenuItem copyWaveformToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem clearWaveformToolStripMenuItem;
        private ToolStripMenuItem sendToolStripMenuItem;
        private ToolStripMenuItem sendRepeatToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem listToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem stopToolStripMenuItem;
        private ToolStripMenuItem resetToolStripMenuItem;
        private ToolStripMenuItem helpContentsToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuDocs;
        private ToolStripSeparator aboutToolStripSeparator;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStrip toolStrip;
        private ToolStripButton toolStripButtonOpen;
        private ToolStripButton toolStripButtonSaveAs;
        private ToolStripButton toolStripButtonSaveStatusWindow;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripButton toolStripButtonSelectAll;
        private ToolStripButton toolStripButtonCopy;
        private ToolStripButton toolStripButtonPaste;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripButton toolStripButtonClearStatusWindow;
        private ToolStripButton toolStripButtonClearCollectedData;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripButton toolStripButtonDefineVariables;
        private ToolStripButton toolStripButtonExportCollectedData;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel toolStripStatusLabelPos;
        private ToolStripStatusLabel toolStripStatusLabelSyntax;
        private ToolStripStatusLabel toolStripStatusLabelInfo;
        private ToolStripStatusLabel toolStripStatusLabelBridgeNumber;
        private ToolStripStatusLabel toolStripStatusLabelPower;
        private TableLayoutPanel tableLayoutPanel;
        private Panel panel;
        private Button buttonSend;
        private Button buttonList;
        private Button buttonReset;
        private Button buttonToFile;
        private Button buttonRepeat;
        private Button buttonStop;
        private CheckBox checkBoxSendAllStrings;
        private Label labelRepeatCount;
        private Label labelScanPeriod;
        private NumericUpDown numericUpDownRepeatCount;
        private NumericUpDown numericUpDownScanPeriod;
        private GroupBox groupBoxPower;
        private RadioButton radioButton33V;
        private RadioButton radioButton5V;
        private RadioButton radioButton25V;
        private ListBox listBoxBridges;
        private ImageList imageList;
        private ImageList imageListButton;
        private ToolTip toolTip;
        private RadioButton radioButton18V;
        private Button buttonConnect;
        private Button buttonToggle;
        private ImageList imageList1;
        private ContextMenuStrip inputWindowMenuStrip;
        private ToolStripMenuItem insertCommandToolStripMenu;
        private ToolStripMenuItem clearWindowToolStripMenu;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem selectAllToolStripMenu;
        private ContextMenuStrip outputWindowtMenuStrip;
        private ToolStripMenuItem clearWindowOutToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem selectAllOutToolStripMenu;
        private OpenFileDialog openScriptFileDialog;
        private OpenFileDialog openBLfileDialog;
        private OpenFileDialog openMBMfileDialog;
        private OpenFileDialog openDocsDialog;
        private SaveFileDialog saveInputScriptFileDialog;
        private SaveFileDialog saveOutputScriptFileDialog;
        private SaveFileDialog saveBurstFileNameDialog;
        private SaveFileDialog saveWaveDialog;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem i2CBootLoaderToolStripMenuItem;

        private ToolStripProgressBar tsBuildPrBar;
        private ToolStripStatusLabel tsVoltageStatus;
        private ToolStripMenuItem openI2CMBMFileToolStripMenuItem;
        private ToolStripMenuItem flagsChartSettingsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripButton tsbFlagsChartSettings;
        private ToolStripMenuItem bProtocolConfig;

        private GroupBox gbProtocol;
        private RadioButton rbSPI;
        private RadioButton rbI2C;
        private ToolStripStatusLabel tsBuilding;
        private HelpProvider hpMainForm;
        private ToolStripMenuItem insertRowAboveToolStripMenuItem;
        private ToolStripMenuItem insertRowBelowToolStripMenuItem;
        private ToolStripMenuItem copyPopupMenu;
        private ToolStripMenuItem pastePopupMenu;
        private ToolStripMenuItem cutPopupMenu;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripSeparator toolStripMenuItem6;
        private RadioButton rbRX8;

        private TabControl tabControl;
        private TabPage tabPageEditor;
        private SplitContainer splitContainer;
        private RichTextBox richTextBoxInput;
        private RichTextBox richTextBoxOutput;
        private TabPage tabPageChart;
        private ChartFlag chart;
        private Panel panelCSet;
        private GroupBox gbChartMode;
        private RadioButton rbBarGraph;
        private RadioButton rbLinePlot;
        private GroupBox gbFlags;
        private Label labelFV;
        private Label labelFlags;
        private GroupBox gbChartQuality;
        private RadioButton rbNormal;
        private RadioButton rbHight;
        private TabPage tabPageTable;
        private DataGridView dgvCollector;
        private TabPage tabPageFile;
        private RichTextBox rtbDataCollector;
        private Panel panel1;
        private Label labelFName;
        private Button buttonFName;
        private Label labelConnectedBridges;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// InitializeComponent creates and wires all the control fields above; none of the
        /// connection or script state is set up here.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Appends 32 VariableSettings and 16 FlagSettings entries, so later code can index
        /// variables 0..31 and flags 0..15. Calling it again on the same structure appends another
        /// full set rather than resetting it.
        /// </summary>
        private void InitStruct(ref ConfigData varStruct)
        {            
            for (int i = 0; i < 32; i++)
            {
                varStruct.VarSettings.Add(new VariableSettings());
                if (i < 16)
                    varStruct.FlagsSettings.Add(new FlagSettings());
            }
        }

        /// <summary>
        /// HRESULT-style check used for every Port result: zero and any positive code count as
        /// success, any negative code as failure.
        /// </summary>
        private static bool SUCCEEDED(int hr) => (hr >= 0);

        /// <summary>
        /// Returns whichever of the three text boxes has focus, checked in this order, or null when
        /// none of them does, so callers must handle null.
        /// </summary>
        private RichTextBox GetActiveTextBox()
        {
            if (richTextBoxInput.Focused) return richTextBoxInput;
            else if (richTextBoxOutput.Focused) return richTextBoxOutput;
            else if (rtbDataCollector.Focused) return rtbDataCollector;
            else return null;
        }

        private string GetVarCommand(int size, string varName)
        {
            string output = "";

            if (size == 1)
                return "@" + varName;

            for (int i = size - 1; i >= 0; i--)
                output += "@" + i + varName + " ";

            return (output.Substring(0, output.Length - 1));
        }

        /// <summary>
        /// Maps a type name to a byte count without regard to case: BYTE is 1, INT is 2, LONG INT
        /// and FLOAT are 4. Any other type returns an empty string. The index must be valid for
        /// g_VarStruct.VarSettings.
        /// </summary>
        private string GetVarCommandByType(string type, int index)
        {
            string varCommand = "";
            string varName = g_VarStruct.VarSettings[index].VariableName;

            if ((type.ToUpper()) == "BYTE") varCommand = GetVarCommand(1, varName);
            else if ((type.ToUpper()) == "INT") varCommand = GetVarCommand(2, varName);
            else if (((type.ToUpper()) == "LONG INT") || ((type.ToUpper()) == "FLOAT")) varCommand = GetVarCommand(4, varName);

            return varCommand;
        }

        /// <summary>
        /// Queries capabilities by port name without opening the port and returns true only when
        /// the call succeeds and bit 0x04 of byte 4 is set; a failed query gives false. The two
        /// methods below differ only in the bit tested.
        /// </summary>
        bool IsI2Csupported(string portName)
        {
            object capsV;

            int r = Port.GetProgrammerCapsByName(portName, out capsV, out m_sLastError);
            if (SUCCEEDED(r))
            {
                byte[] caps = capsV as byte[];

                if ((caps[4] & 0x04) != 0)
                    return true;
            }

            return false;
        }

        bool IsSPIsupported(string portName)
        {
            object capsV;

            int r = Port.GetProgrammerCapsByName(portName, out capsV, out m_sLastError);
            if (SUCCEEDED(r))
            {
                byte[] caps = capsV as byte[];

                if ((caps[4] & 0x10) != 0)
                    return true;
            }

            return false;
        }

        bool IsRX8supported(string portName)
        {
            object capsV;

            int r = Port.GetProgrammerCapsByName(portName, out capsV, out m_sLastError);
            if (SUCCEEDED(r))
            {
                byte[] caps = capsV as byte[];

                if ((caps[4] & 0x20) != 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Adds a port name to the bridge list only when it passes at least one of the three
        /// capability checks. Each check queries the port again, so a port can be queried up to
        /// three times.
        /// </summary>
        private void AddSupportedDevicesToList(string[] ports)
        {
            string port = "";

            for (int k = 0; k < ports.Length; k++)
            {
                port = ports[k];
                if (IsI2Csupported(port) || IsSPIsupported(port) || IsRX8supported(port))
                    listBoxBridges.Items.Add(port);
            }
        }

        private bool IsPortOpened()
        {
            if (!Port.IsPortOpen()) return false;

            return true;
        }

        /// <summary>
        /// Both voltages are zeroed first so callers get defined values on every failure path. The
        /// result is true only when GetPower2 succeeds and reports a nonzero power value.
        /// </summary>
        private bool IsPowered(out int voltage1, out int voltage2)
        {
            voltage1 = 0;
            voltage2 = 0;

            if (m_port == null)
            {
                AppendTextToLog("Failed on reset device!");
                return false;
            }
            int r;
            int power;

            r =  m_port.GetPower2(out power, out voltage1, out voltage2, out m_sLastError);
            return SUCCEEDED(r) && power != 0;
        }

        /// <summary>
        /// Linear search by displayed text; returns the first matching index, or -1 when the name
        /// is not in the bridge list.
        /// </summary>
        private int GetSelectedIndexByName(string name)
        {
            for (int i = 0; i < listBoxBridges.Items.Count; i++)
                if (listBoxBridges.Items[i].ToString() == name) return i;

            return -1;
        }

        private bool CheckScriptError(RunResult r, int startIndex)
        {
            if (r.result < 0)
            {
                logSystem.SetMode(Log.LogMode.NONE);
                if (r.result == -2) return false;
                int correctRow = r.RowPos + startIndex;
                int correctCol = r.ColPos;
                MessageBox.Show("Script has syntax error!\r\nFirst error: [Line=" + correctRow.ToString() + ":Position=" + correctCol.ToString() + "]", "Error !", MessageBoxButtons.OK, MessageBoxIcon.Error);
                BuildRunningShow(false);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the editor text from the start of line upIndex to the end of line downIndex by
        /// selecting that range and reading SelectedText. With lines "a","bc","d" and indexes 1 and
        /// 2, the range runs from index 2 to 6 and gives "bc\nd". An empty editor gives "".
        /// </summary>
        private string GenerateScript(int upIndex, int downIndex)
        {
            int start = 0;
            int length = 0;
            int startIndex, lastIndex, lenSelect;

            // The caret and selection are saved before the temporary selection and put back at the
            // end, so the user's view is unchanged after the text is read.
            StoreCurrent(ref start, ref length);
            if (richTextBoxInput.Lines.Length == 0) return "";
            lenSelect = richTextBoxInput.SelectionLength;

            lastIndex = richTextBoxInput.GetFirstCharIndexFromLine(downIndex) + richTextBoxInput.Lines[downIndex].Length;
            startIndex = richTextBoxInput.GetFirstCharIndexFromLine(upIndex);
            int lenght = lastIndex - startIndex;
            if (lastIndex < 0 || startIndex < 0) return "";

            richTextBoxInput.SelectionStart = startIndex;
            richTextBoxInput.SelectionLength = lenght;

            string text = richTextBoxInput.SelectedText;

            // When the user had no selection, the temporary selection is collapsed before
            // restoring, so no highlighted range is left behind.
            if (lenSelect == 0) richTextBoxInput.SelectionLength = 0;

            RestoreCurrent(start, length);

            return (text);

        }

        /// <summary>
        /// Tests only bit 0 of the mode value; every other bit is ignored.
        /// </summary>
        private bool CheckReadByte(int mode)
        {
            if ((mode & 0x01) != 0)
                return true;
            return false;
        }

        /// <summary>
        /// Asks the user only when guiStatusNow says the bridge is not powered and bit 0 of
        /// capability byte 1 is set; otherwise it returns Yes without asking.
        /// </summary>
        private DialogResult ShowWarningPrompt()
        {
            DialogResult dr = DialogResult.Yes;
            
            if (guiStatusNow.Power == Power.NOT_POWERED && (guiStatusNow.programmerCaps[1] & 0x01) != 0)
            {
                dr = MessageBox.Show("Power is not detected. Do you want to continue?", "Warning !!!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                return dr;
            }
            return dr;
        }

        /// <summary>
        /// Log-only variant of the power check above: writes the message and returns true under the
        /// same two conditions, otherwise returns false silently.
        /// </summary>
        private bool ShowOutputPrompt()
        {
            if (guiStatusNow.Power == Power.NOT_POWERED && (guiStatusNow.programmerCaps[1] & 0x01) != 0)
            {
                logSystem.AppendTextToLog("Power is not detected.");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a line break when the output window is not empty and does not already end in "\n",
        /// so the next message starts on a new line.
        /// </summary>
        private void CheckEnterInOutRtb()
        {
            if (richTextBoxOutput.Text.Length != 0 && (richTextBoxOutput.Text[richTextBoxOutput.Text.Length - 1]).ToString() != "\n")
            {
                AddEnterToLog();
            }
        }

        // Reset Devices
        //
        public void ResetBus(bool printMessages = true)
        {
            // Without an open port only the failure message is written; with printMessages false
            // both the failure and the result messages are left out.
            if (m_port == null)
            {
                if (printMessages)
                {
                    AppendTextToLog("Failed on reset device!");
                }
                return;
            }

            string lastError;

            int r = m_port.I2C_ResetBus(out lastError);
            if (printMessages)
            {
                string str = SUCCEEDED(r) ? "RESET device" : "Can't reset device";
                logSystem.AppendTextToLog(str);
            }
        }

        /// <summary>
        /// Shows the caret as 1-based line and column. EM_LINEINDEX with -1 returns the first
        /// character index of the caret's line, so subtracting it from SelectionStart gives the
        /// column. A caret at index 5 on a line starting at index 3 shows column 3.
        /// </summary>
        private void UpdateCaretPos()
        {
            int pos = richTextBoxInput.SelectionStart;

            int currentLine = richTextBoxInput.GetLineFromCharIndex(pos);
            int currentPos = pos - (int)Win32.SendMessage(richTextBoxInput.Handle, Win32.EM_LINEINDEX, -1, IntPtr.Zero);

            toolStripStatusLabelPos.Text = (++currentLine) + " : " + (++currentPos);
        }

        public string GetLastError()
        {
            return m_sLastError;
        }

        /// <summary>
        /// The pair adds and removes the same handler; delegate equality lets the removal match a
        /// new delegate. Each TurnOn needs a matching TurnOff, or the handler runs more than once
        /// per change.
        /// </summary>
        private void TurnOnTextChanged()
        {
            richTextBoxInput.TextChanged += new System.EventHandler(richTextBoxInput_TextChanged);
        }
        private void TurnOffTextChanged()
        {
            richTextBoxInput.TextChanged -= new System.EventHandler(richTextBoxInput_TextChanged);
        }

        /// <summary>
        /// An empty path is returned as is without calling Path; otherwise only the directory part
        /// is kept. GetFileName below does the same for the file part.
        /// </summary>
        private string GetPath(string path)
        {
            if (path == "") return path;
            path = Path.GetDirectoryName(path);

            return path;
        }
        private string GetFileName(string path)
        {
            if (path == "") return path;
            path = Path.GetFileName(path);

            return path;
        }

        private void InitSeriesData()
        {
            theExportDialog.InitSeriesData();
        }

        /// <summary>
        /// Rebuilds each active variable's f_indexes list. The index table holds variable indexes,
        /// ending at the first -1 or after 32 entries. A flag is linked when it is active and its
        /// VariableName matches; its 1-based Number is stored zero-based, so flag 3 becomes 2.
        /// </summary>
        private void InitFlagsIndexes()
        {
            int[] indexTable = null;
            int i = 0;

            g_VarStruct.GetIndexTable(ref indexTable); 
             
            while (i != 32 && indexTable[i] != -1)
            {
                g_VarStruct.VarSettings[indexTable[i]].f_indexes.Clear();

                for (int j = 0; j < g_VarStruct.FlagsSettings.Count; j++)
                {
                    if (g_VarStruct.VarSettings[indexTable[i]].VariableName == g_VarStruct.FlagsSettings[j].VariableName && g_VarStruct.FlagsSettings[j].Active)
                        g_VarStruct.VarSettings[indexTable[i]].f_indexes.Add(g_VarStruct.FlagsSettings[j].Number - 1);
                }

                i++;
            }

            // Clears every flag value and rebuilds the flag header label. Each name is cut or
            // padded to three characters and separated by two spaces, with no separator after the
            // last: names "Overflow" and "A" give "Ove  A  ".
            labelFlags.Text = "";
            string q = "  ";

            for (int j = 0; j < g_VarStruct.FlagsSettings.Count; j++)
            {
                g_VarStruct.SetFlagValue(j, false);
                if (j == (g_VarStruct.FlagsSettings.Count - 1)) q = "";

                string flagName = g_VarStruct.FlagsSettings[j].FlagName;
                flagName = (flagName.Length >= 3) ? flagName.Substring(0, 3) : flagName.PadRight(3, ' ');
                labelFlags.Text += flagName + q;
            }

        }

        /// <summary>
        /// Every log line gets "\r\n" appended, and the log object moves the caret after the text
        /// is added.
        /// </summary>
        private void AppendTextToLog(string message)
        {
            richTextBoxOutput.AppendText(message + "\r\n");
            logSystem.MoveCaret();
        }

        /// <summary>
        /// Appends the line, then selects it to apply the font and color. The minus one skips the
        /// single line-break character the RichTextBox keeps at the end. After that the caret goes
        /// back to the end with black bold Courier New, so later text does not pick up the
        /// highlight.
        /// </summary>
        private void AppendTextToLog(string message, Color cl, FontStyle style)
        {
            AppendTextToLog(message);
            richTextBoxOutput.Select(richTextBoxOutput.Text.Length - message.Length - 1, message.Length);
            richTextBoxOutput.SelectionFont = new Font("Courier New", 12, style);
            richTextBoxOutput.SelectionColor = cl;
            richTextBoxOutput.Select(richTextBoxOutput.Text.Length, 0);
            richTextBoxOutput.SelectionFont = new Font("Courier New", 12, FontStyle.Bold);
            richTextBoxOutput.SelectionColor = Color.Black;
        }

        /// <summary>
        /// Warns only when the version string has at least four space-separated words, starts with
        /// "USB2IIC Bridge", and has a fourth word of the form major.minor. Major goes in the high
        /// byte and minor in the low byte: "1.35" gives 0x123 and warns, "2.0" gives 0x200 and does
        /// not.
        /// </summary>
        private void WarningCY3240Bridge(string version)
        {
            string[] str;
            string[] fwV;
            int fwRelease;

            str = version.Split(' ');

            if (str.Length < 4)
                return;

            if (str[0] != "USB2IIC")
                return;
            if (str[1] != "Bridge")
                return;

            fwV = str[3].Split('.');

            if (fwV.Length != 2)
                return;

            // A part that is not a number throws in Convert.ToInt32; the empty catch then skips
            // the warning.
            try
            {
                fwRelease = (Convert.ToInt32(fwV[0]) << 8) | Convert.ToInt32(fwV[1]);

                if (fwRelease < 0x124)
                {
                    AppendTextToLog(" CY3240 Bridge's firmware is out of date.\r\n Please, read Release Notes for updating instructions.", Color.Red, FontStyle.Bold);
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns 0 when the port ends up open and -1 otherwise. The name must appear in the
        /// current port list. If not, any previous port is closed and the user is asked to pick
        /// one.
        /// </summary>
        private int OpenPort(string portName)
        {
            object portsV;

            int r = Port.GetPorts(out portsV, out m_sLastError);
            if (!SUCCEEDED(r)) return -1;

            string[] ports = portsV as string[];

            bool foundPort = false;
            for (int i = ports.GetLowerBound(0); i <= ports.GetUpperBound(0); i++)
                if (portName == ports[i])
                {
                    foundPort = true;
                    break;
                }
            if (!foundPort)
            {
                Port.ClosePort(ref m_port, out m_sLastError);
                logSystem.AppendTextToLog("Select Port in the PortList, then try to connect\n");
                return -1;
            }

            logSystem.AppendTextToLog("Opening Port");

            // The wait cursor is set and pending messages are processed so the cursor and the log
            // line show before the open call blocks.
            Cursor = Cursors.WaitCursor;
            Application.DoEvents();

            // if connecting to different device skip this logic
            //
            if (m_fConnected && portName == m_lastConnectedDevice)
            {
                if (!Port.IsPortOpen())
                    System.Threading.Thread.Sleep(2500); // sleep 2.5 sec
                m_fConnected = false;
            }
            bool isPSoC3Prog;
            // Besides the port, the open call reports a flag that decides whether firmware-update
            // instructions are added to the log below.
            r = Port.OpenPort(portName, out m_port, out isPSoC3Prog, out m_sLastError);
            
            Cursor = Cursors.Arrow;

            if (m_port == null)
            {
                AppendTextToLog("Failed to Open Port!");
                return -1;
            }
            // On success the bridge version is logged and checked for old firmware; a failed
            // version read is logged with placeholder text instead of stopping the connection.
            if (SUCCEEDED(r))
            {
                string lastError = GetLastError();
                string versionStr;
                r = m_port.GetProgrammerVersion(out versionStr, out m_sLastError);
                if (!SUCCEEDED(r))
                {
                    versionStr = "Cannot read Bridge version";
                }
                else WarningCY3240Bridge(versionStr);

                if (isPSoC3Prog)
                {
                    lastError += "\nTo update your firmware please close Bridge Control Panel and open PSoC Programmer.\nNavigate to the Utilities tab and click upgrade firmware.\n";
                    logSystem.AppendTextToLog(lastError);
                }

                logSystem.AppendTextToLog("Successfully Connected to " + portName + "\r\n" + versionStr);
            }
            else
            {
                // On failure the port is closed. actClosePort is skipped only when
                // CheckPD50preSP5running finds the conflicting application and has already logged
                // its own message.
                string lastError = GetLastError();
                logSystem.AppendTextToLog("Failed to Connect to " + portName + ". " + lastError);
                Port.ClosePort(ref m_port, out m_sLastError);
                if (!CheckPD50preSP5running(portName, lastError))
                    actClosePort();
            }

            // The capability array is stored in both m_programmerCaps and guiStatusNow, so the
            // power prompts read what this connection reported. If the capability read fails, the
            // earlier array stays in place.
            if (Port.IsPortOpen())
            {
                if (m_port == null) return -1;
                object progCapsV;

                r = m_port.GetProgrammerCapabilities(out progCapsV, out m_sLastError);
                if (SUCCEEDED(r))
                {
                    m_programmerCaps = progCapsV as byte[];
                    guiStatusNow.programmerCaps = m_programmerCaps;
                }
                return 0;
            }

            return -1;
        }

        /// <summary>
        /// Returns true only when all of these hold: the port name starts with "bridge" or
        /// "firsttouch" in any case, the error mentions "in use", a process with the checked name
        /// is running, and the registry-based check finds a service-pack file numbered below 5.
        /// Only then are the two log lines written.
        /// </summary>
        private bool CheckPD50preSP5running(string portName, string lastError)
        {
            string p = portName.ToLower();
            if (!p.StartsWith("bridge") && !p.StartsWith("firsttouch"))
                return false;
            if (!lastError.ToLower().Contains("in use"))
                return false;
            Process[] theProcesses = System.Diagnostics.Process.GetProcessesByName("PSoCDesigner");
            if (theProcesses.Length <= 0)
                return false;
            int iSPn;
            try
            {
                // Probes marker files 1 to 4 in the folder named by the registry value and keeps
                // the first one found. If none exists, iSPn stays 10000 and the check returns
                // false. Any exception, such as a missing key that leaves rkey null, also returns
                // false.
                RegistryKey rkl = Microsoft.Win32.Registry.LocalMachine;
                RegistryKey rkey = rkl.OpenSubKey(@"Software\Galdenia Semiconductor\PSoC Designer 5");
                string manifestPath = (string)rkey.GetValue(@"MANIFEST_PATH");
                manifestPath += @"\PSoC Designer 5\";
                iSPn = 10000;
                for (int j = 1; j < 5; j++)
                {
                    string p2 = manifestPath + "Service_Pack_" + j.ToString() + ".txt";
                    if (File.Exists(p2))
                    {
                        iSPn = j;
                        break;
                    }
                }
            }
            catch
            {
                return false;
            }
            if (iSPn >= 5)
                return false;

            AppendTextToLog("PSoC Designer SP" + iSPn.ToString() + " is running.");
            AppendTextToLog("Please close it to get " + portName + " available!");
            return true;
        }

        /// <summary>
        /// Refresh repaints the status strip at once, so the new text appears even while the UI
        /// thread is busy with a long operation. The voltage variant below works the same way.
        /// </summary>
        private void UpdateBuildingStatusStrip(string text)
        {
            tsBuilding.Text = text;
            statusStrip.Refresh();
        }

        private void UpdatetsVoltageStatusStrip(string text)
        {
            tsVoltageStatus.Text = text;
            statusStrip.Refresh();
        }

        /// <summary>
        /// Rebuilds all chart series from g_VarStruct. Variables come first, limited to 32 entries.
        /// Flags follow, limited to 16, reusing indexTable. Each array is sized from the active
        /// count and filled in index-table order, so that count must equal the number of entries
        /// before the -1 mark.
        /// </summary>
        private void InitChart()
        {
            ColorConverter cc = new ColorConverter();
            int[] indexTable = null;
            int i = 0;

            g_VarStruct.GetIndexTable(ref indexTable);

            chart.RemoveAllSeries();

            int activeVarsCount = g_VarStruct.GetActiveVarsCount();
            Chart.CSeries[] CS = new Chart.CSeries[activeVarsCount];
            string varName; Color cl;

            while (i != 32 && indexTable[i] != -1)
            {
                varName = g_VarStruct.VarSettings[indexTable[i]].VariableName;
                // Stored colors are strings parsed by ColorConverter, for example a known color
                // name such as "Red"; the series gets the parsed Color.
                cl = (Color)cc.ConvertFromString(g_VarStruct.VarSettings[indexTable[i]].Color);

                CS[i] = new Chart.CSeries();
                CS[i].Name = varName;
                CS[i].Cl = cl;

                i++;
            }
            // CreateSeries and Flag_CreateSerie run only for non-empty arrays, so with no active
            // variables or flags the chart is left with the series removed just above.
            if (CS.Length != 0) chart.CreateSeries(CS);

            g_VarStruct.GetFlagsIndexTable(ref indexTable);

            i = 0;
            chart.Flag_RemoveAllSeries();

            activeVarsCount = g_VarStruct.GetActiveFlagsCount();
            Chart.CFlagSeries[] CFS = new Chart.CFlagSeries[activeVarsCount];
            while (i != 16 && indexTable[i] != -1)
            {
                string name = g_VarStruct.FlagsSettings[indexTable[i]].FlagName;
                double position = g_VarStruct.FlagsSettings[indexTable[i]].Position;
                cl = (Color)cc.ConvertFromString(g_VarStruct.FlagsSettings[indexTable[i]].Color);

                CFS[i] = new Chart.CFlagSeries();
                CFS[i].Name = name;
                CFS[i].cl = cl;
                CFS[i].Position = g_VarStruct.FlagsSettings[indexTable[i]].Position;
                CFS[i].Visible = g_VarStruct.FlagsSettings[indexTable[i]].Visible;
                i++;
            }
            if(CFS.Length != 0) chart.Flag_CreateSerie(CFS);

            // Thickness and amplitude are copied from the chart settings after the flag series
            // exist, and UpdateChartSettings applies the remaining settings last.
            chart.Flag_Thickness = g_VarStruct.ChartSettingsStruct.Thickness;
            chart.Flag_Amplitude = g_VarStruct.ChartSettingsStruct.Amplitude;

            UpdateChartSettings();
        }
    }
}
