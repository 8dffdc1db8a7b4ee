/*
 * Port class for the device type "Bridge", which supports I2C only. The static portType pairs that
 * name with the controls of a Settings_CY3240 form. GetControls hands those controls to the base
 * class, which picks the one matching a protocol and passes its XML to Apply_I2C. Apply_I2C
 * selects the I2C interface on the COM object and then sets bus speed and power, stopping at the
 * first failing step. GetPortStatus reports the device's power, the frequency held by the control
 * of the protocol last applied, and that protocol.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using PP_Accessor;
using PP_COM_Wrapper;

namespace PP_PC_Wrapper
{ 
    internal class CyPort_CY3240 : CyPort_COM
    {
        // Port type object
        private static readonly Settings_CY3240 form = new Settings_CY3240();
        /// <summary>
        /// "Bridge" must match the case in CyPort.OpenPort that builds this class. GetPortType
        /// returns it, and SetParameter compares it with each control's ID.
        /// </summary>
        public static readonly CyPortType portType = new CyPortType("Bridge", CyTransferProtocol.I2C, form.GetAllControls());

        // Gets settings for requested port type
        protected override List<IControlAdapter> GetControls()
        {
            return portType.CONTROLS;
        }

        protected override CyErrorCode Apply_I2C(XmlDocument xmlSettings)
        {
            CyErrorCode error;

            // Select protocol
            int hr;
            string msg;
            hr = this.ppCom.SetProtocol(enumInterfaces.INTERFACE_IC, out msg);
            if (!SUCCEEDED(hr)) return new CyErrorCode(msg);

            string val = "";

            // Settings: speed
            error = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out val);
            if (error.IsNotOk) return error;
            // Parsed as hexadecimal without a prefix, so "64" becomes 100 before the cast. Text
            // that is not hex makes Int32.Parse throw.
            enumI2Cspeed speed_new = (enumI2Cspeed)Int32.Parse(val, NumberStyles.AllowHexSpecifier);

            hr = ppCom.I2C_SetSpeed(speed_new, out msg);
            if (!SUCCEEDED(hr)) return new CyErrorCode(msg);

            // Settings: voltage
            error = xmlParsers.GetHwValue(xmlSettings, "POWER", out val);
            if (error.IsNotOk) return error;

            // The literal "Ext" switches the port's power off. Any other value is sent as the
            // voltage, which is set before power is switched on.
            if (val == "Ext")
            {
                // Power OFF
                hr = ppCom.PowerOff(out msg);
            }
            else
            {
                // Set voltage before switch on power
                hr = ppCom.SetPowerVoltage(val, out msg);

                // Swith on power
                hr = ppCom.PowerOn(out msg);
            }
            if (!SUCCEEDED(hr)) return new CyErrorCode(msg);

            // All done
            return error;
        }

        #region IPort_v1 implementation

        // Implements IPort_v1 interface
        public override string GetPortType()
        {
            return portType.TYPE;
        }

        // Implements IPort_v1 interface
        public override CyErrorCode EnumerateDevices(out string[] devices)
        {
            devices = new string[0];
            CyTransferProtocol protocol = this.GetProtocol();

            // Get device list
            if (protocol == CyTransferProtocol.I2C)
            {
                // Only I2C enumeration exists here; for any other protocol devices stays an empty
                // array.
                return EnumerateI2CDevices(out devices);
            }

            return new CyErrorCode("Can't enumerate devices for '" + GetProtocol().ToString() + "' protocol");
        }

        // Implements IPort_v1 interface
        public override CyErrorCode GetPortStatus(out Dictionary<string, object> portStats)
        {
            CyErrorCode error = CyErrorCode.OK;
            CyTransferProtocol protocol = this.GetProtocol();

            portStats = null;
            string msg = "";
            portStats = null;

            // Get power first - it is a lookup value
            int hr, power, freq, rev;
            // Power is read before the dictionary is created, so a COM failure returns with
            // portStats still null.
            hr = ppCom.GetPower1(out power, out rev, out msg);
            if (!SUCCEEDED(hr)) return new CyErrorCode(hr, msg);

            portStats = new Dictionary<string, object>();
            portStats.Add("POWER", power);

            // Search appropriate control item according to given port type and protocol
            string tcrnrStr;
            CyTransferProtocol tProtocol;
            XmlDocument xmlSettings = null;
            foreach (IControlAdapter control in GetControls())
            {
                control.GetID(out tcrnrStr, out tProtocol);
                if (tProtocol == protocol)
                {
                    xmlSettings = control.GetData();
                    break;
                }
            }
            if (null == xmlSettings)
                return new CyErrorCode("Can't get status, since '" + GetProtocol().ToString() + "' protocol not found.");

            // Assign update interval value
            string val = "0";
            // Convert.ToInt32 below reads this value as decimal, unlike the hexadecimal HW value
            // parsed in Apply_I2C.
            error = xmlParsers.GetPhValue(xmlSettings, "FREQUENCY", out val);
            if (error.IsNotOk) return error;

            int level = Convert.ToInt32(val);
            portStats.Add("FREQUENCY", level);

            // Add current protocol as well
            portStats.Add("PROTOCOL", GetProtocol());

            // error is OK at this point, since any failure has already returned.
            return error;
        }

        #endregion
    }
}
