/*
 * Bridge-style ports that add SPI on top of the COM port behavior. After the base initialization
 * it asks the device for its SPI frequency range and keeps the standard rates inside it.
 * GetPortStatus combines the power reading with the FREQUENCY setting of the active protocol's
 * control, and SendSpiPacket works only after SPI was applied.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PP_Accessor;
using ProgrammerLibrary;
using PP_COM_Wrapper;

namespace PP_PC_Wrapper.Ports
{
	internal class CyPortBaseBridge : CyPortBaseCOM
	{
		#region SPI
		/// <summary>
		/// SPI frequency list of device supported
		/// </summary>
		protected List<int> LSpiFrequencyList;

		/// <summary>
		/// Candidate SPI rates in Hz, from highest to lowest; GetSpiFrequencyList keeps only those
		/// the device supports.
		/// </summary>
		static readonly string[] UsefulSpiFreq = new string[] { "32000000", "24000000", "20000000", "18000000", 
                                                                "16000000", "14000000", "12000000", "10000000",
                                                                "8000000", "6000000", "4000000", "2000000",
                                                                "1000000", "800000", "500000", "200000",
                                                                "100000", "50000", "10000"
                                                                };//UsefulSpiFreq

		private List<int> GetSpiFrequencyList()
		{
			object freqs = null;
			string error;
			if (false == SUCCEEDED(ppCom.SPI_GetSupportedFreq(out freqs, out error)))
				return null;

			int[] tmp = freqs as int[];
			if (null == tmp || tmp.Length < 2)
				return null;

			List<int> result = new List<int>(UsefulSpiFreq.Length);
			int tmpFreq;
			foreach (string freq in UsefulSpiFreq)
			{
				if (int.TryParse(freq, out tmpFreq))
				{
					// The device returns a two-element range, minimum first and maximum second.
					// For [100000, 12000000] the list keeps 12000000 down to 100000 in this
					// table's order.
					if (tmpFreq >= tmp[0] && tmpFreq <= tmp[1])
						result.Add(tmpFreq);
				}
			}

			return result;
		}

		protected override CyErrorCode InitializePort(string portName)
		{
			CyErrorCode status = base.InitializePort(portName);
			if (status.IsNotOk)
				return status;

			// Stays null if the device query fails or returns fewer than two values; the port
			// still opens successfully.
			LSpiFrequencyList = GetSpiFrequencyList();

			return status;
		}
		#endregion

		public override CyErrorCode GetPortStatus(out Dictionary<string, object> portStats)
		{
			CyErrorCode status = CyErrorCode.OK;
			CyTransferProtocol protocol = GetProtocol();
			portStats = null;

			//Get power and voltage from Bridge
			string strError;
			int voltage, power;
			int res = ppCom.GetPower1(out power, out voltage, out strError);
			if (false == SUCCEEDED(res))
				return new CyErrorCode(res, strError);
			// POWER and VOLTAGE_ADC hold the raw power status and ADC reading from GetPower1.
			portStats = new Dictionary<string, object> { 
                    { "POWER", power },
                    { "VOLTAGE_ADC", voltage }
            };

			//Get frequency from parameters
			string portType;
			CyTransferProtocol portProtocol;
			XmlDocument settings = null;
			foreach (IControlAdapter ctrl in GetControls())
			{
				ctrl.GetID(out portType, out portProtocol);
				if (portProtocol == protocol)
				{
					settings = ctrl.GetData();
					break;
				}
			}

			if (settings == null)
			{
				return new CyErrorCode("Can't get status, since '" + GetProtocol() + "' protocol not found.");
			}

			string tmpMaxFreq = "0";
			// Only I2C and SPI settings are read for FREQUENCY; other protocols report 0.
			if (protocol == CyTransferProtocol.I2C || protocol == CyTransferProtocol.SPI)
			{
				status = xmlParsers.GetPhValue(settings, "FREQUENCY", out tmpMaxFreq);
				if (status.IsNotOk)
					return status;
			}

			// A FREQUENCY value that is not a whole number makes Convert.ToInt32 throw instead of
			// returning an error code.
			int maxFrequency = Convert.ToInt32(tmpMaxFreq);

			portStats.Add("FREQUENCY", maxFrequency);
			portStats.Add("PROTOCOL", GetProtocol());

			return status;
		}//GetPortStatus

		#region Communication with device
		public override CyErrorCode SendSpiPacket(byte mode, byte[] data, out byte[] result)
		{
			result = null;
			// GetProtocol returns SPI only after ApplySettings(SPI) succeeded.
			if (GetProtocol() != CyTransferProtocol.SPI)
				return new CyErrorCode("Selected protocol isn't SPI");

			object tmpResult;
			string strError;
			int hr = ppCom.SPI_DataTransfer(mode, data, out tmpResult, out strError);
			if (false == SUCCEEDED(hr))
				return new CyErrorCode(strError);

			result = tmpResult as byte[];
			return CyErrorCode.OK;
		}//SendSpiPacket
		#endregion

	}
}
