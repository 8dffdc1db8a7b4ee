/*
 * Adapts one named port on the PP COM object to the Port interface. Most overrides pass their
 * arguments straight to the object and return its code and message. The RX8 members add their own
 * handling around the object's SWV calls, and RX8_GetBaudRate builds its baud-rate table locally.
 * The object reference is shared with the static Port facade, which swaps it to null through
 * SetPPCom when PP COM is stopped.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using PP_COM_Wrapper;

namespace PortLibrary
{
  public class Port_PPCOM : Port
  {
    PSoCProgrammerCOM_ObjectClass m_ppcom = null;
    string portName = "";

    public Port_PPCOM(PSoCProgrammerCOM_ObjectClass ppcom, string portName)
    {
      m_ppcom = ppcom;
      this.portName = portName;
    }

    /// <summary>
    /// Port.StopPPCOM calls this with null, after which IsOpen reports false.
    /// </summary>
    public void SetPPCom(PSoCProgrammerCOM_ObjectClass ppcom)
    {
      m_ppcom = ppcom;
    }

    /// <summary>
    /// A null object, or an is_open value of zero from the object, gives false; any nonzero value
    /// gives true.
    /// </summary>
    public override bool IsOpen()
    {
      int is_open = 0;

      if (m_ppcom != null)
      {
        string dummy_out;
        m_ppcom.IsPortOpen(out is_open, out dummy_out);
      }

      return (is_open == 0 ? false : true);
    }

    public override string GetPortName()
    {
      return portName;
    }

    /// <summary>
    /// Accepts exactly one entry, the baud rate under RX8_Settings.key_BITS_PER_SEC. It selects the
    /// protocol clock and then sets up SWV with mode 1 and no extra parameters. The catch replaces
    /// strError with the structure message and still returns 0.
    /// </summary>
    public override int RX8_SetParams( System.Collections.Generic.Dictionary<string, object> param, out string strError)
    {
        enumSWVMode swvMode = (enumSWVMode)1;
        int swvBaudRate = 0;
        byte[] extraParams = null;

        ClearErrorMsg(out strError);
        try
        {
            // A dictionary with zero entries or with two or more entries is rejected with E_FAIL
            // before any device call.
            if (param.Count != 1)
            {
                strError = "Incorrect structure of 'param' value found!";
                return E_FAIL;
            }
            object valObj;
            bool b = param.TryGetValue(RX8_Settings.key_BITS_PER_SEC, out valObj);
            if (!b)
                strError = "Incorrect 'param' structure found!";
            swvBaudRate = (int)valObj;

            // select clock
            int hr = m_ppcom.SetProtocolClock((enumFrequencies)0xC0, out strError);
            // A clock failure returns early with the object's message, prefixed with the connector
            // text.
            if(!SUCCEEDED(hr))
            {
              strError = 
                  "Failed to initialize Port's connector! "
                + strError;
              return hr;
            }

            hr = m_ppcom.SWV_Setup(swvMode, swvBaudRate, extraParams, out strError);
            if (!SUCCEEDED(hr))
                return hr;
        }
        catch
        {
            strError = "Incorrect 'param' structure found!";
        }
      return 0;
    }

    public override int SetProtocol(enum_Interfaces protocol, out string strError)
    {
      return m_ppcom.SetProtocol(protocol, out strError);
    }

    public override int SetPowerVoltage(string voltage, out string strError)
    {
      return m_ppcom.SetPowerVoltage(voltage, out strError);
    }


    public override int SetProtocolConnector(int connector, out string strError)
    {
      return m_ppcom.SetProtocolConnector(connector, out strError);
    }

    /// <summary>
    /// A failure whose message starts with "Timeout" is returned as 0, so a polling caller sees it
    /// as a read that got no data.
    /// </summary>
    public override int RX8_ReadData(out object dataOUT, out string strError)
    {
        int hr = m_ppcom.SWV_ReadData( out dataOUT, out strError );

        if (!SUCCEEDED(hr))
        {
            if (strError.StartsWith("Timeout"))
                return 0;
        }

      return hr;
    }

    /// <summary>
    /// The first read's result decides whether a second read runs to drain leftover data, and both
    /// results are discarded. The method always returns S_OK.
    /// </summary>
    public override int RX8_CleanUp(out string strError)
    {
        object d;
        int hr1 = m_ppcom.SWV_ReadData(out d, out strError);
        // Try to make second read to make sure that once valid data will remain in
        // transport layer of PP COM when stream is off. Discard it.
        if (SUCCEEDED(hr1) )
        {
            m_ppcom.SWV_ReadData(out d, out strError);
        }

        return S_OK;
    }

    public override int GetPower(out int power, out string strError)
    {
      return m_ppcom.GetPower(out power, out strError);
    }

    public override int GetPower2(out int power, out int Voltage1, out int Voltage2, out string strError)
    {
      return m_ppcom.GetPower2(out power, out Voltage1, out Voltage2, out strError);
    }

    public override int GetProgrammerVersion(out string version, out string strError)
    {
       return m_ppcom.GetProgrammerVersion(out version, out strError);
    }
    
    public override int GetProgrammerRevID(out int revID, out string strError)
    {
       return m_ppcom.GetProgrammerRevID(out revID, out strError);
    }

    public override int GetProgrammerCapabilities(out object caps, out string strError)
    {
       return m_ppcom.GetProgrammerCapabilities(out caps, out strError);
    }

    /// <summary>
    /// Fills 254 entries as 48000000 divided by divisors 2 to 255 with integer division. For
    /// example, index 0 is 24000000, index 1 is 16000000, and the last is 188235.
    /// </summary>
    public override int RX8_GetBaudRate(out int[] baudRate)
    {
      baudRate = new int[254];
      for (int i = 2; i < 256; i++)
        baudRate[i-2] = 48000000 / i;

      return S_OK;
    }

    public override int PowerOn(out string strError)
    {
      return m_ppcom.PowerOn(out strError);
    }

    public override int PowerOff(out string strError)
    {
      return m_ppcom.PowerOff(out strError);
    }

    public override int I2C_GetDeviceList(out object deviceList, out string strError)
    {
      return m_ppcom.I2C_GetDeviceList(out deviceList, out strError);
    }
    public override int I2C_ResetBus(out string strError)
    {
      return m_ppcom.I2C_ResetBus(out strError);
    }
    public override int I2C_DataTransfer(int deviceAddr, int mode, int readLen, object dataIN, out object dataOUT, out string strError)
    {
      return m_ppcom.I2C_DataTransfer(deviceAddr, mode, readLen, dataIN, out dataOUT, out strError);
    }
    public override int I2C_SetSpeed(enum_I2CSpeed speed, out string strError)
    {
      return m_ppcom.I2C_SetSpeed(speed, out strError);
    }

    public override int SPI_ConfigureBus(enum_SpiBitOrder BitOrder, enum_SpiMode mode, int freq, byte[] extra, out string strError)
    {
      return m_ppcom.SPI_ConfigureBus(BitOrder, mode, freq, extra, out strError);
    }
    public override int SPI_DataTransfer(int mode, object dataIN, out object dataOUT, out string strError)
    {
      return m_ppcom.SPI_DataTransfer(mode, dataIN, out dataOUT, out strError);
    }
    public override int SPI_GetSupportedFreq(out object freq, out string strError)
    {
      return m_ppcom.SPI_GetSupportedFreq(out freq, out strError);
    }

    public override int USB2IIC_DataTransfer(object dataIN, out object dataOUT, out string strError)
    {
      return m_ppcom.USB2IIC_DataTransfer(dataIN, out dataOUT, out strError);
    }
  
  }
}
