/*
 * Adds the COM-object operations shared by several port types: hex file programming, power queries
 * and I2C transfers. ExecuteDownloading configures the ProgrammerOperations library and runs the
 * programming call. SendI2CPacket splits a caller packet into one or two I2C_DataTransfer calls
 * depending on whether a restart is requested, and merges the responses.
 */
using System;
using PP_Accessor;
using ProgrammerLibrary;
using PP_COM_Wrapper;

namespace PP_PC_Wrapper.Ports
{
	internal class CyPortBaseCOM : CyPortBase
	{
		protected override void ExecuteDownloading(object parameters)
		{
			// Throws InvalidCastException if anything but a DownloadParams is passed; of its
			// fields only HexFile is read here.
			DownloadParams tmpParams = (DownloadParams) parameters;

			ppLibrary.SetHexFile(tmpParams.HexFile);
			ppLibrary.SetAutoChipDetection(true);

			// SiliconIdCheck defaults to 1 and can be changed through SetParameter before
			// programming.
			ppLibrary.SetStrict(SiliconIdCheck);

			ppLibrary.SetPartialProgram(true);
			ppLibrary.SetChipLock(false);
			ppLibrary.SetCreatorMode(true);
			int hr = ppLibrary.PSoC3_Program_Debugger();

			SUCCEEDED(hr);
		}

		/// <summary>
		/// Method returns the status of power supply for TP
		/// </summary>
		/// <returns></returns>
		virtual protected bool IsPowered()
		{
			//Status can be 0 (No device present), 1 power controlled by TP
			//2 Target powered, 4 power is applied but we have no voltage info
			int powerStatus = 0;
			int adcReading = 0;
			string strError;

			int hr = ppCom.GetPower1(out powerStatus, out adcReading, out strError);
			// Powered when bit 0 or bit 1 of the status is set. A status of 4 (power applied, no
			// voltage info) counts as not powered, as does a failed call.
			return SUCCEEDED(hr) && (((powerStatus & 1) == 1) || ((powerStatus & 2) == 2));
		}

		virtual protected int GetPowerCapabilities(out bool canPowerDevice, out bool canControlVoltage, out string strError)
		{
			canPowerDevice = canControlVoltage = false;
			int status = -1;
			object programmerCapabilities;

			int hr = ppCom.GetProgrammerCapabilities(out programmerCapabilities, out strError);
			if (SUCCEEDED(hr) && programmerCapabilities != null)
			{
				byte[] capabilities = programmerCapabilities as byte[];
				if (capabilities != null && capabilities.Length >= 6)
				{
					status = 0;
					// Returns -1 and leaves both flags false when the call fails or gives fewer
					// than six bytes. Otherwise bit 0 of byte 1 means the device can be powered,
					// and any of the low four bits of byte 5 means voltage can be controlled.
					canPowerDevice = ((capabilities[1] & 0x01) == 0) ? false : true;
					canControlVoltage = ((capabilities[5] & 0x08) != 0 ||
										(capabilities[5] & 0x04) != 0 ||
										(capabilities[5] & 0x02) != 0 ||
										(capabilities[5] & 0x01) != 0);
				}
			}

			return status;
		}

		#region Communication with device
		public override CyErrorCode SendI2CPacket(byte[] data, int restartLocation, out byte[] result)
		{
			String strError = "";
			result = null;

			#region Error checking
			if (GetProtocol() != CyTransferProtocol.I2C)
				return new CyErrorCode("Selected protocol isn't I2C");

			if (data.Length <= 0)
				return new CyErrorCode("Incorrect input array format");
			#endregion

			// Layout with restart: [write address, write bytes..., read address, read bytes...],
			// where restartLocation is the number of write bytes. Each address byte is shifted
			// right by one for the call and its low bit goes into the option value.
			if (restartLocation > 0) //check if restart flag is set
			{
				int writeLen = restartLocation;
				// For a 6-byte packet with restartLocation 2: write bytes are data[1..2], the read
				// address is data[3], and readLen = 6 - 2 - 2 = 2 covers data[4..5].
				int readLen = data.Length - writeLen - 2;

				if (writeLen <= 0 || readLen <= 0)
					return new CyErrorCode("Incorrect input data"); //some ARST data are wrong

				int writeSlaveAdd = data[0];
				int readSlaveAdd = data[restartLocation + 1];
				int writeOption = 0x02 | (writeSlaveAdd & 0x01);
				int readOption = 0x0C | (readSlaveAdd & 0x01);

				byte[] writeDataByte = new byte[writeLen];
				for (int i = 0; i < writeDataByte.Length; i++)
				{ writeDataByte[i] = data[i + 1]; }

				byte[] readDataByte = new byte[readLen];
				for (int i = 0; i < readDataByte.Length; i++)
				{ readDataByte[i] = data[restartLocation + 2 + i]; }

				object p1 = null, p2 = null;
				int hr = ppCom.I2C_DataTransfer(writeSlaveAdd >> 1, writeOption, writeLen, writeDataByte, out p1, out strError);
				if (false == SUCCEEDED(hr))
					return new CyErrorCode(strError);
				byte[] I2C_rsp_1 = p1 as byte[];

				hr = ppCom.I2C_DataTransfer(readSlaveAdd >> 1, readOption, readLen, readDataByte, out p2, out strError);
				if (false == SUCCEEDED(hr))
					return new CyErrorCode(strError);
				byte[] I2C_rsp_2 = p2 as byte[];

				//Response from TP for protocol with restart
				result = new byte[I2C_rsp_1.Length + 1 + I2C_rsp_2.Length + 1];
				for (int i = 0; i < I2C_rsp_1.Length; i++)
				{ result[i] = I2C_rsp_1[i]; }
				// The result is the first response, the constant 0x8C, the second response and
				// 0x8C again, so its length is both response lengths plus 2.
				result[I2C_rsp_1.Length] = 0x8C;
				for (int i = 0; i < I2C_rsp_2.Length; i++)
				{ result[I2C_rsp_1.Length + 1 + i] = I2C_rsp_2[i]; }
				result[I2C_rsp_1.Length + 1 + I2C_rsp_2.Length] = 0x8C;
			}
			else // Protocol without RestartFlag
			{
				int writeReadLen = data.Length - 1;
				int writeSlaveAdd = data[0];
				// Without a restart the whole packet after the address byte goes out in one
				// transfer, and its response is copied unchanged into result.
				int writeReadOption = 0x0A | (writeSlaveAdd & 0x01);

				object p1 = null;
				byte[] writeReadDataByte = new byte[writeReadLen];
				for (int i = 0; i < writeReadDataByte.Length; i++)
				{ writeReadDataByte[i] = data[i + 1]; }

				int hr = ppCom.I2C_DataTransfer(writeSlaveAdd >> 1, writeReadOption, writeReadLen, writeReadDataByte, out p1, out strError);
				if (false == SUCCEEDED(hr))
					return new CyErrorCode(strError);
				byte[] I2C_rsp = p1 as byte[];

				//Response from TP for protocol without restart
				result = new byte[I2C_rsp.Length];
				for (int i = 0; i < I2C_rsp.Length; i++)
				{ result[i] = I2C_rsp[i]; }
			}

			return CyErrorCode.OK;
		}//SendI2CPacket
		#endregion
	}
}
