/*
 * Persists the user's list of saved devices as user-scoped application settings through
 * CyLocalFileSettingsProvider. The settings constructor migrates values from an earlier settings
 * version once, guarded by UpgradeRequired, which defaults to true. Each CySavedDevice carries a
 * name, a 32-bit ID and JTAG options. It serializes itself as one element tagged with its type and
 * a version number, so ReadXml can refuse versions it does not know. The JTAG options travel
 * inside that element as a hex "irsize:count" string.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;

namespace NorleNo.Common.Transport
{
    /// <summary>
    /// Application settings for saved devices
    /// </summary>
    [SettingsProvider(typeof(CyLocalFileSettingsProvider))]
    public sealed class CySavedDevicesSettings : CyApplicationSettingsBase
    {
        /// <summary>
        /// Indexer key for the SavedDevices property; it must keep matching the property name for
        /// the settings system to bind them.
        /// </summary>
        public const string SAVED_DEVICES_NAME = "SavedDevices";

        /// <summary>
        /// Settings constructor
        /// </summary>
        public CySavedDevicesSettings()
        {
            // A fresh settings store reports true from the default, so Upgrade runs once. The flag
            // is then cleared in memory so later constructions skip the migration.
            if (UpgradeRequired)
            {
                Upgrade();
                UpgradeRequired = false;
            }
        }

        /// <summary>
        /// Force upgrade on first use
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("true")]
        public bool UpgradeRequired
        {
            get { return ((bool)(this["UpgradeRequired"])); }
            set { this["UpgradeRequired"] = (value); }
        }

        /// <summary>
        /// Saved device list
        /// </summary>
        [DefaultSettingValue("<ArrayOfCySavedDevice />")]
        [UserScopedSetting]
        public List<CySavedDevice> SavedDevices
        {
            // The default is the serializer's empty-array form, so a new profile reads back an
            // empty list rather than no value.
            get { return ((List<CySavedDevice>)(this[SAVED_DEVICES_NAME])); }
            set { this[SAVED_DEVICES_NAME] = (value); }
        }
    }

    /// <summary>
    /// A device stored by the user for programming/debugging purposes.
    /// </summary>
    [CyTypeMapper]
    [Guid("595DDB7C-EDEA-4cb8-9DBD-DE8644D7C996")]
    public class CySavedDevice : IXmlSerializable
    {
        /// <summary>
        /// Written on every element; ReadXml accepts only this exact number.
        /// </summary>
        private const int SERIALIZATION_VERSION = 1;

        private const string NAME_TAG = "name";
        private const string ID_TAG = "id";
        private const string JTAG_TAG = "jtag";

        /// <summary>
        /// Settings for a JTAG device.
        /// </summary>
        public class CyJtagOptions
        {
            /// <summary>
            /// Shared instance with IrSize 0, returned by the string conversion for the "0:0" case.
            /// </summary>
            public static readonly CyJtagOptions NOT_AVAILABLE = new CyJtagOptions(0);

            public readonly uint IrSize;

            /// <summary>
            /// Leaves IrSize at 0.
            /// </summary>
            public CyJtagOptions() {}
            public CyJtagOptions(uint irSize)
            {
                IrSize = irSize;            
            }

            /// <summary>
            /// Converts from a string (output from ToString()) into this type
            /// </summary>
            public static explicit operator CyJtagOptions(string s)
            {
                // Both fields are hex and are split at the first ':'. "a:1" gives irLen 10 and
                // numDevices 1, which yields a new CyJtagOptions(10). A string with no ':' makes
                // IndexOf return -1, and Substring then throws ArgumentOutOfRangeException.
                var irLen = UInt32.Parse(s.Substring(0, s.IndexOf(':')),
                    System.Globalization.NumberStyles.HexNumber,
                    null);
                var numDevices = UInt32.Parse(s.Substring(s.IndexOf(':') + 1),
                    System.Globalization.NumberStyles.HexNumber,
                    null);

                // numDevices matters only here: any nonzero count makes a new instance, even when
                // irLen is 0.
                if (irLen == 0U && numDevices == 0U) return NOT_AVAILABLE;

                return new CyJtagOptions(irLen);
            }

            /// <summary>
            /// Converts to a uniform string representation
            /// </summary>
            public override string ToString()
            {
                // Lowercase hex with a fixed count of 1; IrSize 10 gives "a:1". As a result,
                // NOT_AVAILABLE writes "0:1", which reads back as a new CyJtagOptions(0) and not
                // as the shared instance.
                return IrSize.ToString("x") + ":1";
            }
        }

        public CySavedDevice() { }
        public CySavedDevice(string name, uint id, CyJtagOptions jtag)
        {
            Name = name;
            ID = id;
            JTAG = jtag;
        }

        public string Name { get; set; }
        public uint ID { get; set; }
        public CyJtagOptions JTAG { get; set; }

        public override string ToString()
        {
            // ID is zero-padded to eight lowercase hex digits; ID 26 with name "A" gives
            // "0x0000001a : A".
            return "0x" + ID.ToString("x8") + " : " + Name;
        }

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            CyXmlSerializableTools.ReadToContent(reader);

            int version;
            string actualType;
            // When this returns false, no attribute is read and the properties keep their current
            // values.
            if (CyXmlSerializableTools.ReadTypeStartElement(reader, typeof(CySavedDevice), out actualType, out version))
            {
                switch (version)
                {
                    case SERIALIZATION_VERSION:
                        Name = reader[NAME_TAG];
                        // Parsed as decimal, matching WriteXml's default ToString. If the
                        // attribute is missing, the indexer yields null and UInt32.Parse throws.
                        ID = UInt32.Parse(reader[ID_TAG]);
                        // Goes through the explicit string operator above, so the string must be
                        // in "irsize:count" hex form.
                        JTAG = (CyJtagOptions)reader[JTAG_TAG];
                        break;
                    default:
                        // Any version other than SERIALIZATION_VERSION stops the read, and the
                        // exception carries the reader's depth.
                        throw new CyXmlIllFormedVersionException(GetType().ToString(), version.ToString(), reader.Depth);
                }
                CyXmlSerializableTools.ReadToContent(reader);
                CyXmlSerializableTools.ReadToContent(reader);
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Opens an element that records the type and version checked by ReadXml, then adds the
            // three attributes. Example: ID 26 with IrSize 4 writes id="26" jtag="4:1".
            CyXmlSerializableTools.WriteTypeStartElement(writer, typeof(CySavedDevice), SERIALIZATION_VERSION);
            writer.WriteAttributeString(NAME_TAG, Name);
            writer.WriteAttributeString(ID_TAG, ID.ToString());
            writer.WriteAttributeString(JTAG_TAG, JTAG.ToString());
            writer.WriteEndElement();
        }

        #endregion
    }

}
