/*
 * Holds the serializable register map as flash and RAM XML items. SaveToXml builds both register
 * trees from the parameters, applies the parameter resources to each, and serializes the result.
 * LoadFromXml first deserializes the given text, then builds a fresh map from the parameters and
 * passes the deserialized object to LoadFromObj.
 */
using System;
using System.Xml.Serialization;

namespace CapSense_P4_v3_0.RegisterMap
{
    [Serializable]
    [XmlType("RegMap")]
    public class CyRegXmlMap
    {
        const string SCHEMA = "cycapsenseregmap.xsd";
        const string NAMESPACE_URI = "http://vendor.example/xsd/cycapsenseregmap.xsd";

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. The two items are created here
        /// so that both properties are non-null even before any data is loaded.
        /// </summary>
        public CyRegXmlMap()
        {
            FlashXml = new CyRegXmlItem();
            RamXml = new CyRegXmlItem();
        }

        /// <summary>
        /// Builds the flash part first and then the RAM part, each from the same parameters.
        /// </summary>
        private CyRegXmlMap(CyParameters parameters)
            : this()
        {
            InitFlashXml(parameters);
            InitRamXml(parameters);
        }

        private void InitFlashXml(CyParameters parameters)
        {
            CyRegFlash regFlash = new CyRegFlash(parameters);
            // Resources are applied to the register tree before it is stored in the XML item, so
            // the item reflects the adjusted tree.
            parameters.Resources.ApplyToRegFlash(regFlash);
            FlashXml.SetRegItem(regFlash);
        }

        private void InitRamXml(CyParameters parameters)
        {
            CyRegRam regRam = new CyRegRam(parameters);
            parameters.Resources.ApplyToRegRam(regRam);
            RamXml.SetRegItem(regRam);
        }

        /// <summary>
        /// Only FlashXml and RamXml are written, as the RegFlash and RegRam elements. Ram and Flash
        /// are marked XmlIgnore.
        /// </summary>
        public static string SaveToXml(CyParameters parameters)
        {
            CyRegXmlMap xmlRegMap = new CyRegXmlMap(parameters);
            string xmlRegMapString = CySerializer.Serialize(xmlRegMap);
            return xmlRegMapString;
        }

        public static CyRegXmlMap LoadFromXml(string xml, CyParameters parameters)
        {
            // The XML text is deserialized before the parameter-based map is built. The returned
            // map is the new one, not the deserialized object.
            CyRegXmlMap xmlRegMap = CySerializer.Deserialize<CyRegXmlMap>(xml, true);
            CyRegXmlMap regMap = new CyRegXmlMap(parameters);
            regMap.LoadFromObj(xmlRegMap);
            return regMap;
        }

        internal void LoadFromObj(CyRegXmlMap regMapObj)
        {
        }

        /// <summary>
        /// RAM part of the register map.
        /// </summary>
        [XmlIgnore]
        public CyRegRam Ram
        {
            get;
            private set;
        }


        /// <summary>
        /// Flash part of the register map.
        /// </summary>
        [XmlIgnore]
        public CyRegFlash Flash
        {
            get;
            private set;
        }


        /// <summary>
        /// Xml register map flash.
        /// </summary>
        [XmlElement("RegFlash")]
        public CyRegXmlItem FlashXml
        {
            // A public setter is kept because XmlSerializer writes deserialized elements back
            // through public read/write properties.
            get;
            set;
        }

        /// <summary>
        /// Xml register map RAM.
        /// </summary>
        [XmlElement("RegRam")]
        public CyRegXmlItem RamXml
        {
            get;
            set;
        }

    }
}
