/*
 * Adapts a MiniProg4 in bridge mode, configuring I2C or SPI from a settings XML document. After
 * each protocol setup, the POWER value goes through ApplyPower, which checks the programmer's
 * power capabilities first. InitializePort runs base initialization and then passes
 * LSpiFrequencyList to the shared static settings form. GetControls returns that same form's
 * control list, as do the other MiniProg ports.
 */
namespace PP_PC_Wrapper.Ports
{
    using PP_Accessor;
    using PP_COM_Wrapper;
    using PP_PC_Wrapper.Controls;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;

    internal class CyPortBaseMiniProg4Bridge : CyPortBaseBridge
    {
        private static readonly ControlsMiniProg4Bridge SettingsForm = new ControlsMiniProg4Bridge();
        public static CyPortType PortType = new CyPortType("MiniProg4_Bridge", CyTransferProtocol.MiniProg4_Bridge, SettingsForm.GetAllControls());

        protected override List<IControlAdapter> GetControls()
        {
            return PortType.CONTROLS;
        }

        /// <summary>
        /// Sets the I2C protocol, then the speed from FREQUENCY as a hex value cast to
        /// enumI2Cspeed, then power; the first failure returns.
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

            result = this.ApplyPower(hwValue, out strError);

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(strError);
            }

            return code;
        }

        /// <summary>
        /// Reads FREQUENCY as a hex integer speed, SHIFT_DIR as bit order and MODE as SPI mode. All
        /// three go to SPI_ConfigureBus in one call before power is applied, so a bad value in any
        /// of them stops setup before the supply changes.
        /// </summary>
        protected override CyErrorCode Apply_SPI(XmlDocument xmlSettings)
        {
            string strError;
            int result = this.ppCom.SetProtocol(enumInterfaces.SPI, out strError);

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

            int speed = int.Parse(hwValue, NumberStyles.AllowHexSpecifier);

            code = xmlParsers.GetHwValue(xmlSettings, "SHIFT_DIR", out hwValue);

            if (code.IsNotOk)
            {
                return code;
            }

            enumSpiBitOrder order = (enumSpiBitOrder)int.Parse(hwValue, NumberStyles.AllowHexSpecifier);

            code = xmlParsers.GetHwValue(xmlSettings, "MODE", out hwValue);

            if (code.IsNotOk)
            {
                return code;
            }

            enumSpiMode mode = (enumSpiMode)int.Parse(hwValue, NumberStyles.AllowHexSpecifier);

            result = this.ppCom.SPI_ConfigureBus(order, mode, speed, null, out strError);

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(strError);
            }

            code = xmlParsers.GetHwValue(xmlSettings, "POWER", out hwValue);

            if (code.IsNotOk)
            {
                return code;
            }

            result = this.ApplyPower(hwValue, out strError);

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(strError);
            }

            return code;
        }

        /// <summary>
        /// Same rules as the MiniProg4 ApplyPower: -1 on a failed capability query or an empty
        /// value, Ext powers off only with power control, and a failed PowerOn counts as success if
        /// IsPowered reports power.
        /// </summary>
        private int ApplyPower(string power, out string strError)
        {
            int res = 0;
            bool isPowerControlAvailable;
            bool isVoltageControlAvailable;

            if (!this.SUCCEEDED(GetPowerCapabilities(out isPowerControlAvailable, out isVoltageControlAvailable, out strError)) || string.IsNullOrEmpty(power))
            {
                return -1;
            }

            if ((power == "Ext") && (isPowerControlAvailable == true))
            {
                res = this.ppCom.PowerOff(out strError);
            }
            else
            {
                if (power != "Ext")
                {
                    if (isVoltageControlAvailable)
                    {
                        ppCom.SetPowerVoltage(power, out strError);
                    }
                    if (isPowerControlAvailable)
                    {
                        res = this.ppCom.PowerOn(out strError);
                        if (!SUCCEEDED(res) && IsPowered())
                        {
                            res = 0;
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// The SPI frequency list on the shared form is updated even when base initialization
        /// fails; the base result is returned unchanged.
        /// </summary>
        protected override CyErrorCode InitializePort(string portName)
        {
            CyErrorCode code = base.InitializePort(portName);
            
            SettingsForm.UpdateSpiFrequencies(LSpiFrequencyList);

            return code;
        }

        public override string GetPortType()
        {
            return PortType.TYPE;
        }
    }
}
