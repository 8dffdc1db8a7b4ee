/*
 * Supplies the built-in names for expression evaluation: a context that knows only "true" and
 * "false", each paired with the manager's bool type and its boolean value. It offers no functions
 * and no enum names.
 */
using System;
using System.Collections.Generic;

namespace NorleNo.Common.Base {
	internal class CyExprEvalPredefined : ICyExprContext {
		private Dictionary<string, CyExprType> m_type;
		private Dictionary<string, object> m_values;
		public CyExprEvalPredefined(CyExprTypeMgr mgr) {
			m_type = new Dictionary<string, CyExprType>(StringComparer.Ordinal);
			m_values = new Dictionary<string, object>(StringComparer.Ordinal);
			this.Init(mgr);
		}

		private void Init(CyExprTypeMgr mgr) {
			m_type.Add("true", mgr.BoolType);
			m_values.Add("true", true);
			m_type.Add("false", mgr.BoolType);
			m_values.Add("false", false);
		}

		
		public CyExprItem Lookup(string name, 
			  CyExprTypeMgr typeMgr, out ICyExprContext ctx) {
			CyExprItem t = null;
			ctx = this;
			CyExprType tt;
			// Matching is ordinal, so "True" misses and null is returned. ctx is set to this even
			// on a miss. m_values is indexed without a check because Init adds every name to both
			// dictionaries.
			if (m_type.TryGetValue(name, out tt)) {
				object val = m_values[name];
				t = new CyExprItem(tt, name);
				t.SetValue(val);
			}
			return t;
	      }

		public CyExprItem CallFunction(
			string name, CyExprTypeMgr mgr, params CyExprItem[] args) { 
			return null;
		}

		public string GetEnumName(string enumType, int enumValue) { 
			return string.Empty;
		}
	}
}
