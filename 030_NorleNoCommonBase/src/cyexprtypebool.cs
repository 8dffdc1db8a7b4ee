/*
 * Implements the boolean expression type, which turns values of many runtime types into a boxed
 * bool. Numbers and enum values become true when nonzero. Strings are first classified by
 * CyExprType.GetStringType, and numeric text is converted through the manager's float or int type
 * before the same nonzero rule applies.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Xml;

namespace NorleNo.Common.Base
{
	//
	//	Equivalent to pre-2008 CyExprBoolVal
	//
	[CySerializable( Version = 1 )]
	[System.Diagnostics.DebuggerDisplay( "Name={Name}" )]
	[CyTypeMapperAttribute]
	[Guid("A04660B0-9CB4-4483-9591-C4F8077F7E18")]
	public class CyExprTypeBool
		: CyExprType
	{
		public const string NAME = @"bool";

		public const string FALSE = @"false";
		public const string TRUE = @"true";

		public CyExprTypeBool( CyExprTypeMgr typeMgr )
			: base( CyExprKind.BOOL, NAME, typeMgr )
		{ }


		protected CyExprTypeBool( CyArchiver ar )
			: base( ar )
		{ }


		public override object ConvertValue( object src )
		{
			// A bool passes through unchanged. A double NaN is not equal to 0, so it becomes true.
			if( src is bool )
				return src;
			else if( src is CyExprEnumValue )
				return ( ( (CyExprEnumValue)src ).Value == 0 ) ? false : true;
			else if( src is CyErr ) { }
			else if( src is double ) return ( (double)src == 0 ? false : true );
			else if( src is int ) return ( (int)src == 0 ? false : true );
			else if( src is uint ) return ( (uint)src == 0 ? false : true );
			else if( src is short ) return ( (short)src == 0 ? false : true );
			else if( src is ushort ) return ( (ushort)src == 0 ? false : true );
			else if( src is byte ) return ( (byte)src == 0 ? false : true );
			else if( src is sbyte ) return ( (sbyte)src == 0 ? false : true );
			else if( src is string )
			{
				// The string route depends on TypeMgr, so this instance needs a manager. Numeric
				// text is parsed by the sibling type and the boxed number re-enters ConvertValue.
				// For example, text that the float type converts to 0.0 yields false.
				switch( CyExprType.GetStringType( (string)src ) )
				{
					case CyExprStringType.BOOL:
						{
							// The BOOL class holds only "true" and "false", so only the exact text
							// "false" yields false here.
							if( System.StringComparer.Ordinal.Compare( (string)src, CyExprTypeBool.FALSE ) == 0 )
								return false;
							return true;
						}

					case CyExprStringType.FLOAT:
						{
							double d = (double)TypeMgr.FloatType.ConvertValue( (string)src );
							return ConvertValue( (object)d );
						}
					case CyExprStringType.INT8:
						{
							sbyte s = (sbyte)TypeMgr.Int8Type.ConvertValue( (string)src );
							return ConvertValue( (object)s );
						}
					case CyExprStringType.UINT8:
						{
							byte b = (byte)TypeMgr.UInt8Type.ConvertValue( (string)src );
							return ConvertValue( (object)b );
						}
					case CyExprStringType.INT16:
						{
							short s = (short)TypeMgr.Int16Type.ConvertValue( (string)src );
							return ConvertValue( (object)s );
						}
					case CyExprStringType.UINT16:
						{
							ushort s = (ushort)TypeMgr.UInt16Type.ConvertValue( (string)src );
							return ConvertValue( (object)s );
						}
					case CyExprStringType.INT:
						{
							int i = (int)TypeMgr.IntType.ConvertValue( (string)src );
							return ConvertValue( (object)i );
						}
					case CyExprStringType.INT32:
						{
							int i = (int)TypeMgr.Int32Type.ConvertValue( (string)src );
							return ConvertValue( (object)i );
						}
					case CyExprStringType.UINT32:
						{
							uint u = (uint)TypeMgr.UInt32Type.ConvertValue( (string)src );
							return ConvertValue( (object)u );
						}

					default:
						{
							// This handles text that is neither bool nor numeric: an empty string
							// gives false, and any other, such as "abc", gives true.
							if( (string)src == string.Empty )
								return false;

							//	Generic strings are considered True
							return true;
						}
				}
			}
			// CyErr, null and every unlisted type land here. ConversionError throws
			// InvalidCastException, so the return below is not reached.
			ConversionError( src );
			return null;
		}

		public override bool IsOfType( object obj )
		{
			return ( obj is bool );
		}


		public static string GetBoolStr( bool value )
		{
			// Returns the same literals that IsBoolLikeString accepts, so the result converts back
			// through ConvertValue to the same bool.
			if( false == value )
				return FALSE;
			else
				return TRUE;
		}
	};
}
