/*
 * Builds the context chain for the formal parameters of the parameter-definition UI. It follows
 * the same link order as the plain parameter-definition chain, with two differences: enum names
 * come from the provider's temporary types through a CyTypesLink instead of the symbol, and the
 * document link receives no parameter collection.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Containers;
using NorleNo.Extensions.Common;


namespace NorleNo.Common.Db.GarreTec
{
	public class CyParamDefUIFormalChain : CyContextChainBase
	{
		#region Members

		private CyParamDefSet m_paramDefSet;
		private ICyTempTypesProvider m_provider;
		private CySymbol m_symbol;

		#endregion

		#region Constructor

		public CyParamDefUIFormalChain(CyParamDefSet paramDefSet, ICyTempTypesProvider provider)
		{
			if (paramDefSet == null)
			{
				throw new ArgumentNullException("paramDefSet");
			}

			if (provider == null)
			{
				throw new ArgumentNullException("provider");
			}

			m_paramDefSet = paramDefSet;
			m_provider = provider;
			m_symbol = m_paramDefSet.Document as CySymbol;
		}

		#endregion

		#region CyContextChainBase Overrides

		protected override CyVector<CyContextChainLink> BuildChain()
		{
			CyVector<CyContextChainLink> chainList = new CyVector<CyContextChainLink>();

			CyExprEvalLink exprLink = new CyExprEvalLink(m_symbol);
			// The temporary types are read from the provider every time BuildChain runs, so each
			// built chain reflects the provider's current list.
			CyTypesLink tempTypesLink = new CyTypesLink(m_provider.GetTempTypes());
			CyDocLink docLink = new CyDocLink(m_symbol, null, m_symbol.DocProps, m_symbol.DefaultInstanceName, string.Empty,
				m_symbol.GetVersion());
			CyDeviceLink deviceLink = CyDeviceLink.CreateDeviceDefaultLink();
			
			chainList.Add(exprLink);
			chainList.Add(tempTypesLink);
			chainList.Add(deviceLink);
			chainList.Add(docLink);

			return chainList;
		}

		#endregion
	}
}
