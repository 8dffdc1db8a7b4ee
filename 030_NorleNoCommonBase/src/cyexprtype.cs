/*
 * Defines the abstract base for expression value types: each instance carries a kind, a name and
 * the manager that created it, and subclasses supply ConvertValue and IsOfType. The static
 * GetStringType sorts raw text into bool, float, integer or other, and the concrete types use it
 * to route string conversion. Equality compares kinds for non-enum types, and names plus key/value
 * sets for enums. Hashing uses the name alone.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Xml;

namespace NorleNo.Common.Base
{
	[CySerializable( Version = 1 )]
	[System.Diagnostics.DebuggerDisplay( "Name={Name}" )]
	[CyTypeMapperAttribute]
	[Guid("95CFD8A0-59EA-460d-AD7D-7E986C3C2A56")]
	public abstract class CyExprType
	{
		private CyExprKind m_kind;
		private string m_name;
		private CyExprTypeMgr m_typeMgr;


		//	Returns the converted object or null if the conversion failed
		public abstract object ConvertValue( object src );
		public abstract bool IsOfType( object obj );


		/// <summary>
		/// Subclasses pass a fixed kind and name. Their conversions read TypeMgr to reach sibling
		/// types such as IntType, so typeMgr is the manager that registers this instance.
		/// </summary>
		protected CyExprType( CyExprKind kind, string name, CyExprTypeMgr typeMgr )
		{
			m_kind = kind;
			m_name = name;
			m_typeMgr = typeMgr;
		}

		/// <summary>
		/// Archive construction starts with kind BOOL and no name or manager. Of the shown members,
		/// only pvt_FixupExprKindDueToCopyPasteBug changes this state afterwards, and it replaces
		/// just the kind.
		/// </summary>
		protected CyExprType( CyArchiver ar )
			: this( CyExprKind.BOOL, null, null )
		{ }

		//	ONLY EXISTING TO WORK AROUND A BUG IN THE FIRST CVI PRODUCT
		internal CyExprKind Kind
		{
			get { return m_kind; }
		}
		protected void pvt_FixupExprKindDueToCopyPasteBug( CyExprKind correctKind )
		{
			m_kind = correctKind;
		}



		//	ExprType Identification queries
		public string Name
		{
			get { return m_name; }
		}

		public CyExprTypeMgr TypeMgr
		{
			get { return m_typeMgr; }
		}

		public bool IsBoolType
		{
			get { return Kind == CyExprKind.BOOL; }
		}

		public bool IsErrorType
		{
			get { return Kind == CyExprKind.ERROR; }
		}

		public bool IsEnumType
		{
			get { return Kind == CyExprKind.ENUM; }
		}

		public bool IsFloatType
		{
			get { return Kind == CyExprKind.FLOAT; }
		}

		public bool IsIntType
		{
			get { return Kind == CyExprKind.INT; }
		}

		public bool IsInt32Type
		{
			get { return Kind == CyExprKind.INT32; }
		}

		public bool IsUInt32Type
		{
			get { return Kind == CyExprKind.UINT32; }
		}

		public bool IsInt8Type
		{
			get { return Kind == CyExprKind.INT8; }
		}

		public bool IsUInt8Type
		{
			get { return Kind == CyExprKind.UINT8; }
		}

		public bool IsInt16Type
		{
			get { return Kind == CyExprKind.INT16; }
		}

		public bool IsUInt16Type
		{
			get { return Kind == CyExprKind.UINT16; }
		}

		public bool IsSignedIntegerType
		{
			// INT counts as signed alongside the sized signed types. UINT8, UINT16 and UINT32 form
			// the unsigned set, and float, bool, string, enum and error fall into neither.
			get { return ( IsInt8Type || IsInt16Type || IsInt32Type || IsIntType ); }
		}

		public bool IsUnsignedIntegerType
		{
			get { return ( IsUInt8Type || IsUInt16Type || IsUInt32Type ); }
		}

		public bool IsStringType
		{
			get { return Kind == CyExprKind.STRING; }
		}

		public virtual bool IsBuiltInType
		{
			get { return true; }
		}


		/// <summary>
		/// Checks run in a fixed order: the exact strings "true" and "false" first, then text that
		/// parses as a float but not as an integer, then integer text. Only BOOL, FLOAT, INT and
		/// OTHER can be returned from here.
		/// </summary>
		public static CyExprStringType GetStringType( string value )
		{
			if( true == IsBoolLikeString( value ) )
				return CyExprStringType.BOOL;
			if( true == IsFloatLikeString( value ) )
				return CyExprStringType.FLOAT;
			if( true == IsIntLikeString( value ) )
				return CyExprStringType.INT;

			return CyExprStringType.OTHER;
		}

		static bool IsBoolLikeString( string value )
		{
			// The comparison is ordinal, so "True" or "FALSE" is not bool-like and falls through
			// to the numeric checks.
			StringComparer cic = StringComparer.Ordinal;
			if( cic.Compare( value, "true" ) == 0
			|| cic.Compare( value, "false" ) == 0 )
				return true;

			return false;
		}

		static bool IsFloatLikeString( string value )
		{
			bool bIsFloat = CyBasic.IsParsableFloatNotInt( value );
			return bIsFloat;
		}

		static bool IsIntLikeString( string value )
		{
			bool bIsInt = CyBasic.IsParsableIntegerX( value );
			return bIsInt;
		}


		protected void ConversionError( object value )
		{
			// Always throws InvalidCastException naming the value (or NULL) and this type's name;
			// it never returns normally.
			throw new InvalidCastException( string.Format( "Unable to convert value '{0}' to {1}.", ( value == null ) ? "NULL" : value.ToString(), Name ) );
		}


		public override string ToString()
		{
			return m_name;
		}


		#region Comparison
		
		//	Under normal conditions the library guarentees that there are
		//	never more than single instance of a given expression type;
		//	therefore comparisons are done with reference equality, except
		//	enumerations are a special case
		public static bool operator ==( CyExprType lhs, CyExprType rhs )
		{
			if( Object.ReferenceEquals( lhs, rhs ) )
				return true;

			if( Object.ReferenceEquals( lhs, null ) )
				return false;
			if( Object.ReferenceEquals( rhs, null ) )
				return false;

			// A non-enum type is equal to another whenever their kinds match, and names are
			// ignored. The reference checks above make a null on one side false and two nulls
			// true.
			if( lhs.Kind != CyExprKind.ENUM ) {
				if( lhs.Kind == rhs.Kind )
					return true;
			}
			else    //	ENUM
			{
				// Two enums must share a name, and then each key of lhs must exist in rhs with the
				// same value; the walk covers only the keys of lhs. Example: two separate enums
				// named Mode, both holding A=0 and B=1, compare equal.
				if( lhs.Name == rhs.Name )	//	Short circuit
				{
					//	Compare the sets of values...
					CyExprTypeEnum le = lhs as CyExprTypeEnum;
					CyExprTypeEnum re = rhs as CyExprTypeEnum;

					foreach( string key in le.Keys )
					{
						if( !re.IsKnownKey( key ) || ( le.GetValueForKey( key ) != re.GetValueForKey( key ) ) )
							return false;
					}

					return true;
				}
			}

			{
				return false;
			}
		}


		public static bool operator !=( CyExprType lhs, CyExprType rhs )
		{
			return !( lhs == rhs );
		}


		public override bool Equals( object rhs )
		{
			bool equal = false;
			// Equality goes through operator ==, so an argument that is null or not a CyExprType
			// gives false.
			if( rhs is CyExprType )
				equal = ( this == (CyExprType)rhs );
			return equal;
		}

		public override int GetHashCode()
		{
			return m_name.GetHashCode();
		}
		#endregion
	};
}
