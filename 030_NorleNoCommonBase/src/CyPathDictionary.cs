using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace NorleNo.Common.Base{
	/// <summary>
	/// A specialization of <see cref="IDictionary{TKey,TValue}"/> which
	/// canonicalizes all file paths passed in as keys before accessing them. Enables
	/// fast retrieval of entries based on filename. Does not handle duplicate file entries.
	/// </summary>
	/// <seealso cref="IDictionary{TKey,TValue}"/>
	[DebuggerDisplay("Count={Count} *ValueType={ValueTypeAsString}")]
	[CyXmlElementName("fileSet"), CyXmlUseDefaultAttrMapper]
	public class CyPathDictionary<TData> : IDictionary<string, TData>, ICyXmlChildContentHandler{
		private const string XML_VERSION           = "1";
		private const string SCHEMA                = "dtd/cypathdictionary.xsd";
		private const string NAMESPACE_URI         = "http://schemas.example/xsd/cypathdictionary";
		private const string FILESET               = "fileSet";
		private const string FILE                  = "file";
		private const string NAME_ATTR             = "name";
		private const string VALUE_ATTR            = "value";
		private const string VERSION_ATTR          = "version";
		private const string ANCHORPATH_ATTR       = "anchorPath";

		private Dictionary<string, TData> m_dict;
		private string m_anchorPath;
		private CyPathUtil m_pathUtil;
		private TypeConverter m_cvtTData;

		/// <summary>
		/// Default constructor, uses <see cref="Environment.CurrentDirectory"/> as
		/// the initial anchor path for canonicalizing paths, and uses the default
		/// <see cref="TypeConverter"/> for its type when
		/// serializing/deserializing data.
		/// </summary>
		/// <remarks>
		/// <para>
		/// <code>CurrentDirectory</code> is very unlikely to be the Environment you're
		/// looking for.
		/// </para>
		/// </remarks>
		[Obsolete("Use CyPathDictionary(string anchorPath) instead.  If you really want to use Environment.CurrentDirectory as your anchor path, then pass it in.  I suspect you do not.  If you only want to use canonical paths as keys, pass in string.Empty.", false)]
		public CyPathDictionary()
			:
			this(Environment.CurrentDirectory)
		{}

		/// <summary>
		/// Specialized constructor which allows you to pass in a custom
		/// <see cref="TypeConverter"/> when serializing/deserializing data.  This
		/// function used <see cref="Environment.CurrentDirectory"/> as the base
		/// anchor path for canonicalizing paths.
		/// </summary>
		/// <param name="cvt">The <see cref="TypeConverter"/> to use when
		/// serializing/deserializing data</param>
		[Obsolete("Use CyPathDictionary(string anchorPath, TypeConverter cvt) instead.  If you really want to use Environment.CurrentDirectory as your anchor path, then pass it in.  I suspect you do not.  If you only want to use canonical paths as keys, pass in string.Empty.", false)]
		public CyPathDictionary(TypeConverter cvt)
			:
			this(Environment.CurrentDirectory, cvt)
		{}

		/// <summary>
		/// Specialized constructor which allows you to pass in a custom
		/// <paramref name="anchorPath"/> to use when canonicalizing paths within
		/// the dictionary. Uses the default <see cref="TypeConverter"/> for its
		/// type when serializing/deserializing data.
		/// </summary>
		/// <param name="anchorPath">
		/// If specified, the anchorPath is used to canonicalize all new file path
		/// keys passed into the dictionary. If null is specified, the anchorPath is
		/// intialized to <see cref="Environment.CurrentDirectory"/>, if string.Empty
		/// is specified the dictionary uses the original file paths as given.
		/// </param>
		public CyPathDictionary(string anchorPath)
			:
			this(anchorPath, TypeDescriptor.GetConverter(typeof(TData)))
		{}

		/// <summary>
		/// Full constructor which allows you to specify both the anchor path to be
		/// used when canonicalizing paths within the dictionary, and the
		/// <see cref="TypeConverter"/> for serializing/deserializing data.
		/// </summary>
		/// <param name="anchorPath">
		/// If specified, the anchorPath is used to canonicalize all new file path
		/// keys passed into the dictionary. If null is specified, the anchorPath is
		/// intialized to <see cref="Environment.CurrentDirectory"/>, if string.Empty
		/// is specified the dictionary uses the original file paths as given.
		/// </param>
		/// <param name="cvt">
		/// Specifies the <see cref="TypeConverter"/> to use when
		/// serializing/deserializing data
		/// </param>
		public CyPathDictionary(string anchorPath, TypeConverter cvt){
			// Keys compare case-insensitively, so "C:\Proj\a.c" and "c:\proj\A.C" name one entry,
			// and adding both throws ArgumentException.
			m_dict = new Dictionary<string, TData>(StringComparer.OrdinalIgnoreCase);
			AnchorPath = anchorPath;
			// Requires a current CyApp at construction time; the path utility is captured once
			// here.
			m_pathUtil = CyApp.GetCurrentApp().PathUtil;
			m_cvtTData = cvt;
		}

		/// <summary>
		/// Method used by <see cref="CyXmlParser"/> when parsing an Xml stream to
		/// build a <see cref="CyPathDictionary{T}"/>
		/// </summary>
		/// <param name="p">The parser driving the parsing operation</param>
		/// <param name="r">The <see cref="XmlReader"/> to read data from</param>
		/// <param name="parent">The parent node for the current child and child context node</param>
		/// <seealso cref="CyXmlParser"/>
		protected CyPathDictionary(CyXmlParser p, XmlReader r, object parent)
			:
			this(string.Empty)
		{}

		#region Key canonicalization helper methods

		/// <summary>
		/// Paths that are already canonical are returned unchanged, and the anchor is ignored for
		/// them. Other paths are resolved against the anchor in effect at call time. Every caller
		/// in this class discards the errors and uses whatever string comes back as the key.
		/// </summary>
		private string GetCanonicalPath(string givenPath, out CyErr errors){
			errors = CyErr.OK;
			if(!CyPathUtil.IsCanonical(givenPath)){
				string retval =
					m_pathUtil.CreateCanonical(givenPath, m_anchorPath, out errors);
				return retval;
			}
			return givenPath;
		}

		#endregion

		/// <summary>
		/// Private property used for debugging, gives the name of the value type in
		/// plaintext.
		/// </summary>
		/// <value>
		/// Plaintext descriptor of <typeparamref name="TData"/>
		/// </value>
		private string ValueTypeAsString{
			get{return typeof(TData).Name;}
		}

		/// <summary>
		/// Re-canonicalizes each stored key lazily, against the current anchor. Keys added through
		/// the pair-based Add or loaded from XML are stored exactly as given, so they can differ
		/// from what this yields.
		/// </summary>
		public IEnumerable<string> GetCanonicalKeyEnumerator(){
			foreach(string key in Keys){
				CyErr err;
				yield return GetCanonicalPath(key, out err);
			}
		}

		#region Xml string file parsing static method

		/// <summary>
		/// Factory method for creating a <see cref="CyPathDictionary{TData}"/>
		/// object by parsing an Xml stream
		/// </summary>
		/// <param name="src">The Xml stream to parse</param>
		/// <param name="cvt">The <see cref="TypeConverter"/> to use when
		/// converting data to and from Xml intermediate form</param>
		/// <returns>A <see cref="CyPathDictionary{TData}"/> object which was the
		/// result of the parse</returns>
		/// <seealso cref="CyXmlParser"/>
		public static CyPathDictionary<TData> ParseXml(TextReader src, TypeConverter cvt){
			// Returns null before reading anything when the converter cannot read strings, so
			// callers must check for null.
			if(!cvt.CanConvertFrom(typeof(string)))
				return null;

			// Input is validated against the schema in the install folder. With no validation
			// handler set, a schema error throws out of the parse instead of being skipped.
			XmlSchemaSet ss = new XmlSchemaSet();
			ss.XmlResolver = new CyXmlResolver();
			ss.Add(
				NAMESPACE_URI,
				Path.Combine(CyApp.GetCurrentApp().InstallLocation, SCHEMA)
			);
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.ValidationType = ValidationType.Schema;
			settings.Schemas = ss;
			XmlReader xr = XmlReader.Create(src, settings);

			CyXmlParser p = new CyXmlParser(typeof(CyPathDictionary<TData>), cvt);
			p.Load(xr);
			// Also null when the parsed root is not a dictionary of this exact TData.
			return p.RootNode as CyPathDictionary<TData>;
		}

		/// <summary>
		/// Factory method which parses an Xml stream and creates a new
		/// <see cref="CyPathDictionary{TData}"/>
		/// </summary>
		/// <param name="src">The Xml stream to parse</param>
		/// <returns>A <see cref="CyPathDictionary{TData}"/> object which was the
		/// result of the parse</returns>
		/// <seealso cref="CyXmlParser"/>
		public static CyPathDictionary<TData> ParseXml(TextReader src){
			return ParseXml(src, TypeDescriptor.GetConverter(typeof(TData)));
		}

		[CyXmlChildContentHandler]
		bool ICyXmlChildContentHandler.ChildContentHandler(CyXmlParser p, XmlReader r){
			string canPath, entry;
			TypeConverter cvt = p.Context as TypeConverter;

			// Handles at most one file element per call, because it returns after the first
			// element it reads. Non-element nodes are skipped, whether or not they are listed
			// below.
			while(r.Read()){
				switch(r.NodeType){
					case XmlNodeType.Element:
						// Any other element name stops handling with false.
						if(r.Name != FILE){
							return false;
						}
						canPath = r.GetAttribute(NAME_ATTR);
						entry = r.GetAttribute(VALUE_ATTR);
						if(canPath == null || entry == null){
							return false;
						}
						// Names read from the file are stored exactly as written, without
						// canonicalization. A value the converter cannot read throws, and a
						// repeated name throws ArgumentException from Add.
						TData newData = (TData)cvt.ConvertFrom(entry);
						m_dict.Add(canPath, newData);
						// Returns true only for a self-closing file element; an element with
						// content returns false.
						if(r.IsEmptyElement){
							return true;
						}
						return false;
					case XmlNodeType.Comment:
					case XmlNodeType.Document:
					case XmlNodeType.DocumentType:
					case XmlNodeType.DocumentFragment:
					case XmlNodeType.Notation:
					case XmlNodeType.Whitespace:
					case XmlNodeType.SignificantWhitespace:
					case XmlNodeType.EndElement:
					case XmlNodeType.EndEntity:
					case XmlNodeType.XmlDeclaration:
						break;
				}
			}
			// Reached only when the reader runs out of nodes before any element appears.
			return true;
		}
		#endregion

		#region Xml string file generation static method

		/// <summary>
		/// Generates an Xml dump of the dictionary object which can later be read in
		/// by <see cref="ParseXml"/> the default
		/// <see cref="TypeConverter"/> to use when serializing/deserializing data
		/// to/from Xml.  Also contains the "anchor path" used to canonicalize paths.
		/// </summary>
		/// <param name="dst">The <see cref="TextWriter"/> to dump the
		/// Xml format text to</param>
		/// <returns>Whether or not the generation process was successful. If false,
		/// the destination stream is not written to.</returns>
		/// <seealso cref="ParseXml"/>
		public bool GenerateXml(TextWriter dst)
		{
			// Checked first so that on false nothing has been written to dst.
			if (!m_cvtTData.CanConvertTo(typeof(string)))
				return false;

			//note - the code below will throw asserts if false is evaluated.
			Trace.Assert(dst.Encoding == Encoding.ASCII || dst is StringWriter);

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = false;
			settings.CheckCharacters = true;
			// The writer is flushed but never closed, so dst stays open for the caller.
			XmlWriter x = XmlWriter.Create(dst, settings);
			if ((x as XmlTextWriter) != null)
			{
				(x as XmlTextWriter).Formatting = Formatting.Indented;
			}

			x.WriteStartDocument();
			x.WriteWhitespace(Environment.NewLine);

			x.WriteWhitespace(Environment.NewLine);

			//start of root node - file set
			x.WriteStartElement(FILESET, NAMESPACE_URI);
			x.WriteAttributeString(VERSION_ATTR, XML_VERSION);
			x.WriteAttributeString(ANCHORPATH_ATTR, m_anchorPath);
			// The location hint names the schema file alone; ParseXml loads it from the install
			// folder instead.
			x.WriteAttributeString("xsi", "schemaLocation",
				"http://www.w3.org/2001/XMLSchema-instance",
				string.Format("{0} cypathdictionary.xsd", NAMESPACE_URI));
			x.WriteWhitespace(Environment.NewLine);

			string val;
			foreach (KeyValuePair<string, TData> kvp in this){
				// IndentChars defaults to two spaces. Line breaks and indentation are written
				// explicitly, so each file entry lands on its own line.
				x.WriteWhitespace(x.Settings.IndentChars);
				x.WriteStartElement(FILE);
				x.WriteAttributeString(NAME_ATTR, kvp.Key);
				// The value is fetched again through the indexer, which canonicalizes the stored
				// key before the lookup.
				val = (string)m_cvtTData.ConvertTo(this[kvp.Key], typeof(string));
				x.WriteAttributeString(VALUE_ATTR, val);
				x.WriteEndElement();
				x.WriteWhitespace(Environment.NewLine);
			}

			// Closes fileSet; Flush pushes buffered text into dst.
			x.WriteEndElement();
			x.Flush();
			return true;
		}
		#endregion

		#region IDictionary<string, TData> Implementation

		/// <summary>
		/// Adds a new element to the dictionary
		/// </summary>
		/// <param name="path">The filepath of the data to be added</param>
		/// <param name="value">The data to be added to the dictionary</param>
		public void Add(string path, TData value){
			CyErr err;
			// Canonicalizes before adding, so a second path that canonicalizes to the same key
			// throws ArgumentException.
			m_dict.Add(GetCanonicalPath(path, out err), value);
		}

		/// <summary>
		/// Tests whether a filepath has an entry in the dictionary
		/// </summary>
		/// <param name="path">The filepath to test for membership in the dictionary</param>
		/// <returns>Whether or not the specified filepath has an entry in the
		/// dictionary</returns>
		public bool ContainsKey(string path){
			CyErr err;
			return m_dict.ContainsKey(GetCanonicalPath(path, out err));
		}

		/// <summary>
		/// Returns an enumerable list of filepaths contained in the dictionary
		/// </summary>
		public ICollection<string> Keys {
			get {return m_dict.Keys;}
		}

		/// <summary>
		/// Removes a data entry from the dictionary based on its filepath
		/// </summary>
		/// <param name="path">The filepath of the data to remove from the dictionary</param>
		/// <returns>Whether or not the operation succeeded</returns>
		public bool Remove(string path){
			CyErr err;
			return m_dict.Remove(GetCanonicalPath(path, out err));
		}

		/// <summary>
		/// Gets the data from the dictionary based on an canonical filepath
		/// </summary>
		/// <param name="path">The filepath whose data to retrieve from the
		/// dictionary</param>
		/// <param name="value">If the data is found in the dictionary, this
		/// parameter is filled with the data</param>
		/// <returns>Whether or not the data could be retrieved from the
		/// dictionary</returns>
		public bool TryGetValue(string path, out TData value){
			CyErr err;
			return m_dict.TryGetValue(GetCanonicalPath(path, out err), out value);
		}

		/// <summary>
		/// Returns an enumerable list of all data contained in the dictionary.
		/// </summary>
		public ICollection<TData> Values {
			get {return m_dict.Values;}
		}

		/// <summary>
		/// Gets the data entry associated with the specified filepath in the dictionary
		/// </summary>
		/// <param name="path">The filepath whose associated data to retrieve</param>
		/// <returns>The data associated with the specified filepath, if the
		/// filepath is found in the dictionary</returns>
		/// <exception cref="System.Collections.Generic.KeyNotFoundException">The
		/// specified filepath was not found in the dictionary and the getter is called.</exception>
		public TData this[string path] {
			get {
				CyErr err;
				// Throws KeyNotFoundException when the canonical key is absent.
				return m_dict[GetCanonicalPath(path, out err)];
			}
			set {
				CyErr err;
				// Adds or replaces under the canonical key and never throws on a duplicate.
				m_dict[GetCanonicalPath(path, out err)] = value;
			}
		}
		#endregion

		#region ICollection<KeyValuePair<string, TData>> Implementation

		/// <summary>
		/// Bypasses canonicalization, so the pair's key is stored exactly as given. The pair-based
		/// Contains and Remove below do the same.
		/// </summary>
		void ICollection<KeyValuePair<string, TData>>.Add(
			KeyValuePair<string, TData> item)
		{
			ICollection<KeyValuePair<string, TData>> temp = m_dict;
			temp.Add(item);
		}

		/// <summary>
		/// Clears all entries from the dictionary
		/// </summary>
		public void Clear(){
			m_dict.Clear();
		}

		/// <summary>
		/// Matches the key as given and the value together.
		/// </summary>
		bool ICollection<KeyValuePair<string, TData>>.Contains(
			KeyValuePair<string, TData> item)
		{
			ICollection<KeyValuePair<string, TData>> temp = m_dict;
			return temp.Contains(item);
		}

		void ICollection<KeyValuePair<string, TData>>.CopyTo(
			KeyValuePair<string, TData>[] array, int arrayIndex)
		{
			ICollection<KeyValuePair<string, TData>> temp = m_dict;
			temp.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Property returning the current size of the dictionary.
		/// </summary>
		public int Count {
			get {return m_dict.Count;}
		}

		/// <summary>
		/// Always returns false, since this dictionary is writable
		/// </summary>
		public bool IsReadOnly {
			// Reports the inner Dictionary's setting, which is false.
			get {
				ICollection<KeyValuePair<string, TData>> temp = m_dict;
				return temp.IsReadOnly;
			}
		}

		/// <summary>
		/// The key is used as given, and the entry is removed only when its value also matches.
		/// </summary>
		public bool Remove(
			KeyValuePair<string, TData> item)
		{
			ICollection<KeyValuePair<string, TData>> temp = m_dict;
			return temp.Remove(item);
		}
		#endregion

		/// <summary>
		/// Gets or sets the current anchor path to be used when
		/// canonicalizing file paths entered as keys into the dictionary. Can be
		/// changed at any time and will change the behavior of all subsequent calls
		/// to the dictionary. Has no effect on previous dictionary entries which
		/// have already been canonicalized.
		/// </summary>
		/// <value>Initialized to
		/// <see cref="System.Environment.CurrentDirectory"/> if the default
		/// constructor is used, or can be specified as an argument to one of the
		/// other constructors. Can also be initialized to string.Empty, in which
		/// case the dictionary handles file paths exactly as given without attempts
		/// to canonicalize them.</value>
		public string AnchorPath {
			// Changing the anchor does not re-key stored entries. A relative path looked up later
			// resolves against the new anchor and can miss an entry added under the old one.
			get {return m_anchorPath;}
			set {m_anchorPath = value;}
		}

		#region IEnumerable<KeyValuePair<string, TData>> Implementation

		public IEnumerator<KeyValuePair<string, TData>> GetEnumerator(){
			return m_dict.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator(){
			return GetEnumerator();
		}
		#endregion
	}
}
