using System;

namespace BLE_v3_64
{
    /// <summary>
    /// Value names of the HID report items whose data is a code from a fixed table (HID Usage
    /// Tables and Device Class Definition for HID). Each table lists name, hex code pairs.
    /// </summary>
    public static class CyHIDReportItemTables
    {
        public static readonly String[] ValuesUsagePage =
        {
            "Generic Desktop Controls", "01",
            "Simulation Controls", "02",
            "VR Controls", "03",
            "Sport Controls", "04",
            "Game Controls", "05",
            "Generic Device Controls", "06",
            "Keyboard/Keypad", "07",
            "LEDs", "08",
            "Button", "09",
            "Ordinal", "0A",
            "Telephony Devices", "0B",
            "Consumer Devices", "0C",
            "Digitizer", "0D",
            "Physical Input Device", "0F",
            "Unicode", "10",
            "Alphanumeric Display", "14",
            "Medical Instruments", "40",
            "Monitor Devices", "80",
            "Monitor Enumerated Values", "81",
            "VESA Virtual Controls", "82",
            "Power Device", "84",
            "Battery System", "85",
            "Vendor Specific", "FF00",
        };

        public static readonly String[] ValuesCollection =
        {
            "Physical", "00",
            "Application", "01",
            "Logical", "02",
            "Report", "03",
            "Named Array", "04",
            "Usage Switch", "05",
            "Usage Modifier", "06",
        };

        /// <summary>The 4-bit exponent: 0..7, then -8..-1.</summary>
        public static readonly String[] ValuesUnitExponent =
        {
            "0", "00", "1", "01", "2", "02", "3", "03", "4", "04", "5", "05", "6", "06", "7", "07",
            "-8", "08", "-7", "09", "-6", "0A", "-5", "0B", "-4", "0C", "-3", "0D", "-2", "0E", "-1", "0F",
        };

        public static readonly String[] ValuesDelimiter =
        {
            "Close Set", "00",
            "Open Set", "01",
        };

        /// <summary>
        /// Main item bits: code 2n is bit n cleared, 2n + 1 bit n set. Output and Feature name bit 7
        /// (codes 0x0E, 0x0F) Non Volatile / Volatile instead.
        /// </summary>
        public static readonly String[] ValuesInput =
        {
            "Data", "00", "Constant", "01",
            "Array", "02", "Variable", "03",
            "Absolute", "04", "Relative", "05",
            "No Wrap", "06", "Wrap", "07",
            "Linear", "08", "Non Linear", "09",
            "Preferred State", "0A", "No Preferred", "0B",
            "No Null Position", "0C", "Null State", "0D",
            "Reserved", "0E", "Reserved", "0F",
            "Bit Field", "10", "Buffered Bytes", "11",
        };
    }
}
