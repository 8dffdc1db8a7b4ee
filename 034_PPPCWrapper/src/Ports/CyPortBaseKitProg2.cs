/*
 * Configures a "KitProg2" adapter for I2C, SPI or SWD through the inherited ppCom object, taking
 * power from the XML settings of each protocol rather than from stored state. Apply_SWD and
 * Apply_I2C read VOLTAGE and pass it to SetPowerVoltage before reading POWER, while Apply_SPI
 * reads only POWER. Each Apply method returns at the first failed parse or adapter call, and steps
 * already sent stay in effect. GetPortStatus combines the measured power with the frequency of the
 * control matching the current protocol. Enumeration, packet forwarding and acquisition first
 * check that the required protocol is selected.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using System.Xml;
using PP_Accessor;
using PP_COM_Wrapper;
using PP_PC_Wrapper.Controls;

namespace PP_PC_Wrapper.Ports
{
    /// <summary>
    /// Port class for the adapter type "KitProg2". Its PortType and controls form are static and
    /// shared by all instances.
    /// </summary>
    class CyPortBaseKitProg2 : CyPortBaseCOM
    {
        private static readonly ControlsKitProg2 ControlsForm = new ControlsKitProg2();
        /// <summary>
        /// Static initializers run in textual order, so ControlsForm must stay declared above
        /// PortType.
        /// </summary>
        public static CyPortType PortType = new CyPortType("KitProg2", CyTransferProtocol.I2C | CyTransferProtocol.SPI | CyTransferProtocol.SWD, ControlsForm.GetAllControls());

        protected override List<IControlAdapter> GetControls()
        {
            return PortType.CONTROLS;
        }

        /// <summary>
        /// Sends four values in order: the SWD protocol, the ACQUIRE_MODE string, the VOLTAGE
        /// string, then the POWER state. The voltage is sent before power is switched.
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

            error = xmlParsers.GetHwValue(xmlSettings, "VOLTAGE", out uiValue);
            if (error.IsNotOk)
            {
                return error;
            }

            // The VOLTAGE text is passed unparsed, and this call's status is not examined, so only
            // the later POWER step can fail the method from here on.
            ppCom.SetPowerVoltage(uiValue, out strError);

            error = xmlParsers.GetHwValue(xmlSettings, "POWER", out uiValue);

            if (error.IsNotOk)
            {
                return error;
            }

            // The exact string "Ext" calls PowerOff, and any other value calls PowerOn at the
            // voltage sent above.
            status = (uiValue == "Ext") ? ppCom.PowerOff(out strError) : ppCom.PowerOn(out strError);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }

            return error;
        }

        /// <summary>
        /// Sends the I2C protocol and the speed from FREQUENCY, then VOLTAGE and POWER in the same
        /// order as Apply_SWD.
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

            // Hex parse with no "0x" prefix: "64" gives 100 before the cast to enumI2Cspeed. Text
            // that is not hex throws FormatException.
            var freq = (enumI2Cspeed)Int32.Parse(uiValue, System.Globalization.NumberStyles.AllowHexSpecifier);

            status = ppCom.I2C_SetSpeed(freq, out strError);

            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }

            error = xmlParsers.GetHwValue(xmlSettings, "VOLTAGE", out uiValue);

            if (error.IsNotOk)
            {
                return error;
            }

            // As in Apply_SWD, the voltage text goes out unparsed and its status is not examined.
            ppCom.SetPowerVoltage(uiValue, out strError);
            // Apply new power settings.
            error = xmlParsers.GetHwValue(xmlSettings, "POWER", out uiValue);

            if (error.IsNotOk)
            {
                return error;
            }

            status = (uiValue == "Ext") ? ppCom.PowerOff(out strError) : ppCom.PowerOn(out strError);

            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }

            return error;
        }

        /// <summary>
        /// Reads FREQUENCY, SHIFT_DIR and MODE as hex and sends them in one SPI_ConfigureBus call.
        /// No VOLTAGE is read here, so only the on/off state changes.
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

            // "F4240" gives 1000000, which is passed as the bus frequency integer.
            var freq = Int32.Parse(uiValue, System.Globalization.NumberStyles.AllowHexSpecifier);

            error = xmlParsers.GetHwValue(xmlSettings, "SHIFT_DIR", out uiValue);

            if (error.IsNotOk)
            {
                return error;
            }

            // This number is cast to enumSpiBitOrder in the configure call.
            var byteOrder = Int32.Parse(uiValue, System.Globalization.NumberStyles.AllowHexSpecifier);

            error = xmlParsers.GetHwValue(xmlSettings, "MODE", out uiValue);

            if (error.IsNotOk)
            {
                return error;
            }

            var mode = enumSpiMode.MODE0;
            // MODE selects the enumSpiMode member by number, so "2" gives the member whose value
            // is 2.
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

            status = (uiValue == "Ext") ? ppCom.PowerOff(out strError) : ppCom.PowerOn(out strError);

            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }

            return error;
        }

        /// <summary>
        /// portStats stays null if the power read fails. If the protocol's control or frequency
        /// cannot be found, it holds only POWER and VOLTAGE_ADC.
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
                // Only this failure carries the numeric status alongside the text.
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

            // The first control whose protocol equals the current one supplies the settings
            // document.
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
            // I2C and SPI read the control's frequency, SWD uses a fixed 2000000, and other
            // protocols report 0.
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
            
            // This parses decimal, and a non-numeric value throws FormatException.
            int frequency = Convert.ToInt32(freq);
            portStats.Add("FREQUENCY", frequency);            
            portStats.Add("PROTOCOL", GetProtocol());
            return ret;
        }


        public override string GetPortType()
        {
            return PortType.TYPE;
        }

        /// <summary>
        /// devices is assigned first so the out parameter is set on every path. SPI is an
        /// advertised protocol but falls to the error case here.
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
        /// result stays null on any error, and on success it is null if the adapter's buffer is not
        /// a byte[].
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
        /// Same pattern as SendSwdPacket, guarded on SPI, with the mode byte passed through
        /// unchanged.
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
                // The acquire target is narrowed to one byte and sent as a one-element array.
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
    }
}
