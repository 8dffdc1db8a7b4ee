/*
 * Connects a port named "TrueTouchBridge" to the shared CyPort_COM base for SWD, I2C and SPI. Each
 * Apply_ method selects an interface on ppCom, applies hardware values read from a settings
 * XmlDocument, and sets power, returning at the first failing step. The packet, enumerate and
 * acquire methods accept work only when GetProtocol matches, then forward to ppCom or to base
 * helpers. GetPortStatus combines the power readings from ppCom with the frequency stored in the
 * settings control for the active protocol. A single static form supplies the control list that
 * every instance shares.
 */
using System;
using System.Collections.Generic;
using PP_Accessor;
using PP_COM_Wrapper;
using System.Xml;

namespace PP_PC_Wrapper
{
    class CyPort_TTBridge : CyPort_COM
    {
        /// <summary>
        /// form must be initialized before portType, because static initializers run in textual
        /// order and portType calls form.GetAllControls().
        /// </summary>
        private static Settings_TTBridge form = new Settings_TTBridge();
        /// <summary>
        /// The port name is what GetPortType reports. The mask is a bitwise OR of accepted
        /// protocols. The controls hold the XML used by GetPortStatus.
        /// </summary>
        public static CyPortType portType = new CyPortType(
                                                "TrueTouchBridge",
                                                CyTransferProtocol.VT_I2C | CyTransferProtocol.VT_SWD | CyTransferProtocol.VT_SPI | (CyTransferProtocol)16,
                                                         form.GetAllControls());

        public CyPort_TTBridge() : base() { }

        /// <summary>
        /// All instances return the same list through the static portType.
        /// </summary>
        protected override List<IControlAdapter> GetControls()
        {
            return portType.CONTROLS;
        }

        /// <summary>
        /// The order is SWD selection, acquire mode, then power. A failure stops the sequence
        /// without reverting earlier ppCom calls.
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
            // Only the exact, case-sensitive "Ext" powers off. Anything else powers on.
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
        /// I2C runs select, speed, power, then connector pins. The pins step is reached only if
        /// power succeeded.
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
            // The hex text is cast directly to enumI2Cspeed, so "10" gives 16. Non-hex text throws
            // FormatException out of the method rather than producing a CyErrorCode.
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
            // PINS is parsed as hex too, so "3" gives 3, and is passed as the connector type.
            int protConnType = Int32.Parse(pins, System.Globalization.NumberStyles.AllowHexSpecifier);
            status = ppCom.SetProtocolConnector(protConnType, out errorMessage);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(errorMessage);
            }

            return error;
        }

        /// <summary>
        /// Frequency, bit order and mode are all parsed before the single SPI_ConfigureBus call.
        /// Power follows once the bus is configured.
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
            // mode holds SHIFT_DIR first and is then reused for MODE, after the first value has
            // been cast.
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
        /// portStats is null if GetPower1 fails. Later failures still hand back the two power
        /// entries.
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

            // The first control reporting the current protocol supplies the XML. Its id is not
            // compared.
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
            // SWD has no stored frequency and reports 2000000. Protocols other than I2C, SPI and
            // SWD report 0.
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

            // The text is parsed as decimal here, unlike the hex values in the Apply_ methods.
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
        /// The empty array keeps the out parameter assigned when the default branch reports that
        /// SPI or another protocol can't be enumerated.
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
        /// result is null unless SWD is active and the call succeeds. The as cast gives null for a
        /// non-byte-array result.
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
        /// Acquiring is allowed only over SWD. The target is sent as a single byte, so 2 becomes {
        /// 0x02 }, keeping only the low 8 bits.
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
