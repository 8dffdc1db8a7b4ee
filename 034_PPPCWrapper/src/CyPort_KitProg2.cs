/*
 * Adapts a KitProg2 probe to the CyPort_COM port model, with setup paths for SWD and I2C. Each
 * Apply method first selects the hardware interface in ppCom. It then reads named hardware values
 * from the settings XML through xmlParsers and applies them in a fixed order, with supply voltage
 * and power last. GetPortStatus combines a live power reading from ppCom with the frequency found
 * in the control for the current protocol. SWD packets, SPI transfers and SWD-only chip acquire
 * each check the current protocol before calling ppCom.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Collections.Generic;
using PP_Accessor;
using PP_COM_Wrapper;


namespace PP_PC_Wrapper
{
    class CyPort_KitProg2 : CyPort_COM
    {
        static Settings_KitProg2 form = new Settings_KitProg2();
        /// <summary>
        /// The advertised protocols are SWD and I2C combined with a bitwise OR into one value.
        /// </summary>
        public static CyPortType portType = new CyPortType("KitProg2", CyTransferProtocol.SWD | CyTransferProtocol.I2C, form.GetAllControls());

        public CyPort_KitProg2() { }

        protected override List<IControlAdapter> GetControls()
        {
            return portType.CONTROLS;
        }

        /// <summary>
        /// Steps run in order: interface, acquire mode, voltage, power. A missing XML value returns
        /// the parser's error and leaves the earlier steps already applied on the device.
        /// </summary>
        protected override CyErrorCode Apply_SWD(System.Xml.XmlDocument xmlSettings)
        {
            CyErrorCode err = CyErrorCode.OK;
            int res = (int)enumErrorCodes.OK;
            String s;

            // Select Hardware Interface
            res = ppCom.SetProtocol(enumInterfaces.ifSWD, out s);
            if (!SUCCEEDED(res))
                return new CyErrorCode(s);  

            // Set acquire mode
            String acquireModesStr = "";

            // acquireModesStr is reused to hold each setting in turn: acquire mode, then voltage,
            // then power.
            err = xmlParsers.GetHwValue(xmlSettings, "ACQUIRE_MODE", out acquireModesStr); if (err.IsNotOk) return err;
            res = ppCom.SetAcquireMode(acquireModesStr, out s);
            if (!SUCCEEDED(res))
                return new CyErrorCode(s);

            // Set Power Voltage
            err = xmlParsers.GetHwValue(xmlSettings, "VOLTAGE", out acquireModesStr); if (err.IsNotOk) return err;
            // The return value of SetPowerVoltage is discarded, so the check below covers only the
            // power switch.
            ppCom.SetPowerVoltage(acquireModesStr, out s);
            
            // Power on
            err = xmlParsers.GetHwValue(xmlSettings, "POWER", out acquireModesStr); if (err.IsNotOk) return err;
            // The comparison is exact and case-sensitive, so only "Ext" switches power off and
            // every other value, including "ext", turns it on.
            if (acquireModesStr == "Ext")
                res = ppCom.PowerOff(out s);
            else
                res = ppCom.PowerOn(out s);

            if (!SUCCEEDED(res))
                return new CyErrorCode(s);

            return err;
        }

        protected override CyErrorCode Apply_I2C(System.Xml.XmlDocument xmlSettings)
        {
            CyErrorCode err = CyErrorCode.OK;
            int res = (int)enumErrorCodes.OK;
            String s;

            // Select Hardware Interface
            res = ppCom.SetProtocol(enumInterfaces.ifI2C, out s);
            if (!SUCCEEDED(res))
                return new CyErrorCode(s);

            // Set Frequency
            String acquireModesStr = "";
            err = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out acquireModesStr); if (err.IsNotOk) return err;
            // The text is read as hex digits without a "0x" prefix. For example, "64" becomes 100
            // before the cast to enumI2Cspeed. A prefix or any non-hex text throws
            // FormatException, which is not caught here.
            enumI2Cspeed speed = (enumI2Cspeed)Int32.Parse(acquireModesStr, NumberStyles.AllowHexSpecifier);
            res = ppCom.I2C_SetSpeed(speed, out s);
            if (!SUCCEEDED(res))
                return new CyErrorCode(s);

            // Set Power Voltage
            err = xmlParsers.GetHwValue(xmlSettings, "VOLTAGE", out acquireModesStr); if (err.IsNotOk) return err;
            // res is overwritten by the power call before it is checked, so a voltage failure
            // alone does not stop this method.
            res = ppCom.SetPowerVoltage(acquireModesStr, out s);
            
            // Power on
            err = xmlParsers.GetHwValue(xmlSettings, "POWER", out acquireModesStr); if (err.IsNotOk) return err;
            if (acquireModesStr == "Ext")
                res = ppCom.PowerOff(out s);
            else
                res = ppCom.PowerOn(out s);

            if (!SUCCEEDED(res))
                return new CyErrorCode(s);

            return err;
        }


        /// <summary>
        /// Power is read first. If that read fails, portStats stays null and the error carries
        /// ppCom's numeric code. A later failure returns with the dictionary holding only POWER and
        /// VOLTAGE_ADC.
        /// </summary>
        public override CyErrorCode GetPortStatus(out Dictionary<String, object> portStats)
        {
            CyErrorCode err = CyErrorCode.OK;
            CyTransferProtocol portProtocol = this.GetProtocol();
            portStats = null;

            int res = (int)enumErrorCodes.OK;
            String ErrorMessage = "";
            // Power on
            int voltageADC;
            int isPowerOn;
            portStats = null;
            res = ppCom.GetPower1(out isPowerOn, out voltageADC, out ErrorMessage);
            if (!SUCCEEDED(res))
                return new CyErrorCode(res, ErrorMessage);

            // Add power info
            portStats = new Dictionary<String, object>();
            portStats.Add("POWER", isPowerOn);
            portStats.Add("VOLTAGE_ADC", voltageADC);

            // Get apply settings
            String controlName = "";
            CyTransferProtocol protocol;
            System.Xml.XmlDocument cntrl = null;
            // Takes the first control whose protocol matches the current one. Its XML data is what
            // the I2C or SPI frequency is read from below.
            foreach (IControlAdapter _control in GetControls())
            {
                _control.GetID(out controlName, out protocol);
                if (protocol == portProtocol)
                {
                    cntrl = _control.GetData();
                    break;
                }
            }
            if (cntrl == null)
                return new CyErrorCode("Can't get status, since '" + GetProtocol().ToString() + "' protocol not found.");

            // Protocol-specific params
            String frequencyStr = "0";
            // I2C and SPI take FREQUENCY from the control's data, SWD uses the fixed value
            // 2000000, and any other protocol uses 0. Convert.ToInt32 then parses decimal text and
            // throws on anything else.
            if (portProtocol == CyTransferProtocol.I2C || portProtocol == CyTransferProtocol.SPI)
            {
                err = xmlParsers.GetPhValue(cntrl, "FREQUENCY", out frequencyStr);
                if (err.IsNotOk)
                    return err;
            }
            else if (portProtocol == CyTransferProtocol.SWD)
            {
                frequencyStr = "2000000";
            }
            int frequency = System.Convert.ToInt32(frequencyStr);
            portStats.Add("FREQUENCY", frequency);
            portStats.Add("PROTOCOL", this.GetProtocol());

            return err;
        }

        public override string GetPortType()
        {
            return CyPort_KitProg2.portType.TYPE;
        }

        public override CyErrorCode EnumerateDevices(out String[] devices)
        {
            // Assigned first so an unsupported protocol leaves the caller with an empty array, not
            // null.
            devices = new String[0];
            CyTransferProtocol portProtocol = GetProtocol();
            switch (portProtocol)			 
            {
                // Only I2C and SWD can be enumerated, and each goes to its own enumeration
                // routine.
                case CyTransferProtocol.I2C: 			
                    return EnumerateI2CDevices(out devices);
                case CyTransferProtocol.SWD: 			
                    return EnumerateSWDDevices(out devices); 
                default:
                    return new CyErrorCode("Can't enumerate devices for '" + GetProtocol().ToString() + "' protocol");    
            }
        }

        public override CyErrorCode SendSwdPacket(byte[] data, out byte[] result)
        {
            result = null;

            if (this.GetProtocol() != CyTransferProtocol.SWD)
                return new CyErrorCode("Selected protocol isn't SWD");

            Object readDataTemp;
            String ErrorMessage;
            int res = ppCom.SWD_SendPacket(data, out readDataTemp, out ErrorMessage);
            if (!SUCCEEDED(res))
                return new CyErrorCode(ErrorMessage);

            // The "as" cast gives null if ppCom returns something other than a byte array, while
            // the method still returns OK.
            result = readDataTemp as byte[];
            return CyErrorCode.OK;
        }

        /// <summary>
        /// The mode byte is passed to ppCom unchanged, and the transfer runs only while the current
        /// protocol is SPI.
        /// </summary>
        public override CyErrorCode SendSpiPacket(byte mode, byte[] data, out byte[] result)
        {
            result = null;

            if (this.GetProtocol() != CyTransferProtocol.SPI)
                return new CyErrorCode("Selected protocol isn't SPI");

            Object readDataTemp = null;
            String ErrorMessage = "";

            int res = ppCom.SPI_DataTransfer(mode, data, out readDataTemp, out ErrorMessage);
            if (!SUCCEEDED(res))
                return new CyErrorCode(ErrorMessage);

            result = readDataTemp as byte[];
            return CyErrorCode.OK;
        }

        public override CyErrorCode PortAcquire(CyAcquireTarget mode)
        {
            CyErrorCode err = CyErrorCode.OK;

            if (GetProtocol() == CyTransferProtocol.SWD)
            {
                String ErrorMessage;
                // The acquire target enum value is narrowed to a single byte and sent as a
                // one-element array. Any protocol other than SWD is refused before ppCom is
                // called.
                byte[] tmp = { (byte)mode };
                int res = ppCom.DAP_AcquireChip1(tmp, out ErrorMessage);
                if (!SUCCEEDED(res))
                    err = new CyErrorCode(ErrorMessage);
            }
            else
            {
                err = new CyErrorCode("Device can be acquired in SWD mode only.");
            }

            return err;
        }      
    }
}
