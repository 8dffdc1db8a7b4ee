/*
 * Serializable snapshot of a register tree and its bit fields, shaped for XmlSerializer.
 * SetRegItem copies one live item and then recurses through its children, building a matching tree
 * of CyRegXmlItem nodes. Bit fields are copied only from CyRegister items.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.Generic;

namespace CapSense_P4_v3_0.RegisterMap
{
    [Serializable]
    [XmlType("RegBitField")]
    public class CyRegXmlBitField
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlElement("Description")]
        public string Description { get; set; }

        [XmlElement("StartBit")]
        public int StartBit { get; set; }

        [XmlElement("BitCount")]
        public int BitCount { get; set; }

        /// <summary>
        /// Copies the name, description, start bit and bit count of one live bit field.
        /// </summary>
        public void SetBitField(CyRegBitField bf)
        {
            Name = bf.Name;
            Description = bf.Description;
            StartBit = bf.StartBit;
            BitCount = bf.BitCount;
        }
    }
    
    [Serializable]
    [XmlType("RegItem")]
    public class CyRegXmlItem
    {
        readonly List<CyRegXmlItem> m_regList = new List<CyRegXmlItem>();
        readonly List<CyRegXmlBitField> m_bitFieldList = new List<CyRegXmlBitField>();

        public CyRegXmlItem()
        {
            // Items default to UInt32 size unless SetRegItem or deserialization sets another size.
            ItemSize = CyERegSize.UInt32;
        }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("type")]
        public CyERegType RegType { get; set; }

        [XmlElement("Description")]
        public string Description { get; set; }

        [XmlElement("Address")]
        public int Address { get; set; }

        [XmlElement("ItemSize")]
        public CyERegSize ItemSize { get; set; }

        [XmlElement("FieldName")]
        public string FieldName { get; set; }

        [XmlElement("ApiType")]
        public string ApiType{ get; set; }

        [XmlElement("HostAccess")]
        public CyEAccess HostAccess { get; set; }

        [XmlElement("ReInitRequired")]
        public bool ReInitRequired { get; set; }

        /// <summary>
        /// Getter-only list: XmlSerializer adds deserialized entries to the existing instance
        /// instead of replacing it.
        /// </summary>
        [XmlArray("RegList")]
        public List<CyRegXmlItem> RegList
        {
            get { return m_regList; }
        }

        /// <summary>
        /// Follows the XmlSerializer ShouldSerialize pattern, so an empty list writes no RegList
        /// element.
        /// </summary>
        public bool ShouldSerializeRegList()
        {
            return m_regList.Count > 0;
        }

        [XmlArray("BitFieldList")]
        public List<CyRegXmlBitField> BitFieldList
        {
            get { return m_bitFieldList; }
        }

        public bool ShouldSerializeBitFieldList()
        {
            return m_bitFieldList.Count > 0;
        }

        /// <summary>
        /// Both lists are cleared before filling, so calling this again on the same object replaces
        /// the earlier snapshot rather than adding to it. Address is the absolute address computed
        /// from the parent chain, not the offset within the parent.
        /// </summary>
        public void SetRegItem(CyRegItem reg)
        {
            RegType = reg.RegType;
            Name = reg.Name;
            Description = reg.Description;
            ItemSize = reg.ItemSize;
            Address = reg.Address;
            FieldName = reg.FieldName;
            ApiType = reg.ApiType;
            HostAccess = reg.HostAccess;
            ReInitRequired = reg.ReInitRequired;

            m_regList.Clear();

            foreach (CyRegItem child in reg.GetChildItems())
            {
                var xmlChild = new CyRegXmlItem();
                xmlChild.SetRegItem(child);
                m_regList.Add(xmlChild);
            }

            m_bitFieldList.Clear();

            if (reg is CyRegister)
            {
                var bfList = ((CyRegister)reg).BitFieldList;
                // A register with a null bit-field list leaves BitFieldList empty, and it is then
                // omitted from the XML.
                if (bfList != null)
                {
                    foreach (CyRegBitField bf in bfList)
                    {
                        var xmlBf = new CyRegXmlBitField();
                        xmlBf.SetBitField(bf);
                        m_bitFieldList.Add(xmlBf);
                    }
                }
            }
        }

        internal void LoadFromObj(CyRegXmlItem regItemObj)
        {
        }
    }
}
