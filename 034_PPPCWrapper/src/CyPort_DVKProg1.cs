/*
 * Connects a programmer port to the shared CyPort_COM base for SWD, I2C and SPI. Each Apply_
 * method takes a settings XmlDocument, selects the interface on ppCom, then reads hardware values
 * and applies speed and power in a fixed order, returning at the first failing step. The send,
 * enumerate and acquire methods first check GetProtocol, then forward to ppCom or to base helpers.
 * GetPortStatus combines live power readings with the frequency stored in the settings control for
 * the current protocol. Every instance shares one static control list built from a single settings
 * form.
 */
using System;
using System.Collections.Generic;
using PP_Accessor;
using PP_COM_Wrapper;
using System.Xml;

namespace PP_PC_Wrapper
{
    class CyPort_DVKProg1 : CyPort_COM
    {
        /// <summary>
        /// Static field initializers run in textual order, so form exists before portType calls
        /// form.GetAllControls(). Placing this line below portType would pass a null form and fail
        /// during type initialization.
        /// </summary>
        private static Settings_DVKProg1 form = new Settings_DVKProg1();
        /// <summary>
        /// The name is what GetPortType returns. The second argument is a bitwise-OR mask of the
        /// accepted protocols. The controls supply the XML that GetPortStatus reads.
        /// </summary>
        public static CyPortType portType = new CyPortType(
                                                "DVKProg1",
                                                CyTransferProtocol.VT_I2C | CyTransferProtocol.VT_SWD | CyTransferProtocol.VT_SPI | (CyTransferProtocol)16,
                                                form.GetAllControls());


        public CyPort_DVKProg1() : base() { }

        /// <summary>
        /// Returns the list held by the static portType, so every instance of this port reads the
        /// same adapters. GetPortStatus scans this list for the current protocol's settings.
        /// </summary>
        protected override List<IControlAdapter> GetControls()
        {
            return portType.CONTROLS;
        }

        /// <summary>
        /// The steps run in order: select SWD, set the acquire mode, then set power. A failing step
        /// returns at once, and the steps already sent to ppCom are not undone.
        /// </summary>
        protected override CyErrorCode Apply_SWD(XmlDocument xmlSettings)
        {
            int status;
            string errorMessage;

            status = ppCom.SetProtocol(enumInterfaces.SWD_INTERFACE, out errorMessage);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(errorMessage);
            }

            String acquireMode = "";
            CyErrorCode error = xmlParsers.GetHwValue(xmlSettings, "ACQUIRE_MODE", out acquireMode);
            if (error.IsNotOk) { return error; }
            // The ACQUIRE_MODE text is passed to SetAcquireMode exactly as read, without parsing.
            status = ppCom.SetAcquireMode(acquireMode, out errorMessage);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(errorMessage);
            }

            String power = "";
            error = xmlParsers.GetHwValue(xmlSettings, "POWER", out power);
            if (error.IsNotOk) { return error; }
            // Only the exact, case-sensitive "Ext" turns power off. Any other text, such as "ext",
            // turns it on.
            if (power == "Ext")
            {
                status = ppCom.PowerOff(out errorMessage);
            }
            else
            {
                status = ppCom.PowerOn(out errorMessage);
            }
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(errorMessage);
            }

            // error still holds the POWER lookup result. It has already passed the IsNotOk check,
            // so the caller gets that object rather than a fresh CyErrorCode.OK.
            return error;
        }

        /// <summary>
        /// I2C setup runs in this order: select the interface, set the speed, set power, then set
        /// the pin connector. The connector is configured only after power has been applied
        /// successfully.
        /// </summary>
        protected override CyErrorCode Apply_I2C(XmlDocument xmlSettings)
        {
            int status;
            string errorMessage;

            status = ppCom.SetProtocol(enumInterfaces.I2C_INTERFACE, out errorMessage);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(errorMessage);
            }

            String frequency = "";
            CyErrorCode error = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out frequency);
            if (error.IsNotOk) { return error; }
            // FREQUENCY is read as hexadecimal and cast straight to enumI2Cspeed, so "0A" gives 10
            // and "10" gives 16. AllowHexSpecifier rejects a "0x" prefix. Int32.Parse then throws
            // FormatException, which leaves this method as an exception, not a CyErrorCode.
            int enumFreq = Int32.Parse(frequency, System.Globalization.NumberStyles.AllowHexSpecifier);
            status = ppCom.I2C_SetSpeed((enumI2Cspeed)enumFreq, out errorMessage);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(errorMessage);
            }

            String power = "";
            error = xmlParsers.GetHwValue(xmlSettings, "POWER", out power);
            if (error.IsNotOk) { return error; }
            if (power == "Ext")
            {
                status = ppCom.PowerOff(out errorMessage);
            }
            else
            {
                status = ppCom.PowerOn(out errorMessage);
            }
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(errorMessage);
            }

            // Configure protocol i2c pins type
            String pins = "";
            error = xmlParsers.GetHwValue(xmlSettings, "PINS", out pins);
            if (error.IsNotOk) { return error; }
            // PINS is parsed as hex in the same way and passed to SetProtocolConnector as a plain
            // int. For example, "2" gives 2.
            int protConnType = Int32.Parse(pins, System.Globalization.NumberStyles.AllowHexSpecifier);
            status = ppCom.SetProtocolConnector(protConnType, out errorMessage);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(errorMessage);
            }

            return error;
        }

        /// <summary>
        /// All three bus values (frequency, bit order and mode) must be read and parsed before
        /// SPI_ConfigureBus sends them together in one call. Power is applied after the bus is
        /// configured.
        /// </summary>
        protected override CyErrorCode Apply_SPI(XmlDocument xmlSettings)
        {
            int status;
            string errorMessage;

            status = ppCom.SetProtocol(enumInterfaces.SPI_INTERFACE, out errorMessage);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(errorMessage);
            }

            String frequency = "";
            CyErrorCode error = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out frequency);
            if (error.IsNotOk) { return error; }
            // Unlike the I2C path, the parsed hex frequency goes to SPI_ConfigureBus as an int,
            // not as an enum.
            int enumFreq = Int32.Parse(frequency, System.Globalization.NumberStyles.AllowHexSpecifier);

            String mode = "";
            // The mode variable is reused. SHIFT_DIR is parsed and cast into enumBitOrder before
            // MODE overwrites the string.
            error = xmlParsers.GetHwValue(xmlSettings, "SHIFT_DIR", out mode);
            if (error.IsNotOk) { return error; }
            enumSpiBitOrder enumBitOrder = (enumSpiBitOrder)Int32.Parse(mode, System.Globalization.NumberStyles.AllowHexSpecifier);

            error = xmlParsers.GetHwValue(xmlSettings, "MODE", out mode);
            if (error.IsNotOk) { return error; }
            enumSpiMode enumDataTransferMode = (enumSpiMode)Int32.Parse(mode, System.Globalization.NumberStyles.AllowHexSpecifier);

            status = ppCom.SPI_ConfigureBus(enumBitOrder, enumDataTransferMode, enumFreq, null, out errorMessage);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(errorMessage);
            }

            String power = "";
            error = xmlParsers.GetHwValue(xmlSettings, "POWER", out power);
            if (error.IsNotOk) { return error; }
            if (power == "Ext")
            {
                status = ppCom.PowerOff(out errorMessage);
            }
            else
            {
                status = ppCom.PowerOn(out errorMessage);
            }
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(errorMessage);
            }

            return error;
        }


        /// <summary>
        /// On a GetPower1 failure, portStats stays null and the error carries the status code. On a
        /// later failure, the caller receives a dictionary that holds only POWER and VOLTAGE_ADC.
        /// </summary>
        public override CyErrorCode GetPortStatus(out Dictionary<string, object> portStats)
        {
            var ret = CyErrorCode.OK;
            var protocol = GetProtocol();
            portStats = null;
            String errorMessage = "";
            portStats = null;
            int status, power1, vadc;

            //POWER
            status = ppCom.GetPower1(out power1, out vadc, out errorMessage);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(status, errorMessage);
            }

            portStats = new Dictionary<string, object>();

            portStats.Add("POWER", power1);
            portStats.Add("VOLTAGE_ADC", vadc);

            //FREQUENCY

            string id = "";
            CyTransferProtocol proto;
            XmlDocument xmlData = null;

            // The first control whose reported protocol equals the current one supplies the data.
            // Only proto is compared; id is not.
            foreach (IControlAdapter control in GetControls())
            {
                control.GetID(out id, out proto);
                if (proto == protocol)
                {
                    xmlData = control.GetData();
                    break;
                }
            }

            // Without a matching control there are no settings to read a frequency from, so the
            // method fails and names the protocol.
            if (xmlData == null)
            {
                return new CyErrorCode("Can't get status, since '" + GetProtocol().ToString() + "' protocol not found.");
            }

            string freq = "0";
            // I2C and SPI take FREQUENCY from the control's data. SWD reports a fixed 2000000. Any
            // other protocol keeps "0".
            if (protocol == CyTransferProtocol.VT_I2C || protocol == CyTransferProtocol.VT_SPI)
            {
                ret = xmlParsers.GetPhValue(xmlData, "FREQUENCY", out freq);
                if (ret.IsNotOk)
                    return ret;
            }
            else if (protocol == CyTransferProtocol.VT_SWD)
            {
                freq = "2000000";
            }

            // Convert.ToInt32 reads the text as decimal, unlike the hex parsing in the Apply_
            // methods, so "400" gives 400 here.
            int freqInt = Convert.ToInt32(freq);
            portStats.Add("FREQUENCY", freqInt);
            portStats.Add("PROTOCOL", GetProtocol());
            return ret;
        }

        public override string GetPortType()
        {
            return portType.TYPE;
        }

        /// <summary>
        /// devices is set to an empty array first so the out parameter is assigned on the error
        /// path. SPI shares the default branch and always returns an error.
        /// </summary>
        public override CyErrorCode EnumerateDevices(out String[] devices)
        {
            devices = new string[] { };

            switch (GetProtocol())
            {
                case CyTransferProtocol.VT_I2C:
                    return EnumerateI2CDevices(out devices);

                case CyTransferProtocol.VT_SWD:
                    return EnumerateSWDDevices(out devices);

                case CyTransferProtocol.VT_SPI:
                default:
                    return new CyErrorCode("Can't enumerate devices for '" + GetProtocol().ToString() + "' protocol");
            }

        }

        /// <summary>
        /// result stays null on every failure path. The as cast also yields null if ppCom returns
        /// something other than a byte array.
        /// </summary>
        public override CyErrorCode SendSwdPacket(byte[] data, out byte[] result)
        {
            result = null;

            if (GetProtocol() != CyTransferProtocol.VT_SWD)
            {
                return new CyErrorCode("Selected protocol isn't SWD");
            }

            object resultObj;
            string errorMessage;

            int status = ppCom.SWD_SendPacket(
                (object)data,
                out resultObj,
                out errorMessage);

            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(errorMessage);
            }

            result = resultObj as byte[];

            return CyErrorCode.OK;
        }

        /// <summary>
        /// The mode byte and the data are forwarded unchanged. The call is refused unless SPI is
        /// the current protocol.
        /// </summary>
        public override CyErrorCode SendSpiPacket(byte mode, byte[] data, out byte[] result)
        {
            result = null;

            if (GetProtocol() != CyTransferProtocol.VT_SPI)
            {
                return new CyErrorCode("Selected protocol isn't SPI");
            }

            object resultObj = null;
            string errorMessage = "";

            int status = ppCom.SPI_DataTransfer(
                mode, /* Mode */
                data, /* dataToSend */
                out resultObj,
                out errorMessage);

            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(errorMessage);
            }

            result = resultObj as byte[];

            return CyErrorCode.OK;

        }

        /// <summary>
        /// The target is packed into a one-element byte array. A value of 2 becomes { 0x02 }. The
        /// default unchecked cast keeps only the low 8 bits, so 256 would become 0.
        /// </summary>
        public override CyErrorCode PortAcquire(CyAcquireTarget mode)
        {
            var ret = CyErrorCode.OK;
            if (GetProtocol() == CyTransferProtocol.VT_SWD)
            {
                string errorMessage;
                byte[] rm = new byte[] { (byte)mode };
                int status = ppCom.DAP_AcquireChip1(rm, out errorMessage);

                if (!SUCCEEDED(status))
                {
                    ret = new CyErrorCode(errorMessage);
                }
            }
            else
            {
                ret = new CyErrorCode("Device can be acquired in SWD mode only.");
            }
            return ret;
        }
    }
}
