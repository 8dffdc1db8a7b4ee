/*
 * Stores a named color entry and serializes it as one versioned XML element with Name and Color
 * attributes. The color is stored as its 32-bit ARGB integer, so reading back gives the same ARGB
 * value. Reading accepts only version 1 and throws for any other.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    [CyTypeMapper]
    [Guid("50EB6C77-9735-4e57-8808-B714F60FBC0D")]
    internal class CyItemState : IXmlSerializable
    {
        #region constructors

        /// <summary>
        /// Defaults to an empty name and Color.Empty.
        /// </summary>
        public CyItemState()
            : this(string.Empty, Color.Empty)
        {
        }

        public CyItemState(CyItemState src)
            : this(src.Name, src.Color)
        {
        }

        public CyItemState(string name, Color color)
        {
            Name = name;
            Color = color;
        }

        #endregion

        private const string NameAtt = "Name";
        private const string ColorAtt = "Color";

        #region IXmlSerializable Members

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            string name;
            int version;
            // If no matching start element is read, nothing else runs and the properties keep
            // their current values.
            if (CyXmlSerializableTools.ReadTypeStartElement(reader, GetType(), out name, out version))
            {
                switch (version)
                {
                    case 1:
                        DeserializeVersion1(reader);
                        break;

                    default:
                        throw new CyXmlUnknownVersion(GetType().ToString(), version, reader.Depth);
                }

                CyXmlSerializableTools.CheckEndElement(reader, name);
                CyXmlSerializableTools.ReadToContent(reader);
            }
        }

        private void DeserializeVersion1(XmlReader reader)
        {
            Name = reader[NameAtt];
            // int.Parse throws on a missing or non-numeric color, unlike the tolerant attribute
            // parsing in CyCustomAnalogDevData.
            Color = Color.FromArgb(int.Parse(reader[ColorAtt]));
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            CyXmlSerializableTools.WriteTypeStartElement(writer, GetType(), 1);
            writer.WriteAttributeString(NameAtt, Name);
            writer.WriteAttributeString(ColorAtt, Color.ToArgb().ToString());
            // Closes the element that WriteTypeStartElement opened.
            writer.WriteEndElement();
        }

        #endregion

        #region Properties

        public string Name { get; set; }

        public Color Color { get; set; }

        #endregion
    }
}
