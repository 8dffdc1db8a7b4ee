/*
 * Provides an expression context for a design-wide clock, which has no instance of its own.
 * Parameter values come from a dictionary of names and values matched against a symbol's parameter
 * definitions. The naming functions answer with the clock's name.
 */
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec {

	public class DralaLixWideClockInstLink : CyContextChainLink {
		public DralaLixWideClockInstLink(string designWideClockName, Dictionary<string, string> paramValues, CySymbol symbol) {
			this.m_designWideClockName = designWideClockName;
			m_instParams = new CyParamSet();
			// Only definitions whose canonical name is a key in paramValues get a parameter.
			// Dictionary keys with no matching definition are ignored.
			foreach(CyParamDef paramDef in symbol.ParamDefSet.ParamDefs) {
				if(paramValues.ContainsKey(paramDef.CanonicalName)) {
					string val = paramValues[paramDef.CanonicalName];
					CyParam.Create(m_instParams, paramDef, val);
				}
			}
		}
		public override CyExprItem Lookup(String name, CyExprTypeMgr typeMgr) {
			CyExprItem rtn = null;
			// Handles "$" the same way as the instance link: the prefix is removed, and every
			// other name returns null.
			if(name.StartsWith("$")) {
				rtn = m_instParams.Lookup(name.Substring(1), typeMgr);
			}
			return rtn;
		}
		public override CyExprItem CallFunction(String name, CyExprTypeMgr typeMgr, params CyExprItem[] args) {
			CyExprItem rtn = null;
			switch(name) {
				case "UnAssignableNameErrorMsg": {
					rtn = GetFuncCallError(1, name, typeMgr, args);
					if(rtn != null) {
						break;
					}
					rtn = new CyExprItem(typeMgr.BoolType, "UnAssignableNameErrorMsg(...)");
					rtn.SetValue("");
					break;
				}
				case "IsAssignableName": {
					rtn = GetFuncCallError(1, name, typeMgr, args);
					if(rtn != null) {
						break;
					}
					rtn = new CyExprItem(typeMgr.BoolType, "IsAssignableName(...)");
					// Always false, whatever the argument.
					rtn.SetValue(false);
					break;
				}
				// Both GetShortInstanceName and GetHierInstanceName return the design-wide clock
				// name, and each checks that no arguments were passed.
				case "GetShortInstanceName": {
					rtn = GetFuncCallError(0, name, typeMgr, args);
					if(rtn != null) {
						break;
					}
					rtn = new CyExprItem(typeMgr.StringType, "GetShortInstanceName()");
					rtn.SetValue(m_designWideClockName);
					break;
				}
				case "GetHierInstanceName": {
					rtn = GetFuncCallError(0, name, typeMgr, args);
					if(rtn != null) {
						break;
					}
					rtn = new CyExprItem(typeMgr.StringType, "GetShortInstanceName()");
					rtn.SetValue(m_designWideClockName);
					break;
				}
			}
			return rtn;
		}

		private string m_designWideClockName;
		private CyParamSet m_instParams;
	}
}
