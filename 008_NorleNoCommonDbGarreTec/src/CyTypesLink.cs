/*
 * Answers name lookups and enum-type lookups from a list of simple enum sets, searching the sets
 * in list order.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Containers;

namespace NorleNo.Common.Db.GarreTec
{
	public class CyTypesLink : CyContextChainLink
	{
		#region Members

		private CyUndoVector<CySimpleEnumSet> m_types;

		#endregion

		#region Constructor

		public CyTypesLink(CyUndoVector<CySimpleEnumSet> types)
		{
			if (types == null)
			{
				throw new ArgumentNullException("types");
			}

			m_types = types;
		}

		#endregion

		#region CyContextChainLink

		/// <summary>
		/// Returns an IntType item holding the value's decimal string, taken from the first set
		/// that defines the name. Later sets are not consulted, and an unknown name yields null.
		/// </summary>
		public override CyExprItem Lookup(string name, CyExprTypeMgr typeMgr)
		{
			int value = 0;
			CyExprItem rval = null;

			foreach (CySimpleEnumSet item in m_types.Vector)
			{
				if (item.GetValueForItem(name, out value))
				{
					rval = new CyExprItem(typeMgr.IntType, value.ToString());
					rval.SetValue(value.ToString());
					break;
				}
			}

			return rval;
		}

		public override bool SupportsFindEnumType
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// This method searches the chain links for the given enumuerated type
		/// </summary>
		/// <param name="enumType"></param>
		/// <returns></returns>
		public override CySimpleEnumSet FindEnumType(string enumType)
		{
			CySimpleEnumSet item = null;

			foreach (CySimpleEnumSet enumSet in m_types.Vector)
			{
				// Names are compared with ordinal, case-sensitive string equality, and null is
				// returned when no set matches.
				if (enumSet.Name == enumType)
				{
					item = enumSet;
					break;
				}
			}

			return item;
		}
		#endregion
	}
}
