/*
 * Keeps the registry of expression types for one context: eleven built-in types created in the
 * constructor, plus any enumeration types added later, all keyed by name without regard to case.
 * Concrete types hold a reference back to this manager and use its named accessors, such as
 * IntType and FloatType, to convert between one another. Enum types can be created, merged in from
 * another manager, copied out for editing and swapped back in. Only enum types are written to and
 * read from XML; built-ins are not serialised.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Xml;

namespace NorleNo.Common.Base
{
	[CySerializable( Version = 1 )]
	[CyTypeMapperAttribute]
	[Guid("B0D670AD-D48F-47cb-9D0B-B1642BAB195C")]
	public class CyExprTypeMgr : IXmlSerializable, ICyCloneable<CyExprTypeMgr>, ICloneable
	{
		const int Version = 1;

		/// <summary>
		/// Maps names to types with OrdinalIgnoreCase, so "INT" and "int" are one key, and
		/// enumeration follows sorted name order.
		/// </summary>
		CySortedDictionary<string, CyExprType> m_types;
		string m_tag;
		/// <summary>
		/// Preserves unrecognised XML children between ReadXml and WriteXml.
		/// </summary>
		CyXmlMiscSerializer m_miscSerializer;

		#region Construction
		void InitExprTypeMgr()
		{
			m_miscSerializer = new CyXmlMiscSerializer();
		}


		public CyExprTypeMgr( string tag )
		{
			m_tag = tag;

			// Each built-in registers under its own Name. The accessors below look up fixed names
			// such as "float" and "int32", so those must be the names the built-ins report, or the
			// accessor lookups fail.
			m_types = new CySortedDictionary<string, CyExprType>( CyStringComparer.OrdinalIgnoreCase );
			CyExprTypeBool	boolType = new CyExprTypeBool( this );
			AddExprType( boolType );

			CyExprTypeError errorType = new CyExprTypeError( this );
			AddExprType( errorType );

			CyExprTypeFloat	floatType = new CyExprTypeFloat( this );
			AddExprType( floatType );

			CyExprTypeString dataType = new CyExprTypeString( this );
			AddExprType( dataType );

			CyExprTypeInt8	int8Type = new CyExprTypeInt8( this );
			AddExprType( int8Type );
			CyExprTypeUInt8	uInt8Type = new CyExprTypeUInt8( this );
			AddExprType( uInt8Type );

			CyExprTypeInt16	int16Type = new CyExprTypeInt16( this );
			AddExprType( int16Type );
			CyExprTypeUInt16	uInt16Type = new CyExprTypeUInt16( this );
			AddExprType( uInt16Type );

			CyExprTypeInt	intType = new CyExprTypeInt( this );
			AddExprType( intType );

			CyExprTypeInt32	int32Type = new CyExprTypeInt32( this );
			AddExprType( int32Type );
			CyExprTypeUInt32	uInt32Type = new CyExprTypeUInt32( this );
			AddExprType( uInt32Type );

			InitExprTypeMgr();
		}


		public CyExprTypeMgr( CyExprTypeMgr copy )
		{
			// The copy shares the type instances with the source and starts with an empty misc
			// serializer. GetTempCopy builds separate enum instances when edits must not reach the
			// original.
			m_tag = copy.m_tag;

			//	Clone is sufficient here since the types are immutable
			m_types = copy.m_types.ShallowClone();

			InitExprTypeMgr();
		}

		protected CyExprTypeMgr( CyArchiver ar )
		{
			InitExprTypeMgr();
		}
		#endregion



		#region Identifying queries
		public int TypeCount
		{
			get { return m_types.Count; }
		}

		public IEnumerable<string> TypeNames
		{
			get { return m_types.Keys; }
		}

		public IEnumerable<CyExprType> Types
		{
			get { return m_types.Values; }
		}

		public CyExprType BoolType
		{
			get { return m_types[CyExprTypeBool.NAME]; }
		}

		public CyExprType ErrorType
		{
			get { return m_types["error"]; }
		}

		public CyExprType FloatType
		{
			get { return m_types["float"]; }
		}

		public CyExprType IntType
		{
			get { return m_types["int"]; }
		}

		public CyExprType Int32Type
		{
			get{ return m_types["int32"]; }
		}

		public CyExprType UInt32Type
		{
			get{ return m_types["uint32"]; }
		}

		public CyExprType Int8Type
		{
			get{ return m_types["int8"]; }
		}

		public CyExprType UInt8Type
		{
			get{ return m_types["uint8"]; }
		}

		public CyExprType Int16Type
		{
			get{ return m_types["int16"]; }
		}

		public CyExprType UInt16Type
		{
			get{ return m_types["uint16"]; }
		}

		public CyExprType StringType
		{
			get { return m_types["string"]; }
		}

		public string BoolValFalse
		{
			get { return CyExprTypeBool.FALSE; }
		}

		public string BoolValTrue
		{
			get { return CyExprTypeBool.TRUE; }
		}


		// Built-ins are never garbage collected
		public void ClearNonBuiltinTypes()
		{
			// Names are gathered first and removed afterwards, so the dictionary is not modified
			// while its Values are being enumerated. Among the shown types, only enums report
			// IsBuiltInType as false.
			List<string> badList = new List<string>();
			foreach( CyExprType et in m_types.Values )
			{
				if( false == et.IsBuiltInType )
					badList.Add( et.Name );
			}

			foreach( string key in badList )
				m_types.Remove( key );
		}


		public CyExprType GetExprType( string name )
		{
			CyExprType et;
			// Returns null for an unknown name rather than throwing; the lookup ignores case.
			if( false == m_types.TryGetValue( name, out et ) )
				et = null;

			return et;
		}


		public bool IsKnownTypeName( string enumName )
		{
			if( true == m_types.ContainsKey( enumName ) )
				return true;
			return false;
		}


		public bool IsValidName( string enumName, out CyErr err )
		{
			// Checks the name only against type names, not against existing enum key names.
			return IsUniqueValidName( enumName, false, out err );
		}


		/// <summary>
		/// Validate a potential enumeration type name.
		/// </summary>
		/// <param name="enumName">The name to be checked.</param>
		/// <param name="globalSpace">
		/// True if the name must be different from every value name within every enumeration,
		/// false if the name needs only to be different from every type name.
		/// </param>
		/// <param name="err">
		/// CyErr indicating success/failure and, on failure, the reason for failure.
		/// </param>
		/// <returns>
		/// True if the passed in name is valid, false if it is not.
		/// </returns>
		public bool IsUniqueValidName( string enumName, bool globalSpace, out CyErr err )
		{
			// Checks run in order: a type-name clash, then the identifier rules, then, only when
			// globalSpace is true, a scan of every enum's keys. Example: with enum Color holding
			// Red, "red" passes when globalSpace is false but fails when true, because key lookup
			// ignores case.
			if( true == m_types.ContainsKey( enumName ) )
			{
				err = new CyErr( "Enumeration type already exists.", enumName );
				return false;
			}

			CyErr stat = CyBasic.IsValidIdentifierName( enumName );
			if( stat.IsNotOK )
			{
				err = new CyErr( "Invalid identifier name '{0}': {1}", enumName, stat.Message );
				return false;
			}

			//	Now see if this name conflicts with any value names
			if( false == globalSpace )
			{
				err = CyErr.OK;
				return true;
			}

			foreach( CyExprType et in m_types.Values )
			{
				if( true == et.IsEnumType )
				{
					CyExprTypeEnum ete = et as CyExprTypeEnum;

					if( true == ete.IsKnownKey( enumName ) )
					{
						err = new CyErr("Enumeration '{0}' already contains value name '{1}'.", ete.Name, enumName );
						return false;
					}
				}
			}

			err = CyErr.OK;
			return true;
		}


		public bool IsKnownEnumValue( string enumName )
		{
			CyExprType et;
			return IsKnownEnumValue( enumName, out et );
		}

		bool IsKnownEnumValue( string enumName, out CyExprType exprType )
		{
			// Types are scanned in sorted name order and the first enum holding the key wins. When
			// two enums share a key name, the alphabetically earlier enum type is reported.
			foreach( CyExprType et in m_types.Values )
			{
				if( true == et.IsEnumType )
				{
					CyExprTypeEnum ete = et as CyExprTypeEnum;

					if( true == ete.IsKnownKey( enumName ) )
					{
						exprType = ete;
						return true;
					}
				}
			}

			exprType = null;
			return false;
		}


		public CyExprEnumValue GetEnumValueByName( string name )
		{
			foreach( CyExprType et in m_types.Values )
			{
				if( true == et.IsEnumType )
				{
					CyExprTypeEnum ete = et as CyExprTypeEnum;

					if( true == ete.IsKnownKey( name ) )
					{
						// The value carries the name as the caller spelled it, not the stored
						// key's casing. Null is returned when no enum has the key.
						CyExprEnumValue ev = new CyExprEnumValue( name, ete, ete.GetValueForKey( name ) );
						return ev;
					}
				}
			}

			return null;
		}
		#endregion



		#region Mutation
		public CyErr CreateEnumType( string enumName, out CyExprTypeEnum enumType )
		{
			// enumType stays null on failure. Validation uses IsValidName, so a name equal to an
			// existing enum key is accepted.
			enumType = null;

			CyErr stat;
			if( false == IsValidName( enumName, out stat ) )
				return stat;

			enumType = new CyExprTypeEnum( enumName, this );
			AddExprType( enumType );
			return CyErr.Ok;
		}


		public CyErr RemoveType( CyExprType type )
		{
			// Built-ins are refused. Other types are removed by their Name.
			if( true == type.IsBuiltInType )
				return new CyErr( "Unable to remove built-in type '{0}'.", type.Name );

			m_types.Remove( type.Name );
			return CyErr.Ok;
		}


		public CyErr ReplaceTypeName( CyExprType type, string newName )
		{
			// Only the dictionary key changes; this method leaves the type's own Name untouched.
			m_types.Remove( type.Name );
			m_types.Add( newName, type );
			return CyErr.Ok;
		}


		void AddExprType( CyExprType type )
		{
			m_types.Add( type.Name, type );
		}
		#endregion



		#region Conversion
		public object Convert( object value, CyExprKind newKind )
		{
			// The kind's ToString text is used as the type name. Because lookup ignores case, the
			// text "INT" matches "int".
			return Convert( value, newKind.ToString() );
		}

		public object Convert( object value, string dstTypeName )
		{
			object cvt = null;

			CyExprType et;
			// An unknown destination name throws ArgumentException. Conversion failures surface
			// from the target type's ConvertValue.
			if( m_types.TryGetValue( dstTypeName, out et ) )
				cvt = et.ConvertValue( value );
			else
				throw new ArgumentException( string.Format( "Internal error: Unable to find expression type '{0}'.", dstTypeName ), dstTypeName );

			return cvt;
		}
		#endregion



		public void MergeTypes( CyExprTypeMgr source, out CyErr err )
		{
			bool enumValMatchError = false;

			// Only enum types from source are considered, and built-ins are skipped. An existing
			// name is compared with TypesEqual and left as it is even when the two differ. A new
			// name gets a fresh enum here with source's keys copied in. All mismatches are
			// reported as one error after the loop.
			foreach( string key in source.m_types.Keys )
			{
				if( ( source.GetExprType( key ) as CyExprTypeEnum ) != null )
				{
					if( true == m_types.ContainsKey( key ) )
					{
						CyExprTypeEnum thisType = (CyExprTypeEnum)m_types[key];
						if( false == thisType.TypesEqual( source.m_types[key] ) )
							enumValMatchError = true;
					}
					else
					{
						CyExprTypeEnum enumDef;
						CreateEnumType( key, out enumDef );
						enumDef.CopyKeys( (CyExprTypeEnum)source.m_types[key] );
					}
				}
			}

			if( true == enumValMatchError )
				err = new CyErr( "Duplicate type names with different enumeration list." );
			else
				err = CyErr.OK;
		}


		//	Create a version of this type manager that can be modified without harming
		//	the original manager (i.e. deep copy the enums and a shallow copy of the
		//	dictionary
		public CyExprTypeMgr GetTempCopy()
		{
			// Clone gives a manager that shares every type. The dictionary is then rebuilt so each
			// enum is a new instance with copied keys, while built-ins stay shared. The copied
			// enums still name the original manager as their TypeMgr.
			CyExprTypeMgr mgr = Clone();
			mgr.m_types = new CySortedDictionary<string, CyExprType>( CyStringComparer.OrdinalIgnoreCase );

			foreach( KeyValuePair<string, CyExprType> kvp in m_types )
			{
				if( true == kvp.Value.IsEnumType )
				{
					CyExprTypeEnum e = new CyExprTypeEnum( kvp.Value.Name, kvp.Value.TypeMgr );
					e.CopyKeys( (CyExprTypeEnum)kvp.Value );
					mgr.m_types.Add( kvp.Key, e );
				}
				else
				{
					mgr.m_types.Add( kvp.Key, kvp.Value );
				}
			}

			return mgr;
		}


		public CyVector<CyExprTypeEnum> GetEnumList()
		{
			// Returns detached copies, so changing them does not touch the registered enums unless
			// they are passed to ReplaceEnums.
			CyVector<CyExprTypeEnum> enumList = new CyVector<CyExprTypeEnum>();

			foreach( KeyValuePair<string, CyExprType> kvp in m_types )
			{
				if( true == kvp.Value.IsEnumType )
				{
					CyExprTypeEnum e = new CyExprTypeEnum( kvp.Value.Name, kvp.Value.TypeMgr );
					e.CopyKeys( (CyExprTypeEnum)kvp.Value );
					enumList.Add( e );
				}
			}

			return enumList;
		}


		public void ReplaceEnums( CyVector<CyExprTypeEnum> newTypes )
		{
			// Every non-built-in type is dropped first, so newTypes must hold every enum that
			// should remain.
			ClearNonBuiltinTypes();

			foreach( CyExprTypeEnum ee in newTypes )
				AddExprType( ee );
		}




		public CyExprTypeMgr Clone()
		{
			return new CyExprTypeMgr( this );
		}

        object ICloneable.Clone()
        {
            return Clone();
        }



		#region XML serialization
		void Deserialize( XmlReader reader, string expectedEndTag )
		{
			// Built-ins come from the constructor, so only enum definitions and misc data are read
			// here.
			if( true == reader.IsEmptyElement )
				return;

 			CyXmlSubtreeMarker end = new CyXmlSubtreeMarker( reader );
			while( false == end.IsDone() )
			{
				string with1 = reader.LocalName;
				string switchVar1 = with1;
				// Each enumeration_type element becomes a new enum. Unknown children go to the
				// misc serializer for WriteXml.
				if( ( switchVar1 != null ) && switchVar1 == @"enumeration_type" )
				{
					DeserializeEnum( reader );
					CyXmlSerializableTools.ReadToContent( reader );
				}
				else
				{
					m_miscSerializer.AddData(reader);
				}
			}
		}


		void DeserializeEnum( XmlReader reader )
		{
			// The name attribute is read before the enum consumes the element, and CreateEnumType
			// validates it against existing type names.
			string name = reader["name"];

			CyExprTypeEnum enumDef;
			CreateEnumType( name, out enumDef );
			enumDef.ReadXml( reader );
		}



		#region IXmlSerializable Members

		public XmlSchema GetSchema()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void ReadXml(XmlReader reader)
		{
			int version;
			string expectedEndTag;
			// Only version 1 is accepted. When no start element is found, the reader must be on an
			// end element; otherwise CyXmlUnexpectedElement reports the GUID-based element name it
			// expected.
			if( true == CyXmlSerializableTools.ReadTypeStartElement( reader, typeof( CyExprTypeMgr ), out expectedEndTag, out version ) )
			{
				switch( version )
				{
					case Version:
						Deserialize( reader, expectedEndTag );
						break;

					default:
						throw new CyXmlUnknownVersion
							(
							typeof( CyExprTypeMgr ).ToString(),
							version,
							reader.Depth
							);
				}
			}
			else
			{
				if( XmlNodeType.EndElement != reader.NodeType )
				{
					string expectedElement = CyXmlSerializableTools.CreateGuidString( typeof( CyExprTypeMgr ).GUID );
					throw new CyXmlUnexpectedElement( reader.LocalName, expectedElement, reader.Depth );
				}
			}

			CyXmlSerializableTools.ReadToContent( reader );
		}


		public void WriteXml(XmlWriter writer)
		{
			CyXmlSerializableTools.WriteTypeStartElement( writer, typeof( CyExprTypeMgr ), Version );

			// Only enum types are written, in sorted name order, each inside an enumeration_type
			// wrapper carrying the name attribute that DeserializeEnum reads back.
			foreach( string name in this.TypeNames )
			{
				CyExprTypeEnum e = GetExprType( name ) as CyExprTypeEnum;
				if( e != null )
				{
					writer.WriteStartElement( "enumeration_type" );
					writer.WriteAttributeString( "name", name );

					e.WriteXml( writer );

					writer.WriteEndElement();
				}
			}

			// Preserved misc data goes last, just before the closing element.
			m_miscSerializer.WriteData( writer );

			writer.WriteEndElement();
		}

		#endregion
		#endregion
	}
}
