/*
 * Defines an SWD-only port family. CyPort_FX2LP supplies the SWD apply step, a power status report
 * and SWD device enumeration, and CyPort_FX2LP_SWD adds the static description with the type name
 * and controls. IsPortFX2LP decides whether a port name belongs to the family by looking up its
 * type and comparing it with the FX2LP-SWD string. Settings flow from XML through Apply_SWD into
 * ppCom calls, which stop at the first failed step.
 */
using System;
using System.Xml;

using System.Collections.Generic;
using System.IO.Ports;

namespace PP_PC_Wrapper
{
    internal class CyPort_FX2LP : CyPort_Hybrid
    {
        public CyPort_FX2LP()
        {
        }

        public static CyPortType[] GetArbitrary_FX2LP_PortTypes()
        {
            // Always returns an empty array, so this family adds no extra port types.
            CyPortType[] portTypes = new CyPortType[] {};
            return portTypes;
        }

        public static bool IsPortFX2LP(string portName)
        {
            char[] delimiter = { '/' };
            string[] FriendlyNameParts = portName.Split(delimiter);
            if (FriendlyNameParts.Length == 0)
                return false;
            string portType;
            PP_Accessor.CyErrorCode ret;
            // Membership depends only on the type looked up for the full name, and a failed lookup
            // counts as not belonging.
            ret = GetPortTypeByName(portName, out portType);
            if (ret.IsNotOk)
                return false;
            // An exact, case-sensitive match against the type string used in
            // CyPort_FX2LP_SWD.portType.
            if (portType == "FX2LP-SWD")
                return true;
            return false;
        }

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Apply_SWD
        // Attempts to apply the settings provided by xml that represents SWD protocol
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        override protected PP_Accessor.CyErrorCode Apply_SWD(XmlDocument xmlSettings)
        {
            // Unlike the hybrid SWD setup, no frequency or connector is applied. POWER must be
            // present in the settings, but the supply is switched on whatever its value.
            PP_Accessor.CyErrorCode outErrorCode;
            int status = (int)PP_COM_Wrapper.COM_Status.ST_OK;
            string strErrorMsg;
            // set interfacemode to SWD
            status = ppCom.SetProtocol(PP_COM_Wrapper.enumInterfaces.SWD, out strErrorMsg);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(strErrorMsg);

            // Set Acquire mode
            string value = "";
            outErrorCode = xmlParsers.GetHwValue(xmlSettings, "ACQUIRE_MODE", out value);
            if (outErrorCode.IsNotOk)
                return outErrorCode;
            // The acquire mode is passed as the raw settings string, as in the hybrid ports.
            status = ppCom.SetAcquireMode(value, out strErrorMsg);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(strErrorMsg);

            // Set power
            outErrorCode = xmlParsers.GetHwValue(xmlSettings, "POWER", out value);
            if (outErrorCode.IsNotOk)
                return outErrorCode;
            status = ppCom.PowerOn(out strErrorMsg);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(strErrorMsg);

            return outErrorCode;


        }


        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // GetPortStatus()
        // This method should return a status of the port
        // Returned values are:
        //      POWER, FREQUENCY, PROTOCOL
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        public override PP_Accessor.CyErrorCode GetPortStatus(out Dictionary<string, object> portStats)
        {
            PP_Accessor.CyErrorCode ret = PP_Accessor.CyErrorCode.OK;
            PP_Accessor.CyTransferProtocol protocol = GetProtocol();
            portStats = null;

            string strErrorMsg = "";

            portStats = null;

            // Try to get power status
            int status, temp, volts;
            // Only the voltage from GetPower1 is reported, and the second value is read and
            // dropped. A failed read returns with portStats null.
            status = ppCom.GetPower1(out volts, out temp, out strErrorMsg);
            if (!SUCCEEDED(status))
                return new PP_Accessor.CyErrorCode(status, strErrorMsg);
            portStats = new Dictionary<string, object>();
            portStats.Add("POWER", volts);
            // Get frequency
            int freq = 1500000;
            // FREQUENCY is the fixed value 1500000, not read from the device or the settings.
            // PROTOCOL is always reported as SWD, whatever GetProtocol returns.
            portStats.Add("FREQUENCY", freq);

            // Fill the status struct and return
            portStats.Add("PROTOCOL", PP_Accessor.CyTransferProtocol.PROTOCOL_SWD);

            return ret;
        }

        /// <summary>
        /// Only SWD can be enumerated. Other protocols get an error and an empty array.
        /// </summary>
        public override PP_Accessor.CyErrorCode EnumerateDevices(out string[] devices)
        {
            devices = new string[0];
            PP_Accessor.CyTransferProtocol protocol = GetProtocol();
            if (protocol == PP_Accessor.CyTransferProtocol.PROTOCOL_SWD)
            {
                return this.EnumerateSWDDevices(out devices);
            }
            else
                return new PP_Accessor.CyErrorCode("Can't enumerate devices for '" + GetProtocol().ToString() + "' protocol");
        }
    }

    internal class CyPort_FX2LP_SWD : CyPort_FX2LP
    {
        public CyPort_FX2LP_SWD()
            : base()
        {
        }

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // GetControls()
        // Should return a list of IControlAdapters that represents which controls are supported by this DLL
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        override protected List<IControlAdapter> GetControls()
        {
            // Both overrides read this class's own static portType, which is built by passing the
            // type name to GetAllControls.
            return portType.CONTROLS;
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
        // CyPortType static variable encapsulates the name of port and controls used by this port
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        static Settings_FX2LP form = new Settings_FX2LP();
        /// <summary>
        /// Uses the same FX2LP-SWD text that IsPortFX2LP compares against, and SWD is the only
        /// protocol flag set.
        /// </summary>
        public static CyPortType portType = new CyPortType("FX2LP-SWD", PP_Accessor.CyTransferProtocol.PROTOCOL_SWD,
                                            form.GetAllControls("FX2LP-SWD"));

    }
}
