namespace PortLibrary
{
  public class RX8_Settings
  {
    /// <summary>
    /// Port_PPCOM.RX8_SetParams reads this key, and its value must be a boxed int.
    /// </summary>
    public const string key_BITS_PER_SEC = "BITS_PER_SEC";    // Baud rate
    public const string key_DATA_BITS = "DATA_BITS";          // not used yet
    public const string key_STOP_BITS = "STOP_BITS";          // not used yet
    public const string key_PARITY = "PARITY";                // not used yet
  }
}
