/*
 * Builds the tuner's main window and answers scripted automation commands against the connected
 * device. The constructor stores the framework and tuner and registers this form as host and
 * communication owner. It then creates the collections and timers, runs the Initialize steps,
 * computes command states, wires menus and buttons, and subscribes to timer, chart, communication
 * and device events. Automation requests enter through ProcessAutoCmd, which picks an Auto helper
 * by command id. Each helper returns a CyAutoErr, and a text result travels back through the
 * command's Value. The six readonly lists name the commands tied to the connected, disconnected
 * and running states.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Runtime.Remoting;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CapSense.Tuner.Communication;
using CapSense.Tuner.CmdController;
using NorleNo.CyAutomation;
using CapSense.RegisterMap;
using CapSense.Tuner.Controls;
using CapSense.Tuner.Controls.Charts;

namespace CapSense.Tuner
{
    public partial class CyMainForm : Form, ICyMessageHost
    {
        #region Command states

        /// <summary>
        /// Commands named for the connected-but-not-reading state; Connect and Stop are listed both
        /// here and in the invisible list below.
        /// </summary>
        private readonly List<CyECommandType> m_connectedStateDisabledCommands = new List<CyECommandType>
        {
            CyECommandType.Connect,
            CyECommandType.Stop
        };

        private readonly List<CyECommandType> m_connectedStateInvisibleCommands = new List<CyECommandType>
        {
            CyECommandType.Connect,
            CyECommandType.Stop
        };

        /// <summary>
        /// Start and ApplyToDevice appear in this disconnected list but not in the invisible one,
        /// so the two lists for a state differ.
        /// </summary>
        private readonly List<CyECommandType> m_disconnectedStateDisabledCommands = new List<CyECommandType>
        {
            CyECommandType.Disconnect,
            CyECommandType.Start,
            CyECommandType.Stop,
            CyECommandType.ApplyToDevice
        };

        private readonly List<CyECommandType> m_disconnectedStateInvisibleCommands = new List<CyECommandType>
        {
            CyECommandType.Disconnect,
            CyECommandType.Stop
        };

        /// <summary>
        /// ProtocolConfiguration is in the running disabled list but not in the running invisible
        /// list; Stop is in neither.
        /// </summary>
        private readonly List<CyECommandType> m_runningStateDisabledCommands = new List<CyECommandType>
        {
            CyECommandType.Connect,
            CyECommandType.Start,
            CyECommandType.ProtocolConfiguration
        };

        private readonly List<CyECommandType> m_runningStateInvisibleCommands = new List<CyECommandType>
        {
            CyECommandType.Connect,
            CyECommandType.Start
        };

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the form for one framework instance and binds this form to that framework's
        /// tuner and communication objects.
        /// </summary>
        public CyMainForm(CyTunerFramework fwk)
        {
            // Designer controls are created first, because the Initialize steps and the handler
            // wiring below use controls such as m_numSamples and the charts.
            InitializeComponent();

            // The form becomes the framework's host and the communication owner before any
            // Initialize step runs.
            m_fwk = fwk;
            m_tuner = fwk.Tuner;
            m_fwk.Host = this;
            m_fwk.Communication.Owner = this;

            // The manager, timers, checked lists and command-to-control dictionaries are created
            // before the Initialize steps, so those steps find them allocated.
            m_cmds = new CyCommandManager();
            m_guiUpdateTimer = new System.Windows.Forms.Timer();
            m_statusBarUpdateTimer = new System.Windows.Forms.Timer();
            m_propertyGridUpdateTimer = new System.Windows.Forms.Timer();
            m_checkedWidgets = new List<CyWidget>();
            m_checkedSensors = new List<CySensor>();
            m_cmdButtons = new Dictionary<CyCommand, IList<ToolStripButton>>();
            m_cmdMenuItems = new Dictionary<CyCommand, IList<ToolStripMenuItem>>();

            InitializeGeneral();
            InitializeCommands();
            InitializeDataLogging();
            InitializeCommunication();
            InitializeTouchpadViewControls();
            InitializeGestureControls();
            InitializeWidgetControls();
            InitializePropertyGrid();
            InitializeTimers();
            InitializeCharts();
            InitializeWidgetViewSplitContainer();
            InitializeGraphSplitContainer();
            InitializeSnrViewControl();
            InitializeTabStripPages();
            InitializeWidgetExplorer();
            InitializeCheckedComboBox();
            InitializeEventHistoryControls();
            InitializeDocking();

            // Command states are computed only after InitializeCommands has set up the commands
            // they act on.
            UpdateCommandsForStates();
            UpdateOptionsPreferences(m_tuner.Preferences.Options);

            WireMenus();
            WireButtons();

            // Tick handlers are attached after InitializeTimers has run.
            m_guiUpdateTimer.Tick += UpdateGuiTick;
            m_statusBarUpdateTimer.Tick += UpdateStatusBarTick;
            m_propertyGridUpdateTimer.Tick += UpdatePropertyGridTick;

            m_numSamples.TextChanged += m_numSamples_TextChanged;

            m_barChart.ThresholdValueChanged += ThresholdLinePositionChanged;
            m_snsSignalChart.ThresholdValueChanged += ThresholdLinePositionChanged;

            // Read errors, data mismatches and general communication failures from the framework
            // are reported to this form.
            m_fwk.Communication.SyncReadError += m_communication_SyncReadError;
            m_fwk.Communication.DataMismatch += m_communication_DataMismatch;
            m_fwk.Communication.CommunicationError += m_communication_CommunicationError;

            // The four charts share one GetAxesChartRect handler.
            m_snsDataChart.Chart.GetAxesChartRect += Chart_GetAxesChartRect;
            m_snsSignalChart.Chart.GetAxesChartRect += Chart_GetAxesChartRect;
            m_snsStatusChart.Chart.GetAxesChartRect += Chart_GetAxesChartRect;
            m_positionChart.Chart.GetAxesChartRect += Chart_GetAxesChartRect;

            m_snsDataChart.CheckBoxChecked += Chart_CheckBoxChecked;
            m_positionChart.CheckBoxChecked += Chart_CheckBoxChecked;

            m_tuner.DeviceUpdated += m_tuner_DeviceUpdated;
        }

        #endregion

        #region Properties

        /// <summary>
        /// True when any widget kind present in the settings has IDAC auto-calibration on, or, for
        /// CSD, SmartSense on. Example: CSD widgets with SmartSense off and
        /// CsdIdacAutoCalibrateEnable on give true. A design with only CSX widgets and
        /// CsxIdacAutoCalibrateEnable off gives false.
        /// </summary>
        private bool IsPropertyGridUpdateNeeded
        {
            get
            {
                var settings = m_tuner.Settings;
                return (settings.HasCsdWidgets && (settings.IsSmartSenseEnabled || settings.CsdIdacAutoCalibrateEnable))
                    || (settings.HasCsxWidgets && settings.CsxIdacAutoCalibrateEnable)
                    || (settings.HasIsxWidgets && settings.IsxIdacAutoCalibrateEnable);
            }
        }

        #endregion

        #region Automation

        /// <summary>
        /// Event-args wrapper: Complete is set only after Status holds the result of the dispatch.
        /// </summary>
        private void ProcessAutoCmd(CyAutoCmdEventArgs e)
        {
            e.Status = ProcessAutoCmd(e.Cmd);
            e.Complete = true;
            Console.WriteLine("e.Complete = true");
        }

        /// <summary>
        /// Runs one automation command and returns its status. value starts as cmd.Value, helpers
        /// may overwrite it through ref, and it is written back for every id. Commands that do not
        /// touch it therefore echo their input. An id not handled here leaves status Ok and the
        /// value unchanged.
        /// </summary>
        private CyAutoErr ProcessAutoCmd(CyAutoCmd cmd)
        {
            var status = CyAutoErr.Ok;
            string value = cmd.Value;
            switch (cmd.Id)
            {
                // Argument counts are checked before dispatch; a wrong count returns a usage error
                // instead of running the helper.
                case CyEAutoCmdId.GetParam: // "getParam paramName"
                    if (cmd.Args.Length == 1)
                        status = AutoGetParam(cmd.Args[0], ref value);
                    else
                        status = AutoInvalidCmd(cmd, "paramName");
                    break;

                case CyEAutoCmdId.GetWidgetParam: // "getWidgetParam widgetName paramName"
                    if (cmd.Args.Length == 2)
                        status = AutoGetWidgetParam(cmd.Args[0], cmd.Args[1], ref value);
                    else
                        status = AutoInvalidCmd(cmd, "widgetName", "paramName");
                    break;

                case CyEAutoCmdId.GetSensorParam:
                    if (cmd.Args.Length == 2)
                        status = AutoGetSensorParam(cmd.Args[0], cmd.Args[1], ref value);
                    else
                        status = AutoInvalidCmd(cmd, "sensorName", "paramName");
                    break;

                case CyEAutoCmdId.GetRegValue:
                    if (cmd.Args.Length == 1)
                        status = GetRegValue(cmd.Args[0], ref value);
                    else
                        status = AutoInvalidCmd(cmd, "registerName");
                    break;

                // Ping needs no device and replies with a fixed text, which makes it a liveness
                // check.
                case CyEAutoCmdId.Ping: // "Ping"
                    value = "Pong";
                    break;

                // Close closes the form and still reports Ok.
                case CyEAutoCmdId.Close: // "Close"
                    Close();
                    break;

                case CyEAutoCmdId.Connect: // "Connect"
                    status = AutoConnect();
                    break;

                case CyEAutoCmdId.Disconnect: // "Disconnect"
                    status = AutoDisconnect();
                    break;

                case CyEAutoCmdId.StartReading: // "StartReading"
                    status = AutoStartReading();
                    break;

                case CyEAutoCmdId.StopReading: // "StopReading"
                    status = AutoStopReading();
                    break;

                // Two Args name the widget and parameter; the new value comes from cmd.Value, not
                // from Args.
                case CyEAutoCmdId.SetWidgetParam: // "setWidgetParam widgetName paramName value"
                    if (cmd.Args.Length == 2)
                        status = AutoSetWidgetParam(cmd.Args[0], cmd.Args[1], cmd.Value);
                    else
                        status = AutoInvalidCmd(cmd, "widgetName", "paramName");
                    break;

                case CyEAutoCmdId.ApplyToDevice: // "ApplyToDevice "
                    status = AutoApplyToDevice();
                    break;

                case CyEAutoCmdId.SelectView: // "SelectView viewName"
                    if (cmd.Args.Length == 1)
                        status = AutoSelectView(cmd.Args[0]);
                    else
                        status = AutoInvalidCmd(cmd, "viewName");
                    break;

                case CyEAutoCmdId.SelectWidget: // "SelectWidget widgetName"
                    if (cmd.Args.Length == 1)
                        status = AutoSelectWidget(cmd.Args[0]);
                    else
                        status = AutoInvalidCmd(cmd, "widgetName");
                    break;

                case CyEAutoCmdId.SelectSensor: // "SelectSensor sensorName"
                    if (cmd.Args.Length == 1)
                        status = AutoSelectSensor(cmd.Args[0]);
                    else
                        status = AutoInvalidCmd(cmd, "sensorName");
                    break;

                case CyEAutoCmdId.CheckAllWidgets: // "CheckAllWidgets"
                    status = AutoCheckAllWidgets();
                    break;

                case CyEAutoCmdId.CheckAllSensors: // "CheckAllSensors"
                    status = AutoCheckAllSensors();
                    break;

                // The boolean flag for this case and the four logging cases below is read from
                // cmd.Value, not from Args.
                case CyEAutoCmdId.SyncMode: // "SyncMode (True|False)"
                    status = AutoSetSyncMode(cmd.Value);
                    break;

                case CyEAutoCmdId.LogFile: // "LogFile"
                    status = AutoSetLogFile(cmd.Value);
                    break;

                case CyEAutoCmdId.LogAppend: // "LogAppend"
                    status = AutoSetLogAppend(cmd.Value);
                    break;

                case CyEAutoCmdId.LogDuration: // "LogDuration"
                    status = AutoSetLogDuration(cmd.Value);
                    break;

                case CyEAutoCmdId.LogEnabled: // "LogEnabled (True|False)"
                    status = AutoSetLogEnabled(cmd.Value);
                    break;

                // Only two Args are counted; the enabled flag is taken from cmd.Value.
                case CyEAutoCmdId.LogWidgetParam: // "logWidgetParam widgetName paramName (True|False)"
                    if (cmd.Args.Length == 2)
                        status = AutoSetLogWidgetParam(cmd.Args[0], cmd.Args[1], cmd.Value);
                    else
                        status = AutoInvalidCmd(cmd, "widgetName", "paramName", "enabled");
                    break;

                case CyEAutoCmdId.LogSensorParam: // "logSensorParam sensorName paramName (True|False)"
                    if (cmd.Args.Length == 2)
                        status = AutoSetLogSensorParam(cmd.Args[0], cmd.Args[1], cmd.Value);
                    else
                        status = AutoInvalidCmd(cmd, "sensorName", "paramName", "enabled");
                    break;
            }
            // Returns the result text, or the unchanged input, to the caller through the command
            // object.
            cmd.Value = value;
            Console.WriteLine("Command processed: " + cmd.Id + ", " + cmd.Value);
            return status;
        }

        /// <summary>
        /// Builds a usage message from the command id and the expected argument names. Example:
        /// GetWidgetParam with one argument gives "Usage: GetWidgetParam widgetName paramName".
        /// </summary>
        private CyAutoErr AutoInvalidCmd(CyAutoCmd cmd, params string[] expectedArgs)
        {
            StringBuilder args = new StringBuilder();
            args.Append("Usage: ");
            args.Append(cmd.Id);
            foreach(string arg in expectedArgs)
            {
                args.Append(" ").Append(arg);
            }

            return new CyAutoErr(args.ToString());
        }

        /// <summary>
        /// Reads a named property of the current settings through CyAutoUtils, which also produces
        /// the error for an unknown name.
        /// </summary>
        private CyAutoErr AutoGetParam(string paramName, ref string value)
        {
            return CyAutoUtils.GetPropertyValue(m_tuner.CurrentParameters.Settings, paramName, ref value);
        }

        /// <summary>
        /// Looks the widget up in the current parameters; an unknown widget returns an error, and
        /// value is left as it was.
        /// </summary>
        private CyAutoErr AutoGetWidgetParam(string widgetName, string paramName, ref string value)
        {
            var widget = m_tuner.CurrentParameters.Widgets.FindWidgetByName(widgetName);
            if (widget != null)
            {
                return CyAutoUtils.GetPropertyValue(widget.Properties, paramName, ref value);    
            }

            return new CyAutoErr("Cannot find widget {0}", widgetName); 
        }

        /// <summary>
        /// Reads live values from the current RAM image by exact sensor key. "Raw" and "Bsln" mean
        /// index 0, explicit indexes 0 to 2 are accepted, and "Diff" has a single value. Example:
        /// "Bsln" returns Bsln[0].Value as text. Any other parameter name or an unknown sensor
        /// returns an error.
        /// </summary>
        private CyAutoErr AutoGetSensorParam(string sensorName, string paramName, ref string value)
        {
            if (m_tuner.CurrentRam.SensorDict.ContainsKey(sensorName))
            {
                switch (paramName)
                {
                    case "Raw":
                    case "Raw[0]":
                        value = m_tuner.CurrentRam.SensorDict[sensorName].Raw[0].Value.ToString();
                        break;
                    case "Raw[1]":
                        value = m_tuner.CurrentRam.SensorDict[sensorName].Raw[1].Value.ToString();
                        break;
                    case "Raw[2]":
                        value = m_tuner.CurrentRam.SensorDict[sensorName].Raw[2].Value.ToString();
                        break;
                    case "Bsln":
                    case "Bsln[0]":
                        value = m_tuner.CurrentRam.SensorDict[sensorName].Bsln[0].Value.ToString();
                        break;
                    case "Bsln[1]":
                        value = m_tuner.CurrentRam.SensorDict[sensorName].Bsln[1].Value.ToString();
                        break;
                    case "Bsln[2]":
                        value = m_tuner.CurrentRam.SensorDict[sensorName].Bsln[2].Value.ToString();
                        break;
                    case "Diff":
                        value = m_tuner.CurrentRam.SensorDict[sensorName].Diff.Value.ToString();
                        break;
                    default:
                        return new CyAutoErr("Cannot find sensor parameter {0}", paramName);
                }

                return CyAutoErr.Ok;
            }

            return new CyAutoErr("Cannot find sensor {0}", sensorName); 
        }

        /// <summary>
        /// Only CyECommError.SUCCESS counts as connected; the GUI switches to its connected layout
        /// only after that.
        /// </summary>
        private CyAutoErr AutoConnect()
        {
            if (m_fwk.Communication.Connect() != CyECommError.SUCCESS)
                return new CyAutoErr("Cannot connect to device");
            UpdateGuiConnected();
            return CyAutoErr.Ok;
        }

        /// <summary>
        /// Reuses the menu disconnect handler with a null sender and judges success by IsConnected
        /// afterwards, not by a return value.
        /// </summary>
        private CyAutoErr AutoDisconnect()
        {
            Disconnect(null);
            if (m_fwk.Communication.IsConnected)
                return new CyAutoErr("Disconnect failed");
            return CyAutoErr.Ok;
        }

        /// <summary>
        /// Success is judged by IsRunning after the start handler returns.
        /// </summary>
        private CyAutoErr AutoStartReading()
        {
            StartCommunication(null);
            if (!m_fwk.Communication.IsRunning)
                return new CyAutoErr("Start reading failed");
            return CyAutoErr.Ok;
        }

        /// <summary>
        /// Fails if the communication still reports running after the stop handler returns.
        /// </summary>
        private CyAutoErr AutoStopReading()
        {
            StopCommunication(null);
            if (m_fwk.Communication.IsRunning)
                return new CyAutoErr("Stop reading failed");
            return CyAutoErr.Ok;
        }

        /// <summary>
        /// The widget explorer is refreshed even when the setter reports an error, and the setter's
        /// result is passed back unchanged.
        /// </summary>
        private CyAutoErr AutoSetWidgetParam(string widgetName, string paramName, string value)
        {
            var widget = m_tuner.CurrentParameters.Widgets.FindWidgetByName(widgetName);
            if (widget == null)
                return new CyAutoErr("Cannot find widget {0}", widgetName);

            var res = CyAutoUtils.SetPropertyValue(widget.Properties, paramName, value);
            m_twWidgetExplorer.Refresh();
            
            return res;
        }

        /// <summary>
        /// Unlike the widget setter, this writes the property on the sensor object itself, not on a
        /// Properties member. The sensor is found by case-insensitive name in the current
        /// parameters.
        /// </summary>
        private CyAutoErr AutoSetSensorParam(string sensorName, string paramName, string value)
        {
            var sensor = AutoFindSensorByName(sensorName);
            if (sensor == null)
                return new CyAutoErr("Cannot find sensor {0}", sensorName);

            var res = CyAutoUtils.SetPropertyValue(sensor, paramName, value);
            m_twWidgetExplorer.Refresh();

            return res;
        }

        /// <summary>
        /// Queues the write, then polls the real-time write mailbox up to 100 times, 100 ms apart.
        /// That gives about 10 s before the timeout error. The calling thread is blocked while it
        /// waits.
        /// </summary>
        private CyAutoErr AutoApplyToDevice()
        {
            ApplyToDevice(null);
            for (var i = 0; i < 100; ++i)
            {
                if (m_fwk.Communication.RealTimeWriteMailbox.IsEmpty)
                    return CyAutoErr.Ok;
                Thread.Sleep(100);
            }

            return new CyAutoErr("Write request timed out");
        }

        /// <summary>
        /// View names are matched ignoring case: "widget" selects tab 0 and "GRAPH" selects tab 1;
        /// any other name returns an error.
        /// </summary>
        private CyAutoErr AutoSelectView(string viewName)
        {
            if (string.Equals(viewName, "Widget", StringComparison.OrdinalIgnoreCase))   
                m_tabs.SelectedIndex = 0;
            else if (string.Equals(viewName, "Graph", StringComparison.OrdinalIgnoreCase))
                m_tabs.SelectedIndex = 1;
            else 
                return new CyAutoErr("Cannot find view {0}", viewName);

            return CyAutoErr.Ok;
        }

        /// <summary>
        /// Searches the whole tree by node key and takes the first match. It then calls the
        /// AfterSelect handler directly with a null sender, so selection goes through the same path
        /// as a click.
        /// </summary>
        private CyAutoErr AutoSelectWidget(string widgetName)
        {
            var nodes = m_treeWidgetExplorer.TreeView.Nodes.Find(widgetName, true);

            if (nodes.Length == 0)
                return new CyAutoErr("Cannot find widget {0}", widgetName);

            var e = new TreeViewEventArgs(nodes[0]);
            m_treeWidgetExplorer_AfterSelect(null, e);

            return CyAutoErr.Ok;
        }

        private CyAutoErr AutoSelectSensor(string sensorName)
        {
            var nodes = m_treeWidgetExplorer.TreeView.Nodes.Find(sensorName, true);

            if (nodes.Length == 0)
                return new CyAutoErr("Cannot find sensor {0}", sensorName);

            var e = new TreeViewEventArgs(nodes[0]);
            m_treeWidgetExplorer_AfterSelect(null, e);

            return CyAutoErr.Ok;
        }

        /// <summary>
        /// Shared by the check and uncheck helpers; only the first node with the key is changed.
        /// Setting Checked raises the tree's check events.
        /// </summary>
        private CyAutoErr AutoSetNodeChecked(string nodeName, bool isChecked)
        {
            var nodes = m_treeWidgetExplorer.TreeView.Nodes.Find(nodeName, true);

            if (nodes.Length == 0)
                return new CyAutoErr("Cannot find node {0}", nodeName);

            nodes[0].Checked = isChecked;
            return CyAutoErr.Ok;
        }

        private CyAutoErr AutoCheckWidget(string widgetName)
        {
            return AutoSetNodeChecked(widgetName, true);
        }

        private CyAutoErr AutoUncheckWidget(string widgetName)
        {
            return AutoSetNodeChecked(widgetName, false);
        }

        private CyAutoErr AutoCheckSensor(string sensorName)
        {
            return AutoSetNodeChecked(sensorName, true);
        }

        private CyAutoErr AutoUncheckSensor(string sensorName)
        {
            return AutoSetNodeChecked(sensorName, false);
        }

        /// <summary>
        /// Keeps checking after a failure, so one missing node does not stop the rest. The result
        /// is the last failing status, or Ok when every widget succeeds or there are none.
        /// </summary>
        private CyAutoErr AutoCheckAllWidgets()
        {
            var res = CyAutoErr.Ok;
            foreach (var widget in m_tuner.CurrentParameters.Widgets)
            {
                var iter = AutoCheckWidget(widget.Name);
                if (iter.IsNotOk)
                    res = iter;
            }
            return res;
        }

        /// <summary>
        /// Same policy as for widgets: every sensor is tried, and the last error wins.
        /// </summary>
        private CyAutoErr AutoCheckAllSensors()
        {
            var res = CyAutoErr.Ok;
            foreach (var sensor in m_tuner.CurrentParameters.Sensors)
            {
                var iter = AutoCheckSensor(sensor.Name);
                if (iter.IsNotOk)
                    res = iter;
            }
            return res;
        }

        /// <summary>
        /// bool.TryParse accepts "True" or "false" in any case. true selects synchronous reads and
        /// false selects asynchronous reads.
        /// </summary>
        private CyAutoErr AutoSetSyncMode(string enabledArg)
        {
            bool enabled;
            if (!bool.TryParse(enabledArg, out enabled))
                return new CyAutoErr("enabled arg should be a boolean");
            SetSyncRead(enabled ? CyEReadMode.SyncRead : CyEReadMode.Async);
            return CyAutoErr.Ok;
        }

        /// <summary>
        /// The path is stored as given, with no check.
        /// </summary>
        private CyAutoErr AutoSetLogFile(string logFile)
        {
            m_tuner.Preferences.Options.Logging.LogFile = logFile;
            return CyAutoErr.Ok;
        }

        private CyAutoErr AutoSetLogAppend(string logAppendArg)
        {
            bool logAppend;
            if (!bool.TryParse(logAppendArg, out logAppend))
                return new CyAutoErr("logAppend should be a boolean");

            m_tuner.Preferences.Options.Logging.LogAppend = logAppend;
            return CyAutoErr.Ok;
        }

        /// <summary>
        /// Whole numbers only: "30" becomes 30, while "1.5" or an empty string returns an error and
        /// leaves the preference unchanged.
        /// </summary>
        private CyAutoErr AutoSetLogDuration(string logDurationArg)
        {
            int logDuration;
            if (!int.TryParse(logDurationArg, out logDuration))
                return new CyAutoErr("logDuration should be an integer");

            m_tuner.Preferences.Options.Logging.LogDuration = logDuration;
            return CyAutoErr.Ok;
        }

        /// <summary>
        /// The parse must succeed before logging is switched on or off.
        /// </summary>
        private CyAutoErr AutoSetLogEnabled(string logEnabledArg)
        {
            bool logEnabled;
            if (!bool.TryParse(logEnabledArg, out logEnabled))
                return new CyAutoErr("logEnabled should be a boolean");

            SetLoggingActive(logEnabled);
            return CyAutoErr.Ok;
        }

        /// <summary>
        /// Looks in the initial parameters, not the current ones. The enabled flag is turned into a
        /// canonical "true" or "false" before being set on the widget's Log properties.
        /// </summary>
        private CyAutoErr AutoSetLogWidgetParam(string widgetName, string paramName, string enabledArg)
        {
            var widget = AutoFindWidgetByName(widgetName, m_tuner.InitialParameters);
            if (widget == null)
                return new CyAutoErr("Widget {0} not found", widgetName);

            bool enabled;
            if (!bool.TryParse(enabledArg, out enabled))
                return new CyAutoErr("enabled arg should be a boolean");

            return CyAutoUtils.SetPropertyValue(widget.Properties.Log, paramName, enabled ? "true" : "false");

        }

        /// <summary>
        /// Same as the widget version, applied to a sensor's Log properties in the initial
        /// parameters.
        /// </summary>
        private CyAutoErr AutoSetLogSensorParam(string sensorName, string paramName, string enabledArg)
        {
            var sensor = AutoFindSensorByName(sensorName, m_tuner.InitialParameters);
            if (sensor == null)
                return new CyAutoErr("Sensor {0} not found", sensorName);

            bool enabled;
            if (!bool.TryParse(enabledArg, out enabled))
                return new CyAutoErr("enabled arg should be a boolean");

            return CyAutoUtils.SetPropertyValue(sensor.Properties.Log, paramName, enabled ? "true" : "false");
        }

        /// <summary>
        /// Name match ignores case, and the parameter set defaults to the current parameters.
        /// Callers treat a null result as not found.
        /// </summary>
        private CyWidget AutoFindWidgetByName(string widgetName, CyParameters parameters = null)
        {
            var @params = parameters ?? m_tuner.CurrentParameters;

            return @params.Widgets.Find(widget => string.Equals(widget.Name, widgetName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Same lookup over sensors; a null parameters argument selects the current parameters.
        /// </summary>
        private CySensor AutoFindSensorByName(string sensorName, CyParameters parameters = null)
        {
            var @params = parameters ?? m_tuner.CurrentParameters;

            return @params.Sensors.Find(sensor => string.Equals(sensor.Name, sensorName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Only an item that is a CyRegister yields a value. A null result or any other
        /// register-map item type gives the not-found error.
        /// </summary>
        private CyAutoErr GetRegValue(string regName, ref string value)
        {
            var regItem = m_tuner.CurrentRam.FindRegItemByName(regName);

            if (regItem is CyRegister)
            {
                value = ((CyRegister)regItem).Value.ToString();
                return CyAutoErr.Ok;
            }

            return new CyAutoErr("Cannot find register {0}", regName);
        }

        #endregion
    }
}
