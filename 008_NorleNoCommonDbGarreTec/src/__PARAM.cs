using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Tuner;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
	
	public class CyParam
	{
		
		private string m_name;
		private CyExprItem m_item;
		private bool m_isFormal;
		private bool m_needEvalForCopy;
		private bool m_isRangeCheck;
		private string m_simpleTypeName;
		private List<string> m_errors;
		
		public static void Create(CyParamSet paramSet, CyParamDef def)
		{
			CyParam t = new CyParam(def);
			paramSet.Add(t);
		}
		
		
		public static void Create(CyParamSet paramSet, CyParamDef def, string expr)
		{
			CyParam t = new CyParam(def, expr);
			paramSet.Add(t);
		}
		
		protected CyParam(CyParamDef def):this(def, def.DefaultExpr)
		{
		}
		
		private CyParam()
		{
			m_errors = new List<string>();
		}
		
		
		public CyParam(CyParamDef def, string rawExpr)
		{
			if (rawExpr == null)
			{
				rawExpr = def.DefaultExpr;
			}
			this.m_needEvalForCopy = def.IsEvalOnCopy;
			this.m_isRangeCheck = def.IsRangeCheck;
			this.m_simpleTypeName = def.SimpleTypeName;
			this.m_name = def.CanonicalName;
			this.m_item = new CyExprItem(def.ExprType, rawExpr);
			this.m_isFormal = def.IsFormal;
			this.m_errors = new List<string>();
		}
		// Accessor
		public string CanonicalName
		{
			get
			{
				return m_name;
			}
		}
		
		public bool IsFormal
		{
			get
			{
				return m_isFormal;
			}
		}
		
		public bool IsNeedEvalForCopy
		{
			get
			{
				return m_needEvalForCopy;
			}
			set
			{
				m_needEvalForCopy = value;
			}
		}
		
		private bool IsRangeCheck
		{
			get
			{
				return m_isRangeCheck;
			}
			set
			{
				m_isRangeCheck = value;
			}
		}
		/// <summary>
		/// The Errors collection will be empty if there are no errors.
		/// </summary>
		public IEnumerable<string> Errors
		{
			get
			{
				return m_errors;
			}
		}
		
		public int ErrorCount
		{
			get
			{
				return m_errors.Count;
			}
		}
		// Returns the raw expression string
		public string Expression
		{
			get
			{
				return ((CyExprItem) m_item).Expression;
			}
			internal set
			{
				((CyExprItem) m_item).Expression = value;
			}
		}
		// Returns the evaluation state of the expresssion string
		public bool IsEvaluated
		{
			get
			{
				return m_item.IsEvaluated;
			}
		}
		// Returns the declared type name of "Exprssion evaluates tpy__" 
		public string ExpressionTypeName
		{
			get
			{
				return m_item.ExprType.Name;
			}
		}
		// Returns the declared type name of "Exprssion evaluates tpy__" 
		public CyExprType ExpressionType
		{
			get
			{
				return m_item.ExprType;
			}
		}
		// Returns the value type of the evaluated expression 
		public CyExprType ValueType
		{
			get
			{
				return ((CyExprItem) m_item).ValueType;
			}
		}
		// Sets the value portion of the param to the passed value				
		public void SetValue(CyExprItem item)
		{
			m_item.SetValue(item.GetValueAsObject());
		}
		// Set the vaule of the param to the const string value
		public void SetStringValue(string value)
		{
			((CyExprItem) m_item).SetValue((object) value);
		}
		
		public bool IsInErrorState
		{
			get
			{
				if (m_errors.Count > 0)
				{
					return true;
				}
				return (m_item == null) || ((CyExprItem) m_item).ValueType.IsErrorType;
			}
		}
		
		public string ValueAsString
		{
			get
			{
				if (m_item.IsEvaluated)
				{
					if (!((CyExprItem) m_item).ValueType.IsErrorType)
					{
						return ((CyExprItem) m_item).GetValueAsString();
					}
				}
				return null;
			}
		}
		
		public object ValueAsObject
		{
			get
			{
				if (m_item.IsEvaluated)
				{
					return ((CyExprItem) m_item).GetValueAsObject();
				}
				return null;
			}
		}
		
		public int ValueAsInt
		{
			get
			{
				if (m_item.IsEvaluated)
				{
					return ((CyExprItem) m_item).GetValueAsInt();
				}
				return 0;
			}
		}
		
		public double ValueAsFloat
		{
			get
			{
				if (m_item.IsEvaluated)
				{
					return ((CyExprItem) m_item).GetValueAsFloat();
				}
				return 0;
			}
		}
		
		public bool ValueAsBool
		{
			get
			{
				if (m_item.IsEvaluated)
				{
					return ((CyExprItem) m_item).GetValueAsBool();
				}
				return false;
			}
		}
		// Returns a copy of the value or null if the value is not evaluated
		public CyExprItem Value
		{
			get
			{
				if (m_item.IsEvaluated)
				{
					return DeepCopy().m_item;
				}
				return null;
			}
		}

		/** The following characters are allowed in identifiers:
		 * letters, digits, underscore
		 * Quick evaluate promises to only accept integer literals, true, false, or identifier names.
		 */
		private static CyExprItem QuickEvaluate(string expr, CyExprType type, ICyExprContext ctx)
		{
			CyExprItem result = new CyExprItem(type, expr);
			QuickEvaluateState state = QuickEvaluateState.START;
			char c = '\x0';
			foreach (char c_loopVariable in expr)
			{
				c = c_loopVariable;
				switch (state)
				{
					case QuickEvaluateState.START:
						if (System.Char.IsDigit(c))
						{
							state = QuickEvaluateState.DIGIT;
						}
						else if (System.Char.IsLetter(c))
						{
							state = QuickEvaluateState.BAREWORD;
						}
						else
						{
							state = QuickEvaluateState.INVALID;
						}
						break;
					case QuickEvaluateState.DIGIT:
						if (System.Char.IsDigit(c))
						{
							state = QuickEvaluateState.DIGIT;
						}
						else
						{
							state = QuickEvaluateState.INVALID;
						}
						break;
					case QuickEvaluateState.BAREWORD:
						if ((System.Char.IsLetterOrDigit(c) || c == '_'))
						{
							state = QuickEvaluateState.BAREWORD;
						}
						else
						{
							state = QuickEvaluateState.INVALID;
						}
						break;
					case QuickEvaluateState.INVALID:
						state = QuickEvaluateState.INVALID;
						break;
				}
			}
			// Only three outcomes are handled here: digits for an int type, a bareword for a bool
			// type, and a bareword for an int type. Any other case returns null, so the full
			// evaluator is used.
			if (state == QuickEvaluateState.DIGIT && type.IsIntType)
			{
				int iVal;
				// A run of digits too large for int fails TryParse. The result then becomes null
				// instead of an overflowed value.
				if (int.TryParse(expr, out iVal))
				{
					result.SetValue(iVal);
				}
				else
				{
					result = null;
				}
				return result;
			}
			else if (state == QuickEvaluateState.BAREWORD && type.IsBoolType)
			{
				bool bVal;
				// bool.TryParse ignores case, so "True" and "FALSE" are also taken. Any other
				// bareword returns null.
				if (bool.TryParse(expr, out bVal))
				{
					result.SetValue(bVal);
				}
				else
				{
					result = null;
				}
				return result;
			}
			else if (state == QuickEvaluateState.BAREWORD && type.IsIntType)
			{
				// A bare identifier for an integer type is resolved by lookup in the context. An
				// error-typed or missing result returns null, which sends the caller to the full
				// evaluator.
				result = ctx.Lookup(expr, type.TypeMgr, out ctx);
				if ((result != null) && result.ValueType.IsErrorType)
				{
					result = null;
				}
				return result;
			}
			return null;
		}
		
		private enum QuickEvaluateState
		{
			START,
			DIGIT,
			BAREWORD,
			INVALID
		}
		/* Evaluate expr with the context provided (expected to be read only)
		 * The result of Evaluate is the 'value' of this param.
		 */
		internal CyErr pvt_Evaluate(ICyExprEval eval, ICyExprContext localCtx, ICyExprContext formalCtx)
		{
			return pvt_Evaluate(eval, localCtx, formalCtx, null);
		}
		
		internal CyErr pvt_Evaluate(ICyExprEval eval, ICyExprContext localCtx, ICyExprContext formalCtx, CyParamDef paramdef)
		{
			ICyExprContext ctx;
			CyErr err = CyErr.Ok;
			m_errors.Clear();
			if (IsFormal)
			{
				ctx = formalCtx;
			}
			else
			{
				ctx = localCtx;
			}
			if (ExpressionType.IsStringType)
			{
				/* Initialize the value from the const string value.
				 * A few things to note:
				 * We always set the string value, even if there is a single parse error.
				 * If there is a parse error, then we set the error member in addition to
				 * setting the string value.
				 *
				 * The GUI presents a single error string to the user if the value has
				 * an error.
				 */
				SetStringValue(eval.Interpolate(this.Expression, ctx, out err));
				if (err.IsNotOk)
				{
					m_errors.Add(err.Message);
				}
			}
			else
			{
				/* We try to evaluate expr with the highly constrained 'quick evaluate'
				* routine first.  See quickEval for a description.
				*/
				CyExprItem nativeResult = QuickEvaluate(Expression, ExpressionType, ctx) ?? eval.Evaluate(Expression, ctx);
				CyExprItem value = new CyExprItem(ExpressionType, Expression);
				
				// Checks for overflow/underflow of parameter
				if (IsRangeCheck)
				{
					string enumType = string.Empty;
					if ((paramdef != null) && paramdef.HasSimpleTypeName())
					{
						enumType = paramdef.SimpleTypeName;
					}
					CheckRanges(nativeResult, ctx, enumType);
				}
				// check result for validity
				if (nativeResult.ValueType.IsErrorType)
				{
					err = nativeResult.GetValueAsError();
					m_errors.Add(err.Message);
				}
				// The evaluated value, including an error value, is copied into a fresh item of
				// the declared expression type. The stored param therefore always carries its
				// declared type, not the value's runtime type.
				value.SetValue(nativeResult.GetValueAsObject());
				
				SetValue(value);
			}
			return err;
		}
		
		private void CheckRanges(CyExprItem nativeResult, ICyExprContext ctx, string enumType)
		{
			if (ExpressionType.IsInt8Type)
			{
				if (nativeResult.ValueType.IsSignedIntegerType)
				{
					int val = nativeResult.GetValueAsInt32();
					if (((val < SByte.MinValue) || (val > SByte.MaxValue)))
					{
						nativeResult.SetValue(new CyErr("Value out of range for 8-bit integer [{0} to {1}]", SByte.MinValue, SByte.MaxValue));
					}
				}
				else if (nativeResult.ValueType.IsUnsignedIntegerType)
				{
					uint val = nativeResult.GetValueAsUInt32();
					// An unsigned source is compared only against the positive bound, because it
					// can never be below the signed minimum.
					if (val > SByte.MaxValue)
					{
						nativeResult.SetValue(new CyErr("Value out of range for 8-bit integer [{0} to {1}]", SByte.MinValue, SByte.MaxValue));
					}
				}
				else if (nativeResult.ValueType.IsFloatType)
				{
					nativeResult.SetValue(new CyErr("Can not convert floats to 8-bit integers. Explicit cast required."));
				}
			}
			else if ((ExpressionType.IsInt16Type))
			{
				if (nativeResult.ValueType.IsSignedIntegerType)
				{
					int val = nativeResult.GetValueAsInt32();
					if (((val < Int16.MinValue) || (val > Int16.MaxValue)))
					{
						nativeResult.SetValue(new CyErr("Value out of range for 16-bit integer [{0} to {1}]", Int16.MinValue, Int16.MaxValue));
					}
				}
				else if (nativeResult.ValueType.IsUnsignedIntegerType)
				{
					uint val = nativeResult.GetValueAsUInt32();
					if (val > Int16.MaxValue)
					{
						nativeResult.SetValue(new CyErr("Value out of range for 16-bit integer [{0} to {1}]", Int16.MinValue, Int16.MaxValue));
					}
				}
				else if (nativeResult.ValueType.IsFloatType)
				{
					nativeResult.SetValue(new CyErr("Can not convert floats to 16-bit integers. Explicit cast required."));
				}
			}
			else if ((ExpressionType.IsInt32Type) || (ExpressionType.IsIntType))
			{
				if (nativeResult.ValueType.IsUnsignedIntegerType)
				{
					uint val = nativeResult.GetValueAsUInt32();
					if (val > Int32.MaxValue)
					{
						nativeResult.SetValue(new CyErr("Value out of range for 32-bit integer [{0} to {1}]", Int32.MinValue, Int32.MaxValue));
					}
				}
				// The enum check runs only while the value is not already an error. An empty name
				// from GetEnumName is read as "not a member". For example, an integer with no
				// enumerator in the type is rejected.
				if (enumType != string.Empty)
				{
					if (!nativeResult.ValueType.IsErrorType)
					{
						string s = ctx.GetEnumName(enumType, nativeResult.GetValueAsInt());
						if (s == string.Empty)
						{
							nativeResult.SetValue(new CyErr("Value out of range for enumeration type {0}", enumType));
						}
					}
				}
			}
			else if ((ExpressionType.IsUInt8Type))
			{
				if (nativeResult.ValueType.IsSignedIntegerType)
				{
					int val = nativeResult.GetValueAsInt32();
					if (((val < byte.MinValue) || (val > byte.MaxValue)))
					{
						nativeResult.SetValue(new CyErr("Value out of range for unsigned 8-bit integer [{0} to {1}u]", byte.MinValue, byte.MaxValue));
					}
				}
				else if (nativeResult.ValueType.IsUnsignedIntegerType)
				{
					uint val = nativeResult.GetValueAsUInt32();
					if (val > byte.MaxValue)
					{
						nativeResult.SetValue(new CyErr("Value out of range for unsigned 8-bit integer [{0} to {1}u]", byte.MinValue, byte.MaxValue));
					}
				}
				else if (nativeResult.ValueType.IsFloatType)
				{
					nativeResult.SetValue(new CyErr("Can not convert floats to unsigned 8-bit integers. Explicit cast required."));
				}
			}
			else if ((ExpressionType.IsUInt16Type))
			{
				if (nativeResult.ValueType.IsSignedIntegerType)
				{
					int val = nativeResult.GetValueAsInt32();
					if (((val < UInt16.MinValue) || (val > UInt16.MaxValue)))
					{
						nativeResult.SetValue(new CyErr("Value out of range for unsigned 16-bit integer [{0} to {1}u]", UInt16.MinValue, UInt16.MaxValue));
					}
				}
				else if (nativeResult.ValueType.IsUnsignedIntegerType)
				{
					uint val = nativeResult.GetValueAsUInt32();
					if (val > UInt16.MaxValue)
					{
						nativeResult.SetValue(new CyErr("Value out of range for unsigned 16-bit integer [{0} to {1}u]", UInt16.MinValue, UInt16.MaxValue));
					}
				}
				else if (nativeResult.ValueType.IsFloatType)
				{
					nativeResult.SetValue(new CyErr("Can not convert floats to unsigned 16-bit integers. Explicit cast required."));
				}
			}
			else if ((ExpressionType.IsUInt32Type) && (nativeResult.ValueType.IsSignedIntegerType))
			{
				int val = nativeResult.GetValueAsInt32();
				if ((val < 0))
				{
					nativeResult.SetValue(new CyErr("Value out of range for unsigned 32-bit integer [{0} to {1}u]", 0u, UInt32.MaxValue));
				}
			}
		}
		
		public CyErr pvt_Validate(CyExprTypeMgr typeMgr, ICyExprEval eval, ICyExprContext localCtx, IEnumerable<CyParamValidator> Validators, string isVisibleExpr)
		{
			CyErr err = CyErr.Ok;
			// Clearing here drops errors collected during evaluation. EvaluateParams calls this
			// only for params that are not already in an error state, so those errors are not
			// lost.
			m_errors.Clear();
			foreach (CyParamValidator v in Validators)
			{
				string pred = v.Predicate;
				string msg = v.FailureMessage;
				CyExprItem item = eval.Evaluate(typeMgr.BoolType, pred, localCtx);
				if (item.ValueType.IsErrorType)
				{
					err = item.GetValueAsError();
					this.m_errors.Add("Malformed validator expression (" + pred + "). " + err.Message);
				}
				else
				{
					if (!item.GetValueAsBool())
					{
						// Each failed validator adds its interpolated message, with a trailing
						// period added if the message lacks one. For example "Too big" becomes
						// "Too big.", while "Too big." stays as it is.
						string s = eval.Interpolate(msg, localCtx, out err).TrimEnd();
						string trail = "{0}";
						if (!s.EndsWith("."))
						{
							trail = "{0}.";
						}
						err = new CyErr(trail, s);
						this.m_errors.Add(err.Message);
					}
				}
			}
			// The visibility expression is only checked for being well formed; its boolean value
			// is not used here.
			CyExprItem item1 = eval.Evaluate(typeMgr.BoolType, isVisibleExpr, localCtx);
			if (item1.ValueType.IsErrorType)
			{
				err = item1.GetValueAsError();
				this.m_errors.Add("Malformed Visible expression (" + isVisibleExpr + "). " + err.Message);
			}
			// The returned error reflects only the last failing validator or visibility check. The
			// full list is in Errors.
			return err;
		}
		
		public void pvt_AddError(IEnumerable<string> errs)
		{
			m_errors.AddRange(errs);
		}
		
		public override string ToString()
		{
			return m_name;
		}
		// Returns the copy of this param
		internal CyParam CopyForElaboration(CyParamSet setCopy)
		{
			return DeepCopy(setCopy);
		}
		
		private CyParam DeepCopy()
		{
			// The copy does not carry IsNeedEvalForCopy or the simple type name. Those stay at
			// their defaults in the new param.
			CyParam t = new CyParam();
			t.m_isFormal = this.m_isFormal;
			t.m_item = new CyExprItem(this.m_item.ExprType, this.m_item.Expression);
			t.m_name = this.m_name;
			t.IsRangeCheck = this.IsRangeCheck;
			/* Copy the current error member. */
			t.m_errors = new List<string>(m_errors);
			// Only an evaluated value is copied. An unevaluated source yields an unevaluated copy,
			// which keeps the same expression so it can still be evaluated later.
			if (this.m_item.IsEvaluated)
			{
				t.m_item.SetValue(this.m_item.GetValueAsObject());
			}
			return t;
		}
		// Returns the copy of this param and adds it to the set
		public CyParam DeepCopy(CyParamSet setCopy)
		{
			CyParam t = DeepCopy();
			setCopy.Add(t);
			return t;
		}
		//
		// Get the Verilog value of the value of a parameter passed in.
		//
		public static string GetVerilogValue(CyExprItem param, CyExprTypeMgr typeMgr)
		{
			if (param.ValueType.IsBoolType || param.ValueType.IsEnumType || param.ValueType.IsFloatType
				|| param.ValueType.IsIntType || param.ValueType.IsInt8Type || param.ValueType.IsUInt8Type
				|| param.ValueType.IsInt16Type || param.ValueType.IsUInt16Type || param.ValueType.IsInt32Type
				|| param.ValueType.IsUInt32Type)
			{
				// Every scalar kind, including bool, enum and float, is converted to int before
				// formatting. A float therefore loses its fraction in the Verilog output.
				int intval = (int) ((object) typeMgr.IntType.ConvertValue(param.GetValueAsObject()));
				return (string) typeMgr.StringType.ConvertValue(intval);
			}
			else if (param.ValueType.IsStringType)
			{
				string s = param.GetValueAsString();
				return ("\"" + EscapeStringForVerilog(s) + "\"");
			}
			// return a harmless default value
			return "0";
		}
		
		private static string EscapeStringForVerilog(string str)
		{
			// Avoid multiple buffer allocations with a presized StringBuilder.
			System.Text.StringBuilder b = new System.Text.StringBuilder(str.Length);
			// The string is turned into bytes of the system default code page before escaping, so
			// every character above ASCII is escaped byte by byte, not per character.
			byte[] bytes = System.Text.Encoding.Default.GetBytes(str);
			foreach (byte old in bytes)
			{
				switch ((char) old)
				{
					case '\n':
						b.Append("\\n");
						continue;
					case '\r':
						b.Append("\\r");
						continue;
					case '\t':
						b.Append("\\t");
						continue;
					case '\"':
						b.Append("\\\"");
						continue;
					case '\\':
						b.Append("\\\\");
						// Each input byte is emitted as a backslash and three octal digits: the
						// top two bits, then two groups of three. For example byte 0xE9 (233)
						// becomes "\351", because 233 >> 6 = 3, (233 >> 3) & 7 = 5 and 233 & 7 =
						// 1.
						continue;
					case '\v':
					case '\f':
						// Vertical tab and form feed have no short escape. They fall through to
						// the printable test and leave as octal escapes.
						break;
				}
				
				if (CyBasic.IsASCIIPrintable((char) old))
				{
					b.Append((char) old);
				}
				else
				{
					b.Append("\\");
					b.Append((char) ('0' + (old >> 6)));
					b.Append((char) ('0' + ((old >> 3) & 0x07)));
					b.Append((char) ('0' + ((old >> 0) & 0x07)));
				}
			}
			return b.ToString();
		}

		// Takes in parameter def. Gets the current value and returns the Verilog operand.
		public static string GetVerilogValue(CyParamDef paramDef, CyExprTypeMgr typeMgr)
		{

			CyParamDefSet defSet = paramDef.ParamDefSet;
			ICyExprContext ctx = defSet.CreateContext();
			ICyExprEval eval = CyExprEval.Create(typeMgr);
			/*If there is an "evaluated" default value, always write that out; otherwise, evaluate
			* the raw default expression.  In the case where it is not evaluated, it could be a
			* string or a boolean or other type.  Do certain special magic depending on the type.
			*/
			CyExprItem value = paramDef.ParamDefSet.DefaultValueParams.Lookup(paramDef.CanonicalName, typeMgr);
			if (!value.IsEvaluated)
			{
				if (value.ExprType.IsStringType)
				{
					value = new CyExprItem(paramDef.ExprType, paramDef.DefaultExpr);
					value.SetValue(eval.Interpolate(paramDef.DefaultExpr, ctx));
				}
				else
				{
					value = eval.Evaluate(paramDef.ExprType, paramDef.DefaultExpr, ctx);
				}
			}
			return GetVerilogValue(value, typeMgr);
		}

		// Get the Verilog value of the value of a parameter passed in.
		// This is used to output value as is in control files and User module.
		public static string GetControlFileValue(CyParam param, CyExprTypeMgr typeMgr)
		{
			// If this is a string then expression is as is. Don't escape.
			if (param.ValueType.IsStringType)
			{
				return param.ValueAsString;	// as is
			}
			else
			{
				return GetVerilogValue(param.Value, typeMgr);
			}
		}
		
		// clean up previously migrated strings by removing delimiting quotes.
		public static string MigrateStringParam(string param)
		{
			StringBuilder b = new StringBuilder();
			// if string is well formed then only clean it up
			if ((param.StartsWith("\"")) && (param.EndsWith("\"")))
			{
				if (param.Length > 2)
				{
					//pre-existing string parameter; remove the quotes and fix "escaping"
					if (param != "\"\\\"")
					{	// an escaped quote
						for (int i = 1; i < (param.Length - 1); i++)
						{
							// Only backslash-backslash and backslash-quote are accepted as
							// escapes. Any other escape, or a bare quote inside, makes b null, and
							// the original text is returned.
							if (param[i] == '\\')
							{
								if (param[i + 1] != '\\')
								{
									if (param[i + 1] != '"')
									{
										b = null;
										break;
									}
								}
								i++;
							}
							else if (param[i] == '"')
							{
								b = null;
								break;
							}
							// The post-increment together with the loop increment skips one
							// character after every character that is appended.
							b.Append(param[i++]);
						}
					}
				}
				else
				{
					// The input "\"\"" (two quotes) becomes an empty string.
					return string.Empty;
				}
			}
			else
			{
				b = null;
			}
			if (b != null)
			{
				return b.ToString();
			}
			else
			{
				return param;
			}
		}
		
		public void ForceReevaluate()
		{
			m_item.ForceReevaluate();
		}
	}
	
	public class CyParamSet : IEnumerable<CyParam>
	{
		
		private CySortedDictionary<string, CyParam> m_map;

		// The params in name order (as Params gives them)
		public IEnumerator<CyParam> GetEnumerator()
		{
			return Params.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		
		public CyParamSet()
		{
			m_map = new CySortedDictionary<string, CyParam>();
		}
		// Add the param to the set
		public void Add(CyParam param)
		{
			m_map.Add(param.CanonicalName, param);
		}
		// Clears all the parameter from this set
		public void ClearParams()
		{
			m_map.Clear();
		}
		// Returns the count of the number of params
		public int Count
		{
			get
			{
				return m_map.Count;
			}
		}
		// Returns the names of the params
		public IEnumerable<string> ParamNames
		{
			get
			{
				return m_map.Keys;
			}
		}
		// Returns the params
		public IEnumerable<CyParam> Params
		{
			get
			{
				return m_map.Values;
			}
		}
		
		public bool ContainsParam(string paramName)
		{
			return m_map.ContainsKey(paramName);
		}
		// Indexer for getting params by a specific name
		public CyParam this[string paramName]
		{
			get
			{
				CyParam param;
				if (TryGetParam(paramName, out param))
				{
					return param;
				}
				return null;
			}
		}
		// Retrieves the param of the specific name, returns true if found
		public bool TryGetParam(string paramName, out CyParam param)
		{
			return this.m_map.TryGetValue(paramName, out param);
		}
		//
		// Returns true if the name is already in use
		//
		public bool IsNameInUse(string name, out CyErr err)
		{
			/* Check if there is a param named 'name'... */
			foreach (string paramName in this.m_map.Keys)
			{
				// Names are compared case-insensitively, so a name that differs only in case
				// counts as in use. The message tells an exact match apart from a case-only match.
				if ((string.Compare(paramName, name, StringComparison.OrdinalIgnoreCase) == 0))
				{
					if (name == paramName)
					{
						err = new CyErr((int) CyCustErr.INITIALIZATION_ERR, "The name '{0}' is already in use as a parameter name.", name);
					}
					else
					{
						err = new CyErr((int) CyCustErr.INITIALIZATION_ERR, "The name '{0}' differs only in case from an already in use parameter name, '{1}'.", name, paramName);
					}
					return true;
				}
			}
			err = CyErr.OK;
			return false;
		}
		
		public CyExprItem Lookup(string name, CyExprTypeMgr typeMgr)
		{
			CyExprItem item = null;
			{
				// -- Easy case.  We have a param named this
				CyParam param;
				if (this.m_map.TryGetValue(name, out param))
				{
					// The lookup returns a new item built from the param. Changes to it do not
					// reach the stored param.
					item = new CyExprItem(param.ExpressionType, param.Expression, param.ExpressionType.IsStringType);
					if (param.IsEvaluated)
					{
						item.SetValue(param.ValueAsObject);
					}
				}
			}
			return item;
		}

		//---------------------
		public CyParamSet DeepCopy()
		{
			CyParamSet setCopy = new CyParamSet();
			foreach (CyParam param in m_map.Values)
			{
				param.DeepCopy(setCopy);
			}
			return setCopy;
		}
		//---------------------
		// Evaluate the parameters arg context if the parameter was set to evaluate false on copy
		public void EvaluateCopies(CyExprTypeMgr typeMgr, ICyExprContext localCtx, ICyExprContext formalCtx, CyParamDefSet defSet)
		{
			// Create a evaluator anticipating that at least one param will need to be evaluated.
			ICyExprEval eval = null;
			foreach (CyParam param in Params)
			{
				if (param.IsNeedEvalForCopy)
				{
					if (eval == null)
					{
						eval = CyExprEval.Create(typeMgr);
					}
					param.pvt_Evaluate(eval, localCtx, formalCtx, defSet[param.CanonicalName]);
					// The flag is cleared after one evaluation, so a later call skips this param
					// until the flag is set again.
					param.IsNeedEvalForCopy = false;
				}
			}
		}
		// Evaluates the formal parameters  in the symboldb (fills the local sybol table)
		private CyErr EvaluateFormals(CyExprTypeMgr typeMgr, ICyExprContext formalCtx, CyParamDefSet defSet)
		{
			CyErr err = CyErr.Ok;
			ICyExprEval eval = CyExprEval.Create(typeMgr);
			string sErr = string.Empty;
			foreach (CyParam param in this.Params)
			{
				if (param.IsFormal)
				{
					CyErr tmp = param.pvt_Evaluate(eval, null, formalCtx, defSet[param.CanonicalName]);
					if (tmp.IsNotOK)
					{
						CyApp.CurrentMsgMgr.Write("Error: Evaluating parameter '{0}' : {1}\n", param.CanonicalName, tmp.Message);
						err = new CyErr("At least one formal parameter failed to evaluate: {0}", tmp.Message);
						sErr = sErr + tmp.Message + System.Environment.NewLine;
					}
				}
			}
			if (sErr != string.Empty)
			{
				err = new CyErr(sErr);
			}
			return err;
		}
		// Evaluates the local parameters  in the symboldb (fills the local sybol table)
		private CyErr EvaluateLocals(CyExprTypeMgr typeMgr, ICyExprContext localCtx, CyParamDefSet defSet)
		{
			CyErr err = CyErr.Ok;
			ICyExprEval eval = CyExprEval.Create(typeMgr);
			string sErr = string.Empty;
			foreach (CyParam param in this.Params)
			{
				if (!param.IsFormal)
				{
					CyErr tmp = param.pvt_Evaluate(eval, localCtx, null, defSet[param.CanonicalName]);
					if (tmp.IsNotOK)
					{
						CyApp.CurrentMsgMgr.Write("Error: Evaluating parameter '{0}' : {1}\n", param.CanonicalName, tmp.Message);
						sErr = sErr + tmp.Message + System.Environment.NewLine;
					}
				}
			}
			if (sErr != string.Empty)
			{
				err = new CyErr(sErr);
			}
			return err;
		}
		// Evaluates all the parameters in the paramSet
		public CyErr EvaluateParams(ICyExprContext localCtx, ICyExprContext formalCtx, CyParamDefSet defSet, CyInstBindContext bindContext)
		{
			return EvaluateParams(localCtx, formalCtx, defSet, null, default(CyInstCustomizerProvider), bindContext);
		}

		public CyErr EvaluateParams(ICyExprContext localCtx, ICyExprContext formalCtx, CyParamDefSet defSet, CyInst inst, CyInstCustomizerProvider custProvider, CyInstBindContext bindContext)
		{
			CyInst.CyInstEvalParamHelper ieph = new CyInst.CyInstEvalParamHelper(inst, bindContext);
			try
			{

				CyErr err = CyErr.OK;
				ICyExprEval eval = CyExprEval.Create(bindContext.AggTypeMgr);
				string errString = string.Empty;

				/* Jam all params to the current value before evaluation, since the param
				 * values are no longer set by Eval Params as they used to be.
				 */
				foreach (CyParam param in Params)
				{
					param.ForceReevaluate();
				}

				// Recursive Elaboration Naming Hook
				// Jams the instance name with the hierarchical naming
				if ((bindContext.ElabInstNamePath != null) && (bindContext.ElabInstNamePath.Length > 0))
				{
					inst.pvt_JamNameForElab(new List<string>(bindContext.ElabInstNamePath));
				}

				// Evaluate formal params first in order to get their default values
				// Then greate the local context
				EvaluateFormals(bindContext.AggTypeMgr, formalCtx, defSet);
				//
				// This creates the local context!
				// 
				EvaluateLocals(bindContext.AggTypeMgr, localCtx, defSet);

				// after the symbol table has been updated, validate the parameters to the extent
				// they have already been evaluated
				foreach (CyParam p in m_map.Values)
				{
					// Params already in error skip validation. Validation clears the error list,
					// and this check keeps their evaluation errors.
					if (!p.IsInErrorState)
					{
						p.pvt_Validate(bindContext.AggTypeMgr, eval, localCtx, defSet[p.CanonicalName].Validators, defSet[p.CanonicalName].IsVisibleExpr);
					}
				}
				//
				// Param validation moved back after context creation
				//
				ICyInstValidateHook_v1 vhook = custProvider.GetInstValidateHook_v1();
				if (vhook != null)
				{
					CyInstValidateMgr ivm = new CyInstValidateMgr(inst, this, localCtx, bindContext);
					try
					{
						vhook.ValidateParams(ivm);
					}
					catch (Exception e)
					{
						sdb.CustomizerBug(CyApp.CurrentMsgMgr, inst.ComponentName, "ICyInstValidateHook_v1", e.ToString());
						new CyErr(e);
					}
				}
				
				// PARAM ERRORS 
				// Report errors
				foreach (CyParam param in m_map.Values)
				{
					if (param.IsInErrorState)
					{
						foreach (string s in param.Errors)
						{
							errString = errString + "The parameter " + param.CanonicalName + " contains an error. " + s + System.Environment.NewLine;
						}
					}
				}

				// Trim returns a new string and its result is not kept, so the trailing newline
				// stays in errString.
				errString.Trim();
				err = CyErr.Ok;
				if (errString != string.Empty)
				{
					err = new CyErr(errString);
				}
				return err;
			}
			finally
			{
				if (ieph != null)
				{
                    ((IDisposable)ieph).Dispose();
				}
			}
		}
		//
		// Creates a key string based on the params in the set except those in exclude
		//
		public string KeyText(IEnumerable<string> exclude)
		{
			StringBuilder key = new StringBuilder();
			
			// A copy of the map is used so the excluded names can be removed without touching this
			// set. Keys come out in sorted order, so equal parameter values give an equal key. For
			// example, with A=1 and B=2 the key is "A=1;B=2;".
			CySortedDictionary<string, CyParam> temp = new CySortedDictionary<string, CyParam>(m_map);
			foreach (string s in exclude)
			{
				temp.Remove(s);
			}
			
			foreach (string sName in temp.Keys)
			{
				// An unevaluated param contributes its raw expression, and an evaluated one in
				// error contributes an empty value.
				key.Append(string.Format("{0}={1};", sName, (temp[sName].IsEvaluated ? temp[sName].ValueAsString : temp[sName].Expression)));
			}
			return key.ToString();
		}
		
		public string KeyText()
		{
			StringBuilder key = new StringBuilder();
			
			foreach (string sName in m_map.Keys)
			{
				key.Append(string.Format("{0}={1};", sName, (m_map[sName].IsEvaluated ? m_map[sName].ValueAsString : m_map[sName].Expression)));
			}
			return key.ToString();
		}
		
		internal void Remove(string paramName)
		{
			m_map.Remove(paramName);
		}
		//
		// Applies Tuner Parameters
		//
		/// <summary>
		/// Imports the tuner parameters from CYTUNERPARAMS which contains extra parameters that may not be in current canonicss.
		/// </summary>
		/// <param name="newParameters">The new parameters.</param>
		/// <param name="origInstName">The orig inst name.</param>
		public void Import(CyTunerParams_v1 newParameters, CyParamDefSet paramDefs, string origInstName)
		{
			foreach (string s in newParameters.GetAllParameterNames())
			{
				CyParamDef def = paramDefs[s];
				if (def != null)
				{
					// Create adds through the map's Add, so importing a name already present in
					// this set will fail in the map's Add.
					CyParam.Create(this, def);
					// Only formal params take the tuner's value. A non-formal param keeps its
					// default expression.
					if (def.IsFormal)
					{
						if (s == "INSTANCE_NAME")
						{
							// INSTANCE_NAME always takes the instance's original name, and the
							// tuner's copy is only asserted to match it.
							Trace.Assert(origInstName == (string) newParameters.GetParameter(s));
							this[s].Expression = origInstName;
						}
						else
						{
							this[s].Expression = (string) newParameters.GetParameter(s);
						}
					}
				}
				else
				{
					System.Windows.Forms.MessageBox.Show(string.Format("Internal tuner error; {0} does not exist.", s));
				}
			}
		}
	}
}
