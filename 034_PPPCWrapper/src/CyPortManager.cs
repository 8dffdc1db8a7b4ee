/*
 * Manages programmer ports through the PSoC Programmer COM object and owns the settings controls
 * of a fixed set of port types. Create initializes the COM pool and starts COM, and Destroy closes
 * every tracked port, releases COM and finalizes the pool, in that order. Opened ports are cached
 * by name, so repeated opens return one shared instance. Settings persist as an XML CONTROLS root
 * holding one CONTROL node per control, located by its port type and protocol attributes. A
 * process-wide, rate-limited modal warning guards voltages over 3.6 V.
 */
using System;
using PP_Accessor;
using PP_COM_Wrapper;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using PP_PC_Wrapper.Ports;
using PP_PC_Wrapper;
using System.Xml;

namespace PP_PC_Wrapper
{
    public partial class CyPortManager : IPortManager_v1
    {
        // Constants
        private const string STR_PP_PC_DEF_XML = "PP_PC_Wrapper.xml";
        /// <summary>
        /// The check is strictly greater than, so "3.6" passes silently and "5" triggers the
        /// warning.
        /// </summary>
        private const float MaxSafeVoltage = 3.6f;
        /// <summary>
        /// A non-forced check within this many milliseconds of the previous one reuses the previous
        /// answer instead of showing the dialog again.
        /// </summary>
        private const int MinTimeBetweenOvervoltageWng = 5000; // ms

        // Members
        private PSoCProgrammerCOM_ObjectClass m_Com = null;

        /// <summary>
        /// Holds ports opened through this manager: OpenPort adds, ClosePort removes, and
        /// CloseAllPorts drains it.
        /// </summary>
        private readonly List<IPort_v1> m_ActivePorts = new List<IPort_v1>();
        /// <summary>
        /// Its order sets the order of GetPortTypes results and the order in which controls are
        /// saved and restored.
        /// </summary>
        private readonly List<CyPortType> m_PortTypes = new List<CyPortType>();

        private const string OverVoltageBaseError = @"Voltage characteristic is set to over 3.6 V.";
        
        /// <summary>
        /// The warning state below is static, so it is shared by every manager in the process;
        /// MinValue makes the first check never count as recent.
        /// </summary>
        private static DateTime _warningVoltageLastTime = DateTime.MinValue;
        private static bool _warningVoltageDontShowFlag = false;
        /// <summary>
        /// Returned unchanged whenever the dialog is suppressed by the timer or the don't-show
        /// choice.
        /// </summary>
        private static CyErrorCode _warningVoltageLastResult = CyErrorCode.OK;
        private static frmWarningVoltage _frmWarningVoltage = new frmWarningVoltage(true);

        /// <summary>
        /// The port types must be registered before ConnectAllEvents, which subscribes only to the
        /// controls of types already in the list.
        /// </summary>
        public CyPortManager()
        {
            // Initializing Port Types
            m_PortTypes.Add(CyPortBaseMiniProg3.PortType);
            m_PortTypes.Add(CyPortBaseMiniProg4.PortType);
            m_PortTypes.Add(CyPortBaseMiniProg4Bridge.PortType);
            m_PortTypes.Add(CyPortBaseFX2LPSWD.PortType);
            m_PortTypes.Add(CyPortBaseCy3240.PortType);
            m_PortTypes.Add(CyPortBaseTTBridge.PortType);
            m_PortTypes.Add(CyPortBaseDVKProg1.PortType);
            m_PortTypes.Add(CyPortBaseKitProg1.PortType);
            m_PortTypes.Add(CyPortBaseKitProg2.PortType);
            m_PortTypes.Add(CyPortBaseKitProg3.PortType);
            m_PortTypes.Add(CyPortBaseKitProg3Bridge.PortType);
            m_PortTypes.Add(CyPortBaseCmsisDap.PortType);

            ConnectAllEvents();
        }

        ~CyPortManager()
        {
        }
        // IPortManager_v1
        public static CyErrorCode
        Create(out IPortManager_v1 portManager)
        {
            // If the pool fails to initialize, the new manager is dropped before COM is started
            // and the caller gets null.
            CyPortManager pm = new CyPortManager();

            if (!CyPPCOM_Pool.Initialize(2))
            {
                portManager = null;
                return new CyErrorCode("Failed to connect with PSoC Programmer. PP COM-object is not registered!");
            }
            // The manager is handed out only when starting COM succeeds; otherwise the caller gets
            // null along with the error.
            CyErrorCode ret = pm.StartPPCOM();

            if (ret.IsOk)
            {
                portManager = pm;
            }
            else
            {
                portManager = null;
                pm = null;
            }
            return ret;
        }

        public static CyErrorCode
        Destroy(IPortManager_v1 portManager)
        {
            try
            {
                // Any exception in this sequence, including a failed cast or a null manager, is
                // reported as a bad reference; ports are closed before COM is released.
                CyPortManager pm = (CyPortManager)portManager;
                pm.CloseAllPorts();
                pm.StopPPCOM();
                CyPPCOM_Pool.Finalize();
            }
            catch
            {
                return new CyErrorCode("Improper reference to IPortManager passed. Check whether it is not NULL.");
            }

            portManager = null;

            //call garbage collector directly
            GC.GetTotalMemory(true);
            return CyErrorCode.OK;
        }

        private void StopPPCOM()
        {
            CyPPCOM_Pool.ReleaseCOM(m_Com);
        }

        /// <summary>
        /// The loop always ends, because ClosePort removes the port even when closing fails; only
        /// the first error is kept. For example, with three ports where the second fails, the
        /// second port's error is returned.
        /// </summary>
        private CyErrorCode CloseAllPorts()
        {
            CyErrorCode error;
            CyErrorCode res = CyErrorCode.OK;

            while (m_ActivePorts.Count > 0)
            {
                error = ClosePort(m_ActivePorts[0]);
                if (res.IsOk)
                    res = error;
            }

            return res;
        }

        #region delegates
        public event DelegatePortChanged OnPortListChanged;
        private void Fire_Connected(string portName)
        {
            if (OnPortListChanged != null)
                OnPortListChanged(portName, true);
        }

        private void Fire_Disconnected(string portName)
        {
            if (OnPortListChanged != null)
                OnPortListChanged(portName, false);
        }


        public event DelegateControlChanged OnControlChanged;
        /// <summary>
        /// Forwards a change from any registered control to this manager's subscribers, which
        /// removes the need to hook each control individually.
        /// </summary>
        private void Fire_OnControlChanged(string portType, CyTransferProtocol protocol)
        {
            if (OnControlChanged != null)
                OnControlChanged(portType, protocol);
        }

        /// <summary>
        /// Each control is subscribed once per call; DisconnectAllEvents undoes exactly these
        /// subscriptions.
        /// </summary>
        private void ConnectAllEvents()
        {
            foreach (var portType in m_PortTypes)
            {
                foreach (var control in portType.CONTROLS)
                {
                    control.OnControlChanged += Fire_OnControlChanged;
                }
            }
        }

        private void DisconnectAllEvents()
        {
            foreach (var portType in m_PortTypes)
            {
                foreach (var control in portType.CONTROLS)
                {
                    control.OnControlChanged -= Fire_OnControlChanged;
                }
            }
        }
        #endregion


        #region IPortManager_v1
        /// <summary>
        /// Works by bitwise intersection of flags: a port type is listed when it supports at least
        /// one requested protocol, and a zero mask yields an empty array. It always returns OK.
        /// </summary>
        public CyErrorCode
        GetPortTypes(CyTransferProtocol protocols, out string[] portTypes)
        {
            // Get port Types list
            List<string> types = new List<string>();
            foreach (var portType in m_PortTypes)
            {
                CyTransferProtocol portProtocols = protocols & portType.PROTOCOLS;
                if (portProtocols != 0)
                    types.Add(portType.TYPE);
            }
            portTypes = new string[types.Count];
            types.CopyTo(portTypes, 0);
            return CyErrorCode.OK;
        }

        /// <summary>
        /// Uses an exact string match on the type name; an unknown type returns zero flags together
        /// with an error.
        /// </summary>
        public CyErrorCode
        GetProtocols(string portType, out CyTransferProtocol protocols)
        {
            foreach (var port_type in m_PortTypes)
            {
                if (portType == port_type.TYPE)
                {
                    protocols = port_type.PROTOCOLS;
                    return CyErrorCode.OK;
                }
            }
            protocols = (CyTransferProtocol) 0;
            return new CyErrorCode("Given port '" + portType + "' type is not supported");
        }

        /// <summary>
        /// When no port type supports the requested protocols, an empty array is returned without
        /// calling COM.
        /// </summary>
        public CyErrorCode
        GetPorts(CyTransferProtocol protocols, out string[] ports)
        {
            CyErrorCode res = CyErrorCode.OK;
            ports = new string[0];

            string[] portTypes;
            GetPortTypes(protocols, out portTypes);

            if (portTypes.Length > 0)
            {
                // Get ports by port types
                int hr;
                string lastError;
                object ppcom_ports;

                // HRESULT-style result, checked with COM.FAILED; any negative value aborts the
                // call.
                hr = m_Com.GetPorts(out ppcom_ports, out lastError);
                if (COM.FAILED(hr))
                    return new CyErrorCode("Failed to get list of connected ports");

                string[] all_ports = ppcom_ports as string[];

                List<string> _ports = new List<string>();
                foreach (var port in all_ports)
                {
                    foreach (var portType in portTypes)
                    {
                        string portType2 = "";
                        CyPortBase.GetPortTypeByName(port, out portType2);

                        // A port whose name contains CMSIS-DAP is kept only when CMSIS-DAP is
                        // among the requested types, and it is skipped for every other type.
                        if (port.Contains("CMSIS-DAP") && portType != "CMSIS-DAP")
                            continue;

                        // A port is kept if its name starts with a requested type, if it is a
                        // CMSIS-DAP port (reached here only for that type), or if its name
                        // classifies as FX2LP-SWD. The break keeps a port from being added twice.
                        if (port.StartsWith(portType) || port.Contains("CMSIS-DAP") || portType2 == "FX2LP-SWD")
                        {
                            _ports.Add(port);
                            break;
                        }
                    }
                }

                ports = new string[_ports.Count];
                _ports.CopyTo(ports, 0);
            }

            return res;
        }

        /// <summary>
        /// The cache is checked first, so a second open of the same name returns the existing
        /// object. Only successful opens are tracked.
        /// </summary>
        public CyErrorCode
        OpenPort(string portName, out IPort_v1 port)
        {
            foreach (CyPortBase item in m_ActivePorts)
            {
                if (item.GetPortName() == portName)
                {
                    port = item;
                    return CyErrorCode.OK;
                }
            }

            CyErrorCode error = CyPortBase.OpenPort(portName, out port);
            if (error.IsNotOk)
                return error;

            m_ActivePorts.Add(port);

            return error;
        }

        /// <summary>
        /// Reports false with OK for untracked names; for a tracked port, the port's own IsOpen
        /// decides the status.
        /// </summary>
        public CyErrorCode
        IsPortOpen(string portName, out bool portStatus)
        {
            IPort_v1 Port = null;
            portStatus = false;
            foreach (var port in m_ActivePorts)
            {
                if (port.GetPortName() == portName)
                {
                    portStatus = true;
                    Port = port;
                    break;
                }
            }

            if (!portStatus)
                return CyErrorCode.OK;

            CyErrorCode result = Port.IsOpen(out portStatus);
            return result;
        }

        public CyErrorCode
        ClosePort(IPort_v1 port)
        {
            if (! m_ActivePorts.Contains(port))
                return new CyErrorCode("Given Port does not exist, can't be closed");

            // The port is removed from tracking even when closing it returns an error.
            CyErrorCode error = CyPortBase.ClosePort(port);
            m_ActivePorts.Remove(port);
            return error;
        }


        /// <summary>
        /// Searches only the first port type with a matching name and returns the first of its
        /// controls whose GetID protocol equals the request. The type reported by GetID is not
        /// compared.
        /// </summary>
        public CyErrorCode
        GetSettings(string portType, CyTransferProtocol protocol, out Control control)
        {
            CyErrorCode res = CyErrorCode.OK;
            control = null;
            foreach (var port_type in m_PortTypes)
            {
                if (port_type.TYPE == portType)
                {
                    foreach (var _control in port_type.CONTROLS)
                    {
                        string port_type2; CyTransferProtocol protocol2;
                        _control.GetID(out port_type2, out protocol2);
                        if (protocol == protocol2)
                        {
                            control = _control.GetControl();
                            return res;
                        }
                    }
                    break;
                }
            }

            if (control == null)
                res = new CyErrorCode("Given port type is not supported - \"" + portType + "\".");
            return res;
        }

        public CyErrorCode RestoreSettings(string fileName)
        {
            // A null or empty name falls back to PP_PC_Wrapper.xml in the executing assembly's
            // directory.
            if (fileName == "" || fileName == null)
            {
                Assembly _ass = Assembly.GetExecutingAssembly();
                string _txt = Path.GetDirectoryName(_ass.Location);
                fileName = _txt + "\\" + STR_PP_PC_DEF_XML;
            }
            //  Open the document
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external resources referenced by the file are not fetched.
                doc.XmlResolver = null;
                doc.Load(fileName);
                foreach (var port_type in m_PortTypes)
                {
                    foreach (var control in port_type.CONTROLS)
                    {
                        string portType; CyTransferProtocol protocol;
                        control.GetID(out portType, out protocol);
                        XmlDocument control_xml;
                        // Every control needs a matching node, or the restore fails with a generic
                        // error. Controls processed before the failure keep their newly set data.
                        if (!GetProtocolNode(doc, portType, protocol, out control_xml))
                            throw new Exception();
                        control.SetData(control_xml);
                    }
                }
            }
            catch
            {
                return new CyErrorCode("Cann't restore settings from xml file");
            }

            return CyErrorCode.OK;
        }

        public CyErrorCode SaveSettings(string fileName)
        {
            CyErrorCode result = CyErrorCode.FAIL;
            try
            {
                XmlDocument root = new XmlDocument();
                XmlNode _n = root.CreateNode(XmlNodeType.XmlDeclaration, "", "");
                root.AppendChild(_n);
                // The declaration is child 0, which makes the CONTROLS element child 1, the index
                // read on the next line and later by GetProtocolNode.
                root.AppendChild(root.CreateElement("", xmlParsers.tag_CONTROLS, ""));
                XmlNode CONTROLS = root.ChildNodes[1];
                foreach (var port_type in m_PortTypes)
                {
                    foreach (var control in port_type.CONTROLS)
                    {
                        // Validation happens per control before its XML is appended. Save runs
                        // last, so any failure leaves the target file untouched.
                        result = control.CheckSettingsBeforeSave();
                        if (result.IsNotOk) throw new Exception(result.Message);
                        XmlDocument control_xml = control.GetData();
                        CONTROLS.InnerXml += control_xml.InnerXml;
                    }
                }
                root.Save(fileName);
                result = CyErrorCode.OK;
            }
            catch
            {
                result = new CyErrorCode("Cann't generate xml file");
            }

            return result;
        }
        #endregion

        #region Internal methods
        /// <summary>
        /// Always checks "5" V, which exceeds the limit, so it always goes through the warning
        /// logic.
        /// </summary>
        static internal CyErrorCode CheckOverVoltage(bool hideDontShowCheckbox)
        {
            CyErrorCode result = CheckOverVoltage("5", hideDontShowCheckbox);
            return result;
        }

        static internal CyErrorCode CheckOverVoltage(string voltageStr, bool hideDontShowCheckbox)
        {
            if (_frmWarningVoltage == null)
                _frmWarningVoltage = new frmWarningVoltage(true);

            // While the dialog is open for another caller, the check fails at once instead of
            // stacking a second dialog.
            if (_frmWarningVoltage.Visible)
                return new CyErrorCode(-1, OverVoltageBaseError + " Waiting for user.");

            float voltage;
            // A null, empty or unparsable voltage counts as safe, stores OK and returns it.
            bool hasOverVoltage = !string.IsNullOrEmpty(voltageStr) && float.TryParse(voltageStr, out voltage) &&
                                  voltage > MaxSafeVoltage;
            if(hasOverVoltage)
            {
                bool isRecentWarning = (DateTime.Now.Subtract(_warningVoltageLastTime).TotalMilliseconds < MinTimeBetweenOvervoltageWng);
                // A forced check (checkbox hidden) always shows the dialog; otherwise it appears
                // only if the user hasn't chosen don't-show and more than 5000 ms have passed.
                if (hideDontShowCheckbox || (!_warningVoltageDontShowFlag && !isRecentWarning))
                {
                    _frmWarningVoltage.HideDontShowOption(hideDontShowCheckbox);
                    _warningVoltageLastResult = (_frmWarningVoltage.ShowDialog() == DialogResult.OK)
                                                    ? CyErrorCode.OK
                                                    : new CyErrorCode(-1,
                                                                      OverVoltageBaseError + " Canceled by user.");
                }

                // Only non-forced checks update the timer and the don't-show flag. For example, a
                // warning accepted at 0 s makes a non-forced "5" at 2 s return the stored OK and
                // restart the timer.
                if (!hideDontShowCheckbox)
                {
                    _warningVoltageLastTime = DateTime.Now;
                    _warningVoltageDontShowFlag = _frmWarningVoltage.GetDontShowOption();
                }
            }
            else
            {
                _warningVoltageLastResult = CyErrorCode.OK;
            }

            return _warningVoltageLastResult;
        }

        #endregion

        #region private methods
        /// <summary>
        /// Expects the document's second child to be CONTROLS and matches children by position:
        /// attribute 0 must equal the port type, and attribute 1 must equal the protocol's enum
        /// name. The first match is returned as a new document whose root is that CONTROL element.
        /// </summary>
        private bool GetProtocolNode(XmlDocument xmlData, string PortType, CyTransferProtocol protocol, out XmlDocument xml)
        {
            bool res = false;
            XmlNode xmlNode = null;
            XmlNode CONTROLS = xmlData.ChildNodes[1];
            xml = null;
            for (int i = 0; i < CONTROLS.ChildNodes.Count; i++)
            {
                if (CONTROLS.ChildNodes[i].Attributes[0].Value == PortType
                    && CONTROLS.ChildNodes[i].Attributes[1].Value == protocol.ToString())
                {
                    xmlNode = CONTROLS.ChildNodes[i];
                    res = true;
                    break;
                }
            }

            if (!res)
                return res;

            xml = new XmlDocument();
            xml.InnerXml = xmlNode.OuterXml;
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Follows the HRESULT convention: a negative value is a failure, and zero or positive is
    /// success.
    /// </summary>
    class COM
    {
        public static bool SUCCEEDED(int hr)
        {
            return (hr >= 0);
        }
        public static bool FAILED(int hr)
        {
            return (hr < 0);
        }
    }

    #region Xml Parsing

    /// <summary>
    /// Names used in the settings XML, plus readers that take one attribute from a named child of
    /// the document's first node.
    /// </summary>
    class xmlParsers
    {
        #region Defines
        public const string g_vExternal = "Ext";
        public const string g_vInternal = "Int";
        public const string zero = "0";
        public const string tag_CONTROLS = "CONTROLS";
        public const string tag_CONTROL = "CONTROL";
        public const string attr_PORT_TYPE = "PORT_TYPE";
        public const string attr_GUI_VALUE = "GUI_Value";
        public const string attr_HW_VALUE = "HW_Value";
        public const string attr_PH_VALUE = "PH_Value";
        #endregion

        #region parsers
        /// <summary>
        /// Any missing node or attribute throws, which is caught and turned into an empty value
        /// with an error, so callers never get null.
        /// </summary>
        static public CyErrorCode GetHwValue(XmlDocument xmlDoc, string tag, out string hwValue)
        {
            try
            {
                hwValue = xmlDoc.FirstChild.SelectSingleNode(tag).Attributes[attr_HW_VALUE].Value;
                return CyErrorCode.OK;
            }
            catch
            {
                hwValue = "";
                return new CyErrorCode("Incorrect xml format");
            }
        }

        /// <summary>
        /// Same lookup as GetHwValue, but it reads the PH_Value attribute.
        /// </summary>
        static public CyErrorCode GetPhValue(XmlDocument xmlDoc, string tag, out string phValue)
        {
            try
            {
                phValue = xmlDoc.FirstChild.SelectSingleNode(tag).Attributes[attr_PH_VALUE].Value;
                return CyErrorCode.OK;
            }
            catch
            {
                phValue = "";
                return new CyErrorCode("Incorrect xml format");
            }
        }
        #endregion
    }
    #endregion
}
