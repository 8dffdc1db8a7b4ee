/*
 * Connects a KitProg port to the shared CyPort_COM base, with a port type that accepts SWD and
 * I2C. Each Apply_ method selects an interface on ppCom and applies settings read from a settings
 * XmlDocument, returning at the first failing step. SWD and SPI take power from the XML POWER
 * value. I2C instead uses m_PowerMode, which SetParameter can replace and SetPower turns into a
 * voltage and an on or off command. GetPortStatus combines live power readings with the frequency
 * stored in the control for the current protocol. The send and acquire methods check GetProtocol
 * before forwarding to ppCom.
 */
using System;
using System.Collections.Generic;
using PP_Accessor;
using PP_COM_Wrapper;
using System.Xml;

namespace PP_PC_Wrapper
{
    class CyPort_KitProg : CyPort_COM
    {
        /// <summary>
        /// Static initializers run in textual order, so form must stay above portType, which calls
        /// form.GetAllControls() while being built.
        /// </summary>
        private static Settings_KitProg form = new Settings_KitProg();
        /// <summary>
        /// Only SWD and I2C are in this port's protocol mask. The controls' XML feeds the Apply_
        /// methods and GetPortStatus.
        /// </summary>
        public static CyPortType portType = new CyPortType(
                                                "KitProg",
                                                CyTransferProtocol.VT_SWD | CyTransferProtocol.VT_I2C,
                                                form.GetAllControls());

        /// <summary>
        /// Defaults to "5000", so Apply_I2C sets 5.0 V and powers on unless SetParameter has stored
        /// another POWER value first. Only Apply_I2C reads this field.
        /// </summary>
        private String m_PowerMode = "5000";

        public CyPort_KitProg() : base() { }

        protected override List<IControlAdapter> GetControls()
        {
            return portType.CONTROLS;
        }

        /// <summary>
        /// The steps run in order: select SWD, set the acquire mode, then set power from the XML.
        /// An early return leaves the earlier ppCom calls in effect.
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
            status = ppCom.SetAcquireMode(acquireMode, out errorMessage);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(errorMessage);
            }

            String power = "";
            error = xmlParsers.GetHwValue(xmlSettings, "POWER", out power);
            if (error.IsNotOk) { return error; }
            // The exact, case-sensitive "Ext" turns power off. Every other value turns it on.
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
        /// Select I2C, set the speed, then apply power from m_PowerMode. No PINS connector step
        /// runs for this port.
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
            // FREQUENCY is parsed as hex and cast to enumI2Cspeed, so "0A" gives 10. Text that
            // isn't hex throws FormatException from Int32.Parse instead of returning a
            // CyErrorCode.
            int enumFreq = Int32.Parse(frequency, System.Globalization.NumberStyles.AllowHexSpecifier);
            status = ppCom.I2C_SetSpeed((enumI2Cspeed)enumFreq, out errorMessage);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(errorMessage);
            }

            // Power here ignores the XML POWER entry and uses the value last stored by
            // SetParameter. error then holds SetPower's result, which becomes the method's return
            // value.
            error = SetPower(m_PowerMode);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(errorMessage);
            }

            return error;
        }

        /// <summary>
        /// All three bus values are parsed as hex before SPI_ConfigureBus receives them in one
        /// call. Power is then taken from the XML, as on the SWD path.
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
            int enumFreq = Int32.Parse(frequency, System.Globalization.NumberStyles.AllowHexSpecifier);

            String mode = "";
            // The mode string is reused. SHIFT_DIR is converted to enumBitOrder before MODE
            // overwrites it.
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
        /// If GetPower1 fails, portStats is null and the error includes the status. If the
        /// frequency lookup fails, the caller still gets a dictionary holding the POWER and
        /// VOLTAGE_ADC entries.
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

            // The first control whose protocol equals the current one supplies the settings XML.
            foreach (IControlAdapter control in GetControls())
            {
                control.GetID(out id, out proto);
                if (proto == protocol)
                {
                    xmlData = control.GetData();
                    break;
                }
            }

            if (xmlData == null)
            {
                return new CyErrorCode("Can't get status, since '" + GetProtocol().ToString() + "' protocol not found.");
            }

            string freq = "0";
            // I2C and SPI read FREQUENCY from the control data. SWD reports a fixed 2000000. Other
            // protocols report 0.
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

            // The text is parsed as decimal here, not hex, so "100000" gives 100000.
            int freqInt = Convert.ToInt32(freq);
            portStats.Add("FREQUENCY", freqInt);
            portStats.Add("PROTOCOL", GetProtocol());
            return ret;
        }

        /// <summary>
        /// The case values are the voltage strings times 1000. For example, "3300" sends
        /// SetPowerVoltage("3.3") and then PowerOn, while "0" only sends PowerOff. A number
        /// matching no case, such as "2500", sends nothing and still returns OK.
        /// </summary>
        private CyErrorCode SetPower(String powerMode)
        {
            int status;
            String errorMessage = "";
            try
            {
                string mode = powerMode;

                // Convert.ToInt32 is inside the try, so text like "abc" throws FormatException and
                // ends in the catch below.
                switch (Convert.ToInt32(mode))
                {
                    case 5000:
                        status = ppCom.SetPowerVoltage("5.0", out errorMessage);
                        if (!SUCCEEDED(status))
                        {
                            // Each throw jumps to the single catch. The errorMessage from ppCom is
                            // dropped, and the caller only sees the generic message.
                            throw (new Exception());
                        }
                        // PowerOn runs only after the voltage has been set successfully, so the
                        // output is never switched on before that step succeeds.
                        status = ppCom.PowerOn(out errorMessage);
                        if (!SUCCEEDED(status))
                        {
                            throw (new Exception());
                        }
                        break;
                    case 3300:
                        status = ppCom.SetPowerVoltage("3.3", out errorMessage);
                        if (!SUCCEEDED(status))
                        {
                            throw (new Exception());
                        }
                        status = ppCom.PowerOn(out errorMessage);
                        if (!SUCCEEDED(status))
                        {
                            throw (new Exception());
                        }
                        break;
                    case 1800:
                        status = ppCom.SetPowerVoltage("1.8", out errorMessage);
                        if (!SUCCEEDED(status))
                        {
                            throw (new Exception());
                        }
                        status = ppCom.PowerOn(out errorMessage);
                        if (!SUCCEEDED(status))
                        {
                            throw (new Exception());
                        }
                        break;
                    case 0:
                        status = ppCom.PowerOff(out errorMessage);
                        if (!SUCCEEDED(status))
                        {
                            throw (new Exception());
                        }
                        break;
                }
            }
            catch
            {
                return new CyErrorCode("Cannot set Power for KitProg.");
            }

            return CyErrorCode.OK;
        }


        public override string GetPortType()
        {
            return portType.TYPE;
        }

        /// <summary>
        /// devices is set to an empty array first so the out parameter is assigned when no
        /// enumeration runs. SPI shares the default error branch.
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
        /// result stays null on every error path. The as cast also yields null when ppCom returns a
        /// non-byte-array object.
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
        /// The mode byte and the data go to SPI_DataTransfer unchanged, and only when SPI is the
        /// current protocol.
        /// </summary>
        public override CyErrorCode SendSpiPacket(byte mode, byte[] data, out byte[] result)
        {
            result = null;
            if (GetProtocol() != CyTransferProtocol.VT_SPI)
            {
                return new CyErrorCode("Selected protocol isn't SPI");
            }
            object resultObj = null;
            String errorMessage = "";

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
        /// The target value becomes a single byte in a one-element array, so 1 becomes { 0x01 }.
        /// The unchecked cast keeps only the low 8 bits.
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

        /// <summary>
        /// POWER is removed from the caller's dictionary, so the caller no longer finds it after
        /// this call, and the base never receives it. ToString turns an int 3300 into "3300" for
        /// SetPower. A null value throws NullReferenceException.
        /// </summary>
        public override CyErrorCode SetParameter(Dictionary<string, object> param)
        {
            if (param.ContainsKey("POWER"))
            {
                m_PowerMode = param["POWER"].ToString();
                param.Remove("POWER");
            }

            return base.SetParameter(param);
        }
    }
}
