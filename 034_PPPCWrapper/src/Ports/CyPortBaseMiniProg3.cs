/*
 * Adapts a MiniProg3 programmer, driven through the ppCom object, to the port interface. Each
 * Apply_* method reads hardware values for one protocol from a settings XML document and pushes
 * them to the programmer in a fixed order. The remaining overrides read status, enumerate devices,
 * send raw I2C, JTAG or SWV traffic and acquire a target. Every instance shares one static
 * settings form and its control list, which GetControls, RestoreFrequency and GetPortStatus read.
 * The clock is sent to both ppCom and ppLibrary, and PortAcquire re-sends it from the stored
 * settings before each acquire, possibly switching a JTAG port to SWD depending on
 * AcquireProtocol.
 */
namespace PP_PC_Wrapper.Ports
{
    using PP_Accessor;
    using PP_COM_Wrapper;
    using PP_PC_Wrapper.Controls;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading;
    using System.Xml;

    internal class CyPortBaseMiniProg3 : CyPortBaseHybrid
    {
        public CyPortBaseMiniProg3()
        {
            // AcquireProtocol starts as SWD, so a port in JTAG mode acquires through a temporary
            // switch to SWD until SetParameter sets ACQUIRE_PROTOCOL to JTAG.
            this.AcquireProtocol = CyTransferProtocol.SWD;
        }

        /// <summary>
        /// Static, so every MiniProg3 port shares this one settings form and the control adapters
        /// it produces.
        /// </summary>
        private static readonly ControlsMiniProg3 SettingsForm = new ControlsMiniProg3();
        /// <summary>
        /// Pairs the type name and protocol with the controls built from SettingsForm; GetControls
        /// and GetPortType both read from this object.
        /// </summary>
        public static CyPortType PortType = new CyPortType("MiniProg3", CyTransferProtocol.MiniProg3, SettingsForm.GetAllControls());

        protected override List<IControlAdapter> GetControls()
        {
            return PortType.CONTROLS;
        }

        /// <summary>
        /// Applies SWD settings in order: protocol, clock, connector, acquire mode, then power. The
        /// first failing step returns its error and leaves the later steps unapplied.
        /// </summary>
        protected override CyErrorCode Apply_SWD(XmlDocument xmlSettings)
        {
            string strError;
            int result = this.ppCom.SetProtocol(enumInterfaces.SWD, out strError);

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(result, strError);
            }

            string hwValue;
            CyErrorCode code = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out hwValue);

            if (code.IsNotOk)
            {
                return code;
            }

            // Hardware values are hex strings, so "10" parses to 16 before the cast to
            // enumFrequencies.
            enumFrequencies freq = (enumFrequencies)int.Parse(hwValue, NumberStyles.AllowHexSpecifier);

            result = ppCom.SetProtocolClock(freq, out strError);
            // The same frequency is passed to ppLibrary before the ppCom result is checked, so
            // ppLibrary is updated even when ppCom rejects the clock.
            ppLibrary.SetProtocolClock(freq);

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(result, strError);
            }

            code = xmlParsers.GetHwValue(xmlSettings, "CONNECTOR", out hwValue);

            if (code.IsNotOk)
            {
                return code;
            }

            // The connector number is also parsed as hex.
            int connector = int.Parse(hwValue, NumberStyles.AllowHexSpecifier);

            result = ppCom.SetProtocolConnector(connector, out strError);

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(result, strError);
            }

            code = xmlParsers.GetHwValue(xmlSettings, "ACQUIRE_MODE", out hwValue);

            if (code.IsNotOk)
            {
                return code;
            }

            result = ppCom.SetAcquireMode(hwValue, out strError);

            if (!SUCCEEDED(result))
            {
                return new CyErrorCode(result, strError);
            }

            code = xmlParsers.GetHwValue(xmlSettings, "POWER", out hwValue);

            if (code.IsNotOk)
            {
                return code;
            }

            // Set power
            if (hwValue == "Ext")
            {
                // The value Ext turns the programmer's supply off; any other value is passed on as
                // a voltage string.
                result = ppCom.PowerOff(out strError);
            }
            else
            {
                // Only the PowerOn result decides success below; the SetPowerVoltage result is not
                // examined.
                ppCom.SetPowerVoltage(hwValue, out strError);
                result = ppCom.PowerOn(out strError);
            }

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(result, strError);
            }

            // At this point code holds the OK result of the POWER lookup.
            return code;
        }

        /// <summary>
        /// Applies SWV settings: protocol, then connector, then FREQUENCY as a hex integer speed
        /// and MODE as enumSWVMode, both handed to SWV_Setup in one call, then power.
        /// </summary>
        protected override CyErrorCode Apply_SWV(XmlDocument xmlSettings)
        {
            string strError;
            // Firstly, set protocol to SWV.
            int result = this.ppCom.SetProtocol(enumInterfaces.SWV, out strError);

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(result, strError);
            }

            string hwValue;
            CyErrorCode code = xmlParsers.GetHwValue(xmlSettings, "CONNECTOR", out hwValue);

            if (code.IsNotOk)
            {
                return code;
            }

            int connector = int.Parse(hwValue, NumberStyles.AllowHexSpecifier);

            result = ppCom.SetProtocolConnector(connector, out strError);
            
            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(result, strError);
            }

            code = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out hwValue);

            // FREQUENCY is used here as a plain integer speed, not cast to enumFrequencies as in
            // Apply_SWD.
            int speed = int.Parse(hwValue, NumberStyles.AllowHexSpecifier);

            code = xmlParsers.GetHwValue(xmlSettings, "MODE", out hwValue);

            enumSWVMode mode = (enumSWVMode)int.Parse(hwValue, NumberStyles.AllowHexSpecifier);

            result = ppCom.SWV_Setup(mode, speed, null, out strError);

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(result, strError);
            }

            code = xmlParsers.GetHwValue(xmlSettings, "POWER", out hwValue);

            if (code.IsNotOk)
            {
                return code;
            }

            // Set power
            if (hwValue == "Ext")
            {
                result = ppCom.PowerOff(out strError);
            }
            else
            {
                ppCom.SetPowerVoltage(hwValue, out strError);
                result = ppCom.PowerOn(out strError);
            }

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(result, strError);
            }

            return code;
        }

        /// <summary>
        /// Follows the same order as Apply_SWD, except that the connector is fixed at 1 instead of
        /// being read from the settings.
        /// </summary>
        protected override CyErrorCode Apply_JTAG(XmlDocument xmlSettings)
        {
            string strError;
            int result = this.ppCom.SetProtocol(enumInterfaces.JTAG, out strError);

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(strError);
            }

            string hwValue;
            CyErrorCode code = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out hwValue);

            if (code.IsNotOk)
            {
                return code;
            }

            enumFrequencies freq = (enumFrequencies)int.Parse(hwValue, NumberStyles.AllowHexSpecifier);

            result = ppCom.SetProtocolClock(freq, out strError);
            // As in Apply_SWD, ppLibrary receives the frequency regardless of the ppCom result.
            ppLibrary.SetProtocolClock(freq);

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(strError);
            }

            // For JTAG connector is always set to Connector 1
            result = ppCom.SetProtocolConnector(1, out strError);

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(result, strError);
            }

            code = xmlParsers.GetHwValue(xmlSettings, "ACQUIRE_MODE", out hwValue);

            if (code.IsNotOk)
            {
                return code;
            }

            result = ppCom.SetAcquireMode(hwValue, out strError);

            if (!SUCCEEDED(result))
            {
                return new CyErrorCode(strError);
            }

            code = xmlParsers.GetHwValue(xmlSettings, "POWER", out hwValue);

            if (code.IsNotOk)
            {
                return code;
            }

            // Set power
            if (hwValue == "Ext")
            {
                result = ppCom.PowerOff(out strError);
            }
            else
            {
                ppCom.SetPowerVoltage(hwValue, out strError);
                result = ppCom.PowerOn(out strError);
            }

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(strError);
            }

            return code;
        }

        /// <summary>
        /// Applies I2C settings: protocol, then bus speed from FREQUENCY cast to enumI2Cspeed, then
        /// power. No connector or acquire mode is set for I2C.
        /// </summary>
        protected override CyErrorCode Apply_I2C(XmlDocument xmlSettings)
        {
            string strError;
            int result = this.ppCom.SetProtocol(enumInterfaces.I2C, out strError);

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(strError);
            }

            string hwValue;
            CyErrorCode code = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out hwValue);

            if (code.IsNotOk)
            {
                return code;
            }

            enumI2Cspeed speed = (enumI2Cspeed)int.Parse(hwValue, NumberStyles.AllowHexSpecifier);

            result = ppCom.I2C_SetSpeed(speed, out strError);

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(strError);
            }

            code = xmlParsers.GetHwValue(xmlSettings, "POWER", out hwValue);

            if (code.IsNotOk)
            {
                return code;
            }
            
            // Set power
            if (hwValue == "Ext")
            {
                result = ppCom.PowerOff(out strError);
            }
            else
            {
                ppCom.SetPowerVoltage(hwValue, out strError);
                result = ppCom.PowerOn(out strError);
                // Waits 100 ms after powering on, before PowerOn's result is checked; only the I2C
                // path has this delay.
                Thread.Sleep(100);
            }

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(strError);
            }

            return code;
        }

        /// <summary>
        /// Reads the programmer version string and classifies it into status and msg. The returned
        /// code reports only read or parse failures, so an obsolete or unsupported unit still
        /// returns OK with the verdict in status.
        /// </summary>
        public override CyErrorCode GetPortUpgradeStatus(out CyVersionStatus status, out string msg)
        {
            string retVer;
            string strError;

            CyErrorCode versionParsingErr = new CyErrorCode("Incorrect version format for '" + this.PortName + "' port");

            // Obsolete is the value left in status when the version string cannot be parsed.
            status = CyVersionStatus.Obsolete;
            msg = "";
            int ver;
            int resultVer = ppCom.GetProgrammerVersion(out retVer, out strError);

            if (!this.SUCCEEDED(resultVer))
            {
                status = CyVersionStatus.Unknown;
                msg = "Can not read programmer version.";
                return new CyErrorCode(resultVer, strError);
            }

            try
            {
                // Expects the version as the third space-separated token, written as major.minor.
                string[] verArray = retVer.Split(new char[] { ' ' });
                if (verArray.Length < 3)
                {
                    return versionParsingErr;
                }
                string[] version = verArray[2].Split(new char[] { '.' });
                if (version.Length != 2)
                {
                    return versionParsingErr;
                }
                // Packs major into the high byte: a token "2.4" gives (2 << 8) | 4 = 516, so the
                // later comparisons with (256 * 2) + 3 and (256 * 2) + 4 match versions 2.3 and
                // 2.4.
                ver = (Convert.ToInt32(version[0]) << 8 | Convert.ToInt32(version[1]));
            }
            catch
            {
                // Convert.ToInt32 throws on a non-numeric part; the error returned then carries
                // the version call's own result and message.
                return new CyErrorCode(resultVer, strError);
            }

            int id;

            // With the FWstatus outdated-firmware flag set, versions below 2.3 are Obsolete,
            // exactly 2.4 gets UpgradeToTuneUp, and every other version, 2.3 included, gets
            // UpgradeToRelease with FWstatus's message.
            if (FWstatus.m_fOutdatedFW)
            {
                if (ver < (256 * 2) + 3)
                {
                    msg = "This MiniProg3 is obsolete and not supported, can not be used.";
                    status = CyVersionStatus.Obsolete;
                }
                else if (ver == (256 * 2) + 4)
                {
                    msg = "Detected a Miniprog3 device that is out of date. Please check the Miniprog3 device revision on the back of the programmer.";
                    msg = msg + " If the revision is Rev5 or Rev6, this is an out of date Beta programmer and will not function with CY8CTMA30xD/E devices when updated.";
                    msg = msg + " The latest release of the CY8CKIT-002 kit is available on the Galdenia online store.";
                    msg = msg + " http://www.vendor-store.example/go/cy8ckit-002";
                    msg = msg + " If the revision is *A then you may update the firmware with full functionality.";

                    status = CyVersionStatus.UpgradeToTuneUp;
                }
                else
                {
                    msg = FWstatus.m_sFWupdateMsg;
                    status = CyVersionStatus.UpgradeToRelease;
                }
            }
            else
            {
                // Without the flag, only version 2.3 is Un_Supported; every other version is
                // Release.
                if (ver == (256 * 2) + 3)
                {
                    msg = "This Beta MiniProg3 unit is no longer supported by Galdenia Semiconductor.";
                    msg = msg + " Please switch to the CY8CKIT-002 available at the Galdenia online store.";
                    msg = msg + " http://www.vendor-store.example/go/cy8ckit-002";
                    status = CyVersionStatus.Un_Supported;
                }
                else
                {
                    // A revision ID of 0 appends a note to the reported version; if the ID read
                    // fails, the plain version string is reported.
                    resultVer = ppCom.GetProgrammerRevID(out id, out strError);
                    if (this.SUCCEEDED(resultVer) && (id == 0))
                    {
                        retVer += " HW Rev.7 - Special build supporting PowerCycle Acquire in SWD mode. No support for JTAG or ISSP.";
                    }
                    status = CyVersionStatus.Release;
                    msg = retVer;
                }
            }

            return CyErrorCode.OK;
        }

        /// <summary>
        /// Acts only when ACQUIRE_PROTOCOL is the dictionary's sole entry, otherwise returns FAIL.
        /// The value must be a boxed CyTransferProtocol or the cast throws and an error is
        /// returned. The stored value decides the acquire path of the next PortAcquire.
        /// </summary>
        private CyErrorCode SetAcquireProtocol(Dictionary<string, object> param)
        {
            if (param.Count == 1 && param.ContainsKey("ACQUIRE_PROTOCOL"))
            {
                try
                {
                    object newAcquireProtocol;
                    bool res = param.TryGetValue("ACQUIRE_PROTOCOL", out newAcquireProtocol);
                    if (!res)
                    {
                        return new CyErrorCode("Cannot set '" + newAcquireProtocol + "' protocol");
                    }

                    this.AcquireProtocol = (CyTransferProtocol)newAcquireProtocol;
                }
                catch
                {
                    return new CyErrorCode("Cannot set Acquire Protocol");
                }

                return CyErrorCode.OK;
            }

            return CyErrorCode.FAIL;
        }

        /// <summary>
        /// Acts only when JTAG_CHAIN_CONFIG is the sole entry, holding an object[] of exactly two
        /// items: a boxed byte device count and a byte[] of lengths, for example new object[] {
        /// (byte)2, new byte[] { 4, 8 } }. Unboxing needs an actual byte, so a boxed int count
        /// throws and yields the chain configuration error.
        /// </summary>
        private CyErrorCode SetJtagChainConfig(Dictionary<string, object> param)
        {
            if (param.Count == 1 && param.ContainsKey("JTAG_CHAIN_CONFIG"))
            {
                try
                {
                    string strError;
                    object jtagChainConfig;

                    bool res = param.TryGetValue("JTAG_CHAIN_CONFIG", out jtagChainConfig);
                    if (!res)
                    {
                        return new CyErrorCode("Cannot set chain configuration");
                    }

                    object[] chainConfigObjctArray = (object[])jtagChainConfig;
                    if (chainConfigObjctArray.Length != 2)
                    {
                        return new CyErrorCode("Incorrect chain configuration found");
                    }
                    byte numDevices = (byte)chainConfigObjctArray[0];
                    byte[] lengths = (byte[])chainConfigObjctArray[1];
                    int result = ppCom.JTAG_SetChainConfig(numDevices, lengths, out strError);
                    // Success or failure comes straight from JTAG_SetChainConfig's result and
                    // message.
                    return new CyErrorCode(result, strError);
                }
                catch (Exception)
                {
                    return new CyErrorCode("Incorrect chain configuration found");
                }
            }

            return CyErrorCode.FAIL;
        }

        /// <summary>
        /// Re-reads the stored settings for the current protocol and sends their FREQUENCY to both
        /// ppCom and ppLibrary, so acquisition runs at the configured clock. Lookup failures keep
        /// their error value but get an acquire-failure message.
        /// </summary>
        private CyErrorCode RestoreFrequency()
        {
            string strError, hwValue;
            XmlDocument xmlSettings;

            CyErrorCode code = this.GetSettingsByProtocol(this.GetControls(), this.GetProtocol(), out xmlSettings);

            if (code.IsNotOk)
            {
                return new CyErrorCode(code.Error, "Can not acquire device, failed to set clock frequency.");
            }

            code = xmlParsers.GetHwValue(xmlSettings, "FREQUENCY", out hwValue);

            if (code.IsNotOk)
            {
                return new CyErrorCode(code.Error, "Can not acquire device, failed to set clock frequency.");
            }

            enumFrequencies freq = (enumFrequencies)int.Parse(hwValue, NumberStyles.AllowHexSpecifier);

            int result = ppCom.SetProtocolClock(freq, out strError);
            ppLibrary.SetProtocolClock(freq);

            return new CyErrorCode(result, strError);
        }

        #region Port Interface implementation
        /// <summary>
        /// Acquires only on JTAG or SWD ports. The clock is restored first, and its OK code is what
        /// a successful acquire returns.
        /// </summary>
        public override CyErrorCode PortAcquire(CyAcquireTarget mode)
        {
            string strLog;
            CyTransferProtocol transferPort = this.GetProtocol();

            switch (transferPort)
            {
                case CyTransferProtocol.JTAG:
                case CyTransferProtocol.SWD:
                    {
                        // Restore frequency
                        CyErrorCode err = this.RestoreFrequency();

                        if (err.IsNotOk)
                        {
                            return err;
                        }

                        // Both AcquireProtocol and the port are JTAG, so the chip is acquired
                        // directly with DAP_AcquireChip2.
                        if ((this.AcquireProtocol == CyTransferProtocol.JTAG) && (transferPort == CyTransferProtocol.JTAG))
                        {
                            // The CyAcquireTarget value is narrowed to a single byte for the COM
                            // call.
                            byte[] acqMode = new byte[] { (byte)mode };
                            int resultWv = this.ppCom.DAP_AcquireChip2(acqMode, out strLog);

                            if (!this.SUCCEEDED(resultWv))
                            {
                                return new CyErrorCode(strLog);
                            }
                        }
                        else
                        {
                            // A JTAG port whose AcquireProtocol is SWD switches to SWD for
                            // DAP_AcquireChip1 and back to JTAG afterwards; an SWD port only calls
                            // DAP_AcquireChip1.
                            if (transferPort == CyTransferProtocol.JTAG)
                            {
                                int resultProt = this.ppCom.SetProtocol(enumInterfaces.SWD, out strLog);

                                if (!this.SUCCEEDED(resultProt))
                                {
                                    return new CyErrorCode(resultProt, strLog);
                                }
                            }

                            byte[] acqMode = new byte[] { (byte)mode };
                            int resultWv = this.ppCom.DAP_AcquireChip1(acqMode, out strLog);

                            if (!this.SUCCEEDED(resultWv))
                            {
                                return new CyErrorCode(strLog);
                            }

                            if (transferPort == CyTransferProtocol.JTAG)
                            {
                                int resultProt = this.ppCom.SetProtocol(enumInterfaces.JTAG, out strLog);

                                if (!this.SUCCEEDED(resultProt))
                                {
                                    return new CyErrorCode(resultProt, strLog);
                                }
                            }
                        }
                        return err;
                    }
                default:
                    return new CyErrorCode("Device can be acquired in SWD/JTAG mode only.");
            }
        }

        public override string GetPortType()
        {
            return PortType.TYPE;
        }

        /// <summary>
        /// Fills portStats with POWER and VOLTAGE_ADC read from the programmer, then FREQUENCY (and
        /// CONNECTOR for SWD) from the matching control's stored values, then PROTOCOL. portStats
        /// stays null if the power read fails and is only partly filled if a later step fails.
        /// </summary>
        public override CyErrorCode GetPortStatus(out Dictionary<string, object> portStats)
        {
            CyTransferProtocol prot = this.GetProtocol();
            portStats = null;
            
            string strError;
            int currentVoltageADC;
            int powerStatus;
            int result = this.ppCom.GetPower1(out powerStatus, out currentVoltageADC, out strError);

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(result, strError);
            }

            portStats = new Dictionary<string, object>
            {
                { "POWER", powerStatus},
                { "VOLTAGE_ADC", currentVoltageADC }
            };

            string id;
            CyTransferProtocol transferProto;
            XmlDocument xmlDoc = null;

            // Takes the first control whose protocol matches the current one; its GetData supplies
            // the stored settings.
            foreach(IControlAdapter control in this.GetControls())
            {
                control.GetID(out id, out transferProto);
                if (transferProto == this.GetProtocol())
                {
                    xmlDoc = control.GetData();
                    break;
                }
            }

            // No matching control means no settings exist for the current protocol; portStats then
            // holds only the power entries.
            if (xmlDoc == null)
            {
                return new CyErrorCode("Can't get status, since '" + this.GetProtocol() + "' protocol not found.");
            }

            string hwValue;

            CyErrorCode err = xmlParsers.GetPhValue(xmlDoc, "FREQUENCY", out hwValue);
            if (err.IsNotOk)
            {
                return err;
            }
            
            // Physical values are parsed as decimal, unlike the hex hardware values read by the
            // Apply_* methods.
            int freq = Convert.ToInt32(hwValue);
            portStats.Add("FREQUENCY", freq);

            if (prot == CyTransferProtocol.SWD)
            {
                err = xmlParsers.GetPhValue(xmlDoc, "CONNECTOR", out hwValue);
                if (err.IsNotOk)
                {
                    return err;
                }

                int connector = Convert.ToInt32(hwValue);
                portStats.Add("CONNECTOR", connector);
            }
            
            portStats.Add("PROTOCOL", this.GetProtocol());

            return err;
        }

        /// <summary>
        /// devices is set to an empty array first so it is assigned on every path; JTAG ports
        /// enumerate through the SWD routine.
        /// </summary>
        public override CyErrorCode EnumerateDevices(out string[] devices)
        {
            devices = new string[0];

            switch (GetProtocol())
            {
                case CyTransferProtocol.I2C:
                    return EnumerateI2CDevices(out devices);
                case CyTransferProtocol.JTAG:
                case CyTransferProtocol.SWD:
                    return EnumerateSWDDevices(out devices);
                default:
                    return new CyErrorCode("Can't enumerate devices for '" + this.GetProtocol() + "' protocol");
            }
        }

        /// <summary>
        /// Works only on SWV ports; result is null if ppCom returns anything other than a byte
        /// array.
        /// </summary>
        public override CyErrorCode RequestSwvPackets(out byte[] result)
        {
            result = null;

            if (this.GetProtocol() != CyTransferProtocol.SWV)
            {
                return new CyErrorCode("Selected protocol isn't SWV");
            }

            object resultArr;
            string strError;

            int res = this.ppCom.SWV_ReadData(out resultArr, out strError);
            if (!this.SUCCEEDED(res))
            {
                return new CyErrorCode (strError);
            }

            result = resultArr as byte[];
            return CyErrorCode.OK;
        }

        /// <summary>
        /// Sends data with restartLocation appended as one trailing byte: data { 0x08, 0x01 } with
        /// restartLocation 1 becomes { 0x08, 0x01, 0x01 }. data must be non-null and non-empty, and
        /// result is taken from the reply even when the transfer fails.
        /// </summary>
        public override CyErrorCode SendI2CPacket(byte[] data, int restartLocation, out byte[] result)
        {
            result = null;

            if (data.Length <= 0)
            {
                return new CyErrorCode("Incorrect dataIN size length");
            }

            object resultArr;
            string strError;
            byte[] transferData = new byte[data.Length + 1];

            for (int i = 0; i < data.Length; ++i)
            {
                transferData[i] = data[i];
            }

            // The cast keeps only the low byte, so 300 would be sent as 44.
            transferData[transferData.Length - 1] = (byte)restartLocation;
            int resultWv = ppCom.USB2IIC_DataTransfer(transferData, out resultArr, out strError);
            
            result = resultArr as byte[];  

            if (this.SUCCEEDED(resultWv))
            {
                return CyErrorCode.OK;
            }

            return new CyErrorCode("Failed to send I2C packet (Service API)!");
        }

        /// <summary>
        /// Works only on JTAG ports; tdiTms goes to jtagio as given and the reply comes back as a
        /// byte array or null.
        /// </summary>
        public override CyErrorCode SendJtagPacket(byte[] tdiTms, out byte[] result)
        {
            result = null;
            if (this.GetProtocol() != CyTransferProtocol.JTAG)
            {
                return new CyErrorCode("Selected protocol isn't JTAG");
            }

            object resultArr;
            int resultWv = ppCom.jtagio(1, tdiTms, out resultArr);

            if (!this.SUCCEEDED(resultWv))
            {
                return new CyErrorCode("Failed to send JTAG packet (jtagio)");
            }

            result = resultArr as byte[];

            return CyErrorCode.OK;
        }

        /// <summary>
        /// Dispatches on the first key found, checked in this order: VISUAL_IDENTIFY,
        /// ACQUIRE_PROTOCOL, JTAG_CHAIN_CONFIG; any other dictionary goes to the base class. Extra
        /// keys are ignored with VISUAL_IDENTIFY but make the other two helpers return FAIL.
        /// </summary>
        public override CyErrorCode SetParameter(Dictionary<string, object> param)
        {
            if (param.ContainsKey("VISUAL_IDENTIFY"))
            {
                int visualEnable;
                string strError;

                try
                {
                    // Convert.ToInt32 accepts values such as 1, "1" or true; anything that does
                    // not convert to 0 or 1 lands in the catch below.
                    visualEnable = Convert.ToInt32(param["VISUAL_IDENTIFY"]);

                    if ((visualEnable != 0) && (visualEnable != 1))
                    {
                        throw new Exception();
                    }
                }
                catch
                {
                    return new CyErrorCode("Incorrect key value found");
                }

                int result = ppCom.ProgrammerLedState(-1, visualEnable, out strError);

                if (!SUCCEEDED(result))
                {
                    return new CyErrorCode(result, strError);
                }

                return CyErrorCode.OK;
            }
            else if (param.ContainsKey("ACQUIRE_PROTOCOL"))
            {
                CyErrorCode res = this.SetAcquireProtocol(param);
                return res;
            }
            else if (param.ContainsKey("JTAG_CHAIN_CONFIG"))
            {
                CyErrorCode res = this.SetJtagChainConfig(param);
                return res;
            }
            else
            {
                return base.SetParameter(param);
            }
        }
        #endregion
    }
}
