/*
 * Defines the scalar expression types (error, float, the integer widths and string), which turn a
 * boxed value into their own CLR representation with ConvertValue and test for it with IsOfType.
 * Numeric sources are cast directly. A string is first classified by CyExprType.GetStringType,
 * then usually parsed by the type manager's type for that classification, and the parsed value is
 * passed back into the same ConvertValue to reach the target width. In the numeric and string
 * types, inputs that no branch handles, CyErr values included, reach the base ConversionError
 * call. Each type is serializable and is built either from a CyExprTypeMgr or from an archiver.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Diagnostics;

namespace NorleNo.Common.Base {
	/// <summary>
	/// Error type. Its ConvertValue returns a CyErr on every path, so converting to it never
	/// reaches ConversionError.
	/// </summary>
	[CyTypeMapper]
	[CySerializable(Version = 1)]
	[Guid("E3EDCA21-9B9C-46f9-A669-D03FBF32A022")]
	[DebuggerDisplay("Name={Name}")]
	public class CyExprTypeError : CyExprType
	{
		public const string NAME = "error";

		public CyExprTypeError(CyExprTypeMgr typeMgr)
			: base(CyExprKind.ERROR, NAME, typeMgr)
		{
		}

		/// <summary>
		/// Archive constructor: the instance is rebuilt from the archiver by the base class.
		/// </summary>
		protected CyExprTypeError(CyArchiver ar) : base(ar) { }

		public override Object ConvertValue(Object src)
		{
			// An existing CyErr is returned unchanged and a string is wrapped in a new CyErr.
			// Anything else, null included, becomes a CyErr built from "#ERROR".
			if (src is CyErr)
				return src;

			if (src is string)
				return new CyErr((string)src);

			return new CyErr("#ERROR");
		}

		public override bool IsOfType(object obj)
		{
			return obj is CyErr;
		}
	}

	/// <summary>
	/// Double-valued type: bools, enum values and every integer width widen to double, and strings
	/// are parsed by their classification.
	/// </summary>
	[CyTypeMapper]
	[CySerializable(Version = 1)]
	[Guid("CD3690F2-9897-4ec9-831E-7614A2D99AE8")]
	[DebuggerDisplay("Name={Name}")]
	internal class CyExprTypeFloat : CyExprType
	{
		public const string NAME = "float";

		public CyExprTypeFloat(CyExprTypeMgr typeMgr)
			: base(CyExprKind.FLOAT, NAME, typeMgr)
		{
		}

		protected CyExprTypeFloat(CyArchiver ar) : base(ar) { }

		public override Object ConvertValue(Object src)
		{
			if (src is double) {
				return src;
			} else if (src is bool) {
				// true gives 1.0 and false gives 0.0.
				return (bool)src ? 1.0 : (double)0;
			} else if (src is CyExprEnumValue) {
				// The enum's integer is sent back through ConvertValue, where the int branch
				// widens it, so an enum value of 3 yields 3.0.
				int v = ((CyExprEnumValue)src).Value;
				return this.ConvertValue(v);
			} else if (src is CyErr) {
				// An error value is not converted. It skips the rest of the chain and reaches
				// ConversionError below.
				;
			} else if (src is int) {
				int v0 = (int)src;
				return (double)v0;
			} else if (src is uint) {
				uint v1 = (uint)src;
				return (double)v1;
			} else if (src is short) {
				short v2 = (short)src;
				return (double)v2;
			} else if (src is ushort) {
				// The ushort is widened to int before the double cast. This gives the same number
				// as a direct cast.
				int v3 = (ushort)src;
				return (double)v3;
			} else if (src is byte) {
				Byte v4 = (Byte)src;
				return (double)v4;
			} else if (src is sbyte) {
				SByte v5 = (SByte)src;
				return (double)v5;
			} else if (src is string) {
				// A string classified FLOAT goes straight to ParseDouble. Other kinds are parsed
				// by the matching type and the recursive call widens the result. For example, a
				// string classified INT is parsed by IntType to a boxed int, so 12 comes back as
				// 12.0.
				CyExprStringType type = CyExprType.GetStringType((string)src);
				switch (type) {
				case CyExprStringType.BOOL:
					{
						Object obj = TypeMgr.BoolType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.FLOAT:
					return CyBasic.ParseDouble((string)src);

				case CyExprStringType.INT:
					{
						Object obj = TypeMgr.IntType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT32:
					{
						Object obj = TypeMgr.Int32Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT32:
					{
						Object obj = TypeMgr.UInt32Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT8:
					{
						Object obj = TypeMgr.Int8Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT8:
					{
						Object obj = TypeMgr.UInt8Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT16:
					{
						Object obj = TypeMgr.Int16Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT16:
					{
						Object obj = TypeMgr.UInt16Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				// A string of any other classification yields 0.0, not an error.
				default:
					return 0.0;
				}
			}

			// Reached for null, CyErr and any CLR type not listed above. null is returned if
			// ConversionError comes back.
			ConversionError(src);
			return null;
		}

		public override bool IsOfType(object obj)
		{
			return (obj is double);
		}
	}

	/// <summary>
	/// Int type held as a boxed System.Int32. Every narrower source widens exactly. double and uint
	/// sources are cast inside try blocks, and a caught exception leads to ConversionError.
	/// </summary>
	[CyTypeMapper]
	[CySerializable(Version = 1)]
	[Guid("5ABC5A46-9F45-461f-9A8A-30B59947C4B1")]
	[DebuggerDisplay("Name={Name}")]
	internal class CyExprTypeInt : CyExprType
	{
		public const string NAME = "int";

		public CyExprTypeInt(CyExprTypeMgr typeMgr)
			: base(CyExprKind.INT, NAME, typeMgr)
		{
		}

		protected CyExprTypeInt(CyArchiver ar) : base(ar) { }
        
		public override Object ConvertValue(Object src)
		{
			if (src is int) {
				return src;
			} else if (src is bool) {
				// true gives 1 and false gives 0.
				return (bool)src ? 1 : (int)0;
			} else if (src is CyExprEnumValue) {
				return ((CyExprEnumValue)src).Value;
			} else if (src is CyErr) {
				;
			} else if (src is double) {
				double d1 = (double)src;
				// Under checked arithmetic an out-of-range double throws, and the catch lets
				// control fall to ConversionError. Unchecked, an in-range value is truncated
				// toward zero, so 3.9 gives 3 and -3.9 gives -3.
				try {
					return (int)d1;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is uint) {
				uint v = (uint)src;
				// A uint above int.MaxValue either throws under checked arithmetic and ends in
				// ConversionError, or wraps when unchecked, so 4294967295 becomes -1.
				try {
					return (int)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is short) {
				short v = (short)src;
				return (int)v;
			} else if (src is ushort) {
				ushort v = (ushort)src;
				return (int)v;
			} else if (src is byte) {
				Byte v = (Byte)src;
				return (int)v;
			} else if (src is sbyte) {
				SByte v = (SByte)src;
				return (int)v;
			} else if (src is string) {
				// Only an INT-classified string is parsed here, by ParseIntegerX. Every other kind
				// is parsed by its own type, and the recursive call brings the result to int
				// through the branches above.
				CyExprStringType type = CyExprType.GetStringType((string)src);
				switch (type) {
				case CyExprStringType.BOOL:
					{
						Object obj = TypeMgr.BoolType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.FLOAT:
					{
						Object obj = TypeMgr.FloatType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT8:
					{
						Object obj = TypeMgr.Int8Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT8:
					{
						Object obj = TypeMgr.UInt8Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT16:
					{
						Object obj = TypeMgr.Int16Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT16:
					{
						Object obj = TypeMgr.UInt16Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT:
					{
						int v;
						// The return of ParseIntegerX is not used. v is returned as the out
						// parameter leaves it.
						CyBasic.ParseIntegerX((string)src, out v);
						return v;
					}

				case CyExprStringType.INT32:
					{
						Object obj = TypeMgr.Int32Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT32:
					{
						Object obj = TypeMgr.UInt32Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				// Unrecognised classifications give 0.
				default:
					return 0;
				}
			}
			ConversionError(src);
			return null;
		}

		public override bool IsOfType(object obj)
		{
			return (obj is int);
		}
	}

	/// <summary>
	/// Same conversions and same int representation as the int type. The differences are which
	/// string kind it parses itself (INT32, with ParseIntegerX) and which it hands to IntType
	/// (INT). IsOfType accepts any boxed int, exactly as the int type does.
	/// </summary>
	[CyTypeMapper]
	[CySerializable(Version = 1)]
	[Guid("E354D382-4283-403d-882C-E0B740788092")]
	[DebuggerDisplay("Name={Name}")]
	internal class CyExprTypeInt32 : CyExprType
	{
		public const string NAME = "int32";

		public CyExprTypeInt32(CyExprTypeMgr typeMgr)
			: base(CyExprKind.INT32, NAME, typeMgr)
		{
		}

		protected CyExprTypeInt32(CyArchiver ar) : base(ar) { }
        
		public override Object ConvertValue(Object src)
		{
			if (src is int) {
				return src;
			} else if (src is bool) {
				return (bool)src ? 1 : (int)0;
			} else if (src is CyExprEnumValue) {
				return ((CyExprEnumValue)src).Value;
			} else if (src is CyErr) {
				;
			} else if (src is double) {
				double d1 = (double)src;
				try {
					return (int)d1;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is uint) {
				uint v = (uint)src;
				try {
					return (int)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is short) {
				short v = (short)src;
				return (int)v;
			} else if (src is ushort) {
				ushort v = (ushort)src;
				return (int)v;
			} else if (src is byte) {
				Byte v = (Byte)src;
				return (int)v;
			} else if (src is sbyte) {
				SByte v = (SByte)src;
				return (int)v;
			} else if (src is string) {
				CyExprStringType type = CyExprType.GetStringType((string)src);
				switch (type) {
				case CyExprStringType.BOOL:
					{
						Object obj = TypeMgr.BoolType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.FLOAT:
					{
						Object obj = TypeMgr.FloatType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT8:
					{
						Object obj = TypeMgr.Int8Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT8:
					{
						Object obj = TypeMgr.UInt8Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT16:
					{
						Object obj = TypeMgr.Int16Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT16:
					{
						Object obj = TypeMgr.UInt16Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				// Here the INT kind is parsed by IntType and the int result comes back through the
				// int branch unchanged.
				case CyExprStringType.INT:
					{
						Object obj = TypeMgr.IntType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT32:
					{
						int v;
						CyBasic.ParseIntegerX((string)src, out v);
						return v;
					}

				case CyExprStringType.UINT32:
					{
						Object obj = TypeMgr.UInt32Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				default:
					return 0;
				}
			}
			ConversionError(src);
			return null;
		}

		public override bool IsOfType(object obj)
		{
			return (obj is int);
		}
	}

	/// <summary>
	/// Type held as a boxed uint. Signed and floating sources are reinterpreted or truncated into
	/// it by casts, and only the double cast is inside a try block.
	/// </summary>
	[CyTypeMapper]
	[CySerializable(Version = 1)]
	[Guid("691B8765-4F97-44ef-BD15-2D239D08E69F")]
	[DebuggerDisplay("Name={Name}")]
	internal class CyExprTypeUInt32 : CyExprType
	{
		public const string NAME = "uint32";

		public CyExprTypeUInt32(CyExprTypeMgr typeMgr)
			: base(CyExprKind.UINT32, NAME, typeMgr)
		{
		}

		protected CyExprTypeUInt32(CyArchiver ar) : base(ar) { }

		public override Object ConvertValue(Object src)
		{
			if (src is uint) {
				return (uint)src;
			} else if (src is bool) {
				return (bool)src ? 1 : (int)0;
			} else if (src is CyExprEnumValue) {
				return ((CyExprEnumValue)src).Value;
			} else if (src is CyErr) {
				;
			} else if (src is double) {
				double d1 = (double)src;
				try {
					// Under checked arithmetic a negative or too-large double throws and falls to
					// ConversionError. Unchecked, 7.8 gives 7.
					return (uint)d1;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is int) {
				int v = (int)src;
				// Unchecked, a negative int wraps, so -1 gives 4294967295. This cast has no try
				// block, so under checked arithmetic the overflow would propagate to the caller.
				return (uint)v;
			} else if (src is short) {
				short v = (short)src;
				return (uint)v;
			} else if (src is ushort) {
				ushort v = (ushort)src;
				return (uint)v;
			} else if (src is byte) {
				Byte v = (Byte)src;
				return (uint)v;
			} else if (src is sbyte) {
				SByte v = (SByte)src;
				return (uint)v;
			} else if (src is string) {
				// Each string kind except UINT32 is parsed by its own type, and the recursive call
				// converts the parsed value to uint.
				CyExprStringType type = CyExprType.GetStringType((string)src);
				switch (type) {
				case CyExprStringType.BOOL:
					{
						Object obj = TypeMgr.BoolType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.FLOAT:
					{
						Object obj = TypeMgr.FloatType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT:
					{
						Object obj = TypeMgr.IntType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT32:
					{
						Object obj = TypeMgr.Int32Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT32:
					{
						// The text is parsed as a signed int and cast to uint. In an unchecked
						// context a parsed value of -1 therefore becomes 4294967295.
						int v;
						CyBasic.ParseIntegerX((string)src, out v);
						return (uint)v;
					}

				case CyExprStringType.INT8:
					{
						Object obj = TypeMgr.Int8Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT8:
					{
						Object obj = TypeMgr.UInt8Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT16:
					{
						Object obj = TypeMgr.Int16Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT16:
					{
						Object obj = TypeMgr.UInt16Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				default:
					return 0;
				}
			}
			ConversionError(src);
			return null;
		}

		public override bool IsOfType(object obj)
		{
			return (obj is uint);
		}
	}

	/// <summary>
	/// Type held as a boxed sbyte. Every wider or unsigned source is narrowed inside a try block,
	/// so a caught overflow leads to ConversionError.
	/// </summary>
	[CyTypeMapper]
	[CySerializable(Version = 1)]
	[Guid("AD3ECBBE-4004-44b1-AAAE-AA575A75094D")]
	[DebuggerDisplay("Name={Name}")]
	internal class CyExprTypeInt8 : CyExprType
	{
		public const string NAME = "int8";

		public CyExprTypeInt8(CyExprTypeMgr typeMgr)
			: base(CyExprKind.INT8, NAME, typeMgr)
		{
		}

		protected CyExprTypeInt8(CyArchiver ar) : base(ar) { }

		public override Object ConvertValue(Object src)
		{
			if (src is sbyte) {
				return src;
			} else if (src is bool) {
				return (bool)src ? 1 : (int)0;
			} else if (src is CyExprEnumValue) {
				// The enum's int value is narrowed to sbyte. Unchecked, only the low 8 bits
				// survive, so 200 gives -56.
				int v = ((CyExprEnumValue)src).Value;
				try {
					return (SByte)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is CyErr) {
				;
			} else if (src is double) {
				double d1 = (double)src;
				try {
					return (SByte)d1;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is int) {
				int v = (int)src;
				try {
					// Unchecked, the cast keeps the low 8 bits: 200 gives -56 and 300 gives 44.
					// Under checked arithmetic the overflow is caught and control reaches
					// ConversionError.
					return (SByte)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is uint) {
				uint v = (uint)src;
				try {
					return (SByte)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is short) {
				short v = (short)src;
				try {
					return (SByte)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is ushort) {
				ushort v = (ushort)src;
				try {
					return (SByte)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is byte) {
				Byte v = (Byte)src;
				try {
					// byte values above 127 wrap when unchecked, so 255 gives -1.
					return (SByte)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is string) {
				CyExprStringType type = CyExprType.GetStringType((string)src);
				switch (type) {
				case CyExprStringType.BOOL:
					{
						Object obj = TypeMgr.BoolType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.FLOAT:
					{
						Object obj = TypeMgr.FloatType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT:
					{
						Object obj = TypeMgr.IntType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT32:
					{
						Object obj = TypeMgr.Int32Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT32:
					{
						Object obj = TypeMgr.UInt32Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT8:
					{
						// The INT8 text is parsed here. If narrowing throws, the case returns 0
						// rather than reaching ConversionError.
						int v;
						CyBasic.ParseIntegerX((string)src, out v);
						try {
							return (SByte)v;
						} catch (Exception e) {
							GC.KeepAlive(e);
						}
						return 0;
					}

				case CyExprStringType.UINT8:
					{
						Object obj = TypeMgr.UInt8Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT16:
					{
						Object obj = TypeMgr.Int16Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT16:
					{
						Object obj = TypeMgr.UInt16Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				default:
					return 0;
				}
			}
			ConversionError(src);
			return null;
		}

		public override bool IsOfType(object obj)
		{
			return obj is SByte;
		}
	}

	/// <summary>
	/// Type held as a boxed byte. Class version 2 adds a fixup that runs for instances read from
	/// version 1 archives.
	/// </summary>
	[CyTypeMapper]
	[CySerializable(Version = 2)]
	[Guid("F2328601-672B-4c47-9312-74D7F6CC0204")]
	[DebuggerDisplay("Name={Name}")]
	internal class CyExprTypeUInt8 : CyExprType
	{
		public const string NAME = "uint8";

		public CyExprTypeUInt8(CyExprTypeMgr typeMgr)
			: base(CyExprKind.UINT8, NAME, typeMgr)
		{
		}

		protected CyExprTypeUInt8(CyArchiver ar) : base(ar) { }

		[CyOnDeserializationFixupV2]
		private void DeserializationFixup(CyInstanceDesc id, CyClassDesc cd)
		{
			// Only an instance whose class description reports version 1 has its kind passed to
			// the base fixup helper as UINT8. Later versions are left as read.
			uint v = cd.Version;
			if (v == 1)
				// v1 -> v2
				this.pvt_FixupExprKindDueToCopyPasteBug(CyExprKind.UINT8);
		}

		public override object ConvertValue(object src)
		{
			if (src is byte) {
				return (byte)src;
			} else if (src is bool) {
				return (bool)src ? 1 : (int)0;
			} else if (src is CyExprEnumValue) {
				int v = ((CyExprEnumValue)src).Value;
				try {
					return (byte)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is CyErr) {
				;
			} else if (src is double) {
				double d1 = (double)src;
				try {
					// Unchecked, an in-range double is truncated, so 12.9 gives 12. Under checked
					// arithmetic an out-of-range value throws and falls to ConversionError.
					return (byte)d1;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is int) {
				int v = (int)src;
				try {
					// Unchecked, the low 8 bits are kept, so 300 gives 44 and -1 gives 255.
					return (byte)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is uint) {
				uint v = (uint)src;
				try {
					return (byte)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is short) {
				short v = (short)src;
				try {
					return (byte)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is ushort) {
				ushort v = (ushort)src;
				try {
					return (byte)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is sbyte) {
				SByte v = (SByte)src;
				// This cast has no try block. Unchecked, -1 gives 255, and under checked
				// arithmetic a negative value would throw to the caller.
				return (byte)v;
			} else if (src is string) {
				CyExprStringType type = CyExprType.GetStringType((string)src);
				switch (type) {
				case CyExprStringType.BOOL:
					{
						Object obj = TypeMgr.BoolType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.FLOAT:
					{
						Object obj = TypeMgr.FloatType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT:
					{
						Object obj = TypeMgr.IntType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT32:
					{
						Object obj = TypeMgr.Int32Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT32:
					{
						Object obj = TypeMgr.UInt32Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT8:
					{
						Object obj = TypeMgr.Int8Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT8:
					{
						// The UINT8 text is parsed here. A narrowing exception skips the return
						// and the case yields 0.
						int v;
						CyBasic.ParseIntegerX((string)src, out v);
						try {
							return (byte)v;
						} catch (Exception e) {
							GC.KeepAlive(e);
						}
					}
					return 0;

				case CyExprStringType.INT16:
					{
						Object obj = TypeMgr.Int16Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT16:
					{
						Object obj = TypeMgr.UInt16Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				default:
					return 0;
				}
			}
			ConversionError(src);
			return null;
		}

		public override bool IsOfType(object obj)
		{
			return obj is byte;
		}
	}

	/// <summary>
	/// Type held as a boxed short. Like uint8 it is at class version 2, with a fixup for version 1
	/// archives.
	/// </summary>
	[CyTypeMapper]
	[CySerializable(Version = 2)]
	[Guid("F10EB46A-1DB0-4044-BAF3-0758E6EC6207")]
	[DebuggerDisplay("Name={Name}")]
	internal class CyExprTypeInt16 : CyExprType
	{
		public const string NAME = "int16";

		public CyExprTypeInt16(CyExprTypeMgr typeMgr)
			: base(CyExprKind.INT16, NAME, typeMgr)
		{
		}

		protected CyExprTypeInt16(CyArchiver ar) : base(ar) { }

		[CyOnDeserializationFixupV2]
		private void DeserializationFixup(CyInstanceDesc id, CyClassDesc cd)
		{
			// For a version 1 class description the kind is passed to the base fixup helper as
			// INT16. Version 2 data is untouched.
			uint v = cd.Version;
			if (v == 1)
				// v1 -> v2
				this.pvt_FixupExprKindDueToCopyPasteBug(CyExprKind.INT16);
		}

		public override object ConvertValue(object src)
		{
			if (src is short) {
				return src;
			} else if (src is bool) {
				return (bool)src ? 1 : (int)0;
			} else if (src is CyExprEnumValue) {
				int v = ((CyExprEnumValue)src).Value;
				try {
					return (short)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is CyErr) {
				;
			} else if (src is double) {
				double d1 = (double)src;
				try {
					return (short)d1;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is int) {
				int v = (int)src;
				try {
					// Unchecked, the low 16 bits are kept, so 40000 gives -25536 and 70000 gives
					// 4464. Under checked arithmetic the overflow is caught and ConversionError
					// follows.
					return (short)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is uint) {
				uint v = (uint)src;
				try {
					return (short)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is ushort) {
				ushort v = (ushort)src;
				try {
					return (short)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is byte) {
				Byte v = (Byte)src;
				// byte and sbyte fit in short, so these two casts are exact and need no try block.
				return (short)v;
			} else if (src is sbyte) {
				SByte v = (SByte)src;
				return (short)v;
			} else if (src is string) {
				CyExprStringType type = CyExprType.GetStringType((string)src);
				switch (type) {
				case CyExprStringType.BOOL:
					{
						Object obj = TypeMgr.BoolType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.FLOAT:
					{
						Object obj = TypeMgr.FloatType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT:
					{
						Object obj = TypeMgr.IntType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT32:
					{
						Object obj = TypeMgr.Int32Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT32:
					{
						Object obj = TypeMgr.UInt32Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT8:
					{
						Object obj = TypeMgr.UInt8Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT8:
					{
						Object obj = TypeMgr.UInt8Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT16:
					{
						// The INT16 text is parsed here. If the narrowing cast throws, the case
						// returns 0.
						int v;
						CyBasic.ParseIntegerX((string)src, out v);
						try {
							return (short)v;
						} catch (Exception e) {
							GC.KeepAlive(e);
						}
					}
					return 0;

				case CyExprStringType.UINT16:
					{
						Object obj = TypeMgr.UInt16Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				default:
					return 0;
				}
			}
			ConversionError(src);
			return null;
		}

		public override bool IsOfType(object obj)
		{
			return obj is short;
		}
	}

	/// <summary>
	/// Type held as a boxed ushort. Like uint8 and int16 it is at class version 2, with a fixup for
	/// version 1 archives.
	/// </summary>
	[CyTypeMapper]
	[CySerializable(Version = 2)]
	[Guid("4B7C2352-9DF3-4598-ADD3-25427123EA07")]
	[DebuggerDisplay("Name={Name}")]
	internal class CyExprTypeUInt16 : CyExprType
	{
		public const string NAME = "uint16";

		public CyExprTypeUInt16(CyExprTypeMgr typeMgr)
			: base(CyExprKind.UINT16, NAME, typeMgr)
		{
		}

		protected CyExprTypeUInt16(CyArchiver ar) : base(ar) { }

		[CyOnDeserializationFixupV2]
		private void DeserializationFixup(CyInstanceDesc id, CyClassDesc cd)
		{
			// For a version 1 class description the kind is passed to the base fixup helper as
			// UINT16. Version 2 data is untouched.
			uint v = cd.Version;
			if (v == 1)
				// v1 -> v2
				this.pvt_FixupExprKindDueToCopyPasteBug(CyExprKind.UINT16);
		}

		public override object ConvertValue(object src)
		{
			if (src is ushort) {
				return (ushort)src;
			} else if (src is bool) {
				return (bool)src ? 1 : (int)0;
			} else if (src is CyExprEnumValue) {
				int v = ((CyExprEnumValue)src).Value;
				try {
					return (ushort)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is CyErr) {
				;
			} else if (src is double) {
				double d1 = (double)src;
				try {
					return (ushort)d1;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is int) {
				int v = (int)src;
				try {
					// Unchecked, the low 16 bits are kept, so 70000 gives 4464 and -1 gives 65535.
					// Under checked arithmetic the overflow is caught and ConversionError follows.
					return (ushort)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is uint) {
				uint v = (uint)src;
				try {
					return (ushort)v;
				} catch (Exception e) {
					GC.KeepAlive(e);
				}
			} else if (src is byte) {
				Byte v = (Byte)src;
				return (ushort)v;
			} else if (src is sbyte) {
				SByte v = (SByte)src;
				// This cast and the short cast below have no try block. Unchecked, -1 gives 65535
				// in both, and under checked arithmetic a negative value would throw to the
				// caller.
				return (ushort)v;
			} else if (src is short) {
				short v = (short)src;
				return (ushort)v;
			} else if (src is string) {
				CyExprStringType type = CyExprType.GetStringType((string)src);
				switch (type) {
				case CyExprStringType.BOOL:
					{
						Object obj = TypeMgr.BoolType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.FLOAT:
					{
						Object obj = TypeMgr.FloatType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT:
					{
						Object obj = TypeMgr.IntType.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT32:
					{
						Object obj = TypeMgr.Int32Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT32:
					{
						Object obj = TypeMgr.UInt32Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT8:
					{
						Object obj = TypeMgr.UInt8Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT8:
					{
						Object obj = TypeMgr.UInt8Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.INT16:
					{
						Object obj = TypeMgr.Int16Type.ConvertValue(src);
						return this.ConvertValue(obj);
					}

				case CyExprStringType.UINT16:
					{
						// The UINT16 text is parsed here. A narrowing exception leaves the block
						// and the case returns 0.
						int v;
						CyBasic.ParseIntegerX((string)src, out v);
						try {
							return (ushort)v;
						} catch (Exception e) {
							GC.KeepAlive(e);
						}
					}
					return 0;

				default:
					return 0;
				}
			}
			ConversionError(src);
			return null;
		}

		public override bool IsOfType(object obj)
		{
			return obj is ushort;
		}
	}

	/// <summary>
	/// String type. Bools get the bool type's spelling, other non-null values use ToString, and
	/// null or CyErr reach ConversionError.
	/// </summary>
	[CyTypeMapper]
	[CySerializable(Version = 1)]
	[Guid("E12789D1-997E-43a5-8523-55DD70E5B940")]
	[DebuggerDisplay("Name={Name}")]
	internal class CyExprTypeString : CyExprType
	{
		public const string NAME = "string";

		public CyExprTypeString(CyExprTypeMgr typeMgr)
			: base(CyExprKind.STRING, NAME, typeMgr)
		{
		}

		protected CyExprTypeString(CyArchiver ar) : base(ar) { }

		public override object ConvertValue(object src)
		{
			if (src is string) {
				return src;
			} else if (src is bool) {
				// Bools go through CyExprTypeBool.GetBoolStr instead of Boolean.ToString, so their
				// text comes from the bool type.
				return CyExprTypeBool.GetBoolStr((bool)src);
			} else if (src is CyErr) {
				;
			} else if (src != null) {
				// Any other non-null object, numbers and enum values included, is rendered with
				// ToString, so a boxed 42 gives "42".
				return src.ToString();
			}
			// Reached only for null or a CyErr. null is returned if ConversionError comes back.
			ConversionError(src);
			return null;
		}

		public override bool IsOfType(object obj)
		{
			return (obj is string);
		}
	}



}
