/*
 * Configures a "KitProg3_Bridge" adapter for I2C or SPI on top of CyPortBaseBridge. Both Apply
 * methods send the protocol and the hex-coded bus settings from the XML document, then call
 * ApplyPower, which issues only the voltage and power calls that GetPowerCapabilities allows.
 * Apply_SPI passes an empty voltage, so only the power state can change, while Apply_I2C passes
 * VOLTAGE. InitializePort runs the base initialization and then refreshes the shared controls
 * form's SPI frequency list from LSpiFrequencyList.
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
    /// Port class for the adapter type "KitProg3_Bridge". Its PortType and controls form are static
    /// and shared by all instances.
    /// </summary>
    class CyPortBaseKitProg3Bridge : CyPortBaseBridge
    {
        private static readonly ControlsKitProg3Bridge ControlsForm = new ControlsKitProg3Bridge();
        /// <summary>
        /// ControlsForm must stay declared first because static initializers run in textual order.
        /// </summary>
        public static CyPortType PortType = new CyPortType("KitProg3_Bridge", CyTransferProtocol.I2C | CyTransferProtocol.SPI, ControlsForm.GetAllControls());

        protected override List<IControlAdapter> GetControls()
        {
            return PortType.CONTROLS;
        }

        /// <summary>
        /// Sends the SPI protocol, then FREQUENCY, SHIFT_DIR and MODE, all parsed as hex, in one
        /// SPI_ConfigureBus call, then the POWER state.
        /// </summary>
        protected override CyErrorCode Apply_SPI(XmlDocument xmlSettings)
        {
            string strError;
            Int32 status = ppCom.SetProtocol(enumInterfaces.SPI_MODE, out strError);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }

            String uiFirstValue;
            var error = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out uiFirstValue);

            if (error.IsNotOk)
            {
                return error;
            }

            // A hex parse with no "0x" prefix: "F4240" gives 1000000. Text that is not hex throws
            // FormatException.
            var freq = Int32.Parse(uiFirstValue, System.Globalization.NumberStyles.AllowHexSpecifier);

            error = xmlParsers.GetHwValue(xmlSettings, "SHIFT_DIR", out uiFirstValue);

            if (error.IsNotOk)
            {
                return error;
            }

            var byteOrder = Int32.Parse(uiFirstValue, System.Globalization.NumberStyles.AllowHexSpecifier);

            error = xmlParsers.GetHwValue(xmlSettings, "MODE", out uiFirstValue);

            if (error.IsNotOk)
            {
                return error;
            }

            var mode = enumSpiMode.MODE0;
            // MODE selects the enumSpiMode member by number, so "1" gives the member whose value
            // is 1.
            mode = (enumSpiMode)Int32.Parse(uiFirstValue, System.Globalization.NumberStyles.AllowHexSpecifier);

            status = ppCom.SPI_ConfigureBus((enumSpiBitOrder)byteOrder, mode, freq, null, out strError);

            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }
            String uiValue;
            // Apply new power settings.
            error = xmlParsers.GetHwValue(xmlSettings, "POWER", out uiValue);

            if (error.IsNotOk)
            {
                return error;
            }
            // string.Empty turns off the voltage capability inside ApplyPower, so this path never
            // calls SetPowerVoltage.
            status = ApplyPower(uiValue, string.Empty, out strError);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }

            return error;
        }


        /// <summary>
        /// Sends the I2C protocol and speed, then reads VOLTAGE and POWER before passing both to
        /// ApplyPower.
        /// </summary>
        protected override CyErrorCode Apply_I2C(XmlDocument xmlSettings)
        {
            String uiFirstValue;
            string strError;
            Int32 status = ppCom.SetProtocol(enumInterfaces.I2C_MODE, out strError);

            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }

            var error = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out uiFirstValue);
            if (error.IsNotOk)
            {
                return error;
            }

            // "64" gives 100 before the cast to enumI2Cspeed.
            var freq = (enumI2Cspeed)Int32.Parse(uiFirstValue, System.Globalization.NumberStyles.AllowHexSpecifier);

            status = ppCom.I2C_SetSpeed(freq, out strError);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }
            String uiValue;
            error = xmlParsers.GetHwValue(xmlSettings, "VOLTAGE", out uiValue);
            if (error.IsNotOk)
            {
                return error;
            }

            error = xmlParsers.GetHwValue(xmlSettings, "POWER", out uiFirstValue);

            if (error.IsNotOk)
            {
                return error;
            }

            // A -1 result here means the capability query failed, and strError holds that query's
            // text.
            status = ApplyPower(uiFirstValue, uiValue, out strError);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }

            return error;
        }
        /// <summary>
        /// Returns -1 if the capability query fails. A capability counts only when its string is
        /// non-empty. "Ext" with power capability calls PowerOff, and "Ext" without it does nothing
        /// and returns 0. Any other value sets the voltage if allowed, then powers on if allowed.
        /// </summary>
        int ApplyPower(string power, string voltage, out string strError)
        {
            int status = 0;
            bool powerCap, voltageCap;
            if (!SUCCEEDED(GetPowerCapabilities(out powerCap, out voltageCap, out strError)))
            {
                return -1;
            }
            voltageCap = voltageCap && string.IsNullOrEmpty(voltage) == false;
            powerCap = powerCap && string.IsNullOrEmpty(power) == false;
            // Apply new power settings.

            // First, disable external power. Then set internal voltage value and finally
            // Enable internal power. Otherwise the device (PSoC 3/5) can be powered up in
            // externally powered mode while internal power sources are set (i.e. the device
            // will be powered from the provided voltage source, while GUI shows that it
            // is based on internal source).
            if (power == "Ext" && powerCap != false)
            {
                status = ppCom.PowerOff(out strError);
            }
            else if (power != "Ext")
            {
                if (voltageCap)
                {
                    // This call's status is discarded, so only PowerOn decides the result.
                    ppCom.SetPowerVoltage(voltage, out strError);
                }
                if (powerCap)
                {
                    status = ppCom.PowerOn(out strError);
                    // A failed PowerOn becomes 0 when IsPowered reports power is already present.
                    if (!SUCCEEDED(status) && IsPowered())
                    {
                        status = 0;
                    }
                }
            }
            return status;
        }
        protected override CyErrorCode InitializePort(string portName)
        {
            CyErrorCode initializeError = base.InitializePort(portName);
            // This runs even when base initialization returned an error. Because the form is
            // static, the refreshed SPI list is seen by every instance of this port type.
            ControlsForm.UpdateSpiFrequencies(LSpiFrequencyList);
            return initializeError;
        }
       
        public override string GetPortType()
        {
            return PortType.TYPE;
        }
    }
}
