/*
 * Gives ports that talk through the PSoC Programmer COM object a download routine and I2C packet
 * transfer. ExecuteDownloading is the body of the thread that the base Program method starts, and
 * it drives the ppLibrary object that InitializePort created. SendI2CPacket turns one caller array
 * into one or two I2C_DataTransfer calls, depending on whether a restart position is given, and
 * joins the received bytes into one result. I2C transfers are refused unless ApplySettings has
 * made I2C the current protocol.
 */
using PP_Accessor;

namespace PP_PC_Wrapper
{
    class CyPort_COM : CyPort
    {
        /// <summary>
        /// Runs on the download thread with the DownloadParams copy boxed by Program. Every option
        /// is set on ppLibrary before PSoC3_Program_Debugger is called. Progress reaches callers
        /// through Event_DownloadStatus, which InitializePort registered.
        /// </summary>
        protected override void ExecuteDownloading(object parameters)
        {
            DownloadParams param = (DownloadParams)parameters;

            // Assing file name
            ppLibrary.SetHexFile(param.hexFile);
            ppLibrary.SetAutoChipDetection(true);

            // Set check on silicon ID if it is enabled
            ppLibrary.SetStrict(m_SiliconID_Check);

            // Only the hex file and the silicon ID check come from the caller; partial
            // programming, chip lock and creator mode are fixed here.
            ppLibrary.SetPartialProgram(true);
            ppLibrary.SetChipLock(false);
            ppLibrary.SetCreatorMode(true);
            ppLibrary.PSoC3_Program_Debugger();
        }

       

        /// <summary>
        /// Layout of data: data[0] is the write slave byte, followed by the write bytes. With a
        /// restart, data[restartLocation + 1] is the read slave byte, and the bytes after it form
        /// the read portion. The address sent is the slave byte shifted right by one, and the
        /// byte's low bit goes into the flags.
        /// </summary>
        public override CyErrorCode SendI2CPacket(byte[] data, int restartLocation, out byte[] result)
        {
            string strErr = "";
            result = null;

            // Check first for requested protocol
            if (GetProtocol() != CyTransferProtocol.I2C)
            {
                return new CyErrorCode("Selected protocol isn't I2C");
            }

            if (data.Length <= 0)
            {
                return new CyErrorCode("Incorrect input array format");
            }

            // Check for restart
            if (restartLocation > 0)
            {
                int wrtLen = restartLocation;
                // Two slave bytes are excluded. Example: Length 7 and restartLocation 3 give write
                // bytes data[1..3], read slave data[4] and rdLen 2 (data[5..6]).
                int rdLen = data.Length - wrtLen - 2;
                
                if (wrtLen <= 0 || rdLen <= 0)
                {
                    return new CyErrorCode("Incorrect input data");
                }

                int wrtSlave = data[0];
                int rdSlave = data[restartLocation + 1];

                // Example: slave byte 0x51 gives address 0x28 and wrtFlag 0x0003.
                int wrtFlag = 0x0002 | (wrtSlave & 0x01);
                int rdFlag = 0x000C | (rdSlave & 0x01);

                byte[] dataWrt = new byte[wrtLen];
                int i;
                for (i = 0; i < dataWrt.Length; i++)
                {
                    dataWrt[i] = data[i + 1];
                }

                byte[] dataRd = new byte[rdLen];
                int j; 
                for (j = 0; j < dataRd.Length; j++)
                {
                    dataRd[j] = data[restartLocation + 2 + j];
                }

                object recData = null;
                object recDataLast = null;

                // First I2C portion
                int hr = ppCom.I2C_DataTransfer(wrtSlave >> 1, wrtFlag, wrtLen, dataWrt, out recData, out strErr);

                if (!SUCCEEDED(hr))
                {
                    return new CyErrorCode(strErr);
                }

                byte[] firstRd = recData as byte[];

                // Second I2C portion
                hr = ppCom.I2C_DataTransfer(rdSlave >> 1, rdFlag, rdLen, dataRd, out recDataLast, out strErr);

                if (!SUCCEEDED(hr))
                {
                    return new CyErrorCode(strErr);
                }

                byte[] secondRd = recDataLast as byte[];

                //Compile together receives
                result = new byte[firstRd.Length + 1 + secondRd.Length + 1];

                // Result layout is the first bytes, 0x8C, the second bytes, 0x8C. Example: 2 and 3
                // received bytes give 7 bytes, with 0x8C at indices 2 and 6.
                for (int i2 = 0; i2 < firstRd.Length; i2++ )
                {
                    result[i2] = firstRd[i2];
                }
                result[firstRd.Length] = 0x8C;

                for (int j2 = 0; j2 < secondRd.Length; j2++)
                {
                    result[firstRd.Length + 1 + j2] = secondRd[j2];
                }
                result[firstRd.Length + 1 + secondRd.Length] = 0x8C;
            }
            else
            {
                // A restartLocation of zero or less sends everything after the slave byte in one
                // transfer and copies the reply unchanged.
                int wrtLen = data.Length - 1;
                int wrtSlave = data[0];
                int wrtFlag = 0x000A | (wrtSlave & 0x01);

                object recData = null;

                byte[] dataTrans = new byte[wrtLen];
                int i;
                for (i = 0; i < dataTrans.Length; ++i)
                {
                    dataTrans[i] = data[i + 1];
                }

                int hr = ppCom.I2C_DataTransfer(wrtSlave >> 1, wrtFlag, wrtLen, dataTrans, out recData, out strErr);

                if (!SUCCEEDED(hr))
                {
                    return new CyErrorCode(strErr);
                }

                byte[] bRecData = recData as byte[];

                result = new byte[bRecData.Length];
                for (int i2 = 0; i2 < bRecData.Length; i2++)
                {
                    result[i2] = bRecData[i2];
                }
            }

            return CyErrorCode.OK;
        }
    }
}
