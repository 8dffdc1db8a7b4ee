/*
 * Chain link that answers the zero-argument function GetCatalogPlacement with the placement string
 * given at construction.
 */
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
	using System;

	public class CyCatalogPlacementLink : CyContextChainLink
	{
		public CyCatalogPlacementLink(String placement)
		{
			m_placement = placement;
		}

		#region CyContextChainLink override

		public override CyExprItem CallFunction(String name, CyExprTypeMgr mgr, params CyExprItem[] args)
		{
            // Arguments are validated before the name is looked at; if they pass, any name other
            // than GetCatalogPlacement leaves expr null, and null is returned without asking the
            // base link.
            CyExprItem expr = GetFuncCallError(0, "GetCatalogPlacement", mgr, args);
			if (expr == null)
			{
				switch (name)
				{
					case "GetCatalogPlacement":
						expr = new CyExprItem(mgr.StringType, name + "()");
						expr.SetValue(m_placement);
						break;
				}
			}

			return (expr);
		}

		#endregion

		#region data

		private readonly string m_placement;

		#endregion
	}
}
