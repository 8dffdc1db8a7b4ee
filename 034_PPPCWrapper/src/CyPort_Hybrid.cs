/*
 * Drives programming and debug-probe operations through the base CyPort rather than CyPort_COM.
 * ComName_2_ServiceName turns a "type/suffix" port name into a service name by mapping the device
 * type to a fixed prefix. ExecuteDownloading configures ppLibrary with a fixed set of options from
 * a DownloadParams object and then starts programming. Chip acquire runs only in SWD, while raw
 * packets go to ppCom under either SWD or SWV. Port initialization and finalization just return
 * the base result.
 */
using System;
using PP_Accessor;
using PP_COM_Wrapper;


namespace PP_PC_Wrapper
{
    class CyPort_Hybrid : CyPort
    {
        protected override CyErrorCode InitializePort(String portName)
        {
            // Both return paths give back the base result unchanged, so this override adds no
            // steps of its own.
            CyErrorCode err = base.InitializePort(portName);
            if (err.IsNotOk)
                return err;

            return err;
        }

        protected override CyErrorCode FinalizePort()
        {
            CyErrorCode err = base.FinalizePort();

            return err;

        }

        /// <summary>
        /// Only the first two '/' segments are used, and extra segments are ignored. For example,
        /// if the first segment equals CyDeviceType.FX2LP and the second is "7", serviceName
        /// becomes "GFX2LP7". A name with fewer than two segments, or an unmapped type, returns an
        /// error, and serviceName is left empty.
        /// </summary>
        private static CyErrorCode ComName_2_ServiceName(String comName, out String serviceName)
        {
            serviceName = "";
            String[] comProps = comName.Split('/');
            if (comProps.Length < 2)
            {
                return new CyErrorCode("Given FX2LP device '" + comName + "' has incorrect format of name."); 
            }
            // A C# string switch needs constant case labels, so each CyDeviceType member used here
            // must be a const string.
            switch (comProps[0])
            {
                case CyDeviceType.MiniProg3:
                    serviceName = "MiniP3";
                    break;
                case CyDeviceType.FirstTouch3:
                    serviceName = "FTK-03";
                    break;
                case CyDeviceType.FirstTouch5:
                    serviceName = "FTK-05";
                    break;
                case CyDeviceType.DVKProg:
                    serviceName = "DVK-03";
                    break;
                case CyDeviceType.DVKProg5:
                    serviceName = "DVK-05";
                    break;
                case CyDeviceType.FX2LP:
                    serviceName = "GFX2LP";
                    break;
                default:
                    serviceName = "";
                    break;
            }
            if(serviceName == "")
            {
                return new CyErrorCode("Can not translate port name '" + comName + "' to FX2LP name");
            }

            serviceName += comProps[1];
            return CyErrorCode.OK;
        }

        protected override void ExecuteDownloading(Object parameters)
        {
            // A direct cast, so an argument of any other type throws InvalidCastException instead
            // of returning an error.
            DownloadParams dp = (DownloadParams)parameters;

            ppLibrary.SetHexFile(dp.hexFile);
            ppLibrary.SetProtocol(dp.protocol);
            ppLibrary.SetAutoChipDetection(true);
            // because ppCom sets these different values if device is different, than port protocol
            ppLibrary.SetStrict(m_SiliconID_Check);
            ppLibrary.SetPartialProgram(true);
            ppLibrary.SetChipLock(false);
            ppLibrary.SetCreatorMode(true);

            // setting JtagChain manually, if JTAG device acquired by SWD or if we downloading after custom acquire
            if (GetProtocol() == CyTransferProtocol.JTAG && m_AcquireProtocol != CyTransferProtocol.JTAG)
            {
                ppLibrary.SetJtagChainConfig(dp.activeDevice, dp.IrDr);
            }

            // This runs after every setter above, so the options it sees are the ones just set.
            // Both the success and failure branches simply return.
            int result = ppLibrary.PSoC3_Program_Debugger();

            if (!SUCCEEDED(result))
            {
                return;
            }

            return;
        }


        public override CyErrorCode PortAcquire(CyAcquireTarget mode)
        {
            CyErrorCode err = CyErrorCode.OK;

            if (GetProtocol() == CyTransferProtocol.SWD)
            {
                String ErrorMessage;
                // The acquire target enum value is narrowed to one byte and sent as a one-element
                // array.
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


        public override CyErrorCode SendSwdPacket(byte[] data, out byte[] result)
        {
            result = null;
            CyTransferProtocol currentProtocol = this.GetProtocol();
            switch (currentProtocol)
            {
                // SWV falls through to SWD here, so both protocols use the same ppCom
                // SWD_SendPacket call.
                case CyTransferProtocol.SWD:
                case CyTransferProtocol.SWV:
                    {
                        Object readDataTemp;
                        String ErrorMessage;
                        int res = ppCom.SWD_SendPacket(data, out readDataTemp, out ErrorMessage);
                        if (!SUCCEEDED(res))
                            return new CyErrorCode(ErrorMessage);

                        // The "as" cast leaves result null if ppCom returns a non-byte-array
                        // object, while OK is still returned.
                        result = readDataTemp as byte[];
                    }
                    return CyErrorCode.OK;
                default:
                    return new CyErrorCode("Selected protocol isn't SWD/SWV");
            }

        }

    }
}
