/*
 * Answers name lookups and enum-type lookups from a single symbol's own enumerations.
 */
using System;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
	public class CySymTypesLink : CyContextChainLink
	{
		#region Members

		private CySymbol m_symbol;

		#endregion

		#region Constructor

		public CySymTypesLink(CySymbol symbol)
		{
			if (symbol == null)
			{
				throw new ArgumentNullException("symbol");
			}

			m_symbol = symbol;
		}

		#endregion

		#region CyContextChainLink

		/// <summary>
		/// A name the symbol resolves as a local enum value becomes an IntType item whose display
		/// text and value are both its decimal string; for example, 3 gives "3". Any other name
		/// yields null.
		/// </summary>
		public override CyExprItem Lookup(string name, CyExprTypeMgr typeMgr)
		{
			CyExprItem rval = null;
			int val = 0;
			if (m_symbol.FindLocalEnumValue(name, out val))
			{
				rval = new CyExprItem(typeMgr.IntType, val.ToString());
				rval.SetValue(val.ToString());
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
		/// This method returns the exact enumuerated type asked for
		/// </summary>
		/// <param name="enumType"></param>
		/// <returns></returns>
		public override CySimpleEnumSet FindEnumType(string enumType)
		{
			CySimpleEnumSet item = m_symbol.FindEnumSet(enumType);

			return item;
		}
		#endregion
	}
}
