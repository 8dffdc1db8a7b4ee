/*
 * Resolves expression function calls by forwarding them to a component's customizer. CallFunction
 * gets a customizer provider for the block name through InstCustomizerProvider, which looks it up
 * only on first use. It prefers the provider's v2 evaluator and falls back to v1, handing off to
 * CallFunctionOnCustomizerEx or CallFunctionOnCustomizer. Both paths look the function up, flatten
 * the argument items with GetObjectArray, call the function with a CyExprTypeConverter, and wrap
 * the returned object with ConvertResult, which picks an expression type through IsOfKnownType.
 * Exceptions thrown by customizer code are reported through sdb.CustomizerBug and become a null
 * result instead of propagating.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Framework;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using System.Diagnostics.CodeAnalysis;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
	/// <summary>
	/// Chain link whose only override is CallFunction; it returns null for any call it cannot route
	/// to a customizer function.
	/// </summary>
	public class CyExprEvalLink : CyContextChainLink
	{
		#region Members

		/// <summary>
		/// Component name used to find the customizer; when it is null, CallFunction returns null
		/// without touching the provider.
		/// </summary>
		private readonly string m_blockName;
		/// <summary>
		/// Instance handed to CyInstMgr for v2 functions; it is null when the link is built from a
		/// block name or a symbol alone, and then v2 functions get evaluation args with no instance
		/// query.
		/// </summary>
		private readonly CyInst m_inst;
		private readonly CyInstBindContext m_bindContext;
		/// <summary>
		/// Cached provider, guarded by m_customizerInitialized; once that flag is set the lookup is
		/// never repeated, even when a failed lookup left only an empty provider.
		/// </summary>
		private CyInstCustomizerProvider m_custProvider;
		private readonly CyContextChainBase m_chain;
		private bool m_customizerInitialized;
		
		#endregion

		#region Constructor

		public CyExprEvalLink(CyInst inst, CyInstBindContext bindContext, CyContextChainBase chain)
		{
			m_blockName = inst.ComponentName;
			m_bindContext = bindContext;
			m_inst = inst;
			m_chain = chain;
		}

		/// <summary>
		/// Wraps the symbol in a CySymExprEvalBindContext, so both customizer lookup and instance
		/// management bind against that symbol.
		/// </summary>
		public CyExprEvalLink(CyInst inst, CySymbol model, CyContextChainBase chain)
			: this(inst, new CySymExprEvalBindContext(model), chain)
		{
		}

		public CyExprEvalLink(CySymbol model)
			: this(model.CompName, new CySymExprEvalBindContext(model))
		{
		}

		/// <summary>
		/// Builds a link with no instance and no chain, so v2 calls through it run without a
		/// CyInstMgr.
		/// </summary>
		public CyExprEvalLink(string blockName, CyInstBindContext bindContext)
		{
			m_blockName = blockName;
			m_bindContext = bindContext;
			m_inst = null;
		}

		#endregion

		public CyInstCustomizerProvider InstCustomizerProvider
		{
			get
			{
				// The first read resolves the provider from the block name and the bind context.
				if (!m_customizerInitialized)
				{
					CyCompName compName = new CyCompName(m_blockName);
					CyErr err = CyInst.GetCustomizerProvider(compName, m_bindContext, out m_custProvider);
					// A failed lookup falls back to a default-constructed provider, so later reads
					// still return a non-null object.
					if (err.IsNotOk)
					{
						m_custProvider = new CyInstCustomizerProvider();
					}
					m_customizerInitialized = true;
				}
				return m_custProvider;
			}
			set
			{
				// Setting the provider marks it as initialized, so the getter never performs its
				// own lookup afterwards.
				m_customizerInitialized = true;
				m_custProvider = value;
			}
		}

		#region CyContextChainLink

		public override CyExprItem CallFunction(string name, CyExprTypeMgr typeMgr, params CyExprItem[] args)
		{
			CyExprItem rval = null;

			if (m_blockName != null)
			{
				// Reading InstCustomizerProvider here starts the provider lookup on the first
				// call.
				if (InstCustomizerProvider.HasCustomizer == true)
				{
				    // The v2 evaluator takes precedence; v1 is tried only when the customizer
				    // offers no v2 evaluator.
				    var exprEval = InstCustomizerProvider.GetExprEval_v2();

					if (exprEval != null)
					{
						rval = CallFunctionOnCustomizerEx(exprEval, m_blockName, name, typeMgr, args);
					}
					else
					{
						ICyExprEval_v1 exprEval_v1 = InstCustomizerProvider.GetExprEval_v1();
						if (exprEval_v1 != null)
						{
							rval = CallFunctionOnCustomizer(exprEval_v1, m_blockName, name, typeMgr, args);
						}
					}
				}
			}

			return rval;
		}

		/// <summary>
		/// Turns a customizer's raw return value into an expression item, or returns null when the
		/// value is null or of an unrecognized type.
		/// </summary>
		private static CyExprItem ConvertResult(string name, string blockName, int argsLength, CyExprTypeMgr typeMgr,
			object result)
		{
			CyExprItem rval = null;

			//convert CyCustErr to CyErr here
			CyCustErr err = result as CyCustErr;
			if (err != null)
			{
				result = CyCustHost.CreateCyErr(err);
			}

			if (result != null)
			{
				CyExprType type;
				// IsOfKnownType tries the types in a fixed order, and the first one that accepts
				// the value becomes the item's type.
				bool isType = IsOfKnownType(typeMgr, result, out type);

				if (isType == false)
				{
					// An unrecognized return type is reported as a customizer bug, and the method
					// returns null.
					sdb.CustomizerBug(CyApp.CurrentMsgMgr, blockName, "ICyExprEval",
						string.Format("Invalid return type from expression function '{0}'", name));
				}
				else
				{
					// The display name hides the arguments: a call to Foo with no arguments shows
					// as "Foo()", and with two arguments as "Foo(...)".
					string displayName = argsLength == 0 ? name + "()" : name + "(...)";
					rval = new CyExprItem(type, displayName);

					rval.SetValue(result);
				}
			}

			return rval;
		}

		/// <summary>
		/// Converts every argument to a plain object and reports the first argument whose value
		/// type is an error type. With arguments int, error A and error B, errItem becomes A, and
		/// all three are still converted.
		/// </summary>
		private static object[] GetObjectArray(CyExprItem[] args, out CyExprItem errItem)
		{
			errItem = null;
			object[] argsObject = new object[args.Length];

			for (int i = 0; i < args.Length; ++i)
			{
				if (errItem == null && args[i].ValueType.IsErrorType)
				{
					errItem = args[i];
				}
				argsObject[i] = args[i].GetValueAsObject();
			}

			return argsObject;
		}

	    /// <summary>
	    /// Path for the v2 evaluator, whose functions also receive evaluation args that carry an
	    /// instance query when this link has an instance.
	    /// </summary>
	    private CyExprItem CallFunctionOnCustomizerEx(ICyExprEval_v2 exprEval, string blockName, string name, CyExprTypeMgr typeMgr,
            params CyExprItem[] args)
        {
            CyExprTypeConverter converter = new CyExprTypeConverter(typeMgr);
            CyExprEvalFuncEx func = null;
            CyExprItem rval = null;

            try
            {
                // An exception during lookup is reported and treated like an unknown function, so
                // the method returns null.
                func = exprEval.GetFunction(name);
            }
            catch (Exception ex)
            {
                sdb.CustomizerBug(CyApp.CurrentMsgMgr, blockName, "ICyExprEval_v2.GetFunction", ex.ToString());
                func = null;
            }

            if (func != null)
            {
                CyExprItem errItem;
                object[] argsObject = GetObjectArray(args, out errItem);

                // An error-typed argument short-circuits the call: the function is never invoked,
                // and that argument item is returned as the result.
                if (errItem == null)
                {
                    try
                    {
                        if (m_inst == null)
                        {
                            CyExprEvalArgs_v2 exprEvalArgs = new CyExprEvalArgs_v2(null);
                            object result = func(name, argsObject, exprEvalArgs, converter);
                            rval = ConvertResult(name, blockName, args.Length, typeMgr, result);
                        }
                        else
                        {
                            // A new instance manager is created for each call and disposed when
                            // the using block ends, so the query in the evaluation args belongs to
                            // this single call.
                            using (CyInstMgr instMgr = new CyInstMgr(m_inst, m_bindContext))
                            {
                                instMgr.GetInstQueryV1();

                                CyExprEvalArgs_v2 exprEvalArgs = new CyExprEvalArgs_v2(instMgr);
                                object result = func(name, argsObject, exprEvalArgs, converter);
                                rval = ConvertResult(name, blockName, args.Length, typeMgr, result);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the function or from converting its result is
                        // reported under the function's name and yields null.
                        sdb.CustomizerBug(CyApp.CurrentMsgMgr, blockName, string.Format("ICyExprEval_v2.{0}", name),
                            ex.ToString());
                        rval = null;
                    }
                }
                else
                {
                    rval = errItem;
                }
            }

            return rval;
        }

        /// <summary>
        /// Same flow as CallFunctionOnCustomizerEx but for the v1 evaluator, whose functions
        /// receive only the name, the argument objects and the converter, so no instance manager is
        /// created.
        /// </summary>
        private static CyExprItem CallFunctionOnCustomizer(ICyExprEval_v1 exprEval, string blockName, string name,
            CyExprTypeMgr typeMgr,
         params CyExprItem[] args)
        {
            CyExprTypeConverter converter = new CyExprTypeConverter(typeMgr);
            CyExprEvalFunc func = null;
            CyExprItem rval = null;

            //look up the function
            try
            {
                func = exprEval.GetFunction(name);
            }
            catch (Exception ex)
            {
                sdb.CustomizerBug(CyApp.CurrentMsgMgr, blockName, "ICyExprEval_v1.GetFunction", ex.ToString());
                func = null;
            }
			
            if (func != null)
            {
                //convert args to object array
                CyExprItem errItem;
                object[] argsObject = GetObjectArray(args, out errItem);

                if (errItem == null)
                {
                    try
                    {
                        object result = func(name, argsObject, converter);
                        rval = ConvertResult(name, blockName, args.Length, typeMgr, result);
                    }
                    catch (Exception ex)
                    {
                        sdb.CustomizerBug(CyApp.CurrentMsgMgr, blockName, string.Format("ICyExprEval_v1.{0}", name),
                            ex.ToString());
                        rval = null;
                    }
                }
                else
                {
                    rval = errItem;
                }
            }

            return rval;
        }


        /// <summary>
        /// Each method passes the object through the matching CyExprType's ConvertValue and unboxes
        /// the result with a cast, which throws InvalidCastException if the boxed value is not
        /// exactly the target type.
        /// </summary>
        private class CyExprTypeConverter : ICyExprTypeConverter
        {
            private CyExprTypeMgr m_typeMgr;

            public CyExprTypeConverter(CyExprTypeMgr typeMgr)
            {
                m_typeMgr = typeMgr;
            }

            #region ICyExprTypeConvertex Members

            public string GetAsString(object obj)
            {
                return (string)m_typeMgr.StringType.ConvertValue(obj);
            }

            public bool GetAsBool(object obj)
            {
                return (bool)m_typeMgr.BoolType.ConvertValue(obj);
            }

            public float GetAsFloat(object obj)
            {
                return (float)m_typeMgr.FloatType.ConvertValue(obj);
            }

            public double GetAsDouble(object obj)
            {
                return (double)m_typeMgr.FloatType.ConvertValue(obj);
            }

            public int GetAsInt(object obj)
            {
                return (int)m_typeMgr.IntType.ConvertValue(obj);
            }

            public uint GetAsUInt(object obj)
            {
                return (uint)m_typeMgr.UInt32Type.ConvertValue(obj);
            }

            public short GetAsShort(object obj)
            {
                return (short)m_typeMgr.Int16Type.ConvertValue(obj);
            }

            public ushort GetAsUShort(object obj)
            {
                return (ushort)m_typeMgr.UInt16Type.ConvertValue(obj);
            }

            public byte GetAsByte(object obj)
            {
                return (byte)m_typeMgr.UInt8Type.ConvertValue(obj);
            }

            public sbyte GetAsSByte(object obj)
            {
                return (sbyte)m_typeMgr.Int8Type.ConvertValue(obj);
            }

            #endregion
        }

        /// <summary>
        /// Carries an instance query to v2 functions; when the manager is null, InstQuery stays
        /// null.
        /// </summary>
        private class CyExprEvalArgs_v2 : ICyExprEvalArgs_v2
        {
            private ICyInstQuery_v1 m_instQuery;

            public CyExprEvalArgs_v2(CyInstMgr instMgr)
            {
                if (instMgr != null)
                {
                    m_instQuery = instMgr.GetInstQueryV1();
                }
            }

            #region ICyExprEvalArgs_v2 Members

            public ICyInstQuery_v1 InstQuery
            {
                get { return m_instQuery; }
            }

            #endregion

        }

		#region Static Helpers

		/// <summary>
		/// Returns true with the first type, in the listed order, whose IsOfType accepts the
		/// object. Bool is checked first and string last, and Int32Type is tried before IntType, so
		/// a value both accept gets Int32Type. With no match, type stays null and the method
		/// returns false.
		/// </summary>
		private static bool IsOfKnownType(CyExprTypeMgr typeMgr, object obj, out CyExprType type)
		{
			type = null;

			if (typeMgr.BoolType.IsOfType(obj) == true)
			{
				type = typeMgr.BoolType;
			}
			else if (typeMgr.ErrorType.IsOfType(obj) == true)
			{
				type = typeMgr.ErrorType;
			}
			else if (typeMgr.FloatType.IsOfType(obj) == true)
			{
				type = typeMgr.FloatType;
			}
			else if (typeMgr.Int8Type.IsOfType(obj) == true)
			{
				type = typeMgr.Int8Type;
			}
			else if (typeMgr.Int16Type.IsOfType(obj) == true)
			{
				type = typeMgr.Int16Type;
			}
			else if (typeMgr.Int32Type.IsOfType(obj) == true)
			{
				type = typeMgr.Int32Type;
			}
			else if (typeMgr.UInt8Type.IsOfType(obj) == true)
			{
				type = typeMgr.UInt8Type;
			}
			else if (typeMgr.UInt16Type.IsOfType(obj) == true)
			{
				type = typeMgr.UInt16Type;
			}
			else if (typeMgr.UInt32Type.IsOfType(obj) == true)
			{
				type = typeMgr.UInt32Type;
			}
			else if (typeMgr.IntType.IsOfType(obj) == true)
			{
				type = typeMgr.IntType;
			}
			else if (typeMgr.StringType.IsOfType(obj) == true)
			{
				type = typeMgr.StringType;
			}

			return (type != null);
		}

        #endregion

		#endregion
	}
}
