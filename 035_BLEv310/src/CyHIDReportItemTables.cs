/*
 * Value-name tables for HID report items, each a flat array alternating a name and a hexadecimal
 * value. CyHidReportItem.FillDictionary turns them into UInt16-keyed maps through
 * CopyItemsToDictionary, which parses each second entry as base 16. Each array must therefore have
 * even length. Values must be unique within an array, but names may repeat, as "Reserved" does.
 */
namespace BLE_v3_10
{
    /// <summary>
    /// Value names of the HID report items (HID 1.11): pairs of name and hexadecimal value. For the
    /// Input, Output and Feature bits, value 2n names bit n cleared and 2n+1 bit n set.
    /// </summary>
    public static class CyHIDReportItemTables
    {
        /// <summary>
        /// Keys are UInt16, so the four-digit "FF00" fits.
        /// </summary>
        public static readonly string[] ValuesUsagePage =
        {
            "Generic Desktop Controls", "01", "Simulation Controls", "02", "VR Controls", "03",
            "Sport Controls", "04", "Game Controls", "05", "Generic Device Controls", "06",
            "Keyboard/Keypad", "07", "LEDs", "08", "Button", "09", "Ordinal", "0A",
            "Telephony Devices", "0B", "Consumer Devices", "0C", "Digitizer", "0D",
            "Physical Input Device", "0F", "Unicode", "10", "Alphanumeric Display", "14",
            "Medical Instruments", "40", "Monitor Devices", "80", "Monitor Enumerated Values", "81",
            "VESA Virtual Controls", "82", "Power Device", "84", "Battery System", "85",
            "Vendor Specific", "FF00"
        };

        /// <summary>
        /// Collection types map one-to-one, for example Application is 01.
        /// </summary>
        public static readonly string[] ValuesCollection =
        {
            "Physical", "00", "Application", "01", "Logical", "02", "Report", "03",
            "Named Array", "04", "Usage Switch", "05", "Usage Modifier", "06"
        };

        /// <summary>
        /// Codes 08 to 0F read as a four-bit two's complement, so code 0D is shown as "-3".
        /// </summary>
        public static readonly string[] ValuesUnitExponent =
        {
            "0", "00", "1", "01", "2", "02", "3", "03", "4", "04", "5", "05", "6", "06", "7", "07",
            "-8", "08", "-7", "09", "-6", "0A", "-5", "0B", "-4", "0C", "-3", "0D", "-2", "0E", "-1", "0F"
        };

        public static readonly string[] ValuesDelimiter =
        {
            "Close", "00", "Open", "01"
        };

        /// <summary>
        /// OUTPUT and FEATURE reuse this table with 0E and 0F renamed. For example, "Buffered
        /// Bytes" 0x11 is 2×8+1, meaning bit 8 is set.
        /// </summary>
        public static readonly string[] ValuesInput =
        {
            "Data", "00", "Constant", "01",
            "Array", "02", "Variable", "03",
            "Absolute", "04", "Relative", "05",
            "No Wrap", "06", "Wrap", "07",
            "Linear", "08", "Non Linear", "09",
            "Preferred State", "0A", "No Preferred", "0B",
            "No Null Position", "0C", "Null State", "0D",
            "Reserved", "0E", "Reserved", "0F",
            "Bit Field", "10", "Buffered Bytes", "11"
        };
    }
}
