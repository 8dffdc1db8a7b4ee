/*
 * Holds the Indoor Positioning Service fields for an advertisement and turns them into
 * advertisement bytes. Create reads each characteristic of the service into a raw byte list plus a
 * display string, keyed by its characteristic ID, and takes Tx power from its argument. The
 * configuration flags byte then decides which fields GetValue writes and in what order.
 * ByteArrayValue and DescriptionList each run GetValue again and return its two parallel outputs,
 * one description for each byte, so the two lists line up index by index.
 */
using System;
using System.Collections.Generic;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using BLE_PDL_v2_10.Profiles;

namespace BLE_PDL_v2_10.Controls
{
    class CyAdvIpsData
    {
        #region Structure

        #region Enums

        /// <summary>
        /// Values are bit positions within Flags, not masks: BitPresent shifts 1 by them, so
        /// TX_POWER_PRESENT = 2 tests mask 0x04.
        /// </summary>
        private enum CyEIpsConfigFlagBits
        {
            COORDINATES_PRESENT = 0,                         // Coordinates Present
            COORDINATE_SYSTEM_LOCAL = 1,                     // Coordinate System
            TX_POWER_PRESENT = 2,                            // Tx Power
            ALTITUDE_PRESENT = 3,                            // Altitude
            FLOOR_NUMBER_PRESENT = 4,                        // Floor Number
            UNCERTAINTY_PRESENT = 5,                         // Uncertainty
            LOCATION_NAME_AVAILABLE = 6,                     // Location Name Available
        };

        #endregion

        /// <summary>
        /// Flags
        /// </summary>
        public byte
            Flags
        { get; set; }

        /// <summary>
        /// Global Coords Latitude
        /// </summary>
        public List<byte>
            GlobalCoordsLatitude
        { get; set; }

        /// <summary>
        /// Global Coords Longitude
        /// </summary>
        public List<byte>
            GlobalCoordsLongitude
        { get; set; }

        /// <summary>
        /// Local Coords North
        /// </summary>
        public List<byte>
            LocalCoordsNorth
        { get; set; }

        /// <summary>
        /// Local Coords East
        /// </summary>
        public List<byte>
            LocalCoordsEast
        { get; set; }

        /// <summary>
        /// Tx Power
        /// </summary>
        public sbyte
            TxPower
        { get; set; }

        /// <summary>
        /// Floor Number
        /// </summary>
        public List<byte>
            FloorNumber
        { get; set; }

        /// <summary>
        /// Altitude
        /// </summary>
        public List<byte>
            Altitude
        { get; set; }

        /// <summary>
        /// Uncertainty
        /// </summary>
        public List<byte>
            Uncertainty
        { get; set; }

        /// <summary>
        /// GlobalCoordsLatitudeStr
        /// </summary>
        public string
            GlobalCoordsLatitudeStr
        { get; set; }

        /// <summary>
        /// GlobalCoordsLongitudeStr
        /// </summary>
        public string
            GlobalCoordsLongitudeStr
        { get; set; }

        /// <summary>
        /// LocalCoordsNorthStr
        /// </summary>
        public string
            LocalCoordsNorthStr
        { get; set; }

        /// <summary>
        /// LocalCoordsEastStr
        /// </summary>
        public string
            LocalCoordsEastStr
        { get; set; }

        /// <summary>
        /// TxPowerStr
        /// </summary>
        public string
            TxPowerStr
        { get; set; }

        /// <summary>
        /// FloorNumberStr
        /// </summary>
        public string
            FloorNumberStr
        { get; set; }

        /// <summary>
        /// AltitudeStr
        /// </summary>
        public string
            AltitudeStr
        { get; set; }

        /// <summary>
        /// UncertaintyStr
        /// </summary>
        public string
            UncertaintyStr
        { get; set; }

        #endregion

        #region Create from Service

        /// <summary>
        /// Creates the specified ips service.
        /// </summary>
        /// <param name="ipsService">The ips service.</param>
        /// <param name="txPower">The tx power.</param>
        /// <returns></returns>
        public static CyAdvIpsData
            Create(CyServiceExt ipsService, sbyte txPower)
        {
            // A missing service gives null, not an empty object, so callers must check the result.
            if (ipsService == null)
            {
                return null;
            }

            CyAdvIpsData obj = new CyAdvIpsData();

            // Tx power comes from the argument rather than from a characteristic and is stored
            // whether or not its flag is set; GetValue alone decides whether it is written. For -4
            // the display string is "-4 dBm".
            obj.TxPower = txPower;
            obj.TxPowerStr = obj.TxPower.ToString() + " dBm";

            // Every node of the service must be a CyCharacteristicExt: the as-cast gives null for
            // any other node, and the next line dereferences it.
            for (int i = 0; i < ipsService.Nodes.Count; i++)
            {
                CyCharacteristicExt node = ipsService.Nodes[i] as CyCharacteristicExt;
                // Bytes are converted for every node, including nodes whose ID matches no case
                // below; those results are dropped.
                List<byte> bytes = node.ConvertValueToByteList();

                // Nodes with other IDs are skipped. If an ID appears twice, the later node
                // overwrites the earlier one. A field whose characteristic is absent stays null.
                switch (node.StringID)
                {
                    case "org.bluetooth.characteristic.indoor_positioning_configuration":
                        // An empty configuration value leaves Flags at 0, and then GetValue writes
                        // only the flag byte.
                        if (bytes.Count > 0)
                        {
                            obj.Flags = bytes[0];
                        }
                        // Continue ends the switch section and moves to the next node; nothing
                        // follows the switch inside the loop, so it acts like break here.
                        continue;
                    case "org.bluetooth.characteristic.latitude":
                        obj.GlobalCoordsLatitude = bytes;
                        // The display string is the first field's GeneralValue, so the
                        // characteristic must have at least one field.
                        obj.GlobalCoordsLatitudeStr = node.FieldList[0].GeneralValue;
                        continue;
                    case "org.bluetooth.characteristic.longitude":
                        obj.GlobalCoordsLongitude = bytes;
                        obj.GlobalCoordsLongitudeStr = node.FieldList[0].GeneralValue;
                        continue;
                    case "org.bluetooth.characteristic.local_north_coordinate":
                        obj.LocalCoordsNorth = bytes;
                        obj.LocalCoordsNorthStr = node.FieldList[0].GeneralValue;
                        continue;
                    case "org.bluetooth.characteristic.local_east_coordinate":
                        obj.LocalCoordsEast = bytes;
                        obj.LocalCoordsEastStr = node.FieldList[0].GeneralValue;
                        continue;
                    case "org.bluetooth.characteristic.floor_number":
                        obj.FloorNumber = bytes;
                        obj.FloorNumberStr = node.FieldList[0].GeneralValue;
                        continue;
                    case "org.bluetooth.characteristic.altitude":
                        obj.Altitude = bytes;
                        obj.AltitudeStr = node.FieldList[0].GeneralValue;
                        continue;
                    case "org.bluetooth.characteristic.uncertainty":
                        obj.Uncertainty = bytes;
                        obj.UncertaintyStr = node.FieldList[0].GeneralValue;
                        continue;
                }
            }

            // Each field whose flag bit is set must have been filled here, because GetValue adds
            // its list without a null check.
            return obj;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Gets a value indicating whether [coordinates present].
        /// </summary>
        /// <value><c>true</c> if [coordinates present]; otherwise, <c>false</c>.</value>
        public bool CoordinatesPresent { get { return this.BitPresent(this.Flags, (int)CyEIpsConfigFlagBits.COORDINATES_PRESENT); } }
        /// <summary>
        /// Gets a value indicating whether [coordinate system local].
        /// </summary>
        /// <value><c>true</c> if [coordinate system local]; otherwise, <c>false</c>.</value>
        public bool CoordinateSystemLocal { get { return this.BitPresent(this.Flags, (int)CyEIpsConfigFlagBits.COORDINATE_SYSTEM_LOCAL); } }
        /// <summary>
        /// Gets a value indicating whether [tx power present].
        /// </summary>
        /// <value><c>true</c> if [tx power present]; otherwise, <c>false</c>.</value>
        public bool TxPowerPresent { get { return this.BitPresent(this.Flags, (int)CyEIpsConfigFlagBits.TX_POWER_PRESENT); } }
        /// <summary>
        /// Gets a value indicating whether [floor number present].
        /// </summary>
        /// <value><c>true</c> if [floor number present]; otherwise, <c>false</c>.</value>
        public bool FloorNumberPresent { get { return this.BitPresent(this.Flags, (int)CyEIpsConfigFlagBits.FLOOR_NUMBER_PRESENT); } }
        /// <summary>
        /// Gets a value indicating whether [altitude present].
        /// </summary>
        /// <value><c>true</c> if [altitude present]; otherwise, <c>false</c>.</value>
        public bool AltitudePresent { get { return this.BitPresent(this.Flags, (int)CyEIpsConfigFlagBits.ALTITUDE_PRESENT); } }
        /// <summary>
        /// Gets a value indicating whether [uncertainty present].
        /// </summary>
        /// <value><c>true</c> if [uncertainty present]; otherwise, <c>false</c>.</value>
        public bool UncertaintyPresent { get { return this.BitPresent(this.Flags, (int)CyEIpsConfigFlagBits.UNCERTAINTY_PRESENT); } }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the byte array value.
        /// </summary>
        /// <value>The byte array value.</value>
        public List<byte>
            ByteArrayValue
        {
            // The descriptions are built as well but thrown away; only the bytes are returned.
            get
            {
                List<string> descriptions;
                return this.GetValue(out descriptions);
            }
        }

        /// <summary>
        /// Gets the description list.
        /// </summary>
        /// <value>The description list.</value>
        public List<string>
            DescriptionList
        {
            // Each read runs the whole serialization again; the list assigned here is replaced by
            // the one GetValue sets through its out parameter.
            get
            {
                List<string> descriptions = new List<string>();
                this.GetValue(out descriptions);
                return descriptions;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Writes bytes and descriptions in step: flags, then coordinates, Tx power, floor number,
        /// altitude and uncertainty, each only when its flag bit is set. For example, Flags 0x05
        /// (coordinates present, global system, Tx power) with 4-byte latitude and 4-byte longitude
        /// gives 1 + 4 + 4 + 1 = 10 bytes and 10 descriptions.
        /// </summary>
        private List<byte>
            GetValue(out List<string> descriptions)
        {
            List<byte> bytes = new List<byte>();
            descriptions = new List<string>();
            // The resource text is split on ';' and indexed from 0 to 8, so it must hold at least
            // nine parts: flags, latitude, longitude, north, east, Tx power, floor, altitude and
            // uncertainty.
            string[] strings = ResourceGen.AdIpsCellText.Split(';');
           
            bytes.Add(this.Flags);
            descriptions.Add(strings[0]);

            if (this.CoordinatesPresent)
            {
                // The coordinate-system bit only matters when the coordinates bit is set. When
                // set, local north and east (texts 3 and 4) are written; when clear, global
                // latitude and longitude (texts 1 and 2).
                if (this.CoordinateSystemLocal)
                {
                    bytes.AddRange(this.LocalCoordsNorth);
                    descriptions.AddRange(this.GetIndexedStringList(this.LocalCoordsNorth, strings[3]));

                    bytes.AddRange(this.LocalCoordsEast);
                    descriptions.AddRange(this.GetIndexedStringList(this.LocalCoordsEast, strings[4]));
                }
                else
                {
                    bytes.AddRange(this.GlobalCoordsLatitude);
                    descriptions.AddRange(this.GetIndexedStringList(this.GlobalCoordsLatitude, strings[1]));

                    bytes.AddRange(this.GlobalCoordsLongitude);
                    descriptions.AddRange(this.GetIndexedStringList(this.GlobalCoordsLongitude, strings[2]));
                }
            }
            if (this.TxPowerPresent)
            {
                // The cast keeps the two's-complement bit pattern, so a Tx power of -4 is written
                // as 0xFC.
                bytes.Add((byte)this.TxPower);
                descriptions.Add(strings[5]);
            }
            if (this.FloorNumberPresent)
            {
                bytes.AddRange(this.FloorNumber);
                descriptions.AddRange(this.GetIndexedStringList(this.FloorNumber, strings[6]));
            }
            if (this.AltitudePresent)
            {
                bytes.AddRange(this.Altitude);
                descriptions.AddRange(this.GetIndexedStringList(this.Altitude, strings[7]));
            }
            if (this.UncertaintyPresent)
            {
                bytes.AddRange(this.Uncertainty);
                descriptions.AddRange(this.GetIndexedStringList(this.Uncertainty, strings[8]));
            }

            return bytes;
        }

        /// <summary>
        /// Gives one description for each byte, so descriptions stay aligned with bytes. A single
        /// byte gets the plain text, several bytes get the text followed by each byte's formatted
        /// index, and an empty list gives no descriptions.
        /// </summary>
        private List<string> GetIndexedStringList(List<byte> byteArray, string mainText)
        {
            List<string> res = new List<string>();
            
            if(byteArray.Count == 1)
            {
                res.Add(mainText);
            }
            else
            {
                for (int i = 0; i < byteArray.Count; i++)
                {
                    res.Add(String.Format("{0} {1}", mainText, CyUtils.FormatArrayIndex(i)));
                }
            }

            return res;
        }
        /// <summary>
        /// The AND of a byte with a single-bit mask is never negative, so "&gt; 0" is true exactly
        /// when the bit is set. For example, 0x05 with bit 2 gives 4, which is true.
        /// </summary>
        private bool BitPresent(byte value, int bit)
        {
            return (value & (1 << bit)) > 0;
        }

        #endregion
    }
}
