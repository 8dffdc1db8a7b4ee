/*
 * Shared helpers for hand-written IXmlSerializable code. Objects are written as an element named
 * "CyGuid_" plus the type's GUID, carrying type_name and version attributes, and read back by
 * mapping that GUID through CyTypeMapper. Lists, string lists, name-value pairs and per-document
 * type tables are built on the same XmlReader and XmlWriter calls. The readers move a forward-only
 * reader with ReadToContent, so each helper expects the reader on a stated node and leaves it on
 * another, and callers must keep that order. Failures surface as the CyXml exception types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;

namespace NorleNo.Common.Base
{
	public static class CyXmlSerializableTools
	{
		#region Constants

		/*
		 * Use these tag constants rather than hard coding them inline.
		 */

		public const string BootComponent = "boot_component";
		public const string BuildAction = "build_action";
		public const string Config = "config";
		public const string CurrentConfig = "current_config";
		public const string CurrentPlatform = "current_platform";
		public const string CurrentProject = "current_project";
		public const string CustomData = "custom_data";
		public const string Dependency = "dependency";
		public const string Dependencies = "dependencies";
		public const string EnumType = "enumeration_type";
		public const string EnumList = "enumerator_list";
		public const string Files = "files";
		public const string Filter = "filter";
		public const string Filters = "filters";
		public const string ItemCount = "item_count";
        public const string IgnoredDeps = "ignored_deps";
	    public const string LibDeps = "library_deps";
	    public const string LibDep = "library_dep";
		public const string MainFile = "main_file";
		public const string Name = "name";
		public const string Persistent = "persistent";
		public const string Pair = "name_val_pair";
		/// <summary>
		/// ToolchainName and Toolchain both hold "platform", while ToolChainName, which differs
		/// only in case, holds "toolchain"; choosing among them changes the written tag.
		/// </summary>
		public const string ToolchainName = "platform";
		public const string Platforms = "platforms";
		public const string Toolchain = "platform";
		public const string Project = "project";
		public const string ProjectCurrentConfig = "project_current_config";
		public const string ProjectCurrentToolchain = "project_current_platform";
		public const string ProjectCurrentProcessorType = "project_current_processor";
		public const string ProjectID = "project_id";
        public const string GENERATE_DESCRIPTION_FILES_XML_KEY = "GenerateDescriptionFiles"; 
		public const string Projects = "projects";
		public const string Properties = "properties";
		public const string PropertyPage = "property_page";
		public const string PropertyPages = "property_pages";
		public const string Property = "property";
		public const string QualifiedName = "qualified_name";
		public const string SelectedDevice = "selected_device";
        public const string PdlPath = "pdl_path";
        public const string IncludePaths = "include_paths";
        public const string IncludePath = "include_path";
        public const string SelectedDeviceRevision = "selected_device_revision";
		public const string SerializationMode = "serial_mode";
		public const string Settings = "settings";
		public const string ToolChainName = "toolchain";
		public const string Toolchains = "toolchains";
		public const string TopComponent = "top_block";
		public const string SoftwarePackName = "software_pack_name";
		public const string TypeName = "type_name";
		/// <summary>
		/// Serves both as an attribute name, for keys and name-value values, and as the element
		/// name of each entry in a string list.
		/// </summary>
		public const string Value = "v";
		public const string Version = "version"; // attr
		public const string WorkspaceDependencies = "wrkspc_dependencies";
		public const string WorkspaceDependency = "wrkspc_dependency";
		public const string WorkspaceID = "workspace_id";
		public const string WrkspcFolders = "wrkspc_folders";
        public const string CompGeneration = "component_generation";
        public const string LastSelectedTab = "last_selected_tab";
        public const string AppVersionLastSavedWith = "WriteAppVersionLastSavedWith";
        public const string AppVersionLastSavedWithPretty = "WriteAppMarketingVersionLastSavedWith";
        public const string CompDependentProjsGeneration = "component_dependent_projects_generation";
        public const string XmlContentsVersion = "xml_contents_version";

	    /// <summary>
	    /// Element names for typed objects are this prefix followed by Guid.ToString(), the
	    /// 36-character hyphenated form.
	    /// </summary>
	    private const string GuidPrefix = "CyGuid_";
	    public const string Component = "component";
	    public const string TimeTag = "deps_time";
	    /// <summary>
	    /// Attribute holding the index of a type in the per-document table kept by the type-mapping
	    /// helpers.
	    /// </summary>
	    private const string TypeIDAttrName = "typeID";

	    #endregion

		#region Common Helper Functions
		
		/// <summary>
		/// Reads the next node and moves the reader to the following content node.
		/// </summary>
		/// <param name="reader">
		/// An XmlReader that has access to the xml document at the start of the guid tag.
		/// </param>
		/// <returns>
		/// Last read node from the XmlReader. The node is usually of type element 
		/// or, if not started already, at the start of the document.
		/// </returns>
		public static XmlNodeType ReadToContent(XmlReader reader)
		{
			// MoveToContent skips whitespace, comments and processing instructions; at the end of
			// input it returns None.
			reader.Read();
			return reader.MoveToContent();
		}

		/// <summary>
		/// The function to use for starting the reading of an object annotated with Guid attribute.
		/// </summary>
		/// <param name="reader">
		/// An XmlReader that has access to the xml document at the start of the guid tag.
		/// </param>
		/// <param name="expectedType">
		/// The expected type of the next object in the xml document.
		/// </param>
		/// <param name="expectedTag">
		/// Contains the tag corresponding to the expectedType.
		/// </param>
		/// <param name="version">
		/// The version to denote how the information should be processed.
		/// </param>
		/// <returns>
		/// True if it was able to the read the Guid tag and type.
		/// Otherwise it throws an exception making this return value irrelvant.
		/// </returns>
		public static bool ReadTypeStartElement(XmlReader reader, Type expectedType, out string expectedTag, out int version)
		{
			// The GUID is taken from the expected type, not from the document, and mapped back to
			// check that it names that same type. Any error from the mapper is reported as
			// CyXmlInvalidGuidAttr.
			CyTypeMapper mapper = CyTypeMapper.GetInstance();
			Guid expectedGuid;
			mapper.GetGuid(expectedType, out expectedGuid);
			Type instanceType;
			try
			{
				instanceType = mapper.MapType(expectedGuid);
				if (!expectedType.Equals(instanceType))
				{
					throw new CyXmlInvalidGuidAttr(expectedType.ToString(), reader.Depth);
				}
			}
			catch (Exception e)
			{
                CyDebug.SuppressUnusedForDebug(e);
				throw new CyXmlInvalidGuidAttr(expectedType.ToString(), reader.Depth);
			}

			expectedTag = CreateGuidString(expectedGuid);

			// The reader is not advanced: it stays on the start element so the caller can read its
			// children next. The element's name must be exactly the prefixed GUID.
			XmlNodeType nodeType = reader.MoveToContent();
			if ((nodeType != XmlNodeType.Element) ||
				(reader.LocalName != expectedTag))
			{
				throw new CyXmlUnexpectedElement(reader.LocalName, expectedTag, reader.Depth);
			}

			// Only a FormatException becomes CyXmlIllFormedVersionException. A missing attribute
			// gives a null string, which Int32.Parse rejects with ArgumentNullException, and a
			// value too large throws OverflowException.
			string versionStr = reader[Version];
			try
			{
				version = Int32.Parse(versionStr);
			}
			catch (FormatException)
			{
				throw new CyXmlIllFormedVersionException(expectedTag, versionStr, reader.Depth);
			}

			return true;
		}
		
        public static void WriteTypeStartElement(XmlWriter writer, Type theType, int version)
		{
			// The GUID attribute must be declared directly on the type, because inherited ones are
			// not searched. The start element opened here is left open; the caller writes the
			// contents and then calls WriteEndElement.
			object[] attribs = theType.GetCustomAttributes(typeof(GuidAttribute), false);
			if( 1 != attribs.Length )
			{
				throw new CyXmlInvalidGuidAttr();
			}

			Guid theGuid;
			CyTypeMapper.GetInstance().GetGuid(theType, out theGuid);
			
			string theGuidString = CreateGuidString(theGuid);
			writer.WriteStartElement(theGuidString);

			writer.WriteAttributeString(TypeName, theType.ToString());
			writer.WriteAttributeString(Version, version.ToString());
		}

		public static string CreateGuidString(Guid theGuid)
		{
			return (GuidPrefix + theGuid.ToString());
		}

		/// <summary>
		/// Reads only the current element's name and does not move the reader; the returned type
		/// comes from the mapper.
		/// </summary>
		public static Type ReadType(XmlReader reader)
		{
			if (XmlNodeType.Element != reader.NodeType)
			{
                throw new CyXmlUnexpectedNodeType(reader.NodeType.ToString(), XmlNodeType.Element.ToString(), reader.Depth);
			}

			// A name shorter than the prefix makes Substring throw ArgumentOutOfRangeException
			// before the prefix check runs.
			string guidEquiv = reader.LocalName.Substring(0, GuidPrefix.Length);
			if (GuidPrefix != guidEquiv)
			{
				throw new CyXmlUnexpectedNodeType( guidEquiv, GuidPrefix, reader.Depth );
			}

			// assume it is a guid
			string guidStr = reader.LocalName.Replace(GuidPrefix, "");
			// Throws FormatException when the rest of the name is not a GUID.
			Guid guid = new Guid(guidStr);
			
			CyTypeMapper mapper = CyTypeMapper.GetInstance();
			return ( mapper.MapType(guid) );
		}

		public delegate void CyXmlListReadEntryDelegate(XmlReader reader);

		/// <summary>
		/// Expects the reader on the list start element with an item_count attribute. For a count
		/// of 0 it returns at once and leaves the reader there.
		/// </summary>
		public static int ReadXmlList(XmlReader reader, string listTag, string itemTag, CyXmlListReadEntryDelegate entryDel)
		{
			if ((XmlNodeType.Element != reader.NodeType) || ((false == string.IsNullOrEmpty(listTag)) && (reader.LocalName != listTag)))
			{
				throw new CyXmlUnexpectedElement(reader.LocalName, listTag, reader.Depth);
			}
			
			int cnt = Int32.Parse(reader[ItemCount]);
			
			if (cnt == 0)
			{
				return cnt;
			}
			
			// Each pass advances one node and hands the reader to the callback. The callback must
			// leave it on the last node of its item, so the next advance reaches the next item.
			for (int i = 0; i < cnt; i++)
			{
				XmlNodeType nodeType = CyXmlSerializableTools.ReadToContent(reader);
				if ((XmlNodeType.Element != nodeType) && (reader.LocalName == itemTag))
				{
					throw new CyXmlUnexpectedElement(reader.LocalName, itemTag, reader.Depth);
				}

				entryDel(reader);
			}

			// After the items the reader must be on the list end element; a null list tag skips
			// the name check. For item_count="2" the reader passes list start, item, item, list
			// end.
			XmlNodeType nodeType2 = CyXmlSerializableTools.ReadToContent(reader);
			if ((XmlNodeType.EndElement != nodeType2) || ((null != listTag) && (reader.LocalName != listTag)))
			{
				throw new CyXmlUnexpectedElement(reader.LocalName, listTag, reader.Depth);
			}

			return cnt;
		}

		/// <summary>
		/// Expects the reader on the list start element. An empty element is consumed and nothing
		/// is added. Otherwise the reader moves to the first child, and items are read until the
		/// subtree marker created there reports done.
		/// </summary>
		public static void ReadXmlListNoCount<T>(XmlReader reader, string expectedListTag, ICollection<T> list)
            where T : IXmlSerializable
        {
			if ((XmlNodeType.Element != reader.NodeType) || (reader.LocalName != expectedListTag))
			{
                throw new CyXmlUnexpectedElement(reader.LocalName, expectedListTag, reader.Depth);
			}

			// if the list's element tag is empty then return an empty list
			if (reader.IsEmptyElement)
			{
				CyXmlSerializableTools.ReadToContent(reader);
				return;
			}

			CyXmlSerializableTools.ReadToContent(reader);

			CyXmlSubtreeMarker subtreeMarker = new CyXmlSubtreeMarker(reader);

			while (false == subtreeMarker.IsDone())
			{
				// we want to read the next start element
				Type theType = ReadType(reader);
			
				object theItem = null;
			
				// The instance is created with non-public constructors allowed; a type without a
				// parameterless constructor leads to CyXmlUnexpectedType below.
				try
				{
					theItem = Activator.CreateInstance(theType, true);
				}
				catch (MissingMethodException)
				{
				}

				if ((theItem == null) || !(theItem is IXmlSerializable))
				{
					throw new CyXmlUnexpectedType(reader.LocalName, "IXmlSerializable", reader.Depth);
				}

				// we've requested to read a new item
				IXmlSerializable xmlSerializableItem = (IXmlSerializable)theItem;
				// ReadXml starts on the item's own type element and reads through it.
				xmlSerializableItem.ReadXml(reader);

				// The cast throws InvalidCastException when the created type is IXmlSerializable
				// but not T.
				list.Add((T)xmlSerializableItem);

				// check to see if we are at the next end element
				// that would indicate the list is read, otherwise move
				// to the start of the next element
				if (XmlNodeType.EndElement == reader.NodeType && reader.LocalName != expectedListTag)
				{
					CyXmlSerializableTools.ReadToContent(reader);
				}
			}
		}

		/// <summary>
		/// Reads the list the same way into a new list, keeping items as IXmlSerializable.
		/// </summary>
		public static List<IXmlSerializable> ReadXmlListNoCount(XmlReader reader, string expectedListTag)
		{
			List<IXmlSerializable> list = new List<IXmlSerializable>();
			ReadXmlListNoCount(reader, expectedListTag, list);
			return list;
		}

		/// <summary>
		/// Takes each child's text with ReadString, whatever the child's element name, until an end
		/// element is reached; the reader ends on the list end element. Unlike ReadXmlListNoCount,
		/// it returns from an empty list element without moving the reader.
		/// </summary>
		public static ICollection<string> ReadStringListNoCount(XmlReader reader, string expectedListTag)
		{
            List<string> items = new List<string>();

			if ((XmlNodeType.Element == reader.NodeType) && (reader.LocalName == expectedListTag))
			{
				if (reader.IsEmptyElement)
				{
					return items;
				}

				CyXmlSerializableTools.ReadToContent(reader);

				while (XmlNodeType.EndElement != reader.NodeType)
				{
                    items.Add(reader.ReadString());
					CyXmlSerializableTools.ReadToContent(reader);
				}
			}
			else
			{
				throw new CyXmlUnexpectedElement(reader.LocalName, expectedListTag, reader.Depth);
			}
			return items;
		}

        /// <summary>
        /// Writes &lt;listTag&gt;&lt;v&gt;item&lt;/v&gt;...&lt;/listTag&gt;, the shape
        /// ReadStringListNoCount reads.
        /// </summary>
        public static void WriteStringListNoCount(XmlWriter writer, string listTag, IEnumerable<string> items)
        {
            writer.WriteStartElement(listTag);

            foreach (var item in items)
            {
                writer.WriteStartElement(Value);
                writer.WriteString(item);
                writer.WriteEndElement();
            }

            writer.WriteEndElement(); // list tag
        }

        /// <summary>
        /// No count is written and each item writes its own element. ReadXmlListNoCount can read
        /// the list back only when every item starts with a type element from
        /// WriteTypeStartElement.
        /// </summary>
        public static void WriteSerializableListNoCount<T>(XmlWriter writer, string listTag, IEnumerable<T> items)
            where T : IXmlSerializable
        {
            writer.WriteStartElement(listTag);

            foreach (var item in items)
            {
                var ixml = (IXmlSerializable)item;
                ixml.WriteXml(writer);
            }

            writer.WriteEndElement(); // list tag
        }
		#endregion

		#region Type Mapping Functions

        /// <summary>
        /// knownTypes must be shared across one document. The first time a type is seen, its
        /// assembly-qualified name is written with an ID equal to its index; later occurrences
        /// write only the ID. Writing types A, B, A gives IDs 0, 1, 0, with names on the first two.
        /// </summary>
        internal static void WriteTypeInfo(XmlWriter writer, List<Type> knownTypes, string typeAttrName, Type t)
        {
            var typeNameID = knownTypes.IndexOf(t);

            if (-1 == typeNameID)
            {
                typeNameID = knownTypes.Count;
                knownTypes.Add(t);

                // Write type info
                writer.WriteAttributeString(typeAttrName, t.AssemblyQualifiedName.ToString());
            }

            // Write the Type Object's ID
            writer.WriteAttributeString(TypeIDAttrName, typeNameID.ToString());
        }

        /// <summary>
        /// Uses the same numbering as WriteTypeInfo, but the first occurrence carries the type's
        /// mapped GUID string instead of its name.
        /// </summary>
        internal static void WriteCyTypeInfo(XmlWriter writer, List<Type> knownTypes, string guidAttrName, Type t)
        {
            var typeNameID = knownTypes.IndexOf(t);

            if (-1 == typeNameID)
            {
                typeNameID = knownTypes.Count;
                knownTypes.Add(t);

                string guid;
                CyTypeMapper.GetInstance().GetGuid(t, out guid);
                writer.WriteAttributeString(guidAttrName, guid);
            }

            // Write the Type Object's ID
            writer.WriteAttributeString(TypeIDAttrName, typeNameID.ToString());
        }

        /// <summary>
        /// Reading must see IDs in the order they were written, since an ID is resolved from its
        /// attributes only on first sight and then cached. A first-seen ID is resolved by GUID when
        /// one is present, else by type name through GetTypeInfo. A known ID that also carries a
        /// type name is rejected.
        /// </summary>
        internal static Type GetCyTypeInfo(XmlReader reader, Dictionary<int, Type> knownTypes, string expectedGuidString, string expectedTypeString, CyTypeMapper mapper)
        {
            // A missing typeID attribute makes Int32.Parse throw.
            var typeID = Int32.Parse(reader[TypeIDAttrName]);
            Type retType;

            if (!knownTypes.TryGetValue(typeID, out retType))
            {
                var guid = reader[expectedGuidString];
                if (null != guid)
                {
                    // try custom mapping before last resort
                    retType = mapper.MapType(new Guid(guid));

                    if (null == retType)
                    {
                        // last resort
                        throw new Exception();
                    }

                    knownTypes.Add(typeID, retType);
                }
                else
                {
                    retType = GetTypeInfo(reader, knownTypes, expectedTypeString);
                }
            }
            else if (null != reader[expectedTypeString])
            {
                // found both an ID to a known type and type's info
                // not expected
                throw new CyXmlUnexpectedElement(reader[expectedTypeString], String.Empty, reader.Depth);
            }

            return retType;
        }

        /// <summary>
        /// Old type names are rewritten first. Type.GetType returns null for an unknown name, and
        /// that null is cached under the ID.
        /// </summary>
        internal static Type GetTypeInfo(XmlReader reader, Dictionary<int, Type> knownTypes, string expectedTypeString)
        {
            var typeID = Int32.Parse(reader[TypeIDAttrName]);
            Type retType;

            if (!knownTypes.TryGetValue(typeID, out retType))
            {
                // we haven't yet known what this type was
                // so look for the type info
                var mapper = CyTypeMapper.GetInstance();
                var newTypeName = MapNewTypeName(reader[expectedTypeString]);

                retType = Type.GetType(newTypeName);
                knownTypes.Add(typeID, retType);
            }

            return retType;
        }

        #endregion Type Mapping Functions

        #region Name-Value Lists

        /// <summary>
        /// Writes only the pair elements, with no enclosing element; keys and values go through
        /// ToString.
        /// </summary>
        public static void WriteNameValPairList<T,U>(XmlWriter writer, IEnumerable<KeyValuePair<T, U>> nameValList)
        {
            foreach (var pair in nameValList)
            {
                WriteNameValueItem(writer, pair.Key.ToString(), pair.Value.ToString());
            }
        }

        /// <summary>
        /// Produces an empty element such as &lt;name_val_pair name="a" v="1" /&gt;.
        /// </summary>
        public static void WriteNameValueItem( XmlWriter writer,
                                               string name,
                                               string value )
        {
            writer.WriteStartElement(Pair);
            writer.WriteAttributeString(Name, name);
            writer.WriteAttributeString(Value, value);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Advances before reading, so the reader must start on the node before the first pair,
        /// such as an enclosing start element. At least one pair is required. Reading stops at the
        /// first node that is not a pair and leaves the reader there, and a repeated name makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        public static Dictionary<string, string> ReadNameValList(XmlReader reader)
        {
            Dictionary<String, String> nameValDict = new Dictionary<string, string>();
            XmlNodeType nodeType = CyXmlSerializableTools.ReadToContent(reader);

            // start element
            if ((XmlNodeType.Element != nodeType) || (reader.LocalName != Pair))
            {
                throw new CyXmlUnexpectedElement( nodeType.ToString(), Pair, reader.Depth);
            }

            while (reader.LocalName == Pair)
            {
                nameValDict.Add(reader[Name], reader[Value]);
                nodeType = CyXmlSerializableTools.ReadToContent(reader);
            }

            return nameValDict;
        }

        #endregion

        #region Old name mapping
        
        /// <summary>
        /// Rewrites a type name that refers to the listed type and assembly pair. The text before
        /// the match is kept, the replacement type and assembly are inserted, and everything from
        /// the next ']' on is kept, so the details inside the brackets after the old name are
        /// dropped. Other names are returned unchanged.
        /// </summary>
        private static String MapNewTypeName(String givenTypeName)
        {
            String newTypeName = givenTypeName;
            Int32 startIndex;

            // Map CyDWRDataEntry -> CyResourceEntry
            startIndex = givenTypeName.IndexOf("NorleNo.Common.ProjMgmt.DWR.CyDWRDataEntry, LanlaTo");

            if (startIndex >= 0)
            {
                newTypeName = givenTypeName.Substring(0, startIndex);
                newTypeName += "NorleNo.Common.Db.DeviceDb.Catalog.CyResourceEntry, cydevicedb";
                startIndex = givenTypeName.IndexOf(']', startIndex);
                newTypeName += givenTypeName.Substring(startIndex);
            }

            return newTypeName;
        }


		#endregion
		
		#region Verification
		/// <summary>
		/// Accepts the reader on the matching end element or on a self-closing start element of
		/// that name; it does not move the reader.
		/// </summary>
		public static void CheckEndElement(XmlReader reader, string expectedTag)
		{
			if (reader.LocalName != expectedTag)
			{
				throw new CyXmlUnexpectedElement(reader.LocalName, expectedTag, reader.Depth);
			}
			if (!reader.IsEmptyElement && (reader.NodeType != XmlNodeType.EndElement))
			{
				throw new CyXmlUnexpectedNodeType(reader.NodeType.ToString(), XmlNodeType.EndElement.ToString(), reader.Depth);
			}
		}
		#endregion

	} // class CyXmlSerializableTools
} // namespace NorleNo.Common.Base
