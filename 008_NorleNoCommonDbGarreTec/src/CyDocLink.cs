/*
 * Answers expression lookups and function calls for a document-level context. Names that begin
 * with "$" resolve first to the document's parameters and then to its properties, and
 * INSTANCE_NAME is built from the default instance name. Other names resolve to enum values from
 * the project's design type cache. CallFunction sends a fixed set of function names to private
 * helpers, and each helper builds a typed CyExprItem from the values the constructor stored. A
 * null result from Lookup or CallFunction means this link produced nothing for that name.
 */
using System;

using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec {

	public class CyDocLink : CyContextChainLink {
		/// <summary>
		/// Stores the arguments as given. docParams, defInstName and version may be null, and
		/// Lookup and the version and instance-name helpers test for that before using them.
		/// </summary>
		public CyDocLink(CySsModel document, CyParamSet docParams, CyDocPropSet docProps, string defInstName, string compName, CyVersion version) {
			m_document = document;
			m_docParams = docParams;
			m_docProps = docProps;
			m_version = version;
			m_defaultInstName = defInstName;
			m_componentName = compName;
		}
		/// <summary>
		/// Resolves a name to a value item, or returns null. The "$" prefix is removed before any
		/// lookup, so "$INSTANCE_NAME" is matched as "INSTANCE_NAME".
		/// </summary>
		public override CyExprItem Lookup(String name, CyExprTypeMgr typeMgr) {
			CyExprItem rtn = null;
			if(name.StartsWith("$")) {
				name = name.Substring(1);
				// A non-null default name gives its value plus "_N", so "UART" becomes "UART_N".
				if(name.Equals("INSTANCE_NAME") && m_defaultInstName != null) {
					rtn = new CyExprItem(typeMgr.StringType, "");
					rtn.SetValue(m_defaultInstName + "_N");
				} else {
					// Parameters take precedence over properties of the same name. The property
					// set is read only when there is no parameter set or the parameter set has no
					// entry for the name.
					if(m_docParams != null) {
						rtn = m_docParams.Lookup(name, typeMgr);
					}
					// Was not in param set, look in properties
					if(rtn == null) {
						rtn = m_docProps.Lookup(name, typeMgr);
					}
				}
			} else {
				// Look into design type cache
				ICyComponentManager project = m_document.Project;
				IDralaLixTypeCache designCache = project.DesignTypeCache;
				int enumVal;
				// A name without the prefix is treated as an enum member. When the cache knows it,
				// the integer is returned with its decimal string as both expression text and
				// value, so 3 gives "3". An unknown name leaves the result null.
				if(designCache.GetEnumValue(name, out enumVal)) {
					rtn = new CyExprItem(typeMgr.IntType, enumVal.ToString());
					rtn.SetValue(enumVal.ToString());
				}
			}
			return rtn;
		}
		/// <summary>
		/// Maps a function name to its helper, and names not in the switch return null. Each helper
		/// receives the raw argument array and checks the argument count itself.
		/// </summary>
		public override CyExprItem CallFunction(String name, CyExprTypeMgr typeMgr, params CyExprItem[] args) {
			CyExprItem rtn = null;
			string chkName = name;
			switch(chkName) {
				case "IsInSystemBuilder":
					rtn = _isInSystemBuilder(typeMgr, args);
					break;
				case "IsValidCCppIdentifierName":
					rtn = _isValidCCppIdentifierName(typeMgr, args);
					break;
				case "IsValidCCppIdentifierWithError":
					rtn = _isValidCCppIdentifierWithError(typeMgr, args);
					break;
				case "GetErrorText":
					rtn = _getErrorText(typeMgr, args);
					break;
				case "IsError":
					rtn = _isError(typeMgr, args);
					break;
				case "UnAssignableNameErrorMsg":
					rtn = _unAssignableNameErrorMsg(typeMgr, args);
					break;
				case "IsAssignableName":
					rtn = _isAssignableName(typeMgr, args);
					break;
				case "GetMarketingNameWithVersion":
					rtn = _getMarketingNameWithVersion(typeMgr, args);
					break;
				case "GetMajorVersion":
					rtn = _getMajorVersion(typeMgr, args);
					break;
				case "GetMinorVersion":
					rtn = _getMinorVersion(typeMgr, args);
					break;
				case "GetShortInstanceName":
					rtn = _getShortInstanceName(typeMgr, args);
					break;
				case "GetApiCallbackHeaderInclude":
					rtn = _getApiCallbackHeaderInclude(typeMgr, args);
					break;
				case "GetComponentName":
					rtn = _getComponentName(typeMgr, args);
					break;
				case "GetStateForDisplay":
					rtn = _getStateForDisplay(typeMgr, args);
					break;
				case "IsValidFileName":
					rtn = _getIsValidFileName(typeMgr, args);
					break;
				case "InvalidFileNameErrorMsg":
					rtn = _getInvalidFileNameErrorMsg(typeMgr, args);
					break;
				case "IntToHexString":
					rtn = _intToHexString(typeMgr, args);
					break;
			}
			return rtn;
		}

		#region overrides
		/// <summary>
		/// Reports that FindEnumType can be used on this link.
		/// </summary>
		public override bool SupportsFindEnumType {
			get { return true; }
		}

		/// <summary>
		/// Fetches the enum set for a type name from the same design type cache that Lookup uses
		/// for enum members.
		/// </summary>
		public override CySimpleEnumSet FindEnumType(string enumType) {
			ICyComponentManager project = m_document.Project;
			IDralaLixTypeCache designCache = project.DesignTypeCache;
			CySimpleEnumSet ses = designCache.GetEnum(enumType);

			return ses;
		}
		#endregion
		/// <summary>
		/// Takes no arguments and always reports false.
		/// </summary>
		private CyExprItem _isInSystemBuilder(CyExprTypeMgr typeMgr, CyExprItem[] args) {
			// GetFuncCallError is given the expected argument count, and a non-null result is
			// returned unchanged. Every helper except IsError and GetErrorText follows this
			// pattern.
			CyExprItem rtn = GetFuncCallError(0, "IsInSystemBuilder", typeMgr, args);
			if(rtn == null) {
				rtn = new CyExprItem(typeMgr.BoolType, "IsInSystemBuilder()");
				rtn.SetValue(false);
			}
			return rtn;
		}
		/// <summary>
		/// Returns the component name that was passed to the constructor.
		/// </summary>
		private CyExprItem _getComponentName(CyExprTypeMgr typeMgr, CyExprItem[] args) {
			CyExprItem rtn = GetFuncCallError(0, "GetComponentName", typeMgr, args);
			if(rtn == null) {
				rtn = new CyExprItem(typeMgr.StringType, "GetComponentName()");
				rtn.SetValue(m_componentName);
			}
			return rtn;
		}
		/// <summary>
		/// Takes no arguments and always returns the fixed text "Testing".
		/// </summary>
		private static CyExprItem _getStateForDisplay(CyExprTypeMgr typeMgr, CyExprItem[] args) {
			CyExprItem rtn = GetFuncCallError(0, "GetStateForDisplay", typeMgr, args);
			if(rtn == null) {
				rtn = new CyExprItem(typeMgr.StringType, "GetStateForDisplay()");
				rtn.SetValue("Testing");
			}
			return rtn;
		}
		private CyExprItem _getShortInstanceName(CyExprTypeMgr typeMgr, CyExprItem[] args) {
			CyExprItem rtn = GetFuncCallError(0, "GetShortInstanceName", typeMgr, args);
			if(rtn == null) {
				// A null or empty default name falls back to "Inst_N". Otherwise the result
				// matches a lookup of $INSTANCE_NAME, so "UART" gives "UART_N".
				if(!String.IsNullOrEmpty(m_defaultInstName)) {
					rtn = new CyExprItem(typeMgr.StringType, "GetShortInstanceName()");
					rtn.SetValue(String.Format("{0}_N", m_defaultInstName));
				} else {
					rtn = new CyExprItem(typeMgr.StringType, "GetShortInstanceName()");
					rtn.SetValue("Inst_N");
				}
			}
			return rtn;
		}
		/// <summary>
		/// At document level the result is always an empty string.
		/// </summary>
		private CyExprItem _getApiCallbackHeaderInclude(CyExprTypeMgr typeMgr, CyExprItem[] args) {
			CyExprItem rtn = GetFuncCallError(0, "GetApiCallbackHeaderInclude", typeMgr, args);
			if(rtn == null) {
				rtn = new CyExprItem(typeMgr.StringType, "GetApiCallbackHeaderInclude()");
				rtn.SetValue("");
			}
			return rtn;
		}
		/// <summary>
		/// A null version reports 0, and GetMajorVersion does the same for the major number.
		/// </summary>
		private CyExprItem _getMinorVersion(CyExprTypeMgr typeMgr, CyExprItem[] args) {
			CyExprItem rtn = GetFuncCallError(0, "GetMinorVersion", typeMgr, args);
			if(rtn == null) {
				rtn = new CyExprItem(typeMgr.IntType, "GetMinorVersion()");
				rtn.SetValue(m_version != null ? m_version.Minor : 0);
			}
			return rtn;
		}
		private CyExprItem _getMajorVersion(CyExprTypeMgr typeMgr, CyExprItem[] args) {
			CyExprItem rtn = GetFuncCallError(0, "GetMajorVersion", typeMgr, args);
			if(rtn == null) {
				rtn = new CyExprItem(typeMgr.IntType, "GetMajorVersion()");
				rtn.SetValue(m_version != null ? m_version.Major : 0);
			}
			return rtn;
		}
		/// <summary>
		/// Reads the product name with version from the current application object on every call.
		/// </summary>
		private static CyExprItem _getMarketingNameWithVersion(CyExprTypeMgr typeMgr, CyExprItem[] args) {
			CyExprItem rtn = GetFuncCallError(0, "GetMarketingNameWithVersion", typeMgr, args);
			if(rtn == null) {
				rtn = new CyExprItem(typeMgr.StringType, "GetMarketingNameWithVersion()");
				string marketingName = CyApp.GetCurrentApp().AppMarketingProductNameWithVersion;
				rtn.SetValue(marketingName);
			}
			return rtn;
		}
		private static CyExprItem _unAssignableNameErrorMsg(CyExprTypeMgr typeMgr, CyExprItem[] args) {
			CyExprItem rtn = GetFuncCallError(1, "UnAssignableNameErrorMsg", typeMgr, args);
			if(rtn == null) {
				string name = args[0].GetValueAsString();
				GarreTecName fileName;
				// The name is validated by the static CyInst.IsValidUserName, without any
				// instance, and only the returned error is used. A valid name gives an empty
				// message; an invalid one gives the error's message. The argument's string becomes
				// the expression text.
				CyErr valid = CyInst.IsValidUserName(name, out fileName);
				rtn = new CyExprItem(typeMgr.StringType, name);
				rtn.SetValue(valid.IsOk ? "" : valid.Message);
			}
			return rtn;
		}
		/// <summary>
		/// Runs the same check as UnAssignableNameErrorMsg, reduced to a boolean.
		/// </summary>
		private static CyExprItem _isAssignableName(CyExprTypeMgr typeMgr, CyExprItem[] args) {
			CyExprItem rtn = GetFuncCallError(1, "IsAssignableName", typeMgr, args);
			if(rtn == null) {
				string name = args[0].GetValueAsString();
				GarreTecName fileName;
				bool valid = CyInst.IsValidUserName(name, out fileName).IsOk;
				rtn = new CyExprItem(typeMgr.BoolType, name);
				rtn.SetValue(valid);
			}
			return rtn;
		}

		private CyExprItem _getIsValidFileName(CyExprTypeMgr typeMgr, CyExprItem[] args) {
			CyExprItem rtn = GetFuncCallError(1, "IsValidFileName", typeMgr, args);
			if(rtn == null) {
				string name = args[0].GetValueAsString();
				bool valid = CyFile.IsValidName(name).IsOK;
				// The literal "<:default:>" is accepted even when CyFile.IsValidName rejects it.
				valid |= (name == "<:default:>");
				rtn = new CyExprItem(typeMgr.BoolType, name);
				rtn.SetValue(valid);
			}
			return rtn;
		}

		/// <summary>
		/// Takes a list of names separated by ';' and reports the message of the first name that
		/// fails CyFile.IsValidName.
		/// </summary>
		private CyExprItem _getInvalidFileNameErrorMsg(CyExprTypeMgr typeMgr, CyExprItem[] args) {
			CyExprItem rtn = GetFuncCallError(1, "InvalidFileNameErrorMsg", typeMgr, args);
			if(rtn == null) {
				string fileNames = args[0].GetValueAsString();
				// Empty segments are dropped, so "a.c;;b.h" checks only "a.c" and "b.h". An input
				// made only of separators checks nothing.
				string[] names = fileNames.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				string invalidName = String.Empty;
				CyErr err = null;
				// The loop stops at the first failure and leaves err holding that result. If every
				// name passes, err holds the last success.
				foreach(string name in names) {
					err = CyFile.IsValidName(name);
					if(err.IsNotOk) {
						invalidName = name;
						break;
					}
				}
				// The expression text is the failing name, or the whole input when no name fails.
				// The value is empty when err is null, meaning nothing was checked, or when it is
				// OK.
				rtn = new CyExprItem(typeMgr.StringType, invalidName != String.Empty ? invalidName : fileNames);
				rtn.SetValue(err == null || err.IsOk ? "" : err.Message);
			}
			return rtn;
		}

		private CyExprItem _intToHexString(CyExprTypeMgr typeMgr, CyExprItem[] args) {
			CyExprItem rtn = GetFuncCallError(1, "IntToHexString", typeMgr, args);
			if(rtn == null) {
				CyExprItem arg0 = args[0];
				int value = arg0.GetValueAsInt();
				// Formats in uppercase hex with a "0x" prefix, so 255 gives "0xFF". A negative int
				// prints its two's-complement bits, so -1 gives "0xFFFFFFFF".
				string hex = "0x"+value.ToString("X");
				rtn = new CyExprItem(typeMgr.StringType, hex);
				rtn.SetValue(hex);
			}
			return rtn;
		}
		/// <summary>
		/// Checks the argument count directly instead of calling GetFuncCallError. With one
		/// argument, it reports whether that argument's type is the error type.
		/// </summary>
		private static CyExprItem _isError(CyExprTypeMgr typeMgr, CyExprItem[] args) {
			CyExprItem rtn;
			if(args.Length != 1) {
				rtn = new CyExprItem(typeMgr.ErrorType, "IsError(...)");
				rtn.SetValue(new CyErr("Invalid parameters for IsError"));
				return rtn;
			}
			CyExprItem arg0 = args[0];

			rtn = new CyExprItem(typeMgr.BoolType, "");
			rtn.SetValue(arg0.ExprType.IsErrorType);

			return rtn;
		}
		/// <summary>
		/// Expects one error-valued argument, such as the error item from
		/// IsValidCCppIdentifierWithError. Its message is returned as both expression text and
		/// value.
		/// </summary>
		private static CyExprItem _getErrorText(CyExprTypeMgr typeMgr, CyExprItem[] args) {
			CyExprItem rtn;
			if(args.Length != 1) {
				rtn = new CyExprItem(typeMgr.ErrorType, "GetErrorText(...)");
				rtn.SetValue(new CyErr("Invalid parameters for GetErrorText"));
				return rtn;
			}
			CyExprItem arg0 = args[0];
			CyErr err = arg0.GetValueAsError();
			string errText = err.Message;

			rtn = new CyExprItem(typeMgr.StringType, errText);
			rtn.SetValue(errText);
			return rtn;
		}
		/// <summary>
		/// Unlike IsValidCCppIdentifierName, an invalid identifier gives an error-typed item
		/// carrying the validator's message instead of false. IsError and GetErrorText can then
		/// inspect that item.
		/// </summary>
		private static CyExprItem _isValidCCppIdentifierWithError(CyExprTypeMgr typeMgr, CyExprItem[] args) {
			CyExprItem rtn = GetFuncCallError(1, "IsValidCCppIdentifierWithError", typeMgr, args);
			if(rtn == null) {
				string varName = args[0].GetValueAsString();
				string errMsg;
				bool valid = CyBasic.IsValidCCppIdentifierName(varName, out errMsg);
				if(valid) {
					rtn = new CyExprItem(typeMgr.BoolType, varName);
					rtn.SetValue(valid);
				} else {
					rtn = new CyExprItem(typeMgr.ErrorType, "IsValidCCppIdentifierWithError(...)");
					rtn.SetValue(new CyErr(errMsg));
				}
			}
			return rtn;
		}
		/// <summary>
		/// Returns only the boolean outcome and discards the validator's message.
		/// </summary>
		private static CyExprItem _isValidCCppIdentifierName(CyExprTypeMgr typeMgr, CyExprItem[] args) {
			CyExprItem rtn = GetFuncCallError(1, "IsValidCCppIdentifierName", typeMgr, args);
			if(rtn == null) {
				string varName = args[0].GetValueAsString();
				string errMsg;
				bool valid = CyBasic.IsValidCCppIdentifierName(varName, out errMsg);
				rtn = new CyExprItem(typeMgr.BoolType, varName);
				rtn.SetValue(valid);
			}
			return rtn;
		}

		#region Fields
		/// <summary>
		/// Starts as empty, but the constructor overwrites it with whatever is passed, including
		/// null. That is why Lookup tests for null.
		/// </summary>
		private string m_defaultInstName = String.Empty;
		private string m_componentName = String.Empty;
		private CySsModel m_document;
		private CyParamSet m_docParams;
		private CyDocPropSet m_docProps;
		private CyVersion m_version;
		#endregion
	}

}
