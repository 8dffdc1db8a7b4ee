using System;

namespace PortLibrary
{
  public delegate void DeviceChangedHandler(string portName);

  /// <summary>Shape of the Start/Stop calls that Port marshals onto the main form's thread.</summary>
  public delegate int DelegateOneOutStringParam(out string strError);

  /// <summary>
  /// Protocols; the values are the bits of programmer capability byte PRG_CAPS_SUPPORTED, and
  /// match the programmer COM server's own protocol values.
  /// </summary>
  public enum enum_Interfaces
  {
    enum_NONE = 0,
    I2C = 0x04, enum_I2C = 0x04,
    SPI = 0x10, enum_SPI = 0x10,
    RX8 = 0x20, enum_RX8 = 0x20,
  }

  /// <summary>I2C clock, with the programmer COM server's values.</summary>
  public enum enum_I2CSpeed
  {
    FOURHUNDRED_KHZ = 1, CLK_400kHz = 1,
    ONEHUNDREDEIGTY_SIX_KHZ = 2, CLK_100kHz = 2,
    FIFTY_KHZ = 4, CLK_50kHz = 4,
    FIVE_KHZ = 16,
  }

  /// <summary>Supply voltages; the values are the bits of capability byte PRG_CAPS_VOLTAGE.</summary>
  public enum enum_Voltages
  {
    enum_5V = 1, VOLTAGE_5V = 1, V_5300mv = 1,
    enum_3p3V = 2, VOLTAGE_3300mV = 2,
    enum_2p5V = 4, VOLTAGE_2500mV = 4,
    enum_1p8V = 8, VOLTAGE_1800mV = 8,
  }

  public enum enum_SpiMode { MODE0 = 0, MODE1 = 1, MODE2 = 2, MODE3 = 3 }

  public enum enum_SpiBitOrder { MSB_FIRST = 0, LSB_FIRST = 1 }

  /// <summary>What an open port offers; Port holds the defaults, its subclasses the real work.</summary>
  public interface IPort
  {
    bool IsOpen();
    string GetPortName();
    int RX8_SetParams(System.Collections.Generic.Dictionary<string, object> param, out string strError);
    int RX8_CleanUp(out string strError);
    int RX8_GetBaudRate(out int[] baudRate);
    int RX8_ReadData(out object dataOUT, out string strError);
    int SetProtocol(enum_Interfaces protocol, out string strError);
    int SetPowerVoltage(string voltage, out string strError);
    int SetProtocolConnector(int connector, out string strError);
    int GetProgrammerVersion(out string version, out string strError);
    int GetProgrammerRevID(out int revID, out string strError);
    int GetProgrammerCapabilities(out object caps, out string strError);
    int PowerOn(out string strError);
    int PowerOff(out string strError);
    int GetPower(out int power, out string strError);
    int GetPower2(out int power, out int Voltage1, out int Voltage2, out string strError);
    int I2C_GetDeviceList(out object deviceList, out string strError);
    int I2C_ResetBus(out string strError);
    int I2C_DataTransfer(int deviceAddr, int mode, int readLen, object dataIN, out object dataOUT, out string strError);
    int I2C_SetSpeed(enum_I2CSpeed speed, out string strError);
    int SPI_ConfigureBus(enum_SpiBitOrder BitOrder, enum_SpiMode mode, int freq, byte[] extra, out string strError);
    int SPI_DataTransfer(int mode, object dataIN, out object dataOUT, out string strError);
    int SPI_GetSupportedFreq(out object freq, out string strError);
    int USB2IIC_DataTransfer(object dataIN, out object dataOUT, out string strError);
  }

  public abstract partial class Port
  {
    /// <summary>Indexes into the programmer capability bytes: protocols and supply voltages.</summary>
    public const int PRG_CAPS_SUPPORTED = 4;
    public const int PRG_CAPS_VOLTAGE = 5;

    /// <summary>
    /// Creates the PP COM object, ties its server process to this one and listens for devices
    /// arriving and leaving. Does nothing if it already exists.
    /// </summary>
    public static int StartPPCOM(out string strError)
    {
      // Invoke thread
      if (m_main_form != null && m_main_form.InvokeRequired)
      {
        object[] args = { /* strError */ "" };
        int r = (int)m_main_form.Invoke(new DelegateOneOutStringParam(StartPPCOM), args);
        strError = (string)args[0];
        return r;
      }

      ClearErrorMsg(out strError);
      if (m_ppcom != null)
        return S_OK;

      try
      {
        m_ppcom = new PP_COM_Wrapper.PSoCProgrammerCOM_ObjectClass();
        m_ppcom_process_id = m_ppcom._StartSelfTerminator(System.Diagnostics.Process.GetCurrentProcess().Id);
        m_ppcom.Connected += m_ppcom_Connected;
        m_ppcom.Disconnected += m_ppcom_Disconnected;
      }
      catch
      {
        m_ppcom = null;
        strError = "Cannot initialize PP COM!";
        return E_FAIL;
      }
      return S_OK;
    }
  }
}
