/*
 * Stores per-signal display preferences for the device viewer, each holding a color and a selected
 * flag keyed by signal name, and saves and restores them as versioned XML. ReadXml checks the
 * version and passes version 1 content to Deserialize. Deserialize turns each Resource child into
 * a CyDvResourceInfo and hands any other child to a misc serializer, so WriteXml can write it back
 * after the resources.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Xml;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    /// <summary>
    /// Holds one signal's preferences; Color is kept as a raw unsigned integer and written as
    /// decimal text.
    /// </summary>
    class CyDvResourceInfo
    {
        public CyDvResourceInfo()
        { }

        public string Signal
        {
            get;
            set;
        }

        public bool IsSelected
        {
            get;
            set;
        }

        public uint Color
        {
            get;
            set;
        }
    }

    [CyTypeMapper]
    [Guid("F549D797-5CAF-4492-911D-7E710E92A0B8")]
    class CyDvCustomData : ICyCustomData, IXmlSerializable, ICyCloneable<ICyCustomData>, ICloneable
    {
        #region Serialization Constants
        private const int SERIALIZATION_VERSION = 1;

        private const string RESOURCE_TAG = "Resource";
        private const string NAME_TAG = "Name";
        private const string COLOR_TAG = "Color";
        private const string CHECKED_TAG = "IsChecked";
        #endregion

        #region Member Fields
        /// <summary>
        /// Maps signal name to preference; stays null after the parameterless constructor until
        /// Deserialize creates it.
        /// </summary>
        private Dictionary<string, CyDvResourceInfo> m_resourcePref;

        /// <summary>
        /// Keeps XML children that are not Resource elements, so they survive a read and write
        /// cycle.
        /// </summary>
        private CyXmlMiscSerializer m_miscSerializer;
        #endregion

        #region Constructors
        public CyDvCustomData()
        {
            m_miscSerializer = new CyXmlMiscSerializer();
        }

        public CyDvCustomData(Dictionary<string, CyDvResourceInfo> data)
        {
            m_resourcePref = data;
            m_miscSerializer = new CyXmlMiscSerializer();
        }

        #endregion

        #region ICyCustomData

        public CySerializationMode DataType
        {
            get 
            {
                return CySerializationMode.COMMON;
            }
        }

        /// <summary>
        /// No anchor is used: the getter returns an empty string and the setter discards its value.
        /// </summary>
        public string CanonicalAnchor
        {
            get 
            { 
                return string.Empty;
            }
            set 
            {
                // do nothing
            }
        }

        public CyErr DeserializationCleanup(CyAbsPath canonicalAnchor)
        {
            CyErr err = CyErr.Ok;

            // nothing to do

            return err;
        }

        #endregion

        #region ICyCloneable<ICyCustomData> Members

        public ICyCustomData Clone()
        {
            // The dictionary is copied, but its CyDvResourceInfo values are the same objects, so
            // editing a value through the clone also changes it here; the clone gets a new misc
            // serializer, so unknown XML read into this object is not carried over.
            CyDvCustomData cloned = new CyDvCustomData(new Dictionary<string, CyDvResourceInfo>());
            
            foreach (var key in this.m_resourcePref)
            {
                cloned.ResourceState.Add(key.Key, key.Value);
            }

            return cloned;
        }

        #endregion

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void ReadXml(XmlReader reader)
        {
            String expectedEndTag;
            int version;
            // Content is read only when the start element is accepted and is not empty; otherwise
            // the method returns before the end-tag steps below.
            bool hasContent = CyXmlSerializableTools.ReadTypeStartElement(reader, GetType(), out expectedEndTag, out version) && !reader.IsEmptyElement;
            if (!hasContent)
            {
                // nothing to read, so move on
                return;
            }

            // Only version 1 is understood; any other version throws CyXmlUnknownVersion with the
            // reader's depth.
            switch (version)
            {
                case SERIALIZATION_VERSION:
                    {
                        Deserialize(reader, expectedEndTag);
                        break;
                    }
                default:
                    {
                        throw new CyXmlUnknownVersion(this.GetType().ToString(), version, reader.Depth);
                    }
            }

            // move through to the end tag
            CyXmlSerializableTools.CheckEndElement(reader, expectedEndTag);

            // read past the end tag
            CyXmlSerializableTools.ReadToContent(reader);
        }

        private void Deserialize(XmlReader reader, string expectedEndTag)
        {
            // The old dictionary is replaced, so a second read discards earlier entries rather
            // than merging with them.
            m_resourcePref = new Dictionary<string, CyDvResourceInfo>();
            // past the start element, to the first signal
            CyXmlSerializableTools.ReadToContent(reader);

            // Each pass handles one child element; closing its subtree reader and reading to
            // content moves the outer reader to the next child, until the expected end tag or the
            // end of input.
            while (reader.LocalName != expectedEndTag && !reader.EOF)
            {
                // get a reader for the subtree
                XmlReader subTreeReader = reader.ReadSubtree();

                switch (reader.LocalName)
                {
                    case RESOURCE_TAG:
                        DeserializeResources(subTreeReader);
                        break;

                    default:
                        {
                            // we don't know about this type of data - add it to our misc data

                            m_miscSerializer.AddData(subTreeReader);
                            break;
                        }
                }

                subTreeReader.Close();

                // read past the end element
                CyXmlSerializableTools.ReadToContent(reader);
            }
        }

        private void DeserializeResources(XmlReader reader)
        {
            // move to content
            CyXmlSerializableTools.ReadToContent(reader);

            uint col;
            bool check;
            CyDvResourceInfo info = new CyDvResourceInfo();
            // A missing Name gives a null key, and Dictionary.Add throws on a null or repeated
            // key, so each Resource needs a unique Name.
            info.Signal = reader[NAME_TAG];

            // A missing or unparsable Color or IsChecked leaves the default of 0 or false.
            if (uint.TryParse(reader[COLOR_TAG], out col))
            {
                info.Color = col;
            }

            if (bool.TryParse(reader[CHECKED_TAG], out check))
            {
                info.IsSelected = check;
            }

            m_resourcePref.Add(info.Signal, info);
        }

        public void WriteXml(XmlWriter writer)
        {
            // write the start of this element along with version
            CyXmlSerializableTools.WriteTypeStartElement(writer, typeof(CyDvCustomData), SERIALIZATION_VERSION);

            foreach (var d in m_resourcePref)
            {
                writer.WriteStartElement(RESOURCE_TAG);
                // The dictionary key, not the stored Signal, is written as Name, and it becomes
                // the key again on read.
                writer.WriteAttributeString(NAME_TAG, d.Key);
                writer.WriteAttributeString(COLOR_TAG, d.Value.Color.ToString());
                // bool.ToString gives True or False, which bool.TryParse reads back without regard
                // to case.
                writer.WriteAttributeString(CHECKED_TAG, d.Value.IsSelected.ToString());
                writer.WriteEndElement();
            }

            //serialize the miscellaneous xml
            m_miscSerializer.WriteData(writer);

            // Close element
            writer.WriteEndElement();
        }

        #endregion

        /// <summary>
        /// Returns the live dictionary rather than a copy, so changes made by callers are what
        /// WriteXml later saves.
        /// </summary>
        public Dictionary<string, CyDvResourceInfo> ResourceState
        {
            get
            {
                return m_resourcePref;
            }
        }

    }
}
