/*
 * Supplies expression lookups and functions for a single placed instance. "$" names resolve
 * against a parameter set, which is by default the instance's active parameters. CallFunction
 * answers naming, hierarchy and callback-header queries from the instance and its host, and
 * returns null for any other function name.
 */
using System;
using System.Windows.Forms;


using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec {
	public class CyInstLink : CyContextChainLink {
		/// <summary>
		/// Uses the instance's active parameters. The second constructor lets a caller supply a
		/// different set.
		/// </summary>
		public CyInstLink(CyInst inst) :this(inst, inst.ActiveParams) {
		}
		public CyInstLink(CyInst inst, CyParamSet paramSet) {
			this.m_inst = inst;
			this.m_instParams = paramSet;
		}
		public override CyExprItem Lookup(String name, CyExprTypeMgr typeMgr) {
			CyExprItem rtn = null;
			// Only names with the "$" prefix are handled, with the prefix removed; every other
			// name returns null.
			if(name.StartsWith("$")) {
				rtn = m_instParams.Lookup(name.Substring(1), typeMgr);
			}
			return rtn;
		}
		public override CyExprItem CallFunction(String name, CyExprTypeMgr typeMgr, params CyExprItem[] args) {
			CyExprItem rtn = null;
			switch(name) {
				case "IsInSystemBuilder": {
					rtn = GetFuncCallError(0, name, typeMgr, args);
					if(rtn != null) {
						break;
					}
					rtn = new CyExprItem(typeMgr.BoolType, "IsInSystemBuilder()");
					rtn.SetValue(false);
					break;
				}
				case "UnAssignableNameErrorMsg": {
					rtn = GetFuncCallError(1, name, typeMgr, args);
					if(rtn != null) {
						break;
					}
					string userName = args[0].GetValueAsString();
					GarreTecName dbName;
					// The instance itself checks whether the name is assignable, unlike the static
					// check in the document link. The returned name is discarded.
					CyErr validErr = m_inst.IsAssignableName(userName, out dbName);
					rtn = new CyExprItem(typeMgr.StringType, "UnAssignableNameErrorMsg(...)");
					rtn.SetValue(validErr.IsOk ? "" : validErr.Message);
					break;
				}
				case "IsAssignableName": {
					rtn = GetFuncCallError(1, name, typeMgr, args);
					if(rtn != null) {
						break;
					}
					string userName = args[0].GetValueAsString();
					GarreTecName dbName;
					CyErr validErr = m_inst.IsAssignableName(userName, out dbName);
					rtn = new CyExprItem(typeMgr.BoolType, "IsAssignableName(...)");
					rtn.SetValue(validErr.IsOK);
					break;
				}
				case "GetShortInstanceName": {
					rtn = GetFuncCallError(0, name, typeMgr, args);
					if(rtn != null) {
						break;
					}
					// The user-given name is derived with this link's parameter set. A null result
					// becomes an error item instead of a null return.
					string shortName = m_inst.GetUserGivenName(m_instParams);
					if(shortName == null) {
						rtn = new CyExprItem(typeMgr.ErrorType, "GetShortInstanceName()");
						rtn.SetValue(new CyErr("Unable to generate an instance name"));
						break;
					}
					rtn = new CyExprItem(typeMgr.StringType, "GetShortInstanceName()");
					rtn.SetValue(shortName);
					break;
				}
				case "GetApiCallbackHeaderInclude": {
					rtn = GetFuncCallError(0, name, typeMgr, args);
					if(rtn != null) {
						break;
					}

					CyInst inst = m_inst;

					// Climbs from a nested instance to the outermost one, whose host has no parent
					// instance, because the callback setting is read from that host's project.
					while(inst != null && inst.Host != null && inst.Host.ParentInst != null) {
						inst = inst.Host.ParentInst;
					}

					if(inst != null && inst.Host != null) {
						// The include line is produced only when the project is a
						// LanlaToProjectPSoCExe that reports UsesApiCallbacks. Every other case,
						// including a failed cast or a null host, ends in an empty string.
						LanlaToProjectPSoCExe proj = ((ILanlaToItem)inst.Host.Project).Project as LanlaToProjectPSoCExe;

						if(proj != null && proj.UsesApiCallbacks()) {
							rtn = new CyExprItem(typeMgr.StringType, "GetApiCallbackHeaderInclude()");
							rtn.SetValue(String.Format("#include \"{0}\"", "cyapicallbacks.h"));
						}
					}

					if(rtn == null) {
						rtn = new CyExprItem(typeMgr.StringType, "GetApiCallbackHeaderInclude()");
						rtn.SetValue("");
					}
					break;
				}
				case "GetHierInstanceName": {
					rtn = GetFuncCallError(0, name, typeMgr, args);
					if(rtn != null) {
						break;
					}
					string hierName = m_inst.HierName;
					if(hierName == null) {
						rtn = new CyExprItem(typeMgr.ErrorType, "GetHierInstanceName()");
						rtn.SetValue(new CyErr("Unable to generate an instance name"));
						break;
					}
					rtn = new CyExprItem(typeMgr.StringType, "GetHierInstanceName()");
					rtn.SetValue(hierName);
					break;
				}
			}
			return rtn;
		}

		private CyInst m_inst;
		private CyParamSet m_instParams;
	}
}
