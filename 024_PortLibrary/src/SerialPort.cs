/*
 * Wraps System.IO.Ports.SerialPort for the RX8 protocol. SerialPort holds at most one open port
 * and passes ComPortChangeEvents arrivals and removals on through its own events. Port_RS232
 * stands for one named COM port and works through the shared SerialPort's Stream. A port must be
 * opened with OpenPort first, because RX8_SetParams and RX8_ReadData fail with "Port is not open!"
 * while Stream is null. Failures return -1 or E_FAIL, with the message in m_lastError or strError.
 */
using System;

namespace PortLibrary
{
  /// <summary>
  /// The RS232 transport: one open serial port at a time, the COM names present, and their
  /// arrival and removal (watched through ComPortChangeEvents).
  /// </summary>
  public class SerialPort
  {
    System.IO.Ports.SerialPort m_port = null;
    string m_lastError = "";
    ComPortChangeEvents m_events = new ComPortChangeEvents();

    public event DeviceChangedHandler DeviceArrived;
    public event DeviceChangedHandler DeviceRemoved;

    public SerialPort()
    {
      // The lambdas re-raise through this class's events with a null check, so a subscriber is not
      // required; both are hooked before Start.
      m_events.DeviceArrived += name => { if (DeviceArrived != null) DeviceArrived(name); };
      m_events.DeviceRemoved += name => { if (DeviceRemoved != null) DeviceRemoved(name); };
      m_events.Start();
    }

    public static string[] GetPorts()
    {
      return ComPortChangeEvents.GetPortNames();
    }

    public string GetLastError()
    {
      return m_lastError;
    }

    public bool IsOpen(string portName)
    {
      // True only when the held port is open under exactly this name, so a different open port
      // gives false.
      return m_port != null && m_port.IsOpen && m_port.PortName == portName;
    }

    public System.IO.Ports.SerialPort Stream
    {
      get { return m_port; }
    }

    public int OpenPort(string portName)
    {
      // The current port is always closed first, so only one is ever held, and a failed open
      // leaves none.
      ClosePort();
      try
      {
        m_port = new System.IO.Ports.SerialPort(portName);
        // Reads give up after 100 ms.
        m_port.ReadTimeout = 100;
        m_port.Open();
      }
      catch (Exception ex)
      {
        // After a failed open no port is held, and the message is kept for GetLastError.
        m_port = null;
        m_lastError = "Cannot open " + portName + ": " + ex.Message;
        return -1;
      }
      return 0;
    }

    public int ClosePort()
    {
      if (m_port == null)
        return 0;
      try
      {
        m_port.Close();
      }
      catch (Exception ex)
      {
        m_lastError = ex.Message;
        return -1;
      }
      finally
      {
        // The finally block drops the port even when Close throws, so a failed close still leaves
        // none held while returning -1.
        m_port = null;
      }
      return 0;
    }
  }

  /// <summary>A COM port: it carries the RX8 (serial) protocol only.</summary>
  public class Port_RS232 : Port
  {
    SerialPort m_rs232;
    string portName;

    public Port_RS232(SerialPort rs232, string portName)
    {
      m_rs232 = rs232;
      this.portName = portName;
    }

    public override bool IsOpen()
    {
      return m_rs232.IsOpen(portName);
    }

    public override string GetPortName()
    {
      return portName;
    }

    public override int GetProgrammerCapabilities(out object caps, out string strError)
    {
      return GetProgrammerCapsByName(portName, out caps, out strError);
    }

    public override int SetProtocol(enum_Interfaces protocol, out string strError)
    {
      ClearErrorMsg(out strError);
      // Only RX8 is accepted; any other value, enum_NONE included, fails.
      if (protocol == enum_Interfaces.RX8)
        return S_OK;
      strError = "A COM port carries the RX8 protocol only!";
      return E_FAIL;
    }

    /// <summary>Takes BITS_PER_SEC, DATA_BITS, STOP_BITS and PARITY (as the protocol dialog writes them).</summary>
    public override int RX8_SetParams(System.Collections.Generic.Dictionary<string, object> param, out string strError)
    {
      ClearErrorMsg(out strError);
      System.IO.Ports.SerialPort sp = m_rs232.Stream;
      if (sp == null)
      {
        strError = "Port is not open!";
        return E_FAIL;
      }
      try
      {
        object v;
        // Each key is optional, and a missing key leaves that setting as it was. StopBits and
        // Parity are parsed by name, ignoring case (e.g. "one" gives StopBits.One). An exception
        // stops at that key and keeps the settings made before it.
        if (param.TryGetValue(RX8_Settings.key_BITS_PER_SEC, out v)) sp.BaudRate = Convert.ToInt32(v);
        if (param.TryGetValue(RX8_Settings.key_DATA_BITS, out v)) sp.DataBits = Convert.ToInt32(v);
        if (param.TryGetValue(RX8_Settings.key_STOP_BITS, out v)) sp.StopBits = (System.IO.Ports.StopBits)Enum.Parse(typeof(System.IO.Ports.StopBits), v.ToString(), true);
        if (param.TryGetValue(RX8_Settings.key_PARITY, out v)) sp.Parity = (System.IO.Ports.Parity)Enum.Parse(typeof(System.IO.Ports.Parity), v.ToString(), true);
      }
      catch (Exception ex)
      {
        strError = ex.Message;
        return E_FAIL;
      }
      return S_OK;
    }

    public override int RX8_GetBaudRate(out int[] baudRate)
    {
      // A fixed list that is not queried from the port.
      baudRate = new int[] { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
      return S_OK;
    }

    /// <summary>Returns the bytes waiting; none waiting is no error.</summary>
    public override int RX8_ReadData(out object dataOUT, out string strError)
    {
      ClearErrorMsg(out strError);
      // dataOUT is an empty array from the start, so callers get a non-null value even on failure.
      dataOUT = new byte[0];
      System.IO.Ports.SerialPort sp = m_rs232.Stream;
      if (sp == null)
      {
        strError = "Port is not open!";
        return E_FAIL;
      }
      try
      {
        byte[] buf = new byte[sp.BytesToRead];
        int n = sp.Read(buf, 0, buf.Length);
        // Trims the array to the count actually read, e.g. 10 waiting but 6 read gives 6 bytes.
        Array.Resize(ref buf, n);
        dataOUT = buf;
      }
      catch (Exception ex)
      {
        strError = ex.Message;
        return E_FAIL;
      }
      return S_OK;
    }

    public override int RX8_CleanUp(out string strError)
    {
      object d;
      // Reads and discards the waiting bytes. The result is ignored and S_OK is returned, though
      // strError can still carry a read error.
      RX8_ReadData(out d, out strError);
      return S_OK;
    }
  }
}
