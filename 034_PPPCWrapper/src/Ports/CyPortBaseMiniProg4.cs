/*
 * Adapts a MiniProg4 programmer to the port interface on top of CyPortBaseCOM. It supports SWD
 * setup, I2C and SWD enumeration, raw SWD packets and acquisition in SWD mode only. Apply_SWD sets
 * the protocol and acquire mode, then passes the POWER value to ApplyPower. ApplyPower checks the
 * programmer's power capabilities before switching the supply. Controls come from one static form
 * that every instance shares.
 */
namespace PP_PC_Wrapper.Ports
{
    using PP_Accessor;
    using PP_COM_Wrapper;
    using PP_PC_Wrapper.Controls;
    using System;
    using System.Collections.Generic;
    using System.Xml;

    internal class CyPortBaseMiniProg4 : CyPortBaseCOM
    {
        private static readonly ControlsMiniProg4 ControlsForm = new ControlsMiniProg4();
        /// <summary>
        /// The port type registers SWD as its protocol and the controls built from the shared
        /// static form.
        /// </summary>
        public static CyPortType PortType = new CyPortType("MiniProg4", CyTransferProtocol.SWD, ControlsForm.GetAllControls());

        protected override List<IControlAdapter> GetControls()
        {
            return PortType.CONTROLS;
        }

        /// <summary>
        /// Sets protocol, acquire mode and then power, stopping at the first failure; unlike the
        /// MiniProg3 port, no clock frequency or connector is read or set here.
        /// </summary>
        protected override CyErrorCode Apply_SWD(XmlDocument xmlSettings)
        {
            string strError;
            int result = this.ppCom.SetProtocol(enumInterfaces.SWD, out strError);

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(strError);
            }

            string hwValue;
            CyErrorCode code = xmlParsers.GetHwValue(xmlSettings, "ACQUIRE_MODE", out hwValue);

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

            result = this.ApplyPower(hwValue, out strError);

            if (!this.SUCCEEDED(result))
            {
                return new CyErrorCode(strError);
            }

            return code;
        }

        /// <summary>
        /// Returns -1 if the capability query fails or power is null or empty. Ext powers off only
        /// when power control exists; otherwise nothing is done and 0 is returned. Any other value
        /// sets the voltage when voltage control exists and powers on when power control exists, so
        /// with neither capability the result is 0.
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
                        // A failed PowerOn still counts as success (0) when IsPowered reports that
                        // the target already has power.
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
        /// Reports POWER and VOLTAGE_ADC from the programmer, and FREQUENCY from the stored
        /// settings only for I2C and SPI. SWD always reports 2000000, and any other protocol
        /// reports 0 from the initial "0". No CONNECTOR entry is added.
        /// </summary>
        public override CyErrorCode GetPortStatus(out Dictionary<string, object> portStats)
        {
            CyErrorCode code = CyErrorCode.OK;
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

            // Uses the first control whose protocol matches the current one as the source of
            // stored settings.
            foreach (IControlAdapter control in this.GetControls())
            {
                control.GetID(out id, out transferProto);
                if (transferProto == prot)
                {
                    xmlDoc = control.GetData();
                    break;
                }
            }

            if (xmlDoc == null)
            {
                return new CyErrorCode("Can't get status, since '" + this.GetProtocol() + "' protocol not found.");
            }

            string hwValue = "0";

            if ((prot == CyTransferProtocol.I2C) || (prot == CyTransferProtocol.SPI))
            {
                code = xmlParsers.GetPhValue(xmlDoc, "FREQUENCY", out hwValue);
                if (code.IsNotOk)
                {
                    return code;
                }
            }
            else if (prot == CyTransferProtocol.SWD)
            {
                hwValue = "2000000";
            }

            int freq = Convert.ToInt32(hwValue);
            portStats.Add("FREQUENCY", freq);
            portStats.Add("PROTOCOL", this.GetProtocol());

            return code;
        }

        public override string GetPortType()
        {
            return PortType.TYPE;
        }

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
                    return new CyErrorCode("Can't enumerate devices for '" + this.GetProtocol() + "' protocol");
            }
        }

        /// <summary>
        /// Works only on SWD ports; data goes to SWD_SendPacket as given and the reply is returned
        /// as a byte array or null.
        /// </summary>
        public override CyErrorCode SendSwdPacket(byte[] data, out byte[] result)
        {
            result = null;
            if (this.GetProtocol() != CyTransferProtocol.SWD)
            {
                return new CyErrorCode("Selected protocol isn't SWD");
            }
            object obj;
            string strError;

            int res = ppCom.SWD_SendPacket(data, out obj, out strError);
            if (!SUCCEEDED(res))
            {
                return new CyErrorCode(strError);
            }

            result = obj as byte[];
            return CyErrorCode.OK;
        }

        /// <summary>
        /// Acquires with DAP_AcquireChip1 on SWD ports only, with mode narrowed to a single byte
        /// and no clock restore beforehand.
        /// </summary>
        public override CyErrorCode PortAcquire(CyAcquireTarget mode)
        {
            CyErrorCode code = CyErrorCode.OK;
            if (GetProtocol() == CyTransferProtocol.SWD)
            {
                string strError;
                byte[] buff = new byte[] { (byte)mode };
                int res = ppCom.DAP_AcquireChip1(buff, out strError);

                if (!SUCCEEDED(res))
                {
                    code = new CyErrorCode(strError);
                }
            }
            else
            {
                code = new CyErrorCode("Device can be acquired in SWD mode only.");
            }

            return code;
        }
    }
}
