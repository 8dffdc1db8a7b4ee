/*
 * Configures a "KitProg" adapter through the inherited ppCom object. The Apply_SWD, Apply_I2C and
 * Apply_SPI overrides select a protocol, read hardware values from an XML settings document
 * through xmlParsers and send them to the adapter. Each stops at the first failed parse or call,
 * and steps already sent stay in effect. SetParameter stores a POWER entry in m_PowerMode, and
 * Apply_I2C later turns it into a supply voltage through SetPower, so that value must be set
 * before I2C settings are applied. GetPortStatus, enumeration, packet forwarding and acquisition
 * check the current protocol before calling the adapter.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using System.Xml;
using PP_Accessor;
using PP_COM_Wrapper;
using PP_PC_Wrapper.Controls;
using System.Globalization;

namespace PP_PC_Wrapper.Ports
{
    /// <summary>
    /// Port class for the adapter type named "KitProg". Its PortType and controls form are static,
    /// so every instance shares them.
    /// </summary>
    class CyPortBaseKitProg1 : CyPortBaseCOM
    {
        /// <summary>
        /// Requested supply as a text number in millivolts, matching SetPower's cases 5000, 3300,
        /// 1800 and 0. The default "5000" makes Apply_I2C power the target at 5.0 V unless
        /// SetParameter stored another value first.
        /// </summary>
        String m_PowerMode = "5000";
        private static readonly ControlsKitProg1 ControlsForm = new ControlsKitProg1();
        /// <summary>
        /// Static field initializers run in textual order, so ControlsForm must stay declared above
        /// this line. Otherwise GetAllControls would be called on null while the type initializes.
        /// </summary>
        public static CyPortType PortType = new CyPortType("KitProg", CyTransferProtocol.I2C | CyTransferProtocol.SWD, ControlsForm.GetAllControls());

        /// <summary>
        /// Returns the shared static list, so all instances see the same control adapters and their
        /// current data.
        /// </summary>
        protected override List<IControlAdapter> GetControls()
        {
            return PortType.CONTROLS;
        }

        /// <summary>
        /// Sends three values in order: the SWD protocol, the ACQUIRE_MODE string unparsed, then
        /// the supply state from POWER. On success it returns the last parse result, which is OK at
        /// that point.
        /// </summary>
        protected override CyErrorCode Apply_SWD(XmlDocument xmlSettings)
        {
            string strError;
            Int32 status = ppCom.SetProtocol(enumInterfaces.SINGLE_WIRE_DEBUG_MODE, out strError);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }

            String uiValue;
            var error = xmlParsers.GetHwValue(xmlSettings, "ACQUIRE_MODE", out uiValue);
            if (error.IsNotOk)
            {
                return error;
            }
            status = ppCom.SetAcquireMode(uiValue, out strError);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }

            error = xmlParsers.GetHwValue(xmlSettings, "POWER", out uiValue);

            if (error.IsNotOk)
            {
                return error;
            }

            // The exact string "Ext" calls PowerOff. Any other POWER value, including an empty
            // one, calls PowerOn.
            status = (uiValue == "Ext") ? ppCom.PowerOff(out strError) : ppCom.PowerOn(out strError);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }

            return error;
        }
        /// <summary>
        /// Takes the bus speed from the XML document, but takes the supply from m_PowerMode through
        /// SetPower rather than from a POWER entry.
        /// </summary>
        protected override CyErrorCode Apply_I2C(XmlDocument xmlSettings)
        {
            string strError;
            Int32 status = ppCom.SetProtocol(enumInterfaces.I2C_MODE, out strError);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }

            String uiValue;
            var error = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out uiValue);

            if (error.IsNotOk)
            {
                return error;
            }

            // FREQUENCY is parsed as hex digits with no "0x" prefix, so "64" gives 100 and "190"
            // gives 400 before the cast to enumI2Cspeed. Text that is not hex throws
            // FormatException out of this method.
            enumI2Cspeed freq = (enumI2Cspeed)Int32.Parse(uiValue, System.Globalization.NumberStyles.AllowHexSpecifier);
            status = ppCom.I2C_SetSpeed(freq, out strError);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }

            // SetPower's result becomes the method's return value. It is OK unless a power call
            // failed or m_PowerMode was not numeric.
            error = SetPower(m_PowerMode);

            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }

            return error;
        }
        /// <summary>
        /// Reads FREQUENCY, SHIFT_DIR and MODE as hex, configures the bus in one SPI_ConfigureBus
        /// call, then applies POWER the same way as Apply_SWD.
        /// </summary>
        protected override CyErrorCode Apply_SPI(XmlDocument xmlSettings)
        {
            string strError;
            Int32 status = ppCom.SetProtocol(enumInterfaces.SPI_MODE, out strError);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }

            String uiValue;
            var error = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out uiValue);

            if (error.IsNotOk)
            {
                return error;
            }

            // This is hex as well: "F4240" gives 1000000, which goes to SPI_ConfigureBus as a
            // plain integer.
            var freq = Int32.Parse(uiValue, System.Globalization.NumberStyles.AllowHexSpecifier);

            error = xmlParsers.GetHwValue(xmlSettings, "SHIFT_DIR", out uiValue);

            if (error.IsNotOk)
            {
                return error;
            }

            // SHIFT_DIR's number is cast directly to enumSpiBitOrder in the configure call below.
            var byteOrder = Int32.Parse(uiValue, System.Globalization.NumberStyles.AllowHexSpecifier);

            error = xmlParsers.GetHwValue(xmlSettings, "MODE", out uiValue);

            if (error.IsNotOk)
            {
                return error;
            }

            var mode = enumSpiMode.MODE0;
            // The MODE value is cast to enumSpiMode by its number, so "3" selects the member whose
            // value is 3.
            mode = (enumSpiMode)Int32.Parse(uiValue, System.Globalization.NumberStyles.AllowHexSpecifier);

            status = ppCom.SPI_ConfigureBus((enumSpiBitOrder)byteOrder, mode, freq, null, out strError);

            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }

            // Apply new power settings.
            error = xmlParsers.GetHwValue(xmlSettings, "POWER", out uiValue);

            if (error.IsNotOk)
            {
                return error;
            }
            //enable power
            status = (uiValue == "Ext") ? ppCom.PowerOff(out strError) : ppCom.PowerOn(out strError); 
            
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }

            return error;
        }

        /// <summary>
        /// Fills portStats with POWER and VOLTAGE_ADC from the adapter, then FREQUENCY and
        /// PROTOCOL. portStats stays null if the power read fails, and holds only the first two
        /// entries if a later step fails.
        /// </summary>
        public override CyErrorCode GetPortStatus(out Dictionary<string, object> portStats)
        {
            var ret = CyErrorCode.OK;
            var prot = GetProtocol();
            portStats = null;
            int status;
            int adc;
            int power;
            string strError;

            // Retrieve the actual power and voltage values.
            status = ppCom.GetPower1(out power, out adc, out strError);
            if (!SUCCEEDED(status))
            {
                // Unlike the other failures in this class, this error carries the numeric status
                // along with the text.
                return new CyErrorCode(status, strError);
            }

            portStats = new Dictionary<string, object>
                {
                    {"POWER", power},
                    {"VOLTAGE_ADC", adc}
                };

            string setID;
            CyTransferProtocol setProt;
            XmlDocument setData = null;

            // The first control whose protocol matches the current one supplies the settings
            // document, and the loop stops there.
            foreach (IControlAdapter adapter in GetControls())
            {
                adapter.GetID(out setID, out setProt);
                if (setProt == prot)
                {
                    setData = adapter.GetData();
                    break;
                }
            }

            if (setData == null)
            {
                return new CyErrorCode("Can't get status, since '" + GetProtocol() + "' protocol not found.");
            }

            // For I2C and SPI the frequency comes from the control's stored settings, for SWD it
            // is fixed at 2000000, and for any other protocol it stays "0".
            var freq = "0";
            if (prot == CyTransferProtocol.I2C || prot == CyTransferProtocol.SPI)
            {
                ret = xmlParsers.GetPhValue(setData, "FREQUENCY", out freq);
                if (ret.IsNotOk)
                {
                    return ret;
                }
            }
            else if (prot == CyTransferProtocol.SWD)
            {
                freq = "2000000";
            }
            // Convert.ToInt32 parses decimal here, unlike the hex parsing in the Apply methods. A
            // non-numeric value throws FormatException.
            int frequency = Convert.ToInt32(freq);
            portStats.Add("FREQUENCY", frequency);
            portStats.Add("PROTOCOL", GetProtocol());
            return ret;
        }

        /// <summary>
        /// For 5000, 3300 or 1800 it sets the voltage "5.0", "3.3" or "1.8" and then powers on; 0
        /// powers off. Any failed call throws, and the catch turns that, or a non-numeric string,
        /// into one generic error. Other integers such as 2500 match no case and return OK without
        /// any call.
        /// </summary>
        CyErrorCode SetPower(String powerMode)
        {
            int status;
            string powerModeStr = powerMode;
            int powerModeInt;
            string strError;
            try
            {
                powerModeInt = Convert.ToInt32(powerModeStr);
                switch (powerModeInt)
                {
                    case 5000:
                        {
                            status = ppCom.SetPowerVoltage("5.0", out strError);
                            if (!SUCCEEDED(status)) throw new System.Exception();
                            status = ppCom.PowerOn(out strError);
                            if (!SUCCEEDED(status)) throw new System.Exception();
                        }
                        break;
                    case 3300:
                        {
                            status = ppCom.SetPowerVoltage("3.3", out strError);
                            if (!SUCCEEDED(status)) throw new System.Exception();
                            status = ppCom.PowerOn(out strError);
                            if (!SUCCEEDED(status)) throw new System.Exception();
                        }
                        break;
                    case 1800:
                        {
                            status = ppCom.SetPowerVoltage("1.8", out strError);
                            if (!SUCCEEDED(status)) throw new System.Exception();
                            status = ppCom.PowerOn(out strError);
                            if (!SUCCEEDED(status)) throw new System.Exception();
                        }
                        break;
                    case 0:
                        {
                            status = ppCom.PowerOff(out strError);
                            if (!SUCCEEDED(status)) throw new System.Exception();
                        }
                        break;
                }
            }
            catch
            {               

                // The adapter's own error text is not carried into this message.
                return new CyErrorCode("Cannot set Power for KitProg.");
            }

            return CyErrorCode.OK;         

        }

        public override string GetPortType()
        {
            return PortType.TYPE;
        }

        /// <summary>
        /// devices starts as an empty array, so the out parameter is set even on the error path.
        /// Only I2C and SWD are enumerated.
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
                    return new CyErrorCode("Can't enumerate devices for '" + GetProtocol() + "' protocol");
            }
        }

        /// <summary>
        /// Refuses unless SWD is selected. result stays null on any error, and on success it is
        /// null if the adapter's buffer is not a byte[].
        /// </summary>
        public override CyErrorCode SendSwdPacket(byte[] data, out byte[] result)
        {
            result = null;

            if (GetProtocol() != CyTransferProtocol.SWD)
            {
                return new CyErrorCode("Selected protocol isn't SWD");
            }

            Object buff;
            string strError;

            var status = ppCom.SWD_SendPacket(data, out buff, out strError);

            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }

            result = buff as byte[];

            return CyErrorCode.OK;
        }

        /// <summary>
        /// Follows the SendSwdPacket pattern for SPI, and passes the mode byte through unchanged.
        /// </summary>
        public override CyErrorCode SendSpiPacket(byte mode, byte[] data, out byte[] result)
        {
            result = null;
            if (GetProtocol() != CyTransferProtocol.SPI)
            {
                return new CyErrorCode("Selected protocol isn't SPI");
            }

            Object buff;
            string strError;

            var status = ppCom.SPI_DataTransfer(mode, data, out buff, out strError);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }

            result = buff as byte[];

            return CyErrorCode.OK;
        }

        public override CyErrorCode PortAcquire(CyAcquireTarget mode)
        {
            var ret = CyErrorCode.OK;
            if (GetProtocol() == CyTransferProtocol.SWD)
            {
                string strError;
                // The acquire target is narrowed to a single byte and sent as a one-element array.
                var arg = new[] { (byte)mode};

                var status = ppCom.DAP_AcquireChip1(arg, out strError);

                if (!SUCCEEDED(status))
                {
                    ret = new CyErrorCode(strError);
                }
            }
            else
            {
                ret = new CyErrorCode("Device can be acquired in SWD mode only.");
            }

            return ret;
        }

        /// <summary>
        /// Removes POWER from the caller's dictionary before the base sees the rest, so the caller
        /// loses that entry. The stored value takes effect only at the next Apply_I2C.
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
