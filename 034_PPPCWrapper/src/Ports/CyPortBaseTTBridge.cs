/*
 * Drives a bridge device through the COM wrapper `ppCom`, which can run SWD, I2C or SPI. A static
 * port type collects the controls from the controls form, and every instance shares those
 * controls. Each Apply_ method reads values from the XML settings and pushes them to the device in
 * a fixed order. The protocol is set first, then its own parameters, then power, and for I2C the
 * connector pins last. The public commands check the protocol selected by GetProtocol before they
 * send packets, acquire or enumerate, and every step stops at the first failing call.
 */
using System.Xml;
using System.Windows.Forms;
using PP_Accessor;
using PP_PC_Wrapper.Controls;
using System.Globalization;
using System;
using System.Collections.Generic;

namespace PP_PC_Wrapper.Ports
{
    internal class CyPortBaseTTBridge : CyPortBaseCOM
    {
        #region INITIALIZATION
        /// <summary>
        /// This field must be declared above PortType, because static initializers run in textual
        /// order. PortType reads ControlsForm.GetAllControls(), which would fail on a null field if
        /// the order were swapped.
        /// </summary>
        private static readonly ControlsTTBridge ControlsForm = new ControlsTTBridge();
        public static CyPortType PortType = new CyPortType("TrueTouchBridge", CyTransferProtocol.TT_BRIDGE, ControlsForm.GetAllControls());
        /// <summary>
        /// Returns the static list held by PortType, so every instance of this port sees the same
        /// control objects.
        /// </summary>
        protected override List<IControlAdapter> GetControls()
        {
            return PortType.CONTROLS;
        }
        #endregion
        #region PRIVATE HW PARSERS
        /// <summary>
        /// Parser for HW Control
        /// </summary>
        /// <param name="xmlSettings"></param>
        /// <returns></returns>
        protected override CyErrorCode Apply_SWD(XmlDocument xmlSettings)
        {
            string extendedError;

            // set protocol
            int status = ppCom.SetProtocol(PP_COM_Wrapper.enumInterfaces.SWD, out extendedError);
            // Returns on the first failure. Steps already done stay applied, for example the
            // protocol is set but power is left as it was.
            if (!SUCCEEDED(status))
                return new CyErrorCode(extendedError);

            // set acquire mode
            string acquireMode;
            CyErrorCode error = xmlParsers.GetHwValue(xmlSettings, "ACQUIRE_MODE", out acquireMode);
            if (error.IsNotOk)
                return error;
            status = ppCom.SetAcquireMode(acquireMode, out extendedError);
            if (!SUCCEEDED(status))
                return new CyErrorCode(extendedError);

            // apply power
            string powerSource;
            error = xmlParsers.GetHwValue(xmlSettings, "POWER", out powerSource);
            if (error.IsNotOk)
                return error;
            // Only the exact, case-sensitive string "Ext" turns the bridge's own supply off. Any
            // other value, including an unexpected one, turns it on.
            status = (powerSource == "Ext") ? ppCom.PowerOff(out extendedError) : ppCom.PowerOn(out extendedError);

            if (!SUCCEEDED(status))
                return new CyErrorCode(extendedError);

            // At this point `error` holds the OK result of the last GetHwValue call, so returning
            // it reports success.
            return error;
        }


        /// <summary>
        /// Parser for HW Control
        /// </summary>
        /// <param name="xmlSettings"></param>
        /// <returns></returns>
        protected override CyErrorCode Apply_I2C(XmlDocument xmlSettings)
        {
            string extendedError;

            // set protocol
            int status = ppCom.SetProtocol(PP_COM_Wrapper.enumInterfaces.I2C, out extendedError);
            if (!SUCCEEDED(status))
                return new CyErrorCode(extendedError);

            // set frequency
            string frequency;
            CyErrorCode error = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out frequency);
            if (error.IsNotOk)
                return error;
            // The value is parsed as hexadecimal: "64" gives 100, which is then cast to the speed
            // enum. Text that is not hex throws a FormatException here instead of returning a
            // CyErrorCode.
            PP_COM_Wrapper.enumI2Cspeed i2cFrequency = (PP_COM_Wrapper.enumI2Cspeed)Int32.Parse(frequency, NumberStyles.AllowHexSpecifier);
            status = ppCom.I2C_SetSpeed(i2cFrequency, out extendedError);
            if (!SUCCEEDED(status))
                return new CyErrorCode(extendedError);

            // apply power
            string powerSource;
            error = xmlParsers.GetHwValue(xmlSettings, "POWER", out powerSource);
            if (error.IsNotOk)
                return error;
            status = (powerSource == "Ext") ? ppCom.PowerOff(out extendedError) : ppCom.PowerOn(out extendedError);

            if (!SUCCEEDED(status))
                return new CyErrorCode(extendedError);

            // set bridge pins
            string pins;
            // The pins are applied only after power, so an early failure leaves the connector
            // unchanged.
            error = xmlParsers.GetHwValue(xmlSettings, "PINS", out pins);
            if (error.IsNotOk)
                return error;
            // Also parsed as hex, so "1F" gives 31 before it is passed to SetProtocolConnector.
            int bridgePins = Int32.Parse(pins, NumberStyles.AllowHexSpecifier);
            status = ppCom.SetProtocolConnector(bridgePins, out extendedError);
            if (!SUCCEEDED(status))
                return new CyErrorCode(extendedError);

            return error;
        }

        /// <summary>
        /// Parser for SPI Bridge Control
        /// </summary>
        /// <param name="xmlSettings"></param>
        /// <returns></returns>
        protected override CyErrorCode Apply_SPI(XmlDocument xmlSettings)
        {
            string extendedError;

            // set protocol
            int status = ppCom.SetProtocol(PP_COM_Wrapper.enumInterfaces.SPI, out extendedError);
            if (!SUCCEEDED(status))
                return new CyErrorCode(extendedError);

            // set frequency
            string frequency;
            CyErrorCode error = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out frequency);
            if (error.IsNotOk)
                return error;
            // The frequency is read as hex, so "F4240" gives 1000000. It is not sent yet, because
            // the bus takes every setting in one call.
            int spiFrequency = Int32.Parse(frequency, NumberStyles.AllowHexSpecifier);

            // set bit order
            string shiftDirection;
            error = xmlParsers.GetHwValue(xmlSettings, "SHIFT_DIR", out shiftDirection);
            if (error.IsNotOk)
                return error;
            PP_COM_Wrapper.enumSpiBitOrder spiShiftDirection = (PP_COM_Wrapper.enumSpiBitOrder)Int32.Parse(shiftDirection, NumberStyles.AllowHexSpecifier);

            // set mode
            string moduleMode;
            error = xmlParsers.GetHwValue(xmlSettings, "MODE", out moduleMode);
            if (error.IsNotOk)
                return error;
            PP_COM_Wrapper.enumSpiMode spiMode = (PP_COM_Wrapper.enumSpiMode)Int32.Parse(moduleMode, NumberStyles.AllowHexSpecifier);

            // Bit order, mode and frequency are gathered first and sent together in a single
            // SPI_ConfigureBus call. The fourth argument is passed as null.
            status = ppCom.SPI_ConfigureBus(spiShiftDirection, spiMode, spiFrequency, null, out extendedError);
            if (!SUCCEEDED(status))
                return new CyErrorCode(extendedError);

            // apply power
            string powerSource;
            error = xmlParsers.GetHwValue(xmlSettings, "POWER", out powerSource);
            if (error.IsNotOk)
                return error;
            status = (powerSource == "Ext") ? ppCom.PowerOff(out extendedError) : ppCom.PowerOn(out extendedError);

            if (!SUCCEEDED(status))
                return new CyErrorCode(extendedError);

            return error;
        }

        #endregion


        #region PUBLIC COMMANDS
        public override CyErrorCode GetPortStatus(out Dictionary<string, object> portStats)
        {
            CyErrorCode error = CyErrorCode.OK;

            CyTransferProtocol protocol = GetProtocol();
            portStats = null;

            int value, adc;
            string extendedError;
            // Unlike the Apply_ methods, this error keeps the numeric status as well as the
            // extended text.
            int status = ppCom.GetPower1(out value, out adc, out extendedError);
            if (!SUCCEEDED(status))
                return new CyErrorCode(status, extendedError);

            portStats = new Dictionary<string, object>
            {
                {"POWER", value},
                {"VOLTAGE_ADC", adc}
            };

            string hwId;
            CyTransferProtocol hwProtocol;
            XmlDocument controlData = null;
            // Takes the first control whose protocol matches the current one. Its XML data is
            // where the frequency is read from.
            foreach (var control in GetControls())
            {
                control.GetID(out hwId, out hwProtocol);
                if (hwProtocol == protocol)
                {
                    controlData = control.GetData();
                    break;
                }
            }
            if (controlData == null)
                return new CyErrorCode("Can't get status, since '" + GetProtocol() + "' protocol not found.");

            string frequency = "0";
            // Only I2C and SPI read FREQUENCY, using GetPhValue on the control data. SWD reports a
            // fixed 2000000, and any other protocol keeps "0".
            if (protocol == CyTransferProtocol.I2C || protocol == CyTransferProtocol.SPI)
            {
                error = xmlParsers.GetPhValue(controlData, "FREQUENCY", out frequency);
                if (error.IsNotOk)
                    return error;
            }
            else if (protocol == CyTransferProtocol.SWD)
                frequency = "2000000";

            // This parses the text as decimal, unlike the hex parsing in the Apply_ methods, so
            // "400000" gives 400000.
            int frequencyInt = Convert.ToInt32(frequency);
            portStats.Add("FREQUENCY", frequencyInt);
            // The PROTOCOL entry holds the enum value itself, not its string form.
            portStats.Add("PROTOCOL", GetProtocol());

            return error;
        }
        #endregion
        /// <summary>
        /// Returns the type name from PortType, "TrueTouchBridge".
        /// </summary>
        public override string GetPortType()
        {
            return PortType.TYPE;
        }

        public override CyErrorCode EnumerateDevices(out string[] devices)
        {
            // The empty array means the out parameter is already assigned when the default branch
            // returns an error.
            devices = new string[0];

            CyTransferProtocol protocol = GetProtocol();
            // Only I2C and SWD can enumerate. SPI and every other protocol fall through to the
            // error.
            switch (protocol)
            {
                case CyTransferProtocol.I2C:
                    return EnumerateI2CDevices(out devices);

                case CyTransferProtocol.SWD:
                    return EnumerateSWDDevices(out devices);

                default:
                    return new CyErrorCode("Can't enumerate devices for '" + GetProtocol() + "' protocol");
            }
        }

        public override CyErrorCode SendSwdPacket(byte[] data, out byte[] result)
        {
            result = null;
            // The protocol must already be SWD, otherwise nothing is sent and `result` stays null.
            if (GetProtocol() != CyTransferProtocol.SWD)
            {
                return new CyErrorCode("Selected protocol isn't SWD");
            }

            object bufrd;
            string extendedError;
            int status = ppCom.SWD_SendPacket(data, out bufrd, out extendedError);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(extendedError);
            }

            // If the wrapper returns something other than a byte array, `result` is null while the
            // call still reports OK.
            result = bufrd as byte[];

            return CyErrorCode.OK;
        }

        /// <summary>
        /// `mode` is passed through unchanged to SPI_DataTransfer, once the SPI protocol check
        /// succeeds.
        /// </summary>
        public override CyErrorCode SendSpiPacket(byte mode, byte[] data, out byte[] result)
        {
            result = null;
            if (GetProtocol() != CyTransferProtocol.SPI)
            {
                return new CyErrorCode("Selected protocol isn't SPI");
            }

            object bufrd;
            string extendedError;
            int status = ppCom.SPI_DataTransfer(mode, data, out bufrd, out extendedError);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(extendedError);
            }

            // As in SendSwdPacket, a reply that is not a byte array leaves `result` null while the
            // call still returns OK.
            result = bufrd as byte[];
            return CyErrorCode.OK;
        }

        public override CyErrorCode PortAcquire(CyAcquireTarget mode)
        {
            CyErrorCode error = CyErrorCode.OK;

            if (GetProtocol() == CyTransferProtocol.SWD)
            {
                string extendedError;
                // The acquire target is cast to a single byte, which keeps only the low 8 bits of
                // the enum value.
                byte[] data = { (byte)mode };
                int status = ppCom.DAP_AcquireChip1(data, out extendedError);

                if (!SUCCEEDED(status))
                {
                    error = new CyErrorCode(extendedError);
                }
            }
            else
            {
                // Any protocol other than SWD gets this error without touching the device.
                error = new CyErrorCode("Device can be acquired in SWD mode only.");
            }

            return error;
        }
    }
}
