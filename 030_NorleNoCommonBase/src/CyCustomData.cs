/*
 * Holds custom data objects keyed by GUID and reads and writes them as XML through
 * IXmlSerializable. WriteXml emits a type-tagged element at version 2. That element holds a
 * userData element with one dataGuid child per entry, but only for entries whose DataType matches
 * the mode set by StartSaveMode. StartSaveMode must therefore come before writing, and EndSaveMode
 * after. Reading runs ReadXml, then Deserialize, then DeserializeUserData, which finds each
 * entry's type from its element name and registers the new object. Load wraps this for a file and
 * then runs per-entry cleanup against a canonical anchor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace NorleNo.Common.Base
{
	[CyTypeMapper]
    [Guid("FDBA8DFD-B15B-4469-9BBB-9E40C3E70997")]
    public class CyCustomData : IXmlSerializable
	{
		#region constants
        const string m_userDataTag = "userData";
        #endregion

        #region member variables
        /// <summary>
        /// Keyed by the caller's GUID, which is written as the v attribute of each dataGuid
        /// element; values are the objects returned by Clone at registration.
        /// </summary>
        CyDictionary<Guid, ICyCustomData> m_data;
        readonly int m_version = 2;
        readonly string m_dataName = "dataGuid";
        /// <summary>
        /// ZZZ marks that no save mode is active; WriteXml throws while it holds, and EndSaveMode
        /// puts it back.
        /// </summary>
        CySerializationMode m_serialMode = CySerializationMode.ZZZ;
        #endregion

        #region Properties
        /// <summary>
        /// Set-only: it pushes the anchor to the entries present now, and entries registered
        /// afterwards do not receive it.
        /// </summary>
        public string CanonicalAnchor
        {
            set
            {
                foreach (ICyCustomData customData in m_data.Values)
                {
                    customData.CanonicalAnchor = value;
                }
            }
        }
        #endregion

        #region Construction
        public CyCustomData()
		{
            m_data = new CyDictionary<Guid, ICyCustomData>();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Stops at the first entry that reports an error and returns that error, leaving later
        /// entries uncleaned; an empty store returns OK.
        /// </summary>
        protected virtual CyErr DeserializationCleanup(CyAbsPath canonicalAnchor)
        {
            CyErr retVal = CyErr.OK;
            foreach (ICyCustomData data in m_data.Values)
            {
                retVal = data.DeserializationCleanup(canonicalAnchor);
                if (retVal.IsNotOK)
                {
                    break;
                }
            }

            return retVal;
        }

        public void StartSaveMode(CySerializationMode mode)
        {
            m_serialMode = mode;
        }

        public void EndSaveMode()
        {
            m_serialMode = CySerializationMode.ZZZ;
        }

        /// <summary>
        /// Registering a GUID that is already present replaces the earlier entry.
        /// </summary>
        public void RegisterCustomData(Guid dataGuid, ICyCustomData data)
        {
            // always clone in the case we are registering with an object connected to a project workspace
            m_data.AddOrReplace(dataGuid, data.Clone());
        }


        public void RemoveUserData(Guid dataGuid)
        {
            m_data.Remove(dataGuid);
        }

        /// <summary>
        /// Returns null when the GUID is absent; otherwise it returns the object held in the store,
        /// so changes to it affect what is later written.
        /// </summary>
        public ICyCustomData GetCustomData(Guid dataGuid)
        {
            ICyCustomData retVal = null;

            m_data.TryGetValue(dataGuid, out retVal);

            return retVal;
        }


        /// <summary>
        /// A file that is not found is not an error: an empty store and OK are returned. On success
        /// the cleanup result replaces the OK. Any other read error comes back with whatever object
        /// the deserializer produced.
        /// </summary>
        public static CyCustomData Load(string file, CyAbsPath canonicalAnchor, out CyErr errors)
        {
            CyCustomData retVal;

            errors = CyXmlSerializer.Deserialize(file, out retVal);
            if (errors.IsNotOk && (errors.WrappedException is FileNotFoundException))
            {
                errors = CyErr.Ok;
                retVal = new CyCustomData();
            }
            else if (errors.IsOk && retVal != null)
            {
                errors = retVal.DeserializationCleanup(canonicalAnchor);
            }


            return retVal;
        }

        /// <summary>
        /// Each entry of the other store is cloned again on registration and replaces an entry with
        /// the same GUID here.
        /// </summary>
        public virtual void MergeData(CyCustomData other)
        {
            foreach (KeyValuePair<Guid, ICyCustomData> kvp in other.m_data)
            {
                RegisterCustomData(kvp.Key, kvp.Value);
            }
        }
        #endregion

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
		{
            throw new Exception("The method or operation is not implemented.");
        }

		/// <summary>
		/// Walks the children of the type element until the reader reaches its end tag, and skips
		/// children other than userData. Closing the subtree reader moves the main reader to the
		/// end of that child. ReadToContent then steps to the next sibling or to the end tag.
		/// </summary>
		void Deserialize(XmlReader reader, string expectedEndTag)
		{
			CyXmlSerializableTools.ReadToContent(reader);

			while (reader.LocalName != expectedEndTag)
			{
				XmlReader subtree = reader.ReadSubtree();
				
				switch (reader.LocalName)
				{
					case m_userDataTag:
						DeserializeUserData(subtree);
						break;
				}

				subtree.Close();
				CyXmlSerializableTools.ReadToContent(reader);
			}
		}

		/// <summary>
		/// Receives a fresh subtree reader, so the first ReadToContent moves it onto the userData
		/// element itself.
		/// </summary>
		void DeserializeUserData(XmlReader reader)
		{
			CyXmlSerializableTools.ReadToContent(reader);
			
			// if it's an empty element enclosure remove it
			if (reader.IsEmptyElement)
			{
				CyXmlSerializableTools.ReadToContent(reader);
				return;
			}

			CyXmlSerializableTools.ReadToContent(reader);
            
			// Each dataGuid holds a v attribute with the key and one type-tagged child element.
			// ReadType maps that child's name to a type, which is created even if its constructor
			// is non-public.
			while (reader.LocalName == m_dataName)
			{
				Guid dataGuid = new Guid(reader[CyXmlSerializableTools.Value]);

				CyXmlSerializableTools.ReadToContent(reader);

				XmlReader subtree = reader.ReadSubtree();

				// Any failure while creating or reading an entry drops that entry, and reading
				// continues with the next one. A malformed GUID attribute is read above the try,
				// so it still throws.
				try
				{
					Type generalType = CyXmlSerializableTools.ReadType(reader);
					ICyCustomData customData = (ICyCustomData) Activator.CreateInstance(generalType, true);
					customData.ReadXml(subtree);
                    RegisterCustomData(dataGuid, customData);
                }
				catch (Exception)
				{
				}

				subtree.Close();
				CyXmlSerializableTools.ReadToContent(reader);

				// Steps past the dataGuid end tag so the loop test sees the next dataGuid or the
				// userData end.
				if (reader.LocalName == m_dataName && XmlNodeType.EndElement == reader.NodeType)
				{
					CyXmlSerializableTools.ReadToContent(reader);
				}
			} // dataTags
		} // DeserializeUserData

		/// <summary>
		/// Only version 2 is read; version 1 and unknown versions throw. Afterwards the reader must
		/// be on the matching end tag, and it is moved past it.
		/// </summary>
		public virtual void ReadXml(XmlReader reader)
		{
			string expectedEndTag;
			int version;

			bool didReadType = CyXmlSerializableTools.ReadTypeStartElement(reader, typeof(CyCustomData), out expectedEndTag, out version);
			if (didReadType)
			{
				switch (version)
				{
					case 1:
						throw new Exception("Version 1 of this class is no longer supported");
					case 2:
						{
							Deserialize(reader, expectedEndTag);
						}
						break;
					default:
						throw new CyXmlUnknownVersion(typeof(CyCustomData).ToString(), version, reader.Depth);
				}
			} // didReadType

			CyXmlSerializableTools.CheckEndElement(reader, expectedEndTag);
			CyXmlSerializableTools.ReadToContent(reader);
		} // ReadXml

		/// <summary>
		/// For example, one entry in mode M produces &lt;CyGuid_... type_name=...
		/// version="2"&gt;&lt;userData&gt;&lt;dataGuid v="key"&gt;entry
		/// XML&lt;/dataGuid&gt;&lt;/userData&gt;&lt;/CyGuid_...&gt;. Entries of other modes are
		/// left out.
		/// </summary>
		public virtual void WriteXml(XmlWriter writer)
		{
			if (m_serialMode == CySerializationMode.ZZZ)
			{
				throw new Exception("Unknown serialization mode detected.");
			}

			// topmost write
			CyXmlSerializableTools.WriteTypeStartElement(writer, typeof(CyCustomData), m_version);

			// user data
			writer.WriteStartElement(m_userDataTag);

			foreach (KeyValuePair<Guid, ICyCustomData> kvp in m_data)
			{
				// only write stuff appropriate to the given save mode
				if (kvp.Value.DataType == m_serialMode)
				{
					writer.WriteStartElement(m_dataName);
					writer.WriteAttributeString(CyXmlSerializableTools.Value, kvp.Key.ToString());

					kvp.Value.WriteXml(writer);
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();

			writer.WriteEndElement();
		}
		#endregion
	} // class CyCustomData
} // namespace NorleNo.Common.Base
