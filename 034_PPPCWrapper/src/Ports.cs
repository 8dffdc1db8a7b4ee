/*
 * Defines the base port class behind IPort_v1 and the factory that builds port objects from device
 * names. OpenPort takes the port type from the text before the first '/', constructs the matching
 * subclass and calls InitializePort. InitializePort takes a PSoC Programmer COM object from a
 * pool, attaches a ProgrammerOperations library to it and opens the device. Subclasses supply
 * controls and override the Apply_* and packet methods; the base versions report the function as
 * unsupported. ApplySettings records the protocol only when applying succeeds, and Program, which
 * needs JTAG or SWD, starts a background thread running ExecuteDownloading. FinalizePort, reached
 * through ClosePort, closes the device and returns the COM object to the pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Threading;
using System.IO;

using PP_Accessor;
using ProgrammerLibrary;
using PP_COM_Wrapper;

namespace PP_PC_Wrapper
{
    /// <summary>
    /// Describes one port type: the name returned by GetPortType, its protocol value, and the
    /// control adapters whose XML holds that type's settings for each protocol.
    /// </summary>
    struct CyPortType
    {
        public readonly string TYPE;
        public readonly CyTransferProtocol PROTOCOLS;
        public readonly List<IControlAdapter> CONTROLS;

        public CyPortType(string type, CyTransferProtocol protocols, List<IControlAdapter> controls)
        {
            this.TYPE = type;
            this.PROTOCOLS = protocols;
            this.CONTROLS = controls;
        }
    }
    

    /// <summary>
    /// Name prefixes that GetPortTypeByName reports as the single type "FX2LP-SWD".
    /// </summary>
    class CyPortsFX2LP
    {
        public const string FTK3 = "FirstTouch3";
        public const string FTK5 = "FirstTouch5";
        public const string DVK3 = "DVKProg";
        public const string DVK5 = "DVKProg5";
        public const string GFX2LP= "Gen-FX2LP";
    }

    class CyPort : IPort_v1
    {
        #region Port type specific methods

        /// <summary>
        /// Order matters: the COM object must exist before ProgrammerOperations is attached to it,
        /// and the status handler is registered before any download can start.
        /// </summary>
        protected virtual CyErrorCode InitializePort(string portName)
        {
            // Assign given name to the instance variable
            m_sPortName = portName;

            // Start PSoC Programmer COM object
            CyErrorCode error = StartPPCOM(ref ppCom);
            if (error.IsNotOk) return error;

            // Create the programming library object
            ppLibrary = new ProgrammerOperations();
            ppLibrary.SetPPCOM(ppCom);
            ppLibrary.Event_IGenProg += new ProgrammerOperations.SetPSoC3ProgStatus(Event_DownloadStatus);

            // Try to open named port
            int hr;
            string portVer;
            // On failure, portVer holds the message text that is returned or extended below.
            hr = ppCom.OpenPort(portName, out portVer);

            // Process error
            if (!SUCCEEDED(hr))
            {
                int portStatus;
                string msg;
                ppCom.IsPortOpen(out portStatus, out msg);
                if (0 != portStatus)
                {
                    portVer += " Please use PSoC Programmer GUI to upgrade firmware.";
                    // Assign upgrade firmware status and version
                    SetFWUpgradeStatus(true, portVer);
                    return CyErrorCode.OK;
                }
                else
                {
                    this.FinalizePort();
                    return new CyErrorCode(portVer);
                }
            }

            // Default OK status
            SetFWUpgradeStatus(false, "Firmware is up-to-date.");
            return CyErrorCode.OK;
        }

        /// <summary>
        /// Closes the device only if a COM object was obtained, drops the library, and then hands
        /// the COM object back to the pool. It always reports OK.
        /// </summary>
        protected virtual CyErrorCode FinalizePort()
        {
            // Deinitialize port object
            if (null != ppCom)
            {
                string msg;
                ppCom.ClosePort(out msg);
            }
            ppLibrary = null;

            StopPPCOM(ref ppCom);
            return CyErrorCode.OK;
        }

        #endregion

        #region Instance variables

        protected string m_sPortName;
        protected CyTransferProtocol m_AcquireProtocol;
        protected CyFWOutdatedStatus m_FWstatus;

        private CyTransferProtocol m_Protocol;
        /// <summary>
        /// Default 1. SetParameter can change it, and the COM download passes it to SetStrict.
        /// </summary>
        protected int m_SiliconID_Check = 1;
        /// <summary>
        /// Reused by every Program call; fields a call does not set keep their earlier values.
        /// </summary>
        protected CyPort.DownloadParams paramsDownload = new CyPort.DownloadParams();

        protected PSoCProgrammerCOM_ObjectClass ppCom;
        protected ProgrammerOperations ppLibrary;
        /// <summary>
        /// Null until the first Program call, and null again after AbortProgramming.
        /// </summary>
        protected Thread threadDownload;

        // Event to register callback function
        private DelegateProgrammingStatusChanged dgtlMsgChangedEvent = null;
        public event DelegateProgrammingStatusChanged OnProgrammingStatusChanged
        {
            add { this.dgtlMsgChangedEvent += value; }
            remove { this.dgtlMsgChangedEvent -= value; }
        }

        #endregion
        
        #region Static methods

        // Static method to create the PSoCProgrammerCOM_ObjectClass
        public static CyErrorCode OpenPort(string portName, out IPort_v1 port)
        {
            // Example: "Bridge/1" gives type "Bridge" and a CyPort_CY3240. The port object is
            // passed back even when InitializePort returns an error.
            port = null; // Default failure,
            CyErrorCode error;

            // Extract port type by requested port name
            string portType;
            error = GetPortTypeByName(portName, out portType);
            if (error.IsNotOk) return error;

            // Create the port
            CyPort port_new;
            switch (portType)
            {
                case "MiniProg3":
                    port_new = new CyPort_MP3();
                    break;

                case "FX2LP-SWD":
                    port_new = new CyPort_FX2LP_SWD(); 
                    break;

                case "TrueTouchBridge":
                    port_new = new CyPort_TTBridge();
                    break;

                case "Bridge":
                    port_new = new CyPort_CY3240();
                    break;

                case "DVKProg1":
                    port_new = new CyPort_DVKProg1();
                    break;

                case "KitProg":
                    port_new = new CyPort_KitProg();
                    break;

                case "KitProg2":
                    port_new = new CyPort_KitProg2();
                    break;

                case "CMSIS-DAP":
                    port_new = new CyPort_CmsisDap();
                    break;
                 
                // Type names not listed are checked against the full port name by IsPortFX2LP;
                // anything else is refused before a port object is created.
                default:
                    // Special case of FX2LP
                    if (CyPort_FX2LP.IsPortFX2LP(portName))
                    {
                        port_new = new CyPort_FX2LP();
                    }
                    else
                    {
                        return new CyErrorCode("Can't connect to '" + portName + "' port. It is not supported");
                    }
                        break;
            }

            // Initialize the port
            error = port_new.InitializePort(portName);

            port = port_new; // Pass created port to caller

            return error;
        }

        public static CyErrorCode ClosePort(IPort_v1 port)
        {
            CyErrorCode error;

            // Only ports created by OpenPort (CyPort instances) can be finalized; any other
            // IPort_v1 gets an error.
            CyPort _port = port as CyPort;
            if (_port == null) return new CyErrorCode("Bad reference to IPort is passed. Failed to close the port!");

            error = _port.FinalizePort();
            port = null;

            return error;
        }

        #endregion

        #region Helper methods


        /// <summary>
        /// Follows the HRESULT convention: zero and positive codes are success, negative codes are
        /// failure.
        /// </summary>
        protected bool SUCCEEDED(int hr)
        {
            return (hr >= 0);
        }

        protected CyTransferProtocol GetProtocol()
        {
            return m_Protocol;
        }

        /// <summary>
        /// Maps the protocol text in SetParameter's XML back to the enum. That text comes from
        /// ToString on a CyTransferProtocol, so "I2C" maps back to CyTransferProtocol.I2C. Unknown
        /// names yield INVALID together with an error.
        /// </summary>
        private CyErrorCode GetProtocolByName(string name, out CyTransferProtocol protocol)
        {
            CyErrorCode error = CyErrorCode.OK;

            protocol = CyTransferProtocol.INVALID;
            switch (name)
            {
                case "SWD":
                    protocol = CyTransferProtocol.SWD;
                    break;

                case "JTAG":
                    protocol = CyTransferProtocol.JTAG;
                    break;

                case "ISSP":
                    protocol = CyTransferProtocol.ISSP;
                    break;

                case "I2C":
                    protocol = CyTransferProtocol.I2C;
                    break;

                case "SPI":
                    protocol = CyTransferProtocol.SPI;
                    break;

                case "SWV":
                    protocol = CyTransferProtocol.SWV;
                    break;

                default:
                    error = new CyErrorCode("Can't find '" + name + "' protocol");
                    break;
            }

            return error;
        }

        /// <summary>
        /// Needs at least one '/'. The part before it is the type, with FX2LP name prefixes folded
        /// into "FX2LP-SWD". Example: "FirstTouch3/x" gives "FX2LP-SWD", and "KitProg/x" gives
        /// "KitProg". "Bridge/" still passes, because the split gives two parts.
        /// </summary>
        public static CyErrorCode GetPortTypeByName(string portName, out string portType)
        {
            string[] portString = portName.Split('/');
            portType = "";

            // Check for incorrect format of portName
            if (portString.Length < 2) return new CyErrorCode("Given device '" + portName + "' has incorrect format of name.");

            // Retrieve port type
            switch (portString[0])
            {
                case CyPortsFX2LP.FTK3:
                case CyPortsFX2LP.FTK5:
                case CyPortsFX2LP.DVK3:
                case CyPortsFX2LP.DVK5:
                case CyPortsFX2LP.GFX2LP:
                    portType = "FX2LP-SWD";
                    break;

                default:
                    portType = portString[0];
                    break;
            }

            return CyErrorCode.OK;
        }

        private CyErrorCode StartPPCOM(ref PSoCProgrammerCOM_ObjectClass com)
        {
            // Returns FAIL without touching the pool if this reference already holds an object.
            if (null != com)
                return CyErrorCode.FAIL;

            // Any exception from the pool request or the self-terminator call ends here: com is
            // cleared and an error is returned. The ref parameter lets the ppCom field receive the
            // object.
            try
            {
                // Request new instance of PSoCProgrammer COM-object
                CyPPCOM_Pool.RequestCOM(ref com);

                // Register current host app by its PID (self-terminator feature)
                com._StartSelfTerminator(System.Diagnostics.Process.GetCurrentProcess().Id);
            }
            catch
            {
                com = null;
                return new CyErrorCode("PP COM-object is not registered!");
            }

            return CyErrorCode.OK;
        }

        private void StopPPCOM(ref PSoCProgrammerCOM_ObjectClass com)
        {
            // Return the COM-object into pool
            CyPPCOM_Pool.ReleaseCOM(com);
        }

        // Helper variables for FW status
        protected struct CyFWOutdatedStatus
        {
            /// <summary>
            /// Set only by SetFWUpgradeStatus during InitializePort; true means the port opened
            /// only in firmware-upgrade state.
            /// </summary>
            public bool m_fOutdatedFW;
            public string m_sFWupdateMsg;
        }

        private void SetFWUpgradeStatus(bool val, string msg)
        {
            m_FWstatus.m_sFWupdateMsg = msg;
            m_FWstatus.m_fOutdatedFW = val;
        }

        /// <summary>
        /// Builds the XML that SetParameter feeds to a control. The PROTOCOL key becomes an
        /// attribute, and every other key becomes an element carrying its value in PH_Value.
        /// Example: {PROTOCOL: I2C, FREQUENCY: 100} on a Bridge port gives &lt;CONTROL
        /// PORT_TYPE="Bridge" PROTOCOL="I2C"&gt;&lt;FREQUENCY PH_Value="100"/&gt;&lt;/CONTROL&gt;.
        /// </summary>
        private CyErrorCode ConvertDictionaryToStrXml(Dictionary<string, object> param, out string xmlStr)
        {
            xmlStr = "";

            // Crespond xml only if protocol exists
            if (param.ContainsKey("PROTOCOL"))
            {
                // Values are inserted as their ToString text.
                xmlStr = "<CONTROL PORT_TYPE=\"" + GetPortType() + "\" PROTOCOL=\"" + param["PROTOCOL"].ToString() + "\">";
            }
            else
            {
                return new CyErrorCode("Can't find protocol key.");
            }

            foreach (KeyValuePair<string, object> item in param)
            {
                if (item.Key.ToString() != "PROTOCOL")
                {
                    xmlStr += "<" + item.Key.ToString() + " PH_Value=\"" + item.Value.ToString() + "\"/>";
                }
            }
            xmlStr = xmlStr + "</CONTROL>";

            return CyErrorCode.OK;
        }

        /// <summary>
        /// Takes the XML of the first control whose protocol matches. The port type string is not
        /// compared here, unlike in SetParameter.
        /// </summary>
        protected CyErrorCode GetSettingsByProtocol(List<IControlAdapter> controls, CyTransferProtocol protocol, out XmlDocument xmlSettings)
        {
            xmlSettings = null;
            string tcrnrStr;
            CyTransferProtocol ttransProt;

            // Find check_item
            for (int i = 0; i < controls.Count; i++)
            {
                controls[i].GetID(out tcrnrStr, out ttransProt);
                if (ttransProt == protocol)
                {
                    // Assign proper protocol
                    xmlSettings = controls[i].GetData();
                    break;
                }
            }
            if (null == xmlSettings)
                return new CyErrorCode("'" + protocol.ToString() + "' protocol not supported by given port");

            return CyErrorCode.OK;
        }

        // Applies settings for SWD protocol, not all ports support SWD
        protected virtual CyErrorCode Apply_SWD(XmlDocument xmlSettings)
        {
            return new CyErrorCode("SWD protocol not supported by given port");
        }

        // Applies settings for SWV protocol, not all ports support SWV
        protected virtual CyErrorCode Apply_SWV(XmlDocument xmlSettings)
        {
            return new CyErrorCode("SWV protocol not supported by given port");
        }

        // Applies settings for JTAG protocol, not all ports support JTAG
        protected virtual CyErrorCode Apply_JTAG(XmlDocument xmlSettings)
        {
            return new CyErrorCode("JTAG protocol not supported by given port");
        }

        // Applies settings for I2C protocol, not all ports support I2C
        protected virtual CyErrorCode Apply_I2C(XmlDocument xmlSettings)
        {
            return new CyErrorCode("I2C protocol not supported by given port");
        }

        // Applies settins for SPI protocol, not all ports support SPI
        protected virtual CyErrorCode Apply_SPI(XmlDocument xmlSettings)
        {
            return new CyErrorCode("SPI protocol not supported by given port");
        }

        // Gets settings for requested port type
        protected virtual List<IControlAdapter> GetControls()
        {
            // For incompatible port type returns null
            return null;
        }

        // Utility functions
        // Used for JTAG and SWD
        protected void U_Turn_JtagID(string[] source, out string[] ID)
        {
            ID = new string[source.Length];
            for (int i = 0; i < source.Length; ++i)
            {
                if (source[i].Length >= 8)
                {
                    char[] chars = source[i].ToCharArray();
                    ID[i] = (new string(new char[] { chars[6], chars[7], 
                                                     chars[4], chars[5], 
                                                     chars[2], chars[3],
                                                     chars[0], chars[1] }));
                }
            }
        }

        // Used by "EnumerateDevice"
        protected CyErrorCode EnumerateI2CDevices(out string[] devices)
        {
            devices = new string[0];
            object deviceList;
            string errMsg;
            int hr = ppCom.I2C_GetDeviceList(out deviceList, out errMsg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode("Failed to enumerate I2C devices");
            }
            byte[] bDevices = deviceList as byte[];

            devices = new string[bDevices.Length];
            for (int i = 0; i < bDevices.Length; i++)
            {
                // Each address byte becomes two uppercase hex digits, for example 8 gives "08" and
                // 90 gives "5A".
                devices[i] = Convert.ToString(bDevices[i], 16).PadLeft(2, '0').ToUpper();
            }

            return CyErrorCode.OK;
        }

        protected CyErrorCode EnumerateSWDDevices(out string[] devices)
        {
            devices = new string[0];
            object deviceList;
            string errMsg;
            // SWD devices are listed through the COM object's JTAG enumeration call.
            int hr = ppCom.JTAG_EnumerateDevices(out deviceList, out errMsg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode("Failed to enumerate device");
            }

            // Convert to string[]
            devices = deviceList as string[];

            return CyErrorCode.OK;
        }

        /// <summary>
        /// Body of the download thread started by Program. In the base class it does nothing, so
        /// Program only programs on subclasses that override it.
        /// </summary>
        protected virtual void ExecuteDownloading(object parameters)
        {
            
        }

        /// <summary>
        /// Maps the four library download results to CyProgrammingStatus. Any other code is cast
        /// through unchanged, so its number must already mean something to CyProgrammingStatus.
        /// </summary>
        protected void Event_DownloadStatus(int code, string msg)
        {
            // Convert TYPE of errors to Accessor's
            if (null != dgtlMsgChangedEvent)
            {
                switch (code)
                {
                    case ProgrammerLibrary.error.DOWNLOAD_PASSED:
                        code = (int)CyProgrammingStatus.PASSED;
                        break;
                    case ProgrammerLibrary.error.DOWNLOAD_FAILED:
                        code = (int)CyProgrammingStatus.FAILED;
                        break;
                    case ProgrammerLibrary.error.DOWNLOAD_ABORTED:
                        code = (int)CyProgrammingStatus.ABORTED;
                        break;
                    case ProgrammerLibrary.error.DOWNLOAD_ERROR_REFLECTION:
                        code = (int)CyProgrammingStatus.ERROR_REFLECTION;
                        break;
                }
                // Notiify user by registered callback
                this.dgtlMsgChangedEvent((CyProgrammingStatus)code, msg);
            }
        }

        #endregion

        #region IPort_v1 implementation

        // Implements IPort_v1 interface
        public string GetPortName()
        {
            return m_sPortName;
        }

        // Implements IPort_v1 interface
        public CyErrorCode IsOpen(out bool portStatus)
        {
            string msg;
            int status;
            int hr = ppCom.IsPortOpen(out status, out msg);
            if (SUCCEEDED(hr))
            {
                // Any nonzero status from the COM object counts as open.
                portStatus = (0 != status);
                return CyErrorCode.OK;
            }
            // Failure
            portStatus = false;
            return new CyErrorCode(msg);
        }

        // Implements IPort_v1 interface
        public virtual string GetPortType()
        {
            // The base class returns a message instead of a type name; port classes override this.
            return "Given device '" + m_sPortName + "' does't support this function";
        }
        // Implements IPort_v1 interface
        public virtual CyErrorCode GetPortStatus(out Dictionary<string, object> portStats)
        {
            portStats = null;
            return new CyErrorCode("Given device '" + m_sPortName + "' does't support this function");
        }
        // Implements IPort_v1 interface
        // GetPortInfo is supported by all ports/dongles
        public virtual CyErrorCode GetPortInfo(out string portVersion)
        {
            string msg;
            int hr = ppCom.GetProgrammerVersion(out portVersion, out msg);

            return new CyErrorCode(hr, msg);
        }

        /// <summary>
        /// If InitializePort saw outdated firmware, returns FW_UPDATE with the stored message.
        /// Otherwise returns OK, and msg gets the programmer version from the device.
        /// </summary>
        public virtual CyErrorCode GetPortUpgradeStatus(out CyVersionStatus status, out string msg)
        {
            msg = "";
            status = CyVersionStatus.INVALID;
            // Check if any FW errors were reported
            if (m_FWstatus.m_fOutdatedFW)
            {
                status = CyVersionStatus.FW_UPDATE;
                msg = m_FWstatus.m_sFWupdateMsg;
            }
            else
            {
                status = CyVersionStatus.OK;
                int hr;
                string tmsg;
                hr = ppCom.GetProgrammerVersion(out msg, out tmsg);
                if (!SUCCEEDED(hr)) return new CyErrorCode(tmsg);
            }

            return CyErrorCode.OK;
        }

        // Implements IPort_v1 interface
        public virtual CyErrorCode ApplySettings(CyTransferProtocol protocol)
        {
            CyErrorCode error;
            
            XmlDocument xmlSettings;
            // Looks up the XML for the requested protocol before dispatching. A protocol with no
            // control fails here, before any Apply_* method runs.
            error = GetSettingsByProtocol(GetControls(), protocol, out xmlSettings);
            if (error.IsNotOk) return error;

            // Apply settings
            switch (protocol)
            {
                case CyTransferProtocol.SWD:
                    error = Apply_SWD(xmlSettings);
                    break;

                case CyTransferProtocol.SWV:
                    error = Apply_SWV(xmlSettings);
                    break;

                case CyTransferProtocol.JTAG:
                    error = Apply_JTAG(xmlSettings);
                    break;

                case CyTransferProtocol.I2C:
                    error = Apply_I2C(xmlSettings);
                    break;

                case CyTransferProtocol.SPI:
                    error = Apply_SPI(xmlSettings);
                    break;

                default:
                    error = new CyErrorCode("'" + protocol.ToString() + "' protocol is not supported");
                    break;
            }

            // Update current transfer protocol
            if (error.IsOk) m_Protocol = protocol;

            return error;
        }

        //Implements IPort_v1 interface
        public virtual CyErrorCode EnumerateDevices(out string[] devices)
        {
            devices = new string[0];
            
            return new CyErrorCode("Given device '" + m_sPortName + "' does't support this function");
        }

        //Implements IPort_v1 interface
        public virtual CyErrorCode SendJtagPacket(byte[] tdi_tms, out byte[] result)
        {
            result = new byte[0];
            return new CyErrorCode("Given device '" + m_sPortName + "' does't support this function");
        }

        //Implements IPort_v1 interface
        public virtual CyErrorCode SendSwdPacket(byte[] data, out byte[] result)
        {
            result = null;
            return new CyErrorCode("Given device '" + m_sPortName + "' does't support this function");
        }

        //Implements IPort_v1 interface
        public virtual CyErrorCode SendI2CPacket(byte[] data, int restartLocation, out byte[] result)
        {
            result = null;
            return new CyErrorCode("Given device '" + m_sPortName + "' does't support this function");
        }

        public virtual CyErrorCode SendSpiPacket(byte mode, byte[] data, out byte[] result)
        {
            result = null;
            return new CyErrorCode("Given device '" + m_sPortName + "' does't support this function");
        }

        public virtual CyErrorCode RequestSwvPackets(out byte[] result)
        {
            result = null;
            return CyErrorCode.FAIL;
        }

        // Implements IPort_v1 interface
        public virtual CyErrorCode ToggleReset(bool active, int duration)
        {
            string msg = "";

            int actv = (active ? 1 : 0);
            int hr = ppCom.ToggleReset(actv, duration, out msg);
            return new CyErrorCode(hr, msg);
        }

        // Implements IPort_v1 interface
        public virtual CyErrorCode PortAcquire(CyAcquireTarget mode)
        {
            return CyErrorCode.FAIL;
        }

        // Implements IPort_v1 interface
        public virtual CyErrorCode Program(string file, int idx, int[] chain)
        {
            // Refuse the request while programming is in progress
            if (IsProgramming())
            {
                return new CyErrorCode("Programming in progress. Can't process request until done or aborted.");
            }
            // Check if file exist
            if (!File.Exists(file))
                return new CyErrorCode("Given file does not exist (" + file + ")");

            // Assign file name
            this.paramsDownload.hexFile = file;

            // Check choosen protocol
            switch (GetProtocol())
            {
                case CyTransferProtocol.JTAG:
                    {
                        this.paramsDownload.protocol = enumInterfaces.INTERFACE_JTAG;
                        break;
                    }
                case CyTransferProtocol.SWD:
                    {
                        this.paramsDownload.protocol = enumInterfaces.INTERFACE_SWD;
                        break;
                    }
                default:
                    {
                        return new CyErrorCode("Current protocol " + GetProtocol().ToString() + " can not be used for Programming!");
                    }
            }

            // Select device by its index
            if (idx < 0)
                return new CyErrorCode("Index of JTAG device can not be negative.");

            this.paramsDownload.activeDevice = idx;

            // Assign chain lenght in following way...
            // IR = chain lenght, IR_POST = 0
            if (null != chain)
            {
                ushort[][] IrDr = new ushort[chain.Length][];
                for (int i = 0; i < chain.Length; i++)
                {
                    ushort[] p = new ushort[2];
                    p[0] = (ushort)chain[i];
                    p[1] = 0;
                    IrDr[i] = p;
                }
                this.paramsDownload.IrDr = IrDr;
            }

            // Start separate thread to download selected design
            threadDownload = new Thread(new ParameterizedThreadStart(ExecuteDownloading));
            // A background thread does not keep the process alive. Passing the struct to Start
            // boxes a copy, so later changes to paramsDownload do not reach a running download.
            threadDownload.IsBackground = true;
            threadDownload.Start(this.paramsDownload);

            return CyErrorCode.OK;
        }
        // Implements IPort_v1 interface
        public virtual bool IsProgramming()
        {
            // Reports false before the first Program call, after an abort, and once the thread has
            // finished.
            if (null == threadDownload) return false;
            else return threadDownload.IsAlive;
        }
        // Implements IPort_v1 interface
        public virtual CyErrorCode AbortProgramming()
        {
            if (null == threadDownload) return new CyErrorCode("Thread is not running. Can't be aborted.");

            // Waits at most one second for the thread to end. The field is cleared even if the
            // thread is still running, so IsProgramming then reports false.
            threadDownload.Abort();
            threadDownload.Join(1000);
            threadDownload = null;

            return CyErrorCode.OK;
        }

        /// <summary>
        /// Options handed by value to ExecuteDownloading; IrDr holds one {length, 0} pair per chain
        /// device.
        /// </summary>
        protected struct DownloadParams
        {
            public string hexFile;
            public enumInterfaces protocol;
            public int activeDevice;
            public ushort[][] IrDr;
        }

        // Implements IPort_v1 interface
        public virtual CyErrorCode SetParameter(Dictionary<string, object> param)
        {
            CyErrorCode error;

            // Check first if there is request to set silicon id check
            if (param.ContainsKey("SILICON_ID_CHECK"))
            {
                try
                {
                    // Unboxing needs a boxed int; a long or a string throws and is reported with
                    // the exception text.
                    this.m_SiliconID_Check = (int)param["SILICON_ID_CHECK"];
                }
                catch (Exception e)
                {
                    return new CyErrorCode("Bad value passed for SILICON_ID_CHECK parameter. Exception message: " + e.Message);
                }

                // Successfuly processed the request
                return CyErrorCode.OK;
            }

            // Default code
            error = new CyErrorCode("Incorrect xml format");

            // Designate control item using controller ID
            List<IControlAdapter> controls;
            string portType, protocol, tcrnrStr, tstr;
            CyTransferProtocol ttransProt, transProt;
            XmlDocument xmlSettings = null;

            // Convert given Dictionary into well formatted xml line
            error = this.ConvertDictionaryToStrXml(param, out tstr);
            if(error.IsNotOk) return error;

            // Extract port type from xmlSetting argument
            try
            {
                xmlSettings = new XmlDocument();
                xmlSettings.InnerXml = tstr;
                // Both attributes come from the XML just built, so PORT_TYPE is GetPortType's
                // result and PROTOCOL is the dictionary's PROTOCOL value as text.
                portType = xmlSettings.SelectSingleNode("CONTROL").Attributes["PORT_TYPE"].Value;
                protocol = xmlSettings.SelectSingleNode("CONTROL").Attributes["PROTOCOL"].Value;
            }
            catch
            {
                return new CyErrorCode("Incorrect xml format");
            }
            controls = GetControls();
            if (null == controls || controls.Count <= 0) return new CyErrorCode("Can't find any controls");

            // Find compatible protocol by given name
            error = GetProtocolByName(protocol, out transProt);
            if (error.IsNotOk) return error;

            // Find control item
            foreach (IControlAdapter control in controls)
            {
                control.GetID(out tcrnrStr, out ttransProt);
                // A control must match both the port type string and the protocol; SetData then
                // receives the full CONTROL document.
                if (tcrnrStr == portType && ttransProt == transProt)
                {
                    // Set data
                    error = control.SetData(xmlSettings);

                    return error;
                }
            }

            // No matching control found
            return error;

        }

        #endregion
    }
}
