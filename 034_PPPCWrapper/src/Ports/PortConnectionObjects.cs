/*
 * Port classes that drive several programmer and bridge devices through a shared COM object
 * (ppCom), one class per hardware type. Each class builds a static CyPortType from its controls
 * form at type initialization; its GetControls hands that list to the base class. Apply_<protocol>
 * methods push XML settings to the device as a fixed sequence of calls that stops at the first
 * failure. GetPortStatus, EnumerateDevices, PortAcquire and the Send*Packet methods all branch on
 * the protocol returned by GetProtocol(). CyPortBaseHybrid adds device-name translation and
 * downloading through ppLibrary, and CyPortBaseFX2LP and CyPortBaseFX2LPSWD build on it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using PP_Accessor;
using PP_PC_Wrapper.Controls;
using PP_COM_Wrapper;

namespace PP_PC_Wrapper.Ports
{
    #region CMSIS-DAP

    /// <summary>
    /// Port for CMSIS-DAP probes: SWD is its only protocol, and it supports status, SWD device
    /// enumeration, raw SWD packets and chip acquisition.
    /// </summary>
    internal class CyPortBaseCmsisDap : CyPortBaseCOM
    {
        /// <summary>
        /// Static field initializers run in textual order, so this form must stay declared above
        /// PortType; otherwise ControlsForm would still be null when PortType calls
        /// GetAllControls().
        /// </summary>
        private static readonly ControlsCmsisDap ControlsForm = new ControlsCmsisDap();
        /// <summary>
        /// One CyPortType shared by every instance; its CONTROLS list is what GetControls returns
        /// and what GetPortStatus searches by protocol.
        /// </summary>
        public static CyPortType PortType = new CyPortType("CMSIS-DAP", CyTransferProtocol.SWD, ControlsForm.GetAllControls());

        #region Utility methods

        protected override List<IControlAdapter> GetControls()
        {
            return CyPortBaseCmsisDap.PortType.CONTROLS;
        }

        /// <summary>
        /// Switches the probe to SWD only; xmlSettings is not read, so no frequency, power or
        /// acquire settings are applied for this port. A failing HRESULT becomes an error carrying
        /// the COM message.
        /// </summary>
        protected override CyErrorCode Apply_SWD(XmlDocument xmlSettings)
        {
            string msg;
            int hr = ppCom.SetProtocol(enumInterfaces.CI_INTERFACE_SWD, out msg);
            return (SUCCEEDED(hr)) ? CyErrorCode.OK : new CyErrorCode(msg);
        }

        #endregion

        #region overloaded methods

        /// <summary>
        /// Confirms that a control page exists for the current protocol, then reports fixed values
        /// rather than reading them from the device or from that page.
        /// </summary>
        public override CyErrorCode GetPortStatus(out Dictionary<string, object> portStats)
        {
            CyErrorCode drc = CyErrorCode.OK;
            CyTransferProtocol curProtocol = GetProtocol();
            portStats = new Dictionary<string, object>();
            List<IControlAdapter> portControls = GetControls();

            string controlPage;
            CyTransferProtocol protocol;
            XmlDocument acqStats = null;
            // Takes the first control whose protocol equals the current one; the page name from
            // GetID is not used here.
            foreach (var control in portControls)
            {
                control.GetID(out controlPage, out protocol);
                if (protocol == curProtocol)
                {
                    acqStats = control.GetData();
                    break;
                }
            }

            // Without a matching control, portStats is returned empty (not null) together with the
            // error.
            if (acqStats == null)
            {
                return new CyErrorCode(string.Format("Can't get status, since '{0}' protocol not found.", GetProtocol()));
            }

            // Reported frequency is a constant: 10000000 when the protocol is SWD, otherwise 0.
            string sVal = "0";
            if (curProtocol == CyTransferProtocol.SWD)
                sVal = "10000000";

            // Convert.ToInt32 parses the string as decimal, so "10000000" becomes 10,000,000.
            int stat = Convert.ToInt32(sVal);
            portStats.Add("FREQUENCY", stat);
            portStats.Add("PROTOCOL", GetProtocol());


            return drc;
        }

        #endregion

        #region not supported yet functions

        public override string GetPortType()
        {
            return CyPortBaseCmsisDap.PortType.TYPE;
        }

        public override CyErrorCode EnumerateDevices(out string[] devices)
        {
            // Assigned before the switch so the out parameter holds an empty array on the error
            // path.
            devices = new string[0];
            switch (GetProtocol())
            {
                case CyTransferProtocol.SWD:
                    return EnumerateSWDDevices(out devices);
                default:
                    return new CyErrorCode(string.Format("Can't enumerate devices for '{0}' protocol", GetProtocol()));
            }
        }

        #endregion

        /// <summary>
        /// Sends one raw SWD packet and returns the reply bytes; it is refused unless the current
        /// protocol is SWD.
        /// </summary>
        public override CyErrorCode SendSwdPacket(byte[] data, out byte[] result)
        {
            result = null;
            if (GetProtocol() != CyTransferProtocol.SWD)
            {
                return new CyErrorCode("Selected protocol isn't SWD");
            }

            object dr;
            string msg;
            int hr = ppCom.SWD_SendPacket(data, out dr, out msg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(msg);
            }
            // If the COM call hands back something other than a byte array, result becomes null
            // while OK is still returned.
            result = dr as byte[];

            return CyErrorCode.OK;
        }


        /// <summary>
        /// Acquires the target chip over SWD, passing the acquire mode to the device as a single
        /// byte; any other protocol gives an error without touching the device.
        /// </summary>
        public override CyErrorCode PortAcquire(CyAcquireTarget mode)
        {
            CyErrorCode dr = CyErrorCode.OK;
            if (GetProtocol() == CyTransferProtocol.SWD)
            {
                string msg;
                byte[] par = new byte[1];
                // Casting to byte keeps only the low 8 bits of the enum value.
                par[0] = (byte) mode;
                int hr = ppCom.DAP_AcquireChip1(par, out msg);
                if (!SUCCEEDED(hr))
                {
                    dr = new CyErrorCode(msg);
                }
            }
            else
            {
                dr = new CyErrorCode("Device can be acquired in SWD mode only.");
            }

            return dr;
        }
    }

    #endregion

    #region Cy3240

    /// <summary>
    /// Port for the Cy3240 bridge, exposed as type "Bridge" with I2C as its only protocol.
    /// </summary>
    internal class CyPortBaseCy3240 : CyPortBaseCOM
    {
        private static readonly ControlsCy3240 ControlsForm = new ControlsCy3240();
        /// <summary>
        /// Same static initialization order rule as the other port classes: ControlsForm must be
        /// initialized before this line runs.
        /// </summary>
        public static CyPortType PortType = new CyPortType("Bridge", CyTransferProtocol.I2C, ControlsForm.GetAllControls());

        #region Utility methods

        protected override List<IControlAdapter> GetControls()
        {
            return CyPortBaseCy3240.PortType.CONTROLS;
        }
        /// <summary>
        /// Applies I2C settings in a fixed order: protocol, then bus speed, then power. Each step
        /// returns at its first failure, so later settings are skipped and earlier ones remain
        /// applied on the device.
        /// </summary>
        protected override CyErrorCode Apply_I2C(XmlDocument xmlSettings)
        {
            string msg;
            int hr = ppCom.SetProtocol(enumInterfaces.CI_INTERFACE_I2C, out msg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(msg);
            }

            string value;
            CyErrorCode drc = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out value);
            if (drc.IsNotOk)
            {
                return drc;
            }
            // FREQUENCY is parsed as hexadecimal, e.g. "64" gives 100 before the cast to
            // enumI2Cspeed; non-hex text throws FormatException instead of returning an error
            // code.
            enumI2Cspeed freq = (enumI2Cspeed)int.Parse(value, NumberStyles.AllowHexSpecifier);
            hr = ppCom.I2C_SetSpeed(freq, out msg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(msg);
            }

            drc = xmlParsers.GetHwValue(xmlSettings, "POWER", out value);
            if (drc.IsNotOk)
            {
                return drc;
            }
            
            // Any POWER value other than "Ext" is handed to SetPowerVoltage as the voltage string
            // before power is switched on.
            if (value == "Ext") // power off & drive pins
            {
                hr = ppCom.PowerOff(out msg);
            }
            else  // power on
            {
                // The HRESULT checked below is the one from PowerOn.
                ppCom.SetPowerVoltage(value, out msg);
                hr = ppCom.PowerOn(out msg); 
            }
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(msg);
            }

            return drc;
        }

        #endregion

        #region overloaded methods

        public override string GetPortType()
        {
            return CyPortBaseCy3240.PortType.TYPE;
        }

        public override CyErrorCode EnumerateDevices(out string[] devices)
        {
            devices = new string[0];
            CyTransferProtocol protocol = GetProtocol();
            switch (protocol)
            {
                case CyTransferProtocol.I2C:
                    return EnumerateI2CDevices(out devices);
                default:
                    return new CyErrorCode(string.Format("Can't enumerate devices for '{0}' protocol", GetProtocol()));
            }
        }

        /// <summary>
        /// Builds status from a live power reading plus the FREQUENCY value stored on the control
        /// page that matches the current protocol.
        /// </summary>
        public override CyErrorCode GetPortStatus(out Dictionary<string, object> portStats)
        {

            CyTransferProtocol curProtocol = GetProtocol();

            // portStats stays null if the power read fails; on later failures it is returned
            // holding only POWER.
            portStats = null;

            string msg;
            int powerLevel;
            int res1;
            int hr = ppCom.GetPower1(out powerLevel, out res1, out msg);
            if (!SUCCEEDED(hr))
            {
                // Unlike most errors here, this one keeps the HRESULT as well as the message.
                return new CyErrorCode(hr, msg);
            }
            portStats = new Dictionary<string, object> { { "POWER", powerLevel } };


            List<IControlAdapter> portControls = GetControls();

            string controlPage;
            CyTransferProtocol protocol;

            XmlDocument acqStats = null;
            foreach (var control in portControls)
            {
                control.GetID(out controlPage, out protocol);
                if (protocol == curProtocol)
                {
                    acqStats = control.GetData();
                    break;
                }
            }

            if (acqStats == null)
            {
                return new CyErrorCode(string.Format("Can't get status, since '{0}' protocol not found.", GetProtocol()));
            }

            string sVal;
            // Frequency is taken from the control page's data (GetPhValue), not from the device,
            // and is then parsed as decimal by Convert.ToInt32.
            CyErrorCode drc = xmlParsers.GetPhValue(acqStats, "FREQUENCY", out sVal);
            if (drc.IsNotOk)
            {
                return drc;
            }

            int stat = Convert.ToInt32(sVal);
            portStats.Add("FREQUENCY", stat);
            portStats.Add("PROTOCOL", GetProtocol());

            return drc;
        }

        #endregion
    }

    #endregion

    #region DVK_Prog1

    /// <summary>
    /// Port for DVKProg1, which supports I2C, SWD, SWD_DP and SPI; each of I2C, SWD and SPI has its
    /// own Apply method.
    /// </summary>
    class CyPortBaseDVKProg1 : CyPortBaseCOM
    {
        private static readonly ControlsDVKProg1 ControlsForm = new ControlsDVKProg1();
        /// <summary>
        /// The protocols are combined with bitwise OR into a single CyPortType value.
        /// </summary>
        public static CyPortType PortType =
            new CyPortType("DVKProg1", CyTransferProtocol.I2C | CyTransferProtocol.SWD | CyTransferProtocol.SWD_DP | CyTransferProtocol.SPI,
                           ControlsForm.GetAllControls());

        #region Utility methods

        protected override List<IControlAdapter> GetControls()
        {
            return CyPortBaseDVKProg1.PortType.CONTROLS;
        }

        /// <summary>
        /// SWD setup order: select the protocol, set the acquire mode string exactly as read from
        /// the settings, then switch target power off for "Ext" or on for any other value.
        /// </summary>
        protected override CyErrorCode Apply_SWD(XmlDocument xmlSettings)
        {
            string msg;
            int hr = ppCom.SetProtocol(enumInterfaces.CI_INTERFACE_SWD, out msg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(msg);
            }

            string value;
            CyErrorCode drc = xmlParsers.GetHwValue(xmlSettings, "ACQUIRE_MODE", out value);
            if (drc.IsNotOk)
            {
                return drc;
            }
            hr = ppCom.SetAcquireMode(value, out msg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(msg);
            }

            drc = xmlParsers.GetHwValue(xmlSettings, "POWER", out value);
            if (drc.IsNotOk)
            {
                return drc;
            }
            hr = (value == "Ext") ? ppCom.PowerOff(out msg) : ppCom.PowerOn(out msg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(msg);
            }

            return drc;
        }

        /// <summary>
        /// I2C setup order: protocol, speed (hex-parsed into enumI2Cspeed), power, then pin
        /// connector selection; a failure at any step leaves the earlier steps in effect.
        /// </summary>
        protected override CyErrorCode Apply_I2C(XmlDocument xmlSettings)
        {
            string msg;
            int hr = ppCom.SetProtocol(enumInterfaces.CI_INTERFACE_I2C, out msg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(msg);
            }

            string value;
            CyErrorCode drc = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out value);
            if (drc.IsNotOk)
            {
                return drc;
            }
            enumI2Cspeed freq = (enumI2Cspeed)int.Parse(value, NumberStyles.AllowHexSpecifier);
            hr = ppCom.I2C_SetSpeed(freq, out msg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(msg);
            }

            drc = xmlParsers.GetHwValue(xmlSettings, "POWER", out value);
            if (drc.IsNotOk)
            {
                return drc;
            }
            hr = (value == "Ext") ? ppCom.PowerOff(out msg) : ppCom.PowerOn(out msg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(msg);
            }

            drc = xmlParsers.GetHwValue(xmlSettings, "PINS", out value);
            if (drc.IsNotOk)
            {
                return drc;
            }
            // PINS is read as hexadecimal, so "1" gives 1 and "10" gives 16.
            int pins = int.Parse(value, NumberStyles.AllowHexSpecifier);
            hr = ppCom.SetProtocolConnector(pins, out msg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(msg);
            }

            return drc;
        }

        /// <summary>
        /// SPI setup reads FREQUENCY, SHIFT_DIR and MODE first and then configures the bus in a
        /// single call, so a missing or failing setting stops before the bus is changed; power is
        /// applied last.
        /// </summary>
        protected override CyErrorCode Apply_SPI(XmlDocument xmlSettings)
        {
            string msg;
            int hr = ppCom.SetProtocol(enumInterfaces.CI_INTERFACE_SPI, out msg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(msg);
            }

            string value;
            CyErrorCode drc = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out value);
            if (drc.IsNotOk)
            {
                return drc;
            }

            // Frequency is hex text, e.g. "F4240" parses to 1,000,000.
            int freq = int.Parse(value, NumberStyles.AllowHexSpecifier);
            drc = xmlParsers.GetHwValue(xmlSettings, "SHIFT_DIR", out value);
            if (drc.IsNotOk)
            {
                return drc;
            }
            enumSpiBitOrder order = (enumSpiBitOrder)int.Parse(value, NumberStyles.AllowHexSpecifier);

            drc = xmlParsers.GetHwValue(xmlSettings, "MODE", out value);
            if (drc.IsNotOk)
            {
                return drc;
            }
            enumSpiMode mode = (enumSpiMode)int.Parse(value, NumberStyles.AllowHexSpecifier);

            hr = ppCom.SPI_ConfigureBus(order, mode, freq, null, out msg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(msg);
            }

            drc = xmlParsers.GetHwValue(xmlSettings, "POWER", out value);
            if (drc.IsNotOk)
            {
                return drc;
            }
            hr = (value == "Ext") ? ppCom.PowerOff(out msg) : ppCom.PowerOn(out msg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(msg);
            }

            return drc;
        }

        #endregion

        #region overloaded methods

        /// <summary>
        /// Reports POWER and VOLTAGE_ADC from the device, then a frequency that depends on the
        /// protocol, plus the protocol itself.
        /// </summary>
        public override CyErrorCode GetPortStatus(out Dictionary<string, object> portStats)
        {
            CyErrorCode drc = CyErrorCode.OK;
            CyTransferProtocol curProtocol = GetProtocol();
            portStats = null;

            string msg;
            int powerLevel, adc;
            int hr = ppCom.GetPower1(out powerLevel, out adc, out msg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(hr, msg);
            }
            portStats = new Dictionary<string, object> { { "POWER", powerLevel }, { "VOLTAGE_ADC", adc } };


            List<IControlAdapter> portControls = GetControls();

            string controlPage;
            CyTransferProtocol protocol;

            XmlDocument acqStats = null;
            foreach (var control in portControls)
            {
                control.GetID(out controlPage, out protocol);
                if (protocol == curProtocol)
                {
                    acqStats = control.GetData();
                    break;
                }
            }

            if (acqStats == null)
            {
                return new CyErrorCode(string.Format("Can't get status, since '{0}' protocol not found.", GetProtocol()));
            }

            string sVal = "0";
            // I2C and SPI read FREQUENCY from the control page; SWD reports a fixed 2000000; any
            // other protocol (such as SWD_DP) reports 0.
            if (curProtocol == CyTransferProtocol.I2C || curProtocol == CyTransferProtocol.SPI)
            {
                drc = xmlParsers.GetPhValue(acqStats, "FREQUENCY", out sVal);
                if (drc.IsNotOk)
                {
                    return drc;
                }
            }
            else if (curProtocol == CyTransferProtocol.SWD)
            {
                sVal = "2000000";
            }

            int stat = Convert.ToInt32(sVal);
            portStats.Add("FREQUENCY", stat);
            portStats.Add("PROTOCOL", GetProtocol());
            return drc;
        }

        public override string GetPortType()
        {
            return CyPortBaseDVKProg1.PortType.TYPE;
        }

        /// <summary>
        /// Only I2C and SWD can be enumerated; SPI and SWD_DP return an error along with an empty
        /// array.
        /// </summary>
        public override CyErrorCode EnumerateDevices(out string[] devices)
        {
            devices = new string[0];
            switch (GetProtocol())
            {
                case CyTransferProtocol.I2C:
                    return EnumerateI2CDevices(out devices);
                case CyTransferProtocol.SWD:
                    return EnumerateSWDDevices(out devices);
                default:
                    return new CyErrorCode(string.Format("Can't enumerate devices for '{0}' protocol", GetProtocol()));
            }
        }

        #endregion

        public override CyErrorCode SendSwdPacket(byte[] data, out byte[] result)
        {
            result = null;
            if (GetProtocol() != CyTransferProtocol.SWD)
            {
                return new CyErrorCode("Selected protocol isn't SWD");
            }

            object dr;
            string msg;
            int hr = ppCom.SWD_SendPacket(data, out dr, out msg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(msg);
            }
            result = dr as byte[];

            return CyErrorCode.OK;
        }

        /// <summary>
        /// Transfers a raw SPI packet; the mode byte is passed to the device unchanged, and a
        /// non-byte-array reply yields a null result with OK.
        /// </summary>
        public override CyErrorCode SendSpiPacket(byte mode, byte[] data, out byte[] result)
        {
            result = null;
            if (GetProtocol() != CyTransferProtocol.SPI)
            {
                return new CyErrorCode("Selected protocol isn't SPI");
            }

            object dr;
            string msg;
            int hr = ppCom.SPI_DataTransfer(mode, data, out dr, out msg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(msg);
            }
            result = dr as byte[];

            return CyErrorCode.OK;
        }


        /// <summary>
        /// Same single-byte SWD acquire as the CMSIS-DAP port.
        /// </summary>
        public override CyErrorCode PortAcquire(CyAcquireTarget mode)
        {
            CyErrorCode dr = CyErrorCode.OK;
            if (GetProtocol() == CyTransferProtocol.SWD)
            {
                string msg;
                byte[] par = new byte[1];
                par[0] = (byte) mode;
                int hr = ppCom.DAP_AcquireChip1(par, out msg);
                if (!SUCCEEDED(hr))
                {
                    dr = new CyErrorCode(msg);
                }
            }
            else
            {
                dr = new CyErrorCode("Device can be acquired in SWD mode only.");
            }

            return dr;
        }
    }

    #endregion

    #region HybridBase

    ///<summary>Basic Port* class for devices based on PSoC Programmer's object model rev.24.</summary>
    internal class CyPortBaseHybrid : CyPortBase
    {
        #region Common core methods

        /// <summary>
        /// Passes straight through to the base implementation; it is a hook for subclasses to
        /// extend.
        /// </summary>
        protected override CyErrorCode InitializePort(string portName)
        {
            CyErrorCode ec = base.InitializePort(portName);

            return ec;
        }

        /// <summary>
        /// Passes straight through to the base implementation.
        /// </summary>
        protected override CyErrorCode FinalizePort()
        {
            CyErrorCode dr = base.FinalizePort();

            return dr;
        }

        #endregion

        #region static methods

        /// <summary>
        /// Maps a "&lt;device&gt;/&lt;suffix&gt;" port name to a service name by swapping the
        /// device prefix for a short code and appending the suffix.
        /// </summary>
        private static CyErrorCode ComName_2_ServiceName(string comName, out string serviceName)
        {
            serviceName = "";
            // A name without '/' (including an empty string) yields one element and is rejected;
            // any parts after the second are ignored.
            string[] temp = comName.Split('/');
            if (temp.Length < 2)
            {
                return new CyErrorCode(string.Format("Given FX2LP device '{0}' has incorrect format of name.", comName));
            }

            switch (temp[0])
            {
                case "MiniProg3":
                    serviceName = "MiniP3";
                    break;
                case "FirstTouch3":
                    serviceName = "FTK-03";
                    break;
                case "FirstTouch5":
                    serviceName = "FTK-05";
                    break;
                case "DVKProg":
                    serviceName = "DVK-03";
                    break;
                case "DVKProg5":
                    serviceName = "DVK-05";
                    break;
                case "Gen-FX2LP":
                    serviceName = "GFX2LP";
                    break;
            }
            // Prefixes not listed above leave serviceName empty and produce this error.
            if (serviceName == "")
            {
                return new CyErrorCode(string.Format("Can not translate port name '{0}' to FX2LP name", comName));
            }
            // Example: "MiniProg3/1234" gives "MiniP3" + "1234" = "MiniP31234".
            serviceName = serviceName + temp[1];

            return CyErrorCode.OK;
        }

        #endregion

        #region ANOTHER!!!

        /// <summary>
        /// Runs a programming pass through ppLibrary: it configures the hex file, protocol and
        /// flags first, then starts programming. The parameters object must be a DownloadParams, or
        /// the cast throws InvalidCastException.
        /// </summary>
        protected override void ExecuteDownloading(object parameters)
        {
            DownloadParams dp = (DownloadParams)parameters;

            ppLibrary.SetHexFile(dp.HexFile);
            ppLibrary.SetProtocol(dp.Protocol);

            // Fixed download options: automatic chip detection, partial programming, creator mode
            // and no chip lock; the strict silicon-ID check follows the port's SiliconIdCheck
            // setting.
            ppLibrary.SetAutoChipDetection(true);
            ppLibrary.SetStrict(SiliconIdCheck);
            ppLibrary.SetPartialProgram(true);
            ppLibrary.SetChipLock(false);
            ppLibrary.SetCreatorMode(true);

            // The JTAG chain position and IR/DR values are set only when programming over JTAG
            // while the acquire protocol is something else.
            if (GetProtocol() == CyTransferProtocol.JTAG  && AcquireProtocol != CyTransferProtocol.JTAG) 
            {
                ppLibrary.SetJtagChainConfig(dp.ActiveDevice, dp.IrDr);
            }

            int hr = ppLibrary.PSoC3_Program_Debugger();
        }

        #endregion

        #region not supported yet functions

        /// <summary>
        /// Same single-byte SWD acquire as the other ports, for every hybrid-based port.
        /// </summary>
        public override CyErrorCode PortAcquire(CyAcquireTarget mode)
        {
            CyErrorCode dr = CyErrorCode.OK;
            if (GetProtocol() == CyTransferProtocol.SWD)
            {
                string msg;
                byte[] par = new byte[1];
                par[0] = (byte) mode;
                int hr = ppCom.DAP_AcquireChip1(par, out msg);
                if (!SUCCEEDED(hr))
                {
                    dr = new CyErrorCode(msg);
                }
            }
            else
            {
                dr = new CyErrorCode("Device can be acquired in SWD mode only.");
            }

            return dr;
        }

        /// <summary>
        /// Accepts both SWD and SWV as the current protocol before sending the packet; every other
        /// protocol is refused.
        /// </summary>
        public override CyErrorCode SendSwdPacket(byte[] data, out byte[] result)
        {
            result = null;
            object dr;
            string msg;
            int hr;
            CyTransferProtocol cp = GetProtocol();
            switch (cp)
            {
                case CyTransferProtocol.SWD:
                case CyTransferProtocol.SWV:
                    hr = ppCom.SWD_SendPacket(data, out dr, out msg);
                    if (!SUCCEEDED(hr))
                    {
                        return new CyErrorCode(msg);
                    }
                    result = dr as byte[];
                    return CyErrorCode.OK;
                default:
                    return new CyErrorCode("Selected protocol isn't SWD/SWV");
            }
        }

        #endregion
    }

    #endregion

    #region FX2LPBase

    ///<summary>Basic class for FW2LP's ports based on PSoC Programmer's object model rev.24.</summary>
    internal class CyPortBaseFX2LP : CyPortBaseHybrid
    {
        /// <summary>
        /// Returns an empty array, so callers get no FX2LP port types from this method.
        /// </summary>
        public static CyPortType[] GetArbitrary_FX2LP_PortTypes()
        {
            CyPortType[] arrComm = { };


            return arrComm;
        }

        #region Utility methods

        #region static methods

        ///<summary>Checks whether the port is an FX2LP-SWD port.</summary>
        ///<param name="portName">Port name</param>
        ///<returns>True if the port type is FX2LP-SWD.</returns>
        public static bool IsPortFX2LP(string portName)
        {
            // Its result is decided by GetPortTypeByName: true only when the name resolves to the
            // type "FX2LP-SWD", false on any lookup error.
            string[] part = portName.Split('/');
            if (part.Length == 0)
            {
                return false;
            }

            string portType;

            CyErrorCode ec = GetPortTypeByName(portName, out portType);
            if (ec.IsNotOk)
            {
                return false;
            }
            if (portType == "FX2LP-SWD")
            {
                return true;
            }


            return false;
        }

        #endregion

        /// <summary>
        /// SWD setup for FX2LP ports: protocol, then acquire mode, then power.
        /// </summary>
        protected override CyErrorCode Apply_SWD(XmlDocument xmlSettings)
        {
            string msg;
            int hr = ppCom.SetProtocol(enumInterfaces.CI_INTERFACE_SWD, out msg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(msg);
            }

            string value;
            CyErrorCode drc = xmlParsers.GetHwValue(xmlSettings, "ACQUIRE_MODE", out value);
            if (drc.IsNotOk)
            {
                return drc;
            }
            hr = ppCom.SetAcquireMode(value, out msg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(msg);
            }
            // POWER must still be present in the settings or setup fails, even though its value is
            // not used.
            drc = xmlParsers.GetHwValue(xmlSettings, "POWER", out value);
            if (drc.IsNotOk)
            {
                return drc;
            }

            //power settings is hardcoded to ON state and is not settable
            hr = ppCom.PowerOn(out msg);
            if (!SUCCEEDED(hr))
            {
                return new CyErrorCode(msg);
            }

            return drc;
        }
        
        
        #endregion

        #region overloaded methods

        /// <summary>
        /// Only the power level comes from the device; frequency 1500000 and protocol SWD are fixed
        /// and do not depend on GetProtocol or the control pages.
        /// </summary>
        public override CyErrorCode GetPortStatus(out Dictionary<string, object> portStats)
        {
            CyErrorCode drc = CyErrorCode.OK;
            portStats = null;

            string msg;
            int powerLevel, adc;

            int hr = ppCom.GetPower1(out powerLevel, out adc, out msg);

            if (!SUCCEEDED(hr))
            {
                // portStats remains null when the power read fails.
                return new CyErrorCode(hr, msg);
            }

            int stat = 1500000;
            portStats = new Dictionary<string, object> { { "POWER", powerLevel }, { "FREQUENCY", stat }, { "PROTOCOL", CyTransferProtocol.SWD } };

            
            return drc;
        }



        /// <summary>
        /// Only SWD enumeration is supported; any other protocol returns an error along with an
        /// empty array.
        /// </summary>
        public override CyErrorCode EnumerateDevices(out string[] devices)
        {
            devices = new string[0];
            CyTransferProtocol protocol = GetProtocol();
            switch (protocol)
            {
                case CyTransferProtocol.SWD:
                    return EnumerateSWDDevices(out devices);
                default:
                    return new CyErrorCode(string.Format("Can't enumerate devices for '{0}' protocol", GetProtocol()));
            }
        }

        #endregion

        
    }

    #endregion

    #region FX2LPSWD

    /// <summary>
    /// Concrete FX2LP port of type "FX2LP-SWD"; it only supplies the port type and controls, and
    /// inherits its behavior from CyPortBaseFX2LP and CyPortBaseHybrid.
    /// </summary>
    internal class CyPortBaseFX2LPSWD : CyPortBaseFX2LP
    {
        private static readonly ControlsFX2LP ControlsForm = new ControlsFX2LP();
        /// <summary>
        /// The port-type name is also passed to GetAllControls, and ControlsForm must be
        /// initialized before this line.
        /// </summary>
        public static CyPortType PortType = new CyPortType("FX2LP-SWD", CyTransferProtocol.SWD, ControlsForm.GetAllControls("FX2LP-SWD"));


        #region Utility methods

        protected override List<IControlAdapter> GetControls()
        {
            return PortType.CONTROLS;
        }
        
        #endregion

        #region overloaded methods

        public override string GetPortType()
        {
            return PortType.TYPE;
        }

        #endregion
    }

    #endregion
}
