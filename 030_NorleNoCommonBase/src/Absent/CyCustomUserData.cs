// Written from its callers (022's analog device editor data, CyCustomAnalogDevData): the base of a user's
// custom data that a project keeps: one element named by the type's GUID with its version, read back by
// version.
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace NorleNo.Common.Base
{
    public abstract class CyCustomUserData : ICyCustomData
    {
        /// <summary>The user's data (saved apart from the design).</summary>
        public virtual CySerializationMode DataType
        {
            get { return CySerializationMode.USER; }
        }

        public string CanonicalAnchor { protected get; set; }

        public virtual CyErr DeserializationCleanup(CyAbsPath canonicalAnchor)
        {
            return CyErr.Ok;
        }

        /// <summary>The version the data is written in.</summary>
        protected abstract int Version { get; }

        /// <summary>Reads the data of that version; the reader stands on the data's element.</summary>
        protected abstract void Deserialize(int version, XmlReader reader, string expectedTag);

        /// <summary>Writes the data's attributes and contents inside its element.</summary>
        protected abstract void WriteXmlContents(XmlWriter writer);

        public abstract ICyCustomData Clone();

        object ICloneable.Clone()
        {
            return Clone();
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            string tag;
            int version;
            if (CyXmlSerializableTools.ReadTypeStartElement(reader, GetType(), out tag, out version))
            {
                Deserialize(version, reader, tag);
                CyXmlSerializableTools.CheckEndElement(reader, tag);
                CyXmlSerializableTools.ReadToContent(reader);
            }
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            CyXmlSerializableTools.WriteTypeStartElement(writer, GetType(), Version);
            WriteXmlContents(writer);
            writer.WriteEndElement();
        }
    }
}
