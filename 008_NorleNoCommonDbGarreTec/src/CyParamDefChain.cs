/*
 * Builds the context chain used when evaluating a symbol's parameter definitions. BuildChain
 * creates, in this order, an expression-evaluation link, a link for the symbol's local enum types,
 * a default device link and a document link over the set's default-value parameters.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Containers;
using NorleNo.Extensions.Common;


namespace NorleNo.Common.Db.GarreTec
{
	public class CyParamDefChain : CyContextChainBase
	{
		#region Members

		private CyParamDefSet m_paramDefSet;
		private CySymbol m_symbol;

		#endregion

		#region Constructor

		public CyParamDefChain(CyParamDefSet paramDefSet)
		{
			if (paramDefSet == null)
			{
				throw new ArgumentNullException("paramDefSet");
			}

			m_paramDefSet = paramDefSet;
			// BuildChain dereferences m_symbol, so it relies on the set's document being a
			// CySymbol.
			m_symbol = m_paramDefSet.Document as CySymbol;
		}

		#endregion

		#region CyContextChainBase Overrides

		protected override CyVector<CyContextChainLink> BuildChain()
		{
			CyVector<CyContextChainLink> chainList = new CyVector<CyContextChainLink>();

			CyExprEvalLink exprLink = new CyExprEvalLink(m_symbol);
			CySymTypesLink symTypesLink = new CySymTypesLink(m_symbol);
			CyDocLink docLink = new CyDocLink(m_symbol, m_paramDefSet.DefaultValueParams, m_symbol.DocProps,
				m_symbol.DefaultInstanceName, string.Empty, m_symbol.GetVersion());
			CyDeviceLink deviceLink = CyDeviceLink.CreateDeviceDefaultLink();
			
			chainList.Add(exprLink);
			chainList.Add(symTypesLink);
			chainList.Add(deviceLink);
			chainList.Add(docLink);

			return chainList;
		}

		#endregion
	}
}
