/*
 * Adapts a programmer port for SWD, SWV, JTAG and I2C by turning XML hardware settings into calls
 * on the ppCom wrapper. Each Apply_ method sets the interface mode first, then clock, connector,
 * acquire mode and power in a fixed order, and returns at the first failed step. PortAcquire drops
 * the clock to 750 kHz for the chip-acquire call and then reloads the configured frequency through
 * RestoreFrequency, which reads the current protocol's settings. m_AcquireProtocol is set by the
 * constructor and changed through SetParameter, and it chooses between the JTAG and SWD acquire
 * paths. Status, enumeration, packet transfers and the firmware version check all query the same
 * ppCom object, and a static portType holds the type name, the protocol flags and the controls.
 */
using System;
using System.Xml;

using System.Collections.Generic;
using System.Threading;
namespace PP_PC_Wrapper
{
    /// <summary>
    /// Overrides the per-protocol Apply_ hooks and the port queries of CyPort_Hybrid with ppCom
    /// calls specific to this port type.
    /// </summary>
    internal class CyPort_MP3 : CyPort_Hybrid
    {
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Constructor
        //
        //
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        public CyPort_MP3()
            : base()
        {
            // Acquisition defaults to the SWD path. An ACQUIRE_PROTOCOL parameter can switch it to
            // JTAG, and PortAcquire checks that value together with the active protocol.
            m_AcquireProtocol = PP_Accessor.CyTransferProtocol.PROTOCOL_SWD;
        }

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // GetControls()
        // Should return a list of IControlAdapters that represents which controls are supported by this DLL
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        override protected List<IControlAdapter> GetControls()
        {
            // Returns the shared static control list, so every instance sees the same controls.
            // RestoreFrequency and GetPortStatus search this list by protocol.
            return portType.CONTROLS;
        }

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Apply_SWD
        // Attempts to apply the settings provided by xml that represents SWD protocol
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        override protected PP_Accessor.CyErrorCode Apply_SWD(XmlDocument xmlSettings)
        {
            // SetProtocol runs first and every later step returns on failure. A failed step
            // therefore leaves all the settings after it (clock, connector, acquire mode, power)
            // as they were before the call.
            PP_Accessor.CyErrorCode outErrorCode;
            int status = (int)PP_COM_Wrapper.COM_Status.ST_OK;
            string strErrorMsg;
            // set interfacemode to SWD
            status = ppCom.SetProtocol(PP_COM_Wrapper.enumInterfaces.SWD, out strErrorMsg);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(status, strErrorMsg);

            // Set frequency
            string hwValue = "";
            outErrorCode = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out hwValue);
            if (outErrorCode.IsNotOk)
                return outErrorCode;
            // FREQUENCY is read as hex digits without a 0x prefix, so "A" parses to 10, and the
            // number is cast straight to the frequency enum with no range check. Text that is not
            // hex makes Int32.Parse throw FormatException out of this method.
            PP_COM_Wrapper.enumFrequencies frequencyValue = (PP_COM_Wrapper.enumFrequencies)Int32.Parse(hwValue, System.Globalization.NumberStyles.AllowHexSpecifier);
            status = ppCom.SetProtocolClock(frequencyValue, out strErrorMsg);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(status, strErrorMsg);

            // Set Connector
            outErrorCode = xmlParsers.GetHwValue(xmlSettings, "CONNECTOR", out hwValue);
            if (outErrorCode.IsNotOk)
                return outErrorCode;
            // The connector id is also parsed as hex, and the number goes to the wrapper as it is.
            int connector_value = Int32.Parse(hwValue, System.Globalization.NumberStyles.AllowHexSpecifier);
            status = ppCom.SetProtocolConnector(connector_value, out strErrorMsg);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(status, strErrorMsg);

            // Set Acquire mode
            outErrorCode = xmlParsers.GetHwValue(xmlSettings, "ACQUIRE_MODE", out hwValue);
            if (outErrorCode.IsNotOk)
                return outErrorCode;
            // ACQUIRE_MODE is passed to the wrapper as the raw string from the settings, with no
            // parsing here.
            status = ppCom.SetAcquireMode(hwValue, out strErrorMsg);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(status, strErrorMsg);

            // Set power
            // "Ext" turns the programmer's power off, any other value is used as voltage
            outErrorCode = xmlParsers.GetHwValue(xmlSettings, "POWER", out hwValue);
            if (outErrorCode.IsNotOk)
                return outErrorCode;
            // The comparison is case-sensitive, so only the exact text Ext selects the power-off
            // branch; "ext" would be treated as a voltage.
            if (hwValue == "Ext")
            {
                status = ppCom.PowerOff(out strErrorMsg);
            }
            else
            {
                // The voltage text goes to the wrapper unparsed, and the supply is then switched
                // on.
                status = ppCom.SetPowerVoltage(hwValue, out strErrorMsg);
                status = ppCom.PowerOn(out strErrorMsg);
            }
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(status, strErrorMsg);

            // At this point outErrorCode holds the successful result of the POWER lookup, so the
            // method reports success.
            return outErrorCode;
        }

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Apply_SWV
        // Attempts to apply the settings provided by xml that represents SWV protocol
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        override protected PP_Accessor.CyErrorCode Apply_SWV(XmlDocument xmlSettings)
        {
            // Same shape as Apply_SWD but with no acquire-mode step. The connector is set before
            // the SWV clock and event mode, and those two reach the device together in one
            // SWV_Setup call.
            PP_Accessor.CyErrorCode outErrorCode;
            int status = (int)PP_COM_Wrapper.COM_Status.ST_OK;
            string strErrorMsg;

            // set interfacemode to SWV
            status = ppCom.SetProtocol(PP_COM_Wrapper.enumInterfaces.SWV, out strErrorMsg);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(status, strErrorMsg);

            // Set Connector
            string hwValue = "";
            outErrorCode = xmlParsers.GetHwValue(xmlSettings, "CONNECTOR", out hwValue);
            if (outErrorCode.IsNotOk)
                return outErrorCode;
            int connector_value = Int32.Parse(hwValue, System.Globalization.NumberStyles.AllowHexSpecifier);
            status = ppCom.SetProtocolConnector(connector_value, out strErrorMsg);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(status, strErrorMsg);

            // Set frequency
            outErrorCode = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out hwValue);
            // The SWV frequency is kept as a plain hex-parsed int instead of a frequency enum
            // value, and it is handed to SWV_Setup as it is.
            int swvFrequency = Int32.Parse(hwValue, System.Globalization.NumberStyles.AllowHexSpecifier);
            // Set event mode
            outErrorCode = xmlParsers.GetHwValue(xmlSettings, "MODE", out hwValue);
            // MODE is hex-parsed and cast to the SWV mode enum, so for example "1" selects enum
            // value 1.
            PP_COM_Wrapper.enumSWVMode mode = (PP_COM_Wrapper.enumSWVMode)Int32.Parse(hwValue, System.Globalization.NumberStyles.AllowHexSpecifier);

            // Mode and frequency are applied in a single call, with null as the third argument.
            status = ppCom.SWV_Setup(mode, swvFrequency, null, out strErrorMsg);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(status, strErrorMsg);

            // Set power
            // "Ext" turns the programmer's power off, any other value is used as voltage
            outErrorCode = xmlParsers.GetHwValue(xmlSettings, "POWER", out hwValue);
            if (outErrorCode.IsNotOk)
                return outErrorCode;
            if (hwValue == "Ext")
            {
                status = ppCom.PowerOff(out strErrorMsg);
            }
            else
            {
                status = ppCom.SetPowerVoltage(hwValue, out strErrorMsg);
                status = ppCom.PowerOn(out strErrorMsg);
            }
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(status, strErrorMsg);

            return outErrorCode;
        }

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Apply_JTAG
        // Attempts to apply the settings provided by xml that represents JTAG protocol
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        override protected PP_Accessor.CyErrorCode Apply_JTAG(XmlDocument xmlSettings)
        {
            // Follows the Apply_SWD order, but the connector is not read from the settings. On
            // most failures the returned error carries only the message text, without the wrapper
            // status code.
            PP_Accessor.CyErrorCode outErrorCode;
            int status = (int)PP_COM_Wrapper.COM_Status.ST_OK;
            string strErrorMsg;

            // set interfacemode to JTAG
            status = ppCom.SetProtocol(PP_COM_Wrapper.enumInterfaces.JTAG, out strErrorMsg);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(strErrorMsg);

            // Set frequency
            string hwValue = "";
            outErrorCode = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out hwValue);
            if (outErrorCode.IsNotOk)
                return outErrorCode;
            // Uses the same hex parse and the same frequency enum as the SWD path.
            PP_COM_Wrapper.enumFrequencies frequencyValue = (PP_COM_Wrapper.enumFrequencies)Int32.Parse(hwValue, System.Globalization.NumberStyles.AllowHexSpecifier);
            status = ppCom.SetProtocolClock(frequencyValue, out strErrorMsg);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(strErrorMsg);

            // Set Connector
            // Only available on JTAG Connector, which is 1
            status = ppCom.SetProtocolConnector(1, out strErrorMsg);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(status, strErrorMsg);

            // Set Acquire mode
            outErrorCode = xmlParsers.GetHwValue(xmlSettings, "ACQUIRE_MODE", out hwValue);
            if (outErrorCode.IsNotOk)
                return outErrorCode;
            // JTAG also takes the acquire mode as a raw string, so the same settings text works
            // for both SWD and JTAG.
            status = ppCom.SetAcquireMode(hwValue, out strErrorMsg);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(strErrorMsg);

            // Set power
            // "Ext" turns the programmer's power off, any other value is used as voltage
            outErrorCode = xmlParsers.GetHwValue(xmlSettings, "POWER", out hwValue);
            if (outErrorCode.IsNotOk)
                return outErrorCode;
            if (hwValue == "Ext")
            {
                status = ppCom.PowerOff(out strErrorMsg);
            }
            else
            {
                status = ppCom.SetPowerVoltage(hwValue, out strErrorMsg);
                status = ppCom.PowerOn(out strErrorMsg);
            }
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(strErrorMsg);

            return outErrorCode;
        }

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Apply_I2C()
        // Attempts to apply the settings provided by xml
        // Looks for:
        // - Frequency
        // - Power
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        override protected PP_Accessor.CyErrorCode Apply_I2C(XmlDocument xmlSettings)
        {
            // Sets the interface to I2C, then the bus speed, then power. I2C has no connector step
            // and no acquire-mode step.
            PP_Accessor.CyErrorCode outErrorCode;
            int status = (int)PP_COM_Wrapper.COM_Status.ST_OK;
            string strErrorMsg;

            // set interfacemode to I2C
            status = ppCom.SetProtocol(PP_COM_Wrapper.enumInterfaces.I2C, out strErrorMsg);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(strErrorMsg);

            // Set frequency
            string hwValue = "";
            outErrorCode = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out hwValue);
            if (outErrorCode.IsNotOk)
                return outErrorCode;
            // FREQUENCY is hex-parsed and cast to the I2C speed enum, which is a different enum
            // from the SWD/JTAG clock values.
            PP_COM_Wrapper.enumI2Cspeed FrequencyVal = (PP_COM_Wrapper.enumI2Cspeed)Int32.Parse(hwValue, System.Globalization.NumberStyles.AllowHexSpecifier);
            status = ppCom.I2C_SetSpeed(FrequencyVal, out strErrorMsg);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(strErrorMsg);

            // Set power
            // "Ext" turns the programmer's power off, any other value is used as voltage
            outErrorCode = xmlParsers.GetHwValue(xmlSettings, "POWER", out hwValue);
            if (outErrorCode.IsNotOk)
                return outErrorCode;
            if (hwValue == "Ext")
            {
                status = ppCom.PowerOff(out strErrorMsg);
            }
            else
            {
                status = ppCom.SetPowerVoltage(hwValue, out strErrorMsg);
                status = ppCom.PowerOn(out strErrorMsg);
                // Only this I2C path waits 100 ms after powering on, and no wait follows
                // power-off.
                Thread.Sleep(100);
            }
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(strErrorMsg);

            return outErrorCode;

        }

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // GetPortUpgradeStatus()
        // Performes a version/upgrade check to programmer firmware
        // Fills status and msg according to the programmer firmware version.
        // Returns an error only if the version can not be read or parsed.
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        public override PP_Accessor.CyErrorCode GetPortUpgradeStatus(out PP_Accessor.CyVersionStatus status, out string msg)
        {
            // Get programmer version
            string versionString = "";
            string errorString = "";
            // Built ahead of time as the error returned when the version text does not split into
            // the expected parts, and it names this port.
            PP_Accessor.CyErrorCode outError = new PP_Accessor.CyErrorCode("Incorrect version format for '" + m_sPortName + "' port");
            int temp = 0;
            // Status starts as obsolete and msg as empty. A format-error return therefore leaves
            // the caller with VERSION_OBSOLETE and no message.
            status = PP_Accessor.CyVersionStatus.VERSION_OBSOLETE;
            msg = "";

            // Failing to read the version is the one case that sets VERSION_ERROR, and it passes
            // the wrapper's code and text through.
            int retcode = ppCom.GetProgrammerVersion(out versionString, out errorString);
            if (!SUCCEEDED(retcode))
            {
                status = PP_Accessor.CyVersionStatus.VERSION_ERROR;
                msg = "Can not read programmer version.";
                return new PP_Accessor.CyErrorCode(retcode, errorString);
            }

            // Version string built as: 'Programmer Version 1.2'
            // So the version is seperated by space and '.' between major and minor version numbers
            string[] versions;
            try
            {
                // Example: "Programmer Version 1.2" splits on spaces into three words. The third
                // word "1.2" splits into "1" and "2", and temp becomes (1 << 8) | 2 = 0x0102.
                // Packed values then compare by major and then by minor. Words after the third are
                // ignored, while "1.2.3" fails the two-part check.
                versions = versionString.Split(' ');
                if (versions.Length < 3)
                {
                    return outError;
                }
                versions = versions[2].Split('.');
                if (versions.Length != 2)
                {
                    return outError;
                }
                // A non-numeric part makes Convert.ToInt32 throw. The catch turns that into an
                // error carrying the wrapper return code and error text from the version read.
                temp = (Convert.ToInt32(versions[0]) << 8)
                     | (Convert.ToInt32(versions[1]) << 0);
            }
            catch
            {
                // Can not parse version number
                return new PP_Accessor.CyErrorCode(retcode, errorString);
            }

            // When the firmware is not flagged as outdated, the packed value 0x0203 is still
            // reported as unsupported. Any other version is reported as OK, with the version text
            // as the message.
            if (!m_FWstatus.m_fOutdatedFW)
            {
                // Device is up to date, check for special FWs
                if (temp == 0x0203)
                {
                    // Beta unit
                    msg = "This Beta MiniProg3 unit is no longer supported by Northwind Devices.";
                    msg += " Please switch to the CY8CKIT-002 available at the Northwind Devices online store.";
                    msg += " http://www.northwind-devices.example/go/cy8ckit-002";
                    status = PP_Accessor.CyVersionStatus.VERSION_UNSUPPORTED;
                }
                else
                {
                    // Try to figure if this is a RevD unit and tell user that this MP runs a special FW version
                    int nRevId;
                    // A failed revision query is ignored here. Only a successful read of revision
                    // 0 appends the special-build note to the version text shown to the user.
                    retcode = ppCom.GetProgrammerRevID(out nRevId, out errorString);
                    if (SUCCEEDED(retcode) && nRevId == 0)
                    {
                        versionString += " HW Rev.7 - Special build supporting PowerCycle Acquire in SWD mode. No support for JTAG or ISSP.";
                    }

                    // Return current version
                    status = PP_Accessor.CyVersionStatus.VERSION_OK;
                    msg = versionString;
                }
                return PP_Accessor.CyErrorCode.OK;
            }

            // Outdated firmware is classified by packed version. Values below 0x0203 are obsolete,
            // exactly 0x0204 gets the revision-check message, and anything else (0x0203, or above
            // 0x0204) gets the generic upgrade message from m_FWstatus.
            if (temp < 0x0203)
            {
                // This unit is too old to be used.
                msg = "This MiniProg3 is obsolete and not supported, can not be used.";
                status = PP_Accessor.CyVersionStatus.VERSION_OBSOLETE;
            }
            else if (temp == 0x0204)
            {
                msg = "Detected a Miniprog3 device that is out of date. Please check the Miniprog3 device revision on the back of the programmer.";
                msg += " If the revision is Rev5 or Rev6, this is an out of date Beta programmer and will not function with CY8CTMA30xD/E devices when updated.";
                msg += " The latest release of the CY8CKIT-002 kit is available on the Northwind Devices online store.";
                msg += " http://www.northwind-devices.example/go/cy8ckit-002";
                msg += " If the revision is *A then you may update the firmware with full functionality.";
                status = PP_Accessor.CyVersionStatus.VERSION_OUTDATED;
            }
            else
            {
                // This unit is outdated
                msg = m_FWstatus.m_sFWupdateMsg;
                status = PP_Accessor.CyVersionStatus.VERSION_FW_UPGRADE_REQUIRED;
            }

            // Every classification outcome returns OK, and the verdict travels in status and msg.
            return PP_Accessor.CyErrorCode.OK;
        }

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // SetAcquireProtocol()
        // This method should be called as part of SetParameter
        // Parameter is represented as Dictionary<string,object>.
        // The object of dictionary represented as string and can be cast to CyTransferProtocol
        // 
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        private PP_Accessor.CyErrorCode SetAcquireProtocol(Dictionary<string, object> param)
        {
            // Accepts only a dictionary whose single key is ACQUIRE_PROTOCOL. Any extra key
            // returns FAIL and leaves m_AcquireProtocol unchanged.
            if ((param.Count == 1)
                && (param.ContainsKey("ACQUIRE_PROTOCOL")))
            {
                object value = null;
                try
                {
                    bool ret = param.TryGetValue("ACQUIRE_PROTOCOL", out value);
                    if (ret == false)
                        return new PP_Accessor.CyErrorCode("Cannot set '" + value.ToString() + "' protocol");
                    // The unboxing cast needs the stored object to be a boxed CyTransferProtocol.
                    // A string or another mismatched type throws InvalidCastException, which the
                    // catch reports as a generic failure.
                    m_AcquireProtocol = (PP_Accessor.CyTransferProtocol)value;
                }
                catch
                {
                    return new PP_Accessor.CyErrorCode("Cannot set Acquire Protocol");
                }
                return PP_Accessor.CyErrorCode.OK;
            }
            return PP_Accessor.CyErrorCode.FAIL;
        }

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // SetJtagChainConfig()
        // This method should be called as a part of SetParameter
        // This method expects a Dictionary of one object represented as <string, object>
        // The Dictionary string comtains one key "JTAG_CHAIN_CONFIG" which corresponds to object
        // the containing object should be array of objects with length 2
        // First object should be a byte number of devices in chain
        // Second object should be an array of byte numbers containing the IR lengths of the devices in chain
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        private PP_Accessor.CyErrorCode SetJtagChainConfig(Dictionary<string, object> param)
        {
            // Like SetAcquireProtocol, this needs JTAG_CHAIN_CONFIG to be the only key in the
            // dictionary, or it returns FAIL.
            if ((param.Count == 1)
                && (param.ContainsKey("JTAG_CHAIN_CONFIG")))
            {
                try
                {
                    object value = null;
                    string strErrorMsg = "";
                    byte numdevs = 0;
                    byte[] irLens;
                    bool ret = param.TryGetValue("JTAG_CHAIN_CONFIG", out value);
                    if (ret == false)
                        return new PP_Accessor.CyErrorCode("Cannot set chain configuration");
                    // The value must be an object[] of exactly two items: a boxed byte device
                    // count and a byte[] of IR lengths, for example new object[] { (byte)2, new
                    // byte[] { 4, 6 } } for two devices. An int count instead of a byte fails the
                    // unboxing cast and is reported by the catch.
                    object[] obj = (object[])value;
                    if (obj.Length != 2)
                        return new PP_Accessor.CyErrorCode("Incorrect chain configuration found");
                    numdevs = (byte)obj[0];
                    irLens = (byte[])obj[1];

                    // The count and the IR length array are not checked against each other here.
                    // The wrapper's status and message become the result, including on success.
                    int status = ppCom.JTAG_SetChainConfig(numdevs, irLens, out strErrorMsg);
                    return new PP_Accessor.CyErrorCode(status, strErrorMsg);

                }
                catch
                {
                    return new PP_Accessor.CyErrorCode("Incorrect chain configuration found");
                }
            }
            else
                return PP_Accessor.CyErrorCode.FAIL;
        }

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // RestoreFrequency()
        // This method will be called internally after the clock frequency was overwritten
        // This method restores the clock frequency from the settings of the current protocol
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        private PP_Accessor.CyErrorCode RestoreFrequency()
        {
            PP_Accessor.CyErrorCode retErrorCode;
            System.Xml.XmlDocument xml;
            string strErrorMsg = "";
            string hwValue = "";

            // Reads the configured FREQUENCY from the current protocol's settings instead of a
            // saved value. After PortAcquire forces 750 kHz, the clock goes back to the setting
            // the user chose.
            retErrorCode = GetSettingsByProtocol(GetControls(), GetProtocol(), out xml);
            if (retErrorCode.IsNotOk)
                return new PP_Accessor.CyErrorCode(retErrorCode.Error, "Can not acquire device, failed to set clock frequency.");

            retErrorCode = xmlParsers.GetHwValue(xml, "FREQUENCY", out hwValue);
            if (retErrorCode.IsNotOk)
                return new PP_Accessor.CyErrorCode(retErrorCode.Error, "Can not acquire device, failed to set clock frequency.");

            // Same hex parse and enum cast as Apply_SWD and Apply_JTAG, so the restored clock
            // matches what those methods applied.
            PP_COM_Wrapper.enumFrequencies frequencyValue = (PP_COM_Wrapper.enumFrequencies)Int32.Parse(hwValue, System.Globalization.NumberStyles.AllowHexSpecifier);
            int retCode = ppCom.SetProtocolClock(frequencyValue, out strErrorMsg);
            return new PP_Accessor.CyErrorCode(retCode, strErrorMsg);
        }

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // PortAcquire()
        // This method should acquire the port if supported by port type
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        public override PP_Accessor.CyErrorCode PortAcquire(PP_Accessor.CyAcquireTarget mode)
        {
            int status = (int)PP_COM_Wrapper.COM_Status.ST_OK;
            string strErrorMsg = "";
            PP_Accessor.CyErrorCode ret = PP_Accessor.CyErrorCode.OK;

            // The JTAG acquire path runs only when both the acquire protocol and the active
            // protocol are JTAG. If the acquire protocol is JTAG while SWD is active, control
            // falls through to the SWD path below.
            if ((m_AcquireProtocol == PP_Accessor.CyTransferProtocol.PROTOCOL_JTAG)
                && (GetProtocol() == PP_Accessor.CyTransferProtocol.PROTOCOL_JTAG))
            {
                // The clock is forced to 750 kHz for the acquire and restored afterwards, so every
                // acquire runs at this fixed rate whatever frequency is configured.
                status = ppCom.SetProtocolClock(PP_COM_Wrapper.enumFrequencies.FREQ_750KHz, out strErrorMsg);
                if (!SUCCEEDED(status))
                    return new PP_Accessor.CyErrorCode(status, "Can not acquire device, failed to set clock frequency.");
                // The acquire target enum is sent as its single byte value.
                byte[] dataOut = { (byte)mode };
                status = ppCom.DAP_AcquireChip2(dataOut, out strErrorMsg);
                if (!SUCCEEDED(status))
                    return new PP_Accessor.CyErrorCode(strErrorMsg);

                ret = RestoreFrequency();
                if (ret.IsNotOk)
                    return ret;

                // After a successful restore, the result carries the status and message from
                // DAP_AcquireChip2.
                return new PP_Accessor.CyErrorCode(status, strErrorMsg);
            }

            switch (GetProtocol())
            {
                case PP_Accessor.CyTransferProtocol.PROTOCOL_JTAG:
                case PP_Accessor.CyTransferProtocol.PROTOCOL_SWD:
                    {
                        // If JTAG is active but SWD was chosen for acquiring, the interface is
                        // switched to SWD for the acquire. It is switched back to JTAG after the
                        // clock is restored, so a successful call ends in JTAG mode.
                        if (GetProtocol() == PP_Accessor.CyTransferProtocol.PROTOCOL_JTAG)
                        {
                            status = ppCom.SetProtocol(PP_COM_Wrapper.enumInterfaces.SWD, out strErrorMsg);
                            if (!SUCCEEDED(status))
                                return new PP_Accessor.CyErrorCode(status, strErrorMsg);
                        }
                        status = ppCom.SetProtocolClock(PP_COM_Wrapper.enumFrequencies.FREQ_750KHz, out strErrorMsg);
                        if (!SUCCEEDED(status))
                            return new PP_Accessor.CyErrorCode(status, "Can not acquire device, failed to set clock frequency.");
                        byte[] dataOut = { (byte)mode };
                        // The SWD-style acquire uses DAP_AcquireChip1, while the JTAG-only path
                        // above uses DAP_AcquireChip2.
                        status = ppCom.DAP_AcquireChip1(dataOut, out strErrorMsg);
                        if (!SUCCEEDED(status))
                            return new PP_Accessor.CyErrorCode(strErrorMsg);
                        ret = RestoreFrequency();
                        if (!SUCCEEDED(status))
                            return ret;
                        if (GetProtocol() == PP_Accessor.CyTransferProtocol.PROTOCOL_JTAG)
                        {
                            status = ppCom.SetProtocol(PP_COM_Wrapper.enumInterfaces.JTAG, out strErrorMsg);
                            if (!SUCCEEDED(status))
                                return new PP_Accessor.CyErrorCode(status, strErrorMsg);
                        }
                        return ret;
                    }
                // Any protocol other than JTAG or SWD, such as I2C or SWV, is rejected without
                // touching the device.
                default:
                    return new PP_Accessor.CyErrorCode("Device can be acquired in SWD/JTAG mode only.");
            }
        }

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // GetPortType()
        // This method returns name of port type representation
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        public override string GetPortType()
        {
            return portType.TYPE;
        }

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // GetPortStatus()
        // This method should return a status of the port
        // Returned values are:
        //      POWER, VOLTAGE_ADC, FREQUENCY, CONNECTOR (SWD only), PROTOCOL
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        public override PP_Accessor.CyErrorCode GetPortStatus(out Dictionary<string, object> portStats)
        {
            PP_Accessor.CyErrorCode ret = PP_Accessor.CyErrorCode.OK;
            PP_Accessor.CyTransferProtocol protocol = GetProtocol();
            portStats = null;

            string strErrorMsg = "";

            // Try to get power status
            portStats = null;
            int status, octemp, volts;
            // Power is read first. If that read fails, the method returns with portStats still
            // null.
            status = ppCom.GetPower1(out volts, out octemp, out strErrorMsg);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(status, strErrorMsg);

            portStats = new Dictionary<string, object>();
            // POWER and VOLTAGE_ADC hold the two integers from GetPower1 exactly as the wrapper
            // returns them.
            portStats.Add("POWER", volts);
            portStats.Add("VOLTAGE_ADC", octemp);


            // Search for the PH node to get most current information
            // Attempt to find passed protocol in list of supported protocol type
            string name = "";
            System.Xml.XmlDocument xmlPhData = null;
            PP_Accessor.CyTransferProtocol ProtocolType;
            // Takes the first control whose protocol equals the active one. If none matches, the
            // method fails after portStats already holds the power entries.
            foreach (IControlAdapter controlIO in GetControls())
            {
                controlIO.GetID(out name, out ProtocolType);
                if (ProtocolType == GetProtocol())
                {
                    xmlPhData = controlIO.GetData();
                    break;
                }
            }
            if (xmlPhData == null)
                return new PP_Accessor.CyErrorCode("Can't get status, since '" + GetProtocol().ToString() + "' protocol not found.");

            // get frequency
            string phValue = "";
            ret = xmlParsers.GetPhValue(xmlPhData, "FREQUENCY", out phValue);
            if (ret.IsNotOk)
                return ret;
            // PH FREQUENCY is parsed as decimal here, unlike the hex HW values read by the Apply_
            // methods. A non-numeric value throws out of this method.
            int nFreq = Convert.ToInt32(phValue);
            portStats.Add("FREQUENCY", nFreq);
            // Get connector if using correct protocol
            if (protocol == PP_Accessor.CyTransferProtocol.PROTOCOL_SWD)
            {
                // CONNECTOR is only reported in SWD mode, so callers must not expect that key for
                // other protocols.
                ret = xmlParsers.GetPhValue(xmlPhData, "CONNECTOR", out phValue);
                if (ret.IsNotOk)
                    return ret;
                int connector = Convert.ToInt32(phValue);
                portStats.Add("CONNECTOR", connector);
            }

            // Fill the status struct and return
            portStats.Add("PROTOCOL", GetProtocol());

            // ret is the last PH lookup result, and it is OK whenever this line is reached.
            return ret;
        }

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // EnumerateDevices()
        // This method should return a list of devices that could be programmed
        // For example:
        //    - I2C port should return a list of addresses that respond
        //    - SWD/JTAG could return a list of devices in the scanchain.
        //      Specific 'scanchain chain' should be provided (not the position in scanchain)
        // SWD devices could return empty string array
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        public override PP_Accessor.CyErrorCode EnumerateDevices(out string[] devices)
        {
            // devices starts as an empty array, so the unsupported-protocol branch still returns
            // an array and not null.
            devices = new string[0];
            switch (GetProtocol())
            {
                case PP_Accessor.CyTransferProtocol.PROTOCOL_I2C:
                    return this.EnumerateI2CDevices(out devices);

                // JTAG uses the same enumeration routine as SWD.
                case PP_Accessor.CyTransferProtocol.PROTOCOL_JTAG:
                case PP_Accessor.CyTransferProtocol.PROTOCOL_SWD:
                    return this.EnumerateSWDDevices(out devices);

                default:
                    return new PP_Accessor.CyErrorCode("Can't enumerate devices for '" + GetProtocol().ToString() + "' protocol");
            }
        }

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // RequestSwvPackets()
        // Returns SWV packets if the port is in SWV mode
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        public override PP_Accessor.CyErrorCode RequestSwvPackets(out byte[] result)
        {
            result = null;
            if (GetProtocol() != PP_Accessor.CyTransferProtocol.PROTOCOL_SWV)
                return new PP_Accessor.CyErrorCode(("Selected protocol isn't SWV"));

            object retobj;
            string errString;
            // If the wrapper returns something other than a byte array, the as cast leaves result
            // null while the method still reports OK.
            int status = ppCom.SWV_ReadData(out retobj, out errString);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(errString);

            result = retobj as byte[];

            return PP_Accessor.CyErrorCode.OK;
        }


        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // SendI2CPacket()
        // Should send I2C data out I2C port
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        public override PP_Accessor.CyErrorCode SendI2CPacket(byte[] data, int restartLocation, out byte[] result)
        {
            result = null;

            // An empty data array is rejected before anything is sent.
            if (data.Length <= 0)
                return new PP_Accessor.CyErrorCode("Incorrect dataIN size length");
            int status;
            object dataOut;
            string strErrorMsg = "";
            // The transfer buffer is the data followed by one extra byte holding restartLocation.
            // For example, data {0x50, 0x01} with restartLocation 1 becomes {0x50, 0x01, 0x01}.
            // Values above 255 are cut to their low byte by the cast.
            byte[] dataIn = new byte[data.Length + 1];

            for (int i = 0; i < data.Length; ++i)
            {
                dataIn[i] = data[i];
            }
            dataIn[dataIn.Length - 1] = (byte)restartLocation;

            status = ppCom.USB2IIC_DataTransfer(dataIn, out dataOut, out strErrorMsg);

            // result is assigned before the status check, so a failed transfer can still hand back
            // whatever data the wrapper produced along with the error.
            result = dataOut as byte[];
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode("Failed to send I2C packet (Service API)!");

            return PP_Accessor.CyErrorCode.OK;
        }


        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // SendJtagPacket()
        // Should send a JTAG packet to task
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        public override PP_Accessor.CyErrorCode SendJtagPacket(byte[] tdi_tms, out byte[] result)
        {
            result = null;
            if (GetProtocol() != PP_Accessor.CyTransferProtocol.PROTOCOL_JTAG)
                return new PP_Accessor.CyErrorCode(("Selected protocol isn't JTAG"));

            object dataOut;
            // The tdi_tms bytes go to jtagio with 1 as the first argument. On failure only a fixed
            // message is returned, not the wrapper's error text.
            int status = ppCom.jtagio(1, tdi_tms, out dataOut);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode("Failed to send JTAG packet (jtagio)");

            result = dataOut as byte[];

            return PP_Accessor.CyErrorCode.OK;
        }


        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // SetParameter()
        // This function should send a generic parameter to the port
        // Valid parameter would be:
        //    Key          Object                                  Function
        //    ========================================================================================
        //    'VISUAL_IDENTIFY'     int value 0/1                   flash the LED
        //    'ACQUIRE_PROTOCOL'    CyTransferProtocol              protocol used to acquire
        //    'JTAG_CHAIN_CONFIG'   object[] {byte, byte[]}         JTAG chain configuration
        //
        // Other parameters are passed to the base class
        public override PP_Accessor.CyErrorCode SetParameter(Dictionary<string, object> param)
        {
            int iVisualEnable;
            string errorMsg;

            // Keys are checked in a fixed order. A dictionary containing VISUAL_IDENTIFY is
            // handled only as an LED request even if it has other keys, and the next two keys must
            // each be the only key.
            if (param.ContainsKey("VISUAL_IDENTIFY"))
            {
                // Get the visual identify value from the param dictionary
                try
                {
                    // Value must be convertable to int and be == to 0 or 1
                    iVisualEnable = Convert.ToInt32(param["VISUAL_IDENTIFY"]);
                    // Convert.ToInt32 accepts numeric values, numeric strings such as "1", and
                    // booleans (true gives 1). Any result other than 0 or 1 raises the exception
                    // that the catch reports as a bad value.
                    if ((iVisualEnable != 0) && (iVisualEnable != 1))
                        throw new Exception();
                }
                catch
                {
                    return new PP_Accessor.CyErrorCode("Incorrect key value found");
                }
                errorMsg = "";
                // The 0 or 1 value is the LED state, and -1 is passed as the first argument.
                int status = ppCom.ProgrammerLedState(-1, iVisualEnable, out errorMsg);
                if (!SUCCEEDED(status))
                    return new PP_Accessor.CyErrorCode(status, errorMsg);

                return PP_Accessor.CyErrorCode.OK;
            }
            else if (param.ContainsKey("ACQUIRE_PROTOCOL"))
            {
                return SetAcquireProtocol(param);
            }
            else if (param.ContainsKey("JTAG_CHAIN_CONFIG"))
            {
                return SetJtagChainConfig(param);
            }


            // Keys not recognised here are passed to the base class.
            return (base.SetParameter(param));
        }

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // CyPortType static variable encapsulates the name of port and controls used by this port
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        static Settings_MP3 form = new Settings_MP3();
        /// <summary>
        /// Built during static initialization from a single shared settings form. The supported
        /// protocols are a bitwise OR of CyTransferProtocol flags, and GetControls and GetPortType
        /// read this one shared instance.
        /// </summary>
        public static CyPortType portType = new CyPortType(
                                            "MiniProg3",
                                            PP_Accessor.CyTransferProtocol.PROTOCOL_JTAG |
                                                PP_Accessor.CyTransferProtocol.PROTOCOL_SWD |
                                                PP_Accessor.CyTransferProtocol.PROTOCOL_SWV |
                                                PP_Accessor.CyTransferProtocol.PROTOCOL_I2C |
                                                PP_Accessor.CyTransferProtocol.PROTOCOL_ISSP,
                                            form.GetAllControls()
                                            );
    }
}
