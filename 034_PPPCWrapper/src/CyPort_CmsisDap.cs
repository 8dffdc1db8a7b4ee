/*
 * Adapts a CMSIS-DAP probe to the CyPort_COM port model with SWD as its only transfer protocol.
 * The class-wide portType holds the control adapters, and GetControls hands them to the base class
 * and to GetPortStatus. Applying SWD settings only selects the SWD interface in ppCom. Packet
 * exchange and chip acquire run only while the current protocol is SWD, and they pass each ppCom
 * error message back inside a CyErrorCode.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using PP_Accessor;
using PP_COM_Wrapper;


namespace PP_PC_Wrapper
{
    class CyPort_CmsisDap : CyPort_COM
    {
        /// <summary>
        /// Static initializers run in textual order, so form already exists when portType reads its
        /// controls on the next line; both are created once per class, not once per port.
        /// </summary>
        static Settings_CmsisDap form = new Settings_CmsisDap();
        public static CyPortType portType = new CyPortType("CMSIS-DAP", CyTransferProtocol.SWD, form.GetAllControls());

        public CyPort_CmsisDap() { }

        protected override List<IControlAdapter> GetControls()
        {
            return portType.CONTROLS;
        }

        /// <summary>
        /// The xmlSettings argument is not read; applying SWD only switches the hardware interface,
        /// and on failure the message ppCom writes into s becomes the error.
        /// </summary>
        protected override CyErrorCode Apply_SWD(System.Xml.XmlDocument xmlSettings)
        {
            int res = (int)enumErrorCodes.OK;
            String s;

            // Select Hardware Interface
            res = ppCom.SetProtocol(enumInterfaces.ifSWD, out s);
            if (!SUCCEEDED(res))
                return new CyErrorCode(s);

            return CyErrorCode.OK;
        }


        public override CyErrorCode GetPortStatus(out Dictionary<String, object> portStats)
        {
            CyErrorCode err = CyErrorCode.OK;
            CyTransferProtocol portProtocol = this.GetProtocol();
            portStats = new Dictionary<String, object>();

            // Get apply settings
            String controlName = "";
            CyTransferProtocol protocol;
            System.Xml.XmlDocument cntrl = null;
            // Takes the first control whose protocol equals the current one; its XML data is used
            // only in the null test below.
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
            // SWD reports the fixed value 10000000 and any other protocol reports 0, both parsed
            // from decimal text.
            if (portProtocol == CyTransferProtocol.SWD)
            {
                frequencyStr = "10000000";
            }
            int frequency = System.Convert.ToInt32(frequencyStr);
            portStats.Add("FREQUENCY", frequency);
            portStats.Add("PROTOCOL", this.GetProtocol());

            return err;
        }

        public override string GetPortType()
        {
            return CyPort_CmsisDap.portType.TYPE;
        }

        public override CyErrorCode EnumerateDevices(out String[] devices)
        {
            // Assigned first so the caller gets an empty array rather than null when the protocol
            // is not SWD.
            devices = new String[0];
            CyTransferProtocol portProtocol = GetProtocol();
            switch (portProtocol)
            {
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

            // The "as" cast yields null if ppCom returns something other than a byte array, and
            // the method still returns OK.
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
                // one-element array.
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
