/*
 * Static facade over two transports: a PP COM object for programmer ports and a serial object for
 * names starting with "COM". At most one port is open at a time, held in m_port. Initialize stores
 * the main form and starts both transports. OpenPort picks the transport by port name and wraps it
 * in a Port_RS232 or Port_PPCOM, and ClosePort closes whichever transport m_port belongs to.
 * Device-removal handlers close the open port before they notify subscribers. The instance half of
 * the class has virtual members that fail with a "not supported" message until a subclass
 * overrides them.
 */
using System;
using System.Windows.Forms;
using PP_COM_Wrapper;


namespace PortLibrary
{
  public abstract partial class Port : IPort
  {
    /// <summary>
    /// Return codes follow the HRESULT rule that SUCCEEDED applies: zero or positive is success,
    /// and negative is failure.
    /// </summary>
    protected const int S_OK = 0;
    protected const int E_FAIL = -1;

    /// <summary>
    /// Process whose id StopPPCOM kills before it releases the PP COM object.
    /// </summary>
    static int m_ppcom_process_id = 0;

    protected static void ClearErrorMsg(out string errMsg)
    {
      errMsg = "";
    }

    static PSoCProgrammerCOM_ObjectClass m_ppcom = null;
    static SerialPort m_rs232 = null;
    /// <summary>
    /// The one currently open port; OpenPort sets it, and ClosePort and StopPPCOM act on it.
    /// </summary>
    static IPort m_port = null;
  

    /// <summary>
    /// Form used to marshal the Start and Stop calls onto its UI thread; if it is null, the calls
    /// run on the caller's thread.
    /// </summary>
    private static Form m_main_form = null;

    //
    // PP COM events
    //

    public static event DeviceChangedHandler DeviceAttached;
    private static void NotifyDeviceAttached(string portName)
    {
      if (DeviceAttached != null)
        DeviceAttached(portName);
    }

    public static event DeviceChangedHandler DeviceRemoved; // Device Drop Event
    private static void NotifyDeviceRemoved(string portName)
    {
      if (DeviceRemoved != null)
        DeviceRemoved(portName);
    }

    private static void m_ppcom_Connected(string deviceName)
    {
      NotifyDeviceAttached(deviceName);
    }

    /// <summary>
    /// Closes the open port first when its name matches, so DeviceRemoved subscribers already see
    /// IsPortOpen() as false.
    /// </summary>
    private static void m_ppcom_Disconnected(string deviceName)
    {
      if (IsPortOpen() && m_port.GetPortName() == deviceName)
      {
        string strError;
        ClosePort(ref m_port, out strError);
      }

      NotifyDeviceRemoved(deviceName);
    }

    //
    // COM ports events
    //
    private static void msgRS232_DeviceArrived(string portName)
    {
      NotifyDeviceAttached(portName);
    }

    /// <summary>
    /// Same order as the PP COM disconnect handler: close the matching open port, then notify.
    /// </summary>
    private static void msgRS232_DeviceRemoved(string portName)
    {
      if (IsPortOpen() && m_port.GetPortName() == portName)
      {
        string strError;
        ClosePort(ref m_port, out strError);
      }
        NotifyDeviceRemoved(portName);
    }

    /// <summary>
    /// For example, S_OK (0) gives true and E_FAIL (-1) gives false.
    /// </summary>
    protected static bool SUCCEEDED(int hr)
    {
      return (hr >= 0 ? true : false);
    }

    /// <summary>
    /// Only the prefix is checked, so any name starting with "COM" goes to the serial transport and
    /// everything else goes to PP COM.
    /// </summary>
    public static bool IsCOMPort(string portName)
    {
      return (portName.StartsWith("COM"));
    }






    /// <summary>
    /// The serial transport starts only if PP COM started. The first failure code and its message
    /// are returned.
    /// </summary>
    public static int Initialize(Form mainForm, out string strError)
    {
      m_main_form = mainForm;
      ClearErrorMsg(out strError);

      int hr = StartPPCOM(out strError);

      if (SUCCEEDED(hr))
        hr = StartRS232(out strError);

      return hr;
    }


    /// <summary>
    /// When called off the UI thread, the method re-invokes itself on the form's thread. The args
    /// array carries the out message back, because Invoke cannot fill an out parameter directly.
    /// </summary>
    public static int StopPPCOM(out string strError)
    {
      int hr = 0;

      // Invoke thread
      if (m_main_form != null && m_main_form.InvokeRequired)
      {
        object[] args = { /* strError */ "" };
        hr = (int)m_main_form.Invoke(new DelegateOneOutStringParam(StopPPCOM), args);
        strError = (string)args[0];
        return hr;
      }

      ClearErrorMsg(out strError);

      // Destory PP COM object.
      if (m_ppcom != null)
      {
        try
        {
          // The process is killed before the COM object is released. A failure in either step
          // gives E_FAIL, but m_ppcom is still cleared below.
          System.Diagnostics.Process p = System.Diagnostics.Process.GetProcessById( m_ppcom_process_id );
          p.Kill();

          System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ppcom);
        }
        catch
        {
          strError = "Cannot finalize PP COM!";
          hr = E_FAIL;
        }

        m_ppcom = null;

        // An open Port_PPCOM is handed the null object, so its IsOpen then returns false instead
        // of calling a released object.
        Port_PPCOM port = m_port as Port_PPCOM;
        if (port != null)
          port.SetPPCom(m_ppcom);
      }

      return hr;
    }

    public static int StartRS232(out string strError)
    {
      int hr = 0;

      // Invoke thread
      if (m_main_form != null && m_main_form.InvokeRequired)
      {
        object[] args = { /* strError */ "" };
        hr = (int)m_main_form.Invoke(new DelegateOneOutStringParam(StartRS232), args);
        strError = (string)args[0];
        return hr;
      }

      ClearErrorMsg(out strError);

      // Does nothing when the serial object already exists, so repeated calls keep the same
      // instance and its event subscriptions.
      if (m_rs232 == null)
      {
        try
        {
          m_rs232 = new SerialPort();

          m_rs232.DeviceArrived += new DeviceChangedHandler(msgRS232_DeviceArrived);
          m_rs232.DeviceRemoved += new DeviceChangedHandler(msgRS232_DeviceRemoved);
        }
        catch
        {
          m_rs232 = null;
          strError = "Cannot initialize Serial Port!";
          hr = E_FAIL;
        }
      }
      return hr;
    }

    public static int StopRS232(out string strError)
    {
      int hr = 0;

      // Invoke thread
      if (m_main_form != null && m_main_form.InvokeRequired)
      {
        object[] args = { /* strError */ "" };
        hr = (int)m_main_form.Invoke(new DelegateOneOutStringParam(StopRS232), args);
        strError = (string)args[0];
        return hr;
      }

      ClearErrorMsg(out strError);

      if (m_rs232 != null)
      {
        try
        {
          m_rs232.ClosePort();
        }
        catch
        {
          strError = "Cannot finalize COM port!";
          hr = E_FAIL;
        }
        m_rs232 = null;
      }

      return hr;

    }

    /// <summary>
    /// Stops both transports even if the first one fails. For example, if PP COM fails and serial
    /// succeeds, the message is the PP COM text, a newline, and the empty serial message.
    /// </summary>
    public static int Finalize(out string strError)
    {
      ClearErrorMsg(out strError);

      string strError1;
      int hr1 = StopPPCOM(out strError1);

      string strError2;
      int hr2 = StopRS232(out strError2);

      // Need this to raise call Core.Finalize() -- to remove CCW on PPCOM.
      GC.GetTotalMemory(true);

      bool bOK = (SUCCEEDED(hr1) && SUCCEEDED(hr2));
      if (!bOK)
        strError = String.IsNullOrEmpty(strError1) ? strError2 : strError1 + Environment.NewLine + strError2;

      int hr = (bOK ? S_OK : E_FAIL);

      return hr;
    }

    /// <summary>
    /// Asking for the port that is already open returns that same object with 0. Any other open
    /// port is closed first.
    /// </summary>
    public static int OpenPort(string portName, out IPort port, out bool fw_upgrade_required, out string strError)
    {
      int hr = E_FAIL;
      port = null;
      fw_upgrade_required = false;

      ClearErrorMsg(out strError);

      if (IsPortOpen())
      {
        // if open port is the same then return true
        if (m_port.GetPortName() == portName)
        {
          port = m_port;
          return 0;
        }
        ClosePort(ref m_port, out strError);
      }

      if (IsCOMPort(portName))
      {
        try
        {
          // An exception here, for example when the serial object was never created, is turned
          // into E_FAIL by the catch below.
          hr = m_rs232.OpenPort(portName);

          if (!SUCCEEDED(hr))
          {
            strError = m_rs232.GetLastError();
            return hr ;
          }

          port = new Port_RS232(m_rs232, portName);


        }
        catch
        {
          strError = "Could not open the COM port! Most likely its transport layers (RS232) is not initilaized!";
          return E_FAIL;
        }
      }
      else
      {
        try
        {
          hr = m_ppcom.OpenPort(portName, out strError);

          if (!SUCCEEDED(hr))
          {
            int is_open;
            string ret_str;
            // When OpenPort fails but the object still reports an open port, the wrapper is
            // created anyway, fw_upgrade_required is set, and the method returns 0.
            int ret_val = m_ppcom.IsPortOpen(out is_open, out ret_str);
            if (SUCCEEDED(ret_val) && is_open != 0)// port open but program process required
            {
              fw_upgrade_required = true;
            }
            else
              return hr;
          }

          port = new Port_PPCOM(m_ppcom, portName);
        }
        catch
        {
          strError = "Could not open the Galdenia Port! Most likely its transport layers (PPCOM) is not initilaized!";
          return E_FAIL;
        }
      }

      m_port = port;
      return 0;
    }

    /// <summary>
    /// Always closes m_port, not the object passed in, and sets both m_port and the caller's
    /// reference to null. With nothing open it returns E_FAIL and a message.
    /// </summary>
    public static int ClosePort(ref IPort port, out string strError)
    {
      ClearErrorMsg(out strError);

      int hr;

      if (m_port != null)
      {
        if (IsCOMPort(m_port.GetPortName()))
        {

          hr = m_rs232.ClosePort();
          if (!SUCCEEDED(hr))
            strError = m_rs232.GetLastError();
        }
        else
        {
          hr = m_ppcom.ClosePort(out strError);
        }

        m_port = port = null;
      }
      else
      {
        hr = E_FAIL;
        strError = "Failed to Close Port. No any port is open now.";
      }

      return hr;
    }

    /// <summary>
    /// PP COM must be initialized even to list COM ports. The result lists PP COM names first and
    /// COM names after them.
    /// </summary>
    public static int GetPorts(out object ports, out string strError)
    {
      if (m_ppcom == null)
      {
        ports = null;
        strError = "Cannot get ports since PP COM is not initialized!";
        return E_FAIL;
      }

      int hr = m_ppcom.GetPorts(out ports, out strError);

      if (!SUCCEEDED(hr))
        return hr;

      // Add COM ports
      string[] ppcom_ports = ports as string[];
      string[] com_ports = SerialPort.GetPorts();

      string[] all_ports = new string[ppcom_ports.Length + com_ports.Length];

      // For example, with 2 PP COM names and 3 COM names, indices 0 and 1 copy PP COM entries, and
      // indices 2 to 4 copy com_ports[0] to com_ports[2].
      for (int i = 0; i < all_ports.Length; i++)
      {
        if (i < ppcom_ports.Length)
          all_ports[i] = ppcom_ports[i];
        else
          all_ports[i] = com_ports[i - ppcom_ports.Length];
      }

      ports = all_ports;

      return 0;
    }

    /// <summary>
    /// False when no port is held, or when the held port's own IsOpen says closed.
    /// </summary>
    public static bool IsPortOpen()
    {
      if (m_port == null)
        return false;
      else if (m_port.IsOpen())
        return true;
      else return false;
    }


    public static int GetProgrammerCapsByName(string portName, out object caps, out string strError)
    {
      int hr = E_FAIL;

      caps = null;
      ClearErrorMsg(out strError);

      // COM ports get a fixed six-byte capability array without asking any device.
      if (IsCOMPort(portName))
      { // COM port
        byte[] portCaps = { 0, 0, 0, 0, 32, 0, };
        caps = portCaps;

        return 0;
      }

      // PP COM port

      // Check if PP COM initialized..
      if (m_ppcom == null)
      {
        strError = "PP COM object is not created! Call Port.Initialize() before.";
        return E_FAIL;
      }

      hr = m_ppcom.GetProgrammerCapsByName(portName, out caps, out strError);

      if (!SUCCEEDED(hr))
        return hr;

      return hr;
    }



    /// <summary>
    /// Base defaults: subclasses override what their transport supports, and every other call
    /// returns E_FAIL with a "not supported" message.
    /// </summary>
    public virtual bool IsOpen()
    {
      return false;
    }

    public virtual string GetPortName()
    {
      return "";
    }

    public virtual int RX8_SetParams( System.Collections.Generic.Dictionary<string, object> param, out string strError )
    {
        strError = "RX8_SetParams() method is not supported!";
        return E_FAIL;
    }

    public virtual int RX8_CleanUp( out string strError)
    {
        strError = "RX8_CleanUp() method is not supported!";
        return E_FAIL;
    }

    public virtual int SetProtocol(enum_Interfaces protocol, out string strError)
    {
      strError = "SetProtocol() method is not supported!";
      return E_FAIL;
    }

    public virtual int SetPowerVoltage(string voltage, out string strError)
    {
      strError = "SetPowerVoltage() method is not supported!";
      return E_FAIL;
    }

    public virtual int SetProtocolConnector(int connector, out string strError)
    {
      strError = "SetProtocolConnector() method is not supported!";
      return E_FAIL;
    }


    public virtual int GetProgrammerVersion(out string version, out string strError)
    {
      version = "";
      strError = "GetProgrammerVersion() method is not supported!";
      return E_FAIL;
    }
    public virtual int GetProgrammerRevID(out int revID, out string strError)
    {
      revID = 0;
      strError = "GetProgrammerRevID() method is not supported!";
      return E_FAIL;
    }
    public virtual int GetProgrammerCapabilities(out object caps, out string strError)
    {
      caps = null;
      strError = "GetProgrammerCapabilities() method is not supported!";
      return E_FAIL;
    }


    /// <summary>
    /// Unlike the other defaults, this one sets no message and leaves baudRate null.
    /// </summary>
    public virtual int RX8_GetBaudRate(out int[] baudRate)
    {
      baudRate = null;
      return E_FAIL;
    }


    public virtual int RX8_ReadData(out object dataOUT, out string strError)
    {
      dataOUT = null;
      strError = "RX8_ReadData() method is not supported!";
      return E_FAIL;
    }


    public virtual int PowerOn(out string strError)
    {
      strError = "PowerOn() method is not supported!";
      return E_FAIL;
    }
    public virtual int PowerOff(out string strError)
    {
      strError = "PowerOff() method is not supported!";
      return E_FAIL;
    }
    public virtual int GetPower(out int power, out string strError)
    {
      power = 0;
      strError = "GetPower() method is not supported!";
      return E_FAIL;
    }
    public virtual int GetPower2(out int power, out int Voltage1, out int Voltage2, out string strError)
    {
      power = 0; Voltage1 = 0; Voltage2 = 0;
      strError = "GetPower2() method is not supported!";
      return E_FAIL;
    }


    // I2C methods ------------------------------------------------
    public virtual int I2C_GetDeviceList(out object deviceList, out string strError)
    {
      strError = "";
      deviceList = null;
      strError = "I2C_GetDeviceList() method is not supported!";
      return E_FAIL;
    }
    public virtual int I2C_ResetBus(out string strError)
    {
      strError = "I2C_ResetBus() method is not supported!";
      return E_FAIL;
    }
    public virtual int I2C_DataTransfer(int deviceAddr, int mode, int readLen, object dataIN, out object dataOUT, out string strError)
    {
      strError = "";
      dataOUT = null;
      strError = "I2C_DataTransfer() method is not supported!";
      return E_FAIL;
    }
    public virtual int I2C_SetSpeed(enum_I2CSpeed speed, out string strError)
    {
      strError = "I2C_SetSpeed() method is not supported!";
      return E_FAIL;
    }

    // SPI methods -----------------------------------------
    public virtual int SPI_ConfigureBus(enum_SpiBitOrder BitOrder, enum_SpiMode mode, int freq, byte[] extra, out string strError)
    {
      strError = "SPI_ConfigureBus() method is not supported!";
      return E_FAIL;
    }
    public virtual int SPI_DataTransfer(int mode, object dataIN, out object dataOUT, out string strError)
    {
      dataOUT = null;
      strError = "SPI_DataTransfer() method is not supported!";
      return E_FAIL;
    }
    public virtual int SPI_GetSupportedFreq(out object freq, out string strError)
    {
      freq = new int[0];
      strError = "SPI_GetSupportedFreq() method is not supported!";
      return E_FAIL;
    }

    // USB2IIC method -----------------------------------------

    public virtual int USB2IIC_DataTransfer(object dataIN, out object dataOUT, out string strError)
    {
      dataOUT = null;
      strError = "USB2IIC_DataTransfer() method is not supported!";
      return E_FAIL;
    }


  }
}
