using System;

namespace BLE_PDL_v2_10
{
    /// <summary>
    /// Value names of the HID report items that take a value from a list (HID 1.11, section 6.2.2),
    /// as pairs of name and hexadecimal value. The Input table names the two states of each bit:
    /// the entry 2n is bit n clear, 2n + 1 bit n set.
    /// </summary>
    public static class CyHIDReportItemTables
    {
        public static readonly String[] ValuesUsagePage =
        {
            "Generic Desktop Controls", "01", "Simulation Controls", "02", "VR Controls", "03",
            "Sport Controls", "04", "Game Controls", "05", "Generic Device Controls", "06",
            "Keyboard/Keypad", "07", "LEDs", "08", "Button", "09", "Ordinal", "0A", "Telephony", "0B",
            "Consumer", "0C", "Digitizer", "0D", "PID Page", "0F", "Unicode", "10",
            "Alphanumeric Display", "14", "Medical Instruments", "40", "Monitor Devices", "80",
            "Monitor Enumerated Values", "81", "VESA Virtual Controls", "82", "Power Device", "84",
            "Battery System", "85", "Vendor Specific", "FF00"
        };

        public static readonly String[] ValuesCollection =
        {
            "Physical", "00", "Application", "01", "Logical", "02", "Report", "03", "Named Array", "04",
            "Usage Switch", "05", "Usage Modifier", "06"
        };

        public static readonly String[] ValuesUnitExponent =
        {
            "0", "00", "1", "01", "2", "02", "3", "03", "4", "04", "5", "05", "6", "06", "7", "07",
            "-8", "08", "-7", "09", "-6", "0A", "-5", "0B", "-4", "0C", "-3", "0D", "-2", "0E", "-1", "0F"
        };

        public static readonly String[] ValuesDelimiter =
        {
            "Close Set", "00", "Open Set", "01"
        };

        public static readonly String[] ValuesInput =
        {
            "Data", "00", "Constant", "01", "Array", "02", "Variable", "03", "Absolute", "04",
            "Relative", "05", "No Wrap", "06", "Wrap", "07", "Linear", "08", "Non Linear", "09",
            "Preferred State", "0A", "No Preferred", "0B", "No Null Position", "0C", "Null State", "0D",
            "Reserved", "0E", "Reserved", "0F", "Bit Field", "10", "Buffered Bytes", "11"
        };
    }
}
