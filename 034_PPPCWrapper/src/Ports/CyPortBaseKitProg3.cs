/*
 * Configures a "KitProg3" adapter, which advertises SWD only. Apply_SWD selects SWD, sets the
 * acquire mode, then reads VOLTAGE and POWER and hands both to ApplyPower. ApplyPower asks
 * GetPowerCapabilities what the adapter supports and issues only the voltage or power calls it
 * allows. GetPortStatus, enumeration, SWD packet forwarding and acquisition follow the
 * protocol-checked pattern used by the other port classes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PP_Accessor;
using PP_COM_Wrapper;
using PP_PC_Wrapper.Controls;

namespace PP_PC_Wrapper.Ports
{
    /// <summary>
    /// Port class for the adapter type "KitProg3". Its PortType and controls form are static and
    /// shared.
    /// </summary>
    class CyPortBaseKitProg3 : CyPortBaseCOM
    {
        private static readonly ControlsKitProg3 ControlsForm = new ControlsKitProg3();
        /// <summary>
        /// ControlsForm must stay declared above this line because static initializers run in
        /// textual order.
        /// </summary>
        public static CyPortType PortType = new CyPortType("KitProg3", CyTransferProtocol.SWD, ControlsForm.GetAllControls());

        protected override List<IControlAdapter> GetControls()
        {
            return PortType.CONTROLS;
        }

        protected override CyErrorCode Apply_SWD(XmlDocument xmlSettings)
        {
            string strError;
            Int32 status = ppCom.SetProtocol(enumInterfaces.SINGLE_WIRE_DEBUG_MODE, out strError);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }
            String uiValue, uiSecondValue;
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

            // VOLTAGE and POWER are both read before anything is sent, so a missing POWER entry
            // returns an error without sending the voltage.
            error = xmlParsers.GetHwValue(xmlSettings, "VOLTAGE", out uiValue);
            if (error.IsNotOk)
            {
                return error;
            }

            error = xmlParsers.GetHwValue(xmlSettings, "POWER", out uiSecondValue);

            if (error.IsNotOk)
            {
                return error;
            }

            // Both strings go to ApplyPower unparsed. A -1 from ApplyPower also ends here,
            // carrying the capability query's error text.
            status = ApplyPower(uiSecondValue, uiValue, out strError);
            if (!SUCCEEDED(status))
            {
                return new CyErrorCode(strError);
            }
            return error;
        }

        /// <summary>
        /// Returns -1 if the capability query fails. Otherwise a capability counts only when its
        /// string is non-empty. With power "Ext" and power capability, it calls PowerOff; with
        /// "Ext" but no capability, nothing is called and 0 is returned. With any other value it
        /// sets the voltage if allowed, then powers on if allowed. An empty POWER therefore can
        /// still set the voltage but never switches power.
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
                    // This call's status is not kept, so the result depends only on the PowerOn
                    // step.
                    ppCom.SetPowerVoltage(voltage, out strError);
                }
                if (powerCap)
                {
                    status = ppCom.PowerOn(out strError);
                    // A failed PowerOn is reported as 0, the same value returned when no call is
                    // made, if IsPowered reports the target already has power.
                    if (!SUCCEEDED(status) && IsPowered())
                    {
                        status = 0;
                    }
                }
            }
            return status;
        }

        /// <summary>
        /// portStats stays null if the power read fails, and holds only POWER and VOLTAGE_ADC if
        /// the control or frequency lookup fails.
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
                // SWD reports a fixed 2000000. I2C and SPI would read the control's value, and
                // other protocols report 0.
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
        /// devices is assigned first so the out parameter is set on every path.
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
        /// result stays null on any error, and on success it is null if the buffer is not a byte[].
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

        public override CyErrorCode PortAcquire(CyAcquireTarget mode)
        {
            var ret = CyErrorCode.OK;
            if (GetProtocol() == CyTransferProtocol.SWD)
            {
                string strError;
                // The acquire target is narrowed to one byte and sent as a one-element array.
                var arg = new[] { (byte)mode };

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
