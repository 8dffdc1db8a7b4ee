/*
 * Wraps a programmer port behind IPort_v1. OpenPort turns a "type/..." port name into a port type,
 * builds the matching subclass and calls its InitializePort. InitializePort takes a COM object
 * from the shared pool, attaches a ProgrammerOperations library to it and opens the device.
 * ApplySettings finds the control settings for a protocol, hands them to the protocol's Apply_
 * override and then stores that protocol; SendI2CPacket and SendSpiPacket check the stored
 * protocol. Status events from the library reach subscribers through Event_DownloadStatus, and
 * FinalizePort releases the library, the COM port and the pooled object in that order.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using PP_Accessor;
using System.Diagnostics;
using System.Threading;

using ProgrammerLibrary;
using PP_COM_Wrapper;

namespace PP_PC_Wrapper.Ports
{
    /// <summary>
    /// Most IPort_v1 members here return a "not supported" error or FAIL. Subclasses created in
    /// OpenPort override the ones their hardware supports.
    /// </summary>
    internal class CyPortBase : IPort_v1
    {
        /// <summary>
        /// Written only by SetFwUpgradeStatus during InitializePort and read by
        /// GetPortUpgradeStatus.
        /// </summary>
        protected struct CyFwOutdatedStatus
        {
            public bool m_fOutdatedFW;
            public string m_sFWupdateMsg;
        }

        /// <summary>
        /// Handed to ExecuteDownloading as a boxed object, so it must be unboxed as this exact
        /// struct type there.
        /// </summary>
        protected struct DownloadParams
        {
            public string HexFile;
            public PP_COM_Wrapper.enumInterfaces Protocol;
            public int ActiveDevice;
            public ushort[][] IrDr;
        }

        #region Public functions
        /// <summary>
        /// Opens port by name
        /// </summary>
        /// <param name="portName">Port name</param>
        /// <param name="port">Finally opened port</param>
        /// <returns>Status code</returns>
        public static CyErrorCode OpenPort(string portName, out IPort_v1 port)
        {
            port = null;
            string targetPort;
            // The name must contain at least one '/' or the open stops here with port left null.
            CyErrorCode res = GetPortTypeByName(portName, out targetPort);
            if (res.IsNotOk)
                return res;
            CyPortBase tmpPort;
            // Matches case-sensitively on the type taken from the first '/' segment; unknown types
            // fall through to the FX2LP check.
            switch (targetPort)
            {
                case "MiniProg3":
                    tmpPort = new CyPortBaseMiniProg3();
                    break;
                case "FX2LP-SWD":
                    tmpPort = new CyPortBaseFX2LPSWD();
                    break;
                case "TrueTouchBridge":
                    tmpPort = new CyPortBaseTTBridge();
                    break;
                case "Bridge":
                    tmpPort = new CyPortBaseCy3240();
                    break;
                case "DVKProg1":
                    tmpPort = new CyPortBaseDVKProg1();
                    break;
                case "KitProg":
                    tmpPort = new CyPortBaseKitProg1();
                    break;
                case "KitProg2":
                    tmpPort = new CyPortBaseKitProg2();
                    break;
                case "KitProg3":
                    tmpPort = new CyPortBaseKitProg3();
                    break;
                case "KitProg3_Bridge":
                    tmpPort = new CyPortBaseKitProg3Bridge();
                    break;
                case "MiniProg4":
                    tmpPort = new CyPortBaseMiniProg4();
                    break;
                case "MiniProg4_Bridge":
                    tmpPort = new CyPortBaseMiniProg4Bridge();
                    break;
                case "CMSIS-DAP":
                    tmpPort = new CyPortBaseCmsisDap();
                    break;
                default:
                    // Unlike the cases above, this check is given the full port name, not the
                    // extracted type.
                    if (CyPortBaseFX2LP.IsPortFX2LP(portName))
                    {
                        tmpPort = new CyPortBaseFX2LP();
                    }
                    else
                    {
                        return new CyErrorCode("Can't connect to '" + portName + "' port. It is not supported");
                    }
                    break;
            }//switch

            // The port is handed out even when initialization fails, so callers must check the
            // returned code before using it.
            res = tmpPort.InitializePort(portName);
            port = tmpPort;
            return res;
        }//OpenPort

        /// <summary>
        /// Closes port by reference
        /// </summary>
        /// <param name="port">Port reference</param>
        /// <returns>Status code</returns>
        public static CyErrorCode ClosePort(IPort_v1 port)
        {
            // Only ports created by OpenPort can be closed; any other IPort_v1 implementation is
            // refused without touching it.
            CyPortBase current_port = port as CyPortBase;
            if (current_port == null)
                return new CyErrorCode("Bad reference to IPort is passed. Failed to close the port!");

            CyErrorCode res = current_port.FinalizePort();
            port = null;
            return res;
        }//ClosePort

        public CyPortBase()
        {
            
        }        

        /// <summary>
        /// Follows the COM HRESULT rule: zero and positive values are success and negative values
        /// are failure.
        /// </summary>
        protected bool SUCCEEDED(int hr)
        { return hr >= 0; }

        protected CyTransferProtocol GetProtocol()
        { return m_protocol; }

        #endregion

        #region Virtual functions

        /// <summary>
        /// Get information which port is associated with this instance of CyPortBase class 
        /// </summary>
        /// <returns>Name of device</returns>
        public virtual string GetPortType()
        {
            // The base returns an explanatory sentence rather than a type;
            // ConvertDictionaryToStrXml writes this value into PORT_TYPE, so SetParameter can only
            // match a control when a subclass overrides it.
            return "Given device '" + PortName + "' does't support this function";
        }//GetPortType
        
        /// <summary>
        /// Gets port statistics
        /// </summary>
        /// <param name="portStats">Port statistics</param>
        /// <returns>Status code</returns>
        public virtual CyErrorCode GetPortStatus(out Dictionary<string, object> portStats)
        {
            portStats = null;
            return new CyErrorCode("Given device '" + PortName + "' does't support this function");
        }

        /// <summary>
        /// Returns information about presence and availability of a firmware upgrade
        /// </summary>
        /// <param name="status">Indicates about firmware upgrade</param>
        /// <param name="msg">Description of firmware upgrade or programmer version</param>
        /// <returns>Status code</returns>
        public virtual CyErrorCode GetPortUpgradeStatus(out CyVersionStatus status, out string msg)
        {
            // When the port opened only in the already-open state, the stored upgrade message is
            // returned without asking the device. Otherwise msg is the programmer version string
            // read from the COM object.
            if (FWstatus.m_fOutdatedFW)
            {
                status = CyVersionStatus.OUTDATED;
                msg = FWstatus.m_sFWupdateMsg;
            }
            else
            {
                status = CyVersionStatus.CURRENT;

                string strError;
                int hr = ppCom.GetProgrammerVersion(out msg, out strError);
                if (SUCCEEDED(hr) == false)
                    return new CyErrorCode(strError);
            }

            return CyErrorCode.OK;
        }

        private CyErrorCode GetProtocolByName(string name, out CyTransferProtocol protocol)
        {
            CyErrorCode res = CyErrorCode.OK;
            protocol = CyTransferProtocol.UNKNOWN;

            // Exact, case-sensitive match, so "swd" fails with a "Can't find" error and protocol
            // stays UNKNOWN.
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
                    res = new CyErrorCode("Can't find '" + name + "' protocol");
                    break;
            }

            return res;
        }//GetProtocolByName

        public static CyErrorCode GetPortTypeByName(string portName, out string portType)
        {
            string[] splitedTmp;
            // For example "FirstTouch3/ABC" splits into ["FirstTouch3", "ABC"] and maps to
            // "FX2LP-SWD"; a name with no '/' gives one segment and is rejected.
            splitedTmp = portName.Split('/');
            portType = "";
            if (splitedTmp.Length < 2)
                return new CyErrorCode("Given device '" + portName + "' has incorrect format of name.");
            // Rewrites only segment 0 in place, folding CMSIS-DAP and bridge variants into the
            // type names OpenPort switches on.
            GetSpecialPortType(ref splitedTmp);

            // These board names all share the FX2LP-SWD port class; every other type is passed on
            // as written.
            switch (splitedTmp[0])
            {
                case "FirstTouch3":
                case "FirstTouch5":
                case "DVKProg":
                case "DVKProg5":
                case "Gen-FX2LP":
                    portType = "FX2LP-SWD";
                    break;
                default:
                    portType = splitedTmp[0];
                    break;
            }

            return CyErrorCode.OK;
        }

        #endregion

        #region Port initialization/finalization

        protected virtual CyErrorCode InitializePort(string portName)
        {
            // Set first so error texts built from PortName are correct even if startup fails
            // below.
            PortName = portName;

            CyErrorCode res = StartPPCOM(ref ppCom);
            if (res.IsNotOk)
                return res;

            // The library is bound to this instance's COM object and forwards its status codes to
            // Event_DownloadStatus.
            ppLibrary = new ProgrammerOperations();
            ppLibrary.SetPPCOM(ppCom);
            ppLibrary.Event_IGenProg += Event_DownloadStatus;

            string strError;
            int hr = ppCom.OpenPort(portName, out strError);
            if (false == SUCCEEDED(hr))
            {
                int isOpen;
                string err;
                ppCom.IsPortOpen(out isOpen, out err);
                // An open failure while the COM object already reports the port open is treated as
                // outdated firmware: the call returns OK and GetPortUpgradeStatus later reports
                // OUTDATED with this message.
                if (isOpen != 0)//try connect if port already open
                {
                    strError += " Please use PSoC Programmer GUI to upgrade firmware.";
                    SetFwUpgradeStatus(true, strError);
                    return CyErrorCode.OK; //port is open but needs firmware upgrade
                }

                // Any other open failure releases the library and pooled COM object before the
                // error is returned.
                FinalizePort();
                return new CyErrorCode(strError);
            }

            SetFwUpgradeStatus(false, "Firmware is up-to-date.");
            return CyErrorCode.OK;
        }//InitializePort

        protected virtual CyErrorCode FinalizePort()
        {
            // The library is notified before the COM port is closed, and the COM object goes back
            // to the pool only after both. Each of the first two steps checks for null first, so
            // this also runs after a partial InitializePort.
            if (ppLibrary != null)
                ppLibrary.OnClosePort();

            if (ppCom != null)
            {
                string strError;
                ppCom.ClosePort(out strError);
            }

            ppLibrary = null;

            StopPPCOM(ref ppCom);
            return CyErrorCode.OK;
        }//FinalizePort

        private CyErrorCode StartPPCOM(ref PSoCProgrammerCOM_ObjectClass com)
        {
            // Refuses a second acquisition while this instance still holds a COM object.
            if (com != null)
                return CyErrorCode.FAIL;

            try
            {
                CyPPCOM_Pool.RequestCOM(ref com);
                // Gives the COM object the current process id. An exception from this call or from
                // the pool request is reported as an unregistered COM object and leaves com null.
                com._StartSelfTerminator(Process.GetCurrentProcess().Id);
            }
            catch
            {
                com = null;
                return new CyErrorCode("PP COM-object is not registered!");
            }

            return CyErrorCode.OK;
        }//StartPPCOM

        private void StopPPCOM(ref PSoCProgrammerCOM_ObjectClass com)
        {
            CyPPCOM_Pool.ReleaseCOM(com);
        }//StopPPCOM

        private void SetFwUpgradeStatus(bool val, string msg)
        {
            FWstatus.m_sFWupdateMsg = msg;
            FWstatus.m_fOutdatedFW = val;
        }

        #endregion

        #region Parameters

        private CyErrorCode ConvertDictionaryToStrXml(Dictionary<string, object> param, out string xmlStr)
        {
            xmlStr = "";
            if (param.ContainsKey("PROTOCOL") == false)
                return new CyErrorCode("Can't find protocol key.");
            // For {"PROTOCOL": "I2C", "FREQUENCY": 100} this yields <CONTROL PORT_TYPE="..."
            // PROTOCOL="I2C"><FREQUENCY PH_Value="100"/></CONTROL>; every key except PROTOCOL
            // becomes a child element.
            xmlStr = "<CONTROL PORT_TYPE=\"" + GetPortType() + "\" PROTOCOL=\"" + param["PROTOCOL"] + "\">";
            foreach (var p in param)
            {
                if (p.Key != "PROTOCOL")
                    xmlStr += "<" + p.Key + " PH_Value=\"" + p.Value + "\"/>";
            }
            xmlStr += "</CONTROL>";
            return CyErrorCode.OK;
        }

        private static void GetSpecialPortType(ref string[] name)
        {
            if ((null == name) || (name.Length < 1))
                return;
            // CMSIS-DAP is checked before bridge, so "KitProg3 CMSIS-DAP Bridge" becomes
            // "KitProg3", not "KitProg3_Bridge". A CMSIS-DAP name without KitProg3 or MiniProg4
            // becomes plain "CMSIS-DAP".
            if (name[0].Contains("CMSIS-DAP"))
            {
                if (name[0].Contains("KitProg3"))
                {
                    name[0] = "KitProg3";
                    return;
                }
                if (name[0].Contains("MiniProg4"))
                {
                    name[0] = "MiniProg4";
                    return;
                }
                name[0] = "CMSIS-DAP";
                return;
            }
            // "bridge" is matched case-insensitively, but KitProg3 and MiniProg4 are matched
            // case-sensitively. A bridge name with neither is left unchanged.
            if (name[0].ToLower().Contains("bridge"))
            {
                if (name[0].Contains("KitProg3"))
                {
                    name[0] = "KitProg3_Bridge";
                    return;
                }
                if (name[0].Contains("MiniProg4"))
                {
                    name[0] = "MiniProg4_Bridge";
                    return;
                }
            }
        }

        protected CyErrorCode GetSettingsByProtocol(List<IControlAdapter> controls, CyTransferProtocol protocol, out XmlDocument xmlSettings)
        {
            xmlSettings = null;
            string portType;
            CyTransferProtocol portProtocol;
            
            // The first control whose protocol matches wins; the port type it reports is not
            // compared here.
            for (int i = 0; i < controls.Count; i++)
            {
                controls[i].GetID(out portType, out portProtocol);
                if (portProtocol == protocol)
                {
                    xmlSettings = controls[i].GetData();
                    break;
                }
            }

            CyErrorCode res = xmlSettings != null ? CyErrorCode.OK: new CyErrorCode("'" + protocol + "' protocol not supported by given port");
            return res;
        }//GetSettingsByProtocol

        /// <summary>
        /// These defaults refuse every protocol; ApplySettings reaches them only after a matching
        /// control was found.
        /// </summary>
        virtual protected CyErrorCode Apply_SWD(XmlDocument xmlSettings)
        {
            return new CyErrorCode("SWD protocol not supported by given port");
        }

        virtual protected CyErrorCode Apply_SWV(XmlDocument xmlSettings)
        {
            return new CyErrorCode("SWV protocol not supported by given port");
        }

        virtual protected CyErrorCode Apply_JTAG(XmlDocument xmlSettings)
        {
            return new CyErrorCode("JTAG protocol not supported by given port");
        }

        virtual protected CyErrorCode Apply_I2C(XmlDocument xmlSettings)
        {
            return new CyErrorCode("I2C protocol not supported by given port");
        }

        virtual protected CyErrorCode Apply_SPI(XmlDocument xmlSettings)
        {
            return new CyErrorCode("SPI protocol not supported by given port");
        }

        /// <summary>
        /// The base has no controls; subclasses supply the list that GetSettingsByProtocol and
        /// SetParameter search.
        /// </summary>
        virtual protected List<IControlAdapter> GetControls()
        { return null; }

        #endregion

        #region Device enumeration

        protected void U_Turn_JtagID(string[] source, out string[] ID)
        {
            ID = new string[source.Length];

            for(int i = 0; i < source.Length; ++i)
            {
                string rawID = source[i];

                // Reverses the order of the first four hex byte pairs, so "12345678" becomes
                // "78563412". Characters past the eighth are dropped, and shorter entries leave a
                // null at that index.
                if(rawID.Length >= 8)//To work with all length properly
                {
                    char[] charID = new char[8] { rawID[6], rawID[7], rawID[4], rawID[5], rawID[2], rawID[3], rawID[0], rawID[1] };
                    
                    ID[i] = new string(charID);
                }
            }
        }

        protected CyErrorCode EnumerateI2CDevices(out string[] devices)
        {
            devices = new string[0];
            object enumeratedDevice;
            string strError;

            int hr = ppCom.I2C_GetDeviceList(out enumeratedDevice, out strError);
            if (false == SUCCEEDED(hr))
                return new CyErrorCode("Failed to enumerate I2C devices");

            byte[] I2cAddress = enumeratedDevice as byte[];

            devices = new string[I2cAddress.Length];
            for (int i = 0; i < I2cAddress.Length; ++i)
                devices[i] = Convert.ToString(I2cAddress[i], 16).PadLeft(2, '0').ToUpper();

            return CyErrorCode.OK;
        }

        protected CyErrorCode EnumerateSWDDevices(out string[] devices)
        {
            devices = new string[0];
            object enumeratedDevice;
            string strError;

            int hr = ppCom.JTAG_EnumerateDevices(out enumeratedDevice, out strError);
            if (false == SUCCEEDED(hr))
                return new CyErrorCode("Failed to enumerate device");

            // If the COM call returns something other than a string array, devices becomes null
            // while the code is still OK.
            devices = enumeratedDevice as string[];

            return CyErrorCode.OK;
        }
        #endregion

        #region Downloading functions
        virtual protected void ExecuteDownloading(object parameters)
        { }

        protected void Event_DownloadStatus(int code, string msg)
        {
            if (h != null)
            {
                // In-progress states are reported to subscribers as their matching completed
                // states; all other codes pass through unchanged. Nothing is raised when there are
                // no subscribers.
                switch((CyProgrammingStatus)code)
                {
                    case CyProgrammingStatus.DOWNLOADING:
                        code = (int)CyProgrammingStatus.DOWNLOAD_COMPLETED;
                        break;
                    case CyProgrammingStatus.READING:
                        code = (int)CyProgrammingStatus.READ_COMPLETED;
                        break;
                    case CyProgrammingStatus.COMPARING:
                        code = (int)CyProgrammingStatus.COMPARE_COMPLETED;
                        break;
                    case CyProgrammingStatus.ERASING:
                        code = (int)CyProgrammingStatus.ERASE_COMPLETED;
                        break;
                }
                h(((CyProgrammingStatus)code), msg);
            }
        }//Event_DownloadStatus
        #endregion

        #region Variables
        /// <summary>
        /// Passed to ProgrammerOperations.SetStrict by CyPortBaseCOM.ExecuteDownloading;
        /// SetParameter overwrites it through the SILICON_ID_CHECK key.
        /// </summary>
        protected int SiliconIdCheck = 1;
        protected DownloadParams ParamsDownload = new DownloadParams();

        protected string PortName;
        protected CyFwOutdatedStatus FWstatus;

        //Acquisition on protocols
        protected CyTransferProtocol AcquireProtocol; /// Will be acquired on this protocol

        /// <summary>
        /// Changed only after a successful ApplySettings and read through GetProtocol by the packet
        /// methods.
        /// </summary>
        private CyTransferProtocol m_protocol;

        //COM and library for downloading
        protected PSoCProgrammerCOM_ObjectClass ppCom;
        protected ProgrammerOperations ppLibrary;

        //Thread for downloading
        private Thread m_threadDownload;

        private event DelegateProgrammingStatusChanged h;
        public event DelegateProgrammingStatusChanged OnProgrammingStatusChanged
        {
            add
            {
                DelegateProgrammingStatusChanged prevHandler;
                DelegateProgrammingStatusChanged curHandler = h;
                // A lock-free add: if another thread changed h between the read and the swap,
                // CompareExchange returns that newer value and the loop combines again with it.
                do
                {
                    prevHandler = curHandler;
                    DelegateProgrammingStatusChanged newHandler = prevHandler + value;
                    curHandler = System.Threading.Interlocked.CompareExchange(ref h, newHandler, prevHandler);
                } while (curHandler != prevHandler);
            }
            remove
            {
                DelegateProgrammingStatusChanged prevHandler;
                DelegateProgrammingStatusChanged curHandler = h;
                // Same retry loop as add, removing the handler from whatever delegate is current.
                do
                {
                    prevHandler = curHandler;
                    DelegateProgrammingStatusChanged newHandler = prevHandler - value;
                    curHandler = System.Threading.Interlocked.CompareExchange(ref h, newHandler, prevHandler);
                } while (curHandler != prevHandler);
            }
        }
        #endregion

        #region IPort implementation
        public string GetPortName()
        { return PortName; }

        public CyErrorCode IsOpen(out bool portStatus)
        {
            string strError;
            int isOpen;
            int hr = ppCom.IsPortOpen(out isOpen, out strError);
            if (SUCCEEDED(hr))
            {
                // The COM object reports a nonzero integer for an open port.
                portStatus = (isOpen != 0);
                return CyErrorCode.OK;
            }

            portStatus = false;
            return new CyErrorCode(strError);
        }
     
        public virtual CyErrorCode GetPortInfo(out string portVersion)
        {
            string strError;
            int hr = ppCom.GetProgrammerVersion(out portVersion, out strError);
            CyErrorCode res = new CyErrorCode(hr, strError);
            return res;
        }//GetPortInfo

        public virtual CyErrorCode ApplySettings(CyTransferProtocol protocol)
        {
            // Get correct settings by given protocol
            XmlDocument settings;
            // Fails before any device call if no control handles the protocol.
            CyErrorCode stat = GetSettingsByProtocol(GetControls(), protocol, out settings);
            if (stat.IsNotOk)
                return stat;

            // Send settings to device
            ppLibrary.SetPortType(PortName);

            // The library's port type is set just before the protocol-specific apply; SWV and
            // UNKNOWN have no settings path here and end in the default error.
            switch (protocol)
            {
                case CyTransferProtocol.SWD:
                    stat = Apply_SWD(settings);
                    break;

                case CyTransferProtocol.SWV:
                    stat = Apply_SWV(settings);
                    break;

                case CyTransferProtocol.JTAG:
                    stat = Apply_JTAG(settings);
                    break;

                case CyTransferProtocol.I2C:
                    stat = Apply_I2C(settings);
                    break;

                case CyTransferProtocol.SPI:
                    stat = Apply_SPI(settings);
                    break;

                default:
                    stat = new CyErrorCode("'" + protocol + "' protocol is not supported");
                    break;
            }//switch

            // On failure the previously applied protocol stays in effect.
            if (stat.IsOk)
                m_protocol = protocol;
            

            return stat;
        }

        public virtual CyErrorCode EnumerateDevices(out string[] devices)
        {
            devices = new string[0];
            return new CyErrorCode("Given device '" + PortName + "' does't support this function");
        }

        public virtual CyErrorCode SendJtagPacket(byte[] tdiTms, out byte[] result)
        {
            result = new byte[0];
            return new CyErrorCode("Given device '" + PortName + "' does't support this function");
        }

        public virtual CyErrorCode SendSwdPacket(byte[] data, out byte[] result)
        {
            result = null;
            return new CyErrorCode("Given device '" + PortName + "' does't support this function");
        }

        public virtual CyErrorCode SendI2CPacket(byte[] data, int restartLocation, out byte[] result)
        {
            result = null;
            return new CyErrorCode("Given device '" + PortName + "' does't support this function");
        }

        public virtual CyErrorCode SendSpiPacket(byte mode, byte[] data, out byte[] result)
        {
            result = null;
            return new CyErrorCode("Given device '" + PortName + "' does't support this function");
        }

        public virtual CyErrorCode RequestSwvPackets(out byte[] result)
        {
            result = null;
            return CyErrorCode.FAIL;
        }

        public virtual CyErrorCode ToggleReset(bool active, int duration)
        {
            string strError;
            int arg1 = active ? 1 : 0;
            int hr = ppCom.ToggleReset(arg1, duration, out strError);
            return new CyErrorCode(hr, strError);
        }

        public virtual CyErrorCode PortAcquire(CyAcquireTarget mode)
        {
            return CyErrorCode.FAIL;
        }

        public virtual bool IsProgramming()
        {
            // Reports true only while a download thread object exists and is still running.
            return m_threadDownload != null && m_threadDownload.IsAlive;
        }

        public virtual CyErrorCode AbortProgramming()
        {
            if (m_threadDownload == null)
            {
                return new CyErrorCode("Thread is not running. Can't be aborted.");
            }

            // Kill thread
            m_threadDownload.Abort();
            // Waits up to 1000 ms for the thread to end, then drops the reference whether or not
            // it has finished.
            m_threadDownload.Join(1000);
            m_threadDownload = null;

            // Return result
            return CyErrorCode.OK;
        }

        public virtual CyErrorCode SetParameter(Dictionary<string, object> param)
        {
            // When this key is present the call ends here and any other keys in the same
            // dictionary are ignored. The value must be a boxed int; a long or a string fails the
            // cast and is reported as a bad value.
            if (param.ContainsKey("SILICON_ID_CHECK"))
            {
                try
                {
                    SiliconIdCheck = (int)param["SILICON_ID_CHECK"];
                }
                catch (Exception ex)
                {
                    return new CyErrorCode("Bad value passed for SILICON_ID_CHECK parameter. Exception message: " + ex.Message);
                }
                return CyErrorCode.OK;
            }

            // Convert Dictionary<string, object> to XmlDocument
            string strXml;
            // The dictionary must contain PROTOCOL; it is converted to XML so the controls can
            // take it through SetData.
            CyErrorCode stat = ConvertDictionaryToStrXml(param, out strXml);
            if (stat.IsNotOk)
                return stat;

            // Get PortType and Protocol from XML
            XmlDocument xmlParams;
            string portType, protocol;
            try
            {
                xmlParams = new XmlDocument { InnerXml = strXml };
                // Reads back the attributes just written, so PORT_TYPE is whatever GetPortType
                // returned.
                portType = xmlParams.SelectSingleNode("CONTROL").Attributes["PORT_TYPE"].Value;
                protocol = xmlParams.SelectSingleNode("CONTROL").Attributes["PROTOCOL"].Value;
            }
            catch
            { return new CyErrorCode("Incorrect xml format"); }

            // Get controls
            List<IControlAdapter> controls = GetControls();
            // Relies on a subclass override of GetControls.
            if (controls.Count <= 0)
                return new CyErrorCode("Can't find any controls");

            // Get protocol
            CyTransferProtocol protocolType;
            stat = GetProtocolByName(protocol, out protocolType);
            if (stat.IsNotOk)
                return stat;

            // Set parameters through control
            string ctrlPortType;
            CyTransferProtocol ctrlProtocol;
            foreach (IControlAdapter ctrl in controls)
            {
                ctrl.GetID(out ctrlPortType, out ctrlProtocol);
                // A control must match both the port type and the protocol. If none matches, the
                // OK from the protocol lookup is returned without any settings applied.
                if (ctrlPortType == portType && ctrlProtocol == protocolType)
                {
                    stat = ctrl.SetData(xmlParams);
                    break;
                }
            }

            return stat;
        }
        #endregion
    }
}
