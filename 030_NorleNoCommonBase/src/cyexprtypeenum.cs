/*
 * Implements user-defined enumeration types as a sorted, case-insensitive map from key names to
 * integer values. A running last value numbers keys that are added without an explicit value.
 * ConvertValue turns names, numbers, bools and other enum values into CyExprEnumValue instances of
 * this type, and attaches a key name where it can find one. Mutation methods report problems as
 * CyErr results rather than exceptions. XML reading keeps unknown child elements in a misc
 * serializer so that WriteXml emits them again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml.Schema;
using System.Xml.Serialization;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Xml;

namespace NorleNo.Common.Base
{
	//
	//	Equivalent to pre-2008 CyExprEnumVal
	//
	[System.Diagnostics.DebuggerDisplay( "Name={Name} *NumValues={m_values.Count}" )]
	[Guid("9C9BB66F-BD3D-4bc5-A4D5-F228E6310248")]
	[CyTypeMapperAttribute]
	[CySerializable( Version = 1 )]
	public class CyExprTypeEnum
		: CyExprType
	{
		const int Version = 1;

		/// <summary>
		/// Holds the child elements that Deserialize does not recognise; WriteXml writes them out
		/// again.
		/// </summary>
		CyXmlMiscSerializer m_miscSerializer;

		//	MEMBERS
		//	Maps a keyword to its associated integer value
		CySortedDictionary<string, int>    m_values;
		/// <summary>
		/// Starts at -1 so the first AddKey(name) gets 0. Every successful AddKey sets it to the
		/// value just added.
		/// </summary>
		int                         m_lastValue;



		//	Construction
		public CyExprTypeEnum( string name, CyExprTypeMgr typeMgr )
			: base( CyExprKind.ENUM, name, typeMgr )
		{
			// With OrdinalIgnoreCase, "Red" and "RED" are the same key. Keys enumerate in sorted
			// order, which decides both GetKeyForValue results and serialization order.
			m_values = new CySortedDictionary<string, int>( CyStringComparer.OrdinalIgnoreCase );
			m_lastValue = -1;

			m_miscSerializer = new CyXmlMiscSerializer();
		}


		protected CyExprTypeEnum( CyArchiver ar )
			: base( ar )
		{
			// Archive construction creates only the misc serializer here.
			m_miscSerializer = new CyXmlMiscSerializer();
		}


		//	Identification queries
		public IEnumerable<string> Keys
		{
			get { return m_values.Keys; }
		}


		public int Count
		{
			get { return m_values.Count; }
		}


		public int LastValue
		{
			get { return m_lastValue; }
			// The setter moves the auto-numbering point without changing keys already present.
			set { m_lastValue = value; }
		}


		public override bool IsBuiltInType
		{
			// Enums report false, so the manager's ClearNonBuiltinTypes and RemoveType treat them
			// as removable.
			get { return false; }
		}


		#region Conversion to/from enum type instances
		public override object ConvertValue( object src )
		{
			if( src is bool )
			{
				// A bool goes through the int type to an integer and is wrapped without a key
				// name.
				int i = (int)TypeMgr.IntType.ConvertValue( src );
				return new CyExprEnumValue( this, i );
			}
			else if( src is CyErr )
			{}
			else if( src is CyExprEnumValue )
			{
				CyExprEnumValue cixev = (CyExprEnumValue)src;
				// A value from another enum type keeps its integer but is rewrapped with this type
				// and without its name. A value of this type is returned as is.
				if( cixev.Type != this )
				{
					return new CyExprEnumValue( this, cixev.Value );
				}
				else
				{
					return cixev;
				}
			}
			else if( src is double )
			{
				int i = (int)TypeMgr.IntType.ConvertValue( src );
				return new CyExprEnumValue( this, i );
			}
			else if( src is int )
			{
				int i = (int)src;
				// Integer input gets its key name from GetKeyForValue, or the number's text when
				// no key has that value.
				string name = GetKeyForValue( i );
				return new CyExprEnumValue( name, this, i );
			}
			else if( src is uint )
			{
				uint u = (uint)src;
				// In an unchecked context, a uint above int.MaxValue wraps; for example,
				// 4294967295 becomes -1.
				int i = (int)u;
				string name = GetKeyForValue( i );
				return new CyExprEnumValue( name, this, i );
			}
			else if( src is short )
			{
				short ss = (short)src;
				string name = GetKeyForValue( ss );
				return new CyExprEnumValue( name, this, (int)ss );
			}
			else if( src is ushort )
			{
				ushort s = (ushort)src;
				string name = GetKeyForValue( s );
				return new CyExprEnumValue( name, this, (int)s );
			}
			else if( src is byte )
			{
				byte b = (byte)src;
				string name = GetKeyForValue( b );
				return new CyExprEnumValue( name, this, (int)b );
			}
			else if( src is sbyte )
			{
				sbyte ss = (sbyte)src;
				string name = GetKeyForValue( ss );
				return new CyExprEnumValue( name, this, (int)ss );
			}
			else if( src is string )
			{
				string strVal = (string)src;

				//	Check if the string value is a known enumerated type name
				int value;
				// A known key wins over any numeric reading. The match ignores case, and the
				// returned value keeps the caller's spelling.
				if( m_values.ContainsKey( strVal ) )
				{
					value = m_values[strVal];
					return new CyExprEnumValue( strVal, this, value );
				}

				switch( CyExprType.GetStringType( (string)src ) )
				{
					// Bool and float text is reduced to an int and sent back through ConvertValue
					// so the int branch can attach a key name. Integer text in the cases below is
					// wrapped without a name.
					case CyExprStringType.BOOL:
						{
							bool b = (bool)TypeMgr.BoolType.ConvertValue( src );
							int i = (int)TypeMgr.IntType.ConvertValue( (object)b );
							return ConvertValue( (object)i );
						}
					case CyExprStringType.FLOAT:
						{
							double d = (double)TypeMgr.FloatType.ConvertValue( src );
							int i = (int)TypeMgr.IntType.ConvertValue( (object)d );
							return ConvertValue( (object)i );
						}
					case CyExprStringType.INT:
						{
							int i = (int)TypeMgr.IntType.ConvertValue( src );
							return new CyExprEnumValue( this, i );
						}
					case CyExprStringType.INT32:
						{
							int i = (int)TypeMgr.Int32Type.ConvertValue( src );
							return new CyExprEnumValue( this, i );
						}
					case CyExprStringType.UINT32:
						{
							uint u = (uint)TypeMgr.UInt32Type.ConvertValue( src );
							int i = (int)TypeMgr.IntType.ConvertValue( (object)u );
							return new CyExprEnumValue( this, i );
						}
					case CyExprStringType.INT8:
						{
							sbyte s = (sbyte)TypeMgr.Int8Type.ConvertValue( src );
							int i = (int)TypeMgr.IntType.ConvertValue( (object)s );
							return new CyExprEnumValue( this, i );
						}
					case CyExprStringType.UINT8:
						{
							byte b = (byte)TypeMgr.UInt8Type.ConvertValue( src );
							int i = (int)TypeMgr.IntType.ConvertValue( (object)b );
							return new CyExprEnumValue( this, i );
						}
					case CyExprStringType.INT16:
						{
							short s = (short)TypeMgr.Int16Type.ConvertValue( src );
							int i = (int)TypeMgr.IntType.ConvertValue( (object)s );
							return new CyExprEnumValue( this, i );
						}
					case CyExprStringType.UINT16:
						{
							ushort s = (ushort)TypeMgr.UInt16Type.ConvertValue( src );
							int i = (int)TypeMgr.IntType.ConvertValue( (object)s );
							return new CyExprEnumValue( this, i );
						}

					// Unrecognised text does not throw. For example, "Purple" when no such key
					// exists yields a value holding int.MinValue with no name.
					default:
					case CyExprStringType.OTHER:
						{
							//	A string that is none of the above is an invalid cast	
							return new CyExprEnumValue( this, int.MinValue );
						}
				}
			}
			// Null, CyErr and unlisted types reach ConversionError, which throws
			// InvalidCastException.
			ConversionError( src );
			return null;
		}
		#endregion



		#region Enumeration mutation
		public CyErr AddKey( string name )
		{
			// Auto-numbering example: after A is added as 0 and then B at 10, a following
			// AddKey("C") gets 11.
			return AddKey( name, m_lastValue + 1 );
		}


		public CyErr AddKey( string name, int value )
		{
			// A duplicate, compared without case, is rejected before the identifier rules are
			// checked. m_lastValue changes only when the key is actually added.
			if( m_values.ContainsKey( name ) == true )
			{
				return new CyErr( "Enumeration '{0}' already contains value name '{1}'.", Name, name );
			}

			CyErr stat = CyBasic.IsValidIdentifierName( name );
			if( stat.IsNotOK ) {
				return new CyErr( "Invalid identifier name '{0}': {1}", name, stat.Message );
			}


			m_lastValue = value;
			m_values.Add( name, value );
			return CyErr.Ok;
		}


		public CyErr RemoveKey( string name )
		{
			// m_lastValue is left alone, so removing the newest key does not make its number
			// reusable by AddKey(name).
			if( true == m_values.Remove( name ) )
				return CyErr.Ok;

			return KeyDoesNotExist( name );
		}


		public CyErr SetValue( string name, int value )
		{
			if( false == m_values.ContainsKey( name ) )
				return KeyDoesNotExist( name );

			// Only an existing key changes. m_lastValue stays as it was, so auto-numbering
			// continues from the last added value, not from this one.
			m_values[name] = value;
			return CyErr.Ok;
		}
		#endregion



		#region Enumeration queries
		/// <summary>
		/// Get the name corresponding to a particular individual value within this enumeration set.
		/// </summary>
		/// <param name="value">An integer value within this enumeration set.</param>
		/// <returns>The first name that identifies <paramref name="value"/> within this enumerations set,
		/// or the integer value as a string if no name is found for <paramref name="value"/>.</returns>
		public string GetKeyForValue( int value )
		{
			// The scan runs in sorted key order, so with B=1 and A=1 the result for 1 is "A".
			foreach( string key in m_values.Keys )
			{
				if( m_values[key] == value )
					return key;
			}

			return value.ToString();
		}


		public bool IsKnownValue( int value )
		{
			return m_values.ContainsValue( value );
		}

		public override bool IsOfType( object obj )
		{
			return obj is CyExprEnumValue;
		}


		public int GetValueForKey( string name )
		{
			int val;
			// An unknown key returns -1, which a key whose value is -1 also returns. The out
			// overload below tells the two cases apart.
			if( true == m_values.TryGetValue( name, out val ) )
				return val;
			return -1;
		}


		public bool GetValueForKey( string name, out int val )
		{
			if( m_values.TryGetValue( name, out val ) )
				return true;
			return false;
		}


		public bool IsKnownKey( string name )
		{
			return m_values.ContainsKey( name );
		}


		public CyErr IsValidKey( string name )
		{
			// Runs the same duplicate and identifier checks as AddKey without adding anything, so
			// a name can be validated ahead of time.
			if( true == m_values.ContainsKey( name ) )
			{
				return new CyErr( "Enumeration '{0}' already contains value name '{1}'.", Name, name );
			}

			CyErr stat = CyBasic.IsValidIdentifierName( name );
			if( stat.IsNotOK ) {
				return new CyErr( "Invalid identifier name '{0}': {1}", name, stat.Message );
			}

			return CyErr.Ok;
		}


		CyErr KeyDoesNotExist( string name )
		{
			return new CyErr( "Enum type '{0}' does not contain key '{1}'.", Name, name );
		}
		#endregion



		#region Helpers
		public void CopyKeys( CyExprTypeEnum src )
		{
			// Copying goes through AddKey, so keys already present here are skipped and their
			// CyErr is discarded. m_lastValue ends at the value of src's last key in sorted order.
			foreach( string key in src.m_values.Keys )
			{
				this.AddKey( key, src.m_values[key] );
			}
		}


		public bool TypesEqual( object obj )
		{
			// The cast throws InvalidCastException for a non-enum argument. Equal counts, plus
			// every key of this found in rhs with the same value, mean the two key sets match.
			// Type names are not compared.
			CyExprTypeEnum rhs = (CyExprTypeEnum)obj;
			if( this.m_values.Count != rhs.m_values.Count )
				return false;

			foreach( string key in this.m_values.Keys )
			{
				if( !rhs.m_values.ContainsKey( key ) )
					return false;

				if( rhs.m_values[key] != this.m_values[key] )
					return false;
			}

			return true;
		}
		#endregion



		//	CyXmlSerializable stuff
		#region XML serialization
		void Deserialize( System.Xml.XmlReader reader, string expectedEndTag )
		{
			// An empty element holds no keys and no extra data.
			if( true == reader.IsEmptyElement )
				return;

			CyXmlSerializableTools.ReadToContent( reader );

			CyXmlSubtreeMarker end = new CyXmlSubtreeMarker( reader );
			// Children are read one by one until the subtree marker reports the element finished.
			// enumerator_list fills the keys, and anything else is kept for WriteXml.
			while( false == end.IsDone() )
			{
				string with1 = reader.LocalName;
				string switchVar1 = with1;
				if( ( switchVar1 != null ) && switchVar1 == @"enumerator_list" )
				{
					DeserializeEnumList( reader );
					CyXmlSerializableTools.ReadToContent( reader );
				}
				else
				{
					m_miscSerializer.AddData( reader );
				}
			}
		}


		void DeserializeEnumList( System.Xml.XmlReader reader )
		{
			if( reader.IsEmptyElement )
				return;

			// Each value must be integer text, because int.Parse throws FormatException otherwise.
			// AddKey results are not checked, so duplicate or invalid names are dropped while the
			// rest still load.
			Dictionary<string, string> temp = CyXmlSerializableTools.ReadNameValList( reader );
			int val;
			foreach( KeyValuePair<string, string> kvp in temp )
			{
				val = int.Parse( kvp.Value );
				AddKey( kvp.Key, val );
			}
		}


		#region IXmlSerializable implementation

		public void ReadXml( System.Xml.XmlReader reader )
		{
			int version;
			string expectedEndTag;
			// Only version 1 is understood; any other version stamp throws CyXmlUnknownVersion.
			// The end element is checked whether or not a start element was read.
			if( true == CyXmlSerializableTools.ReadTypeStartElement( reader, typeof( CyExprTypeEnum ), out expectedEndTag, out version ) )
			{
				switch( version )
				{
					case Version:
						Deserialize( reader, expectedEndTag );
						break;

					default:
						throw new CyXmlUnknownVersion
							(
							typeof( CyExprTypeEnum ).ToString(),
							version,
							reader.Depth
							);
				}
			}

			CyXmlSerializableTools.CheckEndElement( reader, expectedEndTag );
			CyXmlSerializableTools.ReadToContent( reader );
		}


		public void WriteXml( System.Xml.XmlWriter writer )
		{
			// Writes the typed wrapper, then enumerator_list with key/value text pairs in sorted
			// key order, then the preserved misc elements, matching what Deserialize reads back.
			CyXmlSerializableTools.WriteTypeStartElement( writer, typeof( CyExprTypeEnum ), Version );

			writer.WriteStartElement( "enumerator_list" );

			Dictionary<string, string> temp = new Dictionary<string, string>();

			int val;
			foreach( string key in Keys )
			{
				val = GetValueForKey( key );
				temp.Add( key, val.ToString() );
			}

			CyXmlSerializableTools.WriteNameValPairList( writer, temp );

			writer.WriteEndElement();

			m_miscSerializer.WriteData( writer );

			writer.WriteEndElement();
		}

		#endregion
		#endregion
	}
}
